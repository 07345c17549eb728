using System;
using System.Threading;

namespace MailClient.Accounts
{
    /// <summary>
    /// The user name and password an account signs in with, kept in its configuration (a password
    /// the user chose not to save only here, for this run), and asked of the user again when they
    /// are missing or the server refuses them.
    /// </summary>
    public class Credentials
    {
        private readonly IAccountConfiguration configuration;
        private readonly IInteractionController interactionController;
        private string unsavedPassword;

        public Credentials(IAccountConfiguration configuration, IInteractionController interactionController)
        {
            this.configuration = configuration;
            this.interactionController = interactionController;
        }

        public string UserName => configuration.Credentials.Username;

        public string Password => unsavedPassword ?? configuration.Credentials.Password;

        /// <summary>The user name, with the password when withPassword, for a request to uri.</summary>
        public System.Net.ICredentials GetCredentials(Uri uri, bool withPassword)
        {
            return new System.Net.NetworkCredential(UserName, withPassword ? Password : null);
        }

        /// <summary>
        /// A known password that no server refused (no serverMessage) is kept, unless forceLogin.
        /// Otherwise the login question is put to the user through invoke, which runs it on the
        /// user's thread and tells whether it could; this waits for the answer. True when the user
        /// gave a user name and password.
        /// </summary>
        public bool ReacquireCredentials(Func<Action, bool> invoke, CancellationToken cancellationToken, string serverMessage, bool forceLogin)
        {
            if (!forceLogin && serverMessage == null && !string.IsNullOrEmpty(Password))
                return true;

            bool given = false;
            var answered = new ManualResetEventSlim();
            bool asked = invoke(() =>
            {
                try
                {
                    var (result, userName, password, savePassword) = interactionController.RequestLogin(configuration.AccountName, UserName, Password,
                        unsavedPassword == null, serverMessage, cancellationToken).Result;
                    if (result == UIResult.Success)
                    {
                        configuration.Credentials.Username = userName;
                        configuration.Credentials.Password = savePassword ? password : string.Empty;
                        unsavedPassword = savePassword ? null : password;
                        given = true;
                    }
                }
                finally
                {
                    answered.Set();
                }
            });
            if (!asked)
                return false;
            WaitHandle.WaitAny(new[] { answered.WaitHandle, cancellationToken.WaitHandle });
            return given && !cancellationToken.IsCancellationRequested;
        }
    }
}
