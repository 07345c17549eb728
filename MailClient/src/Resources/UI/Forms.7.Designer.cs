namespace MailClient.Resources.UI {
    using System;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.CodeDom.Compiler;

    internal partial class Forms {

        internal static string TaskDialogCertificateDownloadedMoreInformationWithEmail {
            get {
                return ResourceManager.GetString("TaskDialogCertificateDownloadedMoreInformationWithEmail", resourceCulture);
            }
        }

        internal static string TaskDialogCertificateDownloadedTitle {
            get {
                return ResourceManager.GetString("TaskDialogCertificateDownloadedTitle", resourceCulture);
            }
        }

        internal static string Tasks {
            get {
                return ResourceManager.GetString("Tasks", resourceCulture);
            }
        }

        internal static string TasksExport {
            get {
                return ResourceManager.GetString("TasksExport", resourceCulture);
            }
        }

        internal static string TaskWithStartDateRequiresDueDate {
            get {
                return ResourceManager.GetString("TaskWithStartDateRequiresDueDate", resourceCulture);
            }
        }

        internal static string TeamsChatAccountAuthFailed {
            get {
                return ResourceManager.GetString("TeamsChatAccountAuthFailed", resourceCulture);
            }
        }

        internal static string TemplateAlreadyExistsText {
            get {
                return ResourceManager.GetString("TemplateAlreadyExistsText", resourceCulture);
            }
        }

        internal static string TemplateAlreadyExistsTitle {
            get {
                return ResourceManager.GetString("TemplateAlreadyExistsTitle", resourceCulture);
            }
        }

        internal static string TemplateChange {
            get {
                return ResourceManager.GetString("TemplateChange", resourceCulture);
            }
        }

        internal static string TemplateEditing {
            get {
                return ResourceManager.GetString("TemplateEditing", resourceCulture);
            }
        }

        internal static string TemplateIsNotAllowedToModify {
            get {
                return ResourceManager.GetString("TemplateIsNotAllowedToModify", resourceCulture);
            }
        }

        internal static string TemplateIsNotAllowedToRemove {
            get {
                return ResourceManager.GetString("TemplateIsNotAllowedToRemove", resourceCulture);
            }
        }

        internal static string TemplateNameMustBeSetText {
            get {
                return ResourceManager.GetString("TemplateNameMustBeSetText", resourceCulture);
            }
        }

        internal static string TemplateNameMustBeSetTitle {
            get {
                return ResourceManager.GetString("TemplateNameMustBeSetTitle", resourceCulture);
            }
        }

        internal static string TheAddressYouEnteredIsInvalid {
            get {
                return ResourceManager.GetString("TheAddressYouEnteredIsInvalid", resourceCulture);
            }
        }

        internal static string TheDatabasePresentOnThis {
            get {
                return ResourceManager.GetString("TheDatabasePresentOnThis", resourceCulture);
            }
        }

        internal static string TheEncryptionHasProblem {
            get {
                return ResourceManager.GetString("TheEncryptionHasProblem", resourceCulture);
            }
        }

        internal static string TheFolderWithSpecifiedNameAlreadyExists {
            get {
                return ResourceManager.GetString("TheFolderWithSpecifiedNameAlreadyExists", resourceCulture);
            }
        }

        internal static string TheFolderYourSelected {
            get {
                return ResourceManager.GetString("TheFolderYourSelected", resourceCulture);
            }
        }

        internal static string Theme {
            get {
                return ResourceManager.GetString("Theme", resourceCulture);
            }
        }

        internal static string ThemeBy0Author {
            get {
                return ResourceManager.GetString("ThemeBy0Author", resourceCulture);
            }
        }

        internal static string Themes {
            get {
                return ResourceManager.GetString("Themes", resourceCulture);
            }
        }

        internal static string TheMessageHashDiffers {
            get {
                return ResourceManager.GetString("TheMessageHashDiffers", resourceCulture);
            }
        }

        internal static string TheNameCanNotBeEmpty {
            get {
                return ResourceManager.GetString("TheNameCanNotBeEmpty", resourceCulture);
            }
        }

        internal static string ThePasswordYouSpecified {
            get {
                return ResourceManager.GetString("ThePasswordYouSpecified", resourceCulture);
            }
        }

        internal static string ThereAreNoLogFiles {
            get {
                return ResourceManager.GetString("ThereAreNoLogFiles", resourceCulture);
            }
        }

        internal static string ThereIsNoSigningCertificate {
            get {
                return ResourceManager.GetString("ThereIsNoSigningCertificate", resourceCulture);
            }
        }

        internal static string TheSignatureIsNotValid {
            get {
                return ResourceManager.GetString("TheSignatureIsNotValid", resourceCulture);
            }
        }

        internal static string TheSignatureIsValid {
            get {
                return ResourceManager.GetString("TheSignatureIsValid", resourceCulture);
            }
        }

        internal static string ThisApplicationIsNotTheDefault {
            get {
                return ResourceManager.GetString("ThisApplicationIsNotTheDefault", resourceCulture);
            }
        }

        internal static string ThisApplicationIsTheDefault {
            get {
                return ResourceManager.GetString("ThisApplicationIsTheDefault", resourceCulture);
            }
        }

        internal static string ThisContactCannotBeAdded {
            get {
                return ResourceManager.GetString("ThisContactCannotBeAdded", resourceCulture);
            }
        }

        internal static string ThisContactHasBeenDeleted {
            get {
                return ResourceManager.GetString("ThisContactHasBeenDeleted", resourceCulture);
            }
        }

        internal static string ThisContactHasBeenUpdated {
            get {
                return ResourceManager.GetString("ThisContactHasBeenUpdated", resourceCulture);
            }
        }

        internal static string ThisDistributionListHasBeenDeleted {
            get {
                return ResourceManager.GetString("ThisDistributionListHasBeenDeleted", resourceCulture);
            }
        }

        internal static string ThisDistributionListHasBeenUpdated {
            get {
                return ResourceManager.GetString("ThisDistributionListHasBeenUpdated", resourceCulture);
            }
        }

        internal static string ThisItemHasBeenDeleted {
            get {
                return ResourceManager.GetString("ThisItemHasBeenDeleted", resourceCulture);
            }
        }

        internal static string ThisItemHasBeenUpdated {
            get {
                return ResourceManager.GetString("ThisItemHasBeenUpdated", resourceCulture);
            }
        }

        internal static string ThisNoteHasBeenDeleted {
            get {
                return ResourceManager.GetString("ThisNoteHasBeenDeleted", resourceCulture);
            }
        }

        internal static string ThisNoteHasBeenUpdated {
            get {
                return ResourceManager.GetString("ThisNoteHasBeenUpdated", resourceCulture);
            }
        }

        internal static string Thumbprint {
            get {
                return ResourceManager.GetString("Thumbprint", resourceCulture);
            }
        }

        internal static string ThunderbirdNotInstalled {
            get {
                return ResourceManager.GetString("ThunderbirdNotInstalled", resourceCulture);
            }
        }

        internal static string ThunderbirdNotInstalledTitle {
            get {
                return ResourceManager.GetString("ThunderbirdNotInstalledTitle", resourceCulture);
            }
        }

        internal static string ToAHrefWizardRuleToMemberOfGroup {
            get {
                return ResourceManager.GetString("ToAHrefWizardRuleToMemberOfGroup", resourceCulture);
            }
        }

        internal static string TooManyItems {
            get {
                return ResourceManager.GetString("TooManyItems", resourceCulture);
            }
        }

        internal static string TouchInput {
            get {
                return ResourceManager.GetString("TouchInput", resourceCulture);
            }
        }

        internal static string TranslateToLanguage {
            get {
                return ResourceManager.GetString("TranslateToLanguage", resourceCulture);
            }
        }

        internal static string TranslatingOperationCaption {
            get {
                return ResourceManager.GetString("TranslatingOperationCaption", resourceCulture);
            }
        }

        internal static string TranslationAuto {
            get {
                return ResourceManager.GetString("TranslationAuto", resourceCulture);
            }
        }

        internal static string TranslationErrorTitle {
            get {
                return ResourceManager.GetString("TranslationErrorTitle", resourceCulture);
            }
        }

        internal static string TranslationException {
            get {
                return ResourceManager.GetString("TranslationException", resourceCulture);
            }
        }

        internal static string TranslationsLogging {
            get {
                return ResourceManager.GetString("TranslationsLogging", resourceCulture);
            }
        }

        internal static string TranslationWebException {
            get {
                return ResourceManager.GetString("TranslationWebException", resourceCulture);
            }
        }

        internal static string TryingToAttachDirectory {
            get {
                return ResourceManager.GetString("TryingToAttachDirectory", resourceCulture);
            }
        }

        internal static string TwoOrMoreBackups {
            get {
                return ResourceManager.GetString("TwoOrMoreBackups", resourceCulture);
            }
        }

        internal static string Uknown {
            get {
                return ResourceManager.GetString("Uknown", resourceCulture);
            }
        }

        internal static string UnableToAddIMContactToRoster {
            get {
                return ResourceManager.GetString("UnableToAddIMContactToRoster", resourceCulture);
            }
        }

        internal static string UnableToChooseSuitableTechnology {
            get {
                return ResourceManager.GetString("UnableToChooseSuitableTechnology", resourceCulture);
            }
        }

        internal static string UnableToOpenWebPage {
            get {
                return ResourceManager.GetString("UnableToOpenWebPage", resourceCulture);
            }
        }

        internal static string UnableToOpenWebPageCheckAssociations {
            get {
                return ResourceManager.GetString("UnableToOpenWebPageCheckAssociations", resourceCulture);
            }
        }

        internal static string UnableToSetDefaultAccount {
            get {
                return ResourceManager.GetString("UnableToSetDefaultAccount", resourceCulture);
            }
        }

        internal static string UndoSendHasBeenDisabled {
            get {
                return ResourceManager.GetString("UndoSendHasBeenDisabled", resourceCulture);
            }
        }

        internal static string UnencryptedForward {
            get {
                return ResourceManager.GetString("UnencryptedForward", resourceCulture);
            }
        }

        internal static string UnencryptedReply {
            get {
                return ResourceManager.GetString("UnencryptedReply", resourceCulture);
            }
        }

        internal static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }

        internal static string UnknownError {
            get {
                return ResourceManager.GetString("UnknownError", resourceCulture);
            }
        }

        internal static string UnsupportedFeature {
            get {
                return ResourceManager.GetString("UnsupportedFeature", resourceCulture);
            }
        }

        internal static string UntilApplicationExit {
            get {
                return ResourceManager.GetString("UntilApplicationExit", resourceCulture);
            }
        }

        internal static string UpdateAvailable {
            get {
                return ResourceManager.GetString("UpdateAvailable", resourceCulture);
            }
        }

        internal static string UpdatedFiles {
            get {
                return ResourceManager.GetString("UpdatedFiles", resourceCulture);
            }
        }

        internal static string UpdateDownload {
            get {
                return ResourceManager.GetString("UpdateDownload", resourceCulture);
            }
        }

        internal static string UpdateInstallation {
            get {
                return ResourceManager.GetString("UpdateInstallation", resourceCulture);
            }
        }

        internal static string UpdateNow {
            get {
                return ResourceManager.GetString("UpdateNow", resourceCulture);
            }
        }

        internal static string UpdatesLogging {
            get {
                return ResourceManager.GetString("UpdatesLogging", resourceCulture);
            }
        }

        internal static string UpdatingProviderDatabase {
            get {
                return ResourceManager.GetString("UpdatingProviderDatabase", resourceCulture);
            }
        }

        internal static string UpdatingTagsOperationTitle {
            get {
                return ResourceManager.GetString("UpdatingTagsOperationTitle", resourceCulture);
            }
        }

        internal static string UpgradeAvailable {
            get {
                return ResourceManager.GetString("UpgradeAvailable", resourceCulture);
            }
        }

        internal static string URICalendar {
            get {
                return ResourceManager.GetString("URICalendar", resourceCulture);
            }
        }

        internal static string URICalendarRequest {
            get {
                return ResourceManager.GetString("URICalendarRequest", resourceCulture);
            }
        }

        internal static string URIHomepage {
            get {
                return ResourceManager.GetString("URIHomepage", resourceCulture);
            }
        }

        internal static string URIOther {
            get {
                return ResourceManager.GetString("URIOther", resourceCulture);
            }
        }

        internal static string URIProfile {
            get {
                return ResourceManager.GetString("URIProfile", resourceCulture);
            }
        }

        internal static string URIWork {
            get {
                return ResourceManager.GetString("URIWork", resourceCulture);
            }
        }

        internal static string URLFreeBusy {
            get {
                return ResourceManager.GetString("URLFreeBusy", resourceCulture);
            }
        }

        internal static string URLWebPage {
            get {
                return ResourceManager.GetString("URLWebPage", resourceCulture);
            }
        }

        internal static string UseForAllAttachedDirectories {
            get {
                return ResourceManager.GetString("UseForAllAttachedDirectories", resourceCulture);
            }
        }

        internal static string UserAlreadyExists {
            get {
                return ResourceManager.GetString("UserAlreadyExists", resourceCulture);
            }
        }

        internal static string UserName {
            get {
                return ResourceManager.GetString("UserName", resourceCulture);
            }
        }

        internal static string UserPresence {
            get {
                return ResourceManager.GetString("UserPresence", resourceCulture);
            }
        }

        internal static string UsingAHrefWizardRuleUsingAccount2 {
            get {
                return ResourceManager.GetString("UsingAHrefWizardRuleUsingAccount2", resourceCulture);
            }
        }

        internal static string ValueIsNotAValidEmail {
            get {
                return ResourceManager.GetString("ValueIsNotAValidEmail", resourceCulture);
            }
        }

        internal static string ValueNotValid {
            get {
                return ResourceManager.GetString("ValueNotValid", resourceCulture);
            }
        }

        internal static string VariableFound {
            get {
                return ResourceManager.GetString("VariableFound", resourceCulture);
            }
        }

        internal static string VCFExport {
            get {
                return ResourceManager.GetString("VCFExport", resourceCulture);
            }
        }

        internal static string VCFImportSelectFolder {
            get {
                return ResourceManager.GetString("VCFImportSelectFolder", resourceCulture);
            }
        }

        internal static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }

        internal static string ViolaTheme {
            get {
                return ResourceManager.GetString("ViolaTheme", resourceCulture);
            }
        }

        internal static string WaitingForTheMessageToBeLoaded {
            get {
                return ResourceManager.GetString("WaitingForTheMessageToBeLoaded", resourceCulture);
            }
        }

        internal static string WarningDatabaseBackupWillBeCancelled {
            get {
                return ResourceManager.GetString("WarningDatabaseBackupWillBeCancelled", resourceCulture);
            }
        }

        internal static string WarningFolderReadOnly {
            get {
                return ResourceManager.GetString("WarningFolderReadOnly", resourceCulture);
            }
        }

        internal static string WarningSomeFoldersReadOnly {
            get {
                return ResourceManager.GetString("WarningSomeFoldersReadOnly", resourceCulture);
            }
        }

        internal static string WatchForNotRepliedAlreadyNotified {
            get {
                return ResourceManager.GetString("WatchForNotRepliedAlreadyNotified", resourceCulture);
            }
        }

        internal static string WatchForReplyButtonStopWatchingForReply {
            get {
                return ResourceManager.GetString("WatchForReplyButtonStopWatchingForReply", resourceCulture);
            }
        }

        internal static string WatchForReplyButtonWatchForReply {
            get {
                return ResourceManager.GetString("WatchForReplyButtonWatchForReply", resourceCulture);
            }
        }

        internal static string WatchForReplyRemoveFromFolderIn1Day {
            get {
                return ResourceManager.GetString("WatchForReplyRemoveFromFolderIn1Day", resourceCulture);
            }
        }

        internal static string WatchForReplyRemoveFromFolderIn1Month {
            get {
                return ResourceManager.GetString("WatchForReplyRemoveFromFolderIn1Month", resourceCulture);
            }
        }

        internal static string WatchForReplyRemoveFromFolderIn1Week {
            get {
                return ResourceManager.GetString("WatchForReplyRemoveFromFolderIn1Week", resourceCulture);
            }
        }

        internal static string WatchForReplyRemoveFromFolderIn2Weeks {
            get {
                return ResourceManager.GetString("WatchForReplyRemoveFromFolderIn2Weeks", resourceCulture);
            }
        }

        internal static string WatchForReplyRemoveFromFolderIn3Days {
            get {
                return ResourceManager.GetString("WatchForReplyRemoveFromFolderIn3Days", resourceCulture);
            }
        }

        internal static string WatchForReplyRemoveFromFolderNever {
            get {
                return ResourceManager.GetString("WatchForReplyRemoveFromFolderNever", resourceCulture);
            }
        }

        internal static string WatchForReplyRemoveFromFolderWhenReceived {
            get {
                return ResourceManager.GetString("WatchForReplyRemoveFromFolderWhenReceived", resourceCulture);
            }
        }

        internal static string WeatherDetailDate {
            get {
                return ResourceManager.GetString("WeatherDetailDate", resourceCulture);
            }
        }

        internal static string WeatherDetailDay {
            get {
                return ResourceManager.GetString("WeatherDetailDay", resourceCulture);
            }
        }

        internal static string WeatherDetailNight {
            get {
                return ResourceManager.GetString("WeatherDetailNight", resourceCulture);
            }
        }

        internal static string WeatherDetailSunrise {
            get {
                return ResourceManager.GetString("WeatherDetailSunrise", resourceCulture);
            }
        }

        internal static string WeatherDetailSunset {
            get {
                return ResourceManager.GetString("WeatherDetailSunset", resourceCulture);
            }
        }

        internal static string WebWidgetDescription {
            get {
                return ResourceManager.GetString("WebWidgetDescription", resourceCulture);
            }
        }

        internal static string WebWidgets {
            get {
                return ResourceManager.GetString("WebWidgets", resourceCulture);
            }
        }

        internal static string WelcomeAndSetUp {
            get {
                return ResourceManager.GetString("WelcomeAndSetUp", resourceCulture);
            }
        }

        internal static string WelcomeDescription {
            get {
                return ResourceManager.GetString("WelcomeDescription", resourceCulture);
            }
        }

        internal static string WelcomeDescriptionUpgrade {
            get {
                return ResourceManager.GetString("WelcomeDescriptionUpgrade", resourceCulture);
            }
        }

        internal static string WelcomeToBrand {
            get {
                return ResourceManager.GetString("WelcomeToBrand", resourceCulture);
            }
        }

        internal static string WelcomeToBrandAndVersion {
            get {
                return ResourceManager.GetString("WelcomeToBrandAndVersion", resourceCulture);
            }
        }

        internal static string WhatActionDoYouWant {
            get {
                return ResourceManager.GetString("WhatActionDoYouWant", resourceCulture);
            }
        }

        internal static string WhatsNewDescription {
            get {
                return ResourceManager.GetString("WhatsNewDescription", resourceCulture);
            }
        }

        internal static string Widgets {
            get {
                return ResourceManager.GetString("Widgets", resourceCulture);
            }
        }

        internal static string WindowsAddressBookFileFilter {
            get {
                return ResourceManager.GetString("WindowsAddressBookFileFilter", resourceCulture);
            }
        }

        internal static string WithAHrefWizardRuleWithSize2 {
            get {
                return ResourceManager.GetString("WithAHrefWizardRuleWithSize2", resourceCulture);
            }
        }

        internal static string WithAHrefWizardRuleWordsInBody2 {
            get {
                return ResourceManager.GetString("WithAHrefWizardRuleWordsInBody2", resourceCulture);
            }
        }

        internal static string WithAHrefWizardRuleWordsInHeader2 {
            get {
                return ResourceManager.GetString("WithAHrefWizardRuleWordsInHeader2", resourceCulture);
            }
        }

        internal static string WithAHrefWizardRuleWordsInSubject2 {
            get {
                return ResourceManager.GetString("WithAHrefWizardRuleWordsInSubject2", resourceCulture);
            }
        }

        internal static string WithAHrefWizardRuleWordsInSubjectOrBody2 {
            get {
                return ResourceManager.GetString("WithAHrefWizardRuleWordsInSubjectOrBody2", resourceCulture);
            }
        }

        internal static string WithAttachmentBr {
            get {
                return ResourceManager.GetString("WithAttachmentBr", resourceCulture);
            }
        }

        internal static string wizardCreateProfileText1 {
            get {
                return ResourceManager.GetString("wizardCreateProfileText1", resourceCulture);
            }
        }

        internal static string wizardCreateProfileText2 {
            get {
                return ResourceManager.GetString("wizardCreateProfileText2", resourceCulture);
            }
        }

        internal static string wizardCreateProfileText3 {
            get {
                return ResourceManager.GetString("wizardCreateProfileText3", resourceCulture);
            }
        }

        internal static string WizardExportHeaderExportToEmdf {
            get {
                return ResourceManager.GetString("WizardExportHeaderExportToEmdf", resourceCulture);
            }
        }

        internal static string WizardExportHeaderExportToEml {
            get {
                return ResourceManager.GetString("WizardExportHeaderExportToEml", resourceCulture);
            }
        }

        internal static string WizardInitialFailedToObtainOAuthCredentials {
            get {
                return ResourceManager.GetString("WizardInitialFailedToObtainOAuthCredentials", resourceCulture);
            }
        }

        internal static string wizardRuleFolderCannotBeSelectedAsDestination {
            get {
                return ResourceManager.GetString("wizardRuleFolderCannotBeSelectedAsDestination", resourceCulture);
            }
        }

        internal static string wizardWordSelectionMaximumWords {
            get {
                return ResourceManager.GetString("wizardWordSelectionMaximumWords", resourceCulture);
            }
        }

        internal static string Word0Of1 {
            get {
                return ResourceManager.GetString("Word0Of1", resourceCulture);
            }
        }

        internal static string WorkDayDurationMustBe {
            get {
                return ResourceManager.GetString("WorkDayDurationMustBe", resourceCulture);
            }
        }

        internal static string WorkDayEndMustBeGreater {
            get {
                return ResourceManager.GetString("WorkDayEndMustBeGreater", resourceCulture);
            }
        }

        internal static string WorkDayHours {
            get {
                return ResourceManager.GetString("WorkDayHours", resourceCulture);
            }
        }

        internal static string WorkDaySettingsError {
            get {
                return ResourceManager.GetString("WorkDaySettingsError", resourceCulture);
            }
        }

        internal static string WrongDatabaseLocation {
            get {
                return ResourceManager.GetString("WrongDatabaseLocation", resourceCulture);
            }
        }

        internal static string XMPPRegistration {
            get {
                return ResourceManager.GetString("XMPPRegistration", resourceCulture);
            }
        }

        internal static string YellowJacketTheme {
            get {
                return ResourceManager.GetString("YellowJacketTheme", resourceCulture);
            }
        }

        internal static string You {
            get {
                return ResourceManager.GetString("You", resourceCulture);
            }
        }

        internal static string YouAreNotConnectedToTheServer {
            get {
                return ResourceManager.GetString("YouAreNotConnectedToTheServer", resourceCulture);
            }
        }

        internal static string YouAreSendingALargeAttachmentInEmail {
            get {
                return ResourceManager.GetString("YouAreSendingALargeAttachmentInEmail", resourceCulture);
            }
        }

        internal static string YouAreSendingAnEmailWithoutSubject {
            get {
                return ResourceManager.GetString("YouAreSendingAnEmailWithoutSubject", resourceCulture);
            }
        }

        internal static string YouAreTryingToAttachDirectory {
            get {
                return ResourceManager.GetString("YouAreTryingToAttachDirectory", resourceCulture);
            }
        }

        internal static string YouCantAddContactToAllContactsFolder {
            get {
                return ResourceManager.GetString("YouCantAddContactToAllContactsFolder", resourceCulture);
            }
        }

        internal static string YouMayCorrectThisSituation {
            get {
                return ResourceManager.GetString("YouMayCorrectThisSituation", resourceCulture);
            }
        }

        internal static string YouMustLogout {
            get {
                return ResourceManager.GetString("YouMustLogout", resourceCulture);
            }
        }

        internal static string YouMustSelectAtLeastOne {
            get {
                return ResourceManager.GetString("YouMustSelectAtLeastOne", resourceCulture);
            }
        }

        internal static string YouPressedCmdReturn {
            get {
                return ResourceManager.GetString("YouPressedCmdReturn", resourceCulture);
            }
        }

        internal static string YouPressedCtrlEnter {
            get {
                return ResourceManager.GetString("YouPressedCtrlEnter", resourceCulture);
            }
        }

        internal static string YourLicenseIsRestrictedCustomUserRestriction {
            get {
                return ResourceManager.GetString("YourLicenseIsRestrictedCustomUserRestriction", resourceCulture);
            }
        }

        internal static string YourProfilePublished {
            get {
                return ResourceManager.GetString("YourProfilePublished", resourceCulture);
            }
        }

        internal static string YouStillHaveDays {
            get {
                return ResourceManager.GetString("YouStillHaveDays", resourceCulture);
            }
        }
    }
}
