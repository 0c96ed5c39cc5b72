/*
 * Gives every user-interface text a single public static string, so controls and dialogs read Doc
 * fields rather than the resource class directly. Most fields copy one Langs member, reached
 * either through the static import or with an explicit Langs prefix. Others build their text once,
 * using string.Format, string interpolation, concatenation or HyperlinksFinder.Encode with Refs
 * targets. All field initializers run once, top to bottom, inside the type initializer, so a field
 * that reads another Doc field needs that field declared above it. Many results keep {0}-style
 * slots for callers to fill. The Promo region instead exposes get-only properties that read Langs
 * on each call.
 */
using BaseFramework.Controls;
using LorlaTo.Properties;

using static LorlaTo.Resources.Strings.Langs;

namespace LorlaTo.Resources.Strings
{
    /// <summary>
    /// A class containing texts for the user interface.
    /// All messages, labels, button names, etc. in the user interface should use these messages for localization.
    /// </summary>
    public static class Doc
    {
        #region Alerts

        /// <summary>
        /// Each field below is read from its resource once, when Doc is first touched, and keeps
        /// that text. Changing the resource culture afterwards does not update these fields. The
        /// fields are public and not readonly, so any code can overwrite them at run time.
        /// </summary>
        public static string Alert_ActivatingByLegacyKey
            = ALERT_OLD_VERSION_KEY_TITLE;

        /// <summary>
        /// Pairs with the title field above, and both read resources from the
        /// ALERT_OLD_VERSION_KEY_ group. Button_UpgradeWithDiscount takes its caption from that
        /// group too, so the alert and its button are edited in the same resource set.
        /// </summary>
        public static string Alert_ActivatingByLegacyKeySub
            = ALERT_OLD_VERSION_KEY_DESCTIPTION;

        /// <summary>
        /// msg022 arrives through the static import. Doc declares no member with that name, so the
        /// bare identifier already reaches Langs and needs no prefix.
        /// </summary>
        public static string Alert_ActivatingFailed
            = msg022;

        /// <summary>
        /// msg010 is copied as it stands, and Doc never reads it again. Later code sees this first
        /// value unless something assigns the public field directly.
        /// </summary>
        public static string Alert_ActivationConnectionFailed
            = msg010;

        /// <summary>
        /// The application name is filled into the resource format when the type initializes, so
        /// the stored text already contains the name.
        /// </summary>
        public static string Alert_ActivationGraceDayRemained
            = string.Format(MsgBox_Text_ActivationByKey_Reactivate_1, App_Name);

        /// <summary>
        /// Built the same way as the one-day text above, but from a different resource.
        /// string.Format gets one argument here, so a resource text holding {1} or higher would
        /// throw FormatException. Because that happens inside the type initializer, every later
        /// access to Doc would then fail with TypeInitializationException.
        /// </summary>
        public static string Alert_ActivationGraceWeekRemained
            = string.Format(MsgBox_Text_ActivationByKey_Reactivate_7, App_Name);

        /// <summary>
        /// A fixed English text that is not localized. {0} is left for the caller to fill in with
        /// string.Format.
        /// </summary>
        public static string Alert_ActivationKeyInfo
            = "Info:\r\n{0}";

        /// <summary>
        /// Both message parts are filled into the resource format here, so the stored text needs no
        /// further formatting.
        /// </summary>
        public static string Alert_ActivationLimitExceeded
            = string.Format(MsgBox_Text_ActivationByKey_MaxHids, msg015, msg024);

        /// <summary>
        /// A plain copy of msg027 that leaves no slot open. Any placeholder the resource itself
        /// contains reaches the caller unfilled.
        /// </summary>
        public static string Alert_ActivationNeeded
            = msg027;

        /// <summary>
        /// msg028 comes through the static import. Since no Doc field has that name, there is no
        /// risk of the identifier binding back to this class.
        /// </summary>
        public static string Alert_ActivationRequestSavingFailed
            = msg028;

        /// <summary>
        /// The Langs prefix is needed because Doc declares a field with the same name. Without it
        /// the name binds to this field itself, and the field would be assigned its own still-null
        /// value.
        /// </summary>
        public static string Alert_ActivationSubExpired
            = Langs.Alert_ActivationSubExpired;

        /// <summary>
        /// The same name clash as Alert_ActivationSubExpired. If the prefix were dropped, this
        /// would still compile: the initializer would then read this field itself while it is still
        /// null, and the field would stay null instead of taking the resource text.
        /// </summary>
        public static string Alert_ActivationSubNotStarted
            = Langs.Alert_ActivationSubNotStarted;

        /// <summary>
        /// Prefixed for the same self-name reason. Together with the paused and not-started
        /// entries, it pairs with the Caption_ActivationSub fields in the Windows region, which are
        /// prefixed in the same way.
        /// </summary>
        public static string Alert_ActivationSubPastDue
            = Langs.Alert_ActivationSubPastDue;

        /// <summary>
        /// Like the other three subscription alerts, this reads a Langs member of the same name.
        /// The four alerts and their four captions must therefore stay named alike on both sides.
        /// </summary>
        public static string Alert_ActivationSubPaused
            = Langs.Alert_ActivationSubPaused;

        /// <summary>
        /// This is the message half of the active-scan-disabled alert. Caption_ActiveScanDisabled
        /// reads the matching _TITLE resource, so each half can be translated separately.
        /// </summary>
        public static string Alert_ActiveScanDisabled
            = ACTIVE_SCAN_DISABLED_ALERT_MESSAGE;

        /// <summary>
        /// The export-failure text for aliases. The import counterpart below reads a separate
        /// MsgBox_Text resource, so the two messages can differ.
        /// </summary>
        public static string Alert_AliasesExportFailed
            = MsgBox_Text_AliasExportFail;

        public static string Alert_AliasesImportFailed
            = MsgBox_Text_AliasImportFail;

        /// <summary>
        /// A sub-text shown with the import failure. It reads a DgBox resource, not a MsgBox one,
        /// which means it belongs to a different resource group from the line above.
        /// </summary>
        public static string Alert_AliasesImportFailedCsvFormatSub
            = DgBox_ImportAliasesCsvFormatError_Explanation;

        /// <summary>
        /// Langs is written out for the same reason as above: a bare name would resolve to this Doc
        /// field, not to the resource.
        /// </summary>
        public static string Alert_AlignLevelsChange
            = Langs.Alert_AlignLevelsChange;

        /// <summary>
        /// Prefixed because Doc declares a field with the same name. The same holds for the
        /// router-height and zone-height alerts that follow.
        /// </summary>
        public static string Alert_AntennaSavingFailed
            = Langs.Alert_AntennaSavingFailed;

        public static string Alert_ChangeRouterHeight
            = Langs.Alert_ChangeRouterHeight;

        public static string Alert_ChangeZoneHeight
            = Langs.Alert_ChangeZoneHeight;

        /// <summary>
        /// The description half of the sample-project alert. Caption_ChangesForSampleProject reads
        /// the _TITLE resource of the same group.
        /// </summary>
        public static string Alert_ChangesForSampleProject
            = SAMPLE_CHANGE_ALERT_DESCRIPTION;

        /// <summary>
        /// Encode receives the message format and one (target, display text) pair. The display text
        /// is a fixed string, not a localized one.
        /// </summary>
        public static string Alert_CheckingDigitalSignatureFailed
            = HyperlinksFinder.Encode(Alert_Error_DigitalSignatureNotFoundFormat,
                (Refs.HomePage, "www.vendor.example"));

        /// <summary>
        /// msg018 is reached through the static import and copied unchanged. Any slots inside it
        /// stay for the caller.
        /// </summary>
        public static string Alert_CheckingLocalTimeFailed
            = msg018;

        /// <summary>
        /// An update-package hash failure reuses the resource named for the digital-signature error
        /// of the update check. Changing that resource alters this alert as well.
        /// </summary>
        public static string Alert_CheckingUpdatePackageHashCodeFailed
            = MsgBox_Text_CheckForUpdatesDigitalSignatureError;

        /// <summary>
        /// Pairs with Caption_ClearAliases and with Button_ForgetAll. Each of the three reads its
        /// own resource, so they can be reworded independently.
        /// </summary>
        public static string Alert_ClearAliases
            = FORGET_ALL_ALIAS_WARNING_MESSAGE;

        /// <summary>
        /// The crop-area close prompt. Button_Discard reads the discard-button resource from the
        /// same CLOSE_CROP_AREA group.
        /// </summary>
        public static string Alert_CuttingHasChanges
            = CLOSE_CROP_AREA_ALERT_TITLE;

        /// <summary>
        /// This name comes through the static import of Langs. No Doc field has this name, so no
        /// prefix is needed here.
        /// </summary>
        public static string Alert_DataExportingFailed
            = Alert_Error_ExportingFailed;

        /// <summary>
        /// The building delete prompt and its sub-text both need the Langs prefix, since Doc
        /// declares fields with the same names.
        /// </summary>
        public static string Alert_DeleteBuilding
            = Langs.Alert_DeleteBuilding;

        public static string Alert_DeleteBuildingSub
            = Langs.Alert_DeleteBuildingSub;

        /// <summary>
        /// The floor delete prompt follows the building pattern: a prefixed title, then a prefixed
        /// sub-text.
        /// </summary>
        public static string Alert_DeleteFloor
            = Langs.Alert_DeleteFloor;

        public static string Alert_DeleteFloorSub
            = Langs.Alert_DeleteFloorSub;

        /// <summary>
        /// The material-preset delete title reads an ALERT_ resource, while its sub-text below
        /// reads a DgBox explanation. The pair spans two resource groups.
        /// </summary>
        public static string Alert_DeleteMaterialPreset
            = ALERT_MATERIAL_REMOVE_PRESET_TITLE;

        public static string Alert_DeleteMaterialPresetSub
            = DgBox_DeleteWallMaterialPresetPrompt_Explanation;

        /// <summary>
        /// The project delete text. Caption_DeleteProject reads the matching MsgBox_Caption
        /// resource.
        /// </summary>
        public static string Alert_DeleteProject
            = MsgBox_Text_RemoveProjectCards;

        /// <summary>
        /// The router-preset delete title. The sub-text that follows reads a _TEMPLATE_WIN resource
        /// and is copied unfilled, so any slot in it is filled by the caller.
        /// </summary>
        public static string Alert_DeleteRouterPreset
            = ALERT_REMOVE_PRESET_TITLE;

        public static string Alert_DeleteRouterPresetSub
            = ALERT_REMOVE_PRESET_INFO_TEMPLATE_WIN;

        /// <summary>
        /// The snapshot delete prompt and its description come from two separate MsgBox_Text
        /// resources.
        /// </summary>
        public static string Alert_DeleteSnapshot
            = MsgBox_Text_RemoveSnapshot;

        public static string Alert_DeleteSnapshotSub
            = MsgBox_Text_RemoveSnapshotDescription;

        /// <summary>
        /// The alert for deleting an antenna that is in use, with title and description below.
        /// Button_RemoveUsedAntenna supplies the confirm caption.
        /// </summary>
        public static string Alert_DeleteUsedAntenna
            = REMOVE_USED_ANTENNA_ALERT_TITLE;

        public static string Alert_DeleteUsedAntennaSub
            = REMOVE_USED_ANTENNA_ALERT_DESCRIPTION;

        /// <summary>
        /// The zone delete prompt mirrors the snapshot pair: a MsgBox_Text title and a separate
        /// description resource.
        /// </summary>
        public static string Alert_DeleteZone
            = MsgBox_Text_RemoveZone;

        public static string Alert_DeleteZoneSub
            = MsgBox_Text_RemoveZoneDescription;

        /// <summary>
        /// Prefixed because Doc declares a field with the same name. This text is separate from the
        /// single-zone delete prompt above.
        /// </summary>
        public static string Alert_DeleteZonesMore
            = Langs.Alert_DeleteZonesMore;

        /// <summary>
        /// Part of the no-walls alert group, with Caption_EmptyLayout, Button_AddElementsToLayout
        /// and Button_Proceed. All four read NO_WALLS_ALERT_ resources.
        /// </summary>
        public static string Alert_EmptyLayout
            = NO_WALLS_ALERT_DESCRIPTION;

        public static string Alert_ExitFloorCutouts
            = Langs.Alert_ExitFloorCutouts;

        /// <summary>
        /// This field and the sub-text below read the WLAN access-denied DgBox group.
        /// Button_GoToSettings and Button_IHaveGrantedAccess supply that dialog's two buttons from
        /// the same group.
        /// </summary>
        public static string Alert_GeolocationDisabled
            = DgBox_WlanAccessDeniedError_Message;

        public static string Alert_GeolocationDisabledSub
            = DgBox_WlanAccessDeniedError_Explanation;

        /// <summary>
        /// Prefixed for the self-name reason. The merge-zones-blocked info further down is built
        /// the same way.
        /// </summary>
        public static string Alert_HeatmapsForBuildingBlockedInfo
            = Langs.Alert_HeatmapsForBuildingBlockedInfo;

        /// <summary>
        /// The HTTP speed-test failure reuses a REDIRECT message resource, with the REDIRECT info
        /// text as its sub-line.
        /// </summary>
        public static string Alert_HttpSpeedTestFailed
            = REDIRECT_MESSAGE_STR_WIN;

        public static string Alert_HttpSpeedTestFailedSub
            = REDIRECT_INFO_TEXT;

        /// <summary>
        /// The doubled braces keep a literal "{0}" placeholder. Example: a resource text T becomes
        /// "T\r\n[{0}]", and the caller formats the error detail into the brackets.
        /// </summary>
        public static string Alert_HttpTestFailed
            = $"{MsgBox_Text_IperfTestFailedFormat}\r\n[{{0}}]";

        /// <summary>
        /// Alert_IperfTestSucceed reads the same resource. A single edit changes the success text
        /// for both test kinds.
        /// </summary>
        public static string Alert_HttpTestSucceeded
            = IPERF_TEST_SETTINGS_ALERT_TEST_DONE_OK;

        /// <summary>
        /// An invalid BSSID shows the general value-invalid-or-exists message. That resource is not
        /// specific to BSSIDs.
        /// </summary>
        public static string Alert_IllegalBssid
            = MsgBox_Text_ValueInvalidOrExists;

        /// <summary>
        /// Text_ImageAspectRatioTooHigh copies the same message resource.
        /// Caption_ImageAspectRatioTooHigh reads the _TITLE resource of that group.
        /// </summary>
        public static string Alert_ImageAspectRatioTooHigh
            = ASPECT_RATIO_IMAGE_ALERT_MESSAGE;

        /// <summary>
        /// The image open and save failures each read their own MsgBox_Text resource.
        /// </summary>
        public static string Alert_ImageOpeningFailed
            = MsgBox_Text_OpeningImageFileError;

        public static string Alert_ImageSavingFailed
            = MsgBox_Text_SavingImageError;

        /// <summary>
        /// The small-image message. Caption_ImageTooSmall reads the matching _TITLE resource.
        /// </summary>
        public static string Alert_ImageTooSmall
            = SMALL_IMAGE_ALERT_MESSAGE;

        /// <summary>
        /// The import error for antenna models. The router-preset import error further down reads a
        /// different IMPORT_ resource.
        /// </summary>
        public static string Alert_ImportAntennaModelsError
            = IMPORT_ANTENNA_ERROR;

        /// <summary>
        /// Built exactly like Alert_HttpTestFailed, so both alerts show identical text.
        /// </summary>
        public static string Alert_IperfTestFailed
            = $"{MsgBox_Text_IperfTestFailedFormat}\r\n[{{0}}]";

        /// <summary>
        /// Shares its resource with Alert_HttpTestSucceeded.
        /// </summary>
        public static string Alert_IperfTestSucceed
            = IPERF_TEST_SETTINGS_ALERT_TEST_DONE_OK;

        /// <summary>
        /// The license-over message. Caption_LicenseOver reads the matching _TITLE resource.
        /// </summary>
        public static string Alert_LicenseOver
            = LICENCE_OVER_ALERT_MESSAGE;

        /// <summary>
        /// Copied as a template, with nothing filled in. Caption_MakeCustomAccessPoint reads the
        /// related non-INFO template.
        /// </summary>
        public static string Alert_MakeCustomAccessPoint
            = ALERT_MODEL_TO_CUSTOM_INFO_TEMPLATE;

        /// <summary>
        /// Prefixed for the self-name reason, like the heatmaps-for-building info above.
        /// </summary>
        public static string Alert_MergeZonesInBuildingBlockedInfo
            = Langs.Alert_MergeZonesInBuildingBlockedInfo;

        /// <summary>
        /// The name-exists alert reuses an App_Text error resource. Its wording is shared with
        /// every other place that reads that resource.
        /// </summary>
        public static string Alert_NameExists
            = App_Text_NameAlreadyExistsError;

        /// <summary>
        /// Passing "{0}" as the first argument writes the placeholder back into the result, so it
        /// survives for a later string.Format. Only slot {1} is filled now, with App_Name. Example:
        /// "{0} ... {1}" becomes "{0} ... &lt;app name&gt;".
        /// </summary>
        public static string Alert_NoUpdates
            = string.Format(MsgBox_Text_NoUpdatesFormat, "{0}", App_Name);

        /// <summary>
        /// The planning heatmap message. Alert_SurveyHeatmapsUncalculated reads the SURVEY_
        /// counterpart, so each mode has its own text.
        /// </summary>
        public static string Alert_PlanningHeatmapsUncalculated
            = PLANING_CANT_CALCULATE_ALERT_MESSAGE;

        public static string Alert_ProjectDuplicatingFailed
            = MsgBox_Text_DuplicatingProjectError;

        public static string Alert_ProjectExportingFailed
            = MsgBox_Text_ExportingProjectError;

        public static string Alert_ProjectHasChanges
            = MsgBox_Text_SaveChanges;

        /// <summary>
        /// The loading failure reads the Predictive_ "from cards" resource. The same text therefore
        /// appears for every project load that uses this alert.
        /// </summary>
        public static string Alert_ProjectLoadingFailed
            = Predictive_Alert_Error_OpeningProjectFailed_FromCards;

        public static string Alert_ProjectSavingFailed
            = MsgBox_Text_SavingProjectError;

        /// <summary>
        /// The antenna removal title. The rename pair below has both a title and a description.
        /// </summary>
        public static string Alert_RemovingAntenna
            = REMOVE_ANTENNA_ALERT_TITLE;

        public static string Alert_RenameUsedAntenna
            = RENAME_USED_ANTENNA_ALERT_TITLE;

        public static string Alert_RenameUsedAntennaSub
            = RENAME_USED_ANTENNA_ALERT_DESCRIPTION;

        /// <summary>
        /// Report generation failures show the general export error resource.
        /// </summary>
        public static string Alert_ReportGeneratingFailed
            = MsgBox_Text_ExportGeneralError;

        public static string Alert_ResetAlignLevels
            = Langs.Alert_ResetAlignLevels;

        /// <summary>
        /// The restore prompt. Caption_RestoreProject reads the _CAPTION resource of the same
        /// group, and Button_Restore reads a separate button resource.
        /// </summary>
        public static string Alert_RestoreProject
            = RESTORE_AUTOSAVE_ALERT_DESCRIPTION;

        /// <summary>
        /// A _TEMPLATE_WIN resource that is copied unfilled. Caption_RouterPresetExists supplies
        /// the warning title.
        /// </summary>
        public static string Alert_RouterPresetExists
            = ALERT_SAME_SETTINGS_PRESET_INFO_TEMPLATE_WIN;

        public static string Alert_RouterPresetImportingFailed
            = IMPORT_AP_PRESET_ERROR;

        /// <summary>
        /// The text for refusing to delete the sample project comes from an AppMessageBox resource.
        /// </summary>
        public static string Alert_SampleProjectDeletingDisabled
            = AppMessageBox_Text_DeleteSampleProject;

        /// <summary>
        /// Part of the active-scan connect-error group, with Caption_ScanConnectionFailed and
        /// Button_Retry.
        /// </summary>
        public static string Alert_ScanConnectionFailed
            = DgBox_ActiveScanConnectError_Message;

        public static string Alert_ScanFailed
            = MsgBox_Text_ScanFailed;

        /// <summary>
        /// Shares its resource with Text_AdapterDisabled. The adapter-not-found and
        /// service-disabled sub-texts below are likewise shared with Text_AdapterNotFound and
        /// Text_ServiceDisabled.
        /// </summary>
        public static string Alert_ScanFailedAdapterDisabledSub
            = Discover_Text_EmptyStateByErrorReasonAdapterDisabled;

        public static string Alert_ScanFailedAdapterNotFoundSub
            = Discover_Text_EmptyStateByErrorAdapterUnavailableReason;

        /// <summary>
        /// Langs.Main_MenuItem_AdapterNotFound also feeds MenuItem_NoAdaptersFound and
        /// Text_NoAdaptersFound. The prefix is optional here, because Doc has no member with that
        /// name.
        /// </summary>
        public static string Alert_ScanFailedNoAdaptersFoundSub
            = Langs.Main_MenuItem_AdapterNotFound;

        public static string Alert_ScanFailedServiceDisabledSub
            = Discover_Text_EmptyStateByErrorReasonServiceDisabled;

        /// <summary>
        /// The test name goes into slot {0}, and "{0}" is written back into slot {1}. The result
        /// has a single {0} left for the error detail. The three entries below follow the same
        /// pattern.
        /// </summary>
        public static string Alert_ScanIperfTcpDownloadSpeedTestFailed
            = string.Format(IPERF_ERR_MESSAGE_STR_WIN, IPERF_TCP_DOWN_NAME, "{0}");

        /// <summary>
        /// The same two-argument Format as the TCP download entry, with only the test name changed.
        /// If the resource held {2}, type initialization would fail with FormatException.
        /// </summary>
        public static string Alert_ScanIperfTcpUploadSpeedTestFailed
            = string.Format(IPERF_ERR_MESSAGE_STR_WIN, IPERF_TCP_UP_NAME, "{0}");

        public static string Alert_ScanIperfUdpDownloadSpeedTestFailed
            = string.Format(IPERF_ERR_MESSAGE_STR_WIN, IPERF_UDP_DOWN_NAME, "{0}");

        public static string Alert_ScanIperfUdpUploadSpeedTestFailed
            = string.Format(IPERF_ERR_MESSAGE_STR_WIN, IPERF_UDP_UP_NAME, "{0}");

        /// <summary>
        /// Prefixed for the self-name reason. It pairs with Caption_SeparateBuilding and
        /// MenuItem_SeparateBuilding, which are also read from Langs under the same names.
        /// </summary>
        public static string Alert_SeparateBuilding
            = Langs.Alert_SeparateBuilding;

        /// <summary>
        /// The survey counterpart of Alert_PlanningHeatmapsUncalculated.
        /// </summary>
        public static string Alert_SurveyHeatmapsUncalculated
            = SURVEY_CANT_CALCULATE_ALERT_MESSAGE;

        public static string Alert_UnsupportedProjectFormat
            = UNSUPPORTED_PROJECT_FILE;

        /// <summary>
        /// The unsupported-version message. Caption_UnsupportedProjectVersion reads the _TITLE
        /// resource of that group.
        /// </summary>
        public static string Alert_UnsupportedProjectVersion
            = UNSUPPORTED_VERSION_ALERT_MESSAGE;

        /// <summary>
        /// The package download failure and the ready-to-install text each read their own
        /// MsgBox_Text resource.
        /// </summary>
        public static string Alert_UpdatePackageDownloadingFailed
            = MsgBox_Text_PackageDownloadFailed;

        public static string Alert_UpdatePackageReadyToInstall
            = MsgBox_Text_PackageReady;

        /// <summary>
        /// The wall-materials update group also supplies Caption_UpdatesForMaterials and
        /// Button_DontChange.
        /// </summary>
        public static string Alert_UpdatesForMaterials
            = Predictive_Message_UpdatedWallMaterialsFile;

        /// <summary>
        /// The updating-disabled text reads a resource tied to debug mode. Alert_UpdatingFailed
        /// reads the general check-for-updates error resource.
        /// </summary>
        public static string Alert_UpdatingDisabled
            = MsgBox_Text_DebugModeUpdateDisabled;

        public static string Alert_UpdatingFailed
            = MsgBox_Text_CheckForUpdatesGeneralError;

        /// <summary>
        /// Pairs with Caption_ZoneHasChanges. Both read AppMessageBox resources for the unsaved
        /// first zone.
        /// </summary>
        public static string Alert_ZoneHasChanges
            = AppMessageBox_Text_UnsavedFirstZone;

        #endregion

        #region Buttons

        /// <summary>
        /// The Buttons region maps control captions to existing resources. Several captions share
        /// one resource, so editing that resource changes every button that uses it.
        /// </summary>
        public static string Button_Activate
            = ACTIVATION_WINDOW_ACTIVATE_BUTTON_TITLE;

        /// <summary>
        /// Prefixed because Doc declares a field with the same name. Its Sub companion below needs
        /// the prefix too.
        /// </summary>
        public static string Button_AddBuilding
            = Langs.Button_AddBuilding;

        public static string Button_AddBuildingSub
            = Langs.Button_AddBuildingSub;

        /// <summary>
        /// Shares the NO_WALLS_ALERT group with Alert_EmptyLayout and Button_Proceed.
        /// </summary>
        public static string Button_AddElementsToLayout
            = NO_WALLS_ALERT_BUTTON_ADD_WALLS;

        public static string Button_AddImage
            = App_Button_AddImage;

        /// <summary>
        /// Prefixed for the self-name reason. The zone pair that follows works the same way.
        /// </summary>
        public static string Button_AddLevel
            = Langs.Button_AddLevel;

        public static string Button_AddRouter
            = Predictive_Button_AddRouter;

        public static string Button_AddZone
            = Langs.Button_AddZone;

        public static string Button_AddZoneSub
            = Langs.Button_AddZoneSub;

        public static string Button_AlignmentMode
            = Langs.Button_AlignmentMode;

        /// <summary>
        /// Each apply caption reads its own resource: the crop-area one here, and the
        /// router-settings one below.
        /// </summary>
        public static string Button_Apply
            = CROP_AREA_APPLY_BUTTON_TITLE;

        public static string Button_ApplyChanges
            = ROUTER_SETTINGS_BUTTON_APPLY_CHANGES_TITLE;

        /// <summary>
        /// The fully qualified name reaches the same Langs resource as the imported short names.
        /// </summary>
        public static string Button_ApplyDataScaleToAllVisualizations
            = Resources.Strings.Langs.HeatmapSettings_ApplyToAll;

        /// <summary>
        /// The back caption from the App_Button group. The next two back captions come from router
        /// and planning resources.
        /// </summary>
        public static string Button_Back
            = App_Button_Back;

        public static string Button_BackToBands
            = ROUTER_SETTINGS_ANTENNA_CHOSE_BACK_BUTTON_TITLE;

        public static string Button_BackToModels
            = PLANNING_EDIT_AP_BUTTON_CHANGE_MODEL;

        /// <summary>
        /// This reuses the resource that also backs Text_Projects.
        /// </summary>
        public static string Button_BackToProjects
            = NUM_PROJECTS_MENU_TITLE_PART;

        /// <summary>
        /// The generic cancel caption reads a Reporter resource. Its wording is therefore shared
        /// with the report window buttons.
        /// </summary>
        public static string Button_Cancel
            = Reporter_Button_Cancel;

        public static string Button_Change
            = CHANGE_ANTENNA_BUTTON_TITLE;

        /// <summary>
        /// MenuItem_Close reads the same file-close resource.
        /// </summary>
        public static string Button_Close
            = App_MenuItem_FileClose;

        /// <summary>
        /// ToolTip_Configurate reads the same resource, so the button and its tooltip always match.
        /// </summary>
        public static string Button_Configurate
            = ACTIVE_SCAN_CONFIGURE_BUTTON_TITLE;

        public static string Button_Confirm
            = CONFIRM_BUTTON_TITLE;

        public static string Button_Continue
            = CONTINUE_BUTTON_TITLE_STR;

        /// <summary>
        /// ToolTip_ContinuePlanning shares this resource.
        /// </summary>
        public static string Button_ContinuePlanning
            = Predictive_Button_Continue;

        /// <summary>
        /// The copy-to-clipboard caption comes from a DISCOVER_ tabular-data resource.
        /// </summary>
        public static string Button_CopyToClipboard
            = DISCOVER_TABULAR_DATA_COPY_CLIPBOARD;

