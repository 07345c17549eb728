namespace Xilium.CefGlue
{
	/// <summary>What a context menu is opened on: the kind of media under the point, the link and the image there, and what can be edited.</summary>
	public abstract class ContextMenuParams
	{
		public CefContextMenuMediaType MediaType { get; set; }

		/// <summary>The URL of the link under the point; null when there is none.</summary>
		public string LinkUrl { get; set; }

		/// <summary>The source URL of the image (or other media) under the point; null when there is none.</summary>
		public string SourceUrl { get; set; }

		/// <summary>True when the menu is opened on an image.</summary>
		public bool HasImageContents => MediaType == CefContextMenuMediaType.Image;

		/// <summary>What can be done with the text at the point (copy, paste...).</summary>
		public CefContextMenuEditState EditState { get; set; }
	}
}
