/*
 * Abstract callback whose one hook, OnComplete, subclasses must implement.
 */
using Xilium.CefGlue.Platform.Mac;

namespace Xilium.CefGlue
{
	public unsafe abstract class CefCompletionCallback
	{
		protected abstract void OnComplete();
	}
}
