using MailClient.Accounts;

namespace MailClient.UI.Notifications
{
    /// <summary>
    /// Something the program tells the user about, for an account.
    /// </summary>
    public class Notification
    {
        public Notification(object notificationObject, IAccount account)
        {
            NotificationObject = notificationObject;
            Account = account;
        }

        /// <summary>What the notification is about.</summary>
        public object NotificationObject { get; }

        /// <summary>The account it is for; null when the account is not running.</summary>
        public IAccount Account { get; }
    }
}
