/*
 * Builds the text of the encryption dialog and hands it to FormPgpInfoBase, which shows it above a
 * Close button.
 */
using System;
using System.Linq;
using MailClient.Resources;
using MailClient.Security;

namespace MailClient.UI.Forms
{
    /// <summary>The keys an OpenPGP message was encrypted for.</summary>
    public class FormEncryptionInfo : FormPgpInfoBase
    {
        /// <summary>
        /// For OpenPGP, a message with no recipient key ids reads NotEncrypted; otherwise
        /// EncryptedFor comes first, then one line per key id, which DescribeKey turns into a user
        /// id or a hex id.
        /// </summary>
        public FormEncryptionInfo(PGPDecodedMessage message, string senderAddress)
            : base(Security_base.EncryptionInformation, message.RecipientKeyIds.Count == 0
                ? Security_base.NotEncrypted
                : Security_base.EncryptedFor + Environment.NewLine + string.Join(Environment.NewLine, message.RecipientKeyIds.Select(DescribeKey)))
        {
        }

        /// <summary>The certificates an S/MIME message was encrypted for.</summary>
        public FormEncryptionInfo(EncryptionInfo encryption)
            : base(Security_base.EncryptionInformation, encryption == null || encryption.Recipients.Count == 0
                ? Security_base.NotEncrypted
                : Security_base.EncryptedFor + Environment.NewLine + string.Join(Environment.NewLine, encryption.Recipients))
        {
        }
    }
}
