using System.Linq;

namespace MailClient.UI.Notifications
{
    public partial class Notifier
    {
        private NotificationPresenter presenter;

        /// <summary>What shows the notifications to the user.</summary>
        public NotificationPresenter GetPresenter()
        {
            return presenter ??= new NotificationPresenter(this);
        }
    }
}
