namespace MailClient.Security
{
    /// <summary>How long a passphrase the user typed is remembered.</summary>
    public enum PassphraseStoragePolicy
    {
        /// <summary>Forgotten once what it was asked for is closed.</summary>
        Never,
        /// <summary>Kept with the account's settings.</summary>
        Always
    }
}
