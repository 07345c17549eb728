/*
 * Tracks the contacts who are currently typing and shows their names in a label, rewriting the
 * text whenever that set changes. An add or remove that leaves the set unchanged leaves the text
 * alone.
 */
using MailClient.Common.UI.Controls;
using MailClient.Contact;
using MailClient.Resources.UI;
using System.Collections.Generic;
using System.Linq;

namespace MailClient.UI.Controls.Chat
{
    /// <summary>
    /// Handles the typing indicator label displayed in the chat UI.
    /// </summary>
    public class ControlTypingLabel
    {
        private readonly LabelEx label;
        /// <summary>
        /// Kept in arrival order without duplicates, because AddTypingUser checks Contains before
        /// adding.
        /// </summary>
        private readonly List<IContact> typingContacts = new();

        public ControlTypingLabel(LabelEx label)
        {
            this.label = label;
        }

        public void AddTypingUser(IContact contact)
        {
            if (!this.typingContacts.Contains(contact))
            {
                this.typingContacts.Add(contact);
                this.UpdateText();
            }
        }

        public void RemoveTypingUser(IContact contact)
        {
            if (this.typingContacts.Remove(contact))
            {
                this.UpdateText();
            }
        }

        public void ClearTyping()
        {
            this.typingContacts.Clear();
            this.label.Text = string.Empty;
        }

        private void UpdateText()
        {
            // One contact uses the singular format and two or more use the plural, with FileAs
            // names joined as "Ann, Bob".
            string typingText = typingContacts.Count == 1 ?
                Controls_base.UserIsTyping :
                Controls_base.UsersAreTyping;

            this.label.Text = typingContacts.Count > 0 ?
                string.Format(typingText, string.Join(", ", typingContacts.Select(c => c.FileAs))) :
                string.Empty;
        }
    }
}
