using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows.Forms;

namespace MailClient.Storage.Application.Snippet
{
    /// <summary>
    /// The signatures and quick texts (Program.Snippets), kept in snippets.json in the data
    /// folder; every change is saved at once.
    /// </summary>
    public class SnippetStore
    {
        public const string FileName = "snippets.json";

        private readonly string path;
        private readonly List<Snippet> snippets;

        public SnippetStore(string dataFolder)
        {
            path = Path.Combine(dataFolder, FileName);
            snippets = File.Exists(path) ? JsonSerializer.Deserialize<List<Snippet>>(File.ReadAllText(path)) : new List<Snippet>();
        }

        public IReadOnlyList<Snippet> SortedSignatures => Sorted(SnippetType.Signature);

        public IReadOnlyList<Snippet> SortedQuickTexts => Sorted(SnippetType.QuickText);

        /// <summary>The snippet of that id; null for none or an unknown id.</summary>
        public Snippet GetByUniqueId(Guid? uniqueId) => uniqueId == null ? null : snippets.FirstOrDefault(s => s.UniqueId == uniqueId);

        /// <summary>Keeps the snippet (a new one, or a changed one under its id).</summary>
        public void Add(Snippet snippet)
        {
            snippets.RemoveAll(s => s.UniqueId == snippet.UniqueId);
            snippets.Add(snippet);
            Save();
        }

        /// <summary>Keeps a copy of the snippet under a new id (as from the library), and gives that copy.</summary>
        public Snippet AddAndReturn(Snippet snippet)
        {
            var copy = new Snippet(snippet.Type, snippet.Name, snippet.Body, snippet.Styles);
            Add(copy);
            return copy;
        }

        /// <summary>A menu item per quick text, by name; clicking one hands it to click.</summary>
        public ToolStripItem[] QuickTextMenuItems(Action<Snippet> click)
        {
            return SortedQuickTexts.Select(snippet =>
            {
                var item = new ToolStripMenuItem(snippet.Name) { Tag = snippet };
                item.Click += (sender, e) => click(snippet);
                return (ToolStripItem)item;
            }).ToArray();
        }

        private IReadOnlyList<Snippet> Sorted(SnippetType type) => snippets.Where(s => s.Type == type).OrderBy(s => s.Name, StringComparer.CurrentCultureIgnoreCase).ToList();

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(snippets, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
