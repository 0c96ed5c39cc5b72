/*
 * Backs the upgrade promotion window shown for a feature. The constructor fixes every text, icon
 * and link up front from the license, the feature and the discount flag. An Enterprise license
 * swaps in the Enterprise variants, and the feature type picks the description. Each of the three
 * commands records a PromoResult and closes the window; one then opens the activation screen and
 * another the upgrade web page. OnClosed sends the feature and the recorded result to
 * App.Analytics.
 */
#region Usings
using System;
using System.Windows;
using System.Windows.Input;

using BaseFramework.Controls;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;

using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Activation;
using static LorlaTo.Base.Services.AnalyticManagement;
using LorlaTo.Infrastructure.Analytics;
using LorlaTo.Views;

using BaseStrings = LorlaTo.Resources.Strings.Doc;
using Strings = LorlaTo.Resources.Strings.DocHelper;
using RefStrings = LorlaTo.Resources.Strings.Refs;
#endregion

namespace LorlaTo.ViewModels {

	#region Public & internal types
	public class NewPromoViewModel : ViewModel {

		#region Private fields
		private readonly License m_License;
		private readonly Feature m_Feature;
		/// <summary>
		/// Records which button closed the window; OnClosed reports it. It stays Close when
		/// the window is shut without a button.
		/// </summary>
		private PromoResult m_PromoResult;
		#endregion

		#region Public & internal fields
		private readonly string m_Description;
		private readonly string m_PromoSubDescription;
		private readonly bool m_IsPromoDiscountEnabled;
		private readonly bool m_IsByReason;
		/// <summary>
		/// True when the current license type is Enterprise. It switches the plan, survey, discover
		/// and report texts, the badge icons, the upgrade button name and several limit
		/// descriptions to their Enterprise variants.
		/// </summary>
		private readonly bool m_IsEnterpriseUpgrade;
		/// <summary>
		/// Fixed by the constructor: a dedicated legacy-upgrade link when discounted, otherwise a
		/// link derived from the license.
		/// </summary>
		private readonly Uri m_UpgradeUri;
		private readonly Icon m_DiscoverBadgeIcon;
		private readonly Icon m_MapIcon;
		private readonly Icon m_PlanBadgeIcon;
		private readonly Icon m_ReportBadgeIcon;
		private readonly Icon m_StarIcon;
		private readonly Icon m_SurveyBadgeIcon;
		#endregion

		#region Public & internal properties
		public string Caption => BaseStrings.Caption_Default;

		public string Header => BaseStrings.Text_Header;

		public string Description => m_Description;

		public string PromoSubDescription => m_PromoSubDescription;

		public bool IsPromoDiscountEnabled => m_IsPromoDiscountEnabled;

		public bool IsByReason => m_IsByReason;

		public Icon StarIcon => m_StarIcon;

		public string SinceText => BaseStrings.Text_Since;

		public string CrossPlatformText => BaseStrings.Text_CrossPlatform;

		public string HeatmapsText => BaseStrings.Text_Heatmaps;

		public Icon MapIcon => m_MapIcon;

		public Icon PlanBadgeIcon => m_PlanBadgeIcon;

		public string PlanHeader => m_IsEnterpriseUpgrade ? BaseStrings.Text_PromoEnterprisePlanHeader : BaseStrings.Text_PlanHeader;

		public string PlanDescription => m_IsEnterpriseUpgrade ? BaseStrings.Text_PromoEnterprisePlanDescription : BaseStrings.Text_PlanDescription;

		public Icon SurveyBadgeIcon => m_SurveyBadgeIcon;

		public string SurveyHeader => m_IsEnterpriseUpgrade ? BaseStrings.Text_PromoEnterpriseSurveyHeader : BaseStrings.Text_SurveyHeader;

		public string SurveyDescription => m_IsEnterpriseUpgrade ? BaseStrings.Text_PromoEnterpriseSurveyDescription : BaseStrings.Text_SurveyDescription;

		public Icon DiscoverBadgeIcon => m_DiscoverBadgeIcon;

		public string DiscoverHeader => m_IsEnterpriseUpgrade ? BaseStrings.Text_PromoEnterpriseDiscoverHeader : BaseStrings.Text_DiscoverHeader;

		public string DiscoverDescription => m_IsEnterpriseUpgrade ? BaseStrings.Text_PromoEnterpriseDiscoverDescription : BaseStrings.Text_DiscoverDescription;

		public Icon ReportBadgeIcon => m_ReportBadgeIcon;

		public string ReportHeader => m_IsEnterpriseUpgrade ? BaseStrings.Text_PromoEnterpriseReportHeader : BaseStrings.Text_ReportHeader;

