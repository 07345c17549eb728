namespace MailClient.Protocols.AI
{
    /// <summary>The kind of reply the AI writes when a mail is answered with AI.</summary>
    public enum ReplyWithAI
    {
        /// <summary>A reply written after the user's own prompt.</summary>
        Custom
    }
}
