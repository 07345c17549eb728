using MailClient.Storage.Query;

namespace MailClient.Storage.Filter
{
    /// <summary>A named condition a list is narrowed by (a quick filter).</summary>
    public class Filter
    {
        public Filter(QueryCondition query, string name)
        {
            Query = query;
            Name = name;
        }

        public QueryCondition Query { get; }

        public string Name { get; }

        public override string ToString() => Name;
    }
}
