/*
 * Turns a list of messages into printable lines in two stages. The constructor flattens each mail
 * into paragraphs: bold header label lines, a blank line, then the body's lines. A blank line, a
 * rule of underscores and another blank line separate one mail from the next. The body is
 * MailView's best display text, with HTML turned into plain text. GetLines then wraps the kept
 * paragraphs with a measuring function the caller supplies, so it can run again for another width.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MailClient.Mail;

namespace MailClient.Printing.Mail
{
    /// <summary>
    /// What is printed of messages: for each its header fields (From, To, Cc, Date, Subject,
    /// attachments) and its body as text, laid out in lines that fit a page's width.
    /// </summary>
    public class MailPrintContent
    {
        /// <summary>One line of a page: its text and whether it is a field's label line (drawn bold).</summary>
        public class Line
        {
            public Line(string text, bool bold)
            {
                Text = text;
                Bold = bold;
            }

            public string Text { get; }

            public bool Bold { get; }
        }

        /// <summary>
        /// Each entry is one paragraph: GetLines may split it into several lines but never joins
        /// two entries.
        /// </summary>
        private readonly List<(string Text, bool Bold)> paragraphs = new List<(string, bool)>();

        public MailPrintContent(IEnumerable<IMail> mails)
        {
            bool first = true;
            foreach (IMail mail in mails)
            {
                // The separator goes only between mails, never before the first.
                if (!first)
                {
                    paragraphs.Add((string.Empty, false));
                    paragraphs.Add((new string('_', 40), false));
                    paragraphs.Add((string.Empty, false));
                }
                first = false;
                AddMail(mail);
            }
        }

        private void AddMail(IMail mail)
        {
            IMailEnvelope envelope = mail.Envelope;
            // From is always printed; a null sender leaves the label and a space.
            paragraphs.Add((Resources.Printing_base.PrintFrom + " " + envelope.From?.ToDisplayString(), true));
            if (envelope.To?.Count > 0)
                paragraphs.Add((Resources.Printing_base.PrintTo + " " + envelope.To.ToDisplayString(), true));
            if (envelope.CC?.Count > 0)
                paragraphs.Add((Resources.Printing_base.PrintCc + " " + envelope.CC.ToDisplayString(), true));
            // DateTime.MinValue marks no date, so no Date line is printed; "F" is the culture's
            // full date and time pattern.
            if (envelope.OriginationDate != DateTime.MinValue)
                paragraphs.Add((Resources.Printing_base.PrintDate + " " + envelope.OriginationDate.ToString("F"), true));
            paragraphs.Add((Resources.Printing_base.PrintSubject + " " + envelope.Subject, true));
            var view = new MailClient.Mail.MailView(mail);
            // Each attachment is named by its DisplayName, else its FileName, and empty names are
            // dropped; linked resources are not listed.
            var attachments = view.Attachments.Select(a => a.DisplayName ?? a.FileName).Where(n => !string.IsNullOrEmpty(n)).ToList();
            if (attachments.Count > 0)
                paragraphs.Add((Resources.Printing_base.PrintAttachments + " " + string.Join(", ", attachments), true));
            paragraphs.Add((string.Empty, false));
            // false, because data: URLs for inline images would add no printable text.
            IDisplayInformation body = view.GetBestDisplayInformation(false);
            string text;
            // StreamReader's default UTF-8 matches the UTF-8 stream that DisplayInformation
            // returns.
            using (var reader = new StreamReader(body.ContentStream))
                text = reader.ReadToEnd();
            if (body.ContentType.StartsWith("text/html", StringComparison.OrdinalIgnoreCase))
                text = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(text);
            // CRLF becomes LF and the text is split there, so each source line becomes one
            // paragraph.
            foreach (string line in text.Replace("\r\n", "\n").Split('\n'))
                paragraphs.Add((line, false));
        }

        /// <summary>The text as lines no wider than width, measured by measure (text, bold).</summary>
        public List<Line> GetLines(Func<string, bool, double> measure, double width)
        {
            var lines = new List<Line>();
            foreach (var (text, bold) in paragraphs)
            {
                // An empty paragraph yields one empty line, which keeps its vertical space.
                if (text.Length == 0)
                {
                    lines.Add(new Line(string.Empty, bold));
                    continue;
                }
                string current = string.Empty;
                // Splitting on single spaces turns a run of spaces into empty words, so those
                // spaces survive in the joined candidate.
                foreach (string word in text.Split(' '))
                {
                    string candidate = current.Length == 0 ? word : current + " " + word;
                    // A word joins the current line when the line still fits with it.
                    if (measure(candidate, bold) <= width || current.Length == 0 && measure(word, bold) <= width)
                    {
                        current = candidate;
                        continue;
                    }
                    // The full line is emitted, and the word that did not fit starts the next one.
                    if (current.Length > 0)
                        lines.Add(new Line(current, bold));
                    current = word;
                    // A word wider than the page is cut where it stops fitting.
                    while (current.Length > 1 && measure(current, bold) > width)
                    {
                        // Drops one character at a time to find the longest prefix that fits, but
                        // keeps at least one character so each pass makes progress. Where width
                        // fits five characters, "abcdefgh" gives "abcde", then "fgh".
                        int fit = current.Length - 1;
                        while (fit > 1 && measure(current.Substring(0, fit), bold) > width)
                            fit--;
                        lines.Add(new Line(current.Substring(0, fit), bold));
                        current = current.Substring(fit);
                    }
                }
                // The last line of a paragraph is always added, even when it is empty.
                lines.Add(new Line(current, bold));
            }
            return lines;
        }
    }
}