        /// <summary>
        /// Prefixed for the self-name reason, as are the building and zone create buttons around
        /// it.
        /// </summary>
        public static string Button_Create
            = Langs.Button_Create;

        public static string Button_CreateBuilding
            = Langs.Button_CreateBuilding;

        public static string Button_CreateProject
            = NEW_SURVEY_START_SCREEN_ITEM_STR;

        public static string Button_CreateZone
            = Langs.Button_CreateZone;

        /// <summary>
        /// The generic delete caption reads the resource of the discover filter delete button.
        /// </summary>
        public static string Button_Delete
            = DISCOVER_FILTER_BUTTON_DELETE_TITLE;

        public static string Button_Discard
            = CLOSE_CROP_AREA_DISCARD_ALERT_BUTTON_TITLE;

        public static string Button_DontChange
            = Predictive_Message_UpdatedWallMaterialsFileButtonDontChange;

        /// <summary>
        /// Written with the full namespace path. It reads the same resource as
        /// MenuItem_EditFloorPlan, which uses the bare imported name.
        /// </summary>
        public static string Button_EditFloorPlan
            = Resources.Strings.Langs.EDIT_ZONE_BUTTON_TITLE;

        public static string Button_EditSnapshot
            = Planning_Button_EditSnapshot;

        /// <summary>
        /// The activation-code caption reads a PROMO_ button resource.
        /// </summary>
        public static string Button_EnterActivationCode
            = PROMO_BUTTON_ENTER_CODE_TITLE;

        public static string Button_ExcludeNetwork
            = EXCLUDE_NETWORK_BUTTON_STR;

        public static string Button_Explore
            = Langs.Button_Explore;

        /// <summary>
        /// Caption_Export reuses this button resource, so the export window title follows the
        /// button text.
        /// </summary>
        public static string Button_Export
            = App_Button_Export;

        /// <summary>
        /// MenuItem_ExportProject reads the same setup-export resource.
        /// </summary>
        public static string Button_ExportDots
            = BUTTON_EXPORT_SETUP_EXPORT_TITLE;

        public static string Button_ExportReport
            = BUTTON_EXPORT_REPORT_TITLE;

        public static string Button_ForgetAll
            = PREFS_ALIASES_FORGET_BUTTON_TITLE;

        /// <summary>
        /// The two WLAN access-denied dialog buttons come from the DgBox group that also holds
        /// Alert_GeolocationDisabled.
        /// </summary>
        public static string Button_GoToSettings
            = DgBox_WlanAccessDeniedError_OpenSettings;

        /// <summary>
        /// MenuItem_GoToHeatmaps shares this toolbar resource.
        /// </summary>
        public static string Button_Heatmaps
            = BUILD_HEATMAP_TOOLBAR_BUTTON_TITLE;

        public static string Button_IHaveGrantedAccess
            = DgBox_WlanAccessDeniedError_Confirm;

        /// <summary>
        /// The import caption reads the aliases-import resource. It is used for every button bound
        /// to Button_Import.
        /// </summary>
        public static string Button_Import
            = PREFS_ALIASES_IMPORT_BUTTON_TITLE;

        public static string Button_Info
            = MORE_INFO_BUTTON_TITLE;

        /// <summary>
        /// Prefixed for the self-name reason.
        /// </summary>
        public static string Button_KeepLimited
            = Langs.Button_KeepLimited;

        /// <summary>
        /// The prefix is optional: Doc has no msg006 member. Text_ActivationOfflineDescription uses
        /// the bare name and reaches the same resource.
        /// </summary>
        public static string Button_LoadFile
            = Langs.msg006;

        public static string Button_MergeProjects
            = MERGE_PROJECTS_BUTTON_TITLE_WIN;

        /// <summary>
        /// Doc has no SnapshotCombination_Button_Merge member, so the prefix only makes the source
        /// explicit. The same applies to the two Activation_Button fields below.
        /// </summary>
        public static string Button_MergeSnapshots
            = Langs.SnapshotCombination_Button_Merge;

        public static string Button_Next
            = App_Button_Next;

        public static string Button_No
            = AppMessage_Button_No;

        /// <summary>
        /// Button_UseSuggested is the other button of the same name-already-exists DgBox group.
        /// </summary>
        public static string Button_NoThanks
            = DgBox_NameAlreadyExistsError_Ignore;

        public static string Button_NotNow
            = NOT_NOW_BUTTON_TITLE;

        /// <summary>
        /// msg003 needs no prefix either. Doc has no member by that name.
        /// </summary>
        public static string Button_OfflineActivation
            = Langs.msg003;

        public static string Button_Ok
            = OK_BUTTON_TITLE;

        /// <summary>
        /// The preparing and sending captions both come from the Reporter_Button group, next to
        /// Button_SendReport.
        /// </summary>
        public static string Button_PreparingReport
            = Reporter_Button_PreparingToPost;

        public static string Button_Previous
            = Survey_Button_Previous;

        public static string Button_Proceed
            = NO_WALLS_ALERT_BUTTON_PROCEED;

        /// <summary>
        /// This uses the full path to the prefixed Langs member. Because Doc declares
        /// Button_RaiseHeight itself, a bare name here would refer to this very field.
        /// </summary>
        public static string Button_RaiseHeight
            = Resources.Strings.Langs.Button_RaiseHeight;

        /// <summary>
        /// Button_Remove and Button_RemoveUsedAntenna read the same resource.
        /// </summary>
        public static string Button_Remove
            = REMOVE_SURVEY_ALERT_BUTTON_STR;

        public static string Button_RemoveUsedAntenna
            = REMOVE_SURVEY_ALERT_BUTTON_STR;

        /// <summary>
        /// MenuItem_Rename reads the same resource, so renaming an antenna in use and the general
        /// rename item read alike.
        /// </summary>
        public static string Button_RenameUsedAntenna
            = MENU_ITEM_RENAME_TITLE;

        public static string Button_ReplaceExisting
            = ALERT_NAME_IS_TAKEN_REPLACE_BUTTON;

        public static string Button_Reset
            = Predictive_Button_ResetEditingLayout;

        /// <summary>
        /// Button_ResetActivations and Button_Upgrade read Activation_ resources through the Langs
        /// prefix.
        /// </summary>
        public static string Button_ResetActivations
            = Langs.Activation_Button_ResetActivations;

        public static string Button_ResetToDefaults
            = Pref_Button_ActiveScanReset;

        public static string Button_Restore
            = RESTORE_ALERT_BUTTON_STR;

        /// <summary>
        /// MenuItem_ResumeScan reads the same Survey_Button_EditSnapshot resource.
        /// </summary>
        public static string Button_ResumeScanning
            = Survey_Button_EditSnapshot;

        /// <summary>
        /// The retry caption is the confirm button of the active-scan connect-error group.
        /// </summary>
        public static string Button_Retry
            = DgBox_ActiveScanConnectError_Confirm;

        /// <summary>
        /// MenuItem_RouterWindowAddToMap shares this resource.
        /// </summary>
        public static string Button_RouterWindowAddToMap
            = ROUTER_SETTINGS_BUTTON_ADD_ROUTER_TITLE;

        /// <summary>
        /// The same resource backs MenuItem_FileSave.
        /// </summary>
        public static string Button_Save
            = msg019;

        /// <summary>
        /// ToolTip_SavePresetEnabled reads the same save-as-template resource.
        /// </summary>
        public static string Button_SaveCustomModel
            = PLANNING_EDIT_AP_BUTTON_SAVE_AS_TEMPLATE;

        /// <summary>
        /// msg020 comes through the static import. Button_Save just above reads msg019.
        /// </summary>
        public static string Button_SaveInfo
            = msg020;

        public static string Button_SavePreset
            = NEW_MATERIAL_PRESET_CREATE_BUTTON_TITLE;

        public static string Button_Select
            = SELECT_BUTTON_TITLE;

        /// <summary>
        /// The send-log caption is the feedback button of the scan-error DgBox group.
        /// </summary>
        public static string Button_SendLog
            = DgBox_ScanError_SendFeedback;

        public static string Button_SendReport
            = Reporter_Button_Post;

        public static string Button_SendingReport
            = Reporter_Button_PostingToServer;

        /// <summary>
        /// The set-height and show-backup-folder captions use the full path, because Doc declares
        /// fields with those names.
        /// </summary>
        public static string Button_SetHeight
            = Resources.Strings.Langs.Button_SetHeight;

        public static string Button_ShowBackupFolder
            = Resources.Strings.Langs.Button_ShowBackupFolder;

        public static string Button_Skip
            = SKIP_BUTTON_STR;

        public static string Button_SkipAllTests
            = SKIP_ALL_TESTS_BUTTON_STR;

        /// <summary>
        /// The three update captions read Upd_Button resources. Caption_Updates reads Upd_Caption
        /// from the same group.
        /// </summary>
        public static string Button_SkipUpdate
            = Upd_Button_Skip;

        public static string Button_Start
            = WELCOME_WINDOW_BUTTON_START_TITLE;

        public static string Button_StartScan
            = Survey_Button_StartScan;

        public static string Button_TestConnection
            = Pref_Button_IperfConnectionTest;

        /// <summary>
        /// msg002 is reached through the static import.
        /// </summary>
        public static string Button_TryAgain
            = msg002;

        public static string Button_Update
            = UPDATE_BUTTON_TITLE;

        public static string Button_UpdateLater
            = Upd_Button_Later;

        public static string Button_UpdateNow
            = Upd_Button_Update;

        public static string Button_Upgrade
            = Langs.Activation_Button_Upgrade;

        /// <summary>
        /// The enterprise upgrade reads a LicenceWindow resource, while Button_UpgradeToPro below
        /// goes through the Langs prefix.
        /// </summary>
        public static string Button_UpgradeToEnterprise
            = LicenceWindow_Enterprise_Upgrade_Button;

        public static string Button_UpgradeToPro
            = Langs.Button_UpgradeToPro;

        /// <summary>
        /// Shares the ALERT_OLD_VERSION_KEY group with Alert_ActivatingByLegacyKey.
        /// </summary>
        public static string Button_UpgradeWithDiscount
            = ALERT_OLD_VERSION_KEY_BUTTON_UPGRADE;

        public static string Button_UseSuggested
            = DgBox_NameAlreadyExistsError_Confirm;

        /// <summary>
        /// Button_VisitSite is plain text. Any link target for it is supplied elsewhere, not here.
        /// </summary>
        public static string Button_VisitSite
            = ABOUT_VISIT_SITE_BUTTON_TITLE;

        public static string Button_WorkWithCutouts
            = Langs.Button_WorkWithCutouts;

        /// <summary>
        /// Yes and No both read AppMessage_Button resources.
        /// </summary>
        public static string Button_Yes
            = AppMessage_Button_Yes;

        #endregion

        #region Windows

        /// <summary>
        /// The application name is substituted once, when the type initializes.
        /// </summary>
        public static string Caption_About
            = string.Format(About_Caption, App_Name);

        /// <summary>
        /// The activation window caption. Caption_ActivationFailed below reads msg001 instead.
        /// </summary>
        public static string Caption_Activation
            = Activation_Caption;

        public static string Caption_ActivationFailed
            = msg001;

        /// <summary>
        /// All four subscription captions need the Langs prefix, since Doc declares fields with the
        /// same names.
        /// </summary>
        public static string Caption_ActivationSubExpired
            = Langs.Caption_ActivationSubExpired;

        public static string Caption_ActivationSubNotStarted
            = Langs.Caption_ActivationSubNotStarted;

        public static string Caption_ActivationSubPastDue
            = Langs.Caption_ActivationSubPastDue;

        public static string Caption_ActivationSubPaused
            = Langs.Caption_ActivationSubPaused;

        /// <summary>
        /// The success caption reads ActivationSuccess_Text_Header. The other ActivationSuccess
        /// texts feed Text_Description* and Text_SeeMore.
        /// </summary>
        public static string Caption_ActivationSuccess
            = ActivationSuccess_Text_Header;

        public static string Caption_ActiveScan
            = ActSel_Caption;

        /// <summary>
        /// The title half of the active-scan-disabled alert.
        /// </summary>
        public static string Caption_ActiveScanDisabled
            = ACTIVE_SCAN_DISABLED_ALERT_TITLE;

        public static string Caption_AddAccessPoint
            = Predictive_Caption_AddAccessPoint;

        /// <summary>
        /// The add and edit alias captions share their resources with MenuItem_AddAlias and
        /// MenuItem_EditAlias.
        /// </summary>
        public static string Caption_AddAlias
            = MENU_ITEM_ADD_ALIAS_TITLE;

        public static string Caption_AdvancedExport
            = EXPORT_PROGRESS_WINDOW_TITLE;

        /// <summary>
        /// The update caption reads a Wait_ resource. It comes from the same group as
        /// Text_CheckingForUpdates.
        /// </summary>
        public static string Caption_AppUpdate
            = Wait_Caption_AppUpdate;

        public static string Caption_ChangeAccessPoint
            = Predictive_Caption_ChangeAccessPoint;

        public static string Caption_ChangesForSampleProject
            = SAMPLE_CHANGE_ALERT_TITLE;

        /// <summary>
        /// The caption for Alert_ClearAliases. The resource identifier is used exactly as the
        /// static import exposes it.
        /// </summary>
        public static string Caption_ClearAliases
            = FORDET_ALL_ALIASES_ALERT_TITLE;

        /// <summary>
        /// The application name is substituted into the crash caption once. Caption_Feedback
        /// follows the same pattern.
        /// </summary>
        public static string Caption_Crash
            = string.Format(Reporter_Caption_Crash, App_Name);

        /// <summary>
        /// The CSV export and import captions come from the CsvFormatOptions group, along with the
        /// CSV menu items and text labels.
        /// </summary>
        public static string Caption_CsvExport
            = CsvFormatOptions_Caption_Export;

        public static string Caption_CsvImport
            = CsvFormatOptions_Caption_Import;

        /// <summary>
        /// The default caption is the bare application name.
        /// </summary>
        public static string Caption_Default
            = App_Name;

        /// <summary>
        /// Pairs with Alert_DeleteProject.
        /// </summary>
        public static string Caption_DeleteProject
            = MsgBox_Caption_RemoveProjectCards;

        public static string Caption_EditAlias
            = MENU_ITEM_EDIT_AP_ALIAS;

        /// <summary>
        /// The title of the no-walls alert.
        /// </summary>
        public static string Caption_EmptyLayout
            = NO_WALLS_ALERT_TITLE;

        public static string Caption_Export
            = App_Button_Export;

        /// <summary>
        /// The application name is filled into the feedback caption once, in the same way as
        /// Caption_Crash. A {1} in the resource would stop type initialization.
        /// </summary>
        public static string Caption_Feedback
            = string.Format(Reporter_Caption_Feedback, App_Name);

        /// <summary>
        /// The report-generation caption reads the _UNI variant of the export progress title.
        /// Caption_AdvancedExport reads the plain variant.
        /// </summary>
        public static string Caption_GeneratingReport
            = EXPORT_PROGRESS_WINDOW_TITLE_UNI;

        /// <summary>
        /// The HTTP and iperf test windows each read their own _TITLE resource.
        /// </summary>
        public static string Caption_HttpTest
            = HTTP_TEST_SETTINGS_ALERT_TITLE;

        public static string Caption_ImageAspectRatioTooHigh
            = ASPECT_RATIO_IMAGE_ALERT_TITLE;

        public static string Caption_ImageTooSmall
            = SMALL_IMAGE_ALERT_TITLE;

        public static string Caption_IperfTest
            = IPERF_TEST_SETTINGS_ALERT_TITLE;

        public static string Caption_LicenseOver
            = LICENCE_OVER_ALERT_TITLE;

        /// <summary>
        /// The title half of the make-custom-access-point alert.
        /// </summary>
        public static string Caption_MakeCustomAccessPoint
            = ALERT_MODEL_TO_CUSTOM_TEMPLATE;

        /// <summary>
        /// The merge captions for projects and for snapshots read their own Combination_Caption
        /// resources.
        /// </summary>
        public static string Caption_MergeProjects
            = SurveyProjectCombination_Caption;

        public static string Caption_MergeSnapshots
            = SnapshotCombination_Caption;

        /// <summary>
        /// The zone-merge, new-building, new-project and rename-building captions all need the
        /// Langs prefix, because Doc declares fields with the same names.
        /// </summary>
        public static string Caption_MergeZonesToBuilding
            = Langs.Caption_MergeZonesToBuilding;

        public static string Caption_NewBuilding
            = Langs.Caption_NewBuilding;

        public static string Caption_NewProject
            = Langs.Caption_NewProject;

        public static string Caption_ProjectDetails
            = SurveyDetails_Caption;

        public static string Caption_RenameBuilding
            = Langs.Caption_RenameBuilding;

        /// <summary>
        /// The snapshot and zone rename captions read RENAME_ _TITLE resources.
        /// </summary>
        public static string Caption_RenameSnapshot
            = RENAME_SNAPSHOT_TITLE;

        public static string Caption_RenameZone
            = RENAME_ZONE_TITLE;

        public static string Caption_RestoreProject
            = RESTORE_AUTOSAVE_ALERT_CAPTION;

        /// <summary>
        /// The caption of Alert_RouterPresetExists.
        /// </summary>
        public static string Caption_RouterPresetExists
            = ALERT_SAME_SETTINGS_WARNING;

        public static string Caption_ScanConnectionFailed
            = DgBox_ActiveScanConnectError_Caption;

        public static string Caption_SeparateBuilding
            = Langs.Caption_SeparateBuilding;

        /// <summary>
        /// MenuItem_Preferences appends "..." to the same Pref_Caption resource.
        /// </summary>
        public static string Caption_Settings
            = Pref_Caption;

        public static string Caption_UnsupportedProjectVersion
            = UNSUPPORTED_VERSION_ALERT_TITLE;

        public static string Caption_Updates
            = Upd_Caption;

        public static string Caption_UpdatesForMaterials
            = Predictive_Message_UpdatedWallMaterialsFileTitle;

        /// <summary>
        /// Text_Wait reads the same wait-window resource, so the default wait caption and wait text
        /// match.
        /// </summary>
        public static string Caption_WaitDefault
            = Predictive_Caption_WaitWindow_OpenProject;

        public static string Caption_Zone
            = ProjectCreation_Caption_Zone;

        /// <summary>
        /// Pairs with Alert_ZoneHasChanges.
        /// </summary>
        public static string Caption_ZoneHasChanges
            = AppMessageBox_Caption_UnsavedFirstZone;

        #endregion

        #region Checkboxes

        /// <summary>
        /// The Checkboxes region maps each checkbox label to a resource or a fixed literal. Several
        /// of these labels reappear in the MenuItem and ToolTip regions through the same resource.
        /// </summary>
        public static string CheckBox_Autoscroll
            = CHECKBOX_GRAPH_AUTOSCROLL;

        public static string CheckBox_IncludeLegend
            = CHECKBOX_SIMPLE_EXPORT_INCLUDE_LEGEND_TITLE;

        /// <summary>
        /// The stream-count label is copied plain. Only the window-size label beside it has a unit
        /// filled in.
        /// </summary>
        public static string CheckBox_IperfParallelStreamCount
            = IPERF_STREAMS_TITLE;

        /// <summary>
        /// The kilobyte unit is filled into the caption format here.
        /// </summary>
        public static string CheckBox_IperfWindowSize
            = string.Format(IPERF_BUFFER_SIZE_TITLE, KB_DIM_STR);

        public static string CheckBox_IsAccessPointListEnabled
            = ADVANCED_EXPORT_OPTIONS_APS_LIST_CHECKBOX;

        /// <summary>
        /// The Predictive variants of the access-point list and names checkboxes need the Langs
        /// prefix. Their non-predictive counterparts read plain export resources.
        /// </summary>
        public static string CheckBox_IsAccessPointListEnabledPredictive
            = Langs.CheckBox_IsAccessPointListEnabledPredictive;

        public static string CheckBox_IsAccessPointNamesVisible
            = Predictive_Export_CheckBox_IsNamesAps;

        public static string CheckBox_IsAccessPointNamesVisiblePredictive
            = Langs.CheckBox_IsAccessPointNamesVisiblePredictive;

        public static string CheckBox_IsAccessPointSsidsVisible
            = Langs.CheckBox_IsAccessPointSsidsVisible;

        /// <summary>
        /// Read also by MenuItem_IsAccessPointMarkerTitleVisible, MenuItem_NetworkNames and
        /// ToolTip_IsAccessPointTitlesVisible.
        /// </summary>
        public static string CheckBox_IsAccessPointTitlesVisible
            = PREFS_SURVEY_SHOW_AP_TITLES;

        /// <summary>
        /// ToolTip_IsAnalyticsEnabled reads the same resource, and likewise ToolTip_IsBackupEnabled
        /// shares the backup checkbox resource below.
        /// </summary>
        public static string CheckBox_IsAnalyticsEnabled
            = PREFS_ENABLE_ANALITICS_CHECKBOX_TITLE;

        public static string CheckBox_IsAutodownloadEnabled
            = Upd_CheckBox_IsAutodownloadEnabled;

        public static string CheckBox_IsBackupEnabled
            = PREFS_BACKUP_ENABLE_CHECKBOX_TITLE;

        /// <summary>
        /// This is a literal English string, not taken from resources, so it is not translated. The
        /// other quoted literals in this class behave the same way.
        /// </summary>
        public static string CheckBox_IsBetaAnalyticsEnabled
            = "Enable analytics with debug mode";

        /// <summary>
        /// Report_Contents reads the same advanced-export contents resource.
        /// </summary>
        public static string CheckBox_IsContentsPageEnabled
            = ADVANCED_EXPORT_CONTENTS_TITLE;

        public static string CheckBox_IsCustomPositionEnabled
            = SurveyPopup_CheckBox_IsCustomPositionEnabled;

        /// <summary>
        /// This reads the same resource as CheckBox_IsInterpolatedRegionVisible.
        /// </summary>
        public static string CheckBox_IsDataBetweenPointVisible
            = Survey_MenuItem_IsInterpolatedRegionVisible;

        public static string CheckBox_IsGeneralInfoPageEnabled
            = ADVANCED_EXPORT_PROJECT_TITLE;

        /// <summary>
        /// Also read by CheckBox_IsUnmeasuredRegionVisible, MenuItem_IsUnmeasuredRegionVisible and
        /// ToolTip_IsGrayedOut. One resource edit changes all four.
        /// </summary>
        public static string CheckBox_IsGrayedOut
            = PREFS_SURVEY_GREY_UNMESURED;

        public static string CheckBox_IsHideBelowMinimum
            = Langs.CheckBox_IsHideBelowMinimum;

        /// <summary>
        /// The HTTPS checkbox reads the Pref_CheckBox resource of the HTTP test.
        /// </summary>
        public static string CheckBox_IsHttpsTestsEnabled
            = Pref_CheckBox_IsHttpTestEnabled;

        /// <summary>
        /// Shares its resource with CheckBox_IsDataBetweenPointVisible,
        /// MenuItem_IsInterpolatedRegionVisible and ToolTip_IsDataBetweenPointVisible.
        /// </summary>
        public static string CheckBox_IsInterpolatedRegionVisible
            = Survey_MenuItem_IsInterpolatedRegionVisible;

        public static string CheckBox_IsIperfTcpTestsEnabled
            = Pref_CheckBox_IsIperfTcpTestEnabled;

        /// <summary>
        /// The megabits-per-second unit is filled in once. Any other placeholder in the resource
        /// would have been consumed by this call.
        /// </summary>
        public static string CheckBox_IsIperfUdpTestsEnabled
            = string.Format(Pref_CheckBox_IsIperfUdpTestEnabled, MBPS_STR);

        /// <summary>
        /// ToolTip_IsIsolinesVisible repeats this literal separately. Changing one copy leaves the
        /// other unchanged.
        /// </summary>
        public static string CheckBox_IsIsolinesVisible
            = "Show isolines";

        /// <summary>
        /// MenuItem_IsMapVisible and ToolTip_IsMapVisible read the same resource.
        /// </summary>
        public static string CheckBox_IsMapVisible
            = PREFS_SURVEY_SHOW_MAP;

        /// <summary>
        /// This literal is repeated in ToolTip_IsNoWallsNotificationEnabled, and it is not
        /// translated.
        /// </summary>
        public static string CheckBox_IsNoWallsNotificationEnabled
            = "Show no-walls notification";

        public static string CheckBox_IsOnlySurveyedPartEnabled
            = EXPORT_WINDOW_CHEBOX_ONLY_SURVEYED_TITLE;

        public static string CheckBox_IsOpeningEnabled
            = Predictive_Export_CheckBox_IsOpenReport;

        /// <summary>
        /// MenuItem_IsPathVisible and ToolTip_IsPathVisible share this resource.
        /// CheckBox_IsSurveyPathVisible reads a different one.
        /// </summary>
        public static string CheckBox_IsPathVisible
            = MENU_ITEM_SURVEY_TOGGLE_PATH;

        /// <summary>
        /// Declared on one line, unlike its neighbours. This makes no difference to how it
        /// initializes.
        /// </summary>
        public static string CheckBox_IsProjectInfoPageEnabled = Langs.CheckBox_IsProjectInfoPageEnabled;

        /// <summary>
        /// Fixed English text, repeated in ToolTip_IsRasterMethodEnabled. The rays-method checkbox
        /// below goes through Langs instead.
        /// </summary>
        public static string CheckBox_IsRasterMethodEnabled
            = "Use raster method";

        public static string CheckBox_IsRaysMethodEnabled
            = Langs.CheckBox_IsRaysMethodEnabled;

        /// <summary>
        /// MenuItem_RouterNames shares this resource.
        /// </summary>
        public static string CheckBox_IsRouterNameVisible
            = PREFS_SURVEY_DISPLAY_AP_NAMES;

        /// <summary>
        /// The sample-project literal is repeated in the matching ToolTip field.
        /// </summary>
        public static string CheckBox_IsSampleProjectNotificationEnabled
            = "Show sample project notification";

        /// <summary>
        /// ToolTip_IsSoundNotificationEnabled also reads this resource.
        /// </summary>
        public static string CheckBox_IsSoundNotificationEnabled
            = Pref_CheckBox_IsSoundNotificationEnabled;

        /// <summary>
        /// CheckBox_IsSoundsEnabled and CheckBox_IsSoundNotificationEnabled share one resource.
        /// </summary>
        public static string CheckBox_IsSoundsEnabled
            = Pref_CheckBox_IsSoundNotificationEnabled;

        /// <summary>
        /// The start-window and temporary-directory literals below each have a ToolTip twin with
        /// the same text.
        /// </summary>
        public static string CheckBox_IsStartWindowAlwaysShowEnabled
            = "Always show start window";

        public static string CheckBox_IsSurveyPathVisible
            = PREFS_SURVEY_SHOW_PATH;

        public static string CheckBox_IsTemporaryDirectoryShared
            = "Use a single temporary directory (restart required)";

        public static string CheckBox_IsTitlePageEnabled
            = ADVANCED_EXPORT_OPTIONS_TITLE_PAGE_CHECKBOX;

        /// <summary>
        /// The triangulation literal is repeated in ToolTip_IsTriangulationVisible.
        /// </summary>
        public static string CheckBox_IsTriangulationVisible
            = "Show triangulation";

        /// <summary>
        /// This reads the same resource as CheckBox_IsGrayedOut.
        /// </summary>
        public static string CheckBox_IsUnmeasuredRegionVisible
            = PREFS_SURVEY_GREY_UNMESURED;

        public static string CheckBox_SaveZonesAsOne
            = MERGE_PROJECT_MERGE_SIMILAR_CHECKBOX_TITLE;

        /// <summary>
        /// MenuItem_SelectAll reads the same export select-all resource.
        /// </summary>
        public static string CheckBox_SelectAll
            = EXPORT_SELECT_ALL_MENU_ITEM_TITLE;

        /// <summary>
        /// The three access-point icon checkboxes need the Langs prefix, since Doc declares fields
        /// with the same names.
        /// </summary>
        public static string CheckBox_ShowAccessPointIcons
            = Langs.CheckBox_ShowAccessPointIcons;

        public static string CheckBox_ShowAverageValues
            = CHECKBOX_GRAPH_SHOW_AVERAGE;

