namespace Xilium.CefGlue
{
	// Callbacks that the handlers receive; nothing calls into them yet.
	public sealed class CefFileDialogCallback { }
	public sealed class CefBeforeDownloadCallback { }
	public sealed class CefJSDialogCallback { }
}
