using System.IO;
using System.Linq;

namespace MailClient.Utils
{
    /// <summary>
    /// The program's logs, in Logs in the data folder.
    /// </summary>
    public static class Tracing
    {
        public static string LogFolder => Path.Combine(Program.DataLocation, "Logs");

        /// <summary>
        /// The account's protocol log, "account protocol.log", added to and written through at
        /// once; null when enableLog is off.
        /// </summary>
        public static TextWriter GetProtocolLog(string accountName, string protocolName, bool enableLog)
        {
            if (!enableLog)
                return null;
            Directory.CreateDirectory(LogFolder);
            var invalid = Path.GetInvalidFileNameChars();
            string name = new string((accountName + " " + protocolName).Select(c => invalid.Contains(c) ? '_' : c).ToArray()) + ".log";
            var stream = new FileStream(Path.Combine(LogFolder, name), FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            return TextWriter.Synchronized(new StreamWriter(stream) { AutoFlush = true });
        }
    }
}
