namespace MailClient.Common.UI.Controls.ControlToolStrip
{
    /// <summary>Where an item of a ControlToolStrip is put.</summary>
    public enum ToolStripItemPosition
    {
        /// <summary>Nowhere: taken off the strip (it can be added back).</summary>
        None,

        /// <summary>On the strip, in the row from the left.</summary>
        Left,

        /// <summary>Only in the drop-down of the strip's "more" button.</summary>
        Right,

        /// <summary>On the strip and also in the drop-down of its "more" button.</summary>
        Shared,

        /// <summary>On the strip (the same place as Left).</summary>
        Toolbar = Left,

        /// <summary>In the drop-down of the "more" button (the same place as Right).</summary>
        Overflow = Right
    }
}
