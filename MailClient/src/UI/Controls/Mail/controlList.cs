using System.Drawing;
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.ControlDataGrid;
using MailClient.Storage;
using MailClient.Storage.Application;
using MailClient.Storage.Views;

namespace MailClient.UI.Controls.Mail
{
    /// <summary>
    /// A list of a folder's items in a data grid: the names of its columns, the folder it shows, the
    /// columns chosen for it and the view modifiers its view is made with.
    /// </summary>
    public class controlList : UserControl
    {
        public const string FlagColumnName = "Flag";
        public const string IconColumnName = "Icon";
        public const string AvatarColumnName = "Avatar";
        public const string PeopleColumnName = "People";
        public const string PeopleOutgoingColumnName = "PeopleOutgoing";
        public const string SendersColumnName = "Senders";
        public const string RecipientsColumnName = "Recipients";
        public const string SubjectColumnName = "Subject";
        public const string ReceivedColumnName = "Received";
        public const string SentColumnName = "Sent";
        public const string DeliveredColumnName = "Delivered";
        public const string CATEGORY_COLUMN_NAME = "Category";
        public const string AttachmentColumnName = "Attachment";
        public const string EncryptedColumnName = "Encrypted";
        public const string SignedColumnName = "Signed";
        public const string SnoozedColumnName = "Snoozed";
        public const string AccountColumnName = "Account";
        public const string AccountNameColumnName = "AccountName";
        public const string MessageCountColumnName = "MessageCount";
        public const string TrackingPixelColumnName = "TrackingPixel";
        public const string NoteColumnName = "Note";
        public const string SyncStateColumnName = "SyncState";
        public const string PreviewColumnName = "Preview";
        public const string ClassificationColumnName = "Classification";
        public const string TrashColumnName = "Trash";

        public controlList()
        {
            DataGrid = new ControlDataGrid { Dock = DockStyle.Fill };
            Controls.Add(DataGrid);
        }

        /// <summary>The grid the items are shown in.</summary>
        public ControlDataGrid DataGrid { get; }

        /// <summary>The folder whose items are shown; null for none.</summary>
        public Folder Folder { get; protected set; }

        /// <summary>The columns shown.</summary>
        public ColumnConfig ColumnConfig { get; protected set; }

        /// <summary>What the views of the list are made with.</summary>
        public ViewModifiers ViewModifiers { get; set; }

        public SizeF GetScaleFactor()
        {
            return ScaleUtils.GetScaleFactor(this);
        }
    }
}
