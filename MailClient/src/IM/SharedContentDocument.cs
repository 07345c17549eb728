namespace MailClient.IM
{
    /// <summary>A document of the chat service a message shares: its name and where the service keeps it.</summary>
    public class SharedContentDocument
    {
        public SharedContentDocument(string name, string url)
        {
            Name = name;
            Url = url;
        }

        public string Name { get; }

        public string Url { get; }
    }
}
