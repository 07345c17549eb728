namespace MailClient.Common.UI
{
    /// <summary>A window whose tool strips the user can rearrange (ToolStripItemsLoader keeps their layout).</summary>
    public interface IToolStripEditable
    {
    }
}
