/*
 * Builds the dialog-box view models for the application's alerts, errors and questions: updates,
 * activation, projects, map images, zones, scanning, speed tests, presets, antennas and aliases.
 * Each method returns a new DgBoxViewModel, so callers never share an instance. Most methods
 * delegate to DgBoxCreator.Confirm, ConfirmIgnore or ConfirmIgnoreAbort, passing a caption, a main
 * message, an optional secondary text and then one, two or three button labels. The rest construct
 * DgBoxViewModel directly so they can set each button's type and result, and in one case a
 * callback. Texts come from the Doc string resources, with dynamic parts inserted by
 * string.Format.
 */
using BaseFramework.ViewModels;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Has no fields, so the methods keep no state between calls and can be called in any order.
    /// Arguments always go caption, main message, secondary text, then button labels. Null is
    /// passed in the third position wherever no secondary text is wanted.
    /// </summary>
    public static class DgBox
    {
        /// <summary>
        /// Single-button form: Confirm gets Button_Ok after the caption, the message and a null
        /// secondary text. Most of the plain error and info boxes below repeat this shape.
        /// </summary>
        public static DgBoxViewModel GetAppDsErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, Doc.Alert_CheckingDigitalSignatureFailed,
                null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetUpdateDisabledInfoViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, Doc.Alert_UpdatingDisabled, null, Doc.Button_Ok);
        }

        /// <summary>
        /// string.Format puts version into Alert_NoUpdates. A null version formats as an empty
        /// string. If the resource refers to a placeholder index above 0, FormatException is
        /// thrown.
        /// </summary>
        public static DgBoxViewModel GetNoUpdateInfoViewModel(string version)
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, string.Format(Doc.Alert_NoUpdates, version), null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetUpdateDsErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, Doc.Alert_CheckingUpdatePackageHashCodeFailed,
                null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetUpdateErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, Doc.Alert_UpdatingFailed,
                null, Doc.Button_Ok);
        }

        /// <summary>
        /// Two-button form: Yes is passed before No, the same order the other yes/no prompts in
        /// this class use.
        /// </summary>
        public static DgBoxViewModel GetUpdateReadyPromptViewModel()
        {
            return DgBoxCreator.ConfirmIgnore(Doc.Caption_Default,
                Doc.Alert_UpdatePackageReadyToInstall, null,
                Doc.Button_Yes, Doc.Button_No);
        }

        /// <summary>
        /// Uses the two-button Yes/No form, unlike the single-Ok update errors around it.
        /// </summary>
        public static DgBoxViewModel GetUpdateDownloadErrorViewModel()
        {
            return DgBoxCreator.ConfirmIgnore(Doc.Caption_Default,
                Doc.Alert_UpdatePackageDownloadingFailed, null,
                Doc.Button_Yes, Doc.Button_No);
        }

        public static DgBoxViewModel GetActBadLocalTimeErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_ActivationFailed, Doc.Alert_CheckingLocalTimeFailed, null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetActDemoOverErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_LicenseOver, Doc.Alert_LicenseOver, null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetActGraceWeekInfoViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_ActivationFailed, Doc.Alert_ActivationGraceWeekRemained,
                null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetActGraceDayInfoViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_ActivationFailed, Doc.Alert_ActivationGraceDayRemained,
                null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetActNeedReactErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_ActivationFailed, Doc.Alert_ActivationNeeded,
                null, Doc.Button_Ok);
        }

        /// <summary>
        /// Built directly rather than through DgBoxCreator so each of the three buttons can get its
        /// own type and result. TryAgain is Confirm with NoResult, Cancel is Abort with Close, and
        /// OfflineActivation is None with Send. Here the Abort/Close button is second and the Send
        /// button third, whereas the scan error boxes put Send second and Cancel last.
        /// </summary>
        public static DgBoxViewModel GetActNoInternetErrorViewModel()
        {
            return new DgBoxViewModel(Doc.Caption_ActivationFailed,
                Doc.ALert_ActivationConnectionFailed, null,
                new DgBoxButtonViewModel(Doc.Button_TryAgain, DgBoxButtonType.Confirm,
                    DgBoxButtonResult.NoResult),
                new DgBoxButtonViewModel(Doc.Button_Cancel, DgBoxButtonType.Abort,
                    DgBoxButtonResult.Close),
                new DgBoxButtonViewModel(Doc.Button_OfflineActivation, DgBoxButtonType.None,
                    DgBoxButtonResult.Send)
            );
        }

        /// <summary>
        /// Passes ResetActivations first and Close second, in place of the usual Yes/No labels.
        /// </summary>
        public static DgBoxViewModel GetActMaxHidsErrorViewModel()
        {
            return DgBoxCreator.ConfirmIgnore(Doc.Caption_ActivationFailed,
                Doc.Alert_ActivationLimitExceeded, null,
                Doc.Button_ResetActivations, Doc.Button_Close);
        }

        public static DgBoxViewModel GetActErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_ActivationFailed, Doc.Alert_ActivatingFailed,
                null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetActSaveRequestErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, Doc.Alert_ActivationRequestSavingFailed,
                null, Doc.Button_Ok);
        }

        /// <summary>
        /// The only activation box with a secondary text. Alert_ActivatingByLegacyKeySub takes the
        /// third position, where the other activation boxes pass null. Labels are
        /// UpgradeWithDiscount, then NotNow.
        /// </summary>
        public static DgBoxViewModel GetActLegacyKeyDiscountInfoViewModel()
        {
            return DgBoxCreator.ConfirmIgnore(Doc.Caption_Default,
                Doc.Alert_ActivatingByLegacyKey, Doc.Alert_ActivatingByLegacyKeySub,
                Doc.Button_UpgradeWithDiscount, Doc.Button_NotNow);
        }

        /// <summary>
        /// info is formatted into Alert_ActivationKeyInfo under the same string.Format rules as the
        /// version message, so a null info inserts an empty string.
        /// </summary>
        public static DgBoxViewModel GetActKeyInfoViewModel(string info)
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, string.Format(Doc.Alert_ActivationKeyInfo, info),
                null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetProjectFormatErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, Doc.Alert_UnsupportedProjectFormat,
                null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetMapImageTooSmallErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_ImageTooSmall, Doc.Alert_ImageTooSmall,
                null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetMapImageAspectRatioErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_ImageAspectRatioTooHigh,
                Doc.Alert_ImageAspectRatioTooHigh, null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetImageLoadErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, Doc.Alert_ImageOpeningFailed,
                null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetRestoreProjectPromptViewModel()
        {
            return DgBoxCreator.ConfirmIgnore(Doc.Caption_RestoreProject, Doc.Alert_RestoreProject,
                null,
                Doc.Button_Restore, Doc.Button_Cancel);
        }

        public static DgBoxViewModel GetOpenProjectErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, Doc.Alert_ProjectLoadingFailed,
                null, Doc.Button_Ok);
        }

        /// <summary>
        /// The labels are Update and Cancel rather than Ok, making this load failure a two-button
        /// question.
        /// </summary>
        public static DgBoxViewModel GetOpenProjectWrongVersionErrorViewModel()
        {
            return DgBoxCreator.ConfirmIgnore(Doc.Caption_UnsupportedProjectVersion,
                Doc.Alert_UnsupportedProjectVersion, null,
                Doc.Button_Update, Doc.Button_Cancel);
        }

        public static DgBoxViewModel GetDuplicateProjectErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, Doc.Alert_ProjectDuplicatingFailed,
                null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetExportProjectErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, Doc.Alert_ProjectExportingFailed,
                null, Doc.Button_Ok);
        }

        /// <summary>
        /// Three-button form: ConfirmIgnoreAbort receives Yes, No and Cancel in that order, after a
        /// null secondary text.
        /// </summary>
        public static DgBoxViewModel GetSaveProjectPromptViewModel()
        {
            return DgBoxCreator.ConfirmIgnoreAbort(Doc.Caption_Default,
                Doc.Alert_ProjectHasChanges, null,
                Doc.Button_Yes, Doc.Button_No, Doc.Button_Cancel);
        }

        public static DgBoxViewModel GetSaveProjectErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, Doc.Alert_ProjectSavingFailed,
                null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetDeleteProjectPromptViewModel()
        {
            return DgBoxCreator.ConfirmIgnore(Doc.Caption_DeleteProject, Doc.Alert_DeleteProject,
                null,
                Doc.Button_Yes, Doc.Button_No);
        }

        public static DgBoxViewModel GetSampleProjectReadOnlyInfoViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_ChangesForSampleProject,
                Doc.Alert_ChangesForSampleProject, null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetDeleteSampleProjectInfoViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, Doc.Alert_SampleProjectDeletingDisabled,
                null, Doc.Button_Ok);
        }

        /// <summary>
        /// The label order is Close, then Cancel, so the first position holds Close rather than a
        /// Yes-style word.
        /// </summary>
        public static DgBoxViewModel GetUnsavedZoneInfoViewModel()
        {
            return DgBoxCreator.ConfirmIgnore(Doc.Caption_ZoneHasChanges, Doc.Alert_ZoneHasChanges,
                null,
                Doc.Button_Close, Doc.Button_Cancel);
        }
        
        /// <summary>
        /// The zone name goes into the secondary text, not the main message: Alert_DeleteZone stays
        /// fixed and Alert_DeleteZoneSub carries the name. For example, zoneName "Lobby" fills {0}
        /// if the sub text has that placeholder.
        /// </summary>
        public static DgBoxViewModel GetDeleteZonePromptViewModel(string zoneName)
        {
            return DgBoxCreator.ConfirmIgnore(Doc.Caption_Default, Doc.Alert_DeleteZone,
                string.Format(Doc.Alert_DeleteZoneSub, zoneName),
                Doc.Button_Yes, Doc.Button_No);
        }

        /// <summary>
        /// Same layout as the zone deletion prompt, with the snapshot name formatted into the
        /// secondary text.
        /// </summary>
        public static DgBoxViewModel GetDeleteSnapshotPromptViewModel(string snapshotName)
        {
            return DgBoxCreator.ConfirmIgnore(Doc.Caption_Default, Doc.Alert_DeleteSnapshot,
                string.Format(Doc.Alert_DeleteSnapshotSub, snapshotName),
                Doc.Button_Yes, Doc.Button_No);
        }

        /// <summary>
        /// newName is formatted into the main message, with no secondary text. UseSuggested is
        /// passed first and NoThanks second.
        /// </summary>
        public static DgBoxViewModel GetNameAlreadyExistsErrorViewModel(string newName)
        {
            return DgBoxCreator.ConfirmIgnore(Doc.Caption_Default, string.Format(Doc.Alert_NameExists, newName), null,
                Doc.Button_UseSuggested, Doc.Button_NoThanks);
        }

        /// <summary>
        /// Same message as GetNameAlreadyExistsErrorViewModel, with ReplaceExisting added as the
        /// middle of three labels. UseSuggested stays first and NoThanks moves to last.
        /// </summary>
        public static DgBoxViewModel GetReplaceableNameAlreadyExistsErrorViewModel(string newName)
        {
            return DgBoxCreator.ConfirmIgnoreAbort(Doc.Caption_Default, string.Format(Doc.Alert_NameExists, newName),
                null,
                Doc.Button_UseSuggested, Doc.Button_ReplaceExisting, Doc.Button_NoThanks);
        }

        public static DgBoxViewModel GetCreateReportErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, Doc.Alert_ReportGeneratingFailed,
                null, Doc.Button_Ok);
        }

        /// <summary>
        /// Creates Retry (Confirm, NoResult), SendLog (None, Send) and Cancel (Abort, Close) in
        /// that order. The ServiceDisabled, NoAdaptersFound, AdapterNotFound and AdapterDisabled
        /// boxes below reuse this exact button set and differ only in their secondary text.
        /// </summary>
        public static DgBoxViewModel GetScanUnknownErrorViewModel()
        {
            return new DgBoxViewModel(Doc.Caption_Default, Doc.Alert_ScanFailed, null,
                new DgBoxButtonViewModel(Doc.Button_Retry, DgBoxButtonType.Confirm, DgBoxButtonResult.NoResult),
                new DgBoxButtonViewModel(Doc.Button_SendLog, DgBoxButtonType.None, DgBoxButtonResult.Send),
                new DgBoxButtonViewModel(Doc.Button_Cancel, DgBoxButtonType.Abort, DgBoxButtonResult.Close)
            );
        }

        /// <summary>
        /// Keeps Alert_ScanFailed as the main text and puts the reason,
        /// Alert_ScanFailedServiceDisabledSub, in the secondary text.
        /// </summary>
        public static DgBoxViewModel GetScanServiceDisabledErrorViewModel()
        {
            return new DgBoxViewModel(Doc.Caption_Default, Doc.Alert_ScanFailed, Doc.Alert_ScanFailedServiceDisabledSub,
                new DgBoxButtonViewModel(Doc.Button_Retry, DgBoxButtonType.Confirm, DgBoxButtonResult.NoResult),
                new DgBoxButtonViewModel(Doc.Button_SendLog, DgBoxButtonType.None, DgBoxButtonResult.Send),
                new DgBoxButtonViewModel(Doc.Button_Cancel, DgBoxButtonType.Abort, DgBoxButtonResult.Close)
            );
        }

        /// <summary>
        /// callback and context default to null and go only to the GoToSettings button; the other
        /// two buttons get neither. With no arguments, the box is built with null for both on that
        /// button. The Send button sits in the middle, between the Confirm and Abort buttons.
        /// </summary>
        public static DgBoxViewModel GetScanGeolocationDisabledErrorViewModel(
            DgBoxButtonViewModel.PressingButtonCallback callback = null, object context = null)
        {
            return new DgBoxViewModel(Doc.Caption_Default, Doc.Alert_GeolocationDisabled,
                Doc.Alert_GeolocationDisabledSub,
                new DgBoxButtonViewModel(Doc.Button_IHaveGrantedAccess, DgBoxButtonType.Confirm,
                    DgBoxButtonResult.NoResult),
                new DgBoxButtonViewModel(Doc.Button_GoToSettings, DgBoxButtonType.None, DgBoxButtonResult.Send,
                    callback, context),
                new DgBoxButtonViewModel(Doc.Button_NoThanks, DgBoxButtonType.Abort, DgBoxButtonResult.Close)
            );
        }

        /// <summary>
        /// The reason goes in the secondary text; the buttons match the unknown scan error.
        /// </summary>
        public static DgBoxViewModel GetScanNoAdaptersFoundErrorViewModel()
        {
            return new DgBoxViewModel(Doc.Caption_Default, Doc.Alert_ScanFailed,
                Doc.Alert_ScanFailedNoAdaptersFoundSub,
                new DgBoxButtonViewModel(Doc.Button_Retry, DgBoxButtonType.Confirm, DgBoxButtonResult.NoResult),
                new DgBoxButtonViewModel(Doc.Button_SendLog, DgBoxButtonType.None, DgBoxButtonResult.Send),
                new DgBoxButtonViewModel(Doc.Button_Cancel, DgBoxButtonType.Abort, DgBoxButtonResult.Close)
            );
        }

        /// <summary>
        /// Same pattern: Alert_ScanFailed plus a reason-specific secondary text, with the shared
        /// three scan buttons.
        /// </summary>
        public static DgBoxViewModel GetScanAdapterNotFoundErrorViewModel()
        {
            return new DgBoxViewModel(Doc.Caption_Default, Doc.Alert_ScanFailed,
                Doc.Alert_ScanFailedAdapterNotFoundSub,
                new DgBoxButtonViewModel(Doc.Button_Retry, DgBoxButtonType.Confirm, DgBoxButtonResult.NoResult),
                new DgBoxButtonViewModel(Doc.Button_SendLog, DgBoxButtonType.None, DgBoxButtonResult.Send),
                new DgBoxButtonViewModel(Doc.Button_Cancel, DgBoxButtonType.Abort, DgBoxButtonResult.Close)
            );
        }

        /// <summary>
        /// Same pattern again, with the adapter-disabled reason in the secondary text.
        /// </summary>
        public static DgBoxViewModel GetScanAdapterDisabledErrorViewModel()
        {
            return new DgBoxViewModel(Doc.Caption_Default, Doc.Alert_ScanFailed,
                Doc.Alert_ScanFailedAdapterDisabledSub,
                new DgBoxButtonViewModel(Doc.Button_Retry, DgBoxButtonType.Confirm, DgBoxButtonResult.NoResult),
                new DgBoxButtonViewModel(Doc.Button_SendLog, DgBoxButtonType.None, DgBoxButtonResult.Send),
                new DgBoxButtonViewModel(Doc.Button_Cancel, DgBoxButtonType.Abort, DgBoxButtonResult.Close)
            );
        }

        /// <summary>
        /// ssid is formatted into the caption rather than the message. For example, ssid "Office"
        /// fills the caption's {0} if Caption_ScanConnectionFailed has one. The buttons are Retry
        /// (Confirm, NoResult), Skip (Abort, Close) and ExcludeNetwork (None, Send), so Send comes
        /// last here.
        /// </summary>
        public static DgBoxViewModel GetScanConnectionFailedErrorViewModel(string ssid)
        {
            return new DgBoxViewModel(string.Format(Doc.Caption_ScanConnectionFailed, ssid),
                Doc.Alert_ScanConnectionFailed, null,
                new DgBoxButtonViewModel(Doc.Button_Retry, DgBoxButtonType.Confirm, DgBoxButtonResult.NoResult),
                new DgBoxButtonViewModel(Doc.Button_Skip, DgBoxButtonType.Abort, DgBoxButtonResult.Close),
                new DgBoxButtonViewModel(Doc.Button_ExcludeNetwork, DgBoxButtonType.None, DgBoxButtonResult.Send)
            );
        }

        /// <summary>
        /// ssid goes into the main message, followed by a fixed secondary text. The labels
        /// TryAgain, Skip and SkipAllTests are passed in that order.
        /// </summary>
        public static DgBoxViewModel GetScanHttpDownloadSpeedTestFailedErrorViewModel(string ssid)
        {
            return DgBoxCreator.ConfirmIgnoreAbort(Doc.Caption_Default,
                string.Format(Doc.Alert_HttpSpeedTestFailed, ssid), Doc.Alert_HttpSpeedTestFailedSub,
                Doc.Button_TryAgain, Doc.Button_Skip, Doc.Button_SkipAllTests);
        }

        /// <summary>
        /// Caption, message, secondary text and labels all match the download variant, so the two
        /// boxes look the same; they differ only in which method the caller uses.
        /// </summary>
        public static DgBoxViewModel GetScanHttpUploadSpeedTestFailedErrorViewModel(string ssid)
        {
            return DgBoxCreator.ConfirmIgnoreAbort(Doc.Caption_Default,
                string.Format(Doc.Alert_HttpSpeedTestFailed, ssid), Doc.Alert_HttpSpeedTestFailedSub,
                Doc.Button_TryAgain, Doc.Button_Skip, Doc.Button_SkipAllTests);
        }

        /// <summary>
        /// The message argument is passed as the secondary text without string.Format; only ssid is
        /// formatted into the main text. The TCP upload and both UDP methods below follow this
        /// pattern, each with its own main-message resource.
        /// </summary>
        public static DgBoxViewModel GetScanIperfTcpDownloadSpeedTestFailedErrorViewModel(string ssid, string message)
        {
            return DgBoxCreator.ConfirmIgnoreAbort(Doc.Caption_Default,
                string.Format(Doc.Alert_ScanIperfTcpDownloadSpeedTestFailed, ssid), message,
                Doc.Button_TryAgain, Doc.Button_Skip, Doc.Button_SkipAllTests);
        }

        public static DgBoxViewModel GetScanIperfTcpUploadSpeedTestFailedErrorViewModel(string ssid, string message)
        {
            return DgBoxCreator.ConfirmIgnoreAbort(Doc.Caption_Default,
                string.Format(Doc.Alert_ScanIperfTcpUploadSpeedTestFailed, ssid), message,
                Doc.Button_TryAgain, Doc.Button_Skip, Doc.Button_SkipAllTests);
        }

        public static DgBoxViewModel GetScanIperfUdpDownloadSpeedTestFailedErrorViewModel(string ssid, string message)
        {
            return DgBoxCreator.ConfirmIgnoreAbort(Doc.Caption_Default,
                string.Format(Doc.Alert_ScanIperfUdpDownloadSpeedTestFailed, ssid), message,
                Doc.Button_TryAgain, Doc.Button_Skip, Doc.Button_SkipAllTests);
        }

        public static DgBoxViewModel GetScanIperfUdpUploadSpeedTestFailedErrorViewModel(string ssid, string message)
        {
            return DgBoxCreator.ConfirmIgnoreAbort(Doc.Caption_Default,
                string.Format(Doc.Alert_ScanIperfUdpUploadSpeedTestFailed, ssid), message,
                Doc.Button_TryAgain, Doc.Button_Skip, Doc.Button_SkipAllTests);
        }

        /// <summary>
        /// Single-Ok info box with its own caption instead of Caption_Default.
        /// </summary>
        public static DgBoxViewModel GetActiveScanDisabledInfoViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_ActiveScanDisabled, Doc.Alert_ActiveScanDisabled,
                null, Doc.Button_Ok);
        }

        /// <summary>
        /// Three labels: Apply, Discard and Cancel in that order, with the text from
        /// Alert_CuttingHasChanges.
        /// </summary>
        public static DgBoxViewModel GetExitCuttingPromptViewModel()
        {
            return DgBoxCreator.ConfirmIgnoreAbort(Doc.Caption_Default,
                Doc.Alert_CuttingHasChanges, null,
                Doc.Button_Apply, Doc.Button_Discard, Doc.Button_Cancel);
        }

        public static DgBoxViewModel GetExportDataErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, Doc.Alert_DataExportingFailed,
                null, Doc.Button_Ok);
        }

        /// <summary>
        /// Shares Caption_IperfTest with the failure box below; only the message differs.
        /// </summary>
        public static DgBoxViewModel GetIperfTestInfoViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_IperfTest, Doc.Alert_IperfTestSucceed,
                null, Doc.Button_Ok);
        }

        /// <summary>
        /// error is formatted into Alert_IperfTestFailed. A null error formats as an empty string.
        /// </summary>
        public static DgBoxViewModel GetIperfTestErrorViewModel(string error)
        {
            return DgBoxCreator.Confirm(Doc.Caption_IperfTest, string.Format(Doc.Alert_IperfTestFailed, error),
                null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetImageSaveErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, Doc.Alert_ImageSavingFailed,
                null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetSurveyHeatmapsBlockedInfoViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, Doc.Alert_SurveyHeatmapsUncalculated,
                null, Doc.Button_Ok);
        }

        /// <summary>
        /// AddElementsToLayout is the first label and Proceed the second, with Caption_EmptyLayout
        /// in place of the default caption.
        /// </summary>
        public static DgBoxViewModel GetNoWallsInfoViewModel()
        {
            return DgBoxCreator.ConfirmIgnore(Doc.Caption_EmptyLayout,
                Doc.Alert_EmptyLayout, null,
                Doc.Button_AddElementsToLayout, Doc.Button_Proceed);
        }

        public static DgBoxViewModel GetUpdateMaterialsPromptViewModel()
        {
            return DgBoxCreator.ConfirmIgnore(Doc.Caption_UpdatesForMaterials,
                Doc.Alert_UpdatesForMaterials, null,
                Doc.Button_Update, Doc.Button_DontChange);
        }

        public static DgBoxViewModel GetMakeCustomAccessPointInfoViewModel()
        {
            return DgBoxCreator.ConfirmIgnore(Doc.Caption_MakeCustomAccessPoint,
                Doc.Alert_MakeCustomAccessPoint,
                null, Doc.Button_Continue, Doc.Button_Cancel);
        }

        /// <summary>
        /// name is formatted into the main message. The labels are Yes and Cancel rather than Yes
        /// and No.
        /// </summary>
        public static DgBoxViewModel GetSaveSameRouterModelPresetPromptViewModel(string name)
        {
            return DgBoxCreator.ConfirmIgnore(Doc.Caption_RouterPresetExists,
                string.Format(Doc.Alert_RouterPresetExists, name), null, Doc.Button_Yes, Doc.Button_Cancel);
        }

        /// <summary>
        /// Same layout as the other delete prompts: a fixed main message, with the preset name
        /// formatted into the secondary text.
        /// </summary>
        public static DgBoxViewModel GetDeleteRouterModelPresetPromptViewModel(string presetName)
        {
            return DgBoxCreator.ConfirmIgnore(Doc.Caption_Default, Doc.Alert_DeleteRouterPreset,
                string.Format(Doc.Alert_DeleteRouterPresetSub, presetName),
                Doc.Button_Yes, Doc.Button_No);
        }

        /// <summary>
        /// Mirrors the router preset deletion prompt, using the material preset resources instead.
        /// </summary>
        public static DgBoxViewModel GetDeleteWallMaterialPresetPromptViewModel(string presetName)
        {
            return DgBoxCreator.ConfirmIgnore(Doc.Caption_Default, Doc.Alert_DeleteMaterialPreset,
                string.Format(Doc.Alert_DeleteMaterialPresetSub, presetName),
                Doc.Button_Yes, Doc.Button_No);
        }

        public static DgBoxViewModel GetPredictiveHeatmapsBlockedInfoViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, Doc.Alert_PlanningHeatmapsUncalculated,
                null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetImportAntennaModelsErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default,
                Doc.Alert_ImportAntennaModelsError,
                null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetAntennaSaveErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, Doc.Alert_AntennaSavingFailed,
                null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetImportRouterPresetErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default,
                Doc.Alert_RouterPresetImportingFailed,
                null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetAntennaRemovingAlertViewModel()
        {
            return DgBoxCreator.ConfirmIgnore(Doc.Caption_Default, Doc.Alert_RemovingAntenna,
                null,
                Doc.Button_Yes, Doc.Button_No);
        }

        public static DgBoxViewModel GetImportAliasesCsvFormatErrorViewModel(int line, int position)
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default,
                Doc.Alert_AliasesImportFailed, string.Format(Doc.Alert_AliasesImportFailedCsvFormatSub, line, position),
                Doc.Button_Ok);
        }

        public static DgBoxViewModel GetImportAliasesErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, Doc.Alert_AliasesImportFailed,
                null, Doc.Button_Ok);
        }

        public static DgBoxViewModel GetExportAliasesErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, Doc.Alert_AliasesExportFailed,
                null, Doc.Button_Ok);
        }

        /// <summary>
        /// Single-Ok error with a fixed Alert_IllegalBssid text and no secondary line.
        /// </summary>
        public static DgBoxViewModel GetAliasBssidErrorViewModel()
        {
            return DgBoxCreator.Confirm(Doc.Caption_Default, Doc.Alert_IllegalBssid,
                null, Doc.Button_Ok);
        }
        
        /// <summary>
        /// Two-button prompt under Caption_ClearAliases, with Continue passed before Cancel.
        /// </summary>
        public static DgBoxViewModel GetForgetAliasesPromptViewModel()
        {
            return DgBoxCreator.ConfirmIgnore(Doc.Caption_ClearAliases,
                Doc.Alert_ClearAliases, null,
                Doc.Button_Continue, Doc.Button_Cancel);
        }
    }
}
