namespace MailClient.Resources.UI {
    internal partial class Forms {
        
        internal static string PasswordRequiredTitle {
            get {
                return ResourceManager.GetString("PasswordRequiredTitle", resourceCulture);
            }
        }
        
        internal static string PasswordsDontMatch {
            get {
                return ResourceManager.GetString("PasswordsDontMatch", resourceCulture);
            }
        }
        
        internal static string PasteFailed {
            get {
                return ResourceManager.GetString("PasteFailed", resourceCulture);
            }
        }
        
        internal static string PasteOperationFailed {
            get {
                return ResourceManager.GetString("PasteOperationFailed", resourceCulture);
            }
        }
        
        internal static string PGPCertificateItem {
            get {
                return ResourceManager.GetString("PGPCertificateItem", resourceCulture);
            }
        }
        
        internal static string PgpKeypairCreationFailed {
            get {
                return ResourceManager.GetString("PgpKeypairCreationFailed", resourceCulture);
            }
        }
        
        internal static string PgpKeypairCreationFailedCaption {
            get {
                return ResourceManager.GetString("PgpKeypairCreationFailedCaption", resourceCulture);
            }
        }
        
        internal static string PgpKeypairGenerated {
            get {
                return ResourceManager.GetString("PgpKeypairGenerated", resourceCulture);
            }
        }
        
        internal static string PGPKeyPairImportFromWizardIncorrectKeyPair {
            get {
                return ResourceManager.GetString("PGPKeyPairImportFromWizardIncorrectKeyPair", resourceCulture);
            }
        }
        
        internal static string PGPKeyPairImportFromWizardSelectSize {
            get {
                return ResourceManager.GetString("PGPKeyPairImportFromWizardSelectSize", resourceCulture);
            }
        }
        
        internal static string PGPKeypairsForRecipientsAreNotValid {
            get {
                return ResourceManager.GetString("PGPKeypairsForRecipientsAreNotValid", resourceCulture);
            }
        }
        
        internal static string PgpKeypairWasCreatedSuccessfully {
            get {
                return ResourceManager.GetString("PgpKeypairWasCreatedSuccessfully", resourceCulture);
            }
        }
        
        internal static string PgpKeypairWasCreatedSuccessfullyUploadKeybook {
            get {
                return ResourceManager.GetString("PgpKeypairWasCreatedSuccessfullyUploadKeybook", resourceCulture);
            }
        }
        
        internal static string PhoneAssistant {
            get {
                return ResourceManager.GetString("PhoneAssistant", resourceCulture);
            }
        }
        
        internal static string PhoneCar {
            get {
                return ResourceManager.GetString("PhoneCar", resourceCulture);
            }
        }
        
        internal static string PhoneCell {
            get {
                return ResourceManager.GetString("PhoneCell", resourceCulture);
            }
        }
        
        internal static string PhoneCompany {
            get {
                return ResourceManager.GetString("PhoneCompany", resourceCulture);
            }
        }
        
        internal static string PhoneFaxHome {
            get {
                return ResourceManager.GetString("PhoneFaxHome", resourceCulture);
            }
        }
        
        internal static string PhoneFaxOther {
            get {
                return ResourceManager.GetString("PhoneFaxOther", resourceCulture);
            }
        }
        
        internal static string PhoneFaxWork {
            get {
                return ResourceManager.GetString("PhoneFaxWork", resourceCulture);
            }
        }
        
        internal static string PhoneHome {
            get {
                return ResourceManager.GetString("PhoneHome", resourceCulture);
            }
        }
        
        internal static string PhoneISDN {
            get {
                return ResourceManager.GetString("PhoneISDN", resourceCulture);
            }
        }
        
        internal static string PhoneOther {
            get {
                return ResourceManager.GetString("PhoneOther", resourceCulture);
            }
        }
        
        internal static string PhonePrimary {
            get {
                return ResourceManager.GetString("PhonePrimary", resourceCulture);
            }
        }
        
        internal static string PhoneWork {
            get {
                return ResourceManager.GetString("PhoneWork", resourceCulture);
            }
        }
        
        internal static string PhotoIsAlreadySet {
            get {
                return ResourceManager.GetString("PhotoIsAlreadySet", resourceCulture);
            }
        }
        
