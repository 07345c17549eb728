/*
 * Holds the task form's shared list of open forms paired with their task items, its focus and mode
 * enums, and thin handlers that pass folder moves, copies and drag events on to shared methods.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Task;

namespace MailClient.UI.Forms;

public partial class formTask : BorderlessBaseFormWithToolbar
{
	/// <summary>
	/// Static, so every formTask instance shares this one list.
	/// </summary>
	private static readonly List<KeyValuePair<TaskItem, formTask>> openedTaskForms = [];

	public enum FocusedUIItem
	{
		Unset,
		Description,
		Attendees,
		Subject,
		Notes,
		Assign,
		Location,
		Recurrence,
		Reminder
	}

	private enum FormMode
	{
		Simple,
		Advanced
	}

	private void MoveToFolder(Folder f)
	{
		// MoveToFolder passes true and CopyToFolder passes false to the same method.
		this.MoveOrCopyToFolder(f, true);
	}

	private void CopyToFolder(Folder f)
	{
		this.MoveOrCopyToFolder(f, false);
	}

	private void OnFormDragEnter(object? sender, DragEventArgs e)
	{
		this.OnDragEnter(e);
	}

	private void OnFormDragDrop(object? sender, DragEventArgs e)
	{
		this.OnDragDrop(e);
	}
}
