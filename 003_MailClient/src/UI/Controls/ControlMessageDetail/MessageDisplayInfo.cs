using MailClient.Mail;

namespace MailClient.UI.Controls.ControlMessageDetail;

/// <summary>
/// A message as the reading pane shows it: its header's addresses.
/// </summary>
public class MessageDisplayInfo
{
    public MessageDisplayInfo(MailEnvelope mailEnvelope)
    {
        MailEnvelope = mailEnvelope;
    }

    public MailEnvelope MailEnvelope { get; }
}
