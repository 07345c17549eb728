using System.IO;

namespace MailClient.Utils
{
    /// <summary>The desktop program's own log.</summary>
    public static class DesktopTracing
    {
        /// <summary>The log file: the program's .log file in the Logs folder of the data folder.</summary>
        public static string LogPath => Path.Combine(Tracing.LogFolder, ThisAssembly.AssemblyName + ".log");
    }
}
