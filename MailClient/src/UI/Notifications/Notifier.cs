using MailClient.Collections;

namespace MailClient.UI.Notifications
{
    /// <summary>
    /// The notifications waiting for the user, oldest first, for the notification views to show.
    /// </summary>
    public partial class Notifier
    {
        public static Notifier Instance { get; } = new Notifier();

        public BindableList<Notification> Notifications { get; } = new BindableList<Notification>();

        public void AddNotification(Notification notification)
        {
            lock (Notifications)
                Notifications.Add(notification);
        }
    }
}
