namespace Xilium.CefGlue
{
	public sealed class CefBrowserSettings { }
}
