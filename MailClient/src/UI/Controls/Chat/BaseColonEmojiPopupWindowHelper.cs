/*
 * Supplies a colon-triggered emoji suggestion popup, leaving images, captions, priorities and the
 * search itself to subclasses. Default suggestions come from DefaultSuggestions handlers and are
 * capped at ten. Text suggestions come from SuggestionProvider, topped up from a fallback text
 * when fewer than ten match, then ordered by priority and caption. GetSuggestionsDataGrid builds a
 * two-column grid whose image column is painted by DataGrid_DrawCell and whose caption column is
 * filled by DataGrid_CellNeedText. UpdateDataGridSize sizes the popup from the widest caption and
 * the row count.
 */
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.ControlDataGrid;
using MailClient.Emoji;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static HtmlEditorControl.HtmlEditorBrowser;
#nullable enable

namespace MailClient.UI.Controls.Chat
{
    /// <summary>
    /// Represents a base class for a popup window helper for emojis.
    /// </summary>
    /// <typeparam name="TEmoji">The emoji type.</typeparam>
    internal abstract class BaseColonEmojiPopupWindowHelper<TEmoji> : BaseSuggestionPopupWindowHelper<TEmoji>
    {
        /// <summary>
        /// Shared by the caption column definition and DataGrid_CellNeedText, which matches on it
        /// to supply the caption text.
        /// </summary>
        public const string CaptionColumnName = "Caption";

        /// <summary>
        /// Largest emoji image edge in unscaled pixels; DataGrid_DrawCell scales it and may shrink
        /// it to twice the cell height.
        /// </summary>
        public const int AvatarSize = 24;

        /// <summary>
        /// Registers the helper with the base as the colon suggestion type.
        /// </summary>
        public BaseColonEmojiPopupWindowHelper(IContainer container)
            : base(SuggestionType.Colon, container)
        {
        }

        /// <summary>
        /// Occurs when the default suggestions are requested.
        /// </summary>
        public event EventHandler<DefaultSuggestionsEventArgs>? DefaultSuggestions;

        /// <summary>
        /// Gets the suggestion provider.
        /// </summary>
        public abstract IEmojiSuggestionProvider<TEmoji> SuggestionProvider { get; }

        /// <summary>
        /// Gets or sets a value indicating whether to automatically show suggestions after at least two characters have been typed.
        /// </summary>
        public abstract bool AtLeastTwoCharacters { get; set; }

        #region Functions

        /// <inheritdoc />
        protected override async Task<IEnumerable<TEmoji>> GetDefaultSuggestionsAsync(CancellationToken cancellationToken)
        {
            // The handlers are asked first, and their list is then trimmed to ten entries.
            var defaultSuggestions = await this.GetDefaultSuggestionsFromEventAsync(cancellationToken)
                .ConfigureAwait(false);

            return this.GetDefaultSuggestions(defaultSuggestions, cancellationToken);
        }

        private async Task<IEnumerable<TEmoji>> GetDefaultSuggestionsFromEventAsync(CancellationToken cancellationToken)
        {
            // With no subscribers there is nothing to ask, so an empty sequence comes back without
            // calling SafeInvokeAsync.
            if (this.DefaultSuggestions == null)
            {
                return Array.Empty<TEmoji>();
            }

            var list = await this.SafeInvokeAsync(() =>
            {
                // A request cancelled before the handlers run returns null, and the check after
                // the await then throws.
                if (cancellationToken.IsCancellationRequested)
                {
                    return null;
                }

                var eventArgs = new DefaultSuggestionsEventArgs();

                // Handlers add their emojis to eventArgs.Suggestions, and that same list is
                // returned.
                this.DefaultSuggestions?.Invoke(this, eventArgs);

                return eventArgs.Suggestions;
            }).ConfigureAwait(false);

            cancellationToken.ThrowIfCancellationRequested();

            // A null result becomes an empty sequence, so callers never receive null from here.
            return list ?? (IEnumerable<TEmoji>)Array.Empty<TEmoji>();
        }

