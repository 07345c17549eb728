using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace MailClient.VObject
{
    /// <summary>
    /// A BEGIN:NAME ... END:NAME object of the vCard family (vCard, vNote, iCalendar), with its
    /// properties and the objects inside it.
    /// </summary>
    public class VComponent
    {
        public VComponent(string name)
        {
            Name = name.ToUpperInvariant();
        }

        public string Name { get; }

        public List<VProperty> Properties { get; } = new List<VProperty>();

        public List<VComponent> Components { get; } = new List<VComponent>();

        /// <summary>The value of the first property of the name; null without one.</summary>
        public string GetValue(string name)
        {
            return Properties.FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase))?.Value;
        }

        /// <summary>Sets the first property of the name (adds it); null removes every one of that name.</summary>
        public void SetValue(string name, string value)
        {
            var property = Properties.FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (value == null)
                Properties.RemoveAll(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            else if (property == null)
                Properties.Add(new VProperty(name, value));
            else
                property.Value = value;
        }

        /// <summary>The date and time (UTC) the first property of the name gives; null without one or when unreadable.</summary>
        public DateTime? GetDateTime(string name)
        {
            string value = GetValue(name);
            return value != null && DateTime.TryParseExact(value, new[] { "yyyyMMdd'T'HHmmss'Z'", "yyyyMMdd'T'HHmmss", "yyyyMMdd" }, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var date) ? date : null;
        }

        /// <summary>Sets the first property of the name to the time in UTC (yyyyMMddTHHmmssZ); null removes it.</summary>
        public void SetDateTime(string name, DateTime? value)
        {
            SetValue(name, value?.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture));
        }

        /// <summary>The object as text, lines ended by CRLF.</summary>
        public string Compose()
        {
            var text = new StringBuilder();
            ComposeTo(text);
            return text.ToString();
        }

        private void ComposeTo(StringBuilder text)
        {
            text.Append("BEGIN:").Append(Name).Append("\r\n");
            foreach (var property in Properties)
                text.Append(property.Compose()).Append("\r\n");
            foreach (var component in Components)
                component.ComposeTo(text);
            text.Append("END:").Append(Name).Append("\r\n");
        }

        /// <summary>
        /// The top-level objects of a text; each is made by create from its name (a VComponent
        /// when it gives none). Folded lines are joined; lines outside an object are skipped.
        /// </summary>
        public static List<VComponent> Parse(string text, Func<string, VComponent> create = null)
        {
            var result = new List<VComponent>();
            var open = new Stack<VComponent>();
            foreach (var line in Unfold(text))
            {
                if (line.StartsWith("BEGIN:", StringComparison.OrdinalIgnoreCase))
                {
                    string name = line.Substring(6).Trim();
                    var component = create?.Invoke(name.ToUpperInvariant()) ?? new VComponent(name);
                    if (open.Count > 0)
                        open.Peek().Components.Add(component);
                    else
                        result.Add(component);
                    open.Push(component);
                }
                else if (line.StartsWith("END:", StringComparison.OrdinalIgnoreCase))
                {
                    if (open.Count > 0)
                        open.Pop();
                }
                else if (open.Count > 0 && VProperty.Parse(line) is VProperty property)
                    open.Peek().Properties.Add(property);
            }
            return result;
        }

        private static IEnumerable<string> Unfold(string text)
        {
            string current = null;
            using var reader = new StringReader(text ?? string.Empty);
            for (string line; (line = reader.ReadLine()) != null;)
            {
                if (current != null && line.Length > 0 && (line[0] == ' ' || line[0] == '\t'))
                {
                    current += line.Substring(1);
                    continue;
                }
                if (!string.IsNullOrWhiteSpace(current))
                    yield return current;
                current = line;
            }
            if (!string.IsNullOrWhiteSpace(current))
                yield return current;
        }
    }
}
