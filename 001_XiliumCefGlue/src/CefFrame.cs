namespace Xilium.CefGlue
{
	/// <summary>A frame of a browser.</summary>
	public sealed class CefFrame
	{
		internal CefFrame(CefBrowser browser) { Browser = browser; }

		public CefBrowser Browser { get; }
	}
}
