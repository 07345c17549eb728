/*
 * Puts a list of rules on the clipboard under a private key, together with a text form. The text
 * form has each rule's name, then for UI-editable rules the plain text of its preview, then a
 * blank line. IsRuleDataObject and GetRules read the list back by the same key.
 */
using System.Collections.Generic;
using MailClient.Filters.UserRules;
using MailClient.HtmlConversion;
using MailClient.UI.Forms;
using MailClient.Utils.Text;

namespace MailClient.UI.DataObjects
{
    internal class RuleDataObject : BaseDataObject
    {
        private const string DataObjectKey = "UIRules";

        private RuleDataObject(IEnumerable<UIRule> items)
        {
            // The stored value must stay a List<UIRule>, because GetRules reads it back with an
            // "as" cast to that type.
            SetData(DataObjectKey, new List<UIRule>(items));

            var resultBuilder = new System.Text.StringBuilder();
            foreach(var item in items)
            {
                var ruleTextBuilder = StringBuilderCache.Acquire();
                // The preview HTML is built for every rule, with null as the second argument, even
                // though only editable rules use it.
                wizardRule.BuildRulePreviewHtml(item, null, ruleTextBuilder);
                
                resultBuilder.AppendLine(item.name);
                if(item.CanBeEditedInUI)
                    resultBuilder.AppendLine(HtmlConversion.HtmlConversion.MakePlainTextWithoutLinks(ruleTextBuilder.GetStringAndRelease(), false).Trim());
                resultBuilder.AppendLine();
            }
            SetText(resultBuilder.ToString());
        }

        public static RuleDataObject Create(IEnumerable<UIRule> items)
        {
            return new RuleDataObject(items);
        }

        public static bool IsRuleDataObject(System.Windows.Forms.IDataObject dataObject)
        {
            if (dataObject.GetDataPresent(DataObjectKey))
                return true;
            return false;
        }

        public static IEnumerable<UIRule> GetRules(System.Windows.Forms.IDataObject dataObject)
        {
            // A missing key or a value of another type gives null, so the iterator yields nothing;
            // nothing is read until enumeration starts.
            List<UIRule>? items = dataObject.GetData(DataObjectKey) as List<UIRule>;
            if (items is not null)
            {
                foreach (UIRule item in items)
                    yield return item;
            }
        }
    }
}
