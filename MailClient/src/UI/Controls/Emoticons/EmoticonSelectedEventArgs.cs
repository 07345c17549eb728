using System;

namespace MailClient.UI.Controls.Emoticons
{
    /// <summary>An emoticon picked in the editor's emoticon button.</summary>
    public class EmoticonSelectedEventArgs : EventArgs
    {
        public EmoticonSelectedEventArgs(Emoticons.Emoticon emoticon)
        {
            Emoticon = emoticon;
        }

        public Emoticons.Emoticon Emoticon { get; }
    }
}
