namespace MailClient.Settings
{
    /// <summary>Where a multiline list shows a message's categories: inline in compact form or on their own line.</summary>
    public enum ShowTagsOptionsCompact
    {
        DisplayInInlinedCompactForm,
        DisplayOnSeparateLine
    }
}
