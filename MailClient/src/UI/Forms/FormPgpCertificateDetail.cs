/*
 * Shows the PGP details of one certificate with Export, Send and Close buttons. The certificate
 * given to the public constructor is kept for the life of the form and passed to each export and
 * send handler. Which export menu items appear depends on whether the certificate holds a private
 * key and whether QR export is available.
 */
using MailClient.Security;
using MailClient.UI.Security;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MailClient.UI.Forms;

public partial class FormPgpCertificateDetail : BorderlessBaseForm
{
	private readonly Certificate certificate;

	#region Constructors, Destructor

	private FormPgpCertificateDetail()
	{
		InitializeComponent();
	}

	public FormPgpCertificateDetail(Certificate certificate, bool preventOpeningRegularForms = false)
		: this()
	{
		button_Send.Visible = !preventOpeningRegularForms;
		this.certificate = certificate;

		label_Details.Text = certificate.GetPgpInfo();

		Text = Resources.Security_base.PgpKeychainInformation;

		if (!certificate.HasPrivateKey)
		{
			toolStripMenuItem_ExportKeypair.Visible = false;
		}

		// With a private key only the keypair QR item can show, and without one only the public
		// key QR item; both also need QR export to be available.
		toolStripMenuItem_ExportKeypairQRCode.Visible = certificate.HasPrivateKey &&
			FormQRExport.QRExportAvailable;

		toolStripMenuItem_ExportPublicKeyQRCode.Visible = !certificate.HasPrivateKey &&
			FormQRExport.QRExportAvailable;
	}

	#endregion

	protected override void OnLayout(LayoutEventArgs levent)
	{
		base.OnLayout(levent);

		// Sizes the window to the table plus the form padding after each layout pass.
		ClientSize = tableLayout_Main.Size + Padding.Size;
	}

	private void toolStripMenuItem_ExportPublicKey_Click(object sender, EventArgs e)
	{
		CommonOperations.ExportPublicKey(this, certificate);
	}

	private void toolStripMenuItem_ExportKeypair_Click(object sender, EventArgs e)
	{
		CommonOperations.ExportPgpPrivateKey(this, certificate, false);
	}

	private void toolStripMenuItem_ExportPublicKeyQRCode_Click(object sender, EventArgs e)
	{
		// Both QR handlers do the same thing: wrap the certificate in a one-item list and show the
		// export form modally, disposing it afterward.
		var list = new List<Certificate>();

		list.Add(certificate);

		using (var form = new FormCertificateQRExport(list, false))
		{
			form.ShowDialog();
		}
	}

	private void toolStripMenuItem_ExportKeypairQRCode_Click(object sender, EventArgs e)
	{
		var list = new List<Certificate>();

		list.Add(certificate);

		using (var form = new FormCertificateQRExport(list, false))
		{
			form.ShowDialog();
		}
	}

	private void button_Send_Click(object sender, EventArgs e)
	{
		CommonOperations.SendPublicKeyByEmail(certificate);
	}

	private void button_Close_Click(object sender, EventArgs e)
	{
		Close();
	}
}
