/*
 * Asks for a password in a masked text box, with OK, Cancel and an optional Skip button that
 * returns Ignore. The caller reads Password after the dialog closes and can call
 * ShowIncorrectPasswordMessage to report a wrong entry and return focus to the box.
 */
using System;
using System.Windows.Forms;

namespace MailClient.UI.Forms;

public partial class FormPasswordInputDialog : BorderlessBaseForm
{
	private FormPasswordInputDialog()
	{
		InitializeComponent();
		var buttonCancelMargin = buttonCancel.Margin;
		buttonCancelMargin.Top = 12;
		buttonCancel.Margin = buttonCancelMargin;
	}

	public FormPasswordInputDialog(string description)
		: this()
	{
		// A null or empty description keeps the designer text.
		if (!String.IsNullOrEmpty(description))
		{
			labelDescription.Text = description;
		}
	}

	public FormPasswordInputDialog(string description, string caption)
		: this()
	{
		if (!String.IsNullOrEmpty(description))
		{
			labelDescription.Text = description;
		}

		if (!String.IsNullOrEmpty(caption))
		{
			Text = caption;
		}
	}

	public void ShowIncorrectPasswordMessage()
	{
		Common.UI.MessageBox.Show(this, Resources.UI.Forms.ThePasswordYouSpecified,
			Resources.UI.Forms.IncorrectPassword, MessageBoxButtons.OK, MessageBoxIcon.Error);

		maskedTextPassword.Focus();
	}

	protected override void OnShown(EventArgs e)
	{
		base.OnShown(e);

		// Height fits both panels plus the vertical padding, with the bottom padding added a
		// second time; a top and bottom of 10 each give 30 extra pixels.
		ClientSize = new System.Drawing.Size(ClientSize.Width,
			tableLayoutPanel1.Height + flowLayoutPanel1.Height +
			Padding.Vertical + Padding.Bottom);
	}

	public string Password => maskedTextPassword.Text;

	public bool SkipButtonVisible
	{
		get => buttonSkip.Visible;
		set => buttonSkip.Visible = value;
	}
}