        internal static string Pink {
            get {
                return ResourceManager.GetString("Pink", resourceCulture);
            }
        }
        
        internal static string PlaceholdersDetected {
            get {
                return ResourceManager.GetString("PlaceholdersDetected", resourceCulture);
            }
        }
        
        internal static string PlaceholdersDetectedDescription {
            get {
                return ResourceManager.GetString("PlaceholdersDetectedDescription", resourceCulture);
            }
        }
        
        internal static string PleaseDefineAtLeast {
            get {
                return ResourceManager.GetString("PleaseDefineAtLeast", resourceCulture);
            }
        }
        
        internal static string PleaseEnter0ofTheContact {
            get {
                return ResourceManager.GetString("PleaseEnter0ofTheContact", resourceCulture);
            }
        }
        
        internal static string PleaseEnterActivationKey {
            get {
                return ResourceManager.GetString("PleaseEnterActivationKey", resourceCulture);
            }
        }
        
        internal static string PleaseEnterALocationWhereToExport {
            get {
                return ResourceManager.GetString("PleaseEnterALocationWhereToExport", resourceCulture);
            }
        }
        
        internal static string PleaseEnterAValidActivation {
            get {
                return ResourceManager.GetString("PleaseEnterAValidActivation", resourceCulture);
            }
        }
        
        internal static string PleaseEnterIncomingServer {
            get {
                return ResourceManager.GetString("PleaseEnterIncomingServer", resourceCulture);
            }
        }
        
        internal static string PleaseEnterIncomingUser {
            get {
                return ResourceManager.GetString("PleaseEnterIncomingUser", resourceCulture);
            }
        }
        
        internal static string PleaseEnterJabberServerHost {
            get {
                return ResourceManager.GetString("PleaseEnterJabberServerHost", resourceCulture);
            }
        }
        
        internal static string PleaseEnterOutgoingServer {
            get {
                return ResourceManager.GetString("PleaseEnterOutgoingServer", resourceCulture);
            }
        }
        
        internal static string PleaseEnterOutgoingUser {
            get {
                return ResourceManager.GetString("PleaseEnterOutgoingUser", resourceCulture);
            }
        }
        
        internal static string PleaseEnterTheDaysInterval {
            get {
                return ResourceManager.GetString("PleaseEnterTheDaysInterval", resourceCulture);
            }
        }
        
        internal static string PleaseEnterTheMonthDay {
            get {
                return ResourceManager.GetString("PleaseEnterTheMonthDay", resourceCulture);
            }
        }
        
        internal static string PleaseEnterTheMonthDay2 {
            get {
                return ResourceManager.GetString("PleaseEnterTheMonthDay2", resourceCulture);
            }
        }
        
        internal static string PleaseEnterTheMonthsInterval {
            get {
                return ResourceManager.GetString("PleaseEnterTheMonthsInterval", resourceCulture);
            }
        }
        
        internal static string PleaseEnterTheNumberOf {
            get {
                return ResourceManager.GetString("PleaseEnterTheNumberOf", resourceCulture);
            }
        }
        
        internal static string PleaseEnterTheWeeksInterval {
            get {
                return ResourceManager.GetString("PleaseEnterTheWeeksInterval", resourceCulture);
            }
        }
        
        internal static string PleaseEnterTheYearsInterval {
            get {
                return ResourceManager.GetString("PleaseEnterTheYearsInterval", resourceCulture);
            }
        }
        
        internal static string PleaseEnterURLofRSSFeed {
            get {
                return ResourceManager.GetString("PleaseEnterURLofRSSFeed", resourceCulture);
            }
        }
        
        internal static string PleaseEnterUsernameAndPassword {
            get {
                return ResourceManager.GetString("PleaseEnterUsernameAndPassword", resourceCulture);
            }
        }
        
        internal static string PleaseEnterValidCalDavUrl {
            get {
                return ResourceManager.GetString("PleaseEnterValidCalDavUrl", resourceCulture);
            }
        }
        
        internal static string PleaseEnterValidEmail {
            get {
                return ResourceManager.GetString("PleaseEnterValidEmail", resourceCulture);
            }
        }
        
        internal static string PleaseEnterValidJabberID {
            get {
                return ResourceManager.GetString("PleaseEnterValidJabberID", resourceCulture);
            }
        }
        
