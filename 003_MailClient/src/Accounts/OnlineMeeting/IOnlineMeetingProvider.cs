namespace MailClient.Accounts.OnlineMeeting
{
    /// <summary>
    /// A service that makes online meetings (an account that hosts them, or a meeting service).
    /// </summary>
    public interface IOnlineMeetingProvider
    {
        string OnlineMeetingProviderName { get; }
    }
}
