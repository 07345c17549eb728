// Namespaces that files in the build import but whose types none of them uses yet; they get their
// types as the parts that use them come in.
namespace MailClient.Contracts.Translations { }