        internal static string PleaseEnterValidServerUrl {
            get {
                return ResourceManager.GetString("PleaseEnterValidServerUrl", resourceCulture);
            }
        }
        
        internal static string PleaseEnterValidURL {
            get {
                return ResourceManager.GetString("PleaseEnterValidURL", resourceCulture);
            }
        }
        
        internal static string PleaseEnterValidUserName {
            get {
                return ResourceManager.GetString("PleaseEnterValidUserName", resourceCulture);
            }
        }
        
        internal static string PleaseEnterWebURL {
            get {
                return ResourceManager.GetString("PleaseEnterWebURL", resourceCulture);
            }
        }
        
        internal static string PleaseEnterYourName {
            get {
                return ResourceManager.GetString("PleaseEnterYourName", resourceCulture);
            }
        }
        
        internal static string PleaseEnterYourUsername {
            get {
                return ResourceManager.GetString("PleaseEnterYourUsername", resourceCulture);
            }
        }
        
        internal static string PleaseFillInAccountName {
            get {
                return ResourceManager.GetString("PleaseFillInAccountName", resourceCulture);
            }
        }
        
        internal static string PleaseSelectACalendar {
            get {
                return ResourceManager.GetString("PleaseSelectACalendar", resourceCulture);
            }
        }
        
        internal static string PleaseSelectAContactList {
            get {
                return ResourceManager.GetString("PleaseSelectAContactList", resourceCulture);
            }
        }
        
        internal static string PleaseSelectAnExistingfile {
            get {
                return ResourceManager.GetString("PleaseSelectAnExistingfile", resourceCulture);
            }
        }
        
        internal static string PleaseSelectANoteList {
            get {
                return ResourceManager.GetString("PleaseSelectANoteList", resourceCulture);
            }
        }
        
        internal static string PleaseSelectATaskList {
            get {
                return ResourceManager.GetString("PleaseSelectATaskList", resourceCulture);
            }
        }
        
        internal static string PleaseSelectAtLeastOneContact {
            get {
                return ResourceManager.GetString("PleaseSelectAtLeastOneContact", resourceCulture);
            }
        }
        
        internal static string PleaseSelectFoldersTo {
            get {
                return ResourceManager.GetString("PleaseSelectFoldersTo", resourceCulture);
            }
        }
        
        internal static string PortNumberMustBeBetween {
            get {
                return ResourceManager.GetString("PortNumberMustBeBetween", resourceCulture);
            }
        }
        
        internal static string PreparingLogsTitle {
            get {
                return ResourceManager.GetString("PreparingLogsTitle", resourceCulture);
            }
        }
        
        internal static string PreviouslySelectedCertificate {
            get {
                return ResourceManager.GetString("PreviouslySelectedCertificate", resourceCulture);
            }
        }
        
        internal static string PrintToMustBeGereater {
            get {
                return ResourceManager.GetString("PrintToMustBeGereater", resourceCulture);
            }
        }
        
        internal static string Private {
            get {
                return ResourceManager.GetString("Private", resourceCulture);
            }
        }
        
        internal static string PrivateKeyID {
            get {
                return ResourceManager.GetString("PrivateKeyID", resourceCulture);
            }
        }
        
        internal static string PrivateKeyNotFound {
            get {
                return ResourceManager.GetString("PrivateKeyNotFound", resourceCulture);
            }
        }
        
        internal static string Privilege {
            get {
                return ResourceManager.GetString("Privilege", resourceCulture);
            }
        }
        
        internal static string ProcessingItemsInFolder {
            get {
                return ResourceManager.GetString("ProcessingItemsInFolder", resourceCulture);
            }
        }
        
        internal static string ProfileNameAndPathRequired {
            get {
                return ResourceManager.GetString("ProfileNameAndPathRequired", resourceCulture);
            }
        }
        
        internal static string ProfileNameExists {
            get {
                return ResourceManager.GetString("ProfileNameExists", resourceCulture);
            }
        }
        
        internal static string ProfilesCannotDeleteCurrentProfile {
            get {
                return ResourceManager.GetString("ProfilesCannotDeleteCurrentProfile", resourceCulture);
            }
        }
        
