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

        /// <summary>Whether mail bodies are kept out of the data folder (the DoNotPersistMailBodies value).</summary>
        public static bool DoNotPersistMailBodies => RegistrySettings.GetValue("DoNotPersistMailBodies", false);
    }
}
