namespace MailClient.Accounts.IM
{
    public enum FileTransferDirection
    {
        Incoming,
        Outgoing,
        /// <summary>Another name of Outgoing.</summary>
        Send = Outgoing
    }
}
