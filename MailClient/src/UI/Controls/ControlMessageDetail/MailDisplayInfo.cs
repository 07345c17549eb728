using System.Threading;
using System.Threading.Tasks;
using MailClient.Mail;
using MailClient.Security.SMime;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Mail;
using MailClient.UI.Mail;

namespace MailClient.UI.Controls.ControlMessageDetail;

/// <summary>
/// A mail shown in the reading pane: the mail (decoded when it was signed or encrypted), the
/// stored item behind it, and the pane's state of it (banners dismissed, translation, content
/// loaded).
/// </summary>
public class MailDisplayInfo : MessageDisplayInfo
{
    private readonly IMail mail;

    public MailDisplayInfo(ControlMessageDetail owner, IMail mail)
    {
        Owner = owner;
        this.mail = mail;
        View = new MailView(mail, null);
    }

    public override MessageDisplayInfoType MessageDisplayInfoType => MessageDisplayInfoType.Mail;

    /// <summary>The mail shown: the decoded one for a signed or encrypted mail.</summary>
    public override IMail Mail => mail;

    /// <summary>The mail as it came: the stored one behind a decoded mail.</summary>
    public IMail OriginalMail => (mail as SMimeDecoder)?.OriginalMail ?? mail;

    /// <summary>The stored mail; null for a mail that is not in the store (an attachment, a file).</summary>
    public MailItem MailItem => OriginalMail as MailItem;

    /// <summary>What decoded the mail; null for a plain one.</summary>
    public ICryptographicDecoder Decoder => mail as ICryptographicDecoder;

    /// <summary>Only its headers are in the store: its content is still on the server.</summary>
    public bool NotDownloaded { get; set; }

    public override bool ReadOnly => MailItem == null || MailItem.Folder?.IsReadOnly == true;

    public override bool IsUnread => MailItem?.IsUnread == true;

    public override bool IsRecent => MailItem != null && (MailItem.Flags & MailFlags.Recent) != 0;

    public override void MarkAsRead()
    {
        if (MailItem != null)
            MailItem.Flags = (MailItem.Flags | MailFlags.Read) & ~MailFlags.Recent;
    }

    public override void RemoveRecentFlag()
    {
        if (MailItem != null)
            MailItem.Flags &= ~MailFlags.Recent;
    }

    /// <summary>The password of an encrypted mail is asked for on its next load.</summary>
    public bool AskForEncryptionPassword { get; set; }

    /// <summary>Its cloud attachments (links to files kept online) are in the page.</summary>
    public bool CloudAttachmentsLoaded { get; set; }

    /// <summary>Attachments the body doesn't show are listed too.</summary>
    public bool LoadUnreferencedAttachments { get; set; }

    public bool CloudAttachmentStyleShouldBeRemoved { get; set; }

    public bool SmartAttachmentStyleShouldBeRemoved { get; set; }

    /// <summary>The language its text was found to be in; null when not known.</summary>
    public string DetectedLanguage { get; set; }

    /// <summary>The language it is translated into.</summary>
    public string TranslationTargetLanguage { get; set; }

    /// <summary>Its translation; null when it is not translated.</summary>
    public ITranslation Translation { get; set; }

    /// <summary>Completes once the mail's header fields can be read.</summary>
    public Task WhenHeadersReadyAsync(CancellationToken cancellationToken)
    {
        return Task.Run(() => { _ = mail.Headers; }, cancellationToken);
    }
}
