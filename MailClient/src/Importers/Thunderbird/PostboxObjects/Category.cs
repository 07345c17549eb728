/*
 * Positional record pairing a category key with its tag and color.
 */
namespace MailClient.Importers.Thunderbird.PostboxObjects
{
    internal record Category(string key, string tag, string color);
}
