using System.Collections.Generic;

namespace MailClient.Import
{
    /// <summary>Reads the items of files of one kind for an import.</summary>
    public abstract class FileImporter
    {
        protected FileImporter(IEnumerable<string> fileNames)
        {
            FileNames = new List<string>(fileNames);
        }

        public IReadOnlyList<string> FileNames { get; }

        /// <summary>The store items a file holds.</summary>
        public abstract IEnumerable<object> ReadFile(string fileName);
    }
}
