using MailClient.Interop.MailClientApplication;
using MailClient.UI;
using MailClient.UI.Forms;

namespace MailClient
{
    /// <summary>
    /// The running program's answers to command-line switches. A member whose part is not in the
    /// program yet does nothing (the README lists them).
    /// </summary>
    public class DesktopMailClientApplication : IMailClientApplication
    {
        public void NewMessage(string to) { }
        public void OpenUrl(string url) { }
        public void Subscribe(string url) { }
        public void OpenFile(string fileName) { }
        public void MapiSendMail(string fileName) { }
        public void NewEvent() { }
        public void NewTask() { }
        public void NewContact() { }
        public void NewNote() { }
        public void NewChatMessage() { }
        public void Import(string source, string path) { }

        public void NewFormMain(UIElement startupUI)
        {
            new formMain().Show();
        }
    }
}
