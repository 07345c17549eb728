namespace MailClient.UI.Controls.ControlMessageDetail;

public partial class IMMessageDisplayInfo
{
    /// <summary>The language the reading pane found the conversation in; null until it has looked.</summary>
    public string DetectedLanguage { get; set; }

    /// <summary>The language the conversation is translated into.</summary>
    public string TranslationTargetLanguage { get; set; }

    /// <summary>Whether the links to files kept in the cloud have been read (a conversation has none to read).</summary>
    public bool CloudAttachmentsLoaded { get; set; }
}
