using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MailClient.Mail;
using MailClient.Storage.Application.Contact;

namespace MailClient.UI.Controls.Compose
{
    /// <summary>
    /// A recipients field of the composer (To, CC, BCC): the addresses as text, "Name
    /// &lt;address&gt;" parted by commas, and a button inside it on the right (ContainedControl).
    /// </summary>
    public class ControlRecipientsTextBox : UserControl
    {
        private readonly System.Windows.Forms.TextBox textBox = new System.Windows.Forms.TextBox();

        public ControlRecipientsTextBox()
        {
            textBox.Dock = DockStyle.Fill;
            textBox.BorderStyle = BorderStyle.FixedSingle;
            ContainedControl.Dock = DockStyle.Right;
            ContainedControl.Width = 70;
            Controls.Add(textBox);
            Controls.Add(ContainedControl);
            Height = textBox.PreferredHeight;
        }

        /// <summary>The button shown inside the field.</summary>
        public Button ContainedControl { get; } = new Button();

        public override string Text
        {
            get => textBox.Text;
            set => textBox.Text = value;
        }

        /// <summary>The addresses written in the field.</summary>
        public List<MailAddress> MailAddresses
        {
            get
            {
                var result = new List<MailAddress>();
                foreach (string part in textBox.Text.Split(','))
                    if (!string.IsNullOrWhiteSpace(part) && MailAddress.TryCreate(part.Trim(), out MailAddress address))
                        result.Add(address);
                return result;
            }
        }

        /// <summary>Adds the address at the end, unless it is empty or already there.</summary>
        public void AddMailAddress(MailAddress address, bool select = false, bool focus = false)
        {
            if (address == null || string.IsNullOrEmpty(address.Address))
                return;
            if (MailAddresses.Any(a => string.Equals(a.Address, address.Address, System.StringComparison.OrdinalIgnoreCase)))
                return;

            string text = string.IsNullOrEmpty(address.Name) ? address.Address : address.Name.Replace(",", " ").Replace("\"", "") + " <" + address.Address + ">";
            textBox.Text = string.IsNullOrWhiteSpace(textBox.Text) ? text : textBox.Text.TrimEnd().TrimEnd(',') + ", " + text;
            if (focus)
                textBox.Focus();
        }

        public void AddMailAddresses(IEnumerable<MailAddress> addresses)
        {
            foreach (MailAddress address in addresses)
                AddMailAddress(address);
        }

        /// <summary>Adds the contact's e-mail address.</summary>
        public void AddContact(ContactItem contact, bool focus)
        {
            if (contact.PrimaryEmail != null)
                AddMailAddress(contact.PrimaryEmail.Email, false, focus);
        }
    }
}
