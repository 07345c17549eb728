using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.Reminders;

namespace MailClient
{
    public static partial class Program
    {
        /// <summary>Finds the reminders due and fills the reminders window.</summary>
        public static DesktopReminderManager ReminderManager { get; private set; }

        /// <summary>The window kept over the others (the reminders window, when the settings ask so); null for none.</summary>
        public static Form OnTopForm { get; set; }

        private static bool shutdownHooked;

        /// <summary>Starts the reminders over the accounts and the store (after both are made).</summary>
        internal static void InitializeSchedule()
        {
            if (!shutdownHooked)
            {
                shutdownHooked = true;
                Application.ApplicationExit += (sender, e) => Marshalling.ShuttingDown = true;
            }
            ReminderManager?.Dispose();
            ReminderManager = new DesktopReminderManager(AccountManager, Settings);
            // A reminder falling due brings up the reminders window.
            ReminderManager.ReminderDue += (sender, e) => Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, DesktopReminderManager.ShowForm);
            ReminderManager.Start();
        }
    }
}
