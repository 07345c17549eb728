namespace MailClient.Utils
{
    public static class StringExtensions
    {
        /// <summary>Whether the string is null or empty (string.IsNullOrEmpty).</summary>
        public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

        /// <summary>Splits at the separator (string.Split(string, StringSplitOptions) of later frameworks).</summary>
        public static string[] Split(this string value, string separator, System.StringSplitOptions options) => value.Split(new[] { separator }, options);

        /// <summary>Splits at the separator (string.Split(string) of later frameworks).</summary>
        public static string[] Split(this string value, string separator) => value.Split(new[] { separator }, System.StringSplitOptions.None);

        /// <summary>Whether the string is null, empty or only white space (string.IsNullOrWhiteSpace).</summary>
        public static bool IsNullOrEmptyOrWhitespace(this string value) => string.IsNullOrWhiteSpace(value);
    }
}
