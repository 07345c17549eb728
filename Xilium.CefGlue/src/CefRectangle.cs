/*
 * Declares CefRectangle as a struct with no fields or members.
 */
namespace Xilium.CefGlue
{
	public struct CefRectangle { }
}
