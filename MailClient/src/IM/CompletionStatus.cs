namespace MailClient.IM
{
    /// <summary>How a sending ended.</summary>
    public enum CompletionStatus
    {
        Success,
        Error
    }
}
