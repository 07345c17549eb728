using System.Threading;
using MailClient.Storage.Application.Conversation;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Query;
using MailClient.Storage.Views;

namespace MailClient.Storage.Application
{
    /// <summary>Something whose items a list shows: a folder.</summary>
    public interface IViewProvider
    {
        /// <summary>Its messages grouped into conversations, kept up to date with the store.</summary>
        ICollectionView<ConversationItem> CreateConversationView(IUIDispatcher dispatcher, CancellationToken cancellationToken, ViewModifiers viewModifiers, params SortField[] sortFields);

        /// <summary>Its messages, kept up to date with the store.</summary>
        ICollectionView<MailItem> CreateMailView(IUIDispatcher dispatcher, CancellationToken cancellationToken, ViewModifiers viewModifiers, params SortField[] sortFields);
    }
}
