/*
 * Abstract callback that reports, through OnComplete, the number of cookies deleted.
 */
using Xilium.CefGlue.Platform.Mac;

namespace Xilium.CefGlue
{
	public unsafe abstract class CefDeleteCookiesCallback
	{
		protected abstract void OnComplete(int numDeleted);
	}
}
