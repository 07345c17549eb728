using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace MailClient.Filters.UserRules
{
    /// <summary>The user's rules, kept in rules.json in the data folder.</summary>
    public class UserRuleStore
    {
        public const string FileName = "rules.json";

        private readonly string path;

        public UserRuleStore(string dataFolder)
        {
            path = Path.Combine(dataFolder, FileName);
        }

        /// <summary>Keeps the rule after the others.</summary>
        public void Add(LocalRule rule)
        {
            var rules = new List<LocalRule>(GetRules()) { rule };
            File.WriteAllText(path, JsonSerializer.Serialize(rules, new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>The rules as kept now; none without the file.</summary>
        public IReadOnlyList<LocalRule> GetRules()
        {
            return File.Exists(path) ? JsonSerializer.Deserialize<List<LocalRule>>(File.ReadAllText(path)) ?? new List<LocalRule>() : new List<LocalRule>();
        }
    }
}
