/*
 * Adds static char-separator Join overloads to the string type through a C# extension block. The
 * block sits in namespace System, so calls such as string.Join(',', parts) compile wherever System
 * is imported. Each overload turns the char into a one-character string and calls the matching
 * string-separator Join.
 */
namespace System
{
    /// <summary>
    /// The string.Join overloads taking a char separator, which .NET Framework 4.8 lacks.
    /// </summary>
    internal static class StringPolyfills
    {
        extension(string)
        {
            public static string Join(char separator, string[] value, int startIndex, int count)
            {
                return string.Join(separator.ToString(), value, startIndex, count);
            }

            public static string Join(char separator, System.Collections.Generic.IEnumerable<string> values)
            {
                return string.Join(separator.ToString(), values);
            }

            public static string Join<T>(char separator, System.Collections.Generic.IEnumerable<T> values)
            {
                return string.Join(separator.ToString(), values);
            }
        }
    }
}
