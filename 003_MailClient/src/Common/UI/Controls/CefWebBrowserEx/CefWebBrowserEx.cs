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
        /// <summary>The steps of a document's load that DocumentChange tells of, in the order they come.</summary>
        public enum DocumentChangeType
        {
            StartLoading,
            FrameLoadStart,
            DomContentLoaded,
            FullBody,
            EndLoading,
            NavigationStates,
            Finished
        }

        /// <summary>A step of a document's load, in a frame of the page.</summary>
        public class DocumentChangeEventArgs : EventArgs
        {
            public DocumentChangeEventArgs(DocumentChangeType changeType, CefFrame frame)
            {
                ChangeType = changeType;
                Frame = frame;
            }

            public DocumentChangeType ChangeType { get; }

            public CefFrame Frame { get; }
        }

        /// <summary>The message a function given with RegisterFunctionCallback sends: its name, then its arguments as strings.</summary>
        public const string FunctionCallbackMessage = "FunctionCallback";

        private readonly Dictionary<string, Action<CefProcessMessage, CefFrame>> messageDelegates = new Dictionary<string, Action<CefProcessMessage, CefFrame>>();

        public CefWebBrowserEx()
        {
            LoadEnd += (sender, e) => RaiseDocumentLoaded();
        }

        /// <summary>
        /// Raised for each step of a document's load: the first blank page, and each document set
        /// with SetDocumentHtml (the browser here loads a document at once, so all its steps come
        /// one after the other, in the order of DocumentChangeType).
        /// </summary>
        public event EventHandler<DocumentChangeEventArgs> DocumentChange;

        private void RaiseDocumentLoaded()
        {
            var frame = Browser?.GetMainFrame();
            foreach (DocumentChangeType type in Enum.GetValues(typeof(DocumentChangeType)))
                DocumentChange?.Invoke(this, new DocumentChangeEventArgs(type, frame));
        }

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

        /// <summary>Makes the HTML the page's document (no page is loaded: LoadEnd is not raised; DocumentChange is).</summary>
        public void SetDocumentHtml(string html)
        {
            if (WebView == null)
                return;
            OnLoadStarted(Browser?.GetMainFrame());
            WebView.MainFrame.LoadHtmlString(html, null);
            RaiseDocumentLoaded();
        }

        /// <summary>Pages are styled with the program's scroll bars (the page draws them, in the theme's colours).</summary>
        public bool UseStyledScrollbars { get; set; } = true;

        /// <summary>Loads the address in the main frame: about:blank empties the page; another address is offered to BeforeBrowse (the browser here loads none).</summary>
        public void Load(string url)
        {
            if (url == "about:blank")
                SetDocumentHtml(string.Empty);
            else
                BeforeBrowse?.Invoke(this, new BrowseEventArgs(Browser?.GetMainFrame(), new CefRequest { Url = url }));
        }

        /// <summary>Raised before the browser goes to an address; Cancel keeps it where it is.</summary>
        public event EventHandler<BrowseEventArgs> BeforeBrowse;

        /// <summary>Raised before the browser's context menu opens (a right click); Cancel keeps the browser's own menu closed.</summary>
        public event EventHandler<BeforeContextMenuOpenEventArgs> BeforeContextMenuOpen;

        /// <summary>Raised when Zoom changes.</summary>
        public event EventHandler ZoomChanged;

        private int zoom = 100;

        /// <summary>The page's zoom, in percent.</summary>
        public int Zoom
        {
            get => zoom;
            set
            {
                if (zoom == value)
                    return;
                zoom = value;
                ZoomChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>What is under the point, for the context menu (nothing, in a page the browser does not lay out).</summary>
        protected virtual CefContextMenuParams GetContextMenuParams(System.Drawing.Point point) => new CefContextMenuParams();

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
                BeforeContextMenuOpen?.Invoke(this, new BeforeContextMenuOpenEventArgs(e.Location, GetContextMenuParams(e.Location)));
        }

        /// <summary>
        /// A message to the page's renderer: RegisterFunctionHandler (the function's name, then the
        /// properties of its element it sends) gives the page the function, calling back with
        /// FunctionCallbackMessage.
        /// </summary>
        public void SendMessageToRenderProcess(CefProcessMessage message, CefFrame frame)
        {
            if (message.Name == "RegisterFunctionHandler")
            {
                using (var arguments = message.Arguments)
                    RegisterFunctionCallback(arguments.GetString(0));
            }
        }

        /// <summary>Writes the strings (already encoded for a JS string) as a JS array literal.</summary>
        public static void GenerateJSArray(System.Text.StringBuilder js, IList<string> items)
        {
            js.Append('[');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0)
                    js.Append(',');
                js.Append('\'').Append(items[i]).Append('\'');
            }
            js.Append(']');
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
