using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MailClient.SpellChecker;
using MailClient.Utils;

namespace MailClient.Dictionaries
{
    /// <summary>
    /// The spelling check of a part of the program (mail, chat, the rest): whether it is on and the
    /// language it checks in, out of the Hunspell dictionaries installed in the system's dictionary
    /// folder (/usr/share/hunspell, or the MAILIM_HUNSPELL_DIR folder).
    /// </summary>
    public class SpellCheckerSettings
    {
        private readonly string name;
        private HunspellSpellChecker spellChecker;
        private SpellCheckerSetting activeSetting;

        public SpellCheckerSettings(string name)
        {
            this.name = name;
        }

        /// <summary>The checks of the parts that are not mail or chat.</summary>
        public static SpellCheckerSettings GeneralSettings { get; } = new SpellCheckerSettings("General");

        public static SpellCheckerSettings EmailSettings { get; } = new SpellCheckerSettings("Email");

        public static SpellCheckerSettings IMSettings { get; } = new SpellCheckerSettings("IM");

        /// <summary>Where the dictionaries are.</summary>
        public static string DictionaryFolder => Environment.GetEnvironmentVariable("MAILIM_HUNSPELL_DIR") ?? "/usr/share/hunspell";

        public bool UseSpellChecker
        {
            get => RegistrySettings.GetValue("SpellChecker\\" + name + "\\Use", true);
            set => RegistrySettings.SetValue("SpellChecker\\" + name + "\\Use", value);
        }

        /// <summary>The installed dictionaries, by language.</summary>
        public static IReadOnlyList<SpellCheckerSetting> AvailableSettings
        {
            get
            {
                if (!Directory.Exists(DictionaryFolder))
                    return Array.Empty<SpellCheckerSetting>();
                return Directory.GetFiles(DictionaryFolder, "*.dic")
                    .Where(f => File.Exists(Path.ChangeExtension(f, ".aff")))
                    .OrderBy(f => f, StringComparer.Ordinal)
                    .Select(f => new SpellCheckerSetting(new DictionaryFilePair(Path.GetFileNameWithoutExtension(f).Replace('_', '-'), f)))
                    .ToList();
            }
        }

        /// <summary>
        /// The language checked in: the one chosen, else the one of the user interface, else the
        /// first installed; null when no dictionary is installed.
        /// </summary>
        public SpellCheckerSetting ActiveSetting
        {
            get
            {
                if (activeSetting != null)
                    return activeSetting;
                var available = AvailableSettings;
                string chosen = RegistrySettings.GetValue("SpellChecker\\" + name + "\\Language", CultureInfo.CurrentUICulture.Name);
                activeSetting = available.FirstOrDefault(s => string.Equals(s.FilePair.CultureString, chosen, StringComparison.OrdinalIgnoreCase))
                    ?? available.FirstOrDefault(s => s.FilePair.CultureString.StartsWith(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName + "-", StringComparison.OrdinalIgnoreCase))
                    ?? available.FirstOrDefault();
                return activeSetting;
            }
        }

        /// <summary>Raised when the language checked in changes.</summary>
        public event EventHandler ActiveSettingChanged;

        /// <summary>Checks in the language ("en-US") from now on; a language with no dictionary installed is ignored. True when changed.</summary>
        public bool SetActiveLanguage(string cultureString)
        {
            var setting = AvailableSettings.FirstOrDefault(s => string.Equals(s.FilePair.CultureString, cultureString, StringComparison.OrdinalIgnoreCase));
            if (setting == null || setting.FilePair.CultureString == ActiveSetting?.FilePair.CultureString)
                return false;
            activeSetting = setting;
            spellChecker = null;
            RegistrySettings.SetValue("SpellChecker\\" + name + "\\Language", setting.FilePair.CultureString);
            ActiveSettingChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>The checker of the active language (made once); FileNotFoundException when no dictionary is installed.</summary>
        public HunspellSpellChecker GetSpellChecker()
        {
            var setting = ActiveSetting ?? throw new FileNotFoundException(Path.Combine(DictionaryFolder, CultureInfo.CurrentUICulture.Name.Replace('-', '_') + ".dic"));
            if (spellChecker == null)
            {
                string customWords = Program.DataLocation != null ? Path.Combine(Program.DataLocation, "Dictionaries", "custom.txt") : null;
                spellChecker = new HunspellSpellChecker(setting.FilePair.CultureString, setting.FilePair.DictionaryFile, customWords);
            }
            return spellChecker;
        }
    }
}
