/*
 * Lays out one or more messages as lines through MailPrintContent and draws them either into a PDF
 * document with PDFsharp or onto the pages of a System.Drawing print job. Both paths give GetLines
 * a callback that measures text and the usable width, so line wrapping follows the target's own
 * font metrics. The draw loops then stack the lines at 1.2 times the font height and begin a new
 * page when the next line would cross the bottom margin. Before the PDF path makes any font, it
 * installs PDFsharp's process-wide font resolver once, under a lock.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Common.UI.Preview;
using MailClient.Mail;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using Xilium.CefGlue;

namespace MailClient.Printing.Mail
{
    /// <summary>Prints messages (their header fields and their text) on a printer, or into a PDF file through PDFsharp.</summary>
    public static class MailPrinter
    {
        /// <summary>
        /// Point size shared by the regular and bold fonts of both paths; a System.Drawing Font
        /// made from a family and a size also measures in points.
        /// </summary>
        private const double FontSize = 10;

        /// <summary>
        /// Margin on every side of a PDF page, in PDF points (1/72 inch); printing uses the
        /// printer's MarginBounds instead.
        /// </summary>
        private const double Margin = 50;

        /// <summary>
        /// Guards the check-and-set of PDFsharp's global font resolver, so exports running at once
        /// on background threads install it once.
        /// </summary>
        private static readonly object fontLock = new object();

        /// <summary>
        /// Writes the message as a PDF file at path, in the background. The handler (on another
        /// thread) is told the path, or the error; without a handler the file is written at once
        /// and an error is thrown.
        /// </summary>
        public static void PrintToPdf(Control owner, IMail mail, string path, SaveCompletionHandler completionHandler = null)
        {
            // Without a handler the write runs on the caller's thread, and any exception reaches
            // the caller.
            if (completionHandler == null)
            {
                WritePdf(new[] { mail }, path);
                return;
            }
            Task.Run(() =>
            {
                try
                {
                    WritePdf(new[] { mail }, path);
                }
                catch (Exception e)
                {
                    // The handler runs on a thread-pool thread and gets a null path with the
                    // exception; a UI owner has to marshal back to its own thread.
                    completionHandler(null, e);
                    return;
                }
                // Called outside the try, so an exception thrown by the handler itself is not
                // reported back to it as a failed write.
                completionHandler(path, null);
            });
        }

        /// <summary>Prints the message shown in the frame (after the print dialog, or in a preview).</summary>
        public static void PrintWithSelected(IWin32Window owner, IMail mail, bool printPreview, bool translated, CefWebBrowserEx webBrowser, CefFrame frame)
        {
            Print(owner, new[] { mail }, printPreview);
        }

        /// <summary>
        /// Prints the messages shown: all of them one after another for a conversation, else the
        /// selected one (the first when none is).
        /// </summary>
        public static void PrintMultipleWithSelected(IWin32Window owner, IList<IMail> mails, bool printPreview, IMail selected, bool translated, CefWebBrowserEx webBrowser, CefFrame frame, bool useConversations = false)
        {
            // An empty list prints nothing; the fallback below and Print's document name both read
            // mails[0].
            if (mails.Count == 0)
                return;
            Print(owner, useConversations ? mails : new[] { selected ?? mails[0] }, printPreview);
        }

        /// <summary>
        /// Builds the whole PDF in memory and saves it at path; mails must be non-empty, because
        /// the title comes from the first message.
        /// </summary>
        private static void WritePdf(IList<IMail> mails, string path)
        {
            lock (fontLock)
            {
                // The resolver is set only while none is installed, so one set elsewhere in the
                // process is kept.
                if (GlobalFontSettings.FontResolver == null)
                    GlobalFontSettings.FontResolver = new PdfFontResolver();
            }
            var content = new MailPrintContent(mails);
            using (var document = new PdfDocument())
            {
                document.Info.Title = mails[0].Envelope.Subject;
                // PdfFontResolver maps every family to one face, so of these fonts only the
                // regular or bold style decides the face drawn.
                var regular = new XFont("Sans", FontSize, XFontStyleEx.Regular);
                var bold = new XFont("Sans", FontSize, XFontStyleEx.Bold);
                PdfPage page = document.AddPage();
                XGraphics graphics = XGraphics.FromPdfPage(page);
                // Usable width is the page width less both margins: a 595-point-wide page leaves
                // 495 points for text.
                double width = page.Width.Point - 2 * Margin;
                double lineHeight = regular.GetHeight() * 1.2;
                // Wrapping is done once, up front, with the first page's graphics; every page has
                // the same width, so the lines hold for later pages too.
                List<MailPrintContent.Line> lines = content.GetLines((text, isBold) => graphics.MeasureString(text, isBold ? bold : regular).Width, width);
                double y = Margin;
                foreach (MailPrintContent.Line line in lines)
                {
                    // Page break before drawing: on an 842-point-high page with 50-point margins,
                    // a line may begin only while y + lineHeight stays at or below 792.
                    if (y + lineHeight > page.Height.Point - Margin)
                    {
                        // The old page's graphics is disposed before the next page is opened, and
                        // the last one after the loop, so every page's drawing is finished before
                        // Save.
                        graphics.Dispose();
                        page = document.AddPage();
                        graphics = XGraphics.FromPdfPage(page);
                        y = Margin;
                    }
                    // DrawString positions text by its baseline, so one font height is added to
                    // put the top of the text at y.
                    graphics.DrawString(line.Text, line.Bold ? bold : regular, XBrushes.Black, new XPoint(Margin, y + regular.GetHeight()));
                    y += lineHeight;
                }
                graphics.Dispose();
                document.Save(path);
            }
        }

        /// <summary>
        /// Prints through System.Drawing: the document goes to a preview or, after the print
        /// dialog, to the printer, and either may run the page events more than once.
        /// </summary>
        private static void Print(IWin32Window owner, IList<IMail> mails, bool printPreview)
        {
            var content = new MailPrintContent(mails);
            using (var regular = new Font(FontFamily.GenericSansSerif, (float)FontSize))
            using (var bold = new Font(FontFamily.GenericSansSerif, (float)FontSize, FontStyle.Bold))
            using (var document = new PrintDocument { DocumentName = mails[0].Envelope.Subject })
            {
                // Captured by both handlers; they carry the wrapped lines and the next line to
                // draw from one PrintPage call to the next within a run.
                List<MailPrintContent.Line> lines = null;
                int next = 0;
                document.BeginPrint += (sender, e) =>
                {
                    // Reset at the start of every run, because printing from a preview renders the
                    // document again from its first line.
                    lines = null;
                    next = 0;
                };
                document.PrintPage += (sender, e) =>
                {
                    Rectangle bounds = e.MarginBounds;
                    // Lines are wrapped on the first page of a run, once a printer Graphics and
                    // margin bounds exist; later pages reuse them.
                    if (lines == null)
                        lines = content.GetLines((text, isBold) => e.Graphics.MeasureString(text, isBold ? bold : regular).Width, bounds.Width);
                    float lineHeight = regular.GetHeight(e.Graphics) * 1.2f;
                    float y = bounds.Top;
                    // Draws until the lines run out or the next line would pass the bottom margin;
                    // next keeps its place, so the following page resumes there.
                    while (next < lines.Count && y + lineHeight <= bounds.Bottom)
                    {
                        e.Graphics.DrawString(lines[next].Text, lines[next].Bold ? bold : regular, Brushes.Black, bounds.Left, y);
                        y += lineHeight;
                        next++;
                    }
                    // Another page is requested while undrawn lines remain.
                    e.HasMorePages = next < lines.Count;
                };
                if (printPreview)
                {
                    using (var preview = new PrintPreviewDialog { Document = document })
                        preview.ShowDialog(owner);
                    // A preview does not print here; the preview dialog's own print button prints
                    // the same document.
                    return;
                }
                using (var dialog = new PrintDialog { Document = document, UseEXDialog = true })
                {
                    // Printing starts only when the user confirms the dialog.
                    if (dialog.ShowDialog(owner) == DialogResult.OK)
                        document.Print();
                }
            }
        }
    }
}
