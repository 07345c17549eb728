// Stand-in for macOS Foundation's user defaults: values live in memory and are saved to a
// property-list file under the user's config folder, so they last across runs; nothing native.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Foundation
{
	public enum NSUserDefaultsType { SuiteName = 1 }

	/// <summary>
	/// The defaults of one domain: the program's own (the bundle identifier, else the entry assembly's
	/// name) or a suite. Every instance for a domain shares its values, which are loaded the first
	/// time the domain is used from $XDG_CONFIG_HOME (else the ApplicationData folder)
	/// /&lt;domain&gt;/defaults.plist, and saved there by CFPreferences.AppSynchronize, by
	/// ResetStandardUserDefaults and at process exit. Stored values are immutable copies of property-list objects (NSString,
	/// NSNumber, NSDate, NSArray, NSDictionary with string keys), as on macOS.
	/// </summary>
	public class NSUserDefaults : NSObject
	{
		static readonly Dictionary<string, Domain> domains = new Dictionary<string, Domain>();

		static NSUserDefaults()
		{
			AppDomain.CurrentDomain.ProcessExit += (s, e) => SynchronizeAll();
		}

		readonly string domainName;

		public NSUserDefaults() { domainName = StandardDomainName; }

		public NSUserDefaults(string suiteName, NSUserDefaultsType type)
		{
			domainName = string.IsNullOrEmpty(suiteName) ? StandardDomainName : suiteName;
		}

		internal static string StandardDomainName =>
			NSBundle.MainBundle.BundleIdentifier ?? Assembly.GetEntryAssembly()?.GetName().Name ?? Process.GetCurrentProcess().ProcessName;

		/// <summary>Stores a copy of the value; null removes the key.</summary>
		public NSObject this[string key] {
			set => SetValueForKey(value, (NSString)key);
		}

		public override NSObject ValueForKey(NSString key)
		{
			if (key == null) throw new ArgumentNullException(nameof(key));
			var domain = GetDomain(domainName);
			lock (domain) return domain.Values.TryGetValue(key, out var value) ? value : null;
		}

		public override void SetValueForKey(NSObject value, NSString key)
		{
			if (key == null) throw new ArgumentNullException(nameof(key));
			var copy = value == null ? null : PropertyList.Copy(value);
			var domain = GetDomain(domainName);
			lock (domain) {
				if (copy == null) domain.Values.Remove(key);
				else domain.Values[key] = copy;
				domain.Dirty = true;
			}
		}

		/// <summary>The value when it is a dictionary, else null.</summary>
		public NSDictionary DictionaryForKey(string defaultName) => ValueForKey((NSString)defaultName) as NSDictionary;

		/// <summary>A snapshot of all the domain's values.</summary>
		public NSDictionary ToDictionary()
		{
			var domain = GetDomain(domainName);
			lock (domain) return new NSDictionary(new Dictionary<NSObject, NSObject>(domain.Values));
		}

		/// <summary>
		/// Saves every domain's changes and forgets the values in memory, so the next use of any
		/// instance reads its file again (and from the config folder in force then).
		/// </summary>
		public static void ResetStandardUserDefaults()
		{
			lock (domains) {
				SynchronizeAll();
				domains.Clear();
			}
		}

		internal static bool SynchronizeDomain(string name) => GetDomain(name).Save();

		static void SynchronizeAll()
		{
			lock (domains)
				foreach (var domain in domains.Values) domain.Save();
		}

		static Domain GetDomain(string name)
		{
			lock (domains) {
				if (!domains.TryGetValue(name, out var domain))
					domains[name] = domain = Domain.Load(name);
				return domain;
			}
		}

		static string ConfigFolder {
			get {
				var xdg = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
				return string.IsNullOrEmpty(xdg) ? Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) : xdg;
			}
		}

		/// <summary>One domain's values and the file they are kept in.</summary>
		sealed class Domain
		{
			public readonly string Path;
			public readonly Dictionary<NSObject, NSObject> Values;
			public bool Dirty;

			Domain(string path, Dictionary<NSObject, NSObject> values) { Path = path; Values = values; }

			public static Domain Load(string name)
			{
				var path = System.IO.Path.Combine(ConfigFolder, name, "defaults.plist");
				var values = new Dictionary<NSObject, NSObject>();
				if (File.Exists(path)) {
					// An unreadable file counts as empty, as macOS ignores a damaged preferences file.
					try {
						var root = XDocument.Load(path).Root;
						if (root?.Name == "plist" && root.Elements().FirstOrDefault() is XElement dict
							&& PropertyList.Read(dict) is NSDictionary read)
							values = new Dictionary<NSObject, NSObject>(read.Entries);
					} catch (Exception e) when (e is XmlException || e is FormatException || e is IOException) {
						Trace.TraceWarning("Ignoring the unreadable defaults file " + path + ": " + e.Message);
					}
				}
				return new Domain(path, values);
			}

			public bool Save()
			{
				lock (this) {
					if (!Dirty) return true;
					try {
						Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
						var doc = new XDocument(new XElement("plist", new XAttribute("version", "1.0"),
							PropertyList.Write(new NSDictionary(Values))));
						var temp = Path + ".tmp";
						using (var writer = XmlWriter.Create(temp, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) }))
							doc.Save(writer);
						if (File.Exists(Path)) File.Replace(temp, Path, null);
						else File.Move(temp, Path);
						Dirty = false;
						return true;
					} catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
						Trace.TraceError("Could not save the defaults file " + Path + ": " + e.Message);
						return false;
					}
				}
			}
		}

		/// <summary>Copies, reads and writes property-list objects in the XML property-list format.</summary>
		static class PropertyList
		{
			/// <summary>An immutable deep copy; anything but a property-list object is refused, as on macOS.</summary>
			public static NSObject Copy(NSObject value)
			{
				switch (value) {
				case NSString _: case NSNumber _: case NSDate _:
					return value;
				case NSArray array:
					return NSArray.FromNSObjects(Items(array).Select(Copy).ToArray());
				case NSDictionary dict:
					var entries = new Dictionary<NSObject, NSObject>();
					foreach (var entry in dict.Entries) {
						if (!(entry.Key is NSString))
							throw new ArgumentException("Property-list dictionaries take only string keys.");
						entries[entry.Key] = Copy(entry.Value);
					}
					return new NSDictionary(entries);
				default:
					throw new ArgumentException("Attempt to insert a non-property-list object " + value.GetType().Name + ".");
				}
			}

			static IEnumerable<NSObject> Items(NSArray array)
			{
				for (nuint i = 0; i < array.Count; i++) yield return array.GetItem<NSObject>(i);
			}

			const string DateFormat = "yyyy-MM-dd'T'HH:mm:ss.FFFFFFF'Z'";

			public static XElement Write(NSObject value)
			{
				switch (value) {
				case NSString s:
					return new XElement("string", s.ToString());
				case NSNumber n when n.Value is bool b:
					return new XElement(b ? "true" : "false");
				case NSNumber n when n.Value is double d:
					return new XElement("real", d.ToString("R", CultureInfo.InvariantCulture));
				case NSNumber n:
					return new XElement("integer", n.Int64Value.ToString(CultureInfo.InvariantCulture));
				case NSDate date:
					return new XElement("date", ((DateTime)date).ToString(DateFormat, CultureInfo.InvariantCulture));
				case NSArray array:
					return new XElement("array", Items(array).Select(Write));
				case NSDictionary dict:
					return new XElement("dict", dict.Entries.SelectMany(e => new[] { new XElement("key", e.Key.ToString()), Write(e.Value) }));
				default:
					throw new ArgumentException("Not a property-list object: " + value.GetType().Name + ".");
				}
			}

			public static NSObject Read(XElement e)
			{
				switch (e.Name.LocalName) {
				case "string": return new NSString(e.Value);
				case "true": return NSNumber.FromBoolean(true);
				case "false": return NSNumber.FromBoolean(false);
				case "integer": return NSNumber.FromInt64(long.Parse(e.Value, CultureInfo.InvariantCulture));
				case "real": return NSNumber.FromDouble(double.Parse(e.Value, CultureInfo.InvariantCulture));
				case "date":
					return (NSDate)DateTime.ParseExact(e.Value, DateFormat, CultureInfo.InvariantCulture,
						DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
				case "array": return NSArray.FromNSObjects(e.Elements().Select(Read).ToArray());
				case "dict":
					var entries = new Dictionary<NSObject, NSObject>();
					var items = e.Elements().ToList();
					for (int i = 0; i + 1 < items.Count; i += 2) {
						if (items[i].Name != "key") throw new FormatException("A <key> must come before each dictionary value.");
						entries[new NSString(items[i].Value)] = Read(items[i + 1]);
					}
					return new NSDictionary(entries);
				default:
					throw new FormatException("Unknown property-list element <" + e.Name + ">.");
				}
			}
		}
	}
}
