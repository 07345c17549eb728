using MailClient.Collections;

namespace MailClient.Accounts
{
    /// <summary>
    /// A configuration that holds the configurations bound to it.
    /// </summary>
    public interface IBindingAccountConfiguration : IAccountConfiguration
    {
        IBindableList<IAccountConfiguration> AccountConfigurations { get; }
    }
}
