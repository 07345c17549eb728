/*
 * Declares CefPopupFeatures as a sealed class that has no members.
 */
namespace Xilium.CefGlue
{
	public sealed class CefPopupFeatures { }
}