        public static string CheckBox_ShowOtherFloorAccessPointIcons
            = Langs.CheckBox_ShowOtherFloorAccessPointIcons;

        public static string CheckBox_ShowOtherFloorAccessPoints
            = Langs.CheckBox_ShowOtherFloorAccessPoints;

        /// <summary>
        /// The TCP-speed option is copied plain. Unlike CheckBox_IsIperfUdpTestsEnabled, it has no
        /// unit filled in.
        /// </summary>
        public static string CheckBox_UseIperfTcpSpeedForIperfUdpTests
            = Pref_CheckBox_UseTcpSpeed;

        #endregion

        #region DataGridColumns

        /// <summary>
        /// Column headers mostly reuse resources that the MenuItem, Report and ToolTip regions also
        /// read, and the same holds for the Alias field in Misc. Editing one resource therefore
        /// relabels the column and its menu item together.
        /// </summary>
        public static string DataGridColumn_Alias
            = AP_ALIAS_STR;

        /// <summary>
        /// App_FilterByBand also feeds the band menu items, Text_FormattedBand, ToolTip_Band and
        /// Band.
        /// </summary>
        public static string DataGridColumn_Band
            = App_FilterByBand;

        /// <summary>
        /// VP_COL_BSSID also feeds MenuItem_Bssid, Report_Bssid and Bssid. The channel column below
        /// is shared in the same way, including with Text_RouterChannel and ToolTip_Channel.
        /// </summary>
        public static string DataGridColumn_Bssid
            = VP_COL_BSSID;

        public static string DataGridColumn_Channel
            = VP_COL_CHANNEL;

        public static string DataGridColumn_ChannelWidth
            = MENU_DISCOVER_FILTER_TYPE_CHANNEL_WIDTH;

        /// <summary>
        /// Discover_ChartLabel_Frequency also feeds MenuItem_Frequency, Text_Frequency and
        /// Frequency.
        /// </summary>
        public static string DataGridColumn_Frequency
            = Discover_ChartLabel_Frequency;

        /// <summary>
        /// LAST_SEEN_COLUMN_TITLE also feeds MenuItem_LastSeen, ToolTip_LastSeen and LastSeen.
        /// </summary>
        public static string DataGridColumn_LastSeen
            = LAST_SEEN_COLUMN_TITLE;

        /// <summary>
        /// The PHY column reads the filter-mode resource. Text_RouterMode and ToolTip_PhyTypes read
        /// it too.
        /// </summary>
        public static string DataGridColumn_PhyTypes
            = MENU_DISCOVER_FILTER_TYPE_MODE;

        /// <summary>
        /// VP_COL_SECURITY also feeds MenuItem, Report, Text_RouterSecurity, ToolTip and
        /// SecurityTypes.
        /// </summary>
        public static string DataGridColumn_SecurityTypes
            = VP_COL_SECURITY;

        /// <summary>
        /// This signal column is shared with MenuItem_Signal, Text_Signal and Signal.
        /// </summary>
        public static string DataGridColumn_Signal
            = Discover_DataGridColumn_RecordRssi;

        public static string DataGridColumn_SignalAverage
            = AVG_COLUMN_TITLE;

        /// <summary>
        /// The chart column reads a tooltip resource. ToolTip_SignalChart and MenuItem_SignalChart
        /// read it too.
        /// </summary>
        public static string DataGridColumn_SignalChart
            = GRAPH_COLUMN_TOOLTIP;

        /// <summary>
        /// This signal-level column matches MenuItem_SignalLevel and ToolTip_SignalLevel.
        /// Text_SignalLevel reads RSSI_NAME_STR instead.
        /// </summary>
        public static string DataGridColumn_SignalLevel
            = Discover_DataGridColumn_RssiLevel;

        /// <summary>
        /// The max, min and percentage columns share their resources with the MenuItem_Signal*,
        /// Text_Signal* and Misc Signal* fields.
        /// </summary>
        public static string DataGridColumn_SignalMax
            = MAX_COLUMN_TITLE;

        public static string DataGridColumn_SignalMin
            = MIN_COLUMN_TITLE;

        public static string DataGridColumn_SignalPercentage
            = SIGNAL_PERC_COLUMN_TITLE;

        public static string DataGridColumn_Ssid
            = SSID_COLUMN_TITLE;

        /// <summary>
        /// The time and type columns read the _Export resources of Discover_Col, which
        /// ToolTip_Time, ToolTip_Type, Time and Type also read.
        /// </summary>
        public static string DataGridColumn_Time
            = Discover_Col_Time_Export;

        public static string DataGridColumn_Type
            = Discover_Col_Type_Export;

        /// <summary>
        /// VP_COL_VENDOR also feeds MenuItem_Vendor, ToolTip_Vendor and Vendor.
        /// </summary>
        public static string DataGridColumn_Vendor
            = VP_COL_VENDOR;

        #endregion

        #region DropDownButtons

        /// <summary>
        /// MenuItem_ActiveScanVisualizations and Text_ActiveScanVisualizations read the same
        /// resource.
        /// </summary>
        public static string DropDownButton_ActiveScan
            = POPUP_ACTIVE_STR;

        /// <summary>
        /// The prefix resource is copied as it stands. The field name ends in Format, but Doc adds
        /// no slot to it.
        /// </summary>
        public static string DropDownButton_ActiveScanFormat
            = ACTIVE_SCAN_POPUP_PREFIX;

        public static string DropDownButton_AddFilter
            = App_Button_AddFilter;

        public static string DropDownButton_OtherFilters
            = App_Button_OtherFilters;

        /// <summary>
        /// The sort-by caption is copied unfilled from App_SortValueFormat. Whatever slot it holds
        /// is filled by the caller.
        /// </summary>
        public static string DropDownButton_SortBy
            = App_SortValueFormat;

        #endregion

        #region File Filters

        /// <summary>
        /// The file filters are copied as they stand. Doc does not check or build the filter syntax
        /// that file dialogs expect.
        /// </summary>
        public static string FileFilter_ActivationFile
            = App_FileFilter_ActivationFile;

        public static string FileFilter_ActivationInformation
            = App_FileFilter_ActivationInformation;

        public static string FileFilter_Default
            = Glob_DefaultFileFilterName;

        public static string FileFilter_Jsons
            = App_FileFilter_RouterModelPresets;

        public static string FileFilter_PDF
            = App_FileFilter_PortableDocumentFormat;

        /// <summary>
        /// The PNG filter reads the heatmap-only export filter resource.
        /// </summary>
        public static string FileFilter_PNG
            = Predictive_Export_FilterFormat_OnlyHeatmap;

        /// <summary>
        /// The planning and survey project filters read separate resources.
        /// </summary>
        public static string FileFilter_PlanningProject
            = Predictive_FilterFormat_Project;

        public static string FileFilter_RouterAntennas
            = App_FileFilter_RouterAntenna;

        public static string FileFilter_SupportedFileTypes
            = App_FileFilter_SupportedFileTypes;

        public static string FileFilter_SurveyProject
            = App_FileFilter_SurveyProjects;

        #endregion

        #region Menu Items

        /// <summary>
        /// The Menu Items region reuses many resources from the column, checkbox and caption
        /// regions. Before editing any resource, check which other fields share it.
        /// </summary>
        public static string MenuItem_About
            = App_MenuItem_About;

        /// <summary>
        /// The marker size resources are also reused for the data-point radius and font-size items
        /// below.
        /// </summary>
        public static string MenuItem_AccessPointMarkerLarge
            = Survey_AccessPointMarkerType_Large;

        public static string MenuItem_AccessPointMarkerMedium
            = Survey_AccessPointMarkerType_Medium;

        /// <summary>
        /// MenuItem_DataPointMarkerNone reads the same no-value resource.
        /// </summary>
        public static string MenuItem_AccessPointMarkerNone
            = App_FilterNoValue;

        public static string MenuItem_AccessPointMarkerSmall
            = Survey_AccessPointMarkerType_Small;

        public static string MenuItem_AccessPointMarkerTypes
            = Predictive_MenuItem_ShowAccessPointMarkerTypes;

        /// <summary>
        /// This menu item shares POPUP_ACTIVE_STR with DropDownButton_ActiveScan and
        /// Text_ActiveScanVisualizations.
        /// </summary>
        public static string MenuItem_ActiveScanVisualizations
            = POPUP_ACTIVE_STR;

        /// <summary>
        /// Despite the Postfix name, this field copies a resource named as a format. Doc fills in
        /// nothing.
        /// </summary>
        public static string MenuItem_AdapterUnavailablePostfix
            = App_MenuItem_AdapterUnavailableFormat;

        public static string MenuItem_Adapters
            = Main_TopMenu_Adapters;

        public static string MenuItem_AdaptersAutoSwitch
            = App_MenuItem_AutoSwitchAdapter;

        public static string MenuItem_AddAlias
            = MENU_ITEM_ADD_ALIAS_TITLE;

        /// <summary>
        /// The building and level items in this region use the Langs prefix, since Doc declares
        /// fields with the same names.
        /// </summary>
        public static string MenuItem_AddBuilding
            = Langs.MenuItem_AddBuilding;

        public static string MenuItem_AddByChannel
            = Discover_MenuItem_AddByChannel;

        public static string MenuItem_AddCustomGroup
            = MENU_ITEM_SURVEY_ADD_GROUP;

        public static string MenuItem_AddExistingZonesToBuilding
            = Langs.MenuItem_AddExistingZonesToBuilding;

        public static string MenuItem_AddLevel
            = Langs.MenuItem_AddLevel;

        public static string MenuItem_AddNewRouter
            = MENU_ITEM_ADD_ROUTER;

        public static string MenuItem_AddNewZoneToBuilding
             = Langs.MenuItem_AddNewZoneToBuilding;

        public static string MenuItem_Alias
            = AP_ALIAS_STR;

        public static string MenuItem_AlignWithLowerFloor
            = Langs.MenuItem_AlignWithLowerFloor;

        public static string MenuItem_AlignWithUpperFloor
            = Langs.MenuItem_AlignWithUpperFloor;

        /// <summary>
        /// The all item reads the any-value filter resource.
        /// </summary>
        public static string MenuItem_All
            = FILTER_VALUE_ANY;

        public static string MenuItem_ApplyAliasesToProject
            = MENU_ITEM_SURVEY_PROJECT_APPLY_ALIASES;

        public static string MenuItem_Ascending
            = ASCENDING_MENU_ITEM;

        /// <summary>
        /// A literal English string that is not localized.
        /// </summary>
        public static string MenuItem_AutoDetect
            = "(auto detect)";

        /// <summary>
        /// The auto and custom CSV format items read CsvFormatOptions_MenuItem resources.
        /// </summary>
        public static string MenuItem_AutoFormat
            = CsvFormatOptions_MenuItem_Auto;

        /// <summary>
        /// The plain band item. The three items below add fixed numbers to the same label.
        /// </summary>
        public static string MenuItem_Band
            = App_FilterByBand;

        /// <summary>
        /// The band number is a fixed literal between the localized label and the unit. With a
        /// label "Band" and a unit "GHz", the result would be "Band 2.4 GHz".
        /// </summary>
        public static string MenuItem_Band24
            = $"{App_FilterByBand} {"2.4"} {GHZ_DIM_STR}";

        /// <summary>
        /// Same composition as MenuItem_Band24, with the number 5.
        /// </summary>
        public static string MenuItem_Band5
            = $"{App_FilterByBand} {"5"} {GHZ_DIM_STR}";

        /// <summary>
        /// Same composition as MenuItem_Band24, with the number 6.
        /// </summary>
        public static string MenuItem_Band6
            = $"{App_FilterByBand} {"6"} {GHZ_DIM_STR}";

        public static string MenuItem_Bssid
            = VP_COL_BSSID;

        /// <summary>
        /// The cancel-scan menu item. ToolTip_CancelScan reads a Survey_ToolTip resource instead.
        /// </summary>
        public static string MenuItem_CancelScan
            = MENU_ITEM_CANCEL_SCAN;

        public static string MenuItem_ChangeSettingsRouter
            = MENU_ITEM_EDIT_ROUTER;

        public static string MenuItem_Channel
            = VP_COL_CHANNEL;

        public static string MenuItem_ChannelWidth
            = MENU_DISCOVER_FILTER_TYPE_CHANNEL_WIDTH;

        public static string MenuItem_CheckForUpdates
            = App_MenuItem_CheckForUpdates;

        public static string MenuItem_ChooseFilter
            = App_Text_ChooseFilter;

        public static string MenuItem_Close
            = App_MenuItem_FileClose;

        /// <summary>
        /// The collapse and expand items read separate _MENU_ITEM_TITLE resources.
        /// </summary>
        public static string MenuItem_CollapseAll
            = COLLAPSE_ALL_MENU_ITEM_TITLE;

        public static string MenuItem_Copy
            = MENU_ITEM_EDIT_COPY;

        public static string MenuItem_CopyCustomGroupName
            = MENU_ITEM_COPY_GROUP_NAME;

        public static string MenuItem_CopyRouterAlias
            = MENU_ITEM_COPY_ROUTER_NAME;

        public static string MenuItem_CopySsidBssid
            = MENU_ITEM_COPY_NET_NAME_AND_MAC;

        /// <summary>
        /// The snapshot and level create items through Langs need the prefix, while the ones
        /// through the import below do not.
        /// </summary>
        public static string MenuItem_CreateAutoSnapshot
            = Langs.MenuItem_CreateAutoSnapshot;

        public static string MenuItem_CreateDataPoint
            = MENU_ITEM_SCAN;

        public static string MenuItem_CreateLevel
            = Langs.MenuItem_CreateLevel;

        public static string MenuItem_CreateNewBuilding
            = Langs.MenuItem_CreateNewBuilding;

        /// <summary>
        /// The manual snapshot item reads a MENU_ITEM_ resource, and the zone item beside it does
        /// the same.
        /// </summary>
        public static string MenuItem_CreateSnapshot
            = MENU_ITEM_ADD_SNAPHOT_TITLE;

        public static string MenuItem_CreateZone
            = MENU_ITEM_ADD_ZONE_TITLE;

        public static string MenuItem_Custom
            = GROUP_BY_CUSTOM_ITEM_TITLE;

        public static string MenuItem_CustomFormat
            = CsvFormatOptions_MenuItem_Custom;

        /// <summary>
        /// The detailed and simple marker items read MENU_ITEM_SURVEY_TOGGLE resources.
        /// </summary>
        public static string MenuItem_DataPointMarkerDetailed
            = MENU_ITEM_SURVEY_TOGGLE_SAMPLING_POINTS_DETAILED;

        public static string MenuItem_DataPointMarkerNone
            = App_FilterNoValue;

        public static string MenuItem_DataPointMarkerSimple
            = MENU_ITEM_SURVEY_TOGGLE_SAMPLING_POINTS_SIMPLE;

        /// <summary>
        /// Report_DataPointCount reads the same GP_DATAPOINTS resource.
        /// </summary>
        public static string MenuItem_DataPointMarkerTypes
            = GP_DATAPOINTS;

        /// <summary>
        /// The extra radius has its own wizard resource, while the large, medium and small radii
        /// reuse marker-size texts.
        /// </summary>
        public static string MenuItem_DataPointRadiusExtra
            = NEW_ZONE_WIZARD_DATAPOINT_POINT_RADIUS_EXTRA;

        public static string MenuItem_DataPointRadiusLarge
            = Survey_AccessPointMarkerType_Large;

        public static string MenuItem_DataPointRadiusMedium
            = Survey_AccessPointMarkerType_Medium;

        public static string MenuItem_DataPointRadiusSmall
            = Survey_AccessPointMarkerType_Small;

        /// <summary>
        /// The tiny and very-large radius items read Survey_DataPointRadiusType resources.
        /// </summary>
        public static string MenuItem_DataPointRadiusTiny
            = Survey_DataPointRadiusType_Tiny;

        public static string MenuItem_DataPointRadiusVeryLarge
            = Survey_DataPointRadiusType_VeryLarge;

        /// <summary>
        /// The three data-scale items need the Langs prefix, since Doc declares fields with the
        /// same names.
        /// </summary>
        public static string MenuItem_DataScaleActual
            = Langs.MenuItem_DataScaleActual;

        public static string MenuItem_DataScaleCustom
            = Langs.MenuItem_DataScaleCustom;

        public static string MenuItem_DataScaleDefault
            = Langs.MenuItem_DataScaleDefault;

        /// <summary>
        /// Language names are literals written in their own language. They read the same under
        /// every UI culture.
        /// </summary>
        public static string MenuItem_DeDe
            = "Deutsch";

        /// <summary>
        /// The edit-menu items (delete, copy, paste) read MENU_ITEM_EDIT_ resources.
        /// </summary>
        public static string MenuItem_Delete
            = MENU_ITEM_EDIT_DELETE;

        public static string MenuItem_Descending
            = DESCENDING_MENU_ITEM;

        public static string MenuItem_DeselectAll
            = EXPORT_DESELECT_ALL_MENU_ITEM_TITLE;

        public static string MenuItem_DetachLevel
            = Langs.MenuItem_DetachLevel;

        /// <summary>
        /// The device item reads the resource for grouping access points by router.
        /// </summary>
        public static string MenuItem_Device
            = Predictive_AccessPointGroupType_ByRouter;

        /// <summary>
        /// The AP display items need the Langs prefix.
        /// </summary>
        public static string MenuItem_DisplayApFromCurrentLevel
            = Langs.MenuItem_DisplayApFromCurrentLevel;

        public static string MenuItem_DisplayApFromOtherLevels
            = Langs.MenuItem_DisplayApFromOtherLevels;

        public static string MenuItem_DisplayApIcon
            = Langs.MenuItem_DisplayApIcon;

        public static string MenuItem_DownLevelInBuilding
            = Langs.MenuItem_DownLevelInBuilding;

        /// <summary>
        /// Duplicate and edit read MENU_ITEM_ resources.
        /// </summary>
        public static string MenuItem_Duplicate
            = MENU_ITEM_DUPLICATE_TITLE;

        public static string MenuItem_Edit
            = MENU_ITEM_EDIT;

        public static string MenuItem_EditAlias
            = MENU_ITEM_EDIT_AP_ALIAS;

        /// <summary>
        /// Text_CropHeatmapArea shares this crop-area resource.
        /// </summary>
        public static string MenuItem_EditCutting
            = MENU_ITEM_SURVEY_TOGGLE_EDIT_CROP_AREA;

        public static string MenuItem_EditFloorPlan
             = EDIT_ZONE_BUTTON_TITLE;

        public static string MenuItem_EditZone
            = Predictive_MenuItem_ZoneEdit;

        /// <summary>
        /// A literal language name, unaffected by the UI culture.
        /// </summary>
        public static string MenuItem_EnUs
            = "English";

        /// <summary>
        /// A literal holding a non-ASCII letter. Like the Japanese entry, it needs a source-file
        /// encoding that keeps that character.
        /// </summary>
        public static string MenuItem_EsEs
            = "Español";

        /// <summary>
        /// The two escape-character items come from the CsvFormatOptions_MenuItem group.
        /// </summary>
        public static string MenuItem_EscapeCharacterDoubleQuote
            = CsvFormatOptions_MenuItem_EscapeCharacterDoubleQuote;

        public static string MenuItem_EscapeCharacterSingleQuote
            = CsvFormatOptions_MenuItem_EscapeCharacterSingleQuote;

        public static string MenuItem_ExpandAll
            = EXPAND_ALL_MENU_ITEM_TITLE;

        /// <summary>
        /// The antenna export item reuses the paint-export tooltip resource, which
        /// ToolTip_ExportMap also reads.
        /// </summary>
        public static string MenuItem_ExportAntenna
            = App_ToolTip_PaintExport;

        /// <summary>
        /// Shares the setup-export resource with Button_ExportDots.
        /// </summary>
        public static string MenuItem_ExportProject
            = BUTTON_EXPORT_SETUP_EXPORT_TITLE;

        public static string MenuItem_ExportProjectAliases
            = EXPORT_PROJECT_ALIASES_MENU_STR;

        /// <summary>
        /// Feet and Meters in Misc read the same unit-name resources as these menu items.
        /// </summary>
        public static string MenuItem_Feet
            = FEETS_UNIT_NAME;

        public static string MenuItem_File
            = App_MenuItem_File;

        public static string MenuItem_FileCreate
            = App_MenuItem_FileCreate;

        public static string MenuItem_FileExportMap
            = App_MenuItem_FileExportMap;

        public static string MenuItem_FileExportReport
            = EXPORT_REPORT_TITLE;

        /// <summary>
        /// The open and save-as items read project import and export resources. The plain save item
        /// between them reads msg019.
        /// </summary>
        public static string MenuItem_FileOpen
            = MENU_PROJECT_IMPORT_TITLE;

        public static string MenuItem_FileSave
            = msg019;

        public static string MenuItem_FileSaveAs
            = MENU_PROJECT_EXPORT_TITLE;

        public static string MenuItem_FitSurveyedToView
            = App_MenuItem_FitMeasuredRegionToView;

        /// <summary>
        /// Fit-to-view reads a zoom popup resource, while the surveyed variant above reads an
        /// App_MenuItem one.
        /// </summary>
        public static string MenuItem_FitToView
            = ZOOM_POPUP_FIT;

        /// <summary>
        /// The font-size items reuse the marker-size resources (Large, Medium, Small).
        /// </summary>
        public static string MenuItem_FontSizeLarge
            = Survey_AccessPointMarkerType_Large;

        /// <summary>
        /// The regular font size reads the medium marker resource.
        /// </summary>
        public static string MenuItem_FontSizeRegular
            = Survey_AccessPointMarkerType_Medium;

        public static string MenuItem_FontSizeSmall
            = Survey_AccessPointMarkerType_Small;

        /// <summary>
        /// A literal with a non-ASCII letter, fixed across cultures.
        /// </summary>
        public static string MenuItem_FrFr
            = "Français";

        public static string MenuItem_Frequency
            = Discover_ChartLabel_Frequency;

        /// <summary>
        /// ToolTip_GetZoneInfo reads the same resource.
        /// </summary>
        public static string MenuItem_GetInfo
            = GET_INFO_PROJECT_MENU_TITLE;

        public static string MenuItem_GetProjectInfo
            = App_MenuItem_FileOpenProjectDetails;

        /// <summary>
        /// This string is for displaying a system adapter instead of WiFi-adapter for a project.
        /// </summary>
        public static string MenuItem_GenericNetworkAdapter
            = Langs.MenuItem_GenericNetworkAdapter;

        public static string MenuItem_GoToHeatmaps
            = BUILD_HEATMAP_TOOLBAR_BUTTON_TITLE;

        /// <summary>
        /// The application name is filled into the help menu text once.
        /// </summary>
        public static string MenuItem_Help
            = string.Format(Main_MenuItem_Help, App_Name);

        public static string MenuItem_HideAddAccessPoint
            = PREDICTIVE_HIDE_ADD_ROUTER_BUTTON_MENU_TITLE;

        /// <summary>
        /// Hide hint and show hint read the HIDE and SHOW resources of MENU_ITEM_ respectively.
        /// </summary>
        public static string MenuItem_HideHint
            = MENU_ITEM_HIDE_HINT;

        /// <summary>
        /// ToolTip_HideHintPageSelector shares this resource.
        /// </summary>
        public static string MenuItem_HideHintPageSelector
            = HIDE_DETAILED_SWITCH_MENU_ITEM;

        public static string MenuItem_ImportProjectAliases
            = IMPORT_PROJECT_ALIASES_MENU_STR;

        public static string MenuItem_InvertSelection
            = INVERT_SELECTION_MENU_ITEM_TITLE;

        /// <summary>
        /// These visibility items reuse the resources of the matching checkboxes, so menu and
        /// checkbox labels stay identical.
        /// </summary>
        public static string MenuItem_IsAccessPointMarkerTitleVisible
            = PREFS_SURVEY_SHOW_AP_TITLES;

        public static string MenuItem_IsInterpolatedRegionVisible
            = Survey_MenuItem_IsInterpolatedRegionVisible;

        public static string MenuItem_IsMapVisible
            = PREFS_SURVEY_SHOW_MAP;

        public static string MenuItem_IsPathVisible
            = MENU_ITEM_SURVEY_TOGGLE_PATH;

        public static string MenuItem_IsUnmeasuredRegionVisible
            = PREFS_SURVEY_GREY_UNMESURED;

        public static string MenuItem_IsWallsVisible
            = Predictive_MenuItem_ShowWalls;

        /// <summary>
        /// A literal in Japanese script. The source file must keep an encoding that preserves these
        /// characters.
        /// </summary>
        public static string MenuItem_JaJp
            = "日本語";

        public static string MenuItem_LastSeen
            = LAST_SEEN_COLUMN_TITLE;

        /// <summary>
        /// The three line-delimiter items come from the CsvFormatOptions group.
        /// </summary>
        public static string MenuItem_LineDelimiterBoth
            = CsvFormatOptions_MenuItem_LineDelimiterBoth;

        public static string MenuItem_LineDelimiterCaretReturn
            = CsvFormatOptions_MenuItem_LineDelimiterCaretReturn;

        public static string MenuItem_LineDelimiterNewLine
            = CsvFormatOptions_MenuItem_LineDelimiterNewLine;

        /// <summary>
        /// Favorite and unfavorite read resources from different groups.
        /// </summary>
        public static string MenuItem_MakeFavorite
            = MAKE_FAVORITE_PROJECT_MENU_TITLE;

        public static string MenuItem_MergeProjects
            = App_MenuItem_MergeProjects;

        public static string MenuItem_MergeSnapshots
            = MENU_ITEM_MERGE_SNAPHOTS_TITLE;

        public static string MenuItem_Meters
            = METERS_UNIT_NAME;

        /// <summary>
        /// Written with the full path. Doc has no member named
        /// Survey_MenuItem_MoveAccessPointToGroup, so the short imported name would have worked as
        /// well.
        /// </summary>
        public static string MenuItem_MoveAccessPointToCustomGroup
            = Resources.Strings.Langs.Survey_MenuItem_MoveAccessPointToGroup;

        public static string MenuItem_MoveCheckedAccessPointsToCustomGroup
            = MENU_ITEM_MOVE_SELECTED_TO_GROUP_TITLE;

        public static string MenuItem_MoveCheckedAccessPointsToThisCustomGroup
            = MENU_ITEM_MOVE_SELECTED_TO_THIS_GROUP_TITLE;

        /// <summary>
        /// The move items need the Langs prefix, since Doc declares fields with the same names.
        /// </summary>
        public static string MenuItem_MoveExisting
            = Langs.MenuItem_MoveExisting;

        public static string MenuItem_MoveZoneToBuilding
            = Langs.MenuItem_MoveZoneToBuilding;

        /// <summary>
        /// The network names item reads the AP titles resource, the same one behind
        /// CheckBox_IsAccessPointTitlesVisible.
        /// </summary>
        public static string MenuItem_NetworkNames
            = PREFS_SURVEY_SHOW_AP_TITLES;

        /// <summary>
        /// Shares its prefixed resource with the no-adapters alert and text.
        /// </summary>
        public static string MenuItem_NoAdaptersFound
            = Langs.Main_MenuItem_AdapterNotFound;

        public static string MenuItem_Noise
            = DISCOVER_TABULAR_DATA_AVERAGE_NOISE;

        /// <summary>
        /// The plain open item reads the resource for activating a snapshot, not the project-open
        /// one below it.
        /// </summary>
        public static string MenuItem_Open
            = ACTIVATE_SNAPSHOT_MENU_TITLE;

        public static string MenuItem_OpenProject
            = OPEN_PROJECT_MENU_TITLE;

        /// <summary>
        /// Text_PassiveScanVisualizations reads the same resource.
        /// </summary>
        public static string MenuItem_PassiveScanVisualizations
            = POPUP_PASSIVE_STR;

        public static string MenuItem_Paste
            = MENU_ITEM_EDIT_PASTE;

        public static string MenuItem_PhyTypes
            = MENU_DISCOVER_FILTER_TYPE_MODE;

        /// <summary>
        /// Appends a literal "..." to the settings caption. The ellipsis is not part of the
        /// translated text.
        /// </summary>
        public static string MenuItem_Preferences
            = $"{Pref_Caption}...";

