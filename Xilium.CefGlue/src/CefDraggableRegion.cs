/*
 * Declares CefDraggableRegion, a sealed class that holds no members or state.
 */
namespace Xilium.CefGlue
{
	public sealed class CefDraggableRegion { }
}
