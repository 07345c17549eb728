/*
 * Wraps a list of chat messages as a mail-like display item that the message detail view can
 * render. The constructor turns the messages into one HTML page, grouping consecutive messages
 * from the same side under a single time and caption. It packs that page into a
 * multipart/alternative MIME tree with a placeholder envelope dated by the first message, then
 * sets Mail and View from it. Translation holds translation state that the behavior handler reads
 * and changes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MailClient.HtmlOperations;
using MailClient.Mail;
using MailClient.Storage.Application;
using MailClient.Streams;
using MailClient.UI.Mail;
using MailClient.UI.Mail.Composing;
using MailClient.Utils;

namespace MailClient.UI.Controls.ControlMessageDetail;

public partial class IMMessageDisplayInfo : MessageDisplayInfo
{
    /// <summary>
    /// Stored as given and enumerated several times (First, the loop, and later the handler), so a
    /// lazy sequence is re-run on each pass.
    /// </summary>
    private readonly IEnumerable<ICommunicationItem> messages;

    public override MessageDisplayInfoType MessageDisplayInfoType => MessageDisplayInfoType.IMMessage;
    public IEnumerable<ICommunicationItem> Messages => messages;

    /// <summary>
    /// Dummy. Needed to match all the requirements.
    /// </summary>
    public override MailClient.Mail.IMail Mail
    {
        get;
    }

    public IMMessageDisplayInfo(ControlMessageDetail owner, string name, IEnumerable<ICommunicationItem> messages)
    {
        Owner = owner;
        this.messages = messages;

        // We are generating a dummy mail for view purposes.
        MailEnvelope envelope = new MailEnvelope(messages.First().Date, string.Empty,
            MailAddress.Invalid, MailAddress.Invalid, MailAddress.Invalid,
            new MailAddressCollection(), new MailAddressCollection(), new MailAddressCollection(),
            new MessageIdCollection(), new MessageIdCollection(), new MessageId());

        // The writer is not disposed, so the stream stays open for the MIME part that reads it.
        ScatteredMemoryStream stream = new ScatteredMemoryStream();
        StreamWriter writer = new StreamWriter(stream);
        writer.Write("<html><head><style type=\"text/css\">");
        writer.Write(MailCss.GetCssText(MailCssType.Plain));
        writer.Write(@"body { font-size: 10pt; font-family: Segoe UI, Helvetica, Tahoma; padding: 0 15px 15px 15px; margin: 3px; word-wrap:break-word; line-height: 140% } ");
        writer.Write(@".time { float:right; color: #999999; top: 5px; position: relative; font-size: 7pt } ");
        writer.Write(@".summary { margin-top : 5px; margin-bottom: 5px } ");
        writer.Write(@".caption { font-weight: bold; margin-top : 10px; margin-bottom: 5px } ");
        writer.Write("</style></head>");
        writer.Write("<body>");

        // Starts as null, so the first message always opens a group. For example, incoming,
        // incoming, outgoing gives the contact's name before the first, no header before the
        // second, and "You" before the third.
        bool? isIncomingLast = null;

        foreach (var msg in messages)
        {
            if (isIncomingLast != msg.IsIncoming)
            {
                writer.Write(string.Format("<div class='time'>{0}</div>",
                    DateTimeUtils.ToShortTimeString(msg.Date.ToLocalTime())));

                if (msg.IsIncoming)
                {
                    // The contact name is escaped, while the "You" resource below is written as it
                    // is.
                    writer.Write(string.Format("<div class='caption'>{0}</div>", HtmlConversion.HtmlConversion.HtmlEscape(name)));
                }
                else
                {
                    writer.Write(string.Format("<div class='caption'>{0}</div>", Resources.UI.Forms.You));
                }
            }

            // Each summary passes through the emoticon, link, e-mail and line-ending filters to
            // become HTML.
            var html = NestedFilter.FilterToHtml(msg.Summary,
                new Emoticons.Emoticons.EmoticonsNestedFilter(owner), NestedFilter.HtmlLinksNestedFilter, NestedFilter.EmailsNestedFilter, NestedFilter.LineEndingsNestedFilter);
            writer.Write(string.Format("<div class='summary'>{0}</div>", html));

            isIncomingLast = msg.IsIncoming;
        }



        writer.Write("</body></html>");
        // Flush moves the buffered text into the stream before the MIME part takes it; without it
        // the page would be cut short.
        writer.Flush();
        var sectionBody = new MailComposer.MimePart(stream)
        {
            MediaType = "text/html",
            CharSet = "utf-8",
            ContentTransferEncoding = ContentTransferEncoding.Base64
        };
        // The outer part carries no content of its own; it only holds the HTML part as its single
        // subpart.
        var body = new MailComposer.MimePart(Stream.Null)
        {
            MediaType = "multipart/alternative"
        };
        body.Subparts.Add(sectionBody);
        Mail = new MailComposer(envelope, body);

        // The view is built from the finished Mail, so Mail must be assigned first.
        View = new MailView(Mail, null);
    }

    /// <summary>
    /// Translation object containing all information about translation of this
    /// object.
    /// </summary>
    public MailClient.UI.Mail.ITranslation Translation
    {
        get; set;
    }
}
