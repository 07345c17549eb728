namespace MailClient.Utils
{
    public static class StringExtensions
    {
        /// <summary>Whether the string is null or empty (string.IsNullOrEmpty).</summary>
        public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);
    }
}
