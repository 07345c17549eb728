using System;

namespace MailClient
{
    /// <summary>Makes a value of a part of a text: the part, and where it starts and how long it is in the text.</summary>
    public delegate T SpanSelector<T>(ReadOnlySpan<char> part, int start, int length);
}
