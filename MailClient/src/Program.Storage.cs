using MailClient.Storage.Application.Snippet;
using MailClient.Storage.Application.Template;

namespace MailClient
{
    public static partial class Program
    {
        /// <summary>The signatures and quick texts, kept in the data folder.</summary>
        public static SnippetStore Snippets { get; private set; }

        /// <summary>The message templates, kept in the data folder.</summary>
        public static TemplateStore Templates { get; private set; }

        /// <summary>Reads the snippets and templates of the data folder (once DataLocation is set).</summary>
        internal static void InitializeStorage()
        {
            Snippets = new SnippetStore(DataLocation);
            Templates = new TemplateStore(DataLocation);
        }
    }
}