        internal static string ProfilesDeleteQuestion {
            get {
                return ResourceManager.GetString("ProfilesDeleteQuestion", resourceCulture);
            }
        }
        
        internal static string ProfilesDeleteQuestionDeleteData {
            get {
                return ResourceManager.GetString("ProfilesDeleteQuestionDeleteData", resourceCulture);
            }
        }
        
        internal static string ProfilesDeleteQuestionDoNotDeleteData {
            get {
                return ResourceManager.GetString("ProfilesDeleteQuestionDoNotDeleteData", resourceCulture);
            }
        }
        
        internal static string PublicFoldersLongOperationTitle {
            get {
                return ResourceManager.GetString("PublicFoldersLongOperationTitle", resourceCulture);
            }
        }
        
        internal static string PublicKey {
            get {
                return ResourceManager.GetString("PublicKey", resourceCulture);
            }
        }
        
        internal static string PublicKeyNotFound {
            get {
                return ResourceManager.GetString("PublicKeyNotFound", resourceCulture);
            }
        }
        
        internal static string PublishingYourProfileFailed {
            get {
                return ResourceManager.GetString("PublishingYourProfileFailed", resourceCulture);
            }
        }
        
        internal static string QRCodeExportDescriptionApplicationName {
            get {
                return ResourceManager.GetString("QRCodeExportDescriptionApplicationName", resourceCulture);
            }
        }
        
        internal static string QRExport {
            get {
                return ResourceManager.GetString("QRExport", resourceCulture);
            }
        }
        
        internal static string QuestionSendInvitation {
            get {
                return ResourceManager.GetString("QuestionSendInvitation", resourceCulture);
            }
        }
        
        internal static string QuickActionDeleteDescription {
            get {
                return ResourceManager.GetString("QuickActionDeleteDescription", resourceCulture);
            }
        }
        
        internal static string QuickActionDeleteTitle {
            get {
                return ResourceManager.GetString("QuickActionDeleteTitle", resourceCulture);
            }
        }
        
        internal static string QuickActionExecutionErrorDescription {
            get {
                return ResourceManager.GetString("QuickActionExecutionErrorDescription", resourceCulture);
            }
        }
        
        internal static string QuickActionExecutionErrorTitle {
            get {
                return ResourceManager.GetString("QuickActionExecutionErrorTitle", resourceCulture);
            }
        }
        
        internal static string QuickActionName {
            get {
                return ResourceManager.GetString("QuickActionName", resourceCulture);
            }
        }
        
        internal static string QuickActionsEmptyName {
            get {
                return ResourceManager.GetString("QuickActionsEmptyName", resourceCulture);
            }
        }
        
        internal static string QuickActionShortcut {
            get {
                return ResourceManager.GetString("QuickActionShortcut", resourceCulture);
            }
        }
        
        internal static string QuickActionsNoAction {
            get {
                return ResourceManager.GetString("QuickActionsNoAction", resourceCulture);
            }
        }
        
        internal static string QuickActionsSubject {
            get {
                return ResourceManager.GetString("QuickActionsSubject", resourceCulture);
            }
        }
        
        internal static string QuickActionsSubjectDescription {
            get {
                return ResourceManager.GetString("QuickActionsSubjectDescription", resourceCulture);
            }
        }
        
        internal static string QuickActionType {
            get {
                return ResourceManager.GetString("QuickActionType", resourceCulture);
            }
        }
        
        internal static string QuickActionValue {
            get {
                return ResourceManager.GetString("QuickActionValue", resourceCulture);
            }
        }
        
        internal static string QuickMessageSent {
            get {
                return ResourceManager.GetString("QuickMessageSent", resourceCulture);
            }
        }
        
        internal static string QuickTextEditing {
            get {
                return ResourceManager.GetString("QuickTextEditing", resourceCulture);
            }
        }
        
        internal static string QuickTextIsNotAllowedToModify {
            get {
                return ResourceManager.GetString("QuickTextIsNotAllowedToModify", resourceCulture);
            }
        }
        
        internal static string QuickTextIsNotAllowedToRemove {
            get {
                return ResourceManager.GetString("QuickTextIsNotAllowedToRemove", resourceCulture);
            }
        }
        
        internal static string QuickTextLibrary {
            get {
                return ResourceManager.GetString("QuickTextLibrary", resourceCulture);
            }
        }
        
