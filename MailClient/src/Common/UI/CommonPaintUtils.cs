using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MailClient.Common.UI
{
    /// <summary>Painting shared by the program's controls.</summary>
    public static class CommonPaintUtils
    {
        /// <summary>The width of the border of the style, in pixels.</summary>
        public static int GetBorderWidth(BorderStyle borderStyle)
        {
            switch (borderStyle)
            {
                case BorderStyle.FixedSingle:
                    return 1;
                case BorderStyle.Fixed3D:
                    return 2;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Paints the control's background (paintBackground) and its border of the style, its
        /// corners rounded by the radius (0 for square corners); outside rounded corners the
        /// parent's background shows.
        /// </summary>
        public static void DrawControlBorder(Graphics graphics, Control control, int radius, BorderStyle borderStyle, Action paintBackground)
        {
            paintBackground?.Invoke();
            int width = GetBorderWidth(borderStyle);
            if (width == 0)
                return;
            var bounds = new Rectangle(0, 0, control.Width - 1, control.Height - 1);
            var color = borderStyle == BorderStyle.Fixed3D ? SystemColors.ControlDark : SystemColors.WindowFrame;
            using (var pen = new Pen(color, width))
            {
                if (radius <= 0)
                {
                    graphics.DrawRectangle(pen, bounds);
                    return;
                }
                var smoothing = graphics.SmoothingMode;
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                using (var path = ((RectangleF)bounds).GetRoundedRect(radius))
                {
                    if (control.Parent != null)
                    {
                        using (var outside = new Region(new Rectangle(0, 0, control.Width, control.Height)))
                        using (var brush = new SolidBrush(control.Parent.BackColor))
                        {
                            outside.Exclude(path);
                            graphics.FillRegion(brush, outside);
                        }
                    }
                    graphics.DrawPath(pen, path);
                }
                graphics.SmoothingMode = smoothing;
            }
        }

        /// <summary>
        /// The colour with full alpha: a window's background can't be see-through on Windows, so
        /// there a translucent colour is put over white.
        /// </summary>
        public static Color EnsureOpaqueOnWindows(Color color)
        {
            if (color.A == 255 || System.Environment.OSVersion.Platform != PlatformID.Win32NT)
                return color;
            return Color.FromArgb(255, ColorMixer.Mix(Color.White, Color.FromArgb(255, color), color.A / 255f));
        }
    }
}