        /// <summary>
        /// A literal with a non-ASCII letter.
        /// </summary>
        public static string MenuItem_PtPt
            = "Português";

        public static string MenuItem_Quit
            = Main_MenuItem_Quit;

        public static string MenuItem_Recents
            = ROUTER_SETTINGS_SORT_RECENTS;

        public static string MenuItem_RelocateDataPoint
            = RELOCATE_POINT_ITEM_TITLE;

        /// <summary>
        /// The full path is used, though Doc has no member of that name.
        /// </summary>
        public static string MenuItem_RemoveAlias
            = Resources.Strings.Langs.Survey_MenuItem_RemoveAlias;

        public static string MenuItem_RemoveCustomGroup
            = MENU_ITEM_REMOVE_CUSTOM_GROUP_TITLE;

        /// <summary>
        /// Prefixed, since Doc declares a field with the same name.
        /// </summary>
        public static string MenuItem_RemoveObject
            = Langs.MenuItem_RemoveObject;

        public static string MenuItem_RemovePoint
            = REMOVE_POINT_ITEM_TITLE;

        public static string MenuItem_RemoveProjects
            = App_MenuItem_RemoveProjects;

        public static string MenuItem_Rename
            = MENU_ITEM_RENAME_TITLE;

        public static string MenuItem_RenameCustomGroup
            = MENU_ITEM_RENAME_CUSTOM_GROUP_TITLE;

        public static string MenuItem_ResumeScan
            = Survey_Button_EditSnapshot;

        /// <summary>
        /// The lower and upper channel-side items read PREDICTIVE_ROUTER resources.
        /// Text_RouterChannelSide supplies their heading.
        /// </summary>
        public static string MenuItem_RouterChannelSideLower
            = PREDICTIVE_ROUTER_CHANNEL_SIDE_LOWER;

        public static string MenuItem_RouterChannelSideUpper
            = PREDICTIVE_ROUTER_CHANNEL_SIDE_UPPER;

        public static string MenuItem_RouterNames
            = PREFS_SURVEY_DISPLAY_AP_NAMES;

        public static string MenuItem_RouterWindowAddToMap
            = ROUTER_SETTINGS_BUTTON_ADD_ROUTER_TITLE;

        /// <summary>
        /// The RSSI item reads the same filter resource as RadioButton_SignalStrength and
        /// Text_SignalStrength.
        /// </summary>
        public static string MenuItem_Rssi
            = Discover_Filter_Rssi;

        /// <summary>
        /// The five signal-quality filter items each read a FILTER_SIGNAL_ resource.
        /// </summary>
        public static string MenuItem_RssiAverage
            = FILTER_SIGNAL_AVERAGE;

        public static string MenuItem_RssiGood
            = FILTER_SIGNAL_GOOD;

        public static string MenuItem_RssiPoor
            = FILTER_SIGNAL_POOR;

        public static string MenuItem_RssiStrong
            = FILTER_SIGNAL_STRONG;

        public static string MenuItem_RssiWeak
            = FILTER_SIGNAL_WEAK;

        public static string MenuItem_SecurityTypes
            = VP_COL_SECURITY;

        public static string MenuItem_SelectAll
            = EXPORT_SELECT_ALL_MENU_ITEM_TITLE;

        /// <summary>
        /// The select-network items use the full path to reach Survey_MenuItem resources.
        /// </summary>
        public static string MenuItem_SelectAllNetworks
            = Resources.Strings.Langs.Survey_MenuItem_SelectAllNetworks;

        public static string MenuItem_SelectAvailableNetworks
            = Resources.Strings.Langs.Survey_MenuItem_SelectAvailableNetworks;

        public static string MenuItem_SelectByChannel
            = Discover_MenuItem_SelectByChannel;

        public static string MenuItem_SelectFiltered
            = SELECT_ALL_VISIBLE_MENU_ITEM_TITLE;

        public static string MenuItem_SendFeedback
            = TOOLBAR_HELP_MENU_ITEM_SEND_FEEDBACK;

        /// <summary>
        /// Shares its name with a Langs member, hence the prefix.
        /// </summary>
        public static string MenuItem_SeparateBuilding
            = Langs.MenuItem_SeparateBuilding;

        /// <summary>
        /// Show and hide for the add-access-point button read paired PREDICTIVE_ resources.
        /// </summary>
        public static string MenuItem_ShowAddAccessPoint
            = PREDICTIVE_SHOW_ADD_ROUTER_BUTTON_MENU_TITLE;

        public static string MenuItem_ShowDetails
            = MENU_ITEM_DISCOVER_SHOW_DETAILS;

        public static string MenuItem_ShowHint
            = MENU_ITEM_SHOW_HINT;

        public static string MenuItem_ShowHintPageSelector
            = SHOW_DETAILED_SWITCH_MENU_ITEM;

        /// <summary>
        /// Prefixed for the self-name reason.
        /// </summary>
        public static string MenuItem_ShowPanelInfo
            = Langs.MenuItem_ShowPanelInfo;

        public static string MenuItem_Signal
            = Discover_DataGridColumn_RecordRssi;

        public static string MenuItem_SignalAverage
            = AVG_COLUMN_TITLE;

        public static string MenuItem_SignalChart
            = GRAPH_COLUMN_TOOLTIP;

        public static string MenuItem_SignalLevel
            = Discover_DataGridColumn_RssiLevel;

        public static string MenuItem_SignalMax
            = MAX_COLUMN_TITLE;

        public static string MenuItem_SignalMin
            = MIN_COLUMN_TITLE;

        public static string MenuItem_SignalPercentage
            = SIGNAL_PERC_COLUMN_TITLE;

        /// <summary>
        /// Written with the full path to the SNR sort-type resource.
        /// </summary>
        public static string MenuItem_Snr
            = Resources.Strings.Langs.Survey_AccessPointSortType_BySnr;

        /// <summary>
        /// The ascending and descending sort items read the AZ and ZA router-settings resources.
        /// </summary>
        public static string MenuItem_SortAscending
            = ROUTER_SETTINGS_SORT_AZ;

        /// <summary>
        /// Sorting by changed time and by last opening read survey start-screen resources, while
        /// sorting by creation time uses the full path.
        /// </summary>
        public static string MenuItem_SortByChangingTime
            = SURVEY_START_SCREEN_SORT_BY_DATE_MODIFIED;

        public static string MenuItem_SortByCreationTime
           = Resources.Strings.Langs.Survey_ExplorerElementSortType_DateCreated;

        public static string MenuItem_SortByLastOpeningTime
            = SURVEY_START_SCREEN_SORT_BY_DATE_OPENED;

        /// <summary>
        /// Sort-by-name reuses the zone-name text resource.
        /// </summary>
        public static string MenuItem_SortByName
            = Survey_Text_ZoneName;

        public static string MenuItem_SortByZoneCount
            = Resources.Strings.Langs.Survey_ExplorerElementSortType_ZoneCount;

        public static string MenuItem_SortDescending
            = ROUTER_SETTINGS_SORT_ZA;

        public static string MenuItem_Ssid
            = SSID_COLUMN_TITLE;

        /// <summary>
        /// ToolTip_SsidNetworkName shares this resource.
        /// </summary>
        public static string MenuItem_SsidNetworkName
            = Discover_ComboBox_SortBySsid;

        /// <summary>
        /// Text_TroubleshootingVisualizations reads the same resource.
        /// </summary>
        public static string MenuItem_TroubleshootingVisualizations
            = TROUBLE_NAME_STR;

        public static string MenuItem_Type
            = Discover_Col_Type_Export;

        public static string MenuItem_Unfavorite
            = App_MenuItem_Unfavorite;

        public static string MenuItem_UpLevelInBuilding
            = Langs.MenuItem_UpLevelInBuilding;

        /// <summary>
        /// Promo_Text_HeaderForFeatures reads this same upgrade resource through Langs, but on
        /// every access.
        /// </summary>
        public static string MenuItem_UpgradeLicense
            = UPGRADE_PRO_LICENSE_MENU_ITEM_TITLE;

        /// <summary>
        /// The three value-delimiter items come from the CsvFormatOptions group.
        /// </summary>
        public static string MenuItem_ValueDelimiterComma
            = CsvFormatOptions_MenuItem_ValueDelimiterComma;

        public static string MenuItem_ValueDelimiterSemiColon
            = CsvFormatOptions_MenuItem_ValueDelimiterSemiColon;

        public static string MenuItem_ValueDelimiterTabulation
            = CsvFormatOptions_MenuItem_ValueDelimiterTabulation;

        public static string MenuItem_Vendor
            = VP_COL_VENDOR;

        /// <summary>
        /// Each MenuItem_Visualization field reads the same resource as the Misc Visualization
        /// field of the same suffix. The two copies can be reassigned independently.
        /// </summary>
        public static string MenuItem_VisualizationAccessPointQuantityCoverage
            = APS_COUNT_STR;

        public static string MenuItem_VisualizationBandCoverage
            = Survey_VisualizationType_BandCoverage;

        public static string MenuItem_VisualizationDownload
            = DOWNLOAS_SPEED_STR;

        public static string MenuItem_VisualizationHighNoise
            = TROUBLE_NOISE_STR;

        public static string MenuItem_VisualizationIperfTcpDownload
            = IPERF_TCP_DOWNLOAS_SPEED_STR;

        public static string MenuItem_VisualizationIperfTcpUpload
            = IPERF_TCP_UPLOAD_SPEED_STR;

        public static string MenuItem_VisualizationIperfUdpDownload
            = IPERF_UDP_DOWNLOAS_SPEED_STR;

        public static string MenuItem_VisualizationIperfUdpJitter
            = IPERF_UDP_JITTER_STR;

        public static string MenuItem_VisualizationIperfUdpUpload
            = IPERF_UDP_UPLOAD_SPEED_STR;

        /// <summary>
        /// The troubleshooting visualizations read TROUBLE_ resources, while the plain ones read
        /// _NAME_STR or speed resources.
        /// </summary>
        public static string MenuItem_VisualizationLowDownload
            = TROUBLE_DOWN_SPEED_STR;

        public static string MenuItem_VisualizationLowRssi
            = TROUBLE_RSSI_STR;

        public static string MenuItem_VisualizationLowSecondaryRssi
            = TROUBLE_RSSI_SECONDARY_STR;

        public static string MenuItem_VisualizationLowSir
            = TROUBLE_SIR_STR;

        public static string MenuItem_VisualizationLowSnr
            = TROUBLE_SNR_STR;

        public static string MenuItem_VisualizationLowUpload
            = TROUBLE_UP_SPEED_STR;

        public static string MenuItem_VisualizationNoise
            = NOISE_NAME_STR;

        public static string MenuItem_VisualizationPhyCoverage
            = MODE_PHY_COV_NAME_STR;

        public static string MenuItem_VisualizationRssi
            = RSSI_NAME_STR;

        public static string MenuItem_VisualizationSecondaryRssi
            = RSSI_SECONDARY_NAME_STR;

        public static string MenuItem_VisualizationSir
            = SIR_NAME_STR;

        public static string MenuItem_VisualizationSnr
            = SNR_NAME_STR;

        public static string MenuItem_VisualizationTransmit
            = TX_RATE_STR;

        public static string MenuItem_VisualizationUpload
            = UPLOAD_SPEED_STR;

        /// <summary>
        /// The walls-unjoin item reads a Predictive_MenuItem resource.
        /// </summary>
        public static string MenuItem_WallsUnjoint
            = Predictive_MenuItem_Unjoint;

        public static string MenuItem_WorkWithCutouts
            = Langs.MenuItem_WorkWithCutouts;

        /// <summary>
        /// Prefixed, and copied without filling. Any format slot in it is left for the caller.
        /// </summary>
        public static string MenuItem_ZoneHeaderFormat
            = Langs.MenuItem_ZoneHeaderFormat;

        #endregion

        #region Report

        /// <summary>
        /// The Report region labels report content. Many of its fields read _PDF resources, while
        /// the matching Text_ fields read _TEMPLATE ones, so report and on-screen wording can
        /// differ.
        /// </summary>
        public static string Report_APCountInSnapshot
            = Langs.Report_APCountInSnapshot;

        /// <summary>
        /// Four report fields share Predictive_Export_PropertyRssiMin: the AP quantity, band and
        /// PHY coverage levels, and Report_RssiMin.
        /// </summary>
        public static string Report_AccessPointQuantityCoverageLevel
            = Predictive_Export_PropertyRssiMin;

        public static string Report_BandCoverageLevel
            = Predictive_Export_PropertyRssiMin;

        /// <summary>
        /// Prefixed, since Doc declares a field with the same name. The building fields below
        /// follow the same rule.
        /// </summary>
        public static string Report_BandPower
            = Langs.Report_BandPower;

        /// <summary>
        /// The begin time reads an EXPORT_ resource, while the end time below reads a GLOB_ one.
        /// </summary>
        public static string Report_BeginTime
            = EXPORT_START_DATE_STR;

        public static string Report_Bssid
            = VP_COL_BSSID;

        public static string Report_Building
            = Langs.Report_Building;

        public static string Report_BuildingCount
            = Langs.Report_BuildingCount;

        public static string Report_BuildingDescription
            = Langs.Report_BuildingDescription;

        public static string Report_BuildingOtherZone
            = Langs.Report_BuildingOtherZone;

        public static string Report_Buildings
            = Langs.Report_Buildings;

        /// <summary>
        /// The changing and creation times read GLOB_ resources.
        /// </summary>
        public static string Report_ChangingTime
            = GLOB_CHANGING_TIME;

        public static string Report_Channel
            = VP_COL_CHANNEL;

        public static string Report_Company
            = EXPORT_PROJECT_COMPANY;

        public static string Report_Contents
            = ADVANCED_EXPORT_CONTENTS_TITLE;

        public static string Report_CreationTime
            = GLOB_CREATION_TIME;

        public static string Report_Customer
            = Predictive_Export_Label_Customer;

        public static string Report_DataPointCount
            = GP_DATAPOINTS;

        /// <summary>
        /// Download acceptable and critical read _PDF resources. The Text_Download fields read the
        /// _TEMPLATE counterparts.
        /// </summary>
        public static string Report_DownloadAcceptable
            = TROUBLE_DOWNLOAD_GOOD_VALUE_CAPTION_PDF;

        public static string Report_DownloadCritical
            = TROUBLE_DOWNLOAD_CRITICAL_VALUE_CAPTION_PDF;

        /// <summary>
        /// The max download reads a VP_COL resource, while the min reads a _PDF caption.
        /// </summary>
        public static string Report_DownloadMax
            = VP_COL_MAX_DOWNLOAD;

        public static string Report_DownloadMin
            = MIN_DOWN_SPEED_VALUE_CAPTION_PDF;

        public static string Report_Duration
            = EXPORT_DURATION_TITLE_STR;

        public static string Report_EndTime
            = GLOB_END_TIME;

        public static string Report_ExternalImagesInfo
            = VP_EXTERNAL_IMAGES;

        /// <summary>
        /// The footer and hyperlink read EXPORT_TITLE_PAGE resources. These are plain text, not
        /// Encode output.
        /// </summary>
        public static string Report_Footer
            = EXPORT_TITLE_PAGE_MORE_INFO_STRING;

        public static string Report_GeneralInfo
            = CP_GENERAL;

        public static string Report_HomePage
            = GLOB_SITE;

        public static string Report_Hyperlink
            = EXPORT_TITLE_PAGE_SITE_STRING;

        public static string Report_Id
            = GP_COL_ID;

        /// <summary>
        /// The iperf max labels read VP_COL_MAX resources, and the min labels read _PDF captions.
        /// </summary>
        public static string Report_IperfTcpDownloadMax
            = VP_COL_MAX_IPERF_TCP_DOWNLOAD;

        public static string Report_IperfTcpDownloadMin
            = MIN_IPERF_TCP_DOWN_SPEED_VALUE_CAPTION_PDF;

        public static string Report_IperfTcpUploadMax
            = VP_COL_MAX_IPERF_TCP_UPLOAD;

        /// <summary>
        /// This min label goes through the full path to a Survey_Property resource, unlike its
        /// download counterpart.
        /// </summary>
        public static string Report_IperfTcpUploadMin
            = Resources.Strings.Langs.Survey_Property_IperfTCPUploadMin;

        public static string Report_IperfUdpDownloadMax
            = VP_COL_MAX_IPERF_UDP_DOWNLOAD;

        public static string Report_IperfUdpDownloadMin
            = MIN_IPERF_UDP_DOWN_SPEED_VALUE_CAPTION_PDF;

        /// <summary>
        /// Both jitter labels read _PDF captions. Report_MaxIperfUdpJitter further down reads a
        /// separate VP_COL resource.
        /// </summary>
        public static string Report_IperfUdpJitterMax
            = MAX_IPERF_UDP_JITTER_VALUE_CAPTION_PDF;

        public static string Report_IperfUdpJitterMin
            = MIN_IPERF_UDP_JITTER_VALUE_CAPTION_PDF;

        public static string Report_IperfUdpUploadMax
            = VP_COL_MAX_IPERF_UDP_UPLOAD;

        /// <summary>
        /// Written with the full path to a Survey_Property resource.
        /// </summary>
        public static string Report_IperfUdpUploadMin
            = Resources.Strings.Langs.Survey_Property_IperfUDPUploadMin;

        /// <summary>
        /// The level count and name labels need the Langs prefix.
        /// </summary>
        public static string Report_LevelCount
            = Langs.Report_LevelCount;

        public static string Report_LevelName
            = Langs.Report_LevelName;

        /// <summary>
        /// Text_Location reads the same location resource.
        /// </summary>
        public static string Report_Location
            = PROJECT_INFO_WINDOW_DETAILS_PROJECT_LOCATION_TITLE;

        public static string Report_MapSize
            = EXPORT_ZONE_MAP_SIZE;

        public static string Report_MaxIperfUdpJitter
            = VP_COL_MAX_IPERF_JITTER;

        public static string Report_MaxSir
            = VP_COL_MAX_SIR;

        public static string Report_MaxSnr
            = VP_COL_MAX_SNR;

        /// <summary>
        /// The two network-count labels need the Langs prefix.
        /// </summary>
        public static string Report_NetworkCountCurrent
            = Langs.Report_NetworkCountCurrent;

        public static string Report_NetworkCountCurrentOther
             = Langs.Report_NetworkCountCurrentOther;

        /// <summary>
        /// The noise labels read the _PDF captions of TROUBLE_ and the MAX_ and MIN_ resources.
        /// </summary>
        public static string Report_NoiseAcceptable
            = TROUBLE_NOISE_GOOD_VALUE_CAPTION_PDF;

        public static string Report_NoiseCritical
            = TROUBLE_NOISE_CRITICAL_VALUE_CAPTION_PDF;

        public static string Report_NoiseMax
            = MAX_NOISE_VALUE_CAPTION_PDF;

        public static string Report_NoiseMin
            = MIN_NOISE_VALUE_CAPTION_PDF;

        /// <summary>
        /// Text_OtherAreas reads this same Langs resource through an explicit prefix.
        /// </summary>
        public static string Report_OtherZones
            = Langs.Report_OtherZones;

        public static string Report_PhyCoverageLevel
            = Predictive_Export_PropertyRssiMin;

        public static string Report_PhyTypes
            = VP_COL_PHY;

        public static string Report_PlanningDates
            = EXPORT_DATES_STR;

        /// <summary>
        /// The planning and survey descriptions each read a TP_APP _WIN resource.
        /// </summary>
        public static string Report_PlanningDescription
            = TP_APP_PREDICTIVE_DESCRIPTION_WIN;

        public static string Report_PlanningTitle
            = EXPORT_TITLE_PAGE_COLONTITLE_PREDICTIVE_STRING;

        public static string Report_ProjectDescription
            = GP_DESCRIPTION;

        /// <summary>
        /// The router count reads GP_COL_ROUTERS. The four count variants below need the Langs
        /// prefix.
        /// </summary>
        public static string Report_RouterCount
            = GP_COL_ROUTERS;

        public static string Report_RouterCountCurrent
             = Langs.Report_RouterCountCurrent;

        public static string Report_RouterCountCurrentTable
             = Langs.Report_RouterCountCurrentTable;

        public static string Report_RouterCountOther
             = Langs.Report_RouterCountOther;

        public static string Report_RouterCountOtherTable
             = Langs.Report_RouterCountOtherTable;

        /// <summary>
        /// Prefixed for the self-name reason.
        /// </summary>
        public static string Report_RouterName
            = Langs.Report_RouterName;

        /// <summary>
        /// The RSSI acceptable and critical labels read _PDF resources.
        /// </summary>
        public static string Report_RssiAcceptable
            = TROUBLE_RSSI_GOOD_VALUE_CAPTION_PDF;

        public static string Report_RssiCritical
            = TROUBLE_RSSI_CRITICAL_VALUE_CAPTION_PDF;

        public static string Report_RssiMax
            = VP_COL_MAX_RSSI;

        /// <summary>
        /// Shares its resource with the three coverage-level report fields.
        /// </summary>
        public static string Report_RssiMin
            = Predictive_Export_PropertyRssiMin;

        /// <summary>
        /// The secondary-RSSI labels follow the same _PDF pattern.
        /// </summary>
        public static string Report_SecondaryRssiAcceptable
            = TROUBLE_RSSI_SECONDARY_GOOD_VALUE_CAPTION_PDF;

        public static string Report_SecondaryRssiCritical
            = TROUBLE_RSSI_SECONDARY_CRITICAL_VALUE_CAPTION_PDF;

        public static string Report_SecondaryRssiMax
            = MAX_SECONDARY_SIGNAL_CAPTION_PDF;

        public static string Report_SecondaryRssiMin
            = MIN_SECONDARY_SIGNAL_CAPTION_PDF;

        public static string Report_Security
            = VP_COL_SECURITY;

        /// <summary>
        /// The SIR labels read _PDF captions, like the SNR labels further down.
        /// </summary>
        public static string Report_SirAcceptable
            = TROUBLE_SIR_GOOD_VALUE_CAPTION_PDF;

        public static string Report_SirCritical
            = TROUBLE_SIR_CRITICAL_VALUE_CAPTION_PDF;

        public static string Report_SirMax
            = MAX_SIR_VALUE_CAPTION_PDF;

        public static string Report_SirMin
            = MIN_SIR_VALUE_CAPTION_PDF;

        /// <summary>
        /// The snapshot label and snapshot count need the Langs prefix, while the snapshots list
        /// heading reads a PROJECT_INFO resource.
        /// </summary>
        public static string Report_Snapshot
            = Langs.Report_Snapshot;

        public static string Report_Snapshots
            = PROJECT_INFO_WINDOW_VIEW_SWITCH_SNAPSHOTS_TITLE;

        public static string Report_SnapshotCount
            = Langs.Report_SnapshotCount;

        public static string Report_SnapshotDescription
            = EXPORT_SNAPSHOT_DESCRIPTION;

        /// <summary>
        /// The free snapshot, visualization and zone labels read CP_ and VP_HEADER resources.
        /// </summary>
        public static string Report_SnapshotFree
            = CP_SNAPSHOT;

        public static string Report_SnrAcceptable
            = TROUBLE_SNR_GOOD_VALUE_CAPTION_PDF;

        public static string Report_SnrCritical
            = TROUBLE_SNR_CRITICAL_VALUE_CAPTION_PDF;

        public static string Report_SnrMax
            = MAX_SNR_VALUE_CAPTION_PDF;

        public static string Report_SnrMin
             = MIN_SNR_VALUE_CAPTION_PDF;

        /// <summary>
        /// Prefixed, since Doc declares a field with the same name.
        /// </summary>
        public static string Report_SurveyDates
             = Langs.Report_SurveyDates;

        public static string Report_SurveyDescription
             = TP_APP_SURVEY_DESCRIPTION_WIN;

        public static string Report_SurveyDuration
             = GLOB_DURATION;

        public static string Report_SurveyTitle
             = EXPORT_TITLE_PAGE_COLONTITLE_STRING;

        /// <summary>
        /// Text_Surveyor reads the same GP_SURVEYOR resource.
        /// </summary>
        public static string Report_Surveyor
            = GP_SURVEYOR;

        /// <summary>
        /// The transmit labels read _PDF captions.
        /// </summary>
        public static string Report_TransmitMax
            = MAX_TX_RATE_VALUE_CAPTION_PDF;

        public static string Report_TransmitMin
             = MIN_TX_RATE_VALUE_CAPTION_PDF;

        public static string Report_UploadAcceptable
            = TROUBLE_UPLOAD_GOOD_VALUE_CAPTION_PDF;

        public static string Report_UploadCritical
            = TROUBLE_UPLOAD_CRITICAL_VALUE_CAPTION_PDF;

        /// <summary>
        /// The upload max and min use the full path to Survey_Property resources.
        /// </summary>
        public static string Report_UploadMax
            = Resources.Strings.Langs.Survey_Property_UploadMax;

        public static string Report_UploadMin
            = Resources.Strings.Langs.Survey_Property_UploadMin;

        /// <summary>
        /// Prefixed for the self-name reason, as is Report_Zone below.
        /// </summary>
        public static string Report_Visualization
             = Langs.Report_Visualization;

        public static string Report_VisualizationCount
             = EXPORT_SNAPSHOT_VISAUALIZATIONS;

        public static string Report_VisualizationFree
             = VP_HEADER;

        public static string Report_VisualizationSingle
            = VP_HEADER_SINGLE;

        public static string Report_Zone
             = Langs.Report_Zone;

        /// <summary>
        /// The zone count reads GP_ZONES.
        /// </summary>
        public static string Report_ZoneCount
            = GP_ZONES;

        public static string Report_ZoneDescription
             = EXPORT_ZONE_DESCRIPTION;

        public static string Report_ZoneFree
             = CP_ZONE;

        public static string Report_ZoneName
            = ADVANCED_EXPORT_ZONE_TITLE;

        /// <summary>
        /// Prefixed, since Doc declares a field with the same name.
        /// </summary>
        public static string Report_ZonesLevels
             = Langs.Report_ZonesLevels;

        #endregion

        #region RadioButtons

        /// <summary>
        /// The RadioButtons region labels option groups. Several entries reuse mode names or
        /// descriptions that also appear in the ToolTip and Misc regions.
        /// </summary>
        public static string RadioButton_ActiveScan
            = Pref_RadioButton_ActiveScan;

        /// <summary>
        /// The disabled option reads ACTIVE_SCAN_DISABLED, which is a separate resource from the
        /// alert texts of the same name.
        /// </summary>
        public static string RadioButton_ActiveScanDisabled
            = ACTIVE_SCAN_DISABLED;

        public static string RadioButton_ActiveScanForChecked
            = ACTIVE_SCAN_ENABLE_SELECTED;

        /// <summary>
        /// Written with the full path. The resource is copied unfilled, so its slot is filled by
        /// the caller.
        /// </summary>
        public static string RadioButton_ActiveScanForCheckedFormat
            = Resources.Strings.Langs.Survey_ActiveScanEnableType_ForCheckedFormat;

        public static string RadioButton_ActiveScanForCurrent
            = ACTIVE_SCAN_ENABLE_CONNECTED;

        /// <summary>
        /// Each export option pairs a title with a Sub description, both read from EXPORT_ITEM
        /// resources.
        /// </summary>
        public static string RadioButton_AdvancedExport
            = EXPORT_ITEM_TITLE_ADVANCED;

        public static string RadioButton_AdvancedExportSub
            = EXPORT_ITEM_DESCRIPTION_ADVANCED;

        public static string RadioButton_Aliases
            = PREFS_TOOLBAR_ALIASES_LABEL;

        /// <summary>
        /// The backup and blank-canvas options need the Langs prefix.
        /// </summary>
        public static string RadioButton_Backup
            = Langs.RadioButton_Backup;

        public static string RadioButton_BlankCanvas
            = Langs.RadioButton_BlankCanvas;

        /// <summary>
        /// A fixed band number between the localized legend text and the unit. The Text_Channels
        /// fields below are built identically.
        /// </summary>
        public static string RadioButton_Channels24
            = $"{DISCOVER_GRAPH_CHANNELS_LEGEND_STR} 2.4 {GHZ_DIM_STR}";

        /// <summary>
        /// The band is written as literal text inside the template, not as a number, so no culture
        /// decimal separator can alter it. Text_Channels5 repeats this exact template.
        /// </summary>
        public static string RadioButton_Channels5
            = $"{DISCOVER_GRAPH_CHANNELS_LEGEND_STR} 5 {GHZ_DIM_STR}";

