/*
 * Puts contacts on the clipboard or into a drag as vCard file descriptors, a typed list, a
 * readable text summary and the category names of the source folder. It also turns such payloads,
 * file drops or file promises back into contacts in a target folder. PasteFromDataObject prefers
 * the typed list and moves or copies those contacts grouped by their own folder. Otherwise it
 * hands dropped files to Import, which keeps only vCard files and runs the import in a modal
 * progress dialog. PasteFromClipboard drives the same path from the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MailClient.Contact;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Contact;
using MailClient.Storage.Contact.Data;
using MailClient.Streams;
using MailClient.UI.Forms;
using MailClient.UI.Importers;
using MailClient.VObject;
using MessageBox = MailClient.Common.UI.MessageBox;

namespace MailClient.UI.DataObjects;

public class ContactDataObject : BaseDataObject
{
    public ContactDataObject(IEnumerable<IContact> items, Folder sourceFolder)
    {
        List<FileDescriptor> descriptors = new List<FileDescriptor>();
        // The foreach casts each item to ContactItem, so any other IContact here throws
        // InvalidCastException.
        foreach (ContactItem item in items)
        {
            var itemCopy = item;
            // The vCard text is composed only when a receiver asks for the stream, not when the
            // payload is built.
            FileDescriptor fd = new FileDescriptor
            {
                Name = item.Caption + ".vcf",
                GetStream = () => new ScatteredMemoryStream(Encoding.UTF8.GetBytes(itemCopy.Card.Compose()))
            };
            descriptors.Add(fd);
        };
            
        SetData(descriptors.ToArray());
        // GetContacts and PasteFromDataObject read the contacts back under this name.
        SetData("ContactItems", new List<IContact>(items));

        StringBuilder sb = new StringBuilder();
        foreach (ContactItem item in items)
        {
            sb.AppendLine(item.Caption);
            if (!string.IsNullOrEmpty(item.Organization))
                sb.AppendLine(item.Organization);
            if (item.PrimaryEmail != null)
                sb.AppendLine(item.PrimaryEmail.Email.ToString());
            sb.AppendLine();
        }
        SetText(sb.ToString());

        // Category names are recorded so that a move in PasteFromDataObject can pass them on; the
        // folder's own name and those of its query folders go under two separate formats.
        if (sourceFolder != null)
        {
            if (sourceFolder.AssociatedCategoryName != null)
                SetData("CategoryName", sourceFolder.AssociatedCategoryName);
            if (sourceFolder.QueryTextAndFolders?.Folders != null)
            {
                string[] folderCategories = sourceFolder.QueryTextAndFolders.Folders.Where(f => f.AssociatedCategoryName != null).Select(f => f.AssociatedCategoryName).ToArray();
                if (folderCategories.Length > 0)
                    SetData("CategoryNames", folderCategories);
            }
        }

        SetDragAndDropImage(Resources_MultiResImages.User_outline_32);
    }

    public static ContactDataObject Create<TItem>(IEnumerable<TItem> items, Folder sourceFolder) where TItem : IContact
    {
        // Materializes the sequence once, so the constructor's several passes all see the same
        // items.
        List<IContact> tmpItems = new List<IContact>();
        foreach (TItem item in items)
            tmpItems.Add(item);

        return new ContactDataObject(tmpItems, sourceFolder);
    }

    public static bool IsContactDataObject(IDataObject dataObject)
    {
        return IsContactDataObject(dataObject, true);
    }

    public static bool IsContactDataObject(IDataObject dataObject, bool includeFile)
    {
        if (dataObject.GetDataPresent("ContactItems"))
            return true;
        if (includeFile)
        {
            // With includeFile, any file drop or promise counts, even for non-vCard files; Import
            // filters them later.
            if (dataObject.GetDataPresent("FileDrop") || FileDataObject.IsFilePromise(dataObject))
                return true;
        }
        return false;
    }

    public static ItemType GetCompatibleItemTypes(IDataObject dataObject)
    {
        if (IsContactDataObject(dataObject))
            return ItemType.Contact;
        return ItemType.None;
    }

    public static IEnumerable<IContact> GetContacts(IDataObject dataObject)
    {
        // Iterates lazily; pseudo items are skipped, while contacts that are not ContactItem are
        // returned as they are.
        if (dataObject.GetData("ContactItems") is List<IContact> items)
        {
            foreach (IContact i in items)
            {
                if (i is not ContactItem contactItem)
                    yield return i;
                else if ((contactItem.Flags & ItemFlags.IsPseudoItem) == 0)
                    yield return i;
            }
        }
    }

    public static DragDropEffects PasteFromDataObject(IDataObject dataObject, Folder folder)
    {
        // Only contact folders that are physical or category folders accept a paste.
        if ((folder.Type & ItemType.Contact) == 0 || !folder.IsPhysicalOrCategory)
            return DragDropEffects.None;

        if (dataObject.GetData("ContactItems") is List<IContact> contacts)
        {
            List<string> categoryNames = new List<string>();
            if (dataObject.GetData("CategoryNames") is string[] catNames)
                categoryNames.AddRange(catNames);
            if (dataObject.GetData("CategoryName") is string catName)
                categoryNames.Add(catName);

            object preferredDropEffectObject = dataObject.GetData("Preferred DropEffect"); // not available when copy and pasting
            DragDropEffects effect = DragDropEffects.Copy;
            if (preferredDropEffectObject != null)
            {
                // The stream holds the effect as a 32-bit integer; any value other than Copy or
                // Move stops the paste.
                System.IO.BinaryReader br = new System.IO.BinaryReader((System.IO.MemoryStream)preferredDropEffectObject);
                effect = (DragDropEffects)br.ReadInt32();
            }
            if (effect != DragDropEffects.Copy && effect != DragDropEffects.Move)
                return DragDropEffects.None;

            try
            {
                FormLongOperation.InitOperation(effect == DragDropEffects.Move ? Resources.UI.Contact.MovingContacts : Resources.UI.Contact.CopyingContacts, (cancellationToken) =>
                {
                    List<ContactItem> itemsToProcess = new List<ContactItem>(contacts.Count);
                    List<ContactItem> itemsToAdd = new List<ContactItem>();
                    foreach (IContact item in contacts)
                    {
                        // Contacts from outside the store are wrapped and added as new items,
                        // while stored ones are moved or copied by their own folder's collection,
                        // grouped by that folder.
                        if (item is not ContactItem contactItem)
                            itemsToAdd.Add(new ContactItem(item));
                        else if ((contactItem.Flags & ItemFlags.IsPseudoItem) == 0)
                            itemsToProcess.Add(contactItem);
                    }
                    if (itemsToProcess.Count > 0)
                    {
                        // Only a move hands over the source folder's category names; a copy passes
                        // none.
                        if (effect == DragDropEffects.Move)
                            itemsToProcess.GroupBy(i => i.Folder).ToList().ForEach(g => g.Key.ContactItems.MoveRange(g, folder, cancellationToken, categoryNames));
                        else
                            itemsToProcess.GroupBy(i => i.Folder).ToList().ForEach(g => g.Key.ContactItems.CopyRange(g, folder, cancellationToken, null));
                    }
                    if (itemsToAdd.Count > 0)
                        folder.ContactItems.AddRange(itemsToAdd, cancellationToken);
                });
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                // An OperationException raised inside the long operation arrives wrapped in
                // TargetInvocationException and is shown as a warning, after which the effect is
                // still returned; any other inner exception is rethrown.
                if (e.InnerException is OperationException operationException)
                    MessageBox.Show(operationException.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else
                    throw;
            }

            return effect;
        }
        else if (dataObject.GetDataPresent("FileDrop"))
        {
            string[] fileNames = dataObject.GetData("FileDrop") as string[];
            if (fileNames != null)
                Import(folder, fileNames);
            // Copy is reported even when none of the files turns out to be a vCard.
            return DragDropEffects.Copy;
        }
        else if (FileDataObject.IsFilePromise(dataObject))
        {
            // Each promised file is imported on its own as it is received.
            FileDataObject.ReceivePromisedFiles(dataObject, (file) => { Import(folder, new[] { file }); });
            return DragDropEffects.Copy;
        }
        return DragDropEffects.None;
    }

    public static void Import(Folder folder, string[] fileNames)
    {
        List<string> vcardFiles = new List<string>();
        foreach (string fileName in fileNames)
        {
            // Files are kept by the type UIUtils reports for their name; if none qualify, no
            // dialog is shown.
            if (UIUtils.GetItemType(fileName) == UIUtils.FileItemType.VCard)
                vcardFiles.Add(fileName);
        }
        if (vcardFiles.Any())
        {
            MailClient.Import.Vcf.VcfImport vcfImport = new MailClient.Import.Vcf.VcfImport(vcardFiles);
            ImporterJob importerJob = new ImporterJob(Resources.UI_base.Import, vcfImport, new DesktopUIImportTarget(new MailClient.Import.ImportTargetFolder(folder)));
            using (MailClient.UI.Forms.formProgress fp = new MailClient.UI.Forms.formProgress(importerJob.Name, new MailClient.UI.Forms.formProgress.DoWorkHandler(importerJob.ImportDataWorker), true))
            {
                fp.ShowDialog();
            }
        }
    }
    
    public static void PasteFromClipboard(Folder folder)
    {
        IDataObject dataObject = GetClipboardDataObject();
        if (dataObject != null)
        {
            // Only a move clears the clipboard, so the moved contacts can't be moved again by a
            // later paste; a paste without Preferred DropEffect is a copy and leaves the clipboard
            // as it is.
            if (PasteFromDataObject(dataObject, folder) == DragDropEffects.Move)
            {
                try
                {
                    // An ExternalException, thrown when the clipboard can't be accessed, is
                    // ignored and the paste still counts as done.
                    Clipboard.Clear();
                }
                catch (System.Runtime.InteropServices.ExternalException) {}
            }
        }
    }
}
