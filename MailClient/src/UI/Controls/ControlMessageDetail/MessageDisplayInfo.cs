using System.Collections.Generic;
using MailClient.Mail;
using MailClient.UI.Mail;

namespace MailClient.UI.Controls.ControlMessageDetail;

/// <summary>
/// A message as the reading pane shows it: the mail behind it, its header's addresses, and what
/// the pane shows of it (unsafe content and tracking pixels let through, its content loaded).
/// </summary>
public abstract class MessageDisplayInfo
{
    /// <summary>The pane it is shown in.</summary>
    public ControlMessageDetail Owner { get; protected set; }

    /// <summary>The mail's content as the pane reads it (body, attachments).</summary>
    public MailView View { get; protected set; }

    public abstract MessageDisplayInfoType MessageDisplayInfoType { get; }

    public abstract IMail Mail { get; }

    public virtual IMailEnvelope MailEnvelope => Mail.Envelope;

    /// <summary>Pictures and other outside content are shown.</summary>
    public bool DisplayUnsafeContent { get; set; }

    /// <summary>Tracking pixels are shown.</summary>
    public bool DisplayTrackingPixel { get; set; }

    /// <summary>The outside addresses the message tried to load while they were blocked.</summary>
    public HashSet<string> AttemptedURLs { get; } = new HashSet<string>();

    /// <summary>The tracking services whose pixels were blocked.</summary>
    public HashSet<string> AttemptedTrackingProviders { get; } = new HashSet<string>();

    /// <summary>Its content is in the page.</summary>
    public bool IsLoaded { get; set; }

    /// <summary>The message is kept where it can't be changed.</summary>
    public virtual bool ReadOnly => false;

    /// <summary>Unread: marked read once shown (see ControlMessageDetail.markMailAsRead).</summary>
    public virtual bool IsUnread => false;

    /// <summary>New since the folder was last looked at.</summary>
    public virtual bool IsRecent => false;

    public virtual void MarkAsRead()
    {
    }

    public virtual void RemoveRecentFlag()
    {
    }
}