        /// <summary>
        /// Same template with the 6 band. Editing it here does not change Text_Channels6.
        /// </summary>
        public static string RadioButton_Channels6
             = $"{DISCOVER_GRAPH_CHANNELS_LEGEND_STR} 6 {GHZ_DIM_STR}";

        /// <summary>
        /// The custom and from-list options read PLANNING_EDIT_AP_TYPE resources.
        /// </summary>
        public static string RadioButton_Custom
            = PLANNING_EDIT_AP_TYPE_CUSTOM;

        /// <summary>
        /// A literal English label, not localized.
        /// </summary>
        public static string RadioButton_Development
             = "Development";

        /// <summary>
        /// The draw-map option reads a Survey_Button resource. RadioButton_SurveyDrawIt further
        /// down reads a MAP_TYPE one.
        /// </summary>
        public static string RadioButton_DrawMap
             = Survey_Button_DrawMap;

        public static string RadioButton_FromList
            = PLANNING_EDIT_AP_TYPE_LIST;

        public static string RadioButton_General
             = Reporter_RadioButton_General;

        public static string RadioButton_Heatmap
            = PREFS_TOOLBAR_HEATMAP_LABEL;

        public static string RadioButton_Http
             = Pref_RadioButton_Http;

        /// <summary>
        /// RadioButton_Inspector and Inspector in Misc read the same App_Discover resource.
        /// </summary>
        public static string RadioButton_Inspector
             = App_Discover;

        /// <summary>
        /// ToolTip_InspectorDescription shares this description resource.
        /// </summary>
        public static string RadioButton_InspectorDescription
             = Main_RadioButton_DiscoverDescription;

        public static string RadioButton_Iperf
             = Pref_RadioButton_Iperf;

        /// <summary>
        /// The level-zone-name and load-from-file options need the Langs prefix.
        /// </summary>
        public static string RadioButton_LevelZoneName
             = Langs.RadioButton_LevelZoneName;

        public static string RadioButton_LoadFromFile
             = Langs.RadioButton_LoadFromFile;

        public static string RadioButton_Log
             = Rep_RadioButton_Log;

        public static string RadioButton_MapView
             = PREFS_TOOLBAR_MAP_VIEW_LABEL;

        /// <summary>
        /// The plain networks option. The counter variant below appends a placeholder to the same
        /// resource.
        /// </summary>
        public static string RadioButton_Networks
             = SURVEY_SIDEBAR_SWITCH_BUTTON_NETWORKS_TITLE;

        /// <summary>
        /// The doubled braces leave a literal "(" "{0}" ")" after the title. Example: "Networks
        /// ({0})" is later formatted with a count into "Networks (12)".
        /// </summary>
        public static string RadioButton_NetworksWithCounter
             = $"{SURVEY_SIDEBAR_SWITCH_BUTTON_NETWORKS_TITLE} ({{0}})";

        public static string RadioButton_OnlyHeatmapExport
             = EXPORT_ITEM_TITLE_HEATMAP;

        public static string RadioButton_OnlyHeatmapExportSub
             = EXPORT_ITEM_DESCRIPTION_HEATMAP;

        /// <summary>
        /// Planning in Misc reads the same MODE_NAME_PLANNING resource.
        /// </summary>
        public static string RadioButton_Planning
             = MODE_NAME_PLANNING;

        /// <summary>
        /// ToolTip_PredictiveDescription shares this resource.
        /// </summary>
        public static string RadioButton_PredictiveDescription
             = Main_RadioButton_PlanningDescription;

        public static string RadioButton_Privacy
             = PREFS_TOOLBAR_PRIVACY;

        public static string RadioButton_QuickExport
             = EXPORT_ITEM_TITLE_QUICK;

        /// <summary>
        /// Quick export has separate planning and survey descriptions from different resource
        /// groups.
        /// </summary>
        public static string RadioButton_QuickExportSubPlanning
             = Predictive_Export_RadioButton_QuickExplanation;

        public static string RadioButton_QuickExportSubSurvey
             = EXPORT_ITEM_DESCRIPTION_QUICK;

        public static string RadioButton_RawDataExport
             = EXPORT_ITEM_TITLE_RAW;

        public static string RadioButton_RawDataExportSub
             = EXPORT_ITEM_DESCRIPTION_RAW;

        /// <summary>
        /// ToolTip_RouterSettingsAccessPointType and ToolTip_RouterSettingsAntennaType read these
        /// same switch-title resources.
        /// </summary>
        public static string RadioButton_RouterSettingsAccessPointType
            = ROUTER_SETTINGS_AP_SWITCH_TITLE;

        public static string RadioButton_RouterSettingsAntennaType
            = ROUTER_SETTINGS_ANTENNA_SWITCH_TITLE;

        public static string RadioButton_SharedSettings
             = Pref_RadioButton_SharedSettings;

        /// <summary>
        /// Shares Discover_Filter_Rssi with MenuItem_Rssi and Text_SignalStrength.
        /// </summary>
        public static string RadioButton_SignalStrength
             = Discover_Filter_Rssi;

        /// <summary>
        /// Survey in Misc reads the same App_Survey resource.
        /// </summary>
        public static string RadioButton_Survey
             = App_Survey;

        /// <summary>
        /// ToolTip_SurveyDescription shares this resource.
        /// </summary>
        public static string RadioButton_SurveyDescription
             = Main_RadioButton_SurveyDescription;

        public static string RadioButton_SurveyDrawIt
             = MAP_TYPE_TITLE_DRAW;

        /// <summary>
        /// The zones option reads the project-details radio-button resource.
        /// </summary>
        public static string RadioButton_Zones
            = ProjectDetails_RadioButton_Project;

        #endregion

        #region TextBlocks

        /// <summary>
        /// The TextBlocks region holds display labels, hints and formats. Some are composed from
        /// several resources, and a few read Doc fields declared earlier in the same region.
        /// </summary>
        public static string Text_AccessPointClusterBadge
             = Langs.Text_AccessPointClusterBadge;

        public static string Text_AccessPointCount
             = Langs.Text_AccessPointCount;

        /// <summary>
        /// These access-point labels use the full path. Doc has no members with those exact names.
        /// </summary>
        public static string Text_AccessPointCountProperty
             = Resources.Strings.Langs.Predictive_Label_SnapshotRouters;

        public static string Text_AccessPointDetectionProximity
            = Resources.Strings.Langs.MIN_SHOW_AP_VALUE_CAPTION_TEMPLATE;

        public static string Text_AccessPointHeader
            = SurveyPopup_Text_AccessPointHeader;

        public static string Text_AccessPointInfo
            = Resources.Strings.Langs.SURVEY_SIDEBAR_INFO_NETWORKS_TITLE;

        public static string Text_AccessPointMarkerSize
             = PREFS_SURVEY_AP_MARKERS_SIZE_TITLE;

        /// <summary>
        /// Text_AccessPointMarkersSize reads the same marker-indicator resource.
        /// </summary>
        public static string Text_AccessPointMarkers
             = ADVANCED_EXPORT_OPTIONS_APS_INDICATOR;

        public static string Text_AccessPointMarkersSize
             = ADVANCED_EXPORT_OPTIONS_APS_INDICATOR;

        public static string Text_AccessPointModel
             = Resources.Strings.Langs.SURVEY_SIDEBAR_INFO_ROUTER_MODEL_NAME;

        public static string Text_AccessPointName
             = ROUTER_SETTINGS_AP_NAME;

        public static string Text_AccessPointQuantityCoverageHint
             = Resources.Strings.Langs.VISUALIZE_HINT_APS_COUNT;

        /// <summary>
        /// MIN_VALUE_CAPTION_TEMPLATE also backs Text_BandCoverageLevel, Text_PhyCoverageLevel and
        /// Text_RssiMin. It is copied unfilled.
        /// </summary>
        public static string Text_AccessPointQuantityCoverageLevel
             = MIN_VALUE_CAPTION_TEMPLATE;

        public static string Text_AccessPointTransmitPower
             = Resources.Strings.Langs.SURVEY_SIDEBAR_INFO_ROUTER_POWER;

        public static string Text_AccessPoints
             = ADVANCED_EXPORT_OPTIONS_APS_SECTION;

        /// <summary>
        /// The activation code description reads an Activation_Text resource. The offline
        /// description below is built from a format instead.
        /// </summary>
        public static string Text_ActivationCodeDescription
             = Activation_Text_ActivationCodeDescription;

        /// <summary>
        /// The format is filled first: "{0}" is written back into slot {0}, and msg006 goes into
        /// slot {1}. The resulting text, which still holds {0}, is then passed to Encode together
        /// with one link pair.
        /// </summary>
        public static string Text_ActivationOfflineDescription
             = HyperlinksFinder.Encode(string.Format(Activation_Text_OfflineManualFormat, "{0}", msg006),
                (Refs.OfflineActivationPage, "updates.vendor.example"));

        /// <summary>
        /// The offline header is copied plain. Only its description gets a link.
        /// </summary>
        public static string Text_ActivationOfflineHeader
             = Activation_Text_OfflineHeader;

        /// <summary>
        /// Copied unfilled, although the resource it reads is named as a format. The caller
        /// supplies any values.
        /// </summary>
        public static string Text_ActivationSuccessHeader
             = ActivationSuccess_Text_MessageFormat;

        public static string Text_Active
             = Discover_Label_ActivesLegendMark;

        /// <summary>
        /// The millisecond unit is filled into the delay label once. As with every one-argument
        /// Format here, a {1} in the resource would break type initialization.
        /// </summary>
        public static string Text_ActiveScanDelay
             = string.Format(PREFS_ACTIVE_SCAN_DELAY_TITLE, MS_DIM_STR);

        public static string Text_ActiveScanHeader
             = ACTIVE_SCAN_NETWORKS_SELECT_WINDOW_TITLE;

        public static string Text_ActiveScanParametersDescription
             = NEW_ZONE_WIZARD_ACTIEV_SCAN_DESCRIPTION;

        public static string Text_ActiveScanVisualizations
             = POPUP_ACTIVE_STR;

        /// <summary>
        /// The adapter-changed format is copied as it stands. The paused, resumed and scan-interval
        /// record formats further down are copied the same way.
        /// </summary>
        public static string Text_AdapterChangedFormat
             = Discover_Record_AdapterChangedFormat;

        public static string Text_AdapterDisabled
             = Discover_Text_EmptyStateByErrorReasonAdapterDisabled;

        public static string Text_AdapterNotFound
             = Discover_Text_EmptyStateByErrorAdapterUnavailableReason;

        public static string Text_AddAccessPoint
             = PLANNING_EDIT_AP_TYPE_TITLE;

        /// <summary>
        /// The add-band warning reads a PREDICTIVE_ROUTER hint resource.
        /// </summary>
        public static string Text_AddingBandWarning
            = PREDICTIVE_ROUTER_ADD_BAND_HINT;

        public static string Text_AddingRoutersHint
             = HINT_PLANNING_ADD_ROUTER;

        /// <summary>
        /// The advanced export wait text. The progress format below is copied unfilled.
        /// </summary>
        public static string Text_AdvancedExport
             = Wait_Text_AdvancedExport;

        /// <summary>
        /// This must stay above Text_AdvancedExportBuildingPrefix, which reads it while the type
        /// initializes.
        /// </summary>
        public static string Text_AdvancedExportBuilding
            = ADVANCED_EXPORT_BUILDING_TITLE;

        /// <summary>
        /// This field reads Text_AdvancedExportBuilding. Static fields initialize in textual order,
        /// so that field must stay declared above this one, or it will still be null here. Example:
        /// "Building {0} of {1} - ".
        /// </summary>
        public static string Text_AdvancedExportBuildingPrefix
            = $"{Text_AdvancedExportBuilding} {{0}} {APP_OF} {{1}} - ";

        /// <summary>
        /// Prefixed, since Doc declares a field with the same name.
        /// </summary>
        public static string Text_AdvancedExportFinalizing
             = Langs.Text_AdvancedExportFinalizing;

        /// <summary>
        /// Text_AdvancedExportLevelsProgress, declared next, reads this field during
        /// initialization.
        /// </summary>
        public static string Text_AdvancedExportLevel
             = ADVANCED_EXPORT_LEVEL_TITLE;

        /// <summary>
        /// Depends on Text_AdvancedExportLevel being declared above it. Three placeholders remain:
        /// the current index, the total, and a detail text.
        /// </summary>
        public static string Text_AdvancedExportLevelsProgress
             = $"{Text_AdvancedExportLevel} {{0}} {APP_OF} {{1}} - {{2}}";

        /// <summary>
        /// Copied unfilled from a Wait_Text format resource.
        /// </summary>
        public static string Text_AdvancedExportProgress
             = Wait_Text_AdvancedExportProgressFormat;

        /// <summary>
        /// The zone label is the default zone name resource, which ZoneNameDefault also reads. The
        /// zones-in-building progress below depends on it being declared first.
        /// </summary>
        public static string Text_AdvancedExportZone
            = DEFAULT_ZONE_NAME;

        /// <summary>
        /// Depends on Text_AdvancedExportZone being declared above it, for the same ordering reason
        /// as the building prefix.
        /// </summary>
        public static string Text_AdvancedExportZonesInBuildingProgress
            = $"{Text_AdvancedExportZone} {{0}} {APP_OF} {{1}} - {{2}}";

        /// <summary>
        /// The count is fixed at "1", and only {0} is left open. Example: "1 Zone - {0}".
        /// </summary>
        public static string Text_AdvancedExportZoneProgress
            = $"{"1"} {GLOB_ZONE} - {{0}}";

        /// <summary>
        /// The placeholders are written as interpolated string literals, so they appear as plain
        /// {0}, {1} and {2} in the result.
        /// </summary>
        public static string Text_AdvancedExportZonesProgress
            = $"{"{0}"} {APP_OF} {"{1}"} {GLOB_ZONES} - {"{2}"}";

        /// <summary>
        /// ToolTip_AliasProperty shares this sidebar alias resource.
        /// </summary>
        public static string Text_Alias
             = SURVEY_SIDEBAR_INFO_NETWORK_ALIAS;

        public static string Text_AliasName
             = DgTextEdit_Text_AliasName;

        public static string Text_AliasesHeader
             = PREFS_ALISES_LORLATO_WIDE_ALIASES_TITLE;

        /// <summary>
        /// The align-levels texts need the Langs prefix.
        /// </summary>
        public static string Text_AlignLevels
             = Langs.Text_AlignLevels;

        public static string Text_AlignLevelsHint
             = Langs.Text_AlignLevelsHint;

        public static string Text_AllProjectsHeader
             = PREFS_SURVEY_SAMPLE_SECTION_HEADER_TITLE_ALL_PROJECTS;

        public static string Text_AnalyticsExplanation
             = PREFS_ENABLE_ANALITICS_DESCRIPTION;

        /// <summary>
        /// The antenna usage count is a _TEMPLATE_WIN resource, copied unfilled.
        /// </summary>
        public static string Text_AntennaUsageCount
             = USED_ANTENNAS_COUNT_TEMPLATE_WIN;

        public static string Text_AppUpdateDownloadFormat
             = Wait_Text_AppUpdateDownloadFormat;

        public static string Text_AppUpdateDownloadFormatSub
             = Wait_Description_AppUpdateDownloadFormat;

        public static string Text_AppVersion
             = About_Text_VersionFormat;

        public static string Text_AreaMap
             = Langs.Text_AreaMap;

        public static string Text_BackupExplanation
             = PREFS_BACKUP_DESCRIPTION;

        /// <summary>
        /// The coverage hints read VISUALIZE_HINT resources.
        /// </summary>
        public static string Text_BandCoverageHint
             = VISUALIZE_HINT_FREQ_COV;

        public static string Text_BandCoverageLevel
             = MIN_VALUE_CAPTION_TEMPLATE;

        public static string Text_BeginTimeProperty
             = SurveyDetails_Text_SnapshotBeginTime;

        /// <summary>
        /// ToolTip_BssidProperty shares this sidebar BSSID resource.
        /// </summary>
        public static string Text_Bssid
             = SURVEY_SIDEBAR_INFO_NETWORK_BSSID;

        /// <summary>
        /// The building name labels need the Langs prefix.
        /// </summary>
        public static string Text_BuildingName
             = Langs.Text_BuildingName;

        public static string Text_BuildingNameProperty
             = Langs.Text_BuildingNameProperty;

        public static string Text_BuildingsProperty
             = Langs.Text_BuildingsProperty;

        public static string Text_BuildingsZonesSnapshots
             = Langs.Text_BuildingsZonesSnapshots;

        public static string Text_BuildingsZonesSnapshotsHeader
             = Langs.Text_BuildingsZonesSnapshotsHeader;

        /// <summary>
        /// The calibration page header and description read NEW_ZONE_WIZARD resources.
        /// </summary>
        public static string Text_CalibrationPageDescription
             = NEW_ZONE_WIZARD_CALIBRATION_DESCRIPTION;

        public static string Text_CalibrationPageHeader
             = NEW_ZONE_WIZARD_CALIBRATION_TITLE;

        public static string Text_CalibrationValue
             = Survey_Text_Value;

        public static string Text_ChangingTimeProperty
            = PROJECT_INFO_WINDOW_DETAILS_PROJECT_MODIFIED_TITLE;

        /// <summary>
        /// ToolTip_ChannelProperty reads the same sidebar channel resource.
        /// </summary>
        public static string Text_Channel
            = SURVEY_SIDEBAR_INFO_NETWORK_CHANNEL;

        public static string Text_Channels
            = DISCOVER_GRAPH_CHANNELS_LEGEND_STR;

        /// <summary>
        /// Built the same way as RadioButton_Channels24 but as its own string. Both share the fixed
        /// "2.4" text.
        /// </summary>
        public static string Text_Channels24
            = $"{DISCOVER_GRAPH_CHANNELS_LEGEND_STR} 2.4 {GHZ_DIM_STR}";

        public static string Text_Channels5
            = $"{DISCOVER_GRAPH_CHANNELS_LEGEND_STR} 5 {GHZ_DIM_STR}";

        public static string Text_Channels6
            = $"{DISCOVER_GRAPH_CHANNELS_LEGEND_STR} 6 {GHZ_DIM_STR}";

        public static string Text_CheckingForUpdates
            = Wait_Text_CheckingForUpdates;

        public static string Text_ChooseTreeViewItem
            = Survey_Text_ChooseTreeViewItem;

        /// <summary>
        /// Text_HeatmapSettingFor reads the same resource.
        /// </summary>
        public static string Text_ChooseVisualization
            = PREFS_HEATMAP_SETTINGS_FOR_TITLE;

        /// <summary>
        /// The clear-history label reads a PREFS_DISCOVER resource.
        /// </summary>
        public static string Text_ClearHistory
            = PREFS_DISCOVER_EARSE_OLD_DATA;

        public static string Text_ClearInactiveNetworks
            = Pref_Text_ClearInactiveNetworks;

        public static string Text_Color
            = Predictive_TextBlock_Color;

        public static string Text_Company
            = ADVANCED_EXPORT_WINDOW_TITLES_COMPANY;

        public static string Text_Copyrights
            = About_Text_CopyrightsFormat;

        /// <summary>
        /// The selected-networks count is copied as a _TEMPLATE_WIN resource.
        /// </summary>
        public static string Text_CountSelectedInfo
            = SELECTED_NETWORKS_STRING_TEMPLATE_WIN;

        /// <summary>
        /// The application name is filled in once, as in Caption_Crash. Text_Feedback follows the
        /// same pattern.
        /// </summary>
        public static string Text_Crash
            = string.Format(Reporter_Label_Crash, App_Name);

        public static string Text_CreateAp
            = PLANNING_EDIT_AP_WINDOW_TITLE;

        /// <summary>
        /// The display text of this link is itself a localized resource.
        /// </summary>
        public static string Text_CreateApQuestion
            = HyperlinksFinder.Encode(ROUTER_SETTINGS_NOT_FOUND_ADD_MODEL_TEMPLATE_WIN,
                (Refs.RouterNotFoundPage, ROUTER_SETTINGS_NOT_FOUND_ADD_LINK_STR));

        /// <summary>
        /// The merged-project wait text is copied unfilled from its Format resource.
        /// </summary>
        public static string Text_CreatingMergedProjectFormat
            = Wait_Text_CreatingMergedProjectFormat;

        public static string Text_CreationTimeProperty
            = PROJECT_INFO_WINDOW_DETAILS_PROJECT_CREATED_TITLE;

        /// <summary>
        /// Shares the crop-area resource with MenuItem_EditCutting.
        /// </summary>
        public static string Text_CropHeatmapArea
            = MENU_ITEM_SURVEY_TOGGLE_EDIT_CROP_AREA;

        public static string Text_CrossPlatform
            = Langs.Text_CrossPlatform;

        public static string Text_CsvHeader
            = CsvFormatOptions_Text_Header;

        /// <summary>
        /// Report_Customer reads the same customer resource.
        /// </summary>
        public static string Text_Customer
            = Predictive_Export_Label_Customer;

        /// <summary>
        /// Text_DataPointMarkers reads the same resource. Text_DataPointMarkerTypes and
        /// Text_DataPointMarkersProperty share another one.
        /// </summary>
        public static string Text_DataPointCountProperty
            = PROJECT_INFO_WINDOW_SNAPSHOTS_POINTS_TITLE;

        public static string Text_DataPointMarkerTypes
            = PREFS_SURVEY_SAMPLE_INDICATOR_TYPE_TITLE;

        public static string Text_DataPointMarkers
            = PROJECT_INFO_WINDOW_SNAPSHOTS_POINTS_TITLE;

        public static string Text_DataPointMarkersProperty
            = PREFS_SURVEY_SAMPLE_INDICATOR_TYPE_TITLE;

        public static string Text_DataPointPageDescription
            = NEW_ZONE_WIZARD_DATAPOINT_DESCRIPTION;

        public static string Text_DataPointPageHeader
            = NEW_ZONE_WIZARD_DATAPOINT_TITLE;

        /// <summary>
        /// Written with the full path to the radius description format. It is copied unfilled.
        /// </summary>
        public static string Text_DataPointRadius
            = Resources.Strings.Langs.Survey_DataPointRadiusTypeDescriptionFormat;

        public static string Text_DataPointRadiusExtra
            = Survey_DataPointRadiusTypeDescription_Extra;

        public static string Text_DataPointRadiusLarge
            = Survey_DataPointRadiusTypeDescription_Large;

        public static string Text_DataPointRadiusMedium
            = Survey_DataPointRadiusTypeDescription_Medium;

        public static string Text_DataPointRadiusSmall
            = Survey_DataPointRadiusTypeDescription_Small;

        public static string Text_DataPointRadiusTiny
            = Survey_DataPointRadiusTypeDescription_Tiny;

        /// <summary>
        /// The very-large radius reads a resource outside the Survey_DataPointRadiusTypeDescription
        /// family, so changes to that family do not affect it.
        /// </summary>
        public static string Text_DataPointRadiusVeryLarge
            = ZONE_TYPE_OUTDOR_MEDIUM_HOUSING;

        /// <summary>
        /// Text_HeatmapDataScale reads this same Langs resource.
        /// </summary>
        public static string Text_DataScale
             = Langs.Text_DataScale;

        public static string Text_DataScaleActualDescription
             = Langs.Text_DataScaleActualDescription;

        public static string Text_DataScaleActualWarning
            = Langs.Text_DataScaleActualWarning;

        public static string Text_Date
            = ADVANCED_EXPORT_WINDOW_TITLES_DATE;

        /// <summary>
        /// DecibelM in Misc reads DBM_STR too. The signal-range texts fill it in as their unit.
        /// </summary>
        public static string Text_DecibelM
            = DBM_STR;

        public static string Text_DefaultAntennasGroupName
             = DEFAULT_ANTENNAS_GROUP_NAME;

        /// <summary>
        /// The three edition descriptions read ActivationSuccess_Text resources.
        /// </summary>
        public static string Text_DescriptionEnterprise
             = ActivationSuccess_Text_DescriptionEnterprise;

        public static string Text_DescriptionHome
             = ActivationSuccess_Text_DescriptionHome;

        public static string Text_DescriptionPro
             = ActivationSuccess_Text_DescriptionPro;

        public static string Text_DescriptionProperty
            = SurveyExport_Text_Description;

        public static string Text_DestinationBuildingsAndZones
            = Langs.Text_DestinationBuildingsAndZones;

        public static string Text_DestinationZones
            = MERGE_PROJECT_DESTINATION_ZONES_TITLE;

        /// <summary>
        /// A literal that names a specific edition. It is not localized.
        /// </summary>
        public static string Text_DevelopmentDisclaimer
             = "These settings are only visible in the LorlaTo Beta Edition.";

        /// <summary>
        /// The development headers are fixed English literals, like the disclaimer above.
        /// </summary>
        public static string Text_DevelopmentGeneralSettingsHeader
             = "General settings:";

        public static string Text_DevelopmentHeatmapsSettingsHeader
             = "Heatmaps settings:";

        public static string Text_DevelopmentInfoHeader
             = "Info:";

        public static string Text_DevelopmentNotificationSettingsHeader
             = "Notification settings:";

        /// <summary>
        /// The discover texts need the Langs prefix.
        /// </summary>
        public static string Text_DiscoverDescription
             = Langs.Text_DiscoverDescription;

        public static string Text_DiscoverHeader
             = Langs.Text_DiscoverHeader;

        /// <summary>
        /// The download acceptable and critical labels read _TEMPLATE resources. Report_
        /// counterparts read _PDF ones.
        /// </summary>
        public static string Text_DownloadAcceptable
             = TROUBLE_DOWNLOAD_GOOD_VALUE_CAPTION_TEMPLATE;

        public static string Text_DownloadCritical
             = TROUBLE_DOWNLOAD_CRITICAL_VALUE_CAPTION_TEMPLATE;

        public static string Text_DownloadHint
             = VISUALIZE_HINT_DOWN_SPEED;

        public static string Text_DownloadMax
             = MAX_DOWN_SPEED_VALUE_CAPTION_TEMPLATE;

        public static string Text_DownloadMin
             = MIN_DOWN_SPEED_VALUE_CAPTION_TEMPLATE;

        public static string Text_EditAntennaHeader
             = ANTENNA_NAME_WINDOW_TITLE;

        /// <summary>
        /// Empty-name and empty-state texts need the Langs prefix, since Doc declares fields with
        /// the same names.
        /// </summary>
        public static string Text_EmptyName
             = Langs.Text_EmptyName;

        public static string Text_EmptyStateAddBuildingDescription
             = Langs.Text_EmptyStateAddBuildingDescription;

        public static string Text_EmptyStateAddBuildingTitle
             = Langs.Text_EmptyStateAddBuildingTitle;

        public static string Text_EmptyStateAddZoneDescription
             = Langs.Text_EmptyStateAddZoneDescription;

        public static string Text_EmptyStateAddZoneTitle
             = Langs.Text_EmptyStateAddZoneTitle;

        /// <summary>
        /// Plain concatenation, so "{0}" stays as a placeholder for the error reason on the line
        /// after the message.
        /// </summary>
        public static string Text_EmptyStateByErrorDescription
             = ERROR_WHILE_SCANING + "\r\n" + "{0}";

        /// <summary>
        /// The error header. Text_EmptyStateByErrorReasonUnknown reuses a project-saving error
        /// resource.
        /// </summary>
        public static string Text_EmptyStateByErrorHeader
             = DISCOVER_ERROR_TITLE;

        public static string Text_EmptyStateByErrorReasonUnknown
             = UNKNOWN_ERROR_SAVING_PROJECT;

        /// <summary>
        /// Two resources are joined on separate lines with CRLF, and no placeholder is added.
        /// </summary>
        public static string Text_EmptyStateByFilterDescription
             = DISCOVER_NO_NETWORKS_STR + "\r\n" + DISCOVER_NO_NETWORKS_DESC_STR;

        /// <summary>
        /// These empty-state and hint texts need the Langs prefix.
        /// </summary>
        public static string Text_EmptyStateDescription
             = Langs.Text_EmptyStateDescription;

        public static string Text_EmptyStateHeader
             = Langs.Text_EmptyStateHeader;

