namespace MailClient.Accounts.IM
{
    public enum FileTransferDirection
    {
        Incoming,
        Outgoing
    }
}
