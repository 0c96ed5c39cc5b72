/*
 * Builds the texts, icons and commands for a window that presents a license offer tied to a
 * requested feature. The constructor checks its inputs, then fixes every display value once:
 * header, button names and sub description from the feature type and discount flag, the
 * description from a switch over the feature type, and a grid of four tiles from the license type.
 * All display values are readonly and exposed only through getters. Each of the three commands
 * closes the window it receives, records the view with analytics, and may then open the activation
 * dialog or a browser page.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

using BaseFramework.Core;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using BaseFramework.Controls;
using LorlaTo.Core.Activation;
using LorlaTo.Base.Entities;
using LorlaTo.Core.Data;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;

namespace LorlaTo.ViewModels
{
    public class PromoViewModel : ViewModel
    {
        #region Constructors and Fields
        /// <summary>
        /// Set from the constructor's discount argument. It selects the discount button text, fills
        /// or empties the sub description, and sends GetLicenseCommand to the fixed discount link.
        /// </summary>
        private readonly bool _IsPromoDiscountEnabled;
        /// <summary>
        /// Non-null after construction. Its Type picks the four tiles, and the instance is passed
        /// on to the activation view model and to DocHelper.GetUpgradeUri.
        /// </summary>
        private readonly License _License;
        /// <summary>
        /// Non-null after construction. Its Type picks the header, description and cancel button
        /// text, and the object itself goes to every analytics call.
        /// </summary>
        private readonly Feature _Feature;

        /// <summary>
        /// This and the display values below are readonly and assigned only in the constructor, so
        /// they never change after construction.
        /// </summary>
        private readonly string _Header;
        private readonly string _Description;
        private readonly string _PromoSubDescription;
        /// <summary>
        /// The four tile slots are filled as a group by the license switch. Each slot holds an icon
        /// looked up from application resources plus a header and a description string.
        /// </summary>
        private readonly Icon _LeftTopFeatureIcon;
        private readonly string _LeftTopFeatureHeader;
        private readonly string _LeftTopFeatureDescription;
        private readonly Icon _RightTopFeatureIcon;
        private readonly string _RightTopFeatureHeader;
        private readonly string _RightTopFeatureDescription;
        private readonly Icon _LeftBottomFeatureIcon;
        private readonly string _LeftBottomFeatureHeader;
        private readonly string _LeftBottomFeatureDescription;
        private readonly Icon _RightBottomFeatureIcon;
        private readonly string _RightBottomFeatureHeader;
        private readonly string _RightBottomFeatureDescription;
        private readonly string _CancelCommandName;
        private readonly string _GetLicenseCommandName;

        public string Header
        {
            get { return _Header; }
        }
        public string Description
        {
            get { return _Description; }
        }
        public string PromoSubDescription
        {
            get { return _PromoSubDescription; }
        }
        public Icon LeftTopFeatureIcon
        {
            get { return _LeftTopFeatureIcon; }
        }
        public string LeftTopFeatureHeader
        {
            get { return _LeftTopFeatureHeader; }
        }
        public string LeftTopFeatureDescription
        {
            get { return _LeftTopFeatureDescription; }
        }
        public Icon RightTopFeatureIcon
        {
            get { return _RightTopFeatureIcon; }
        }
        public string RightTopFeatureHeader
        {
            get { return _RightTopFeatureHeader; }
        }
        public string RightTopFeatureDescription
        {
            get { return _RightTopFeatureDescription; }
        }
        public Icon LeftBottomFeatureIcon
        {
            get { return _LeftBottomFeatureIcon; }
        }
        public string LeftBottomFeatureHeader
        {
            get { return _LeftBottomFeatureHeader; }
        }
        public string LeftBottomFeatureDescription
        {
            get { return _LeftBottomFeatureDescription; }
        }
        public Icon RightBottomFeatureIcon
        {
            get { return _RightBottomFeatureIcon; }
        }
        public string RightBottomFeatureHeader
        {
            get { return _RightBottomFeatureHeader; }
        }
        public string RightBottomFeatureDescription
        {
            get { return _RightBottomFeatureDescription; }
        }
        /// <summary>
        /// Every read builds a new command object. Its delegate takes the window as parameter, and
        /// a null window is skipped by ?. so analytics still runs.
        /// </summary>
        public ICommand CancelCommand
        {
            get 
            {
                return Cmd.Create<Window>(delegate(Window window)
                       {
                           window?.Close();
                           // false is recorded here and in EnterActivationKeyCommand; only
                           // GetLicenseCommand passes true.
                           Root.Default.Analytics.PromoView(_Feature, false);
                       });
            }
        }
        public string CancelCommandName
        {
            get { return _CancelCommandName; }
        }
        public ICommand EnterActivationKeyCommand
        {
            get 
            {
                return Cmd.Create<Window>(delegate(Window window)
                       {
                           window?.Close();
                           Root.Default.Analytics.PromoView(_Feature, false);
                           // The activation dialog opens after this window is closed and receives
                           // the same License instance held by this view model.
                           Root.Default.Router.OpenDialogWindow<ActivationWindow>(new ActivationViewModel(_License));
                       });
            }
        }
        public ICommand GetLicenseCommand
        {
            get 
            {
                return Cmd.Create<Window>(delegate(Window window)
                       {
                           window?.Close();
                           Root.Default.Analytics.PromoView(_Feature, true);
                           // With the discount on, the browser opens a fixed link from Refs and
                           // the license is not used. Otherwise the address comes from DocHelper
                           // for the current license.
                           if (_IsPromoDiscountEnabled)
                           {
                               Root.Default.Router.OpenBrowser(new Uri(Refs.UpgradeFromLegacyPromo));
                               return;
                           }
                           Root.Default.Router.OpenBrowser(DocHelper.GetUpgradeUri(_License));
                       });
            }
        }
        public string GetLicenseCommandName
        {
            get { return _GetLicenseCommandName; }
        }
        public bool IsPromoDiscountEnabled
        {
            get { return _IsPromoDiscountEnabled; }
        }
        /// <summary>
        /// Throws ParameterException for a null license or feature, or when either type has no case
        /// in the switches below. The feature switch runs first, so a bad feature is reported even
        /// when the license type is also bad.
        /// </summary>
        public PromoViewModel(bool discount, License license, Feature feature)
        {
            if (license == null)
                throw new ParameterException("license", license);
            if (feature == null)
                throw new ParameterException("feature", feature);
            this._IsPromoDiscountEnabled = discount;
            this._License = license;
            this._Feature = feature;
            // Example: feature type Unknown gives the Continue button and the header for unknown
            // features, while any other type gives Cancel and the features header.
            this._CancelCommandName = feature.Type != FeatureType.Unknown ? Doc.Button_Cancel : Doc.Button_Continue;
            this._GetLicenseCommandName = discount ? Doc.Promo_Button_GetLicenseWithDiscount : Doc.Promo_Button_GetLicense;
            this._Header = feature.Type != FeatureType.Unknown ? Doc.Promo_Text_HeaderForFeatures : Doc.Promo_Text_HeaderForUnknown;
            // Without a discount this is an empty string, not null, so the property never returns
            // null.
            this._PromoSubDescription = discount ? Doc.Promo_Text_SubDescription : string.Empty;
            string description;
            // Several feature types share one text; for example, the four survey-related types all
            // map to the survey description. A type with no case falls to default and throws, so
            // every FeatureType passed in must be listed here.
            switch (feature.Type)
            {
                case FeatureType.Unknown:
                    description = Doc.Promo_Text_DescriptionForUnknown;
                    break;
                case FeatureType.SnapshotExport:
                    description = Doc.Promo_Text_DescriptionForInspectorExport;
                    break;
                case FeatureType.StatisticsView: 
                case FeatureType.SignalStrengthView:
                case FeatureType.ChangeSurrounding:
                case FeatureType.ChangeTypeOfScanned:
                    description = Doc.Promo_Text_DescriptionForSurvey;
                    break;
                case FeatureType.CreateZone: 
                case FeatureType.CreateMaxZones:
                    description = Doc.Promo_Text_DescriptionForMaxZones;
                    break;
                case FeatureType.PerformMeasurements:
                case FeatureType.CreateMaxSnapshots:
                    description = Doc.Promo_Text_DescriptionForMaxSnapshots;
                    break;
                case FeatureType.CreateAggregationSnapshots:
                    description = Doc.Promo_Text_DescriptionForMergeSnapshots;
                    break;
                case FeatureType.CreateMaxDataPoint:
                    description = Doc.Promo_Text_DescriptionForMaxDataPoints;
                    break;
                case FeatureType.PerformActiveScan:
                    description = Doc.Promo_Text_DescriptionForActiveScan;
                    break;
                case FeatureType.Visualize:
                    description = Doc.Promo_Text_DescriptionForVisualization;
                    break;
                case FeatureType.DetectMaxAccessPoints:
                    description = Doc.Promo_Text_DescriptionForMaxAccessPoints;
                    break;
                case FeatureType.NetworkGrouping:
                    description = Doc.Promo_Text_DescriptionForNetworkGrouping;
                    break;
                case FeatureType.DragAndDrop:
                    description = Doc.Promo_Text_DescriptionForDetailedDataPointMarkers;
                    break;
                case FeatureType.MergeProject:
                case FeatureType.CreateMaxMergingProjects:
                    description = Doc.Promo_Text_DescriptionForMergeProjects;
                    break;
                // These two types require feature.Tag to be a two-item tuple with a bool first and
                // an ExportProjectType second; any other Tag throws. The bool is checked but never
                // read. Because the if throws when the match fails, exportType is definitely
                // assigned after it.
                case FeatureType.ExportProject:
                case FeatureType.CreateMaxExportingProjects:
                    // Is it ugly... yes!
                    // BUT who want to break encapsulation another one time? 
                    if (!(feature.Tag is ITuple t && t.Length == 2 && t[0] is bool && t[1] is ExportProjectType exportType))
                        throw new ParameterException("feature", feature);
                    // Only ExportProjectType.Current gives the advanced export text; every other
                    // value gives the data export text. Example: a Tag of (true,
                    // ExportProjectType.Current) yields the advanced text.
                    description = exportType == ExportProjectType.Current ?
                        Doc.Promo_Text_DescriptionForAdvancedExport :
                        Doc.Promo_Text_DescriptionForDataExport;
                    break;
                case FeatureType.Predictive:
                case FeatureType.PredictiveRouterPlan:
                case FeatureType.PredictiveBandSelection:
                case FeatureType.PredictiveAdvanced:
                    description = Doc.Promo_Text_DescriptionForPredictive;
                    break;
                case FeatureType.CreateMaxRouters:
                    description = Doc.Promo_Text_DescriptionForMaxRouters;
                    break;
                case FeatureType.ScanHiddenOptions:
                    description = Doc.Promo_Text_DescriptionForScanHidden;
                    break;
                case FeatureType.EditableName: 
                case FeatureType.RenameProjectZoneSnapshot:
                case FeatureType.TechnicianMode:
                    description = Doc.Promo_Text_DescriptionForAliases;
                    break;
                case FeatureType.Other: 
                case FeatureType.ChangeDefaults:
                    description = Doc.Promo_Text_DescriptionForOtherFeatures;
                    break;
                default:
                    throw new ParameterException("feature", feature);
            }
            this._Description = description;
            // License types Unknown, Lite and Survey share one tile set, while Predictive and
            // Professional each have their own. Any other type throws, after the description has
            // already been chosen.
            switch (license.Type)
            {
                case LicenseType.Unknown:
                case LicenseType.Lite:
                case LicenseType.Survey:
                    // FindResource throws when the key is missing from the application's
                    // resources, and the cast throws if the resource is not an Icon. Each key used
                    // here must therefore exist as an Icon resource.
                    this._LeftTopFeatureIcon     = (Icon)Application.Current.FindResource("PromoSurveyFeatureIconKey");
                    this._LeftTopFeatureHeader   = Doc.Promo_Text_SurveyFeatureHeader;
                    this._LeftTopFeatureDescription = Doc.Promo_Text_SurveyFeatureDescription;
                    this._RightTopFeatureIcon    = (Icon)Application.Current.FindResource("PromoPredictiveFeatureIconKey");
                    this._RightTopFeatureHeader  = Doc.Promo_Text_PredictiveFeatureHeader;
                    this._RightTopFeatureDescription = Doc.Promo_Text_PredictiveFeatureDescription;
                    this._LeftBottomFeatureIcon  = (Icon)Application.Current.FindResource("PromoHeatmapsFeatureIconKey");
                    this._LeftBottomFeatureHeader= Doc.Promo_Text_HeatmapsFeatureHeader;
                    this._LeftBottomFeatureDescription = Doc.Promo_Text_HeatmapsFeatureDescription;
                    this._RightBottomFeatureIcon = (Icon)Application.Current.FindResource("PromoActiveScanFeatureIconKey");
                    this._RightBottomFeatureHeader = Doc.Promo_Text_ActiveScanFeatureHeader;
                    this._RightBottomFeatureDescription = Doc.Promo_Text_ActiveScanFeatureDescription;
                    break;
                case LicenseType.Predictive:
                    // The heatmaps tile stays at bottom left, as in the lower tier. The users tile
                    // appears here at bottom right, and under Professional at top right.
                    this._LeftTopFeatureIcon     = (Icon)Application.Current.FindResource("PromoPredictiveFeatureIconKey");
                    this._LeftTopFeatureHeader   = Doc.Promo_Text_PredictiveFeatureHeader;
                    this._LeftTopFeatureDescription = Doc.Promo_Text_PredictiveFeatureDescription;
                    this._RightTopFeatureIcon    = (Icon)Application.Current.FindResource("PromoComplexityFeatureIconKey");
                    this._RightTopFeatureHeader  = Doc.Promo_Text_ComplexityFeatureHeader;
                    this._RightTopFeatureDescription = Doc.Promo_Text_ComplexityFeatureDescription;
                    this._LeftBottomFeatureIcon  = (Icon)Application.Current.FindResource("PromoHeatmapsFeatureIconKey");
                    this._LeftBottomFeatureHeader= Doc.Promo_Text_HeatmapsFeatureHeader;
                    this._LeftBottomFeatureDescription = Doc.Promo_Text_HeatmapsFeatureDescription;
                    this._RightBottomFeatureIcon = (Icon)Application.Current.FindResource("PromoUsersFeatureIconKey");
                    this._RightBottomFeatureHeader = Doc.Promo_Text_UsersFeatureHeader;
                    this._RightBottomFeatureDescription = Doc.Promo_Text_UsersFeatureDescription;
                    break;
                case LicenseType.Professional:
                    // Professional shares no tile with the lower tier; only the users tile is
                    // shared with Predictive.
                    this._LeftTopFeatureIcon     = (Icon)Application.Current.FindResource("PromoLargeProjectsFeatureIconKey");
                    this._LeftTopFeatureHeader   = Doc.Promo_Text_LargeProjectsFeatureHeader;
                    this._LeftTopFeatureDescription = Doc.Promo_Text_LargeProjectsFeatureDescription;
                    this._RightTopFeatureIcon    = (Icon)Application.Current.FindResource("PromoUsersFeatureIconKey");
                    this._RightTopFeatureHeader  = Doc.Promo_Text_UsersFeatureHeader;
                    this._RightTopFeatureDescription = Doc.Promo_Text_UsersFeatureDescription;
                    this._LeftBottomFeatureIcon  = (Icon)Application.Current.FindResource("PromoUnlimitedFeatureIconKey");
                    this._LeftBottomFeatureHeader= Doc.Promo_Text_UnlimitedFeatureHeader;
                    this._LeftBottomFeatureDescription = Doc.Promo_Text_UnlimitedFeatureDescription;
                    this._RightBottomFeatureIcon = (Icon)Application.Current.FindResource("PromoTechnicianUsersFeatureIconKey");
                    this._RightBottomFeatureHeader = Doc.Promo_Text_TechnicianUsersFeatureHeader;
                    this._RightBottomFeatureDescription = Doc.Promo_Text_TechnicianUsersFeatureDescription;
                    break;
                default:
                    throw new ParameterException("license", license);
            }
        }
        #endregion
    }
}
