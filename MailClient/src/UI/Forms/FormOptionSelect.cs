/*
 * Shows a modal choice between two option buttons under a caption, with an optional "always" check
 * box. Callers build it through Create, which fills the designer controls, and after the form
 * closes they read SelectedOption and AlwaysUse from the controls' checked state. Clicking either
 * option, or pressing Enter while one is checked, closes with OK; Escape closes with Cancel.
 */
using MailClient.Common.UI;
using System;
using System.Windows.Forms;

namespace MailClient.UI.Forms;

public partial class FormOptionSelect : BorderlessBaseForm
{
	#region Constructors, Destructor

	private FormOptionSelect()
	{
		InitializeComponent();

		// The caption font is derived from the form font only at run time, not in the designer.
		if (!UIUtils.DesignMode)
		{
			label_Caption.Font = FontManager.GetCaptionFont(Font);
		}
	}

	public static FormOptionSelect Create(string formTitle,
		string formCaption,
		string optionTitle1, string optionDescription1,
		Common.UI.ImageList.ImageList optionImageList1,
		string optionTitle2, string optionDescription2,
		Common.UI.ImageList.ImageList optionImageList2,
		bool showAlwaysUseOption = true,
		bool allowImageInvert = true)
	{
		// The constructor is private, so outside code goes through this factory; the title becomes
		// the form's Text.
		FormOptionSelect formOptionSelect = new FormOptionSelect { Text = formTitle };

		formOptionSelect.label_Caption.Text = formCaption;

		formOptionSelect.controlOptionButton_Option1.Text = optionTitle1;
		formOptionSelect.controlOptionButton_Option1.ClickOnEnter = true;
		formOptionSelect.controlOptionButton_Option1.Description = optionDescription1;
		formOptionSelect.controlOptionButton_Option1.ImageList = optionImageList1;
		formOptionSelect.controlOptionButton_Option1.AllowImageInvert = allowImageInvert;

		formOptionSelect.controlOptionButton_Option2.Text = optionTitle2;
		formOptionSelect.controlOptionButton_Option2.ClickOnEnter = true;
		formOptionSelect.controlOptionButton_Option2.Description = optionDescription2;
		formOptionSelect.controlOptionButton_Option2.ImageList = optionImageList2;
		formOptionSelect.controlOptionButton_Option2.AllowImageInvert = allowImageInvert;

		formOptionSelect.check_Always.Visible = showAlwaysUseOption;

		return formOptionSelect;
	}

	#endregion

	#region Properties

	/// <summary>
	/// Returns 0 when option 1 is checked and 1 otherwise, so with neither button checked the
	/// result is also 1.
	/// </summary>
	public int SelectedOption => !controlOptionButton_Option1.Checked ? 1 : 0;

	public bool AlwaysUse => check_Always.Checked;

	#endregion

	#region Event handlers

	protected override void OnFontChanged(EventArgs e)
	{
		base.OnFontChanged(e);

		// Keeps the caption font in step when the form font changes after construction.
		CommonUIUtils.AssignFont(label_Caption, FontManager.GetCaptionFont(Font));
	}

	protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
	{
		if (keyData == Keys.Enter)
		{
			// Enter with no option checked falls through to the base handling instead of closing
			// the form.
			if (controlOptionButton_Option1.Checked ||
				controlOptionButton_Option2.Checked)
			{
				DialogResult = DialogResult.OK;
				return true;
			}
		}

		if (keyData == Keys.Escape)
		{
			DialogResult = DialogResult.Cancel;
			return true;
		}

		return base.ProcessCmdKey(ref msg, keyData);
	}

	private void controlOptionButton_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.OK;
	}

	#endregion
}
