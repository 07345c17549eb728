/*
 * Declares CefCommandLine as a sealed class with no members.
 */
namespace Xilium.CefGlue
{
	public sealed class CefCommandLine { }
}
