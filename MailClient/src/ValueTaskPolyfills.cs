namespace System.Threading.Tasks
{
    /// <summary>
    /// ValueTask.FromResult, which .NET Framework 4.8's ValueTask lacks.
    /// </summary>
    internal static class ValueTaskPolyfills
    {
        extension(ValueTask)
        {
            public static ValueTask<TResult> FromResult<TResult>(TResult result) => new ValueTask<TResult>(result);
        }
    }
}
