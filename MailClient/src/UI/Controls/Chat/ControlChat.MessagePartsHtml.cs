using MailClient.Accounts;
using MailClient.Accounts.IM;
using MailClient.Attachments;
using MailClient.Common.UI;
using MailClient.Common.UI.Themes;
using MailClient.Contact;
using MailClient.DialogOperations;
using MailClient.Emoji.Slack;
using MailClient.HtmlConversion;
using MailClient.HtmlOperations;
using MailClient.IM;
using MailClient.IM.Microsoft;
using MailClient.Mail;
using MailClient.Security;
using MailClient.Storage;
using MailClient.Storage.Application.Contact;
using MailClient.Storage.Extensions;
using MailClient.Storage.Models.Messaging;
using MailClient.Storage.Views;
using MailClient.Utils;
using MailClient.Utils.Text;
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Web;
using MailClient.Interop;
using MailClient.Protocols.IceWarp.Parsers;
using MailClient.Utils.Cooking;
using MailClient.Resources.UI;
using UIAvatar = MailClient.UI.Avatar;


#nullable enable


namespace MailClient.UI.Controls.Chat;


public partial class ControlChat : UserControl, IUIDispatcher
{
    private string GetThreadRepliesHtml(IIMMessage msg, string channelUin, string fullUtcTimeOrEmpty) 
    {
        // Produces output only for a thread parent that has a non-empty Thread, ThreadInfo with at
        // least one reply, and replies not shown inline. In every other case it returns an empty
        // string.
        if (!string.IsNullOrEmpty(msg.Thread) && msg.MessageType.HasFlag(MessageType.ThreadParent) && msg.ThreadInfo != null && msg.ThreadInfo.ReplyCount > 0 && !Properties.ShowThreadReplies) {
            StringBuilder sb = StringBuilderCache.Acquire(16);
            bool hasReplyUsers = false;

            // Takes at most five non-empty reply users. Users with no contact or no primary IM are
            // skipped, so fewer than five avatars may appear.
            foreach (string replyUser in msg.ThreadInfo.ReplyUsers.Where(u => !string.IsNullOrEmpty(u)).Take(5)) {
                ContactItem? replyUserContact = FindContact(replyUser);

                if (replyUserContact?.PrimaryIM != null) {
                    string imageId = GetAvatarId(replyUserContact.PrimaryIM.Uin);
                    // The 16x16 avatar size is scaled to the control's DPI before the image URL is
                    // requested.
                    var replyAvatarIconSize = ScaleUtils.Scale(this, new Size(16, 16));
                    string replyAvatarSource = InternetProtocol.ImageProtocol.GetImageUrl(imageId, replyAvatarIconSize, flip: false);

                    // The user id sits inside a single-quoted JavaScript argument within an
                    // attribute, which is why it is JavaScript-string-encoded.
                    sb.AppendLine($"<img src=\"{replyAvatarSource}\" class=\"avatar_small\" onmouseover=\"onContactHover(this, '{HttpUtility.JavaScriptStringEncode(replyUser)}')\" onmouseleave=\"onContactLeave(this)\">");

                    hasReplyUsers = true;
                }
            }

            string replyCountText = ResourceUtils.GetLocalizedCountText(msg.ThreadInfo.ReplyCount,
                Resources.UI.Chat.MessageThreadRepliesCount1,
                Resources.UI.Chat.MessageThreadRepliesCount2_4,
                Resources.UI.Chat.MessageThreadRepliesCount5AndMore);

            // The left margin is added only after at least one avatar was written, so the count
            // link sits flush when there are no avatars.
            string spanStyle = hasReplyUsers ? " style=\"margin-left: 6px;\"" : "";

            sb.Append($"<span><a href=\"openthread://host?threadid={msg.UniqueId}&userid={channelUin}\"{spanStyle}>{replyCountText.HtmlEscape()}</a>");

            // A default DateTime means no last-reply time is known, and the whole time span is
            // omitted.
            if (msg.ThreadInfo.LastReply != default(DateTime)) {
                DateTime dtUtc = msg.ThreadInfo.LastReply;
                DateTime dtLocal = dtUtc.ToLocalTime();

                // The ts attribute carries the seconds value that Timestamp.Parse derives from the
                // stored value. The tooltip and interval text use the local-time conversion
                // instead.
                Timestamp unixTime = Timestamp.Parse(msg.ThreadInfo.LastReply);

                string utcSimpleDateString = DateTimeUtils.ToShortDateString(dtLocal);                

                string tooltipIntervalText = DateTimeUtils.ConvertPastIntervalToString2(dtLocal);

                string lastReplyText = string.Format(Resources.UI.Chat.LastReplyInThread, tooltipIntervalText);

                sb.Append($"<span fulltime=\"{fullUtcTimeOrEmpty}\" class=\"time tooltip\" style=\"margin-left: 5px;\" ts=\"{unixTime.TotalSeconds}\" onmouseover=\"onMenuTooltipShow(this, '{utcSimpleDateString}')\" onmouseleave=\"onMenuTooltipHide(this)\">" + lastReplyText + "</span>");
            }

            // Closes the outer span opened for the count link, after the optional time span, so
            // the time stays nested inside it.
            sb.Append("</span>");
            
            return StringBuilderCache.GetStringAndRelease(sb);
        }

        return string.Empty;
    }

