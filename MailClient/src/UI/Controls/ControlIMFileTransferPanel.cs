/*
 * Shows one IM file transfer: the file's icon on the left, its name above a progress bar, and
 * below the bar either a status line or, while sending, the progress, speed and time left, plus
 * stop and open-folder buttons. The constructor sets the buttons from the transfer's current state
 * and subscribes to its events. Each handler marshals to the UI thread through SafeInvoke, updates
 * the bar and buttons, and invalidates so the paint handlers redraw. A one-second timer, plus the
 * first progress event, calls calculateSpeedAndTime, which updates the speed and remainingTime
 * fields that tableLayoutPanel_Paint reads.
 */
using MailClient.Accounts.IM;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlToolStrip;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MailClient.Extensions;

namespace MailClient.UI.Controls;

public class ControlIMFileTransferPanel : UserControl
{
    private readonly Image icon;

    /// <summary>
    /// Baseline time and byte count for the next speed sample. Both move forward only when more
    /// bytes have arrived.
    /// </summary>
    private DateTime oldTime;

    private long oldBytesReceived;

    /// <summary>
    /// Last computed rate in KB per second (bytes divided by 1024).
    /// </summary>
    private double speed;

    /// <summary>
    /// Becomes true after the first progress event so that event, and no later one, triggers an
    /// immediate speed calculation.
    /// </summary>
    private bool progress;

    private Font fileNameFont;

    private readonly IMFileTransfer fileTransfer;

    private IContainer components;

    private System.Windows.Forms.Timer timerSpeed;

    private TableLayoutPanelEx tableLayoutPanel;

    private ProgressBar progressBar;

    private ControlToolStripButton toolStripLookButtonStop;

    private ControlToolStripButton toolStripLookButtonOpenFolder;

    public IMFileTransfer FileTransfer => fileTransfer;

    public ControlIMFileTransferPanel(IMFileTransfer fileTransfer)
    {
        // Must run first, because the progress bar and buttons used below are created here.
        InitializeComponent();
        oldTime = DateTime.Now;
        DoubleBuffered = true;
        this.fileTransfer = fileTransfer;
        progressBar.Value = fileTransfer.PercentCompleted;
        icon = IconReader.GetFileIcon(fileTransfer.FileName, IconReader.IconSize.Large, false);
        fileTransfer.ProgressChanged += fileTransfer_ProgressChanged;
        fileTransfer.Completed += fileTransfer_Completed;
        fileTransfer.Canceled += fileTransfer_Canceled;
        fileTransfer.Declined += fileTransfer_Declined;
        fileTransfer.ErrorOccurred += fileTransfer_ErrorOccurred;
        // The Sending and Preparing states match no case, so both buttons keep their designer
        // visibility. The open-folder button shows only for completed sends.
        switch (fileTransfer.State)
        {
            case IMFileTransfer.FileTransferState.Completed:
                progressBar.Value = 100;
                toolStripLookButtonStop.Visible = false;
                toolStripLookButtonOpenFolder.Visible = fileTransfer.Direction == FileTransferDirection.Send;
                break;
            case IMFileTransfer.FileTransferState.Canceled:
            case IMFileTransfer.FileTransferState.Declined:
            case IMFileTransfer.FileTransferState.CouldNotConnect:
            case IMFileTransfer.FileTransferState.ErrorOccurred:
                toolStripLookButtonStop.Visible = false;
                toolStripLookButtonOpenFolder.Visible = false;
                break;
        }
        // In design mode, theming and image lists are skipped and the plain Font stands in for the
        // semibold one.
        if (!UIUtils.DesignMode)
        {
            UI.Themes.ThemeSetter.SetThemeForControl(toolStripLookButtonStop);
            UI.Themes.ThemeSetter.SetThemeForControl(toolStripLookButtonOpenFolder);
            toolStripLookButtonStop.ImageList = ImageResources.Cross;
            toolStripLookButtonOpenFolder.ImageList = MultiResImageResources.OpenFile;
            fileNameFont = FontCache.TryCreateSemiboldFont(Font);
        }
        else
        {
            fileNameFont = Font;
        }
    }

    protected override void OnFontChanged(EventArgs e)
    {
        base.OnFontChanged(e);
        // Rebuilds the semibold name font so it follows the new base font.
        fileNameFont = FontCache.TryCreateSemiboldFont(Font);
    }

    protected override void OnLayout(LayoutEventArgs e)
    {
        base.OnLayout(e);
        // Keeps the table 49 logical pixels, scaled for DPI, narrower than the control. For
        // example, a 300 px wide control at 100% scaling gives a 251 px table.
        tableLayoutPanel.Width = base.Width - ScaleUtils.Scale(this, 49);
    }

    private void fileTransfer_Declined(object? sender, EventArgs e)
    {
        Marshalling.SafeInvoke(this, delegate
        {
            toolStripLookButtonStop.Visible = false;
            toolStripLookButtonOpenFolder.Visible = false;
            Invalidate();
        });
    }

