namespace MailClient.UI
{
    /// <summary>Where a long piece of work tells how far it has come (formProgress shows it).</summary>
    public interface IProgressReporter
    {
        /// <summary>The work is the percent done.</summary>
        void ReportProgress(int percent);

        /// <summary>The work is the percent done, at the item of the text.</summary>
        void ReportProgress(int percent, string text);

        /// <summary>The work has ended.</summary>
        void ReportCompleted();
    }
}