    private string GetAttachmentsHtml(IIMMessage msg) 
    {
        string result = string.Empty;

        // Non-image attachments are written first and images second, so files always precede
        // pictures regardless of their original order. AttachmentComposer items are skipped in
        // both passes.
        foreach (var att in msg.Attachments.Where(a => !String.Equals(new ContentType(a.ContentType).Type, "image", StringComparison.OrdinalIgnoreCase))) {
            if (att is AttachmentComposer)
                continue;

            string attachHtml = GetAttachmentHtml(att);

            result += attachHtml;
        }

        IColorTheme activeTheme = ThemeManager.Instance.GetActiveTheme(this);
        // In a dark theme the menu icons switch to their inverted CSS classes.
        string openMenuCss = (activeTheme.IsDarkTheme ? "openfile_menuitem_inverted" : "openfile_menuitem");
        string downloadMenuCss = (activeTheme.IsDarkTheme ? "download_menuitem_inverted" : "download_menuitem");

        // imgFirst becomes true only after an inline image card is written. Until then, each image
        // adds a <br> separator if earlier output exists. With one PDF and two PNGs the output is
        // the PDF html, one <br>, then two cards. An SVG written first does not set the flag, so
        // the next image adds another <br>.
        bool imgFirst = false;

        foreach (var att in msg.Attachments.Where(a => String.Equals(new ContentType(a.ContentType).Type, "image", StringComparison.OrdinalIgnoreCase))) {
            if (att is AttachmentComposer)
                continue;
            
            // The stream is disposed at the end of each iteration. GetImageSize rewinds it to
            // position 0 so the base64 encoding below reads it from the start.
            using var stream = att.ContentStream;

            if (!imgFirst && result != string.Empty)
                result += "\r\n<br>";

            // SVG images and empty streams get the generic attachment markup instead of an inline
            // card.
            if (att.ContentType == "image/svg+xml" || stream.Length == 0) {
                string attachHtml = GetAttachmentHtml(att);

                result += attachHtml;
                continue;
            }

            // The cache key joins the IM configuration UID and the attachment Oid. If Account is
            // null the prefix is empty and the key starts with "/".
            string imageAttachmentId = $"{Account?.IMConfiguration.ConfigurationUID}/{att.Oid}";

            Size imageSize = GetImageSize(imageAttachmentId, stream);

            // The capacity is the raw byte length. Base64 text is about four thirds of that, so
            // the builder may still grow.
            var sb = StringBuilderCache.Acquire((int)stream.Length);
            sb.AppendAsBase64String(stream);
            // The image is embedded as a data URI and sized by GetImageSize. The filename is
            // HTML-encoded, and the tooltip strings are JavaScript-encoded for their single-quoted
            // arguments.
            result += $"""
                <span class="image_card">
                	<div class="image_title">{HttpUtility.HtmlEncode(att.Filename)}</div>
                	<a href="openfile://{att.Oid}" class="hyperlink-preview">
                		<img class="att_image" src="data:{att.ContentType};base64,{StringBuilderCache.GetStringAndRelease(sb)}" style="width: {imageSize.Width}px; height: {imageSize.Height}px;">
                	</a>
                	<div class="att_menu">
                		<a class="tooltip" href="openfile://{att.Oid}" onmouseover="onMenuTooltipShow(this, '{Resources.UI.Chat.OpenChatMessageAttachment.JavaScriptStringEncodeNoXmlEmbed(false)}')" onmouseleave="onMenuTooltipHide(this)">
                			<img class="message_menuicon {openMenuCss}">
                		</a>
                		<a class="tooltip" href="downloadfile://{att.Oid}" onmouseover="onMenuTooltipShow(this, '{Resources.UI.Chat.DownloadChatMessageAttachment.JavaScriptStringEncodeNoXmlEmbed(false)}')" onmouseleave="onMenuTooltipHide(this)">
                			<img class="message_menuicon {downloadMenuCss}">
                		</a>
                	</div>
                </span>
                """;

            imgFirst = true;
        }

        return result;
    }

