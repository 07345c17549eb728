using System;
using System.Collections.Generic;
using System.Linq;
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

        /// <summary>The message a function given with RegisterFunctionCallback sends: its name, then its element's properties and its arguments.</summary>
        public const string FunctionCallbackMessage = "FunctionCallback";

        private readonly Dictionary<string, Action<CefProcessMessage, CefFrame>> messageDelegates = new Dictionary<string, Action<CefProcessMessage, CefFrame>>();

        public CefWebBrowserEx()
        {
            // The first blank page's steps; a document set before its end replaced it (and told its own steps).
            LoadEnd += (sender, e) => { if (!documentSet) RaiseDocumentLoaded(Browser?.GetMainFrame()); };
        }

        /// <summary>Set once SetDocumentHtml has made a document the page's.</summary>
        private bool documentSet;

        /// <summary>
        /// Raised for each step of a document's load: the first blank page, and each document set
        /// with SetDocumentHtml (the browser here loads a document at once, so all its steps come
        /// one after the other, in the order of DocumentChangeType).
        /// </summary>
        public event EventHandler<DocumentChangeEventArgs> DocumentChange;

        private void RaiseDocumentLoaded(CefFrame frame)
        {
            foreach (DocumentChangeType type in Enum.GetValues(typeof(DocumentChangeType)))
                DocumentChange?.Invoke(this, new DocumentChangeEventArgs(type, frame));
        }

        /// <summary>Messages of the name go to the delegate too, beside those added before.</summary>
        public void AddMessageReceiveDelegate(string messageName, Action<CefProcessMessage, CefFrame> receive)
        {
            lock (messageDelegates)
                messageDelegates[messageName] = (messageDelegates.TryGetValue(messageName, out var added) ? added - receive : null) + receive;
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
            // A page calls only the functions its document was given.
            if (message.Name == FunctionCallbackMessage && !GetPageFunctions(frame).ContainsKey(message.Arguments.GetString(0) ?? string.Empty))
                return false;
            Marshalling.SafeInvoke(this, () => receive(message, frame));
            return true;
        }

        /// <summary>
        /// Makes the HTML the page's document (no page is loaded: LoadEnd is not raised; DocumentChange
        /// is), then loads its frames (its iframes), each with the document FrameDocumentHandler gives
        /// its address, raising LoadStarted and DocumentChange for each.
        /// </summary>
        public void SetDocumentHtml(string html)
        {
            if (WebView == null)
                return;
            // A document written is at a data: address (unless the frame was given one); an empty one is the blank page.
            var frame = Browser.GetMainFrame();
            if (html.Length == 0 || frame.Url == "about:blank")
                frame.Url = html.Length == 0 ? "about:blank" : "data:text/html,";
            lock (pageFunctions)
                pageFunctions.Clear();
            OnLoadStarted(frame);
            documentSet = true;
            WebView.MainFrame.LoadHtmlString(html, null);
            DefinePageFunctions(frame);
            RaiseDocumentLoaded(frame);
            foreach (var child in CreateFrames(html))
            {
                OnLoadStarted(child);
                child.LoadString(child.Url == "about:blank" ? string.Empty : FrameDocumentHandler?.Invoke(child.Url) ?? string.Empty, child.Url);
                DefinePageFunctions(child);
                RaiseDocumentLoaded(child);
            }
        }

        /// <summary>Gives the document of a frame's address (the program's own, such as a message's body); null leaves the frame empty.</summary>
        public Func<string, string> FrameDocumentHandler { get; set; }

        /// <summary>Pages are styled with the program's scroll bars (the page draws them, in the theme's colours).</summary>
        public bool UseStyledScrollbars { get; set; } = true;

        /// <summary>Loads the address in the main frame: about:blank empties the page; another address is offered to BeforeBrowse (the browser here loads none).</summary>
        public void Load(string url)
        {
            if (url == "about:blank")
                SetDocumentHtml(string.Empty);
            else
            {
                var frame = Browser?.GetMainFrame();
                if (!OnBeforeBrowse(frame, new CefRequest { Url = url }))
                    LoadError?.Invoke(this, new LoadErrorEventArgs(frame, "The browser loads no pages from addresses.", url));
            }
        }

        /// <summary>A frame's navigation (Load, or a frame's LoadUrl after a click on a link) is offered to BeforeBrowse.</summary>
        protected override bool OnBeforeBrowse(CefFrame frame, CefRequest request)
        {
            var args = new BrowseEventArgs(frame, request);
            BeforeBrowse?.Invoke(this, args);
            return args.Cancel;
        }

        /// <summary>A navigation of this browser: the frame and the request; Cancel stops it.</summary>
        public class BrowseEventArgs : global::MailClient.Common.UI.Controls.CefWebBrowserEx.BrowseEventArgs
        {
            public BrowseEventArgs(CefFrame frame, CefRequest request)
                : base(frame, request)
            {
            }
        }

        /// <summary>Raised before the browser goes to an address; Cancel keeps it where it is.</summary>
        public event EventHandler<global::MailClient.Common.UI.Controls.CefWebBrowserEx.BrowseEventArgs> BeforeBrowse;

        /// <summary>Raised when an address the browser was to go to could not be loaded.</summary>
        public event EventHandler<LoadErrorEventArgs> LoadError;

        /// <summary>Raised before the browser's context menu opens (a right click); Cancel keeps the browser's own menu closed.</summary>
        public event EventHandler<BeforeContextMenuOpenEventArgs> BeforeContextMenuOpen;

        /// <summary>Raised when Zoom changes.</summary>
        public event EventHandler ZoomChanged;

        private int zoom = 100;

        /// <summary>The page's zoom, in percent, kept between MinZoom and MaxZoom.</summary>
        public int Zoom
        {
            get => zoom;
            set
            {
                value = Math.Max(MinZoom, Math.Min(MaxZoom, value));
                if (zoom == value)
                    return;
                zoom = value;
                ZoomChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The least zoom, in percent.</summary>
        public int MinZoom { get; set; } = 10;

        /// <summary>The greatest zoom, in percent.</summary>
        public int MaxZoom { get; set; } = 500;

        /// <summary>How much ZoomIn and ZoomOut change the zoom, in percent.</summary>
        public int ZoomStep { get; set; } = 10;

        /// <summary>Zooms in by ZoomStep.</summary>
        public void ZoomIn() => Zoom += ZoomStep;

        /// <summary>Zooms out by ZoomStep.</summary>
        public void ZoomOut() => Zoom -= ZoomStep;

        /// <summary>The settings the browser is made with: BackgroundColor is what the control shows behind its page.</summary>
        public CefBrowserSettings BrowserSettings { get; } = new CefBrowserSettings();

        /// <summary>The colour the control is painted with before a page shows; Empty leaves the control's BackColor.</summary>
        public new System.Drawing.Color DefaultBackColor
        {
            get => defaultBackColor;
            set
            {
                defaultBackColor = value;
                if (!value.IsEmpty)
                    BackColor = value;
            }
        }

        private System.Drawing.Color defaultBackColor = System.Drawing.Color.Empty;

        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
            var background = BrowserSettings.BackgroundColor;
            if (background.A == 0)
            {
                base.OnPaintBackground(e);
                return;
            }
            using (var brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(background.A, background.R, background.G, background.B)))
                e.Graphics.FillRectangle(brush, ClientRectangle);
        }

        /// <summary>Copies the page's selection to the clipboard.</summary>
        public void Copy()
        {
            WebView?.Copy();
        }

        /// <summary>How GetCleanedInnerHtml cleans the page's HTML: Default gives "" for a body of only white space; ReturnAllText gives such a body as it is.</summary>
        public enum HtmlCleanType
        {
            Default,
            ReturnAllText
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
                    RegisterFunctionCallback(arguments.GetString(0), frame, Enumerable.Range(1, arguments.Count - 1).Select(arguments.GetString).ToArray());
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

        /// <summary>Runs the script, named (as a script file) by scriptName, in the main frame.</summary>
        public void ExecuteJavaScript(string script, string scriptName)
        {
            Browser?.GetMainFrame().ExecuteJavaScript(script, scriptName, 0);
        }

        /// <summary>
        /// Runs the script; the callback gets a message whose first argument is the script's value
        /// (see the overload with the value and the message), and none when the script gives nothing.
        /// </summary>
        public void EvaluateJavaScript(string script, Action<CefProcessMessage> callback)
        {
            EvaluateJavaScript(script, (value, message) => callback?.Invoke(message));
        }

        /// <summary>Runs the script; the callback gets its value (as the callback of EvaluateJavaScript with the value and the message).</summary>
        public void EvaluateJavaScript(string script, Action<object> callback)
        {
            EvaluateJavaScript(script, (value, message) => callback?.Invoke(value));
        }

        /// <summary>
        /// Runs the script; the callback gets its value as CefGlue hands it on (a string, a number, a
        /// boolean, an array as a CefListValue; null when it gives nothing) and a message with that
        /// value as its first argument. WebKit gives a script's value only as a string, so the page
        /// gives it as JSON.
        /// </summary>
        public void EvaluateJavaScript(string script, Action<object, CefProcessMessage> callback)
        {
            string json = WebView?.StringByEvaluatingJavaScriptFromString("JSON.stringify(eval(" + HttpUtility.JavaScriptStringEncode(script, true) + "))");
            var message = CefProcessMessage.Create("EvaluateJavaScript");
            object value = null;
            if (!string.IsNullOrEmpty(json))
            {
                using (var document = System.Text.Json.JsonDocument.Parse(json))
                    value = SetValue(message.Arguments, 0, document.RootElement);
            }
            callback?.Invoke(value, message);
        }

        /// <summary>Sets the JSON value at the index of the list, as CefGlue sets a script's value (an integer as such); gives what it set.</summary>
        private static object SetValue(CefListValue list, int index, System.Text.Json.JsonElement json)
        {
            switch (json.ValueKind)
            {
                case System.Text.Json.JsonValueKind.String:
                    list.SetString(index, json.GetString());
                    return json.GetString();
                case System.Text.Json.JsonValueKind.Number:
                    if (json.TryGetInt32(out int integer))
                    {
                        list.SetInt(index, integer);
                        return integer;
                    }
                    list.SetDouble(index, json.GetDouble());
                    return json.GetDouble();
                case System.Text.Json.JsonValueKind.True:
                case System.Text.Json.JsonValueKind.False:
                    list.SetBool(index, json.GetBoolean());
                    return json.GetBoolean();
                case System.Text.Json.JsonValueKind.Array:
                    var items = new CefListValue();
                    int i = 0;
                    foreach (var item in json.EnumerateArray())
                        SetValue(items, i++, item);
                    list.SetList(index, items);
                    return items;
                default:
                    return null;
            }
        }

        /// <summary>A message to the page's renderer, of the name: add its arguments, then send it.</summary>
        public WebBrowserMessage CreateMessage(string name)
        {
            return new WebBrowserMessage(this, name);
        }

        /// <summary>Removes from the page the style elements of the title.</summary>
        public void RemoveStyleWithTitle(string title)
        {
            ExecuteJavaScript("Array.prototype.forEach.call(document.querySelectorAll('style[title=' + " + HttpUtility.JavaScriptStringEncode(title, true) + " + ']'), function(s) { s.parentNode.removeChild(s); });");
        }

        /// <summary>Adds to the head of the frame's page a style element of the title with the CSS.</summary>
        public void AppendStyle(string css, string title, CefFrame frame)
        {
            frame?.ExecuteJavaScript("(function() { var s = document.createElement('style'); s.title = " + HttpUtility.JavaScriptStringEncode(title, true) + "; s.textContent = " + HttpUtility.JavaScriptStringEncode(css, true) + "; document.head.appendChild(s); })();", frame.Url, 0);
        }

        /// <summary>Gives the main frame's page a function of the name (see the overload with a frame).</summary>
        public void RegisterFunctionCallback(string name)
        {
            RegisterFunctionCallback(name, Browser?.GetMainFrame());
        }

        /// <summary>
        /// The functions given to the document each frame shows, by name: the properties of its
        /// element that each sends. A document that replaces another has none of the other's.
        /// </summary>
        private readonly Dictionary<CefFrame, Dictionary<string, string[]>> pageFunctions = new Dictionary<CefFrame, Dictionary<string, string[]>>();

        /// <summary>
        /// Gives the frame's document a function of the name (one given while a document starts to
        /// load is that document's); calling it, as name.call(element, ...), sends
        /// FunctionCallbackMessage with the name, the element's properties named (an attribute where
        /// it has no such property) and the call's arguments, each as it is: a string, a number, a
        /// boolean, an object as a dictionary.
        /// </summary>
        public void RegisterFunctionCallback(string name, CefFrame frame, params string[] properties)
        {
            if (frame == null)
                return;
            lock (pageFunctions)
            {
                if (!pageFunctions.TryGetValue(frame, out var functions))
                    pageFunctions[frame] = functions = new Dictionary<string, string[]>();
                functions[name] = properties;
            }
            DefinePageFunctions(frame, new Dictionary<string, string[]> { [name] = properties });
        }

        private IReadOnlyDictionary<string, string[]> GetPageFunctions(CefFrame frame)
        {
            lock (pageFunctions)
                return frame != null && pageFunctions.TryGetValue(frame, out var functions) ? new Dictionary<string, string[]>(functions) : new Dictionary<string, string[]>();
        }

        /// <summary>Defines in the frame's document the functions (by default those given to it).</summary>
        private void DefinePageFunctions(CefFrame frame, IReadOnlyDictionary<string, string[]> functions = null)
        {
            var script = new System.Text.StringBuilder();
            foreach (var function in functions ?? GetPageFunctions(frame))
            {
                string quoted = HttpUtility.JavaScriptStringEncode(function.Key, true);
                script.Append($"window[{quoted}] = function() {{ var element = this, values = [{quoted}]; ");
                GenerateJSArray(script, function.Value.Select(property => HttpUtility.JavaScriptStringEncode(property)).ToList());
                script.Append(".forEach(function(property) { var value = element && element !== window ? (property in element ? element[property] : element.getAttribute ? element.getAttribute(property) : null) : null; values.push(value === undefined ? null : value); }); ");
                script.Append($"window.cefSendProcessMessage('{FunctionCallbackMessage}', values.concat(Array.prototype.slice.call(arguments))); }};");
            }
            if (script.Length > 0)
                frame.ExecuteJavaScript(script.ToString(), frame.Url, 0);
        }
    }
}
