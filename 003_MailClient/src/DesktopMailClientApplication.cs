using System;
using MailClient.Interop.MailClientApplication;
using MailClient.Protocols;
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

        /// <summary>A URL of the program's own scheme is the redirect of a sign-in in the system browser.</summary>
        public void OpenUrl(string url)
        {
            if (Uri.TryCreate(url, UriKind.Absolute, out var uri) && uri.Scheme.Equals(BrandingUtils.ApplicationUriScheme, StringComparison.OrdinalIgnoreCase))
                InteractionController.ProcessOAuthUri(uri);
        }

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
