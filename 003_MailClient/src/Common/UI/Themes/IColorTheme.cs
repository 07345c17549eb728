using System.Drawing;

namespace MailClient.Common.UI.Themes
{
    /// <summary>
    /// The colours a window and its controls are painted with.
    /// </summary>
    public interface IColorTheme
    {
        Color FormBackground { get; }

        Color FormForeground { get; }

        /// <summary>The hint shown in an empty text box.</summary>
        Color PlaceholderText { get; }

        bool IsDarkTheme { get; }
    }
}
