/*
 * Drives, on the UI thread, the application context that tracks several open forms. Forms whose
 * class carries the AppContextForm attribute can take the main role. A plain Form shown beside
 * them neither takes that role nor holds back the report of the last close.
 */
using System.Windows.Forms;
using MailClient.UI;
using Xunit;

namespace MailClient.Tests
{
    public class MultipleFormsApplicationContextTests
    {
        [AppContextForm]
        private class MainLikeForm : Form
        {
        }

        [Fact]
        public void ClosingMainFormMovesTheMainRoleAndOnlyTheLastCloseIsReported()
        {
            UiThread.Run(() =>
            {
                var context = new MultipleFormsApplicationContext();
                int lastClosing = 0, firstShown = 0;
                context.LastFormClosing += (s, e) => lastClosing++;
                context.FirstFormShown += (s, e) => firstShown++;
                var first = new MainLikeForm();
                var second = new MainLikeForm();
                var plain = new Form();
                context.MainForm = first;
                first.Show();
                second.Show();
                plain.Show();

                // Closing the main form hands the role to the other open attributed form, and no
                // last-close event fires because one is still open.
                first.Close();
                Assert.Same(second, context.MainForm);
                Assert.Equal(0, lastClosing);

                // The plain form is still open here, yet closing the last attributed form raises
                // the event once and leaves MainForm null.
                second.Close();
                Assert.Equal(1, lastClosing);
                Assert.Null(context.MainForm);
                Assert.Equal(1, firstShown);
                plain.Close();
            });
        }

        [Fact]
        public void CancelledCloseOfTheLastFormIsNotReported()
        {
            UiThread.Run(() =>
            {
                var context = new MultipleFormsApplicationContext();
                int lastClosing = 0;
                context.LastFormClosing += (s, e) => lastClosing++;
                var form = new MainLikeForm();
                // The form's own FormClosing handler cancels, so the close never completes: the
                // context keeps the form as main and reports nothing, and Dispose then ends the
                // form without a close.
                form.FormClosing += (s, e) => e.Cancel = true;
                context.MainForm = form;
                form.Show();

                form.Close();
                Assert.Equal(0, lastClosing);
                Assert.Same(form, context.MainForm);
                form.Dispose();
            });
        }
    }
}
