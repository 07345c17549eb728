/*
 * Shows an italic example as a placeholder while the box is empty and unfocused, and turns the
 * typed text into pages or page ranges through PageRangeParser. Each query builds a fresh parser
 * and parses Text again, so nothing parsed is cached. Any exception during a query becomes a false
 * or empty result instead of reaching the caller.
 */
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.ControlTextBox;
using MailClient.Common.UI.Themes;
using MailClient.Printing;
using MailClient.Resources.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MailClient.UI.Controls.TextBox
{
    /// <summary>Represents a textbox control for writing page range to print</summary>
    public class ControlPageRangeTextBox : ControlTextBox
    {
        /// <summary>
        /// Italic copy of Font used only for the placeholder; the constructor and OnFontChanged
        /// keep it matched to the current Font.
        /// </summary>
        private Font italicFont;

        public ControlPageRangeTextBox()
        {
            italicFont = FontCache.CreateFont(Font, FontStyle.Italic);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            italicFont = FontCache.CreateFont(Font, FontStyle.Italic);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The placeholder shows only when the box is unfocused and empty, so it disappears as
            // soon as the user focuses the box to type.
            if (!Focused && Text == string.Empty)
            {
                // The rectangle is inset by the left padding and narrowed by the horizontal
                // padding. It spans the full height so VerticalCenter centres the text, and
                // EndEllipsis cuts off a long example.
                TextRendererEx.DrawText(e.Graphics,
                    Controls_base.PrintPageRangeExample,
                    italicFont,
                    new Rectangle(Padding.Left, 0, Width - Padding.Horizontal, Height),
                    ThemeManager.Instance.GetActiveTheme(this).PlaceholderText,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        /// <summary>Checks if the text is valid</summary>
        public bool IsValid()
        {
            var parser = new PageRangeParser();

            // Only whether Parse throws matters here; the parsed result is discarded.
            try
            {
                parser.Parse(Text);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>Gets the all the pages written inside</summary>
        /// <param name="totalPageCount">Total page count inside a document</param>
        public IEnumerable<int> GetPages(int totalPageCount)
        {
            var parser = new PageRangeParser();

            // The try also covers GetPages, so an exception from either call gives an empty
            // result.
            try
            {
                return parser.Parse(Text).GetPages(totalPageCount);
            }
            catch
            {
                // Unparseable text and empty text therefore look the same to callers: an empty
                // sequence.
                return new int[0];
            }
        }

        /// <summary>Gets the page ranges</summary>
        /// <param name="totalPageCount">Total page count inside a document</param>
        public IEnumerable<PageRange> GetPageRanges(int totalPageCount)
        {
            var parser = new PageRangeParser();

            try
            {
                return parser.Parse(Text).GetPageRanges(totalPageCount);
            }
            catch
            {
                return new PageRange[0];
            }
        }
    }
}
