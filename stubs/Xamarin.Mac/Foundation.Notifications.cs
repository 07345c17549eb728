// Stand-in for macOS Foundation's notification center: observers are kept by name; nothing native.
using System;
using System.Collections.Generic;

namespace Foundation
{
	public class NSNotification : NSObject
	{
		public NSNotification(string name, NSObject obj) { Name = name; Object = obj; }
		public string Name { get; }
		public NSObject Object { get; }
	}

	public class NSNotificationEventArgs : EventArgs
	{
		public NSNotificationEventArgs(NSNotification notification) { Notification = notification; }
		public NSNotification Notification { get; }
	}

	/// <summary>
	/// Keeps its observers, each under the notification name it waits for, until removed. The
	/// stand-in's system posts nothing of its own (it never sleeps nor wakes, for one).
	/// </summary>
	public class NSNotificationCenter : NSObject
	{
		readonly List<Observer> observers = new List<Observer>();

		public static NSNotificationCenter DefaultCenter { get; } = new NSNotificationCenter();

		public NSObject AddObserver(NSString aName, Action<NSNotification> notify)
		{
			var observer = new Observer(aName?.ToString(), notify ?? throw new ArgumentNullException(nameof(notify)));
			lock (observers) observers.Add(observer);
			return observer;
		}

		public void RemoveObserver(NSObject observer)
		{
			lock (observers) observers.Remove(observer as Observer);
		}

		sealed class Observer : NSObject
		{
			public Observer(string name, Action<NSNotification> notify) { Name = name; Notify = notify; }
			public string Name { get; }
			public Action<NSNotification> Notify { get; }
		}
	}
}
