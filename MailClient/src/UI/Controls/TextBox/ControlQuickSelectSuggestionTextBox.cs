/*
 * A suggestion box for picking a quick action, snippet, folder, category or contact from a grid.
 * Typing reaches OnSuggestionNeeded, which asks SuggestionProvider for matches, fills the grid and
 * remembers the typed text so the other columns highlight it. A fixed-width avatar column is added
 * ahead of the base columns, and dataGrid_DrawCell paints an icon in it chosen by the type of the
 * suggestion's Value. Assigning Text makes the box read-only, and SetSuggestions makes it editable
 * again. Choosing a suggestion only stores its Value.
 */
using MailClient.Accounts;
using MailClient.Categories;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.ControlDataGrid;
using MailClient.Common.UI.ImageList;
using MailClient.Common.UI.Themes;
using MailClient.Contact;
using MailClient.QuickActions;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Contact;
using MailClient.Utils;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using static MailClient.Common.UI.Controls.ControlDataGrid.DataGridColumn;

namespace MailClient.UI.Controls.TextBox
{
    /// <summary>Represents a textbox control for selecting quick selection options(action,snippet) with suggestion support</summary>
    public class ControlQuickSelectSuggestionTextBox : ControlSuggestionTextBox<Suggestion>
    {
        /// <summary>
        /// Called with the typed text in OnSuggestionNeeded; when it is null, an empty suggestion
        /// list is set.
        /// </summary>
        public Func<string, Suggestion[]> SuggestionProvider { get; set; }

        /// <summary>
        /// Unscaled width of the avatar column, and also the upper bound for the icon edge, which
        /// is scaled by the DPI factor when drawing.
        /// </summary>
        private const int AVATAR_SIZE = 35;

        /// <summary>
        /// Holds the chosen Suggestion's Value rather than the Suggestion itself, typed as object
        /// because values can be folders, categories, actions, snippets or contacts.
        /// </summary>
        public object ChosenSuggestion;

        /// <summary>
        /// Text of the most recent suggestion request. While it is null, no column gets highlight
        /// words.
        /// </summary>
        private string? lastSuggestedValue = null;

        /// <summary>
        /// Ensures the font is enlarged only on the first handle creation; without it, every handle
        /// re-creation would grow the font by another 20%.
        /// </summary>
        private bool fontScaled;

        [AllowNull]
        public override string Text
        {
            get => base.Text;
            set
            {
                // Any assignment to Text makes the box read-only; only SetSuggestions turns this
                // off again.
                ReadOnly = true;
                base.Text = value;
            }
        }

        public ControlQuickSelectSuggestionTextBox()
        {
            stopSuggestionOnSelection = false;
            ImagePadding = 8;
            ImageListTint = Color.FromArgb(153, 153, 153);
            AllowSuggestionWidthExceed = true;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            if (!fontScaled)
            {
                fontScaled = true;
                // The size is multiplied by 1.2 and then scaled for DPI. For example, 9pt becomes
                // 10.8pt before scaling.
                Font = ScaleUtils.ScaleFont(
                    this,
                    MailClient.Common.UI.FontCache.CreateFont(Font.FontFamily.Name, (float)(Font.Size * 1.2))
                );
            }
        }

        public override void SetSuggestions(Suggestion[] suggestions)
        {
            // Receiving suggestions makes the box editable again after a Text assignment made it
            // read-only.
            if (ReadOnly)
            {
                ReadOnly = false;
            }

            base.SetSuggestions(suggestions);
        }

        protected override void CreateDataGrid()
        {
            base.CreateDataGrid();

            // These settings need the grid built by base.CreateDataGrid, so they must follow that
            // call.
            dataGrid.HoverSelection = false;
            dataGrid.DrawCell += dataGrid_DrawCell;
            dataGrid.ColumnNeedHighlightWord += DataGrid_ColumnNeedHighlightWord;
        }

