using System;
using AppKit;
using CoreGraphics;

namespace Xilium.CefGlue
{
	/// <summary>
	/// A scroll-wheel event made in code: the deltas are fixed at creation, the other values are
	/// set on the public fields before the event is sent. Its window is the window of the view it
	/// was made for.
	/// </summary>
	public class ScrollWheelEvent : NSEvent
	{
		readonly NSView view;

		public short subtype;
		public NSEventPhase phase;
		public NSEventPhase momentumPhase;
		public CGPoint locationInWindow;
		public bool hasPreciseScrollingDeltas;

		public ScrollWheelEvent(NSView view, nfloat deltaX, nfloat deltaY)
		{
			this.view = view;
			ScrollingDeltaX = deltaX;
			ScrollingDeltaY = deltaY;
		}

		public nfloat ScrollingDeltaX { get; }
		public nfloat ScrollingDeltaY { get; }

		public override NSEventType Type => NSEventType.ScrollWheel;
		public override CGPoint LocationInWindow => locationInWindow;
		public override NSWindow Window => view?.Window;
	}
}
