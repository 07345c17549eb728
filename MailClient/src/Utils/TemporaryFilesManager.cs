using System;
using System.IO;

namespace MailClient.Utils
{
    /// <summary>The program's temporary files: one folder of its own under the system's temporary folder.</summary>
    public static class TemporaryFilesManager
    {
        /// <summary>The program's temporary folder (made when missing).</summary>
        public static string TemporaryFolder
        {
            get
            {
                string folder = Path.Combine(Path.GetTempPath(), ThisAssembly.AssemblyName + "-" + Environment.UserName);
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        /// <summary>A new empty folder in the temporary folder.</summary>
        public static string CreateTemporarySubfolder()
        {
            string folder = Path.Combine(TemporaryFolder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A path for a temporary file of that name: in a new subfolder of its own when
        /// inSubfolder, else in the temporary folder itself (then a name taken gets " (n)").
        /// </summary>
        public static string GetTemporaryFileName(string fileName, bool inSubfolder = true)
        {
            string name = PathUtils.CreateValidFilename(fileName);
            if (inSubfolder)
                return Path.Combine(CreateTemporarySubfolder(), name);
            return PathUtils.GetSubstituteFileNameIfExists(Path.Combine(TemporaryFolder, name));
        }
    }
}
