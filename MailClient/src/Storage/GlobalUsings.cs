// MailFlags and ItemFlags are named bare in files that don't import their namespaces (the reading
// pane's MailClient.Storage.Mail, the conversation list's MailClient.Storage.Application), so
// they are known by name everywhere.
global using MailFlags = MailClient.Storage.Mail.MailFlags;
global using ItemFlags = MailClient.Storage.Application.ItemFlags;
