// Stand-in for macOS Foundation: plain managed objects that keep their state; nothing native.
using System;
using System.Linq;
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
	}

	public class NSString : NSObject
	{
		readonly string value;
		public NSString(string str) { value = str ?? throw new ArgumentNullException(nameof(str)); }
		public override string ToString() => value;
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
