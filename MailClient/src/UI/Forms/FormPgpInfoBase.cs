/*
 * Base of the encryption and signature info dialogs. Subclasses build one text in their
 * constructor call, and this class shows it above a Close button in an auto-sized window.
 * DescribeKey turns a key id into a readable name for them.
 */
using System.Windows.Forms;

namespace MailClient.UI.Forms
{
    /// <summary>A dialog that tells about an OpenPGP message: its text and Close.</summary>
    public class FormPgpInfoBase : BorderlessBaseForm
    {
        protected FormPgpInfoBase(string caption, string text)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(12);
            var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill };
            // The label wraps at 460 pixels, and its bottom margin of 12 keeps it apart from the
            // button.
            layout.Controls.Add(new Label { Text = text, AutoSize = true, MaximumSize = new System.Drawing.Size(460, 0), Margin = new Padding(3, 3, 3, 12) });
            // Close returns Cancel and is also the CancelButton, so Escape closes the dialog too.
            var close = new Button { Text = Resources.UI.Forms.Close, DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right };
            layout.Controls.Add(close);
            Controls.Add(layout);
            CancelButton = close;
        }

        /// <summary>The key's first user id, or its id when the key is not known.</summary>
        protected static string DescribeKey(long keyId)
        {
            var certificate = Program.SecurityManager?.FindPgpCertificateByKeyId(keyId, MailClient.Security.PgpCertificateFindOptions.IncludeSubkeys);
            // An unknown key, or no security manager, shows the id as 16 hex digits: key id 0x1234
            // gives 0000000000001234.
            return certificate?.FriendlyName ?? string.Format(Resources.Security_base.UnknownKey, keyId.ToString("X16"));
        }
    }
}
