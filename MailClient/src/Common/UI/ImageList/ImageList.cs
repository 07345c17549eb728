using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

namespace MailClient.Common.UI.ImageList
{
    /// <summary>
    /// One picture at several resolutions. A picture asked for at a size is made from the smallest
    /// one at least as large (else the largest), drawn at that size, and kept for the next ask.
    /// </summary>
    public class ImageList
    {
        private readonly SortedList<int, Image> images = new SortedList<int, Image>();
        private readonly Dictionary<(Size, bool, Color, Color), Image> made = new Dictionary<(Size, bool, Color, Color), Image>();

        public void AddImage(Image image, ImageListSize size)
        {
            lock (made)
            {
                images[(int)size] = image;
                made.Clear();
            }
        }

        public Image GetSuitableImageForSize(Size size)
        {
            return GetImage(size, false, Color.Empty, Color.Empty);
        }

        public Image GetSuitableImageForSize(Size size, bool inverted)
        {
            return GetImage(size, inverted, Color.Empty, Color.Empty);
        }

        /// <summary>The size is for 96 DPI and is scaled to the control's screen when one is given.</summary>
        public Image GetSuitableImageForSize(Control control, Size size, bool inverted)
        {
            return GetImage(control == null ? size : ScaleUtils.Scale(control, size), inverted, Color.Empty, Color.Empty);
        }

        /// <summary>The picture with its pixels of one colour turned into another, their alpha kept.</summary>
        public Image GetSuitableImageForSizeRecolored(Control control, Size size, Color from, Color to)
        {
            return GetImage(control == null ? size : ScaleUtils.Scale(control, size), false, from, to);
        }

        private Image GetImage(Size size, bool inverted, Color from, Color to)
        {
            lock (made)
            {
                if (images.Count == 0 || size.Width <= 0 || size.Height <= 0)
                    return null;
                if (made.TryGetValue((size, inverted, from, to), out var image))
                    return image;
                int side = System.Math.Max(size.Width, size.Height);
                var source = images.FirstOrDefault(i => i.Key >= side).Value ?? images.Values.Last();
                var bitmap = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    graphics.DrawImage(source, new Rectangle(Point.Empty, size));
                }
                if (inverted || from != to)
                {
                    for (int y = 0; y < bitmap.Height; y++)
                        for (int x = 0; x < bitmap.Width; x++)
                        {
                            var pixel = bitmap.GetPixel(x, y);
                            if (inverted)
                                bitmap.SetPixel(x, y, Color.FromArgb(pixel.A, 255 - pixel.R, 255 - pixel.G, 255 - pixel.B));
                            else if (pixel.R == from.R && pixel.G == from.G && pixel.B == from.B)
                                bitmap.SetPixel(x, y, Color.FromArgb(pixel.A, to.R, to.G, to.B));
                        }
                }
                made[(size, inverted, from, to)] = bitmap;
                return bitmap;
            }
        }
    }
}
