using System;

namespace MailClient.Schedule
{
    /// <summary>
    /// What an item is in a series: a single one, the series' master, one of its occurrences (as
    /// the rule makes it) or an exception (an occurrence changed on its own).
    /// SingleOrRecuring stands for both kinds of item that are not one of a series' occurrences.
    /// </summary>
    [Flags]
    public enum RecurringItemType
    {
        Single = 1,
        Master = 2,
        SingleOrRecuring = Single | Master,
        Occurrence = 4,
        Exception = 8
    }
}
