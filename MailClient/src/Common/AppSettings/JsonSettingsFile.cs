using System.IO;
using System.Text.Json;

namespace MailClient.Common.AppSettings
{
    /// <summary>
    /// Reads and writes a settings object as an indented JSON file.
    /// </summary>
    public static class JsonSettingsFile
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { WriteIndented = true };

        /// <summary>A missing file gives new settings with their default values.</summary>
        public static T Load<T>(string path) where T : new()
        {
            if (!File.Exists(path))
            {
                return new T();
            }
            return JsonSerializer.Deserialize<T>(File.ReadAllText(path), options) ?? new T();
        }

        /// <summary>
        /// Creates the folder if needed. The file is written whole to a temporary file first, so
        /// a failed write leaves the old settings in place.
        /// </summary>
        public static void Save<T>(string path, T settings)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string temp = path + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(settings, options));
            if (File.Exists(path))
            {
                File.Replace(temp, path, null);
            }
            else
            {
                File.Move(temp, path);
            }
        }
    }
}
