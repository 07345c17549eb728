using System.Windows.Forms;

namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// The program's grid of rows: the Windows Forms grid.
    /// </summary>
    public class ControlDataGrid : DataGridView
    {
    }
}