    private string GetReactionsHtml(IIMMessage msg) 
    {
        var sb = StringBuilderCache.Acquire(16);

        // Reactions are grouped by Name, so each distinct reaction appears once with the number of
        // entries in its group. The chip gets reaction_me when the current account's user is among
        // them.
        foreach (var grp in msg.Reactions.GroupBy(r => r.Name)) {
            int count = grp.Count();
            var reaction = grp.FirstOrDefault();

            if (reaction != null) {
                string css = grp.Any(g => g.UserUin == Properties.IMAccount.UserUin) ? "reaction_me" : "reaction";

                // Without a custom URL, the name is looked up as a standard emoji short name.
                // Names the parser does not know produce no chip at all.
                if (string.IsNullOrEmpty(reaction.CustomUrl)) {
                    string emojiName = reaction.Name;

                    SlackEmojiParser.SlackEmoji? emoji = SlackEmojiParser.Instance.GetEmojiByShortName(emojiName);

                    if (emoji != null) {
                        // The href carries the UTF-8 bytes of the emoji text as decimal numbers
                        // joined by dashes. For example, bytes 0xE2 0x9C 0x85 become
                        // "226-156-133".
                        string texted = string.Join("-", Encoding.UTF8.GetBytes(emoji.ToString()!));
                        string jsName = HttpUtility.JavaScriptStringEncode(reaction.Name);

                        sb.Append($"<a href=\"reaction://{texted}\" class=\"\" " + 
                            $"onmouseenter=\"onReactionHover(this, '{msg.UniqueId}', '{jsName}')\" " +
                            $"onmouseleave=\"onReactionLeave(this, '{msg.UniqueId}')\" " +
                            $"onfocus=\"onReactionHover(this, '{msg.UniqueId}', '{jsName}')\"  " +
                            $"onblur=\"onReactionLeave(this, '{msg.UniqueId}')\">" + 
                            $"<span class=\"{css}\">{emoji} <span class=\"reaction_count\">{count}</span></span>" + 
                            $"</a>");
                    }
                }
                else {
                    // Custom emoji use ShortName for the hover handlers but Name in the href, and
                    // show CustomUrl as an image.
                    string jsShortName = HttpUtility.JavaScriptStringEncode(reaction.ShortName);

                    sb.Append($"<a href=\"reactionname://{HttpUtility.HtmlEncode(reaction.Name)}\" class=\"\" " + 
                              $"onmouseenter=\"onReactionHover(this, '{msg.UniqueId}', '{jsShortName}')\" " +
                              $"onmouseleave=\"onReactionLeave(this, '{msg.UniqueId}')\" " +
                              $"onfocus=\"onReactionHover(this, '{msg.UniqueId}', '{jsShortName}')\" " +
                              $"onblur=\"onReactionLeave(this, '{msg.UniqueId}')\">" + 
                              $"<span class=\"{css}\"><img class=\"customemoji\" src=\"{HttpUtility.HtmlEncode(reaction.CustomUrl)}\">&nbsp;<span class=\"reaction_count\">{count}</span></span>" + 
                              $"</a>");
                }
            }
        }

        return StringBuilderCache.GetStringAndRelease(sb);
    }    

