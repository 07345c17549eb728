using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using HtmlEditorControl;
using MailClient.Collections;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.ControlDataGrid;
using MailClient.Utils.Threading;

namespace MailClient.UI.Controls
{
    /// <summary>
    /// The popup list of suggestions for the word typed after a trigger character in an HTML
    /// editor (Browser): as the editor's page tells of the word, it asks for the suggestions
    /// (the default ones for an empty word), lists them under the caret, and puts the one picked
    /// (clicked, or Enter) in the word's place.
    /// </summary>
    internal abstract class BaseSuggestionPopupWindowHelper<T> : ToolStripDropDown
    {
        private readonly HtmlEditorBrowser.SuggestionType suggestionType;
        private readonly ToolStripControlHost host;
        private HtmlEditorBrowser browser;
        private CancellationTokenSource request;

        protected readonly ControlDataGrid dataGrid;

        protected BaseSuggestionPopupWindowHelper(HtmlEditorBrowser.SuggestionType suggestionType, IContainer container)
        {
            container?.Add(this);
            this.suggestionType = suggestionType;
            AutoSize = false;
            Padding = Padding.Empty;
            dataGrid = GetSuggestionsDataGrid();
            dataGrid.CellClick += (sender, e) => Pick();
            dataGrid.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    Pick();
                }
            };
            host = new ToolStripControlHost(dataGrid) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty };
            Items.Add(host);
        }

        /// <summary>How many suggestions are listed at most.</summary>
        public int MaxEntries { get; set; } = 10;

        /// <summary>The editor whose typing is followed.</summary>
        public HtmlEditorBrowser Browser
        {
            get => browser;
            set
            {
                if (browser != null)
                    browser.SuggestionTextChanged -= Browser_SuggestionTextChanged;
                browser = value;
                if (browser != null)
                    browser.SuggestionTextChanged += Browser_SuggestionTextChanged;
            }
        }

        /// <summary>The suggestions listed now.</summary>
        public IReadOnlyList<T> Suggestions { get; private set; } = new T[0];

        private async void Browser_SuggestionTextChanged(HtmlEditorBrowser.SuggestionType type, string text, string fallbackText)
        {
            if (type != suggestionType)
                return;
            request?.CancelSafelyAndDispose();
            request = null;
            if (text == null)
            {
                Close();
                return;
            }
            var cancel = request = new CancellationTokenSource();
            try
            {
                var suggestions = (text.Length == 0
                    ? await GetDefaultSuggestionsAsync(cancel.Token)
                    : await GetSuggestionsAsync(text, fallbackText, cancel.Token)).Take(MaxEntries).ToList();
                if (cancel.IsCancellationRequested)
                    return;
                ShowSuggestions(suggestions);
            }
            catch (OperationCanceledException)
            {
            }
        }

        private void ShowSuggestions(List<T> suggestions)
        {
            Suggestions = suggestions;
            dataGrid.SetDataSource(new BindableList<T>(suggestions));
            if (suggestions.Count == 0 || browser == null || !browser.IsHandleCreated)
            {
                Close();
                return;
            }
            var size = UpdateDataGridSize(suggestions);
            host.Size = dataGrid.Size = size;
            Size = size;
            dataGrid.SelectFirst();
            if (!Visible)
                Show(browser, new Point(0, browser.Height));
        }

        private void Pick()
        {
            if (dataGrid.SelectedItems.FirstOrDefault() is T suggestion && browser != null)
                browser.InsertSuggestion(suggestionType, GetSuggestionHtml(suggestion));
            Close();
        }

        /// <summary>Runs func on the editor's thread (at once when called there) and gives its result.</summary>
        protected Task<TResult> SafeInvokeAsync<TResult>(Func<TResult> func)
        {
            var result = new TaskCompletionSource<TResult>();
            Action run = () =>
            {
                try
                {
                    result.SetResult(func());
                }
                catch (Exception e)
                {
                    result.SetException(e);
                }
            };
            var control = (Control)browser ?? Marshalling.InvokeForm;
            if (Marshalling.SafeInvokeRequired(control))
            {
                if (Marshalling.SafeBeginInvoke(control, run) == null)
                    result.SetCanceled();
            }
            else
                run();
            return result.Task;
        }

        /// <summary>The popup's size for a list of the size: at least 120 and at most 480 pixels across, and at most 360 down (scaled).</summary>
        protected Size GetSuggestionSize(Size size)
        {
            var factor = this.GetScaleFactor();
            return new Size(Math.Min(Math.Max(size.Width, factor.Scale(120)), factor.Scale(480)), Math.Min(size.Height, ScaleUtils.Scale(factor.Height, 360)));
        }

        /// <summary>The suggestions for an empty word.</summary>
        protected abstract Task<IEnumerable<T>> GetDefaultSuggestionsAsync(CancellationToken cancellationToken);

        /// <summary>The suggestions for the word typed; fallbackText is a second guess at it (null for none).</summary>
        protected abstract Task<IEnumerable<T>> GetSuggestionsAsync(string text, string fallbackText, CancellationToken cancellationToken);

        protected abstract ControlDataGrid GetSuggestionsDataGrid();

        /// <summary>The size of the list of the suggestions.</summary>
        protected abstract Size UpdateDataGridSize(IList<T> suggestions);

        /// <summary>What the suggestion puts in the editor.</summary>
        protected abstract string GetSuggestionHtml(T suggestion);
    }
}
