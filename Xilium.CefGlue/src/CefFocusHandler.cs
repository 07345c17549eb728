/*
 * Focus hooks with defaults; OnSetFocus returns true unless it is overridden.
 */
using Xilium.CefGlue.Platform.Mac;

namespace Xilium.CefGlue
{
	public unsafe class CefFocusHandler
	{
		protected virtual void OnGotFocus(CefBrowser browser) { }
		protected virtual bool OnSetFocus(CefBrowser browser, CefFocusSource source) { return true; }
		protected virtual void OnTakeFocus(CefBrowser browser, bool next) { }

		/// <summary>
		/// Gets the browser from the frame, so a null frame throws here.
		/// </summary>
		internal virtual void HandleGotFocus(CefFrame frame) { OnGotFocus(frame.Browser); }
	}
}
