using System.IO;
using System.Text;
using System.Windows.Forms;
using MailClient.Mail;

namespace MailClient.UI.Forms
{
    /// <summary>A mail's source (its header fields and body as sent), or its header fields only, as text.</summary>
    public class formSource : BorderlessBaseForm
    {
        private readonly TextBox textSource = new TextBox
        {
            Multiline = true,
            ReadOnly = true,
            ScrollBars = ScrollBars.Both,
            WordWrap = false,
            Dock = DockStyle.Fill,
            Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9f),
        };

        private formSource(string title, string source)
        {
            Text = title;
            Size = new System.Drawing.Size(720, 560);
            StartPosition = FormStartPosition.CenterScreen;
            textSource.Text = source.Replace("\r\n", "\n").Replace("\n", "\r\n");
            Controls.Add(textSource);
        }

        /// <summary>The source shown.</summary>
        public string SourceText => textSource.Text;

        /// <summary>A window with the mail's source; null for no mail.</summary>
        public static formSource CreateMailSourceView(IMail mail)
        {
            if (mail?.MimeMessage == null)
                return null;
            using (var stream = new MemoryStream())
            {
                mail.MimeMessage.WriteTo(stream);
                return new formSource(string.Format(Resources.UI.Forms.SourceOf, mail.Envelope.Subject), Encoding.UTF8.GetString(stream.ToArray()));
            }
        }

        /// <summary>A window with the mail's header fields; null for no mail.</summary>
        public static formSource CreateMailHeaderView(IMail mail)
        {
            if (mail?.MimeMessage == null)
                return null;
            using (var stream = new MemoryStream())
            {
                mail.MimeMessage.Headers.WriteTo(stream);
                mail.MimeMessage.Body?.Headers.WriteTo(stream);
                return new formSource(string.Format(Resources.UI.Forms.HeaderOf, mail.Envelope.Subject), Encoding.UTF8.GetString(stream.ToArray()));
            }
        }
    }
}
