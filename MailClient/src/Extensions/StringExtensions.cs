namespace MailClient.Extensions
{
    public static class StringExtensions
    {
        /// <summary>Whether the string is null, empty or only white space.</summary>
        public static bool IsNullOrEmptyOrWhitespace(this string value) => string.IsNullOrWhiteSpace(value);
    }
}
