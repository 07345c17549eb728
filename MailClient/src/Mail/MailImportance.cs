namespace MailClient.Mail
{
    /// <summary>The message's importance (the Importance / X-Priority headers).</summary>
    public enum MailImportance
    {
        Low,
        Normal,
        High
    }
}