        private IEnumerable<TEmoji> GetDefaultSuggestions(IEnumerable<TEmoji> defaultSuggestions, CancellationToken cancellationToken)
        {
            var result = new List<TEmoji>(MaxEntries);

            // Because result starts empty, the test always passes and this keeps the first ten
            // default suggestions; 15 handler entries give 10.
            if (result.Count < 10)
            {
                result.AddRange(defaultSuggestions.Take(10 - result.Count));
            }

            cancellationToken.ThrowIfCancellationRequested();

            return result;
        }

        /// <inheritdoc />
        protected override Task<IEnumerable<TEmoji>> GetSuggestionsAsync(string text, string fallbackText, CancellationToken cancellationToken)
        {
            // Asks the provider for up to ten matches in the current input language's culture and
            // caps the result at ten even if the provider returns more.
            var list = this.SuggestionProvider
                .GetSuggestions(text, 10, InputLanguage.CurrentInputLanguage.Culture)
                .Take(10)
                .ToList();

            // Topped up from fallbackText only when the primary text yields fewer than ten; 7
            // matches request 3 more. The two result lists are appended as returned, without
            // merging.
            if (list.Count < 10 && !string.IsNullOrWhiteSpace(fallbackText))
            {
                cancellationToken.ThrowIfCancellationRequested();

                list.AddRange(this.SuggestionProvider
                    .GetSuggestions(fallbackText, 10 - list.Count, InputLanguage.CurrentInputLanguage.Culture)
                    .Take(10 - list.Count));
            }

            cancellationToken.ThrowIfCancellationRequested();

            // Sorting happens only when the first item does not implement IComparable<TEmoji>;
            // otherwise the provider's order is kept.
            if (list.Count > 0 && list[0] is not IComparable<TEmoji>)
            {
                list.Sort((TEmoji a, TEmoji b) =>
                {
                    int aPriority = this.GetEmojiPriority(a);
                    int bPriority = this.GetEmojiPriority(b);

                    // Negated so that higher priority comes first: priorities 5 and 2 give -(1) =
                    // -1, which places the 5 ahead.
                    int priorityResult = -aPriority.CompareTo(bPriority);

                    if (priorityResult != 0)
                    {
                        return priorityResult;
                    }

                    // Replacing '-' with '_' makes "a-b" and "a_b" compare equal, so hyphen and
                    // underscore variants sort together under the current culture.
                    string aCaption = this.GetEmojiCaption(a).Replace('-', '_');
                    string bCaption = this.GetEmojiCaption(b).Replace('-', '_');

                    return StringComparer.CurrentCulture.Compare(aCaption, bCaption);
                });
            }

            // All the work above is synchronous, and the list is wrapped in an already completed
            // task.
            return Task.FromResult((IEnumerable<TEmoji>)list);
        }

        /// <inheritdoc />
        protected override ControlDataGrid GetSuggestionsDataGrid()
        {
            // A borderless, read-only, headerless grid in which hovering selects a row.
            var dataGrid = new ControlDataGrid()
            {
                AutoScaleMode = AutoScaleMode.None,
                AllowRoundedCorners = false,
                HoverSelection = true,
                FakeFocused = true,
                BorderStyle = BorderStyle.None,
                ShowColumnHeader = false,
                EditableMode = ControlDataGrid.EditableModeType.NotEditable,
                FullRowSelect = true,
                ShowFocusRectangle = false,
                UseOddItemBackColor = false,
                GridStyle = ControlDataGrid.GridStyleFormat.Single,
                AutomaticallyResizeColumnsToFit = true,
            };

            // Fixed 28-pixel bitmap column for the emoji image, painted by DataGrid_DrawCell; it
            // cannot be selected.
            dataGrid.Columns.Add(new DataGridColumn("Avatar", string.Empty, 28)
            {
                DisplayMode = DataGridColumn.DisplayModeType.Bitmap,
                UseFixedWidth = true,
                AllowSelection = false,
            });

            // Custom binding means this column's text comes from DataGrid_CellNeedText rather than
            // from a bound property.
            dataGrid.Columns.Add(new DataGridColumn(CaptionColumnName, string.Empty, 100)
            {
                UseCustomBinding = true,
                EditMode = EditModeType.NotEditable,
            });

            dataGrid.DrawCell += this.DataGrid_DrawCell;
            dataGrid.CellNeedText += this.DataGrid_CellNeedText;

            return dataGrid;
        }

