using System.Drawing;
using MailClient.Common.UI.Controls.ControlToolStrip;

namespace MailClient.UI.Controls
{
    public partial class ControlHtmlEditor
    {
        /// <summary>The name SetAllowedTextFormatting calls ChangeVisible by.</summary>
        private static void cxk(ControlToolStripButton stripButton, bool visible) => ChangeVisible(stripButton, visible);

        /// <summary>The name the context menu's opening calls UpdateTranslateMenuItem by, with the selected text.</summary>
        private void cxr(string text) => UpdateTranslateMenuItem(text);

        /// <summary>The name ShowColorDialog calls ChangeTextColor by, with the selection's colours.</summary>
        private void FontColorCallback(Color textColor, Color backColor) => ChangeTextColor(textColor, backColor);
    }
}
