namespace MailClient.Settings.Client
{
    public partial class Settings
    {
        /// <summary>How a forwarded message carries the original.</summary>
        public MailClient.UI.Mail.ReplyForwardStyle ForwardStyle { get; set => Store(ref field, value); } = MailClient.UI.Mail.ReplyForwardStyle.Inline;

        /// <summary>What to do without asking with attachments by extension ("ext:Open" or "ext:Save", parted by ';').</summary>
        public string AttachmentDefaultActions { get; set => Store(ref field, value); } = string.Empty;
    }
}
