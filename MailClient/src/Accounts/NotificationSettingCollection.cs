using System.Collections.Generic;

namespace MailClient.Accounts
{
    /// <summary>
    /// An account's notification settings: for each thing it can notify about (a folder, a
    /// chat...), by its id, whether notifications are on.
    /// </summary>
    public class NotificationSettingCollection : Dictionary<string, bool>
    {
    }
}
