/*
 * Browser lifetime hooks with defaults that do nothing, plus internal Handle methods that adapt
 * callers' data to them. HandleBeforePopup turns a WebKit new-window request into the popup hook's
 * arguments. The other Handle methods forward to their hook, and the creation and close paths
 * first write a trace line with the browser identifier.
 */
using Xilium.CefGlue.Platform.Mac;
using Xilium.CefGlue.Platform.Mac.Helpers;

namespace Xilium.CefGlue
{
	public unsafe abstract class CefLifeSpanHandler
	{
		protected virtual bool OnBeforePopup(CefBrowser browser, CefFrame frame, string targetUrl, string targetFrameName, CefWindowOpenDisposition targetDisposition, bool userGesture, CefPopupFeatures popupFeatures, CefWindowInfo windowInfo, ref CefClient client, CefBrowserSettings settings, ref bool noJavascriptAccess) { return false; }
		protected virtual void OnAfterCreated(CefBrowser browser) { }
		protected virtual bool RunModal(CefBrowser browser) { return false; }
		protected virtual bool DoClose(CefBrowser browser) { return false; }
		protected virtual void OnBeforeClose(CefBrowser browser) { }

		/// <summary>
		/// Fills in values the WebKit event does not carry: userGesture is false, the disposition
		/// is NewPopup, and the popup features are a fresh default instance. The client, settings,
		/// window info and main frame come from the opening browser. The method returns the hook's
		/// result, which is false by default.
		/// </summary>
		internal bool HandleBeforePopup(CefBrowser browser, WebKit.WebNewWindowPolicyEventArgs e) {
			var userGesture = false;
			var noJavascriptAccess = false;
			var targetUrl = e.Request.Url.AbsoluteString;
			var client = browser.client;
			var settings = browser.settings;
			var windowInfo = browser.windowInfo;
			var frame = browser.GetMainFrame();
			var dispositon = CefWindowOpenDisposition.NewPopup;
			var popup = new CefPopupFeatures();
			var handled = OnBeforePopup(browser, frame, targetUrl, e.NewFrameName, dispositon, userGesture, popup, windowInfo, ref client, settings, ref noJavascriptAccess);
			return handled;
		}
		internal void HandleRunModal(CefBrowser browser) {
			RunModal(browser);
		}
		internal void HandleAfterCreated(CefBrowser browser) {
			CefUtility.WriteLine("CefLifeSpanHandler.OnAfterCreated(" + browser.Identifier + ")");
			OnAfterCreated(browser);
		}
		internal void HandleBeforeClose(CefBrowser browser) {
			CefUtility.WriteLine("CefLifeSpanHandler.OnBeforeClose(" + browser.Identifier + ")");
			OnBeforeClose(browser);
		}
		internal void HandleDoClose(CefBrowser browser) {
			DoClose(browser);
		}
	}
}
