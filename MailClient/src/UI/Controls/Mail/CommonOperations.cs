using System.Collections.Generic;
using System.Linq;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Conversation;
using MailClient.Storage.Application.Mail;

namespace MailClient.UI.Controls.Mail
{
    /// <summary>
    /// What the message lists show of the items' categories: their names as shown (the name the
    /// category manager keeps for display), joined with commas.
    /// </summary>
    public static class CommonOperations
    {
        /// <summary>The name a category is shown with: its display name, else its own name.</summary>
        public static string LocalizeCategoryName(string name)
        {
            return Program.CategoryManager?.Categories.FirstOrDefault(c => c.Name == name)?.DisplayName ?? name;
        }

        /// <summary>The mail's categories; in a category's folder, that category is left out (all its items have it).</summary>
        public static string GetCategoryDisplayNames(MailItem mail, Folder folder)
        {
            return Join(mail.CategoryNames.Where(n => n != folder?.AssociatedCategoryName));
        }

        /// <summary>The categories of the conversation's mails; in a category's folder, that category is left out.</summary>
        public static string GetCategoryDisplayNames(ConversationItem conversation)
        {
            return Join(conversation.CategoryNames.Where(n => n != conversation.Folder?.AssociatedCategoryName));
        }

        private static string Join(IEnumerable<string> names)
        {
            return string.Join(", ", names.Select(LocalizeCategoryName));
        }
    }
}
