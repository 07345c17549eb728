namespace MailClient.UI.Controls.ControlMessageDetail
{
    partial class ControlMessageDetail
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.webBrowser = new MailClient.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx();
            this.timerMarkRead = new System.Windows.Forms.Timer(this.components);
            this.loadingTimer = new System.Windows.Forms.Timer(this.components);
            this.menuAddress = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuAttachment = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.TabIndex = 0;
            // 
            // timerMarkRead
            // 
            this.timerMarkRead.Tick += new System.EventHandler(this.timerMarkRead_Tick);
            // 
            // loadingTimer
            // 
            this.loadingTimer.Interval = 100;
            this.loadingTimer.Tick += new System.EventHandler(this.loadingTimer_Tick);
            // 
            // menuAddress
            // 
            this.menuAddress.Name = "menuAddress";
            // 
            // menuAttachment
            // 
            this.menuAttachment.Name = "menuAttachment";
            // 
            // ControlMessageDetail
            // 
            this.Controls.Add(this.webBrowser);
            this.Name = "ControlMessageDetail";
            this.Size = new System.Drawing.Size(500, 600);
            this.ResumeLayout(false);
        }

        private MailClient.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx webBrowser;
        private System.Windows.Forms.Timer timerMarkRead;
        private System.Windows.Forms.Timer loadingTimer;
        private System.Windows.Forms.ContextMenuStrip menuAddress;
        private System.Windows.Forms.ContextMenuStrip menuAttachment;
    }
}
