namespace MailClient.Accounts
{
    /// <summary>A passphrase as an account's settings keep it; new, it holds none.</summary>
    public class PassphraseConfiguration
    {
        /// <summary>The passphrase; null for none.</summary>
        public string Value { get; set; }
    }
}
