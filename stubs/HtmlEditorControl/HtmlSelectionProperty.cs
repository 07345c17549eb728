// Stands in for the HTML editor library's HtmlSelectionProperty.
namespace HtmlEditorControl
{
    /// <summary>What the selection is in: the word at the caret and the table cell.</summary>
    public class HtmlSelectionProperty
    {
        public string CurrentWord { get; set; } = string.Empty;

        /// <summary>Where the caret is inside CurrentWord.</summary>
        public int PositionInsideWord { get; set; }

        public HtmlTableSelection TableSelection { get; set; } = new HtmlTableSelection();
    }
}
