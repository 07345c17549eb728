/*
 * Reads and writes one content line. Parse splits a line at its first colon outside quotes into a
 * name, parameters and a raw value, and Compose joins them back and folds the result. The value
 * stays escaped in RawValue, and Value undoes the escapes when read and adds them when set.
 */
using System.Collections.Generic;
using System.Linq;

namespace MailClient.VObject
{
    /// <summary>
    /// One content line of a vCard, vNote or iCalendar object: NAME;PARAM=VALUE:value.
    /// </summary>
    public class VProperty
    {
        public VProperty(string name, string value, IDictionary<string, string> parameters = null)
        {
            Name = name.ToUpperInvariant();
            // This goes through the Value setter, so a null value leaves RawValue empty. Parse
            // then overwrites RawValue with the line's text.
            Value = value;
            Parameters = new Dictionary<string, string>(parameters ?? new Dictionary<string, string>(), System.StringComparer.OrdinalIgnoreCase);
        }

        public string Name { get; }

        /// <summary>The value as the line gives it (a structured value's parts parted by semicolons, text escaped).</summary>
        public string RawValue { get; set; }

        /// <summary>The value as text: backslash escapes undone.</summary>
        public string Value
        {
            get
            {
                var value = new System.Text.StringBuilder();
                for (int i = 0; i < RawValue.Length; i++)
                {
                    // A backslash takes the next character as it is, and n or N becomes a line
                    // break: raw a\,b\nc reads as a,b, a line break, then c. A backslash at the
                    // very end is kept.
                    if (RawValue[i] == '\\' && i + 1 < RawValue.Length)
                    {
                        char next = RawValue[++i];
                        value.Append(next == 'n' || next == 'N' ? '\n' : next);
                    }
                    else
                        value.Append(RawValue[i]);
                }
                return value.ToString();
            }
            // Backslashes are doubled first so that the escapes added after them are not doubled
            // again. CRLF becomes LF before LF is escaped, so a Windows line break gives a single
            // \n.
            set => RawValue = (value ?? string.Empty).Replace("\\", "\\\\").Replace("\r\n", "\n").Replace("\n", "\\n").Replace(",", "\\,").Replace(";", "\\;");
        }

        public Dictionary<string, string> Parameters { get; }

        internal string Compose()
        {
            string line = Name + string.Concat(Parameters.Select(p => ";" + p.Key + (p.Value == null ? string.Empty : "=" + p.Value))) + ":" + RawValue;
            // Lines are folded at 75 characters, each following part starting with a space.
            var folded = new System.Text.StringBuilder();
            // Each part is 74 characters, so a continuation line with its leading space is 75: a
            // 160-character line gives parts of 74, 74 and 12.
            for (int i = 0; i < line.Length; i += 74)
                folded.Append(i == 0 ? string.Empty : "\r\n ").Append(line, i, System.Math.Min(74, line.Length - i));
            return folded.ToString();
        }

        internal static VProperty Parse(string line)
        {
            // A line with no colon outside quotes gives null.
            int colon = IndexOutsideQuotes(line, ':');
            if (colon < 0)
                return null;
            var head = line.Substring(0, colon).Split(';');
            var parameters = new Dictionary<string, string>();
            foreach (var parameter in head.Skip(1))
            {
                // Parameters without a name are gathered into TYPE, separated by commas:
                // TEL;WORK;VOICE gives TYPE=WORK,VOICE.
                int equals = parameter.IndexOf('=');
                // vCard 2.1 gives a type without its name ("TEL;WORK:").
                if (equals < 0)
                    parameters["TYPE"] = parameters.TryGetValue("TYPE", out var type) ? type + "," + parameter : parameter;
                else
                    parameters[parameter.Substring(0, equals)] = parameter.Substring(equals + 1).Trim('"');
            }
            string name = head[0];
            // A group prefix ("item1.EMAIL") is not part of the name.
            if (name.Contains('.'))
                name = name.Substring(name.LastIndexOf('.') + 1);
            // RawValue is set after the constructor, so the value keeps its escapes as they came.
            return new VProperty(name, null, parameters) { RawValue = line.Substring(colon + 1) };
        }

        private static int IndexOutsideQuotes(string text, char c)
        {
            // Each double quote toggles the state, so a character between a pair of quotes is
            // passed over.
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '"')
                    quoted = !quoted;
                else if (text[i] == c && !quoted)
                    return i;
            }
            return -1;
        }
    }
}
