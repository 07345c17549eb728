/*
 * Settings named SmarterMail with account type None, and unlike most configurations here it does
 * not override CreateAccount.
 */
using MailClient.Accounts;

namespace MailClient.Protocols.SmarterMail
{
    public class SmarterMailSettingsAccountConfiguration : AccountConfiguration
    {
        public override string ProtocolName => "SmarterMail";

        public override AccountType AccountType => AccountType.None;
    }
}
