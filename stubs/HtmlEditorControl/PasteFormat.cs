// Stands in for the HTML editor library's PasteFormat.
using System;

namespace HtmlEditorControl
{
    /// <summary>The forms a clipboard's content can be pasted in.</summary>
    [Flags]
    public enum PasteFormat
    {
        None = 0,
        /// <summary>Formatted (HTML or RTF).</summary>
        Html = 1,
        Rtf = Html,
        Text = 2,
        PlainText = Text,
        Image = 4,
        /// <summary>The paste offers a choice of forms.</summary>
        Options = 8,
        /// <summary>The editor's own paste: the content as a quote.</summary>
        DefaultPaste = 16,
        Quote = DefaultPaste
    }
}
