// Stands in for the HTML editor library's LinkUrlNeededEventArgs.
using System;

namespace HtmlEditorControl
{
    /// <summary>The URL of a link about to be inserted; handlers may rewrite it.</summary>
    public class LinkUrlNeededEventArgs : EventArgs
    {
        public LinkUrlNeededEventArgs(string url)
        {
            Url = url;
        }

        public string Url { get; set; }
    }
}
