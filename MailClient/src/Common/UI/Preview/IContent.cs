using System.Threading;

namespace MailClient.Common.UI.Preview
{
    /// <summary>Something the preview panel shows: a title, a file name, and a way to save it to a file to show.</summary>
    public interface IContent
    {
        string Title { get; }

        string Filename { get; }

        /// <summary>Saves the content to path; the handler is told the file to show (or the error), possibly on another thread.</summary>
        void Save(string path, SaveCompletionHandler completionHandler, CancellationToken cancellationToken);
    }
}
