using System;
using System.IO;
using System.Net;
using System.Text;
using MailClient.Storage.Application.Snippet;
using MailClient.Storage.Application.Template;

namespace MailClient.UI.Mail.Composing
{
    /// <summary>Writes the document a new message starts with.</summary>
    public static class Utils
    {
        /// <summary>The id of the element that holds the signature in a composed document.</summary>
        public const string SignatureElementId = "em_signature";

        /// <summary>
        /// An HTML document with the composer's style sheet: the template's text, bodyHtml, then
        /// the signature in its own element (and the program's line under it when
        /// appendEmSignature).
        /// </summary>
        public static Stream GetDocumentWithTemplateAndSignature(Template template, Snippet signature, string bodyHtml, Func<MailCssType, string> cssProvider, bool appendEmSignature)
        {
            var html = new StringBuilder();
            html.Append("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><style>");
            html.Append(cssProvider(MailCssType.Composer));
            if (!string.IsNullOrEmpty(signature?.Styles))
                html.Append(signature.Styles);
            html.Append("</style></head><body>");
            html.Append(template?.Body ?? "<p><br></p>");
            html.Append(bodyHtml ?? string.Empty);
            html.Append("<div id=\"").Append(SignatureElementId).Append("\">");
            if (signature != null)
                html.Append(signature.Body);
            html.Append("</div>");
            if (appendEmSignature)
                html.Append("<p>").Append(WebUtility.HtmlEncode(BrandingUtils.ShortBrandName)).Append("</p>");
            html.Append("</body></html>");

            var stream = new MemoryStream();
            byte[] bytes = Encoding.UTF8.GetBytes(html.ToString());
            stream.Write(bytes, 0, bytes.Length);
            return stream;
        }
    }
}
