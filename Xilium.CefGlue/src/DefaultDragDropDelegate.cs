/*
 * Gives a CefWebView the drag-destination behavior of WebView itself. Each callback passes the
 * same dragging info to the view's matching Base* method and returns that method's result
 * unchanged. Every method is virtual, so a subclass can override one callback and keep the rest.
 */
using AppKit;

namespace Xilium.CefGlue
{
	/// <summary>Leaves every drag callback to WebView's own handling, through the view's Base* methods.</summary>
	public class DefaultDragDropDelegate : IDragDropDelegate
	{
		public virtual bool PrepareForDragOperation(CefWebView view, INSDraggingInfo info) => view.BasePrepareForDragOperation(info);
		public virtual bool PerformDragOperation(CefWebView view, INSDraggingInfo info) => view.BasePerformDragOperation(info);
		public virtual NSDragOperation DraggingEntered(CefWebView view, INSDraggingInfo info) => view.BaseDraggingEntered(info);
		public virtual NSDragOperation DraggingUpdated(CefWebView view, INSDraggingInfo info) => view.BaseDraggingUpdated(info);
		public virtual void DraggingExited(CefWebView view, INSDraggingInfo info) => view.BaseDraggingExited(info);
		public virtual void DraggingEnded(CefWebView view, INSDraggingInfo info) => view.BaseDraggingEnded(info);
	}
}
