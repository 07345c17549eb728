namespace MailClient.Settings
{
    /// <summary>Where a single-line list shows a message's categories: inline in compact form or in their column.</summary>
    public enum ShowTagsOptionsSingleline
    {
        DisplayInInlinedCompactForm,
        DisplayInColumn
    }
}
