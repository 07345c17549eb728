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
    }
}
