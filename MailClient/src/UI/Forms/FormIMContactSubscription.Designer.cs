namespace MailClient.UI.Forms
{
    partial class FormIMContactSubscription
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormIMContactSubscription));
            this.labelDescription = new System.Windows.Forms.Label();
            this.listContacts = new System.Windows.Forms.ListBox();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(342, 24);
            // 
            // listContacts
            // 
            this.listContacts.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.listContacts.IntegralHeight = false;
            this.listContacts.Location = new System.Drawing.Point(9, 36);
            this.listContacts.Name = "listContacts";
            this.listContacts.Size = new System.Drawing.Size(342, 150);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonClose.Location = new System.Drawing.Point(276, 195);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 26);
            this.buttonClose.Click += (sender, e) => this.Close();
            // 
            // FormIMContactSubscription
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(360, 230);
            this.Controls.Add(this.listContacts);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.labelDescription);
            this.Name = "FormIMContactSubscription";
            this.Padding = new System.Windows.Forms.Padding(9);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.ListBox listContacts;
        private System.Windows.Forms.Button buttonClose;
    }
}
