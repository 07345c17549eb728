using System;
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
				return owner.OnProcessMessageReceived(browser.GetMainFrame(), message);
			}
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

		/// <summary>A message from a page; true when it was handled.</summary>
		protected virtual bool OnProcessMessageReceived(CefFrame frame, CefProcessMessage message) => false;
	}
}
