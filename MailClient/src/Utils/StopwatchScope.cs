/*
 * Starts a stopwatch on construction and stops it on Dispose, so a using block bounds the timed
 * span.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace MailClient.Utils
{
    public class StopwatchScope : IDisposable
    {
        private Stopwatch stopwatch;
        private string context;

        public StopwatchScope(string context)
        {
            this.context = context;
            stopwatch = new Stopwatch();
            stopwatch.Start();
        }

        public void Dispose()
        {
            stopwatch.Stop();
        }
    }
}
