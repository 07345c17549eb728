/*
 * Base for a browser client that supplies per-feature handlers and receives inter-process
 * messages. Each protected getter returns null by default, meaning no handler for that feature.
 * The internal properties call their getter on every access rather than caching, so an override
 * may return a different handler each time. Incoming process messages pass through
 * HandleProcessMessageReceived, which logs them before the overridable hook runs.
 */
using Xilium.CefGlue.Platform.Mac;

namespace Xilium.CefGlue
{
	public unsafe abstract class CefClient
	{
		protected virtual CefContextMenuHandler GetContextMenuHandler() { return null; }
		protected virtual CefDialogHandler GetDialogHandler() { return null; }
		protected virtual CefDisplayHandler GetDisplayHandler() { return null; }
		protected virtual CefDownloadHandler GetDownloadHandler() { return null; }
		protected virtual CefDragHandler GetDragHandler() { return null; }
		protected virtual CefFindHandler GetFindHandler() { return null; }
		protected virtual CefFocusHandler GetFocusHandler() { return null; }
		protected virtual CefJSDialogHandler GetJSDialogHandler() { return null; }
		protected virtual CefKeyboardHandler GetKeyboardHandler() { return null; }
		protected virtual CefLifeSpanHandler GetLifeSpanHandler() { return null; }
		protected virtual CefLoadHandler GetLoadHandler() { return null; }
		protected virtual CefRenderHandler GetRenderHandler() { return null; }
		protected virtual CefRequestHandler GetRequestHandler() { return null; }
		/// <summary>
		/// This getter and GetTouchActionHandler have no matching internal property in this class.
		/// </summary>
		protected virtual CefSpellCheckHandler GetSpellCheckHandler() { return null; }

		protected virtual bool OnProcessMessageReceived(CefBrowser browser, CefProcessId sourceProcess, CefProcessMessage message) { return false; }
		protected virtual CefTouchActionHandler GetTouchActionHandler() { return null; }

		/// <summary>
		/// Null whenever the subclass leaves the getter unchanged.
		/// </summary>
		internal CefContextMenuHandler ContextMenuHandler { get { return GetContextMenuHandler(); } }
		internal CefDialogHandler DialogHandler { get { return GetDialogHandler(); } }
		internal CefDisplayHandler DisplayHandler { get { return GetDisplayHandler(); } }
		internal CefDownloadHandler DownloadHandler { get { return GetDownloadHandler(); } }
		internal CefDragHandler CefDragHandler { get { return GetDragHandler(); } }
		internal CefFindHandler CefFindHandler { get { return GetFindHandler(); } }
		internal CefFocusHandler CefFocusHandler { get { return GetFocusHandler(); } }
		internal CefJSDialogHandler CefJSDialogHandler { get { return GetJSDialogHandler(); } }
		internal CefKeyboardHandler KeyboardHandler { get { return GetKeyboardHandler(); } }
		internal CefLifeSpanHandler LifeSpanHandler { get { return GetLifeSpanHandler(); } }
		internal CefLoadHandler LoadHandler { get { return GetLoadHandler(); } }
		internal CefRenderHandler RenderHandler { get { return GetRenderHandler(); } }
		internal CefRequestHandler RequestHandler { get { return GetRequestHandler(); } }

		/// <summary>
		/// Writes a trace line with the message rendered by CefUtility.ToString, then passes the
		/// same three arguments unchanged to OnProcessMessageReceived.
		/// </summary>
		internal void HandleProcessMessageReceived(CefBrowser browser, CefProcessId sourceProcess, CefProcessMessage message) {
			CefUtility.WriteLine("CefClient.OnProcessMessageReceived(" + CefUtility.ToString(message) + ")");
			OnProcessMessageReceived(browser, sourceProcess, message);
		}
	}
}
