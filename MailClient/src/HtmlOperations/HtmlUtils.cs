using System;

namespace MailClient.HtmlOperations
{
    public static class HtmlUtils
    {
        /// <summary>A new id for an element that no document holds yet ("id" and 32 hex digits).</summary>
        public static string GetRandomTagId()
        {
            return "id" + Guid.NewGuid().ToString("N");
        }
    }
}
