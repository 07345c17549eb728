/*
 * Declares CefCookie as a sealed class that has no members.
 */
namespace Xilium.CefGlue
{
	public sealed class CefCookie { }
}
