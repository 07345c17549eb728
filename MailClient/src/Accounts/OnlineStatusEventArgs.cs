using System;

namespace MailClient.Accounts
{
    /// <summary>
    /// Tells whether something (an account, the network) is now online.
    /// </summary>
    public class OnlineStatusEventArgs : EventArgs
    {
        public OnlineStatusEventArgs(bool online)
        {
            Online = online;
        }

        public bool Online { get; }
    }
}
