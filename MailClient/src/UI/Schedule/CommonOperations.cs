using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using MailClient.Accounts.OnlineMeeting;
using MailClient.Schedule;
using MailClient.Storage.Application;
using MailClient.Schedule.Itip;
using TaskDialog = MailClient.Common.UI.TaskDialog.TaskDialog;
using TaskDialogButton = MailClient.Common.UI.TaskDialog.TaskDialogButton;

namespace MailClient.UI.Schedule
{
    public static class CommonOperations
    {
        /// <summary>
        /// Asks, on the UI thread, what to do with a scheduling message (its action and the item's
        /// summary): import the invitation as a reminder, or leave it. No query is given.
        /// </summary>
        public static Task<(bool importInvitationAsReminder, string query)> ShowImipActionChoiceDialog(IScheduleObject scheduleObject, ItipAction action)
        {
            var dialog = new TaskDialog
            {
                WindowTitle = Resources.UI.Forms.InvitationPreview,
                MainInstruction = scheduleObject.Summary,
                Content = action.ToString(),
                MainIcon = MessageBoxIcon.Question,
                Buttons = new[] { new TaskDialogButton(100, Resources.UI.Forms.Reminder), new TaskDialogButton(101, Resources.UI.Forms.Cancel) }
            };
            return Task.FromResult((dialog.Show(UIUtils.FindTopLevelForm()) == 100, (string)null));
        }

        /// <summary>
        /// The services that can make an online meeting for an event of the folder: its account,
        /// when it makes meetings, then the meeting services in use.
        /// </summary>
        public static IEnumerable<IOnlineMeetingProvider> GetOnlineMeetingProvidersForFolder(Folder folder)
        {
            if (folder?.Account is IOnlineMeetingProvider accountProvider && accountProvider.SupportsOnlineMeeting && accountProvider.OnlineMeetingEnabled)
                yield return accountProvider;
            foreach (var configuration in Program.OnlineMeetingManager.OnlineMeetingProvidersConfigurations.ToList())
            {
                if (!configuration.Enabled)
                    continue;
                var provider = Program.OnlineMeetingManager.GetOnlineMeetingProviderForConfigurationUid(configuration.ConfigurationUID);
                if (provider != null)
                    yield return provider;
            }
        }

        /// <summary>
        /// The time of a new task's reminder: the advance before the end of today (a day's advance
        /// gives midnight this morning); null for a negative advance, which means no reminder.
        /// </summary>
        public static DateTime? CalculateReminderAdvance(TimeSpan advance)
        {
            if (advance < TimeSpan.Zero)
                return null;
            return DateTime.Today.AddDays(1) - advance;
        }
    }
}
