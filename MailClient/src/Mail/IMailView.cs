using System.Collections.Generic;
using System.IO;

namespace MailClient.Mail
{
    /// <summary>A message taken apart for showing: its body, its attachments and the resources its HTML uses.</summary>
    public interface IMailView
    {
        /// <summary>The files attached to the message.</summary>
        IEnumerable<Attachment> Attachments { get; }

        /// <summary>The parts the HTML body shows by their Content-ID (images...).</summary>
        IEnumerable<Attachment> LinkedResources { get; }

        /// <summary>The whole message as it is written (an .eml file's text); a new stream each time.</summary>
        Stream Stream { get; }

        /// <summary>The body to show: the HTML one when there is one, else the plain text.</summary>
        IDisplayInformation GetBestDisplayInformation(bool includeInlines);
    }
}
