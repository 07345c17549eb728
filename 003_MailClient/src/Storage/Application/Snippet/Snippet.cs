namespace MailClient.Storage.Application.Snippet
{
    /// <summary>A named piece of text put into messages (a quick text or signature).</summary>
    public class Snippet
    {
        public Snippet(string name, string text)
        {
            Name = name;
            Text = text;
        }

        public string Name { get; }

        public string Text { get; }

        public override string ToString() => Name;
    }
}
