using System;
using System.Collections.Generic;
using System.Web;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;

namespace MailClient.Common.UI.Controls.CefWebBrowserEx
{
    /// <summary>
    /// The program's browser control: documents set as HTML, scripts run in them, functions given
    /// to their pages, and the messages pages send handed, by name, to the delegate added for it
    /// (on the control's thread).
    /// </summary>
    public class CefWebBrowserEx : CefWebBrowser
    {
        /// <summary>The message a function given with RegisterFunctionCallback sends: its name, then its arguments as strings.</summary>
        public const string FunctionCallbackMessage = "FunctionCallback";

        private readonly Dictionary<string, Action<CefProcessMessage, CefFrame>> messageDelegates = new Dictionary<string, Action<CefProcessMessage, CefFrame>>();

        /// <summary>Messages of the name go to the delegate, in place of any added before.</summary>
        public void AddMessageReceiveDelegate(string messageName, Action<CefProcessMessage, CefFrame> receive)
        {
            lock (messageDelegates)
                messageDelegates[messageName] = receive;
        }

        public void RemoveMessageReceiveDelegate(string messageName)
        {
            lock (messageDelegates)
                messageDelegates.Remove(messageName);
        }

        protected override bool OnProcessMessageReceived(CefFrame frame, CefProcessMessage message)
        {
            Action<CefProcessMessage, CefFrame> receive;
            lock (messageDelegates)
                if (!messageDelegates.TryGetValue(message.Name, out receive))
                    return false;
            Marshalling.SafeInvoke(this, () => receive(message, frame));
            return true;
        }

        /// <summary>Makes the HTML the page's document (no page is loaded: LoadEnd is not raised).</summary>
        public void SetDocumentHtml(string html)
        {
            WebView?.MainFrame.LoadHtmlString(html, null);
        }

        public void ExecuteJavaScript(string script)
        {
            WebView?.StringByEvaluatingJavaScriptFromString(script);
        }

        /// <summary>
        /// Gives the page a function of the name; calling it sends FunctionCallbackMessage with
        /// the name and the call's arguments.
        /// </summary>
        public void RegisterFunctionCallback(string name)
        {
            string quoted = HttpUtility.JavaScriptStringEncode(name, true);
            ExecuteJavaScript($"window[{quoted}] = function() {{ window.cefSendProcessMessage('{FunctionCallbackMessage}', [{quoted}].concat(Array.prototype.map.call(arguments, String))); }};");
        }
    }
}
