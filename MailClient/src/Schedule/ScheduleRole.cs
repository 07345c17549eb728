using System.Linq;
using MailClient.Accounts;
using MailClient.Storage.Application.Event;

namespace MailClient.Schedule
{
    /// <summary>The user's part in an event or a task.</summary>
    public static class ScheduleRole
    {
        /// <summary>
        /// The user's role in the item, with the account the user is known by there (the account of
        /// the item's folder, else the local account) and the user's attendee entry (null when the
        /// user is not listed). An item without an organizer is the user's own; with one that is
        /// not the user, the user attends it. None when no account keeps events.
        /// </summary>
        public static ScheduleUserRole GetScheduleUserRole(this IScheduleObject item, out ISchedulingAccount account, out MailClient.Schedule.Attendee.Attendee attendee)
        {
            account = (item as EventItem)?.Folder?.Account as ISchedulingAccount ?? Program.AccountManager?.DefaultLocalAccount as ISchedulingAccount;
            attendee = null;
            if (account == null)
                return ScheduleUserRole.None;
            var user = account;
            attendee = item.Attendees.FirstOrDefault(a => user.IsUserAddress(a.AttendeeAddress));
            if (item.OrganizerAddress == null || account.IsUserAddress(item.OrganizerAddress))
                return ScheduleUserRole.Organizer;
            return ScheduleUserRole.Attendee;
        }
    }
}
