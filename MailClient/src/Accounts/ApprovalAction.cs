namespace MailClient.Accounts
{
    /// <summary>The answer to a request to add the user as a contact.</summary>
    public enum ApprovalAction
    {
        Accept,
        Reject
    }
}
