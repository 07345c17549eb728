namespace Xilium.CefGlue
{
	public sealed class CefContextMenuParams { }
}
