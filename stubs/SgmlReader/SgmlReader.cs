// Stands in for the SGML reader library's SgmlReader: HTML read forward as nodes (elements, end
// tags, text), without building a document, as the program reads clipboard HTML.
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;

namespace Sgml
{
    /// <summary>Reads the HTML of InputStream node by node: Read moves to the next one, NodeType and Name tell what it is.</summary>
    public class SgmlReader : IDisposable
    {
        private static readonly Regex nodePattern = new Regex(
            @"\G(?:(?<comment><!--.*?-->)|(?<decl><![^>]*>|<\?[^>]*>)|</(?<end>[A-Za-z][\w:.-]*)\s*>|<(?<start>[A-Za-z][\w:.-]*)(?<attributes>(?:[^>""']|""[^""]*""|'[^']*')*)>|(?<text>[^<]+)|(?<lt><))",
            RegexOptions.Singleline | RegexOptions.Compiled);

        private string html;
        private int position;
        private string pendingEnd;

        /// <summary>The document type the input is read as ("HTML").</summary>
        public string DocType { get; set; }

        /// <summary>Whether the input is a fragment rather than a whole document.</summary>
        public bool Fragment { get; set; }

        public TextReader InputStream { get; set; }

        public XmlNodeType NodeType { get; private set; } = XmlNodeType.None;

        /// <summary>The element's name (lower case), for elements and end elements; empty for text.</summary>
        public string Name { get; private set; } = string.Empty;

        /// <summary>The text, for a text node (entities decoded).</summary>
        public string Value { get; private set; } = string.Empty;

        public bool Read()
        {
            if (html == null)
                html = InputStream?.ReadToEnd() ?? string.Empty;
            if (pendingEnd != null)
            {
                set(XmlNodeType.EndElement, pendingEnd, string.Empty);
                pendingEnd = null;
                return true;
            }
            while (position < html.Length)
            {
                var m = nodePattern.Match(html, position);
                if (!m.Success)
                    break;
                position += m.Length;
                if (m.Groups["comment"].Success || m.Groups["decl"].Success)
                    continue;
                if (m.Groups["end"].Success)
                {
                    set(XmlNodeType.EndElement, m.Groups["end"].Value.ToLowerInvariant(), string.Empty);
                    return true;
                }
                if (m.Groups["start"].Success)
                {
                    string name = m.Groups["start"].Value.ToLowerInvariant();
                    set(XmlNodeType.Element, name, string.Empty);
                    if (m.Groups["attributes"].Value.TrimEnd().EndsWith("/", StringComparison.Ordinal))
                        pendingEnd = name;
                    return true;
                }
                string text = m.Groups["text"].Success ? m.Groups["text"].Value : "<";
                if (text.Trim().Length == 0)
                    continue;
                set(XmlNodeType.Text, string.Empty, HttpUtility.HtmlDecode(text));
                return true;
            }
            set(XmlNodeType.None, string.Empty, string.Empty);
            return false;
        }

        public void Dispose()
        {
            InputStream?.Dispose();
        }

        private void set(XmlNodeType nodeType, string name, string value)
        {
            NodeType = nodeType;
            Name = name;
            Value = value;
        }
    }
}
