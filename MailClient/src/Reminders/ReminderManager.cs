#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using Timer = System.Windows.Forms.Timer;
using MailClient.Accounts;
using MailClient.Schedule;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Event;
using MailClient.Storage.Application.Mail;

namespace MailClient.Reminders
{
    /// <summary>
    /// Finds the reminders due from the store: each account's events and tasks whose reminder
    /// time has come (snoozed ones when their snooze ends), and its sent messages waiting for a
    /// reply past their date. A timer waits for the next of each kind; a due reminder joins the
    /// shown set (the reminder window lists it) until it is dismissed or snoozed.
    /// </summary>
    public abstract class ReminderManager : IDisposable
    {
        protected readonly AccountManager accountManager;
        protected readonly MailClient.Settings.Client.Settings settings;

        /// <summary>Guards shownReminders and the next-reminder fields.</summary>
        protected readonly object scheduleLock = new object();

        /// <summary>The reminders due and not yet dismissed or snoozed, in the order they came.</summary>
        protected readonly List<IScheduleObject> shownReminders = new List<IScheduleObject>();

        protected readonly Timer timerScheduleReminder = new Timer();
        protected readonly Timer timerMail = new Timer();
        protected readonly Timer timerSnooze = new Timer();

        /// <summary>The next event or task to remind of, and its account.</summary>
        protected IScheduleObject? nextReminder;
        protected IAccount? nextReminderAccount;

        /// <summary>The next message whose reply is waited for, and its account.</summary>
        protected MailItem? nextMailReminder;
        protected IAccount? nextMailReminderAccount;

        /// <summary>The next snoozed event or task to come back.</summary>
        protected IScheduleObject? nextSnoozeItem;

        /// <summary>Each account's next reminder (null when it has none).</summary>
        protected readonly Dictionary<IAccount, IScheduleObject?> nextReminderForAccount = new Dictionary<IAccount, IScheduleObject?>();

        protected readonly Dictionary<IAccount, MailItem?> nextMailReminderForAccount = new Dictionary<IAccount, MailItem?>();

        /// <summary>Each account's next snooze end (UTC; null when none is snoozed).</summary>
        protected readonly Dictionary<IAccount, DateTime?> nextSnoozeTriggerForAccount = new Dictionary<IAccount, DateTime?>();

        private readonly Dictionary<IScheduleObject, IAccount> snoozedItems = new Dictionary<IScheduleObject, IAccount>();

        protected ReminderManager(AccountManager accountManager, MailClient.Settings.Client.Settings settings)
        {
            this.accountManager = accountManager;
            this.settings = settings;
            timerScheduleReminder.Tick += (sender, e) => OnTimer(timerScheduleReminder, () => LoadAllReminders());
            timerMail.Tick += (sender, e) => OnTimer(timerMail, () => { foreach (var account in nextMailReminderForAccount.Keys.ToList()) LoadMailReminders(account); });
            timerSnooze.Tick += (sender, e) => OnTimer(timerSnooze, () => { foreach (var account in nextSnoozeTriggerForAccount.Keys.ToList()) LoadSnoozeReminders(account); });
            EventItemCollection.ItemsChanged += EventItems_ItemsChanged;
        }

        /// <summary>Raised when a reminder has fallen due (it joined the shown set).</summary>
        public event EventHandler ReminderDue;

        /// <summary>The program is closing: nothing is shown any more.</summary>
        protected virtual bool IsShuttingDown => false;

        /// <summary>The reminders shown now.</summary>
        public IReadOnlyList<IScheduleObject> ShownReminders
        {
            get
            {
                lock (scheduleLock)
                    return shownReminders.ToList();
            }
        }

        /// <summary>Loads every account's reminders (Program start).</summary>
        public void Start()
        {
            LoadAllReminders();
        }

        /// <summary>Puts the reminder away: it is not shown again.</summary>
        public void Dismiss(IScheduleObject item)
        {
            WriteToLog($"Reminders - ReminderManager.Dismiss(item:{GetScheduleObjectInfo(item)})");
            lock (scheduleLock)
                shownReminders.Remove(item);
            HideItemInReminderWindow(item);
            item.DismissReminder();
        }

        /// <summary>Puts the reminder away for the time given; it is shown again then.</summary>
        public void Snooze(IScheduleObject item, TimeSpan time)
        {
            WriteToLog($"Reminders - ReminderManager.Snooze(item:{GetScheduleObjectInfo(item)}, {time})");
            lock (scheduleLock)
                shownReminders.Remove(item);
            HideItemInReminderWindow(item);
            item.SnoozeReminder(DateTime.UtcNow + time);
        }

