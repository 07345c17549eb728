namespace MailClient.Filters.UserRules
{
    /// <summary>A rule kept in the data folder: its kind and the rule itself as XML (a serialized UIRule).</summary>
    public class LocalRule
    {
        public RuleType Type { get; set; }

        public string ComposeRuleXml { get; set; }
    }
}
