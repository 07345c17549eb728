using MailClient.Accounts;

namespace MailClient.UI.Notifications
{
    /// <summary>
    /// An account needs the user to sign in to it again.
    /// </summary>
    public class OAuthNotification : Notification
    {
        public OAuthNotification(IAccountConfiguration configuration)
            : base(configuration, Program.AccountManager.GetAccountById(configuration.ConfigurationUID))
        {
        }

        public IAccountConfiguration Configuration => (IAccountConfiguration)NotificationObject;
    }
}
