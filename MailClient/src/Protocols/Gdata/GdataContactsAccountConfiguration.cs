/*
 * Settings of an account that serves contacts only, under its own protocol name.
 */
using MailClient.Accounts;

namespace MailClient.Protocols.Gdata
{
    public class GdataContactsAccountConfiguration : AccountConfiguration
    {
        public override string ProtocolName => "Google Contacts";

        public override AccountType AccountType => AccountType.Contacts;
    }
}
