namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>The kinds of folder a list's columns are chosen for: incoming mail, outgoing mail, or both, the first named first.</summary>
    public enum ColumnConfigKind
    {
        ConversationIncoming,
        ConversationOutgoing,
        ConversationIncomingOutgoing,
        ConversationOutgoingIncoming
    }
}
