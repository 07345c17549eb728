/*
 * Drives events, tasks and reminders through the program's own windows. Each UI test starts the
 * program on a fresh data folder and opens formEvent or formTask, either through a command-line
 * switch or through ShowEventForm and ShowTaskForm. It fills private controls by reflection, calls
 * the action button's handler, then checks the folder's items and the calendar.ics text on disk.
 * CloseAll ends each UI test so that no window is left for the next one, and Pump waits on the
 * message loop for the reminder timer. The last test works on iCalendar text alone, with no
 * windows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.Contact;
using MailClient.Reminders;
using MailClient.Schedule;
using MailClient.Schedule.Attendee;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Event;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Application.Task;
using MailClient.UI;
using MailClient.UI.Controls;
using MailClient.UI.Forms;
using MailClient.VObject;
using Xunit;

namespace MailClient.Tests
{
    /// <summary>Events, tasks and reminders, through the program's own windows and switches.</summary>
    public class ScheduleTests
    {
        /// <summary>
        /// Makes a standard event the default meeting type, so that /newevent opens the event
        /// window rather than sending the user to the online meeting settings page. Returns the
        /// data folder.
        /// </summary>
        private static string Start()
        {
            string data = TestFolders.StartProgram("schedule");
            Program.Settings.DefaultMeetingType = (int)OnlineMeetingMode.StandardEvent;
            return data;
        }

        /// <summary>
        /// Each read asks again, so after Program.Initialize the tests get the reloaded folder
        /// rather than a stale one.
        /// </summary>
        private static Folder Calendar => UIUtils.GetDefaultFolderCalendar();

        private static Folder Tasks => UIUtils.GetDefaultFolderTask();

        /// <summary>
        /// Processes one switch as if it had been given on the command line, with a fresh
        /// application object and a callback that does nothing.
        /// </summary>
        private static void Switch(string name) => CmdArgsParser.ProcessCmdArgs(new List<string> { name }, new DesktopMailClientApplication(), a => { }, false);

        /// <summary>
        /// Takes the last matching form in Application.OpenForms. Because CloseAll disposes earlier
        /// item windows, this is the one just opened.
        /// </summary>
        private static T Opened<T>() where T : Form => Application.OpenForms.OfType<T>().Last();

        /// <summary>
        /// Reads a non-public instance property. A wrong name makes GetProperty return null, so the
        /// call fails with a NullReferenceException rather than an assertion message.
        /// </summary>
        private static T Prop<T>(object target, string name) => (T)target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

        /// <summary>
        /// Calls a handler method by name with the form as sender, which is what a click on its
        /// button would pass.
        /// </summary>
        private static void Click(object form, string handler) => Reflect.Call(form, handler, form, EventArgs.Empty);

        private static void CloseAll()
        {
            // A reminders window asked for meanwhile comes up first, so that it is closed too.
            Application.DoEvents();
            // The reminders window is closed (its manager then makes a new one); item windows are
            // disposed, so that none asks about unsaved changes.
            foreach (var form in Application.OpenForms.OfType<formReminder>().ToList())
                form.Close();
            // The list is copied first, because disposing a form removes it from OpenForms while
            // the loop is still walking it.
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f is formEvent || f is formTask).ToList())
                form.Dispose();
        }

        /// <summary>
        /// Each folder stores its items in store/&lt;folder id&gt;/calendar.ics under the data
        /// location. This throws if the folder has not been written yet.
        /// </summary>
        private static string CalendarText(Folder folder) => File.ReadAllText(Path.Combine(Program.DataLocation, "store", folder.Id, "calendar.ics"));

        /// <summary>
        /// Runs the message loop every 20 ms until the condition holds or the time runs out, giving
        /// at most about 250 rounds with the default 5 seconds. A timeout does not fail here; the
        /// caller's next assertion reports it.
        /// </summary>
        private static void Pump(Func<bool> until, int seconds = 5)
        {
            for (var end = DateTime.Now.AddSeconds(seconds); !until() && DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
        }

        /// <summary>
        /// Builds a one-hour event in the local time zone with the given reminder advance and adds
        /// it to the folder. The organizer name "Boss" is set only when an organizer address is
        /// given, so events made without one count as the user's own.
        /// </summary>
        private static EventItem AddEvent(Folder folder, string summary, DateTime start, TimeSpan reminder, IEnumerable<Attendee> attendees = null, Uri organizer = null)
        {
            var composer = new EventComposer(null, null, DateTime.UtcNow, start, start.ToUniversalTime(), TimeZoneInfo.Local, start.AddHours(1), start.AddHours(1).ToUniversalTime(), TimeZoneInfo.Local,
                ScheduleStatus.Confirmed, summary, "Agenda", "Room 1", null, null, attendees, organizer == null ? string.Empty : "Boss", organizer, ScheduleClass.None, ScheduleTransparency.Opaque,
                reminder, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, TimeZoneInfo.Local, null);
            var item = new EventItem(composer);
            folder.EventItems.Add(item);
            return item;
        }

        /// <summary>
        /// A required individual attendee with a mailto address, whose participation defaults to
        /// NeedsAction.
        /// </summary>
        private static Attendee Person(string address, StandardAttendeePartStatus status = StandardAttendeePartStatus.NeedsAction) =>
            new Attendee(null, new Uri("mailto:" + address), new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(StandardAttendeeRole.Required),
                new AttendeePartStatus(status), true, Array.Empty<Uri>(), Array.Empty<Uri>(), null, 0, DateTime.MinValue);

        [Fact]
        public void NewEventSwitchSavesToTheCalendarAndRefusesAnEndBeforeTheStartAndReadOnlyFolders()
        {
            UiThread.Run(() =>
            {
                Start();
                Switch("/newevent");
                var form = Opened<formEvent>();
                // The text boxes are filled as a user would type, and the form reads them when it
                // saves.
                Reflect.Field<TextBox>(form, "text_General_Summary").Text = "Team meeting";
                Reflect.Field<TextBox>(form, "text_General_Location").Text = "Room 2";
                // The start is kept so that it can be compared after the reload below.
                DateTime start = Prop<DateTime>(form, "Start");
                // Saving closes the window, so it ends either disposed or hidden.
                Click(form, "stripButton_ActionButton_Click");
                Assert.True(form.IsDisposed || !form.Visible);
                var saved = Calendar.EventItems.Single();
                Assert.Equal("Team meeting", saved.Summary);
                Assert.Contains("SUMMARY:Team meeting", CalendarText(Calendar));
                // Opened again from the store (as after a restart), it shows the same fields.
                Program.Initialize(new[] { "/dblocation", Program.DataLocation });
                formEvent.ShowEventForm(Calendar.EventItems.Single());
                var again = Opened<formEvent>();
                Assert.Equal(("Team meeting", "Room 2", start), (Reflect.Field<TextBox>(again, "text_General_Summary").Text, Reflect.Field<TextBox>(again, "text_General_Location").Text, Prop<DateTime>(again, "Start")));
                CloseAll();
                // The reload replaced the folder's items, so the saved event is fetched again
                // before the reminder check.
                saved = Calendar.EventItems.Single();
                // The reminders know it: shown (its 15 minutes have begun) or the next one waited for.
                Assert.True(Program.ReminderManager.ShownReminders.Contains(saved) || Reflect.Field<IScheduleObject>(Program.ReminderManager, "nextReminder") == saved);

                Switch("/newevent");
                form = Opened<formEvent>();
                Reflect.Field<TextBox>(form, "text_General_Summary").Text = "Backwards";
                // An end two days before today lies before the start, so saving shows the message
                // box. AnswerMessageBox returns its text, and the calendar still holds only the
                // first event.
                Reflect.Field<MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker>(form, "date_General_EndDate").NullableValue = DateTime.Today.AddDays(-2);
                Assert.Contains(MailClient.Resources.UI_base.TheEndDateYouEnteredOccurs, UiThread.AnswerMessageBox(() => Click(form, "stripButton_ActionButton_Click")));
                Assert.Single(Calendar.EventItems);
                CloseAll();

                // In a read-only calendar the switch shows a message and opens no event window.
                Calendar.IsReadOnly = true;
                Assert.Contains(MailClient.Resources.UI.Controls_base.ReadOnlyEventFolderDescription, UiThread.AnswerMessageBox(() => Switch("/newevent")));
                Assert.Empty(Application.OpenForms.OfType<formEvent>());
                CloseAll();
            });
        }

        [Fact]
        public void NewEventKeepsItsLengthWhenItsStartMoves()
        {
            UiThread.Run(() =>
            {
                Start();
                Switch("/newevent");
                var form = Opened<formEvent>();
                // Both values are read before the change, so any default length works. If the
                // event ran from S to E, both S and E move a day later.
                DateTime start = Prop<DateTime>(form, "Start"), end = Prop<DateTime>(form, "End");
                Reflect.Field<MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker>(form, "date_General_StartDate").NullableValue = start.AddDays(1);
                Assert.Equal((start.AddDays(1), end.AddDays(1)), (Prop<DateTime>(form, "Start"), Prop<DateTime>(form, "End")));
                CloseAll();
            });
        }

        [Fact]
        public void NewEventAndTaskWindowsAreTitledFromTheResources()
        {
            UiThread.Run(() =>
            {
                Start();
                Switch("/newevent");
                // The titles must equal the resource strings for the current culture.
                Assert.Equal(MailClient.Resources.UI.ScheduleForms.Event, Opened<formEvent>().Text);
                Switch("/newtask");
                Assert.Equal(MailClient.Resources.UI.ScheduleForms.Task, Opened<formTask>().Text);
                CloseAll();
            });
        }

        [Fact]
        public void AllDayEventRunsThroughTheWorkDayAndAnEndAtMidnightMovesBackAMinute()
        {
            UiThread.Run(() =>
            {
                Start();
                // The last argument asks for an all-day event. A 10:00 start and an end at the
                // next midnight become 8:00 to 17:00 on the start day.
                formEvent.ShowEventForm(Calendar, new DateTime(2030, 5, 9, 10, 0, 0), new DateTime(2030, 5, 10), true);
                var form = Opened<formEvent>();
                Assert.Equal(new DateTime(2030, 5, 9, 8, 0, 0), Prop<DateTime>(form, "Start"));
                Assert.Equal(new DateTime(2030, 5, 9, 17, 0, 0), Prop<DateTime>(form, "End"));
                CloseAll();

                // The same range, not all-day, from 22:00: an end at midnight is shown as 23:59 on
                // the start day, and that is also the end saved.
                formEvent.ShowEventForm(Calendar, new DateTime(2030, 5, 9, 22, 0, 0), new DateTime(2030, 5, 10), false);
                form = Opened<formEvent>();
                Assert.Equal(new DateTime(2030, 5, 9, 23, 59, 0), Prop<DateTime>(form, "End"));
                Reflect.Field<TextBox>(form, "text_General_Summary").Text = "Late";
                Click(form, "stripButton_ActionButton_Click");
                Assert.Equal(new DateTime(2030, 5, 9, 23, 59, 0), Calendar.EventItems.Single().End);
                CloseAll();
            });
        }

        [Fact]
        public void EventFromAMailAndFromContactsTakesItsPeopleOnce()
        {
            UiThread.Run(() =>
            {
                Start();
                // The mail has a sender, a To address, a bare Cc address, a text body and a text
                // attachment. The event takes the subject as its summary, the body as its
                // description, all three addresses as attendees and the attachment.
                var mail = new MailItem("From: Ann <ann@example.org>\r\nTo: Me <me@example.org>\r\nCc: bob@example.org\r\nSubject: Plan\r\nMessage-ID: <p@x>\r\nMIME-Version: 1.0\r\n"
                    + "Content-Type: multipart/mixed; boundary=b\r\n\r\n--b\r\nContent-Type: text/plain\r\n\r\nLet us meet\r\n--b\r\nContent-Type: text/plain; name=notes.txt\r\nContent-Disposition: attachment; filename=notes.txt\r\n\r\nnotes\r\n--b--\r\n");
                formEvent.ShowEventForm(Calendar, mail);
                var form = Opened<formEvent>();
                Click(form, "stripButton_ActionButton_Click");
                var saved = Calendar.EventItems.Single();
                Assert.Equal("Plan", saved.Summary);
                Assert.Contains("Let us meet", saved.Description);
                // Attendees come in the order sender, To, Cc.
                Assert.Equal(new[] { "ann@example.org", "me@example.org", "bob@example.org" }, saved.Attendees.Select(a => a.EmailAddress));
                Assert.Equal("notes.txt", saved.Attachments.Single().Filename);
                CloseAll();

                // A single contact and a group card whose members repeat the contact's address.
                // The attendee list keeps that address once and adds the group's other member
                // after it.
                var ann = new ContactComposer(ContactType.Contact) { Emails = { new ContactEmail(new MailClient.Mail.MailAddress("ann@example.org", "Ann")) } };
                var group = new MailClient.Storage.Application.Contact.ContactItem(VCard.ParseCards(
                    "BEGIN:VCARD\r\nVERSION:4.0\r\nKIND:group\r\nFN:Team\r\nMEMBER;CN=Ann:mailto:ann@example.org\r\nMEMBER;CN=Cid:mailto:cid@example.org\r\nEND:VCARD\r\n").Single());
                formEvent.ShowEventForm(Calendar, new IContact[] { ann, group });
                form = Opened<formEvent>();
                // Attendees are read from the form's private list, since nothing is saved in this
                // part of the test.
                Assert.Equal(new[] { "ann@example.org", "cid@example.org" }, Reflect.Field<List<Attendee>>(form, "attendees").Select(a => a.EmailAddress));
                CloseAll();
            });
        }

        [Fact]
        public void EventOpenedAgainIsReadOnlyOrForAnAttendeeWhoseDeclineDeletesIt()
        {
            UiThread.Run(() =>
            {
                Start();
                ((MailClient.Accounts.DataFileAccount)Program.AccountManager.DefaultLocalAccount).MailConfiguration.EmailAddress = new MailClient.Mail.MailAddress("me@example.org");
                // An invitation has an organizer and lists the user as an attendee. The user's own
                // event has neither.
                var invitation = AddEvent(Calendar, "Review", DateTime.Now.AddDays(1), TimeSpan.FromMinutes(15), new[] { Person("me@example.org"), Person("ann@example.org") }, new Uri("mailto:boss@example.org"));
                var own = AddEvent(Calendar, "Mine", DateTime.Now.AddDays(2), TimeSpan.FromMinutes(15));

                formEvent.ShowEventForm(own);
                Assert.Equal(DisplayMode.Full, Reflect.Field<DisplayMode>(Opened<formEvent>(), "displayMode"));
                CloseAll();

                formEvent.ShowEventForm(invitation);
                var form = Opened<formEvent>();
                Assert.Equal(DisplayMode.Attendee, Reflect.Field<DisplayMode>(form, "displayMode"));
                // Declining through the status box and then saving removes the event from the
                // folder and from the calendar file.
                Reflect.Field<ComboBoxParticipationStatus>(form, "combo_ReadOnly_ParticipationStatus").Status = StandardAttendeePartStatus.Declined;
                Click(form, "stripButton_ActionButton_Click");
                Assert.DoesNotContain(invitation, Calendar.EventItems);
                Assert.DoesNotContain("Review", CalendarText(Calendar));

                // In a read-only folder even the user's own event opens in ReadOnly mode.
                Calendar.IsReadOnly = true;
                formEvent.ShowEventForm(own);
                Assert.Equal(DisplayMode.ReadOnly, Reflect.Field<DisplayMode>(Opened<formEvent>(), "displayMode"));
                CloseAll();
            });
        }

        [Fact]
        public void AStoredEventsReplyReplyAllAndForwardAsICalOpenTheComposerOnItsPeople()
        {
            UiThread.Run(() =>
            {
                Start();
                ((MailClient.Accounts.DataFileAccount)Program.AccountManager.DefaultLocalAccount).MailConfiguration.EmailAddress = new MailClient.Mail.MailAddress("me@example.org");
                var invitation = AddEvent(Calendar, "Review", DateTime.Now.AddDays(1), TimeSpan.FromMinutes(15), new[] { Person("me@example.org"), Person("ann@example.org") }, new Uri("mailto:boss@example.org"));
                formEvent.ShowEventForm(invitation);
                var form = Opened<formEvent>();
                // The composer a click opens: its To, its subject and the text of its attachments.
                (string, string, string) Composer(string item)
                {
                    // PerformClick opens a composer. The composer is disposed before returning, so
                    // the next call's Opened finds the new one rather than this one.
                    Reflect.Call(Reflect.Field<object>(form, item), "PerformClick");
                    var composer = Opened<formSendMail>();
                    var opened = (string.Join(", ", Reflect.Field<MailClient.UI.Controls.Compose.ControlRecipientsTextBox>(composer, "textTo").MailAddresses.Select(a => a.Address)),
                        Reflect.Field<TextBox>(composer, "textSubject").Text,
                        string.Concat(Reflect.Field<List<MailClient.Mail.Attachment>>(composer, "attachments").Select(a => a.FileName + "\n" + new StreamReader(a.ContentStream).ReadToEnd())));
                    composer.Dispose();
                    return opened;
                }

                Assert.True(Reflect.Field<ToolStripItem>(form, "menuItem_Menu_Event_ReplyAll").Available);
                // Each button must be wider than its measured text, so that its caption is not cut
                // off.
                foreach (var button in new[] { "stripButton_Reply", "stripButton_Forward" }.Select(name => Reflect.Field<Control>(form, name)))
                    Assert.True(button.Width > TextRenderer.MeasureText(button.Text, button.Font).Width, button.Name + " shows its text");
                // Reply goes to the organizer alone, and Reply All adds the other attendee but not
                // the user. Neither attaches anything.
                Assert.Equal(("boss@example.org", "Re: Review", ""), Composer("stripButton_Reply"));
                Assert.Equal(("boss@example.org, ann@example.org", "Re: Review", ""), Composer("menuItem_Menu_Event_ReplyAll"));
                // Forwarding as iCalendar leaves To empty and attaches the event as <Uid>.ics
                // holding the VCALENDAR text.
                var forward = Composer("menuItem_Forward_ForwardAsICal");
                Assert.Equal(("", "Fwd: Review"), (forward.Item1, forward.Item2));
                Assert.StartsWith(invitation.Uid + ".ics\nBEGIN:VCALENDAR", forward.Item3);
                Assert.Contains("SUMMARY:Review", forward.Item3);
                CloseAll();
            });
        }

        [Fact]
        public void NewTaskSwitchSavesATaskThatReadsBackAndTasksFromMailCopyTheirParts()
        {
            UiThread.Run(() =>
            {
                Start();
                // With this setting on, a new task starts today, and the value is stored and shown
                // again when the task reopens.
                Program.Settings.TasksAutofillStart = true;
                Switch("/newtask");
                var form = Opened<formTask>();
                Assert.Equal(DateTime.Today, Prop<DateTime>(form, "Start"));
                Reflect.Field<TextBox>(form, "text_General_Subject").Text = "Write report";
                Reflect.Field<TextBox>(form, "text_General_Location").Text = "Desk";
                Click(form, "stripButton_ActionButton_Click");
                var task = Assert.IsType<TaskItem>(Tasks.EventItems.Single());
                Assert.Equal("Write report", task.Summary);
                // Tasks are stored as VTODO components in the task folder's own calendar file.
                Assert.Contains("BEGIN:VTODO", CalendarText(Tasks));

                formTask.ShowTaskForm(task);
                form = Opened<formTask>();
                Assert.Equal("Write report", Reflect.Field<TextBox>(form, "text_General_Subject").Text);
                Assert.Equal("Desk", Reflect.Field<TextBox>(form, "text_General_Location").Text);
                Assert.Equal(DateTime.Today, Prop<DateTime>(form, "Start"));
                CloseAll();

                var mail = new MailItem("From: Ann <ann@example.org>\r\nTo: me@example.org\r\nSubject: Fix it\r\nMessage-ID: <f@x>\r\nMIME-Version: 1.0\r\n"
                    + "Content-Type: multipart/mixed; boundary=b\r\n\r\n--b\r\nContent-Type: text/plain\r\n\r\nPlease fix <a> & <b>\r\n--b\r\nContent-Type: text/plain; name=log.txt\r\nContent-Disposition: attachment; filename=log.txt\r\n\r\nlog\r\n--b--\r\n");
                // A task made from a mail takes the subject as its summary. The body's angle
                // brackets and ampersand end up as entities in the description, and the attachment
                // is copied.
                formTask.ShowTaskForm(Tasks, mail);
                Click(Opened<formTask>(), "stripButton_ActionButton_Click");
                var fromMail = Tasks.EventItems.OfType<TaskItem>().Single(t => t.Summary == "Fix it");
                Assert.Contains("Please fix &lt;a&gt; &amp; &lt;b&gt;", fromMail.Description);
                Assert.Equal("log.txt", fromMail.Attachments.Single().Filename);
                CloseAll();
            });
        }

        [Fact]
        public void EmptyDueIsFilledWithTheDayChosenInItsDropDown()
        {
            UiThread.Run(() =>
            {
                Start();
                Switch("/newtask");
                var form = Opened<formTask>();
                Reflect.Field<TextBox>(form, "text_General_Subject").Text = "Call Ann";
                // The due box starts empty, and picking a day in its drop-down fills it.
                PickInDropDown(Reflect.Field<MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker>(form, "date_General_DueDate"), DateTime.Today);
                Assert.Equal(DateTime.Today, Prop<DateTime>(form, "Due"));
                Click(form, "stripButton_ActionButton_Click");
                // Only the day is compared, whatever time the stored due carries.
                Assert.Equal(DateTime.Today, Assert.IsType<TaskItem>(Tasks.EventItems.Single()).Due.Date);
                CloseAll();
            });
        }

        [Fact]
        public void TaskDueChosenBeforeItsStartStaysAndThenFollowsTheStart()
        {
            UiThread.Run(() =>
            {
                Start();
                Switch("/newtask");
                var form = Opened<formTask>();
                // Due is set to today plus 8. A start of today plus 2 leaves it alone. Moving the
                // start on to today plus 7 shifts the due by the same five days, to today plus 13,
                // keeping the six-day gap between start and due.
                DateTime due = DateTime.Today.AddDays(8);
                PickInDropDown(Reflect.Field<MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker>(form, "date_General_DueDate"), due);
                var start = Reflect.Field<MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker>(form, "date_General_StartDate");
                PickInDropDown(start, due.AddDays(-6));
                Assert.Equal(due, Prop<DateTime>(form, "Due"));
                PickInDropDown(start, due.AddDays(-1));
                Assert.Equal(due.AddDays(5), Prop<DateTime>(form, "Due"));
                CloseAll();
            });
        }

        /// <summary>A click on the picker's drop-down arrow, then on the day in its calendar.</summary>
        private static void PickInDropDown(MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker picker, DateTime day)
        {
            // The mouse goes down 5 pixels from the right edge at mid-height, where the drop-down
            // arrow sits. The private MonthCalendar is then set to the day and its selection event
            // is raised, as a click on that day would do.
            Reflect.Call(picker, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, picker.Width - 5, picker.Height / 2, 0));
            var calendar = Reflect.Field<MonthCalendar>(picker, "month_calendar");
            calendar.SetDate(day);
            Reflect.Call(calendar, "OnDateSelected", new DateRangeEventArgs(day, day));
        }

        [Fact]
        public void DueReminderShowsInTheWindowAndIsDismissedSnoozedOrOpened()
        {
            UiThread.Run(() =>
            {
                Start();
                // Both events start in 5 minutes with a 10-minute advance, so their reminders fell
                // due 5 minutes ago. The event a day away becomes the next reminder waited for.
                var meeting = AddEvent(Calendar, "Standup", DateTime.Now.AddMinutes(5), TimeSpan.FromMinutes(10));
                var lunch = AddEvent(Calendar, "Lunch", DateTime.Now.AddMinutes(5), TimeSpan.FromMinutes(10));
                var later = AddEvent(Calendar, "Later", DateTime.Now.AddDays(1), TimeSpan.FromMinutes(10));
                // The reminder window comes up from the message loop, so it is pumped until the
                // window appears.
                Pump(() => Application.OpenForms.OfType<formReminder>().Any());
                var window = Opened<formReminder>();
                Assert.Equal(new[] { "Standup", "Lunch" }, window.ItemList.Select(i => i.Summary));
                Assert.Same(later, Reflect.Field<IScheduleObject>(Program.ReminderManager, "nextReminder"));

                // Dismissing takes the item out of the window, clears its due time and writes
                // ACKNOWLEDGED to the calendar file.
                Program.ReminderManager.Dismiss(meeting);
                Pump(() => !window.ItemList.Contains(meeting));
                Assert.DoesNotContain(meeting, window.ItemList);
                Assert.Null(meeting.ReminderDueUTC);
                Assert.Contains("ACKNOWLEDGED", CalendarText(Calendar));

                Program.ReminderManager.Snooze(lunch, TimeSpan.FromMinutes(5));
                // With both items gone, the window may close instead, so either outcome ends the
                // wait.
                Pump(() => window.IsDisposed || !window.ItemList.Contains(lunch));
                Assert.True(lunch.IsReminderSnoozed);
                // A five-minute snooze is due a minute either side of five minutes from now, which
                // allows for time spent running. The item becomes the next snooze waited for.
                Assert.InRange(lunch.ReminderDueUTC.Value, DateTime.UtcNow.AddMinutes(4), DateTime.UtcNow.AddMinutes(6));
                Assert.Same(lunch, Reflect.Field<IScheduleObject>(Program.ReminderManager, "nextSnoozeItem"));

                // It started a minute ago with a 5-minute advance, so its reminder fell due 6
                // minutes ago. Opening the window lists it.
                var overdue = AddEvent(Calendar, "Overdue", DateTime.Now.AddMinutes(-1), TimeSpan.FromMinutes(5));
                DesktopReminderManager.ShowForm();
                window = Opened<formReminder>();
                Assert.Contains(overdue, window.ItemList);
                // The row is found by its Tag. With it selected, Open shows the event's own
                // window.
                Reflect.Field<ListView>(window, "listView_Reminders").Items.Cast<ListViewItem>().Single(i => i.Tag == overdue).Selected = true;
                Click(window, "button_Open_Click");
                Assert.Equal("Overdue", Reflect.Field<TextBox>(Opened<formEvent>(), "text_General_Summary").Text);
                CloseAll();
            });
        }

        [Fact]
        public void OnlineMeetingChoiceWithoutAServiceOpensTheOnlineMeetingsPage()
        {
            UiThread.Run(() =>
            {
                Start();
                Program.Settings.DefaultMeetingType = (int)OnlineMeetingMode.Online;
                string page = null;
                // The hook notes which settings page the form opened on and closes it, so the
                // switch returns to the test.
                Reflect.WhenOpen<formSettings>(settings =>
                {
                    page = settings.CurrentPage?.GetType().Name;
                    settings.Close();
                });
                // With online meetings as the default and no service set up, the switch opens the
                // online meetings settings page and no event window.
                Switch("/newevent");
                Assert.Contains("OnlineMeeting", page);
                Assert.Empty(Application.OpenForms.OfType<formEvent>());
                CloseAll();
            });
        }

        [Fact]
        public void EventsKeepTheirTimesPeopleRepeatAndRemindersThroughTheirICalendarText()
        {
            // Floating times from 9:00 to 17:00 with no UTC values. The summary's comma and the
            // description's semicolon must be escaped in iCalendar text, so they test that they
            // read back unchanged.
            var composer = new EventComposer(null, null, DateTime.UtcNow, new DateTime(2030, 1, 7, 9, 0, 0), DateTime.MinValue, MailClient.Schedule.TimeZone.TimeZoneConvert.Floating,
                new DateTime(2030, 1, 7, 17, 0, 0), DateTime.MinValue, MailClient.Schedule.TimeZone.TimeZoneConvert.Floating, ScheduleStatus.Confirmed, "Offsite, day 1", "Bring; laptops",
                "Hall", null, new[] { "Work" }, new[] { Person("ann@example.org", StandardAttendeePartStatus.Accepted) }, "Boss", new Uri("mailto:boss@example.org"),
                new ScheduleClass(StandardScheduleClass.Confidential), ScheduleTransparency.Tentative, TimeSpan.FromMinutes(90), DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, TimeZoneInfo.Local, null);
            composer.Recurrence.Frequency = MailClient.Schedule.Recurrence.RecurrenceFrequency.Weekly;
            composer.Recurrence.ByDay = new[] { DayOfWeek.Monday };
            composer.Recurrence.Count = 3;

            // Composing the component to text and parsing it back checks every field against the
            // round trip.
            var item = new EventItem(VComponent.Parse(composer.Component.Compose())[0]);
            Assert.True(item.IsAllDay());
            Assert.Equal((new DateTime(2030, 1, 7, 9, 0, 0), new DateTime(2030, 1, 7, 17, 0, 0)), (item.Start, item.End));
            Assert.Equal(("Offsite, day 1", "Bring; laptops", "Hall"), (item.Summary, item.Description, item.Location));
            Assert.Equal(new[] { "Work" }, item.CategoryNames);
            var ann = item.Attendees.Single();
            Assert.Equal(("ann@example.org", StandardAttendeePartStatus.Accepted), (ann.EmailAddress, ann.PartStatus.PartStatus));
            Assert.Equal(("Boss", "mailto:boss@example.org"), (item.OrganizerDisplayName, item.OrganizerAddress.OriginalString));
            Assert.Equal((StandardScheduleClass.Confidential, ScheduleTransparency.Tentative), (item.Class.Value, item.Transparency));
            Assert.Equal(RecurringItemType.Master, item.Type);
            // The rule text reads FREQ, COUNT, BYDAY, whatever order the parts were set in.
            Assert.Equal("FREQ=WEEKLY;COUNT=3;BYDAY=MO", item.Recurrence.ToString());
            Assert.Equal(TimeSpan.FromMinutes(90), item.ReminderAdvance);
            // The reminder falls due 90 minutes before the start in UTC.
            Assert.Equal(item.StartUTC - TimeSpan.FromMinutes(90), item.ReminderDueUTC);

            // A snooze comes back at its time; a dismissed reminder waits no more.
            item.SnoozeReminder(new DateTime(2030, 1, 7, 8, 0, 0, DateTimeKind.Utc));
            Assert.Equal(new DateTime(2030, 1, 7, 8, 0, 0), item.ReminderDueUTC);
            // Dismissed, a series' reminder comes for its next start.
            item.DismissReminder();
            Assert.False(item.IsReminderSnoozed);
            // The next occurrence is the following Monday at 9:00 local time, turned into UTC,
            // less the 90-minute advance.
            Assert.Equal(new DateTime(2030, 1, 14, 9, 0, 0).ToUniversalTime() - TimeSpan.FromMinutes(90), item.ReminderDueUTC);
            // Weekly on Mondays, three times: after the last start is put away nothing waits.
            var series = new EventItem(VComponent.Parse(composer.Component.Compose())[0]);
            // Five occurrences are asked for, but Count caps the series at three Mondays a week
            // apart.
            Assert.Equal(new[] { 7, 14, 21 }, series.Recurrence.GetOccurrences(series.Start, series.StartTimeZone).Take(5).Select(d => d.Day));
            // The acknowledgement is set on the item's only child component, after the last start,
            // so no reminder is left.
            series.Component.Components.Single().SetDateTime("ACKNOWLEDGED", new DateTime(2030, 1, 30, 0, 0, 0, DateTimeKind.Utc));
            Assert.Null(series.ReminderDueUTC);
            // No reminder: a negative advance keeps no alarm.
            item.ReminderAdvance = new TimeSpan(-1);
            // A negative advance, here one tick, composes the item without any alarm.
            Assert.DoesNotContain("VALARM", item.Component.Compose());
        }
    }
}
