namespace MailClient.Contact
{
    /// <summary>A contact's card CLASS as a StandardContactClass (PUBLIC when none is given).</summary>
    public class ContactPrivacyClass
    {
        public ContactPrivacyClass(string value)
        {
            Value = value;
        }

        /// <summary>The card's text; null when it has none.</summary>
        public string Value { get; }

        public StandardContactClass Class => Value?.ToUpperInvariant() switch
        {
            "PRIVATE" => StandardContactClass.PrivateClass,
            "CONFIDENTIAL" => StandardContactClass.ConfidentialClass,
            "X-RECEIVE-ONLY" => StandardContactClass.ReceiveOnly,
            "X-TRASH" => StandardContactClass.Trash,
            _ => StandardContactClass.PublicClass
        };
    }
}