        /// <summary>The time shown for the item: its start (its due time for a task without start).</summary>
        public string GetItemTimeText(IScheduleObject item)
        {
            DateTime time = item.Start != DateTime.MinValue ? item.StartUTC : item.EndUTC;
            if (time == DateTime.MinValue)
                return string.Empty;
            return item is IEvent evnt && evnt.IsAllDay() ? FormatAllDayDateTime(item.Start) : FormatScheduleDateTime(time.ToLocalTime());
        }

        protected abstract string FormatAllDayDateTime(DateTime dt);

        protected abstract string FormatScheduleDateTime(DateTime dt);

        protected abstract void ShowItemInReminderWindow(IScheduleObject item);

        protected abstract void HideItemInReminderWindow(IScheduleObject item);

        protected abstract void UpdateItemInReminderWindow(IScheduleObject item);

        protected abstract void SendNotification(object notificationObject, IAccount? account = null);

        protected abstract void WriteToLog(string entry);

        /// <summary>Shows (or hides, when empty) a special folder of the main windows.</summary>
        protected abstract void ShowHideSpecialFolder(SpecialFolderType specialFolderType, bool show);

        /// <summary>A scope in which work posted to the UI thread is not waited for.</summary>
        protected abstract IDisposable GetSkipSynchronizerContext();

        protected static string GetScheduleObjectInfo(IScheduleObject item) => $"\"{item.Summary}\" ({item.Uid})";

        /// <summary>The events and tasks of the account's folders.</summary>
        private static IEnumerable<IScheduleObject> ScheduleItems(IAccount account)
        {
            return account.FolderCache.Folders.Where(f => (f.Type & (ItemType.Event | ItemType.Task)) != 0).SelectMany(f => f.EventItems.ToList());
        }

        private IEnumerable<IAccount> Accounts => accountManager.Accounts.Where(a => a.FolderCache != null).ToList();

        private void LoadAllReminders()
        {
            foreach (var account in Accounts)
            {
                LoadReminders(account, account.FolderCache.AllItemFolder);
                LoadSnoozeReminders(account);
                LoadMailReminders(account);
            }
            RecalculateWatchForReplyRemoveFromFolder(false);
        }

        /// <summary>
        /// Shows the account's events and tasks whose reminder time has come (not snoozed) and
        /// waits for the next one. folder is the account's folder of all its items.
        /// </summary>
        protected void LoadReminders(IAccount account, Folder folder)
        {
            if (IsShuttingDown)
                return;
            DateTime now = DateTime.UtcNow;
            IScheduleObject? next = null;
            foreach (var item in ScheduleItems(folder.Account ?? account))
            {
                if (item.IsReminderSnoozed || !(item.ReminderDueUTC is DateTime due))
                    continue;
                if (due <= now)
                    ShowReminder(item, account);
                else if (next == null || due < next.ReminderDueUTC)
                    next = item;
            }
            lock (scheduleLock)
            {
                nextReminderForAccount[account] = next;
                nextReminder = null;
                nextReminderAccount = null;
                foreach (var pair in nextReminderForAccount.Where(p => p.Value?.ReminderDueUTC != null))
                {
                    if (nextReminder == null || pair.Value!.ReminderDueUTC < nextReminder.ReminderDueUTC)
                    {
                        nextReminder = pair.Value;
                        nextReminderAccount = pair.Key;
                    }
                }
                StartTimer(timerScheduleReminder, nextReminder?.ReminderDueUTC);
            }
        }

        /// <summary>Shows the account's snoozed reminders whose snooze has ended, and waits for the next.</summary>
        protected void LoadSnoozeReminders(IAccount account)
        {
            if (IsShuttingDown)
                return;
            DateTime now = DateTime.UtcNow;
            IScheduleObject? next = null;
            foreach (var item in ScheduleItems(account).Where(i => i.IsReminderSnoozed))
            {
                if (!(item.ReminderDueUTC is DateTime due))
                    continue;
                if (due <= now)
                    ShowReminder(item, account);
                else if (next == null || due < next.ReminderDueUTC)
                    next = item;
            }
            lock (scheduleLock)
            {
                nextSnoozeTriggerForAccount[account] = next?.ReminderDueUTC;
                if (next != null)
                    snoozedItems[next] = account;
                nextSnoozeItem = snoozedItems.Keys.Where(i => i.IsReminderSnoozed && i.ReminderDueUTC != null).OrderBy(i => i.ReminderDueUTC).FirstOrDefault();
                StartTimer(timerSnooze, nextSnoozeTriggerForAccount.Values.Where(v => v != null).DefaultIfEmpty(null).Min());
            }
        }

