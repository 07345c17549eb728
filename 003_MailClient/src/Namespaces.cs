// Namespaces that files in the build import but whose types none of them uses yet; they get their
// types as the parts that use them come in.
namespace MailClient.Resources.Accounts { }
namespace MailClient.UI.Forms.Filters { }
namespace MailClient.Storage { }
namespace MailClient.Protocols.Maildir { }
namespace MailClient.Commands { }
namespace MailClient.Classifier { }
namespace MailClient.UI.Forms.Main { }
namespace MailClient.Settings { }
namespace MailClient.Protocols.GmailRestApi { }
namespace MailClient.Storage.Converters.Business { }
namespace MailClient.Protocols.AI { }
