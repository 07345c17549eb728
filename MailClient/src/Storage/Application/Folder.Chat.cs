using System;
using MailClient.Storage.Application.IM;
using MailClient.Storage.IM.Query;
using MailClient.Storage.Query;
using MailClient.Storage.Views;

namespace MailClient.Storage.Application
{
    public partial class Folder
    {
        private ChatMessageItemCollection chatMessageItems;

        /// <summary>Which of its chat account's messages the folder shows (a filtered folder: those its query matches).</summary>
        internal Func<IMMessage, bool> ChatFilter { get; private set; } = message => true;

        /// <summary>The chat messages of its account (a chat account's) the folder shows.</summary>
        public ChatMessageItemCollection ChatMessageItems => chatMessageItems ?? (chatMessageItems = new ChatMessageItemCollection(this));

        /// <summary>Its chat messages, oldest first, told as they are kept in or taken out of the history.</summary>
        public ICollectionView<IMMessage> CreateChatMessageView(IUIDispatcher dispatcher) => new ChatMessageView(ChatMessageItems, dispatcher);

        /// <summary>A filtered folder of source shows the chat messages of source the query matches (a query for mail only: none).</summary>
        private void SetChatFilter(Folder source, QueryCondition query)
        {
            var sourceFilter = source.ChatFilter;
            ChatFilter = message => sourceFilter(message) && query is IIMMessageQuery chatQuery && chatQuery.Matches(message);
        }
    }
}
