using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using MailClient.Avatar;
using MailClient.HtmlConversion;
using MailClient.Mail;
using MailClient.Storage.Application.Contact;

namespace MailClient.UI.Controls.ControlMessageDetail;

/// <summary>
/// The header of a kind of message in the reading pane (the sender's picture linking to the
/// sender, then what ComposeHeaderContent writes, then the theme switch) and the actions its links trigger
/// (HandleAction).
/// </summary>
public abstract class MessageBehaviorHandlerBase<T> : IMessageBehaviorHandler where T : MessageDisplayInfo
{
    /// <summary>The size of the sender's picture in the header, in page pixels.</summary>
    protected const int AvatarSize = 50;

    private readonly ControlMessageDetail parentControl;
    private readonly DesktopAvatarManager avatarManager;
    private readonly MessageAvatarCache avatarCache;

    protected MessageBehaviorHandlerBase(ControlMessageDetail parentControl, DesktopAvatarManager avatarManager, MessageAvatarCache avatarCache)
    {
        this.parentControl = parentControl;
        this.avatarManager = avatarManager;
        this.avatarCache = avatarCache;
    }

    void IMessageBehaviorHandler.WriteMessageHeader(MessageDisplayInfo info, string messageId, TextWriter htmlWriter, StringBuilder javaScriptBuilder)
    {
        var from = info.MailEnvelope.From;
        var contact = Program.AccountManager.FindContactByEmailAndDisplayName(from.Address, from.Name, true).FirstOrDefault();
        GetHtmlForMessageHeader((T)info, contact, messageId, htmlWriter, javaScriptBuilder);
    }

    void IMessageBehaviorHandler.PerformAction(MessageDisplayInfo info, string action, string messageId)
    {
        HandleAction((T)info, action, messageId);
    }

    /// <summary>
    /// Writes the header: the sender's picture (a link to the sender) and the content
    /// ComposeHeaderContent writes. Derived handlers add their banners' script after it.
    /// </summary>
    protected virtual void GetHtmlForMessageHeader(T info, ContactItem contact, string messageId, TextWriter htmlWriter, StringBuilder javaScriptBuilder)
    {
        string encodedId = HtmlConversion.HtmlConversion.HtmlAttributeValueEscape(messageId);
        htmlWriter.Write("<div class='header' draggable='true' id='header_");
        htmlWriter.Write(encodedId);
        htmlWriter.WriteLine("'>");
        htmlWriter.Write("<div class='avatar_container'><a href='");
        htmlWriter.Write(HtmlConversion.HtmlConversion.HtmlAttributeValueEscape(GetContactUrl(contact, info)));
        htmlWriter.Write("'><img class='avatar' src='");
        htmlWriter.Write(avatarCache.GetAvatarUrl(avatarManager, contact, info.MailEnvelope.From.Address, new Size(AvatarSize, AvatarSize)));
        htmlWriter.WriteLine("'/></a></div>");
        htmlWriter.WriteLine("<div class='header_content'>");
        ComposeHeaderContent(info, messageId, htmlWriter);
        htmlWriter.WriteLine("</div>");
        htmlWriter.WriteLine("<div class='header_right'><div class='theme_switcher_light' tabindex='0'></div></div>");
        htmlWriter.WriteLine("</div>");
    }

    /// <summary>Where the sender's picture links to.</summary>
    public virtual string GetContactUrl(ContactItem contact, MessageDisplayInfo info)
    {
        return GetContactUrl(contact, info.MailEnvelope.From.Address, info.MailEnvelope.From);
    }

    /// <summary>A mailto link to the address (the contact's first address when none is given).</summary>
    protected string GetContactUrl(ContactItem contact, string address, MailAddress from)
    {
        if (string.IsNullOrEmpty(address))
            address = contact?.PrimaryEmail?.Email.Address ?? from?.Address ?? string.Empty;
        return "mailto:" + address;
    }

    /// <summary>The lines of the header beside the picture: sender, date, recipients, actions.</summary>
    protected abstract void ComposeHeaderContent(T info, string messageId, TextWriter htmlWriter);

    /// <summary>What the page's action link of the message does.</summary>
    protected abstract void HandleAction(T displayInfo, string action, string messageId);
}
