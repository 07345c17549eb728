using System;

namespace MailClient.Security
{
    /// <summary>The kinds of actions a user may be permitted to take.</summary>
    [Flags]
    public enum UserAction
    {
        None = 0,

        /// <summary>The program's own actions on items: reply, forward, approve contacts...</summary>
        PrimaryActions = 1
    }
}
