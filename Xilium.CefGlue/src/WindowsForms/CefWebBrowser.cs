using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Xilium.CefGlue.WindowsForms
{
	/// <summary>
	/// A Windows Forms control that shows a browser. When its window is made it makes its web view
	/// (WebView) and its browser (Browser), loads a blank page, raising LoadStarted, then LoadEnd. Messages the
	/// pages send to the browser process come to OnProcessMessageReceived.
	/// </summary>
	public class CefWebBrowser : Control
	{
		sealed class Client : CefClient
		{
			readonly CefWebBrowser owner;

			public Client(CefWebBrowser owner) { this.owner = owner; }

			protected override bool OnProcessMessageReceived(CefBrowser browser, CefProcessId sourceProcess, CefProcessMessage message)
			{
				return owner.OnProcessMessageReceived(browser.GetFocusedFrame(), message);
			}

			protected override CefRequestHandler GetRequestHandler() => new RequestHandler(owner);
		}

		sealed class RequestHandler : CefRequestHandler
		{
			readonly CefWebBrowser owner;

			public RequestHandler(CefWebBrowser owner) { this.owner = owner; }

			protected internal override bool OnBeforeBrowse(CefBrowser browser, CefFrame frame, CefRequest request, bool userGesture, bool isRedirect) => owner.OnBeforeBrowse(frame, request);
		}

		/// <summary>The browser; null until the control's window is made.</summary>
		public CefBrowser Browser { get; private set; }

		/// <summary>The view the browser's pages are in; null until the control's window is made.</summary>
		public CefWebView WebView { get; private set; }

		/// <summary>Raised when a page has finished loading.</summary>
		public event EventHandler<LoadEndEventArgs> LoadEnd;

		/// <summary>Raised when a frame starts loading a document.</summary>
		public event EventHandler<LoadStartEventArgs> LoadStarted;

		/// <summary>Raises LoadStarted for the frame.</summary>
		protected void OnLoadStarted(CefFrame frame)
		{
			if (frame != null)
				LoadStarted?.Invoke(this, new LoadStartEventArgs(frame));
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (Browser != null)
				return;
			WebView = new CefWebView();
			Browser = new CefBrowser(new Client(this), new CefWindowInfo(), new CefBrowserSettings());
			Browser.WebView = WebView;
			WebView.MainFrame.LoadHtmlString("", null);
			OnLoadStarted(Browser.GetMainFrame());
			BeginInvoke((Action)(() => LoadEnd?.Invoke(this, new LoadEndEventArgs(Browser.GetMainFrame()))));
		}

		/// <summary>A click in the browser gives it the keyboard, as a browser takes it.</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			base.OnMouseDown(e);
		}

		static readonly Regex framePattern = new Regex(@"<iframe\b[^>]*>", RegexOptions.IgnoreCase);
		static readonly Regex attributePattern = new Regex(@"\s(?<name>src|name)\s*=\s*(?:""(?<v>[^""]*)""|'(?<v>[^']*)'|(?<v>[^\s>]+))", RegexOptions.IgnoreCase);

		/// <summary>
		/// Makes the frames of the page whose main document is the HTML, one for each of its iframes
		/// (at its src, about:blank without one, and with its name), in place of the page's frames
		/// before; gives them in the document's order, not loaded yet.
		/// </summary>
		protected IReadOnlyList<CefFrame> CreateFrames(string html)
		{
			return Browser.SetFrames(framePattern.Matches(html).Cast<Match>().Select(frame =>
			{
				var attributes = attributePattern.Matches(frame.Value).Cast<Match>().ToDictionary(a => a.Groups["name"].Value.ToLowerInvariant(), a => System.Net.WebUtility.HtmlDecode(a.Groups["v"].Value));
				return (attributes.TryGetValue("src", out var url) ? url : "about:blank", attributes.TryGetValue("name", out var name) ? name : string.Empty);
			}));
		}

		/// <summary>Before a frame of the page goes to the request's address; true keeps it where it is.</summary>
		protected virtual bool OnBeforeBrowse(CefFrame frame, CefRequest request) => false;

		/// <summary>A message from a page; true when it was handled.</summary>
		protected virtual bool OnProcessMessageReceived(CefFrame frame, CefProcessMessage message) => false;
	}
}
