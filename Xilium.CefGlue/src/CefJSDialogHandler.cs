/*
 * Abstract JavaScript dialog callbacks: subclasses must handle general and before-unload dialogs,
 * reset dialog state, and react to a closed dialog, and OnJSDialog must also set suppress_message
 * through its out parameter.
 */
using Xilium.CefGlue.Platform.Mac;

namespace Xilium.CefGlue
{
	public unsafe abstract class CefJSDialogHandler
	{
		protected abstract bool OnJSDialog(CefBrowser browser, string originUrl, string acceptLang, CefJSDialogType dialogType, string message_text, string default_prompt_text, CefJSDialogCallback callback, out bool suppress_message);
		protected abstract bool OnBeforeUnloadDialog(CefBrowser browser, string messageText, bool isReload, CefJSDialogCallback callback);
		protected abstract void OnResetDialogState(CefBrowser browser);
		protected abstract void OnDialogClosed(CefBrowser browser);
	}
}
