/*
 * Turns account-type flags into a readable comma-separated list of names. It also writes a
 * configuration, plus any nested bound configurations, as a one-line bracketed tree for
 * diagnostics.
 */
using System.Collections.Generic;
using System.Text;
using MailClient.Collections;
using MailClient.Resources;

namespace MailClient.Accounts
{
	internal static class MobileAccountUtils
	{
		/// <summary>
		/// Flags are checked in a fixed order, so EMail | Contacts gives the mail name and then the
		/// contacts name, joined by ", ". When no flag matches, the list stays empty before the
		/// join.
		/// </summary>
		public static string AccountTypeToString(AccountType accountType)
		{
			List<string> list = new List<string>();
			if (accountType.HasFlag(AccountType.EMail))
			{
				list.Add(Accounts_base.MailAccountName);
			}
			if (accountType.HasFlag(AccountType.Calendar))
			{
				list.Add(Accounts_base.CalendarAccountName);
			}
			if (accountType.HasFlag(AccountType.Contacts))
			{
				list.Add(Accounts_base.ContactsAccountName);
			}
			if (accountType.HasFlag(AccountType.Chat))
			{
				list.Add(Accounts_base.ChatAccountName);
			}
			if (accountType.HasFlag(AccountType.Note))
			{
				list.Add(Accounts_base.NoteAccountName);
			}
			return list.JoinFast(", ");
		}

		public static void DumpConfigurationsTree(this IAccountConfiguration config, StringBuilder output)
		{
			if (config != null)
			{
				output.AppendFormat($"[UID={config.ConfigurationUID}, Username={config.Credentials.Username}, Protocol={config.ProtocolName}, GetType={config.GetType().FullName}, AccountType={config.AccountType}]");
			}
			// Recurses into child configurations only when the binding list has items, wrapping
			// them in braces. A null config fails the type test, so nothing at all is written.
			if (config is IBindingAccountConfiguration bindingAccountConfiguration && bindingAccountConfiguration.AccountConfigurations is IBindableList<IAccountConfiguration> bindableList && bindableList.Count > 0)
			{
				output.Append(" {");
				foreach (IAccountConfiguration item in bindableList)
				{
					item.DumpConfigurationsTree(output);
				}
				output.Append("} ");
			}
		}
	}
}