    private string GetChannelLink(IIMMessage msg, string id) 
    {
        string msgChannelLink = string.Empty;

        // The control's own ContactIM takes precedence over the message channel's primary IM. If
        // neither exists, the result is an empty string.
        ContactIM? contactIM = this.ContactIM ?? msg.Channel?.PrimaryIM;

        if (contactIM != null) {
            string channelName = GetChannelName(msg.Channel, contactIM);

            string channelUin = contactIM.Uin;

            // Ordinary messages link to the message by UniqueId within the channel. Thread replies
            // link to their thread only when replies are not shown inline. Otherwise nothing is
            // returned.
            if (!msg.MessageType.HasFlag(MessageType.ThreadReply)) {
                msgChannelLink = $"<div class=\"channellink\" id=\"channel_{id}\"><a href=\"openmessage://host?userid={channelUin}&ts={msg.UniqueId}\">{channelName}</a></div>";
            }
            else if (!Properties.ShowThreadReplies) {
                string channelLinkText = string.Format(Resources.UI.Chat.ChatThreadRepliesLink, channelName);
                
                msgChannelLink = $"<div class=\"channelLink\" id=\"channel_{id}\"><a href=\"openthread://host?threadid={msg.Thread}&userid={channelUin}\">{channelLinkText.HtmlEscape()}</a></div>";
            }
        }

        return msgChannelLink;
    }

    private Size GetImageSize(string id, Stream stream) 
    {
        Size imageSize;

        // The lock guards only the lookup and the store, not the decode. Two threads may decode
        // the same id, and the later store replaces the earlier one.
        lock (imageSizeCache)
            if (imageSizeCache.TryGetValue(id, out Size cachedSize))
                return cachedSize;

        // 350x350 is the fallback when the stream cannot be decoded as an image. That fallback is
        // cached too, so a failed decode is not retried for the same id.
        imageSize = new Size(350, 350);

        try {
            using (Image img = Image.FromStream(stream))
                imageSize = img.Size;
        }
        catch (Exception) {
            // ignore errors
        }
        finally {
            // Rewinding in finally lets the caller read the stream again from the start whether or
            // not decoding succeeded. This requires a seekable stream.
            stream.Position = 0;
        }

        lock (imageSizeCache)
            imageSizeCache[id] = imageSize;

        return imageSize;
    }

    /// <summary>
    /// Returns true when an avatar image is registered for the contact, either earlier or now.
    /// Returns false when there is no primary IM, or for a non-group contact that is not registered
    /// yet.
    /// </summary>
    private bool EnsureContactAvatar(ContactItem? contact) 
    {
        if (contact?.PrimaryIM == null)
            return false;

        var contactIM = contact.PrimaryIM;

        string id = GetAvatarId(contactIM.Uin);

        // Once registered, an id short-circuits every later call.
        if (availableAvatars.Contains(id))
            return true;

        bool isGroup = contactIM.ContactType == IMContactType.Group || contactIM.ContactType == IMContactType.Channel;

        // Only groups and channels have their avatar rendered here.
        if (!isGroup)
            return false;

        using UIAvatar avatar = AvatarHelper.GetChatAvatar(contact);

        // Renders at AVATAR_SIZE and registers the image under the same id that GetAvatarId
        // produces for the URL. The id is then recorded in availableAvatars.
        Image rawAvatar = avatar.GetImage(new Size(AVATAR_SIZE, AVATAR_SIZE));
        InternetProtocol.ImageProtocol.AddOrReplaceImage(id, rawAvatar);

        availableAvatars.Add(id);

        return true;
    }

