/*
 * Round-trips items through the clipboard data objects. Categories, contacts, notes, rules and
 * indexed attachments are packed with each Create method and read back, and the text and file-drop
 * formats made alongside are checked. The contact and note tests start the program with a "store"
 * data folder and take its contacts or notes folder. The paste tests then read a new DataStore
 * over the same location, which shows that pasted items were written to the store and not only
 * kept in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.Filters.UserRules;
using MailClient.Mail;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Contact;
using MailClient.Storage.Application.IndexedAttachment;
using MailClient.Storage.Application.Note;
using MailClient.UI.DataObjects;
using MailClient.VObject;
using Xunit;

namespace MailClient.Tests
{
    public class DataObjectTests
    {
        /// <summary>
        /// Builds a minimal vCard with the given name and an address made from that name in lower
        /// case.
        /// </summary>
        private static string Card(string name) => $"BEGIN:VCARD\r\nVERSION:3.0\r\nFN:{name}\r\nEMAIL:{name.ToLower()}@example.org\r\nEND:VCARD\r\n";

        private static Folder StartWithContactsFolder()
        {
            TestFolders.StartProgram("store");
            return Program.DataStore.Folders.First(f => f.Type == ItemType.Contact);
        }

        [Fact]
        public void CategoriesComeBackFromTheDataObjectAndFromItsTextAlone()
        {
            // The first holder's name contains a bracket and its display name a bracket and a
            // trailing space, and the second holder's third value is null, so reading back from
            // the text alone shows that all of these survive.
            var categories = new[] { new CategoryDataObject.CategoryDataHolder("a[b", "Work ]", 5), new CategoryDataObject.CategoryDataHolder("home", "Home", null) };
            var data = CategoryDataObject.Create(categories);
            Assert.Equal(categories, CategoryDataObject.GetCategories(data));
            // A data object carrying only the text format still counts as a category object and
            // yields equal categories.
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
                // The same instance comes back. The file drop holds one .vcf file named after the
                // contact, and its content parses back to the same name.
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
                // Both files hold a valid card, but only the one named .vcf is taken, so a card in
                // a .txt file is skipped.
                var drop = new DataObject(DataFormats.FileDrop, new[] { Path.Combine(dir, "bob.vcf"), Path.Combine(dir, "notes.txt") });

                // The paste reports Copy as its effect and adds exactly one contact.
                Assert.Equal(DragDropEffects.Copy, ContactDataObject.PasteFromDataObject(drop, folder));
                Assert.Equal("Bob", Assert.Single(folder.ContactItems).Caption);
                // Kept in the store: the data folder read anew has it.
                var reread = new DataStore(Program.DataLocation, Program.AccountManager).Folders.First(f => f.Id == folder.Id);
                Assert.Equal("Bob", Assert.Single(reread.ContactItems).Caption);
            });
        }

        [Fact]
        public void NotesRulesAndAttachmentsComeBackFromTheDataObject()
        {
            UiThread.Run(() =>
            {
                // The notes folder belongs to the same store as the contacts folder.
                var notes = StartWithContactsFolder().Store.Folders.First(f => f.Type == ItemType.Note);
                var note = new NoteItem(new VNote { Summary = "Shopping", Body = "milk, eggs", Created = DateTime.Now, LastModified = DateTime.Now });
                // The note is stored in the folder first, so pasting its data object back adds a
                // second note with the same title.
                notes.NoteItems.AddRange(new[] { note }, CancellationToken.None);
                var noteData = NoteDataObject.Create(new[] { note });
                Assert.Same(note, Assert.Single(NoteDataObject.GetNotes(noteData)));
                // The text begins with the summary and a newline. The file drop gives a .note file
                // named after the summary, and its body parses back unchanged.
                Assert.StartsWith("Shopping" + Environment.NewLine, (string)noteData.GetData(DataFormats.Text));
                var noteFile = Assert.Single((string[])noteData.GetData(DataFormats.FileDrop));
                Assert.Equal("Shopping.note", Path.GetFileName(noteFile));
                Assert.Equal("milk, eggs", ((VNote)VNote.ParseNotes(File.ReadAllText(noteFile)).Single()).Body);
                // Pasted into a notes folder, a copy is kept in the store.
                Assert.Equal(DragDropEffects.Copy, NoteDataObject.PasteFromDataObject(noteData, notes));
                var reread = new DataStore(Program.DataLocation, Program.AccountManager).Folders.First(f => f.Id == notes.Id);
                Assert.Equal(new[] { "Shopping", "Shopping" }, reread.NoteItems.Select(n => n.Title));

                var rule = new UIRule { name = "Boss", MoveToFolder = "Work", MarkAsRead = true };
                rule.From.Add("boss@example.org");
                // A rule that cannot be edited in the UI still travels in the data object, and in
                // the text it shows only its name.
                var serverRule = new UIRule { name = "Server", CanBeEditedInUI = false };
                var ruleData = RuleDataObject.Create(new[] { rule, serverRule });
                Assert.True(RuleDataObject.IsRuleDataObject(ruleData));
                Assert.Equal(new[] { rule, serverRule }, RuleDataObject.GetRules(ruleData));
                string n = Environment.NewLine;
                // Each rule's text is its name followed by one line per condition and per action,
                // then a blank line.
                Assert.Equal($"Boss{n}from boss@example.org{n}move it to the Work folder{n}and mark it as read{n}{n}Server{n}{n}", ruleData.GetData(DataFormats.Text));

                var report = new Attachment("report.txt", Encoding.UTF8.GetBytes("figures"));
                var agenda = new Attachment("agenda.txt", Encoding.UTF8.GetBytes("items"));
                // The attachment on the mail-message item goes into "MailAttachmentItems" and the
                // one on the event into "AttachmentItems". The third item has no attachment, so it
                // produces no file and is listed in the text as not downloaded.
                var attachmentData = CommonAttachmentDataObject.Create(new[]
                {
                    new IndexedAttachmentItem(ItemType.MailMessage, "report.txt", report),
                    new IndexedAttachmentItem(ItemType.Event, "agenda.txt", agenda),
                    new IndexedAttachmentItem(ItemType.MailMessage, "big.zip", null)
                });
                Assert.Same(report, Assert.Single((List<Attachment>)attachmentData.GetData("MailAttachmentItems")));
                Assert.Same(agenda, Assert.Single((List<MailClient.Attachments.IAttachment>)attachmentData.GetData("AttachmentItems")));
                var files = (string[])attachmentData.GetData(DataFormats.FileDrop);
                // Each file is written under the attachment's name and holds its content.
                Assert.Equal(new[] { "report.txt figures", "agenda.txt items" }, files.Select(f => Path.GetFileName(f) + " " + File.ReadAllText(f)));
                Assert.Contains("big.zip (Not downloaded)", (string)attachmentData.GetData(DataFormats.Text));
            });
        }
    }
}
