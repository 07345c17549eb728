using System;
using System.IO;
using MailClient.Common.AppSettings;

namespace MailClient.Settings.Client
{
    /// <summary>
    /// The program's settings for one data folder, kept as JSON in settings.json there.
    /// </summary>
    public partial class Settings
    {
        public const string FileName = "settings.json";

        private string filePath;

        /// <summary>Identifies this installation's data; made the first time the folder is used and kept.</summary>
        public string ApplicationGUID { get; set; }

        /// <summary>The keybook (OpenPGP key server) public keys are uploaded to; none means the default one.</summary>
        public string KeybookServer { get; set; }
        /// <summary>Whether files offered in chats are saved without asking, to GetIncomingFilesDir.</summary>
        public bool AutoAcceptIncomingFiles { get; set; }

        /// <summary>Where incoming chat files are saved; null for the default folder.</summary>
        public string IncomingFilesDir { get; set; }

        /// <summary>Whether new messages are marked recent.</summary>
        public bool MarkMessagesRecent { get; set; }

        public bool PlaySoundOnSend { get; set; }

        /// <summary>The sound played on sending.</summary>
        public string PlaySoundOnSendFilename { get; set; }

        public string GetIncomingFilesDir(string defaultDir)
        {
            return string.IsNullOrEmpty(IncomingFilesDir) ? defaultDir : IncomingFilesDir;
        }

        /// <summary>The Zoom server sign-ins are revoked at; none means Zoom's own.</summary>
        public string ZoomServer { get; set; }

        /// <summary>The GIF search service the GIF tab asks (its address, ending in "/"); none means the default one.</summary>
        public string GifSearchServer { get; set; }

        /// <summary>Whether a folder dropped to be copied (or a Drafts folder moved) is asked about first; kept at once.</summary>
        public bool AskAfterDroppingFolder
        {
            get;
            set
            {
                field = value;
                if (filePath != null)
                    Save();
            }
        } = true;

        /// <summary>
        /// Reads the settings of the data folder; a folder used for the first time gets new
        /// settings with a new ApplicationGUID, saved at once.
        /// </summary>
        public static Settings Load(string dataFolder)
        {
            string path = Path.Combine(dataFolder, FileName);
            Settings settings = JsonSettingsFile.Load<Settings>(path);
            settings.filePath = path;
            if (string.IsNullOrEmpty(settings.ApplicationGUID))
            {
                settings.ApplicationGUID = Guid.NewGuid().ToString();
                settings.Save();
            }
            return settings;
        }

        public void Save()
        {
            JsonSettingsFile.Save(filePath, this);
        }
    }
}