    private string GetUserDisplayName(IIMMessage msg) 
    {
        // Falls back to the raw user UIN when the message has no sender.
        string userDisplayName = msg.Sender?.Caption ?? msg.UserUIN;

        // For accounts without channel support, outgoing messages show the configured account name
        // instead of the sender caption, followed by the localized "You" suffix.
        if (chatProperties != null && !chatProperties.IMAccount.SupportsChannels() && msg.Flags.HasFlag(IMFlags.Outgoing))
            return chatProperties!.IMAccount.IMConfiguration.AccountName! + " (" + Resources.UI.Forms.You.HtmlEscape() + ")";

        // Otherwise outgoing messages keep the caption and gain the suffix.
        if (msg.Flags.HasFlag(IMFlags.Outgoing))
            userDisplayName = userDisplayName + " (" + Resources.UI.Forms.You.HtmlEscape() + ")";

        // A blocked sender on a channel-capable account gets the disabled suffix. It can follow
        // the "You" suffix on the same name.
        if (Properties.IMAccount.SupportsChannels() && msg.Sender?.PrivacyClass.Class == StandardContactClass.Blocked) {
            userDisplayName = userDisplayName + " (" + Resources.UI.Chat.UserDisabled.HtmlEscape() + ")";
        }

        return userDisplayName;
    }

