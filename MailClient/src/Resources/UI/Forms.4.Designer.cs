namespace MailClient.Resources.UI {
    internal partial class Forms {
        
        internal static string ItemNameMustBeSetText {
            get {
                return ResourceManager.GetString("ItemNameMustBeSetText", resourceCulture);
            }
        }
        
        internal static string ItemNameMustBeSetTitle {
            get {
                return ResourceManager.GetString("ItemNameMustBeSetTitle", resourceCulture);
            }
        }
        
        internal static string ItemsFoundInJunk {
            get {
                return ResourceManager.GetString("ItemsFoundInJunk", resourceCulture);
            }
        }
        
        internal static string ItemWasnTDownloaded {
            get {
                return ResourceManager.GetString("ItemWasnTDownloaded", resourceCulture);
            }
        }
        
        internal static string ItSeemsYouMightHaveForgotten {
            get {
                return ResourceManager.GetString("ItSeemsYouMightHaveForgotten", resourceCulture);
            }
        }
        
        internal static string IUnderstand {
            get {
                return ResourceManager.GetString("IUnderstand", resourceCulture);
            }
        }
        
        internal static string IwdcEnterLicenseKeyButton {
            get {
                return ResourceManager.GetString("IwdcEnterLicenseKeyButton", resourceCulture);
            }
        }
        
        internal static string IwdcLaterButton {
            get {
                return ResourceManager.GetString("IwdcLaterButton", resourceCulture);
            }
        }
        
        internal static string IwdcLicenseCannotBeActivatedLabel {
            get {
                return ResourceManager.GetString("IwdcLicenseCannotBeActivatedLabel", resourceCulture);
            }
        }
        
        internal static string IwdcLicenseCannotBeActivatedTitle {
            get {
                return ResourceManager.GetString("IwdcLicenseCannotBeActivatedTitle", resourceCulture);
            }
        }
        
        internal static string JID {
            get {
                return ResourceManager.GetString("JID", resourceCulture);
            }
        }
        
        internal static string Keep {
            get {
                return ResourceManager.GetString("Keep", resourceCulture);
            }
        }
        
        internal static string KeepTheDraft {
            get {
                return ResourceManager.GetString("KeepTheDraft", resourceCulture);
            }
        }
        
        internal static string KeyAlgorithm {
            get {
                return ResourceManager.GetString("KeyAlgorithm", resourceCulture);
            }
        }
        
        internal static string KeyID {
            get {
                return ResourceManager.GetString("KeyID", resourceCulture);
            }
        }
        
        internal static string KeyValidity {
            get {
                return ResourceManager.GetString("KeyValidity", resourceCulture);
            }
        }
        
        internal static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        internal static string LanguageOfApplication {
            get {
                return ResourceManager.GetString("LanguageOfApplication", resourceCulture);
            }
        }
        
        internal static string LargeAttachmentInEmail {
            get {
                return ResourceManager.GetString("LargeAttachmentInEmail", resourceCulture);
            }
        }
        
        internal static string LargeAttachmentInEmailButtonSendAnyways {
            get {
                return ResourceManager.GetString("LargeAttachmentInEmailButtonSendAnyways", resourceCulture);
            }
        }
        
        internal static string LargeAttachmentInEmailButtonUpload {
            get {
                return ResourceManager.GetString("LargeAttachmentInEmailButtonUpload", resourceCulture);
            }
        }
        
        internal static string LastColumnCannotBeRemoved {
            get {
                return ResourceManager.GetString("LastColumnCannotBeRemoved", resourceCulture);
            }
        }
        
        internal static string LastSelectedFolder {
            get {
                return ResourceManager.GetString("LastSelectedFolder", resourceCulture);
            }
        }
        
        internal static string LearnMore {
            get {
                return ResourceManager.GetString("LearnMore", resourceCulture);
            }
        }
        
        internal static string LicenseDeactivation {
            get {
                return ResourceManager.GetString("LicenseDeactivation", resourceCulture);
            }
        }
        
        internal static string LicenseDemonstration {
            get {
                return ResourceManager.GetString("LicenseDemonstration", resourceCulture);
            }
        }
        
        internal static string LicenseForVersion {
            get {
                return ResourceManager.GetString("LicenseForVersion", resourceCulture);
            }
        }
        
        internal static string LicenseFree {
            get {
                return ResourceManager.GetString("LicenseFree", resourceCulture);
            }
        }
        
        internal static string LicenseNormal {
            get {
                return ResourceManager.GetString("LicenseNormal", resourceCulture);
            }
        }
        
        internal static string LicenseNormalWithLifetimeUpdates {
            get {
                return ResourceManager.GetString("LicenseNormalWithLifetimeUpdates", resourceCulture);
            }
        }
        
        internal static string LicenseNotForResale {
            get {
                return ResourceManager.GetString("LicenseNotForResale", resourceCulture);
            }
        }
        
        internal static string LicensingLogging {
            get {
                return ResourceManager.GetString("LicensingLogging", resourceCulture);
            }
        }
        
        internal static string LightTheme {
            get {
                return ResourceManager.GetString("LightTheme", resourceCulture);
            }
        }
        
        internal static string LimitedSync14DaysWindow {
            get {
                return ResourceManager.GetString("LimitedSync14DaysWindow", resourceCulture);
            }
        }
        
        internal static string LimitedSync1DayWindow {
            get {
                return ResourceManager.GetString("LimitedSync1DayWindow", resourceCulture);
            }
        }
        
        internal static string LimitedSync1YearWindow {
            get {
                return ResourceManager.GetString("LimitedSync1YearWindow", resourceCulture);
            }
        }
        
        internal static string LimitedSync30DaysWindow {
            get {
                return ResourceManager.GetString("LimitedSync30DaysWindow", resourceCulture);
            }
        }
        
        internal static string LimitedSync3DaysWindow {
            get {
                return ResourceManager.GetString("LimitedSync3DaysWindow", resourceCulture);
            }
        }
        
        internal static string LimitedSync7DaysWindow {
            get {
                return ResourceManager.GetString("LimitedSync7DaysWindow", resourceCulture);
            }
        }
        
        internal static string LimitedSync90DaysWindow {
            get {
                return ResourceManager.GetString("LimitedSync90DaysWindow", resourceCulture);
            }
        }
        
        internal static string LimitedSyncDaysWindow {
            get {
                return ResourceManager.GetString("LimitedSyncDaysWindow", resourceCulture);
            }
        }
        
        internal static string LimitedSyncWillDisableAutomaticArchiving {
            get {
                return ResourceManager.GetString("LimitedSyncWillDisableAutomaticArchiving", resourceCulture);
            }
        }
        
        internal static string LoadingLanguagesOperationCaption {
            get {
                return ResourceManager.GetString("LoadingLanguagesOperationCaption", resourceCulture);
            }
        }
        
        internal static string LocalFolders {
            get {
                return ResourceManager.GetString("LocalFolders", resourceCulture);
            }
        }
        
        internal static string LocalFoldersHidden {
            get {
                return ResourceManager.GetString("LocalFoldersHidden", resourceCulture);
            }
        }
        
        internal static string Location {
            get {
                return ResourceManager.GetString("Location", resourceCulture);
            }
        }
        
        internal static string LogAuth {
            get {
                return ResourceManager.GetString("LogAuth", resourceCulture);
            }
        }
        
        internal static string LogFile {
            get {
                return ResourceManager.GetString("LogFile", resourceCulture);
            }
        }
        
        internal static string LogFilters {
            get {
                return ResourceManager.GetString("LogFilters", resourceCulture);
            }
        }
        
        internal static string LoggingDirectoryDoesntExist {
            get {
                return ResourceManager.GetString("LoggingDirectoryDoesntExist", resourceCulture);
            }
        }
        
        internal static string LoggingDirectoryDoesntExistsCannotClear {
            get {
                return ResourceManager.GetString("LoggingDirectoryDoesntExistsCannotClear", resourceCulture);
            }
        }
        
        internal static string LogOperations {
            get {
                return ResourceManager.GetString("LogOperations", resourceCulture);
            }
        }
        
        internal static string LogRow {
            get {
                return ResourceManager.GetString("LogRow", resourceCulture);
            }
        }
        
        internal static string LogSecurity {
            get {
                return ResourceManager.GetString("LogSecurity", resourceCulture);
            }
        }
        
        internal static string Mail {
            get {
                return ResourceManager.GetString("Mail", resourceCulture);
            }
        }
        
        internal static string MailComposeSelectedAccountPolicy_AlwaysUseDefaultAccount {
            get {
                return ResourceManager.GetString("MailComposeSelectedAccountPolicy_AlwaysUseDefaultAccount", resourceCulture);
            }
        }
        
        internal static string MailComposeSelectedAccountPolicy_DoNotSelectAnyAccount {
            get {
                return ResourceManager.GetString("MailComposeSelectedAccountPolicy_DoNotSelectAnyAccount", resourceCulture);
            }
        }
        
        internal static string MailComposeSelectedAccountPolicy_FallbackToDefaultAccount {
            get {
                return ResourceManager.GetString("MailComposeSelectedAccountPolicy_FallbackToDefaultAccount", resourceCulture);
            }
        }
        
        internal static string MailComposeSelectedAccountPolicy_NeverFallbackToDefaultAccount {
            get {
                return ResourceManager.GetString("MailComposeSelectedAccountPolicy_NeverFallbackToDefaultAccount", resourceCulture);
            }
        }
        
        internal static string MailFormatAutodetect {
            get {
                return ResourceManager.GetString("MailFormatAutodetect", resourceCulture);
            }
        }
        
        internal static string MailFormatHtml {
            get {
                return ResourceManager.GetString("MailFormatHtml", resourceCulture);
            }
        }
        
        internal static string MailFormatPlain {
            get {
                return ResourceManager.GetString("MailFormatPlain", resourceCulture);
            }
        }
        
        internal static string MailForwarder {
            get {
                return ResourceManager.GetString("MailForwarder", resourceCulture);
            }
        }
        
        internal static string MailForwarderAccountOffline {
            get {
                return ResourceManager.GetString("MailForwarderAccountOffline", resourceCulture);
            }
        }
        
        internal static string MailForwarderHasBeenSuccessfullySetUp {
            get {
                return ResourceManager.GetString("MailForwarderHasBeenSuccessfullySetUp", resourceCulture);
            }
        }
        
        internal static string MailingName {
            get {
                return ResourceManager.GetString("MailingName", resourceCulture);
            }
        }
        
        internal static string MakeACopyToAHrefWizardRule2 {
            get {
                return ResourceManager.GetString("MakeACopyToAHrefWizardRule2", resourceCulture);
            }
        }
        
        internal static string Manage2 {
            get {
                return ResourceManager.GetString("Manage2", resourceCulture);
            }
        }
        
        internal static string ManageQuickActionsStripButtonItem {
            get {
                return ResourceManager.GetString("ManageQuickActionsStripButtonItem", resourceCulture);
            }
        }
        
        internal static string MAPI {
            get {
                return ResourceManager.GetString("MAPI", resourceCulture);
            }
        }
        
        internal static string MassMail {
            get {
                return ResourceManager.GetString("MassMail", resourceCulture);
            }
        }
        
        internal static string MassMailCcBcc {
            get {
                return ResourceManager.GetString("MassMailCcBcc", resourceCulture);
            }
        }
        
        internal static string MboxFileFilter {
            get {
                return ResourceManager.GetString("MboxFileFilter", resourceCulture);
            }
        }
        
        internal static string MemoryDumpContent {
            get {
                return ResourceManager.GetString("MemoryDumpContent", resourceCulture);
            }
        }
        
        internal static string MemoryDumpDescription {
            get {
                return ResourceManager.GetString("MemoryDumpDescription", resourceCulture);
            }
        }
        
        internal static string MemoryDumpFailedDescription {
            get {
                return ResourceManager.GetString("MemoryDumpFailedDescription", resourceCulture);
            }
        }
        
        internal static string MemoryDumpFailedTitle {
            get {
                return ResourceManager.GetString("MemoryDumpFailedTitle", resourceCulture);
            }
        }
        
        internal static string MemoryDumpProgressDescription {
            get {
                return ResourceManager.GetString("MemoryDumpProgressDescription", resourceCulture);
            }
        }
        
        internal static string MemoryDumpProgressTitle {
            get {
                return ResourceManager.GetString("MemoryDumpProgressTitle", resourceCulture);
            }
        }
        
        internal static string MemoryDumpSend {
            get {
                return ResourceManager.GetString("MemoryDumpSend", resourceCulture);
            }
        }
        
        internal static string MemoryDumpTitle {
            get {
                return ResourceManager.GetString("MemoryDumpTitle", resourceCulture);
            }
        }
        
        internal static string Merge {
            get {
                return ResourceManager.GetString("Merge", resourceCulture);
            }
        }
        
        internal static string Message {
            get {
                return ResourceManager.GetString("Message", resourceCulture);
            }
        }
        
        internal static string MessageDecryptedSuccessfully {
            get {
                return ResourceManager.GetString("MessageDecryptedSuccessfully", resourceCulture);
            }
        }
        
        internal static string MessageExceedsSqlLimit {
            get {
                return ResourceManager.GetString("MessageExceedsSqlLimit", resourceCulture);
            }
        }
        
        internal static string MessageHasAlreadyBeenSent {
            get {
                return ResourceManager.GetString("MessageHasAlreadyBeenSent", resourceCulture);
            }
        }
        
        internal static string MessageHasNeitherIntegrityNorSignature {
            get {
                return ResourceManager.GetString("MessageHasNeitherIntegrityNorSignature", resourceCulture);
            }
        }
        
        internal static string MessageIsMalformed {
            get {
                return ResourceManager.GetString("MessageIsMalformed", resourceCulture);
            }
        }
        
        internal static string Messages {
            get {
                return ResourceManager.GetString("Messages", resourceCulture);
            }
        }
        
        internal static string MessageSendingOperationFailed {
            get {
                return ResourceManager.GetString("MessageSendingOperationFailed", resourceCulture);
            }
        }
        
        internal static string MessageWasNotSent {
            get {
                return ResourceManager.GetString("MessageWasNotSent", resourceCulture);
            }
        }
        
        internal static string MessageWasSentSuccesfully {
            get {
                return ResourceManager.GetString("MessageWasSentSuccesfully", resourceCulture);
            }
        }
        
        internal static string MicrosoftStoreBuySubscription {
            get {
                return ResourceManager.GetString("MicrosoftStoreBuySubscription", resourceCulture);
            }
        }
        
        internal static string MicrosoftStoreLiceseRestricted {
            get {
                return ResourceManager.GetString("MicrosoftStoreLiceseRestricted", resourceCulture);
            }
        }
        
        internal static string MigrateFrom {
            get {
                return ResourceManager.GetString("MigrateFrom", resourceCulture);
            }
        }
        
        internal static string MissingAttachment {
            get {
                return ResourceManager.GetString("MissingAttachment", resourceCulture);
            }
        }
        
        internal static string MissingAttachmentWords {
            get {
                return ResourceManager.GetString("MissingAttachmentWords", resourceCulture);
            }
        }
        
        internal static string MissingMethodMessage {
            get {
                return ResourceManager.GetString("MissingMethodMessage", resourceCulture);
            }
        }
        
        internal static string MissingSomeInformation {
            get {
                return ResourceManager.GetString("MissingSomeInformation", resourceCulture);
            }
        }
        
        internal static string ModernTheme {
            get {
                return ResourceManager.GetString("ModernTheme", resourceCulture);
            }
        }
        
        internal static string ModifyingItems {
            get {
                return ResourceManager.GetString("ModifyingItems", resourceCulture);
            }
        }
        
        internal static string ModifyWidget {
            get {
                return ResourceManager.GetString("ModifyWidget", resourceCulture);
            }
        }
        
        internal static string Module {
            get {
                return ResourceManager.GetString("Module", resourceCulture);
            }
        }
        
        internal static string MoveToAHrefWizardRule2 {
            get {
                return ResourceManager.GetString("MoveToAHrefWizardRule2", resourceCulture);
            }
        }
        
        internal static string MoveToCustomFolder {
            get {
                return ResourceManager.GetString("MoveToCustomFolder", resourceCulture);
            }
        }
        
        internal static string MoveToInbox {
            get {
                return ResourceManager.GetString("MoveToInbox", resourceCulture);
            }
        }
        
        internal static string MoveToInboxAndRemoveBlacklistedDomain {
            get {
                return ResourceManager.GetString("MoveToInboxAndRemoveBlacklistedDomain", resourceCulture);
            }
        }
        
        internal static string MoveToInboxAndRemoveBlacklistedEmail {
            get {
                return ResourceManager.GetString("MoveToInboxAndRemoveBlacklistedEmail", resourceCulture);
            }
        }
        
        internal static string MoveToJunk {
            get {
                return ResourceManager.GetString("MoveToJunk", resourceCulture);
            }
        }
        
        internal static string MoveToJunkAndBlacklistDomain {
            get {
                return ResourceManager.GetString("MoveToJunkAndBlacklistDomain", resourceCulture);
            }
        }
        
        internal static string MoveToJunkAndBlacklistEmail {
            get {
                return ResourceManager.GetString("MoveToJunkAndBlacklistEmail", resourceCulture);
            }
        }
        
        internal static string MoveToTrash {
            get {
                return ResourceManager.GetString("MoveToTrash", resourceCulture);
            }
        }
        
        internal static string MovingItems {
            get {
                return ResourceManager.GetString("MovingItems", resourceCulture);
            }
        }
        
        internal static string MultipleRecipientsVariableFound {
            get {
                return ResourceManager.GetString("MultipleRecipientsVariableFound", resourceCulture);
            }
        }
        
        internal static string MyNameIsInTheCcFieldBr {
            get {
                return ResourceManager.GetString("MyNameIsInTheCcFieldBr", resourceCulture);
            }
        }
        
        internal static string MyNameIsInTheToFieldBr {
            get {
                return ResourceManager.GetString("MyNameIsInTheToFieldBr", resourceCulture);
            }
        }
        
        internal static string MyNameIsInTheToOrCcField {
            get {
                return ResourceManager.GetString("MyNameIsInTheToOrCcField", resourceCulture);
            }
        }
        
        internal static string MyNameIsNotInTheToField {
            get {
                return ResourceManager.GetString("MyNameIsNotInTheToField", resourceCulture);
            }
        }
        
        internal static string Mystic {
            get {
                return ResourceManager.GetString("Mystic", resourceCulture);
            }
        }
        
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        internal static string NameCannotBeEmpty {
            get {
                return ResourceManager.GetString("NameCannotBeEmpty", resourceCulture);
            }
        }
        
        internal static string NetworkCommunication {
            get {
                return ResourceManager.GetString("NetworkCommunication", resourceCulture);
            }
        }
        
        internal static string NetworkDriveSelected {
            get {
                return ResourceManager.GetString("NetworkDriveSelected", resourceCulture);
            }
        }
        
        internal static string NetworkDriveSelectedLong {
            get {
                return ResourceManager.GetString("NetworkDriveSelectedLong", resourceCulture);
            }
        }
        
        internal static string Never {
            get {
                return ResourceManager.GetString("Never", resourceCulture);
            }
        }
        
        internal static string NeverBackedUp {
            get {
                return ResourceManager.GetString("NeverBackedUp", resourceCulture);
            }
        }
        
        internal static string NewItem {
            get {
                return ResourceManager.GetString("NewItem", resourceCulture);
            }
        }
        
        internal static string NewQuickText {
            get {
                return ResourceManager.GetString("NewQuickText", resourceCulture);
            }
        }
        
        internal static string NewSignature {
            get {
                return ResourceManager.GetString("NewSignature", resourceCulture);
            }
        }
        
        internal static string NewTemplate {
            get {
                return ResourceManager.GetString("NewTemplate", resourceCulture);
            }
        }
        
        internal static string Nickname {
            get {
                return ResourceManager.GetString("Nickname", resourceCulture);
            }
        }
        
        internal static string NoAction {
            get {
                return ResourceManager.GetString("NoAction", resourceCulture);
            }
        }
        
        internal static string NoAutomaticRepliesAccount {
            get {
                return ResourceManager.GetString("NoAutomaticRepliesAccount", resourceCulture);
            }
        }
        
        internal static string NoContactsSelected {
            get {
                return ResourceManager.GetString("NoContactsSelected", resourceCulture);
            }
        }
        
        internal static string NoDataThatWouldAllowConvenient {
            get {
                return ResourceManager.GetString("NoDataThatWouldAllowConvenient", resourceCulture);
            }
        }
        
        internal static string NoDistributionListName {
            get {
                return ResourceManager.GetString("NoDistributionListName", resourceCulture);
            }
        }
        
        internal static string NoDuplicates {
            get {
                return ResourceManager.GetString("NoDuplicates", resourceCulture);
            }
        }
        
        internal static string NoDuplicatesHaveBeenFound {
            get {
                return ResourceManager.GetString("NoDuplicatesHaveBeenFound", resourceCulture);
            }
        }
        
        internal static string NoEncryptionCertificatesAndKeys {
            get {
                return ResourceManager.GetString("NoEncryptionCertificatesAndKeys", resourceCulture);
            }
        }
        
        internal static string NoFilesFound {
            get {
                return ResourceManager.GetString("NoFilesFound", resourceCulture);
            }
        }
        
        internal static string NoFolderFound {
            get {
                return ResourceManager.GetString("NoFolderFound", resourceCulture);
            }
        }
        
        internal static string NoFolderHasBeenSelectedTitle {
            get {
                return ResourceManager.GetString("NoFolderHasBeenSelectedTitle", resourceCulture);
            }
        }
        
        internal static string NoFoldersWereSelected {
            get {
                return ResourceManager.GetString("NoFoldersWereSelected", resourceCulture);
            }
        }
        
        internal static string NoIdentifyingDataEntered {
            get {
                return ResourceManager.GetString("NoIdentifyingDataEntered", resourceCulture);
            }
        }
        
        internal static string NoItemsMatchSearchQuery {
            get {
                return ResourceManager.GetString("NoItemsMatchSearchQuery", resourceCulture);
            }
        }
        
        internal static string NoLicense {
            get {
                return ResourceManager.GetString("NoLicense", resourceCulture);
            }
        }
        
        internal static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        internal static string NoPrimaryEmail {
            get {
                return ResourceManager.GetString("NoPrimaryEmail", resourceCulture);
            }
        }
        
        internal static string NoQuickTextFound {
            get {
                return ResourceManager.GetString("NoQuickTextFound", resourceCulture);
            }
        }
        
        internal static string NoRecurrence {
            get {
                return ResourceManager.GetString("NoRecurrence", resourceCulture);
            }
        }
        
        internal static string NoRuleWasSelected {
            get {
                return ResourceManager.GetString("NoRuleWasSelected", resourceCulture);
            }
        }
        
        internal static string NoSendAccountSelected {
            get {
                return ResourceManager.GetString("NoSendAccountSelected", resourceCulture);
            }
        }
        
        internal static string NoSendAccountSetup {
            get {
                return ResourceManager.GetString("NoSendAccountSetup", resourceCulture);
            }
        }
        
        internal static string NoSuitableFolderFound {
            get {
                return ResourceManager.GetString("NoSuitableFolderFound", resourceCulture);
            }
        }
        
        internal static string NotAvailable {
            get {
                return ResourceManager.GetString("NotAvailable", resourceCulture);
            }
        }
        
        internal static string NotConnected {
            get {
                return ResourceManager.GetString("NotConnected", resourceCulture);
            }
        }
        
        internal static string NotDownloaded {
            get {
                return ResourceManager.GetString("NotDownloaded", resourceCulture);
            }
        }
        
        internal static string Note {
            get {
                return ResourceManager.GetString("Note", resourceCulture);
            }
        }
        
        internal static string NoteFileFilter {
            get {
                return ResourceManager.GetString("NoteFileFilter", resourceCulture);
            }
        }
        
        internal static string Notes {
            get {
                return ResourceManager.GetString("Notes", resourceCulture);
            }
        }
        
        internal static string NotesExport {
            get {
                return ResourceManager.GetString("NotesExport", resourceCulture);
            }
        }
        
        internal static string NotificationType {
            get {
                return ResourceManager.GetString("NotificationType", resourceCulture);
            }
        }
        
        internal static string NotifyDecryptedTextInreplyText {
            get {
                return ResourceManager.GetString("NotifyDecryptedTextInreplyText", resourceCulture);
            }
        }
        
        internal static string NotifyDecryptedTextInreplyTitle {
            get {
                return ResourceManager.GetString("NotifyDecryptedTextInreplyTitle", resourceCulture);
            }
        }
        
        internal static string NotifyReplyConfigurationConflict {
            get {
                return ResourceManager.GetString("NotifyReplyConfigurationConflict", resourceCulture);
            }
        }
        
        internal static string NotPossibleToGoOnline {
            get {
                return ResourceManager.GetString("NotPossibleToGoOnline", resourceCulture);
            }
        }
        
        internal static string NotSelected {
            get {
                return ResourceManager.GetString("NotSelected", resourceCulture);
            }
        }
        
        internal static string NoValidRecepients {
            get {
                return ResourceManager.GetString("NoValidRecepients", resourceCulture);
            }
        }
        
        internal static string NoWorkDaySelected {
            get {
                return ResourceManager.GetString("NoWorkDaySelected", resourceCulture);
            }
        }
        
        internal static string OAuthChangedDescription {
            get {
                return ResourceManager.GetString("OAuthChangedDescription", resourceCulture);
            }
        }
        
        internal static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        internal static string OneBackup {
            get {
                return ResourceManager.GetString("OneBackup", resourceCulture);
            }
        }
        
        internal static string OneOfTheArgumentsHasInvalidValue {
            get {
                return ResourceManager.GetString("OneOfTheArgumentsHasInvalidValue", resourceCulture);
            }
        }
        
        internal static string OneOfTheRequiredFieldsWasMissing {
            get {
                return ResourceManager.GetString("OneOfTheRequiredFieldsWasMissing", resourceCulture);
            }
        }
        
        internal static string OneOrMoreAttachmentContact {
            get {
                return ResourceManager.GetString("OneOrMoreAttachmentContact", resourceCulture);
            }
        }
        
        internal static string OneOrMoreAttachmentEvent {
            get {
                return ResourceManager.GetString("OneOrMoreAttachmentEvent", resourceCulture);
            }
        }
        
        internal static string OneOrMoreAttachmentNote {
            get {
                return ResourceManager.GetString("OneOrMoreAttachmentNote", resourceCulture);
            }
        }
        
        internal static string OneOrMoreAttachmentTask {
            get {
                return ResourceManager.GetString("OneOrMoreAttachmentTask", resourceCulture);
            }
        }
        
        internal static string OnlineMeetingLoggingCheckboxName {
            get {
                return ResourceManager.GetString("OnlineMeetingLoggingCheckboxName", resourceCulture);
            }
        }
        
        internal static string OnlineMeetingSettingsDefaultMeetingTypeAlwaysAsk {
            get {
                return ResourceManager.GetString("OnlineMeetingSettingsDefaultMeetingTypeAlwaysAsk", resourceCulture);
            }
        }
        
        internal static string OnlineMeetingSettingsDefaultMeetingTypeOnlineMeeting {
            get {
                return ResourceManager.GetString("OnlineMeetingSettingsDefaultMeetingTypeOnlineMeeting", resourceCulture);
            }
        }
        
        internal static string OnlineMeetingSettingsDefaultMeetingTypeStandardEvent {
            get {
                return ResourceManager.GetString("OnlineMeetingSettingsDefaultMeetingTypeStandardEvent", resourceCulture);
            }
        }
        
        internal static string OnlineMeetingsSettingsName {
            get {
                return ResourceManager.GetString("OnlineMeetingsSettingsName", resourceCulture);
            }
        }
        
        internal static string Only {
            get {
                return ResourceManager.GetString("Only", resourceCulture);
            }
        }
        
        internal static string OnlyMailAccountsCanBe {
            get {
                return ResourceManager.GetString("OnlyMailAccountsCanBe", resourceCulture);
            }
        }
        
        internal static string OnlyUseInlinePgp {
            get {
                return ResourceManager.GetString("OnlyUseInlinePgp", resourceCulture);
            }
        }
        
        internal static string OnlyUsePgpMime {
            get {
                return ResourceManager.GetString("OnlyUsePgpMime", resourceCulture);
            }
        }
        
        internal static string OnReceive {
            get {
                return ResourceManager.GetString("OnReceive", resourceCulture);
            }
        }
        
        internal static string OnSend {
            get {
                return ResourceManager.GetString("OnSend", resourceCulture);
            }
        }
        
        internal static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        internal static string OpeningFilesFailed {
            get {
                return ResourceManager.GetString("OpeningFilesFailed", resourceCulture);
            }
        }
        
        internal static string OpeningFilesFailedCaption {
            get {
                return ResourceManager.GetString("OpeningFilesFailedCaption", resourceCulture);
            }
        }
        
        internal static string OpeningItemError {
            get {
                return ResourceManager.GetString("OpeningItemError", resourceCulture);
            }
        }
        
        internal static string OpeningMessageError {
            get {
                return ResourceManager.GetString("OpeningMessageError", resourceCulture);
            }
        }
        
        internal static string OpeningFileError {
            get {
                return ResourceManager.GetString("OpeningFileError", resourceCulture);
            }
        }
        
        internal static string OpeningTooManyItems {
            get {
                return ResourceManager.GetString("OpeningTooManyItems", resourceCulture);
            }
        }
        
        internal static string OpeningTooManyItemsWarning {
            get {
                return ResourceManager.GetString("OpeningTooManyItemsWarning", resourceCulture);
            }
        }
        
        internal static string OpeningTooManyMessages {
            get {
                return ResourceManager.GetString("OpeningTooManyMessages", resourceCulture);
            }
        }
        
        internal static string OpeningTooManyMessagesWarning {
            get {
                return ResourceManager.GetString("OpeningTooManyMessagesWarning", resourceCulture);
            }
        }
        
        internal static string OperationCompleted {
            get {
                return ResourceManager.GetString("OperationCompleted", resourceCulture);
            }
        }
        
        internal static string OperationFailed {
            get {
                return ResourceManager.GetString("OperationFailed", resourceCulture);
            }
        }
        
        internal static string OperationFailed_0 {
            get {
                return ResourceManager.GetString("OperationFailed_0", resourceCulture);
            }
        }
        
        internal static string OptionDisabled {
            get {
                return ResourceManager.GetString("OptionDisabled", resourceCulture);
            }
        }
        
        internal static string OptionNotAvailable {
            get {
                return ResourceManager.GetString("OptionNotAvailable", resourceCulture);
            }
        }
        
        internal static string Organization {
            get {
                return ResourceManager.GetString("Organization", resourceCulture);
            }
        }
        
        internal static string OriginalMessage {
            get {
                return ResourceManager.GetString("OriginalMessage", resourceCulture);
            }
        }
        
        internal static string OriginalStartupPasswordRequiredForItsChange {
            get {
                return ResourceManager.GetString("OriginalStartupPasswordRequiredForItsChange", resourceCulture);
            }
        }
        
        internal static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        
        internal static string OutgoingPortMustBeNumerical {
            get {
                return ResourceManager.GetString("OutgoingPortMustBeNumerical", resourceCulture);
            }
        }
        
        internal static string OutlookMessage {
            get {
                return ResourceManager.GetString("OutlookMessage", resourceCulture);
            }
        }
        
        internal static string PairAsNewContact {
            get {
                return ResourceManager.GetString("PairAsNewContact", resourceCulture);
            }
        }
        
        internal static string PairWith {
            get {
                return ResourceManager.GetString("PairWith", resourceCulture);
            }
        }
        
        internal static string PasswordEmptyOrDoNotMatch {
            get {
                return ResourceManager.GetString("PasswordEmptyOrDoNotMatch", resourceCulture);
            }
        }
        
        internal static string PasswordForPrivateKey {
            get {
                return ResourceManager.GetString("PasswordForPrivateKey", resourceCulture);
            }
        }
        
        internal static string PasswordNotMatch {
            get {
                return ResourceManager.GetString("PasswordNotMatch", resourceCulture);
            }
        }
        
        internal static string PasswordNotMatchTitle {
            get {
                return ResourceManager.GetString("PasswordNotMatchTitle", resourceCulture);
            }
        }
        
        internal static string PasswordNotMinLength {
            get {
                return ResourceManager.GetString("PasswordNotMinLength", resourceCulture);
            }
        }
        
        internal static string PasswordNotMinLengthTitle {
            get {
                return ResourceManager.GetString("PasswordNotMinLengthTitle", resourceCulture);
            }
        }
        
        internal static string PasswordRequiredFor0 {
            get {
                return ResourceManager.GetString("PasswordRequiredFor0", resourceCulture);
            }
        }
    }
}
