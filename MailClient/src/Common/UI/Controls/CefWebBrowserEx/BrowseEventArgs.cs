using System.ComponentModel;
using Xilium.CefGlue;

namespace MailClient.Common.UI.Controls.CefWebBrowserEx
{
    /// <summary>A navigation the browser is about to make: the frame and the request; Cancel stops it.</summary>
    public class BrowseEventArgs : CancelEventArgs
    {
        public BrowseEventArgs(CefFrame frame, CefRequest request)
        {
            Frame = frame;
            Request = request;
        }

        public CefFrame Frame { get; }

        public CefRequest Request { get; }

        /// <summary>The address the browser is about to go to.</summary>
        public string Uri => Request.Url;
    }
}
