namespace MailClient.Accounts
{
    /// <summary>
    /// How a question put to the user ended.
    /// </summary>
    public enum UIResult
    {
        Success,
        Cancel,
        Fail
    }
}
