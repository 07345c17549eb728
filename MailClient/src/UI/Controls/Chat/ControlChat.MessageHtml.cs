/*
 * Produces the HTML and CSS that the chat browser renders: a theme-driven stylesheet for the
 * message view, a smaller one for the composer, and the markup for each message with avatar, name,
 * body, thread, attachment and reaction parts. Stylesheets are rebuilt from ThemeManager's active
 * theme on every call and installed through UpdateControlStyles under a title, so reapplying a
 * theme replaces the old rules instead of stacking them. getMessageHtml reads and updates fields
 * that remember the previous message's direction flags, its displayed time and a running id
 * counter. Messages therefore have to be rendered in display order for consecutive messages from
 * one sender to be grouped correctly.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Web;
using System.Windows.Forms;
using Xilium.CefGlue;
using static MailClient.Common.UI.InternetProtocol;
using MailClient.Accounts;
using MailClient.Accounts.IM;
using MailClient.Contact;
using MailClient.UI.Forms.Toasts;
using MailClient.UI.Native;
using MailClient.Common;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Common.UI.Themes;
using MailClient.Common.UI.Toasts;
using MailClient.IM;
using MailClient.Resources.UI;
using MailClient.Storage.Views;
using MailClient.UI.Forms.Messages;
using MailClient.UI.Forms.WebMail.Messages;
using MailClient.Utils;
using MailClient.Utils.Text;
using MailClient.HtmlConversion;
using MailClient.HtmlOperations;
using MailClient.Protocols;
using MailClient.UI.Controls.ControlEmojiPicker;
using MailClient.Utils.AudioHelpers;
using MailClient.Settings;
using Xilium.CefGlue.WindowsForms;
using MailClient.Common.UI.Controls.ControlToolStrip.Colors;
using MailClient.Common.UI.CefGlueExtensions;

namespace MailClient.UI.Controls.Chat
{
    using Chat = MailClient.Resources.UI.Chat;

    public partial class ControlChat : UserControl, IUIDispatcher
    {
        /// <summary>
        /// Builds the full message-view stylesheet as one interpolated string. Doubled braces
        /// produce literal CSS braces, and doubled quotes produce the quotes around each url().
        /// </summary>
        string GetThemeStyle()
        {
            // Menu icons are requested at 16×16 scaled to the control's DPI, so icon bitmaps match
            // the screen density.
            Size avatarSizePx = ScaleUtils.Scale(this, new Size(16, 16));
            var theme = ThemeManager.Instance.GetActiveTheme(this);
            string link = theme.Link.ToHtml();
            // Threads in a dark theme use the sidebar colour so they stand apart from the main
            // view. This colour is reused below for body, thread preview, reply count, textarea
            // and typing-indicator backgrounds.
            var unfocusedBg = this.IsThread && theme.IsDarkTheme ? theme.SidebarMaximizedBackgroundStart : theme.FormBackground;
            // Every menu icon has a plain and an _inverted class; GetMenuIconHtml and the
            // deleted-message markup choose between them by theme. .messagesdate gets the thread
            // background only when chatProperties is set and the view is a thread, and is
            // transparent otherwise.
            return $@"a, a:link, a:visited {{
					color: {link};
					text-decoration: none;
				}}
				a:hover {{
					color: {link};
					text-decoration: underline;
				}}
				body {{ 
					background: {unfocusedBg.ToHtml()}; 
					color: {theme.FormForeground.ToHtml()};
					font-family: {GetSystemFont()};
				}}
				blockquote {{
					border: 1px solid orange;
					font-family: monospace;
					font-size: 90%;
					padding: 8px;
				}}
				code {{
					border: 1px dashed orange;
					padding: 1px 2px;
				}}
				.block {{
					border-left: 5px solid gray;
					padding-left: 4px;
					margin: 4px 2px;
				}}
				.reaction_count {{
					font-family: {GetSystemFont()};
				}}
				.highlight {{ background-color: #b9b90066; }}
				a.contact_link, a.contact_link:hover, a.contact_link:link, a.contact_link:visited {{
					color: {link};
				}}
				.mention, a.mention, a.mention:hover, a.mention:link, a.mention:visited {{
					background-color: {theme.ChatMentionBackColor.ToHtml()};
					color: {theme.ChatMentionForeColor.ToHtml()};
					text-decoration: none;
				}}
				.mention_me, a.mention_me, a.mention_me:hover, a.mention_me:link, a.mention_me:visited {{
					background-color: {theme.ChatMentionMeBackColor.ToHtml()};
					color: {theme.ChatMentionMeForeColor.ToHtml()};
					text-decoration: none;
				}}
				.reaction {{
					background-color: {theme.ChatReactionBackColor.ToHtml()};
					color: {theme.ChatReactionForeColor.ToHtml()};
				}}
				.reaction_me {{
					background-color: {theme.ChatReactionMeBackColor.ToHtml()};
					color: {theme.ChatReactionMeForeColor.ToHtml()};
				}}
				.messageContainer {{
					background-color: {theme.ChatThreadBoxBackColor.ToHtml()};
					border: 1px solid {theme.ChatThreadBoxBorderColor.ToHtml()};
					border-radius: {theme.ChatThreadBoxCornerRadius}px;
				}}
				.container, .image_container {{
					border: 1px solid {theme.ChatMessageMenuBorderColor.ToHtml()};
					border-radius: {theme.RoundedCornersRadius}px;
				}}
				.channellink {{
					font-size: 17px;
					font-weight: 600;
				}}
				.channellink a:link, .channellink a:visited, .channellink a:hover, .channellink a:active {{
					color: {theme.FormForeground.ToHtml()};
				}}
				.threadreply {{ color: {theme.ChatThreadReplyForeColor.ToHtml()}; }}
				.unread {{
					background-color: {theme.ChatStarredMessageBackColor.ToHtml()};
				}}
				.active {{
					background-color: {theme.ChatSelectedMessageBackColor.ToHtml()};
					color: {theme.ChatSelectedMessageForeColor.ToHtml()};
				}}
				.threadpreview {{
					background-color: {unfocusedBg.ToHtml()};
					color: {theme.FormForeground.ToHtml()};
				}}
				.threadreplycount {{
					background-color: {unfocusedBg.ToHtml()};
				}}
				.edited_text {{
					color: {theme.MessagesMultilineTimeColor.ToHtml()};
				}}
				#bottom_info_content {{
					display:inline-block;
					padding: 8px 15px 8px 15px;
					cursor: pointer;
					background-color: {theme.PopupBackground.ToHtml()};
					color: {theme.PopupText.ToHtml()};
					border-radius: {theme.RoundedCornersRadius}px;
				}}
				.message_menu > a.tooltip:hover, .att_menu > a.tooltip:hover {{
					background-color: {theme.ChatMessageMenuItemHoverBackColor.ToHtml()};
					border-radius: {theme.RoundedCornersRadius}px;
				}}
				.tooltiptext {{
					background-color: {theme.ChatMessageMenuTooltipBackColor.ToHtml()};
					color: {theme.ChatMessageMenuTooltipForeColor.ToHtml()};
				}}
				textarea {{
					font-family: {GetSystemFont()};
					background-color: {unfocusedBg.ToHtml()};
					color: {theme.FormForeground.ToHtml()};
					border-radius: {theme.RoundedCornersRadius}px;
				}}
				.sendButton {{
					background-color: {theme.HighlightedButtonColors.ButtonBackColor.ToHtml()};
					color: {theme.HighlightedButtonColors.ButtonTextColor.ToHtml()};
					border-color: {theme.HighlightedButtonColors.ButtonBorderColor.ToHtml()};
					border-radius: {theme.ChatMessageSendButtonCornerRadius}px;
				}}
				.sendButton:hover {{
					background-color: {theme.HighlightedButtonColors.ButtonHoverBackColor.ToHtml()};
					color: {theme.HighlightedButtonColors.ButtonHoverTextColor.ToHtml()};
					border-color: {theme.HighlightedButtonColors.ButtonBorderHoverColor.ToHtml()};
					border-radius: {theme.ChatMessageSendButtonCornerRadius}px;
				}}
				.imageTitle {{
					color: {theme.LabelDisabled.ToHtml()};
				}}
				textarea {{
					border-color: {theme.UnfocusedInputControlBorder.ToHtml()};
				}}
				textarea::placeholder {{
					color: {theme.PlaceholderText.ToHtml()};
				}}
				textarea:focus {{
					border-color: {theme.FocusedInputControlBorder.ToHtml()};
				}}
				.image_title {{
					background-color: {theme.ChatMessageMenuTooltipBackColor.ToHtml()};
					color: {theme.ChatMessageMenuTooltipForeColor.ToHtml()};
					border-radius: {theme.RoundedCornersRadius}px;
				}}
				.delete_menuitem {{
					content: url(""{ImageProtocol.GetImageUrl("delete_menuitem", avatarSizePx)}"");
				}}
				.reply_menuitem {{
					content: url(""{ImageProtocol.GetImageUrl("reply_menuitem", avatarSizePx)}"");
				}}
				.remindme_menuitem {{
					content: url(""{ImageProtocol.GetImageUrl("remindme_menuitem", avatarSizePx)}"");
				}}
				.smile_menuitem {{
					content: url(""{ImageProtocol.GetImageUrl("smile_menuitem", avatarSizePx)}"");
				}}
				.save_menuitem {{
					content: url(""{ImageProtocol.GetImageUrl("save_menuitem", avatarSizePx)}"");
				}}
				.download_menuitem {{
					content: url(""{ImageProtocol.GetImageUrl("download_menuitem", avatarSizePx)}"");
				}}
				.openfile_menuitem {{
					content: url(""{ImageProtocol.GetImageUrl("openfile_menuitem", avatarSizePx)}"");
				}}
				.edit_menuitem {{
					content: url(""{ImageProtocol.GetImageUrl("edit_menuitem", avatarSizePx)}"");
				}}
				.encrypted_menuitem {{
					content: url(""{ImageProtocol.GetImageUrl("encrypted_menuitem", avatarSizePx)}"");
				}}
				.delete_menuitem_inverted {{
					content: url(""{ImageProtocol.GetImageUrl("delete_menuitem", avatarSizePx, true)}"");
				}}
				.reply_menuitem_inverted {{
					content: url(""{ImageProtocol.GetImageUrl("reply_menuitem", avatarSizePx, true)}"");
				}}
				.remindme_menuitem_inverted {{
					content: url(""{ImageProtocol.GetImageUrl("remindme_menuitem", avatarSizePx, true)}"");
				}}
				.smile_menuitem_inverted {{
					content: url(""{ImageProtocol.GetImageUrl("smile_menuitem", avatarSizePx, true)}"");
				}}
				.save_menuitem_inverted {{
					content: url(""{ImageProtocol.GetImageUrl("save_menuitem", avatarSizePx, true)}"");
				}}
				.download_menuitem_inverted {{
					content: url(""{ImageProtocol.GetImageUrl("download_menuitem", avatarSizePx, true)}"");
				}}
				.openfile_menuitem_inverted {{
					content: url(""{ImageProtocol.GetImageUrl("openfile_menuitem", avatarSizePx, true)}"");
				}}
				.edit_menuitem_inverted {{
					content: url(""{ImageProtocol.GetImageUrl("edit_menuitem", avatarSizePx, true)}"");
				}}
				.encrypted_menuitem_inverted {{
					content: url(""{ImageProtocol.GetImageUrl("encrypted_menuitem", avatarSizePx, true)}"");
				}}
				.private_channel_mention {{
					content: url(""{ImageProtocol.GetImageUrl("private_channel_mention", avatarSizePx)}"");
				}}
				.public_channel_mention {{
					content: url(""{ImageProtocol.GetImageUrl("public_channel_mention", avatarSizePx)}"");
				}}
				.highlite_search {{ background-color: {theme.HighlightColor.ToHtml()}; }}
				.strike > span:before, .strike > span:after {{ background: {theme.ChatDateSeparatorLine.ToHtml()}; }}
				.strike_new > span:before, .strike_new > span:after {{ background: {theme.ChatNewMessageSeparatorColor.ToHtml()}; }}
				.messagesdate {{ background-color: {(this.chatProperties != null && this.IsThread ? unfocusedBg : Color.Transparent).ToHtml()} }}
				.messagedate {{ border-color: {theme.ChatDateSeparatorLine.ToHtml()} }}
				.message_menu, .att_menu, .att_item, .image_card {{ border-color: {theme.ChatMessageMenuBorderColor.ToHtml()} }}
				.message_menu, .att_menu {{ background-color: {theme.ChatMessageMenuBackground.ToHtml()}; color:{theme.ChatMessageMenuForeground.ToHtml()}; }}
				.messagedate, .time .timetext {{ background-color: {theme.ChatDateSeparatorBackground.ToHtml()}; color:{theme.ChatDateSeparatorForeground.ToHtml()}; }}
				.time, .hidden_time {{ color: {theme.MessagesMultilineTimeColor.ToHtml()} }}
				.lastread {{ border-color: {theme.ChatNewMessageSeparatorColor.ToHtml()}; color: {theme.ChatNewMessageSeparatorColor.ToHtml()}; }}
				#iswriting {{ background-color: {unfocusedBg.ToHtml()}; color: #999999; }}
				";
        }
        /// <summary>
        /// Stylesheet for the message composer. Only the mention colours and the composer text box
        /// background and foreground come from the theme. Channel-link colours are fixed per light
        /// or dark variant and chosen by whether body carries a dark attribute, not by the active
        /// theme.
        /// </summary>
        string GetComposerThemeStyle()
        {
            var theme = ThemeManager.Instance.GetActiveTheme(this);
            // Mentions are drawn as pill-shaped, non-wrapping inline blocks whose corner radius is
            // half of a 2em height. The body uses fit-content height so script can measure the
            // content.
            return $@".mention, a.mention, a.mention:hover, a.mention:link, a.mention:visited {{
	background-color: {theme.ChatMentionBackColor.ToHtml()};
	color: {theme.ChatMentionForeColor.ToHtml()};
	text-decoration: none;
	display: inline-block;
	border-radius: calc(2em / 2);
	padding: 1px 9px 2px 9px;
	margin: 1px 0 0;
	white-space: nowrap;
}}
.mention_me, a.mention_me, a.mention_me:hover, a.mention_me:link, a.mention_me:visited {{
	background-color: {theme.ChatMentionMeBackColor.ToHtml()};
	color: {theme.ChatMentionMeForeColor.ToHtml()};
	text-decoration: none;
	display: inline-block;
	border-radius: calc(2em / 2);
	padding: 1px 9px 2px 9px;
	margin: 1px 0 0;
	white-space: nowrap;
}}
.customemoji {{
	width: 16px;
	height: 16px;
}}
a.em-channel[href] {{ text-decoration: none; color: inherit; border-radius: 3px; padding-left: 2px; padding-right: 2px; background-color: #e2e2e2; }}
a.em-channel:not([href]) {{ text-decoration: none; color: inherit; }}
body {{ font-size: 15px; background-color: {theme.TextBoxBackground.ToHtml()}; color: {theme.TextBoxForeground.ToHtml()}; }}
body {{ height: fit-content; min-height: fit-content; }} /* to calculate content height in js properly */
body:not([dark]) a.em-channel[href] {{ text-decoration: none; color: inherit; border-radius: 3px; padding-left: 2px; padding-right: 2px; background-color: #e2e2e2; }}
body[dark] a.em-channel[href] {{ text-decoration: none; color: inherit; border-radius: 3px; padding-left: 2px; padding-right: 2px; background-color: #656565; }}
body:not([dark]) a.em-channel[href] {{ text-decoration: none; color: inherit; border-radius: 3px; padding-left: 2px; padding-right: 2px; background-color: #e2e2e2; }}
body:not([dark]) a.em-channel[href][me] {{ color: #695002; background-color: #efe7c0; }}
body[dark] a.em-channel[href] {{ text-decoration: none; color: inherit; border-radius: 3px; padding-left: 2px; padding-right: 2px; background-color: #656565; }}
body[dark] a.em-channel[href][me] {{ color: #dea700; background-color: #6d6a5a; }}";
        }
        /// <summary>
        /// Quotes the UI font family so names with spaces stay one CSS token, then adds fallback
        /// families. "Example Sans" becomes "'Example Sans', apple-system, BlinkMacSystemFont,
        /// Helvetica".
        /// </summary>
        static string GetSystemFont()
        {
            return "'" + FontManager.UIFont.FontFamily.Name + "'" + ", apple-system, BlinkMacSystemFont, Helvetica";
        }
        /// <summary>
        /// The image id combines this control's hash code with the UIN reduced to letters and
        /// digits. For uin "u.1@x" it is "avatar_&lt;hash&gt;_u_1_x", so two chat controls showing
        /// the same user get different ids.
        /// </summary>
        string GetAvatarId(string uin)
        {
            string safeUin = EscapeInvalidCharacters(uin);
            int hashcode = this.GetHashCode();
            return $"avatar_{hashcode}_{safeUin}";
        }
        void UpdateControlStyles(CefWebBrowserEx browser, string styleTitle, string css)
        {
            // Does nothing until the underlying CEF browser exists. Removing by title before
            // appending keeps exactly one style block per title in the main frame.
            if (browser.Browser != null)
            {
                browser.RemoveStyleWithTitle(styleTitle);
                browser.AppendStyle(css, styleTitle, browser.Browser.GetMainFrame());
            }
        }
        /// <summary>
        /// Replaces every character that is not a Unicode letter or digit with an underscore,
        /// keeping the length. An empty input yields an empty string.
        /// </summary>
        private string EscapeInvalidCharacters(string cssClassName)
        {
            // Uses a pooled builder that GetStringAndRelease returns to the cache, so the builder
            // must not be used after that call.
            StringBuilder result = StringBuilderCache.Acquire(16);
            foreach (var ch in cssClassName)
            {
                result.Append(char.IsLetterOrDigit(ch) ? ch : '_');
            }
            return StringBuilderCache.GetStringAndRelease(result);
        }


        /// <summary>
        /// Renders one message as HTML and advances the grouping state. Later calls depend on the
        /// previous call's direction, time string and id counter, which are updated only at the
        /// end.
        /// </summary>
        private string getMessageHtml(IIMMessage msg, bool appendFooter = true)
        {
            string breakChatLine = string.Empty;
            var avatarHtml = string.Empty;
            var displayName = string.Empty;
            var nickname = string.Empty;
            var displayUserName = this.GetUserDisplayName(msg);
            string channelUin = msg.Channel?.PrimaryIM?.Uin ?? "";
            bool includeAvatarAndName = false;
            bool channelsSupported = Properties.IMAccount.SupportsChannels();
            if (msg.Sender?.PrimaryIM != null)
            {
                // The sender's UIN is used as the nickname. For broadcast-flagged messages on
                // accounts without channels it is cleared below.
                nickname = msg.Sender.PrimaryIM.Uin;
            }
            if (this.chatProperties?.IMAccount.SupportsChannels() == false && msg.Flags.HasFlag(IMFlags.Broadcast))
            {
                nickname = string.Empty;
            }
            var currentMessageDateTime = msg.Time.ToLocalTime().ToUIString();
            // Avatar and name are emitted for the first message, when the flags lack any flag set
            // on the previous message, and always on channel-capable accounts. A later message
            // from the same direction only gets a timestamp, and only if its displayed time string
            // differs from the previous one.
            if (isFirstMessage || !msg.Flags.HasFlag(currentMessageDirection) || channelsSupported)
            {
                avatarHtml = GetAvatarHtml(msg);
                displayName = $"<h1>{(displayUserName ?? string.Empty).HtmlEscape()}</h1>";
                includeAvatarAndName = true;
            }
            else if (currentMessageDateTimeString != currentMessageDateTime)
            {
                includeAvatarAndName = true;
            }
            if (isFirstMessage)
            {
                isFirstMessage = false;
            }
            // The round-trip "o" timestamp is passed to the thread markup only for messages that
            // start a group or show a new displayed time.
            var currentMsgDateTime = includeAvatarAndName ? msg.Time.ToString("o") : string.Empty;
            string messageText = msg.Message;
            // Encrypted messages are decrypted through the account. An empty result shows a notice
            // with an accountsettings link for this account's configuration id instead of the
            // text.
            if (msg.Flags.HasFlag(IMFlags.Encrypt) && Account != null)
            {
                messageText = Account.DecryptMessage(msg);
                if (string.IsNullOrEmpty(messageText))
                {
                    string settingsLinkAsHtml = $"<a href=\"accountsettings://host?accountid={HttpUtility.UrlEncode(this.Account.Configuration.ConfigurationUID)}\">{Chat.ChatEndToEndEncryptionSettingsLinkTitle}</a>";
                    messageText = string.Format(Chat.ChatEndToEndEncryptionMissingKeyphraseMessage, settingsLinkAsHtml);
                }
                else
                {
                    // A successful decryption sets deletePassphraseOnClose.
                    deletePassphraseOnClose = true;
                }
            }
            // Accounts that support HTML messages insert the text unchanged. Others convert it and
            // append image previews, which fetch every image link over the network while
            // rendering.
            string chatHtml = this.Properties.IMAccount.Capabilities.HasFlag(IMAccountCapabilities.SupportsHtmlMessages) ? 
                messageText : 
                this.GetMessageContentHtml(messageText) + GetEmbeddedImagesHtml(messageText);

            string threadHtml = string.Empty;
            string attachmentsHtml = string.Empty;
            string reactionsHtml = string.Empty;
            string channelLinkHtml = string.Empty;
            bool isDeletedMessage = msg.Flags.HasFlag(IMFlags.Deleted);
            bool isEdited = msg.Flags.HasFlag(IMFlags.Edited);
            // The edited label is hidden for deleted messages, since their body is replaced
            // anyway.
            string editedTextHtml = isEdited && !isDeletedMessage ? $"<div class=\"edited_text\">({Chat.MessageEditedText.HtmlEscape()})</div>" : string.Empty;
            // True for reply messages shown inside a thread. Together with ShowThreadReplies, this
            // decides whether the reply count is passed on or forced to 0.
            bool isBroadcastMessage = msg.MessageType.HasFlag(MessageType.ReplyMessage) && this.IsThread;
            // A deleted message's body becomes an icon and a localized notice. Attachments and
            // reactions are then skipped below.
            if (isDeletedMessage)
            {
                string imgClassName = ThemeManager.Instance.GetActiveTheme(this).IsDarkTheme ? "delete_menuitem_inverted" : "delete_menuitem";
                chatHtml = $"<div style=\"align-items: center;display: flex;\"><img class=\"{imgClassName}\" style=\"width: 20px; height: 20px; margin: 4px 4px 4px 0px;\"><span>{Chat.MessageDeletedMessage.HtmlEscape()}</span></div>";
            }
            // Broadcast messages get a link placed before the body: inside a thread it points to
            // the message in the channel through openmessage, and in the channel view it points to
            // the thread through openthread.
            if (msg.MessageType.HasFlag(MessageType.BroadcastMessage))
            {
                if (IsThread)
                {
                    chatHtml = $"<a href=\"openmessage://host?userid={channelUin}&ts={msg.UniqueId}\">{Chat.ThreadBroadcastInReplies.HtmlEscape()}</a>{Environment.NewLine}{chatHtml}";
                }
                else
                {
                    chatHtml = $"<a href=\"openthread://host?threadid={msg.UniqueId}&userid={channelUin}\">{Chat.ThreadBroadcastInChannel.HtmlEscape()}</a>{Environment.NewLine}{chatHtml}";
                }
            }
            threadHtml = this.GetThreadRepliesHtml(msg, channelUin, currentMsgDateTime);
            if (msg.HasAttachments && !isDeletedMessage)
            {
                attachmentsHtml = this.GetAttachmentsHtml(msg);
            }
            if (msg.Reactions.Any() && !isDeletedMessage)
            {
                reactionsHtml = this.GetReactionsHtml(msg);
            }
            // Messages without a UniqueId fall back to the running counter, which is incremented
            // once per rendered message.
            string messageId = msg.UniqueId ?? currentMessageID.ToString();
            if (this.chatProperties.ShowChannelLink)
            {
                channelLinkHtml = this.GetChannelLink(msg, messageId);
            }
            // Only reply messages can be marked unread, and only when the account reports their
            // thread unread in this channel.
            bool isUnread = msg.MessageType.HasFlag(MessageType.ReplyMessage) && this.Properties.IMAccount.IsThreadUnread(channelUin, msg.Thread);
            string messageIdHtmlAttribute = GetMessageVersionId(msg);
            string baseHtml = breakChatLine + this.GetBaseMessageHtml(
                messageId,
                messageIdHtmlAttribute,
                avatarHtml, 
                msg.Time, 
                displayName, 
                channelLinkHtml, 
                chatHtml, 
                threadHtml, 
                reactionsHtml, 
                attachmentsHtml, 
                nickname, 
                editedTextHtml, 
                appendFooter, 
                isBroadcastMessage || this.chatProperties.ShowThreadReplies ? msg.ThreadInfo?.ReplyCount ?? 0 : 0, 
                msg.Flags, 
                msg.MessageType, 
                isUnread);
            // The state is saved only after the HTML is built, so the next message is compared
            // with this one.
            currentMessageDirection = msg.Flags;
            currentMessageID += 1;
            currentMessageDateTimeString = currentMessageDateTime;
            return baseHtml;
        }

        /// <summary>
        /// Picks the avatar image. Channel-capable accounts show the sender's own avatar when
        /// EnsureContactAvatar succeeds for a ContactItem sender and a generic image otherwise.
        /// Other accounts show one generic image for received messages and another for sent ones,
        /// all at AVATAR_SIZE square.
        /// </summary>
        string GetAvatarHtml(IIMMessage msg)
        {
            var avatarHtml = string.Empty;
            if (this.Properties.IMAccount.SupportsChannels())
            {
                if (EnsureContactAvatar(msg.Sender as MailClient.Storage.Application.Contact.ContactItem))
                {
                    // The image is requested under the id from GetAvatarId, built from the
                    // message's UserUIN, so it is served under that control-specific id.
                    var imageUrl = ImageProtocol.GetImageUrl(GetAvatarId(msg.UserUIN), new Size(AVATAR_SIZE, AVATAR_SIZE));
                    avatarHtml = "<img src=\"" + imageUrl + "\" class=\"avatar\">";
                }
                else
                {
                    var imageUrl = ImageProtocol.GetImageUrl("avatar_chatavatarother", new Size(AVATAR_SIZE, AVATAR_SIZE));
                    avatarHtml = "<img src=\"" + imageUrl + "\" class=\"avatar\">";
                }
            }
            else
            {
                var imageUrl = ImageProtocol.GetImageUrl(msg.Flags.HasFlag(IMFlags.Receive) ? "avatar_chatavatarother" : "avatar_chatavatarme", new Size(AVATAR_SIZE, AVATAR_SIZE));
                avatarHtml = "<img src=\"" + imageUrl + "\" class=\"avatar\">";
            }
            return avatarHtml;
        }
    }
}
