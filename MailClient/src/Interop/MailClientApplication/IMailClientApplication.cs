/*
 * Declares the actions the running program carries out when asked from the command line: new items
 * of each kind, opening URLs and files, sending a file as mail, subscribing, a new main window and
 * an import.
 */
using MailClient.UI;

namespace MailClient.Interop.MailClientApplication
{
    /// <summary>
    /// What the running program does for a command-line switch.
    /// </summary>
    public interface IMailClientApplication
    {
        void NewMessage(string to);
        void OpenUrl(string url);
        void Subscribe(string url);
        void OpenFile(string fileName);
        void MapiSendMail(string fileName);
        void NewEvent();
        void NewTask();
        void NewContact();
        void NewNote();
        void NewChatMessage();
        void NewFormMain(UIElement startupUI);
        void Import(string source, string path);
    }
}
