namespace MailClient.Accounts
{
    /// <summary>
    /// Values an OAuth client secret can take besides a real secret.
    /// </summary>
    public static class SecretConstants
    {
        /// <summary>
        /// The provider registration has no secret (a public client); none is sent.
        /// </summary>
        public const string Unspecified = "";
    }
}
