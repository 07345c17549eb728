/*
 * Declares CefWindowInfo as an empty sealed class with no members.
 */
namespace Xilium.CefGlue
{
	public sealed class CefWindowInfo { }
}
