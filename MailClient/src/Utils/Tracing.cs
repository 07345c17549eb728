using System.Diagnostics;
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

        /// <summary>The reminders' trace (off unless the configuration turns it on).</summary>
        public static readonly System.Diagnostics.TraceSwitch ReminderTrace = new System.Diagnostics.TraceSwitch("Reminders", "Reminders");

        /// <summary>Whether (and how much of) what the pages' scripts tell is traced; off until switched on.</summary>
        public static TraceSwitch JavaScriptTrace { get; } = new TraceSwitch("JavaScript", "Messages of the pages' scripts") { Level = TraceLevel.Off };

        private static TextWriterTraceListener logListener;

        /// <summary>Sends the program's traces to the log file at path (added to), from now on.</summary>
        public static void InitializeLog(string path)
        {
            if (logListener != null)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            logListener = new TextWriterTraceListener(new StreamWriter(new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true });
            Trace.Listeners.Add(logListener);
        }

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
