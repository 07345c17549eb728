using System.Collections;
using System.Windows.Forms;

namespace MailClient.Common.UI.Controls
{
    /// <summary>
    /// The grid of a ComboBoxWithDataGrid: its columns and handlers (CellNeedText, DrawCell) say how
    /// the combo box paints its items; its DataSource is the combo box's items.
    /// </summary>
    public class ComboBoxDataGrid : ControlDataGrid.ControlDataGrid
    {
        private readonly ComboBox owner;

        public ComboBoxDataGrid(ComboBox owner)
        {
            this.owner = owner;
        }

        /// <summary>The combo box's items.</summary>
        public new IList DataSource => owner.Items;
    }
}
