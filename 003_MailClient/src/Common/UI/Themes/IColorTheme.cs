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

        /// <summary>Thin lines between parts of a control (under a tool strip).</summary>
        Color LightLine { get; }

        /// <summary>The background of a message's window.</summary>
        Color ReadMailFormBackground { get; }

        /// <summary>The radius of rounded corners of controls, in pixels.</summary>
        int RoundedCornersRadius { get; }

        /// <summary>The radius of the corners of the attachment boxes of the reading pane.</summary>
        int MessageDetailAttachmentCornerRadius { get; }

        MenuColors MenuColors { get; }

        /// <summary>The colours of the main window's lists.</summary>
        DataGridColors MainFormDataGridColors { get; }

        Color MainFormGridConversationCountBackground { get; }

        Color MainFormGridConversationCountForeground { get; }

        /// <summary>The text of a snoozed mail's time in the lists.</summary>
        Color MainFormGridSnoozeFontColor { get; }

        /// <summary>The lines of a row of a list in its multi-line layout: first, second, third, and its time.</summary>
        Color MessagesMultilineFirstLineColor { get; }

        Color MessagesMultilineSecondLineColor { get; }

        Color MessagesMultilineThirdLineColor { get; }

        Color MessagesMultilineTimeColor { get; }

        /// <summary>The text of unread mail in the lists; transparent for none of its own.</summary>
        Color MessagesUnreadForeground { get; }

        /// <summary>Whether unread mail is drawn in MessagesUnreadForeground when the settings leave it to the theme.</summary>
        bool UseMessagesUnreadColorsByDefault { get; }

        /// <summary>The colour of the marker of flagged and unread mail.</summary>
        Color MessagesUnreadMarkerColor { get; }

        /// <summary>Whether pages use the system's scroll bars (else ones in the ScrollbarThumb colours).</summary>
        bool UseSystemScrollbar { get; }

        Color ScrollbarThumb { get; }

        Color ScrollbarThumbHover { get; }
    }
}
