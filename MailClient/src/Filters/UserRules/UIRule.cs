using System.Collections.Generic;

namespace MailClient.Filters.UserRules
{
    /// <summary>
    /// A message rule as the rule wizard shows it: the messages it acts on (from any of the people,
    /// with any of the words in the subject; all the conditions given) and what it does to them.
    /// </summary>
    public class UIRule
    {
        public string name { get; set; }

        /// <summary>Addresses of the senders the rule acts on; none: any sender.</summary>
        public List<string> From { get; } = new List<string>();

        /// <summary>Words of the subject the rule acts on; none: any subject.</summary>
        public List<string> SubjectWords { get; } = new List<string>();

        /// <summary>The folder the messages are moved to; null: they stay.</summary>
        public string MoveToFolder { get; set; }

        public bool MarkAsRead { get; set; }

        /// <summary>False for a rule the wizard can't show (a server's rule with parts it doesn't know).</summary>
        public bool CanBeEditedInUI { get; set; } = true;

        /// <summary>Whether the rule looks at the sender (its From entries).</summary>
        public bool fromPeople => From.Count > 0;

        /// <summary>The senders the rule looks at: addresses, or domains written "@domain".</summary>
        public string[] fromPeopleData => From.ToArray();

        /// <summary>The rule as XML, as LocalRule.ComposeRuleXml keeps it.</summary>
        public string Serialize()
        {
            using (var writer = new System.IO.StringWriter())
            {
                new System.Xml.Serialization.XmlSerializer(typeof(UIRule)).Serialize(writer, this);
                return writer.ToString();
            }
        }

        /// <summary>The rule written as XML (LocalRule.ComposeRuleXml).</summary>
        public static UIRule Deserialize(string xml)
        {
            using (var reader = new System.IO.StringReader(xml))
                return (UIRule)new System.Xml.Serialization.XmlSerializer(typeof(UIRule)).Deserialize(reader);
        }
    }
}
