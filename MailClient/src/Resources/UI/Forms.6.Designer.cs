namespace MailClient.Resources.UI {
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;

    internal partial class Forms {
        internal static string RuleExceptMeInTo {
            get {
                return ResourceManager.GetString("RuleExceptMeInTo", resourceCulture);
            }
        }

        internal static string RuleExceptMeInToOrCc {
            get {
                return ResourceManager.GetString("RuleExceptMeInToOrCc", resourceCulture);
            }
        }

        internal static string RuleExceptMeNotInTo {
            get {
                return ResourceManager.GetString("RuleExceptMeNotInTo", resourceCulture);
            }
        }

        internal static string RuleExceptOnlyToMe {
            get {
                return ResourceManager.GetString("RuleExceptOnlyToMe", resourceCulture);
            }
        }

        internal static string RuleExceptSize {
            get {
                return ResourceManager.GetString("RuleExceptSize", resourceCulture);
            }
        }

        internal static string RuleExceptSubject {
            get {
                return ResourceManager.GetString("RuleExceptSubject", resourceCulture);
            }
        }

        internal static string RuleExceptTo {
            get {
                return ResourceManager.GetString("RuleExceptTo", resourceCulture);
            }
        }

        internal static string RuleInvocation {
            get {
                return ResourceManager.GetString("RuleInvocation", resourceCulture);
            }
        }

        internal static string RuleName {
            get {
                return ResourceManager.GetString("RuleName", resourceCulture);
            }
        }

        internal static string RuleOnlyOneOfTheOptionsCanBeSelected {
            get {
                return ResourceManager.GetString("RuleOnlyOneOfTheOptionsCanBeSelected", resourceCulture);
            }
        }

        internal static string RuleScope {
            get {
                return ResourceManager.GetString("RuleScope", resourceCulture);
            }
        }

        internal static string RuleTemplateBodyFolder {
            get {
                return ResourceManager.GetString("RuleTemplateBodyFolder", resourceCulture);
            }
        }

        internal static string RuleTemplateBodyOrSubjectFolder {
            get {
                return ResourceManager.GetString("RuleTemplateBodyOrSubjectFolder", resourceCulture);
            }
        }

        internal static string RuleTemplateCustomReceive {
            get {
                return ResourceManager.GetString("RuleTemplateCustomReceive", resourceCulture);
            }
        }

        internal static string RuleTemplateCustomSend {
            get {
                return ResourceManager.GetString("RuleTemplateCustomSend", resourceCulture);
            }
        }

        internal static string RuleTemplateSomebodyCategory {
            get {
                return ResourceManager.GetString("RuleTemplateSomebodyCategory", resourceCulture);
            }
        }

        internal static string RuleTemplateSomebodyFolder {
            get {
                return ResourceManager.GetString("RuleTemplateSomebodyFolder", resourceCulture);
            }
        }

        internal static string RuleTemplateSpamFolder {
            get {
                return ResourceManager.GetString("RuleTemplateSpamFolder", resourceCulture);
            }
        }

        internal static string RuleTemplateSubjectFolder {
            get {
                return ResourceManager.GetString("RuleTemplateSubjectFolder", resourceCulture);
            }
        }

        internal static string RuleTextAccount {
            get {
                return ResourceManager.GetString("RuleTextAccount", resourceCulture);
            }
        }

        internal static string RuleTextAddCategories {
            get {
                return ResourceManager.GetString("RuleTextAddCategories", resourceCulture);
            }
        }

        internal static string RuleTextAddNote {
            get {
                return ResourceManager.GetString("RuleTextAddNote", resourceCulture);
            }
        }

        internal static string RuleTextAnd {
            get {
                return ResourceManager.GetString("RuleTextAnd", resourceCulture);
            }
        }

        internal static string RuleTextCategories {
            get {
                return ResourceManager.GetString("RuleTextCategories", resourceCulture);
            }
        }

        internal static string RuleTextDelete {
            get {
                return ResourceManager.GetString("RuleTextDelete", resourceCulture);
            }
        }

        internal static string RuleTextDeletePermanently {
            get {
                return ResourceManager.GetString("RuleTextDeletePermanently", resourceCulture);
            }
        }

        internal static string RuleTextExceptWhenInCc {
            get {
                return ResourceManager.GetString("RuleTextExceptWhenInCc", resourceCulture);
            }
        }

        internal static string RuleTextExceptWhenInTo {
            get {
                return ResourceManager.GetString("RuleTextExceptWhenInTo", resourceCulture);
            }
        }

        internal static string RuleTextExceptWhenInToCc {
            get {
                return ResourceManager.GetString("RuleTextExceptWhenInToCc", resourceCulture);
            }
        }

        internal static string RuleTextExceptWhenNotInTo {
            get {
                return ResourceManager.GetString("RuleTextExceptWhenNotInTo", resourceCulture);
            }
        }

        internal static string RuleTextExceptWhenSentOnlyToMe {
            get {
                return ResourceManager.GetString("RuleTextExceptWhenSentOnlyToMe", resourceCulture);
            }
        }

        internal static string RuleTextFolder {
            get {
                return ResourceManager.GetString("RuleTextFolder", resourceCulture);
            }
        }

        internal static string RuleTextFromFile {
            get {
                return ResourceManager.GetString("RuleTextFromFile", resourceCulture);
            }
        }

        internal static string RuleTextGroup {
            get {
                return ResourceManager.GetString("RuleTextGroup", resourceCulture);
            }
        }

        internal static string RuleTextHideCategories {
            get {
                return ResourceManager.GetString("RuleTextHideCategories", resourceCulture);
            }
        }

        internal static string RuleTextMarkAsRead {
            get {
                return ResourceManager.GetString("RuleTextMarkAsRead", resourceCulture);
            }
        }

        internal static string RuleTextNote {
            get {
                return ResourceManager.GetString("RuleTextNote", resourceCulture);
            }
        }

        internal static string RuleTextOr {
            get {
                return ResourceManager.GetString("RuleTextOr", resourceCulture);
            }
        }

        internal static string RuleTextPeople {
            get {
                return ResourceManager.GetString("RuleTextPeople", resourceCulture);
            }
        }

        internal static string RuleTextPlaySound {
            get {
                return ResourceManager.GetString("RuleTextPlaySound", resourceCulture);
            }
        }

        internal static string RuleTextPostfixSubject {
            get {
                return ResourceManager.GetString("RuleTextPostfixSubject", resourceCulture);
            }
        }

        internal static string RuleTextPrefixPostfixText {
            get {
                return ResourceManager.GetString("RuleTextPrefixPostfixText", resourceCulture);
            }
        }

        internal static string RuleTextPrefixSubject {
            get {
                return ResourceManager.GetString("RuleTextPrefixSubject", resourceCulture);
            }
        }

        internal static string RuleTextReceived {
            get {
                return ResourceManager.GetString("RuleTextReceived", resourceCulture);
            }
        }

        internal static string RuleTextRemoveCategories {
            get {
                return ResourceManager.GetString("RuleTextRemoveCategories", resourceCulture);
            }
        }

        internal static string RuleTextReply {
            get {
                return ResourceManager.GetString("RuleTextReply", resourceCulture);
            }
        }

        internal static string RuleTextSelected {
            get {
                return ResourceManager.GetString("RuleTextSelected", resourceCulture);
            }
        }

        internal static string RuleTextSent {
            get {
                return ResourceManager.GetString("RuleTextSent", resourceCulture);
            }
        }

        internal static string RuleTextSizeBetween {
            get {
                return ResourceManager.GetString("RuleTextSizeBetween", resourceCulture);
            }
        }

        internal static string RuleTextSkipNotification {
            get {
                return ResourceManager.GetString("RuleTextSkipNotification", resourceCulture);
            }
        }

        internal static string RuleTextStopProcessingOtherRules {
            get {
                return ResourceManager.GetString("RuleTextStopProcessingOtherRules", resourceCulture);
            }
        }

        internal static string RuleTextWords {
            get {
                return ResourceManager.GetString("RuleTextWords", resourceCulture);
            }
        }

        internal static string Running {
            get {
                return ResourceManager.GetString("Running", resourceCulture);
            }
        }

        internal static string SafeSendersFormTitle {
            get {
                return ResourceManager.GetString("SafeSendersFormTitle", resourceCulture);
            }
        }

        internal static string SampleText {
            get {
                return ResourceManager.GetString("SampleText", resourceCulture);
            }
        }

        internal static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }

        internal static string SaveCertificatePasswordForever {
            get {
                return ResourceManager.GetString("SaveCertificatePasswordForever", resourceCulture);
            }
        }

        internal static string SaveCertificatePasswordForeverMessage {
            get {
                return ResourceManager.GetString("SaveCertificatePasswordForeverMessage", resourceCulture);
            }
        }

        internal static string SaveChanges {
            get {
                return ResourceManager.GetString("SaveChanges", resourceCulture);
            }
        }

        internal static string SaveRule {
            get {
                return ResourceManager.GetString("SaveRule", resourceCulture);
            }
        }

        internal static string SaveSettingsText {
            get {
                return ResourceManager.GetString("SaveSettingsText", resourceCulture);
            }
        }

        internal static string SaveSettingsTitle {
            get {
                return ResourceManager.GetString("SaveSettingsTitle", resourceCulture);
            }
        }

        internal static string SaveUnencrypted {
            get {
                return ResourceManager.GetString("SaveUnencrypted", resourceCulture);
            }
        }

        internal static string SavingDraft {
            get {
                return ResourceManager.GetString("SavingDraft", resourceCulture);
            }
        }

        internal static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }

        internal static string SearchFolderError {
            get {
                return ResourceManager.GetString("SearchFolderError", resourceCulture);
            }
        }

        internal static string Searching {
            get {
                return ResourceManager.GetString("Searching", resourceCulture);
            }
        }

        internal static string SearchInTags {
            get {
                return ResourceManager.GetString("SearchInTags", resourceCulture);
            }
        }

        internal static string SearchResults {
            get {
                return ResourceManager.GetString("SearchResults", resourceCulture);
            }
        }

        internal static string SearchResultsIncomplete {
            get {
                return ResourceManager.GetString("SearchResultsIncomplete", resourceCulture);
            }
        }

        internal static string SeeVideo {
            get {
                return ResourceManager.GetString("SeeVideo", resourceCulture);
            }
        }

        internal static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }

        internal static string SelectACalendarlFolderToImport {
            get {
                return ResourceManager.GetString("SelectACalendarlFolderToImport", resourceCulture);
            }
        }

        internal static string SelectAContactFolderToImport {
            get {
                return ResourceManager.GetString("SelectAContactFolderToImport", resourceCulture);
            }
        }

        internal static string SelectAFileToImportFrom {
            get {
                return ResourceManager.GetString("SelectAFileToImportFrom", resourceCulture);
            }
        }

        internal static string SelectAFolderToDeduplicate {
            get {
                return ResourceManager.GetString("SelectAFolderToDeduplicate", resourceCulture);
            }
        }

        internal static string SelectAMailFolderToImport {
            get {
                return ResourceManager.GetString("SelectAMailFolderToImport", resourceCulture);
            }
        }

        internal static string SelectANoteFolderToImport {
            get {
                return ResourceManager.GetString("SelectANoteFolderToImport", resourceCulture);
            }
        }

        internal static string SelectContact {
            get {
                return ResourceManager.GetString("SelectContact", resourceCulture);
            }
        }

        internal static string SelectContactsToInvite {
            get {
                return ResourceManager.GetString("SelectContactsToInvite", resourceCulture);
            }
        }

        internal static string SelectedDirectoryDoes {
            get {
                return ResourceManager.GetString("SelectedDirectoryDoes", resourceCulture);
            }
        }

        internal static string SelectedDirectoryIsNot {
            get {
                return ResourceManager.GetString("SelectedDirectoryIsNot", resourceCulture);
            }
        }

        internal static string SelectedFileAlreadyExists {
            get {
                return ResourceManager.GetString("SelectedFileAlreadyExists", resourceCulture);
            }
        }

        internal static string SelectedJabberAccountIsNotConnected {
            get {
                return ResourceManager.GetString("SelectedJabberAccountIsNotConnected", resourceCulture);
            }
        }

        internal static string SelectFolderForDuplicates {
            get {
                return ResourceManager.GetString("SelectFolderForDuplicates", resourceCulture);
            }
        }

        internal static string SelectFolderS {
            get {
                return ResourceManager.GetString("SelectFolderS", resourceCulture);
            }
        }

        internal static string SelectFolderS2 {
            get {
                return ResourceManager.GetString("SelectFolderS2", resourceCulture);
            }
        }

        internal static string SelectImportFile {
            get {
                return ResourceManager.GetString("SelectImportFile", resourceCulture);
            }
        }

        internal static string SelectImportFiles {
            get {
                return ResourceManager.GetString("SelectImportFiles", resourceCulture);
            }
        }

        internal static string SelectWABFileLocation {
            get {
                return ResourceManager.GetString("SelectWABFileLocation", resourceCulture);
            }
        }

        internal static string Send {
            get {
                return ResourceManager.GetString("Send", resourceCulture);
            }
        }

        internal static string SendAllMessages {
            get {
                return ResourceManager.GetString("SendAllMessages", resourceCulture);
            }
        }

        internal static string SendAndReceiveAllMessages {
            get {
                return ResourceManager.GetString("SendAndReceiveAllMessages", resourceCulture);
            }
        }

        internal static string SendEmailPartiallyUnsigned {
            get {
                return ResourceManager.GetString("SendEmailPartiallyUnsigned", resourceCulture);
            }
        }

        internal static string Sender0Certificate1 {
            get {
                return ResourceManager.GetString("Sender0Certificate1", resourceCulture);
            }
        }

        internal static string SendingMessage {
            get {
                return ResourceManager.GetString("SendingMessage", resourceCulture);
            }
        }

        internal static string SendLaterComboBox10Minutes {
            get {
                return ResourceManager.GetString("SendLaterComboBox10Minutes", resourceCulture);
            }
        }

        internal static string SendLaterComboBox1Minute {
            get {
                return ResourceManager.GetString("SendLaterComboBox1Minute", resourceCulture);
            }
        }

        internal static string SendLaterComboBox2Minutes {
            get {
                return ResourceManager.GetString("SendLaterComboBox2Minutes", resourceCulture);
            }
        }

        internal static string SendLaterComboBox3Minutes {
            get {
                return ResourceManager.GetString("SendLaterComboBox3Minutes", resourceCulture);
            }
        }

        internal static string SendLaterComboBox5Minutes {
            get {
                return ResourceManager.GetString("SendLaterComboBox5Minutes", resourceCulture);
            }
        }

        internal static string SendLaterHasBeenDisabled {
            get {
                return ResourceManager.GetString("SendLaterHasBeenDisabled", resourceCulture);
            }
        }

        internal static string SendLaterPassedWarning {
            get {
                return ResourceManager.GetString("SendLaterPassedWarning", resourceCulture);
            }
        }

        internal static string SendLogs {
            get {
                return ResourceManager.GetString("SendLogs", resourceCulture);
            }
        }

        internal static string SendLogsSuccess {
            get {
                return ResourceManager.GetString("SendLogsSuccess", resourceCulture);
            }
        }

        internal static string SendPartiallyUnencrypted {
            get {
                return ResourceManager.GetString("SendPartiallyUnencrypted", resourceCulture);
            }
        }

        internal static string SendUnencrypted {
            get {
                return ResourceManager.GetString("SendUnencrypted", resourceCulture);
            }
        }

        internal static string SentOnlyToMeBr {
            get {
                return ResourceManager.GetString("SentOnlyToMeBr", resourceCulture);
            }
        }

        internal static string SentToAHrefWizardRule2 {
            get {
                return ResourceManager.GetString("SentToAHrefWizardRule2", resourceCulture);
            }
        }

        internal static string ServerFoundAuthenticationFailed {
            get {
                return ResourceManager.GetString("ServerFoundAuthenticationFailed", resourceCulture);
            }
        }

        internal static string ServerInformation {
            get {
                return ResourceManager.GetString("ServerInformation", resourceCulture);
            }
        }

        internal static string ServerRulesAccountOffline {
            get {
                return ResourceManager.GetString("ServerRulesAccountOffline", resourceCulture);
            }
        }

        internal static string SetDefaultReminderAdvance {
            get {
                return ResourceManager.GetString("SetDefaultReminderAdvance", resourceCulture);
            }
        }

        internal static string SettingsAttachmentCloudStorageProvidersLocalPath {
            get {
                return ResourceManager.GetString("SettingsAttachmentCloudStorageProvidersLocalPath", resourceCulture);
            }
        }

        internal static string SettingsAttachmentCloudStorageProvidersPrivacyLink {
            get {
                return ResourceManager.GetString("SettingsAttachmentCloudStorageProvidersPrivacyLink", resourceCulture);
            }
        }

        internal static string SettingsAttachmentCloudStorageProvidersProviderName {
            get {
                return ResourceManager.GetString("SettingsAttachmentCloudStorageProvidersProviderName", resourceCulture);
            }
        }

        internal static string SettingsExport {
            get {
                return ResourceManager.GetString("SettingsExport", resourceCulture);
            }
        }

        internal static string SettingsImportInvalidArguments {
            get {
                return ResourceManager.GetString("SettingsImportInvalidArguments", resourceCulture);
            }
        }

        internal static string SettingsImportTryingToImport {
            get {
                return ResourceManager.GetString("SettingsImportTryingToImport", resourceCulture);
            }
        }

        internal static string SettingsImportTryingToImportTitle {
            get {
                return ResourceManager.GetString("SettingsImportTryingToImportTitle", resourceCulture);
            }
        }

        internal static string SettingsOnlineMeetingsMeetnRoomNameDescription {
            get {
                return ResourceManager.GetString("SettingsOnlineMeetingsMeetnRoomNameDescription", resourceCulture);
            }
        }

        internal static string SettingsOnlineMeetingsMeetnRoomNameTitle {
            get {
                return ResourceManager.GetString("SettingsOnlineMeetingsMeetnRoomNameTitle", resourceCulture);
            }
        }

        internal static string SettingsOnlineMeetingsNextcloudTalkServerDescription {
            get {
                return ResourceManager.GetString("SettingsOnlineMeetingsNextcloudTalkServerDescription", resourceCulture);
            }
        }

        internal static string SettingsOnlineMeetingsNextcloudTalkServerTitle {
            get {
                return ResourceManager.GetString("SettingsOnlineMeetingsNextcloudTalkServerTitle", resourceCulture);
            }
        }

        internal static string SettingsOnlineMeetingsProviderName {
            get {
                return ResourceManager.GetString("SettingsOnlineMeetingsProviderName", resourceCulture);
            }
        }

        internal static string SettingsOnlineMeetingsProviderUsername {
            get {
                return ResourceManager.GetString("SettingsOnlineMeetingsProviderUsername", resourceCulture);
            }
        }

        internal static string SettingsOnlineMeetingsSmarterMailServerDescription {
            get {
                return ResourceManager.GetString("SettingsOnlineMeetingsSmarterMailServerDescription", resourceCulture);
            }
        }

        internal static string SettingsOnlineMeetingsSmarterMailServerTitle {
            get {
                return ResourceManager.GetString("SettingsOnlineMeetingsSmarterMailServerTitle", resourceCulture);
            }
        }

        internal static string SetUpAnAccount {
            get {
                return ResourceManager.GetString("SetUpAnAccount", resourceCulture);
            }
        }

        internal static string ShareFolderEnterEmailAddressDescription {
            get {
                return ResourceManager.GetString("ShareFolderEnterEmailAddressDescription", resourceCulture);
            }
        }

        internal static string ShareFolderEnterEmailAddressTitle {
            get {
                return ResourceManager.GetString("ShareFolderEnterEmailAddressTitle", resourceCulture);
            }
        }

        internal static string ShareTitle {
            get {
                return ResourceManager.GetString("ShareTitle", resourceCulture);
            }
        }

        internal static string ShareWithFriendsDescription {
            get {
                return ResourceManager.GetString("ShareWithFriendsDescription", resourceCulture);
            }
        }

        internal static string ShareWithFriendsHeader {
            get {
                return ResourceManager.GetString("ShareWithFriendsHeader", resourceCulture);
            }
        }

        internal static string Shortcut {
            get {
                return ResourceManager.GetString("Shortcut", resourceCulture);
            }
        }

        internal static string ShortcutAlreadyAssignedCaption {
            get {
                return ResourceManager.GetString("ShortcutAlreadyAssignedCaption", resourceCulture);
            }
        }

        internal static string ShortcutAlreadyAssignedToCategory {
            get {
                return ResourceManager.GetString("ShortcutAlreadyAssignedToCategory", resourceCulture);
            }
        }

        internal static string ShowDisplayAs {
            get {
                return ResourceManager.GetString("ShowDisplayAs", resourceCulture);
            }
        }

        internal static string ShowIconsOnly {
            get {
                return ResourceManager.GetString("ShowIconsOnly", resourceCulture);
            }
        }

        internal static string ShowMore {
            get {
                return ResourceManager.GetString("ShowMore", resourceCulture);
            }
        }

        internal static string ShowOptions {
            get {
                return ResourceManager.GetString("ShowOptions", resourceCulture);
            }
        }

        internal static string SignatureAlgorithm {
            get {
                return ResourceManager.GetString("SignatureAlgorithm", resourceCulture);
            }
        }

        internal static string SignatureCertificateRequiredCaption {
            get {
                return ResourceManager.GetString("SignatureCertificateRequiredCaption", resourceCulture);
            }
        }

        internal static string SignatureDateInsideKeyValidity {
            get {
                return ResourceManager.GetString("SignatureDateInsideKeyValidity", resourceCulture);
            }
        }

        internal static string SignatureDateOutsideKeyValidity {
            get {
                return ResourceManager.GetString("SignatureDateOutsideKeyValidity", resourceCulture);
            }
        }

        internal static string SignatureDecoding {
            get {
                return ResourceManager.GetString("SignatureDecoding", resourceCulture);
            }
        }

        internal static string SignatureDecodingFailure {
            get {
                return ResourceManager.GetString("SignatureDecodingFailure", resourceCulture);
            }
        }

        internal static string SignatureDownloadTitle {
            get {
                return ResourceManager.GetString("SignatureDownloadTitle", resourceCulture);
            }
        }

        internal static string SignatureEditing {
            get {
                return ResourceManager.GetString("SignatureEditing", resourceCulture);
            }
        }

        internal static string SignatureIsMalformed {
            get {
                return ResourceManager.GetString("SignatureIsMalformed", resourceCulture);
            }
        }

        internal static string SignatureIsNotAllowedToModify {
            get {
                return ResourceManager.GetString("SignatureIsNotAllowedToModify", resourceCulture);
            }
        }

        internal static string SignatureIsNotAllowedToRemove {
            get {
                return ResourceManager.GetString("SignatureIsNotAllowedToRemove", resourceCulture);
            }
        }

        internal static string SignatureLibrary {
            get {
                return ResourceManager.GetString("SignatureLibrary", resourceCulture);
            }
        }

        internal static string SignatureSaveDialogTitle {
            get {
                return ResourceManager.GetString("SignatureSaveDialogTitle", resourceCulture);
            }
        }

        internal static string SignatureSaveMessage {
            get {
                return ResourceManager.GetString("SignatureSaveMessage", resourceCulture);
            }
        }

        internal static string SignatureValidation {
            get {
                return ResourceManager.GetString("SignatureValidation", resourceCulture);
            }
        }

        internal static string SigningAndEncryption {
            get {
                return ResourceManager.GetString("SigningAndEncryption", resourceCulture);
            }
        }

        internal static string SigningMessageExceptionCaption {
            get {
                return ResourceManager.GetString("SigningMessageExceptionCaption", resourceCulture);
            }
        }

        internal static string SigningMessageExceptionWantToSendUnsigned {
            get {
                return ResourceManager.GetString("SigningMessageExceptionWantToSendUnsigned", resourceCulture);
            }
        }

        internal static string SigningNoPrivateKeyCaption {
            get {
                return ResourceManager.GetString("SigningNoPrivateKeyCaption", resourceCulture);
            }
        }

        internal static string SigningNoPrivateKeyWantToSendUnsigned {
            get {
                return ResourceManager.GetString("SigningNoPrivateKeyWantToSendUnsigned", resourceCulture);
            }
        }

        internal static string SigningPublicKeyAlgorithmUnsupportedCaption {
            get {
                return ResourceManager.GetString("SigningPublicKeyAlgorithmUnsupportedCaption", resourceCulture);
            }
        }

        internal static string SigningPublicKeyAlgorithmUnsupportedWantToSendUnsigned {
            get {
                return ResourceManager.GetString("SigningPublicKeyAlgorithmUnsupportedWantToSendUnsigned", resourceCulture);
            }
        }

        internal static string SigningWarning {
            get {
                return ResourceManager.GetString("SigningWarning", resourceCulture);
            }
        }

        internal static string SingleRecipientVariableFound {
            get {
                return ResourceManager.GetString("SingleRecipientVariableFound", resourceCulture);
            }
        }

        internal static string SkipMigration {
            get {
                return ResourceManager.GetString("SkipMigration", resourceCulture);
            }
        }

        internal static string SkypeName {
            get {
                return ResourceManager.GetString("SkypeName", resourceCulture);
            }
        }

        internal static string SlackChatAccountAuthFailed {
            get {
                return ResourceManager.GetString("SlackChatAccountAuthFailed", resourceCulture);
            }
        }

        internal static string SMIMECertificateItem {
            get {
                return ResourceManager.GetString("SMIMECertificateItem", resourceCulture);
            }
        }

        internal static string SmimeCertificatesForRecipientsAreNotValid {
            get {
                return ResourceManager.GetString("SmimeCertificatesForRecipientsAreNotValid", resourceCulture);
            }
        }

        internal static string Snooze {
            get {
                return ResourceManager.GetString("Snooze", resourceCulture);
            }
        }

        internal static string SnoozeUntilToolbarPrefixForSnoozedItems {
            get {
                return ResourceManager.GetString("SnoozeUntilToolbarPrefixForSnoozedItems", resourceCulture);
            }
        }

        internal static string SomeItemsHasBeenChanged {
            get {
                return ResourceManager.GetString("SomeItemsHasBeenChanged", resourceCulture);
            }
        }

        internal static string SomethingWasntSynchronized {
            get {
                return ResourceManager.GetString("SomethingWasntSynchronized", resourceCulture);
            }
        }

        internal static string SoundFile {
            get {
                return ResourceManager.GetString("SoundFile", resourceCulture);
            }
        }

        internal static string SoundFilesDescription {
            get {
                return ResourceManager.GetString("SoundFilesDescription", resourceCulture);
            }
        }

        internal static string SpamFilter {
            get {
                return ResourceManager.GetString("SpamFilter", resourceCulture);
            }
        }

        internal static string SpecificFolder {
            get {
                return ResourceManager.GetString("SpecificFolder", resourceCulture);
            }
        }

        internal static string SpecificFolderFavorites {
            get {
                return ResourceManager.GetString("SpecificFolderFavorites", resourceCulture);
            }
        }

        internal static string SpecificFolderSearchFolders {
            get {
                return ResourceManager.GetString("SpecificFolderSearchFolders", resourceCulture);
            }
        }

        internal static string SpecificFolderTags {
            get {
                return ResourceManager.GetString("SpecificFolderTags", resourceCulture);
            }
        }

        internal static string SpecifiedPathTooLong {
            get {
                return ResourceManager.GetString("SpecifiedPathTooLong", resourceCulture);
            }
        }

        internal static string SpecifiedSize2 {
            get {
                return ResourceManager.GetString("SpecifiedSize2", resourceCulture);
            }
        }

        internal static string SpellCheck {
            get {
                return ResourceManager.GetString("SpellCheck", resourceCulture);
            }
        }

        internal static string SpellCheckCompleted {
            get {
                return ResourceManager.GetString("SpellCheckCompleted", resourceCulture);
            }
        }

        internal static string SpellCheckDictionaryNotFound {
            get {
                return ResourceManager.GetString("SpellCheckDictionaryNotFound", resourceCulture);
            }
        }

        internal static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }

        internal static string StartsOnJan1 {
            get {
                return ResourceManager.GetString("StartsOnJan1", resourceCulture);
            }
        }

        internal static string StartupPasswordCaption {
            get {
                return ResourceManager.GetString("StartupPasswordCaption", resourceCulture);
            }
        }

        internal static string StartupPasswordPrompt {
            get {
                return ResourceManager.GetString("StartupPasswordPrompt", resourceCulture);
            }
        }

        internal static string State {
            get {
                return ResourceManager.GetString("State", resourceCulture);
            }
        }

        internal static string StateCounty {
            get {
                return ResourceManager.GetString("StateCounty", resourceCulture);
            }
        }

        internal static string StatusMessageFor0 {
            get {
                return ResourceManager.GetString("StatusMessageFor0", resourceCulture);
            }
        }

        internal static string StdErr {
            get {
                return ResourceManager.GetString("StdErr", resourceCulture);
            }
        }

        internal static string StdOut {
            get {
                return ResourceManager.GetString("StdOut", resourceCulture);
            }
        }

        internal static string StoppedWorking {
            get {
                return ResourceManager.GetString("StoppedWorking", resourceCulture);
            }
        }

        internal static string Street {
            get {
                return ResourceManager.GetString("Street", resourceCulture);
            }
        }

        internal static string SubfolderOfTheSameNameAlreadyExists {
            get {
                return ResourceManager.GetString("SubfolderOfTheSameNameAlreadyExists", resourceCulture);
            }
        }

        internal static string SubfolderOfTheSameNameAndDifferentTypeAlreadyExists {
            get {
                return ResourceManager.GetString("SubfolderOfTheSameNameAndDifferentTypeAlreadyExists", resourceCulture);
            }
        }

        internal static string Subject {
            get {
                return ResourceManager.GetString("Subject", resourceCulture);
            }
        }

        internal static string SubjectNotSet {
            get {
                return ResourceManager.GetString("SubjectNotSet", resourceCulture);
            }
        }

        internal static string SubscribeDescription {
            get {
                return ResourceManager.GetString("SubscribeDescription", resourceCulture);
            }
        }

        internal static string SubscribeTitle {
            get {
                return ResourceManager.GetString("SubscribeTitle", resourceCulture);
            }
        }

        internal static string Summary {
            get {
                return ResourceManager.GetString("Summary", resourceCulture);
            }
        }

        internal static string SymmetricAlgorithm {
            get {
                return ResourceManager.GetString("SymmetricAlgorithm", resourceCulture);
            }
        }

        internal static string Synchronize {
            get {
                return ResourceManager.GetString("Synchronize", resourceCulture);
            }
        }

        internal static string SystemTheme {
            get {
                return ResourceManager.GetString("SystemTheme", resourceCulture);
            }
        }

        internal static string Tag {
            get {
                return ResourceManager.GetString("Tag", resourceCulture);
            }
        }

        internal static string Tags {
            get {
                return ResourceManager.GetString("Tags", resourceCulture);
            }
        }

        internal static string TakeNoAction {
            get {
                return ResourceManager.GetString("TakeNoAction", resourceCulture);
            }
        }

        internal static string Task {
            get {
                return ResourceManager.GetString("Task", resourceCulture);
            }
        }

        internal static string TaskDialogCertificateDownloadedDescriptionLine {
            get {
                return ResourceManager.GetString("TaskDialogCertificateDownloadedDescriptionLine", resourceCulture);
            }
        }

        internal static string TaskDialogCertificateDownloadedMoreInfoButton {
            get {
                return ResourceManager.GetString("TaskDialogCertificateDownloadedMoreInfoButton", resourceCulture);
            }
        }
    }
}
