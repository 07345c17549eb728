using System.Collections.Generic;
using MailClient.Resources;

namespace MailClient.Accounts
{
    public static class DesktopAccountUtils
    {
        /// <summary>The names of what an account of the type serves, as the user reads them: "Mail, Calendar".</summary>
        public static string AccountTypeToString(AccountType accountType)
        {
            var names = new List<string>();
            if (accountType.HasFlag(AccountType.Mail))
                names.Add(Accounts_base.MailAccountName);
            if (accountType.HasFlag(AccountType.Calendar))
                names.Add(Accounts_base.CalendarAccountName);
            if (accountType.HasFlag(AccountType.Contacts))
                names.Add(Accounts_base.ContactsAccountName);
            if (accountType.HasFlag(AccountType.Chat))
                names.Add(Accounts_base.ChatAccountName);
            if (accountType.HasFlag(AccountType.Note))
                names.Add(Accounts_base.NoteAccountName);
            return string.Join(", ", names);
        }
    }
}
