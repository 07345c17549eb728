/*
 * IMAP settings that differ from their base only in the protocol name shown.
 */
using MailClient.Accounts;

namespace MailClient.Protocols.Imap
{
    public class IceWarpPublicFolderImapAccountConfiguration : ImapAccountConfiguration
    {
        public override string ProtocolName => "IceWarp IMAP (public folders)";
    }
}
