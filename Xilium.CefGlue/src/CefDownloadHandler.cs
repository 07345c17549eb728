/*
 * Download hooks with no-op defaults, plus the sealed callback type with Cancel, Pause and Resume
 * that OnDownloadUpdated receives.
 */
using Xilium.CefGlue.Platform.Mac;

namespace Xilium.CefGlue
{
	public unsafe abstract class CefDownloadHandler
	{
		protected virtual void OnBeforeDownload(CefBrowser browser, CefDownloadItem downloadItem, string suggestedName, CefBeforeDownloadCallback callback) { }
		protected virtual void OnDownloadUpdated(CefBrowser browser, CefDownloadItem downloadItem, CefDownloadItemCallback callback) { }
	}

	public sealed unsafe class CefDownloadItemCallback
	{
		public void Cancel() {}
		public void Pause() {}
		public void Resume() {}
	}
}
