namespace MailClient.Accounts
{
    /// <summary>Why an account is offline.</summary>
    public enum OfflineReason
    {
        /// <summary>It was not taken online, or was taken offline.</summary>
        None,
        /// <summary>Its server could not be reached.</summary>
        ConnectionFailure,
        /// <summary>Its server refused the sign-in.</summary>
        Authentication
    }
}
