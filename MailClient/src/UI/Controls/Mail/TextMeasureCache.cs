/*
 * Remembers text sizes per font and string: the first request measures with TextRenderer,
 * unbounded and with no padding or prefix handling, and later requests return the stored Size.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MailClient.UI.Controls.Mail
{
    /// <summary>The sizes of texts drawn in a font, measured once each.</summary>
    public class TextMeasureCache
    {
        private readonly Dictionary<(Font, string), Size> sizes = new Dictionary<(Font, string), Size>();

        public Size GetSize(Graphics graphics, Font font, string text)
        {
            // The Graphics isn't part of the key, so a size measured on one surface is returned
            // for every other one, and entries are never removed.
            if (!sizes.TryGetValue((font, text), out var size))
            {
                size = TextRenderer.MeasureText(graphics, text, font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix);
                sizes[(font, text)] = size;
            }
            return size;
        }
    }
}
