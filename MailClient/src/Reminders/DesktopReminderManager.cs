/*
 * Adapts ReminderManager to the WinForms desktop. It shows due items in one static formReminder,
 * raises toasts through Notifier and logs through ReminderTrace. Every window change is posted to
 * the UI thread with Marshalling.SafeBeginInvoke. ShowForm creates the window lazily, and its
 * FormClosing handler sets it back to null; while it is closed, add and update calls change
 * nothing in the UI. The next ShowForm refills the window from shownReminders, copied under
 * scheduleLock. A system clock change triggers RescheduleAllReminders, which stops all timers,
 * clears the cached next items and reloads each tracked account.
 */
#nullable enable

using MailClient.Accounts;
using MailClient.Common.UI;
using MailClient.Protocols.Common;
using MailClient.Schedule;
using MailClient.Settings;
using MailClient.Storage.Application;
using MailClient.Tasks;
using MailClient.UI;
using MailClient.UI.Forms;
using MailClient.UI.Notifications;
using MailClient.Utils;
using static MailClient.Utils.Tracing;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace MailClient.Reminders;

public class DesktopReminderManager : ReminderManager
{
  /// <summary>
  /// Static so that the static ShowForm and the instance overrides share one window; it is null
  /// whenever no window is open.
  /// </summary>
  private static formReminder? form;
  protected override bool IsShuttingDown => Marshalling.ShuttingDown;

  public DesktopReminderManager(AccountManager accountManager, Settings.Client.Settings settings)
    : base(accountManager, settings)
  {
    // Dispose removes this handler again.
    SystemEvents.TimeChanged += SystemEvents_TimeChanged;
  }

  protected override string FormatAllDayDateTime(DateTime dt)
    => dt.ToSafeString(DateTimeUtils.GetLongDateWithoutYearPattern());

  protected override string FormatScheduleDateTime(DateTime dt)
    => dt.DateTimeToString2(showRelativeText: true);

  protected override void ShowItemInReminderWindow(IScheduleObject item)
    => Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
    {
      // The Contains check prevents duplicates when ShowForm has already copied the item. If the
      // window is closed, the item is not added here.
      if (form is not null && !form.ItemList.Contains(item))
        form.AddItem(item);
    });

  private void SystemEvents_TimeChanged(object? sender, EventArgs e)
  {
    WriteToLog($"Reminders - ReminderManager.{nameof(SystemEvents_TimeChanged)}");
    // Rescheduling runs on the invoke form's thread, the same thread every window update in this
    // class uses.
    Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, RescheduleAllReminders);
  }

  public override void Dispose()
  {
    SystemEvents.TimeChanged -= SystemEvents_TimeChanged;
    base.Dispose();
  }

  public static void ShowForm()
  {
    if (form is null)
      CreateForm();

    List<IScheduleObject> reminders;
    // A snapshot is taken under the lock, so the window is filled without holding scheduleLock
    // during UI calls. The method is static, so it reaches the manager through
    // Program.ReminderManager.
    lock (Program.ReminderManager.scheduleLock)
      reminders = Program.ReminderManager.shownReminders.ToList();

    foreach (var reminder in reminders)
    {
      if (!form!.ItemList.Contains(reminder))
        form.AddItem(reminder);
    }

    try
    {
      form!.Restore();
    }
    catch (ObjectDisposedException)
    {
      // Restoring a disposed form throws. If form_Closing has already cleared the field, ShowForm
      // retries once with a new window. Otherwise the exception is swallowed and nothing is shown.
      if (form is null) // Expecting null after FormClosing
        ShowForm();
    }
  }

  protected override void HideItemInReminderWindow(IScheduleObject item)
  {
    WriteToLog($"Reminders - ReminderManager.HideItem(item:{GetScheduleObjectInfo(item)}");

    // The null check avoids queuing work when there is no window. The form? inside the lambda
    // covers a window that closes before the lambda runs. The notification is removed either way.
    if (form is not null)
      Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () => form?.RemoveItem(item));

    Notifier.Instance.GetPresenter().RemoveNotificationForItem(item);
  }

  protected override void UpdateItemInReminderWindow(IScheduleObject item)
  {
    WriteToLog($"Reminders - ReminderManager.UpdateItem(item:{GetScheduleObjectInfo(item)}");

    if (form is null)
      return;

    // Only items currently in shownReminders are updated; the check runs under scheduleLock.
    lock (scheduleLock)
    {
      if (shownReminders.Contains(item))
        Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () => form?.UpdateItem(item));
    }
  }

  private static void CreateForm()
  {
    form = new formReminder();

    // The setting is read only at creation, so changing it later does not affect an open window.
    if (Program.Settings.ReminderReminderWindowOnTop)
    {
      form.TopMost = true;
      Program.OnTopForm = form;
    }

    form.FormClosing += form_Closing;
  }

  private static void form_Closing(object? sender, FormClosingEventArgs e)
  {
    // Unhooking and then clearing the field lets the next CreateForm attach to a fresh window.
    form!.FormClosing -= form_Closing;

    // OnTopForm is cleared only if it still points at the closing window.
    if (Program.OnTopForm == form)
      Program.OnTopForm = null;

    form = null;
  }

  protected override void SendNotification(object notificationObject, IAccount? account = null)
  {
    Notifier.Instance.AddNotification(new Notification(notificationObject, account));
  }

  protected override void WriteToLog(string entry)
  {
    Trace.WriteLineIf(ReminderTrace.TraceInfo, entry);
  }

  protected override void ShowHideSpecialFolder(SpecialFolderType specialFolderType, bool show)
  {
    Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
    {
      foreach (var mainForm in UIUtils.FindMainForms(ItemType.Mail))
      {
        if (show)
          mainForm.ShowSpecialFolder(specialFolderType);
        else
          mainForm.HideSpecialFolderIfEmpty(specialFolderType);
      }
    });
  }

  protected override void RecalculateWatchForReplyRemoveFromFolder(bool inSynchronizer = false)
  {
    // From the synchronizer, the call is queued back onto the invoke form with false, so the base
    // recalculation runs on that thread. The ThreadSynchronizerContext scope ends right after
    // posting.
    if (inSynchronizer)
    {
      using var cleanThread = new ThreadSynchronizerContext();
      Marshalling.InvokeForm.BeginInvoke(() => RecalculateWatchForReplyRemoveFromFolder(false));
    }
    else
    {
      base.RecalculateWatchForReplyRemoveFromFolder(false);
    }
  }

  protected override IDisposable GetSkipSynchronizerContext() =>
    new ThreadSynchronizerContext();

  private void RescheduleAllReminders()
  {
    // Timers and cached next items are cleared first, so no trigger computed before the clock
    // change can fire.
    timerScheduleReminder.Enabled = false;
    timerMail.Enabled = false;
    timerSnooze.Enabled = false;
    nextReminder = null;
    nextReminderAccount = null;
    nextMailReminder = null;
    nextMailReminderAccount = null;
    nextSnoozeItem = null;

    // Keys are copied first so the Load calls can change these dictionaries without breaking the
    // loop.
    foreach (var account in nextReminderForAccount.Keys.ToList())
      base.LoadReminders(account, account.FolderCache.AllItemFolder);

    foreach (var account in nextMailReminderForAccount.Keys.ToList())
      base.LoadMailReminders(account);

    foreach (var account in nextSnoozeTriggerForAccount.Keys.ToList())
      base.LoadSnoozeReminders(account);

    base.RecalculateSendLaterTime(null);
    RecalculateWatchForReplyRemoveFromFolder(false);
  }
}
