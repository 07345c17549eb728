using System.Drawing;

namespace MailClient.Common.UI.Themes
{
    /// <summary>The colours of a list's rows.</summary>
    public class DataGridColors
    {
        public DataGridColors(Color fontColor)
        {
            FontColor = fontColor;
        }

        /// <summary>The text of a row.</summary>
        public Color FontColor { get; }
    }
}
