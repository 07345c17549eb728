using System.Threading.Tasks;
using System.Windows.Forms;
using MailClient.Schedule;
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
    }
}
