namespace Xilium.CefGlue
{
	// Handler kinds that the code names but does not call into yet.
	public abstract class CefResourceBundleHandler { }
	public abstract class CefRenderProcessHandler { }
	public abstract class CefPrintHandler { }
	public abstract class CefLoadHandler { }
	public abstract class CefRenderHandler { }
	public abstract class CefSpellCheckHandler { }
	public abstract class CefTouchActionHandler { }

	/// <summary>Asked about a browser's requests.</summary>
	public abstract class CefRequestHandler
	{
		/// <summary>Before a frame goes to the request's address (CefFrame.LoadUrl): true keeps it where it is.</summary>
		protected internal virtual bool OnBeforeBrowse(CefBrowser browser, CefFrame frame, CefRequest request, bool userGesture, bool isRedirect) => false;
	}
}
