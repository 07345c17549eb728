/*
 * Copies the event editor's fields into a calendar event item and, optionally, stores that item in
 * the chosen folder. The description HTML is picked first. Then one of two paths runs. In Default
 * mode the input is checked, and an existing item is either updated in place between BeginUpdate
 * and EndUpdate or a new one is built. In Attendee mode only the user's own reply and personal
 * fields are updated. Folder callbacks are detached during a folder save. Failed checks show a
 * message and return before ItemSaved or onSuccess run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Attachments;
using MailClient.Common.UI;
using MailClient.Common.UI.Accessibility;
using MailClient.Common.UI.Controls.ControlButtons;
using MailClient.Common.UI.Controls.ExtendedTextBoxes.AutoComplete.Process;
using MailClient.Common.UI.Menus;
using MailClient.Common.UI.Search;
using MailClient.Commands;
using MailClient.Commands.Schedule;
using MailClient.Extensibility;
using MailClient.HtmlConversion;
using MailClient.HtmlOperations;
using MailClient.Import;
using MailClient.OnlineMeeting.Abstractions;
using MailClient.Options;
using MailClient.Protocols.CalDav;
using MailClient.Protocols.Gdata;
using MailClient.Protocols.IceWarp;
using MailClient.Schedule;
using MailClient.Schedule.Attendee;
using MailClient.Schedule.Event;
using MailClient.Schedule.Recurrence;
using MailClient.Schedule.TimeZone;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Event;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Application.Schedule;
using MailClient.Storage.Data;
using MailClient.Storage.Schedule;
using MailClient.Storage.Schedule.Data;
using MailClient.UI.Actions;
using MailClient.UI.Controls;
using MailClient.UI.Telemetry;
using MailClient.VObject.Components;
using MailClient.VObject.Properties;
using MessageBox = MailClient.Common.UI.MessageBox;
using System.Text.Json;

namespace MailClient.UI.Forms;

public partial class formEvent : UI.Forms.BorderlessBaseFormWithToolbar
{
	/// <summary>
	/// evnt is passed by reference. In Default mode a null value means a new event: a new item is
	/// built and assigned back to the caller. In Attendee mode evnt is used without a null check.
	/// onSuccess receives the final item only when no check fails and no OperationException is
	/// caught.
	/// </summary>
	private void SaveDataToEventWithDescription(string innerHtmlText, string innerDocumentHtml, Action<EventItem> onSuccess, bool saveToFolder, ref EventItem evnt)
	{
		try
		{
			// If the inner HTML text equals its plain-text conversion, it holds no markup and is
			// stored as is. For example, "Hello" stays "Hello", while "<b>Hi</b>" becomes "Hi", so
			// the full document HTML is stored instead.
			string plainText = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(innerHtmlText);
			string descriptionHtml = ((innerHtmlText == plainText) ? innerHtmlText : innerDocumentHtml);
			if (!SupportsHtml)
			{
				// Without HTML support the plain text is stored, escaped, so the description still
				// reads as HTML text.
				descriptionHtml = HtmlConversion.HtmlConversion.HtmlEscape(plainText);
			}
			if (saveToFolder)
			{
				// The finally block reattaches these callbacks only while Changed is still true,
				// which happens when the save did not get as far as clearing it.
				DetachFolderCallbacks();
			}
			if (displayMode == DisplayMode.Default)
			{
				// Unspecified kind makes the chosen time zone, not the machine zone, give the
				// wall-clock time meaning. The picker's minimum value marks an empty date and
				// becomes default(DateTime), which skips the end-before-start check.
				DateTime startTime = DateTime.SpecifyKind(Start, DateTimeKind.Unspecified);
				if (startTime == DateTimePicker.MinimumDateTime)
				{
					startTime = default(DateTime);
				}
				DateTime endTime = DateTime.SpecifyKind(End, DateTimeKind.Unspecified);
				if (endTime == DateTimePicker.MinimumDateTime)
				{
					endTime = default(DateTime);
				}
				TimeZoneInfo startTimezone = StartTimezone;
				TimeZoneInfo endTimezone = EndTimezone;
				// Both moments are compared in UTC, so zones can differ. For example, a start of
				// 10:00 at UTC+2 is 08:00 UTC, which is before an end of 09:30 UTC, so the save
				// passes.
				if (startTime != default(DateTime) && endTime != default(DateTime) && TimeZoneConvert.ConvertTimeToTimeZone(startTimezone, startTime, TimeZoneInfo.Utc) > TimeZoneConvert.ConvertTimeToTimeZone(endTimezone, endTime, TimeZoneInfo.Utc))
				{
					MessageBox.Show(this, Resources.UI_base.TheEndDateYouEnteredOccurs, System.Windows.Forms.Application.ProductName.EnsureNotNull(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				if (saveToFolder)
				{
					// With no folder chosen the default calendar is used; if there is none either,
					// the save is dropped without a message.
					if (stripButtonEventFolders_Folder.SelectedFolder == null)
					{
						stripButtonEventFolders_Folder.SelectedFolder = UIUtils.GetDefaultFolderCalendar();
						if (stripButtonEventFolders_Folder.SelectedFolder == null)
						{
							return;
						}
					}
					if (stripButtonEventFolders_Folder.SelectedFolder.IsGhost)
					{
						MessageBox.Show(this, Resources.UI_base.CannotSaveItemIntoSpecifiedFolder, Resources.UI.Forms.FolderHasBeenDeleted, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						// A deleted folder cannot receive the item. The selection falls back to
						// the form's own folder if it is physical, otherwise to the default
						// calendar, so the next save has a valid target.
						stripButtonEventFolders_Folder.SelectedFolder = ((folder != null && folder.IsPhysical) ? folder : UIUtils.GetDefaultFolderCalendar());
						return;
					}
				}
				if (comboRecurrence.Changed && !comboRecurrence.CheckRecurrenceFields(true))
				{
					return;
				}
				// Attendee text that is still typed but not yet converted is turned into attendees
				// before the list is read.
				if (controlAttendeeTextBox.Text.Length > 0)
				{
					controlAttendeeTextBox.ConvertTextIntoAttendees();
				}
				if (attendees == null)
				{
					attendees = new List<Attendee>();
				}
				ScheduleTransparency scheduleTransparency = ShowAsIndexToTransparency(combo_General_ShowAs.SelectedIndex);
				if (evnt != null)
				{
					evnt.BeginUpdate();
					bool wasAllDay = evnt.IsAllDay();
					// This is computed before the zones are overwritten, so it compares the stored
					// zone with the one on the form.
					bool timeZoneChanged = !evnt.StartTimeZone.Equals(startTimezone);
					// Only a switch from timed to all-day forces both zones to floating; an event
					// that was already all-day keeps its zones.
					if (check_General_AllDay.Checked && wasAllDay != check_General_AllDay.Checked)
					{
						startTimezone = (endTimezone = TimeZoneConvert.Floating);
					}
					evnt.StartTimeZone = startTimezone;
					evnt.EndTimeZone = endTimezone;
					// The rule is saved again when the zone changes, even if it was not edited,
					// because it is saved against the event's start zone.
					if (editRecurrence && (comboRecurrence.Changed || timeZoneChanged))
					{
						comboRecurrence.SaveRecurrenceRule(evnt.Recurrence, evnt.StartTimeZone);
					}
					// For an occurrence the form times are not applied, as the next check shows,
					// so the stored start is the one compared with Until.
					if (editRecurrence && evnt.Recurrence.Frequency != RecurrenceFrequency.None && evnt.Recurrence.Until > DateTime.MinValue && evnt.Recurrence.Until < TimeZoneConvert.ConvertTimeToUtc((evnt.Type != RecurringItemType.Occurrence) ? startTime : evnt.Start, startTimezone))
					{
						MessageBox.Show(this, Resources.UI.Forms.EventRecurrenceUntilBeforeStart, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
					if (evnt.Type != RecurringItemType.Occurrence)
					{
						evnt.Start = startTime;
						evnt.End = endTime;
					}
					evnt.Summary = text_General_Summary.Text;
					if (DescriptionChanged && evnt.Description != descriptionHtml)
					{
						// Gdata accounts with HTML support disabled for events get the description
						// as escaped plain text.
						if (stripButtonEventFolders_Folder.SelectedFolder?.Account is GdataCalendarAccount gdataCalendarAccount && ((GdataCalendarAccountConfiguration)gdataCalendarAccount.Configuration).DisableHTMLSupportForEvents)
						{
							evnt.Description = HtmlConversion.HtmlConversion.HtmlEscape(HtmlConversion.HtmlConversion.MakePlainTextFromHtml(descriptionHtml));
						}
						else
						{
							evnt.Description = descriptionHtml;
						}
					}
					evnt.Location = text_General_Location.Text;
					if (stripButtonEventFolders_Folder.SelectedFolder?.Account is GdataCalendarAccount)
					{
						// Google visibility index 0 maps to Public, 1 to Private and any other
						// index to Confidential. Elsewhere the Private box maps to Confidential
						// when checked and to Private when not.
						evnt.Class = ((combo_Google_Visibility.SelectedIndex == 0) ? new ScheduleClass(StandardScheduleClass.Public) : ((combo_Google_Visibility.SelectedIndex == 1) ? new ScheduleClass(StandardScheduleClass.Private) : new ScheduleClass(StandardScheduleClass.Confidential)));
					}
					else
					{
						evnt.Class = (check_General_Private.Checked ? new ScheduleClass(StandardScheduleClass.Confidential) : new ScheduleClass(StandardScheduleClass.Private));
					}
					evnt.Transparency = scheduleTransparency;
					evnt.ReminderAdvance = combo_General_Reminder.SelectedAdvance;
					// The organizer is overwritten only when scheduling was edited and an
					// organizer is set.
					if (SchedulingChanged && organizer != null)
					{
						evnt.OrganizerDisplayName = organizer.DisplayName;
						evnt.OrganizerAddress = organizer.AttendeeAddress;
						evnt.OrganizerSentBy = organizer.SentBy;
					}
					// For a scheduled event in a CalDAV folder the attendee list is replaced as a
					// whole, with every entry marked as scheduled by the client.
					if (evnt.Flags.HasFlag(ScheduleObjectFlags.ScheduleObject) && folder?.Account is CalDavAccount)
					{
						evnt.Attendees.Clear();
						foreach (Attendee clientAttendee in attendees.Select((Attendee a) => a.WithScheduleAgent(ScheduleAgent.Client)).ToList())
						{
							evnt.Attendees.Add(clientAttendee);
						}
					}
					else if (SchedulingChanged)
					{
						// The stored list is reconciled with the form list rather than rebuilt.
						// For example, stored {A,B} and form {B,C} leave B untouched, add C and
						// remove A. The break right after Remove matters, because a foreach over a
						// list must not go on after that list changes.
						ICollection<Attendee> eventAttendees = evnt.Attendees;
						ICollection<Attendee> unmatchedAttendees = new List<Attendee>(evnt.Attendees);
						foreach (Attendee attendee in attendees)
						{
							bool alreadyStored = false;
							foreach (Attendee storedAttendee in unmatchedAttendees)
							{
								if (object.Equals(storedAttendee, attendee))
								{
									alreadyStored = true;
									unmatchedAttendees.Remove(storedAttendee);
									break;
								}
							}
							if (!alreadyStored)
							{
								Attendee attendeeToAdd = attendee;
								if (folder?.Account is CalDavAccount)
								{
									attendeeToAdd = attendee.WithScheduleAgent(ScheduleAgent.Client);
								}
								eventAttendees.Add(attendeeToAdd);
							}
						}
						foreach (Attendee removedAttendee in unmatchedAttendees)
						{
							eventAttendees.Remove(removedAttendee);
						}
					}
					evnt.CategoryNames.Clear();
					foreach (string categoryName in Enumerable.Where(combo_General_Category.AllSelectedItems, (string i) => i != null).Cast<string>())
					{
						evnt.CategoryNames.Add(categoryName);
					}
					// A failed attachment save only warns the user; the rest of the event is still
					// saved.
					try
					{
						controlAttachments.SaveAttachments(evnt);
					}
					catch
					{
						MessageBox.Show(this, Resources.UI.Forms.OneOrMoreAttachmentEvent, Resources.UI.Forms.AttachmentOpeningFailed, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
					// A failed online-meeting setup aborts before EndUpdate and before any folder
					// change.
					if (!ScheduleOnlineMeeting(evnt, stripButtonEventFolders_Folder.SelectedFolder))
					{
						return;
					}
					evnt.EndUpdate();
					if (saveToFolder)
					{
						// An item already in a physical folder is moved when another folder is
						// chosen; an item not stored yet is added to the selected folder.
						if (evnt.Folder.IsPhysical)
						{
							if (folder != stripButtonEventFolders_Folder.SelectedFolder && stripButtonEventFolders_Folder.SelectedFolder != null)
							{
								folder.EventItems.Move(evnt, stripButtonEventFolders_Folder.SelectedFolder);
							}
						}
						else
						{
							stripButtonEventFolders_Folder.SelectedFolder?.EventItems.Add(evnt);
						}
					}
				}
				else
				{
					// The order is by wall-clock value, so 14:00 and 13:00 give a start of 13:00
					// and an end of 14:00.
					DateTime earlierDate = ((startTime < endTime) ? startTime : endTime);
					DateTime laterDate = ((startTime < endTime) ? endTime : startTime);
					if (check_General_AllDay.Checked)
					{
						startTimezone = (endTimezone = TimeZoneConvert.Floating);
					}
					// The target follows the selection, and the organizer is worked out again for
					// the new folder.
					if (folder != stripButtonEventFolders_Folder.SelectedFolder && stripButtonEventFolders_Folder.SelectedFolder != null)
					{
						folder = stripButtonEventFolders_Folder.SelectedFolder;
						if (organizer != null)
						{
							SetNewOrganizer();
						}
					}
					if (folder?.Account is CalDavAccount)
					{
						attendees = attendees.Select((Attendee a) => a.WithScheduleAgent(ScheduleAgent.Client)).ToList();
					}
					ScheduleClass schedClass = ((stripButtonEventFolders_Folder.SelectedFolder?.Account is GdataCalendarAccount) ? ((combo_Google_Visibility.SelectedIndex == 0) ? new ScheduleClass(StandardScheduleClass.Public) : ((combo_Google_Visibility.SelectedIndex == 1) ? new ScheduleClass(StandardScheduleClass.Private) : new ScheduleClass(StandardScheduleClass.Confidential))) : (check_General_Private.Checked ? new ScheduleClass(StandardScheduleClass.Confidential) : new ScheduleClass(StandardScheduleClass.Private)));
					// Each end of the event gets its wall-clock time, its UTC time and its zone.
					// The organizer name is empty and the address is null unless scheduling was
					// edited.
					IEvent newEvent = new EventComposer(null, null, DateTime.UtcNow, DateTime.SpecifyKind(earlierDate, DateTimeKind.Unspecified), TimeZoneConvert.ConvertTimeToUtc(earlierDate, startTimezone), startTimezone, DateTime.SpecifyKind(laterDate, DateTimeKind.Unspecified), TimeZoneConvert.ConvertTimeToUtc(laterDate, endTimezone), endTimezone, ScheduleStatus.Active, text_General_Summary.Text, descriptionHtml, text_General_Location.Text, null, new List<string>(Enumerable.Where(combo_General_Category.AllSelectedItems, (string i) => i != null).Cast<string>()), attendees, SchedulingChanged ? ((organizer != null) ? organizer.DisplayName : string.Empty) : string.Empty, (SchedulingChanged && organizer != null) ? organizer.AttendeeAddress : null, schedClass, scheduleTransparency, combo_General_Reminder.SelectedAdvance, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, startTimezone, null)
					{
						OrganizerSentBy = organizer?.SentBy
					};
					try
					{
						controlAttachments.SaveAttachments(newEvent);
					}
					catch
					{
						MessageBox.Show(this, Resources.UI.Forms.OneOrMoreAttachmentEvent, Resources.UI.Forms.AttachmentOpeningFailed, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
					EventItem newEventItem = new EventItem(newEvent);
					newEventItem.Flags |= ScheduleObjectFlags.ScheduleObject;
					// From here on the caller's reference holds the new item, even if a later
					// check returns early.
					evnt = newEventItem;
					if (editRecurrence && comboRecurrence.Changed)
					{
						comboRecurrence.SaveRecurrenceRule(newEventItem.Recurrence, startTimezone);
					}
					if (editRecurrence && evnt.Recurrence.Frequency != RecurrenceFrequency.None && evnt.Recurrence.Until > DateTime.MinValue && evnt.Recurrence.Until < TimeZoneConvert.ConvertTimeToUtc(evnt.Start, startTimezone))
					{
						MessageBox.Show(this, Resources.UI.Forms.EventRecurrenceUntilBeforeStart, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
					if (!ScheduleOnlineMeeting(newEventItem, folder))
					{
						return;
					}
					// If the add fails, a partly stored item, one that already got a nonzero Oid,
					// is removed. evnt is cleared, and Changed is set to true so the finally block
					// reattaches the callbacks and the form stays unsaved.
					try
					{
						if (saveToFolder)
						{
							folder.EventItems.Add(newEventItem);
						}
					}
					catch (Exception ex) when (ex is OperationException || ex is IOException)
					{
						evnt = null;
						if (newEventItem.DataObject.Oid != 0)
						{
							folder.EventItems.Remove(newEventItem);
						}
						MessageBox.Show(this, ex.Message, Resources.UI.Controls_base.ItemSavingFailed, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						Changed = true;
						return;
					}
				}
			}
			else if (displayMode == DisplayMode.Attendee)
			{
				// In Attendee mode the only folder check is for a deleted target.
				if (saveToFolder && (stripButtonEventFolders_Folder.SelectedFolder?.IsGhost).GetValueOrDefault())
				{
					MessageBox.Show(this, Resources.UI_base.CannotSaveItemIntoSpecifiedFolder, Resources.UI.Forms.FolderHasBeenDeleted, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					stripButtonEventFolders_Folder.SelectedFolder = ((folder != null && folder.IsPhysical) ? folder : UIUtils.GetDefaultFolderCalendar());
					return;
				}
				else
				{
					evnt.BeginUpdate();
					// Times and zones are written only for non-occurrence items, with the same
					// empty-date and UTC-order rules as in Default mode.
					if (evnt.Type != RecurringItemType.Occurrence)
					{
						DateTime startTime = DateTime.SpecifyKind(Start, DateTimeKind.Unspecified);
						if (startTime == DateTimePicker.MinimumDateTime)
						{
							startTime = default(DateTime);
						}
						DateTime endTime = DateTime.SpecifyKind(End, DateTimeKind.Unspecified);
						if (endTime == DateTimePicker.MinimumDateTime)
						{
							endTime = default(DateTime);
						}
						TimeZoneInfo startTimezone = StartTimezone;
						TimeZoneInfo endTimezone = EndTimezone;
						if (startTime != default(DateTime) && endTime != default(DateTime) && TimeZoneConvert.ConvertTimeToTimeZone(startTimezone, startTime, TimeZoneInfo.Utc) > TimeZoneConvert.ConvertTimeToTimeZone(endTimezone, endTime, TimeZoneInfo.Utc))
						{
							MessageBox.Show(this, Resources.UI_base.TheEndDateYouEnteredOccurs, System.Windows.Forms.Application.ProductName ?? string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							return;
						}
						bool wasAllDay = evnt.IsAllDay();
						if (check_General_AllDay.Checked && wasAllDay != check_General_AllDay.Checked)
						{
							startTimezone = (endTimezone = TimeZoneConvert.Floating);
						}
						evnt.StartTimeZone = startTimezone;
						evnt.EndTimeZone = endTimezone;
						evnt.Start = startTime;
						evnt.End = endTime;
					}
					// The user's attendee entry is rebuilt with the chosen participation status. A
					// sent-by address is added when the event resolves the user as this attendee
					// and an owner is found.
					Attendee updatedAttendee = attendee.WithPartStatus(new AttendeePartStatus(combo_ReadOnly_ParticipationStatus.Status));
					if (evnt.GetScheduleUserRole(out var owner, out var user) == ScheduleUserRole.Attendee && object.Equals(user, attendee) && owner != null)
					{
						updatedAttendee = updatedAttendee.WithSentBy(owner.SentByAddress);
					}
					evnt.ReminderAdvance = combo_General_Reminder.SelectedAdvance;
					evnt.CategoryNames.Clear();
					foreach (string categoryName in Enumerable.Where(combo_General_Category.AllSelectedItems, (string i) => i != null).Cast<string>())
					{
						evnt.CategoryNames.Add(categoryName);
					}
					evnt.Transparency = ShowAsIndexToTransparency(combo_General_ShowAs.SelectedIndex);
					evnt.Class = (check_General_Private.Checked ? new ScheduleClass(StandardScheduleClass.Confidential) : new ScheduleClass(StandardScheduleClass.Private));
					// Removing and then adding swaps the old entry for the updated one.
					evnt.Attendees.Remove(attendee);
					evnt.Attendees.Add(updatedAttendee);
					evnt.EndUpdate();
					if (saveToFolder)
					{
						// Declining an invitation that still needed action removes the event from
						// the folder instead of keeping it.
						if (attendee.PartStatus.PartStatus == StandardAttendeePartStatus.NeedsAction && updatedAttendee.PartStatus.PartStatus == StandardAttendeePartStatus.Declined)
						{
							folder.EventItems.Remove(evnt);
						}
						else if (evnt.Folder.IsPhysical && folder != stripButtonEventFolders_Folder.SelectedFolder)
						{
							if (stripButtonEventFolders_Folder.SelectedFolder != null)
							{
								folder.EventItems.Move(evnt, stripButtonEventFolders_Folder.SelectedFolder);
							}
							else
							{
								stripButtonEventFolders_Folder.SelectedFolder?.EventItems.Add(evnt);
							}
						}
					}
				}
			}
			if (saveToFolder)
			{
				// Only a folder save marks the form as unchanged; a save that does not target a
				// folder leaves Changed as it was.
				Changed = false;
			}
		}
		catch (OperationException ex)
		{
			// Storage errors end the save here, so neither ItemSaved nor onSuccess runs.
			MessageBox.Show(ex.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return;
		}
		finally
		{
			if (Changed & saveToFolder)
			{
				AttachFolderCallbacks();
			}
		}
		if (saveToFolder)
		{
			// ItemSaved is raised only for folder saves, before the caller's callback runs.
			this.ItemSaved?.Invoke(this, EventArgs.Empty);
		}
		onSuccess(evnt);
	}
}
