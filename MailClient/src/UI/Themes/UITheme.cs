using System.Drawing;

namespace MailClient.UI.Themes
{
    /// <summary>
    /// A look the user can pick: its shown name, the id it is saved under and a preview picture.
    /// </summary>
    public sealed class UITheme
    {
        public UITheme(string name, string id, Bitmap preview)
        {
            Name = name;
            Id = id;
            Preview = preview;
        }

        public string Name { get; }

        public string Id { get; }

        public Bitmap Preview { get; }
    }
}
