/*
 * A query condition that matches an item when at least one of its category names is in the given
 * list, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MailClient.Storage.Application.Mail;

namespace MailClient.Storage.Query
{
    /// <summary>Messages put in one of the categories.</summary>
    public class CategoryQuery : QueryCondition
    {
        private readonly List<string> categories;

        public CategoryQuery(IEnumerable<string> categories)
        {
            // The sequence is copied once, so a lazy source is enumerated only here. An empty list
            // matches nothing.
            this.categories = categories.ToList();
        }

        public override bool Matches(MailItem item) => item.CategoryNames.Any(c => categories.Contains(c, StringComparer.OrdinalIgnoreCase));
    }
}
