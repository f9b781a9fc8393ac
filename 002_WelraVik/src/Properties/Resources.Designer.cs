namespace WelraVik.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WelraVik.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string ABCCacheClearedFailed_Message {
            get {
                return ResourceManager.GetString("ABCCacheClearedFailed_Message", resourceCulture);
            }
        }

        public static string ABCCacheClearedSuccess_Message {
            get {
                return ResourceManager.GetString("ABCCacheClearedSuccess_Message", resourceCulture);
            }
        }

        public static string ABCCacheConfigHeader_Text {
            get {
                return ResourceManager.GetString("ABCCacheConfigHeader_Text", resourceCulture);
            }
        }

        public static string ABCCacheConfigurationUpgradeInfo_Text {
            get {
                return ResourceManager.GetString("ABCCacheConfigurationUpgradeInfo_Text", resourceCulture);
            }
        }

        public static string ABCCacheDriveHasInsufficientSpaceToolTip_Text {
            get {
                return ResourceManager.GetString("ABCCacheDriveHasInsufficientSpaceToolTip_Text", resourceCulture);
            }
        }

        public static string ABCCacheEvictionThresholdHeader_Text {
            get {
                return ResourceManager.GetString("ABCCacheEvictionThresholdHeader_Text", resourceCulture);
            }
        }

        public static string ABCCacheEvictionThresholdToolTip_Text {
            get {
                return ResourceManager.GetString("ABCCacheEvictionThresholdToolTip_Text", resourceCulture);
            }
        }

        public static string ABCCacheFolderPathToolTip_Text {
            get {
                return ResourceManager.GetString("ABCCacheFolderPathToolTip_Text", resourceCulture);
            }
        }

        public static string AbcCacheInitializing_Text {
            get {
                return ResourceManager.GetString("AbcCacheInitializing_Text", resourceCulture);
            }
        }

        public static string ABCCacheInsufficientSpaceError_Text {
            get {
                return ResourceManager.GetString("ABCCacheInsufficientSpaceError_Text", resourceCulture);
            }
        }

        public static string ABCCacheLocationHeader_Text {
            get {
                return ResourceManager.GetString("ABCCacheLocationHeader_Text", resourceCulture);
            }
        }

        public static string ABCCacheMinimumThresholdError_Text {
            get {
                return ResourceManager.GetString("ABCCacheMinimumThresholdError_Text", resourceCulture);
            }
        }

        public static string ABCCachePathCantChangeToolTip_Text {
            get {
                return ResourceManager.GetString("ABCCachePathCantChangeToolTip_Text", resourceCulture);
            }
        }

        public static string AbcCachePopupHeader_Text {
            get {
                return ResourceManager.GetString("AbcCachePopupHeader_Text", resourceCulture);
            }
        }

        public static string AbcCacheStatusBar_Text {
            get {
                return ResourceManager.GetString("AbcCacheStatusBar_Text", resourceCulture);
            }
        }

        public static string ABCCacheThresholdHelper_Text {
            get {
                return ResourceManager.GetString("ABCCacheThresholdHelper_Text", resourceCulture);
            }
        }

        public static string ABCCacheUsageAmount_Text {
            get {
                return ResourceManager.GetString("ABCCacheUsageAmount_Text", resourceCulture);
            }
        }

        public static string ABCCacheUsageHeader_Text {
            get {
                return ResourceManager.GetString("ABCCacheUsageHeader_Text", resourceCulture);
            }
        }

        public static string ABCClearCacheConfirmButton_Text {
            get {
                return ResourceManager.GetString("ABCClearCacheConfirmButton_Text", resourceCulture);
            }
        }

        public static string ABCClearCacheConfirmMessage_Text {
            get {
                return ResourceManager.GetString("ABCClearCacheConfirmMessage_Text", resourceCulture);
            }
        }

        public static string ABCClearCacheConfirmTitle_Text {
            get {
                return ResourceManager.GetString("ABCClearCacheConfirmTitle_Text", resourceCulture);
            }
        }

        public static string ABCClearCacheFailureMessage_Text {
            get {
                return ResourceManager.GetString("ABCClearCacheFailureMessage_Text", resourceCulture);
            }
        }

        public static string ABCClearCacheSuccessMessage_Text {
            get {
                return ResourceManager.GetString("ABCClearCacheSuccessMessage_Text", resourceCulture);
            }
        }

        public static string ABCClearingCacheInProgress_Text {
            get {
                return ResourceManager.GetString("ABCClearingCacheInProgress_Text", resourceCulture);
            }
        }

        public static string ABCClearingCacheInProgressToolTip_Text {
            get {
                return ResourceManager.GetString("ABCClearingCacheInProgressToolTip_Text", resourceCulture);
            }
        }

        public static string ABCUnsupportedFeatureDialogActionButton {
            get {
                return ResourceManager.GetString("ABCUnsupportedFeatureDialogActionButton", resourceCulture);
            }
        }

        public static string ABCUnsupportedFeatureDialogMessage {
            get {
                return ResourceManager.GetString("ABCUnsupportedFeatureDialogMessage", resourceCulture);
            }
        }

        public static string AboutAcknowledgements_Text {
            get {
                return ResourceManager.GetString("AboutAcknowledgements_Text", resourceCulture);
            }
        }

        public static string AboutCopyright_Text {
            get {
                return ResourceManager.GetString("AboutCopyright_Text", resourceCulture);
            }
        }

        public static string AboutDesktopApp_Text {
            get {
                return ResourceManager.GetString("AboutDesktopApp_Text", resourceCulture);
            }
        }

        public static string AboutMenuItem_Text {
            get {
                return ResourceManager.GetString("AboutMenuItem_Text", resourceCulture);
            }
        }

        public static string AboutVersionFormat_Text {
            get {
                return ResourceManager.GetString("AboutVersionFormat_Text", resourceCulture);
            }
        }

        public static string ActiveDatabaseFile_Text {
            get {
                return ResourceManager.GetString("ActiveDatabaseFile_Text", resourceCulture);
            }
        }

        public static string AddDriveAddAnotherDriveHyperlink_Text {
            get {
                return ResourceManager.GetString("AddDriveAddAnotherDriveHyperlink_Text", resourceCulture);
            }
        }

        public static string AddDriveAppIsInOfflineModeError_Text {
            get {
                return ResourceManager.GetString("AddDriveAppIsInOfflineModeError_Text", resourceCulture);
            }
        }

        public static string AddDriveAppNoDriveLetterAvailableError_Text {
            get {
                return ResourceManager.GetString("AddDriveAppNoDriveLetterAvailableError_Text", resourceCulture);
            }
        }

        public static string AddDriveAuthorizingWithProviderLabel_Text {
            get {
                return ResourceManager.GetString("AddDriveAuthorizingWithProviderLabel_Text", resourceCulture);
            }
        }

        public static string AddDriveCaptionTitle_Text {
            get {
                return ResourceManager.GetString("AddDriveCaptionTitle_Text", resourceCulture);
            }
        }

        public static string AddDriveContinueButton_Text {
            get {
                return ResourceManager.GetString("AddDriveContinueButton_Text", resourceCulture);
            }
        }

        public static string AddDriveDriveConnectedLabel_Text {
            get {
                return ResourceManager.GetString("AddDriveDriveConnectedLabel_Text", resourceCulture);
            }
        }

        public static string AddDriveEnterDomainLabel_Text {
            get {
                return ResourceManager.GetString("AddDriveEnterDomainLabel_Text", resourceCulture);
            }
        }

        public static string AddDriveEnterDomainWatermark_Text {
            get {
                return ResourceManager.GetString("AddDriveEnterDomainWatermark_Text", resourceCulture);
            }
        }

        public static string AddDriveEnterUsernameWatermark_Text {
            get {
                return ResourceManager.GetString("AddDriveEnterUsernameWatermark_Text", resourceCulture);
            }
        }

        public static string AddDriveForgotPasswordHyperlink_Text {
            get {
                return ResourceManager.GetString("AddDriveForgotPasswordHyperlink_Text", resourceCulture);
            }
        }

        public static string AddDriveInsecureDomainError_Text {
            get {
                return ResourceManager.GetString("AddDriveInsecureDomainError_Text", resourceCulture);
            }
        }

        public static string AddDriveInvalidDomainError_Text {
            get {
                return ResourceManager.GetString("AddDriveInvalidDomainError_Text", resourceCulture);
            }
        }

        public static string AddDriveInvalidPasswordError_Text {
            get {
                return ResourceManager.GetString("AddDriveInvalidPasswordError_Text", resourceCulture);
            }
        }

        public static string AddDriveInvalidServerResponseError_Text {
            get {
                return ResourceManager.GetString("AddDriveInvalidServerResponseError_Text", resourceCulture);
            }
        }

        public static string AddDriveInvalidUsernameError_Text {
            get {
                return ResourceManager.GetString("AddDriveInvalidUsernameError_Text", resourceCulture);
            }
        }

        public static string AddDriveLoginDifferentAccountHyperlink_Text {
            get {
                return ResourceManager.GetString("AddDriveLoginDifferentAccountHyperlink_Text", resourceCulture);
            }
        }

        public static string AddDriveNoInternetConnectionError_Text {
            get {
                return ResourceManager.GetString("AddDriveNoInternetConnectionError_Text", resourceCulture);
            }
        }

        public static string AddDriveNoMatchingDomainsError_Text {
            get {
                return ResourceManager.GetString("AddDriveNoMatchingDomainsError_Text", resourceCulture);
            }
        }

        public static string AddDriveObsoleteAppVersionError_Text {
            get {
                return ResourceManager.GetString("AddDriveObsoleteAppVersionError_Text", resourceCulture);
            }
        }

        public static string AddDriveOpenBrowser_Text {
            get {
                return ResourceManager.GetString("AddDriveOpenBrowser_Text", resourceCulture);
            }
        }

        public static string AddDriveOpenFolderButton_Text {
            get {
                return ResourceManager.GetString("AddDriveOpenFolderButton_Text", resourceCulture);
            }
        }

        public static string AddDrivePasswordTextBoxWatermark_Text {
            get {
                return ResourceManager.GetString("AddDrivePasswordTextBoxWatermark_Text", resourceCulture);
            }
        }

        public static string AddDrivePickDomainLabel_Text {
            get {
                return ResourceManager.GetString("AddDrivePickDomainLabel_Text", resourceCulture);
            }
        }

        public static string AddDrivePrivacyPolicyHyperlink_Text {
            get {
                return ResourceManager.GetString("AddDrivePrivacyPolicyHyperlink_Text", resourceCulture);
            }
        }

        public static string AddDriveRequestTimeoutError_Text {
            get {
                return ResourceManager.GetString("AddDriveRequestTimeoutError_Text", resourceCulture);
            }
        }

        public static string AddDriveResetPasswordDescription_Text {
            get {
                return ResourceManager.GetString("AddDriveResetPasswordDescription_Text", resourceCulture);
            }
        }

        public static string AddDriveResetPasswordTitle_Text {
            get {
                return ResourceManager.GetString("AddDriveResetPasswordTitle_Text", resourceCulture);
            }
        }

        public static string AddDriveServerUnreachableError_Text {
            get {
                return ResourceManager.GetString("AddDriveServerUnreachableError_Text", resourceCulture);
            }
        }

        public static string AddDriveServiceAccountError_Text {
            get {
                return ResourceManager.GetString("AddDriveServiceAccountError_Text", resourceCulture);
            }
        }

        public static string AddDriveSetupDriveHavingDifficulties_Text {
            get {
                return ResourceManager.GetString("AddDriveSetupDriveHavingDifficulties_Text", resourceCulture);
            }
        }

        public static string AddDriveSetupDriveLabel_Text {
            get {
                return ResourceManager.GetString("AddDriveSetupDriveLabel_Text", resourceCulture);
            }
        }

        public static string AddDriveSetupDriveRetryLoggingIn_Text {
            get {
                return ResourceManager.GetString("AddDriveSetupDriveRetryLoggingIn_Text", resourceCulture);
            }
        }

        public static string AddDriveUnknownUsernameError_Text {
            get {
                return ResourceManager.GetString("AddDriveUnknownUsernameError_Text", resourceCulture);
            }
        }

        public static string AdvancedViewConnectedFolders_Text {
            get {
                return ResourceManager.GetString("AdvancedViewConnectedFolders_Text", resourceCulture);
            }
        }

        public static string AdvancedViewConnectionDetails_Text {
            get {
                return ResourceManager.GetString("AdvancedViewConnectionDetails_Text", resourceCulture);
            }
        }

        public static string AdvancedViewTitle_Text {
            get {
                return ResourceManager.GetString("AdvancedViewTitle_Text", resourceCulture);
            }
        }

        public static string AgenticCliInstalledSuccess_Message {
            get {
                return ResourceManager.GetString("AgenticCliInstalledSuccess_Message", resourceCulture);
            }
        }

        public static string AgenticCliStandaloneInstalled_Message {
            get {
                return ResourceManager.GetString("AgenticCliStandaloneInstalled_Message", resourceCulture);
            }
        }

        public static string ALUIAboutFileLocking_Text {
            get {
                return ResourceManager.GetString("ALUIAboutFileLocking_Text", resourceCulture);
            }
        }

        public static string ALUIAboutSkips_Text {
            get {
                return ResourceManager.GetString("ALUIAboutSkips_Text", resourceCulture);
            }
        }

        public static string ALUIAddDriveButtonText {
            get {
                return ResourceManager.GetString("ALUIAddDriveButtonText", resourceCulture);
            }
        }

        public static string ALUIAddDriveText {
            get {
                return ResourceManager.GetString("ALUIAddDriveText", resourceCulture);
            }
        }

        public static string ALUIAgenticCliPage_TooltipText {
            get {
                return ResourceManager.GetString("ALUIAgenticCliPage_TooltipText", resourceCulture);
            }
        }

        public static string ALUIConnectDriveButtonText {
            get {
                return ResourceManager.GetString("ALUIConnectDriveButtonText", resourceCulture);
            }
        }

        public static string ALUIConnectDriveText {
            get {
                return ResourceManager.GetString("ALUIConnectDriveText", resourceCulture);
            }
        }

        public static string ALUILockedFilesTab_Text {
            get {
                return ResourceManager.GetString("ALUILockedFilesTab_Text", resourceCulture);
            }
        }

        public static string ALUILockedFilesTabDescription {
            get {
                return ResourceManager.GetString("ALUILockedFilesTabDescription", resourceCulture);
            }
        }

        public static string ALUILockedFilesTabTitle {
            get {
                return ResourceManager.GetString("ALUILockedFilesTabTitle", resourceCulture);
            }
        }

        public static string ALUILockExpirationTooltip_Text {
            get {
                return ResourceManager.GetString("ALUILockExpirationTooltip_Text", resourceCulture);
            }
        }

        public static string ALUINoLockedFiles_Text {
            get {
                return ResourceManager.GetString("ALUINoLockedFiles_Text", resourceCulture);
            }
        }

        public static string ALUINoRecentUploads_Text {
            get {
                return ResourceManager.GetString("ALUINoRecentUploads_Text", resourceCulture);
            }
        }

        public static string ALUINoSkipFiles_Text {
            get {
                return ResourceManager.GetString("ALUINoSkipFiles_Text", resourceCulture);
            }
        }

        public static string ALUINotifications_NoInternet_Message {
            get {
                return ResourceManager.GetString("ALUINotifications_NoInternet_Message", resourceCulture);
            }
        }

        public static string ALUINotifications_NoInternet_Title {
            get {
                return ResourceManager.GetString("ALUINotifications_NoInternet_Title", resourceCulture);
            }
        }

        public static string ALUINotifications_OutOfStorage_Title {
            get {
                return ResourceManager.GetString("ALUINotifications_OutOfStorage_Title", resourceCulture);
            }
        }

        public static string ALUINotifications_SyncCompleted_Message {
            get {
                return ResourceManager.GetString("ALUINotifications_SyncCompleted_Message", resourceCulture);
            }
        }

        public static string ALUINotifications_SyncCompleted_Title {
            get {
                return ResourceManager.GetString("ALUINotifications_SyncCompleted_Title", resourceCulture);
            }
        }

        public static string ALUINotifications_SyncingManyItems_Title_Format {
            get {
                return ResourceManager.GetString("ALUINotifications_SyncingManyItems_Title_Format", resourceCulture);
            }
        }

        public static string ALUINotifications_SyncingOneItem_Title {
            get {
                return ResourceManager.GetString("ALUINotifications_SyncingOneItem_Title", resourceCulture);
            }
        }

        public static string ALUINotifications_SyncInProgress_Title {
            get {
                return ResourceManager.GetString("ALUINotifications_SyncInProgress_Title", resourceCulture);
            }
        }

        public static string ALUISkipsTab_Text {
            get {
                return ResourceManager.GetString("ALUISkipsTab_Text", resourceCulture);
            }
        }

        public static string ALUISkipsTabDescription {
            get {
                return ResourceManager.GetString("ALUISkipsTabDescription", resourceCulture);
            }
        }

        public static string ALUISkipsTabTitle {
            get {
                return ResourceManager.GetString("ALUISkipsTabTitle", resourceCulture);
            }
        }

        public static string ALUIUnlockAllButton_Text {
            get {
                return ResourceManager.GetString("ALUIUnlockAllButton_Text", resourceCulture);
            }
        }

        public static string ALUIUnlockButton_Text {
            get {
                return ResourceManager.GetString("ALUIUnlockButton_Text", resourceCulture);
            }
        }

        public static string ALUIUnlockFileFailed_Text {
            get {
                return ResourceManager.GetString("ALUIUnlockFileFailed_Text", resourceCulture);
            }
        }

        public static string ALUIUnlockFileOffline_Text {
            get {
                return ResourceManager.GetString("ALUIUnlockFileOffline_Text", resourceCulture);
            }
        }

        public static string ALUIUnlockFilePermissionDenied_Text {
            get {
                return ResourceManager.GetString("ALUIUnlockFilePermissionDenied_Text", resourceCulture);
            }
        }

        public static string ALUIUnlockFilesFailed_Text {
            get {
                return ResourceManager.GetString("ALUIUnlockFilesFailed_Text", resourceCulture);
            }
        }

        public static string ALUIUploadPercentageComplete_Text {
            get {
                return ResourceManager.GetString("ALUIUploadPercentageComplete_Text", resourceCulture);
            }
        }

        public static string ALUIUploadsPage_TooltipText {
            get {
                return ResourceManager.GetString("ALUIUploadsPage_TooltipText", resourceCulture);
            }
        }

        public static string ALUIUploadsTab_Text {
            get {
                return ResourceManager.GetString("ALUIUploadsTab_Text", resourceCulture);
            }
        }

        public static string ALUIUploadsTabDescription {
            get {
                return ResourceManager.GetString("ALUIUploadsTabDescription", resourceCulture);
            }
        }

        public static string ALUIUploadsTabTitle {
            get {
                return ResourceManager.GetString("ALUIUploadsTabTitle", resourceCulture);
            }
        }

        public static string AnyoneWithLinkWillAccess_Message {
            get {
                return ResourceManager.GetString("AnyoneWithLinkWillAccess_Message", resourceCulture);
            }
        }

        public static string AnyoneWithLinkWillAccessExpiresAfterClick_Message {
            get {
                return ResourceManager.GetString("AnyoneWithLinkWillAccessExpiresAfterClick_Message", resourceCulture);
            }
        }

        public static string AnyoneWithLinkWillAccessExpiresOnDate_Message {
            get {
                return ResourceManager.GetString("AnyoneWithLinkWillAccessExpiresOnDate_Message", resourceCulture);
            }
        }

        public static string AnyoneWithPasswordWillAccess_Message {
            get {
                return ResourceManager.GetString("AnyoneWithPasswordWillAccess_Message", resourceCulture);
            }
        }

        public static string AnyoneWithPasswordWillAccessExpiresAfterClicks_Message {
            get {
                return ResourceManager.GetString("AnyoneWithPasswordWillAccessExpiresAfterClicks_Message", resourceCulture);
            }
        }

        public static string AnyoneWithPasswordWillAccessExpiresOnDate_Message {
            get {
                return ResourceManager.GetString("AnyoneWithPasswordWillAccessExpiresOnDate_Message", resourceCulture);
            }
        }

        public static string ApplicationName {
            get {
                return ResourceManager.GetString("ApplicationName", resourceCulture);
            }
        }

        public static string AppLocalizationNotSupported_Text {
            get {
                return ResourceManager.GetString("AppLocalizationNotSupported_Text", resourceCulture);
            }
        }

        public static string AppLocalizationNotSupportedTitle_Text {
            get {
                return ResourceManager.GetString("AppLocalizationNotSupportedTitle_Text", resourceCulture);
            }
        }

        public static string AskAIMenu {
            get {
                return ResourceManager.GetString("AskAIMenu", resourceCulture);
            }
        }

        public static string AuthenticationFailed_Message {
            get {
                return ResourceManager.GetString("AuthenticationFailed_Message", resourceCulture);
            }
        }

        public static string AuthenticationFailed_Text {
            get {
                return ResourceManager.GetString("AuthenticationFailed_Text", resourceCulture);
            }
        }

        public static string Back_Text {
            get {
                return ResourceManager.GetString("Back_Text", resourceCulture);
            }
        }

        public static string CacheWarmingComplete_Message {
            get {
                return ResourceManager.GetString("CacheWarmingComplete_Message", resourceCulture);
            }
        }

        public static string CacheWarmingComplete_Title {
            get {
                return ResourceManager.GetString("CacheWarmingComplete_Title", resourceCulture);
            }
        }

        public static string CacheWarmingCompleteFileWithStats_Message {
            get {
                return ResourceManager.GetString("CacheWarmingCompleteFileWithStats_Message", resourceCulture);
            }
        }

        public static string CacheWarmingCompleteFileWithStatsAndReferences_Message {
            get {
                return ResourceManager.GetString("CacheWarmingCompleteFileWithStatsAndReferences_Message", resourceCulture);
            }
        }

        public static string CacheWarmingCompleteWithStats_Message {
            get {
                return ResourceManager.GetString("CacheWarmingCompleteWithStats_Message", resourceCulture);
            }
        }

        public static string CacheWarmingCompleteWithStatsAndReferences_Message {
            get {
                return ResourceManager.GetString("CacheWarmingCompleteWithStatsAndReferences_Message", resourceCulture);
            }
        }

        public static string CacheWarmingFailed_Title {
            get {
                return ResourceManager.GetString("CacheWarmingFailed_Title", resourceCulture);
            }
        }

        public static string CacheWarmingFileFailed_Message {
            get {
                return ResourceManager.GetString("CacheWarmingFileFailed_Message", resourceCulture);
            }
        }

        public static string CacheWarmingFolderFailed_Message {
            get {
                return ResourceManager.GetString("CacheWarmingFolderFailed_Message", resourceCulture);
            }
        }

        public static string CacheWarmingSession_Complete_Message {
            get {
                return ResourceManager.GetString("CacheWarmingSession_Complete_Message", resourceCulture);
            }
        }

        public static string CacheWarmingSession_CompleteWithStats_Message {
            get {
                return ResourceManager.GetString("CacheWarmingSession_CompleteWithStats_Message", resourceCulture);
            }
        }

        public static string CacheWarmingSession_CompleteWithStatsAndReferences_Message {
            get {
                return ResourceManager.GetString("CacheWarmingSession_CompleteWithStatsAndReferences_Message", resourceCulture);
            }
        }

        public static string CacheWarmingSession_Failed_Message {
            get {
                return ResourceManager.GetString("CacheWarmingSession_Failed_Message", resourceCulture);
            }
        }

        public static string CacheWarmingStarted_Message {
            get {
                return ResourceManager.GetString("CacheWarmingStarted_Message", resourceCulture);
            }
        }

        public static string CacheWarmingStarted_Title {
            get {
                return ResourceManager.GetString("CacheWarmingStarted_Title", resourceCulture);
            }
        }

        public static string Cancel_Text {
            get {
                return ResourceManager.GetString("Cancel_Text", resourceCulture);
            }
        }

        public static string CannotConnectDisconnectFolderWhenDriveIsDisconnected_Message {
            get {
                return ResourceManager.GetString("CannotConnectDisconnectFolderWhenDriveIsDisconnected_Message", resourceCulture);
            }
        }

        public static string CannotConnectFolder_Title {
            get {
                return ResourceManager.GetString("CannotConnectFolder_Title", resourceCulture);
            }
        }

        public static string CannotConnectFolderNoAccessToPrivateRoot_Message {
            get {
                return ResourceManager.GetString("CannotConnectFolderNoAccessToPrivateRoot_Message", resourceCulture);
            }
        }

        public static string CannotConnectFolderUnsupportedFolderName_Message {
            get {
                return ResourceManager.GetString("CannotConnectFolderUnsupportedFolderName_Message", resourceCulture);
            }
        }

        public static string CannotConnectFolderUnsupportedInExternalDeviceName_Message {
            get {
                return ResourceManager.GetString("CannotConnectFolderUnsupportedInExternalDeviceName_Message", resourceCulture);
            }
        }

        public static string CannotConnectFolderUnsyncedContentLocation_Message {
            get {
                return ResourceManager.GetString("CannotConnectFolderUnsyncedContentLocation_Message", resourceCulture);
            }
        }

        public static string CannotCreateDueToForbiddenChars_Message {
            get {
                return ResourceManager.GetString("CannotCreateDueToForbiddenChars_Message", resourceCulture);
            }
        }

        public static string CannotDeleteFile_Title {
            get {
                return ResourceManager.GetString("CannotDeleteFile_Title", resourceCulture);
            }
        }

        public static string CannotDeleteFileCollabLock_Message {
            get {
                return ResourceManager.GetString("CannotDeleteFileCollabLock_Message", resourceCulture);
            }
        }

        public static string CannotDeleteFileRegularLock_Message {
            get {
                return ResourceManager.GetString("CannotDeleteFileRegularLock_Message", resourceCulture);
            }
        }

        public static string CannotDisconnectFolder_Title {
            get {
                return ResourceManager.GetString("CannotDisconnectFolder_Title", resourceCulture);
            }
        }

        public static string CannotDownloadFolder_Message {
            get {
                return ResourceManager.GetString("CannotDownloadFolder_Message", resourceCulture);
            }
        }

        public static string CannotInitializeOfflineDb_Message {
            get {
                return ResourceManager.GetString("CannotInitializeOfflineDb_Message", resourceCulture);
            }
        }

        public static string CannotInitializeOfflineDb_Title {
            get {
                return ResourceManager.GetString("CannotInitializeOfflineDb_Title", resourceCulture);
            }
        }

        public static string CannotMarkFolderInAirplaneMode_Message {
            get {
                return ResourceManager.GetString("CannotMarkFolderInAirplaneMode_Message", resourceCulture);
            }
        }

        public static string CannotMarkFolderOffline_Message {
            get {
                return ResourceManager.GetString("CannotMarkFolderOffline_Message", resourceCulture);
            }
        }

        public static string CannotMarkUnmarkSkippedFolderOffline_Message {
            get {
                return ResourceManager.GetString("CannotMarkUnmarkSkippedFolderOffline_Message", resourceCulture);
            }
        }

        public static string CannotMoveFile_Title {
            get {
                return ResourceManager.GetString("CannotMoveFile_Title", resourceCulture);
            }
        }

        public static string CannotMoveFileCollabLock_Message {
            get {
                return ResourceManager.GetString("CannotMoveFileCollabLock_Message", resourceCulture);
            }
        }

        public static string CannotMoveFileRegularLock_Message {
            get {
                return ResourceManager.GetString("CannotMoveFileRegularLock_Message", resourceCulture);
            }
        }

        public static string CannotRemoveSubscription_Message {
            get {
                return ResourceManager.GetString("CannotRemoveSubscription_Message", resourceCulture);
            }
        }

        public static string CannotRenameFile_Title {
            get {
                return ResourceManager.GetString("CannotRenameFile_Title", resourceCulture);
            }
        }

        public static string CannotRenameFileCollabLock_Message {
            get {
                return ResourceManager.GetString("CannotRenameFileCollabLock_Message", resourceCulture);
            }
        }

        public static string CannotRenameFileRegularLock_Message {
            get {
                return ResourceManager.GetString("CannotRenameFileRegularLock_Message", resourceCulture);
            }
        }

        public static string CannotUploadGSuiteFiles_Message {
            get {
                return ResourceManager.GetString("CannotUploadGSuiteFiles_Message", resourceCulture);
            }
        }

        public static string CannotUploadThisLocation_Message {
            get {
                return ResourceManager.GetString("CannotUploadThisLocation_Message", resourceCulture);
            }
        }

        public static string CantConnectToRemoteServer_Message {
            get {
                return ResourceManager.GetString("CantConnectToRemoteServer_Message", resourceCulture);
            }
        }

        public static string CantDisplayFolder_Title {
            get {
                return ResourceManager.GetString("CantDisplayFolder_Title", resourceCulture);
            }
        }

        public static string CantMoveUploadingFile_Message {
            get {
                return ResourceManager.GetString("CantMoveUploadingFile_Message", resourceCulture);
            }
        }

        public static string CantMoveUploadingFolder_Message {
            get {
                return ResourceManager.GetString("CantMoveUploadingFolder_Message", resourceCulture);
            }
        }

        public static string CantSubscribeFolderOpenFile_Message {
            get {
                return ResourceManager.GetString("CantSubscribeFolderOpenFile_Message", resourceCulture);
            }
        }

        public static string CantSubscribeToFolder_Message {
            get {
                return ResourceManager.GetString("CantSubscribeToFolder_Message", resourceCulture);
            }
        }

        public static string CantUnsubscribeFolder_Message {
            get {
                return ResourceManager.GetString("CantUnsubscribeFolder_Message", resourceCulture);
            }
        }

        public static string CantUnsubscribeFolderOpenFile_Message {
            get {
                return ResourceManager.GetString("CantUnsubscribeFolderOpenFile_Message", resourceCulture);
            }
        }

        public static string CantUnsubscribeFolders_Message {
            get {
                return ResourceManager.GetString("CantUnsubscribeFolders_Message", resourceCulture);
            }
        }

        public static string CantUnsubscribeFolders_Title {
            get {
                return ResourceManager.GetString("CantUnsubscribeFolders_Title", resourceCulture);
            }
        }

        public static string CBFSMountingError_Message {
            get {
                return ResourceManager.GetString("CBFSMountingError_Message", resourceCulture);
            }
        }

        public static string CBFSMountingError_Title {
            get {
                return ResourceManager.GetString("CBFSMountingError_Title", resourceCulture);
            }
        }

        public static string ChangeOfDriveLetter_Message {
            get {
                return ResourceManager.GetString("ChangeOfDriveLetter_Message", resourceCulture);
            }
        }

        public static string ChangeOfDriveLetter_Title {
            get {
                return ResourceManager.GetString("ChangeOfDriveLetter_Title", resourceCulture);
            }
        }

        public static string ClearABCCache_Text {
            get {
                return ResourceManager.GetString("ClearABCCache_Text", resourceCulture);
            }
        }

        public static string ClickIconToAddDrives_Message {
            get {
                return ResourceManager.GetString("ClickIconToAddDrives_Message", resourceCulture);
            }
        }

        public static string Close_Text {
            get {
                return ResourceManager.GetString("Close_Text", resourceCulture);
            }
        }

        public static string CloudFolder_Text {
            get {
                return ResourceManager.GetString("CloudFolder_Text", resourceCulture);
            }
        }

        public static string CollabApplicationPolicyDisabledTooltip_Message {
            get {
                return ResourceManager.GetString("CollabApplicationPolicyDisabledTooltip_Message", resourceCulture);
            }
        }

        public static string CollabCancelDialogCancelCoEditing_Text {
            get {
                return ResourceManager.GetString("CollabCancelDialogCancelCoEditing_Text", resourceCulture);
            }
        }

        public static string CollabCancelDialogDontCancel_Text {
            get {
                return ResourceManager.GetString("CollabCancelDialogDontCancel_Text", resourceCulture);
            }
        }

        public static string CollabCancelDialogMessage_Text {
            get {
                return ResourceManager.GetString("CollabCancelDialogMessage_Text", resourceCulture);
            }
        }

        public static string CollabCancelDialogTitle_Text {
            get {
                return ResourceManager.GetString("CollabCancelDialogTitle_Text", resourceCulture);
            }
        }

        public static string CollabCancelRequest_Text {
            get {
                return ResourceManager.GetString("CollabCancelRequest_Text", resourceCulture);
            }
        }

        public static string CollabCoEditingBegins_Text {
            get {
                return ResourceManager.GetString("CollabCoEditingBegins_Text", resourceCulture);
            }
        }

        public static string CollabDialg_DocumentLabel {
            get {
                return ResourceManager.GetString("CollabDialg_DocumentLabel", resourceCulture);
            }
        }

        public static string CollabDialog_FolderLabel {
            get {
                return ResourceManager.GetString("CollabDialog_FolderLabel", resourceCulture);
            }
        }

        public static string CollabDialogSettings_Checkbox {
            get {
                return ResourceManager.GetString("CollabDialogSettings_Checkbox", resourceCulture);
            }
        }

        public static string CollabErrorHeader_Text {
            get {
                return ResourceManager.GetString("CollabErrorHeader_Text", resourceCulture);
            }
        }

        public static string CollabErrorMessage_Text {
            get {
                return ResourceManager.GetString("CollabErrorMessage_Text", resourceCulture);
            }
        }

        public static string CollabFileIsReadyForCoEditing_Text {
            get {
                return ResourceManager.GetString("CollabFileIsReadyForCoEditing_Text", resourceCulture);
            }
        }

        public static string CollabFileSelfLocked_Message {
            get {
                return ResourceManager.GetString("CollabFileSelfLocked_Message", resourceCulture);
            }
        }

        public static string CollabFileSelfLocked_Title {
            get {
                return ResourceManager.GetString("CollabFileSelfLocked_Title", resourceCulture);
            }
        }

        public static string CollabIntegrationNotSet_Text {
            get {
                return ResourceManager.GetString("CollabIntegrationNotSet_Text", resourceCulture);
            }
        }

        public static string CollabIntegrationSetByAdminCallout_Message {
            get {
                return ResourceManager.GetString("CollabIntegrationSetByAdminCallout_Message", resourceCulture);
            }
        }

        public static string CollabJoinDialogCoEditButton_Text {
            get {
                return ResourceManager.GetString("CollabJoinDialogCoEditButton_Text", resourceCulture);
            }
        }

        public static string CollabJoinDialogHeader_Text {
            get {
                return ResourceManager.GetString("CollabJoinDialogHeader_Text", resourceCulture);
            }
        }

        public static string CollabJoinDialogMessage_Text {
            get {
                return ResourceManager.GetString("CollabJoinDialogMessage_Text", resourceCulture);
            }
        }

        public static string CollabJoinDialogWOYOButton_Text {
            get {
                return ResourceManager.GetString("CollabJoinDialogWOYOButton_Text", resourceCulture);
            }
        }

        public static string CollabJoinWithDifferentDefaultAppMessage_Text {
            get {
                return ResourceManager.GetString("CollabJoinWithDifferentDefaultAppMessage_Text", resourceCulture);
            }
        }

        public static string CollabLimitFileIsTooBigJoinMessage_Text {
            get {
                return ResourceManager.GetString("CollabLimitFileIsTooBigJoinMessage_Text", resourceCulture);
            }
        }

        public static string CollabLimitFileIsTooBigStartJoinIntegrationTooltip_Text {
            get {
                return ResourceManager.GetString("CollabLimitFileIsTooBigStartJoinIntegrationTooltip_Text", resourceCulture);
            }
        }

        public static string CollabLimitFileIsTooBigStartMessage_Text {
            get {
                return ResourceManager.GetString("CollabLimitFileIsTooBigStartMessage_Text", resourceCulture);
            }
        }

        public static string CollabLimitFileIsTooBigTitle_Text {
            get {
                return ResourceManager.GetString("CollabLimitFileIsTooBigTitle_Text", resourceCulture);
            }
        }

        public static string CollabLimitFileTooBigRejoinMessage_Text {
            get {
                return ResourceManager.GetString("CollabLimitFileTooBigRejoinMessage_Text", resourceCulture);
            }
        }

        public static string CollabLimitIntegrationNotAvailableJoinMessage_Text {
            get {
                return ResourceManager.GetString("CollabLimitIntegrationNotAvailableJoinMessage_Text", resourceCulture);
            }
        }

        public static string CollabLimitStartedInMismatchingIntegrationMessage_Text {
            get {
                return ResourceManager.GetString("CollabLimitStartedInMismatchingIntegrationMessage_Text", resourceCulture);
            }
        }

        public static string CollabModeBlocked_Title {
            get {
                return ResourceManager.GetString("CollabModeBlocked_Title", resourceCulture);
            }
        }

        public static string CollabModeBlockedSyncInProgress_Message {
            get {
                return ResourceManager.GetString("CollabModeBlockedSyncInProgress_Message", resourceCulture);
            }
        }

        public static string CollabModeBlockedUrlError_Message {
            get {
                return ResourceManager.GetString("CollabModeBlockedUrlError_Message", resourceCulture);
            }
        }

        public static string CollabModeOffline_Message {
            get {
                return ResourceManager.GetString("CollabModeOffline_Message", resourceCulture);
            }
        }

        public static string CollabModeSkippedFile_Message {
            get {
                return ResourceManager.GetString("CollabModeSkippedFile_Message", resourceCulture);
            }
        }

        public static string CollabMultiDomainFileDoesntExistError_Message {
            get {
                return ResourceManager.GetString("CollabMultiDomainFileDoesntExistError_Message", resourceCulture);
            }
        }

        public static string CollabMultiDomainGenericError_Message {
            get {
                return ResourceManager.GetString("CollabMultiDomainGenericError_Message", resourceCulture);
            }
        }

        public static string CollabMultiDomainLackOfPermissionsError_Message {
            get {
                return ResourceManager.GetString("CollabMultiDomainLackOfPermissionsError_Message", resourceCulture);
            }
        }

        public static string CollabNoDefaultAppComboBox_Text {
            get {
                return ResourceManager.GetString("CollabNoDefaultAppComboBox_Text", resourceCulture);
            }
        }

        public static string CollabNoNetworkConfirmButton_Text {
            get {
                return ResourceManager.GetString("CollabNoNetworkConfirmButton_Text", resourceCulture);
            }
        }

        public static string CollabNoNetworkLimitHeader_Text {
            get {
                return ResourceManager.GetString("CollabNoNetworkLimitHeader_Text", resourceCulture);
            }
        }

        public static string CollabNoNetworkLimitMessage_Text {
            get {
                return ResourceManager.GetString("CollabNoNetworkLimitMessage_Text", resourceCulture);
            }
        }

        public static string CollabOnboardingFirstWindows_Label {
            get {
                return ResourceManager.GetString("CollabOnboardingFirstWindows_Label", resourceCulture);
            }
        }

        public static string CollabOnboardingFirstWindows_Text {
            get {
                return ResourceManager.GetString("CollabOnboardingFirstWindows_Text", resourceCulture);
            }
        }

        public static string CollabOnboardingSecondWindow_Label {
            get {
                return ResourceManager.GetString("CollabOnboardingSecondWindow_Label", resourceCulture);
            }
        }

        public static string CollabOnboardingSecondWindow_Text {
            get {
                return ResourceManager.GetString("CollabOnboardingSecondWindow_Text", resourceCulture);
            }
        }

        public static string CollabOnboardingThirdWindow_Label {
            get {
                return ResourceManager.GetString("CollabOnboardingThirdWindow_Label", resourceCulture);
            }
        }

        public static string CollabOnboardingThirdWindow_Text {
            get {
                return ResourceManager.GetString("CollabOnboardingThirdWindow_Text", resourceCulture);
            }
        }

        public static string CollabOpenBrowser_Text {
            get {
                return ResourceManager.GetString("CollabOpenBrowser_Text", resourceCulture);
            }
        }

        public static string CollabPausedHeader_Text {
            get {
                return ResourceManager.GetString("CollabPausedHeader_Text", resourceCulture);
            }
        }

        public static string CollabPausedMessage_Text {
            get {
                return ResourceManager.GetString("CollabPausedMessage_Text", resourceCulture);
            }
        }

        public static string CollabPausedNoInternetHeader_Text {
            get {
                return ResourceManager.GetString("CollabPausedNoInternetHeader_Text", resourceCulture);
            }
        }

        public static string CollabPausedNoInternetMessage_Text {
            get {
                return ResourceManager.GetString("CollabPausedNoInternetMessage_Text", resourceCulture);
            }
        }

        public static string CollabPreferencesSetByAdminCallout_Message {
            get {
                return ResourceManager.GetString("CollabPreferencesSetByAdminCallout_Message", resourceCulture);
            }
        }

        public static string CollabPreperingForCoEdit_Text {
            get {
                return ResourceManager.GetString("CollabPreperingForCoEdit_Text", resourceCulture);
            }
        }

        public static string CollabProcessingDocument_Text {
            get {
                return ResourceManager.GetString("CollabProcessingDocument_Text", resourceCulture);
            }
        }

        public static string CollabProcessingFile_Text {
            get {
                return ResourceManager.GetString("CollabProcessingFile_Text", resourceCulture);
            }
        }

        public static string CollabRejoinDialogHeader_Text {
            get {
                return ResourceManager.GetString("CollabRejoinDialogHeader_Text", resourceCulture);
            }
        }

        public static string CollabRejoinDialogMessage_Text {
            get {
                return ResourceManager.GetString("CollabRejoinDialogMessage_Text", resourceCulture);
            }
        }

        public static string CollabSettingsSharedOnAllDrivesCallout_Message {
            get {
                return ResourceManager.GetString("CollabSettingsSharedOnAllDrivesCallout_Message", resourceCulture);
            }
        }

        public static string CollabStartDialogCoEditButton_Text {
            get {
                return ResourceManager.GetString("CollabStartDialogCoEditButton_Text", resourceCulture);
            }
        }

        public static string CollabStartDialogHeader_Text {
            get {
                return ResourceManager.GetString("CollabStartDialogHeader_Text", resourceCulture);
            }
        }

        public static string CollabStartDialogMessage_Text {
            get {
                return ResourceManager.GetString("CollabStartDialogMessage_Text", resourceCulture);
            }
        }

        public static string CollabStartDialogWOYOButton_Text {
            get {
                return ResourceManager.GetString("CollabStartDialogWOYOButton_Text", resourceCulture);
            }
        }

        public static string CollabStatusComingUpNext_Text {
            get {
                return ResourceManager.GetString("CollabStatusComingUpNext_Text", resourceCulture);
            }
        }

        public static string CollabStatusDone_Text {
            get {
                return ResourceManager.GetString("CollabStatusDone_Text", resourceCulture);
            }
        }

        public static string CollabStatusError_Text {
            get {
                return ResourceManager.GetString("CollabStatusError_Text", resourceCulture);
            }
        }

        public static string CollabStatusPaused_Text {
            get {
                return ResourceManager.GetString("CollabStatusPaused_Text", resourceCulture);
            }
        }

        public static string CollabStatusReady_Text {
            get {
                return ResourceManager.GetString("CollabStatusReady_Text", resourceCulture);
            }
        }

        public static string CollabStatusWorking_Text {
            get {
                return ResourceManager.GetString("CollabStatusWorking_Text", resourceCulture);
            }
        }

        public static string CollabTryAgain_Text {
            get {
                return ResourceManager.GetString("CollabTryAgain_Text", resourceCulture);
            }
        }

        public static string CollabTutorialFirstWindow_Label {
            get {
                return ResourceManager.GetString("CollabTutorialFirstWindow_Label", resourceCulture);
            }
        }

        public static string CollabTutorialFirstWindow_Text {
            get {
                return ResourceManager.GetString("CollabTutorialFirstWindow_Text", resourceCulture);
            }
        }

        public static string CollabTutorialFourthWindow_Label {
            get {
                return ResourceManager.GetString("CollabTutorialFourthWindow_Label", resourceCulture);
            }
        }

        public static string CollabTutorialFourthWindow_Text {
            get {
                return ResourceManager.GetString("CollabTutorialFourthWindow_Text", resourceCulture);
            }
        }

        public static string CollabTutorialOnHover_Text {
            get {
                return ResourceManager.GetString("CollabTutorialOnHover_Text", resourceCulture);
            }
        }

        public static string CollabTutorialSecondWindow_Label {
            get {
                return ResourceManager.GetString("CollabTutorialSecondWindow_Label", resourceCulture);
            }
        }

        public static string CollabTutorialSecondWindow_Text {
            get {
                return ResourceManager.GetString("CollabTutorialSecondWindow_Text", resourceCulture);
            }
        }

        public static string CollabTutorialThirdWindow_Label {
            get {
                return ResourceManager.GetString("CollabTutorialThirdWindow_Label", resourceCulture);
            }
        }

        public static string CollabTutorialThirdWindow_Text {
            get {
                return ResourceManager.GetString("CollabTutorialThirdWindow_Text", resourceCulture);
            }
        }

        public static string CollabWaitingForUserAction_Text {
            get {
                return ResourceManager.GetString("CollabWaitingForUserAction_Text", resourceCulture);
            }
        }

        public static string ConfigureDriveCloudStartPathLabel_Text {
            get {
                return ResourceManager.GetString("ConfigureDriveCloudStartPathLabel_Text", resourceCulture);
            }
        }

        public static string ConfigureDriveduplicateLabelMessage_Text {
            get {
                return ResourceManager.GetString("ConfigureDriveduplicateLabelMessage_Text", resourceCulture);
            }
        }

        public static string ConfigureDriveInvalidCharsInLabelMessage_Text {
            get {
                return ResourceManager.GetString("ConfigureDriveInvalidCharsInLabelMessage_Text", resourceCulture);
            }
        }

        public static string ConfigureDriveInvalidLabelConsistsOfDotsOnlyMessage_Text {
            get {
                return ResourceManager.GetString("ConfigureDriveInvalidLabelConsistsOfDotsOnlyMessage_Text", resourceCulture);
            }
        }

        public static string ConfigureDriveInvalidLabelEndsWithDotMessage_Text {
            get {
                return ResourceManager.GetString("ConfigureDriveInvalidLabelEndsWithDotMessage_Text", resourceCulture);
            }
        }

        public static string ConfigureDriveInvalidLabelStartMessage_Text {
            get {
                return ResourceManager.GetString("ConfigureDriveInvalidLabelStartMessage_Text", resourceCulture);
            }
        }

        public static string ConfigureDriveInvalidMountPath_Text {
            get {
                return ResourceManager.GetString("ConfigureDriveInvalidMountPath_Text", resourceCulture);
            }
        }

        public static string ConfigureDriveLabelLabel_Text {
            get {
                return ResourceManager.GetString("ConfigureDriveLabelLabel_Text", resourceCulture);
            }
        }

        public static string ConfigureDriveLetterLabel_Text {
            get {
                return ResourceManager.GetString("ConfigureDriveLetterLabel_Text", resourceCulture);
            }
        }

        public static string ConfigureDriveMissingLabelMessage_Text {
            get {
                return ResourceManager.GetString("ConfigureDriveMissingLabelMessage_Text", resourceCulture);
            }
        }

        public static string ConfigureDriveSavedMessage_Text {
            get {
                return ResourceManager.GetString("ConfigureDriveSavedMessage_Text", resourceCulture);
            }
        }

        public static string ConfigureDriveServerName_Text {
            get {
                return ResourceManager.GetString("ConfigureDriveServerName_Text", resourceCulture);
            }
        }

        public static string ConfigureDriveTitle_Text {
            get {
                return ResourceManager.GetString("ConfigureDriveTitle_Text", resourceCulture);
            }
        }

        public static string ConfigureDriveUsernameLabel_Text {
            get {
                return ResourceManager.GetString("ConfigureDriveUsernameLabel_Text", resourceCulture);
            }
        }

        public static string ConflictGenerated_Message {
            get {
                return ResourceManager.GetString("ConflictGenerated_Message", resourceCulture);
            }
        }

        public static string ConflictGenereted_Title {
            get {
                return ResourceManager.GetString("ConflictGenereted_Title", resourceCulture);
            }
        }

        public static string ConnectedFolderDisconnect_Text {
            get {
                return ResourceManager.GetString("ConnectedFolderDisconnect_Text", resourceCulture);
            }
        }

        public static string ConnectedFolderGoOnlineToOpenFolder_Message {
            get {
                return ResourceManager.GetString("ConnectedFolderGoOnlineToOpenFolder_Message", resourceCulture);
            }
        }

        public static string ConnectedFolderOnboadingStep1_Message {
            get {
                return ResourceManager.GetString("ConnectedFolderOnboadingStep1_Message", resourceCulture);
            }
        }

        public static string ConnectedFolderOnboardingStep1_Title {
            get {
                return ResourceManager.GetString("ConnectedFolderOnboardingStep1_Title", resourceCulture);
            }
        }

        public static string ConnectedFolderOnboardingStep2_Message {
            get {
                return ResourceManager.GetString("ConnectedFolderOnboardingStep2_Message", resourceCulture);
            }
        }

        public static string ConnectedFolderOnboardingStep2_Title {
            get {
                return ResourceManager.GetString("ConnectedFolderOnboardingStep2_Title", resourceCulture);
            }
        }

        public static string ConnectedFolderOpenCloudFolder_Text {
            get {
                return ResourceManager.GetString("ConnectedFolderOpenCloudFolder_Text", resourceCulture);
            }
        }

        public static string ConnectedFolderOpenLocalFolder_Text {
            get {
                return ResourceManager.GetString("ConnectedFolderOpenLocalFolder_Text", resourceCulture);
            }
        }

        public static string ConnectedFolderPotentialContentDuplication_Message {
            get {
                return ResourceManager.GetString("ConnectedFolderPotentialContentDuplication_Message", resourceCulture);
            }
        }

        public static string ConnectedFolderRegistered_Message {
            get {
                return ResourceManager.GetString("ConnectedFolderRegistered_Message", resourceCulture);
            }
        }

        public static string ConnectedFolderRegistered_Title {
            get {
                return ResourceManager.GetString("ConnectedFolderRegistered_Title", resourceCulture);
            }
        }

        public static string ConnectedFolderRemoteFolderExists_Title {
            get {
                return ResourceManager.GetString("ConnectedFolderRemoteFolderExists_Title", resourceCulture);
            }
        }

        public static string ConnectedFolderRemoteFolderExistsKeepBoth_Message {
            get {
                return ResourceManager.GetString("ConnectedFolderRemoteFolderExistsKeepBoth_Message", resourceCulture);
            }
        }

        public static string ConnectedFolderRemoteFolderExistsMergeOrKeepBoth_Message {
            get {
                return ResourceManager.GetString("ConnectedFolderRemoteFolderExistsMergeOrKeepBoth_Message", resourceCulture);
            }
        }

        public static string ConnectedFolderRemoveCloudFolder_Message {
            get {
                return ResourceManager.GetString("ConnectedFolderRemoveCloudFolder_Message", resourceCulture);
            }
        }

        public static string ConnectedFolderRemoveCloudFolder_Text {
            get {
                return ResourceManager.GetString("ConnectedFolderRemoveCloudFolder_Text", resourceCulture);
            }
        }

        public static string ConnectedFoldersFailedToDisconnectMultipleFolders_Message {
            get {
                return ResourceManager.GetString("ConnectedFoldersFailedToDisconnectMultipleFolders_Message", resourceCulture);
            }
        }

        public static string ConnectedFoldersFeatureDescription_Text {
            get {
                return ResourceManager.GetString("ConnectedFoldersFeatureDescription_Text", resourceCulture);
            }
        }

        public static string ConnectedFoldersKeepBoth_Text {
            get {
                return ResourceManager.GetString("ConnectedFoldersKeepBoth_Text", resourceCulture);
            }
        }

        public static string ConnectedFoldersKeepInCloud_Text {
            get {
                return ResourceManager.GetString("ConnectedFoldersKeepInCloud_Text", resourceCulture);
            }
        }

        public static string ConnectedFoldersMerge_Text {
            get {
                return ResourceManager.GetString("ConnectedFoldersMerge_Text", resourceCulture);
            }
        }

        public static string ConnectedFoldersNoFolders_Text {
            get {
                return ResourceManager.GetString("ConnectedFoldersNoFolders_Text", resourceCulture);
            }
        }

        public static string ConnectedFoldersRemove_Text {
            get {
                return ResourceManager.GetString("ConnectedFoldersRemove_Text", resourceCulture);
            }
        }

        public static string ConnectedFoldersSettingsDisconnectSelectedButton_Text {
            get {
                return ResourceManager.GetString("ConnectedFoldersSettingsDisconnectSelectedButton_Text", resourceCulture);
            }
        }

        public static string ConnectedFoldersSettingsHeader_Text {
            get {
                return ResourceManager.GetString("ConnectedFoldersSettingsHeader_Text", resourceCulture);
            }
        }

        public static string ConnectedFoldersTooltipFormat_Text {
            get {
                return ResourceManager.GetString("ConnectedFoldersTooltipFormat_Text", resourceCulture);
            }
        }

        public static string ConnectedFolderUnregistered_Message {
            get {
                return ResourceManager.GetString("ConnectedFolderUnregistered_Message", resourceCulture);
            }
        }

        public static string ConnectedFolderUnregistered_Title {
            get {
                return ResourceManager.GetString("ConnectedFolderUnregistered_Title", resourceCulture);
            }
        }

        public static string ConnectedFolderUnregisteredCloudFolderRemains_Message {
            get {
                return ResourceManager.GetString("ConnectedFolderUnregisteredCloudFolderRemains_Message", resourceCulture);
            }
        }

        public static string ConnectedFolderYouAreOffline_Message {
            get {
                return ResourceManager.GetString("ConnectedFolderYouAreOffline_Message", resourceCulture);
            }
        }

        public static string ContactSupport_Text {
            get {
                return ResourceManager.GetString("ContactSupport_Text", resourceCulture);
            }
        }

        public static string ContactSupportAccessTokenError_Text {
            get {
                return ResourceManager.GetString("ContactSupportAccessTokenError_Text", resourceCulture);
            }
        }

        public static string ContactSupportAttachmentNotFound_Text {
            get {
                return ResourceManager.GetString("ContactSupportAttachmentNotFound_Text", resourceCulture);
            }
        }

        public static string ContactSupportAttachmentsButton_Text {
            get {
                return ResourceManager.GetString("ContactSupportAttachmentsButton_Text", resourceCulture);
            }
        }

        public static string ContactSupportAttachmentsInfo_Text {
            get {
                return ResourceManager.GetString("ContactSupportAttachmentsInfo_Text", resourceCulture);
            }
        }

        public static string ContactSupportAttachmentsLabel_Text {
            get {
                return ResourceManager.GetString("ContactSupportAttachmentsLabel_Text", resourceCulture);
            }
        }

        public static string ContactSupportCaption_Text {
            get {
                return ResourceManager.GetString("ContactSupportCaption_Text", resourceCulture);
            }
        }

        public static string ContactSupportDescription_Text {
            get {
                return ResourceManager.GetString("ContactSupportDescription_Text", resourceCulture);
            }
        }

        public static string ContactSupportFilePathLabel_Text {
            get {
                return ResourceManager.GetString("ContactSupportFilePathLabel_Text", resourceCulture);
            }
        }

        public static string ContactSupportIncludeAttachments_Text {
            get {
                return ResourceManager.GetString("ContactSupportIncludeAttachments_Text", resourceCulture);
            }
        }

        public static string ContactSupportIssueDescriptionWatermark_Text {
            get {
                return ResourceManager.GetString("ContactSupportIssueDescriptionWatermark_Text", resourceCulture);
            }
        }

        public static string ContactSupportIssueLabel_Text {
            get {
                return ResourceManager.GetString("ContactSupportIssueLabel_Text", resourceCulture);
            }
        }

        public static string ContactSupportIssueSummaryLabel_Text {
            get {
                return ResourceManager.GetString("ContactSupportIssueSummaryLabel_Text", resourceCulture);
            }
        }

        public static string ContactSupportIssueSummaryWatermark_Text {
            get {
                return ResourceManager.GetString("ContactSupportIssueSummaryWatermark_Text", resourceCulture);
            }
        }

        public static string ContactSupportNoAccounts_Text {
            get {
                return ResourceManager.GetString("ContactSupportNoAccounts_Text", resourceCulture);
            }
        }

        public static string ContactSupportNoContactPhone_Text {
            get {
                return ResourceManager.GetString("ContactSupportNoContactPhone_Text", resourceCulture);
            }
        }

        public static string ContactSupportNoDescription_Text {
            get {
                return ResourceManager.GetString("ContactSupportNoDescription_Text", resourceCulture);
            }
        }

        public static string ContactSupportNoSummary_Text {
            get {
                return ResourceManager.GetString("ContactSupportNoSummary_Text", resourceCulture);
            }
        }

        public static string ContactSupportPhoneLabel_Text {
            get {
                return ResourceManager.GetString("ContactSupportPhoneLabel_Text", resourceCulture);
            }
        }

        public static string ContactSupportSendButton_Text {
            get {
                return ResourceManager.GetString("ContactSupportSendButton_Text", resourceCulture);
            }
        }

        public static string ContactSupportSendFailed_Text {
            get {
                return ResourceManager.GetString("ContactSupportSendFailed_Text", resourceCulture);
            }
        }

        public static string ContactSupportSendingToSupport_Text {
            get {
                return ResourceManager.GetString("ContactSupportSendingToSupport_Text", resourceCulture);
            }
        }

        public static string ContactSupportSendSucceeded_Text {
            get {
                return ResourceManager.GetString("ContactSupportSendSucceeded_Text", resourceCulture);
            }
        }

        public static string ContactSupportTicketNumberLabel_Text {
            get {
                return ResourceManager.GetString("ContactSupportTicketNumberLabel_Text", resourceCulture);
            }
        }

        public static string ContactSupportTicketNumberWatermark_Text {
            get {
                return ResourceManager.GetString("ContactSupportTicketNumberWatermark_Text", resourceCulture);
            }
        }

        public static string ContactSupportUnsupportedExtensions_Text {
            get {
                return ResourceManager.GetString("ContactSupportUnsupportedExtensions_Text", resourceCulture);
            }
        }

        public static string ContextMenuHelpText {
            get {
                return ResourceManager.GetString("ContextMenuHelpText", resourceCulture);
            }
        }

        public static string ContextMenuOffline_Message {
            get {
                return ResourceManager.GetString("ContextMenuOffline_Message", resourceCulture);
            }
        }

        public static string Continue_Text {
            get {
                return ResourceManager.GetString("Continue_Text", resourceCulture);
            }
        }

        public static string CopyDirectLink_Message {
            get {
                return ResourceManager.GetString("CopyDirectLink_Message", resourceCulture);
            }
        }

        public static string copyDirectLinkMenu {
            get {
                return ResourceManager.GetString("copyDirectLinkMenu", resourceCulture);
            }
        }

        public static string copyLinkMenu {
            get {
                return ResourceManager.GetString("copyLinkMenu", resourceCulture);
            }
        }

        public static string CoreServiceStarting_Text {
            get {
                return ResourceManager.GetString("CoreServiceStarting_Text", resourceCulture);
            }
        }

        public static string DataRecoveryFailed_Message {
            get {
                return ResourceManager.GetString("DataRecoveryFailed_Message", resourceCulture);
            }
        }

        public static string DataRecoveryFailed_Title {
            get {
                return ResourceManager.GetString("DataRecoveryFailed_Title", resourceCulture);
            }
        }

        public static string DataRecoveryInProgress_Message {
            get {
                return ResourceManager.GetString("DataRecoveryInProgress_Message", resourceCulture);
            }
        }

        public static string DataRecoveryInProgress_Title {
            get {
                return ResourceManager.GetString("DataRecoveryInProgress_Title", resourceCulture);
            }
        }

        public static string DesktopApplicationName {
            get {
                return ResourceManager.GetString("DesktopApplicationName", resourceCulture);
            }
        }

        public static string DestinationPathNotFound_Text {
            get {
                return ResourceManager.GetString("DestinationPathNotFound_Text", resourceCulture);
            }
        }

        public static string DeviceNotAuthorized_Message {
            get {
                return ResourceManager.GetString("DeviceNotAuthorized_Message", resourceCulture);
            }
        }

        public static string DeviceNotAuthorized_Title {
            get {
                return ResourceManager.GetString("DeviceNotAuthorized_Title", resourceCulture);
            }
        }

        public static string DisableABCMode_Text {
            get {
                return ResourceManager.GetString("DisableABCMode_Text", resourceCulture);
            }
        }

        public static string DisableSmartCacheMessageBoxCheckBox_Text {
            get {
                return ResourceManager.GetString("DisableSmartCacheMessageBoxCheckBox_Text", resourceCulture);
            }
        }

        public static string DisableSmartCacheMessageBoxMessage_Text {
            get {
                return ResourceManager.GetString("DisableSmartCacheMessageBoxMessage_Text", resourceCulture);
            }
        }

        public static string DisableSmartCacheMessageBoxTitle_Text {
            get {
                return ResourceManager.GetString("DisableSmartCacheMessageBoxTitle_Text", resourceCulture);
            }
        }

        public static string DiscoverNewFeaturesMenuItem_Text {
            get {
                return ResourceManager.GetString("DiscoverNewFeaturesMenuItem_Text", resourceCulture);
            }
        }

        public static string Done_Text {
            get {
                return ResourceManager.GetString("Done_Text", resourceCulture);
            }
        }

        public static string DontShowThisAgain_Checkbox {
            get {
                return ResourceManager.GetString("DontShowThisAgain_Checkbox", resourceCulture);
            }
        }

        public static string DownloadOldVersion_Text {
            get {
                return ResourceManager.GetString("DownloadOldVersion_Text", resourceCulture);
            }
        }

        public static string DraftsFolderWarning_Message {
            get {
                return ResourceManager.GetString("DraftsFolderWarning_Message", resourceCulture);
            }
        }

        public static string DraftsFolderWarning_Title {
            get {
                return ResourceManager.GetString("DraftsFolderWarning_Title", resourceCulture);
            }
        }

        public static string DriveCanNotBeAdded_Text {
            get {
                return ResourceManager.GetString("DriveCanNotBeAdded_Text", resourceCulture);
            }
        }

        public static string DrivesSettingsTabName_Text {
            get {
                return ResourceManager.GetString("DrivesSettingsTabName_Text", resourceCulture);
            }
        }

        public static string CysavikActions_action_execution_failure_Message {
            get {
                return ResourceManager.GetString("CysavikActions_action_execution_failure_Message", resourceCulture);
            }
        }

        public static string CysavikActions_no_internet_Message {
            get {
                return ResourceManager.GetString("CysavikActions_no_internet_Message", resourceCulture);
            }
        }

        public static string CysavikActions_selected_item_without_action_Message {
            get {
                return ResourceManager.GetString("CysavikActions_selected_item_without_action_Message", resourceCulture);
            }
        }

        public static string CysavikActions_unsupported_action_Message {
            get {
                return ResourceManager.GetString("CysavikActions_unsupported_action_Message", resourceCulture);
            }
        }

        public static string CysavikActionsBrokenStructure_Message {
            get {
                return ResourceManager.GetString("CysavikActionsBrokenStructure_Message", resourceCulture);
            }
        }

        public static string CysavikActionsError_Title {
            get {
                return ResourceManager.GetString("CysavikActionsError_Title", resourceCulture);
            }
        }

        public static string CysavikActionsHeader_MultipleItems_Format {
            get {
                return ResourceManager.GetString("CysavikActionsHeader_MultipleItems_Format", resourceCulture);
            }
        }

        public static string CysavikActionsHeader_Title {
            get {
                return ResourceManager.GetString("CysavikActionsHeader_Title", resourceCulture);
            }
        }

        public static string CysavikActionsMenu {
            get {
                return ResourceManager.GetString("CysavikActionsMenu", resourceCulture);
            }
        }

        public static string CysavikActionsMissingActions_Message {
            get {
                return ResourceManager.GetString("CysavikActionsMissingActions_Message", resourceCulture);
            }
        }

        public static string EmptyFile_Text {
            get {
                return ResourceManager.GetString("EmptyFile_Text", resourceCulture);
            }
        }

        public static string EnableABCMode_Text {
            get {
                return ResourceManager.GetString("EnableABCMode_Text", resourceCulture);
            }
        }

        public static string EnableSmartCacheAfterFallbackMessageBoxMessage_Text {
            get {
                return ResourceManager.GetString("EnableSmartCacheAfterFallbackMessageBoxMessage_Text", resourceCulture);
            }
        }

        public static string EnableSmartCacheAfterFallbackMessageBoxTitle_Text {
            get {
                return ResourceManager.GetString("EnableSmartCacheAfterFallbackMessageBoxTitle_Text", resourceCulture);
            }
        }

        public static string EnableSmartCacheMessageBoxMessage_Text {
            get {
                return ResourceManager.GetString("EnableSmartCacheMessageBoxMessage_Text", resourceCulture);
            }
        }

        public static string EnableSmartCacheMessageBoxTitle_Text {
            get {
                return ResourceManager.GetString("EnableSmartCacheMessageBoxTitle_Text", resourceCulture);
            }
        }

        public static string ERROR_Text {
            get {
                return ResourceManager.GetString("ERROR_Text", resourceCulture);
            }
        }

        public static string ErrorAddingDrive_Message {
            get {
                return ResourceManager.GetString("ErrorAddingDrive_Message", resourceCulture);
            }
        }

        public static string ErrorChangingDrivesettings_Message {
            get {
                return ResourceManager.GetString("ErrorChangingDrivesettings_Message", resourceCulture);
            }
        }

        public static string ErrorConnectingDrive_Message {
            get {
                return ResourceManager.GetString("ErrorConnectingDrive_Message", resourceCulture);
            }
        }

        public static string ErrorDisconnectingDrive_Message {
            get {
                return ResourceManager.GetString("ErrorDisconnectingDrive_Message", resourceCulture);
            }
        }

        public static string ExcludedFromUpload_Text {
            get {
                return ResourceManager.GetString("ExcludedFromUpload_Text", resourceCulture);
            }
        }

        public static string ExitMenuItem_Text {
            get {
                return ResourceManager.GetString("ExitMenuItem_Text", resourceCulture);
            }
        }

        public static string ExitMessage_Text {
            get {
                return ResourceManager.GetString("ExitMessage_Text", resourceCulture);
            }
        }

        public static string Failed_Text {
            get {
                return ResourceManager.GetString("Failed_Text", resourceCulture);
            }
        }

        public static string FailedSystemRestart_Message {
            get {
                return ResourceManager.GetString("FailedSystemRestart_Message", resourceCulture);
            }
        }

        public static string FailedSystemRestart_Title {
            get {
                return ResourceManager.GetString("FailedSystemRestart_Title", resourceCulture);
            }
        }

        public static string FailedToAddDrive_Text {
            get {
                return ResourceManager.GetString("FailedToAddDrive_Text", resourceCulture);
            }
        }

        public static string FileCount_Format {
            get {
                return ResourceManager.GetString("FileCount_Format", resourceCulture);
            }
        }

        public static string FileCount_Format_1 {
            get {
                return ResourceManager.GetString("FileCount_Format_1", resourceCulture);
            }
        }

        public static string FileCount_Format_2 {
            get {
                return ResourceManager.GetString("FileCount_Format_2", resourceCulture);
            }
        }

        public static string FileInUseByAnotherProcess_Text {
            get {
                return ResourceManager.GetString("FileInUseByAnotherProcess_Text", resourceCulture);
            }
        }

        public static string FileIsAnActiveDatabase_Message {
            get {
                return ResourceManager.GetString("FileIsAnActiveDatabase_Message", resourceCulture);
            }
        }

        public static string FileIsIncomplete_Message {
            get {
                return ResourceManager.GetString("FileIsIncomplete_Message", resourceCulture);
            }
        }

        public static string FileIsLocked_Message {
            get {
                return ResourceManager.GetString("FileIsLocked_Message", resourceCulture);
            }
        }

        public static string FileIsLockedByOwner_Message {
            get {
                return ResourceManager.GetString("FileIsLockedByOwner_Message", resourceCulture);
            }
        }

        public static string FileIsTooLarge_Text {
            get {
                return ResourceManager.GetString("FileIsTooLarge_Text", resourceCulture);
            }
        }

        public static string FileIsTooLargeToUpload_Message {
            get {
                return ResourceManager.GetString("FileIsTooLargeToUpload_Message", resourceCulture);
            }
        }

        public static string FileLinkSharingDisabledForAccount_Message {
            get {
                return ResourceManager.GetString("FileLinkSharingDisabledForAccount_Message", resourceCulture);
            }
        }

        public static string FileLinkSharingSpecificRecipientsRequired_Message {
            get {
                return ResourceManager.GetString("FileLinkSharingSpecificRecipientsRequired_Message", resourceCulture);
            }
        }

        public static string FileLockedSaveToNewLocation_Message {
            get {
                return ResourceManager.GetString("FileLockedSaveToNewLocation_Message", resourceCulture);
            }
        }

        public static string FileLockedWillOpenReadOnly_Message {
            get {
                return ResourceManager.GetString("FileLockedWillOpenReadOnly_Message", resourceCulture);
            }
        }

        public static string FileNameFailedValidation_Message {
            get {
                return ResourceManager.GetString("FileNameFailedValidation_Message", resourceCulture);
            }
        }

        public static string FileNameTooLong_Text {
            get {
                return ResourceManager.GetString("FileNameTooLong_Text", resourceCulture);
            }
        }

        public static string FilePathTooLong_Text {
            get {
                return ResourceManager.GetString("FilePathTooLong_Text", resourceCulture);
            }
        }

        public static string FilesUnlocked_Title {
            get {
                return ResourceManager.GetString("FilesUnlocked_Title", resourceCulture);
            }
        }

        public static string FileUnlocked_Title {
            get {
                return ResourceManager.GetString("FileUnlocked_Title", resourceCulture);
            }
        }

        public static string FileUploadBadRequest_Message {
            get {
                return ResourceManager.GetString("FileUploadBadRequest_Message", resourceCulture);
            }
        }

        public static string FolderAlreadyExistsOnCFSNotSupported_Message {
            get {
                return ResourceManager.GetString("FolderAlreadyExistsOnCFSNotSupported_Message", resourceCulture);
            }
        }

        public static string FolderCannotBeSynced_Title {
            get {
                return ResourceManager.GetString("FolderCannotBeSynced_Title", resourceCulture);
            }
        }

        public static string FolderIsAccessibleOnline_Title {
            get {
                return ResourceManager.GetString("FolderIsAccessibleOnline_Title", resourceCulture);
            }
        }

        public static string FolderLinkSharingDisabledForAccount_Message {
            get {
                return ResourceManager.GetString("FolderLinkSharingDisabledForAccount_Message", resourceCulture);
            }
        }

        public static string FolderLinkSharingSpecificRecipientsRequired_Message {
            get {
                return ResourceManager.GetString("FolderLinkSharingSpecificRecipientsRequired_Message", resourceCulture);
            }
        }

        public static string FolderPickerAddNewFolderButton_Text {
            get {
                return ResourceManager.GetString("FolderPickerAddNewFolderButton_Text", resourceCulture);
            }
        }

        public static string FolderPickerAddNewFolderCancel_Text {
            get {
                return ResourceManager.GetString("FolderPickerAddNewFolderCancel_Text", resourceCulture);
            }
        }

        public static string FolderPickerAddNewFolderContinue_Text {
            get {
                return ResourceManager.GetString("FolderPickerAddNewFolderContinue_Text", resourceCulture);
            }
        }

        public static string FolderPickerAddNewFolderHeader_Text {
            get {
                return ResourceManager.GetString("FolderPickerAddNewFolderHeader_Text", resourceCulture);
            }
        }

        public static string FolderPickerAddNewFolderName_Text {
            get {
                return ResourceManager.GetString("FolderPickerAddNewFolderName_Text", resourceCulture);
            }
        }

        public static string FolderPickerCannotCreateFolder_Message {
            get {
                return ResourceManager.GetString("FolderPickerCannotCreateFolder_Message", resourceCulture);
            }
        }

        public static string FolderPickerCannotSelectFolderAlreadyConnected_Message {
            get {
                return ResourceManager.GetString("FolderPickerCannotSelectFolderAlreadyConnected_Message", resourceCulture);
            }
        }

        public static string FolderPickerCannotSelectFolderInsufficientPermissions_Message {
            get {
                return ResourceManager.GetString("FolderPickerCannotSelectFolderInsufficientPermissions_Message", resourceCulture);
            }
        }

        public static string FolderPickerCannotSelectOtherFolderThanPrivate_Message {
            get {
                return ResourceManager.GetString("FolderPickerCannotSelectOtherFolderThanPrivate_Message", resourceCulture);
            }
        }

        public static string FolderPickerCannotSelectPrivateSharedRootFolder_Message {
            get {
                return ResourceManager.GetString("FolderPickerCannotSelectPrivateSharedRootFolder_Message", resourceCulture);
            }
        }

        public static string FolderPickerDefaultNewFolderName {
            get {
                return ResourceManager.GetString("FolderPickerDefaultNewFolderName", resourceCulture);
            }
        }

        public static string FolderPickerDriveHasDisabledConnectedFoldersFeature_Message {
            get {
                return ResourceManager.GetString("FolderPickerDriveHasDisabledConnectedFoldersFeature_Message", resourceCulture);
            }
        }

        public static string FolderPickerFieldCannotBeEmpty_Message {
            get {
                return ResourceManager.GetString("FolderPickerFieldCannotBeEmpty_Message", resourceCulture);
            }
        }

        public static string FolderPickerFolderAlreadyExists_Message {
            get {
                return ResourceManager.GetString("FolderPickerFolderAlreadyExists_Message", resourceCulture);
            }
        }

        public static string FolderPickerHeader_Text {
            get {
                return ResourceManager.GetString("FolderPickerHeader_Text", resourceCulture);
            }
        }

        public static string FolderPickerInvalidFolderName_Message {
            get {
                return ResourceManager.GetString("FolderPickerInvalidFolderName_Message", resourceCulture);
            }
        }

        public static string FolderPickerPathLengthLimitReached_Message {
            get {
                return ResourceManager.GetString("FolderPickerPathLengthLimitReached_Message", resourceCulture);
            }
        }

        public static string FolderPickerProceedButton_Text {
            get {
                return ResourceManager.GetString("FolderPickerProceedButton_Text", resourceCulture);
            }
        }

        public static string FolderPickerRetry_Message {
            get {
                return ResourceManager.GetString("FolderPickerRetry_Message", resourceCulture);
            }
        }

        public static string FolderPickerRetryButton_Text {
            get {
                return ResourceManager.GetString("FolderPickerRetryButton_Text", resourceCulture);
            }
        }

        public static string FolderPickerTheDriveIsDisconnected_Message {
            get {
                return ResourceManager.GetString("FolderPickerTheDriveIsDisconnected_Message", resourceCulture);
            }
        }

        public static string FolderSubscription_Title {
            get {
                return ResourceManager.GetString("FolderSubscription_Title", resourceCulture);
            }
        }

        public static string FolderSynced_Message {
            get {
                return ResourceManager.GetString("FolderSynced_Message", resourceCulture);
            }
        }

        public static string FolderUnsubscription_Title {
            get {
                return ResourceManager.GetString("FolderUnsubscription_Title", resourceCulture);
            }
        }

        public static string FolderUnsynced_Message {
            get {
                return ResourceManager.GetString("FolderUnsynced_Message", resourceCulture);
            }
        }

        public static string FolderWillBeAccessibleOffline_Title {
            get {
                return ResourceManager.GetString("FolderWillBeAccessibleOffline_Title", resourceCulture);
            }
        }

        public static string FriendlyTimeSpan_A_Few_Seconds_Ago {
            get {
                return ResourceManager.GetString("FriendlyTimeSpan_A_Few_Seconds_Ago", resourceCulture);
            }
        }

        public static string FriendlyTimeSpan_Days_Ago {
            get {
                return ResourceManager.GetString("FriendlyTimeSpan_Days_Ago", resourceCulture);
            }
        }

        public static string FriendlyTimeSpan_Days_Ago_1 {
            get {
                return ResourceManager.GetString("FriendlyTimeSpan_Days_Ago_1", resourceCulture);
            }
        }

        public static string FriendlyTimeSpan_Days_Ago_2 {
            get {
                return ResourceManager.GetString("FriendlyTimeSpan_Days_Ago_2", resourceCulture);
            }
        }

        public static string FriendlyTimeSpan_Hours_Ago {
            get {
                return ResourceManager.GetString("FriendlyTimeSpan_Hours_Ago", resourceCulture);
            }
        }

        public static string FriendlyTimeSpan_Hours_Ago_1 {
            get {
                return ResourceManager.GetString("FriendlyTimeSpan_Hours_Ago_1", resourceCulture);
            }
        }

        public static string FriendlyTimeSpan_Hours_Ago_2 {
            get {
                return ResourceManager.GetString("FriendlyTimeSpan_Hours_Ago_2", resourceCulture);
            }
        }

        public static string FriendlyTimeSpan_Minutes_Ago {
            get {
                return ResourceManager.GetString("FriendlyTimeSpan_Minutes_Ago", resourceCulture);
            }
        }

        public static string FriendlyTimeSpan_Minutes_Ago_1 {
            get {
                return ResourceManager.GetString("FriendlyTimeSpan_Minutes_Ago_1", resourceCulture);
            }
        }

        public static string FriendlyTimeSpan_Minutes_Ago_2 {
            get {
                return ResourceManager.GetString("FriendlyTimeSpan_Minutes_Ago_2", resourceCulture);
            }
        }

        public static string FriendlyTimeSpan_Months_Ago {
            get {
                return ResourceManager.GetString("FriendlyTimeSpan_Months_Ago", resourceCulture);
            }
        }

        public static string FriendlyTimeSpan_Months_Ago_1 {
            get {
                return ResourceManager.GetString("FriendlyTimeSpan_Months_Ago_1", resourceCulture);
            }
        }

        public static string FriendlyTimeSpan_Months_Ago_2 {
            get {
                return ResourceManager.GetString("FriendlyTimeSpan_Months_Ago_2", resourceCulture);
            }
        }

        public static string FriendlyTimeSpan_Years_Ago {
            get {
                return ResourceManager.GetString("FriendlyTimeSpan_Years_Ago", resourceCulture);
            }
        }

        public static string FriendlyTimeSpan_Years_Ago_1 {
            get {
                return ResourceManager.GetString("FriendlyTimeSpan_Years_Ago_1", resourceCulture);
            }
        }

        public static string FriendlyTimeSpan_Years_Ago_2 {
            get {
                return ResourceManager.GetString("FriendlyTimeSpan_Years_Ago_2", resourceCulture);
            }
        }

        public static string GetUserDecisionCollabTimeout_Message {
            get {
                return ResourceManager.GetString("GetUserDecisionCollabTimeout_Message", resourceCulture);
            }
        }

        public static string GetUserDecisionCollabTimeout_Title {
            get {
                return ResourceManager.GetString("GetUserDecisionCollabTimeout_Title", resourceCulture);
            }
        }

        public static string GOpenIvalidFile_Message {
            get {
                return ResourceManager.GetString("GOpenIvalidFile_Message", resourceCulture);
            }
        }

        public static string GotItButton_Text {
            get {
                return ResourceManager.GetString("GotItButton_Text", resourceCulture);
            }
        }

        public static string GSuiteFileForbidden_Text {
            get {
                return ResourceManager.GetString("GSuiteFileForbidden_Text", resourceCulture);
            }
        }

        public static string HelpSettingsTabName_Text {
            get {
                return ResourceManager.GetString("HelpSettingsTabName_Text", resourceCulture);
            }
        }

        public static string HomeAddDriveToSearch_Text {
            get {
                return ResourceManager.GetString("HomeAddDriveToSearch_Text", resourceCulture);
            }
        }

        public static string HomeCantPerformSearchOnAnyHybridOfflineDrive_Text {
            get {
                return ResourceManager.GetString("HomeCantPerformSearchOnAnyHybridOfflineDrive_Text", resourceCulture);
            }
        }

        public static string HomeCantSearchHybridOfflineDrive_Text {
            get {
                return ResourceManager.GetString("HomeCantSearchHybridOfflineDrive_Text", resourceCulture);
            }
        }

        public static string HomeConnectDriveButton_Text {
            get {
                return ResourceManager.GetString("HomeConnectDriveButton_Text", resourceCulture);
            }
        }

        public static string HomeConnectDriveToSearch_Text {
            get {
                return ResourceManager.GetString("HomeConnectDriveToSearch_Text", resourceCulture);
            }
        }

        public static string HomeConnectDriveToStart_Text {
            get {
                return ResourceManager.GetString("HomeConnectDriveToStart_Text", resourceCulture);
            }
        }

        public static string HomeDriveHasBeenDisconnected_Text {
            get {
                return ResourceManager.GetString("HomeDriveHasBeenDisconnected_Text", resourceCulture);
            }
        }

        public static string HomeFailedToLoadResults_Text {
            get {
                return ResourceManager.GetString("HomeFailedToLoadResults_Text", resourceCulture);
            }
        }

        public static string HomeFileNotFoundAction_Text {
            get {
                return ResourceManager.GetString("HomeFileNotFoundAction_Text", resourceCulture);
            }
        }

        public static string HomeItemNameLabel_Text {
            get {
                return ResourceManager.GetString("HomeItemNameLabel_Text", resourceCulture);
            }
        }

        public static string HomeNeedConnectionToConnectDrive_Text {
            get {
                return ResourceManager.GetString("HomeNeedConnectionToConnectDrive_Text", resourceCulture);
            }
        }

        public static string HomeNeedConnectionToSearch_Text {
            get {
                return ResourceManager.GetString("HomeNeedConnectionToSearch_Text", resourceCulture);
            }
        }

        public static string HomeNeedSyncEnabledToSearch_Text {
            get {
                return ResourceManager.GetString("HomeNeedSyncEnabledToSearch_Text", resourceCulture);
            }
        }

        public static string HomeNoInternetAction_Text {
            get {
                return ResourceManager.GetString("HomeNoInternetAction_Text", resourceCulture);
            }
        }

        public static string HomeQueryEnter3CharactersToSearch_Text {
            get {
                return ResourceManager.GetString("HomeQueryEnter3CharactersToSearch_Text", resourceCulture);
            }
        }

        public static string HomeQueryNoResults_Text {
            get {
                return ResourceManager.GetString("HomeQueryNoResults_Text", resourceCulture);
            }
        }

        public static string HomeQueryNoResultsThisdrive_Text {
            get {
                return ResourceManager.GetString("HomeQueryNoResultsThisdrive_Text", resourceCulture);
            }
        }

        public static string HomeQueryTooLong_Text {
            get {
                return ResourceManager.GetString("HomeQueryTooLong_Text", resourceCulture);
            }
        }

        public static string HomeQueryTooShort_Text {
            get {
                return ResourceManager.GetString("HomeQueryTooShort_Text", resourceCulture);
            }
        }

        public static string HomeSearchFailedMessage_Text {
            get {
                return ResourceManager.GetString("HomeSearchFailedMessage_Text", resourceCulture);
            }
        }

        public static string HomeSearchModifiedTimeFormat_Text {
            get {
                return ResourceManager.GetString("HomeSearchModifiedTimeFormat_Text", resourceCulture);
            }
        }

        public static string HomeSearchPatienceMessage_Text {
            get {
                return ResourceManager.GetString("HomeSearchPatienceMessage_Text", resourceCulture);
            }
        }

        public static string HomeSearchPickAnotherLocation_Text {
            get {
                return ResourceManager.GetString("HomeSearchPickAnotherLocation_Text", resourceCulture);
            }
        }

        public static string HomeSearchPickAnotherLocationWarning_Text {
            get {
                return ResourceManager.GetString("HomeSearchPickAnotherLocationWarning_Text", resourceCulture);
            }
        }

        public static string HomeSearchResultsLablel_Text {
            get {
                return ResourceManager.GetString("HomeSearchResultsLablel_Text", resourceCulture);
            }
        }

        public static string HomeSearchWatermarkText_Text {
            get {
                return ResourceManager.GetString("HomeSearchWatermarkText_Text", resourceCulture);
            }
        }

        public static string HomeTip_Text {
            get {
                return ResourceManager.GetString("HomeTip_Text", resourceCulture);
            }
        }

        public static string HomeTryAgain_Text {
            get {
                return ResourceManager.GetString("HomeTryAgain_Text", resourceCulture);
            }
        }

        public static string HomeUpdatedByLabel_Text {
            get {
                return ResourceManager.GetString("HomeUpdatedByLabel_Text", resourceCulture);
            }
        }

        public static string HowToCoEdit_Text {
            get {
                return ResourceManager.GetString("HowToCoEdit_Text", resourceCulture);
            }
        }

        public static string IncompleteFile_Text {
            get {
                return ResourceManager.GetString("IncompleteFile_Text", resourceCulture);
            }
        }

        public static string InstallAgenticCliMenuItem_Text {
            get {
                return ResourceManager.GetString("InstallAgenticCliMenuItem_Text", resourceCulture);
            }
        }

        public static string InstallingAgenticCliMenuItem_Text {
            get {
                return ResourceManager.GetString("InstallingAgenticCliMenuItem_Text", resourceCulture);
            }
        }

        public static string InsufficientPermissions_Text {
            get {
                return ResourceManager.GetString("InsufficientPermissions_Text", resourceCulture);
            }
        }

        public static string InsufficientPermissionsToCompleteThisAction_Message {
            get {
                return ResourceManager.GetString("InsufficientPermissionsToCompleteThisAction_Message", resourceCulture);
            }
        }

        public static string InsufficientPermissionsToCreateFolder_Title {
            get {
                return ResourceManager.GetString("InsufficientPermissionsToCreateFolder_Title", resourceCulture);
            }
        }

        public static string InsufficientPermissionsToEditFile_Message {
            get {
                return ResourceManager.GetString("InsufficientPermissionsToEditFile_Message", resourceCulture);
            }
        }

        public static string InsufficientPermissionsToSaveFile_Title {
            get {
                return ResourceManager.GetString("InsufficientPermissionsToSaveFile_Title", resourceCulture);
            }
        }

        public static string InsufficientPermissionsToUploadFile_Message {
            get {
                return ResourceManager.GetString("InsufficientPermissionsToUploadFile_Message", resourceCulture);
            }
        }

        public static string Language_de {
            get {
                return ResourceManager.GetString("Language_de", resourceCulture);
            }
        }

        public static string Language_en {
            get {
                return ResourceManager.GetString("Language_en", resourceCulture);
            }
        }

        public static string Language_pl {
            get {
                return ResourceManager.GetString("Language_pl", resourceCulture);
            }
        }

        public static string Language_qps_ploc {
            get {
                return ResourceManager.GetString("Language_qps-ploc", resourceCulture);
            }
        }

        public static string Language_ru {
            get {
                return ResourceManager.GetString("Language_ru", resourceCulture);
            }
        }

        public static string Language_tr {
            get {
                return ResourceManager.GetString("Language_tr", resourceCulture);
            }
        }

        public static string Language_zh_Hans {
            get {
                return ResourceManager.GetString("Language_zh-Hans", resourceCulture);
            }
        }

        public static string LargeSizeFolder_Title {
            get {
                return ResourceManager.GetString("LargeSizeFolder_Title", resourceCulture);
            }
        }

        public static string LearnMore_Text {
            get {
                return ResourceManager.GetString("LearnMore_Text", resourceCulture);
            }
        }

        public static string LinkCopiedToClipboard_Title {
            get {
                return ResourceManager.GetString("LinkCopiedToClipboard_Title", resourceCulture);
            }
        }

        public static string LinkOpenBrokenLinkError_Message {
            get {
                return ResourceManager.GetString("LinkOpenBrokenLinkError_Message", resourceCulture);
            }
        }

        public static string LinkOpenCspError_Message {
            get {
                return ResourceManager.GetString("LinkOpenCspError_Message", resourceCulture);
            }
        }

        public static string LinkOpenDriveNotFound_Message {
            get {
                return ResourceManager.GetString("LinkOpenDriveNotFound_Message", resourceCulture);
            }
        }

        public static string LinkOpenExpiredError_Message {
            get {
                return ResourceManager.GetString("LinkOpenExpiredError_Message", resourceCulture);
            }
        }

        public static string LinkOpenFailedOpenError_Message {
            get {
                return ResourceManager.GetString("LinkOpenFailedOpenError_Message", resourceCulture);
            }
        }

        public static string LinkOpenInternalError_Message {
            get {
                return ResourceManager.GetString("LinkOpenInternalError_Message", resourceCulture);
            }
        }

        public static string LinkOpenNoPasswordError_Message {
            get {
                return ResourceManager.GetString("LinkOpenNoPasswordError_Message", resourceCulture);
            }
        }

        public static string LinkOpenNoPermissionError_Message {
            get {
                return ResourceManager.GetString("LinkOpenNoPermissionError_Message", resourceCulture);
            }
        }

        public static string LinkOpenNotFoundError_Message {
            get {
                return ResourceManager.GetString("LinkOpenNotFoundError_Message", resourceCulture);
            }
        }

        public static string LinkOpenOfflineError_Message {
            get {
                return ResourceManager.GetString("LinkOpenOfflineError_Message", resourceCulture);
            }
        }

        public static string LinkOpenUnableToOpen_Title {
            get {
                return ResourceManager.GetString("LinkOpenUnableToOpen_Title", resourceCulture);
            }
        }

        public static string LocalFolder_Text {
            get {
                return ResourceManager.GetString("LocalFolder_Text", resourceCulture);
            }
        }

        public static string Location_Text {
            get {
                return ResourceManager.GetString("Location_Text", resourceCulture);
            }
        }

        public static string LockedFile_Text {
            get {
                return ResourceManager.GetString("LockedFile_Text", resourceCulture);
            }
        }

        public static string LockedFilesOnDisconnect_FailSubtitle {
            get {
                return ResourceManager.GetString("LockedFilesOnDisconnect_FailSubtitle", resourceCulture);
            }
        }

        public static string LockedFilesOnDisconnect_FailTitle_Plural {
            get {
                return ResourceManager.GetString("LockedFilesOnDisconnect_FailTitle_Plural", resourceCulture);
            }
        }

        public static string LockedFilesOnDisconnect_FailTitle_Singular {
            get {
                return ResourceManager.GetString("LockedFilesOnDisconnect_FailTitle_Singular", resourceCulture);
            }
        }

        public static string LockedFilesOnDisconnect_KeepLocked {
            get {
                return ResourceManager.GetString("LockedFilesOnDisconnect_KeepLocked", resourceCulture);
            }
        }

        public static string LockedFilesOnDisconnect_KeepLockedAndContinue {
            get {
                return ResourceManager.GetString("LockedFilesOnDisconnect_KeepLockedAndContinue", resourceCulture);
            }
        }

        public static string LockedFilesOnDisconnect_Subtitle {
            get {
                return ResourceManager.GetString("LockedFilesOnDisconnect_Subtitle", resourceCulture);
            }
        }

        public static string LockedFilesOnDisconnect_Title_Plural {
            get {
                return ResourceManager.GetString("LockedFilesOnDisconnect_Title_Plural", resourceCulture);
            }
        }

        public static string LockedFilesOnDisconnect_Title_Singular {
            get {
                return ResourceManager.GetString("LockedFilesOnDisconnect_Title_Singular", resourceCulture);
            }
        }

        public static string LockedFilesOnDisconnect_UnlockAll {
            get {
                return ResourceManager.GetString("LockedFilesOnDisconnect_UnlockAll", resourceCulture);
            }
        }

        public static string LockedFilesOnDisconnect_UnlockFile {
            get {
                return ResourceManager.GetString("LockedFilesOnDisconnect_UnlockFile", resourceCulture);
            }
        }

        public static string LockExpired_Message {
            get {
                return ResourceManager.GetString("LockExpired_Message", resourceCulture);
            }
        }

        public static string LockExpired_Title {
            get {
                return ResourceManager.GetString("LockExpired_Title", resourceCulture);
            }
        }

        public static string LockReleased_Message {
            get {
                return ResourceManager.GetString("LockReleased_Message", resourceCulture);
            }
        }

        public static string LockReleased_Title {
            get {
                return ResourceManager.GetString("LockReleased_Title", resourceCulture);
            }
        }

        public static string LockReleasedDueToDisconnect_Message {
            get {
                return ResourceManager.GetString("LockReleasedDueToDisconnect_Message", resourceCulture);
            }
        }

        public static string LockReleasedDueToFileRename_Message {
            get {
                return ResourceManager.GetString("LockReleasedDueToFileRename_Message", resourceCulture);
            }
        }

        public static string LockReleasedDueToFolderRename_Message {
            get {
                return ResourceManager.GetString("LockReleasedDueToFolderRename_Message", resourceCulture);
            }
        }

        public static string LocksExpired_Title {
            get {
                return ResourceManager.GetString("LocksExpired_Title", resourceCulture);
            }
        }

        public static string LocksReleased_Title {
            get {
                return ResourceManager.GetString("LocksReleased_Title", resourceCulture);
            }
        }

        public static string LowDiskSpaceOnDriveToSynchronize_Message {
            get {
                return ResourceManager.GetString("LowDiskSpaceOnDriveToSynchronize_Message", resourceCulture);
            }
        }

        public static string MalwareDetected_Text {
            get {
                return ResourceManager.GetString("MalwareDetected_Text", resourceCulture);
            }
        }

        public static string ManagedByOrganisation_text {
            get {
                return ResourceManager.GetString("ManagedByOrganisation_text", resourceCulture);
            }
        }

        public static string ManagedByOrganisationToolTip_text {
            get {
                return ResourceManager.GetString("ManagedByOrganisationToolTip_text", resourceCulture);
            }
        }

        public static string ManageDrivesAddDriveButton_Text {
            get {
                return ResourceManager.GetString("ManageDrivesAddDriveButton_Text", resourceCulture);
            }
        }

        public static string ManageDrivesAdvancedMenuItem_Text {
            get {
                return ResourceManager.GetString("ManageDrivesAdvancedMenuItem_Text", resourceCulture);
            }
        }

        public static string ManageDrivesConfigureMenuItem_Text {
            get {
                return ResourceManager.GetString("ManageDrivesConfigureMenuItem_Text", resourceCulture);
            }
        }

        public static string ManageDrivesConnected_Text {
            get {
                return ResourceManager.GetString("ManageDrivesConnected_Text", resourceCulture);
            }
        }

        public static string ManageDrivesConnecting_Text {
            get {
                return ResourceManager.GetString("ManageDrivesConnecting_Text", resourceCulture);
            }
        }

        public static string ManageDrivesConnectMenuItem_Text {
            get {
                return ResourceManager.GetString("ManageDrivesConnectMenuItem_Text", resourceCulture);
            }
        }

        public static string ManageDrivesDisconnectAndConfigureAction_Text {
            get {
                return ResourceManager.GetString("ManageDrivesDisconnectAndConfigureAction_Text", resourceCulture);
            }
        }

        public static string ManageDrivesDisconnectAndConfigureMessage_Text {
            get {
                return ResourceManager.GetString("ManageDrivesDisconnectAndConfigureMessage_Text", resourceCulture);
            }
        }

        public static string ManageDrivesDisconnectAndConfigureTitle_Text {
            get {
                return ResourceManager.GetString("ManageDrivesDisconnectAndConfigureTitle_Text", resourceCulture);
            }
        }

        public static string ManageDrivesDisconnectAndRemoveMessage_Text {
            get {
                return ResourceManager.GetString("ManageDrivesDisconnectAndRemoveMessage_Text", resourceCulture);
            }
        }

        public static string ManageDrivesDisconnectAndRemoveTitle_Text {
            get {
                return ResourceManager.GetString("ManageDrivesDisconnectAndRemoveTitle_Text", resourceCulture);
            }
        }

        public static string ManageDrivesDisconnecting_Text {
            get {
                return ResourceManager.GetString("ManageDrivesDisconnecting_Text", resourceCulture);
            }
        }

        public static string ManageDrivesDisconnectMenuItem_Text {
            get {
                return ResourceManager.GetString("ManageDrivesDisconnectMenuItem_Text", resourceCulture);
            }
        }

        public static string ManageDrivesDisconnectPendingAction_Text {
            get {
                return ResourceManager.GetString("ManageDrivesDisconnectPendingAction_Text", resourceCulture);
            }
        }

        public static string ManageDrivesDisconnectPendingMessage_Text {
            get {
                return ResourceManager.GetString("ManageDrivesDisconnectPendingMessage_Text", resourceCulture);
            }
        }

        public static string ManageDrivesDisconnectPendingMessage_Text_1 {
            get {
                return ResourceManager.GetString("ManageDrivesDisconnectPendingMessage_Text_1", resourceCulture);
            }
        }

        public static string ManageDrivesDisconnectPendingMessage_Text_2 {
            get {
                return ResourceManager.GetString("ManageDrivesDisconnectPendingMessage_Text_2", resourceCulture);
            }
        }

        public static string ManageDrivesDisconnectPendingTitle_Text {
            get {
                return ResourceManager.GetString("ManageDrivesDisconnectPendingTitle_Text", resourceCulture);
            }
        }

        public static string ManageDrivesDisconnectPendingTitle_Text_1 {
            get {
                return ResourceManager.GetString("ManageDrivesDisconnectPendingTitle_Text_1", resourceCulture);
            }
        }

        public static string ManageDrivesDisconnectPendingTitle_Text_2 {
            get {
                return ResourceManager.GetString("ManageDrivesDisconnectPendingTitle_Text_2", resourceCulture);
            }
        }

        public static string ManageDrivesNoDrives_Text {
            get {
                return ResourceManager.GetString("ManageDrivesNoDrives_Text", resourceCulture);
            }
        }

        public static string ManageDrivesNotConnected_Text {
            get {
                return ResourceManager.GetString("ManageDrivesNotConnected_Text", resourceCulture);
            }
        }

        public static string ManageDrivesOpenFolderMenuItem_Text {
            get {
                return ResourceManager.GetString("ManageDrivesOpenFolderMenuItem_Text", resourceCulture);
            }
        }

        public static string ManageDrivesReconnectMenuItem_Text {
            get {
                return ResourceManager.GetString("ManageDrivesReconnectMenuItem_Text", resourceCulture);
            }
        }

        public static string ManageDrivesRemoveConnectedDriveMessage_Text {
            get {
                return ResourceManager.GetString("ManageDrivesRemoveConnectedDriveMessage_Text", resourceCulture);
            }
        }

        public static string ManageDrivesRemoveDriveAction_Text {
            get {
                return ResourceManager.GetString("ManageDrivesRemoveDriveAction_Text", resourceCulture);
            }
        }

        public static string ManageDrivesRemoveDriveMessage_Text {
            get {
                return ResourceManager.GetString("ManageDrivesRemoveDriveMessage_Text", resourceCulture);
            }
        }

        public static string ManageDrivesRemoveDrivePendingMessage_Text {
            get {
                return ResourceManager.GetString("ManageDrivesRemoveDrivePendingMessage_Text", resourceCulture);
            }
        }

        public static string ManageDrivesRemoveDrivePendingMessage_Text_1 {
            get {
                return ResourceManager.GetString("ManageDrivesRemoveDrivePendingMessage_Text_1", resourceCulture);
            }
        }

        public static string ManageDrivesRemoveDrivePendingMessage_Text_2 {
            get {
                return ResourceManager.GetString("ManageDrivesRemoveDrivePendingMessage_Text_2", resourceCulture);
            }
        }

        public static string ManageDrivesRemoveDrivePendingTitle_Text {
            get {
                return ResourceManager.GetString("ManageDrivesRemoveDrivePendingTitle_Text", resourceCulture);
            }
        }

        public static string ManageDrivesRemoveDriveTitle_Text {
            get {
                return ResourceManager.GetString("ManageDrivesRemoveDriveTitle_Text", resourceCulture);
            }
        }

        public static string ManageDrivesRemoveMenuItem_Text {
            get {
                return ResourceManager.GetString("ManageDrivesRemoveMenuItem_Text", resourceCulture);
            }
        }

        public static string ManageDrivesRemoving_Text {
            get {
                return ResourceManager.GetString("ManageDrivesRemoving_Text", resourceCulture);
            }
        }

        public static string ManageDrivesTitle_Text {
            get {
                return ResourceManager.GetString("ManageDrivesTitle_Text", resourceCulture);
            }
        }

        public static string ManageDrivesTurboConnected_Text {
            get {
                return ResourceManager.GetString("ManageDrivesTurboConnected_Text", resourceCulture);
            }
        }

        public static string ManageDrivesTurboOfflineConnected_Text {
            get {
                return ResourceManager.GetString("ManageDrivesTurboOfflineConnected_Text", resourceCulture);
            }
        }

        public static string ManageDrivesTurboOfflineToolTip_Text {
            get {
                return ResourceManager.GetString("ManageDrivesTurboOfflineToolTip_Text", resourceCulture);
            }
        }

        public static string ManageDrivesTurboToolTip_Text {
            get {
                return ResourceManager.GetString("ManageDrivesTurboToolTip_Text", resourceCulture);
            }
        }

        public static string ManageDrivesUnreachableConnectedFoldersMessage_Text {
            get {
                return ResourceManager.GetString("ManageDrivesUnreachableConnectedFoldersMessage_Text", resourceCulture);
            }
        }

        public static string ManageDrivesUnreachableConnectedFoldersTitle_Text {
            get {
                return ResourceManager.GetString("ManageDrivesUnreachableConnectedFoldersTitle_Text", resourceCulture);
            }
        }

        public static string ManageDrivesUnreachableOfflineFoldersAction_Text {
            get {
                return ResourceManager.GetString("ManageDrivesUnreachableOfflineFoldersAction_Text", resourceCulture);
            }
        }

        public static string ManageDrivesUnreachableOfflineFoldersMessage_Text {
            get {
                return ResourceManager.GetString("ManageDrivesUnreachableOfflineFoldersMessage_Text", resourceCulture);
            }
        }

        public static string ManageDrivesUnreachableOfflineFoldersMoreFolders_Text {
            get {
                return ResourceManager.GetString("ManageDrivesUnreachableOfflineFoldersMoreFolders_Text", resourceCulture);
            }
        }

        public static string ManageDrivesUnreachableOfflineFoldersTitle_Text {
            get {
                return ResourceManager.GetString("ManageDrivesUnreachableOfflineFoldersTitle_Text", resourceCulture);
            }
        }

        public static string ManageDrivesUnreachableSyncedFoldersMessage_Text {
            get {
                return ResourceManager.GetString("ManageDrivesUnreachableSyncedFoldersMessage_Text", resourceCulture);
            }
        }

        public static string ManageDrivesUnreachableSyncedFoldersTitle_Text {
            get {
                return ResourceManager.GetString("ManageDrivesUnreachableSyncedFoldersTitle_Text", resourceCulture);
            }
        }

        public static string ManageOfflineFoldersNotEnoughSpaceOnDriveToSynchronize_Message {
            get {
                return ResourceManager.GetString("ManageOfflineFoldersNotEnoughSpaceOnDriveToSynchronize_Message", resourceCulture);
            }
        }

        public static string ManageOfflineFoldersThresholdReached_Message {
            get {
                return ResourceManager.GetString("ManageOfflineFoldersThresholdReached_Message", resourceCulture);
            }
        }

        public static string ManageOfflineFoldersTitle_Text {
            get {
                return ResourceManager.GetString("ManageOfflineFoldersTitle_Text", resourceCulture);
            }
        }

        public static string ManyFoldersAreAccessibleOnline_Title {
            get {
                return ResourceManager.GetString("ManyFoldersAreAccessibleOnline_Title", resourceCulture);
            }
        }

        public static string ManyFoldersUnsynced_Message {
            get {
                return ResourceManager.GetString("ManyFoldersUnsynced_Message", resourceCulture);
            }
        }

        public static string ManyFoldersWillBeAccessibleOffline_Title {
            get {
                return ResourceManager.GetString("ManyFoldersWillBeAccessibleOffline_Title", resourceCulture);
            }
        }

        public static string MassDeploymentActionDenied_Message {
            get {
                return ResourceManager.GetString("MassDeploymentActionDenied_Message", resourceCulture);
            }
        }

        public static string MassDeploymentFailure_Message {
            get {
                return ResourceManager.GetString("MassDeploymentFailure_Message", resourceCulture);
            }
        }

        public static string MassDeploymentFailure_Title {
            get {
                return ResourceManager.GetString("MassDeploymentFailure_Title", resourceCulture);
            }
        }

        public static string MassDeploymentInvalidConfig_Message {
            get {
                return ResourceManager.GetString("MassDeploymentInvalidConfig_Message", resourceCulture);
            }
        }

        public static string MassDeploymentInvalidConfig_Title {
            get {
                return ResourceManager.GetString("MassDeploymentInvalidConfig_Title", resourceCulture);
            }
        }

        public static string MassDeploymentSuccess_Message {
            get {
                return ResourceManager.GetString("MassDeploymentSuccess_Message", resourceCulture);
            }
        }

        public static string MassDeploymentSuccess_Title {
            get {
                return ResourceManager.GetString("MassDeploymentSuccess_Title", resourceCulture);
            }
        }

        public static string MeteredConnectionDetected_Message {
            get {
                return ResourceManager.GetString("MeteredConnectionDetected_Message", resourceCulture);
            }
        }

        public static string MeteredConnectionDetected_Title {
            get {
                return ResourceManager.GetString("MeteredConnectionDetected_Title", resourceCulture);
            }
        }

        public static string MeteredConnectionDetectedTitle_Text {
            get {
                return ResourceManager.GetString("MeteredConnectionDetectedTitle_Text", resourceCulture);
            }
        }

        public static string MoreOptionsTip_Text {
            get {
                return ResourceManager.GetString("MoreOptionsTip_Text", resourceCulture);
            }
        }

        public static string MoveBetweenOfflineAndOnlineNotSupported_Message {
            get {
                return ResourceManager.GetString("MoveBetweenOfflineAndOnlineNotSupported_Message", resourceCulture);
            }
        }

        public static string MoveBetweenOfflineAndOnlineNotSupported_Title {
            get {
                return ResourceManager.GetString("MoveBetweenOfflineAndOnlineNotSupported_Title", resourceCulture);
            }
        }

        public static string MoveExcludedFolderNotSupported_Message {
            get {
                return ResourceManager.GetString("MoveExcludedFolderNotSupported_Message", resourceCulture);
            }
        }

        public static string MoveToDesktopButton_Text {
            get {
                return ResourceManager.GetString("MoveToDesktopButton_Text", resourceCulture);
            }
        }

        public static string NeedHelp_Text {
            get {
                return ResourceManager.GetString("NeedHelp_Text", resourceCulture);
            }
        }

        public static string NewMassDeploymentAvailable_Message {
            get {
                return ResourceManager.GetString("NewMassDeploymentAvailable_Message", resourceCulture);
            }
        }

        public static string NewMassDeploymentAvailable_Title {
            get {
                return ResourceManager.GetString("NewMassDeploymentAvailable_Title", resourceCulture);
            }
        }

        public static string NextButton_Text {
            get {
                return ResourceManager.GetString("NextButton_Text", resourceCulture);
            }
        }

        public static string No_Text {
            get {
                return ResourceManager.GetString("No_Text", resourceCulture);
            }
        }

        public static string NoPermissionsToFolder_Message {
            get {
                return ResourceManager.GetString("NoPermissionsToFolder_Message", resourceCulture);
            }
        }

        public static string NoPermissionsToFolder_Title {
            get {
                return ResourceManager.GetString("NoPermissionsToFolder_Title", resourceCulture);
            }
        }

        public static string NoSnapshotToSynchronize_Message {
            get {
                return ResourceManager.GetString("NoSnapshotToSynchronize_Message", resourceCulture);
            }
        }

        public static string NotEnoughSpaceOnDomainToUpload_Message {
            get {
                return ResourceManager.GetString("NotEnoughSpaceOnDomainToUpload_Message", resourceCulture);
            }
        }

        public static string NotEnoughSpaceOnDriveToDownload_Message {
            get {
                return ResourceManager.GetString("NotEnoughSpaceOnDriveToDownload_Message", resourceCulture);
            }
        }

        public static string NotEnoughSpaceOnDriveToPerform_Message {
            get {
                return ResourceManager.GetString("NotEnoughSpaceOnDriveToPerform_Message", resourceCulture);
            }
        }

        public static string NotEnoughSpaceOnDriveToSynchronize_Message {
            get {
                return ResourceManager.GetString("NotEnoughSpaceOnDriveToSynchronize_Message", resourceCulture);
            }
        }

        public static string NotificationsStableNetwork_Message {
            get {
                return ResourceManager.GetString("NotificationsStableNetwork_Message", resourceCulture);
            }
        }

        public static string NotificationsUnstableNetwork_Message {
            get {
                return ResourceManager.GetString("NotificationsUnstableNetwork_Message", resourceCulture);
            }
        }

        public static string OfflineFeaturesWillNotWork_Title {
            get {
                return ResourceManager.GetString("OfflineFeaturesWillNotWork_Title", resourceCulture);
            }
        }

        public static string OfflineFoldersGoOnlineToRemoveFolders_Message {
            get {
                return ResourceManager.GetString("OfflineFoldersGoOnlineToRemoveFolders_Message", resourceCulture);
            }
        }

        public static string OfflineFoldersListFolderHeader_Text {
            get {
                return ResourceManager.GetString("OfflineFoldersListFolderHeader_Text", resourceCulture);
            }
        }

        public static string OfflineFoldersListSizeHeader_Text {
            get {
                return ResourceManager.GetString("OfflineFoldersListSizeHeader_Text", resourceCulture);
            }
        }

        public static string OfflineFoldersManagedByOrganisation_Tooltip {
            get {
                return ResourceManager.GetString("OfflineFoldersManagedByOrganisation_Tooltip", resourceCulture);
            }
        }

        public static string OfflineFoldersNoOfflineFolders_Text {
            get {
                return ResourceManager.GetString("OfflineFoldersNoOfflineFolders_Text", resourceCulture);
            }
        }

        public static string OfflineFoldersOpenFolderMenuItem_Text {
            get {
                return ResourceManager.GetString("OfflineFoldersOpenFolderMenuItem_Text", resourceCulture);
            }
        }

        public static string OfflineFoldersPartiallySyncedTooltip_Text {
            get {
                return ResourceManager.GetString("OfflineFoldersPartiallySyncedTooltip_Text", resourceCulture);
            }
        }

        public static string OfflineFoldersRemoveFolderMenuItem_Text {
            get {
                return ResourceManager.GetString("OfflineFoldersRemoveFolderMenuItem_Text", resourceCulture);
            }
        }

        public static string OfflineFoldersSettingsTabName_Text {
            get {
                return ResourceManager.GetString("OfflineFoldersSettingsTabName_Text", resourceCulture);
            }
        }

        public static string OfflineFoldersSyncedTooltip_Text {
            get {
                return ResourceManager.GetString("OfflineFoldersSyncedTooltip_Text", resourceCulture);
            }
        }

        public static string OfflineModeDescriptionALUI_Text {
            get {
                return ResourceManager.GetString("OfflineModeDescriptionALUI_Text", resourceCulture);
            }
        }

        public static string OfflineModeDisableSyncMenuItem_Text {
            get {
                return ResourceManager.GetString("OfflineModeDisableSyncMenuItem_Text", resourceCulture);
            }
        }

        public static string OfflineModeEnableSyncMenuItem_Text {
            get {
                return ResourceManager.GetString("OfflineModeEnableSyncMenuItem_Text", resourceCulture);
            }
        }

        public static string OfflineProcessCannotBeStarted_Message {
            get {
                return ResourceManager.GetString("OfflineProcessCannotBeStarted_Message", resourceCulture);
            }
        }

        public static string OfflineStateGeneral_Title {
            get {
                return ResourceManager.GetString("OfflineStateGeneral_Title", resourceCulture);
            }
        }

        public static string OK_Text {
            get {
                return ResourceManager.GetString("OK_Text", resourceCulture);
            }
        }

        public static string OnboardingCollabSettingsHome_Message {
            get {
                return ResourceManager.GetString("OnboardingCollabSettingsHome_Message", resourceCulture);
            }
        }

        public static string OnboardingCollabSettingsHomeTitle_Text {
            get {
                return ResourceManager.GetString("OnboardingCollabSettingsHomeTitle_Text", resourceCulture);
            }
        }

        public static string OnboardingCollabSettingsManageDrives_Message {
            get {
                return ResourceManager.GetString("OnboardingCollabSettingsManageDrives_Message", resourceCulture);
            }
        }

        public static string OnboardingCollabSettingsManageDrivesTittle_Text {
            get {
                return ResourceManager.GetString("OnboardingCollabSettingsManageDrivesTittle_Text", resourceCulture);
            }
        }

        public static string OnboardingWhatsNew_Text {
            get {
                return ResourceManager.GetString("OnboardingWhatsNew_Text", resourceCulture);
            }
        }

        public static string OnlyYourDomainWillAccess_Message {
            get {
                return ResourceManager.GetString("OnlyYourDomainWillAccess_Message", resourceCulture);
            }
        }

        public static string OnlyYourDomainWillAccessExpiresAfterClicks_Message {
            get {
                return ResourceManager.GetString("OnlyYourDomainWillAccessExpiresAfterClicks_Message", resourceCulture);
            }
        }

        public static string OnlyYourDomainWillAccessExpiresOnDate_Message {
            get {
                return ResourceManager.GetString("OnlyYourDomainWillAccessExpiresOnDate_Message", resourceCulture);
            }
        }

        public static string OpenFile_Text {
            get {
                return ResourceManager.GetString("OpenFile_Text", resourceCulture);
            }
        }

        public static string OpenFileLinkPolicy_AlwaysAsk {
            get {
                return ResourceManager.GetString("OpenFileLinkPolicy_AlwaysAsk", resourceCulture);
            }
        }

        public static string OpenFileLinkPolicy_OpenFile {
            get {
                return ResourceManager.GetString("OpenFileLinkPolicy_OpenFile", resourceCulture);
            }
        }

        public static string OpenFileLinkPolicy_ShowFolder {
            get {
                return ResourceManager.GetString("OpenFileLinkPolicy_ShowFolder", resourceCulture);
            }
        }

        public static string OpenFileLinkPolicyDescription_Text {
            get {
                return ResourceManager.GetString("OpenFileLinkPolicyDescription_Text", resourceCulture);
            }
        }

        public static string OpenFileLinkPolicySection_Text {
            get {
                return ResourceManager.GetString("OpenFileLinkPolicySection_Text", resourceCulture);
            }
        }

        public static string OpenFolder_Text {
            get {
                return ResourceManager.GetString("OpenFolder_Text", resourceCulture);
            }
        }

        public static string OpenLinkDialog_OpenFileLinkInfo {
            get {
                return ResourceManager.GetString("OpenLinkDialog_OpenFileLinkInfo", resourceCulture);
            }
        }

        public static string OpenLinkDialog_OpenFileLinkTitle {
            get {
                return ResourceManager.GetString("OpenLinkDialog_OpenFileLinkTitle", resourceCulture);
            }
        }

        public static string OpenLinkDialogCheckbox_Text {
            get {
                return ResourceManager.GetString("OpenLinkDialogCheckbox_Text", resourceCulture);
            }
        }

        public static string OpenMenu {
            get {
                return ResourceManager.GetString("OpenMenu", resourceCulture);
            }
        }

        public static string OperationNotAllowedWhenOffline_Message {
            get {
                return ResourceManager.GetString("OperationNotAllowedWhenOffline_Message", resourceCulture);
            }
        }

        public static string OutOfSpace_Text {
            get {
                return ResourceManager.GetString("OutOfSpace_Text", resourceCulture);
            }
        }

        public static string parentFolderExcludedFromSyncMenu {
            get {
                return ResourceManager.GetString("parentFolderExcludedFromSyncMenu", resourceCulture);
            }
        }

        public static string parentFolderSelectedForSync {
            get {
                return ResourceManager.GetString("parentFolderSelectedForSync", resourceCulture);
            }
        }

        public static string PathNotFoundAction_Text {
            get {
                return ResourceManager.GetString("PathNotFoundAction_Text", resourceCulture);
            }
        }

        public static string PathSizeExceedsLimit_Message {
            get {
                return ResourceManager.GetString("PathSizeExceedsLimit_Message", resourceCulture);
            }
        }

        public static string PendingUpgrade_Message {
            get {
                return ResourceManager.GetString("PendingUpgrade_Message", resourceCulture);
            }
        }

        public static string PendingUpgrade_Title {
            get {
                return ResourceManager.GetString("PendingUpgrade_Title", resourceCulture);
            }
        }

        public static string PendingUploadsFormat_Text {
            get {
                return ResourceManager.GetString("PendingUploadsFormat_Text", resourceCulture);
            }
        }

        public static string PendingUploadsFormat_Text_1 {
            get {
                return ResourceManager.GetString("PendingUploadsFormat_Text_1", resourceCulture);
            }
        }

        public static string PendingUploadsFormat_Text_2 {
            get {
                return ResourceManager.GetString("PendingUploadsFormat_Text_2", resourceCulture);
            }
        }

        public static string PercentComplete_Text {
            get {
                return ResourceManager.GetString("PercentComplete_Text", resourceCulture);
            }
        }

        public static string PreferencesSettingsTabName_Text {
            get {
                return ResourceManager.GetString("PreferencesSettingsTabName_Text", resourceCulture);
            }
        }

        public static string PreviewLevelUiAiAssistantTip_Text {
            get {
                return ResourceManager.GetString("PreviewLevelUiAiAssistantTip_Text", resourceCulture);
            }
        }

        public static string PreviewLevelUiCommentsTip_Text {
            get {
                return ResourceManager.GetString("PreviewLevelUiCommentsTip_Text", resourceCulture);
            }
        }

        public static string PreviewLevelUiFolderInsightsTip_Text {
            get {
                return ResourceManager.GetString("PreviewLevelUiFolderInsightsTip_Text", resourceCulture);
            }
        }

        public static string PreviewLevelUiQuickViewTip_Text {
            get {
                return ResourceManager.GetString("PreviewLevelUiQuickViewTip_Text", resourceCulture);
            }
        }

        public static string PreviewLevelUiRecommendationsTip_Text {
            get {
                return ResourceManager.GetString("PreviewLevelUiRecommendationsTip_Text", resourceCulture);
            }
        }

        public static string PreviewLevelUiTagsTip_Text {
            get {
                return ResourceManager.GetString("PreviewLevelUiTagsTip_Text", resourceCulture);
            }
        }

        public static string PrimarySearchShortkutKeys_Text {
            get {
                return ResourceManager.GetString("PrimarySearchShortkutKeys_Text", resourceCulture);
            }
        }

        public static string RecentlyUploadedAddDriveButton_Text {
            get {
                return ResourceManager.GetString("RecentlyUploadedAddDriveButton_Text", resourceCulture);
            }
        }

        public static string RecentlyUploadedFileNotFoundAction_Text {
            get {
                return ResourceManager.GetString("RecentlyUploadedFileNotFoundAction_Text", resourceCulture);
            }
        }

        public static string RecentlyUploadedFilesTip_Text {
            get {
                return ResourceManager.GetString("RecentlyUploadedFilesTip_Text", resourceCulture);
            }
        }

        public static string RecentlyUploadedNoDrives_Text {
            get {
                return ResourceManager.GetString("RecentlyUploadedNoDrives_Text", resourceCulture);
            }
        }

        public static string RecentlyUploadedNoInternetAction_Text {
            get {
                return ResourceManager.GetString("RecentlyUploadedNoInternetAction_Text", resourceCulture);
            }
        }

        public static string RecentlyUploadedNoRecentFiles_Text {
            get {
                return ResourceManager.GetString("RecentlyUploadedNoRecentFiles_Text", resourceCulture);
            }
        }

        public static string RecentlyUploadedOpenFileMenuItem_Text {
            get {
                return ResourceManager.GetString("RecentlyUploadedOpenFileMenuItem_Text", resourceCulture);
            }
        }

        public static string RecentlyUploadedOpenFolderMenuItem_Text {
            get {
                return ResourceManager.GetString("RecentlyUploadedOpenFolderMenuItem_Text", resourceCulture);
            }
        }

        public static string RecentlyUploadedShareButton_Text {
            get {
                return ResourceManager.GetString("RecentlyUploadedShareButton_Text", resourceCulture);
            }
        }

        public static string RecentlyUploadedShareMenuItem_Text {
            get {
                return ResourceManager.GetString("RecentlyUploadedShareMenuItem_Text", resourceCulture);
            }
        }

        public static string RecentlyUploadedTitle_Text {
            get {
                return ResourceManager.GetString("RecentlyUploadedTitle_Text", resourceCulture);
            }
        }

        public static string ReferencedFileCount_Format {
            get {
                return ResourceManager.GetString("ReferencedFileCount_Format", resourceCulture);
            }
        }

        public static string ReferencedFileCount_Format_1 {
            get {
                return ResourceManager.GetString("ReferencedFileCount_Format_1", resourceCulture);
            }
        }

        public static string ReferencedFileCount_Format_2 {
            get {
                return ResourceManager.GetString("ReferencedFileCount_Format_2", resourceCulture);
            }
        }

        public static string RemoveDriveAppIsInOfflineModeError_Text {
            get {
                return ResourceManager.GetString("RemoveDriveAppIsInOfflineModeError_Text", resourceCulture);
            }
        }

        public static string RemoveSelectedButton_Text {
            get {
                return ResourceManager.GetString("RemoveSelectedButton_Text", resourceCulture);
            }
        }

        public static string RestartLater_Text {
            get {
                return ResourceManager.GetString("RestartLater_Text", resourceCulture);
            }
        }

        public static string RestartNow_Text {
            get {
                return ResourceManager.GetString("RestartNow_Text", resourceCulture);
            }
        }

        public static string RestrictedFileType_Message {
            get {
                return ResourceManager.GetString("RestrictedFileType_Message", resourceCulture);
            }
        }

        public static string RetryAllButton_Text {
            get {
                return ResourceManager.GetString("RetryAllButton_Text", resourceCulture);
            }
        }

        public static string RetryAllWhileOffline_Text {
            get {
                return ResourceManager.GetString("RetryAllWhileOffline_Text", resourceCulture);
            }
        }

        public static string RetryAllWhileSyncDisabled_Text {
            get {
                return ResourceManager.GetString("RetryAllWhileSyncDisabled_Text", resourceCulture);
            }
        }

        public static string Save_Text {
            get {
                return ResourceManager.GetString("Save_Text", resourceCulture);
            }
        }

        public static string SaveYourChanges_Title {
            get {
                return ResourceManager.GetString("SaveYourChanges_Title", resourceCulture);
            }
        }

        public static string SCDAAvailability_Message {
            get {
                return ResourceManager.GetString("SCDAAvailability_Message", resourceCulture);
            }
        }

        public static string SCDAAvailability_Title {
            get {
                return ResourceManager.GetString("SCDAAvailability_Title", resourceCulture);
            }
        }

        public static string SCDADataRecoveryFailed_Message {
            get {
                return ResourceManager.GetString("SCDADataRecoveryFailed_Message", resourceCulture);
            }
        }

        public static string SCDADataRecoveryFailed_Title {
            get {
                return ResourceManager.GetString("SCDADataRecoveryFailed_Title", resourceCulture);
            }
        }

        public static string SCDADataRecoverySuccess_Message {
            get {
                return ResourceManager.GetString("SCDADataRecoverySuccess_Message", resourceCulture);
            }
        }

        public static string SCDADataRecoverySuccess_Title {
            get {
                return ResourceManager.GetString("SCDADataRecoverySuccess_Title", resourceCulture);
            }
        }

        public static string SCDADriveUpgrade_Message {
            get {
                return ResourceManager.GetString("SCDADriveUpgrade_Message", resourceCulture);
            }
        }

        public static string SCDADriveUpgrade_Title {
            get {
                return ResourceManager.GetString("SCDADriveUpgrade_Title", resourceCulture);
            }
        }

        public static string SCDADriveUpgradeCancel_Text {
            get {
                return ResourceManager.GetString("SCDADriveUpgradeCancel_Text", resourceCulture);
            }
        }

        public static string SCDADriveUpgradeContinue_Text {
            get {
                return ResourceManager.GetString("SCDADriveUpgradeContinue_Text", resourceCulture);
            }
        }

        public static string SCDADriveUpgradeStatus_Message {
            get {
                return ResourceManager.GetString("SCDADriveUpgradeStatus_Message", resourceCulture);
            }
        }

        public static string SCDADriveUpgradeStatus_Title {
            get {
                return ResourceManager.GetString("SCDADriveUpgradeStatus_Title", resourceCulture);
            }
        }

        public static string SCDAUnsyncedContentMoved_Message {
            get {
                return ResourceManager.GetString("SCDAUnsyncedContentMoved_Message", resourceCulture);
            }
        }

        public static string SCDAUnsyncedContentMoved_Title {
            get {
                return ResourceManager.GetString("SCDAUnsyncedContentMoved_Title", resourceCulture);
            }
        }

        public static string SCDAUpgradeOverlay_ActionText {
            get {
                return ResourceManager.GetString("SCDAUpgradeOverlay_ActionText", resourceCulture);
            }
        }

        public static string SCDAUpgradeOverlay_Heading {
            get {
                return ResourceManager.GetString("SCDAUpgradeOverlay_Heading", resourceCulture);
            }
        }

        public static string SCDAUpgradeOverlay_LearnMoreText {
            get {
                return ResourceManager.GetString("SCDAUpgradeOverlay_LearnMoreText", resourceCulture);
            }
        }

        public static string SCDAUpgradeOverlay_LearnMoreURL {
            get {
                return ResourceManager.GetString("SCDAUpgradeOverlay_LearnMoreURL", resourceCulture);
            }
        }

        public static string SCDAUpgradeOverlay_Message {
            get {
                return ResourceManager.GetString("SCDAUpgradeOverlay_Message", resourceCulture);
            }
        }

        public static string SCDAUpgradeOverlay_Title {
            get {
                return ResourceManager.GetString("SCDAUpgradeOverlay_Title", resourceCulture);
            }
        }

        public static string SearchFilterClearFilters_Text {
            get {
                return ResourceManager.GetString("SearchFilterClearFilters_Text", resourceCulture);
            }
        }

        public static string SearchFilterDisabledTip_Text {
            get {
                return ResourceManager.GetString("SearchFilterDisabledTip_Text", resourceCulture);
            }
        }

        public static string SearchFilterFilters_Text {
            get {
                return ResourceManager.GetString("SearchFilterFilters_Text", resourceCulture);
            }
        }

        public static string SearchFilterFiltersSet_Text {
            get {
                return ResourceManager.GetString("SearchFilterFiltersSet_Text", resourceCulture);
            }
        }

        public static string SearchFilterHide_Text {
            get {
                return ResourceManager.GetString("SearchFilterHide_Text", resourceCulture);
            }
        }

        public static string SearchFilterSearch_Text {
            get {
                return ResourceManager.GetString("SearchFilterSearch_Text", resourceCulture);
            }
        }

        public static string SearchFiltersTipMessage1_Text {
            get {
                return ResourceManager.GetString("SearchFiltersTipMessage1_Text", resourceCulture);
            }
        }

        public static string SearchFiltersTipMessage1_Title {
            get {
                return ResourceManager.GetString("SearchFiltersTipMessage1_Title", resourceCulture);
            }
        }

        public static string SearchFiltersTipMessage2_Text {
            get {
                return ResourceManager.GetString("SearchFiltersTipMessage2_Text", resourceCulture);
            }
        }

        public static string SearchFiltersTipMessage2_Title {
            get {
                return ResourceManager.GetString("SearchFiltersTipMessage2_Title", resourceCulture);
            }
        }

        public static string SearchFilterType_Text {
            get {
                return ResourceManager.GetString("SearchFilterType_Text", resourceCulture);
            }
        }

        public static string SearchFilterTypeAny_Text {
            get {
                return ResourceManager.GetString("SearchFilterTypeAny_Text", resourceCulture);
            }
        }

        public static string SearchFilterTypeDocument_Text {
            get {
                return ResourceManager.GetString("SearchFilterTypeDocument_Text", resourceCulture);
            }
        }

        public static string SearchFilterTypeFiles_Text {
            get {
                return ResourceManager.GetString("SearchFilterTypeFiles_Text", resourceCulture);
            }
        }

        public static string SearchFilterTypeFolders_Text {
            get {
                return ResourceManager.GetString("SearchFilterTypeFolders_Text", resourceCulture);
            }
        }

        public static string SearchFilterTypePdf_Text {
            get {
                return ResourceManager.GetString("SearchFilterTypePdf_Text", resourceCulture);
            }
        }

        public static string SearchFilterTypePresentation_Text {
            get {
                return ResourceManager.GetString("SearchFilterTypePresentation_Text", resourceCulture);
            }
        }

        public static string SearchFilterTypeSpreadsheet_Text {
            get {
                return ResourceManager.GetString("SearchFilterTypeSpreadsheet_Text", resourceCulture);
            }
        }

        public static string SearchFilterUpdatedBy_Text {
            get {
                return ResourceManager.GetString("SearchFilterUpdatedBy_Text", resourceCulture);
            }
        }

        public static string SearchFilterUpdatedByAnyone_Text {
            get {
                return ResourceManager.GetString("SearchFilterUpdatedByAnyone_Text", resourceCulture);
            }
        }

        public static string SearchFilterUpdatedByMe_Text {
            get {
                return ResourceManager.GetString("SearchFilterUpdatedByMe_Text", resourceCulture);
            }
        }

        public static string SearchFilterUploaded_Text {
            get {
                return ResourceManager.GetString("SearchFilterUploaded_Text", resourceCulture);
            }
        }

        public static string SearchFilterUploadedAnytime_Text {
            get {
                return ResourceManager.GetString("SearchFilterUploadedAnytime_Text", resourceCulture);
            }
        }

        public static string SearchFilterUploadedLast12Months_Text {
            get {
                return ResourceManager.GetString("SearchFilterUploadedLast12Months_Text", resourceCulture);
            }
        }

        public static string SearchFilterUploadedLast24Hours_Text {
            get {
                return ResourceManager.GetString("SearchFilterUploadedLast24Hours_Text", resourceCulture);
            }
        }

        public static string SearchFilterUploadedLast3Months_Text {
            get {
                return ResourceManager.GetString("SearchFilterUploadedLast3Months_Text", resourceCulture);
            }
        }

        public static string SearchFilterUploadedLast6Months_Text {
            get {
                return ResourceManager.GetString("SearchFilterUploadedLast6Months_Text", resourceCulture);
            }
        }

        public static string SearchFilterUploadedLastMonth_Text {
            get {
                return ResourceManager.GetString("SearchFilterUploadedLastMonth_Text", resourceCulture);
            }
        }

        public static string SearchFilterUploadedLastWeek_Text {
            get {
                return ResourceManager.GetString("SearchFilterUploadedLastWeek_Text", resourceCulture);
            }
        }

        public static string SearchResultDateModifiedHeader_Text {
            get {
                return ResourceManager.GetString("SearchResultDateModifiedHeader_Text", resourceCulture);
            }
        }

        public static string SearchResultNameHeader_Text {
            get {
                return ResourceManager.GetString("SearchResultNameHeader_Text", resourceCulture);
            }
        }

        public static string SearchResultUpdatedByHeader_Text {
            get {
                return ResourceManager.GetString("SearchResultUpdatedByHeader_Text", resourceCulture);
            }
        }

        public static string SearchShortcutTipMessage_Text {
            get {
                return ResourceManager.GetString("SearchShortcutTipMessage_Text", resourceCulture);
            }
        }

        public static string SecondarySearchShortkutKeys_Text {
            get {
                return ResourceManager.GetString("SecondarySearchShortkutKeys_Text", resourceCulture);
            }
        }

        public static string ServerReturnedForbidden_Message {
            get {
                return ResourceManager.GetString("ServerReturnedForbidden_Message", resourceCulture);
            }
        }

        public static string SettingsBandwidthSectionDescription_Text {
            get {
                return ResourceManager.GetString("SettingsBandwidthSectionDescription_Text", resourceCulture);
            }
        }

        public static string SettingsDownloadSpeedLimit_Text {
            get {
                return ResourceManager.GetString("SettingsDownloadSpeedLimit_Text", resourceCulture);
            }
        }

        public static string SettingsHelpContactSupportDescription_Text {
            get {
                return ResourceManager.GetString("SettingsHelpContactSupportDescription_Text", resourceCulture);
            }
        }

        public static string SettingsHelpContactSupportLink_Text {
            get {
                return ResourceManager.GetString("SettingsHelpContactSupportLink_Text", resourceCulture);
            }
        }

        public static string SettingsHelpDebugLogsDisabledTooltip_Text {
            get {
                return ResourceManager.GetString("SettingsHelpDebugLogsDisabledTooltip_Text", resourceCulture);
            }
        }

        public static string SettingsHelpEnableDebugLogging_Text {
            get {
                return ResourceManager.GetString("SettingsHelpEnableDebugLogging_Text", resourceCulture);
            }
        }

        public static string SettingsHelpTakeTrainingDescription_Text {
            get {
                return ResourceManager.GetString("SettingsHelpTakeTrainingDescription_Text", resourceCulture);
            }
        }

        public static string SettingsHelpTakeTrainingLink_Text {
            get {
                return ResourceManager.GetString("SettingsHelpTakeTrainingLink_Text", resourceCulture);
            }
        }

        public static string SettingsHelpTitle_Text {
            get {
                return ResourceManager.GetString("SettingsHelpTitle_Text", resourceCulture);
            }
        }

        public static string SettingsHelpVisitHelpdeskDescription_Text {
            get {
                return ResourceManager.GetString("SettingsHelpVisitHelpdeskDescription_Text", resourceCulture);
            }
        }

        public static string SettingsHelpVisitHelpdeskLink_Text {
            get {
                return ResourceManager.GetString("SettingsHelpVisitHelpdeskLink_Text", resourceCulture);
            }
        }

        public static string SettingsNetworkSpeedInvalid_Message {
            get {
                return ResourceManager.GetString("SettingsNetworkSpeedInvalid_Message", resourceCulture);
            }
        }

        public static string SettingsNetworkSpeedLimitNotSet_Text {
            get {
                return ResourceManager.GetString("SettingsNetworkSpeedLimitNotSet_Text", resourceCulture);
            }
        }

        public static string SettingsNetworkSpeedLimitUnit_Text {
            get {
                return ResourceManager.GetString("SettingsNetworkSpeedLimitUnit_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesAction_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesAction_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesBandwidthSection_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesBandwidthSection_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesCaption_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesCaption_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesCoEditAlways_Option {
            get {
                return ResourceManager.GetString("SettingsPreferencesCoEditAlways_Option", resourceCulture);
            }
        }

        public static string SettingsPreferencesCoEditAsk_Option {
            get {
                return ResourceManager.GetString("SettingsPreferencesCoEditAsk_Option", resourceCulture);
            }
        }

        public static string SettingsPreferencesCoEditDefaults_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesCoEditDefaults_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesCoEditNever_Option {
            get {
                return ResourceManager.GetString("SettingsPreferencesCoEditNever_Option", resourceCulture);
            }
        }

        public static string SettingsPreferencesCoEditNoApplications_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesCoEditNoApplications_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesCoEditReset_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesCoEditReset_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesCollabMovedPart1_Message {
            get {
                return ResourceManager.GetString("SettingsPreferencesCollabMovedPart1_Message", resourceCulture);
            }
        }

        public static string SettingsPreferencesCollabMovedPart2_Message {
            get {
                return ResourceManager.GetString("SettingsPreferencesCollabMovedPart2_Message", resourceCulture);
            }
        }

        public static string SettingsPreferencesContinueAction_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesContinueAction_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesContinueWithoutSavingMessage_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesContinueWithoutSavingMessage_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesContinueWithoutSavingTitle_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesContinueWithoutSavingTitle_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesCredentialsRequiredMessage_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesCredentialsRequiredMessage_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesFailedToSavePreferencesMessage_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesFailedToSavePreferencesMessage_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesGeneralSection_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesGeneralSection_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesLanguageChangeMessage_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesLanguageChangeMessage_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesLanguageSection_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesLanguageSection_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesNoProxyMessage_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesNoProxyMessage_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesNoProxyTitle_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesNoProxyTitle_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesPasswordCheckbox_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesPasswordCheckbox_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesPasswordLabel_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesPasswordLabel_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesPreferencesSavedMessage_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesPreferencesSavedMessage_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesPreferredIntegration_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesPreferredIntegration_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesProxySection_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesProxySection_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesProxyServerLabel_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesProxyServerLabel_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesRestartLaterAction_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesRestartLaterAction_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesRestartNowAction_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesRestartNowAction_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesSaveButton_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesSaveButton_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesUseProxyRadioButton_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesUseProxyRadioButton_Text", resourceCulture);
            }
        }

        public static string SettingsPreferencesUsernameLabel_Text {
            get {
                return ResourceManager.GetString("SettingsPreferencesUsernameLabel_Text", resourceCulture);
            }
        }

        public static string SettingsTip_Text {
            get {
                return ResourceManager.GetString("SettingsTip_Text", resourceCulture);
            }
        }

        public static string SettingsUploadSpeedLimit_Text {
            get {
                return ResourceManager.GetString("SettingsUploadSpeedLimit_Text", resourceCulture);
            }
        }

        public static string ShareLinks_Label {
            get {
                return ResourceManager.GetString("ShareLinks_Label", resourceCulture);
            }
        }

        public static string ShareLinks_Text_1 {
            get {
                return ResourceManager.GetString("ShareLinks_Text_1", resourceCulture);
            }
        }

        public static string ShareLinks_Text_2 {
            get {
                return ResourceManager.GetString("ShareLinks_Text_2", resourceCulture);
            }
        }

        public static string ShareLinks_Text_3 {
            get {
                return ResourceManager.GetString("ShareLinks_Text_3", resourceCulture);
            }
        }

        public static string ShareMenu {
            get {
                return ResourceManager.GetString("ShareMenu", resourceCulture);
            }
        }

        public static string ShortcutCreateFileNotSynced_Message {
            get {
                return ResourceManager.GetString("ShortcutCreateFileNotSynced_Message", resourceCulture);
            }
        }

        public static string ShortcutOpenCspError_Message {
            get {
                return ResourceManager.GetString("ShortcutOpenCspError_Message", resourceCulture);
            }
        }

        public static string ShortcutOpenDriveNotFound_Message {
            get {
                return ResourceManager.GetString("ShortcutOpenDriveNotFound_Message", resourceCulture);
            }
        }

        public static string ShortcutOpenInternalError_Message {
            get {
                return ResourceManager.GetString("ShortcutOpenInternalError_Message", resourceCulture);
            }
        }

        public static string ShortcutOpenInvalidFile_Message {
            get {
                return ResourceManager.GetString("ShortcutOpenInvalidFile_Message", resourceCulture);
            }
        }

        public static string ShortcutOpenNoPermissions_Message {
            get {
                return ResourceManager.GetString("ShortcutOpenNoPermissions_Message", resourceCulture);
            }
        }

        public static string ShortcutOpenNoPermissions_Title {
            get {
                return ResourceManager.GetString("ShortcutOpenNoPermissions_Title", resourceCulture);
            }
        }

        public static string ShortcutOpenOfflineError_Message {
            get {
                return ResourceManager.GetString("ShortcutOpenOfflineError_Message", resourceCulture);
            }
        }

        public static string ShortcutOpenSourceItemNotFound_Message {
            get {
                return ResourceManager.GetString("ShortcutOpenSourceItemNotFound_Message", resourceCulture);
            }
        }

        public static string ShortcutOpenSourceItemNotFound_Title {
            get {
                return ResourceManager.GetString("ShortcutOpenSourceItemNotFound_Title", resourceCulture);
            }
        }

        public static string ShortcutOpenUnableToOpen_Title {
            get {
                return ResourceManager.GetString("ShortcutOpenUnableToOpen_Title", resourceCulture);
            }
        }

        public static string ShortcutUnableToCreate_Title {
            get {
                return ResourceManager.GetString("ShortcutUnableToCreate_Title", resourceCulture);
            }
        }

        public static string ShortcutUnableToViewInCloud_Title {
            get {
                return ResourceManager.GetString("ShortcutUnableToViewInCloud_Title", resourceCulture);
            }
        }

        public static string ShortPathConflict_Text {
            get {
                return ResourceManager.GetString("ShortPathConflict_Text", resourceCulture);
            }
        }

        public static string SkippedFileCancelAllButton_Text {
            get {
                return ResourceManager.GetString("SkippedFileCancelAllButton_Text", resourceCulture);
            }
        }

        public static string SkippedFileContinueAction_Text {
            get {
                return ResourceManager.GetString("SkippedFileContinueAction_Text", resourceCulture);
            }
        }

        public static string SkippedFileEarlierLabel_Text {
            get {
                return ResourceManager.GetString("SkippedFileEarlierLabel_Text", resourceCulture);
            }
        }

        public static string SkippedFileIgnoreUploadCheckBox_Text {
            get {
                return ResourceManager.GetString("SkippedFileIgnoreUploadCheckBox_Text", resourceCulture);
            }
        }

        public static string SkippedFileIgnoreUploadMenu_Text {
            get {
                return ResourceManager.GetString("SkippedFileIgnoreUploadMenu_Text", resourceCulture);
            }
        }

        public static string SkippedFileIgnoreUploadMessage_Text {
            get {
                return ResourceManager.GetString("SkippedFileIgnoreUploadMessage_Text", resourceCulture);
            }
        }

        public static string SkippedFileIgnoreUploadTitle_Text {
            get {
                return ResourceManager.GetString("SkippedFileIgnoreUploadTitle_Text", resourceCulture);
            }
        }

        public static string SkippedFileMenuText_Format {
            get {
                return ResourceManager.GetString("SkippedFileMenuText_Format", resourceCulture);
            }
        }

        public static string SkippedFileMenuText_Format_1 {
            get {
                return ResourceManager.GetString("SkippedFileMenuText_Format_1", resourceCulture);
            }
        }

        public static string SkippedFileMenuText_Format_2 {
            get {
                return ResourceManager.GetString("SkippedFileMenuText_Format_2", resourceCulture);
            }
        }

        public static string SkippedFileMovedToDesktopMessage_Format {
            get {
                return ResourceManager.GetString("SkippedFileMovedToDesktopMessage_Format", resourceCulture);
            }
        }

        public static string SkippedFileMovedToDesktopMessage_Format_1 {
            get {
                return ResourceManager.GetString("SkippedFileMovedToDesktopMessage_Format_1", resourceCulture);
            }
        }

        public static string SkippedFileMovedToDesktopMessage_Format_2 {
            get {
                return ResourceManager.GetString("SkippedFileMovedToDesktopMessage_Format_2", resourceCulture);
            }
        }

        public static string SkippedFileMovingToDesktopFailedMessage_Format {
            get {
                return ResourceManager.GetString("SkippedFileMovingToDesktopFailedMessage_Format", resourceCulture);
            }
        }

        public static string SkippedFileMovingToDesktopFailedMessage_Format_1 {
            get {
                return ResourceManager.GetString("SkippedFileMovingToDesktopFailedMessage_Format_1", resourceCulture);
            }
        }

        public static string SkippedFileMovingToDesktopFailedMessage_Format_2 {
            get {
                return ResourceManager.GetString("SkippedFileMovingToDesktopFailedMessage_Format_2", resourceCulture);
            }
        }

        public static string SkippedFileMovingToDesktopFailedNotEnoughSpaceMessage_Format {
            get {
                return ResourceManager.GetString("SkippedFileMovingToDesktopFailedNotEnoughSpaceMessage_Format", resourceCulture);
            }
        }

        public static string SkippedFileMovingToDesktopFailedNotEnoughSpaceMessage_Format_1 {
            get {
                return ResourceManager.GetString("SkippedFileMovingToDesktopFailedNotEnoughSpaceMessage_Format_1", resourceCulture);
            }
        }

        public static string SkippedFileMovingToDesktopFailedNotEnoughSpaceMessage_Format_2 {
            get {
                return ResourceManager.GetString("SkippedFileMovingToDesktopFailedNotEnoughSpaceMessage_Format_2", resourceCulture);
            }
        }

        public static string SkippedFileNewLabel_Text {
            get {
                return ResourceManager.GetString("SkippedFileNewLabel_Text", resourceCulture);
            }
        }

        public static string SkippedFileOpenFileMenu_Text {
            get {
                return ResourceManager.GetString("SkippedFileOpenFileMenu_Text", resourceCulture);
            }
        }

        public static string SkippedFileOpenFolderMenu_Text {
            get {
                return ResourceManager.GetString("SkippedFileOpenFolderMenu_Text", resourceCulture);
            }
        }

        public static string SkippedFilesListFileHeader_Text {
            get {
                return ResourceManager.GetString("SkippedFilesListFileHeader_Text", resourceCulture);
            }
        }

        public static string SkippedFilesListReasonHeader_Text {
            get {
                return ResourceManager.GetString("SkippedFilesListReasonHeader_Text", resourceCulture);
            }
        }

        public static string SkippedFilesTitle_Text {
            get {
                return ResourceManager.GetString("SkippedFilesTitle_Text", resourceCulture);
            }
        }

        public static string SkippedFileViewReasonDetailMenu_Text {
            get {
                return ResourceManager.GetString("SkippedFileViewReasonDetailMenu_Text", resourceCulture);
            }
        }

        public static string SkipsBallonNotificationMessage_Format {
            get {
                return ResourceManager.GetString("SkipsBallonNotificationMessage_Format", resourceCulture);
            }
        }

        public static string SkipsBallonNotificationMessage_Format_1 {
            get {
                return ResourceManager.GetString("SkipsBallonNotificationMessage_Format_1", resourceCulture);
            }
        }

        public static string SkipsBallonNotificationMessage_Format_2 {
            get {
                return ResourceManager.GetString("SkipsBallonNotificationMessage_Format_2", resourceCulture);
            }
        }

        public static string SkipsBallonNotificationTitle_Format {
            get {
                return ResourceManager.GetString("SkipsBallonNotificationTitle_Format", resourceCulture);
            }
        }

        public static string SkipsBallonNotificationTitle_Format_1 {
            get {
                return ResourceManager.GetString("SkipsBallonNotificationTitle_Format_1", resourceCulture);
            }
        }

        public static string SkipsBallonNotificationTitle_Format_2 {
            get {
                return ResourceManager.GetString("SkipsBallonNotificationTitle_Format_2", resourceCulture);
            }
        }

        public static string SkipTutorial_Text {
            get {
                return ResourceManager.GetString("SkipTutorial_Text", resourceCulture);
            }
        }

        public static string SpecifiedCloudStartPathDoesntExist_Text {
            get {
                return ResourceManager.GetString("SpecifiedCloudStartPathDoesntExist_Text", resourceCulture);
            }
        }

        public static string StepXofY_Text {
            get {
                return ResourceManager.GetString("StepXofY_Text", resourceCulture);
            }
        }

        public static string String1 {
            get {
                return ResourceManager.GetString("String1", resourceCulture);
            }
        }

        public static string SyncDisabledByAdministrator_Message {
            get {
                return ResourceManager.GetString("SyncDisabledByAdministrator_Message", resourceCulture);
            }
        }

        public static string SyncDisabledByAdministratorSaveWork_Message {
            get {
                return ResourceManager.GetString("SyncDisabledByAdministratorSaveWork_Message", resourceCulture);
            }
        }

        public static string syncForOfflineAccessCheckedMenu {
            get {
                return ResourceManager.GetString("syncForOfflineAccessCheckedMenu", resourceCulture);
            }
        }

        public static string syncForOfflineAccessMenu {
            get {
                return ResourceManager.GetString("syncForOfflineAccessMenu", resourceCulture);
            }
        }

        public static string SynchronizationHasPaused_Title {
            get {
                return ResourceManager.GetString("SynchronizationHasPaused_Title", resourceCulture);
            }
        }

        public static string syncingForOfflineAccessMenu {
            get {
                return ResourceManager.GetString("syncingForOfflineAccessMenu", resourceCulture);
            }
        }

        public static string SyncProgressWindowCheckbox_Text {
            get {
                return ResourceManager.GetString("SyncProgressWindowCheckbox_Text", resourceCulture);
            }
        }

        public static string SyncProgressWindowSection_Text {
            get {
                return ResourceManager.GetString("SyncProgressWindowSection_Text", resourceCulture);
            }
        }

        public static string SystemTraySCDADriveUpgradeLink_Format {
            get {
                return ResourceManager.GetString("SystemTraySCDADriveUpgradeLink_Format", resourceCulture);
            }
        }

        public static string SystemTrayToolTipCertificateError_Text {
            get {
                return ResourceManager.GetString("SystemTrayToolTipCertificateError_Text", resourceCulture);
            }
        }

        public static string SystemTrayToolTipInsufficientDiskSpace_Text {
            get {
                return ResourceManager.GetString("SystemTrayToolTipInsufficientDiskSpace_Text", resourceCulture);
            }
        }

        public static string SystemTrayToolTipLowDiskSpace_Text {
            get {
                return ResourceManager.GetString("SystemTrayToolTipLowDiskSpace_Text", resourceCulture);
            }
        }

        public static string SystemTrayToolTipNoConnection_Text {
            get {
                return ResourceManager.GetString("SystemTrayToolTipNoConnection_Text", resourceCulture);
            }
        }

        public static string SystemTrayToolTipNoDrives_Text {
            get {
                return ResourceManager.GetString("SystemTrayToolTipNoDrives_Text", resourceCulture);
            }
        }

        public static string SystemTrayToolTipNoDrivesConnected_Text {
            get {
                return ResourceManager.GetString("SystemTrayToolTipNoDrivesConnected_Text", resourceCulture);
            }
        }

        public static string SystemTrayToolTipOffline_Text {
            get {
                return ResourceManager.GetString("SystemTrayToolTipOffline_Text", resourceCulture);
            }
        }

        public static string SystemTrayToolTipOfflineLimitedAccess_Text {
            get {
                return ResourceManager.GetString("SystemTrayToolTipOfflineLimitedAccess_Text", resourceCulture);
            }
        }

        public static string SystemTrayToolTipSkips_Format {
            get {
                return ResourceManager.GetString("SystemTrayToolTipSkips_Format", resourceCulture);
            }
        }

        public static string SystemTrayToolTipSkips_Format_1 {
            get {
                return ResourceManager.GetString("SystemTrayToolTipSkips_Format_1", resourceCulture);
            }
        }

        public static string SystemTrayToolTipSkips_Format_2 {
            get {
                return ResourceManager.GetString("SystemTrayToolTipSkips_Format_2", resourceCulture);
            }
        }

        public static string SystemTrayToolTipSyncDisabled_Text {
            get {
                return ResourceManager.GetString("SystemTrayToolTipSyncDisabled_Text", resourceCulture);
            }
        }

        public static string SystemTrayToolTipSyncDisabledDueToMeteredConnection_Text {
            get {
                return ResourceManager.GetString("SystemTrayToolTipSyncDisabledDueToMeteredConnection_Text", resourceCulture);
            }
        }

        public static string SystemTrayToolTipSyncError_Text {
            get {
                return ResourceManager.GetString("SystemTrayToolTipSyncError_Text", resourceCulture);
            }
        }

        public static string SystemTrayToolTipSynchronisationError_Text {
            get {
                return ResourceManager.GetString("SystemTrayToolTipSynchronisationError_Text", resourceCulture);
            }
        }

        public static string SystemTrayToolTipSyncTransitionToEnabled_Text {
            get {
                return ResourceManager.GetString("SystemTrayToolTipSyncTransitionToEnabled_Text", resourceCulture);
            }
        }

        public static string SystemTrayToolTipThinking_Text {
            get {
                return ResourceManager.GetString("SystemTrayToolTipThinking_Text", resourceCulture);
            }
        }

        public static string SystemTrayToolTipTooManyFiles_Text {
            get {
                return ResourceManager.GetString("SystemTrayToolTipTooManyFiles_Text", resourceCulture);
            }
        }

        public static string SystemTrayToolTipUpdating_Format {
            get {
                return ResourceManager.GetString("SystemTrayToolTipUpdating_Format", resourceCulture);
            }
        }

        public static string SystemTrayToolTipUpdating_Format_1 {
            get {
                return ResourceManager.GetString("SystemTrayToolTipUpdating_Format_1", resourceCulture);
            }
        }

        public static string SystemTrayToolTipUpdating_Format_2 {
            get {
                return ResourceManager.GetString("SystemTrayToolTipUpdating_Format_2", resourceCulture);
            }
        }

        public static string SystemTrayToolTipUpToDate_Text {
            get {
                return ResourceManager.GetString("SystemTrayToolTipUpToDate_Text", resourceCulture);
            }
        }

        public static string SystemTrayUpgradeLink_Format {
            get {
                return ResourceManager.GetString("SystemTrayUpgradeLink_Format", resourceCulture);
            }
        }

        public static string TakeMeThereButton_Text {
            get {
                return ResourceManager.GetString("TakeMeThereButton_Text", resourceCulture);
            }
        }

        public static string TooBigFolderSizeToSynchronizeAsk_Message {
            get {
                return ResourceManager.GetString("TooBigFolderSizeToSynchronizeAsk_Message", resourceCulture);
            }
        }

        public static string TooBigFolderSizeToSynchronizeDeny_Message {
            get {
                return ResourceManager.GetString("TooBigFolderSizeToSynchronizeDeny_Message", resourceCulture);
            }
        }

        public static string TooManyFilesInFolder_Text {
            get {
                return ResourceManager.GetString("TooManyFilesInFolder_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewAvailableStatus_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewAvailableStatus_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewAvailableStatusToolTip_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewAvailableStatusToolTip_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewCloudConnection_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewCloudConnection_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewConnectedStatus_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewConnectedStatus_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewConnectedStatusToolTip_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewConnectedStatusToolTip_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewConnectFailedStatus_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewConnectFailedStatus_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewConnectingStatus_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewConnectingStatus_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewConnectMenu_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewConnectMenu_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewCopyHostnameMenu_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewCopyHostnameMenu_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewDeviceNotAvailable_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewDeviceNotAvailable_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewFailedToRefreshStatus_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewFailedToRefreshStatus_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewHostnameCopied_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewHostnameCopied_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewHostnameHeader_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewHostnameHeader_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewLatencyHeader_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewLatencyHeader_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewLatencyMs_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewLatencyMs_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewManualConnectCheckbox_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewManualConnectCheckbox_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewManualConnectMessage_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewManualConnectMessage_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewManualConnectTitle_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewManualConnectTitle_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewNA_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewNA_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewNoNetworkConnection_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewNoNetworkConnection_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewOffline_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewOffline_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewRefreshButton_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewRefreshButton_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewRefreshingHosts_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewRefreshingHosts_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewStatusHeader_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewStatusHeader_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewSubTitle_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewSubTitle_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewUnableToConnect_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewUnableToConnect_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewUnhealthyStatus_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewUnhealthyStatus_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewUnhealthyStatusToolTip_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewUnhealthyStatusToolTip_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewUnreachableStatus_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewUnreachableStatus_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewUnreachableStatusToolTip_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewUnreachableStatusToolTip_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewUnsupportedStatus_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewUnsupportedStatus_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewUnsupportedStatusToolTip_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewUnsupportedStatusToolTip_Text", resourceCulture);
            }
        }

        public static string TurboAdvancedViewUpdatedStatusFormat_Text {
            get {
                return ResourceManager.GetString("TurboAdvancedViewUpdatedStatusFormat_Text", resourceCulture);
            }
        }

        public static string UnableToCoedit_FileInUpload_Message {
            get {
                return ResourceManager.GetString("UnableToCoedit_FileInUpload_Message", resourceCulture);
            }
        }

        public static string UnableToCoedit_FileInUpload_Title {
            get {
                return ResourceManager.GetString("UnableToCoedit_FileInUpload_Title", resourceCulture);
            }
        }

        public static string UnableToCoedit_FileIsLocked_Message {
            get {
                return ResourceManager.GetString("UnableToCoedit_FileIsLocked_Message", resourceCulture);
            }
        }

        public static string UnableToCoedit_FileIsLocked_Title {
            get {
                return ResourceManager.GetString("UnableToCoedit_FileIsLocked_Title", resourceCulture);
            }
        }

        public static string UnableToCoedit_FileIsSelfLocked_Message {
            get {
                return ResourceManager.GetString("UnableToCoedit_FileIsSelfLocked_Message", resourceCulture);
            }
        }

        public static string UnableToCoedit_FileNotUploaded_Message {
            get {
                return ResourceManager.GetString("UnableToCoedit_FileNotUploaded_Message", resourceCulture);
            }
        }

        public static string UnableToCoedit_FileNotUploaded_Title {
            get {
                return ResourceManager.GetString("UnableToCoedit_FileNotUploaded_Title", resourceCulture);
            }
        }

        public static string UnableToCoedit_FileTooLarge_Message {
            get {
                return ResourceManager.GetString("UnableToCoedit_FileTooLarge_Message", resourceCulture);
            }
        }

        public static string UnableToCoedit_FileTooLarge_Title {
            get {
                return ResourceManager.GetString("UnableToCoedit_FileTooLarge_Title", resourceCulture);
            }
        }

        public static string UnableToCoedit_Generic_Message {
            get {
                return ResourceManager.GetString("UnableToCoedit_Generic_Message", resourceCulture);
            }
        }

        public static string UnableToCoedit_Generic_Title {
            get {
                return ResourceManager.GetString("UnableToCoedit_Generic_Title", resourceCulture);
            }
        }

        public static string UnableToCoedit_NetworkFailure_Message {
            get {
                return ResourceManager.GetString("UnableToCoedit_NetworkFailure_Message", resourceCulture);
            }
        }

        public static string UnableToCoedit_NetworkFailure_Title {
            get {
                return ResourceManager.GetString("UnableToCoedit_NetworkFailure_Title", resourceCulture);
            }
        }

        public static string UnableToCoedit_NoPermissions_Message {
            get {
                return ResourceManager.GetString("UnableToCoedit_NoPermissions_Message", resourceCulture);
            }
        }

        public static string UnableToCoedit_NoPermissions_Title {
            get {
                return ResourceManager.GetString("UnableToCoedit_NoPermissions_Title", resourceCulture);
            }
        }

        public static string UnableToCoedit_NoStorage_LearnMore_Text {
            get {
                return ResourceManager.GetString("UnableToCoedit_NoStorage_LearnMore_Text", resourceCulture);
            }
        }

        public static string UnableToCoedit_NoStorage_Message {
            get {
                return ResourceManager.GetString("UnableToCoedit_NoStorage_Message", resourceCulture);
            }
        }

        public static string UnableToCoedit_NoStorage_Title {
            get {
                return ResourceManager.GetString("UnableToCoedit_NoStorage_Title", resourceCulture);
            }
        }

        public static string UnableToCoedit_NoStorageAuth_Message {
            get {
                return ResourceManager.GetString("UnableToCoedit_NoStorageAuth_Message", resourceCulture);
            }
        }

        public static string UnableToCoedit_NoStorageAuth_Title {
            get {
                return ResourceManager.GetString("UnableToCoedit_NoStorageAuth_Title", resourceCulture);
            }
        }

        public static string UnableToCoedit_NotSupportedExt_Message {
            get {
                return ResourceManager.GetString("UnableToCoedit_NotSupportedExt_Message", resourceCulture);
            }
        }

        public static string UnableToCoedit_NotSupportedExt_Title {
            get {
                return ResourceManager.GetString("UnableToCoedit_NotSupportedExt_Title", resourceCulture);
            }
        }

        public static string UnableToCoedit_OfflineMode_Message {
            get {
                return ResourceManager.GetString("UnableToCoedit_OfflineMode_Message", resourceCulture);
            }
        }

        public static string UnableToCoedit_OfflineMode_Title {
            get {
                return ResourceManager.GetString("UnableToCoedit_OfflineMode_Title", resourceCulture);
            }
        }

        public static string UnableToCoedit_SkippedFile_LearnMore_text {
            get {
                return ResourceManager.GetString("UnableToCoedit_SkippedFile_LearnMore_text", resourceCulture);
            }
        }

        public static string UnableToCoedit_SkippedFile_Message {
            get {
                return ResourceManager.GetString("UnableToCoedit_SkippedFile_Message", resourceCulture);
            }
        }

        public static string UnableToCoedit_SkippedFile_Title {
            get {
                return ResourceManager.GetString("UnableToCoedit_SkippedFile_Title", resourceCulture);
            }
        }

        public static string UnableToCreateFile_Title {
            get {
                return ResourceManager.GetString("UnableToCreateFile_Title", resourceCulture);
            }
        }

        public static string UnableToCreateLink_Title {
            get {
                return ResourceManager.GetString("UnableToCreateLink_Title", resourceCulture);
            }
        }

        public static string UnableToCreateManyFIles_Title {
            get {
                return ResourceManager.GetString("UnableToCreateManyFIles_Title", resourceCulture);
            }
        }

        public static string UnableToDeleteFile_Title {
            get {
                return ResourceManager.GetString("UnableToDeleteFile_Title", resourceCulture);
            }
        }

        public static string UnableToDeleteManyFiles_Title {
            get {
                return ResourceManager.GetString("UnableToDeleteManyFiles_Title", resourceCulture);
            }
        }

        public static string UnableToMoveFile_Title {
            get {
                return ResourceManager.GetString("UnableToMoveFile_Title", resourceCulture);
            }
        }

        public static string UnableToMoveManyFiles_Title {
            get {
                return ResourceManager.GetString("UnableToMoveManyFiles_Title", resourceCulture);
            }
        }

        public static string UnableToOpenFile_Title {
            get {
                return ResourceManager.GetString("UnableToOpenFile_Title", resourceCulture);
            }
        }

        public static string UnableToReadFile_Title {
            get {
                return ResourceManager.GetString("UnableToReadFile_Title", resourceCulture);
            }
        }

        public static string UnableToRenameFile_Title {
            get {
                return ResourceManager.GetString("UnableToRenameFile_Title", resourceCulture);
            }
        }

        public static string UnableToRenameManyFiles_Title {
            get {
                return ResourceManager.GetString("UnableToRenameManyFiles_Title", resourceCulture);
            }
        }

        public static string UnableToUpdate_Text {
            get {
                return ResourceManager.GetString("UnableToUpdate_Text", resourceCulture);
            }
        }

        public static string UnableToUploadFile_Title {
            get {
                return ResourceManager.GetString("UnableToUploadFile_Title", resourceCulture);
            }
        }

        public static string UnableToUploadManyFiles_Title {
            get {
                return ResourceManager.GetString("UnableToUploadManyFiles_Title", resourceCulture);
            }
        }

        public static string UnableToWriteFile_Title {
            get {
                return ResourceManager.GetString("UnableToWriteFile_Title", resourceCulture);
            }
        }

        public static string Unknown_Text {
            get {
                return ResourceManager.GetString("Unknown_Text", resourceCulture);
            }
        }

        public static string UnlockFailed_Message {
            get {
                return ResourceManager.GetString("UnlockFailed_Message", resourceCulture);
            }
        }

        public static string UnlockFailed_Title {
            get {
                return ResourceManager.GetString("UnlockFailed_Title", resourceCulture);
            }
        }

        public static string UnlockFailedMultiple_Message {
            get {
                return ResourceManager.GetString("UnlockFailedMultiple_Message", resourceCulture);
            }
        }

        public static string UnstableNetwork_Message {
            get {
                return ResourceManager.GetString("UnstableNetwork_Message", resourceCulture);
            }
        }

        public static string UnstableNetwork_Title {
            get {
                return ResourceManager.GetString("UnstableNetwork_Title", resourceCulture);
            }
        }

        public static string UnsupportedCharacters_Text {
            get {
                return ResourceManager.GetString("UnsupportedCharacters_Text", resourceCulture);
            }
        }

        public static string UnsupportedFileName_Message {
            get {
                return ResourceManager.GetString("UnsupportedFileName_Message", resourceCulture);
            }
        }

        public static string UnsyncedContentMoved_Message {
            get {
                return ResourceManager.GetString("UnsyncedContentMoved_Message", resourceCulture);
            }
        }

        public static string UnsyncedContentMoved_Title {
            get {
                return ResourceManager.GetString("UnsyncedContentMoved_Title", resourceCulture);
            }
        }

        public static string UpdateAgenticCliMenuItem_Text {
            get {
                return ResourceManager.GetString("UpdateAgenticCliMenuItem_Text", resourceCulture);
            }
        }

        public static string UploadDestinationNotFound_Message {
            get {
                return ResourceManager.GetString("UploadDestinationNotFound_Message", resourceCulture);
            }
        }

        public static string UploadFloatingBar_OpenCysavik_Text {
            get {
                return ResourceManager.GetString("UploadFloatingBar_OpenCysavik_Text", resourceCulture);
            }
        }

        public static string UploadFloatingBar_RemainingDetail_Format {
            get {
                return ResourceManager.GetString("UploadFloatingBar_RemainingDetail_Format", resourceCulture);
            }
        }

        public static string UploadFloatingBar_Speed_Format {
            get {
                return ResourceManager.GetString("UploadFloatingBar_Speed_Format", resourceCulture);
            }
        }

        public static string UploadFloatingBar_SyncingManyItems_Format {
            get {
                return ResourceManager.GetString("UploadFloatingBar_SyncingManyItems_Format", resourceCulture);
            }
        }

        public static string UploadFloatingBar_SyncingOneItem_Text {
            get {
                return ResourceManager.GetString("UploadFloatingBar_SyncingOneItem_Text", resourceCulture);
            }
        }

        public static string UploadFloatingBar_Title_Text {
            get {
                return ResourceManager.GetString("UploadFloatingBar_Title_Text", resourceCulture);
            }
        }

        public static string UseFirstParameter_Format {
            get {
                return ResourceManager.GetString("UseFirstParameter_Format", resourceCulture);
            }
        }

        public static string ViewInCloudMenu {
            get {
                return ResourceManager.GetString("ViewInCloudMenu", resourceCulture);
            }
        }

        public static string viewLinkOptionsMenu {
            get {
                return ResourceManager.GetString("viewLinkOptionsMenu", resourceCulture);
            }
        }

        public static string ViewOfflineFoldersButton_Text {
            get {
                return ResourceManager.GetString("ViewOfflineFoldersButton_Text", resourceCulture);
            }
        }

        public static string WaitForExitFailed_Text {
            get {
                return ResourceManager.GetString("WaitForExitFailed_Text", resourceCulture);
            }
        }

        public static string WopiMakeSureCysavikIsSource_Text {
            get {
                return ResourceManager.GetString("WopiMakeSureCysavikIsSource_Text", resourceCulture);
            }
        }

        public static string Yes_Text {
            get {
                return ResourceManager.GetString("Yes_Text", resourceCulture);
            }
        }

        public static string MediaInfoMore_Text {
            get {
                return ResourceManager.GetString("MediaInfoMore_Text", resourceCulture);
            }
        }

        public static string ConfigureDriveCoEditingTab_Text {
            get {
                return ResourceManager.GetString("ConfigureDriveCoEditingTab_Text", resourceCulture);
            }
        }

        public static string WidgetHomeTab_Text {
            get {
                return ResourceManager.GetString("WidgetHomeTab_Text", resourceCulture);
            }
        }

        public static string WidgetSettingsTab_Text {
            get {
                return ResourceManager.GetString("WidgetSettingsTab_Text", resourceCulture);
            }
        }
    }
}
