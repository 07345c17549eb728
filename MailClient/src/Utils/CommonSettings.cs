using System;
using System.IO;

namespace MailClient.Utils
{
    /// <summary>
    /// Settings shared by every profile of the program.
    /// </summary>
    public static class CommonSettings
    {
        /// <summary>
        /// The data folder used when neither /dblocation nor the DBLocation value names one: Mailim in
        /// the user's local application data folder (~/.local/share, or $XDG_DATA_HOME, under Mono).
        /// </summary>
        public static string DefaultDBLocation =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ThisAssembly.AssemblyName);

        /// <summary>Whether mail is shown in conversations (the ConversationsMode value); setting it raises ConversationsModeChanged.</summary>
        public static ConversationsModes ConversationsMode
        {
            get => RegistrySettings.GetValue("ConversationsMode", ConversationsModes.Enabled);
            set
            {
                RegistrySettings.SetValue("ConversationsMode", value);
                ConversationsModeChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        public static event EventHandler ConversationsModeChanged;

        /// <summary>The folder (or file) last saved into (the LastSaveDirectory value); the Downloads folder before the first save.</summary>
        public static string LastSaveDirectory
        {
            get => RegistrySettings.GetValue("LastSaveDirectory", Utils.GetDownloadsPath());
            set => RegistrySettings.SetValue("LastSaveDirectory", value);
        }

        /// <summary>The size images are put into the editor at (the DefaultImageSize value, an ImageSize); setting it raises DefaultImageSizeChanged.</summary>
        public static int DefaultImageSize
        {
            get => RegistrySettings.GetValue("DefaultImageSize", 0);
            set
            {
                RegistrySettings.SetValue("DefaultImageSize", value);
                DefaultImageSizeChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        public static event EventHandler DefaultImageSizeChanged;

        /// <summary>Which end the tool strips of the item windows (not the main window) start at (the ToolbarAlignment_Other value).</summary>
        public static MailClient.Common.UI.Controls.ControlToolStrip.ToolStripAlignment ToolbarAlignment_Other =>
            RegistrySettings.GetValue("ToolbarAlignment_Other", MailClient.Common.UI.Controls.ControlToolStrip.ToolStripAlignment.Left);

        /// <summary>Whether mail bodies are kept out of the data folder (the DoNotPersistMailBodies value).</summary>
        public static bool DoNotPersistMailBodies => RegistrySettings.GetValue("DoNotPersistMailBodies", false);
    }
}
