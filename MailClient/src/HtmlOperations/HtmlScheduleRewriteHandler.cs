using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MailClient.Mail;

namespace MailClient.HtmlOperations
{
    /// <summary>
    /// Makes a message's HTML fit an event's or a task's description: its images shown from the
    /// message's own parts (src="cid:...") are put in as data: URLs, or left out.
    /// </summary>
    public class HtmlScheduleRewriteHandler : IHtmlRewriterHandler
    {
        public enum HtmlScheduleRewriteHandlerMode
        {
            /// <summary>The images that show the message's parts are left out.</summary>
            Discard,

            /// <summary>They are kept, their content put in the HTML (base64).</summary>
            ConvertToBase64
        }

        private readonly IEnumerable<Attachment> linkedResources;
        private readonly HtmlScheduleRewriteHandlerMode mode;

        public HtmlScheduleRewriteHandler(IEnumerable<Attachment> linkedResources, HtmlScheduleRewriteHandlerMode mode)
        {
            this.linkedResources = linkedResources ?? Enumerable.Empty<Attachment>();
            this.mode = mode;
        }

        public void HandleTag(HtmlTag tag)
        {
            if (!tag.Attributes.TryGetValue("src", out string src) || !src.StartsWith("cid:", StringComparison.OrdinalIgnoreCase))
                return;
            if (mode == HtmlScheduleRewriteHandlerMode.Discard)
            {
                tag.Remove = true;
                return;
            }
            string contentId = src.Substring(4);
            Attachment resource = linkedResources.FirstOrDefault(r => string.Equals(r.ContentId?.Trim('<', '>'), contentId, StringComparison.OrdinalIgnoreCase));
            if (resource == null)
            {
                tag.Remove = true;
                return;
            }
            using (Stream content = resource.ContentStream)
            using (var copy = new MemoryStream())
            {
                content.CopyTo(copy);
                tag.Attributes["src"] = "data:" + resource.ContentType + ";base64," + Convert.ToBase64String(copy.ToArray());
            }
            tag.Changed = true;
        }
    }
}
