// Stands in for the HTML editor library's image attributes.
using System.Drawing;

namespace HtmlEditorControl
{
    /// <summary>The selected image: its source, alternative text and sizes.</summary>
    public class HtmlImageProperty
    {
        public string Src { get; set; }

        public string Alt { get; set; } = string.Empty;

        public ImageSize ImageSize { get; set; }

        /// <summary>The largest preset the image can be shown at without being enlarged.</summary>
        public ImageSize MaxImageSize { get; set; } = ImageSize.Large;

        /// <summary>The size the image is shown at.</summary>
        public Size RealSize { get; set; }
    }
}
