/*
 * Prompts for a private-key passphrase in a modal dialog run through Marshalling.SafeInvoke, and
 * hands the answer back as an already completed task.
 */
using System.Threading.Tasks;
using System.Windows.Forms;
using MailClient.Common.UI;
using static MailClient.Program;
using MailClient.Resources;
using MailClient.Security;
using MailClient.UI.Forms;

namespace MailClient.UI.Security
{
	public class PassphraseSourceUIInteraction : IPassphraseSourceUIInteraction
	{
		readonly IWin32Window owner;
		readonly bool hideLongOperationForms;

		public PassphraseSourceUIInteraction(IWin32Window owner, bool hideLongOperationForms)
		{
			this.owner = owner;
			this.hideLongOperationForms = hideLongOperationForms;
		}

		public Task<string> AskForPasswordAsync(bool interactive, string userId, long keyId, string caption = null)
		{
			// Stays null when the call is not interactive or the dialog closes with anything other
			// than OK.
			string password = null;

			if (interactive)
			{
				Marshalling.SafeInvoke(Marshalling.InvokeForm, () =>
				{
					void show()
					{
						// The key id is shown in uppercase hex through the X format, and the
						// caption falls back to the EnterPassword resource when none is given.
						using (var passwordForm = new FormPasswordInputDialog($"{MailClient.Resources.UI.Security.EnterPasswordForPrivateKey}\n\n{Security_base.UserID}: {userId}\n{Security_base.KeyID}: {keyId:X}", caption ?? MailClient.Resources.UI.Security.EnterPassword)
						{
							StartPosition = FormStartPosition.CenterParent
						})
						{
							if (passwordForm.ShowDialog(owner) == DialogResult.OK)
							{
								password = passwordForm.Password;
							}
						}
					}

					// When the flag is set, the prompt runs through
					// LongOperationService.HideFormsForAction instead of being shown directly.
					if (this.hideLongOperationForms)
					{
						LongOperationService.HideFormsForAction(show);
					}
					else
					{
						show();
					}
				});
			}

			// No work is awaited, so the task is already complete when it is returned.
			return Task.FromResult(password);
		}
	}
}
