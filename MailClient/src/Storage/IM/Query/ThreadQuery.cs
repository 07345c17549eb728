/*
 * Selects the chat messages of one thread by their exact thread name; as a query condition for
 * mail it matches nothing.
 */
using MailClient.Storage.Application.IM;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Query;

namespace MailClient.Storage.IM.Query
{
    /// <summary>The replies of a thread.</summary>
    public class ThreadQuery : QueryCondition, IIMMessageQuery
    {
        public ThreadQuery(string thread)
        {
            Thread = thread;
        }

        public string Thread { get; }

        /// <summary>
        /// The string comparison is ordinal and case-sensitive, so a null Thread matches only
        /// messages whose thread is null too.
        /// </summary>
        public bool Matches(IMMessage message) => message.Thread == Thread;

        /// <summary>A mail is no chat message.</summary>
        public override bool Matches(MailItem item) => false;
    }
}
