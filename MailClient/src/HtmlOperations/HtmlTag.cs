using System;
using System.Collections.Generic;

namespace MailClient.HtmlOperations
{
    /// <summary>A start tag met while rewriting HTML: its name and attributes (which a handler may change), or its removal.</summary>
    public class HtmlTag
    {
        public HtmlTag(string name, IEnumerable<KeyValuePair<string, string>> attributes)
        {
            Name = name;
            foreach (var attribute in attributes)
                Attributes[attribute.Key] = attribute.Value;
        }

        /// <summary>The tag's name, lower case.</summary>
        public string Name { get; }

        /// <summary>The attributes by name (names compare without case); values decoded.</summary>
        public Dictionary<string, string> Attributes { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Set to leave the tag out of the result.</summary>
        public bool Remove { get; set; }

        /// <summary>Whether a handler changed the attributes (the tag is then written anew).</summary>
        public bool Changed { get; set; }
    }
}
