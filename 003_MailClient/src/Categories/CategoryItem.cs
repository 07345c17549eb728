using System.Drawing;

namespace MailClient.Categories
{
    /// <summary>
    /// A category items can be put in: its name, the name shown and its colour, if it has one
    /// (an RGB value).
    /// </summary>
    public class CategoryItem
    {
        public CategoryItem(string name, string displayName, int? color)
        {
            Name = name;
            DisplayName = displayName;
            Color = color;
        }

        public string Name { get; }

        public string DisplayName { get; set; }

        public int? Color { get; set; }

        public bool TryGetDrawingColor(out Color color)
        {
            color = System.Drawing.Color.FromArgb(255, System.Drawing.Color.FromArgb(Color ?? 0));
            return Color.HasValue;
        }

        public override string ToString() => DisplayName ?? Name;
    }
}
