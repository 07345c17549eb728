/*
 * Builds the header HTML for a chat conversation shown in the message detail view and handles the
 * action links placed in it. The header shows the span from the first to the last message's time.
 * It links the two participant names to an action:chat URL that carries the message id.
 * HandleAction dispatches on the action name: it either starts a chat on the first message's
 * channel or drives translation, switching info panels in the browser through JavaScript calls.
 * The stored parent control supplies the browser, the frames and the refresh method those actions
 * need.
 */
using System.IO;
using System.Linq;
using MailClient.Avatar;
using MailClient.HtmlOperations;
using MailClient.IM;
using MailClient.Storage.Application.Contact;
using MailClient.Storage.Application.IM;
using MailClient.UI.Mail;
using MailClient.Utils;

namespace MailClient.UI.Controls.ControlMessageDetail;

internal class IMMessageBehaviorHandler : MessageBehaviorHandlerBase<IMMessageDisplayInfo>
{
    private readonly ControlMessageDetail parentControl;
    public IMMessageBehaviorHandler(ControlMessageDetail parentControl, DesktopAvatarManager avatarManager, MessageAvatarCache avatarCache) : base(parentControl, avatarManager, avatarCache)
    {
        this.parentControl = parentControl;
    }

    protected override void ComposeHeaderContent(IMMessageDisplayInfo info, string messageId, TextWriter htmlWriter)
    {
        // First() and Last() throw on an empty sequence, so the info must hold at least one
        // message.
        var firstMessage = info.Messages.First();
        var lastMessage = info.Messages.Last();

        var firstDate = firstMessage.Date.ToLocalTime();
        var lastDate = lastMessage.Date.ToLocalTime();

        string conversationTime;
        // Only the displayed short times are compared. For example, 10:02 and 10:02 give "date
        // 10:02", while 10:02 and 10:45 give "date 10:02 - 10:45". The date is always taken from
        // the first message.
        if (DateTimeUtils.ToShortTimeString(firstDate) == DateTimeUtils.ToShortTimeString(lastDate))
        {
            conversationTime = string.Format("{0} {1}",
                DateTimeUtils.ToShortDateString(firstDate),
                DateTimeUtils.ToShortTimeString(firstDate));
        }
        else
        {
            conversationTime = string.Format("{0} {1} - {2}",
                DateTimeUtils.ToShortDateString(firstDate),
                DateTimeUtils.ToShortTimeString(firstDate),
                DateTimeUtils.ToShortTimeString(lastDate));
        }
        var subject = HtmlConversion.HtmlConversion.HtmlEscape(string.Format(Resources.UI.Controls_base.ChatConversation, conversationTime));
        var encIdOfMessage = HtmlConversion.HtmlConversion.HtmlAttributeValueEscape(messageId);
        // Both links come from the first message: its UserUIN for the sender and its account name
        // for the recipient. Items that are not IMMessage yield empty strings, so no link is
        // written.
        var addressFrom = firstMessage is IMMessage fromFirstMessage ? $"<a href='action:chat/{encIdOfMessage}'>{HtmlConversion.HtmlConversion.HtmlEscape(fromFirstMessage.UserUIN)}</a>" : "";
        var userTo = firstMessage is IMMessage toFirstMessage ? $"<a href='action:chat/{encIdOfMessage}'>{HtmlConversion.HtmlConversion.HtmlEscape(toFirstMessage.Account.Configuration.AccountName)}</a>" : "";
        // For an outgoing first message the roles swap, so From shows the local account and To
        // shows the contact.
        if (!firstMessage.IsIncoming)
        {
            var temp = userTo;
            userTo = addressFrom;
            addressFrom = temp;
        }

        htmlWriter.Write(@"<div class='communication_subject'>");
        // vec je izvrseno enkodiranje
        htmlWriter.Write(subject);
        htmlWriter.WriteLine("</div>");

        htmlWriter.WriteLine("<div class='first-line'>");
        // od
        htmlWriter.WriteLine("<span class='from'>");
        htmlWriter.WriteAsHtmlEscapedString(Resources.UI.Controls_base.From2);
        htmlWriter.Write(" ");
        htmlWriter.Write(addressFrom);
        htmlWriter.WriteLine("</span>");
        //datum
        htmlWriter.Write(@"<span class='right_header_text'>");
        // When the info comes from IMMessageDisplayInfo, this envelope date is the first message's
        // date.
        htmlWriter.Write(DateTimeUtils.ToUIString(info.Mail.Envelope.OriginationDate.ToLocalTime()));
        htmlWriter.WriteLine("</span>");

        htmlWriter.WriteLine("</div>");
        // za

        htmlWriter.WriteAsHtmlEscapedString(Resources.UI.Controls_base.To3);
        htmlWriter.Write(" ");
        // Written unescaped because userTo is already markup whose text parts were escaped above.
        htmlWriter.Write(userTo);
    }

    public override string GetContactUrl(ContactItem contact, MessageDisplayInfo info)
    {
        // For IMMessageDisplayInfo the envelope sender is MailAddress.Invalid, because its mail is
        // a placeholder.
        return GetContactUrl(contact, info.Mail.Envelope.From.Address, info.Mail.Envelope.From);
    }

    protected override void HandleAction(IMMessageDisplayInfo displayInfo, string action, string messageId)
    {
        if (action == "chat")
        {
            // A chat starts only when the first item is an IMMessage with a channel; otherwise the
            // action does nothing.
            if ((displayInfo.Messages.First() as IMMessage) is IMMessage imMessage &&
                imMessage.Channel != null)
            {
                IMManager.Instance.StartChat(parentControl, imMessage.Account, imMessage.Channel, null, false);
            }
        }
        else if (action == "translate_now")
        {
            // The panel switch runs by default. It is skipped only when a language was detected,
            // the frame exists and translateFrameContent returns false.
            bool exec = true;

            if (!string.IsNullOrEmpty(displayInfo.DetectedLanguage))
            {
                var frame = parentControl.getFrameByMessageId(messageId);
                if (frame != null)
                    exec = parentControl.translateFrameContent(frame, displayInfo.DetectedLanguage, displayInfo.TranslationTargetLanguage, messageId);
            }

            if (exec)
            {
                // The message id is encoded for a single-quoted JavaScript literal. The
                // "translate" prompt is replaced by the "translating" notice.
                parentControl.WebBrowser.ExecuteJavaScript($"hideAdditionalInfo('{JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId, false)}', 'info_translate');showAdditionalInfo('{JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId, false)}', 'info_translating');");
            }
        }
        else if (action == "translate_never")
        {
            // Without a detected language nothing is stored, but the prompt is still hidden.
            if (!string.IsNullOrEmpty(displayInfo.DetectedLanguage))
                Program.TranslateHelper.TranslateDefaultActions.SetTranslateAction(
                    displayInfo.DetectedLanguage, TranslateDefaultActions.TranslateActionType.Never);

            parentControl.WebBrowser.ExecuteJavaScript($"hideAdditionalInfo('{JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId, false)}', 'info_translate');");
        }
        else if (action == "translate_original")
        {
            var translation = displayInfo.Translation;
            if (translation is not null)
                translation.Show = false;

            // The loaded flags are reset so that the refresh starts from an unloaded state and
            // shows the untranslated content.
            displayInfo.IsLoaded = false;
            displayInfo.CloudAttachmentsLoaded = false;
            parentControl.RefreshMessage(displayInfo);
            parentControl.WebBrowser.ExecuteJavaScript($"hideAdditionalInfo('{JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId, false)}', 'info_translated');");
        }
    }
}