        public static string Text_EmptyStateHintBold
             = Langs.Text_EmptyStateHintBold;

        public static string Text_EmptyStateHintPrefix
             = Langs.Text_EmptyStateHintPrefix;

        public static string Text_EmptyStateHintSuffix
             = Langs.Text_EmptyStateHintSuffix;

        /// <summary>
        /// The end time reads a SurveyDetails resource, like the begin time.
        /// </summary>
        public static string Text_EndTimeProperty
         = SurveyDetails_Text_SnapshotEndTime;

        /// <summary>
        /// The activation code prompt reads an Activation_Text resource.
        /// </summary>
        public static string Text_EnterActivationCode
             = Activation_Text_EnterActivationCode;

        public static string Text_EscapeCharacter
            = CsvFormatOptions_Text_EscapeCharacter;

        public static string Text_ExportDescription
            = EXPORT_WINDOW_DESCRIPTION;

        public static string Text_ExportHeader
            = EXPORT_WINDOW_TITLE;

        /// <summary>
        /// The application name is filled in once. A resource with {1} would throw during type
        /// initialization.
        /// </summary>
        public static string Text_Feedback
            = string.Format(Reporter_Label_Feedback, App_Name);

        public static string Text_Filters
            = DISCOVER_FILTER_RESET_FILTERS_LABEL;

        public static string Text_FloorCutoutsHint
            = Langs.Text_FloorCutoutsHint;

        /// <summary>
        /// The doubled braces leave {0} for the band. Formatting it with "5" gives the label, 5,
        /// then the unit. If a caller passes the number 2.4 instead, string.Format uses that
        /// caller's culture, so some cultures produce 2,4.
        /// </summary>
        public static string Text_FormattedBand
            = $"{App_FilterByBand} {{0}} {GHZ_DIM_STR}";

        public static string Text_Frequency
            = Discover_ChartLabel_Frequency;

        public static string Text_General
            = ADVANCED_EXPORT_OPTIONS_GENERAL;

        /// <summary>
        /// The geolocation text reads a WLAN-service-blocked reason. That resource is separate from
        /// Alert_GeolocationDisabled.
        /// </summary>
        public static string Text_GeolocationDisabled
            = Discover_Text_EmptyStateByErrorWlanServiceBlockedReason;

        /// <summary>
        /// The group counts read sidebar resources. The identifiers are used exactly as the import
        /// exposes them.
        /// </summary>
        public static string Text_GroupCheckedItemCount
            = SURVEY_SIDEBAR_INFO_GROUP_NUUMBER_OF_SELECTED_NETWORKS;

        public static string Text_GroupInfo
            = SURVEY_SIDEBAR_INFO_GROUP_TITLE;

        public static string Text_GroupItemCount
            = SURVEY_SIDEBAR_INFO_GROUP_NUUMBER_OF_NETWORKS;

        /// <summary>
        /// Text_Header and Text_HeatmapColor need the Langs prefix.
        /// </summary>
        public static string Text_Header
            = Langs.Text_Header;

        public static string Text_HeatmapColor
            = Langs.Text_HeatmapColor;

        /// <summary>
        /// Text_HeatmapDataScale and Text_DataScale read the same resource.
        /// </summary>
        public static string Text_HeatmapDataScale
            = Langs.Text_DataScale;

        public static string Text_HeatmapDetailLevel
            = Langs.Text_HeatmapDetailLevel;

        /// <summary>
        /// The detail-level label reads a PREFS_HEATMAP resource. Text_HeatmapDetailLevel above
        /// reads Langs directly.
        /// </summary>
        public static string Text_HeatmapDetailLevelLabel
            = PREFS_HEATMAP_PLANNING_DETAIL_LEVEL_TITLE;

        public static string Text_HeatmapSettingFor
            = PREFS_HEATMAP_SETTINGS_FOR_TITLE;

        /// <summary>
        /// ToolTip_HeatmapSettings shares this resource.
        /// </summary>
        public static string Text_HeatmapSettings
            = App_ToolTip_HeatmapSettings;

        public static string Text_Heatmaps
            = Langs.Text_Heatmaps;

        /// <summary>
        /// Prefixed, since Doc declares a field with the same name.
        /// </summary>
        public static string Text_Height
            = Langs.Text_Height;

        public static string Text_HeightRouter
            = AP_HEIGHT_TITLE;

        public static string Text_HelpRefHint
            = HINT_LINK_TITLE;

        public static string Text_HighNoiseHint
            = TROUBLE_DESCR_NOISE_STR;

        public static string Text_HttpTest
            = IPERF_TEST_SETTINGS_ALERT_WAIT_TESTING;

        /// <summary>
        /// The kilobyte unit is filled into the download and upload package-size labels once.
        /// </summary>
        public static string Text_HttpsDownloadPackageSize
            = string.Format(Pref_Text_HttpDownloadPackageSize, KB_DIM_STR);

        public static string Text_HttpsDownloadUri
            = Pref_Text_HttpDownloadUrl;

        public static string Text_HttpsUploadPackageSize
             = string.Format(Pref_Text_HttpUploadPackageSize, KB_DIM_STR);

        public static string Text_HttpsUploadUri
             = Pref_Text_HttpUploadUrl;

        /// <summary>
        /// The illegal-description and illegal-name texts need the Langs prefix.
        /// </summary>
        public static string Text_IllegalDescription
             = Langs.Text_IllegalDescription;

        public static string Text_IllegalName
             = Langs.Text_IllegalName;

        /// <summary>
        /// Shares its resource with Alert_ImageAspectRatioTooHigh.
        /// </summary>
        public static string Text_ImageAspectRatioTooHigh
             = ASPECT_RATIO_IMAGE_ALERT_MESSAGE;

        public static string Text_ImageLoadingProgress
             = Wait_Text_LoadingImage;

        public static string Text_ImportedAntennasGroupName
             = IMPORTED_ANTENNAS_GROUP_NAME;

        public static string Text_Inactive
             = Discover_Label_InactivesLegendMark;

        /// <summary>
        /// The canvas width and height errors read ProjectCreation resources, while the zone height
        /// error below goes through Langs.
        /// </summary>
        public static string Text_InvalidCanvasHeight
             = ProjectCreation_Text_InvalidCanvasHeight;

        public static string Text_InvalidCanvasWidth
             = ProjectCreation_Text_InvalidCanvasWidth;

        public static string Text_InvalidZoneHeight
             = Langs.Text_InvalidZoneHeight;

        /// <summary>
        /// The host and port labels read Pref_Text iperf resources.
        /// </summary>
        public static string Text_IperfHost
             = Pref_Text_IperfServerUrl;

        public static string Text_IperfPort
             = Pref_Text_IperfServerPort;

        /// <summary>
        /// Each iperf hint reads its own VISUALIZE_HINT resource, and each min and max reads a
        /// _TEMPLATE caption.
        /// </summary>
        public static string Text_IperfTcpDownloadHint
             = VISUALIZE_HINT_IPERF_TCP_DOWN_SPEED;

        public static string Text_IperfTcpDownloadMax
             = MAX_IPERF_TCP_DOWN_SPEED_VALUE_CAPTION_TEMPLATE;

        public static string Text_IperfTcpDownloadMin
             = MIN_IPERF_TCP_DOWN_SPEED_VALUE_CAPTION_TEMPLATE;

        public static string Text_IperfTcpUploadHint
             = VISUALIZE_HINT_IPERF_TCP_UPLOAD_SPEED;

        public static string Text_IperfTcpUploadMax
             = MAX_IPERF_TCP_UP_SPEED_VALUE_CAPTION_TEMPLATE;

        public static string Text_IperfTcpUploadMin
             = MIN_IPERF_TCP_UP_SPEED_VALUE_CAPTION_TEMPLATE;

        /// <summary>
        /// Written with the full path. It reads the same waiting resource as Text_HttpTest.
        /// </summary>
        public static string Text_IperfTest
             = Resources.Strings.Langs.IPERF_TEST_SETTINGS_ALERT_WAIT_TESTING;

        /// <summary>
        /// The unit for seconds is filled into the duration caption once.
        /// </summary>
        public static string Text_IperfTestDuration
             = string.Format(Resources.Strings.Langs.PREFS_ACTIVE_SCAN_IPERF_DURATION,
                Resources.Strings.Langs.SEC_DIM_STR);

        public static string Text_IperfUdpDownloadHint
             = VISUALIZE_HINT_IPERF_UDP_DOWN_SPEED;

        public static string Text_IperfUdpDownloadMax
             = MAX_IPERF_UDP_DOWN_SPEED_VALUE_CAPTION_TEMPLATE;

        public static string Text_IperfUdpDownloadMin
             = MIN_IPERF_UDP_DOWN_SPEED_VALUE_CAPTION_TEMPLATE;

        public static string Text_IperfUdpJitterHint
             = VISUALIZE_HINT_UDP_JITTER;

        public static string Text_IperfUdpJitterMax
             = MAX_IPERF_UDP_JITTER_VALUE_CAPTION_TEMPLATE;

        public static string Text_IperfUdpJitterMin
             = MIN_IPERF_UDP_JITTER_VALUE_CAPTION_TEMPLATE;

        public static string Text_IperfUdpUploadHint
            = VISUALIZE_HINT_IPERF_UDP_UPLOAD_SPEED;

        public static string Text_IperfUdpUploadMax
            = MAX_IPERF_UDP_UP_SPEED_VALUE_CAPTION_TEMPLATE;

        public static string Text_IperfUdpUploadMin
             = MIN_IPERF_UDP_UP_SPEED_VALUE_CAPTION_TEMPLATE;

        /// <summary>
        /// A fixed English label that is not localized.
        /// </summary>
        public static string Text_IperfVersion
            = "Iperf version:";

        /// <summary>
        /// Both the message and the link text come from resources.
        /// </summary>
        public static string Text_KeyRecovery
            = HyperlinksFinder.Encode(RESTORE_KEY_STR_WIN,
                (Refs.KeyRecoveryPage, RESTORE_KEY_LINK_TITLE));

        /// <summary>
        /// A fixed English label. The language names in the menu items are literals too.
        /// </summary>
        public static string Text_LanguageHeader
            = "Language (restart required):";

        public static string Text_LastOpeningTimeProperty
            = SurveyDetails_Text_LastOpenningTime;

        public static string Text_Length
            = Langs.Text_Length;

        public static string Text_LevelsProperty
            = Langs.Text_LevelsProperty;

        /// <summary>
        /// The one-day license limit and the days format read separate resources. The second is
        /// copied unfilled.
        /// </summary>
        public static string Text_LicenseDayLimit
            = ABOUT_EXPIRED_24_H;

        public static string Text_LicenseDaysLimit
            = About_Text_LicenseDaysLimitFormat;

        public static string Text_LineDelimiter
            = CsvFormatOptions_Text_LineDelimiter;

        /// <summary>
        /// Shares its resource with Report_Location.
        /// </summary>
        public static string Text_Location
            = PROJECT_INFO_WINDOW_DETAILS_PROJECT_LOCATION_TITLE;

        public static string Text_Logo
            = ADVANCED_EXPORT_WINDOW_TITLES_LOGO;

        /// <summary>
        /// The long and short status labels are copied unfilled from Discover_Label format
        /// resources.
        /// </summary>
        public static string Text_LongStatus
            = Discover_Label_LongSelectionStatusFormat;

        /// <summary>
        /// The troubleshooting hints read TROUBLE_DESCR resources.
        /// </summary>
        public static string Text_LowDownloadHint
            = TROUBLE_DESCR_DOWN_SPEED_STR;

        public static string Text_LowRssiHint
            = TROUBLE_DESCR_RSSI_STR;

        public static string Text_LowSecondaryRssiHint
            = TROUBLE_DESCR_RSSI_SECONDARY_STR;

        public static string Text_LowSirHint
            = TROUBLE_DESCR_SIR_STR;

        public static string Text_LowSnrHint
            = TROUBLE_DESCR_SNR_STR;

        public static string Text_LowUploadHint
            = TROUBLE_DESCR_UP_SPEED_STR;

        public static string Text_MapCreationMethod
            = Predictive_Label_ChooseBlank;

        /// <summary>
        /// The material and merge texts need the Langs prefix.
        /// </summary>
        public static string Text_MaterialProperty
            = Langs.Text_MaterialProperty;

        public static string Text_MergeZonesToBuilding
            = Langs.Text_MergeZonesToBuilding;

        public static string Text_MergedProjectName
            = MERGED_PROJECT_NAME_TITLE;

        public static string Text_MergedSnapshotName
            = SnapshotCombination_Text_Name;

        /// <summary>
        /// The model label reads an antenna resource.
        /// </summary>
        public static string Text_ModelProperty
            = ANTENNA_MODEL_NAME_TITLE;

        public static string Text_MultiCriteriaTag
            = App_FilterShortTagFormat;

        /// <summary>
        /// The mixed-walls label is shown for a multiple selection of walls.
        /// </summary>
        public static string Text_MultipleSelectionWalls
            = Predictive_Label_MixedWalls;

        /// <summary>
        /// NameProperty in Misc reads the same SurveyDetails resource.
        /// </summary>
        public static string Text_NameProperty
            = SurveyDetails_Text_ProjectName;

        public static string Text_NetworksAroundYou
             = Discover_Label_TabularData;

        /// <summary>
        /// Text_NextBilling and Text_NoResultsFoundFor need the Langs prefix.
        /// </summary>
        public static string Text_NextBilling
             = Langs.Text_NextBilling;

        /// <summary>
        /// Shares its prefixed resource with the no-adapters menu item and alert.
        /// </summary>
        public static string Text_NoAdaptersFound
            = Langs.Main_MenuItem_AdapterNotFound;

        public static string Text_NoNetworksSelectedHint
            = VISUALIZE_HINT_NO_SELECTION;

        public static string Text_NoResultsFoundFor
             = Langs.Text_NoResultsFoundFor;

        public static string Text_NoSavedFilters
             = DISCOVER_FILTER_NO_SAVED_SEARCHES;

        public static string Text_NoSelectedWalls
             = Predictive_Label_NoSelectedWalls;

        public static string Text_NoSelection
            = App_Text_NoSelection;

        /// <summary>
        /// The noise labels read _TEMPLATE resources.
        /// </summary>
        public static string Text_NoiseAcceptable
            = TROUBLE_NOISE_GOOD_VALUE_CAPTION_TEMPLATE;

        public static string Text_NoiseCritical
            = TROUBLE_NOISE_CRITICAL_VALUE_CAPTION_TEMPLATE;

        public static string Text_NoiseHint
            = VISUALIZE_HINT_NOISE;

        public static string Text_NoiseMax
            = MAX_NOISE_VALUE_CAPTION_TEMPLATE;

        public static string Text_NoiseMin
            = MIN_NOISE_VALUE_CAPTION_TEMPLATE;

        /// <summary>
        /// Concatenation leaves "{0}" for the number of seconds. Example: "{0} s remaining" becomes
        /// "5 s remaining".
        /// </summary>
        public static string Text_OneComponentTimeRemaining
             = "{0} " + SEC_DIM_STR + " " + EXPORT_REMAINING_STR;

        /// <summary>
        /// The opening wait text is copied unfilled from a Wait_Text resource.
        /// </summary>
        public static string Text_OpeningProjectFormat
             = Wait_Text_OpeningProject;

        public static string Text_OpeningProjects
             = Langs.Text_OpeningProjects;

        /// <summary>
        /// The prefix matters here: a bare Report_OtherZones would bind to the Doc field declared
        /// earlier, not to Langs. That field holds the same text unless something has reassigned
        /// it.
        /// </summary>
        public static string Text_OtherAreas
             = Langs.Report_OtherZones;

        public static string Text_OutlinePageDescription
             = Predictive_Label_AddWallExplanation;

        /// <summary>
        /// The outline page reuses the add-wall resources.
        /// </summary>
        public static string Text_OutlinePageHeader
             = Predictive_Label_AddWall;

        /// <summary>
        /// The overlap texts all need the Langs prefix, since Doc declares fields with the same
        /// names.
        /// </summary>
        public static string Text_OverlapAbsorption
             = Langs.Text_OverlapAbsorption;

        public static string Text_OverlapAbsorptionProperty
             = Langs.Text_OverlapAbsorptionProperty;

        public static string Text_OverlapCutout
             = Langs.Text_OverlapCutout;

        public static string Text_OverlapNameProperty
            = Langs.Text_OverlapNameProperty;

        public static string Text_OverlapReflectionProperty
            = Langs.Text_OverlapReflectionProperty;

        public static string Text_OverlapSettings
            = Langs.Text_OverlapSettings;

        public static string Text_OverlapThicknessProperty
             = Langs.Text_OverlapThicknessProperty;

        /// <summary>
        /// The update package headers and prompts are copied unfilled from Update_Text format
        /// resources.
        /// </summary>
        public static string Text_PackageAvailableHeader
             = Update_Text_PackageAvailableHeaderFormat;

        public static string Text_PackageAvailablePrompt
             = Update_Text_PackageAvailablePromptFormat;

        public static string Text_PackageReadyHeader
            = Update_Text_PackageReadyHeaderFormat;

        public static string Text_PackageReadyPrompt
            = Update_Text_PackageReadyPromptFormat;

        /// <summary>
        /// The paint page header and description read NEW_ZONE_WIZARD draw resources.
        /// </summary>
        public static string Text_PaintPageDescription
            = NEW_ZONE_WIZARD_DRAW_DESCRIPTION;

        public static string Text_PaintPageHeader
            = NEW_ZONE_WIZARD_DRAW_TITLE;

        public static string Text_PassiveScanVisualizations
             = POPUP_PASSIVE_STR;

        public static string Text_PausedFormat
            = Discover_Record_PausedFormat;

        /// <summary>
        /// The per-AP and per-band export labels read EXPORT_ resources.
        /// </summary>
        public static string Text_PerAccessPoints
            = EXPORT_PER_APS_TITLE;

        public static string Text_PerFrequencyBand
            = EXPORT_PER_FREQ_TITLE;

        /// <summary>
        /// ToolTip_PhyTypesProperty shares this sidebar resource.
        /// </summary>
        public static string Text_Phy
             = SURVEY_SIDEBAR_INFO_NETWORK_PHY;

        public static string Text_PhyCoverageHint
            = VISUALIZE_HINT_PHY_MODE;

        /// <summary>
        /// One of four fields copying MIN_VALUE_CAPTION_TEMPLATE.
        /// </summary>
        public static string Text_PhyCoverageLevel
             = MIN_VALUE_CAPTION_TEMPLATE;

        /// <summary>
        /// The plan texts need the Langs prefix.
        /// </summary>
        public static string Text_PlanDescription
             = Langs.Text_PlanDescription;

        public static string Text_PlanHeader
             = Langs.Text_PlanHeader;

        public static string Text_PlanningProjectsHeader
            = PREFS_SURVEY_SAMPLE_SECTION_HEADER_TITLE_PLANING_PROJECTS;

        /// <summary>
        /// This field reads Text_CreateApQuestion, so that field must stay declared above it.
        /// Otherwise it would still be null here, and concatenation would treat the null as an
        /// empty string.
        /// </summary>
        public static string Text_PopupCreateAp
             = ROUTER_SETTINGS_HELP_STRING + "\r\n" + Text_CreateApQuestion;

        /// <summary>
        /// Prefixed, since Doc declares a field with the same name.
        /// </summary>
        public static string Text_PopupDefaultAntennaHint
             = Langs.Text_PopupDefaultAntennaHint;

        public static string Text_PopupNoNetworks
            = NO_NETWORKS_INFO;

        /// <summary>
        /// The preview texts need the Langs prefix.
        /// </summary>
        public static string Text_PreviewMode
            = Langs.Text_PreviewMode;

        public static string Text_PreviewModeHint
             = Langs.Text_PreviewModeHint;

        public static string Text_ProjectNameProperty
             = Survey_Text_ProjectName;

        /// <summary>
        /// Shares its resource with Button_BackToProjects.
        /// </summary>
        public static string Text_Projects
             = NUM_PROJECTS_MENU_TITLE_PART;

        /// <summary>
        /// The enterprise promo texts read LicenceWindow and NEW_PROMO resources as they stand.
        /// </summary>
        public static string Text_PromoEnterpriseDiscoverDescription
             = LicenceWindow_Enterprise_Team_Subtitle;

        public static string Text_PromoEnterpriseDiscoverHeader
             = LicenceWindow_Enterprise_Team_Title;

        public static string Text_PromoEnterpriseForMaxDataPoints
             = NEW_PROMO_MESSAGE_MAX_DATA_POINTS_ENTERPRISE;

        public static string Text_PromoEnterpriseForMaxSnapshots
             = NEW_PROMO_MESSAGE_MAX_SNAPSHOTS_ENTERPRISE;

        public static string Text_PromoEnterpriseForMaxZones
             = NEW_PROMO_MESSAGE_MAX_ZONES_ENTERPRISE;

        public static string Text_PromoEnterprisePlanDescription
             = LicenceWindow_Enterprise_Limits_Subtitle;

        public static string Text_PromoEnterprisePlanHeader
             = LicenceWindow_Enterprise_Limits_Title;

        public static string Text_PromoEnterpriseReportDescription
             = LicenceWindow_Enterprise_Collaboration_Subtitle;

        public static string Text_PromoEnterpriseReportHeader
             = LicenceWindow_Enterprise_Collaboration_Title;

        public static string Text_PromoEnterpriseSurveyDescription
             = LicenceWindow_Enterprise_Discount_Subtitle;

        public static string Text_PromoEnterpriseSurveyHeader
             = LicenceWindow_Enterprise_Discount_Title;

        /// <summary>
        /// Each Text_PromoFor field reads the same resource as the matching
        /// Promo_Text_DescriptionFor property. The field keeps its first value, while the property
        /// re-reads Langs each time.
        /// </summary>
        public static string Text_PromoForActiveScan
             = NEW_PROMO_MESSAGE_ACTIVE_SCAN;

        public static string Text_PromoForAdvancedExport
             = NEW_PROMO_MESSAGE_ADV_EXPORT;

        public static string Text_PromoForAliases
             = NEW_PROMO_MESSAGE_FEATURE_ALIAS;

        public static string Text_PromoForDataExport
             = NEW_PROMO_MESSAGE_FEATURE_EXPORT;

        public static string Text_PromoForDetailedDataPointMarkers
             = NEW_PROMO_MESSAGE_FEATURE_DETAILED_SAMPLE_POINT;

        public static string Text_PromoForInspectorExport
             = NEW_PROMO_MESSAGE_DISCOVER_EXPORT;

        /// <summary>
        /// A _TEMPLATE resource copied unfilled. Promo_Text_DescriptionForMaxAccessPoints reads the
        /// same resource.
        /// </summary>
        public static string Text_PromoForMaxAccessPoints
             = NEW_PROMO_MESSAGE_MAX_APS_TEMPLATE;

        public static string Text_PromoForMaxDataPoints
             = NEW_PROMO_MESSAGE_MAX_DATA_POINTS;

        public static string Text_PromoForMaxRouters
             = NEW_PROMO_MESSAGE_MAX_ROUTERS;

        public static string Text_PromoForMaxSnapshots
             = NEW_PROMO_MESSAGE_MAX_SNAPSHOTS;

        public static string Text_PromoForMaxZones
             = NEW_PROMO_MESSAGE_MAX_ZONES;

        public static string Text_PromoForMergeProjects
             = NEW_PROMO_MESSAGE_CROSS_PROJ_IMPORT;

        public static string Text_PromoForMergeSnapshots
             = NEW_PROMO_MESSAGE_MERGE_SNAPSHOTS;

        public static string Text_PromoForNetworkGrouping
             = NEW_PROMO_MESSAGE_FEATURE_NETWORK_GROUP;

        /// <summary>
        /// Promo_Text_DescriptionForOtherFeatures reads the same resource on each access.
        /// </summary>
        public static string Text_PromoForOtherFeatures
             = NEW_PROMO_NOT_FREE_DEFAULT_MESSAGE;

        public static string Text_PromoForPredictive
             = NEW_PROMO_MESSAGE_PLANNING;

        public static string Text_PromoForScanHidden
             = NEW_PROMO_MESSAGE_FEATURE_SCAN_HIDDEN;

        public static string Text_PromoForSurvey
             = NEW_PROMO_MESSAGE_SURVEY;

        /// <summary>
        /// The bare name binds to Doc's own Promo_Text_DescriptionForUnknown property, not to
        /// Langs. That is safe even though the property is declared later, because a getter reads
        /// Langs when it is called.
        /// </summary>
        public static string Text_PromoForUnknown
             = Promo_Text_DescriptionForUnknown;

        public static string Text_PromoForVisualization
             = NEW_PROMO_MESSAGE_VISUALIZATION;

        /// <summary>
        /// A fixed English label for the raster method.
        /// </summary>
        public static string Text_RasterMultiplier
            = "Multiplier for default step for raster method:";

        /// <summary>
        /// The raster precision texts need the Langs prefix.
        /// </summary>
        public static string Text_RasterPrecise
             = Langs.Text_RasterPrecise;

        public static string Text_RasterRough
             = Langs.Text_RasterRough;

        /// <summary>
        /// The comment and email labels read Reporter_Label resources. The report header and
        /// description go through Langs.
        /// </summary>
        public static string Text_ReportComment
             = Reporter_Label_Comment;

        public static string Text_ReportDescription
             = Langs.Text_ReportDescription;

        public static string Text_ReportEmail
             = Reporter_Label_Email;

        public static string Text_ReportHeader
             = Langs.Text_ReportHeader;

        public static string Text_ResumedFormat
             = Discover_Record_ResumedFormat;

        /// <summary>
        /// The gain and angle labels read ANTENNA_ resources, while the with-unit variants need the
        /// Langs prefix.
        /// </summary>
        public static string Text_RouterAntennaGain
             = ANTENNA_GAIN_TITLE;

        public static string Text_RouterAntennaHorizontalAngle
             = ANTENNA_HORIZONTAL_ANGLE_TITLE;

        public static string Text_RouterAntennaHorizontalAngleWithUnit
             = Langs.Text_RouterAntennaHorizontalAngleWithUnit;

        public static string Text_RouterAntennaVerticalAngle
             = ANTENNA_VERTICAL_ANGLE_TITLE;

        public static string Text_RouterAntennaVerticalAngleWithUnit
             = Langs.Text_RouterAntennaVerticalAngleWithUnit;

        public static string Text_RouterChannel
             = VP_COL_CHANNEL;

        /// <summary>
        /// The channel-side and channel-width labels read PREDICTIVE_ROUTER resources.
        /// ToolTip_RouterChannelWidth shares the width resource.
        /// </summary>
        public static string Text_RouterChannelSide
             = PREDICTIVE_ROUTER_CHANNEL_SIDE_TITLE;

        public static string Text_RouterChannelWidth
             = PREDICTIVE_ROUTER_CHANNEL_WIDTH_TITLE;

        public static string Text_RouterDirectionDiagram
             = Predictive_Label_RouterDirectionDiagram;

        /// <summary>
        /// Prefixed, since Doc declares a field with the same name.
        /// </summary>
        public static string Text_RouterHeightWarning
             = Langs.Text_RouterHeightWarning;

        public static string Text_RouterMode
             = MENU_DISCOVER_FILTER_TYPE_MODE;

        public static string Text_RouterModelPresetName
            = NEW_PRESET_CREATE_TITLE;

        /// <summary>
        /// The not-found and power-with-antenna texts are _TEMPLATE_WIN resources, copied unfilled.
        /// </summary>
        public static string Text_RouterModelsNotFound
             = ROUTER_SETTINGS_NOT_FOUND_PRESET_TEMPLATE_WIN;

        public static string Text_RouterPowerWithAntenna
             = POWER_WITH_ANTENNA_GAIN_TEMPLATE_WIN;

        public static string Text_RouterSecurity
             = VP_COL_SECURITY;

        public static string Text_RouterSsid
             = SSID_COLUMN_TITLE;

        public static string Text_RouterTransmitPower
             = PREDICTIVE_ROUTER_TRANSMIT_POWER;

        /// <summary>
        /// The RSSI labels read _TEMPLATE resources. Text_RssiMax reads MAX_VALUE_CAPTION_TEMPLATE.
        /// </summary>
        public static string Text_RssiAcceptable
             = TROUBLE_RSSI_GOOD_VALUE_CAPTION_TEMPLATE;

