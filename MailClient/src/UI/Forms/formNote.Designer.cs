using System.Windows.Forms;

namespace MailClient.UI.Forms
{
    public partial class formNote
    {
        private System.ComponentModel.IContainer components;
        private TextBox text_Note;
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
            text_Note = new TextBox();
            flowLayout_Buttons = new FlowLayoutPanel();
            button_Save = new Button();
            button_Cancel = new Button();
            flowLayout_Buttons.SuspendLayout();
            SuspendLayout();

            text_Note.AcceptsReturn = true;
            text_Note.Dock = DockStyle.Fill;
            text_Note.Multiline = true;
            text_Note.Name = "text_Note";
            text_Note.ScrollBars = ScrollBars.Vertical;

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

            CancelButton = button_Cancel;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(380, 280);
            Controls.Add(text_Note);
            Controls.Add(flowLayout_Buttons);
            Name = "formNote";
            StartPosition = FormStartPosition.CenterScreen;
            Text = Resources.UI.Note.NewNote;
            flowLayout_Buttons.ResumeLayout(false);
            flowLayout_Buttons.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
