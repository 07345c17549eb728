using MailClient.Storage.Application.IM;

namespace MailClient.Storage.IM.Query
{
    /// <summary>A condition chat messages of the history are selected by.</summary>
    public interface IIMMessageQuery
    {
        bool Matches(IMMessage message);
    }
}
