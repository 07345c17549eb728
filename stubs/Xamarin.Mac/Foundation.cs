// Stand-in for macOS Foundation: plain managed objects that keep their state; nothing native.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using CoreFoundation;
using ObjCRuntime;

namespace Foundation
{
	/// <summary>Marks a method as the implementation of an Objective-C selector.</summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute(string selector) { Selector = selector; }
		public string Selector { get; }
	}

	/// <summary>
	/// Root object: each instance is registered under its own unique non-zero Handle, and sends
	/// through SuperHandle run the base classes' [Export]-ed implementations.
	/// </summary>
	public class NSObject : INativeObject
	{
		readonly IntPtr handle;
		IntPtr superHandle;

		public NSObject() { handle = Runtime.Register(this); }

		public NativeHandle Handle => handle;

		public NativeHandle SuperHandle {
			get {
				if (superHandle == IntPtr.Zero)
					lock (this)
						if (superHandle == IntPtr.Zero) superHandle = Runtime.RegisterSuper(this);
				return superHandle;
			}
		}

		/// <summary>True when this object's type or a base type has a method with [Export(selector)].</summary>
		public virtual bool RespondsToSelector(Selector sel) => sel != null && Runtime.FindExport(GetType(), sel.Name) != null;

		/// <summary>Key-value coding: a plain object has no keys, so this fails as on macOS.</summary>
		public virtual NSObject ValueForKey(NSString key) => throw UndefinedKey(key);

		/// <summary>Key-value coding: a plain object has no keys, so this fails as on macOS.</summary>
		public virtual void SetValueForKey(NSObject value, NSString key) => throw UndefinedKey(key);

		Exception UndefinedKey(NSString key) =>
			new InvalidOperationException("[<" + GetType().Name + "> valueForUndefinedKey:]: this class is not key value coding-compliant for the key " + key + ".");
	}

	/// <summary>An immutable string; equal to any NSString with the same text, as a dictionary key must be.</summary>
	public class NSString : NSObject
	{
		readonly string value;
		public NSString(string str) { value = str ?? throw new ArgumentNullException(nameof(str)); }
		public static explicit operator NSString(string str) => str == null ? null : new NSString(str);
		public override string ToString() => value;
		public override bool Equals(object obj) => obj is NSString other && other.value == value;
		public override int GetHashCode() => value.GetHashCode();
	}

	/// <summary>An immutable boolean, integer or floating-point number.</summary>
	public class NSNumber : NSObject
	{
		// A bool, a long or a double; the kind decides how the property-list file stores it.
		internal readonly object Value;
		NSNumber(object value) { Value = value; }

		public static NSNumber FromBoolean(bool value) => new NSNumber(value);
		public static NSNumber FromInt64(long value) => new NSNumber(value);
		public static NSNumber FromDouble(double value) => new NSNumber(value);

		public bool BoolValue => Convert.ToBoolean(Value);
		public long Int64Value => Value is double d ? (long)d : Convert.ToInt64(Value);
		public double DoubleValue => Convert.ToDouble(Value);
	}

	/// <summary>An immutable point in time, kept in UTC.</summary>
	public class NSDate : NSObject
	{
		readonly DateTime utc;
		NSDate(DateTime utc) { this.utc = utc; }

		/// <summary>A local or unspecified time counts as local time, as DateTime.ToUniversalTime does.</summary>
		public static explicit operator NSDate(DateTime dt) => new NSDate(dt.ToUniversalTime());
		/// <summary>The time in UTC.</summary>
		public static explicit operator DateTime(NSDate d) => d.utc;
	}

	/// <summary>An immutable dictionary; key-value coding reads its entries.</summary>
	public class NSDictionary : NSObject
	{
		internal readonly Dictionary<NSObject, NSObject> Entries;

		internal NSDictionary(Dictionary<NSObject, NSObject> entries) { Entries = entries; }

		public NSObject[] Keys => Entries.Keys.ToArray();

		/// <summary>Null for a missing key.</summary>
		public NSObject this[NSObject key] => key != null && Entries.TryGetValue(key, out var value) ? value : null;

		public override NSObject ValueForKey(NSString key) => this[key];

		/// <summary>A mutable dictionary with the same entries (the values themselves are not copied).</summary>
		public NSObject MutableCopy() => new NSMutableDictionary(new Dictionary<NSObject, NSObject>(Entries));
	}

	public class NSMutableDictionary : NSDictionary
	{
		public NSMutableDictionary() : base(new Dictionary<NSObject, NSObject>()) { }
		internal NSMutableDictionary(Dictionary<NSObject, NSObject> entries) : base(entries) { }

		/// <summary>Stores the value under the key; a null value removes the key.</summary>
		public override void SetValueForKey(NSObject value, NSString key)
		{
			if (key == null) throw new ArgumentNullException(nameof(key));
			if (value == null) Entries.Remove(key);
			else Entries[key] = value;
		}
	}

	/// <summary>
	/// The running program's bundle. Its identifier comes from the entry assembly's
	/// [AssemblyMetadata("CFBundleIdentifier", ...)], as macOS reads it from the bundle's
	/// Info.plist; null when the program declares none.
	/// </summary>
	public class NSBundle : NSObject
	{
		public static NSBundle MainBundle { get; } = new NSBundle(Assembly.GetEntryAssembly());

		NSBundle(Assembly assembly)
		{
			BundleIdentifier = assembly?.GetCustomAttributes<AssemblyMetadataAttribute>()
				.FirstOrDefault(a => a.Key == "CFBundleIdentifier")?.Value;
		}

		public string BundleIdentifier { get; }
	}

	/// <summary>An immutable list of objects.</summary>
	public class NSArray : NSObject
	{
		readonly NSObject[] items;
		NSArray(NSObject[] items) { this.items = items; }

		public static NSArray FromNSObjects(params NSObject[] items) => new NSArray((items ?? new NSObject[0]).ToArray());
		public nuint Count => (nuint)items.Length;
		public T GetItem<T>(nuint index) where T : class, INativeObject => (T)(object)items[checked((int)index)];
	}

	public class NSUrl : NSObject
	{
		public NSUrl(string urlString) { AbsoluteString = urlString ?? throw new ArgumentNullException(nameof(urlString)); }
		public string AbsoluteString { get; }
		public override string ToString() => AbsoluteString;
	}

	public class NSUrlRequest : NSObject
	{
		public NSUrlRequest(NSUrl url) { Url = url; }
		public NSUrl Url { get; }
	}

	/// <summary>
	/// A timer on the main queue: each fire runs the block on DispatchQueue.MainQueue, one at a
	/// time; fires that come while the previous one is still waiting are skipped, as on macOS.
	/// </summary>
	public class NSTimer : NSObject
	{
		readonly Action<NSTimer> block;
		readonly Timer timer;
		volatile bool valid = true;
		int queued;

		NSTimer(double seconds, Action<NSTimer> block)
		{
			this.block = block ?? throw new ArgumentNullException(nameof(block));
			// As on macOS, an interval below 0.1 ms counts as 0.1 ms.
			var period = TimeSpan.FromTicks(Math.Max(1000L, (long)(seconds * TimeSpan.TicksPerSecond)));
			timer = new Timer(_ => Fire(), null, period, period);
		}

		public static NSTimer CreateRepeatingScheduledTimer(double seconds, Action<NSTimer> block) => new NSTimer(seconds, block);

		public bool IsValid => valid;

		public void Invalidate()
		{
			valid = false;
			timer.Dispose();
		}

		void Fire()
		{
			if (!valid || Interlocked.Exchange(ref queued, 1) == 1) return;
			DispatchQueue.MainQueue.DispatchAsync(() => {
				Volatile.Write(ref queued, 0);
				if (valid) block(this);
			});
		}
	}
}
