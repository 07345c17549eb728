/*
 * Declares CefDomDocument as a sealed class with no members at all.
 */
namespace Xilium.CefGlue
{
	public sealed class CefDomDocument { }
}
