using System.Threading.Tasks;

namespace MailClient.Utils
{
    /// <summary>A task completed from outside, with no result (TaskCompletionSource of later frameworks).</summary>
    public class TaskCompletionSource
    {
        private readonly TaskCompletionSource<object> source = new TaskCompletionSource<object>();

        /// <summary>The task, completed by TrySetResult.</summary>
        public Task Task => source.Task;

        public bool TrySetResult() => source.TrySetResult(null);
    }
}
