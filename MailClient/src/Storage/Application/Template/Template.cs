using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Serialization;
using MailClient.Attachments;

namespace MailClient.Storage.Application.Template
{
    /// <summary>A message to start new messages from: its subject, recipients, HTML body and files.</summary>
    public class Template
    {
        /// <summary>Names the template among those kept (Program.Templates.GetByUniqueId).</summary>
        public Guid UniqueId { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        public string Subject { get; set; }

        /// <summary>The recipients as written ("Ann &lt;ann@example.com&gt;, bob@example.com").</summary>
        public string To { get; set; }

        public string Cc { get; set; }

        public string Bcc { get; set; }

        /// <summary>Its HTML body.</summary>
        public string Body { get; set; }

        public List<TemplateAttachment> Attachments { get; set; } = new List<TemplateAttachment>();

        /// <summary>Its files, as attachments.</summary>
        [JsonIgnore]
        public IEnumerable<IAttachment> AllAttachments => Attachments.Select(a => (IAttachment)new MailClient.Mail.Attachment(a.FileName, a.Content));

        /// <summary>
        /// Its body as an HTML document; with withHeaderFields, its subject and recipients are
        /// listed above the body (the HTML export keeps them that way; a message keeps them as
        /// header fields).
        /// </summary>
        public string ToHtml(bool withHeaderFields)
        {
            var html = new StringBuilder();
            html.Append("<!DOCTYPE html>\r\n<html>\r\n<head>\r\n<meta charset=\"utf-8\">\r\n<title>");
            html.Append(WebUtility.HtmlEncode(Name ?? string.Empty));
            html.Append("</title>\r\n</head>\r\n<body>\r\n");
            if (withHeaderFields)
            {
                html.Append("<table>\r\n");
                foreach (var (label, value) in new[] { ("Subject", Subject), ("To", To), ("Cc", Cc), ("Bcc", Bcc) })
                    if (!string.IsNullOrEmpty(value))
                        html.Append("<tr><th align=\"left\">" + label + ":</th><td>" + WebUtility.HtmlEncode(value) + "</td></tr>\r\n");
                html.Append("</table>\r\n<hr>\r\n");
            }
            html.Append(Body ?? string.Empty);
            html.Append("\r\n</body>\r\n</html>\r\n");
            return html.ToString();
        }

        public override string ToString() => Name;
    }
}
