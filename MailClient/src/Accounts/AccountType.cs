using System;

namespace MailClient.Accounts
{
    /// <summary>
    /// What an account serves. Mail and Contact are other names of EMail and Contacts.
    /// </summary>
    [Flags]
    public enum AccountType
    {
        None = 0,
        EMail = 1,
        Mail = EMail,
        Calendar = 2,
        Contacts = 4,
        Contact = Contacts,
        Chat = 8,
        Note = 16
    }
}