        public static string Text_RssiCritical
             = TROUBLE_RSSI_CRITICAL_VALUE_CAPTION_TEMPLATE;

        /// <summary>
        /// Planning and survey have separate RSSI hints.
        /// </summary>
        public static string Text_RssiHintPlanning
             = VISUALIZE_HINT_RSSI_PLANNING;

        public static string Text_RssiHintSurvey
             = VISUALIZE_HINT_RSSI;

        public static string Text_RssiMax
             = MAX_VALUE_CAPTION_TEMPLATE;

        public static string Text_RssiMin
             = MIN_VALUE_CAPTION_TEMPLATE;

        public static string Text_SavedFilters
             = DISCOVER_FILTER_SAVED_SEARCHES_LABEL;

        /// <summary>
        /// The saving texts read Wait_Text resources.
        /// </summary>
        public static string Text_Saving
             = Wait_Text_SavingZoneMap;

        public static string Text_SavingProjectFormat
             = Wait_Text_SavingProject;

        /// <summary>
        /// The scan count and interval read PREFS_ resources.
        /// </summary>
        public static string Text_ScanCount
             = PREFS_SURVEY_NUMBER_OF_MES_IN_SAMPLE_TITLE;

        public static string Text_ScanInterval
             = PREFS_DISCOVER_SCAN_INTERVAL_TITLE;

        public static string Text_ScanIntervalChangedFormat
             = Discover_Record_ScanIntervalChangedFormat;

        public static string Text_ScanningHint
             = HINT_SURVEY_SCAN;

        public static string Text_SearchingNetworks
             = DISCOVER_SEARCHING_STRING;

        /// <summary>
        /// The secondary-RSSI labels read _TEMPLATE resources.
        /// </summary>
        public static string Text_SecondaryRssiAcceptable
             = TROUBLE_RSSI_SECONDARY_GOOD_VALUE_CAPTION_TEMPLATE;

        public static string Text_SecondaryRssiCritical
             = TROUBLE_RSSI_SECONDARY_CRITICAL_VALUE_CAPTION_TEMPLATE;

        public static string Text_SecondaryRssiHint
             = VISUALIZE_HINT_RSSI_SECONDARY;

        public static string Text_SecondaryRssiMax
             = MAX_SECONDARY_SIGNAL_CAPTION_TEMPLATE;

        public static string Text_SecondaryRssiMin
             = MIN_SECONDARY_SIGNAL_CAPTION_TEMPLATE;

        /// <summary>
        /// ToolTip_SecurityProperty shares this sidebar resource.
        /// </summary>
        public static string Text_Security
             = SURVEY_SIDEBAR_INFO_NETWORK_SECURITY;

        /// <summary>
        /// This Encode call takes a target and a display text directly, not a format with pairs.
        /// </summary>
        public static string Text_SeeMore
             = HyperlinksFinder.Encode(Refs.SeeMorePage, ActivationSuccess_Text_SeeMore_URL_Text);

        /// <summary>
        /// The selected count is copied unfilled from a selection format resource.
        /// </summary>
        public static string Text_SelectedCount
             = App_Text_FilterListSelectionFormat;

        public static string Text_SelectingAntennaModel
             = ROUTER_SETTINGS_ANTENNA_CHOSE_TITLE;

        public static string Text_ServiceDisabled
             = Discover_Text_EmptyStateByErrorReasonServiceDisabled;

        public static string Text_ShortStatus
             = Discover_Label_ShortSelectionStatusFormat;

        /// <summary>
        /// The side panel texts need the Langs prefix.
        /// </summary>
        public static string Text_SidePanelDescription
             = Langs.Text_SidePanelDescription;

        public static string Text_SidePanelHeader
             = Langs.Text_SidePanelHeader;

        public static string Text_Signal
             = Discover_DataGridColumn_RecordRssi;

        public static string Text_SignalAverage
             = AVG_COLUMN_TITLE;

        /// <summary>
        /// This signal level reads RSSI_NAME_STR, which is not the column resource used by
        /// MenuItem_SignalLevel.
        /// </summary>
        public static string Text_SignalLevel
             = RSSI_NAME_STR;

        public static string Text_SignalMax
             = MAX_COLUMN_TITLE;

        public static string Text_SignalMin
             = MIN_COLUMN_TITLE;

        public static string Text_SignalProperty
             = Discover_Label_AccessPointStatisticParameters;

        /// <summary>
        /// "{0}" and "{1}" are written back into slots 0 and 2, and the dBm unit goes into slots 1
        /// and 3. Two bounds stay open. Example: "from {0} dBm to {1} dBm".
        /// </summary>
        public static string Text_SignalRangeAverage
             = string.Format(Langs.Text_SignalRangeAverage, "{0}", DBM_STR, "{1}", DBM_STR);

        /// <summary>
        /// Built the same way as Text_SignalRangeAverage. The Langs prefix is needed: a bare name
        /// would read this still-null field, and string.Format would throw ArgumentNullException
        /// during type initialization.
        /// </summary>
        public static string Text_SignalRangeGood
             = string.Format(Langs.Text_SignalRangeGood, "{0}", DBM_STR, "{1}", DBM_STR);

        /// <summary>
        /// Same two-bound pattern. Formatting the result with -80 and -70 gives both numbers
        /// followed by the dBm unit.
        /// </summary>
        public static string Text_SignalRangePoor
             = string.Format(Langs.Text_SignalRangePoor, "{0}", DBM_STR, "{1}", DBM_STR);

        /// <summary>
        /// Only one bound is kept open here: "{0}" returns in slot 0, and the unit fills slot 1.
        /// Text_SignalRangeWeak works the same way.
        /// </summary>
        public static string Text_SignalRangeStrong
             = string.Format(Langs.Text_SignalRangeStrong, "{0}", DBM_STR);

        /// <summary>
        /// One bound stays open, like Text_SignalRangeStrong. Formatting the result with -90 puts
        /// that number before the unit.
        /// </summary>
        public static string Text_SignalRangeWeak
             = string.Format(Langs.Text_SignalRangeWeak, "{0}", DBM_STR);

        public static string Text_SignalStrength
             = Discover_Filter_Rssi;

        /// <summary>
        /// Prefixed, since Doc declares a field with the same name.
        /// </summary>
        public static string Text_Since
             = Langs.Text_Since;

        /// <summary>
        /// The SIR labels read _TEMPLATE resources. Planning and survey have separate SIR hints.
        /// </summary>
        public static string Text_SirAcceptable
             = TROUBLE_SIR_GOOD_VALUE_CAPTION_TEMPLATE;

        public static string Text_SirCritical
             = TROUBLE_SIR_CRITICAL_VALUE_CAPTION_TEMPLATE;

        public static string Text_SirHintPlanning
             = VISUALIZE_HINT_SIR_PLANING;

        public static string Text_SirHintSurvey
             = VISUALIZE_HINT_SIR;

        public static string Text_SirMax
             = MAX_SIR_VALUE_CAPTION_TEMPLATE;

        public static string Text_SirMin
             = MIN_SIR_VALUE_CAPTION_TEMPLATE;

        public static string Text_SnapshotCountProperty
             = ProjectDetails_Text_SnapshotCount;

        /// <summary>
        /// Prefixed, since Doc declares a field with the same name.
        /// </summary>
        public static string Text_SnapshotNameProperty
             = Langs.Text_SnapshotNameProperty;

        public static string Text_SnrAcceptable
             = TROUBLE_SNR_GOOD_VALUE_CAPTION_TEMPLATE;

        public static string Text_SnrCritical
             = TROUBLE_SNR_CRITICAL_VALUE_CAPTION_TEMPLATE;

        public static string Text_SnrHint
             = VISUALIZE_HINT_SNR;

        public static string Text_SnrMax
             = MAX_SNR_VALUE_CAPTION_TEMPLATE;

        public static string Text_SnrMin
             = MIN_SNR_VALUE_CAPTION_TEMPLATE;

        /// <summary>
        /// The source-buildings text needs the Langs prefix. The source-zones text reads a
        /// MERGE_PROJECT resource.
        /// </summary>
        public static string Text_SourceBuildingsAndZones
            = Langs.Text_SourceBuildingsAndZones;

        public static string Text_SourceZones
             = MERGE_PROJECT_SOURCE_ZONES_TITLE;

        /// <summary>
        /// ToolTip_SsidProperty shares this sidebar resource.
        /// </summary>
        public static string Text_Ssid
             = SURVEY_SIDEBAR_INFO_NETWORK_SSID;

        /// <summary>
        /// Promo_Text_SubDescription reads the same discount resource on every access.
        /// </summary>
        public static string Text_SubDescription
             = PROMO_DISCOUNT_MESSAGE;

        /// <summary>
        /// The subscription and survey texts need the Langs prefix.
        /// </summary>
        public static string Text_Subscription
             = Langs.Text_Subscription;

        public static string Text_SurveyApDetectionProximity
             = PREFS_HEATMAP_SURVEY_AP_DETECTION_TITLE;

        public static string Text_SurveyDescription
            = Langs.Text_SurveyDescription;

        public static string Text_SurveyDurationProperty
            = PROJECT_INFO_WINDOW_SNAPSHOTS_DURATION_TITLE;

        public static string Text_SurveyEmptyStateAddZoneDescription
            = EMPTY_PROJECT_SURVEY_ZONE_SUBTITLE;

        public static string Text_SurveyEmptyStateDescription
             = EMPTY_PROJECT_SURVEY_MAIN_DESCRIPTION;

        public static string Text_SurveyHeader
            = Langs.Text_SurveyHeader;

        public static string Text_SurveyProjectsHeader
            = PREFS_SURVEY_SAMPLE_SECTION_HEADER_TITLE_SURVEY_PROJECTS;

        /// <summary>
        /// Text_SidePanelDescriptionSurvey comes through the static import. No Doc member has that
        /// name.
        /// </summary>
        public static string Text_SurveySidePanelDescription
             = Text_SidePanelDescriptionSurvey;

        public static string Text_Surveyor
            = GP_SURVEYOR;

        /// <summary>
        /// Every pair combines a fixed target with its display text. Both the website and the mail
        /// links are literals, not resources.
        /// </summary>
        public static string Text_ThirdPartyLibs
            = HyperlinksFinder.Encode(Langs.Text_ThirdPartyLibs,
                ("http://www.openssl.org/", "www.openssl.org"),
                ("mailto:dev1@library.example", "dev1@library.example"),
                ("mailto:dev2@library.example", "dev2@library.example"));

        /// <summary>
        /// Three placeholders remain: hours, minutes and seconds, in that order. Example: "{0} h
        /// {1} min {2} s remaining".
        /// </summary>
        public static string Text_ThreeComponentTimeRemaining
             = $"{"{0}"} {App_HoursShort} {"{1}"} {GLOB_MINUTES} {"{2}"} {SEC_DIM_STR} {EXPORT_REMAINING_STR}";

        /// <summary>
        /// The titles, view-options, visualizations and zones-snapshots labels each pair a
        /// _MODE_NAME resource with an EXPORT_ADVANCED header.
        /// </summary>
        public static string Text_Titles
             = TITLES_MODE_NAME;

        public static string Text_TitlesHeader
             = EXPORT_ADVANCED_TITLES_TITLE;

        /// <summary>
        /// The transmit hint and labels read TX_RATE resources.
        /// </summary>
        public static string Text_TransmitHint
             = VISUALIZE_HINT_TX_RATE;

        public static string Text_TransmitMax
             = MAX_TX_RATE_VALUE_CAPTION_TEMPLATE;

        public static string Text_TransmitMin
             = MIN_TX_RATE_VALUE_CAPTION_TEMPLATE;

        public static string Text_TroubleshootingVisualizations
             = TROUBLE_NAME_STR;

        /// <summary>
        /// Two placeholders remain: minutes, then seconds.
        /// </summary>
        public static string Text_TwoComponentTimeRemaining
             = $"{"{0}"} {GLOB_MINUTES} {"{1}"} {SEC_DIM_STR} {EXPORT_REMAINING_STR}";

        /// <summary>
        /// The upload labels read _TEMPLATE resources.
        /// </summary>
        public static string Text_UploadAcceptable
             = TROUBLE_UPLOAD_GOOD_VALUE_CAPTION_TEMPLATE;

        public static string Text_UploadCritical
             = TROUBLE_UPLOAD_CRITICAL_VALUE_CAPTION_TEMPLATE;

        public static string Text_UploadHint
             = VISUALIZE_HINT_UPLOAD_SPEED;

        public static string Text_UploadMax
             = MAX_UP_SPEED_VALUE_CAPTION_TEMPLATE;

        public static string Text_UploadMin
             = MIN_UP_SPEED_VALUE_CAPTION_TEMPLATE;

        public static string Text_ValueDelimiter
             = CsvFormatOptions_Text_ValueDelimiter;

        public static string Text_Vendor
             = SURVEY_SIDEBAR_INFO_NETWORK_VENDOR;

        /// <summary>
        /// The vendor-and-model label reads a planning resource. The identifier is used exactly as
        /// the import exposes it.
        /// </summary>
        public static string Text_VendorAndModel
             = PLANNING_EDIT_AP_SETTINGS_MODEL_TILTE;

        public static string Text_VendorName
             = ANTENNA_VENDOR_NAME_TITLE;

        public static string Text_ViewOptions
             = VIEW_OPTIONS_MODE_NAME;

        public static string Text_ViewOptionsHeader
             = EXPORT_ADVANCED_VIEW_OPTIONS_TITLE;

        public static string Text_Visualizations
             = VISUALIZATIONS_MODE_NAME;

        public static string Text_VisualizationsHeader
             = EXPORT_ADVANCED_VISUALIZATIONS_TITLE;

        /// <summary>
        /// Shares the wait-window resource with Caption_WaitDefault.
        /// </summary>
        public static string Text_Wait
             = Predictive_Caption_WaitWindow_OpenProject;

        public static string Text_WaitForActivation
            = Langs.Text_WaitForActivation;

        /// <summary>
        /// The wall labels read Predictive_Label resources. The identifiers are used exactly as the
        /// import exposes them.
        /// </summary>
        public static string Text_WallAbsorption
             = Predictive_Label_WallAbsorption;

        public static string Text_WallAngle
             = Predictive_Label_WallAngle;

        public static string Text_WallBend
             = Predictive_Label_WallBend;

        public static string Text_WallDimensions
             = Predictive_Label_WallDimensions;

        public static string Text_WallMaterial
             = Predictive_Label_WallMaterial;

        public static string Text_WallMaterialPresetName
             = NEW_MATERIAL_PRESET_CREATE_TITLE;

        public static string Text_WallOrientation
             = Predictive_Label_WallOrientetion;

        public static string Text_WallPosition
             = Predictive_Label_WallPosition;

        public static string Text_WallReflection
             = Predictive_Label_WallReflection;

        public static string Text_Welcome
             = WELCOME_WINDOW_TITLE;

        /// <summary>
        /// Two link pairs are passed in the same order as the link texts they stand for.
        /// </summary>
        public static string Text_WelcomeLink
             = HyperlinksFinder.Encode(WELCOME_WINDOW_EULA_TEMPLATE_STR_WIN,
                (Refs.LicenseAgreementPage, WELCOME_WINDOW_EULA_STR),
                (Refs.PrivacyPolicyPage, WELCOME_WINDOW_PRIVACY_STR));

        /// <summary>
        /// The welcome subtitle is plain text. Only Text_WelcomeLink above contains encoded links.
        /// </summary>
        public static string Text_WelcomeSub
             = WELCOME_WINDOW_SUBTITLE;

        /// <summary>
        /// These texts need the Langs prefix, since Doc declares fields with the same names.
        /// </summary>
        public static string Text_WhatIsInTheReport
            = Langs.Text_WhatIsInTheReport;

        public static string Text_WhatsShownInHeatmap
             = Langs.Text_WhatsShownInHeatmap;

        public static string Text_Width
            = Langs.Text_Width;

        /// <summary>
        /// The zone count and zone name read SurveyDetails and ProjectCreation resources. The
        /// dimensions and height texts go through Langs.
        /// </summary>
        public static string Text_ZoneCountProperty
            = SurveyDetails_Text_ZoneCount;

        public static string Text_ZoneDimensions
            = Langs.Text_ZoneDimensions;

        public static string Text_ZoneHeightProperty
            = Langs.Text_ZoneHeightProperty;

        public static string Text_ZoneHeightWarning
            = Langs.Text_ZoneHeightWarning;

        public static string Text_ZoneNameProperty
            = ProjectCreation_Text_ZoneName;

        public static string Text_ZoneSettings
            = Langs.Text_ZoneSettings;

        public static string Text_ZonesSnapshots
            = ZONES_AND_SNAPSHOT_MODE_NAME;

        public static string Text_ZonesSnapshotsHeader
             = EXPORT_ADVANCED_ZONES_AND_SNAPSHOTS_TITLE;

        #endregion

        #region TextBoxes

        /// <summary>
        /// TextBox fields hold placeholder texts, copied plain from their resources.
        /// </summary>
        public static string TextBox_AntennaModelName
             = ANTENNA_MODEL_NAME_PLACEHOLDER;

        public static string TextBox_AntennaVendorName
             = ANTENNA_VENDOR_NAME_PLACEHOLDER;

        public static string TextBox_Description
             = SURVEY_SIDEBAR_INFO_SURVEY_DESCRIPTION_PLACEHOLDER;

        public static string TextBox_Length
             = SURVEY_NEW_ZONE_BLANK_SIZE_LENGTH_MARKER;

        public static string TextBox_ProjectName
             = ProjectCreation_TextBoxPlaceholder_ProjectName;

        public static string TextBox_Search
             = SEARCH_PLACEHOLDER;

        public static string TextBox_SnapshotName
             = SnapshotCombination_Placeholder_Name;

        public static string TextBox_Thickness
             = Predictive_NumberBox_UnitThickness;

        public static string TextBox_ZoneName
             = ProjectCreation_TextBoxPlaceholder_ZoneName;

        #endregion

        #region ToggleButtons

        /// <summary>
        /// The toggle captions read draw-map and discover-filter resources.
        /// </summary>
        public static string ToggleButton_Done
            = DRAW_MAP_DONE_BUTTON_TITLE;

        public static string ToggleButton_Edit
            = DISCOVER_FILTER_BUTTON_EDIT_TITLE;

        #endregion

        #region ToolTips

        /// <summary>
        /// Shares its resource with Text_ActiveScanParametersDescription.
        /// </summary>
        public static string ToolTip_ActiveScanParametersDescription
            = NEW_ZONE_WIZARD_ACTIEV_SCAN_DESCRIPTION;

        /// <summary>
        /// The alignment tooltips all need the Langs prefix, since Doc declares fields with the
        /// same names.
        /// </summary>
        public static string ToolTip_AddEditCutouts
            = Langs.ToolTip_AddEditCutouts;

        public static string ToolTip_Alias
            = AP_ALIAS_STR;

        public static string ToolTip_AliasProperty
            = SURVEY_SIDEBAR_INFO_NETWORK_ALIAS;

        public static string ToolTip_AlignBottom
            = Langs.ToolTip_AlignBottom;

        public static string ToolTip_AlignCenter
            = Langs.ToolTip_AlignCenter;

        public static string ToolTip_AlignLeft
            = Langs.ToolTip_AlignLeft;

        public static string ToolTip_AlignMiddle
            = Langs.ToolTip_AlignMiddle;

        public static string ToolTip_AlignRight
            = Langs.ToolTip_AlignRight;

        public static string ToolTip_AlignTop
            = Langs.ToolTip_AlignTop;

        public static string ToolTip_Align_Levels
            = Langs.ToolTip_Align_Levels;

        public static string ToolTip_BackToProjects
            = App_ToolTip_BackToProjects;

        public static string ToolTip_Band
            = App_FilterByBand;

        /// <summary>
        /// The BSSID tooltip reads a column-tooltip resource, while the property variant reads a
        /// sidebar resource.
        /// </summary>
        public static string ToolTip_BssidMac
            = BSSID_COLUMN_TOOLTIP;

        public static string ToolTip_BssidProperty
            = SURVEY_SIDEBAR_INFO_NETWORK_BSSID;

        public static string ToolTip_BuildLayout
            = NEW_ZONE_WIZARD_BUILD_LAYOUT_TOOLBAR_TITLE;

        /// <summary>
        /// The line and rectangle calibration tooltips come from different resource groups.
        /// </summary>
        public static string ToolTip_CalibrationToolLine
            = Survey_RadioButton_CalibrationToolLine;

        public static string ToolTip_CalibrationToolRectangle
            = Predictive_Wizard_RadioButton_MeasureSquare;

        public static string ToolTip_CancelScan
            = Survey_ToolTip_CancelScan;

        public static string ToolTip_Channel
            = VP_COL_CHANNEL;

        public static string ToolTip_ChannelProperty
            = SURVEY_SIDEBAR_INFO_NETWORK_CHANNEL;

        /// <summary>
        /// The channel-width and frequency tooltips read column-tooltip resources.
        /// </summary>
        public static string ToolTip_ChannelWidthMHz
            = CHANNEL_WIDTH_TOOLTIP;

        public static string ToolTip_Charts
            = Discover_ToolTip_Graphs;

        public static string ToolTip_Configurate
            = ACTIVE_SCAN_CONFIGURE_BUTTON_TITLE;

        public static string ToolTip_ContinuePlanning
            = Predictive_Button_Continue;

        public static string ToolTip_CreateProjectPlanning
            = Predictive_ToolTip_CreateProject;

        public static string ToolTip_CreateProjectSurvey
            = Survey_ToolTip_CreateProject;

        /// <summary>
        /// Prefixed for the self-name reason. The other current-item tooltips read App_ToolTip
        /// resources.
        /// </summary>
        public static string ToolTip_CurrentBuilding
            = Langs.ToolTip_CurrentBuilding;

        public static string ToolTip_CurrentSnapshot
            = App_ToolTip_CurrentSnapshot;

        public static string ToolTip_CurrentVisualization
            = App_ToolTip_CurrentVisualization;

        public static string ToolTip_CurrentZone
            = App_ToolTip_CurrentZone;

        public static string ToolTip_DeleteBand
            = PREDICTIVE_ROUTER_DELETE_BAND_TITLE;

        /// <summary>
        /// The keyboard shortcut text is a fixed literal appended outside the translation. If the
        /// real key binding changes, this text must be updated to match.
        /// </summary>
        public static string ToolTip_DoorsTool
            = $"{Predictive_ToolTip_DoorsTool} (Ctrl+5)";

        /// <summary>
        /// The draw-area tooltips need the Langs prefix.
        /// </summary>
        public static string ToolTip_DrawCustomArea
            = Langs.ToolTip_DrawCustomArea;

        public static string ToolTip_DrawRectangularArea
            = Langs.ToolTip_DrawRectangularArea;

        public static string ToolTip_EditSnapshotPlanning
            = Predictive_ToolTip_EditSnapshot;

        public static string ToolTip_EditSnapshotSurvey
           = Survey_ToolTip_EditSnapshot;

        public static string ToolTip_EditZone
            = Predictive_ToolTip_EditZone;

        /// <summary>
        /// Shares the paint-export resource with MenuItem_ExportAntenna.
        /// </summary>
        public static string ToolTip_ExportMap
            = App_ToolTip_PaintExport;

        public static string ToolTip_ExportNoAccessPoints
            = Langs.ToolTip_ExportNoAccessPoints;

        public static string ToolTip_ExportPerApUnavailable
            = PER_AP_DISABLED_HINT;

        public static string ToolTip_ExportReport
            = App_ToolTip_ExportReport;

        /// <summary>
        /// The snapshot merge hints read MERGE_SNAPSHOTS resources.
        /// </summary>
        public static string ToolTip_FewSnapshotsSelected
            = MERGE_SNAPSHOTS_CANT_MERGE_BUTTON_HINT;

        public static string ToolTip_FrequencyMHz
            = FREQ_COLUMN_TOOLTIP;

        public static string ToolTip_GetZoneInfo
            = GET_INFO_PROJECT_MENU_TITLE;

        public static string ToolTip_HeatmapSettings
            = App_ToolTip_HeatmapSettings;

        public static string ToolTip_HideHintPageSelector
            = HIDE_DETAILED_SWITCH_MENU_ITEM;

        public static string ToolTip_InfoPanel
            = App_ToolTip_InfoPanel;

        public static string ToolTip_InspectorDescription
            = Main_RadioButton_DiscoverDescription;

        public static string ToolTip_InspectorExport
            = Discover_ToolTip_Export;

        public static string ToolTip_IsAccessPointTitlesVisible
            = PREFS_SURVEY_SHOW_AP_TITLES;

        public static string ToolTip_IsAnalyticsEnabled
            = PREFS_ENABLE_ANALITICS_CHECKBOX_TITLE;

        public static string ToolTip_IsBackupEnabled
            = PREFS_BACKUP_ENABLE_CHECKBOX_TITLE;

        /// <summary>
        /// This literal repeats CheckBox_IsBetaAnalyticsEnabled as a separate copy. The literals
        /// down to ToolTip_IsTriangulationVisible each repeat a checkbox literal in the same way.
        /// </summary>
        public static string ToolTip_IsBetaAnalyticsEnabled
            = "Enable analytics with debug mode";

        /// <summary>
        /// Written with the full path. It reads the resource shared by the interpolated-region
        /// checkboxes and menu item.
        /// </summary>
        public static string ToolTip_IsDataBetweenPointVisible
            = Resources.Strings.Langs.Survey_MenuItem_IsInterpolatedRegionVisible;

        public static string ToolTip_IsGrayedOut
            = PREFS_SURVEY_GREY_UNMESURED;

        public static string ToolTip_IsIsolinesVisible
            = "Show isolines";

        public static string ToolTip_IsMapVisible
            = PREFS_SURVEY_SHOW_MAP;

        public static string ToolTip_IsNoWallsNotificationEnabled
            = "Show no-walls notification";

        public static string ToolTip_IsPathVisible
            = MENU_ITEM_SURVEY_TOGGLE_PATH;

        public static string ToolTip_IsRasterMethodEnabled
            = "Use raster method";

        public static string ToolTip_IsSampleProjectNotificationEnabled
            = "Show sample project notification";

        public static string ToolTip_IsSoundNotificationEnabled
            = Pref_CheckBox_IsSoundNotificationEnabled;

        public static string ToolTip_IsStartWindowAlwaysShowEnabled
            = "Always show start window";

        public static string ToolTip_IsTemporaryDirectoryShared
            = "Use a single temporary directory (restart required)";

        public static string ToolTip_IsTriangulationVisible
            = "Show triangulation";

        public static string ToolTip_LastSeen
            = LAST_SEEN_COLUMN_TITLE;

        public static string ToolTip_ModelProperty
            = Resources.Strings.Langs.SURVEY_SIDEBAR_INFO_ROUTER_MODEL_NAME;

        /// <summary>
        /// The area and floor move tooltips need the Langs prefix.
        /// </summary>
        public static string ToolTip_MoveArea
            = Langs.ToolTip_MoveArea;

        public static string ToolTip_MoveFloorDown
            = Langs.ToolTip_MoveFloorDown;

        public static string ToolTip_MoveFloorUp
            = Langs.ToolTip_MoveFloorUp;

        public static string ToolTip_Networks
            = App_ToolTip_Networks;

        public static string ToolTip_NextToHeatmaps
            = App_ToolTip_NextToHeatmaps;

        public static string ToolTip_NotCalculableSnapshot
            = MERGE_SNAPSHOTS_NO_DATA_POINT_HINT;

        public static string ToolTip_PaintSettings
            = App_ToolTip_PaintSettings;

        /// <summary>
        /// The paint tools number their shortcuts Ctrl+1 to Ctrl+4. The planning tools reuse some
        /// of the same digits (Ctrl+1 to Ctrl+7) in their own tooltips.
        /// </summary>
        public static string ToolTip_PaintToolHand
            = $"{App_ToolTip_PaintToolHand} (Ctrl+4)";

        /// <summary>
        /// Polyline, rectangle, text and hand take Ctrl+1 to Ctrl+4 in that order.
        /// </summary>
        public static string ToolTip_PaintToolPolyline
            = $"{App_ToolTip_PaintToolPolyline} (Ctrl+1)";

        public static string ToolTip_PaintToolRectangle
            = $"{App_ToolTip_PaintToolRectangle} (Ctrl+2)";

