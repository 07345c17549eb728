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
    }
}
