// Stands in for the HTML editor library's PasteEventArgs.
using System;

namespace HtmlEditorControl
{
    /// <summary>HTML about to be pasted; handlers may change it.</summary>
    public class PasteEventArgs : EventArgs
    {
        public PasteEventArgs(string pasteHtml)
        {
            PasteHtml = pasteHtml;
        }

        public string PasteHtml { get; set; }
    }
}
