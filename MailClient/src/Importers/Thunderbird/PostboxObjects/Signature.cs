/*
 * Positional record pairing a signature key with its name and body text.
 */
namespace MailClient.Importers.Thunderbird.PostboxObjects
{
    internal record Signature(string key, string name, string body);
}
