namespace MailClient.QuickActions
{
    /// <summary>A named set of steps run on items at once.</summary>
    public class QuickAction
    {
        public QuickAction(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString() => Name;
    }
}
