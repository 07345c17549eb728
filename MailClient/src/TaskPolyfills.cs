namespace System.Threading.Tasks
{
    /// <summary>
    /// Task.IsCompletedSuccessfully, which .NET Framework 4.8 lacks: the task ran to completion
    /// (neither faulted nor cancelled).
    /// </summary>
    internal static class TaskPolyfills
    {
        extension(Task task)
        {
            public bool IsCompletedSuccessfully => task.Status == TaskStatus.RanToCompletion;
        }
    }
}
