using System;

namespace Xilium.CefGlue
{
	/// <summary>A frame of a browser.</summary>
	public sealed class CefFrame
	{
		internal CefFrame(CefBrowser browser) { Browser = browser; }

		public CefBrowser Browser { get; }

		/// <summary>The address of the frame's document.</summary>
		public string Url { get; set; } = "about:blank";

		/// <summary>The frame's name; empty for the main frame.</summary>
		public string Name { get; set; } = string.Empty;

		public bool IsMain => Browser.GetMainFrame() == this;

		string html = string.Empty;

		/// <summary>The frame's document, as HTML (the page here is kept as its text).</summary>
		public string Html => IsMain ? Browser.WebView?.MainFrame.Html ?? string.Empty : html;

		/// <summary>Loads the HTML as the frame's document, at the address.</summary>
		public void LoadString(string content, string url)
		{
			Url = url;
			if (IsMain)
				Browser.WebView?.MainFrame.LoadHtmlString(content, null);
			else
				html = content ?? string.Empty;
		}

		/// <summary>
		/// Goes to the address, as the browser does after a click on a link in the frame's page: the
		/// browser's request handler is asked first (OnBeforeBrowse); the browser here loads no page
		/// from an address.
		/// </summary>
		public void LoadUrl(string url)
		{
			Browser.client?.RequestHandler?.OnBeforeBrowse(Browser, this, new CefRequest { Url = url }, true, false);
		}

		/// <summary>Runs a script in the frame's page (the page here runs none: the document stays as it is).</summary>
		public void ExecuteJavaScript(string code, string url, int line)
		{
			if (IsMain)
				Browser.WebView?.StringByEvaluatingJavaScriptFromString(code);
		}

		/// <summary>Selects all of the frame's page.</summary>
		public void SelectAll()
		{
			Browser.WebView?.SelectAll();
		}

		/// <summary>
		/// Sends a message from the frame's page to the browser process, whose client receives it
		/// (CefClient.OnProcessMessageReceived, from the renderer): what the page's scripts reach as
		/// window.cefSendProcessMessage(name, [arguments]). Pages here run in the browser's own
		/// process, so no other target takes messages. The user acts in the frame that sends: it
		/// takes the focus.
		/// </summary>
		public void SendProcessMessage(CefProcessId targetProcess, CefProcessMessage message)
		{
			if (targetProcess != CefProcessId.Browser)
				throw new ArgumentException("A frame's messages go to the browser process.", nameof(targetProcess));
			Browser.FocusedFrame = IsMain ? null : this;
			Browser.client?.HandleProcessMessageReceived(Browser, CefProcessId.Renderer, message);
		}
	}
}
