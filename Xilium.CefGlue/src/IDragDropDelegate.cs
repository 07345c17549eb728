/*
 * Lists the drag-destination callbacks that a CefWebView passes on. The bool methods accept or
 * refuse the drop, the NSDragOperation methods choose the operation offered, and the void methods
 * only report that the drag left or ended.
 */
using AppKit;

namespace Xilium.CefGlue
{
	/// <summary>Decides what a CefWebView does with each drag-destination callback.</summary>
	public interface IDragDropDelegate
	{
		bool PrepareForDragOperation(CefWebView view, INSDraggingInfo info);
		bool PerformDragOperation(CefWebView view, INSDraggingInfo info);
		NSDragOperation DraggingEntered(CefWebView view, INSDraggingInfo info);
		NSDragOperation DraggingUpdated(CefWebView view, INSDraggingInfo info);
		void DraggingExited(CefWebView view, INSDraggingInfo info);
		void DraggingEnded(CefWebView view, INSDraggingInfo info);
	}
}
