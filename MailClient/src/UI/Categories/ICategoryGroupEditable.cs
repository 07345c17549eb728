namespace MailClient.UI.Categories
{
    /// <summary>A view whose selected items can be given categories (tagged) by the user.</summary>
    public interface ICategoryGroupEditable
    {
    }
}
