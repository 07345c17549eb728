// Stands in for the HTML editor library's table part of HtmlSelectionProperty.
using System.Drawing;

namespace HtmlEditorControl
{
    /// <summary>The table cell the selection is in, if any.</summary>
    public class HtmlTableSelection
    {
        public bool TableSelected { get; set; }

        public Color CellBgColor { get; set; } = Color.Empty;

        /// <summary>The cell's vertical alignment (top, middle, bottom).</summary>
        public string AlignmentV { get; set; }

        /// <summary>The cell's horizontal alignment (left, center, right).</summary>
        public string AlignmentH { get; set; }

        /// <summary>The sides with a border, separated by ';' ("left;top").</summary>
        public string Borders { get; set; }
    }
}
