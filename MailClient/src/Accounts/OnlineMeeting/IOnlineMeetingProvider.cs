namespace MailClient.Accounts.OnlineMeeting
{
    /// <summary>
    /// A service that makes online meetings (an account that hosts them, or a meeting service).
    /// </summary>
    public interface IOnlineMeetingProvider
    {
        string OnlineMeetingProviderName { get; }

        /// <summary>The name with the user signed in to it, as a menu shows it.</summary>
        string OnlineMeetingProviderNameWithUsername { get; }

        /// <summary>The account can host meetings at all.</summary>
        bool SupportsOnlineMeeting { get; }

        /// <summary>The user has chosen to make meetings with it.</summary>
        bool OnlineMeetingEnabled { get; set; }
    }
}
