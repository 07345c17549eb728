using System.ComponentModel;
using System.Drawing;
using Xilium.CefGlue;

namespace MailClient.Common.UI.Controls.CefWebBrowserEx
{
    /// <summary>The browser's context menu about to open at the point (in the control's coordinates); Cancel keeps the browser's own menu closed.</summary>
    public class BeforeContextMenuOpenEventArgs : CancelEventArgs
    {
        public BeforeContextMenuOpenEventArgs(Point point, CefContextMenuParams @params)
        {
            Point = point;
            Params = @params;
        }

        public Point Point { get; }

        public CefContextMenuParams Params { get; }
    }
}
