using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MailClient.Accounts;

namespace MailClient.Storage.Application.IM
{
    /// <summary>
    /// The chat messages a folder of a chat account shows: those of the account's history (all its
    /// conversations) the folder's query matches, oldest first.
    /// </summary>
    public class ChatMessageItemCollection : IEnumerable<IMMessage>
    {
        private readonly Folder folder;

        public ChatMessageItemCollection(Folder folder)
        {
            this.folder = folder;
        }

        /// <summary>The folder's account's history; null for an account that is no chat account.</summary>
        private IMHistory History => folder.Account is IIMAccount account ? new IMHistory(account) : null;

        /// <summary>Whether the message is the folder's: of its account, and matched by its query.</summary>
        public bool Contains(IMMessage message)
        {
            return folder.Account is IIMAccount account && message.AccountId == account.Configuration.ConfigurationUID && folder.ChatFilter(message);
        }

        /// <summary>The message of the id; with ignoreFolderQuery, any of the account's history, not only those the folder shows.</summary>
        public IMMessage FindItemByUniqueId(string uniqueId, bool ignoreFolderQuery = false)
        {
            return (ignoreFolderQuery ? All() : this).FirstOrDefault(m => m.UniqueId == uniqueId);
        }

        /// <summary>Takes the message out of the history.</summary>
        public void Remove(IMMessage message)
        {
            History?.Remove(message.ChannelUin, message.UniqueId);
        }

        private IEnumerable<IMMessage> All() => History?.GetAllMessages().OrderBy(m => m.Time) ?? Enumerable.Empty<IMMessage>();

        public IEnumerator<IMMessage> GetEnumerator() => All().Where(folder.ChatFilter).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
