/*
 * Keeps the account configurations as one JSON array in the data folder; the constructor reads it
 * at once, and Save rewrites the whole array on every Add, Remove and SaveConfigurations.
 */
using System.IO;
using System.Text.Json;

namespace MailClient.Accounts;

/// <summary>
/// Keeps the account configurations in the data folder, through the source-generated context.
/// </summary>
public sealed partial class DesktopAccountManager
{
    private const string AccountsFileName = "accounts.json";

    private readonly string fileName;

    public DesktopAccountManager(string dataLocation)
    {
        fileName = Path.Combine(dataLocation, AccountsFileName);
        Load();
    }

    private void Load()
    {
        if (File.Exists(fileName))
        {
            using var document = JsonDocument.Parse(File.ReadAllText(fileName));
            foreach (var element in document.RootElement.EnumerateArray())
            {
                // Each element is cast to AccountConfiguration, since CreateAccount is declared
                // there.
                var configuration = (AccountConfiguration)element.Deserialize(AccountJsonSourceGenerationContext.Default.IAccountConfiguration);
                // Added straight to Accounts, so neither CanAdd nor Save runs while loading.
                Accounts.Add(configuration.CreateAccount(this));
            }
        }

        // CanAdd is still unset inside the constructor, so Add succeeds and its Save writes the
        // file; a first run leaves just the local account there.
        if (DefaultLocalAccount == null)
            Add(new DataFileAccountConfiguration { AccountName = "Local" });
    }

    protected override void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(fileName));
        // File.Create empties an existing file, so each save replaces every configuration.
        using var stream = File.Create(fileName);
        using var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true });
        // The context knows each configuration through IAccountConfiguration, so the list is
        // written one configuration at a time.
        writer.WriteStartArray();
        foreach (var account in Accounts)
            JsonSerializer.Serialize(writer, account.Configuration, AccountJsonSourceGenerationContext.Default.IAccountConfiguration);
        writer.WriteEndArray();
    }
}
