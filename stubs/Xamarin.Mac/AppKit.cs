// Stand-in for macOS AppKit: keeps state only, draws nothing.
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public enum NSControlSize { Regular = 0, Small = 1, Mini = 2 }

	[Flags]
	public enum NSDragOperation : ulong
	{
		None = 0, Copy = 1, Link = 2, Generic = 4, Private = 8, Move = 16, Delete = 32, Every = ulong.MaxValue
	}

	public enum NSEventType : ulong
	{
		LeftMouseDown = 1, LeftMouseUp = 2, MouseMoved = 5, LeftMouseDragged = 6,
		ScrollWheel = 22, OtherMouseDown = 25, OtherMouseUp = 26
	}

	[Flags]
	public enum NSEventPhase : ulong
	{
		None = 0, Began = 1, Stationary = 2, Changed = 4, Ended = 8, Cancelled = 16, MayBegin = 32
	}

	public interface INSDraggingInfo : INativeObject { }

	/// <summary>Optional protocol methods only, so it declares no members.</summary>
	public interface INSDraggingDestination { }

	/// <summary>A drag session that tests can make; Text is what is being dragged (may be null).</summary>
	public class NSDraggingInfo : NSObject, INSDraggingInfo
	{
		public NSDraggingInfo(string text) { Text = text; }
		public string Text { get; }
	}

	/// <summary>An event as a plain record of its type, window location and window.</summary>
	public class NSEvent : NSObject
	{
		readonly NSEventType type;
		readonly CGPoint location;
		readonly NSWindow window;

		protected NSEvent() { }
		public NSEvent(NSEventType type, CGPoint locationInWindow, NSWindow window)
		{
			this.type = type; location = locationInWindow; this.window = window;
		}
		public virtual NSEventType Type => type;
		public virtual CGPoint LocationInWindow => location;
		public virtual NSWindow Window => window;
	}

	/// <summary>
	/// Responder chain. Event methods pass the event to NextResponder unless overridden, as in AppKit.
	/// </summary>
	public class NSResponder : NSObject
	{
		public virtual NSResponder NextResponder { get; set; }

		public virtual void MouseDown(NSEvent theEvent) => NextResponder?.MouseDown(theEvent);
		public virtual void MouseUp(NSEvent theEvent) => NextResponder?.MouseUp(theEvent);
		public virtual void MouseDragged(NSEvent theEvent) => NextResponder?.MouseDragged(theEvent);
		public virtual void MouseMoved(NSEvent theEvent) => NextResponder?.MouseMoved(theEvent);
		public virtual void OtherMouseDown(NSEvent theEvent) => NextResponder?.OtherMouseDown(theEvent);
		public virtual void OtherMouseUp(NSEvent theEvent) => NextResponder?.OtherMouseUp(theEvent);
		public virtual void ScrollWheel(NSEvent theEvent) => NextResponder?.ScrollWheel(theEvent);

		/// <summary>Asked by NSWindow.MakeFirstResponder; false keeps this responder first.</summary>
		public virtual bool ResignFirstResponder() => true;

		/// <summary>
		/// Sends the action to this responder when it has an [Export] for it, otherwise passes it up
		/// the responder chain; true when some responder performed it.
		/// </summary>
		public virtual bool TryToPerformwith(Selector anAction, NSObject anObject)
		{
			if (RespondsToSelector(anAction)) {
				Messaging.Send(Handle, anAction.Handle, anObject?.Handle ?? NativeHandle.Zero);
				return true;
			}
			return NextResponder?.TryToPerformwith(anAction, anObject) ?? false;
		}
	}

	/// <summary>
	/// A view tree. Frame is in the superview's coordinates (unflipped, no bounds transform); a
	/// window's content view has its Frame in window coordinates.
	/// </summary>
	public class NSView : NSResponder
	{
		readonly List<NSView> subviews = new List<NSView>();
		internal NSWindow window; // set only on a window's content view

		public virtual CGRect Frame { get; set; }
		public NSView Superview { get; private set; }
		public NSView[] Subviews => subviews.ToArray();
		public NSWindow Window => window ?? Superview?.Window;

		public void AddSubview(NSView aView)
		{
			if (aView == null) throw new ArgumentNullException(nameof(aView));
			aView.Detach();
			subviews.Add(aView);
			aView.Superview = this;
			aView.NextResponder = this;
		}

		internal void Detach()
		{
			if (Superview != null) { Superview.subviews.Remove(this); Superview = null; NextResponder = null; }
			if (window != null) { window.DetachContentView(this); }
		}

		/// <summary>
		/// aPoint is in the superview's coordinates. The deepest view containing it, the last added
		/// subview first; null when the point is outside this view.
		/// </summary>
		public virtual NSView HitTest(CGPoint aPoint)
		{
			if (!Frame.Contains(aPoint)) return null;
			var local = new CGPoint(aPoint.X - Frame.X, aPoint.Y - Frame.Y);
			for (int i = subviews.Count - 1; i >= 0; i--) {
				var hit = subviews[i].HitTest(local);
				if (hit != null) return hit;
			}
			return this;
		}

		/// <summary>Where this view's origin lies in window coordinates.</summary>
		CGPoint OriginInWindow()
		{
			double x = 0, y = 0;
			for (var v = this; v != null; v = v.Superview) { x += v.Frame.X; y += v.Frame.Y; }
			return new CGPoint(x, y);
		}

		/// <summary>aPoint from aView's coordinates (window coordinates when aView is null) into this view's.</summary>
		public CGPoint ConvertPointFromView(CGPoint aPoint, NSView aView)
		{
			var from = aView?.OriginInWindow() ?? new CGPoint(0, 0);
			var to = OriginInWindow();
			return new CGPoint(aPoint.X + from.X - to.X, aPoint.Y + from.Y - to.Y);
		}

		/// <summary>aPoint from this view's coordinates into aView's (window coordinates when aView is null).</summary>
		public CGPoint ConvertPointToView(CGPoint aPoint, NSView aView)
		{
			var from = OriginInWindow();
			var to = aView?.OriginInWindow() ?? new CGPoint(0, 0);
			return new CGPoint(aPoint.X + from.X - to.X, aPoint.Y + from.Y - to.Y);
		}
	}

	public class NSScroller : NSView
	{
		public NSControlSize ControlSize { get; set; }
	}

	/// <summary>Scrollers start missing (null), as in a scroll view that shows none.</summary>
	public class NSScrollView : NSView
	{
		public NSScroller VerticalScroller { get; set; }
		public NSScroller HorizontalScroller { get; set; }
	}

	public class NSWindow : NSResponder
	{
		NSView contentView;
		NSResponder firstResponder;

		public NSWindow() { ContentView = new NSView(); }

		/// <summary>The root of the window's view tree; its NextResponder is the window.</summary>
		public NSView ContentView {
			get => contentView;
			set {
				if (value == contentView) return;
				if (contentView != null) DetachContentView(contentView);
				value?.Detach();
				contentView = value;
				if (value != null) { value.window = this; value.NextResponder = this; }
			}
		}

		internal void DetachContentView(NSView view)
		{
			view.window = null;
			view.NextResponder = null;
			if (contentView == view) contentView = null;
		}

		/// <summary>The window itself until MakeFirstResponder chooses another responder.</summary>
		public NSResponder FirstResponder => firstResponder ?? this;

		/// <summary>
		/// False when aResponder is a view of another window or the current first responder refuses
		/// to resign; null makes the window itself first responder.
		/// </summary>
		public bool MakeFirstResponder(NSResponder aResponder)
		{
			if (aResponder is NSView view && view.Window != this) return false;
			var next = aResponder ?? this;
			var current = FirstResponder;
			if (next == current) return true;
			if (!current.ResignFirstResponder()) return false;
			firstResponder = next;
			return true;
		}

		/// <summary>Where the pointer was at the last pointer event this window dispatched.</summary>
		public CGPoint MouseLocationOutsideOfEventStream { get; private set; }

		/// <summary>Gives a pointer event to the content view's deepest view under its location.</summary>
		public virtual void SendEvent(NSEvent theEvent)
		{
			if (theEvent == null) throw new ArgumentNullException(nameof(theEvent));
			Action<NSView> deliver;
			switch (theEvent.Type) {
			case NSEventType.ScrollWheel: deliver = v => v.ScrollWheel(theEvent); break;
			case NSEventType.LeftMouseDown: deliver = v => v.MouseDown(theEvent); break;
			case NSEventType.LeftMouseUp: deliver = v => v.MouseUp(theEvent); break;
			case NSEventType.LeftMouseDragged: deliver = v => v.MouseDragged(theEvent); break;
			case NSEventType.MouseMoved: deliver = v => v.MouseMoved(theEvent); break;
			case NSEventType.OtherMouseDown: deliver = v => v.OtherMouseDown(theEvent); break;
			case NSEventType.OtherMouseUp: deliver = v => v.OtherMouseUp(theEvent); break;
			default: return;
			}
			var location = theEvent.LocationInWindow;
			MouseLocationOutsideOfEventStream = location;
			var target = contentView?.HitTest(location);
			if (target != null) deliver(target);
		}
	}

	/// <summary>An in-memory pasteboard: one string per type.</summary>
	public class NSPasteboard : NSObject
	{
		public static readonly string NSPasteboardTypeString = "public.utf8-plain-text";
		public static NSPasteboard GeneralPasteboard { get; } = new NSPasteboard();

		readonly Dictionary<string, string> strings = new Dictionary<string, string>();

		public bool SetStringForType(string str, string type)
		{
			if (str == null || type == null) return false;
			lock (strings) strings[type] = str;
			return true;
		}
		public string GetStringForType(string type)
		{
			lock (strings) return type != null && strings.TryGetValue(type, out var s) ? s : null;
		}
	}

	public class NSMenu : NSObject
	{
		readonly List<NSMenuItem> items = new List<NSMenuItem>();

		/// <summary>A snapshot: later changes to the menu do not change an array already taken.</summary>
		public NSMenuItem[] Items => items.ToArray();
		public void AddItem(NSMenuItem newItem) => items.Add(newItem ?? throw new ArgumentNullException(nameof(newItem)));
		public void RemoveItemAt(nint index) => items.RemoveAt(checked((int)index));
	}

	public class NSMenuItem : NSObject
	{
		public NSMenuItem(string title) { Title = title ?? throw new ArgumentNullException(nameof(title)); }
		NSMenuItem() { Title = ""; IsSeparatorItem = true; }

		/// <summary>A new separator item on every read.</summary>
		public static NSMenuItem SeparatorItem => new NSMenuItem();

		public string Title { get; }
		public bool Hidden { get; set; }
		public bool IsSeparatorItem { get; }
	}

	/// <summary>The workspace: its own notification center, where the program observes system wakes.</summary>
	public class NSWorkspace : NSObject
	{
		public static NSWorkspace SharedWorkspace { get; } = new NSWorkspace();

		public NSNotificationCenter NotificationCenter { get; } = new NSNotificationCenter();

		public static readonly NSString DidWakeNotification = new NSString("NSWorkspaceDidWakeNotification");

		public static class Notifications
		{
			/// <summary>Observes DidWakeNotification in the shared workspace's center; gives the observer to remove.</summary>
			public static NSObject ObserveDidWake(EventHandler<NSNotificationEventArgs> handler) =>
				SharedWorkspace.NotificationCenter.AddObserver(DidWakeNotification, n => handler(null, new NSNotificationEventArgs(n)));
		}
	}
}
