namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>A column a list shows: its name and width.</summary>
    public class ColumnItem
    {
        public ColumnItem(string name, int width)
        {
            Name = name;
            Width = width;
        }

        public string Name { get; }

        public int Width { get; set; }
    }
}