        public static string ToolTip_PaintToolText
            = $"{App_ToolTip_PaintToolText} (Ctrl+3)";

        public static string ToolTip_PhyTypes
            = MENU_DISCOVER_FILTER_TYPE_MODE;

        public static string ToolTip_PhyTypesProperty
            = SURVEY_SIDEBAR_INFO_NETWORK_PHY;

        public static string ToolTip_PredictiveDescription
            = Main_RadioButton_PlanningDescription;

        /// <summary>
        /// This is the third planning tool shortcut. Selection is Ctrl+1, walls Ctrl+2, windows
        /// Ctrl+4, doors Ctrl+5, shelves Ctrl+6 and the ruler Ctrl+7.
        /// </summary>
        public static string ToolTip_RectangleOfWallsTool
            = $"{TOOLTIP_PLANNING_DRAW_WALL_RECT} (Ctrl+3)";

        /// <summary>
        /// The plain redo tooltip. The shortcut variant below appends fixed key text to the same
        /// resource.
        /// </summary>
        public static string ToolTip_Redo
            = Predictive_ToolTip_Redo;

        /// <summary>
        /// The tooltip lists two alternative redo shortcuts in fixed text.
        /// </summary>
        public static string ToolTip_RedoWithShortcut
            = $"{Predictive_ToolTip_Redo} (Ctrl+Shift+Z / Ctrl+Y)";

        public static string ToolTip_RouterAddBand
            = PREDICTIVE_ROUTER_ADD_BAND_TITLE;

        public static string ToolTip_RouterChannelWidth
            = PREDICTIVE_ROUTER_CHANNEL_WIDTH_TITLE;

        public static string ToolTip_RouterReset
            = PREDICTIVE_ROUTER_RESET;

        public static string ToolTip_RouterSettingsAccessPointType
            = ROUTER_SETTINGS_AP_SWITCH_TITLE;

        public static string ToolTip_RouterSettingsAntennaType
            = ROUTER_SETTINGS_ANTENNA_SWITCH_TITLE;

        /// <summary>
        /// The ruler takes Ctrl+7, the highest planning shortcut written here.
        /// </summary>
        public static string ToolTip_RulerTool
            = $"{TOOLTIP_PLANNING_DRAW_RULLER} (Ctrl+7)";

        public static string ToolTip_SavePresetEnabled
            = PLANNING_EDIT_AP_BUTTON_SAVE_AS_TEMPLATE;

        public static string ToolTip_SecurityProperty
            = SURVEY_SIDEBAR_INFO_NETWORK_SECURITY;

        public static string ToolTip_SecurityTypes
            = VP_COL_SECURITY;

        public static string ToolTip_SelectionTool
            = $"{Predictive_ToolTip_SelectionTool} (Ctrl+1)";

        public static string ToolTip_ShelfsTool
            = $"{TOOLTIP_PLANNING_DRAW_RACK} (Ctrl+6)";

        public static string ToolTip_SidePanel
            = App_ToolTip_SidePanel;

        /// <summary>
        /// The signal tooltips read column-tooltip resources, apart from the level and percentage
        /// ones.
        /// </summary>
        public static string ToolTip_SignalAverageDBm
            = AVG_COLUMN_TOOLTIP;

        public static string ToolTip_SignalChart
            = GRAPH_COLUMN_TOOLTIP;

        public static string ToolTip_SignalDBm
            = SIGNAL_COLUMN_TOOLTIP;

        public static string ToolTip_SignalLevel
            = Discover_DataGridColumn_RssiLevel;

        public static string ToolTip_SignalMaxDBm
            = MAX_COLUMN_TOOLTIP;

        public static string ToolTip_SignalMinDBm
            = MIN_COLUMN_TOOLTIP;

        public static string ToolTip_SignalPercentage
            = SIGNAL_PERC_COLUMN_TITLE;

        public static string ToolTip_SnapshotAlreadyMerged
            = MERGE_SNAPSHOTS_AREADY_MRGED_HINT;

        /// <summary>
        /// Prefixed, since Doc declares a field with the same name.
        /// </summary>
        public static string ToolTip_SnapshotCurrent
            = Langs.ToolTip_SnapshotCurrent;

        public static string ToolTip_SsidNetworkName
            = Discover_ComboBox_SortBySsid;

        public static string ToolTip_SsidProperty
            = SURVEY_SIDEBAR_INFO_NETWORK_SSID;

        public static string ToolTip_StartStopScan
            = Discover_ToolTip_StartStopScan;

        public static string ToolTip_SurveyDescription
            = Main_RadioButton_SurveyDescription;

        public static string ToolTip_TabularData
            = Discover_ToolTip_TabularData;

        public static string ToolTip_Time
            = Discover_Col_Time_Export;

        public static string ToolTip_TransmitPowerProperty
            = SURVEY_SIDEBAR_INFO_ROUTER_POWER;

        public static string ToolTip_Type
            = Discover_Col_Type_Export;

        public static string ToolTip_Undo
            = Predictive_ToolTip_Undo;

        /// <summary>
        /// The undo counterpart of ToolTip_RedoWithShortcut, with one fixed shortcut.
        /// </summary>
        public static string ToolTip_UndoWithShortcut
            = $"{Predictive_ToolTip_Undo} (Ctrl+Z)";

        public static string ToolTip_Vendor
            = VP_COL_VENDOR;

        public static string ToolTip_VendorProperty
            = SURVEY_SIDEBAR_INFO_NETWORK_VENDOR;

        public static string ToolTip_WallsTool
            = $"{Predictive_ToolTip_WallsTool} (Ctrl+2)";

        public static string ToolTip_WindowsTool
            = $"{Predictive_ToolTip_WindowsTool} (Ctrl+4)";

        public static string ToolTip_ZoneAndSnapshots
            = App_ToolTip_ZoneAndSnapshots;

        #endregion

        #region Misc. Texts

        /// <summary>
        /// The Misc region holds short words, units, material names and defaults. Many of them
        /// share resources with the column and visualization fields above.
        /// </summary>
        public static string Alias
            = AP_ALIAS_STR;

        public static string AliasDefault
            = Pref_AliasDefault;

        /// <summary>
        /// The material names (aluminium through wood) all need the Langs prefix, since Doc
        /// declares fields with the same names.
        /// </summary>
        public static string Aluminium
             = Langs.Aluminium;

        /// <summary>
        /// Caption_Default reads the same App_Name resource.
        /// </summary>
        public static string AppName
             = App_Name;

        public static string At
             = EXPORT_DATE_TIME_AT_TABLE;

        /// <summary>
        /// B and the other short unit fields each copy one App_ resource. KB is the exception: it
        /// reads KB_DIM_STR, which is also filled into the iperf window-size and HTTPS package-size
        /// labels.
        /// </summary>
        public static string B
             = App_B;

        public static string Bamboo
             = Langs.Bamboo;

        public static string Band
             = App_FilterByBand;

        public static string Bookshelves
             = Langs.Bookshelves;

        public static string Brick
             = Langs.Brick;

        public static string Bssid
             = VP_COL_BSSID;

        /// <summary>
        /// Prefixed, since Doc declares a field with the same name.
        /// </summary>
        public static string BuildingDefaultName
             = Langs.BuildingDefaultName;

        public static string By
             = EXPORT_TITLE_PAGE_BY_SURVEYOR_WIN;

        /// <summary>
        /// The short centimetre and inch units read Predictive_Unit resources.
        /// </summary>
        public static string CentimetersTiny
             = Predictive_Unit_ShortCentimeter;

        public static string Channel
             = VP_COL_CHANNEL;

        public static string ChannelWidth
             = MENU_DISCOVER_FILTER_TYPE_CHANNEL_WIDTH;

        public static string Concrete
             = Langs.Concrete;

        public static string ConcreteBlocks
             = Langs.ConcreteBlocks;

        public static string CopyPostfix
             = Survey_CopyPostfix;

        /// <summary>
        /// The custom material defaults read CUSTOM_ resources, one per object kind.
        /// </summary>
        public static string CustomDoorMaterialDefaultName
             = CUSTOM_DOOR_MATERIAL_NAME;

        public static string CustomGroupDefaultName
             = Survey_DefaultCustomGroupName;

        /// <summary>
        /// Reads the same resource as CustomRouterDefaultName below, through the static import
        /// rather than the prefix.
        /// </summary>
        public static string CustomOverlapMaterialDefaultName
             = PREDICTIVE_CUSTOM_ROUTER_VENDOR_NAME;

        /// <summary>
        /// The prefix is optional here: Doc has no member with that name.
        /// </summary>
        public static string CustomRouterDefaultName
             = Langs.PREDICTIVE_CUSTOM_ROUTER_VENDOR_NAME;

        public static string CustomRouterPresetDefaultName
             = CUSTOM_PRESET_DEFAULT_NAME;

        public static string CustomShelfMaterialDefaultName
             = CUSTOM_RACK_MATERIAL_NAME;

        public static string CustomWallMaterialDefaultName
             = CUSTOM_WALLL_MATERIAL_NAME;

        public static string CustomWindowMaterialDefaultName
             = CUSTOM_WINDOW_MATERIAL_NAME;

        /// <summary>
        /// The identifier day, like month and year below, is taken from Langs through the static
        /// import.
        /// </summary>
        public static string Daily
             = day;

        /// <summary>
        /// The singular and plural data point words read GLOB_SAMPLING resources.
        /// </summary>
        public static string DataPoint
             = GLOB_SAMPLING_POINT;

        public static string DataPoints
             = GLOB_SAMPLING_POINTS;

        /// <summary>
        /// Doc fills nothing into the Ago fields. Whatever the resources hold reaches the caller
        /// unchanged.
        /// </summary>
        public static string DayAgo
             = App_Text_Day_Ago;

        public static string DaysAgo
             = App_Text_Days_Ago;

        public static string Decibel
             = DB_STR;

        public static string DecibelI
             = DBI_STR;

        public static string DecibelM
             = DBM_STR;

        public static string DoorDefaultName
            = Predictive_DefaultNameDoor;

        public static string DrywallOrGypsumBoard
            = Langs.DrywallOrGypsumBoard;

        public static string EB
            = App_EB;

        public static string EarthOrMud
            = Langs.EarthOrMud;

        /// <summary>
        /// The license-type words read App_LicenseType resources. Free, Home and Pro further down
        /// read NEW_ABOUT edition resources.
        /// </summary>
        public static string Enterprise
            = App_LicenseType_Enterprise;

        public static string EnterpriseTech
            = App_LicenseType_EnterpriseTech;

        public static string Feet
            = FEETS_UNIT_NAME;

        /// <summary>
        /// The foot abbreviation is separate from the full unit name above.
        /// </summary>
        public static string FeetTiny
            = FEETS_ABBREVATION_STRING;

        public static string FiberCementPanels
            = Langs.FiberCementPanels;

        public static string Free
            = NEW_ABOUT_FREE_EDITION;

        public static string Frequency
            = Discover_ChartLabel_Frequency;

        public static string GB
             = App_GB;

        public static string GHz
             = GHZ_DIM_STR;

        public static string Glass
             = Langs.Glass;

        public static string GroupBy
             = SURVEY_NETWORKS_GROUP_BY_TEMPLATE;

        public static string HiddenSsid
            = HIDDEN_NETWORK_SSID_STR;

        public static string Home
            = NEW_ABOUT_HOME_EDITION;

        /// <summary>
        /// The hour, hours and short-hours words come from separate App_ resources. HoursTiny
        /// shares its resource with the three-component time text.
        /// </summary>
        public static string Hour
            = App_Hour;

        public static string Hours
            = App_Hour_Long;

        public static string HoursAgo
            = App_Text_HoursAgo;

        public static string HoursMinutesAgo
            = App_Text_HoursMinutesAgo;

        public static string HoursMinutesSecondsAgo
            = App_Text_HoursMinutesSecondsAgo;

        public static string HoursSecondsAgo
            = App_Text_HoursSecondsAgo;

        public static string HoursTiny
            = App_HoursShort;

        public static string InchesTiny
            = Predictive_Unit_ShortInch;

        public static string Inspector
            = App_Discover;

        public static string Iron
            = Langs.Iron;

        public static string KB
            = KB_DIM_STR;

        public static string LastSeen
            = LAST_SEEN_COLUMN_TITLE;

        /// <summary>
        /// Prefixed, since Doc declares a field with the same name.
        /// </summary>
        public static string LevelNameDefault
            = Langs.LevelNameDefault;

        public static string MB
            = App_MB;

        public static string MHz
            = MHZ_DIM_STR;

        /// <summary>
        /// The merged postfix and default name read Survey_ resources.
        /// </summary>
        public static string MergedPostfix
            = Survey_MergedPostfix;

        public static string MergedProjectNameDefault
            = Survey_MergedProjectDefaultName;

        public static string Meters
            = METERS_UNIT_NAME;

        public static string MetersTiny
            = METER_ABBREVATION_STRING;

        public static string MinutesAgo
            = App_Text_MinutesAgo;

        public static string MinutesSecondsAgo
            = App_Text_MinutesSecondsAgo;

        /// <summary>
        /// This resource also supplies the minutes word in the time-remaining texts.
        /// </summary>
        public static string MinutesShort
            = GLOB_MINUTES;

        public static string MonthAgo
            = App_Text_Month_Ago;

        /// <summary>
        /// month comes through the static import, like day and year.
        /// </summary>
        public static string Monthly
            = month;

        public static string MonthsAgo
            = App_Text_Months_Ago;

        public static string NameProperty
            = SurveyDetails_Text_ProjectName;

        /// <summary>
        /// Never reads a discover erase-old-data resource.
        /// </summary>
        public static string Never
            = DISCOVER_ERASE_OLD_DATA_NEVER;

        /// <summary>
        /// A literal English placeholder that is not localized.
        /// </summary>
        public static string NoRouter
            = "(no router)";

        /// <summary>
        /// A fixed dash used as the text for a missing value.
        /// </summary>
        public static string NoValue
            = "-";

        /// <summary>
        /// The now word reads a discover last-seen resource.
        /// </summary>
        public static string Now
            = DISCOVER_LAST_SEEN_NOW;

        public static string OfficeShelving
            = Langs.OfficeShelving;

        /// <summary>
        /// Prefixed, since Doc declares a field with the same name.
        /// </summary>
        public static string OverlapDefaultName
            = Langs.OverlapDefaultName;

        public static string PB
            = App_PB;

        public static string PhyTypes
            = MENU_DISCOVER_FILTER_TYPE_MODE;

        public static string Planning
            = MODE_NAME_PLANNING;

        public static string PlasterAndLathMetal
            = Langs.PlasterAndLathMetal;

        public static string PlasterAndLathWood
            = Langs.PlasterAndLathWood;

        public static string Pro
            = NEW_ABOUT_PRO_EDITION;

        public static string ProTech
            = App_LicenseType_ProTech;

        public static string Project
            = GLOB_PROJECT;

        public static string ProjectNameDefault
            = DEFAULT_PROJECT_NAME;

        public static string Projects
            = GLOB_PROJECTS;

        public static string RetailShelving
            = Langs.RetailShelving;

        /// <summary>
        /// The prefix on GLOB_ROUTER and GLOB_ROUTERS is optional, because Doc has no members with
        /// those names.
        /// </summary>
        public static string Router
            = Langs.GLOB_ROUTER;

        public static string Routers
            = Langs.GLOB_ROUTERS;

        public static string SecondsAgo
            = App_Text_SecondsAgo;

        /// <summary>
        /// The prefix is optional. SEC_DIM_STR here is the same resource used bare in the
        /// time-remaining texts.
        /// </summary>
        public static string SecondsShort
            = Langs.SEC_DIM_STR;

        public static string SecondsTiny
            = App_SecondsShort;

        public static string SecurityTypes
            = VP_COL_SECURITY;

        /// <summary>
        /// The shelf, wall, window and door default names read Predictive_DefaultName resources.
        /// </summary>
        public static string ShelfDefaultName
            = Predictive_DefaultNameShelf;

        public static string Signal
            = Discover_DataGridColumn_RecordRssi;

        public static string SignalAverage
            = AVG_COLUMN_TITLE;

        public static string SignalMax
            = MAX_COLUMN_TITLE;

        public static string SignalMin
            = MIN_COLUMN_TITLE;

        public static string SignalPercentage
            = SIGNAL_PERC_COLUMN_TITLE;

        /// <summary>
        /// The snapshot words read GLOB_ resources.
        /// </summary>
        public static string Snapshot
            = GLOB_SNAPSHOT;

        public static string Snapshots
            = GLOB_SNAPSHOTS;

        public static string Ssid
            = SSID_COLUMN_TITLE;

        public static string Stone
            = Langs.Stone;

        public static string Stucco
            = Langs.Stucco;

        public static string Survey
            = App_Survey;

        public static string TB
            = App_TB;

        public static string Thermoblock
            = Langs.Thermoblock;

        public static string Tiles
            = Langs.Tiles;

        public static string Time
            = Discover_Col_Time_Export;

        public static string Today
            = App_Text_Today;

        public static string Type
            = Discover_Col_Type_Export;

        /// <summary>
        /// The ungrouped and unknown words read their own resources.
        /// </summary>
        public static string Ungrouped
            = UNGROUPED_GROUP_NAME;

        public static string Unknown
            = FILTER_SECURITY_UNKNOWN;

        public static string Vendor
            = VP_COL_VENDOR;

        public static string VinylSiding
            = Langs.VinylSiding;

        /// <summary>
        /// From here on, each Visualization field copies the same resource as the
        /// MenuItem_Visualization field of the same suffix.
        /// </summary>
        public static string VisualizationAccessPointQuantityCoverage
            = APS_COUNT_STR;

        public static string VisualizationBandCoverage
            = Survey_VisualizationType_BandCoverage;

        public static string VisualizationDownload
            = DOWNLOAS_SPEED_STR;

        public static string VisualizationHighNoise
            = TROUBLE_NOISE_STR;

        public static string VisualizationIperfTcpDownload
            = IPERF_TCP_DOWNLOAS_SPEED_STR;

        public static string VisualizationIperfTcpUpload
            = IPERF_TCP_UPLOAD_SPEED_STR;

        public static string VisualizationIperfUdpDownload
            = IPERF_UDP_DOWNLOAS_SPEED_STR;

        public static string VisualizationIperfUdpJitter
            = IPERF_UDP_JITTER_STR;

        public static string VisualizationIperfUdpUpload
            = IPERF_UDP_UPLOAD_SPEED_STR;

        public static string VisualizationLowDownload
            = TROUBLE_DOWN_SPEED_STR;

        public static string VisualizationLowRssi
            = TROUBLE_RSSI_STR;

        public static string VisualizationLowSecondaryRssi
            = TROUBLE_RSSI_SECONDARY_STR;

        public static string VisualizationLowSir
            = TROUBLE_SIR_STR;

        public static string VisualizationLowSnr
            = TROUBLE_SNR_STR;

        public static string VisualizationLowUpload
            = TROUBLE_UP_SPEED_STR;

        public static string VisualizationNoise
            = NOISE_NAME_STR;

        public static string VisualizationPhyCoverage
            = MODE_PHY_COV_NAME_STR;

        public static string VisualizationRssi
            = RSSI_NAME_STR;

        public static string VisualizationSecondaryRssi
            = RSSI_SECONDARY_NAME_STR;

        public static string VisualizationSir
            = SIR_NAME_STR;

        public static string VisualizationSnr
            = SNR_NAME_STR;

        public static string VisualizationTransmit
            = TX_RATE_STR;

        public static string VisualizationUpload
            = UPLOAD_SPEED_STR;

        /// <summary>
        /// The default wall name. WallMaterialPresetDefaultName reads a CUSTOM_ preset resource.
        /// </summary>
        public static string WallDefaultName
            = Predictive_DefaultNameWall;

        public static string WallMaterialPresetDefaultName
            = CUSTOM_MATERIAL_PRESET_DEFAULT_NAME;

        public static string WarehouseShelving
            = Langs.WarehouseShelving;

        public static string WeekAgo
            = App_Text_Week_Ago;

        public static string WeeksAgo
            = App_Text_Weeks_Ago;

        public static string WindowDefaultName
            = Predictive_DefaultNameWindow;

        public static string Wood
            = Langs.Wood;

        public static string YB
            = App_YB;

        public static string YearAgo
            = App_Text_Year_Ago;

        /// <summary>
        /// year comes through the static import.
        /// </summary>
        public static string Yearly
            = year;

        public static string YearsAgo
            = App_Text_Years_Ago;

        public static string ZB
            = App_ZB;

        /// <summary>
        /// GLOB_ZONE also feeds Text_AdvancedExportZoneProgress, and GLOB_ZONES feeds
        /// Text_AdvancedExportZonesProgress.
        /// </summary>
        public static string Zone
            = GLOB_ZONE;

        /// <summary>
        /// Text_AdvancedExportZone reads the same default zone name.
        /// </summary>
        public static string ZoneNameDefault
            = DEFAULT_ZONE_NAME;

        public static string Zones
            = GLOB_ZONES;

        #endregion

        #region Promo

        // From 017's Doc, which held these texts of the promo window; unlike the fields above they
        // read Langs on every access.
        public static string Promo_Caption => Langs.Promo_Caption;
        /// <summary>
        /// Each of these getters has no setter, so unlike the fields above it cannot be overwritten
        /// at run time.
        /// </summary>
        public static string Promo_Text_HeaderForUnknown => Langs.Promo_Text_HeaderForUnknown;
        /// <summary>
        /// The header reads the upgrade resource that MenuItem_UpgradeLicense copied once at
        /// initialization.
        /// </summary>
        public static string Promo_Text_HeaderForFeatures => Langs.UPGRADE_PRO_LICENSE_MENU_ITEM_TITLE;
        /// <summary>
        /// Text_PromoForUnknown reaches Langs through this getter.
        /// </summary>
        public static string Promo_Text_DescriptionForUnknown => Langs.Promo_Text_DescriptionForUnknown;
        public static string Promo_Text_DescriptionForOtherFeatures => Langs.NEW_PROMO_NOT_FREE_DEFAULT_MESSAGE;
        public static string Promo_Text_DescriptionForSurvey => Langs.NEW_PROMO_MESSAGE_SURVEY;
        public static string Promo_Text_DescriptionForInspectorExport => Langs.NEW_PROMO_MESSAGE_DISCOVER_EXPORT;
        public static string Promo_Text_DescriptionForMaxZones => Langs.NEW_PROMO_MESSAGE_MAX_ZONES;
        public static string Promo_Text_DescriptionForMaxSnapshots => Langs.NEW_PROMO_MESSAGE_MAX_SNAPSHOTS;
        public static string Promo_Text_DescriptionForMaxDataPoints => Langs.NEW_PROMO_MESSAGE_MAX_DATA_POINTS;
        public static string Promo_Text_DescriptionForActiveScan => Langs.NEW_PROMO_MESSAGE_ACTIVE_SCAN;
        public static string Promo_Text_DescriptionForVisualization => Langs.NEW_PROMO_MESSAGE_VISUALIZATION;
        public static string Promo_Text_DescriptionForMergeProjects => Langs.NEW_PROMO_MESSAGE_CROSS_PROJ_IMPORT;
        public static string Promo_Text_DescriptionForAdvancedExport => Langs.NEW_PROMO_MESSAGE_ADV_EXPORT;
        /// <summary>
        /// Unlike its neighbours, this getter has no Text_PromoFor field reading the same resource.
        /// </summary>
        public static string Promo_Text_DescriptionForAutoSave => Langs.NEW_PROMO_MESSAGE_FEATURE_AUTOSAVE;
        public static string Promo_Text_DescriptionForDataExport => Langs.NEW_PROMO_MESSAGE_FEATURE_EXPORT;
        public static string Promo_Text_DescriptionForScanHidden => Langs.NEW_PROMO_MESSAGE_FEATURE_SCAN_HIDDEN;
        public static string Promo_Text_DescriptionForAliases => Langs.NEW_PROMO_MESSAGE_FEATURE_ALIAS;
        public static string Promo_Text_DescriptionForNetworkGrouping => Langs.NEW_PROMO_MESSAGE_FEATURE_NETWORK_GROUP;
        public static string Promo_Text_DescriptionForDetailedDataPointMarkers => Langs.NEW_PROMO_MESSAGE_FEATURE_DETAILED_SAMPLE_POINT;
        public static string Promo_Text_DescriptionForMaxRouters => Langs.NEW_PROMO_MESSAGE_MAX_ROUTERS;
        public static string Promo_Text_DescriptionForPredictive => Langs.NEW_PROMO_MESSAGE_PLANNING;
        /// <summary>
        /// A template. Callers fill in the access point limit.
        /// </summary>
        public static string Promo_Text_DescriptionForMaxAccessPoints => Langs.NEW_PROMO_MESSAGE_MAX_APS_TEMPLATE;
        public static string Promo_Text_DescriptionForMergeSnapshots => Langs.NEW_PROMO_MESSAGE_MERGE_SNAPSHOTS;
        /// <summary>
        /// Text_SubDescription holds a fixed copy of the same resource.
        /// </summary>
        public static string Promo_Text_SubDescription => Langs.PROMO_DISCOUNT_MESSAGE;

        /// <summary>
        /// The feature headers and descriptions come in pairs, each reading PROMO_FEATURE title and
        /// description resources.
        /// </summary>
        public static string Promo_Text_SurveyFeatureHeader => Langs.PROMO_FEATURE_SURVEY_TITLE;
        public static string Promo_Text_SurveyFeatureDescription => Langs.PROMO_FEATURE_SURVEY_DESCRIPTION;
        public static string Promo_Text_HeatmapsFeatureHeader => Langs.PROMO_FEATURE_HEATMAPS_TITLE;
        public static string Promo_Text_HeatmapsFeatureDescription => Langs.PROMO_FEATURE_HEATMAPS_DESCRIPTION;
        public static string Promo_Text_PredictiveFeatureHeader => Langs.PROMO_FEATURE_PLANING_TITLE;
        public static string Promo_Text_PredictiveFeatureDescription => Langs.PROMO_FEATURE_PLANING_DESCRIPTION;
        public static string Promo_Text_ActiveScanFeatureHeader => Langs.PROMO_FEATURE_ACTIVE_SCAN_TITLE;
        public static string Promo_Text_ActiveScanFeatureDescription => Langs.PROMO_FEATURE_ACTIVE_SCAN_DESCRIPTION;

        /// <summary>
        /// A second set of feature pairs follows the same title and description pattern.
        /// </summary>
        public static string Promo_Text_ComplexityFeatureHeader => Langs.PROMO_FEATURE_COMPLEXITY_TITLE;
        public static string Promo_Text_ComplexityFeatureDescription => Langs.PROMO_FEATURE_COMPLEXITY_DESCRIPTION;
        public static string Promo_Text_UsersFeatureHeader => Langs.PROMO_FEATURE_USERS_TITLE;
        public static string Promo_Text_UsersFeatureDescription => Langs.PROMO_FEATURE_USERS_DESCRIPTION;
        public static string Promo_Text_LargeProjectsFeatureHeader => Langs.PROMO_FEATURE_LARGE_TITLE;
        public static string Promo_Text_LargeProjectsFeatureDescription => Langs.PROMO_FEATURE_LARGE_DESCRIPTION;
        public static string Promo_Text_UnlimitedFeatureHeader => Langs.PROMO_FEATURE_UNLIMITED_TITLE;
        public static string Promo_Text_UnlimitedFeatureDescription => Langs.PROMO_FEATURE_UNLIMITED_DESCRIPTION;
        public static string Promo_Text_TechnicianUsersFeatureHeader => Langs.PROMO_FEATURE_TECHNICIAN_TITLE;
        public static string Promo_Text_TechnicianUsersFeatureDescription => Langs.PROMO_FEATURE_TECHNICIAN_DESCRIPTION;

        /// <summary>
        /// The two license button captions read PROMO_ button resources. Button_UpgradeWithDiscount
        /// reads a separate resource.
        /// </summary>
        public static string Promo_Button_GetLicense => Langs.PROMO_BUTTON_GET_LICENCE_TITLE;
        public static string Promo_Button_GetLicenseWithDiscount => Langs.PROMO_DISCOUNT_UPGRADE_BUTTON_TITLE;

        #endregion
    }
}
