/*
 * Base for browser-process callbacks; every hook does nothing or returns null unless a subclass
 * overrides it.
 */
using Xilium.CefGlue.Platform.Mac;

namespace Xilium.CefGlue
{
	public abstract unsafe class CefBrowserProcessHandler
	{
		protected virtual void OnContextInitialized(){}
		protected virtual void OnBeforeChildProcessLaunch(CefCommandLine commandLine){}
		protected virtual void OnRenderProcessThreadCreated(CefListValue extraInfo){}
		protected virtual CefPrintHandler GetPrintHandler() { return null; }
	}
}
