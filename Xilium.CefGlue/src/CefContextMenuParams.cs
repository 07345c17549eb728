namespace Xilium.CefGlue
{
	/// <summary>The parameters of a context menu the browser opens (see ContextMenuParams).</summary>
	public sealed class CefContextMenuParams : ContextMenuParams
	{
	}
}
