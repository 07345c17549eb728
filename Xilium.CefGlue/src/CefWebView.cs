/*
 * A WebKit WebView subclass that adds pluggable drag and drop, an on/off switch for mouse input,
 * and a configurable scroller size. AppKit dragging messages are exported to methods that hand off
 * to DragDropDelegate, and the paired Base methods send the same selector to the superclass so a
 * delegate can fall back to WebView's behaviour. While Enabled is false, hit testing and the mouse
 * overrides keep events from reaching the page.
 */
using System;
using AppKit;
using CoreFoundation;
using Foundation;
using ObjCRuntime;
using WebKit;
using CoreGraphics;

namespace Xilium.CefGlue {
public class CefWebView : WebView, INSDraggingDestination
{
	public IDragDropDelegate DragDropDelegate { get; set; } = new DefaultDragDropDelegate ();

	[Export ("prepareForDragOperation:")]
	public bool PrepareForDragOperation (INSDraggingInfo sender)
	{
		return DragDropDelegate.PrepareForDragOperation (this, sender);
	}
	/// <summary>
	/// Sends through SuperHandle instead of calling the exported override, so calling it from the
	/// delegate does not loop back into PrepareForDragOperation.
	/// </summary>
	public bool BasePrepareForDragOperation (INSDraggingInfo sender)
	{
		return MacApi.LibObjc.bool_objc_msgSend_IntPtr (SuperHandle, Selector.GetHandle("prepareForDragOperation:"), sender.Handle);
	}
	[Export ("performDragOperation:")]
	public bool PerformDragOperation (INSDraggingInfo sender)
	{
		// Any exception from the delegate becomes false, which reports to AppKit that the drop was
		// not performed.
		try {
			return DragDropDelegate.PerformDragOperation (this, sender);
		} catch (Exception) {
			return false;
		}
	}
	public bool BasePerformDragOperation (INSDraggingInfo sender)
	{
		return MacApi.LibObjc.bool_objc_msgSend_IntPtr (SuperHandle, Selector.GetHandle("performDragOperation:"), sender.Handle);
	}
	[Export ("draggingEntered:")]
	public NSDragOperation DraggingEntered (INSDraggingInfo sender)
	{
		return DragDropDelegate.DraggingEntered (this, sender);
	}
	public NSDragOperation BaseDraggingEntered (INSDraggingInfo sender)
	{
		return (NSDragOperation)MacApi.LibObjc.IntPtr_objc_msgSend_IntPtr (SuperHandle, Selector.GetHandle("draggingEntered:"), sender.Handle).ToInt32();
	}
	[Export ("draggingUpdated:")]				
	public NSDragOperation DraggingUpdated (INSDraggingInfo sender)
	{
		return DragDropDelegate.DraggingUpdated (this, sender);
	}
	public NSDragOperation BaseDraggingUpdated (INSDraggingInfo sender)
	{
		return (NSDragOperation)MacApi.LibObjc.IntPtr_objc_msgSend_IntPtr (SuperHandle, Selector.GetHandle("draggingUpdated:"), sender.Handle).ToInt32();
	}
	[Export ("draggingExited:")]
	public void DraggingExited (INSDraggingInfo sender)
	{
		DragDropDelegate.DraggingExited (this, sender);
	}
	public void BaseDraggingExited (INSDraggingInfo sender)
	{
		MacApi.LibObjc.void_objc_msgSend_IntPtr (SuperHandle, Selector.GetHandle("draggingExited:"), sender.Handle);
	}
	[Export ("draggingEnded:")]
	public void DraggingEnded (INSDraggingInfo sender)
	{
		DragDropDelegate.DraggingEnded (this, sender);
	}
	public void BaseDraggingEnded (INSDraggingInfo sender)
	{
		MacApi.LibObjc.void_objc_msgSend_IntPtr (SuperHandle, Selector.GetHandle("draggingEnded:"), sender.Handle);
	}
	
	public override bool MaintainsInactiveSelection {
		get {
			return true;
		}
	}

	bool disabled;

	public virtual bool IsCurrentNodeEditable => Editable || IsCaretInActiveTextArea;

	public override bool Editable
	{
		set
		{
			// Acts only when enabling: links inside editable content then work as links only while
			// Shift is held. Disabling leaves the preference as it was.
			if (value) Preferences.SetEditableLinkBehavior(WebKitEditableLinkBehavior.OnlyLiveWithShiftKey);
			base.Editable = value;
		}
		get => base.Editable;
	}

	public virtual bool Enabled {
		get => !disabled;
		// Changes the flag only when the new value differs from the current state. With disabled
		// false, setting false makes disabled true, while setting true changes nothing.
		set { if(disabled==value) disabled = !value; }
	}

	public override NSView HitTest (CGPoint p)
	{
		// While the view is disabled it claims every hit itself, so subviews such as the page
		// content get no clicks.
		return Enabled ? base.HitTest (p) : this;
	}

	public override void MouseMoved (NSEvent theEvent)
	{
		if (Enabled) {base.MouseMoved (theEvent);}
	}

	public override void MouseDragged (NSEvent theEvent)
	{
		if (Enabled) {base.MouseDragged (theEvent);}
	}

	public override void MouseDown (NSEvent theEvent)
	{
		if (Enabled) {base.MouseDown (theEvent);}
	}

	public override void MouseUp (NSEvent theEvent)
	{
		if (Enabled) {base.MouseUp (theEvent);}
	}

	public override void OtherMouseDown (NSEvent theEvent)
	{
		if (Enabled) {base.OtherMouseDown (theEvent);}
	}

	public override void OtherMouseUp (NSEvent theEvent)
	{
		if (Enabled) {base.OtherMouseUp (theEvent);}
	}

	public override void ScrollWheel (NSEvent theEvent)
	{
		if (Enabled) {base.ScrollWheel (theEvent);}
	}

	/// <summary>
	/// Runs JavaScript on each read and compares the string result to "true", ignoring case. Only
	/// inputs whose type is exactly 'text', and textareas, count.
	/// </summary>
	public virtual bool IsCaretInActiveTextArea => "true".Equals (StringByEvaluatingJavaScriptFromString ("var e = document.activeElement;" +
	                           "e && (e.tagName.toLowerCase() == 'input' && e.type == 'text' || e.tagName.toLowerCase() == 'textarea');"), StringComparison.InvariantCultureIgnoreCase);

	/// <summary>
	/// Read when each instance is created, so changing it affects only views constructed
	/// afterwards.
	/// </summary>
	public static NSControlSize DefaultScrollerSize = NSControlSize.Small;
	private NSControlSize scrollerSize = DefaultScrollerSize;
	public virtual NSControlSize ScrollerSize {
		get => scrollerSize;
		set {
			if(scrollerSize==value)return;
			scrollerSize = value;
			this.ApplyScrollerSize(scrollerSize);
		}
	}

	internal virtual void OnCommittedLoadInternal(WebFrameEventArgs e){
		// Falls back to the web view itself when the event has no frame or the frame has no view.
		// It then reapplies the size so the newly committed content gets it too.
		var view = e.ForFrame?.FrameView ?? (NSView)this;
		view.ApplyScrollerSize (scrollerSize);		
	}
	internal virtual void OnFinishedLoadingInternal(WebResourceCompletedEventArgs e){}
	internal virtual void OnFinishedLoadInternal(WebFrameEventArgs e){}

}//CefWebView
}//namespace
