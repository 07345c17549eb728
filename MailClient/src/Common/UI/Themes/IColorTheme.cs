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

        /// <summary>The text of links.</summary>
        Color Link { get; }

        /// <summary>The top of the sidebar's background when it is maximized (the chat's threads in a dark theme).</summary>
        Color SidebarMaximizedBackgroundStart { get; }

        /// <summary>The text of a disabled label.</summary>
        Color LabelDisabled { get; }

        Color TextBoxBackground { get; }

        Color TextBoxForeground { get; }

        Color UnfocusedInputControlBorder { get; }

        Color FocusedInputControlBorder { get; }

        /// <summary>The background of found words.</summary>
        Color HighlightColor { get; }

        /// <summary>The background and text of popups.</summary>
        Color PopupBackground { get; }

        Color PopupText { get; }

        /// <summary>The colours of the button that stands out (the chat's send button).</summary>
        ButtonColors HighlightedButtonColors { get; }

        /// <summary>A mention of someone in a chat message, and a mention of the user.</summary>
        Color ChatMentionBackColor { get; }

        Color ChatMentionForeColor { get; }

        Color ChatMentionMeBackColor { get; }

        Color ChatMentionMeForeColor { get; }

        /// <summary>A reaction under a chat message, and a reaction of the user.</summary>
        Color ChatReactionBackColor { get; }

        Color ChatReactionForeColor { get; }

        Color ChatReactionMeBackColor { get; }

        Color ChatReactionMeForeColor { get; }

        /// <summary>The box of a chat message's thread.</summary>
        Color ChatThreadBoxBackColor { get; }

        Color ChatThreadBoxBorderColor { get; }

        int ChatThreadBoxCornerRadius { get; }

        /// <summary>The text of the replies link of a chat message's thread.</summary>
        Color ChatThreadReplyForeColor { get; }

        Color ChatStarredMessageBackColor { get; }

        Color ChatSelectedMessageBackColor { get; }

        Color ChatSelectedMessageForeColor { get; }

        /// <summary>The menu shown over a chat message.</summary>
        Color ChatMessageMenuBackground { get; }

        Color ChatMessageMenuForeground { get; }

        Color ChatMessageMenuBorderColor { get; }

        Color ChatMessageMenuItemHoverBackColor { get; }

        Color ChatMessageMenuTooltipBackColor { get; }

        Color ChatMessageMenuTooltipForeColor { get; }

        int ChatMessageSendButtonCornerRadius { get; }

        /// <summary>The line and the label of the date between chat messages.</summary>
        Color ChatDateSeparatorLine { get; }

        Color ChatDateSeparatorBackground { get; }

        Color ChatDateSeparatorForeground { get; }

        /// <summary>The line above the first unread chat message.</summary>
        Color ChatNewMessageSeparatorColor { get; }
    }
}
