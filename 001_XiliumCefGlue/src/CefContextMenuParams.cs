namespace Xilium.CefGlue
{
	/// <summary>What a context menu is opened on: the kind of media under the point and the link there.</summary>
	public sealed class CefContextMenuParams
	{
		public CefContextMenuMediaType MediaType { get; set; }

		/// <summary>The URL of the link under the point; null when there is none.</summary>
		public string LinkUrl { get; set; }
	}
}
