namespace MailClient.Mail
{
    /// <summary>How a part's content is encoded in the message.</summary>
    public enum ContentTransferEncoding
    {
        None,
        SevenBit,
        EightBit,
        Binary,
        QuotedPrintable,
        Base64
    }
}
