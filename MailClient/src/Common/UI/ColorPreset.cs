using System.Drawing;
using System.Drawing.Drawing2D;

namespace MailClient.Common.UI
{
    /// <summary>A colour the user picks for something (a calendar), and the swatch that shows it.</summary>
    public class ColorPreset
    {
        public ColorPreset(Color color)
        {
            Color = color;
        }

        public Color Color { get; }

        /// <summary>A rounded square of the colour, of the size, for drawing on graphics.</summary>
        public Image CreatePreview(Graphics graphics, Size size)
        {
            var image = new Bitmap(size.Width, size.Height, graphics);
            using (var g = Graphics.FromImage(image))
            using (var brush = new SolidBrush(Color))
            using (var path = new GraphicsPath())
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                int r = System.Math.Max(2, size.Width / 4), w = size.Width - 2, h = size.Height - 2;
                path.AddArc(1, 1, r, r, 180, 90);
                path.AddArc(1 + w - r, 1, r, r, 270, 90);
                path.AddArc(1 + w - r, 1 + h - r, r, r, 0, 90);
                path.AddArc(1, 1 + h - r, r, r, 90, 90);
                path.CloseFigure();
                g.FillPath(brush, path);
            }
            return image;
        }
    }
}
