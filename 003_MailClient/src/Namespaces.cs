// Namespaces that files in the build import but whose types none of them uses yet; they get their
// types as the parts that use them come in.
namespace MailClient.Contracts.Translations { }
namespace MailClient.Abstractions { }
namespace MailClient.Extensions.Storage { }
namespace MailClient.Resources.UI.Wizard { }
namespace MailClient.Storage { }
namespace MailClient.UI.Widget { }
namespace MailClient.Wizard { }
namespace MailClient.Resources.Accounts { }
namespace MailClient.UI.Forms.Filters { }
namespace MailClient.Protocols.Maildir { }
namespace MailClient.Classifier { }
namespace MailClient.UI.Forms.Main { }
namespace MailClient.Protocols.GmailRestApi { }
namespace MailClient.Storage.Converters.Business { }
namespace MailClient.Protocols.AI { }
namespace MailClient.Storage.Contact.Data { }
namespace MailClient.Commands { }
namespace MailClient.ServiceConfiguration { }
namespace MailClient.UI.Operations.Error { }
namespace MailClient.UI.Operations.Schedule { }
namespace MailClient.UI.Settings { }
namespace MailClient.Accounts.Security { }
namespace MailClient.Mail.Synchronization { }
namespace MailClient.Protocols.Common { }
namespace MailClient.UI.Attachments { }