		public string ReportDescription => m_IsEnterpriseUpgrade ? BaseStrings.Text_PromoEnterpriseReportDescription : BaseStrings.Text_ReportDescription;

		/// <summary>
		/// Each read of a command property builds a new command object. A null can-execute delegate
		/// leaves the command always enabled, and a null window is tolerated.
		/// </summary>
		public ICommand CancelCommand {
			get {
				return Cmd.Create<Window>(
					window => {
						m_PromoResult = PromoResult.Close;
						// Window.Close is called only when a window was passed, but the result is
						// recorded either way.
						window?.Close();
					},
					null // always executable
				);
			}
		}

		public ICommand EnterActivationKeyCommand {
			get {
				return Cmd.Create<Window>(
					window => {
						// The result is recorded before the window closes. The activation screen
						// then opens for the same license after the close call.
						m_PromoResult = PromoResult.OnKeyEnter;
						window?.Close();
						App.Navigator.OpenActivation(m_License);
					},
					null // always executable
				);
			}
		}

		public string EnterActivationKeyCommandName => BaseStrings.Button_EnterActivationCode;

		public ICommand GetLicenseCommand {
			get {
				return Cmd.Create<Window>(
					window => {
						// Records OnWebSite, closes the window, then has App.Navigator browse to
						// the upgrade link chosen in the constructor.
						m_PromoResult = PromoResult.OnWebSite;
						window?.Close();
						App.Navigator.Browse(m_UpgradeUri);
					},
					null // always executable
				);
			}
		}

		public string GetLicenseCommandName => m_IsEnterpriseUpgrade ? BaseStrings.Button_UpgradeToEnterprise : BaseStrings.Button_UpgradeToPro;
		#endregion

