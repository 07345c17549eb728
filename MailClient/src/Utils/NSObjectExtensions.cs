/*
 * Reads and writes typed values on a key-value node. GetValue fetches the stored object, unwraps a
 * Nullable target type, and hands both to FromNSObject, which picks a conversion by the stored
 * kind and the wanted type. SetValue sends the value through ToNSObject, which chooses the stored
 * kind from the runtime type. IsNumber is shared by both directions. Parse, overflow and cast
 * failures during a read end as defaultValue, so a badly stored value never throws out of
 * GetValue.
 */
using System;
using System.Globalization;
using System.Linq;
using Foundation;

namespace MailClient.Utils
{
    /// <summary>
    /// Typed reads and writes of the values under string keys of a key-value node (the user
    /// defaults or one of their dictionaries). Strings, booleans, numbers, enums (as numbers),
    /// DateTime and string[] are stored as NSString, NSNumber, NSDate and NSArray.
    /// </summary>
    public static class NSObjectExtensions
    {
        /// <summary>
        /// The value under the key as T. A missing key, or a value that can't be read as T, gives
        /// defaultValue. A number stored as text (or text as a number) is converted, as the user
        /// defaults' own typed getters do.
        /// </summary>
        public static T GetValue<T>(this NSObject node, string key, T defaultValue)
        {
            NSObject value = node.ValueForKey((NSString)key);
            // Nullable targets are matched by their underlying type, so T = int? is converted as
            // Int32, and the boxed result still casts back to int?.
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                object result = FromNSObject(value, type);
                // A null result means a missing key or a kind/type pairing that FromNSObject does
                // not handle; both give defaultValue.
                return result == null ? defaultValue : (T)result;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
            {
                // For example, text "abc" read as int throws FormatException, and 300 read as byte
                // throws OverflowException; each yields defaultValue.
                return defaultValue;
            }
        }

        /// <summary>Stores the value under the key; null removes the key.</summary>
        public static void SetValue<T>(this NSObject node, string key, T value)
        {
            node.SetValueForKey(ToNSObject(value), (NSString)key);
        }

        private static object FromNSObject(NSObject value, Type type)
        {
            // Case order matters: string and bool targets are tested before enums and other
            // numbers for each stored kind.
            switch (value)
            {
                case null:
                    return null;
                case NSString text when type == typeof(string):
                    return text.ToString();
                case NSString text when type == typeof(bool):
                    // As the user defaults read booleans from text: YES, true or a non-zero number.
                    string s = text.ToString().Trim();
                    // For example, " yes " is trimmed and gives true, "2" gives true, and "0.0" or
                    // "no" gives false.
                    return s.Equals("YES", StringComparison.OrdinalIgnoreCase) || s.Equals("true", StringComparison.OrdinalIgnoreCase)
                        || (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) && d != 0);
                case NSString text when type.IsEnum:
                    // Only numeric text is accepted; an enum name such as "Red" throws
                    // FormatException, which GetValue turns into defaultValue.
                    return Enum.ToObject(type, long.Parse(text.ToString(), CultureInfo.InvariantCulture));
                case NSString text when IsNumber(type):
                    // Text is parsed as a double and then converted, so "3.7" read as int rounds
                    // to 4.
                    return Convert.ChangeType(double.Parse(text.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
                case NSNumber number when type == typeof(string):
                    // A whole number is written without a fraction: a stored 5.0 gives "5", while
                    // 2.5 gives "2.5".
                    return Convert.ToString(number.Int64Value == number.DoubleValue ? (object)number.Int64Value : number.DoubleValue, CultureInfo.InvariantCulture);
                case NSNumber number when type == typeof(bool):
                    return number.BoolValue;
                case NSNumber number when type.IsEnum:
                    return Enum.ToObject(type, number.Int64Value);
                case NSNumber number when type == typeof(double) || type == typeof(float) || type == typeof(decimal):
                    // Fractional targets read DoubleValue so the fraction is kept.
                    return Convert.ChangeType(number.DoubleValue, type, CultureInfo.InvariantCulture);
                case NSNumber number when IsNumber(type):
                    // Integer targets read Int64Value; a value out of range for the target type
                    // (300 for byte) throws OverflowException and becomes defaultValue.
                    return Convert.ChangeType(number.Int64Value, type, CultureInfo.InvariantCulture);
                case NSDate date when type == typeof(DateTime):
                    return (DateTime)date;
                case NSArray array when type == typeof(string[]):
                    NSObject[] items = Enumerable.Range(0, (int)array.Count).Select(i => array.GetItem<NSObject>((nuint)i)).ToArray();
                    // All items must be strings or the whole array is rejected (null, so
                    // defaultValue); an empty array gives an empty string[].
                    return items.All(item => item is NSString) ? items.Select(item => item.ToString()).ToArray() : null;
                default:
                    // Any other pairing, such as an NSDate read as string, gives null and so
                    // defaultValue.
                    return null;
            }
        }

        private static NSObject ToNSObject(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case string text:
                    return new NSString(text);
                case bool flag:
                    return NSNumber.FromBoolean(flag);
                // Enums are caught here before the default branch, so they are stored as their
                // integer value rather than by name.
                case Enum e:
                    return NSNumber.FromInt64(Convert.ToInt64(e, CultureInfo.InvariantCulture));
                case double _:
                case float _:
                case decimal _:
                    // Decimal is stored as a double and can lose digits.
                    return NSNumber.FromDouble(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                case DateTime time:
                    return (NSDate)time;
                case string[] texts:
                    return NSArray.FromNSObjects(texts.Select(t => (NSObject)new NSString(t)).ToArray());
                default:
                    if (IsNumber(value.GetType()))
                    {
                        // Integer types are stored as Int64; a UInt64 above long.MaxValue throws
                        // OverflowException in Convert.ToInt64.
                        return NSNumber.FromInt64(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                    }
                    // Types with no mapping, such as List<string>, are rejected rather than
                    // stored.
                    throw new ArgumentException(value.GetType().Name + " values can't be stored in the user defaults.", nameof(value));
            }
        }

        /// <summary>
        /// Floating types count as numbers here for text parsing; ToNSObject reaches this only for
        /// integer types, because floats are matched earlier.
        /// </summary>
        private static bool IsNumber(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }
    }
}
