using System;

namespace MailClient
{
    public static class NullableExtensions
    {
        /// <summary>The value itself; a null value is a fault of the program and throws.</summary>
        public static T EnsureNotNull<T>(this T value) where T : class
        {
            return value ?? throw new InvalidOperationException("A " + typeof(T).Name + " value is missing.");
        }
    }
}
