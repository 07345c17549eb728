/*
 * Lists a mail's properties as name-value rows in a two-column list with no header. The envelope
 * rows always come first. A stored mail then adds its folder, received date, size and flags.
 */
using System.Windows.Forms;
using MailClient.Mail;
using MailClient.Storage.Application.Mail;

namespace MailClient.UI.Forms
{
    /// <summary>A mail's properties: subject, sender, recipients, dates, size, and for a stored mail its folder and state.</summary>
    public class FormMessageProperties : BorderlessBaseForm
    {
        private readonly ListView list = new ListView { View = View.Details, Dock = DockStyle.Fill, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.None };

        public FormMessageProperties(IMail mail)
        {
            Text = Resources.UI.Forms.Properties;
            Size = new System.Drawing.Size(520, 360);
            StartPosition = FormStartPosition.CenterParent;
            list.Columns.Add(string.Empty, 140);
            list.Columns.Add(string.Empty, 340);
            Controls.Add(list);
            var envelope = mail.Envelope;
            Add(Resources.UI.Forms.Subject, envelope.Subject);
            Add(Resources.UI.Forms.From, envelope.From.ToDisplayString());
            Add(Resources.UI.Forms.To, envelope.To.ToString());
            Add(Resources.UI.Forms.Date, envelope.OriginationDate.ToLocalTime().ToString());
            Add(Resources.UI.Forms.MessageIdCaption, envelope.MessageId.Id);
        }

        /// <summary>
        /// Chaining to the IMail constructor first keeps the envelope rows above the stored-mail
        /// rows.
        /// </summary>
        public FormMessageProperties(MailItem mail)
            : this((IMail)mail)
        {
            // A mail with no folder gets an empty value instead of a failure.
            Add(Resources.UI.Forms.Folder, mail.Folder?.DisplayPath ?? string.Empty);
            Add(Resources.UI.Forms.Received, mail.ReceivedDate.ToString());
            // The size is the stored message length, formatted by SizeToString.
            Add(Resources.UI.Forms.Size, MailClient.Utils.BaseTextHelpers.SizeToString(mail.Message.Length, false));
            Add(Resources.UI.Forms.Flags, mail.Flags.ToString());
        }

        /// <summary>The properties shown: name and value.</summary>
        public ListView.ListViewItemCollection Items => list.Items;

        private void Add(string name, string value)
        {
            // A null value becomes an empty cell, so every row fills both columns.
            list.Items.Add(new ListViewItem(new[] { name, value ?? string.Empty }));
        }
    }
}
