/*
 * Declares CefDownloadItem, a sealed class with no members or state.
 */
namespace Xilium.CefGlue
{
	public sealed class CefDownloadItem { }
}
