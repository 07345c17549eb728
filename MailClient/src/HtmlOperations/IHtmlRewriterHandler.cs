namespace MailClient.HtmlOperations
{
    /// <summary>Told each start tag of HTML being rewritten; it may change or remove the tag.</summary>
    public interface IHtmlRewriterHandler
    {
        void HandleTag(HtmlTag tag);
    }
}
