namespace MailClient.Filters.UserRules
{
    /// <summary>What a stored rule is for.</summary>
    public enum RuleType
    {
        /// <summary>A rule the user made.</summary>
        User,

        /// <summary>The rule that moves mail of blocked senders to the Junk folder (its senders are the blacklist).</summary>
        Move2Box
    }
}
