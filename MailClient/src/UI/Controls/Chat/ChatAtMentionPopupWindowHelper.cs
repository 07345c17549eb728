/*
 * Builds the '@' mention popup on top of the shared suggestion popup base. With an empty word it
 * raises DefaultSuggestions through the base's SafeInvokeAsync and keeps the first ten contacts
 * the handlers added. Otherwise it asks SuggestionProvider for matches to the typed text and tops
 * the list up from the fallback text. The base shows the result in the one-column grid built here,
 * sized from the measured captions, and inserts the chosen contact's HTML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using HtmlEditorControl;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.ControlDataGrid;
using MailClient.Storage.Query.TextConversion;

namespace MailClient.UI.Controls.Chat
{
    /// <summary>
    /// The chat editor's list of the contacts whose name matches what is typed after '@': with an
    /// empty word, the ones the DefaultSuggestions handlers give (at most ten); the one picked is
    /// put in as "@Name".
    /// </summary>
    internal class ChatAtMentionPopupWindowHelper : BaseSuggestionPopupWindowHelper<ContactWithAddress>
    {
        /// <summary>
        /// The same name is used when the column is added and when CellNeedText recognises it, so
        /// the two must stay equal.
        /// </summary>
        private const string CaptionColumnName = "Caption";

        public ChatAtMentionPopupWindowHelper(IContainer container)
            : base(HtmlEditorBrowser.SuggestionType.At, container)
        {
        }

        /// <summary>Occurs when the suggestions for an empty word are requested.</summary>
        public event EventHandler<DefaultSuggestionsEventArgs> DefaultSuggestions;

        /// <summary>Gives the contacts matching the word typed.</summary>
        public ChatContactSuggestionProvider SuggestionProvider { get; set; }

        protected override async Task<IEnumerable<ContactWithAddress>> GetDefaultSuggestionsAsync(CancellationToken cancellationToken)
        {
            // Handlers add to the list inside the event args. With no handler attached, that list
            // stays empty and no default suggestions are shown.
            var suggestions = await SafeInvokeAsync(() =>
            {
                var e = new DefaultSuggestionsEventArgs();
                DefaultSuggestions?.Invoke(this, e);
                return e.Suggestions;
            }).ConfigureAwait(false);
            // Cancellation is checked only after the handlers have returned, so a superseded
            // request throws instead of handing back stale results.
            cancellationToken.ThrowIfCancellationRequested();
            return suggestions.Take(10).ToList();
        }

        protected override Task<IEnumerable<ContactWithAddress>> GetSuggestionsAsync(string text, string fallbackText, CancellationToken cancellationToken)
        {
            // Without a provider, the popup gets an empty list.
            if (SuggestionProvider == null)
            {
                return Task.FromResult(Enumerable.Empty<ContactWithAddress>());
            }

            var list = SuggestionProvider.GetSuggestions(text, 10).ToList();
            // The fallback runs only when fewer than ten primary matches came back and the
            // fallback text is not blank, and it asks only for the missing number. For example, 7
            // matches ask for 3 more. Any of those whose Contact is already listed is dropped, so
            // the total can stay below ten.
            if (list.Count < 10 && !string.IsNullOrWhiteSpace(fallbackText))
            {
                list.AddRange(SuggestionProvider.GetSuggestions(fallbackText, 10 - list.Count).Where(s => !list.Any(l => l.Contact == s.Contact)));
            }

            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult((IEnumerable<ContactWithAddress>)list);
        }

        protected override ControlDataGrid GetSuggestionsDataGrid()
        {
            var dataGrid = new ControlDataGrid()
            {
                AutoScaleMode = AutoScaleMode.None,
                HoverSelection = true,
                BorderStyle = BorderStyle.None,
                ShowColumnHeader = false,
                FullRowSelect = true,
                AutomaticallyResizeColumnsToFit = true,
            };
            // UseCustomBinding makes the cell text come from CellNeedText. The width of 100 is
            // only a starting value, because the grid resizes columns to fit.
            dataGrid.Columns.Add(new DataGridColumn(CaptionColumnName, string.Empty, 100) { UseCustomBinding = true });
            dataGrid.CellNeedText += (sender, e) =>
            {
                if (e.Column?.Name == CaptionColumnName)
                {
                    // The row shows ContactWithAddress.ToString(), the same string
                    // UpdateDataGridSize measures, so the popup width matches the text.
                    e.Value = e.BoundObject?.ToString();
                }
            };
            return dataGrid;
        }

        protected override Size UpdateDataGridSize(IList<ContactWithAddress> suggestions)
        {
            var scaleFactor = this.GetScaleFactor();
            // The width is the widest caption plus 12 scaled pixels, and DefaultIfEmpty(0) keeps
            // Max from throwing on an empty list. The height is the unscaled row height times the
            // vertical scale times the row count, plus 1. For example, 20 × 1.5 × 4 + 1 gives 121.
            int width = suggestions.Select(s => TextRenderer.MeasureText(s.ToString(), dataGrid.Font).Width + scaleFactor.Scale(12)).DefaultIfEmpty(0).Max();
            return GetSuggestionSize(new Size(width, (int)((dataGrid.CurrentRowHeightUnscaled * scaleFactor.Height * suggestions.Count) + 1)));
        }

        /// <summary>
        /// Only Contact.Caption is inserted, HTML-encoded so markup in a name stays text, and the
        /// trailing &amp;nbsp; separates the mention from what is typed next.
        /// </summary>
        protected override string GetSuggestionHtml(ContactWithAddress suggestion) => HttpUtility.HtmlEncode("@" + suggestion.Contact.Caption) + "&nbsp;";

        /// <summary>Handlers add contacts to Suggestions; only the first ten are listed.</summary>
        public class DefaultSuggestionsEventArgs : EventArgs
        {
            public List<ContactWithAddress> Suggestions { get; } = new List<ContactWithAddress>();
        }
    }
}
