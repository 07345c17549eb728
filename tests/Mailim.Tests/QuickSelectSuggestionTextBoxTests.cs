/*
 * Checks that the quick-select suggestion box passes the typed text to its SuggestionProvider,
 * lists what comes back in its grid in the provider's order, and lets the keyboard choose a row.
 * The provider here filters a fixed list by case-insensitive substring. The test then reads the
 * box's private grid, draws it once to exercise the row pictures, and drives Down then Enter
 * through OnKeyDown.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Categories;
using MailClient.Common.UI.Controls.ControlDataGrid;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Contact;
using MailClient.UI.Controls.TextBox;
using MailClient.VObject;
using Xunit;

namespace MailClient.Tests
{
    public class QuickSelectSuggestionTextBoxTests
    {
        [Fact]
        public void TheBoxOffersTheFoldersCategoriesAndContactsMatchingTheText()
        {
            UiThread.Run(() =>
            {
                var account = new DataFileAccount(null, new DataFileAccountConfiguration { AccountName = "Local" });
                var card = VCard.ParseCards("BEGIN:VCARD\r\nVERSION:3.0\r\nFN:Project Lead\r\nEMAIL:lead@example.org\r\nEND:VCARD\r\n").Single();
                // Five candidates of three kinds, matched on their ToString text. For "proj" the
                // Inbox folder and the Home category drop out, leaving the first folder, the first
                // category and the contact, whose card's name holds the text.
                var items = new object[]
                {
                    new Folder(account, "Projects", ItemType.MailMessage), new Folder(account, "Inbox", ItemType.MailMessage),
                    new CategoryItem("proj", "Project", 0xFF0000), new CategoryItem("home", "Home", null), new ContactItem(card)
                };
                using var form = new Form();
                // The provider gets the box's current text and returns one Suggestion per match,
                // pairing the item with its display text and keeping the array's order.
                var box = new ControlQuickSelectSuggestionTextBox
                {
                    Width = 300,
                    SuggestionProvider = text => items.Where(i => i.ToString().IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                        .Select(i => new Suggestion(i, i.ToString())).ToArray()
                };
                form.Controls.Add(box);
                // The form is shown so that the box and its grid have handles and a size before
                // text arrives and the grid is drawn.
                form.Show();
                // The assertions read Suggestions right after this call with no message pumping,
                // so the box is expected to ask the provider as the text changes.
                box.AppendText("proj");

                var offered = box.Suggestions.Select(s => s.Value).ToList();
                Assert.Equal(new[] { items[0], items[2], items[4] }, offered);
                var grid = Reflect.Field<ControlDataGrid>(box, "dataGrid");
                Assert.Equal(3, grid.Rows.Count);
                // Each row's picture is drawn by the box (folder, coloured tag, contact's initials).
                using (var bitmap = new Bitmap(grid.Width, grid.Height))
                    grid.DrawToBitmap(bitmap, new Rectangle(Point.Empty, grid.Size));

                box.Focus();
                // Down moves from the first row to the second and Enter takes it, so the chosen
                // value is the category, the third item of the array.
                Reflect.Call(box, "OnKeyDown", new KeyEventArgs(Keys.Down));
                Reflect.Call(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Assert.Same(items[2], box.ChosenSuggestion);
            });
        }
    }
}
