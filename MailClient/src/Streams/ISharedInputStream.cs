namespace MailClient.Streams
{
    /// <summary>A stream over content that others share (a file kept on disk): it is left open when a message is built from it.</summary>
    public interface ISharedInputStream
    {
    }
}
