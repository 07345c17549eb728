/*
 * Turns command-line arguments into actions on a client instance and offers lookup helpers for
 * key/value arguments. ProcessCmdArgs looks for known switches, runs the first one found in a
 * fixed priority order through IMailClientApplication, and reports whether any argument was
 * recognised. For most commands it first passes the instance to the supplied
 * BeforeCmdExecuteDelegate. The GetValueForKey family returns the element after a matching key and
 * falls back to a default when that element is absent, blank or looks like another key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MailClient.Interop.MailClientApplication;
using MailClient.UI;
using MailClient.Utils;
using static System.Windows.Forms.MessageBox;
using Forms = MailClient.Resources.UI.Forms;

namespace MailClient
{
    public static class CmdArgsParser
    {
        /// <summary>
        /// Returns true once any switch is recognised, even when its value is missing (a message
        /// box is shown) or appInstance is null (nothing runs). It returns false only for an empty
        /// list or when nothing matches. List.IndexOf matches switches exactly and
        /// case-sensitively, and only the first occurrence counts.
        /// </summary>
        public static bool ProcessCmdArgs(List<string> args, IMailClientApplication appInstance, BeforeCmdExecuteDelegate beforeCmdExecute, bool includingMainFormStartupUI)
        {
            // An empty list returns false before any switch or file test runs.
            if (!args.Any())
                return false;

            // Worked out up front but acted on only after every switch has been ruled out.
            bool shouldOpenSingleFile = ShouldOpenSingleFile(args);
            int mailUrlIndex = args.IndexOf("/mailurl");
            int urlIndex = args.IndexOf("/url");
            int subscribeIndex = args.IndexOf("/subscribe");
            int openIndex = args.IndexOf("/open");
            int mapiSendMailIndex = args.IndexOf("/mapisendmail");
            int newMessageIndex = args.IndexOf(Win7TaskbarUtils.NewMailParameter);
            int newContactIndex = args.IndexOf(Win7TaskbarUtils.NewContactParameter);
            int newEventIndex = args.IndexOf(Win7TaskbarUtils.NewEventParameter);
            int newTaskIndex = args.IndexOf(Win7TaskbarUtils.NewTaskParameter);
            int newNoteIndex = args.IndexOf(Win7TaskbarUtils.NewNoteParameter);
            int newChatMessageIndex = args.IndexOf(Win7TaskbarUtils.NewChatMessageParameter);
            int importIndex = args.IndexOf("/import");
            // The branches run in this order and each one returns, so with both /mailurl and /open
            // present only /mailurl is handled.
            if (mailUrlIndex != -1)
            {
                if (mailUrlIndex + 1 < args.Count)
                {
                    if (appInstance != null)
                    {
                        string text;
                        if (args[mailUrlIndex + 1].StartsWith("mailto:"))
                        {
                            text = args[mailUrlIndex + 1].Substring(7);
                        }
                        else
                        {
                            text = args[mailUrlIndex + 1];
                        }

                        beforeCmdExecute(appInstance);
                        appInstance.NewMessage(text);
                    }
                }
                else
                {
                    // A switch with no following argument still counts as handled once the message
                    // box has been shown.
                    Show(Forms.InvalidCommandLineParameter);
                }

                return true;
            }

            if (urlIndex != -1)
            {
                if (urlIndex + 1 < args.Count)
                {
                    if (appInstance != null)
                    {
                        beforeCmdExecute(appInstance);
                        appInstance.OpenUrl(args[urlIndex + 1]);
                    }
                }
                else
                {
                    Show(Forms.InvalidCommandLineParameter);
                }

                return true;
            }

            // Unlike the commands around it, Subscribe is called without beforeCmdExecute.
            if (subscribeIndex != -1)
            {
                if (subscribeIndex + 1 < args.Count)
                {
                    if (appInstance != null)
                    {
                        appInstance.Subscribe(args[subscribeIndex + 1]);
                    }
                }
                else
                {
                    Show(Forms.InvalidCommandLineParameter);
                }

                return true;
            }

            if (openIndex != -1)
            {
                if (openIndex + 1 < args.Count)
                {
                    if (appInstance != null)
                    {
                        beforeCmdExecute(appInstance);
                        appInstance.OpenFile(args[openIndex + 1]);
                    }
                }
                else
                {
                    Show(Forms.InvalidCommandLineParameter);
                }

                return true;
            }

            if (mapiSendMailIndex != -1)
            {
                if (mapiSendMailIndex + 1 < args.Count)
                {
                    if (appInstance != null)
                    {
                        beforeCmdExecute(appInstance);
                        appInstance.MapiSendMail(args[mapiSendMailIndex + 1]);
                    }
                }
                else
                {
                    Show(Forms.InvalidCommandLineParameter);
                }

                return true;
            }

            if (newMessageIndex != -1)
            {
                if (appInstance != null)
                {
                    beforeCmdExecute(appInstance);
                    // Empty text opens a blank new message.
                    appInstance.NewMessage("");
                }

                return true;
            }

            if (newEventIndex != -1)
            {
                if (appInstance != null)
                {
                    beforeCmdExecute(appInstance);
                    appInstance.NewEvent();
                }

                return true;
            }

            if (newTaskIndex != -1)
            {
                if (appInstance != null)
                {
                    beforeCmdExecute(appInstance);
                    appInstance.NewTask();
                }

                return true;
            }

            if (newContactIndex != -1)
            {
                if (appInstance != null)
                {
                    beforeCmdExecute(appInstance);
                    appInstance.NewContact();
                }

                return true;
            }

            if (newNoteIndex != -1)
            {
                if (appInstance != null)
                {
                    beforeCmdExecute(appInstance);
                    appInstance.NewNote();
                }

                return true;
            }

            if (newChatMessageIndex != -1)
            {
                if (appInstance != null)
                {
                    beforeCmdExecute(appInstance);
                    appInstance.NewChatMessage();
                }

                return true;
            }

            // Startup UI switches are considered only when the caller asks for them, and only
            // after all the new-item switches.
            if (includingMainFormStartupUI)
            {
                UIElement? startupUI = ParseMainFormStartupUI(args);
                if (startupUI != null)
                {
                    if (appInstance != null)
                    {
                        beforeCmdExecute(appInstance);
                        appInstance.NewFormMain(startupUI.Value);
                    }

                    return true;
                }
            }

            if (importIndex != -1)
            {
                // Needs two following arguments: with /import at index 0 the list must hold at
                // least 3 items. Import also runs without beforeCmdExecute.
                if (importIndex + 2 < args.Count)
                {
                    if (appInstance != null)
                    {
                        appInstance.Import(args[importIndex + 1], args[importIndex + 2]);
                    }
                }
                else
                {
                    Show(Forms.InvalidCommandLineParameter);
                }

                return true;
            }

            // A lone argument that names an existing file is opened.
            if (shouldOpenSingleFile)
            {
                if (appInstance != null)
                {
                    beforeCmdExecute(appInstance);
                    appInstance.OpenFile(args[0]);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks the main-form switches in a fixed order and returns the first one present, or
        /// null when none is. The calendar switch maps to UIElement.Event.
        /// </summary>
        public static UIElement? ParseMainFormStartupUI(List<string> args)
        {
            if (args.IndexOf(Win7TaskbarUtils.NewMainFormMailParameter) != -1)
                return UIElement.Mail;

            if (args.IndexOf(Win7TaskbarUtils.NewMainFormCalendarParameter) != -1)
                return UIElement.Event;

            if (args.IndexOf(Win7TaskbarUtils.NewMainFormContactParameter) != -1)
                return UIElement.Contact;

            if (args.IndexOf(Win7TaskbarUtils.NewMainFormTaskParameter) != -1)
                return UIElement.Task;
            
            if (args.IndexOf(Win7TaskbarUtils.NewMainFormAttachmentParameter) != -1)
                return UIElement.Attachment;
            
            if (args.IndexOf(Win7TaskbarUtils.NewMainFormNoteParameter) != -1)
                return UIElement.Note;
            
            if (args.IndexOf(Win7TaskbarUtils.NewMainFormChatParameter) != -1)
                return UIElement.Chat;

            return null;
        }

        private static bool ShouldOpenSingleFile(IReadOnlyList<string> args)
        {
            // Needs exactly one argument, and it must name an existing file; File.Exists is false
            // for a directory.
            return args.Count == 1 && File.Exists(args[0]);
        }
        /// <summary>
        /// Invoked with the instance just before each command except Subscribe and Import.
        /// </summary>
        public delegate void BeforeCmdExecuteDelegate(IMailClientApplication app);

        /// <summary>
        /// Prefixes that mark an argument as a key rather than a value. The field is public and
        /// mutable, and it is read again on each GetValueForKey call that passes no prefixes.
        /// </summary>
        public static string[] DefaultKeyPrefixes = new[] {"/", "--"};

        /// <summary>
        /// Expands the looked-up value to a full path. The default value is expanded too when it is
        /// returned and not blank, while null or blank results pass through unchanged.
        /// </summary>
        public static string GetFullPathForKey(this IList<string> args, string key, string defaultValue = null, StringComparison comparison = StringComparison.OrdinalIgnoreCase)
        {
            string value = args.GetPathForKey(key, defaultValue, comparison);

            if (!string.IsNullOrWhiteSpace(value))
            {
                return PathUtils.GetFullPath(value);
            }

            return value;
        }

        public static string GetPathForKey(this IList<string> args, string key, string defaultValue = null, StringComparison comparison = StringComparison.OrdinalIgnoreCase)
        {
            // An empty prefix list means no value is rejected for starting with '/' or '--', so a
            // value such as '/data' is returned as found.
            return args.GetValueForKey(key, defaultValue, comparison, Array.Empty<string>());
        }

        /// <summary>
        /// Finds the first argument equal to key under comparison (case-insensitive by default) and
        /// returns the one after it. For ['--out', '/x'] and key '--out', '/x' starts with '/' so
        /// defaultValue comes back; for ['--out', 'c:\x'] the result is 'c:\x'.
        /// </summary>
        public static string GetValueForKey(this IList<string> args, string key, string defaultValue = null, StringComparison comparison = StringComparison.OrdinalIgnoreCase, string[] keyPrefixes = null)
        {
            int index = args.FindIndex(a => a.Equals(key, comparison));

            // A missing key, or a key in the last position, gives defaultValue.
            if (index != -1 && index + 1 < args.Count)
            {
                var value = args[index + 1];
                if (value != null && !string.IsNullOrWhiteSpace(value))
                {
                    // Null prefixes fall back to DefaultKeyPrefixes, or to no prefixes at all if
                    // that field has been set to null.
                    if (keyPrefixes == null)
                        keyPrefixes = DefaultKeyPrefixes ?? Array.Empty<string>();

                    foreach (var keyChar in keyPrefixes)
                    {
                        if (value.StartsWith(keyChar))
                        {
                            return defaultValue;
                        }
                    }

                    return value;
                }
            }

            return defaultValue;
        }

        /// <summary>
        /// Scans in order and returns the zero-based position of the first match, or -1 when none
        /// matches; later duplicates are never reached.
        /// </summary>
        private static int FindIndex<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            int index = 0;
            foreach (var item in source)
            {
                if (predicate(item))
                    return index;
                index++;
            }

            return -1;
        }
    }
}
