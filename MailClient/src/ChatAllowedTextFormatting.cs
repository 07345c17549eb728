using System;

namespace MailClient
{
    /// <summary>The text formatting a chat account lets its messages have.</summary>
    [Flags]
    public enum ChatAllowedTextFormatting
    {
        NoFormatting = 0,
        Bold = 1 << 0,
        Italic = 1 << 1,
        Underline = 1 << 2,
        Strikethrough = 1 << 3,
        Emoji = 1 << 4,
        Font = 1 << 5,
        Align = 1 << 6,
        Table = 1 << 7,
        Indent = 1 << 8,
        Outdent = 1 << 9,
        List = 1 << 10,
        OrderedList = 1 << 11,
        HyperLink = 1 << 12,
        /// <summary>Every formatting the editor has.</summary>
        Basic = 1 << 13
    }
}
