/*
 * Abstract drag callbacks: subclasses must answer drag entry and receive changed draggable
 * regions.
 */
using Xilium.CefGlue.Platform.Mac;

namespace Xilium.CefGlue
{
	public unsafe abstract class CefDragHandler
	{
		protected abstract bool OnDragEnter(CefBrowser browser, CefDragData dragData, CefDragOperationsMask mask);
		protected abstract void OnDraggableRegionsChanged(CefBrowser browser, CefDraggableRegion[] regions);
	}
}