    private string GetBaseMessageHtml(string id, string versionId, string avatarHtml, DateTime created, string nameHtml, string channelLink, string bodyHtml, string? thread, string reactionsHtml, string attachmentHtml, string senderId, string editedHtml, bool appendFooter, int threadReplyCount, MailClient.IM.IMFlags flags, MailClient.IM.MessageType messageType, bool isUnread) 
    {
        string unreadCssClass = isUnread ? "unread" : string.Empty;

        string threadReplyCountHtml = "";

        string starredCssClasses = "hidden";

        bool htmlAttachment = flags.HasFlag(MailClient.IM.IMFlags.HtmlAttachment);

        bool monospaceAttachment = flags.HasFlag(MailClient.IM.IMFlags.MonospaceAttachment);

        bool ourMessage = flags.HasFlag(MailClient.IM.IMFlags.Outgoing);

        bool systemMessage = flags.HasFlag(MailClient.IM.IMFlags.SystemMessage);

        bool threadMessage = messageType.HasFlag(MailClient.IM.MessageType.ThreadReply);

        bool publicChannel = messageType.HasFlag(MailClient.IM.MessageType.ChannelPublic);

        string messageContainerClass = "message";

        string innerMessageClass = (htmlAttachment ? "text_nowrap" : "text");

        var starredHtml = string.Empty;

        var replies = string.Empty;

        // The messageContainer class applies in the mentions view, or when channel links are shown
        // without inline thread replies.
        string cssMessageContainer = (Properties.ShowMyMentions || (Properties.ShowChannelLink && !Properties.ShowThreadReplies) ? "messageContainer" : "");

        string cssMessageDisplay = "display: flex;";

        // Items align to baseline when the control has a Channel and to initial otherwise. The
        // thread view forces initial for non-reply messages further down.
        string displayHover = (Channel == null ? "initial" : "baseline");

        // The starred and EdelMessage icons accumulate in starredHtml. Their hover wrapper is
        // hidden whenever channel links are shown.
        if (flags.HasFlag(MailClient.IM.IMFlags.Starred)) {
            string starredIconClass = ThemeManager.Instance.GetActiveTheme(this).IsDarkTheme ? "image_small save_menuitem_inverted" : "image_small save_menuitem";

            starredHtml = $"<img class=\"{starredIconClass} starred\" style=\"margin-left: auto; margin-right: 5px;\">";
            starredCssClasses = (Properties.ShowChannelLink ? "hidden" : "");
        }

        if (flags.HasFlag(MailClient.IM.IMFlags.EdelMessage)) {
            string lockIconClass = ThemeManager.Instance.GetActiveTheme(this).IsDarkTheme ? "image_small encrypted_menuitem_inverted" : "image_small encrypted_menuitem";

            starredHtml += $"<img class=\"{lockIconClass} starred\" style=\"margin-left: auto;\">";
            starredCssClasses = (Properties.ShowChannelLink ? "hidden" : "");
        }

        // Inline thread mode appends a replies area with an expand link, a reply textarea and a
        // send button. The count text uses threadReplyCount - 2, and the link is visible only
        // above three replies. With 5 replies the text is for 3 and shown; with 3 replies it is
        // for 1 but hidden.
        if (Properties.ShowThreadReplies && threadReplyCount > 0) {
            cssMessageContainer = "messageContainer";

            string repliesText = ResourceUtils.GetLocalizedCountText(threadReplyCount - 2,
                Resources.UI.Chat.ExpandThreadReplies1,
                Resources.UI.Chat.ExpandThreadReplies2_4,
                Resources.UI.Chat.ExpandThreadReplies5AndMore);

            string hiddenIfReplyCount = (threadReplyCount > 3 ? "" : "hidden");

            string sendIcon = InternetProtocol.ImageProtocol.GetImageUrl("ChatThreadReplySend", new Size(20, 20), false);

            replies = $"<div id=\"replies_{id}\" class=\"replies\">" +
                $" <a class=\"expandThreadReplies {hiddenIfReplyCount}\" onclick=\"showThreadReplies(this, 'replies_{id}')\">" +
                $"  {repliesText.HtmlEscape()}" +
                $" </a>" +
                $" <span class=\"sendArea\"><textarea id=\"reply_{id}\" class=\"sendTextarea\" placeholder=\"{Resources.UI.Chat.ReplyMessagePlaceholderText.HtmlEscape()}\"" +
                $"    oninput=\"onTextAreaInput(this)\" onfocus=\"onTextareaFocusChanged(true)\" onblur=\"onTextareaFocusChanged(false)\" onkeydown=\"onTextareaKeyDown(event, this, '{id}', {SendMessageOnEnter.ToJS()});\"></textarea>" +
                $" <button id=\"sendreply_{id}\" class=\"sendButton\" type=\"button\" onclick=\"invokeSendHandler(this, '{id}')\">" +
                $"  <img src=\"{sendIcon}\" class=\"image_small\"> </button></span></div>";
        }

        // Preview mode is exclusive with the branch above because both test ShowThreadReplies. It
        // switches to the threadpreview class, drops the thread and replies markup and the flex
        // display, hides the star wrapper, and adds a struck-through reply-count line.
        if (!Properties.ShowThreadReplies && threadReplyCount > 0) {
            messageContainerClass = "threadpreview";

            thread = string.Empty;
            replies = string.Empty;

            cssMessageDisplay = string.Empty;

            starredCssClasses = "hidden";

            string threadRepliesCountText = ResourceUtils.GetLocalizedCountText(threadReplyCount,
                Resources.UI.Chat.MessageThreadRepliesCount1,
                Resources.UI.Chat.MessageThreadRepliesCount2_4,
                Resources.UI.Chat.MessageThreadRepliesCount5AndMore);

            threadReplyCountHtml += $"\r\n<div class=\"strike threadreplycount\"><span class=\"threadreplycount\">{threadRepliesCountText.HtmlEscape()}</span></div>";
        }

        if (IsThread && !threadMessage)
            displayHover = "initial";

        // The round-trip "o" format fills every fulltime attribute, so they carry an unambiguous
        // timestamp.
        string createdInvariant = created.ToString("o");

        string shortDate = GetShortDate(created.ToLocalTime());

        // The thread and mentions views show relative text from GetThreadTimeToString. Other views
        // show the culture's short time, with narrow no-break spaces replaced by ordinary spaces.
        string givenDate = Properties.ShowThreadReplies || Properties.ShowMyMentions ? GetThreadTimeToString(created.ToLocalTime()) : DateTimeUtils.ToShortTimeString(created.ToLocalTime()).Replace('\u202F', ' ');
        string shortTime = GetShortTime(created.ToLocalTime());
        string timeOver = DateTimeUtils.ToShortDateString(created.ToLocalTime());
        // The hover tooltip adds the time in the thread and mentions views, and shows only the
        // date elsewhere.
        string fullTimeHover = Properties.ShowThreadReplies || Properties.ShowMyMentions ? timeOver + " " + DateTimeUtils.ToShortTimeString(created.ToLocalTime()) : timeOver;

        Timestamp unixTime = Timestamp.Parse(created);

        // System messages and monospace-attachment messages get no message menu.
        string messageMenu = (systemMessage || monospaceAttachment ? string.Empty : GetMessageMenuHtml(id, threadMessage, publicChannel));

        string threadHidden = (reactionsHtml.IsNullOrEmpty() ? "hidden" : "reactions");

        // The date separator row is emitted only outside the thread and mentions views.
        string isTime = Properties.ShowThreadReplies || Properties.ShowMyMentions ? "" : $"<div class=\"messagesdate strike\" fulltime=\"{createdInvariant}\" id=\"time_{id}\"><span class=\"messagedate\" onmouseover=\"onMenuTooltipShow(this, '{fullTimeHover}')\" onmouseleave=\"onMenuTooltipHide(this)\">{shortDate.HtmlEscape()}</span></div>";

        // The $$ raw string keeps the single braces in the inline JavaScript literal, while
        // {{...}} interpolates. The version attribute carries the hash from GetMessageVersionId.
        // The currentMessageID field supplies the avatar div's id.
        string returnValue = $$"""
            {{isTime}}
            {{channelLink}}
            <div class="chat-message {{cssMessageContainer}}" id="container_{{id}}" outgoing="{{ourMessage.ToJS()}}">
            	<div class="{{messageContainerClass}} {{unreadCssClass}}" style="{{cssMessageDisplay}} align-items: {{displayHover}};" id="msg_{{id}}" version="{{versionId}}"
            		 oncontextmenu='if (typeof messageContextMenu !== "undefined") { selectMessage(this.id); return messageContextMenu.call(this); }'
            		 onmouseover='onMessageHover(this)' onmouseleave='onMessageLeave(this)'
            		 onclick='if (typeof messageSelected !== "undefined") { selectMessage(this.id); return messageSelected.call(this); }'>
            		{{messageMenu}}
            		<div class="messageavatar">
            			<span class="hidden_star {{starredCssClasses}}">{{starredHtml}}</span>
            			<span fulltime="{{createdInvariant}}" class="hidden_time hidden time tooltip" onmouseover="onMenuTooltipShow(this, '{{fullTimeHover}}')" onmouseleave="onMenuTooltipHide(this)">{{shortTime.HtmlEscape()}}</span>
            			<div id="{{currentMessageID}}" class="avatar avatar_container tooltip" sender="{{senderId}}" onmouseover="onContactHover(this, '{{senderId}}')" onmouseleave="onContactLeave(this)">
            				{{avatarHtml}}
            			</div>
            		</div>
            		<div class="textcontainer">
            			<div>
            				<div class="user_container">
            					{{nameHtml}}
            					<span fulltime="{{createdInvariant}}" class="time tooltip" ts="{{unixTime.TotalSeconds}}" onmouseover="onMenuTooltipShow(this, '{{fullTimeHover}}')" onmouseleave="onMenuTooltipHide(this)">{{givenDate.HtmlEscape()}}</span>
            					{{starredHtml}}
            				</div>
            				<div class="{{innerMessageClass}}">{{bodyHtml}}{{editedHtml}}</div>
            				<div class="attachment">{{attachmentHtml}}</div>
            				<div class="{{threadHidden}}">{{reactionsHtml}}</div>
            				<div class="threadreply">{{thread}}</div>
            			</div>
            		</div>
            	</div>
            	{{threadReplyCountHtml}}
            	{{replies}}
            </div>
            """;

        // The clearer div is appended after the whole message container, outside it.
        if (appendFooter)
            returnValue += "\r\n<div class=\"clearer\"></div>";

        return returnValue;
    }

