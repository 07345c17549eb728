using System.Windows.Forms;

namespace MailClient.Common.UI.Controls
{
    /// <summary>A combo box of fixed choices (the user picks one of its Items, types none).</summary>
    public class ComboBoxWithDataGrid : ComboBox
    {
        public ComboBoxWithDataGrid()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }
    }
}
