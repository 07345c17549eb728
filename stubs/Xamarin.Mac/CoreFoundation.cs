// Stand-in for macOS CoreFoundation/GCD: the main queue is one background thread that runs
// blocks in order; preferences are Foundation's NSUserDefaults stand-in; nothing native.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

namespace CoreFoundation
{
	/// <summary>A serial queue: blocks run one after another, in the order they were queued.</summary>
	public class DispatchQueue
	{
		public static DispatchQueue MainQueue { get; } = new DispatchQueue("main");

		readonly BlockingCollection<Action> blocks = new BlockingCollection<Action>();
		readonly Thread thread;

		DispatchQueue(string label)
		{
			thread = new Thread(Run) { IsBackground = true, Name = "DispatchQueue " + label };
			thread.Start();
		}

		void Run()
		{
			foreach (var block in blocks.GetConsumingEnumerable()) {
				// A failing block must not stop the queue; the failure is reported, not lost.
				try { block(); } catch (Exception e) { Trace.TraceError("DispatchQueue block failed: " + e); }
			}
		}

		public void DispatchAsync(Action action) => blocks.Add(action ?? throw new ArgumentNullException(nameof(action)));

		/// <summary>Runs the action on the queue and waits for it; exceptions reach the caller.</summary>
		public void DispatchSync(Action action)
		{
			if (action == null) throw new ArgumentNullException(nameof(action));
			if (Thread.CurrentThread == thread) { action(); return; }
			Exception error = null;
			using (var done = new ManualResetEventSlim()) {
				blocks.Add(() => {
					try { action(); } catch (Exception e) { error = e; } finally { done.Set(); }
				});
				done.Wait();
			}
			if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
		}
	}

	public static class CFPreferences
	{
		/// <summary>Saves the current application's preferences (its standard user defaults) to their file.</summary>
		public static bool AppSynchronize() => Foundation.NSUserDefaults.SynchronizeDomain(Foundation.NSUserDefaults.StandardDomainName);
	}
}
