using MailClient.Emoticons;

namespace MailClient
{
    public static partial class Program
    {
        /// <summary>Turns text emoticons into emoji in the documents the editor loads.</summary>
        public static EmoticonManager EmoticonManager { get; } = new EmoticonManager();
    }
}
