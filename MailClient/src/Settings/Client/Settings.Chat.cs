namespace MailClient.Settings.Client
{
    public partial class Settings
    {
        /// <summary>Enter sends the chat message being written (Shift+Enter starts a new line); otherwise Ctrl+Enter sends it.</summary>
        public bool SendMessageOnEnter { get; set => Store(ref field, value); } = true;

        /// <summary>Typing ':' and a name offers the emoji of that name in a chat.</summary>
        public bool UseChatEmojiSuggestions { get; set => Store(ref field, value); } = true;

        /// <summary>Emoji are offered only once two characters follow the ':'.</summary>
        public bool ChatEmojiSuggestionsRequireTwoCharacters { get; set => Store(ref field, value); }

        /// <summary>How long the passphrase of end-to-end encrypted chats is remembered.</summary>
        public MailClient.Security.PassphraseStoragePolicy ChatEndToEndPassphraseRemember { get; set => Store(ref field, value); } = MailClient.Security.PassphraseStoragePolicy.Always;
    }
}
