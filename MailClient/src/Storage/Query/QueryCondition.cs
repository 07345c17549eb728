using MailClient.Storage.Application.Mail;

namespace MailClient.Storage.Query
{
    /// <summary>
    /// A condition that items of the store are selected by.
    /// </summary>
    public abstract class QueryCondition
    {
        public abstract bool Matches(MailItem item);
    }
}
