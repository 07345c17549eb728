using System.Text;

namespace MailClient.Utils.Text
{
    /// <summary>
    /// One string builder per thread, used again instead of a new one for each short string.
    /// </summary>
    public static class StringBuilderCache
    {
        private const int MaxCachedCapacity = 4096;

        [System.ThreadStatic]
        private static StringBuilder cached;

        /// <summary>An empty builder: the thread's cached one when it is free, else a new one.</summary>
        public static StringBuilder Acquire(int capacity = 16)
        {
            var builder = cached;
            if (builder != null && capacity <= builder.Capacity)
            {
                cached = null;
                builder.Clear();
                return builder;
            }
            return new StringBuilder(capacity);
        }

        /// <summary>The builder's text; the builder goes back to the cache (unless it has grown large).</summary>
        public static string GetStringAndRelease(this StringBuilder builder)
        {
            string text = builder.ToString();
            if (builder.Capacity <= MaxCachedCapacity)
                cached = builder;
            return text;
        }
    }
}