        /// <summary>
        /// Tells of the account's sent messages still without a reply past their date
        /// (NotifyWhenReplied), and waits for the next one.
        /// </summary>
        protected void LoadMailReminders(IAccount account)
        {
            if (IsShuttingDown)
                return;
            DateTime now = DateTime.Now;
            MailItem? next = null;
            foreach (var mail in account.FolderCache.Folders.SelectMany(f => f.MailItems.ToList()).Where(m => m.NotifyWhenReplied != null && m.ReplyDate == DateTime.MinValue))
            {
                if (mail.NotifyWhenReplied!.Value <= now)
                {
                    SendNotification(mail, account);
                    // Told once: the message is no longer waited for.
                    mail.NotifyWhenReplied = null;
                }
                else if (next == null || mail.NotifyWhenReplied < next.NotifyWhenReplied)
                    next = mail;
            }
            lock (scheduleLock)
            {
                nextMailReminderForAccount[account] = next;
                var first = nextMailReminderForAccount.Where(p => p.Value?.NotifyWhenReplied != null).OrderBy(p => p.Value!.NotifyWhenReplied).FirstOrDefault();
                nextMailReminder = first.Value;
                nextMailReminderAccount = first.Key;
                StartTimer(timerMail, nextMailReminder?.NotifyWhenReplied?.ToUniversalTime());
            }
        }

        /// <summary>
        /// Messages waited for that got their reply leave the watch; the special folder of the
        /// watched messages (Flagged) shows while any is waited for.
        /// </summary>
        protected virtual void RecalculateWatchForReplyRemoveFromFolder(bool inSynchronizer = false)
        {
            bool any = false;
            foreach (var account in Accounts)
            {
                foreach (var mail in account.FolderCache.Folders.SelectMany(f => f.MailItems.ToList()).Where(m => m.NotifyWhenReplied != null))
                {
                    if (mail.ReplyDate != DateTime.MinValue)
                        mail.NotifyWhenReplied = null;
                    else
                        any = true;
                }
            }
            ShowHideSpecialFolder(SpecialFolderType.Flagged, any);
        }

        /// <summary>
        /// Mail to send later waits in the account's Outbox: the local store keeps no send time
        /// (its Outbox is handed to the server at once), so there is no time to wait for. Given an
        /// account (null: every one), hands its waiting Outbox to its server.
        /// </summary>
        protected void RecalculateSendLaterTime(IAccount? account)
        {
            foreach (var mailAccount in (account == null ? Accounts : new[] { account }).OfType<MailClient.Accounts.Mail.MailAccount>())
            {
                var outbox = mailAccount.FolderCache.Folders.FirstOrDefault(f => f.SpecialType == SpecialFolderType.Outbox);
                if (outbox != null && outbox.MailItems.Any())
                    WriteToLog($"Reminders - ReminderManager.RecalculateSendLaterTime: {outbox.MailItems.Count()} message(s) wait in the Outbox of {mailAccount.Configuration.AccountName}");
            }
        }

        private void ShowReminder(IScheduleObject item, IAccount account)
        {
            lock (scheduleLock)
            {
                if (shownReminders.Contains(item))
                {
                    UpdateItemInReminderWindow(item);
                    return;
                }
                shownReminders.Add(item);
            }
            WriteToLog($"Reminders - ReminderManager.ShowItem(item:{GetScheduleObjectInfo(item)})");
            ShowItemInReminderWindow(item);
            SendNotification(item, account);
            ReminderDue?.Invoke(this, EventArgs.Empty);
        }

        private static void StartTimer(Timer timer, DateTime? dueUtc)
        {
            timer.Enabled = false;
            if (dueUtc == null)
                return;
            double milliseconds = (dueUtc.Value - DateTime.UtcNow).TotalMilliseconds;
            timer.Interval = (int)Math.Max(1, Math.Min(int.MaxValue, milliseconds));
            timer.Enabled = true;
        }

        private void OnTimer(Timer timer, Action load)
        {
            timer.Enabled = false;
            load();
        }

        /// <summary>An item came, went or changed: the reminders are looked for again.</summary>
        private void EventItems_ItemsChanged(IScheduleObject item)
        {
            if (item != null)
            {
                lock (scheduleLock)
                {
                    if (shownReminders.Contains(item) && (item.ReminderDueUTC == null || item.ReminderDueUTC > DateTime.UtcNow || !((item as EventItem)?.Folder?.EventItems.Contains((EventItem)item) ?? false)))
                    {
                        shownReminders.Remove(item);
                        HideItemInReminderWindow(item);
                    }
                }
            }
            LoadAllReminders();
        }

        public virtual void Dispose()
        {
            EventItemCollection.ItemsChanged -= EventItems_ItemsChanged;
            timerScheduleReminder.Dispose();
            timerMail.Dispose();
            timerSnooze.Dispose();
        }
    }
}
