using System;
using System.Drawing;
using System.Windows.Forms;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.Resources.UI;

namespace MailClient.UI.Controls.ToolStripButtons
{
    /// <summary>
    /// The editor's table button: its menu is a grid of cells to pick a table's size from (rows x
    /// columns), and an item that asks for the table in a dialog.
    /// </summary>
    public class ControlToolStripButtonTableDesigner : ControlToolStripButton
    {
        private const int GridRows = 8, GridColumns = 10;

        public ControlToolStripButtonTableDesigner()
        {
            var grid = new TableLayoutPanel { RowCount = GridRows, ColumnCount = GridColumns, AutoSize = true, Margin = Padding.Empty, Padding = new Padding(2) };
            for (int row = 1; row <= GridRows; row++)
            {
                for (int column = 1; column <= GridColumns; column++)
                {
                    int rows = row, columns = column;
                    var cell = new Button { Size = new Size(16, 16), Margin = new Padding(1), FlatStyle = FlatStyle.Flat, Text = string.Empty };
                    cell.MouseEnter += (sender, e) => Text = string.Format(HtmlEditorDialogs.TableColumnsRows, rows, columns);
                    cell.Click += (sender, e) =>
                    {
                        DropDown.Close();
                        SelectTableSize(rows, columns);
                    };
                    grid.Controls.Add(cell, column - 1, row - 1);
                }
            }
            DropDownItems.Add(new ToolStripControlHost(grid) { AutoSize = true });
            DropDownItems.Add(new ToolStripSeparator());
            var insertTable = new ToolStripMenuItemEx(HtmlEditorDialogs.InsertTable);
            insertTable.Click += (sender, e) => InsertTableNeeded?.Invoke(this, EventArgs.Empty);
            DropDownItems.Add(insertTable);
        }

        /// <summary>The rows of the size picked.</summary>
        public int TableRows { get; private set; }

        /// <summary>The columns of the size picked.</summary>
        public int TableColumns { get; private set; }

        /// <summary>Raised when a size is picked in the grid.</summary>
        public event EventHandler TableSizeSelected;

        /// <summary>Raised when the table is to be asked for in a dialog.</summary>
        public event EventHandler InsertTableNeeded;

        public void SelectTableSize(int rows, int columns)
        {
            TableRows = rows;
            TableColumns = columns;
            TableSizeSelected?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>A click opens the grid.</summary>
        public override void PerformAction()
        {
            ShowDropDown();
        }

        protected override void OnClick(EventArgs e)
        {
            PerformAction();
        }
    }
}
