using System;
using System.Drawing;
using System.Windows.Forms;

namespace MailClient.Common.UI
{
    /// <summary>
    /// Turns sizes given for a 96 DPI screen into the pixels of the screen a control is on.
    /// </summary>
    public static class ScaleUtils
    {
        /// <summary>The control's DPI over 96, across and down; 1 without a control.</summary>
        public static SizeF GetScaleFactor(this Control control)
        {
            if (control == null)
                return new SizeF(1f, 1f);
            using var graphics = control.IsHandleCreated ? control.CreateGraphics() : Graphics.FromHwnd(IntPtr.Zero);
            return new SizeF(graphics.DpiX / 96f, graphics.DpiY / 96f);
        }

        /// <summary>The value scaled across (by factor.Width).</summary>
        public static int Scale(this SizeF factor, int value) => Scale(factor.Width, value);

        public static int Scale(float factor, int value) => (int)Math.Round(value * factor);

        public static int Scale(Control control, int value) => Scale(GetScaleFactor(control), value);

        /// <summary>The value (such as a page's coordinate, given for 96 DPI) scaled across to the control's screen.</summary>
        public static double Scale(Control control, double value) => value * GetScaleFactor(control).Width;

        /// <summary>The screen's DPI over 96, across and down.</summary>
        public static SizeF OSScaleFactor
        {
            get
            {
                using var graphics = Graphics.FromHwnd(IntPtr.Zero);
                return new SizeF(graphics.DpiX / 96f, graphics.DpiY / 96f);
            }
        }

        public static Size Scale(Control control, Size size)
        {
            var factor = GetScaleFactor(control);
            return new Size(Scale(factor.Width, size.Width), Scale(factor.Height, size.Height));
        }

        /// <summary>The font at the control's scale (a font in points is already scaled).</summary>
        public static Font ScaleFont(Control control, Font font)
        {
            if (font.Unit == GraphicsUnit.Point)
                return font;
            return FontCache.CreateFont(font.FontFamily.Name, font.Size * GetScaleFactor(control).Height, font.Style, font.Unit);
        }
    }
}
