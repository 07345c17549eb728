using System;
using System.Threading;
using System.Windows.Forms;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Contact;
using MailClient.VObject;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// A new contact: its name, e-mail address and phone number. Save puts it into the folder
    /// (the default contacts folder of the store), as a drop of contacts does.
    /// </summary>
    public partial class formContact : BorderlessBaseForm
    {
        private readonly Folder folder;

        public formContact(Folder folder)
        {
            this.folder = folder;
            InitializeComponent();
        }

        /// <summary>A window on a new contact of the folder.</summary>
        public static void ShowContactForm(Folder folder)
        {
            new formContact(folder).Show();
        }

        /// <summary>The contact's card: FN, EMAIL and TEL, each only when filled in.</summary>
        private VCard CreateCard()
        {
            var card = new VCard();
            card.FormattedName = text_Name.Text.Trim();
            if (text_Email.Text.Trim().Length > 0)
                card.SetValue("EMAIL", text_Email.Text.Trim());
            if (text_Phone.Text.Trim().Length > 0)
                card.SetValue("TEL", text_Phone.Text.Trim());
            return card;
        }

        private void button_Save_Click(object sender, EventArgs e)
        {
            folder.ContactItems.AddRange(new[] { new ContactItem(CreateCard()) }, CancellationToken.None);
            Close();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