        internal static string QuickTexts {
            get {
                return ResourceManager.GetString("QuickTexts", resourceCulture);
            }
        }
        
        internal static string Range1Hour {
            get {
                return ResourceManager.GetString("Range1Hour", resourceCulture);
            }
        }
        
        internal static string RangeHours {
            get {
                return ResourceManager.GetString("RangeHours", resourceCulture);
            }
        }
        
        internal static string ReadOnly {
            get {
                return ResourceManager.GetString("ReadOnly", resourceCulture);
            }
        }
        
        internal static string ReceiveAllMessages {
            get {
                return ResourceManager.GetString("ReceiveAllMessages", resourceCulture);
            }
        }
        
        internal static string RecipientsHistory {
            get {
                return ResourceManager.GetString("RecipientsHistory", resourceCulture);
            }
        }
        
        internal static string RecommendUpdate {
            get {
                return ResourceManager.GetString("RecommendUpdate", resourceCulture);
            }
        }
        
        internal static string RecommendUpgrade {
            get {
                return ResourceManager.GetString("RecommendUpgrade", resourceCulture);
            }
        }
        
        internal static string RecoverMessagesInfoBarAction {
            get {
                return ResourceManager.GetString("RecoverMessagesInfoBarAction", resourceCulture);
            }
        }
        
        internal static string RecoverMessagesInfoBarText {
            get {
                return ResourceManager.GetString("RecoverMessagesInfoBarText", resourceCulture);
            }
        }
        
        internal static string Recurrence {
            get {
                return ResourceManager.GetString("Recurrence", resourceCulture);
            }
        }
        
        internal static string RecurrencePatternInThe {
            get {
                return ResourceManager.GetString("RecurrencePatternInThe", resourceCulture);
            }
        }
        
        internal static string RecurringTaskMustHaveValidStartValue {
            get {
                return ResourceManager.GetString("RecurringTaskMustHaveValidStartValue", resourceCulture);
            }
        }
        
        internal static string RecurringTaskOccurrenceMustHaveValidStartValue {
            get {
                return ResourceManager.GetString("RecurringTaskOccurrenceMustHaveValidStartValue", resourceCulture);
            }
        }
        
        internal static string RedEffectTheme {
            get {
                return ResourceManager.GetString("RedEffectTheme", resourceCulture);
            }
        }
        
        internal static string RedundantAddressRuleTitle {
            get {
                return ResourceManager.GetString("RedundantAddressRuleTitle", resourceCulture);
            }
        }
        
        internal static string RegisteringAccount {
            get {
                return ResourceManager.GetString("RegisteringAccount", resourceCulture);
            }
        }
        
        internal static string Reminder {
            get {
                return ResourceManager.GetString("Reminder", resourceCulture);
            }
        }
        
        internal static string Reminder2 {
            get {
                return ResourceManager.GetString("Reminder2", resourceCulture);
            }
        }
        
        internal static string Reminder3 {
            get {
                return ResourceManager.GetString("Reminder3", resourceCulture);
            }
        }
        
        internal static string ReminderOverdue {
            get {
                return ResourceManager.GetString("ReminderOverdue", resourceCulture);
            }
        }
        
        internal static string Reminders {
            get {
                return ResourceManager.GetString("Reminders", resourceCulture);
            }
        }
        
        internal static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        internal static string Remove2 {
            get {
                return ResourceManager.GetString("Remove2", resourceCulture);
            }
        }
        
        internal static string RemoveAccount {
            get {
                return ResourceManager.GetString("RemoveAccount", resourceCulture);
            }
        }
        
        internal static string RemoveCertificates {
            get {
                return ResourceManager.GetString("RemoveCertificates", resourceCulture);
            }
        }
        
        internal static string RemovePermanently {
            get {
                return ResourceManager.GetString("RemovePermanently", resourceCulture);
            }
        }
        
        internal static string RemovingAccount {
            get {
                return ResourceManager.GetString("RemovingAccount", resourceCulture);
            }
        }
        
        internal static string RemovingAttachments {
            get {
                return ResourceManager.GetString("RemovingAttachments", resourceCulture);
            }
        }
        
        internal static string RemovingItems {
            get {
                return ResourceManager.GetString("RemovingItems", resourceCulture);
            }
        }
        
