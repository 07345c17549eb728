/*
 * Stores hierarchical settings in NSUserDefaults, addressing nested values by backslash-separated
 * paths in which each segment names a nested dictionary. Reads walk the path through GetNode and
 * fall back to the caller's default when a segment is missing. Writes go through
 * GetOrCreateMutableNode, which builds or copies mutable dictionaries along the path and stores
 * the top-level one back. SetValue then calls SetNeedsSynchronization, which shares a lock, a flag
 * and a one-shot timer with the timer callback, so a burst of writes collapses into a single
 * preferences sync.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Versioning;
using System.Threading;
using System.Windows.Forms.Mac;
using AppKit;
using CoreFoundation;
using Foundation;
using MailClient.Accounts;
using MailClient.ErrorReporter;
using Settings = MailClient.Settings.Client.Settings;

namespace MailClient.Utils
{
    public static class RegistrySettings
    {
        /// <summary>
        /// Milliseconds the timer waits before syncing; writes made within this window share that
        /// one sync.
        /// </summary>
        private static int syncMinInterval = 500; // 0.5 sec
        /// <summary>
        /// True while a sync is pending; it is guarded by syncLock, so only the first write in a
        /// window arms the timer.
        /// </summary>
        private static bool syncScheduled = false;
        private static object syncLock = new object();
        /// <summary>
        /// Created without a due time, so it stays idle until SetNeedsSynchronization arms it.
        /// </summary>
        private static Timer syncTimer = new Timer(SyncTimerCallback);

        // Keys

        public const string ShowProfileManagerKey = "ShowProfileManager";

        // Implementation

        private static NSUserDefaults _defaults;

        public static IErrorReporterFactory ErrorReporterFactory { [return: NotNull] get; set; }

        public static string FakedExecutablePath { get; set; }


        private static NSUserDefaults defaults
        {
            get
            {
                if (_defaults == null)
                {
                    _defaults = new NSUserDefaults();
                }
                return _defaults;
            }
        }

        internal static NSUserDefaults GetSuite()
        {
            string bundleId = NSBundle.MainBundle.BundleIdentifier;
            // Drops the last dot-separated segment of the bundle identifier and appends ".shared",
            // so "a.b.app" becomes "a.b.shared".
            string appGroup = bundleId.Substring(0, bundleId.LastIndexOf('.')) + ".shared";
            return new NSUserDefaults(appGroup, NSUserDefaultsType.SuiteName);
        }

        /// <summary>
        /// Returns defaultValue when any segment of subKey is absent or is not a dictionary; a null
        /// or empty subKey reads from the top level.
        /// </summary>
        public static T GetValue<T>(string key, T defaultValue, string subKey = null)
        {
            NSObject node = GetNode(subKey);
            if (node == null)
            {
                return defaultValue;
            }
            return node.GetValue(key, defaultValue);
        }

        public static void SetValue<T>(string key, T newValue, string subKey = null)
        {
            GetOrCreateMutableNode(subKey, (node) =>
            {
                node.SetValue(key, newValue);
            });
            SetNeedsSynchronization();
        }

        private static NSObject GetNode(string path)
        {
            NSObject node = defaults;
            // For example, "Accounts\\Main" visits defaults["Accounts"] and then that dictionary's
            // "Main" entry.
            var subKeys = string.IsNullOrEmpty(path) ? Array.Empty<string>() : path.Split('\\');
            foreach (var subKey in subKeys)
            {
                if (node.ValueForKey((NSString)subKey) is NSDictionary dict)
                {
                    node = dict;
                }
                else
                {
                    return null;
                }
            }
            return node;
        }

        private static void GetOrCreateMutableNode(string key, Action<NSObject> action)
        {
            NSObject node = defaults;
            NSMutableDictionary mutableNode, defaultsNode = null;
            var subKeys = string.IsNullOrEmpty(key) ? Array.Empty<string>() : key.Split('\\');
            foreach (var subKey in subKeys)
            {
                NSString subKeyString = (NSString)subKey;
                if (node.ValueForKey(subKeyString) is NSDictionary dict)
                {
                    // Dictionaries read from defaults may be immutable, so a mutable copy replaces
                    // the stored one before it is changed.
                    mutableNode = dict as NSMutableDictionary;
                    if (mutableNode == null)
                    {
                        mutableNode = (NSMutableDictionary)dict.MutableCopy();
                        node.SetValueForKey(mutableNode, subKeyString);
                    }
                }
                else
                {
                    // A missing segment, or one whose value is not a dictionary, is replaced with
                    // a new empty dictionary.
                    mutableNode = new NSMutableDictionary();
                    node.SetValueForKey(mutableNode, subKeyString);
                }
                node = mutableNode;
                // Keeps the first-level dictionary, which contains every deeper change.
                defaultsNode ??= node as NSMutableDictionary;
            }
            action(node);
            if (defaultsNode != null)
            {
                // Writing the top-level entry back makes the store record the nested edit; with an
                // empty path the action wrote to defaults directly and nothing is reassigned.
                defaults[subKeys[0]] = defaultsNode;
            }
        }

        /// <summary>
        /// For "A\\B\\C" the parent path is "A\\B", and "C" is cleared by storing null under it;
        /// nothing happens when the parent path is missing, so no empty dictionaries are created.
        /// </summary>
        public static void RemoveSubkey(string key)
        {
            var subKeys = key.Split('\\');
            if (subKeys.Length > 0)
            {
                string name = subKeys[^1];
                string parentKeys = string.Join('\\', subKeys, 0, subKeys.Length - 1);
                if (GetNode(parentKeys) != null)
                {
                    GetOrCreateMutableNode(parentKeys, (node) =>
                    {
                        node.SetValue<string>(name, null);
                    });
                }
            }
        }

        public static string[] GetSubkeys(string subKey)
        {
            var list = new List<string>();
            // Here subKey is looked up as one top-level key rather than split on backslashes; only
            // entries whose values are dictionaries are returned.
            NSDictionary defaultsNode = string.IsNullOrEmpty(subKey) ? defaults.ToDictionary() : defaults.DictionaryForKey(subKey);
            if (defaultsNode != null)
            {
                foreach (var key in defaultsNode.Keys)
                {
                    if (defaultsNode[key] is NSDictionary)
                    {
                        list.Add(key.ToString());
                    }
                }
            }
            return list.ToArray();
        }

        public static string[] GetSubkeyValues(string subKey)
        {
            // Returns every key name at that level, whatever its value type; an absent key gives
            // an empty array.
            NSDictionary defaultsNode = string.IsNullOrEmpty(subKey) ? defaults.ToDictionary() : defaults.DictionaryForKey(subKey);
            if (defaultsNode != null)
            {
                return defaultsNode.Keys.Select(x => x.ToString()).ToArray();
            }
            return Array.Empty<string>();
        }

        public static void Clear()
        {
        }

        /// <summary>
        /// Repeated calls made before the timer fires are ignored, so all writes within the
        /// interval share one sync.
        /// </summary>
        public static void SetNeedsSynchronization()
        {
            lock (syncLock)
            {
                if (syncScheduled == false)
                {
                    syncScheduled = true;
                    syncTimer.Change(syncMinInterval, Timeout.Infinite);
                }
            }
        }

        private static void SyncTimerCallback(object state)
        {
            lock (syncLock)
            {
                // The flag is cleared before syncing, so a write made during the sync schedules
                // another one.
                syncScheduled = false;
            }
            CFPreferences.AppSynchronize();
        }
    }
}
