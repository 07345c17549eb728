using System;

namespace MailClient
{
    public static class NullableExtensions
    {
        /// <summary>The value; an InvalidOperationException when it is null.</summary>
        public static T EnsureNotNull<T>(this T value) where T : class
        {
            return value ?? throw new InvalidOperationException("A value that must be there is missing: " + typeof(T).Name + ".");
        }

        /// <summary>Whether there is a value: not null.</summary>
        public static bool IsSet<T>(this T value) where T : class => value != null;
    }
}
