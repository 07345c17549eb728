/*
 * Drives dialogs as a user would. A callback registered for a form's opening fills in private
 * fields found by name and clicks buttons, and the dialog's result and properties are then
 * checked. Covered here are the password dialog's three buttons, passphrase prompts that appear
 * only when interactive, the option picker, and page-range parsing.
 */
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlTextBox;
using MailClient.UI.Controls.TextBox;
using MailClient.UI.Forms;
using MailClient.UI.Security;
using Xunit;

namespace MailClient.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// The callback must be registered before ShowDialog, because ShowDialog blocks until a
        /// button click closes the form.
        /// </summary>
        private static DialogResult TypeAndClick(FormPasswordInputDialog form, string password, string button)
        {
            Reflect.WhenOpen<FormPasswordInputDialog>(f =>
            {
                Reflect.Field<ControlTextBox>(f, "maskedTextPassword").Text = password;
                Reflect.Field<ControlButton>(f, "button" + button).PerformClick();
            });
            return form.ShowDialog();
        }

        [Fact]
        public void ThePasswordDialogGivesThePasswordOnOkAndIgnoreOnSkip()
        {
            UiThread.Run(() =>
            {
                // One form instance is shown three times; the password typed for OK is what
                // Password then returns.
                using var form = new FormPasswordInputDialog("Key of Ann", "Unlock");
                Assert.Equal(DialogResult.OK, TypeAndClick(form, "s3cret", "Ok"));
                Assert.Equal("s3cret", form.Password);
                Assert.Equal("Unlock", form.Text);
                // Cancel gives DialogResult.Cancel. Skip can be clicked only after
                // SkipButtonVisible is set, and it gives Ignore.
                Assert.Equal(DialogResult.Cancel, TypeAndClick(form, "x", "Cancel"));
                form.SkipButtonVisible = true;
                Assert.Equal(DialogResult.Ignore, TypeAndClick(form, "", "Skip"));
            });
        }

        [Fact]
        public void ThePassphraseIsAskedOnlyWhenInteractive()
        {
            UiThread.Run(() =>
            {
                if (Marshalling.InvokeForm == null)
                    Marshalling.CreateInvokeForm();
                var interaction = new PassphraseSourceUIInteraction(null, true);
                // When the first argument is false, no dialog opens and the result is null.
                Assert.Null(interaction.AskForPasswordAsync(false, "ann@example.org", 0x1234, null).Result);
                string shown = null;
                Reflect.WhenOpen<FormPasswordInputDialog>(f =>
                {
                    shown = Reflect.Field<LabelEx>(f, "labelDescription").Text;
                    Reflect.Field<ControlTextBox>(f, "maskedTextPassword").Text = "pass phrase";
                    Reflect.Field<ControlButton>(f, "buttonOk").PerformClick();
                });
                // The prompt text names the address and shows the key id as hex digits, so 0xAB12
                // appears as "AB12".
                Assert.Equal("pass phrase", interaction.AskForPasswordAsync(true, "ann@example.org", 0xAB12, null).Result);
                Assert.Contains("ann@example.org", shown);
                Assert.Contains("AB12", shown);
            });
        }

        [Fact]
        public void TheOptionDialogGivesThePickedOptionAndEnterWaitsForAChoice()
        {
            UiThread.Run(() =>
            {
                using var form = FormOptionSelect.Create("Meeting", "Which kind?", "Standard", "An event", null, "Online", "A call", null);
                Reflect.WhenOpen<FormOptionSelect>(f =>
                {
                    var enter = new Message();
                    // Enter with no option chosen is not consumed and leaves DialogResult at None.
                    Assert.False((bool)Reflect.Call(f, "ProcessCmdKey", enter, Keys.Enter));
                    Assert.Equal(DialogResult.None, f.DialogResult);
                    Reflect.Field<CheckBox>(f, "check_Always").Checked = true;
                    // Clicking the second option closes the dialog with OK. SelectedOption counts
                    // from zero, so it reads 1, and the checked box sets AlwaysUse.
                    Reflect.Field<ControlOptionButton>(f, "controlOptionButton_Option2").PerformClick();
                });
                Assert.Equal(DialogResult.OK, form.ShowDialog());
                Assert.Equal(1, form.SelectedOption);
                Assert.True(form.AlwaysUse);
            });
        }

        [Fact]
        public void APageRangeGivesItsPagesAndWordsAreNotValid()
        {
            UiThread.Run(() =>
            {
                // "1-3,5" expands to ranges plus single pages in order, limited by the page count
                // of 10 that is passed in. Text that is not a range is invalid and gives no pages.
                using var box = new ControlPageRangeTextBox { Text = "1-3,5" };
                Assert.True(box.IsValid());
                Assert.Equal(new[] { 1, 2, 3, 5 }, box.GetPages(10));
                box.Text = "abc";
                Assert.False(box.IsValid());
                Assert.Empty(box.GetPages(10));
            });
        }
    }
}
