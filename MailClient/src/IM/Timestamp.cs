using System;

namespace MailClient.IM
{
    /// <summary>A moment as Unix time (seconds since 1970-01-01 UTC), as the chat page keeps message times.</summary>
    public readonly struct Timestamp
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private Timestamp(long totalSeconds)
        {
            TotalSeconds = totalSeconds;
        }

        public long TotalSeconds { get; }

        /// <summary>The moment of the time (a local or unspecified time is taken as UTC when not local).</summary>
        public static Timestamp Parse(DateTime time) => new Timestamp((long)Math.Floor((time.ToUniversalTime() - Epoch).TotalSeconds));

        public DateTime ToDateTime() => Epoch.AddSeconds(TotalSeconds);
    }
}
