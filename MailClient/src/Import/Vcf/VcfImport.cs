/*
 * Turns vCard files into contact items, reading each file whole as text and yielding one item per
 * card parsed from it. ReadFile is an iterator, so a file is read only once enumeration starts.
 */
using System.Collections.Generic;
using System.IO;
using MailClient.Storage.Application.Contact;
using MailClient.VObject;

namespace MailClient.Import.Vcf
{
    /// <summary>Reads the contacts of vCard (.vcf) files, one item per card.</summary>
    public class VcfImport : FileImporter
    {
        public VcfImport(IEnumerable<string> fileNames)
            : base(fileNames)
        {
        }

        public override IEnumerable<object> ReadFile(string fileName)
        {
            foreach (var card in VCard.ParseCards(File.ReadAllText(fileName)))
                yield return new ContactItem(card);
        }
    }
}
