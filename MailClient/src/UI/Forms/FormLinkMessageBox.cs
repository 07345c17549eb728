/*
 * Shows a message whose http and https addresses become clickable links, and sizes the window
 * around the text.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// A message box whose web addresses are links that open in the browser.
    /// </summary>
    public partial class FormLinkMessageBox : BorderlessBaseForm
    {
        /// <summary>
        /// The last character of a link may not be a dot, comma, colon, semicolon, !, ? or ). A
        /// sentence's full stop after an address therefore stays out of the link.
        /// </summary>
        private static readonly Regex UrlPattern = new Regex(@"https?://[^\s<>""]+[^\s<>"".,;:!?)]", RegexOptions.IgnoreCase);

        public FormLinkMessageBox(string title, string description)
        {
            InitializeComponent();
            Text = title;
            linkLabelDescription.Text = description;
            foreach (Match match in UrlPattern.Matches(description ?? string.Empty))
                linkLabelDescription.Links.Add(match.Index, match.Length, match.Value);
            linkLabelDescription.LinkClicked += (sender, e) => UIUtils.OpenUrl((string)e.Link.LinkData);

            Size text = linkLabelDescription.PreferredSize;
            // The content width is at least 200. For text 150 by 40, the button goes to x 125, y
            // 64, and the client area becomes 212 by 102.
            buttonOk.Location = new Point(Math.Max(text.Width + 12, 200) - buttonOk.Width, text.Height + 24);
            ClientSize = new Size(Math.Max(text.Width + 12, 200) + 12, buttonOk.Bottom + 12);
        }
    }
}