    private string GetMessageVersionId(IIMMessage message) 
    {
        // Only the fields concatenated here affect the id. A change to any reaction, attachment,
        // thread-info field, flag, text, subject or type yields a different hash.
        string reactions = message.Reactions.Count == 0 ? "" : string.Join(",", message.Reactions.Select(r => r.Name + r.ShortName + r.UserUin + r.CustomUrl + r.SkinTone));
        string attachments = message.Attachments.Count == 0 ? "" : string.Join(",", message.Attachments.Select(att => att.AttachmentType.ToString() + att.Filename + att.Size + att.ReferenceUri + att.ContentType));
        string threadInfo = message.ThreadInfo == null ? "" : string.Join(",", message.ThreadInfo.ReplyUsers) + message.ThreadInfo.Subscription.ToString() + message.ThreadInfo.ReplyCount;

        var data = message.UniqueId + message.Flags.ToString() + message.Message + message.Thread + message.MessageType.ToString() + message.Subject + reactions + attachments + threadInfo;

        using var algorithm = SHA1.Create();

        // SHA-1 gives 20 bytes, which BitConverter formats as 20 uppercase hex pairs joined by
        // dashes, such as "3F-A0-...".
        return BitConverter.ToString(algorithm.ComputeHash(Encoding.UTF8.GetBytes(data)));
    }

