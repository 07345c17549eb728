namespace MailClient.Common.UI
{
    /// <summary>A control that opens pop-up windows of its own (menus, balloons, drop-downs).</summary>
    public interface IControlWithPopup
    {
    }
}
