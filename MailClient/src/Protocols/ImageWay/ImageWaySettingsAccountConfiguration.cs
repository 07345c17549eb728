/*
 * Settings of an entry of type None, told apart only by its protocol name.
 */
using MailClient.Accounts;

namespace MailClient.Protocols.ImageWay
{
    public class ImageWaySettingsAccountConfiguration : AccountConfiguration
    {
        public override string ProtocolName => "ImageWay";

        public override AccountType AccountType => AccountType.None;
    }
}
