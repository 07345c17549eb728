namespace MailClient.IM
{
    /// <summary>
    /// A reaction (an emoji) one user put on a message.
    /// </summary>
    public class ItemReaction
    {
        public ItemReaction(string name, string userUin)
        {
            Name = name;
            UserUin = userUin;
        }

        /// <summary>The emoji's short name (as "thumbsup"); the emoji itself when it has none.</summary>
        public string Name { get; }

        public string UserUin { get; }

        /// <summary>The picture of a custom emoji; null for a standard one.</summary>
        public string CustomUrl { get; set; }

        public string ShortName => Name;

        /// <summary>The skin tone of the emoji (1 to 5); 0 for none.</summary>
        public int SkinTone { get; set; }
    }
}
