/*
 * Packages a list of categories for the clipboard or drag and drop in two forms: the list itself
 * under the CategoryItems format, and text made of a header line plus one bracketed line per
 * category. GetCategories reads the list back when present and otherwise parses the text with
 * deserializeCategory. IsCategoryDataObject checks only the format or the text header, so text
 * that passes it can still yield no categories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace MailClient.UI.DataObjects;

class CategoryDataObject : BaseDataObject
{
    private const string DataObjectKey = "CategoryItems";

    private CategoryDataObject(IEnumerable<CategoryDataHolder> items)
    {
        // GetCategories returns this list first; the text form below is only parsed when the list
        // is absent.
        SetData(DataObjectKey, items.ToList());

        StringBuilder sb = new StringBuilder();
        // The header marks the text as category data, and GetCategories skips it by its length
        // plus the newline length.
        sb.AppendLine(DataObjectKey);
        foreach (CategoryDataHolder cat in items)
        {
            sb.Append(serializeCategory(cat));
            sb.AppendLine();
        }
        SetText(sb.ToString());
    }

    public static CategoryDataObject Create(IEnumerable<CategoryDataHolder> items)
    {
        return new CategoryDataObject(items);
    }

    public static bool IsCategoryDataObject(IDataObject dataObject)
    {
        if (dataObject.GetDataPresent(DataObjectKey))
            return true;
        else if (dataObject.GetDataPresent(DataFormats.Text))
            return (dataObject.GetData(DataFormats.Text) as string)?.StartsWith(DataObjectKey) ?? false;
        else
            return false;
    }

    public static IEnumerable<CategoryDataHolder> GetCategories(IDataObject dataObject)
    {
        if (dataObject.GetData(DataObjectKey) is List<CategoryDataHolder> cats)
            return cats;
        else if (dataObject.GetDataPresent(DataFormats.Text))
        {
            string text = dataObject.GetData(DataFormats.Text) as string;
            if (text?.StartsWith(DataObjectKey) == true)
                return text.AsSpan().Slice(DataObjectKey.Length + Environment.NewLine.Length).Split('\r', StringSplitOptions.RemoveEmptyEntries, (s, i, j) => deserializeCategory(s)).Where(c => c.HasValue).Cast<CategoryDataHolder>();
        }
        return Enumerable.Empty<CategoryDataHolder>();
    }
    
    public struct CategoryDataHolder
    {
        public string Name { get; }
        public string DisplayName { get; }
        public int? Color { get; }

        public CategoryDataHolder(string name, string displayname, int? color)
        {
            Name = name;
            DisplayName = displayname;
            Color = color;
        }
    }
    
    private static string serializeCategory(CategoryDataHolder cat)
    {
        static string escape(string s)
        {
            // Doubling brackets keeps a literal ] from ending a field: Name a]b, DisplayName X and
            // Color 5 give [a]]b][X][5], and a null Color gives an empty third field.
            return s.Replace("[", "[[").Replace("]", "]]");
        }
        string col = cat.Color?.ToString() ?? string.Empty;
        return $"[{escape(cat.Name)}][{escape(cat.DisplayName)}][{col}]";
    }

    private static CategoryDataHolder? deserializeCategory(ReadOnlySpan<char> span)
    {
        static string unescape(string s)
        {
            return s.Replace("[[", "[").Replace("]]", "]");
        }
        // basic parsing e.g. [IN][Ğ]. Cannot use simple split due to escaping
        ReadOnlySpan<char> parse = span.Trim();
        int parseStart = 0;
        List<string> parts = new List<string>();
        do
        {
            parse = parse.Slice(parseStart);
            int partStart = parse.IndexOf('[');
            parseStart = -1;
            if (partStart >= 0)
            {
                int partEnd = parse.IndexOf(']');
                // A ] followed by another ] is an escaped bracket, so the search jumps past the
                // pair; in [a]]b][X] the ] at index 2 is skipped and the field ends at index 5,
                // giving a]]b, which unescapes to a]b.
                while (partEnd != -1 && parse[partEnd] == ']' && parse.Length > partEnd + 1 && parse[partEnd + 1] == ']')
                {
                    int partEnd_minusOne = partEnd;
                    partEnd = parse.Slice(partEnd_minusOne + 2).IndexOf(']');
                    if (partEnd != -1)
                        partEnd += partEnd_minusOne + 2;
                }
                if (partEnd > partStart)
                {
                    parts.Add(parse.Slice(partStart + 1, partEnd - partStart - 1).ToString());
                    if (partEnd < parse.Length)
                        parseStart = partEnd + 1;
                }
            }
        } while (parseStart != -1);
        // Exactly three fields are required; an empty or non-numeric third field gives a null
        // Color rather than failing.
        if (parts.Count == 3)
        {
            int? col = null;
            if (parts[2] != string.Empty && int.TryParse(parts[2], out int color))
                col = color;
            return new CategoryDataHolder(unescape(parts[0]), unescape(parts[1]), col);
        }
        return null;
    }
}
