using System;

namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>Asks for the tool tip of a cell; Action Show with Text shows one.</summary>
    public class DataGridNeedToolTipEventArgs : EventArgs
    {
        public DataGridNeedToolTipEventArgs(DataGridColumn column, object boundObject)
        {
            Column = column;
            BoundObject = boundObject;
        }

        public DataGridColumn Column { get; }

        public object BoundObject { get; }

        public CustomToolTipAction Action { get; set; }

        public string Text { get; set; }
    }
}
