using System.Drawing;
using System.Windows.Forms;
using MailClient.Storage.Application;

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

        /// <summary>Every kind of item a category can be for.</summary>
        public const ItemType AllItemTypes = ItemType.Mail | ItemType.Contact | ItemType.Event | ItemType.Task | ItemType.Note;

        /// <summary>The kinds of item the category is for.</summary>
        public ItemType ParentTypes { get; set; } = AllItemTypes;

        /// <summary>The keys that put the shown item in the category or take it out; None for none.</summary>
        public Keys Shortcut { get; set; }

        public bool TryGetDrawingColor(out Color color)
        {
            color = System.Drawing.Color.FromArgb(255, System.Drawing.Color.FromArgb(Color ?? 0));
            return Color.HasValue;
        }

        /// <summary>The category's colour; Color.Empty when it has none.</summary>
        public Color GetDrawingColor() => TryGetDrawingColor(out var color) ? color : System.Drawing.Color.Empty;

        public override string ToString() => DisplayName ?? Name;
    }
}
