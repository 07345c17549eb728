/*
 * Shows a balloon detail whose caption is the connection-failed text from resources and whose body
 * is the value set, when that value is a string; any other value leaves the body empty.
 */
using System.Windows.Forms;
using MailClient.Resources;
using MailClient.Utils;
using MailClient.Common.UI;
using MailClient.Common.UI.OffsetActions;
using MailClient.Protocols.Base;

namespace MailClient.UI.Controls.DetailControls
{
	public partial class ControlBalloonAccountDetail : ControlBalloonTextDetail
	{
		public ControlBalloonAccountDetail()
		{
			InitializeComponent();

			LimitLeftColumnWidth = false;
		}

		public override void SetValue(object value)
		{
			if (Value == value)
				return;

			base.SetValue(value);

			Caption = string.Format(UI_base.ConnectionFailedCaption);
			Text = value as string ?? string.Empty;
		}
	}
}