        protected override void CreateDataGridColumns()
        {
            // Added before the base columns, so the avatar column is first in Columns.
            var iconColumn = new DataGridColumn("Avatar", string.Empty, AVATAR_SIZE);
            iconColumn.DisplayMode = DisplayModeType.FromCustomRenderer;
            iconColumn.UseFixedWidth = true;
            iconColumn.AllowSelection = false;
            dataGrid.Columns.Add(iconColumn);

            base.CreateDataGridColumns();
        }

        protected void dataGrid_DrawCell(object sender, DrawDataGridCellEventArgs e)
        {
            // Cells in other columns are left unhandled, so they keep the grid's default drawing.
            if (e.Column.Name == "Avatar")
            {
                if (e.BoundObject is Suggestion suggestion)
                {
                    var columnBounds = e.Bounds;
                    // The background is filled one pixel inside the cell on every side.
                    columnBounds.Inflate(-1, -1);

                    e.Graphics.FillRectangle(e.BackBrush, columnBounds);

                    var factor = ScaleUtils.GetScaleFactor(this);

                    // The icon is a square whose edge is the smaller of twice the cell height and
                    // the scaled AVATAR_SIZE. For example, a height of 20 at factor 1 gives
                    // min(40, 35) = 35.
                    var iconMaxSize = Math.Min(e.Bounds.Height * 2, ScaleUtils.Scale(factor, AVATAR_SIZE));

                    // Centred horizontally within the cell's client bounds and vertically within
                    // the row.
                    var iconBounds = new Rectangle(
                        e.ClientBounds.X + (e.ClientBounds.Width - iconMaxSize) / 2,
                        e.RowBounds.Y + (e.RowBounds.Height - iconMaxSize) / 2,
                        iconMaxSize,
                        iconMaxSize
                    );

                    var value = suggestion.Value;
                    Image? image = null;

                    if (value is Folder folder)
                    {
                        // Folder icons use 85% of the edge: 35 becomes 29, and the bounds shift
                        // inward by (35 - 29) / 2 = 3.
                        var folderIconSizePercent = 0.85;
                        var folderIconMaxSize = (int)(iconMaxSize * folderIconSizePercent);
                        var folderSize = new Size(folderIconMaxSize, folderIconMaxSize);

                        iconBounds.X += (iconBounds.Width - folderIconMaxSize) / 2;
                        iconBounds.Y += (iconBounds.Width - folderIconMaxSize) / 2;
                        iconBounds.Size = folderSize;

                        // When the account has no cached image list, a temporary list is built
                        // from a 128x128 account image.
                        var manager = AccountAvatarCache.GetAccountImageList(folder.Account);
                        if (manager == null)
                        {
                            manager = new MailClient.Common.UI.ImageList.ImageList();
                            manager.AddImage(AccountAvatarCache.GetAccountImage(folder.Account, new(128, 128)), ImageListSize.Size128);
                        }
                        image = manager.GetSuitableImageForSize(null, folderSize, false);
                    }
                    else if (value is CategoryItem category)
                    {
                        // Category tags use half the edge. A category with a drawing colour gets a
                        // filled tag in that colour; otherwise an outline tag is drawn, recoloured
                        // white on a dark grid background and black elsewhere.
                        var folderIconSizePercent = 0.5; // 50% of max icon size
                        var folderIconMaxSize = (int)(iconMaxSize * folderIconSizePercent);
                        var folderSize = new Size(folderIconMaxSize, folderIconMaxSize);

                        iconBounds.X += (iconBounds.Width - folderIconMaxSize) / 2;
                        iconBounds.Y += (iconBounds.Width - folderIconMaxSize) / 2;
                        iconBounds.Size = folderSize;

                        if (category.TryGetDrawingColor(out var categoryColor))
                        {
                            image = MultiResImageResources.Tag.GetSuitableImageForSizeRecolored(null, folderSize, Color.Black, categoryColor).EnsureNotNull();
                        }
                        else
                        {
                            // A null grid counts as not dark, which gives a black outline.
                            var isDarkColor = dataGrid?.BackColor.IsDarkColor() is true;
                            image = MultiResImageResources.TagOutline.GetSuitableImageForSizeRecolored(null, folderSize, Color.Black, isDarkColor ? Color.White : Color.Black).EnsureNotNull();
                        }
                    }
                    else if (value is QuickAction || value is Storage.Application.Snippet.Snippet)
                    {
                        // Actions and snippets also use half the edge, with the icon variant
                        // picked by whether the active theme is dark.
                        var folderIconSizePercent = 0.5; // 50% of max icon size
                        var folderIconMaxSize = (int)(iconMaxSize * folderIconSizePercent);
                        var folderSize = new Size(folderIconMaxSize, folderIconMaxSize);

                        iconBounds.X += (iconBounds.Width - folderIconMaxSize) / 2;
                        iconBounds.Y += (iconBounds.Width - folderIconMaxSize) / 2;
                        iconBounds.Size = folderSize;

                        if (value is QuickAction)
                        {
                            image = MultiResImageResources.QuickAction.GetSuitableImageForSize(null, folderSize, ThemeManager.Instance.GetActiveTheme(this).IsDarkTheme);
                        }
                        else
                        {
                            image = MultiResImageResources.Quicktext.GetSuitableImageForSize(null, folderSize, ThemeManager.Instance.GetActiveTheme(this).IsDarkTheme);
                        }
                    }
                    else if (value is ContactItem contact)
                    {
                        var folderIconSizePercent = 0.85;
                        var folderIconMaxSize = (int)(iconMaxSize * folderIconSizePercent);
                        var folderSize = new Size(folderIconMaxSize, folderIconMaxSize);

                        iconBounds.X += (iconBounds.Width - folderIconMaxSize) / 2;
                        iconBounds.Y += (iconBounds.Width - folderIconMaxSize) / 2;
                        iconBounds.Size = folderSize;

                        // Contacts get their avatar, or a fallback, from Program.AvatarManager,
                        // rendered at the shrunken size.
                        image = AvatarHelper.GetAvatarWithFallback(contact, null, Program.AvatarManager, null).GetImage(folderSize);
                    }

                    // When no image was found, for example because the value is of another type,
                    // Handled stays false even though the background was already filled.
                    if (image != null)
                    {
                        // The Graphics object belongs to the grid's paint, so the smoothing mode
                        // is saved and restored to leave later drawing unaffected.
                        var sm = e.Graphics.SmoothingMode;
                        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                        e.Graphics.DrawImage(image, iconBounds);
                        e.Graphics.SmoothingMode = sm;

                        e.Handled = true;
                    }
                }
            }
        }

