using System;

namespace MailClient.Common.UI.Preview
{
    /// <summary>
    /// Told when content saved for a preview is ready: the path of the file to show (null when
    /// nothing was saved) or the error that stopped it.
    /// </summary>
    public delegate void SaveCompletionHandler(string outPath, Exception error);
}
