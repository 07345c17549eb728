using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WeCantSpell.Hunspell;

namespace MailClient.SpellChecker
{
    /// <summary>
    /// Checks words against a Hunspell dictionary (WeCantSpell.Hunspell) and the user's own words,
    /// which are kept, one a line, in a file beside the program's data.
    /// </summary>
    public class HunspellSpellChecker
    {
        private readonly WordList wordList;
        private readonly HashSet<string> customWords;
        private readonly string customWordsFile;

        /// <param name="dictionaryFile">The .dic file; its .aff file is beside it.</param>
        /// <param name="customWordsFile">The user's own words; null to keep them in memory only.</param>
        public HunspellSpellChecker(string cultureString, string dictionaryFile, string customWordsFile)
        {
            if (!File.Exists(dictionaryFile))
                throw new FileNotFoundException(dictionaryFile, dictionaryFile);
            CultureString = cultureString;
            wordList = WordList.CreateFromFiles(dictionaryFile, Path.ChangeExtension(dictionaryFile, ".aff"));
            this.customWordsFile = customWordsFile;
            customWords = new HashSet<string>(customWordsFile != null && File.Exists(customWordsFile) ? File.ReadAllLines(customWordsFile).Where(l => l.Length > 0) : Enumerable.Empty<string>());
        }

        /// <summary>The dictionary's language ("en-US").</summary>
        public string CultureString { get; }

        /// <summary>True for a word of the dictionary or of the user's own words; numbers count as words.</summary>
        public bool Check(string word)
        {
            if (string.IsNullOrEmpty(word) || word.All(c => !char.IsLetter(c)))
                return true;
            return IsCustomWord(word) || wordList.Check(word);
        }

        public string[] Suggest(string word) => wordList.Suggest(word).ToArray();

        public bool IsCustomWord(string word)
        {
            lock (customWords)
                return customWords.Contains(word);
        }

        public void AddCustomWord(string word)
        {
            lock (customWords)
                if (customWords.Add(word))
                    saveCustomWords();
        }

        public void RemoveCustomWord(string word)
        {
            lock (customWords)
                if (customWords.Remove(word))
                    saveCustomWords();
        }

        private void saveCustomWords()
        {
            if (customWordsFile == null)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(customWordsFile));
            File.WriteAllLines(customWordsFile, customWords.OrderBy(w => w, StringComparer.Ordinal));
        }
    }
}