        protected override void OnSuggestionNeeded(SuggestionNeededEventArgs e)
        {
            base.OnSuggestionNeeded(e);

            // When the base class handled the request, the provider is not consulted and
            // lastSuggestedValue keeps its old value.
            if (e.Handled)
            {
                return;
            }

            var suggestions = SuggestionProvider != null
                ? SuggestionProvider(e.Text)
                : new Suggestion[] { };

            SetSuggestions(suggestions);

            // Recorded after the new rows are set and before the refresh, so the refresh
            // highlights this text in those rows.
            lastSuggestedValue = e.Text;

            dataGrid?.RefreshHighlightWord();
        }

        private void DataGrid_ColumnNeedHighlightWord(object sender, DataGridColumnNeedHighlightWordEventArgs e)
        {
            if (e.Column.Name != "Avatar" && lastSuggestedValue != null)
            {
                // The whole typed text is highlighted as a single word in every column except the
                // avatar column.
                e.HighlightWords = [lastSuggestedValue];
            }
        }

        protected override void ChooseSuggestion(Suggestion suggestion, ConfirmationSource confirmationSource)
        {
            // The base implementation is not called; the chosen value is only stored.
            ChosenSuggestion = suggestion.Value;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // While read-only, Enter is marked handled and skips the base key handling.
            if (e.KeyCode == Keys.Enter && ReadOnly)
            {
                e.Handled = true;
                return;
            }

            base.OnKeyDown(e);
        }

        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            // While read-only, Enter and Tab return before the base preview handling; other keys
            // go through.
            if (ReadOnly)
            {
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab)
                {
                    return;
                }
            }

            base.OnPreviewKeyDown(e);
        }
    }
}
