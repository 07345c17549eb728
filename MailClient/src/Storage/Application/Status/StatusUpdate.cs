using System.Threading;

namespace MailClient.Storage.Application.Status
{
    /// <summary>Tokens that tell apart the parts reporting the progress of work.</summary>
    public static class StatusUpdate
    {
        private static int lastToken;

        /// <summary>A token not given before in this run.</summary>
        public static int GetNextToken() => Interlocked.Increment(ref lastToken);
    }
}
