/*
 * Cookie visitor: the abstract Visit receives each cookie with its count and total, and
 * HandleVisit lets internal callers invoke it.
 */
using Xilium.CefGlue.Platform.Mac;

namespace Xilium.CefGlue
{
	public unsafe abstract class CefCookieVisitor
	{
		protected abstract bool Visit(CefCookie cookie, int count, int total, out bool delete);
		
		internal void HandleVisit(CefCookie cookie, int count, int total, out bool deleteCookie) {
			Visit(cookie, count, total, out deleteCookie);
		}
	}
}
