using System;
using System.IO;
using System.Net;

namespace MailClient.Storage.Application.Snippet
{
    /// <summary>A named piece of HTML put into messages (a quick text or signature), with its styles.</summary>
    public class Snippet
    {
        public Snippet()
        {
        }

        public Snippet(SnippetType type, string name, string body, string styles = null)
        {
            Type = type;
            Name = name;
            Body = body;
            Styles = styles;
        }

        /// <summary>Names the snippet among those kept (Program.Snippets.GetByUniqueId).</summary>
        public Guid UniqueId { get; set; } = Guid.NewGuid();

        public SnippetType Type { get; set; }

        public string Name { get; set; }

        /// <summary>Its HTML.</summary>
        public string Body { get; set; }

        /// <summary>The CSS its HTML uses; null or empty for none.</summary>
        public string Styles { get; set; }

        /// <summary>Writes it as an HTML document, its styles in the head.</summary>
        public void WriteHtml(TextWriter writer)
        {
            writer.Write("<!DOCTYPE html>\r\n<html>\r\n<head>\r\n<meta charset=\"utf-8\">\r\n<title>");
            writer.Write(WebUtility.HtmlEncode(Name ?? string.Empty));
            writer.Write("</title>\r\n");
            if (!string.IsNullOrEmpty(Styles))
                writer.Write("<style>\r\n" + Styles + "\r\n</style>\r\n");
            writer.Write("</head>\r\n<body>\r\n");
            writer.Write(Body ?? string.Empty);
            writer.Write("\r\n</body>\r\n</html>\r\n");
        }

        public override string ToString() => Name;
    }
}