    private void fileTransfer_Completed(object? sender, EventArgs e)
    {
        Marshalling.SafeInvoke(this, delegate
        {
            // Forces the bar to full even if the last progress event reported less.
            progressBar.Value = 100;
            toolStripLookButtonStop.Visible = false;
            toolStripLookButtonOpenFolder.Visible = fileTransfer.Direction == FileTransferDirection.Send;
            Invalidate();
        });
    }

    private void fileTransfer_Canceled(object? sender, EventArgs e)
    {
        Marshalling.SafeInvoke(this, delegate
        {
            toolStripLookButtonStop.Visible = false;
            toolStripLookButtonOpenFolder.Visible = false;
            Invalidate();
        });
    }

    private void fileTransfer_ErrorOccurred(object? sender, EventArgs e)
    {
        Marshalling.SafeInvoke(this, delegate
        {
            toolStripLookButtonStop.Visible = false;
            toolStripLookButtonOpenFolder.Visible = false;
            Invalidate();
        });
    }

    private void fileTransfer_ProgressChanged(object? sender, FileTransferProgressEventArgs e)
    {
        Marshalling.SafeInvoke(this, delegate
        {
            if (!progress)
            {
                // Computes speed right away instead of waiting up to a second for the timer.
                calculateSpeedAndTime();
                progress = true;
            }
            progressBar.Value = e.FileTransfer.PercentCompleted;
            this.Invalidate();
        });
    }

    private void toolStripLookButtonStop_ButtonClicked(object? sender, EventArgs e)
    {
        // Only the stop button is hidden here; the open-folder button keeps its current
        // visibility.
        fileTransfer.Stop();
        toolStripLookButtonStop.Visible = false;
        Invalidate();
    }

    private void toolStripLookButtonOpenFolder_ButtonClicked(object? sender, EventArgs e)
    {
        Utils.Utils.OpenFolderWithFileSelect(fileTransfer.FileName);
    }

