using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace MailClient.Storage.Application.Template
{
    /// <summary>The message templates (Program.Templates), kept in templates.json in the data folder; every change is saved at once.</summary>
    public class TemplateStore
    {
        public const string FileName = "templates.json";

        private readonly string path;
        private readonly List<Template> templates;

        public TemplateStore(string dataFolder)
        {
            path = Path.Combine(dataFolder, FileName);
            templates = File.Exists(path) ? JsonSerializer.Deserialize<List<Template>>(File.ReadAllText(path)) : new List<Template>();
        }

        /// <summary>The template of that id; null for none or an unknown id.</summary>
        public Template GetByUniqueId(Guid? uniqueId) => uniqueId == null ? null : templates.FirstOrDefault(t => t.UniqueId == uniqueId);

        /// <summary>Keeps the template (a new one, or a changed one under its id).</summary>
        public void Add(Template template)
        {
            templates.RemoveAll(t => t.UniqueId == template.UniqueId);
            templates.Add(template);
            Save();
        }

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(templates, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
