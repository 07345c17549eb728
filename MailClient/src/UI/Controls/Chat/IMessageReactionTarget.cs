using System.Threading.Tasks;
using MailClient.IM;

namespace MailClient.UI.Controls.Chat
{
    /// <summary>What a reaction balloon reacts through: the chat view of the message.</summary>
    public interface IMessageReactionTarget
    {
        /// <summary>Adds the reaction to the message (takes it away when it is the user's already).</summary>
        Task AddMessageReaction(IIMMessage message, string emojiCode);
    }
}
