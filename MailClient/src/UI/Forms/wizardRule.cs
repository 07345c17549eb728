using System.Collections.Generic;
using System.Net;
using System.Text;
using MailClient.Filters.UserRules;

namespace MailClient.UI.Forms
{
    /// <summary>The rule wizard's text: the preview of a rule that it shows under its choices.</summary>
    public class wizardRule
    {
        /// <summary>
        /// Makes a rule that moves the mail of these senders into a folder the user picks, shows
        /// it and keeps it among the user's rules when the user agrees.
        /// </summary>
        public static void ShowWizard(System.Windows.Forms.IWin32Window parent, MailClient.Accounts.IServerRulesAccount account, IEnumerable<MailClient.Mail.MailAddress> addresses)
        {
            var rule = new UIRule();
            foreach (var address in addresses)
                rule.From.Add(address.Address);
            if (rule.From.Count == 0)
                return;
            rule.name = string.Join(", ", rule.From);

            using (var frm = new formSelectFolder(formSelectFolder.LastSelectedMailFolder, MailClient.Storage.Application.FolderType.Inbox, false, false))
            {
                if (frm.ShowDialog(parent) != System.Windows.Forms.DialogResult.OK || frm.SelectedFolder == null)
                    return;
                rule.MoveToFolder = frm.SelectedFolder.Path;
            }

            var html = new StringBuilder();
            BuildRulePreviewHtml(rule, null, html);
            if (MailClient.Common.UI.MessageBox.Show(parent, MailClient.HtmlConversion.HtmlConversion.MakePlainTextFromHtml(html.ToString()), rule.name,
                System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK)
                Program.MailFilterManager.UserRules.Add(new LocalRule { Type = RuleType.User, ComposeRuleXml = rule.Serialize() });
        }

        /// <summary>
        /// Writes the rule as HTML: its conditions, then its actions, a line each. The values are
        /// links (href: linkPrefix, "#" without one, then the part's name) that lead to their choice.
        /// </summary>
        public static void BuildRulePreviewHtml(UIRule rule, string linkPrefix, StringBuilder html)
        {
            string Part(string format, string part, string value) =>
                string.Format(WebUtility.HtmlEncode(format), "<a href='" + WebUtility.HtmlEncode((linkPrefix ?? "#") + part) + "'>" + WebUtility.HtmlEncode(value) + "</a>");
            var conditions = new List<string>();
            if (rule.From.Count > 0)
                conditions.Add(Part(Resources.UI.Forms.FromAHrefWizardRuleFromPeople2, "from", string.Join("; ", rule.From)));
            if (rule.SubjectWords.Count > 0)
                conditions.Add(Part(Resources.UI.Forms.WithAHrefWizardRuleWordsInSubject2, "subject", string.Join("; ", rule.SubjectWords)));
            var actions = new List<string>();
            if (rule.MoveToFolder != null)
                actions.Add(Part(Resources.UI.Forms.MoveToAHrefWizardRule2, "move", rule.MoveToFolder));
            if (rule.MarkAsRead)
                actions.Add(WebUtility.HtmlEncode(Resources.UI.Forms.RuleTextMarkAsRead));
            string and = "<br>" + WebUtility.HtmlEncode(Resources.UI.Forms.RuleTextAnd) + " ";
            html.Append(string.Join(and, conditions));
            if (conditions.Count > 0 && actions.Count > 0)
                html.Append("<br>");
            html.Append(string.Join(and, actions));
        }
    }
}
