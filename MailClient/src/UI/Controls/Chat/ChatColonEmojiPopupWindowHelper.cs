/*
 * Plugs the chat editor's ':' emoji popup into the shared colon-emoji base. Matching comes from
 * one EmojiSuggestionProvider over EmojiList.All. This class adds the optional two-character
 * minimum, a rendered image, a caption and a priority for each emoji. It also sets the inserted
 * text, which is the emoji's characters with no markup.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MailClient.Emoji;

namespace MailClient.UI.Controls.Chat
{
    /// <summary>The chat editor's list of the standard emoji whose names match what is typed after ':'.</summary>
    internal class ChatColonEmojiPopupWindowHelper : BaseColonEmojiPopupWindowHelper<EmojiItem>
    {
        public ChatColonEmojiPopupWindowHelper(IContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// One provider over the full list is created per helper. The property has no setter, so it
        /// can't be swapped.
        /// </summary>
        public override IEmojiSuggestionProvider<EmojiItem> SuggestionProvider { get; } = new EmojiSuggestionProvider(EmojiList.All);

        public override bool AtLeastTwoCharacters { get; set; }

        /// <summary>The chat account of the conversation whose editor this follows.</summary>
        public MailClient.Accounts.IIMAccount Account { get; set; }

        /// <summary>With AtLeastTwoCharacters, none for a single character.</summary>
        protected override Task<IEnumerable<EmojiItem>> GetSuggestionsAsync(string text, string fallbackText, CancellationToken cancellationToken)
        {
            // For example, with the flag set, one typed character yields nothing, while two or
            // more go to the base matching.
            if (AtLeastTwoCharacters && text.Length < 2)
                return Task.FromResult(Enumerable.Empty<EmojiItem>());
            return base.GetSuggestionsAsync(text, fallbackText, cancellationToken);
        }

        /// <summary>The emoji's characters drawn to fill the size.</summary>
        protected override Image GetEmojiImage(EmojiItem emoji, Size size)
        {
            // The caller owns the returned bitmap, while the graphics and the font are disposed
            // here. The font is 60% of the pixel height, so a 32-pixel image uses a 19.2-pixel
            // font, centred without padding.
            var image = new Bitmap(size.Width, size.Height);
            using (var graphics = Graphics.FromImage(image))
            using (var font = new Font(SystemFonts.DefaultFont.FontFamily, size.Height * 0.6f, GraphicsUnit.Pixel))
                TextRenderer.DrawText(graphics, emoji.Characters, font, new Rectangle(Point.Empty, size), SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            return image;
        }

        protected override string GetEmojiCaption(EmojiItem emoji) => emoji.ToString();

        protected override int GetEmojiPriority(EmojiItem emoji) => emoji.Priority;

        protected override string GetSuggestionHtml(EmojiItem emoji) => emoji.Characters;
    }
}
