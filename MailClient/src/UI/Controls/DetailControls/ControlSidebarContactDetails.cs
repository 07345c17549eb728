using MailClient.Mail;
using MailClient.Storage.Application.Contact;

namespace MailClient.UI.Controls.DetailControls
{
    /// <summary>
    /// The balloon of a person shown in a mail: the contact's name (the address's own name for
    /// someone who is not a contact) and the address.
    /// </summary>
    public class ControlSidebarContactDetails : ControlBalloonTextDetail
    {
        private readonly MailAddress address;

        public ControlSidebarContactDetails(MailAddress address)
        {
            this.address = address;
            LimitLeftColumnWidth = false;
        }

        /// <summary>The address the balloon is shown for.</summary>
        public MailAddress Address => address;

        /// <summary>The contact shown; null for someone who is not a contact.</summary>
        public ContactItem Contact => Value as ContactItem;

        public override void SetValue(object value)
        {
            base.SetValue(value);
            var contact = value as ContactItem;
            Caption = contact?.Caption ?? (string.IsNullOrEmpty(address?.Name) ? address?.Address : address.Name) ?? string.Empty;
            Text = address?.Address ?? string.Empty;
        }
    }
}
