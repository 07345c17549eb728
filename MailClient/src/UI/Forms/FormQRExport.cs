using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// Shows text as a QR code to be read by a phone. The code is made by the system's qrencode
    /// program, so the export is offered only where it is installed.
    /// </summary>
    public class FormQRExport : BorderlessBaseForm
    {
        private const string Encoder = "qrencode";

        protected readonly PictureBox pictureCode = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };

        protected FormQRExport()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 420);
            Padding = new Padding(12);
            Controls.Add(pictureCode);
        }

        public static bool QRExportAvailable { get; } = (Environment.GetEnvironmentVariable("PATH") ?? string.Empty)
            .Split(Path.PathSeparator).Any(dir => dir.Length > 0 && File.Exists(Path.Combine(dir, Encoder)));

        /// <summary>Shows the text's QR code; an error of the encoder is shown in its place.</summary>
        protected void ShowCode(string text)
        {
            var startInfo = new ProcessStartInfo(Encoder, "-o - -t PNG -s 4") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            using var process = Process.Start(startInfo);
            process.StandardInput.Write(text);
            process.StandardInput.Close();
            using var image = new MemoryStream();
            process.StandardOutput.BaseStream.CopyTo(image);
            string error = process.StandardError.ReadToEnd();
            process.WaitForExit();
            if (process.ExitCode != 0)
            {
                Common.UI.MessageBox.Show(this, string.Format(Resources.UI.Security.QRCodeFailed, error.Trim()), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            image.Position = 0;
            pictureCode.Image = Image.FromStream(image);
        }
    }
}
