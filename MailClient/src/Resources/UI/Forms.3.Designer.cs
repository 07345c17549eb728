namespace MailClient.Resources.UI {
    using System;
    
    
    internal partial class Forms {
        
		internal static string ExceptWhenTheMessageHas {
            get {
                return ResourceManager.GetString("ExceptWhenTheMessageHas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to if the message does not have Web address described as {0}.
        /// </summary>
        internal static string ExceptWithAHrefWizardRule10 {
            get {
                return ResourceManager.GetString("ExceptWithAHrefWizardRule10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to if the message does not have Web address described as {0}.
        /// </summary>
        internal static string ExceptWithAHrefWizardRule2 {
            get {
                return ResourceManager.GetString("ExceptWithAHrefWizardRule2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to if the message does not have Web address described as {0}.
        /// </summary>
        internal static string ExceptWithAHrefWizardRule4 {
            get {
                return ResourceManager.GetString("ExceptWithAHrefWizardRule4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to if the message does not have Web address described as {0}.
        /// </summary>
        internal static string ExceptWithAHrefWizardRule6 {
            get {
                return ResourceManager.GetString("ExceptWithAHrefWizardRule6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to if the message does not have Web address described as {0}.
        /// </summary>
        internal static string ExceptWithAHrefWizardRule8 {
            get {
                return ResourceManager.GetString("ExceptWithAHrefWizardRule8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Execute rule.
        /// </summary>
        internal static string ExecuteRule {
            get {
                return ResourceManager.GetString("ExecuteRule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exit.
        /// </summary>
        internal static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expiration date:.
        /// </summary>
        internal static string ExpirationDate {
            get {
                return ResourceManager.GetString("ExpirationDate", resourceCulture);
            }
        }
        
		
        internal static string ExportTitle {
            get {
                return ResourceManager.GetString("ExportTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File does not exist. Do you want to create it?.
        /// </summary>
        internal static string FileDoesNotExistDoYouWantToCreate {
            get {
                return ResourceManager.GetString("FileDoesNotExistDoYouWantToCreate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File has already been added to attachments.
        /// </summary>
        internal static string FileHasAlreadyBeenAddedToAttachments {
            get {
                return ResourceManager.GetString("FileHasAlreadyBeenAddedToAttachments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shareable link.
        /// </summary>
        internal static string FileInCloudStorageShareableLink {
            get {
                return ResourceManager.GetString("FileInCloudStorageShareableLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recipients will also be able to access the file if they use another addess stated in the &quot;Cc&quot; field. Do you want to insert shareable link to recipients&apos; message?.
        /// </summary>
        internal static string FileInCloudStorageShareableLinkDescription {
            get {
                return ResourceManager.GetString("FileInCloudStorageShareableLinkDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shareable link could not be created. The file was not uploaded. For security reasons, files can be attached as the link only..
        /// </summary>
        internal static string FileInCloudStorageShareableLinkFailedToCreate {
            get {
                return ResourceManager.GetString("FileInCloudStorageShareableLinkFailedToCreate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filename:.
        /// </summary>
        internal static string Filename {
            get {
                return ResourceManager.GetString("Filename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File not found.
        /// </summary>
        internal static string FileNotFound {
            get {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File &quot;{0}&quot; was not found. Please check if the file exists.
        /// </summary>
        internal static string FileNotFoundCheckIfExists {
            get {
                return ResourceManager.GetString("FileNotFoundCheckIfExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finish.
        /// </summary>
        internal static string Finish {
            get {
                return ResourceManager.GetString("Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First 4-day week.
        /// </summary>
        internal static string First4DayWeek {
            get {
                return ResourceManager.GetString("First4DayWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First full week.
        /// </summary>
        internal static string FirstFullWeek {
            get {
                return ResourceManager.GetString("FirstFullWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder.
        /// </summary>
        internal static string Folder {
            get {
                return ResourceManager.GetString("Folder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder has been deleted..
        /// </summary>
        internal static string FolderHasBeenDeleted {
            get {
                return ResourceManager.GetString("FolderHasBeenDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder wasn&apos;t synchronized.
        /// </summary>
        internal static string FolderWasntSynchronized {
            get {
                return ResourceManager.GetString("FolderWasntSynchronized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder &quot;{0}&quot; ({1} items).
        /// </summary>
        internal static string FolderWithItemsCount {
            get {
                return ResourceManager.GetString("FolderWithItemsCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder &quot;{0}&quot; ({1} of {2} items).
        /// </summary>
        internal static string FolderWithItemsCountUnread {
            get {
                return ResourceManager.GetString("FolderWithItemsCountUnread", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Font is not True Type. Only True Type fonts are supported.
        /// </summary>
        internal static string FontNotTrueType {
            get {
                return ResourceManager.GetString("FontNotTrueType", resourceCulture);
            }
        }

		/// <summary>
        ///   Looks up a localized string similar to Font is not True Type.
        /// </summary>
        internal static string FontNotTrueTypeCaption {
            get {
                return ResourceManager.GetString("FontNotTrueTypeCaption", resourceCulture);
            }
        }

		/// <summary>
        ///   Looks up a localized string similar to Font size too large..
        /// </summary>
        internal static string FontSizeTooLarge {
            get {
                return ResourceManager.GetString("FontSizeTooLarge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For 5 minutes.
        /// </summary>
        internal static string For5Minutes {
            get {
                return ResourceManager.GetString("For5Minutes", resourceCulture);
            }
        }

		internal static string formAccountLoggingOut {
            get {
                return ResourceManager.GetString("formAccountLoggingOut", resourceCulture);
            }
        }

		internal static string formAccountLogoutFailed {
            get {
                return ResourceManager.GetString("formAccountLogoutFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _Generate categories.
        /// </summary>
        internal static string FormAILabelGenerate {
            get {
                return ResourceManager.GetString("FormAILabelGenerate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Don&apos;t _generate categories.
        /// </summary>
        internal static string FormAILabelNonGenerate {
            get {
                return ResourceManager.GetString("FormAILabelNonGenerate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Start.
        /// </summary>
        internal static string FormAIStripButtonStartStopStart {
            get {
                return ResourceManager.GetString("FormAIStripButtonStartStopStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sto&amp;p.
        /// </summary>
        internal static string FormAIStripButtonStartStopStop {
            get {
                return ResourceManager.GetString("FormAIStripButtonStartStopStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure that you want to close the client?.
        /// </summary>
        internal static string FormApplicationClosing_ConfirmClose {
            get {
                return ResourceManager.GetString("FormApplicationClosing_ConfirmClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to wait until the message is sent?.
        /// </summary>
        internal static string FormApplicationClosing_MessagesToSentMessage {
            get {
                return ResourceManager.GetString("FormApplicationClosing_MessagesToSentMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application will close without waiting until all messages are sent.
        /// </summary>
        internal static string FormApplicationClosing_MessagesToSentNoConfirm {
            get {
                return ResourceManager.GetString("FormApplicationClosing_MessagesToSentNoConfirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sending messages.
        /// </summary>
        internal static string FormApplicationClosing_MessagesToSentTitle {
            get {
                return ResourceManager.GetString("FormApplicationClosing_MessagesToSentTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you also want to close the client?.
        /// </summary>
        internal static string FormApplicationClosing_MessagesWereSentMessage {
            get {
                return ResourceManager.GetString("FormApplicationClosing_MessagesWereSentMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All messages have been sent..
        /// </summary>
        internal static string FormApplicationClosing_MessagesWereSentNoCountdown {
            get {
                return ResourceManager.GetString("FormApplicationClosing_MessagesWereSentNoCountdown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to wait until the message is sent?.
        /// </summary>
        internal static string FormApplicationClosing_MessageToSentMessage {
            get {
                return ResourceManager.GetString("FormApplicationClosing_MessageToSentMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sending message.
        /// </summary>
        internal static string FormApplicationClosing_MessageToSentTitle {
            get {
                return ResourceManager.GetString("FormApplicationClosing_MessageToSentTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you also want to close the client?.
        /// </summary>
        internal static string FormApplicationClosing_MessageWasSentMessage {
            get {
                return ResourceManager.GetString("FormApplicationClosing_MessageWasSentMessage", resourceCulture);
            }
        }

		/// <summary>
        ///   Looks up a localized string similar to Message has been sent..
        /// </summary>
        internal static string FormApplicationClosing_MessageWasSentNoCountdown {
            get {
                return ResourceManager.GetString("FormApplicationClosing_MessageWasSentNoCountdown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sending of the message failed because you are not conneceted. Do you still want to close the client?.
        /// </summary>
        internal static string FormApplicationClosing_SendFailed {
            get {
                return ResourceManager.GetString("FormApplicationClosing_SendFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close anyway.
        /// </summary>
        internal static string FormApplicationClosing_SendFailedCloseAnyway {
            get {
                return ResourceManager.GetString("FormApplicationClosing_SendFailedCloseAnyway", resourceCulture);
            }
        }

		/// <summary>
        ///   Looks up a localized string similar to Sending all messages.
        /// </summary>
        internal static string FormApplicationClosing_SendingAllMessagesLOSTitle {
            get {
                return ResourceManager.GetString("FormApplicationClosing_SendingAllMessagesLOSTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you also want to send these messages?.
        /// </summary>
        internal static string FormApplicationClosing_SendLaterMessageOfThoseScheduled {
            get {
                return ResourceManager.GetString("FormApplicationClosing_SendLaterMessageOfThoseScheduled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message {0} is scheduled to be sent on {1}.
        /// </summary>
        internal static string FormApplicationClosing_SendLaterMessageScheduled {
            get {
                return ResourceManager.GetString("FormApplicationClosing_SendLaterMessageScheduled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you also want to send these messages?.
        /// </summary>
        internal static string FormApplicationClosing_SendLaterMessagesOfThoseScheduled {
            get {
                return ResourceManager.GetString("FormApplicationClosing_SendLaterMessagesOfThoseScheduled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are {0} messages which are scheduled to be sent. {1} message will be sent on {2}. {3} message on {4}..
        /// </summary>
        internal static string FormApplicationClosing_SendLaterMessagesScheduled {
            get {
                return ResourceManager.GetString("FormApplicationClosing_SendLaterMessagesScheduled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If you close the client, these messages will not be sent..
        /// </summary>
        internal static string FormApplicationClosing_SendLaterMessagesStillScheduled {
            get {
                return ResourceManager.GetString("FormApplicationClosing_SendLaterMessagesStillScheduled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If you close the client, this message will not be sent..
        /// </summary>
        internal static string FormApplicationClosing_SendLaterMessageStillScheduled {
            get {
                return ResourceManager.GetString("FormApplicationClosing_SendLaterMessageStillScheduled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wait.
        /// </summary>
        internal static string FormApplicationClosing_YesCountdownButton {
            get {
                return ResourceManager.GetString("FormApplicationClosing_YesCountdownButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        internal static string FormatGeneral {
            get {
                return ResourceManager.GetString("FormatGeneral", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export certificate.
        /// </summary>
        internal static string FormCertificateExportCaption {
            get {
                return ResourceManager.GetString("FormCertificateExportCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You choose from two options based on what you intend to use the certificate for:.
        /// </summary>
        internal static string FormCertificateExportDescription1 {
            get {
                return ResourceManager.GetString("FormCertificateExportDescription1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export options.
        /// </summary>
        internal static string FormCertificateExportDescription2 {
            get {
                return ResourceManager.GetString("FormCertificateExportDescription2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Certificate Export Account.
        /// </summary>
        internal static string FormCertificateExportTitle {
            get {
                return ResourceManager.GetString("FormCertificateExportTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export certificate to file.
        /// </summary>
        internal static string FormCertificateExportTitle1 {
            get {
                return ResourceManager.GetString("FormCertificateExportTitle1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export certificate to be uploaded to directory service.
        /// </summary>
        internal static string FormCertificateExportTitle2 {
            get {
                return ResourceManager.GetString("FormCertificateExportTitle2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SnoozeLabelText.
        /// </summary>
        internal static string formDateTimeSelectChatSnoozeLabelText {
            get {
                return ResourceManager.GetString("formDateTimeSelectChatSnoozeLabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to chatSnoozeTitle.
        /// </summary>
        internal static string formDateTimeSelectChatSnoozeTitle {
            get {
                return ResourceManager.GetString("formDateTimeSelectChatSnoozeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cloud attachment expiration.
        /// </summary>
        internal static string formDateTimeSelectCloudAttachmentExpirationLabelText {
            get {
                return ResourceManager.GetString("formDateTimeSelectCloudAttachmentExpirationLabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cloud attachment expiration.
        /// </summary>
        internal static string formDateTimeSelectCloudAttachmentExpirationTitle {
            get {
                return ResourceManager.GetString("formDateTimeSelectCloudAttachmentExpirationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CustomReminderLabelText.
        /// </summary>
        internal static string formDateTimeSelectCustomReminderLabelText {
            get {
                return ResourceManager.GetString("formDateTimeSelectCustomReminderLabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CustomReminderTitle.
        /// </summary>
        internal static string formDateTimeSelectCustomReminderTitle {
            get {
                return ResourceManager.GetString("formDateTimeSelectCustomReminderTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delay send.
        /// </summary>
        internal static string formDateTimeSelectDelayedSendLabelText {
            get {
                return ResourceManager.GetString("formDateTimeSelectDelayedSendLabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delay send.
        /// </summary>
        internal static string formDateTimeSelectDelayedSendTitle {
            get {
                return ResourceManager.GetString("formDateTimeSelectDelayedSendTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SnoozeLabelText.
        /// </summary>
        internal static string formDateTimeSelectSnoozeLabelText {
            get {
                return ResourceManager.GetString("formDateTimeSelectSnoozeLabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SnoozeTitle.
        /// </summary>
        internal static string formDateTimeSelectSnoozeTitle {
            get {
                return ResourceManager.GetString("formDateTimeSelectSnoozeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If message is not replied until:.
        /// </summary>
        internal static string formDateTimeSelectWatchForReplyNotifyWhenNotRepliedLabelText {
            get {
                return ResourceManager.GetString("formDateTimeSelectWatchForReplyNotifyWhenNotRepliedLabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reminder.
        /// </summary>
        internal static string formDateTimeSelectWatchForReplyNotifyWhenNotRepliedTitle {
            get {
                return ResourceManager.GetString("formDateTimeSelectWatchForReplyNotifyWhenNotRepliedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changing the event folder will move all event messages to the selected folder. Do you want to change folder?.
        /// </summary>
        internal static string FormEventAttendeeChangeFolderWarningCaption {
            get {
                return ResourceManager.GetString("FormEventAttendeeChangeFolderWarningCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changing the event folder will move all event messages to the selected folder. To restore event messages, manually move messages to the Inbox folder.
        ///Any updates to the event will then be delivered to the new folder..
        /// </summary>
        internal static string FormEventAttendeeChangeFolderWarningText {
            get {
                return ResourceManager.GetString("FormEventAttendeeChangeFolderWarningText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link:.
        /// </summary>
        internal static string FormEventOnlineLinkLabelText {
            get {
                return ResourceManager.GetString("FormEventOnlineLinkLabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A link to an online meeting will be created under the attendees list..
        /// </summary>
        internal static string FormEventOnlineMeetingDescriptionText {
            get {
                return ResourceManager.GetString("FormEventOnlineMeetingDescriptionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Online meeting (Teams):.
        /// </summary>
        internal static string FormEventOnlineMeetingLabelText {
            get {
                return ResourceManager.GetString("FormEventOnlineMeetingLabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating online meeting.
        /// </summary>
        internal static string FormEventPleaseWaitOnlineMeetingTitle {
            get {
                return ResourceManager.GetString("FormEventPleaseWaitOnlineMeetingTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading profile.
        /// </summary>
        internal static string FormIMProfileLoadingProfile {
            get {
                return ResourceManager.GetString("FormIMProfileLoadingProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valid from {0} only.
        /// </summary>
        internal static string FormManageCertificatesCertificateValidFromOnly {
            get {
                return ResourceManager.GetString("FormManageCertificatesCertificateValidFromOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} - {1}.
        /// </summary>
        internal static string FormManageCertificatesCertificateValidFromTo {
            get {
                return ResourceManager.GetString("FormManageCertificatesCertificateValidFromTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If you want to use {0} PGP certificates in your client, you simply upload your PGP certificates which you plan to use on any {0} email account which the client supports..
        /// </summary>
        internal static string FormManageCertificatesKeybookSearchInfoText {
            get {
                return ResourceManager.GetString("FormManageCertificatesKeybookSearchInfoText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} PGP certificates for {1}.
        /// </summary>
        internal static string FormManageCertificatesKeybookWindowTitleWithEmail {
            get {
                return ResourceManager.GetString("FormManageCertificatesKeybookWindowTitleWithEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} – Directory service for PGP certificates.
        /// </summary>
        internal static string FormManageCertificatesLookupServiceDescription {
            get {
                return ResourceManager.GetString("FormManageCertificatesLookupServiceDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove from {0} keybook.
        /// </summary>
        internal static string FormManageCertificatesMenuTextRemoveFromEmKeybook {
            get {
                return ResourceManager.GetString("FormManageCertificatesMenuTextRemoveFromEmKeybook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove from OpenPGP.org.
        /// </summary>
        internal static string FormManageCertificatesMenuTextRemoveFromOpenPGPOrg {
            get {
                return ResourceManager.GetString("FormManageCertificatesMenuTextRemoveFromOpenPGPOrg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload to {0} keybook.
        /// </summary>
        internal static string FormManageCertificatesMenuTextUploadToEmKeybook {
            get {
                return ResourceManager.GetString("FormManageCertificatesMenuTextUploadToEmKeybook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload to OpenPGP.org.
        /// </summary>
        internal static string FormManageCertificatesMenuTextUploadToOpenPGPOrg {
            get {
                return ResourceManager.GetString("FormManageCertificatesMenuTextUploadToOpenPGPOrg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn more about directory service for PGP certificates.
        /// </summary>
        internal static string FormManageCertificatesMoreInfoAboutLookupService {
            get {
                return ResourceManager.GetString("FormManageCertificatesMoreInfoAboutLookupService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On this keybook service, you can remove only certificates uploaded from {0}..
        /// </summary>
        internal static string FormManageCertificatesRemoveFromProviderDescription {
            get {
                return ResourceManager.GetString("FormManageCertificatesRemoveFromProviderDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to remove {0} PGP certificate from {1}?.
        /// </summary>
        internal static string FormManageCertificatesRemoveFromService {
            get {
                return ResourceManager.GetString("FormManageCertificatesRemoveFromService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keybook.
        /// </summary>
        internal static string FormManageCertificatesTabTitleKeybook {
            get {
                return ResourceManager.GetString("FormManageCertificatesTabTitleKeybook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to upload {0} PGP certificate to {1}?.
        /// </summary>
        internal static string FormManageCertificatesUploadToService {
            get {
                return ResourceManager.GetString("FormManageCertificatesUploadToService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Would you like to schedule one-time meeting or re-occuring meeting..
        /// </summary>
        internal static string FormMeetingTypeCaption {
            get {
                return ResourceManager.GetString("FormMeetingTypeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One-time meeting is scheduled for specified day.
        /// </summary>
        internal static string FormMeetingTypeOptionDescription1 {
            get {
                return ResourceManager.GetString("FormMeetingTypeOptionDescription1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Re-occuring meeting is scheduled within specified date range and follows specified pattern.
        /// </summary>
        internal static string FormMeetingTypeOptionDescription2 {
            get {
                return ResourceManager.GetString("FormMeetingTypeOptionDescription2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One-time meeting.
        /// </summary>
        internal static string FormMeetingTypeOptionTitle1 {
            get {
                return ResourceManager.GetString("FormMeetingTypeOptionTitle1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Re-occuring meeting.
        /// </summary>
        internal static string FormMeetingTypeOptionTitle2 {
            get {
                return ResourceManager.GetString("FormMeetingTypeOptionTitle2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select meeting type.
        /// </summary>
        internal static string FormMeetingTypeTitle {
            get {
                return ResourceManager.GetString("FormMeetingTypeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage profiles.
        /// </summary>
        internal static string FormProfileManagerTitle {
            get {
                return ResourceManager.GetString("FormProfileManagerTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to delete all selected quick actions?.
        /// </summary>
        internal static string formQuickActionManagerDeleteAllSelectedQuickActionsDescription {
            get {
                return ResourceManager.GetString("formQuickActionManagerDeleteAllSelectedQuickActionsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete all selected quick actions.
        /// </summary>
        internal static string formQuickActionManagerDeleteAllSelectedQuickActionsTitle {
            get {
                return ResourceManager.GetString("formQuickActionManagerDeleteAllSelectedQuickActionsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select folder.
        /// </summary>
        internal static string formRecoverEmailsSelectFolder {
            get {
                return ResourceManager.GetString("formRecoverEmailsSelectFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to delete all selected rules?.
        /// </summary>
        internal static string formRuleManagerDeleteAllLocalRulesDescription {
            get {
                return ResourceManager.GetString("formRuleManagerDeleteAllLocalRulesDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rule &apos;{0}&apos; does not have any action. Rules without any action will not be applied on incoming messages. Please add some action.
        /// </summary>
        internal static string FormRuleManagerErrorRuleHasNoAction {
            get {
                return ResourceManager.GetString("FormRuleManagerErrorRuleHasNoAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select rule type.
        /// </summary>
        internal static string FormRuleTypeCaption {
            get {
                return ResourceManager.GetString("FormRuleTypeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server rule.
        /// </summary>
        internal static string FormRuleTypeOptionTitle1 {
            get {
                return ResourceManager.GetString("FormRuleTypeOptionTitle1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Client rule.
        /// </summary>
        internal static string FormRuleTypeOptionTitle2 {
            get {
                return ResourceManager.GetString("FormRuleTypeOptionTitle2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select rule type.
        /// </summary>
        internal static string FormRuleTypeTitle {
            get {
                return ResourceManager.GetString("FormRuleTypeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected text (the same way Microsoft Copilot Assistant works).
        /// </summary>
        internal static string FormSendMailAISelectTextDescription {
            get {
                return ResourceManager.GetString("FormSendMailAISelectTextDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Perform action on {0} text.
        /// </summary>
        internal static string FormSendMailAISelectTextTitle {
            get {
                return ResourceManager.GetString("FormSendMailAISelectTextTitle", resourceCulture);
            }
        }

		/// <summary>
        ///   Looks up a localized string similar to No subject.
        /// </summary>
        internal static string formSendMailNoSubject {
            get {
                return ResourceManager.GetString("formSendMailNoSubject", resourceCulture);
            }
        }

		/// <summary>
        ///   Looks up a localized string similar to Compose.
        /// </summary>
        internal static string formSendMailTitle {
            get {
                return ResourceManager.GetString("formSendMailTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The message contains a tracking pixel. A tracking pixel is a one-pixel image inserted in the message body so that you can monitor if, and on what day and time, this message was opened..
        /// </summary>
        internal static string FormSendMailTrackingPixelDialogDescription {
            get {
                return ResourceManager.GetString("FormSendMailTrackingPixelDialogDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message contains tracking pixel.
        /// </summary>
        internal static string FormSendMailTrackingPixelDialogTitle {
            get {
                return ResourceManager.GetString("FormSendMailTrackingPixelDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For privacy and security reasons, do not send links or attachments from emails you are unsure about or if you do not trust the sender. For privacy and security reasons, do not send images from emails you are unsure about or if you do not trust the sender. External images can be used as tracking pixels, analytical data or detection of spam messages. By sending such images, recipient could receive malicious or unwanted content. Do you want to continue sending this message?.
        /// </summary>
        internal static string FormSendMailUnsafeContentDialogDescription {
            get {
                return ResourceManager.GetString("FormSendMailUnsafeContentDialogDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unsafe content is used.
        /// </summary>
        internal static string FormSendMailUnsafeContentDialogTitle {
            get {
                return ResourceManager.GetString("FormSendMailUnsafeContentDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting for AI reply generation.
        /// </summary>
        internal static string FormSendMailWaitingForAIReplyGeneration {
            get {
                return ResourceManager.GetString("FormSendMailWaitingForAIReplyGeneration", resourceCulture);
            }
        }

		/// <summary>
        ///   Looks up a localized string similar to Spell check.
        /// </summary>
        internal static string FormSpellCheckTitle {
            get {
                return ResourceManager.GetString("FormSpellCheckTitle", resourceCulture);
            }
        }

		/// <summary>
        ///   Looks up a localized string similar to Plugin trial.
        /// </summary>
        internal static string FormTrialCaption {
            get {
                return ResourceManager.GetString("FormTrialCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inform you only in case your trial is about to expire.
        /// </summary>
        internal static string FormTrialOptionDescription1 {
            get {
                return ResourceManager.GetString("FormTrialOptionDescription1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inform you in case your trial is about to expire and notify you when your trial has expired.
        /// </summary>
        internal static string FormTrialOptionDescription2 {
            get {
                return ResourceManager.GetString("FormTrialOptionDescription2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to After client start.
        /// </summary>
        internal static string FormTrialOptionTitle1 {
            get {
                return ResourceManager.GetString("FormTrialOptionTitle1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When trial is about to expire.
        /// </summary>
        internal static string FormTrialOptionTitle2 {
            get {
                return ResourceManager.GetString("FormTrialOptionTitle2", resourceCulture);
            }
        }
        
		internal static string FormTrialTitle {
            get {
                return ResourceManager.GetString("FormTrialTitle", resourceCulture);
            }
        }

		/// <summary>
        ///   Looks up a localized string similar to Forwarded message.
        /// </summary>
        internal static string ForwardedMessage {
            get {
                return ResourceManager.GetString("ForwardedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Forwarding message has failed..
        /// </summary>
        internal static string ForwardingMessageError {
            get {
                return ResourceManager.GetString("ForwardingMessageError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Forwarding messages failed. Check the logs for details..
        /// </summary>
        internal static string ForwardingMessagesError {
            get {
                return ResourceManager.GetString("ForwardingMessagesError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Too many messages.
        /// </summary>
        internal static string ForwardingTooManyMessages {
            get {
                return ResourceManager.GetString("ForwardingTooManyMessages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are more than 100 messages that you plan to forward. Do you really want to forward that many messages?.
        /// </summary>
        internal static string ForwardingTooManyMessagesWarning {
            get {
                return ResourceManager.GetString("ForwardingTooManyMessagesWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to forward it to the people or public group {0}.
        /// </summary>
        internal static string ForwardToAHrefWizardRule2 {
            get {
                return ResourceManager.GetString("ForwardToAHrefWizardRule2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to otherwise, forward it to {0}&gt;.
        /// </summary>
        internal static string ForwardToAHrefWizardRule3 {
            get {
                return ResourceManager.GetString("ForwardToAHrefWizardRule3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to apply this rule after the message arrives {0}.
        /// </summary>
        internal static string FromAHrefWizardRuleFromMemberOfGroup {
            get {
                return ResourceManager.GetString("FromAHrefWizardRuleFromMemberOfGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to from {0}.
        /// </summary>
        internal static string FromAHrefWizardRuleFromPeople2 {
            get {
                return ResourceManager.GetString("FromAHrefWizardRuleFromPeople2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Full name:.
        /// </summary>
        internal static string FullName {
            get {
                return ResourceManager.GetString("FullName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Female.
        /// </summary>
        internal static string GenderFemale {
            get {
                return ResourceManager.GetString("GenderFemale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Male.
        /// </summary>
        internal static string GenderMale {
            get {
                return ResourceManager.GetString("GenderMale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Undefined.
        /// </summary>
        internal static string GenderUnknown {
            get {
                return ResourceManager.GetString("GenderUnknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        internal static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generating PGP keypair.
        /// </summary>
        internal static string GeneratingPgpKeypair {
            get {
                return ResourceManager.GetString("GeneratingPgpKeypair", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Global.
        /// </summary>
        internal static string Global {
            get {
                return ResourceManager.GetString("Global", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Global (Unread: x).
        /// </summary>
        internal static string GlobalUnread {
            get {
                return ResourceManager.GetString("GlobalUnread", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Going offline.
        /// </summary>
        internal static string GoingOffline {
            get {
                return ResourceManager.GetString("GoingOffline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Going online.
        /// </summary>
        internal static string GoingOnline {
            get {
                return ResourceManager.GetString("GoingOnline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GPS.
        /// </summary>
        internal static string GPS {
            get {
                return ResourceManager.GetString("GPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minutes.
        /// </summary>
        internal static string GranularityMinutes {
            get {
                return ResourceManager.GetString("GranularityMinutes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Green.
        /// </summary>
        internal static string GreenTheme {
            get {
                return ResourceManager.GetString("GreenTheme", resourceCulture);
            }
        }

		/// <summary>
        ///   Looks up a localized string similar to Group or user names:.
        /// </summary>
        internal static string GroupOrUserNames {
            get {
                return ResourceManager.GetString("GroupOrUserNames", resourceCulture);
            }
        }

		/// <summary>
        ///   Looks up a localized string similar to Hash algorithm.
        /// </summary>
        internal static string HashAlgorithm {
            get {
                return ResourceManager.GetString("HashAlgorithm", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You have to specify header words which you want to search for.
        /// </summary>
        internal static string HeaderWordsMustBeSpecified3 {
            get {
                return ResourceManager.GetString("HeaderWordsMustBeSpecified3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HTML file.
        /// </summary>
        internal static string HTMLFile {
            get {
                return ResourceManager.GetString("HTMLFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Icon.
        /// </summary>
        internal static string Icon {
            get {
                return ResourceManager.GetString("Icon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IM contacts were imported! {0} contacts were merged with existing contacts in databse. Please restart the IM client..
        /// </summary>
        internal static string IM0ContactsWereMergedWithExistingContacts {
            get {
                return ResourceManager.GetString("IM0ContactsWereMergedWithExistingContacts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image download was successful..
        /// </summary>
        internal static string ImageDownloadSuccessful {
            get {
                return ResourceManager.GetString("ImageDownloadSuccessful", resourceCulture);
            }
        }

		/// <summary>
        ///   Looks up a localized string similar to Images.
        /// </summary>
        internal static string Images {
            get {
                return ResourceManager.GetString("Images", resourceCulture);
            }
        }

		internal static string ImapOptionsIgnorePathsIncludeSubfoldersColumn {
            get {
                return ResourceManager.GetString("ImapOptionsIgnorePathsIncludeSubfoldersColumn", resourceCulture);
            }
        }

		internal static string ImapOptionsIgnorePathsPathColumn {
            get {
                return ResourceManager.GetString("ImapOptionsIgnorePathsPathColumn", resourceCulture);
            }
        }

		internal static string ImapOptionsSubaccountsPathColumn {
            get {
                return ResourceManager.GetString("ImapOptionsSubaccountsPathColumn", resourceCulture);
            }
        }

		internal static string ImapOptionsSubaccountsUseSubfoldersColumn {
            get {
                return ResourceManager.GetString("ImapOptionsSubaccountsUseSubfoldersColumn", resourceCulture);
            }
        }

		/// <summary>
        ///   Looks up a localized string similar to Import.
        /// </summary>
        internal static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }

		/// <summary>
        ///   Looks up a localized string similar to Import accounts.
        /// </summary>
        internal static string ImportAccounts {
            get {
                return ResourceManager.GetString("ImportAccounts", resourceCulture);
            }
        }

		internal static string ImportedToLocalFolders {
            get {
                return ResourceManager.GetString("ImportedToLocalFolders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import folders.
        /// </summary>
        internal static string ImportFolders {
            get {
                return ResourceManager.GetString("ImportFolders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import from.
        /// </summary>
        internal static string ImportFrom {
            get {
                return ResourceManager.GetString("ImportFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load folders.
        /// </summary>
        internal static string ImportLoadFolders {
            get {
                return ResourceManager.GetString("ImportLoadFolders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import notes.
        /// </summary>
        internal static string ImportNotes {
            get {
                return ResourceManager.GetString("ImportNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port for incoming messages must be numerical..
        /// </summary>
        internal static string IncomingPortMustBeNumerical {
            get {
                return ResourceManager.GetString("IncomingPortMustBeNumerical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password is incorrect..
        /// </summary>
        internal static string IncorrectPassword {
            get {
                return ResourceManager.GetString("IncorrectPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Industry.
        /// </summary>
        internal static string IndustryTheme {
            get {
                return ResourceManager.GetString("IndustryTheme", resourceCulture);
            }
        }

		internal static string InputValidation {
            get {
                return ResourceManager.GetString("InputValidation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert signature on caret.
        /// </summary>
        internal static string InsertSignatureOnCaret {
            get {
                return ResourceManager.GetString("InsertSignatureOnCaret", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Instant messaging.
        /// </summary>
        internal static string InstantMessaging {
            get {
                return ResourceManager.GetString("InstantMessaging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insufficient rights to access the folder.
        /// </summary>
        internal static string InsufficientFolderAccessRights {
            get {
                return ResourceManager.GetString("InsufficientFolderAccessRights", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal server error..
        /// </summary>
        internal static string InternalErrorOfTheServer {
            get {
                return ResourceManager.GetString("InternalErrorOfTheServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BCC recipients have invalid format..
        /// </summary>
        internal static string InvalidBccRecipientsFormat {
            get {
                return ResourceManager.GetString("InvalidBccRecipientsFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CC recipients have invalid format..
        /// </summary>
        internal static string InvalidCcRecipientsFormat {
            get {
                return ResourceManager.GetString("InvalidCcRecipientsFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Command line parameter is invalid..
        /// </summary>
        internal static string InvalidCommandLineParameter {
            get {
                return ResourceManager.GetString("InvalidCommandLineParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database location is invalid... 
        ///&lt;p ref=&quot;MustBeAbsolutePath&quot;&gt;&lt;c&gt;Database location is relative path and it is not allowed in client configuration. Please specify the absolute path.&lt;/c&gt;&lt;/p&gt;.
        /// </summary>
        internal static string InvalidDatabaseLocation {
            get {
                return ResourceManager.GetString("InvalidDatabaseLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Day of the month is invalid. It must be between 1 and {0}..
        /// </summary>
        internal static string InvalidDayOfMonthNumber {
            get {
                return ResourceManager.GetString("InvalidDayOfMonthNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Day of the month is invalid. It must be between 1 and 28..
        /// </summary>
        internal static string InvalidDayOfMonthNumber2 {
            get {
                return ResourceManager.GetString("InvalidDayOfMonthNumber2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Number in interval must be between 1 and 999..
        /// </summary>
        internal static string InvalidNumberInDaysInterval {
            get {
                return ResourceManager.GetString("InvalidNumberInDaysInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number in interval must be between 1 and 99..
        /// </summary>
        internal static string InvalidNumberInMonthInterval {
            get {
                return ResourceManager.GetString("InvalidNumberInMonthInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number in interval must be between 1 and 99..
        /// </summary>
        internal static string InvalidNumberInWeeksInterval {
            get {
                return ResourceManager.GetString("InvalidNumberInWeeksInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number in interval must be between 1 and 99..
        /// </summary>
        internal static string InvalidNumberInYearInterval {
            get {
                return ResourceManager.GetString("InvalidNumberInYearInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid number of occurrences.
        /// </summary>
        internal static string InvalidNumberOfOccurrences {
            get {
                return ResourceManager.GetString("InvalidNumberOfOccurrences", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recipients have invalid format..
        /// </summary>
        internal static string InvalidRecipientsFormat {
            get {
                return ResourceManager.GetString("InvalidRecipientsFormat", resourceCulture);
            }
        }

		/// <summary>
        ///   Looks up a localized string similar to To recipients have invalid format..
        /// </summary>
        internal static string InvalidToRecipientsFormat {
            get {
                return ResourceManager.GetString("InvalidToRecipientsFormat", resourceCulture);
            }
        }

		/// <summary>
        ///   Looks up a localized string similar to Invitation preview.
        /// </summary>
        internal static string InvitationPreview {
            get {
                return ResourceManager.GetString("InvitationPreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item already exists..
        /// </summary>
        internal static string ItemAlreadyExistsText {
            get {
                return ResourceManager.GetString("ItemAlreadyExistsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item already exists.
        /// </summary>
        internal static string ItemAlreadyExistsTitle {
            get {
                return ResourceManager.GetString("ItemAlreadyExistsTitle", resourceCulture);
            }
        }
    }
}
