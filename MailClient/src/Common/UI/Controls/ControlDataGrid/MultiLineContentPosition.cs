using System.Drawing;
using System.Windows.Forms;

namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Where a column's content goes in a row of a grid's multi-line layout: on which line (from
    /// 0), in which order along it (from the left, or from the right for AlignRight), how wide
    /// (0: the room left on the line), with what room around it, in which colour and text flags.
    /// </summary>
    public class MultiLineContentPosition
    {
        public MultiLineContentPosition(int line, int order, int width, Padding padding, bool alignRight, Color color, TextFormatFlags textFlags)
        {
            Line = line;
            Order = order;
            Width = width;
            Padding = padding;
            AlignRight = alignRight;
            Color = color;
            TextFlags = textFlags;
        }

        public int Line { get; }

        public int Order { get; }

        public int Width { get; }

        public Padding Padding { get; }

        public bool AlignRight { get; }

        public Color Color { get; }

        public TextFormatFlags TextFlags { get; }
    }
}
