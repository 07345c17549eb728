using System;
using System.Net.NetworkInformation;
using MailClient.Accounts;

namespace MailClient.Net
{
    /// <summary>
    /// Whether the computer is on a network, as the system tells.
    /// </summary>
    public static class NetworkAvailability
    {
        static NetworkAvailability()
        {
            NetworkChange.NetworkAvailabilityChanged += (sender, e) => NetworkAvailabilityChanged?.Invoke(null, new OnlineStatusEventArgs(e.IsAvailable));
        }

        public static bool IsNetworkAvailable => NetworkInterface.GetIsNetworkAvailable();

        public static event EventHandler<OnlineStatusEventArgs> NetworkAvailabilityChanged;
    }
}
