namespace MailClient.Dictionaries
{
    /// <summary>A language the spelling can be checked in: its dictionary.</summary>
    public class SpellCheckerSetting
    {
        public SpellCheckerSetting(DictionaryFilePair filePair)
        {
            FilePair = filePair;
        }

        public DictionaryFilePair FilePair { get; }
    }
}
