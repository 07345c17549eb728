/*
 * Display callbacks for title, address, status, console and tooltip changes. The class is
 * concrete, and every hook either does nothing or returns false, so it can be used without
 * subclassing. The lower-case internal methods forward one-to-one to the protected hooks so code
 * inside the assembly can trigger them, passing back the hooks' results in the console and tooltip
 * cases.
 */
using Xilium.CefGlue.Platform.Mac;
using Xilium.CefGlue.Platform.Mac.Helpers;

namespace Xilium.CefGlue
{
	public unsafe class CefDisplayHandler
	{
		protected virtual void OnTitleChange(CefBrowser browser, string title) { }
		protected virtual void OnAddressChange(CefBrowser browser, CefFrame frame, string url) { }
		protected virtual void OnStatusMessage(CefBrowser browser, string value) { }
		protected virtual bool OnConsoleMessage(CefBrowser browser, CefLogSeverity level, string message, string source, int line) { return false; }
		protected virtual bool OnTooltip(CefBrowser browser, string text) { return false; }
		
		internal void onTitleChange(CefBrowser browser, string title) { OnTitleChange(browser, title); }
		internal void onAddressChange(CefBrowser browser, CefFrame frame, string url) { OnAddressChange(browser, frame, url); }
		internal void onStatusMessage(CefBrowser browser, string value) { OnStatusMessage(browser, value); }
		internal bool onConsoleMessage(CefBrowser browser, CefLogSeverity level, string message, string source, int line) { return OnConsoleMessage(browser, level, message, source, line); }
		internal bool onTooltip(CefBrowser browser, string text) { return OnTooltip(browser, text); }
	}
}
