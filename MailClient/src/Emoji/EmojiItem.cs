namespace MailClient.Emoji
{
    /// <summary>A standard emoji: its name (as typed between colons), its characters, and how often it is used (Priority, higher first).</summary>
    public class EmojiItem
    {
        public EmojiItem(string name, string characters, int priority)
        {
            Name = name;
            Characters = characters;
            Priority = priority;
        }

        public string Name { get; }

        public string Characters { get; }

        public int Priority { get; }

        public override string ToString() => ":" + Name + ":";
    }
}
