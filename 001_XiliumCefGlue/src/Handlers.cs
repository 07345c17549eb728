namespace Xilium.CefGlue
{
	// Handler kinds that the code names but does not call into yet.
	public abstract class CefResourceBundleHandler { }
	public abstract class CefRenderProcessHandler { }
	public abstract class CefPrintHandler { }
	public abstract class CefLoadHandler { }
	public abstract class CefRenderHandler { }
	public abstract class CefRequestHandler { }
	public abstract class CefSpellCheckHandler { }
	public abstract class CefTouchActionHandler { }
}
