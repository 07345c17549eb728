using MailClient.Filters.UserRules;

namespace MailClient.Filters
{
    /// <summary>The rules mail is filtered with: the user's, kept in the data folder.</summary>
    public class MailFilterManager
    {
        public MailFilterManager(string dataFolder)
        {
            UserRules = new UserRuleStore(dataFolder);
        }

        public UserRuleStore UserRules { get; }
    }
}
