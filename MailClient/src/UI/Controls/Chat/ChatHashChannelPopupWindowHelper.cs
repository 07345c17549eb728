/*
 * Builds the '#' channel popup on top of the shared suggestion popup base. With an empty word it
 * raises DefaultSuggestions through SafeInvokeAsync and keeps the first ten entries the handlers
 * added. Otherwise it wraps up to ten provider matches as ChannelSuggestion and orders them by
 * Priority and then by caption. The grid built here shows and measures each caption with a '#'
 * prefix, and the chosen channel is inserted as encoded "#Caption" plus a non-breaking space.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using HtmlEditorControl;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.ControlDataGrid;
using MailClient.Storage.Application.Contact;
using MailClient.Storage.Query.TextConversion;

namespace MailClient.UI.Controls.Chat
{
    /// <summary>
    /// The chat editor's list of the channels whose name matches what is typed after '#': with an
    /// empty word, the ones the DefaultSuggestions handlers give (at most ten); the one picked is
    /// put in as "#channel".
    /// </summary>
    internal class ChatHashChannelPopupWindowHelper : BaseSuggestionPopupWindowHelper<ChatHashChannelPopupWindowHelper.ChannelSuggestion>
    {
        /// <summary>
        /// This name is shared by the column definition and the CellNeedText handler.
        /// </summary>
        private const string CaptionColumnName = "Caption";

        public ChatHashChannelPopupWindowHelper(IContainer container)
            : base(HtmlEditorBrowser.SuggestionType.Hash, container)
        {
        }

        /// <summary>Occurs when the suggestions for an empty word are requested.</summary>
        public event EventHandler<DefaultSuggestionsEventArgs> DefaultSuggestions;

        /// <summary>Gives the channels matching the word typed.</summary>
        public ChatContactSuggestionProvider SuggestionProvider { get; set; }

        protected override async Task<IEnumerable<ChannelSuggestion>> GetDefaultSuggestionsAsync(CancellationToken cancellationToken)
        {
            // Handlers fill the list held by the event args, and with no handler attached that
            // list is empty.
            var suggestions = await SafeInvokeAsync(() =>
            {
                var e = new DefaultSuggestionsEventArgs();
                DefaultSuggestions?.Invoke(this, e);
                return e.Suggestions;
            }).ConfigureAwait(false);
            // Cancellation is checked after the handlers ran, so a superseded request throws
            // rather than returning its list.
            cancellationToken.ThrowIfCancellationRequested();
            return suggestions.Take(10).ToList();
        }

        /// <summary>The matching channels, the higher Priority first, then by name.</summary>
        protected override Task<IEnumerable<ChannelSuggestion>> GetSuggestionsAsync(string text, string fallbackText, CancellationToken cancellationToken)
        {
            // Without a provider, the popup gets an empty list.
            if (SuggestionProvider == null)
            {
                return Task.FromResult(Enumerable.Empty<ChannelSuggestion>());
            }

            // Each match keeps its Contact as the channel and Contact.Caption as the name, which
            // is stored without '#'. Unlike the mention list, fallbackText is not consulted here.
            var list = SuggestionProvider.GetSuggestions(text, 10).Select(s => new ChannelSuggestion(s.Contact, s.Contact.Caption)).ToList();
            cancellationToken.ThrowIfCancellationRequested();
            // For example, with equal Priority, "alpha" comes before "beta" under the current
            // culture's comparison.
            return Task.FromResult((IEnumerable<ChannelSuggestion>)list
                .OrderByDescending(s => s.Priority)
                .ThenBy(s => s.Caption, StringComparer.CurrentCulture)
                .ToList());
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
            dataGrid.Columns.Add(new DataGridColumn(CaptionColumnName, string.Empty, 100) { UseCustomBinding = true });
            dataGrid.CellNeedText += (sender, e) =>
            {
                // The type check leaves cells of other bound objects unset. The '#' is added only
                // for display.
                if (e.Column?.Name == CaptionColumnName && e.BoundObject is ChannelSuggestion suggestion)
                {
                    e.Value = "#" + suggestion.Caption;
                }
            };
            return dataGrid;
        }

        protected override Size UpdateDataGridSize(IList<ChannelSuggestion> suggestions)
        {
            var scaleFactor = this.GetScaleFactor();
            // This measures "#" + Caption, the exact text the cell shows. Padding, the empty-list
            // case and the height follow the same arithmetic as the row count times the scaled row
            // height plus 1.
            int width = suggestions.Select(s => TextRenderer.MeasureText("#" + s.Caption, dataGrid.Font).Width + scaleFactor.Scale(12)).DefaultIfEmpty(0).Max();
            return GetSuggestionSize(new Size(width, (int)((dataGrid.CurrentRowHeightUnscaled * scaleFactor.Height * suggestions.Count) + 1)));
        }

        /// <summary>
        /// The caption is encoded so markup in a channel name stays text, and the trailing
        /// &amp;nbsp; keeps the next typed word separate.
        /// </summary>
        protected override string GetSuggestionHtml(ChannelSuggestion suggestion) => HttpUtility.HtmlEncode("#" + suggestion.Caption) + "&nbsp;";

        /// <summary>A channel suggested, with its name; the higher Priority is listed first.</summary>
        public class ChannelSuggestion
        {
            /// <summary>
            /// Channel and caption are fixed at construction. Priority is the only member that can
            /// change afterwards and defaults to 0.
            /// </summary>
            public ChannelSuggestion(ContactItem channel, string caption)
            {
                Channel = channel;
                Caption = caption;
            }

            public ContactItem Channel { get; }

            public string Caption { get; }

            public int Priority { get; set; }

            /// <summary>
            /// This returns the bare caption, without the '#' the grid adds.
            /// </summary>
            public override string ToString() => Caption;
        }

        /// <summary>Handlers add channels to Suggestions; only the first ten are listed.</summary>
        public class DefaultSuggestionsEventArgs : EventArgs
        {
            /// <summary>
            /// The list is created with the args, so handlers add to it rather than replace it.
            /// </summary>
            public List<ChannelSuggestion> Suggestions { get; } = new List<ChannelSuggestion>();
        }
    }
}
