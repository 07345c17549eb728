namespace Xilium.CefGlue
{
	/// <summary>The settings a browser is made with.</summary>
	public sealed class CefBrowserSettings
	{
		/// <summary>What is shown behind the page; fully transparent (the default) leaves the view's own background.</summary>
		public CefColor BackgroundColor { get; set; }
	}
}