        private void DataGrid_CellNeedText(object? sender, DataGridCellNeedValueEventArgs e)
        {
            if (e.Column?.Name == CaptionColumnName)
            {
                // Rows are bound to TEmoji objects, so the bound object is cast back to read its
                // caption.
                var emoji = (TEmoji)e.BoundObject!;

                e.Value = this.GetEmojiCaption(emoji);
            }
        }

        private void DataGrid_DrawCell(object? sender, DrawDataGridCellEventArgs e)
        {
            if (e.Column.Name == "Avatar")
            {
                var emoji = (TEmoji)e.BoundObject.EnsureNotNull();
                var scaleFactor = Browser.GetScaleFactor();
                // The edge is the scaled AvatarSize unless the cell is short: a 10-pixel-high cell
                // at scale 1 gives min(20, 24) = 20.
                var size = Math.Min(e.Bounds.Height * 2, scaleFactor.Scale(AvatarSize));
                var imageSize = e.Graphics.GetSuitableImageSize(new(size, size));

                var image = this.GetEmojiImage(emoji, imageSize);

                if (image != null)
                {
                    // Centers the image horizontally in the cell, shifted 2 pixels right, and
                    // vertically within the whole row.
                    var r = new Rectangle(
                        e.ClientBounds.X + ((e.ClientBounds.Width - size) / 2) + 2,
                        e.RowBounds.Y + ((e.RowBounds.Height - size) / 2),
                        size,
                        size);

                    // The background is cleared first, so the image lands on the row's current
                    // back color.
                    e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);
                    e.Graphics.DrawImage(image, r);
                }

                // Marked handled even when there is no image, so the avatar cell never gets
                // default drawing.
                e.Handled = true;
            }
        }

        /// <inheritdoc />
        protected override Size UpdateDataGridSize(IList<TEmoji> suggestions)
        {
            var scaleFactor = this.Browser.GetScaleFactor();

            int maxWidth = 0;
            // Each caption's measured width is padded by 12 scaled pixels, and the widest one sets
            // the popup width.
            int captionSpace = scaleFactor.Scale(12);

            foreach (var suggestion in suggestions)
            {
                maxWidth = Math.Max(maxWidth, TextRenderer.MeasureText(this.GetEmojiCaption(suggestion), this.dataGrid.Font).Width + captionSpace);
            }

            // Height is the row count times the scaled row height plus one pixel: 3 rows of 22 at
            // scale 1.5 give 99 + 1 = 100.
            return this.GetSuggestionSize(new(maxWidth, (int)((this.dataGrid.CurrentRowHeightUnscaled * scaleFactor.Height * suggestions.Count) + 1)));
        }

        /// <summary>
        /// Gets the image for the emoji.
        /// </summary>
        /// <param name="emoji">The emoji.</param>
        /// <param name="size">The image size.</param>
        /// <returns>The image.</returns>
        protected abstract Image? GetEmojiImage(TEmoji emoji, Size size);

        /// <summary>
        /// Gets the emoji caption.
        /// </summary>
        /// <param name="emoji">The emoji.</param>
        /// <returns>The caption.</returns>
        protected abstract string GetEmojiCaption(TEmoji emoji);

        /// <summary>
        /// Gets the emoji's popularity level.
        /// </summary>
        /// <param name="emoji">The emoji.</param>
        /// <returns>The popularity level.</returns>
        protected abstract int GetEmojiPriority(TEmoji emoji);
        #endregion

        /// <summary>
        /// Handlers of DefaultSuggestions append to Suggestions, and only the first ten entries are
        /// used.
        /// </summary>
        public class DefaultSuggestionsEventArgs : EventArgs
        {
            public List<TEmoji> Suggestions { get; } = new();
        }
    }
}