    private string GetShortTime(DateTime time) 
    {
        string shortTimePattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;

        // Removes a trailing AM/PM designator and the spaces before it, so "h:mm tt" becomes
        // "h:mm". A pattern with tt at the start, such as "tt h:mm", is left unchanged.
        if (shortTimePattern.EndsWith("tt")) {
            // cuts the ' tt' from short time pattern
            shortTimePattern = shortTimePattern[..^2].Trim(' ');
        }

        return time.ToString(shortTimePattern);
    }

    private string GetThreadTimeToString(DateTime time) 
    {
        var now = DateTime.Now;

        // Same-day times always use a 24-hour HH:mm format, whatever the culture's pattern.
        if (now.Date == time.Date)
            return time.ToString("HH:mm");

        if (now.Date == time.Date.AddDays(1))
            return Controls_base.Yesterday2;

        // The difference is elapsed time, not calendar days. A message 26 hours old that falls two
        // calendar days back skips the yesterday branch and yields 1 day ago.
        TimeSpan timeDifference = now - time;

        if (timeDifference.TotalDays < 7)
            return string.Format(Controls_base.IntervalDaysAgo, (int)timeDifference.TotalDays);

        // Weeks are truncated, so 10 days gives 1 and 29 days gives 4. Anything from 30 days on
        // falls through to the short date.
        if (timeDifference.TotalDays < 30)
            return string.Format(Controls_base.IntervalWeeksAgo, (int)(timeDifference.TotalDays / 7));

        return DateTimeUtils.ToShortDateString(time);
    }
}
