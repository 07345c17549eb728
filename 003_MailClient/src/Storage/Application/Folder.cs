namespace MailClient.Storage.Application
{
    /// <summary>
    /// A folder of the store.
    /// </summary>
    public class Folder
    {
        public string Name { get; set; }
    }
}
