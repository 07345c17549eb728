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
