namespace MailClient.Common.UI.TaskDialog
{
    /// <summary>
    /// A button of a task dialog; Show returns its Id when it is clicked.
    /// </summary>
    public class TaskDialogButton
    {
        public TaskDialogButton(int id, string text)
        {
            Id = id;
            Text = text;
        }

        public int Id { get; }

        public string Text { get; }
    }
}
