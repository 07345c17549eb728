using System.IO;

namespace MailClient.Dictionaries
{
    /// <summary>A Hunspell dictionary: its language and its .dic file (the .aff file is beside it).</summary>
    public class DictionaryFilePair
    {
        public DictionaryFilePair(string cultureString, string dictionaryFile)
        {
            CultureString = cultureString;
            DictionaryFile = dictionaryFile;
        }

        /// <summary>The language, as a culture name ("en-US").</summary>
        public string CultureString { get; }

        public string DictionaryFile { get; }

        public string AffixFile => Path.ChangeExtension(DictionaryFile, ".aff");
    }
}
