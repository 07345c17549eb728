namespace MailClient.Storage.Application.Snippet
{
    /// <summary>What a snippet is for.</summary>
    public enum SnippetType
    {
        /// <summary>Put at the end of a message (one per message).</summary>
        Signature,
        /// <summary>Put into a message where the caret is.</summary>
        QuickText
    }
}
