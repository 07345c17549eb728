// Stands in for the HTML editor library's HtmlFontProperty.
using System.Drawing;

namespace HtmlEditorControl
{
    /// <summary>The font and paragraph format at the selection.</summary>
    public class HtmlFontProperty
    {
        /// <summary>The CSS font family list, as given ("\"Segoe UI\", Arial").</summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>The size in RealSizeUnit.</summary>
        public float RealSize { get; set; }

        public GraphicsUnit RealSizeUnit { get; set; } = GraphicsUnit.Point;

        /// <summary>The size in points.</summary>
        public float RealSizePoint { get; set; }

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public bool Underline { get; set; }

        public bool Strikeout { get; set; }

        public bool Superscript { get; set; }

        public bool Subscript { get; set; }

        public HtmlTextAlignment TextAlignment { get; set; }

        public HtmlTextDirection Direction { get; set; }

        public HtmlFontProperty Clone() => (HtmlFontProperty)MemberwiseClone();
    }
}
