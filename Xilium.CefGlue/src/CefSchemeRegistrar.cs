/*
 * Declares CefSchemeRegistrar as an empty sealed class with no members.
 */
namespace Xilium.CefGlue
{
	public sealed class CefSchemeRegistrar { }
}
