using MailClient.Accounts.Mail;

namespace MailClient.Accounts
{
    /// <summary>
    /// The local account: its mail, calendar, contacts and notes live only in the data folder.
    /// </summary>
    public class DataFileAccountConfiguration : MailAccountConfiguration
    {
        public override string ProtocolName => "Local";

        public override AccountType AccountType => AccountType.EMail | AccountType.Calendar | AccountType.Contacts | AccountType.Note;

        protected internal override IAccount CreateAccount(AccountManager manager) => new DataFileAccount(manager, this);
    }
}
