using System.Windows.Forms;

namespace MailClient.UI.Forms
{
    public partial class formContact
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel table_Fields;
        private Label label_Name;
        private TextBox text_Name;
        private Label label_Email;
        private TextBox text_Email;
        private Label label_Phone;
        private TextBox text_Phone;
        private FlowLayoutPanel flowLayout_Buttons;
        private Button button_Save;
        private Button button_Cancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            table_Fields = new TableLayoutPanel();
            label_Name = new Label();
            text_Name = new TextBox();
            label_Email = new Label();
            text_Email = new TextBox();
            label_Phone = new Label();
            text_Phone = new TextBox();
            flowLayout_Buttons = new FlowLayoutPanel();
            button_Save = new Button();
            button_Cancel = new Button();
            table_Fields.SuspendLayout();
            flowLayout_Buttons.SuspendLayout();
            SuspendLayout();

            label_Name.AutoSize = true;
            label_Name.Anchor = AnchorStyles.Left;
            label_Name.Text = Resources.UI.Forms.Name;
            text_Name.Dock = DockStyle.Fill;
            text_Name.Name = "text_Name";
            label_Email.AutoSize = true;
            label_Email.Anchor = AnchorStyles.Left;
            label_Email.Text = Resources.UI.Contact.Email;
            text_Email.Dock = DockStyle.Fill;
            text_Email.Name = "text_Email";
            label_Phone.AutoSize = true;
            label_Phone.Anchor = AnchorStyles.Left;
            label_Phone.Text = Resources.UI.Contact.Phone;
            text_Phone.Dock = DockStyle.Fill;
            text_Phone.Name = "text_Phone";

            table_Fields.ColumnCount = 2;
            table_Fields.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table_Fields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            table_Fields.Controls.Add(label_Name, 0, 0);
            table_Fields.Controls.Add(text_Name, 1, 0);
            table_Fields.Controls.Add(label_Email, 0, 1);
            table_Fields.Controls.Add(text_Email, 1, 1);
            table_Fields.Controls.Add(label_Phone, 0, 2);
            table_Fields.Controls.Add(text_Phone, 1, 2);
            table_Fields.AutoSize = true;
            table_Fields.Dock = DockStyle.Top;
            table_Fields.Padding = new Padding(8);
            table_Fields.RowCount = 3;
            table_Fields.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table_Fields.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table_Fields.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table_Fields.Name = "table_Fields";

            button_Save.AutoSize = true;
            button_Save.Name = "button_Save";
            button_Save.Text = Resources.UI.Forms.Save;
            button_Save.Click += button_Save_Click;
            button_Cancel.AutoSize = true;
            button_Cancel.Name = "button_Cancel";
            button_Cancel.Text = Resources.UI.Forms.Cancel;
            button_Cancel.Click += button_Cancel_Click;
            flowLayout_Buttons.AutoSize = true;
            flowLayout_Buttons.Controls.Add(button_Cancel);
            flowLayout_Buttons.Controls.Add(button_Save);
            flowLayout_Buttons.Dock = DockStyle.Bottom;
            flowLayout_Buttons.FlowDirection = FlowDirection.RightToLeft;
            flowLayout_Buttons.Name = "flowLayout_Buttons";

            AcceptButton = button_Save;
            CancelButton = button_Cancel;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(380, 130);
            Controls.Add(table_Fields);
            Controls.Add(flowLayout_Buttons);
            Name = "formContact";
            StartPosition = FormStartPosition.CenterScreen;
            Text = Resources.UI.Contact.NewContact;
            table_Fields.ResumeLayout(false);
            table_Fields.PerformLayout();
            flowLayout_Buttons.ResumeLayout(false);
            flowLayout_Buttons.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
