using Xilium.CefGlue;

namespace MailClient.Common.UI.Controls.CefWebBrowserEx
{
    /// <summary>A message to the page of a browser: made by CefWebBrowserEx.CreateMessage, its arguments added in order, then sent to the main frame's renderer.</summary>
    public class WebBrowserMessage
    {
        private readonly CefWebBrowserEx browser;
        private readonly CefProcessMessage message;

        public WebBrowserMessage(CefWebBrowserEx browser, string name)
        {
            this.browser = browser;
            message = CefProcessMessage.Create(name);
        }

        /// <summary>Adds a string argument after those added before.</summary>
        public void Add(string value)
        {
            message.Arguments.SetString(message.Arguments.Count, value);
        }

        /// <summary>Sends the message to the page.</summary>
        public void SendMessage()
        {
            browser.SendMessageToRenderProcess(message, browser.Browser?.GetMainFrame());
        }
    }
}
