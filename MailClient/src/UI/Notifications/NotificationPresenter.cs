using System.Linq;

namespace MailClient.UI.Notifications
{
    /// <summary>Shows the notifications of a notifier; takes away those of an item that needs them no more.</summary>
    public class NotificationPresenter
    {
        private readonly Notifier notifier;

        public NotificationPresenter(Notifier notifier)
        {
            this.notifier = notifier;
        }

        /// <summary>Removes the notifications about the item (a reminder dismissed or snoozed).</summary>
        public void RemoveNotificationForItem(object item)
        {
            lock (notifier.Notifications)
                foreach (var notification in notifier.Notifications.Where(n => Equals(n.NotificationObject, item)).ToList())
                    notifier.Notifications.Remove(notification);
        }
    }
}
