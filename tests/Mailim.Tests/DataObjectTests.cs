using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Contact;
using MailClient.UI.DataObjects;
using MailClient.VObject;
using Xunit;

namespace MailClient.Tests
{
    public class DataObjectTests
    {
        private static string Card(string name) => $"BEGIN:VCARD\r\nVERSION:3.0\r\nFN:{name}\r\nEMAIL:{name.ToLower()}@example.org\r\nEND:VCARD\r\n";

        private static Folder StartWithContactsFolder()
        {
            TestFolders.Use();
            if (Marshalling.InvokeForm == null)
                Marshalling.CreateInvokeForm();
            Program.Initialize(new[] { "/dblocation", Path.Combine(TestFolders.Root, "store-" + Guid.NewGuid()) });
            return Program.DataStore.Folders.First(f => f.Type == ItemType.Contact);
        }

        [Fact]
        public void CategoriesComeBackFromTheDataObjectAndFromItsTextAlone()
        {
            var categories = new[] { new CategoryDataObject.CategoryDataHolder("a[b", "Work ]", 5), new CategoryDataObject.CategoryDataHolder("home", "Home", null) };
            var data = CategoryDataObject.Create(categories);
            Assert.Equal(categories, CategoryDataObject.GetCategories(data));
            var textOnly = new DataObject(DataFormats.Text, data.GetData(DataFormats.Text));
            Assert.True(CategoryDataObject.IsCategoryDataObject(textOnly));
            Assert.Equal(categories, CategoryDataObject.GetCategories(textOnly));
        }

        [Fact]
        public void ContactsComeBackAsItemsAndAsVCardFiles()
        {
            UiThread.Run(() =>
            {
                var folder = StartWithContactsFolder();
                var ann = new ContactItem(VCard.ParseCards(Card("Ann")).Single());
                var data = ContactDataObject.Create(new[] { ann }, folder);
                Assert.Same(ann, Assert.Single(ContactDataObject.GetContacts(data)));
                Assert.Contains("ann@example.org", (string)data.GetData(DataFormats.Text));
                var file = Assert.Single((string[])data.GetData(DataFormats.FileDrop));
                Assert.Equal("Ann.vcf", Path.GetFileName(file));
                Assert.Equal("Ann", VCard.ParseCards(File.ReadAllText(file)).Single().FormattedName);
            });
        }

        [Fact]
        public void ADroppedFileThatIsNotAVCardIsSkipped()
        {
            UiThread.Run(() =>
            {
                var folder = StartWithContactsFolder();
                string dir = Path.Combine(TestFolders.Root, "drop-" + Guid.NewGuid());
                Directory.CreateDirectory(dir);
                File.WriteAllText(Path.Combine(dir, "bob.vcf"), Card("Bob"));
                File.WriteAllText(Path.Combine(dir, "notes.txt"), Card("Eve"));
                var drop = new DataObject(DataFormats.FileDrop, new[] { Path.Combine(dir, "bob.vcf"), Path.Combine(dir, "notes.txt") });

                Assert.Equal(DragDropEffects.Copy, ContactDataObject.PasteFromDataObject(drop, folder));
                Assert.Equal("Bob", Assert.Single(folder.ContactItems).Caption);
                // Kept in the store: the data folder read anew has it.
                var reread = new DataStore(Program.DataLocation, Program.AccountManager).Folders.First(f => f.Id == folder.Id);
                Assert.Equal("Bob", Assert.Single(reread.ContactItems).Caption);
            });
        }
    }
}
