/*
 * Holds the six colours a themed button is drawn with: back, text and border colours at rest, and
 * the same three under the mouse. All six are set once through the constructor and only read after
 * that, so an instance never changes.
 */
using System.Drawing;

namespace MailClient.Common.UI.Themes
{
    /// <summary>The colours of a button, at rest and under the mouse.</summary>
    public class ButtonColors
    {
        public ButtonColors(Color buttonBackColor, Color buttonTextColor, Color buttonBorderColor, Color buttonHoverBackColor, Color buttonHoverTextColor, Color buttonBorderHoverColor)
        {
            ButtonBackColor = buttonBackColor;
            ButtonTextColor = buttonTextColor;
            ButtonBorderColor = buttonBorderColor;
            ButtonHoverBackColor = buttonHoverBackColor;
            ButtonHoverTextColor = buttonHoverTextColor;
            ButtonBorderHoverColor = buttonBorderHoverColor;
        }

        public Color ButtonBackColor { get; }

        public Color ButtonTextColor { get; }

        public Color ButtonBorderColor { get; }

        public Color ButtonHoverBackColor { get; }

        public Color ButtonHoverTextColor { get; }

        public Color ButtonBorderHoverColor { get; }
    }
}
