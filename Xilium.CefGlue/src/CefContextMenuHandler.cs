/*
 * Context-menu hooks with do-nothing defaults; OnContextMenuCommand returns false unless it is
 * overridden.
 */
using Xilium.CefGlue.Platform.Mac;

namespace Xilium.CefGlue
{
	public unsafe abstract class CefContextMenuHandler
	{
		protected virtual void OnBeforeContextMenu(CefBrowser browser, CefFrame frame, CefContextMenuParams state, CefMenuModel model){}
		protected virtual bool OnContextMenuCommand(CefBrowser browser, CefFrame frame, CefContextMenuParams state, int commandId, CefEventFlags eventFlags) { return false; }
		protected virtual void OnContextMenuDismissed(CefBrowser browser, CefFrame frame){}
		
		/// <summary>
		/// Internal virtual entry point that by default forwards straight to OnBeforeContextMenu,
		/// so a subclass within the assembly can run its own steps around the public hook.
		/// </summary>
		internal virtual void OnBeforeContextMenuInternal(CefBrowser browser, CefFrame frame, CefContextMenuParams state, CefMenuModel model) { OnBeforeContextMenu(browser, frame, state, model); }
	}
}
