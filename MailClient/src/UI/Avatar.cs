/*
 * Renders a person's avatar as a new bitmap of any requested size. When a picture is present, it
 * is stretched to fill the size and clipped to a circle. Otherwise the background colour is drawn
 * as a circle with the initials centred in white. The avatar owns the picture and disposes it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MailClient.UI
{
    /// <summary>
    /// A person's picture, or in its place their initials on a coloured circle; drawn at any size.
    /// </summary>
    public sealed class Avatar : IDisposable
    {
        private readonly Image picture;
        private readonly string initials;
        private readonly Color background;

        public Avatar(Image picture, string initials, Color background)
        {
            this.picture = picture;
            this.initials = initials;
            this.background = background;
        }

        /// <summary>A new image of the size, for the caller to dispose.</summary>
        public Image GetImage(Size size)
        {
            // The Graphics object is disposed when the method ends, but the bitmap is returned and
            // belongs to the caller.
            var bitmap = new Bitmap(size.Width, size.Height);
            using var graphics = Graphics.FromImage(bitmap);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            if (picture != null)
            {
                using var clip = new GraphicsPath();
                // One pixel is taken off each extent so the ellipse's right and bottom edges fall
                // inside the bitmap.
                clip.AddEllipse(0, 0, size.Width - 1, size.Height - 1);
                graphics.SetClip(clip);
                // The picture is scaled to the full width and height, so a non-square picture
                // loses its aspect ratio.
                graphics.DrawImage(picture, 0, 0, size.Width, size.Height);
                return bitmap;
            }
            using (var brush = new SolidBrush(background))
                graphics.FillEllipse(brush, 0, 0, size.Width - 1, size.Height - 1);
            // The text height is 40% of the image height, and at least 1 pixel so that very small
            // sizes still yield a valid font. For example, a 32-pixel avatar gets a 12.8-pixel
            // font.
            using var font = new Font(SystemFonts.DefaultFont.FontFamily, Math.Max(1, size.Height * 0.4f), FontStyle.Regular, GraphicsUnit.Pixel);
            // NoPrefix draws an '&' in the initials literally rather than as an underline marker.
            TextRenderer.DrawText(graphics, initials, font, new Rectangle(Point.Empty, size), Color.White,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding);
            return bitmap;
        }

        public void Dispose()
        {
            picture?.Dispose();
        }
    }
}