		#region Constructor/destructor
		public NewPromoViewModel(bool discount, License license, Feature feature) {

			// License and feature must be non-null. feature.Type must be one of the cases handled
			// below, and export features also need a suitable Tag, or the constructor throws
			// ParameterException.
			if (license == null) throw new ParameterException(nameof(license), license);
			if (feature == null) throw new ParameterException(nameof(feature), feature);

			m_IsPromoDiscountEnabled = discount;
			m_License = license;
			m_Feature = feature;
			m_PromoResult = PromoResult.Close;
			// IsByReason is false only for FeatureType.Unknown, where the promo is shown without a
			// specific blocked feature.
			m_IsByReason = feature.Type != FeatureType.Unknown;
			m_IsEnterpriseUpgrade = license.CurrentLicenseType == LorlaTo.Base.Enums.LicenseType.Enterprise;
			// RefStrings.UpgradeFromLegacyPromo must hold an absolute URI, because the Uri
			// constructor throws on a relative or malformed string.
			m_UpgradeUri = discount ? new Uri(RefStrings.UpgradeFromLegacyPromo) : Strings.GetPromoWindowUpgradeUri(license);
			// FindResource throws if a key is missing, and the cast throws unless the resource is
			// an Icon. The four numbered badge keys take an Ent suffix for Enterprise licenses.
			m_DiscoverBadgeIcon = (Icon)Application.Current.FindResource(m_IsEnterpriseUpgrade ? "Icon_NewPromoBadge3Ent" : "Icon_NewPromoBadge3");
			m_MapIcon = (Icon)Application.Current.FindResource("Icon_NewPromoMap");
			m_PlanBadgeIcon = (Icon)Application.Current.FindResource(m_IsEnterpriseUpgrade ? "Icon_NewPromoBadge1Ent" : "Icon_NewPromoBadge1");
			m_ReportBadgeIcon = (Icon)Application.Current.FindResource(m_IsEnterpriseUpgrade ? "Icon_NewPromoBadge4Ent" : "Icon_NewPromoBadge4");
			m_StarIcon = (Icon)Application.Current.FindResource("Icon_NewPromoStar");
			m_SurveyBadgeIcon = (Icon)Application.Current.FindResource(m_IsEnterpriseUpgrade ? "Icon_NewPromoBadge2Ent" : "Icon_NewPromoBadge2");

			// Without a discount the sub-description is an empty string rather than null.
			m_PromoSubDescription = discount ? BaseStrings.Text_SubDescription : string.Empty;

			// set description
			switch (feature.Type) {
				case FeatureType.Unknown:
					m_Description = BaseStrings.Text_PromoForUnknown;
					break;

				case FeatureType.InspectorExport:
					m_Description = BaseStrings.Text_PromoForInspectorExport;
					break;

				case FeatureType.SurveyDataExport:
				case FeatureType.PredictiveDataExport:
					// Export features must carry a (bool, ProjectExportingType) tuple in Tag; any
					// other Tag throws. Only ProjectExportingType.Advanced gets the advanced export
					// text.
					if (feature.Tag is (bool _, ProjectExportingType exportingType)) {
						m_Description = exportingType == ProjectExportingType.Advanced ? BaseStrings.Text_PromoForAdvancedExport : BaseStrings.Text_PromoForDataExport;
						break;
					}
					throw new ParameterException(nameof(feature), feature);

				case FeatureType.SurveyProjectCreation:
				case FeatureType.SurveyProjectView:
				case FeatureType.SurveyZoneEdit:
				case FeatureType.SurveySnapshotEdit:
					m_Description = BaseStrings.Text_PromoForSurvey;
					break;

				case FeatureType.SurveyZoneCreation:
				case FeatureType.PredictiveZoneCreation:
					// Only the count-limit cases for zones, snapshots and data points have an
					// Enterprise wording chosen by m_IsEnterpriseUpgrade. Every other case uses
					// one text for all licenses.
					m_Description = m_IsEnterpriseUpgrade ? BaseStrings.Text_PromoEnterpriseForMaxZones : BaseStrings.Text_PromoForMaxZones;
					break;

				case FeatureType.SurveySnapshotCreation:
				case FeatureType.PredictiveSnapshotCreation:
					m_Description = m_IsEnterpriseUpgrade ? BaseStrings.Text_PromoEnterpriseForMaxSnapshots : BaseStrings.Text_PromoForMaxSnapshots;
					break;

				case FeatureType.SurveyMergedSnapshotCreation:
					m_Description = BaseStrings.Text_PromoForMergeSnapshots;
					break;

				case FeatureType.SurveyDataPointCreation:
					m_Description = m_IsEnterpriseUpgrade ? BaseStrings.Text_PromoEnterpriseForMaxDataPoints : BaseStrings.Text_PromoForMaxDataPoints;
					break;

				case FeatureType.SurveyActiveScan:
					m_Description = BaseStrings.Text_PromoForActiveScan;
					break;

				case FeatureType.SurveyVisualizationView:
					m_Description = BaseStrings.Text_PromoForVisualization;
					break;

				case FeatureType.SurveyAccessPointCheck:
					m_Description = BaseStrings.Text_PromoForMaxAccessPoints;
					break;

				case FeatureType.SurveyAccessPointGroupingEdit:
					m_Description = BaseStrings.Text_PromoForNetworkGrouping;
					break;

				case FeatureType.SurveyDataPointDetailedMarkersUsage:
					m_Description = BaseStrings.Text_PromoForDetailedDataPointMarkers;
					break;

				// Survey and Predictive variants of the same action share one text; both
				// project-combination types, for example, map to the merge-projects text.
				case FeatureType.SurveyProjectCombination:
				case FeatureType.PredictiveProjectCombination:
					m_Description = BaseStrings.Text_PromoForMergeProjects;
					break;

				case FeatureType.PredictiveProjectCreation:
				case FeatureType.PredictiveProjectView:
				case FeatureType.PredictiveZoneEdit:
				case FeatureType.PredictiveSnapshotEdit:
					m_Description = BaseStrings.Text_PromoForPredictive;
					break;

				case FeatureType.PredictiveRouterCreation:
					m_Description = BaseStrings.Text_PromoForMaxRouters;
					break;

				case FeatureType.HiddenNetworksDetection:
					m_Description = BaseStrings.Text_PromoForScanHidden;
					break;

				case FeatureType.AliasCreation:
				case FeatureType.PredictiveProjectAliasCreation:
				case FeatureType.SurveyProjectAliasCreation:
					m_Description = BaseStrings.Text_PromoForAliases;
					break;

				// Data point radius editing and settings sharing have no dedicated text and use
				// the generic other-features text.
				case FeatureType.SurveyDataPointRadiusEdit:
				case FeatureType.SettingsShare:
					m_Description = BaseStrings.Text_PromoForOtherFeatures;
					break;

				// Any FeatureType value not listed above throws, so m_Description is never left
				// null once construction succeeds.
				default:
					throw new ParameterException(nameof(feature), feature);
			}
		}
		#endregion

		#region Public & internal methods
		/// <summary>
		/// Sends the feature and the current m_PromoResult to analytics. If it is called before any
		/// command has set a result, it reports Close.
		/// </summary>
		public void OnClosed() {

			// view analytics
			App.Analytics.PromoView(m_Feature, m_PromoResult);
		}
		#endregion
	}
	#endregion
}
