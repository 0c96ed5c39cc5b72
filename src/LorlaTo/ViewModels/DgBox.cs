/*
 * Builds ready-made dialog view models for the application's alerts and prompts. Each static
 * method pairs a caption, a message and an optional sub-text from the Doc resource strings with a
 * fixed set of buttons. Most methods hand these to DgBoxCreator's Confirm, ConfirmIgnore or
 * ConfirmIgnoreAbort helpers. The rest construct DgBoxViewModel directly from explicit
 * DgBoxButtonViewModel entries, so they can set the type, result and optional callback of each
 * button. Methods share no state beyond the constant that caps how many zone names the bulk-delete
 * prompt lists, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseFramework.ViewModels;

using Doc = LorlaTo.Resources.Strings.Doc;

namespace LorlaTo.ViewModels
{
	#region Boxes presets
	/// <summary>
	/// Holds no instance or mutable static state, so any preset can be requested at any time.
	/// Parameters only feed string.Format placeholders or a button callback.
	/// </summary>
	public static class DgBox
	{
		#region Constants
		/// <summary>
		/// Upper bound on zone names listed one per line in GetDeleteZonesPromptViewModel. Names
		/// beyond it are reduced to a single count line, so the sub-text grows by at most this many
		/// lines plus one.
		/// </summary>
		private const int DELETE_ZONES_VISIBLE_COUNT = 10;
		#endregion

		#region Public methods
		#region Update
		/// <summary>
		/// Single-button notice. The third argument is the sub-text slot; passing null supplies no
		/// sub-text, and Button_Ok is the only button text given. The other Confirm presets below
		/// follow the same shape.
		/// </summary>
		public static DgBoxViewModel GetAppDsErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_CheckingDigitalSignatureFailed, null, Doc.Button_Ok );

		public static DgBoxViewModel GetUpdateDisabledInfoViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_UpdatingDisabled, null, Doc.Button_Ok );

		/// <summary>
		/// The version string is inserted into the Alert_NoUpdates format, so that resource must
		/// carry a placeholder for it.
		/// </summary>
		public static DgBoxViewModel GetNoUpdateInfoViewModel( string version )
			=> DgBoxCreator.Confirm( Doc.Caption_Default, string.Format( Doc.Alert_NoUpdates, version ), null, Doc.Button_Ok );

		public static DgBoxViewModel GetUpdateDsErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_CheckingUpdatePackageHashCodeFailed, null, Doc.Button_Ok );

		public static DgBoxViewModel GetUpdateErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_UpdatingFailed, null, Doc.Button_Ok );

		/// <summary>
		/// Two-choice prompt. The named yes and ignore arguments bind Button_Yes and Button_No to
		/// ConfirmIgnore's parameters by name, so no sub-text argument needs to be passed.
		/// </summary>
		public static DgBoxViewModel GetUpdateReadyPromptViewModel()
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_Default, Doc.Alert_UpdatePackageReadyToInstall, yes: Doc.Button_Yes, ignore: Doc.Button_No );

		public static DgBoxViewModel GetUpdateDownloadErrorViewModel()
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_Default, Doc.Alert_UpdatePackageDownloadingFailed, yes: Doc.Button_Yes, ignore: Doc.Button_No );
		#endregion //Update

		#region ActivationFailed/Wait
		/// <summary>
		/// Activation presets mostly reuse Caption_ActivationFailed as the caption. The
		/// license-over and subscription presets below use their own captions.
		/// </summary>
		public static DgBoxViewModel GetActBadLocalTimeErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_ActivationFailed, Doc.Alert_CheckingLocalTimeFailed, null, Doc.Button_Ok );

		public static DgBoxViewModel GetActDemoOverErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_LicenseOver, Doc.Alert_LicenseOver, null, Doc.Button_Ok );

		public static DgBoxViewModel GetActGraceWeekInfoViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_ActivationFailed, Doc.Alert_ActivationGraceWeekRemained, null, Doc.Button_Ok );

		public static DgBoxViewModel GetActGraceDayInfoViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_ActivationFailed, Doc.Alert_ActivationGraceDayRemained, null, Doc.Button_Ok );

		public static DgBoxViewModel GetActNeedReactErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_ActivationFailed, Doc.Alert_ActivationNeeded, null, Doc.Button_Ok );

		/// <summary>
		/// Built directly because it needs three buttons. Try Again returns Yes, Cancel returns No,
		/// and Offline Activation returns Ignore, so the caller can tell retry, give up and the
		/// offline path apart by result alone.
		/// </summary>
		public static DgBoxViewModel GetActNoInternetErrorViewModel()
			=> new DgBoxViewModel( Doc.Caption_ActivationFailed, Doc.Alert_ActivationConnectionFailed, null,
				new DgBoxButtonViewModel( Doc.Button_TryAgain, DgBoxButtonType.Suggest, DgBoxButtonResult.Yes ),
				new DgBoxButtonViewModel( Doc.Button_Cancel, DgBoxButtonType.Cancel, DgBoxButtonResult.No ),
				new DgBoxButtonViewModel( Doc.Button_OfflineActivation, DgBoxButtonType.Ignore, DgBoxButtonResult.Ignore ) );

		/// <summary>
		/// ConfirmIgnore with relabelled buttons: the yes slot offers resetting activations and the
		/// ignore slot closes the dialog.
		/// </summary>
		public static DgBoxViewModel GetActMaxHidsErrorViewModel()
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_ActivationFailed, Doc.Alert_ActivationLimitExceeded,
				yes: Doc.Button_ResetActivations, ignore: Doc.Button_Close );

		public static DgBoxViewModel GetActSubExpiredErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_ActivationSubExpired, Doc.Alert_ActivationSubExpired, null, Doc.Button_Ok );

		/// <summary>
		/// The date is rendered with the "D" standard format, the long date pattern of the current
		/// culture, and then placed into the Alert_ActivationSubNotStarted format.
		/// </summary>
		public static DgBoxViewModel GetActSubNotStartedErrorViewModel( DateTime time )
			=> DgBoxCreator.Confirm( Doc.Caption_ActivationSubNotStarted, string.Format( Doc.Alert_ActivationSubNotStarted, time.ToString( "D" ) ), null, Doc.Button_Ok );

		public static DgBoxViewModel GetActSubPastDueErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_ActivationSubPastDue, Doc.Alert_ActivationSubPastDue, null, Doc.Button_Ok );

		public static DgBoxViewModel GetActSubPausedErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_ActivationSubPaused, Doc.Alert_ActivationSubPaused, null, Doc.Button_Ok );

		public static DgBoxViewModel GetActErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_ActivationFailed, Doc.Alert_ActivatingFailed, null, Doc.Button_Ok );

		/// <summary>
		/// Same caption and message as GetActErrorViewModel, but offers a retry in the yes slot and
		/// Close in the ignore slot instead of a single OK.
		/// </summary>
		public static DgBoxViewModel GetActCheckErrorViewModel()
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_ActivationFailed, Doc.Alert_ActivatingFailed,
				yes: Doc.Button_TryAgain, ignore: Doc.Button_Close );

		public static DgBoxViewModel GetActSaveRequestErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_ActivationRequestSavingFailed, null, Doc.Button_Ok );

		/// <summary>
		/// The only activation preset with a sub-text. Alert_ActivatingByLegacyKeySub is passed by
		/// position before the named button texts.
		/// </summary>
		public static DgBoxViewModel GetActLegacyKeyDiscountInfoViewModel()
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_Default, Doc.Alert_ActivatingByLegacyKey, Doc.Alert_ActivatingByLegacyKeySub,
				yes: Doc.Button_UpgradeWithDiscount, ignore: Doc.Button_NotNow );

		/// <summary>
		/// The caller's info string is formatted into the Alert_ActivationKeyInfo message, not into
		/// the sub-text.
		/// </summary>
		public static DgBoxViewModel GetActKeyInfoViewModel( string info )
			=> DgBoxCreator.Confirm( Doc.Caption_Default, string.Format( Doc.Alert_ActivationKeyInfo, info ), null, Doc.Button_Ok );
		#endregion //ActivationFailed/Wait

		#region ProjectError
		public static DgBoxViewModel GetProjectFormatErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_UnsupportedProjectFormat, null, Doc.Button_Ok );

		public static DgBoxViewModel GetMapImageTooSmallErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_ImageTooSmall, Doc.Alert_ImageTooSmall, null, Doc.Button_Ok );

		public static DgBoxViewModel GetMapImageAspectRatioErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_ImageAspectRatioTooHigh, Doc.Alert_ImageAspectRatioTooHigh, null, Doc.Button_Ok );

		public static DgBoxViewModel GetImageLoadErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_ImageOpeningFailed, null, Doc.Button_Ok );

		/// <summary>
		/// Restore occupies the yes slot and Cancel the ignore slot, so declining maps to the same
		/// result as a No answer in the Yes/No prompts.
		/// </summary>
		public static DgBoxViewModel GetRestoreProjectPromptViewModel()
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_RestoreProject, Doc.Alert_RestoreProject, yes: Doc.Button_Restore, ignore: Doc.Button_Cancel );

		public static DgBoxViewModel GetOpenProjectErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_ProjectLoadingFailed, null, Doc.Button_Ok );

		/// <summary>
		/// Offers Button_Update in the yes slot for a project whose version is not supported, and
		/// Cancel in the ignore slot.
		/// </summary>
		public static DgBoxViewModel GetOpenProjectWrongVersionErrorViewModel()
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_UnsupportedProjectVersion, Doc.Alert_UnsupportedProjectVersion,
				yes: Doc.Button_Update, ignore: Doc.Button_Cancel );

		public static DgBoxViewModel GetDuplicateProjectErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_ProjectDuplicatingFailed, null, Doc.Button_Ok );

		public static DgBoxViewModel GetExportProjectErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_ProjectExportingFailed, null, Doc.Button_Ok );

		/// <summary>
		/// Three-way choice: Yes, No and Cancel are bound to the yes, ignore and abort parameters
		/// of ConfirmIgnoreAbort.
		/// </summary>
		public static DgBoxViewModel GetSaveProjectPromptViewModel()
			=> DgBoxCreator.ConfirmIgnoreAbort( Doc.Caption_Default, Doc.Alert_ProjectHasChanges, yes: Doc.Button_Yes, ignore: Doc.Button_No, abort: Doc.Button_Cancel );

		public static DgBoxViewModel GetSaveProjectErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_ProjectSavingFailed, null, Doc.Button_Ok );

		public static DgBoxViewModel GetDeleteProjectPromptViewModel()
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_DeleteProject, Doc.Alert_DeleteProject, yes: Doc.Button_Yes, ignore: Doc.Button_No );

		public static DgBoxViewModel GetSampleProjectReadOnlyInfoViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_ChangesForSampleProject, Doc.Alert_ChangesForSampleProject, null, Doc.Button_Ok );

		public static DgBoxViewModel GetDeleteSampleProjectInfoViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_SampleProjectDeletingDisabled, null, Doc.Button_Ok );

		/// <summary>
		/// Arguments are passed by position after a null sub-text. Close therefore takes the slot
		/// that Yes takes in the delete prompts below, and Cancel takes the slot of No.
		/// </summary>
		public static DgBoxViewModel GetUnsavedZoneInfoViewModel()
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_ZoneHasChanges, Doc.Alert_ZoneHasChanges, null, Doc.Button_Close, Doc.Button_Cancel );

		/// <summary>
		/// The zone name goes into the sub-text format, while the message stays the fixed
		/// Alert_DeleteZone text.
		/// </summary>
		public static DgBoxViewModel GetDeleteZonePromptViewModel( string zoneName )
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_Default, Doc.Alert_DeleteZone,
				string.Format( Doc.Alert_DeleteZoneSub, zoneName ), Doc.Button_Yes, Doc.Button_No );

		/// <summary>
		/// Lists the names as bullet lines in the sub-text and appends a count line when there are
		/// more than DELETE_ZONES_VISIBLE_COUNT. zoneNames must not be null, since its Count is
		/// read at once. The list's order decides which names are shown.
		/// </summary>
		public static DgBoxViewModel GetDeleteZonesPromptViewModel( List<string> zoneNames )
		{
			// For example, 13 names give visibleCount 10, and 4 names give visibleCount 4.
			int visibleCount = Math.Min( DELETE_ZONES_VISIBLE_COUNT, zoneNames.Count );
			// With 13 names this is 3; with 10 or fewer it is 0.
			int hiddenCount = zoneNames.Count - visibleCount;
			// Each shown name is prefixed with a bullet and joined by the platform newline, so the
			// 10th name ends without a trailing newline.
			string zoneNamesSub = string.Join( Environment.NewLine,
				zoneNames.Take( visibleCount ).Select( name => string.Format( "• {0}", name ) ) );

			// With no hidden names, the explanation is just the bullet list.
			string explanation = zoneNamesSub;

			// Only true when names were cut off. For 13 names the hidden count 3 is formatted into
			// Alert_DeleteZonesMore on its own line after the list.
			if ( 0 < hiddenCount )
			{
				// The newline is inserted here because the joined list has no trailing separator.
				explanation = string.Format( "{0}{1}{2}", zoneNamesSub, Environment.NewLine,
					string.Format( Doc.Alert_DeleteZonesMore, hiddenCount ) );
			}

			// Same message as the single-zone prompt, but with Remove and Cancel buttons instead
			// of Yes and No.
			return DgBoxCreator.ConfirmIgnore( Doc.Caption_Default, Doc.Alert_DeleteZone,
				explanation, Doc.Button_Remove, Doc.Button_Cancel );
		}

		/// <summary>
		/// The snapshot name is formatted into the sub-text; the buttons are Yes and No by
		/// position.
		/// </summary>
		public static DgBoxViewModel GetDeleteSnapshotPromptViewModel( string snapshotName )
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_Default, Doc.Alert_DeleteSnapshot,
				string.Format( Doc.Alert_DeleteSnapshotSub, snapshotName ), Doc.Button_Yes, Doc.Button_No );

		/// <summary>
		/// newName is formatted into the message. The yes slot offers the suggested name and the
		/// ignore slot declines.
		/// </summary>
		public static DgBoxViewModel GetNameAlreadyExistsErrorViewModel( string newName )
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_Default, string.Format( Doc.Alert_NameExists, newName ),
				yes: Doc.Button_UseSuggested, ignore: Doc.Button_NoThanks );

		/// <summary>
		/// Same message as GetNameAlreadyExistsErrorViewModel, plus a third choice. Replace
		/// Existing takes the ignore slot and No Thanks moves to the abort slot, so the same result
		/// value means different choices in the two presets.
		/// </summary>
		public static DgBoxViewModel GetReplaceableNameAlreadyExistsErrorViewModel( string newName )
			=> DgBoxCreator.ConfirmIgnoreAbort( Doc.Caption_Default, string.Format( Doc.Alert_NameExists, newName ),
				yes: Doc.Button_UseSuggested, ignore: Doc.Button_ReplaceExisting, abort: Doc.Button_NoThanks );

		public static DgBoxViewModel GetCreateReportErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_ReportGeneratingFailed, null, Doc.Button_Ok );

		#endregion //ProjectError

		#region Scan
		/// <summary>
		/// Built directly so Cancel returns Abort rather than No. Retry returns Yes and Send Log
		/// returns Ignore. The scan failure presets that follow share this button set and differ
		/// only in sub-text.
		/// </summary>
		public static DgBoxViewModel GetScanUnknownErrorViewModel()
			=> new DgBoxViewModel( Doc.Caption_Default, Doc.Alert_ScanFailed, null,
				new DgBoxButtonViewModel( Doc.Button_Retry, DgBoxButtonType.Suggest, DgBoxButtonResult.Yes ),
				new DgBoxButtonViewModel( Doc.Button_SendLog, DgBoxButtonType.Ignore , DgBoxButtonResult.Ignore ),
				new DgBoxButtonViewModel( Doc.Button_Cancel, DgBoxButtonType.Cancel, DgBoxButtonResult.Abort ) );

		public static DgBoxViewModel GetScanServiceDisabledErrorViewModel()
			=> new DgBoxViewModel( Doc.Caption_Default, Doc.Alert_ScanFailed, Doc.Alert_ScanFailedServiceDisabledSub,
				new DgBoxButtonViewModel( Doc.Button_Retry, DgBoxButtonType.Suggest, DgBoxButtonResult.Yes ),
				new DgBoxButtonViewModel( Doc.Button_SendLog, DgBoxButtonType.Ignore , DgBoxButtonResult.Ignore ),
				new DgBoxButtonViewModel( Doc.Button_Cancel, DgBoxButtonType.Cancel, DgBoxButtonResult.Abort ) );

		/// <summary>
		/// Optional callback and context are attached only to the Go To Settings button; both
		/// default to null. The granted-access button returns Yes and No Thanks returns Abort.
		/// </summary>
		public static DgBoxViewModel GetScanGeolocationDisabledErrorViewModel(
			DgBoxButtonViewModel.PressingButtonCallback callback = null, object context = null )
			=> new DgBoxViewModel( Doc.Caption_Default, Doc.Alert_GeolocationDisabled, Doc.Alert_GeolocationDisabledSub,
				new DgBoxButtonViewModel( Doc.Button_IHaveGrantedAccess, DgBoxButtonType.Suggest, DgBoxButtonResult.Yes ),
				new DgBoxButtonViewModel( Doc.Button_GoToSettings, DgBoxButtonType.Ignore , DgBoxButtonResult.Ignore, callback, context ),
				new DgBoxButtonViewModel( Doc.Button_NoThanks, DgBoxButtonType.Cancel, DgBoxButtonResult.Abort ) );

		/// <summary>
		/// Same caption, message and buttons as the unknown-error preset, with a sub-text about no
		/// adapters being found.
		/// </summary>
		public static DgBoxViewModel GetScanNoAdaptersFoundErrorViewModel()
			=> new DgBoxViewModel( Doc.Caption_Default, Doc.Alert_ScanFailed, Doc.Alert_ScanFailedNoAdaptersFoundSub,
				new DgBoxButtonViewModel( Doc.Button_Retry, DgBoxButtonType.Suggest, DgBoxButtonResult.Yes ),
				new DgBoxButtonViewModel( Doc.Button_SendLog, DgBoxButtonType.Ignore , DgBoxButtonResult.Ignore ),
				new DgBoxButtonViewModel( Doc.Button_Cancel, DgBoxButtonType.Cancel, DgBoxButtonResult.Abort ) );

		public static DgBoxViewModel GetScanAdapterNotFoundErrorViewModel()
			=> new DgBoxViewModel( Doc.Caption_Default, Doc.Alert_ScanFailed, Doc.Alert_ScanFailedAdapterNotFoundSub,
				new DgBoxButtonViewModel( Doc.Button_Retry, DgBoxButtonType.Suggest, DgBoxButtonResult.Yes ),
				new DgBoxButtonViewModel( Doc.Button_SendLog, DgBoxButtonType.Ignore , DgBoxButtonResult.Ignore ),
				new DgBoxButtonViewModel( Doc.Button_Cancel, DgBoxButtonType.Cancel, DgBoxButtonResult.Abort ) );

		public static DgBoxViewModel GetScanAdapterDisabledErrorViewModel()
			=> new DgBoxViewModel( Doc.Caption_Default, Doc.Alert_ScanFailed, Doc.Alert_ScanFailedAdapterDisabledSub,
				new DgBoxButtonViewModel( Doc.Button_Retry, DgBoxButtonType.Suggest, DgBoxButtonResult.Yes ),
				new DgBoxButtonViewModel( Doc.Button_SendLog, DgBoxButtonType.Ignore , DgBoxButtonResult.Ignore ),
				new DgBoxButtonViewModel( Doc.Button_Cancel, DgBoxButtonType.Cancel, DgBoxButtonResult.Abort ) );
		#endregion //Scan

		#region ScanError
		/// <summary>
		/// The SSID is formatted into the caption, not the message. Retry returns Yes, Skip returns
		/// No, and Exclude Network returns Ignore.
		/// </summary>
		public static DgBoxViewModel GetScanConnectionFailedErrorViewModel( string ssid )
			=> new DgBoxViewModel( string.Format( Doc.Caption_ScanConnectionFailed, ssid ), Doc.Alert_ScanConnectionFailed, null,
				new DgBoxButtonViewModel( Doc.Button_Retry, DgBoxButtonType.Suggest, DgBoxButtonResult.Yes ),
				new DgBoxButtonViewModel( Doc.Button_Skip, DgBoxButtonType.Cancel, DgBoxButtonResult.No ),
				new DgBoxButtonViewModel( Doc.Button_ExcludeNetwork, DgBoxButtonType.Ignore, DgBoxButtonResult.Ignore ) );

		/// <summary>
		/// The SSID goes into the message and a fixed sub-text follows. Try Again, Skip and Skip
		/// All Tests fill the yes, ignore and abort slots.
		/// </summary>
		public static DgBoxViewModel GetScanHttpDownloadSpeedTestFailedErrorViewModel( string ssid )
			=> DgBoxCreator.ConfirmIgnoreAbort( Doc.Caption_Default,
				string.Format( Doc.Alert_HttpSpeedTestFailed, ssid ), Doc.Alert_HttpSpeedTestFailedSub,
				yes: Doc.Button_TryAgain, ignore: Doc.Button_Skip, abort: Doc.Button_SkipAllTests );

		public static DgBoxViewModel GetScanHttpUploadSpeedTestFailedErrorViewModel( string ssid )
			=> DgBoxCreator.ConfirmIgnoreAbort( Doc.Caption_Default,
				string.Format( Doc.Alert_HttpSpeedTestFailed, ssid ), Doc.Alert_HttpSpeedTestFailedSub,
				yes: Doc.Button_TryAgain, ignore: Doc.Button_Skip, abort: Doc.Button_SkipAllTests );

		/// <summary>
		/// The caller's message becomes the sub-text as given, while the SSID is formatted into the
		/// iperf-specific message.
		/// </summary>
		public static DgBoxViewModel GetScanIperfTcpDownloadSpeedTestFailedErrorViewModel( string ssid, string message )
			=> DgBoxCreator.ConfirmIgnoreAbort( Doc.Caption_Default,
				string.Format( Doc.Alert_ScanIperfTcpDownloadSpeedTestFailed, ssid ), message,
				yes: Doc.Button_TryAgain, ignore: Doc.Button_Skip, abort: Doc.Button_SkipAllTests );

		public static DgBoxViewModel GetScanIperfTcpUploadSpeedTestFailedErrorViewModel( string ssid, string message )
			=> DgBoxCreator.ConfirmIgnoreAbort( Doc.Caption_Default,
				string.Format( Doc.Alert_ScanIperfTcpUploadSpeedTestFailed, ssid ), message,
				yes: Doc.Button_TryAgain, ignore: Doc.Button_Skip, abort: Doc.Button_SkipAllTests );

		/// <summary>
		/// UDP variants mirror the TCP ones, differing only in the message resource chosen.
		/// </summary>
		public static DgBoxViewModel GetScanIperfUdpDownloadSpeedTestFailedErrorViewModel( string ssid, string message )
			=> DgBoxCreator.ConfirmIgnoreAbort( Doc.Caption_Default,
				string.Format( Doc.Alert_ScanIperfUdpDownloadSpeedTestFailed, ssid ), message,
				yes: Doc.Button_TryAgain, ignore: Doc.Button_Skip, abort: Doc.Button_SkipAllTests );

		public static DgBoxViewModel GetScanIperfUdpUploadSpeedTestFailedErrorViewModel( string ssid, string message )
			=> DgBoxCreator.ConfirmIgnoreAbort( Doc.Caption_Default,
				string.Format( Doc.Alert_ScanIperfUdpUploadSpeedTestFailed, ssid ), message,
				yes: Doc.Button_TryAgain, ignore: Doc.Button_Skip, abort: Doc.Button_SkipAllTests );
		#endregion //ScanError

		#region Active Scan (Measure)
		public static DgBoxViewModel GetActiveScanDisabledInfoViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_ActiveScanDisabled, Doc.Alert_ActiveScanDisabled, null, Doc.Button_Ok );
		#endregion //Active Scan (Measure)

		/// <summary>
		/// Apply, Discard and Cancel fill the yes, ignore and abort slots for leaving cutting with
		/// pending changes.
		/// </summary>
		public static DgBoxViewModel GetExitCuttingPromptViewModel()
			=> DgBoxCreator.ConfirmIgnoreAbort( Doc.Caption_Default, Doc.Alert_CuttingHasChanges, yes: Doc.Button_Apply, ignore: Doc.Button_Discard, abort: Doc.Button_Cancel );

		public static DgBoxViewModel GetExportDataErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_DataExportingFailed, null, Doc.Button_Ok );

		public static DgBoxViewModel GetIperfTestInfoViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_IperfTest, Doc.Alert_IperfTestSucceed, null, Doc.Button_Ok );

		/// <summary>
		/// The error text is formatted into the message, so it appears in the main line with no
		/// sub-text.
		/// </summary>
		public static DgBoxViewModel GetIperfTestErrorViewModel( string error )
			=> DgBoxCreator.Confirm( Doc.Caption_IperfTest, string.Format( Doc.Alert_IperfTestFailed, error ), null, Doc.Button_Ok );

		public static DgBoxViewModel GetImageSaveErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_ImageSavingFailed, null, Doc.Button_Ok );

		public static DgBoxViewModel GetSurveyHeatmapsBlockedInfoViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_SurveyHeatmapsUncalculated, null, Doc.Button_Ok );

		public static DgBoxViewModel GetHttpTestInfoViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_HttpTest, Doc.Alert_HttpTestSucceeded, null, Doc.Button_Ok );

		public static DgBoxViewModel GetHttpTestErrorViewModel( string error )
			=> DgBoxCreator.Confirm( Doc.Caption_HttpTest, string.Format( Doc.Alert_HttpTestFailed, error ), null, Doc.Button_Ok );

		/// <summary>
		/// The yes slot sends the user to add layout elements; the ignore slot proceeds with the
		/// empty layout.
		/// </summary>
		public static DgBoxViewModel GetNoWallsInfoViewModel()
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_EmptyLayout, Doc.Alert_EmptyLayout,
				yes: Doc.Button_AddElementsToLayout, ignore: Doc.Button_Proceed );

		public static DgBoxViewModel GetUpdateMaterialsPromptViewModel()
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_UpdatesForMaterials, Doc.Alert_UpdatesForMaterials,
				yes: Doc.Button_Update, ignore: Doc.Button_DontChange );

		public static DgBoxViewModel GetMakeCustomAccessPointInfoViewModel()
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_MakeCustomAccessPoint, Doc.Alert_MakeCustomAccessPoint,
				yes: Doc.Button_Continue, ignore: Doc.Button_Cancel );

		/// <summary>
		/// The preset name is formatted into the message, unlike the delete-preset prompts, which
		/// put the name in the sub-text.
		/// </summary>
		public static DgBoxViewModel GetSaveSameRouterModelPresetPromptViewModel( string name )
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_RouterPresetExists, string.Format( Doc.Alert_RouterPresetExists, name ),
				yes: Doc.Button_Yes, ignore: Doc.Button_Cancel );

		public static DgBoxViewModel GetDeleteRouterModelPresetPromptViewModel( string presetName )
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_Default, Doc.Alert_DeleteRouterPreset,
				string.Format( Doc.Alert_DeleteRouterPresetSub, presetName ), Doc.Button_Yes, Doc.Button_No );

		public static DgBoxViewModel GetDeleteWallMaterialPresetPromptViewModel( string presetName )
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_Default, Doc.Alert_DeleteMaterialPreset,
				string.Format( Doc.Alert_DeleteMaterialPresetSub, presetName ), Doc.Button_Yes, Doc.Button_No );

		public static DgBoxViewModel GetPredictiveHeatmapsBlockedInfoViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_PlanningHeatmapsUncalculated, null, Doc.Button_Ok );

		public static DgBoxViewModel GetImportAntennaModelsErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_ImportAntennaModelsError, null, Doc.Button_Ok );

		public static DgBoxViewModel GetAntennaSaveErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_AntennaSavingFailed, null, Doc.Button_Ok );

		public static DgBoxViewModel GetImportRouterPresetErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_RouterPresetImportingFailed, null, Doc.Button_Ok );

		public static DgBoxViewModel GetPredictiveMergeZonesInBuildingBlockedInfoViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_MergeZonesInBuildingBlockedInfo, null, Doc.Button_Ok );

		/// <summary>
		/// The yes slot offers switching to alignment mode instead of a plain confirmation.
		/// </summary>
		public static DgBoxViewModel GetPredictiveHeatmapsForBuildingBlockedInfoViewModel()
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_Default, Doc.Alert_HeatmapsForBuildingBlockedInfo,
				yes: Doc.Button_AlignmentMode, ignore: Doc.Button_Cancel );

		public static DgBoxViewModel GetPredictiveResetAlignLevelsViewModel()
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_Default, Doc.Alert_ResetAlignLevels,
				yes: Doc.Button_Reset, ignore: Doc.Button_Cancel );

		/// <summary>
		/// Same Apply, Discard and Cancel mapping as GetExitCuttingPromptViewModel, for leaving
		/// floor alignment.
		/// </summary>
		public static DgBoxViewModel GetPredictiveExitFloorAlignViewModel()
			=> DgBoxCreator.ConfirmIgnoreAbort( Doc.Caption_Default, Doc.Alert_AlignLevelsChange,
				yes: Doc.Button_Apply, ignore: Doc.Button_Discard, abort: Doc.Button_Cancel );

		public static DgBoxViewModel GetPredictiveExitFloorCutoutsViewModel()
			=> DgBoxCreator.ConfirmIgnoreAbort( Doc.Caption_Default, Doc.Alert_ExitFloorCutouts,
				yes: Doc.Button_Apply, ignore: Doc.Button_Discard, abort: Doc.Button_Cancel );

		public static DgBoxViewModel GetAntennaRemovingAlertViewModel()
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_Default, Doc.Alert_RemovingAntenna, yes: Doc.Button_Yes, ignore: Doc.Button_No );

		/// <summary>
		/// Built directly with two buttons. Alert_DeleteUsedAntenna fills the caption argument and
		/// the Sub resource fills the message. The removal button carries the Ignore type but
		/// returns Yes, and Cancel carries the Suggest type but returns No.
		/// </summary>
		public static DgBoxViewModel GetUsedAntennaRemovingAlertViewModel()
			=> new DgBoxViewModel( Doc.Alert_DeleteUsedAntenna, Doc.Alert_DeleteUsedAntennaSub, null,
				new DgBoxButtonViewModel( Doc.Button_RemoveUsedAntenna, DgBoxButtonType.Ignore, DgBoxButtonResult.Yes ),
				new DgBoxButtonViewModel( Doc.Button_Cancel, DgBoxButtonType.Suggest, DgBoxButtonResult.No ) );

		/// <summary>
		/// Same construction as the removal alert, with rename texts; proceeding still returns Yes
		/// and Cancel returns No.
		/// </summary>
		public static DgBoxViewModel GetUsedAntennaRenamingAlertViewModel()
			=> new DgBoxViewModel( Doc.Alert_RenameUsedAntenna, Doc.Alert_RenameUsedAntennaSub, null,
				new DgBoxButtonViewModel( Doc.Button_RenameUsedAntenna, DgBoxButtonType.Ignore, DgBoxButtonResult.Yes ),
				new DgBoxButtonViewModel( Doc.Button_Cancel, DgBoxButtonType.Suggest, DgBoxButtonResult.No ) );

		public static DgBoxViewModel GetDeleteBuildingPromptViewModel( string buildingName )
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_Default, Doc.Alert_DeleteBuilding,
				string.Format( Doc.Alert_DeleteBuildingSub, buildingName ), Doc.Button_Yes, Doc.Button_No );

		public static DgBoxViewModel GetDeleteFloorPromptViewModel( string floorName )
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_Default, Doc.Alert_DeleteFloor,
				string.Format( Doc.Alert_DeleteFloorSub, floorName ), Doc.Button_Yes, Doc.Button_No );

		public static DgBoxViewModel GetBuildingSeparateAlertViewModel()
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_SeparateBuilding, Doc.Alert_SeparateBuilding,
				yes: Doc.Button_Confirm, ignore: Doc.Button_Cancel );

		/// <summary>
		/// The caption is the application name from the Langs resources rather than a Doc caption.
		/// Set Height, Keep Limited and Cancel fill the yes, ignore and abort slots.
		/// </summary>
		public static DgBoxViewModel GetPlanningChangeZoneHeightAlertViewModel()
			=> DgBoxCreator.ConfirmIgnoreAbort( Resources.Strings.Langs.App_Name, Doc.Alert_ChangeZoneHeight,
				yes: Doc.Button_SetHeight, ignore: Doc.Button_KeepLimited, abort: Doc.Button_Cancel );

		/// <summary>
		/// Same shape as the zone-height alert, with Raise Height in the yes slot.
		/// </summary>
		public static DgBoxViewModel GetPlanningChangeRouterHeightAlertViewModel()
			=> DgBoxCreator.ConfirmIgnoreAbort( Resources.Strings.Langs.App_Name, Doc.Alert_ChangeRouterHeight,
				yes: Doc.Button_RaiseHeight, ignore: Doc.Button_KeepLimited, abort: Doc.Button_Cancel );

		#region CSV
		/// <summary>
		/// line and position are passed as the first and second format arguments of the sub-text,
		/// in that order. The message stays the generic import failure text.
		/// </summary>
		public static DgBoxViewModel GetImportAliasesCsvFormatErrorViewModel( int line, int position )
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_AliasesImportFailed, 
				string.Format( Doc.Alert_AliasesImportFailedCsvFormatSub, line, position ), Doc.Button_Ok );

		/// <summary>
		/// Same message as the CSV-format preset, but with no sub-text when no position is known.
		/// </summary>
		public static DgBoxViewModel GetImportAliasesErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_AliasesImportFailed, null, Doc.Button_Ok );

		public static DgBoxViewModel GetExportAliasesErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_AliasesExportFailed, null, Doc.Button_Ok );

		public static DgBoxViewModel GetAliasBssidErrorViewModel()
			=> DgBoxCreator.Confirm( Doc.Caption_Default, Doc.Alert_IllegalBssid, null, Doc.Button_Ok );

		/// <summary>
		/// Continue takes the yes slot and Cancel the ignore slot for clearing aliases.
		/// </summary>
		public static DgBoxViewModel GetForgetAliasesPromptViewModel()
			=> DgBoxCreator.ConfirmIgnore( Doc.Caption_ClearAliases, Doc.Alert_ClearAliases,
				yes: Doc.Button_Continue, ignore: Doc.Button_Cancel );
		#endregion //CSV

		#endregion //Public methods
	}
	#endregion //Boxes presets
}