    private void tableLayoutPanel_Paint(object? sender, PaintEventArgs e)
    {
        // Draws the name in a strip one font-height tall directly above the progress bar, cut off
        // with an ellipsis when it is too wide.
        TextRendererEx.DrawText((IDeviceContext)e.Graphics, fileTransfer.Name, fileNameFont, new Rectangle(0, progressBar.Top - fileNameFont.Height, tableLayoutPanel.Width, fileNameFont.Height), ForeColor, TextFormatFlags.NoPadding | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        string text = string.Empty;
        switch (fileTransfer.State)
        {
            case IMFileTransfer.FileTransferState.Sending:
                text = string.Format(Resources.UI.Controls_base.KBcompleted01, Utils.BaseTextHelpers.SizeToString(fileTransfer.BytesReceived, false), Utils.BaseTextHelpers.SizeToString(fileTransfer.Size, false));
                // The MinValue sentinel shows "?". Minutes are total minutes, so 125 s gives
                // "02:05" and 3700 s gives "61:40".
                var timeStr = remainingTime == TimeSpan.MinValue ? "?" : string.Format("{0:00}:{1:00}", (int)remainingTime.TotalMinutes, remainingTime.Seconds);
                var speedStr = speed.ToString("0.##");
                // Right-aligned in the row under the bar, spanning from the bar's left edge to the
                // stop button's right edge. The left-aligned progress text drawn at the end shares
                // this row.
                TextRendererEx.DrawText((IDeviceContext)e.Graphics, string.Format(Resources.UI.Controls_base.SpeedAndTime, speedStr, timeStr), Font, new Rectangle(0, progressBar.Bottom, toolStripLookButtonStop.Right - progressBar.Left, base.Font.Height), ForeColor, TextFormatFlags.NoPrefix | TextFormatFlags.Right);
                break;
            case IMFileTransfer.FileTransferState.Preparing:
                text = Resources.UI.Controls_base.Preparing;
                break;
            case IMFileTransfer.FileTransferState.Canceled:
                text = Resources.UI.Controls_base.TransferCanceled;
                break;
            case IMFileTransfer.FileTransferState.Completed:
                text = Resources.UI.Controls_base.TransferCompleted;
                break;
            case IMFileTransfer.FileTransferState.Declined:
                text = Resources.UI.Controls_base.TransferDeclined;
                break;
            case IMFileTransfer.FileTransferState.CouldNotConnect:
                text = Resources.UI.Controls_base.TransferCouldNotConnect;
                break;
            case IMFileTransfer.FileTransferState.ErrorOccurred:
                text = Resources.UI.Controls_base.TransferErrorOccurred;
                break;
        }
        TextRendererEx.DrawText((IDeviceContext)e.Graphics, text, Font, new Rectangle(0, progressBar.Bottom, tableLayoutPanel.Width, base.Font.Height), ForeColor, TextFormatFlags.NoPadding | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
    }

    private void ControlIMFileTransferPanel_Paint(object? sender, PaintEventArgs e)
    {
        if (icon != null)
        {
            // Draws the icon at its natural size at the left edge, centered vertically.
            e.Graphics.DrawImage(icon, new Rectangle(0, (base.Height - icon.Height) / 2, icon.Width, icon.Height), new Rectangle(0, 0, icon.Width, icon.Height), GraphicsUnit.Pixel);
        }
    }

    private void ControlIMFileTransferPanel_DoubleClick(object? sender, EventArgs e)
    {
        // Double-click opens the file only after the transfer has completed.
        if (fileTransfer.State == IMFileTransfer.FileTransferState.Completed)
        {
            UIUtils.OpenFileInDefaultApp(fileTransfer.FileName);
        }
    }

    private void timerSpeed_Tick(object? sender, EventArgs e)
    {
        calculateSpeedAndTime();
    }

    private void calculateSpeedAndTime()
    {
        TimeSpan timeSpan = DateTime.Now.Subtract(oldTime);
        // Rate over the time since the last baseline. For example, 2,048,000 new bytes over 2 s
        // gives 1,024,000 B/s, which is 1000 KB/s.
        double bytesPerSecond = (double)(fileTransfer.BytesReceived - oldBytesReceived) / timeSpan.TotalSeconds;
        speed = bytesPerSecond / 1024.0;
        // If no new bytes arrived, the baseline stays put, so the next sample averages over a
        // longer span, and the time left becomes unknown.
        if (fileTransfer.BytesReceived > oldBytesReceived)
        {
            oldBytesReceived = fileTransfer.BytesReceived;
            oldTime = DateTime.Now;
            if (bytesPerSecond > 0)
            {
                // Bytes left divided by the rate. For example, 10,240,000 bytes left at 1,024,000
                // B/s gives 10 s.
                remainingTime = TimeSpan.FromSeconds((fileTransfer.Size - fileTransfer.BytesReceived) / bytesPerSecond);
            }
        }
        else
        {
            remainingTime = TimeSpan.MinValue;
        }
        base.Invalidate();
    }

    /// <summary>
    /// TimeSpan.MinValue means the time left is unknown and is drawn as "?".
    /// </summary>
    private TimeSpan remainingTime = TimeSpan.MinValue;

    protected override void Dispose(bool disposing)
    {
        // Disposing components also disposes timerSpeed, which was created inside this container.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The timer is enabled at a 1000 ms interval, so sampling starts as soon as the control is
    /// built. The bar, open-folder and stop buttons sit in row 1, columns 0 to 2.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlIMFileTransferPanel));
        timerSpeed = new System.Windows.Forms.Timer(components);
        toolStripLookButtonOpenFolder = new ControlToolStripButton();
        toolStripLookButtonStop = new ControlToolStripButton();
        progressBar = new ProgressBar();
        tableLayoutPanel = new TableLayoutPanelEx();
        tableLayoutPanel.SuspendLayout();
        SuspendLayout();
        // 
        // timerSpeed
        // 
        timerSpeed.Enabled = true;
        timerSpeed.Interval = 1000;
        timerSpeed.Tick += timerSpeed_Tick;
        // 
        // toolStripLookButtonOpenFolder
        // 
        resources.ApplyResources(toolStripLookButtonOpenFolder, "toolStripLookButtonOpenFolder");
        toolStripLookButtonOpenFolder.Name = "toolStripLookButtonOpenFolder";
        toolStripLookButtonOpenFolder.Style = ButtonDisplayStyle.Image;
        toolStripLookButtonOpenFolder.Click += toolStripLookButtonOpenFolder_ButtonClicked;
        // 
        // toolStripLookButtonStop
        // 
        resources.ApplyResources(toolStripLookButtonStop, "toolStripLookButtonStop");
        toolStripLookButtonStop.Name = "toolStripLookButtonStop";
        toolStripLookButtonStop.Style = ButtonDisplayStyle.Image;
        toolStripLookButtonStop.Click += toolStripLookButtonStop_ButtonClicked;
        // 
        // progressBar
        // 
        resources.ApplyResources(progressBar, "progressBar");
        progressBar.Name = "progressBar";
        // 
        // tableLayoutPanel
        // 
        resources.ApplyResources(tableLayoutPanel, "tableLayoutPanel");
        tableLayoutPanel.Controls.Add(progressBar, 0, 1);
        tableLayoutPanel.Controls.Add(toolStripLookButtonOpenFolder, 1, 1);
        tableLayoutPanel.Controls.Add(toolStripLookButtonStop, 2, 1);
        tableLayoutPanel.Name = "tableLayoutPanel";
        tableLayoutPanel.Paint += tableLayoutPanel_Paint;
        // 
        // ControlIMFileTransferPanel
        // 
        Controls.Add(tableLayoutPanel);
        Name = "ControlIMFileTransferPanel";
        resources.ApplyResources(this, "$this");
        Paint += ControlIMFileTransferPanel_Paint;
        DoubleClick += ControlIMFileTransferPanel_DoubleClick;
        tableLayoutPanel.ResumeLayout(false);
        tableLayoutPanel.PerformLayout();
        ResumeLayout(false);
    }
}
