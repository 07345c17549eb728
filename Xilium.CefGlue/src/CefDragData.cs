/*
 * Declares CefDragData as a sealed class with no members at all.
 */
namespace Xilium.CefGlue
{
	public sealed class CefDragData { }
}
