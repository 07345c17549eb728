// Stands in for the HTML editor library's PasteNeededEventArgs.
using System;

namespace HtmlEditorControl
{
    /// <summary>A paste about to be made; handlers change Mode to take it over or cancel it.</summary>
    public class PasteNeededEventArgs : EventArgs
    {
        public PasteNeededEventArgs(PasteMode mode = PasteMode.Paste)
        {
            Mode = mode;
        }

        public PasteMode Mode { get; set; }
    }
}
