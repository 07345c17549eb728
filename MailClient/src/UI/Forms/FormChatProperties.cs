/*
 * Shows a dialog listing a chat channel's member addresses. The constructor builds the list and a
 * Close button that also serves as the cancel button. ShowMembers fills the list from the
 * channel's URIs, shows it modally, and then disposes the form.
 */
using System.Linq;
using System.Windows.Forms;
using MailClient.Contact;
using MailClient.Storage.Application.Contact;

namespace MailClient.UI.Forms
{
    /// <summary>A chat channel's properties: its name and its members (their chat addresses).</summary>
    public class FormChatProperties : Form
    {
        private readonly ListBox members = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

        public FormChatProperties(ContactItem channel)
        {
            Channel = channel;
            Text = channel.Caption;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(320, 360);
            var close = new Button { Text = MailClient.Resources.UI.Forms.Close, DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.Add(members);
            Controls.Add(close);
            CancelButton = close;
        }

        public ContactItem Channel { get; }

        /// <summary>Shows the window (over the owner) with the channel's members listed.</summary>
        public void ShowMembers(IWin32Window owner)
        {
            members.Items.Clear();
            members.Items.AddRange(Channel.URIs.Select(u => (object)u.Url).ToArray());
            ShowDialog(owner);
            // The form is disposed after showing once, so ShowMembers can't be called twice on the
            // same instance.
            Dispose();
        }
    }
}
