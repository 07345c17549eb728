/*
 * Settings of an entry of type None: it carries no mail, calendar, contacts or chat.
 */
using MailClient.Accounts;

namespace MailClient.Protocols.Gdata
{
    public class GdataSettingsAccountConfiguration : AccountConfiguration
    {
        public override string ProtocolName => "Google Settings";

        public override AccountType AccountType => AccountType.None;
    }
}
