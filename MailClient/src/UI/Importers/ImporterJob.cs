using System;
using System.Linq;
using System.Threading;
using MailClient.Import;

namespace MailClient.UI.Importers
{
    /// <summary>An import run under a progress window: each file's items read and given to the target.</summary>
    public class ImporterJob
    {
        private readonly FileImporter importer;
        private readonly DesktopUIImportTarget target;

        public ImporterJob(string name, FileImporter importer, DesktopUIImportTarget target)
        {
            Name = name;
            this.importer = importer;
            this.target = target;
        }

        public string Name { get; }

        /// <summary>Imports the files in turn, telling the percentage done; stops at the first file refused.</summary>
        public void ImportDataWorker(IProgress<int> progress, CancellationToken cancellationToken)
        {
            for (int i = 0; i < importer.FileNames.Count; i++)
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (!target.Import(importer.ReadFile(importer.FileNames[i]).ToList(), cancellationToken))
                    return;
                progress.Report((i + 1) * 100 / importer.FileNames.Count);
            }
        }
    }
}
