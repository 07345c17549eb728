using System.Collections.Generic;
using System.Linq;

namespace MailClient.Printing
{
    /// <summary>
    /// The page ranges a text names, in its order. No range at all stands for every page.
    /// </summary>
    public class PageRangeList
    {
        private readonly List<PageRange> ranges;

        public PageRangeList(IEnumerable<PageRange> ranges)
        {
            this.ranges = ranges.ToList();
        }

        /// <summary>The ranges cut to a document of totalPageCount pages; those wholly past its end are left out.</summary>
        public IEnumerable<PageRange> GetPageRanges(int totalPageCount)
        {
            if (ranges.Count == 0)
                return totalPageCount > 0 ? new[] { new PageRange(1, totalPageCount) } : new PageRange[0];
            return ranges.Where(r => r.First <= totalPageCount)
                .Select(r => new PageRange(r.First, System.Math.Min(r.Last ?? totalPageCount, totalPageCount)))
                .ToList();
        }

        /// <summary>Each page of the ranges once, in ascending order.</summary>
        public IEnumerable<int> GetPages(int totalPageCount)
        {
            return GetPageRanges(totalPageCount)
                .SelectMany(r => Enumerable.Range(r.First, r.Last.Value - r.First + 1))
                .Distinct()
                .OrderBy(p => p)
                .ToList();
        }
    }
}
