// Stands in for the HTML editor library's PasteMode.
using System;

namespace HtmlEditorControl
{
    /// <summary>What a paste asked for, and what its handlers made of it.</summary>
    [Flags]
    public enum PasteMode
    {
        None = 0,
        Paste = 1,
        PasteAsQuote = 2,
        PastePlain = 4,
        /// <summary>The paste was done another way (the editor inserted it itself).</summary>
        PasteOther = 8,
        /// <summary>A handler took care of the paste.</summary>
        Handled = 16,
        Cancel = 32,
        DoNotPromptAgain = 64
    }
}