        internal static string RenameProfileDescription {
            get {
                return ResourceManager.GetString("RenameProfileDescription", resourceCulture);
            }
        }
        
        internal static string RenameProfileWindowTitle {
            get {
                return ResourceManager.GetString("RenameProfileWindowTitle", resourceCulture);
            }
        }
        
        internal static string RenamingTag {
            get {
                return ResourceManager.GetString("RenamingTag", resourceCulture);
            }
        }
        
        internal static string RepairingMailOperationCaption {
            get {
                return ResourceManager.GetString("RepairingMailOperationCaption", resourceCulture);
            }
        }
        
        internal static string ReplyingMessageError {
            get {
                return ResourceManager.GetString("ReplyingMessageError", resourceCulture);
            }
        }
        
        internal static string ReplyingTooManyMessages {
            get {
                return ResourceManager.GetString("ReplyingTooManyMessages", resourceCulture);
            }
        }
        
        internal static string ReplyingTooManyMessagesWarning {
            get {
                return ResourceManager.GetString("ReplyingTooManyMessagesWarning", resourceCulture);
            }
        }
        
        internal static string RestoreConfirmation {
            get {
                return ResourceManager.GetString("RestoreConfirmation", resourceCulture);
            }
        }
        
        internal static string RestoreConfirmationTitle {
            get {
                return ResourceManager.GetString("RestoreConfirmationTitle", resourceCulture);
            }
        }
        
        internal static string RetrievingProfileFailedNoAccountAssociated {
            get {
                return ResourceManager.GetString("RetrievingProfileFailedNoAccountAssociated", resourceCulture);
            }
        }
        
        internal static string RetrievingUserProfileFailed {
            get {
                return ResourceManager.GetString("RetrievingUserProfileFailed", resourceCulture);
            }
        }
        
        internal static string RoseTheme {
            get {
                return ResourceManager.GetString("RoseTheme", resourceCulture);
            }
        }
        
        internal static string RSSWidgetDescription {
            get {
                return ResourceManager.GetString("RSSWidgetDescription", resourceCulture);
            }
        }
        
        internal static string RSSWidgets {
            get {
                return ResourceManager.GetString("RSSWidgets", resourceCulture);
            }
        }
        
        internal static string RuleActionAddNote {
            get {
                return ResourceManager.GetString("RuleActionAddNote", resourceCulture);
            }
        }
        
        internal static string RuleActionArchive {
            get {
                return ResourceManager.GetString("RuleActionArchive", resourceCulture);
            }
        }
        
        internal static string RuleActionCopy {
            get {
                return ResourceManager.GetString("RuleActionCopy", resourceCulture);
            }
        }
        
        internal static string RuleActionDelete {
            get {
                return ResourceManager.GetString("RuleActionDelete", resourceCulture);
            }
        }
        
        internal static string RuleActionExpandFolder {
            get {
                return ResourceManager.GetString("RuleActionExpandFolder", resourceCulture);
            }
        }
        
        internal static string RuleActionForward {
            get {
                return ResourceManager.GetString("RuleActionForward", resourceCulture);
            }
        }
        
        internal static string RuleActionForwardAsAttachment {
            get {
                return ResourceManager.GetString("RuleActionForwardAsAttachment", resourceCulture);
            }
        }
        
        internal static string RuleActionHideCategories {
            get {
                return ResourceManager.GetString("RuleActionHideCategories", resourceCulture);
            }
        }
        
        internal static string RuleActionMarkAsFlagged {
            get {
                return ResourceManager.GetString("RuleActionMarkAsFlagged", resourceCulture);
            }
        }
        
        internal static string RuleActionMarkAsRead {
            get {
                return ResourceManager.GetString("RuleActionMarkAsRead", resourceCulture);
            }
        }
        
        internal static string RuleActionMarkAsStarred {
            get {
                return ResourceManager.GetString("RuleActionMarkAsStarred", resourceCulture);
            }
        }
        
        internal static string RuleActionMove {
            get {
                return ResourceManager.GetString("RuleActionMove", resourceCulture);
            }
        }
        
        internal static string RuleActionMoveToJunk {
            get {
                return ResourceManager.GetString("RuleActionMoveToJunk", resourceCulture);
            }
        }
        
