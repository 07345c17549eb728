namespace MailClient.UI.Controls.ControlMessageDetail;

/// <summary>What a message shown in the reading pane is.</summary>
public enum MessageDisplayInfoType
{
    Mail,
    IMMessage
}
