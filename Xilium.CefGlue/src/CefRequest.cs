namespace Xilium.CefGlue
{
	/// <summary>A request the browser is about to make: its URL.</summary>
	public sealed class CefRequest
	{
		public static CefRequest Create() => new CefRequest();

		public string Url { get; set; }
	}
}
