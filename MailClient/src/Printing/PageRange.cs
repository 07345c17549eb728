namespace MailClient.Printing
{
    /// <summary>
    /// Pages First to Last, counted from 1; no Last means up to the document's last page.
    /// </summary>
    public class PageRange
    {
        public PageRange(int first, int? last)
        {
            First = first;
            Last = last;
        }

        public int First { get; }

        public int? Last { get; }

        public override string ToString() => Last == First ? First.ToString() : First + "-" + Last;
    }
}
