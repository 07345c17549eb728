using MailClient.Accounts;

namespace MailClient.UI.Controls.Folders
{
	/// <summary>A node standing for an account or one of its folders.</summary>
	public interface IAccountTreeNode
	{
		IAccount Account { get; }
	}
}