        internal static string RuleActionPermanentlyDelete {
            get {
                return ResourceManager.GetString("RuleActionPermanentlyDelete", resourceCulture);
            }
        }
        
        internal static string RuleActionPlaySound {
            get {
                return ResourceManager.GetString("RuleActionPlaySound", resourceCulture);
            }
        }
        
        internal static string RuleActionPostfixSubject {
            get {
                return ResourceManager.GetString("RuleActionPostfixSubject", resourceCulture);
            }
        }
        
        internal static string RuleActionPostfixSubjectDescription {
            get {
                return ResourceManager.GetString("RuleActionPostfixSubjectDescription", resourceCulture);
            }
        }
        
        internal static string RuleActionPostfixSubjectTitle {
            get {
                return ResourceManager.GetString("RuleActionPostfixSubjectTitle", resourceCulture);
            }
        }
        
        internal static string RuleActionPrefixSubject {
            get {
                return ResourceManager.GetString("RuleActionPrefixSubject", resourceCulture);
            }
        }
        
        internal static string RuleActionPrefixSubjectDescription {
            get {
                return ResourceManager.GetString("RuleActionPrefixSubjectDescription", resourceCulture);
            }
        }
        
        internal static string RuleActionPrefixSubjectTitle {
            get {
                return ResourceManager.GetString("RuleActionPrefixSubjectTitle", resourceCulture);
            }
        }
        
        internal static string RuleActionRemoveCategories {
            get {
                return ResourceManager.GetString("RuleActionRemoveCategories", resourceCulture);
            }
        }
        
        internal static string RuleActionReply {
            get {
                return ResourceManager.GetString("RuleActionReply", resourceCulture);
            }
        }
        
        internal static string RuleActionSetCategories {
            get {
                return ResourceManager.GetString("RuleActionSetCategories", resourceCulture);
            }
        }
        
        internal static string RuleActionSkipNotification {
            get {
                return ResourceManager.GetString("RuleActionSkipNotification", resourceCulture);
            }
        }
        
        internal static string RuleActionStopProcessing {
            get {
                return ResourceManager.GetString("RuleActionStopProcessing", resourceCulture);
            }
        }
        
        internal static string RuleAddressMaximumEntriesAllowed {
            get {
                return ResourceManager.GetString("RuleAddressMaximumEntriesAllowed", resourceCulture);
            }
        }
        
        internal static string RuleAddressMaximumEntriesAllowedCaption {
            get {
                return ResourceManager.GetString("RuleAddressMaximumEntriesAllowedCaption", resourceCulture);
            }
        }
        
        internal static string RuleAddressMaximumEntriesAllowedEndsWith {
            get {
                return ResourceManager.GetString("RuleAddressMaximumEntriesAllowedEndsWith", resourceCulture);
            }
        }
        
        internal static string RuleAddressMaximumEntriesAllowedStartsWith {
            get {
                return ResourceManager.GetString("RuleAddressMaximumEntriesAllowedStartsWith", resourceCulture);
            }
        }
        
        internal static string RuleAddressSingleMatchType {
            get {
                return ResourceManager.GetString("RuleAddressSingleMatchType", resourceCulture);
            }
        }
        
        internal static string RuleAddressSingleMatchTypeCaption {
            get {
                return ResourceManager.GetString("RuleAddressSingleMatchTypeCaption", resourceCulture);
            }
        }
        
        internal static string RuleConditionAccount {
            get {
                return ResourceManager.GetString("RuleConditionAccount", resourceCulture);
            }
        }
        
        internal static string RuleConditionAttachment {
            get {
                return ResourceManager.GetString("RuleConditionAttachment", resourceCulture);
            }
        }
        
        internal static string RuleConditionBody {
            get {
                return ResourceManager.GetString("RuleConditionBody", resourceCulture);
            }
        }
        
        internal static string RuleConditionBodyOrSubject {
            get {
                return ResourceManager.GetString("RuleConditionBodyOrSubject", resourceCulture);
            }
        }
        
        internal static string RuleConditionFrom {
            get {
                return ResourceManager.GetString("RuleConditionFrom", resourceCulture);
            }
        }
        
        internal static string RuleConditionFromMemberOfGroup {
            get {
                return ResourceManager.GetString("RuleConditionFromMemberOfGroup", resourceCulture);
            }
        }
        
