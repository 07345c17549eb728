using System;

namespace MailClient.UI.Controls.TextBox
{
    /// <summary>The text typed so far; a handler that gave the suggestions for it sets Handled.</summary>
    public class SuggestionNeededEventArgs : EventArgs
    {
        public SuggestionNeededEventArgs(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public bool Handled { get; set; }
    }
}
