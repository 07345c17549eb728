// Stands in for the HTML editor library's browser control: its table commands (see HtmlEditorBrowser.cs).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MailClient.UI.Forms;
using HtmlEditingResources = MailClient.Resources.UI.HtmlEditorDialogs;

namespace HtmlEditorControl
{
    public partial class HtmlEditorBrowser
    {
        /// <summary>
        /// Matches one table row from its opening tag to the nearest closing one, ignoring case and
        /// letting the dot cross line breaks.
        /// </summary>
        private static readonly Regex rowPattern = new Regex(@"<tr(\s[^>]*)?>.*?</tr\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        /// <summary>
        /// Matches one data or header cell the same way.
        /// </summary>
        private static readonly Regex cellPattern = new Regex(@"<t[dh](\s[^>]*)?>.*?</t[dh]\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>The format of the table cell the caret is in, kept as the state the menus read back.</summary>
        private readonly HtmlTableSelection tableFormat = new HtmlTableSelection();

        /// <summary>Puts in a table of the rows and columns, its cells empty.</summary>
        public void InsertTable(int rows, int columns)
        {
            // A zero or negative size inserts nothing.
            if (rows <= 0 || columns <= 0)
                return;
            // Builds the whole table as one string: 2 x 3 gives two rows of three cells, each
            // holding a non-breaking space, so no cell is empty.
            var sb = new StringBuilder("<table border=\"1\" cellspacing=\"0\" cellpadding=\"2\">");
            for (int r = 0; r < rows; r++)
            {
                sb.Append("<tr>");
                for (int c = 0; c < columns; c++)
                    sb.Append("<td>&nbsp;</td>");
                sb.Append("</tr>");
            }
            sb.Append("</table>");
            Document.ReplaceSelection(sb.ToString());
        }

        /// <summary>Asks for a table's size ("rows x columns") and puts a table of that size in.</summary>
        public void InsertOrEditTable()
        {
            // Offers "2 x 2" as the starting text; a cancelled dialog inserts nothing.
            using (var form = new FormInputBox(HtmlEditingResources.InsertTable, HtmlEditingResources.TableSizePrompt, "2 x 2"))
            {
                if (form.ShowDialog(FindForm()) != DialogResult.OK)
                    return;
                // Accepts two whole numbers split by x, X or ×, with spaces allowed, such as "3x4"
                // or " 3 × 4 "; any other text is ignored. A number too large for int makes
                // int.Parse throw.
                var m = Regex.Match(form.Result, @"^\s*(\d+)\s*[xX×]\s*(\d+)\s*$");
                if (m.Success)
                    InsertTable(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
            }
        }

        /// <summary>The word at the caret and the table cell it is in.</summary>
        public void GetSelectionAttributes(Action<HtmlSelectionProperty> callback)
        {
            // Only the word and the caret's offset in it are kept; the other out value is dropped.
            string word = Document.GetWordAtCaret(out int position, out _);
            var selection = new HtmlSelectionProperty { CurrentWord = word, PositionInsideWord = position };
            // Only a td counts here, so a caret in a th cell reports no table.
            if (Document.FindEnclosingElement("td", out _, out _))
            {
                tableFormat.TableSelected = true;
                // The callback gets a new object holding the stored values, so a later format
                // change doesn't alter an answer already given.
                selection.TableSelection = new HtmlTableSelection
                {
                    TableSelected = true,
                    CellBgColor = tableFormat.CellBgColor,
                    AlignmentV = tableFormat.AlignmentV,
                    AlignmentH = tableFormat.AlignmentH,
                    Borders = tableFormat.Borders,
                };
            }
            callback(selection);
        }

        public void InsertTableRow(bool below)
        {
            // Does nothing when the caret isn't inside a row.
            if (!findRow(out int rowStart, out int rowLength))
                return;
            string row = Document.Html.Substring(rowStart, rowLength);
            // Copies the caret's row and sets each cell's contents to a non-breaking space,
            // keeping its tag and attributes, so the new row has the same cells and cell
            // attributes.
            string empty = cellPattern.Replace(row, m => Regex.Replace(m.Value, @"(<t[dh](\s[^>]*)?>).*(</t[dh]\s*>)", "$1&nbsp;$3", RegexOptions.IgnoreCase | RegexOptions.Singleline));
            // Goes in at the row's end when below, otherwise at its start, which puts it above.
            Document.ReplaceRange(below ? rowStart + rowLength : rowStart, 0, empty);
        }

        public void DeleteTableRow()
        {
            if (findRow(out int rowStart, out int rowLength))
                Document.ReplaceRange(rowStart, rowLength, string.Empty);
        }

        public void InsertTableColumn(bool right)
        {
            // findColumn gives the whole table's range and the caret cell's index within its row.
            if (!findColumn(out int tableStart, out int tableLength, out int column))
                return;
            string table = Document.Html.Substring(tableStart, tableLength);
            // Each row gets a new cell beside its cell at the same index, or beside its last cell
            // if the row is shorter; a row with no cells stays as it is. With column 2 and a row
            // of two cells, the new cell goes after or before cell 1.
            string edited = rowPattern.Replace(table, row =>
            {
                var cells = cellPattern.Matches(row.Value).Cast<Match>().ToList();
                if (cells.Count == 0)
                    return row.Value;
                var at = cells[Math.Min(column, cells.Count - 1)];
                int index = right ? at.Index + at.Length : at.Index;
                return row.Value.Insert(index, "<td>&nbsp;</td>");
            });
            Document.ReplaceRange(tableStart, tableLength, edited);
        }

        public void DeleteTableColumn()
        {
            if (!findColumn(out int tableStart, out int tableLength, out int column))
                return;
            string table = Document.Html.Substring(tableStart, tableLength);
            string edited = rowPattern.Replace(table, row =>
            {
                var cells = cellPattern.Matches(row.Value).Cast<Match>().ToList();
                // Rows too short to have that column are left unchanged.
                if (column >= cells.Count)
                    return row.Value;
                // The cell's index is relative to the row's text, which is the string Remove works
                // on.
                return row.Value.Remove(cells[column].Index, cells[column].Length);
            });
            Document.ReplaceRange(tableStart, tableLength, edited);
        }

        public void DeleteTable()
        {
            // Removes the table around the caret, tags and all.
            if (Document.FindEnclosingElement("table", out int start, out int length))
                Document.ReplaceRange(start, length, string.Empty);
        }

        /// <summary>Splits the cell at the caret in two: side by side (vertically) or one over the other.</summary>
        public void SplitTableCell(bool vertically)
        {
            // A vertical split adds an empty cell right after the caret's td, so only that row
            // gets wider.
            if (vertically)
            {
                if (Document.FindEnclosingElement("td", out int start, out int length))
                    Document.ReplaceRange(start + length, 0, "<td>&nbsp;</td>");
            }
            else
            {
                // The other split is an emptied copy of the row, inserted below it.
                InsertTableRow(true);
            }
        }

        /// <summary>Joins the cell at the caret with the one after it in its row.</summary>
        public void MergeTableCells()
        {
            if (!Document.FindEnclosingElement("td", out int start, out int length))
                return;
            // Finds the first cell that begins at or after the end of the current one.
            var next = cellPattern.Match(Document.Html, start + length);
            // Merges only when nothing but whitespace lies between the two cells: "</td>
            // <td>b</td>" passes, while "</td></tr><tr><td>" stops the merge.
            if (!next.Success || Document.Html.Substring(start + length, next.Index - start - length).Trim().Length > 0)
                return;
            // Strips the next cell's opening and closing tags and keeps its contents.
            string inner = Regex.Replace(next.Value, @"^<t[dh](\s[^>]*)?>|</t[dh]\s*>$", string.Empty, RegexOptions.IgnoreCase);
            string cell = Document.Html.Substring(start, length);
            // The cell's last "</" is taken as its closing tag, and the next cell's contents go
            // right before it.
            int closeAt = cell.LastIndexOf("</", StringComparison.Ordinal);
            // Replaces everything from the current cell's start to the next cell's end, dropping
            // the next cell's own tag and attributes: <td>a</td><td>b</td> becomes <td>ab</td>.
            Document.ReplaceRange(start, next.Index + next.Length - start, cell.Insert(closeAt, inner));
        }

        public void SetTableCellsBorder(string side, bool on)
        {
            // Borders are kept as side names joined by ';', with empty parts dropped.
            var borders = new List<string>((tableFormat.Borders ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
            // "all", "outside" and "none" each stand for the four sides; any other value is taken
            // as one side name.
            string[] sides = side == "all" ? new[] { "left", "top", "right", "bottom" } :
                side == "outside" ? new[] { "left", "top", "right", "bottom" } :
                side == "none" ? new[] { "left", "top", "right", "bottom" } : new[] { side };
            // "none" turns every side off, whatever on says.
            if (side == "none")
                on = false;
            foreach (string s in sides)
            {
                // Removing first keeps each side in the list once, and turning a side on moves it
                // to the end: "left;top" with left on becomes "top;left".
                borders.Remove(s);
                if (on)
                    borders.Add(s);
            }
            // Only the stored format changes; the document itself isn't edited here.
            tableFormat.Borders = string.Join(";", borders);
        }

        public void SetTableCellsAlignment(string vertical, string horizontal)
        {
            tableFormat.AlignmentV = vertical;
            tableFormat.AlignmentH = horizontal;
        }

        public void SetTableShading(Color color)
        {
            tableFormat.CellBgColor = color;
        }

        /// <summary>
        /// The row around the caret, as a start and length in Document.Html.
        /// </summary>
        private bool findRow(out int start, out int length) => Document.FindEnclosingElement("tr", out start, out length);

        private bool findColumn(out int tableStart, out int tableLength, out int column)
        {
            // Set first because the table lookup is skipped when no row is found, and every out
            // value must be assigned before returning.
            column = 0;
            tableLength = 0;
            tableStart = 0;
            if (!findRow(out int rowStart, out int rowLength) || !Document.FindEnclosingElement("table", out tableStart, out tableLength))
                return false;
            // The column is the number of cells that end before the caret; the first cell that
            // ends at or past the caret stops the count.
            int caret = Document.SelectionStart;
            foreach (Match cell in cellPattern.Matches(Document.Html.Substring(rowStart, rowLength)))
            {
                // Adding rowStart turns offsets within the row into document offsets. With a row
                // at 100, cells ending at 10 and 25 inside it, and the caret at 115: 110 is below
                // 115, so column becomes 1, and 125 stops the loop, giving column 1.
                if (rowStart + cell.Index + cell.Length >= caret)
                    break;
                column++;
            }
            return true;
        }
    }
}
