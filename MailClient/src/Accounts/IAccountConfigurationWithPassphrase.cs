namespace MailClient.Accounts
{
    /// <summary>An account's settings that keep a passphrase (of its end-to-end encrypted chats).</summary>
    public interface IAccountConfigurationWithPassphrase
    {
        /// <summary>The passphrase kept; an empty one when none is.</summary>
        PassphraseConfiguration Passphrase { get; set; }
    }
}