        internal static string RuleConditionHasCategory {
            get {
                return ResourceManager.GetString("RuleConditionHasCategory", resourceCulture);
            }
        }
        
        internal static string RuleConditionHasCategoryWithAHref {
            get {
                return ResourceManager.GetString("RuleConditionHasCategoryWithAHref", resourceCulture);
            }
        }
        
        internal static string RuleConditionHasClassification {
            get {
                return ResourceManager.GetString("RuleConditionHasClassification", resourceCulture);
            }
        }
        
        internal static string RuleConditionHasClassificationWithAHref {
            get {
                return ResourceManager.GetString("RuleConditionHasClassificationWithAHref", resourceCulture);
            }
        }
        
        internal static string RuleConditionHeader {
            get {
                return ResourceManager.GetString("RuleConditionHeader", resourceCulture);
            }
        }
        
        internal static string RuleConditionIsImportant {
            get {
                return ResourceManager.GetString("RuleConditionIsImportant", resourceCulture);
            }
        }
        
        internal static string RuleConditionIsInvitation {
            get {
                return ResourceManager.GetString("RuleConditionIsInvitation", resourceCulture);
            }
        }
        
        internal static string RuleConditionIsLowImportance {
            get {
                return ResourceManager.GetString("RuleConditionIsLowImportance", resourceCulture);
            }
        }
        
        internal static string RuleConditionMeInCc {
            get {
                return ResourceManager.GetString("RuleConditionMeInCc", resourceCulture);
            }
        }
        
        internal static string RuleConditionMeInTo {
            get {
                return ResourceManager.GetString("RuleConditionMeInTo", resourceCulture);
            }
        }
        
        internal static string RuleConditionMeInToOrCc {
            get {
                return ResourceManager.GetString("RuleConditionMeInToOrCc", resourceCulture);
            }
        }
        
        internal static string RuleConditionMeNotInTo {
            get {
                return ResourceManager.GetString("RuleConditionMeNotInTo", resourceCulture);
            }
        }
        
        internal static string RuleConditionOnlyToMe {
            get {
                return ResourceManager.GetString("RuleConditionOnlyToMe", resourceCulture);
            }
        }
        
        internal static string RuleConditionSize {
            get {
                return ResourceManager.GetString("RuleConditionSize", resourceCulture);
            }
        }
        
        internal static string RuleConditionSubject {
            get {
                return ResourceManager.GetString("RuleConditionSubject", resourceCulture);
            }
        }
        
        internal static string RuleConditionTo {
            get {
                return ResourceManager.GetString("RuleConditionTo", resourceCulture);
            }
        }
        
        internal static string RuleConditionToMemberOfGroup {
            get {
                return ResourceManager.GetString("RuleConditionToMemberOfGroup", resourceCulture);
            }
        }
        
        internal static string RuleConversionRuleCannotBeCopied {
            get {
                return ResourceManager.GetString("RuleConversionRuleCannotBeCopied", resourceCulture);
            }
        }
        
        internal static string RuleErrorName {
            get {
                return ResourceManager.GetString("RuleErrorName", resourceCulture);
            }
        }
        
        internal static string RuleErrorNameTooLong {
            get {
                return ResourceManager.GetString("RuleErrorNameTooLong", resourceCulture);
            }
        }
        
        internal static string RuleExceptAttachment {
            get {
                return ResourceManager.GetString("RuleExceptAttachment", resourceCulture);
            }
        }
        
        internal static string RuleExceptBody {
            get {
                return ResourceManager.GetString("RuleExceptBody", resourceCulture);
            }
        }
        
        internal static string RuleExceptBodyOrSubject {
            get {
                return ResourceManager.GetString("RuleExceptBodyOrSubject", resourceCulture);
            }
        }
        
        internal static string RuleExceptFrom {
            get {
                return ResourceManager.GetString("RuleExceptFrom", resourceCulture);
            }
        }
        
        internal static string RuleExceptHeader {
            get {
                return ResourceManager.GetString("RuleExceptHeader", resourceCulture);
            }
        }
        
        internal static string RuleExceptMeInCc {
            get {
                return ResourceManager.GetString("RuleExceptMeInCc", resourceCulture);
            }
        }
    }
}
