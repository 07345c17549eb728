namespace MailClient.Storage
{
    /// <summary>Something whose items a list shows: a folder.</summary>
    public interface IViewProvider
    {
    }
}
