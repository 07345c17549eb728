/*
 * IMAP settings that differ from their base only in the protocol name shown.
 */
using MailClient.Accounts;

namespace MailClient.Protocols.Imap
{
    public class IceWarpDelegatedImapAccountConfiguration : ImapAccountConfiguration
    {
        public override string ProtocolName => "IceWarp IMAP (delegated)";
    }
}
