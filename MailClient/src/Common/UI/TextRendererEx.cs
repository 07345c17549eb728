using System.Drawing;
using System.Windows.Forms;

namespace MailClient.Common.UI
{
    public static class TextRendererEx
    {
        /// <summary>Draws text through GDI, with no prefix character (an ampersand is drawn as is).</summary>
        public static void DrawText(IDeviceContext dc, string text, Font font, Rectangle bounds, Color foreColor, TextFormatFlags flags)
        {
            TextRenderer.DrawText(dc, text, font, bounds, foreColor, flags | TextFormatFlags.NoPrefix);
        }

        /// <summary>The size the text takes drawn through GDI within the size, with no prefix character.</summary>
        public static Size MeasureText(string text, Font font, Size proposedSize, TextFormatFlags flags)
        {
            return TextRenderer.MeasureText(text, font, proposedSize, flags | TextFormatFlags.NoPrefix);
        }
    }
}
