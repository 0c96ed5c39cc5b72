/*
 * Exposes each persisted application setting as a typed, change-notifying property over the
 * generated Settings store, with one shared instance in Default. Each accessor passes its own
 * member name through CallerMemberName to GetPropertyValue or SetPropertyValue, so the C# property
 * name is also the store key. Setters write only when the effective value differs, and they save
 * through a nesting counter, so a batch placed between BeginTransaction and Commit reaches disk
 * once. Names that AppParameterValueEditors recognises as range bounds read as their definition
 * default while their visualization's scale is Default, and writing one switches that scale to
 * Custom. Change events from the store are re-raised to this object's own PropertyChanged
 * subscribers. SetOnceSomeProperties acts only when the run count kept by InitSettingsStorage
 * reads 1, so it depends on that call coming first.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using BaseFramework;
using BaseFramework.Controls;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using LorlaTo.Base.Enums;
using LorlaTo.Properties;
using LorlaTo.ViewModels;

namespace LorlaTo
{
    public sealed partial class AppSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// The single shared instance, created when the type is initialised. The constructor is
        /// private, so every caller reads and writes the same store and shares one transaction
        /// counter.
        /// </summary>
        public static AppSettings Default { get; } = new AppSettings();

        /// <summary>
        /// Store that holds the values, their definitions and their defaults. Every property here
        /// reads and writes it by name, and the constructor subscribes to its change events.
        /// </summary>
        private readonly Settings m_Settings;
        /// <summary>
        /// Nesting depth of open save blocks. BeginTransaction raises it and Commit lowers it; the
        /// store is saved only when Commit brings it back to zero, and zero means no block is open.
        /// </summary>
        private int m_SavingBlockCounter;

        /// <summary>
        /// Raised for each change the store reports, carrying the store's property name. Computed
        /// members such as the Is…DefaultScale flags get no event of their own, so listeners must
        /// react to the underlying bound's name instead.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Settings
        /// <summary>
        /// Like every property in this region, the accessor passes no name: CallerMemberName
        /// supplies the property's own name as the store key. Renaming a property without renaming
        /// the matching setting makes the lookup fail, and that failure surfaces as
        /// RuntimeException.
        /// </summary>
        public double MainWindowLeft
        {
            // Reads through GetPropertyValue, so a null stored value comes back as 0.0. A stored
            // value of any other type fails the unboxing cast and is rethrown as RuntimeException.
            get { return GetPropertyValue<double>(); }
            // Writes only when the new value differs from the current one by object.Equals.
            // Outside an open transaction, each such write saves the whole store immediately.
            set { SetPropertyValue(value); }
        }

        public double MainWindowTop
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double MainWindowWidth
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double MainWindowHeight
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Enum values are compared boxed, so the equality check in the setter is by enum type and
        /// underlying value.
        /// </summary>
        public WindowState MainWindowState
        {
            get { return GetPropertyValue<WindowState>(); }
            set { SetPropertyValue(value); }
        }

        public AppearanceType AppearanceTypeCurrent
        {
            get { return GetPropertyValue<AppearanceType>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHintPageSelectorVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Maintained by InitSettingsStorage. When this reads zero, InitSettingsStorage calls
        /// Upgrade and then writes 1, whatever value Upgrade brought in. SetOnceSomeProperties
        /// treats the value 1 as a first run.
        /// </summary>
        public int AppRunCount
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Incremented by InitSettingsStorage after any Upgrade. Unlike AppRunCount, it continues
        /// from the value Upgrade brings in rather than restarting at 1.
        /// </summary>
        public int AppTotalRunCount
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsStartWindowAlwaysShowEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// A null stored string reads back as null, because default(string) is null.
        /// </summary>
        public string WelcomeVersion
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// RepairAnalyticsClientId replaces this with Hashing.GetRandomString(32) whenever the
        /// stored text is not exactly 32 hexadecimal characters.
        /// </summary>
        public string AnalyticsClientId
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsAnalyticsEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsDevAnalyticsEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsTemporaryDirectoryShared
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public Guid AdapterIdentityCurrentGuid
        {
            get { return GetPropertyValue<Guid>(); }
            set { SetPropertyValue(value); }
        }

        public string AdapterIdentityCurrentDescription
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// StringCollection does not override Equals, so the setter's equality check compares
        /// references. Assigning back the instance the getter returned counts as no change and
        /// neither writes nor saves.
        /// </summary>
        public StringCollection Aliases
        {
            get { return GetPropertyValue<StringCollection>(); }
            set { SetPropertyValue(value); }
        }

        public StringCollection Filters
        {
            get { return GetPropertyValue<StringCollection>(); }
            set { SetPropertyValue(value); }
        }

        public string SkipPackageVersion
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsAutoDownloadUpdateEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Read-only through this wrapper. With no setter, only the store's own value or its
        /// definition default decides what this returns.
        /// </summary>
        public bool Updater_Enabled
        {
            get { return GetPropertyValue<bool>(); }
        }

        public string ReporterEmail
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        public string PreviousKeyCode
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        public AppSpecificCultureType AppSpecificCultureTypeCurrent
        {
            get { return GetPropertyValue<AppSpecificCultureType>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsBackupsEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// GridLength compares value and unit type, so assigning an equal length does not trigger a
        /// write or a save.
        /// </summary>
        public GridLength InspectorSidePanelWidth
        {
            get { return GetPropertyValue<GridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsRssiGraphsVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsBand2GraphsVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsBand5GraphsVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsBand6GraphsVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// The equality check in the setter uses SortingRule's own Equals. If that type does not
        /// override it, only the very same instance counts as unchanged.
        /// </summary>
        public SortingRule<InspectorSortingType> InspectorSortingRuleCurrent
        {
            get { return GetPropertyValue<SortingRule<InspectorSortingType>>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Table columns are kept as Visible, Index and Width triples. Only the Index members take
        /// part in the slot repair done by RepairTableDisplayIndices.
        /// </summary>
        public bool IsColSsidVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// After RepairTableDisplayIndices runs, this and the other eighteen Col…Index settings
        /// named in RepairSomeProperties hold distinct values from 0 to 18. Any value out of that
        /// range, or already taken by a name listed earlier, is moved to the lowest free slot.
        /// </summary>
        public int ColSsidIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// DataGridLength compares by value, so an equal width assigned again does not save.
        /// </summary>
        public DataGridLength ColSsidWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColBssidVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColBssidIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColBssidWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColAliasVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColAliasIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColAliasWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColRssiGraphVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColRssiGraphIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRssiGraphWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColChannelVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColChannelIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColChannelWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColFrequencyVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColFrequencyIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColFrequencyWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColChannelWidthVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColChannelWidthIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColChannelWidthWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColBandVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColBandIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColBandWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColSecurityVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColSecurityIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColSecurityWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColVendorVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColVendorIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColVendorWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColTypeVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColTypeIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColTypeWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColPhyTypesVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColPhyTypesIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColPhyTypesWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColRssiLevelVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColRssiLevelIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRssiLevelWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColRssiVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColRssiIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRssiWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColRssiPercentageVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColRssiPercentageIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRssiPercentageWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColRssiAverageVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColRssiAverageIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRssiAverageWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColRssiMaxVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColRssiMaxIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRssiMaxWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColRssiMinVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColRssiMinIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRssiMinWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsColTimeVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ColTimeIndex
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColTimeWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// The ColRecord… settings store widths only. They have no Visible or Index partner and are
        /// not part of the index repair.
        /// </summary>
        public DataGridLength ColRecordTimeWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRecordRssiWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRecordChannelWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRecordSecurityWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public DataGridLength ColRecordPhyTypesWidth
        {
            get { return GetPropertyValue<DataGridLength>(); }
            set { SetPropertyValue(value); }
        }

        public InspectorPeriodicScanIntervalType InspectorPeriodicScanIntervalTypeCurrent
        {
            get { return GetPropertyValue<InspectorPeriodicScanIntervalType>(); }
            set { SetPropertyValue(value); }
        }

        public InspectorAccessPointRemovingIntervalType InspectorAccessPointRemovingIntervalTypeCurrent
        {
            get { return GetPropertyValue<InspectorAccessPointRemovingIntervalType>(); }
            set { SetPropertyValue(value); }
        }

        public InspectorRecordRemovingIntervalType InspectorRecordRemovingIntervalTypeCurrent
        {
            get { return GetPropertyValue<InspectorRecordRemovingIntervalType>(); }
            set { SetPropertyValue(value); }
        }

        public InspectorRssiGraphsIntervalType InspectorRssiGraphsIntervalTypeCurrent
        {
            get { return GetPropertyValue<InspectorRssiGraphsIntervalType>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsRssiGraphsAutoscrollEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsBand2GraphsInactiveNetworksVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsBand5GraphsInactiveNetworksVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsBand6GraphsInactiveNetworksVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Same reference-equality behaviour as the other StringCollection settings: only assigning
        /// a different instance counts as a change.
        /// </summary>
        public StringCollection CheckedNetworks
        {
            get { return GetPropertyValue<StringCollection>(); }
            set { SetPropertyValue(value); }
        }

        public StringCollection PinnedNetworks
        {
            get { return GetPropertyValue<StringCollection>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsSidePanelVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Compared in the setter by SortingRule's Equals, as for the inspector sorting rule.
        /// </summary>
        public SortingRule<ExplorerElementSortingType> ExplorerElementSortingRuleCurrent
        {
            get { return GetPropertyValue<SortingRule<ExplorerElementSortingType>>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Set from the current region by SetOnceSomeProperties on the first counted start. After
        /// that, only explicit writes change it.
        /// </summary>
        public bool IsMetric
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapGradientType HeatmapGradientTypeCurrent
        {
            get { return GetPropertyValue<HeatmapGradientType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapGradientType HeatmapPreviewGradientTypeCurrent
        {
            get { return GetPropertyValue<HeatmapGradientType>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// The per-visualization scale choices are separate settings. SetPropertyValue asks
        /// VisualizationTypeUtils for a visualization's scale, and writing a range bound while that
        /// scale is Default makes it set the scale to Custom.
        /// </summary>
        public HeatmapDataScaleType HeatmapDataScaleTypeRssiCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypeNoiseCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypeSnrCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypeSirCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypeSecondaryRssiCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypeDownloadCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypeUploadCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypeTransmitCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypeIperfTcpDownloadCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypeIperfTcpUploadCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypeIperfUdpDownloadCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypeIperfUdpUploadCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypeIperfUdpJitterCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypeAccessPointQuantityCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypeBandCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypePhyCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypeLowSnrCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypeLowRssiCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypeHighNoiseCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypeLowSirCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypeLowSecondaryRssiCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypeLowDownloadCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public HeatmapDataScaleType HeatmapDataScaleTypeLowUploadCurrent
        {
            get { return GetPropertyValue<HeatmapDataScaleType>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsMapVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public AccessPointMarkerType AccessPointMarkerTypeCurrent
        {
            get { return GetPropertyValue<AccessPointMarkerType>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsAccessPointMarkerTitleVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsTriangulationVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsIsolinesVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// One of the settings that ResetSomeProperties returns to its definition default.
        /// </summary>
        public bool IsRasterMethodEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public double RasterStepMultiplier
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        // Min/max heatmap auto scale
        public double HeatmapRssiMin
        {
            // If AppParameterValueEditors recognises this name as a range bound and
            // VisualizationTypeUtils reports a Default scale for its visualization, the getter
            // returns the definition default and ignores the stored number. Example: with a
            // default of -90 and -70 stored, it reads -90 until the scale becomes Custom.
            get { return GetPropertyValue<double>(); }
            // At Default scale the setter compares against the definition default, not the stored
            // value. Continuing the example: assigning -90 does nothing, while assigning -80
            // stores -80 and switches the scale to Custom within one transaction. After that the
            // getter returns -80.
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// True when the effective value equals the definition default. A Custom scale whose stored
        /// bound happens to equal the default therefore also reads true.
        /// </summary>
        public bool IsHeatmapRssiMinDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapRssiMin));

        public double HeatmapRssiMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapRssiMaxDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapRssiMax));

        public double HeatmapNoiseMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapNoiseMinDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapNoiseMin));

        public double HeatmapNoiseMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapNoiseMaxDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapNoiseMax));

        public double HeatmapSnrMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapSnrMinDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapSnrMin));

        public double HeatmapSnrMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapSnrMaxDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapSnrMax));

        public double HeatmapSirMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapSirMinDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapSirMin));

        public double HeatmapSirMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapSirMaxDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapSirMax));

        public double HeatmapSecondaryRssiMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapSecondaryRssiMinDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapSecondaryRssiMin));

        public double HeatmapSecondaryRssiMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapSecondaryRssiMaxDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapSecondaryRssiMax));

        /// <summary>
        /// The access-point quantity, band and PHY visualizations have only a Min bound here, with
        /// no Max counterpart. Each still has its Is…DefaultScale companion.
        /// </summary>
        public double HeatmapAccessPointQuantityMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapAccessPointQuantityMinDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapAccessPointQuantityMin));

        public double HeatmapBandMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapBandMinDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapBandMin));

        public double HeatmapPhyMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapPhyMinDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapPhyMin));

        public double HeatmapDownloadMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapDownloadMinDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapDownloadMin));

        public double HeatmapDownloadMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapDownloadMaxDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapDownloadMax));

        public double HeatmapUploadMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapUploadMinDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapUploadMin));

        public double HeatmapUploadMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapUploadMaxDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapUploadMax));

        public double HeatmapTransmitMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapTransmitMinDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapTransmitMin));

        public double HeatmapTransmitMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapTransmitMaxDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapTransmitMax));

        public double HeatmapIperfTcpDownloadMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapIperfTcpDownloadMinDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapIperfTcpDownloadMin));

        public double HeatmapIperfTcpDownloadMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapIperfTcpDownloadMaxDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapIperfTcpDownloadMax));

        public double HeatmapIperfTcpUploadMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapIperfTcpUploadMinDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapIperfTcpUploadMin));

        public double HeatmapIperfTcpUploadMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapIperfTcpUploadMaxDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapIperfTcpUploadMax));

        public double HeatmapIperfUdpDownloadMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapIperfUdpDownloadMinDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapIperfUdpDownloadMin));

        public double HeatmapIperfUdpDownloadMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapIperfUdpDownloadMaxDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapIperfUdpDownloadMax));

        public double HeatmapIperfUdpUploadMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapIperfUdpUploadMinDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapIperfUdpUploadMin));

        public double HeatmapIperfUdpUploadMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapIperfUdpUploadMaxDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapIperfUdpUploadMax));

        public double HeatmapIperfUdpJitterMin
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapIperfUdpJitterMinDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapIperfUdpJitterMin));

        public double HeatmapIperfUdpJitterMax
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapIperfUdpJitterMaxDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapIperfUdpJitterMax));

        /// <summary>
        /// The Low… and High… visualizations keep Critical and Acceptable thresholds instead of Min
        /// and Max. Each threshold has an Is…DefaultScale companion built the same way.
        /// </summary>
        public double HeatmapLowSnrCritical
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapLowSnrCriticalDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapLowSnrCritical));

        public double HeatmapLowSnrAcceptable
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapLowSnrAcceptableDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapLowSnrAcceptable));

        public double HeatmapLowRssiCritical
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapLowRssiCriticalDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapLowRssiCritical));

        public double HeatmapLowRssiAcceptable
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapLowRssiAcceptableDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapLowRssiAcceptable));

        public double HeatmapHighNoiseCritical
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapHighNoiseCriticalDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapHighNoiseCritical));

        public double HeatmapHighNoiseAcceptable
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapHighNoiseAcceptableDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapHighNoiseAcceptable));

        public double HeatmapLowSirCritical
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapLowSirCriticalDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapLowSirCritical));

        public double HeatmapLowSirAcceptable
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapLowSirAcceptableDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapLowSirAcceptable));

        public double HeatmapLowSecondaryRssiCritical
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapLowSecondaryRssiCriticalDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapLowSecondaryRssiCritical));

        public double HeatmapLowSecondaryRssiAcceptable
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapLowSecondaryRssiAcceptableDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapLowSecondaryRssiAcceptable));

        public double HeatmapLowDownloadCritical
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapLowDownloadCriticalDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapLowDownloadCritical));

        public double HeatmapLowDownloadAcceptable
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapLowDownloadAcceptableDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapLowDownloadAcceptable));

        public double HeatmapLowUploadCritical
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapLowUploadCriticalDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapLowUploadCritical));

        public double HeatmapLowUploadAcceptable
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHeatmapLowUploadAcceptableDefaultScale => IsPropertyValueAtDefaultScale<double>(nameof(HeatmapLowUploadAcceptable));

        /// <summary>
        /// Each exported measure has a Checked flag and two Requested flags, one per access point
        /// and one per frequency band. They are independent settings, and nothing here ties the
        /// Requested flags to the Checked one.
        /// </summary>
        public bool IsExportRssiChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportRssiPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportRssiPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportNoiseChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportNoisePerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportNoisePerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportSnrChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportSnrPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportSnrPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportSirChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportSirPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportSirPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportSecondaryRssiChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportSecondaryRssiPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportSecondaryRssiPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportAccessPointQuantityChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportAccessPointQuantityPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportAccessPointQuantityPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportBandChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportBandPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportBandPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportPhyChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportPhyPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportPhyPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportDownloadChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportDownloadPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportDownloadPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportUploadChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportUploadPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportUploadPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportTransmitChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportTransmitPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportTransmitPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfTcpDownloadChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfTcpDownloadPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfTcpDownloadPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfTcpUploadChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfTcpUploadPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfTcpUploadPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfUdpDownloadChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfUdpDownloadPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfUdpDownloadPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfUdpUploadChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfUdpUploadPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfUdpUploadPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfUdpJitterChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfUdpJitterPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportIperfUdpJitterPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowSnrChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowSnrPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowSnrPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowRssiChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowRssiPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowRssiPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportHighNoiseChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportHighNoisePerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportHighNoisePerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowSirChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowSirPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowSirPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowSecondaryRssiChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowSecondaryRssiPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowSecondaryRssiPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowDownloadChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowDownloadPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowDownloadPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowUploadChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowUploadPerAccessPointRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportLowUploadPerFrequencyBandRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsOpeningReportRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// The Hint… flags are plain booleans. None of them is reset by ResetSomeProperties.
        /// </summary>
        public bool HintNetworks
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintRssiSurvey
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintRssiPredictive
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintNoise
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintSnr
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintSirSurvey
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintSirPredictive
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintSecondaryRssi
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintAccessPointQuantity
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintBand
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintPhy
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintDownload
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintUpload
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintTransmit
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintIperfTcpDownload
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintIperfTcpUpload
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintIperfUdpDownload
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintIperfUdpUpload
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintIperfUdpJitter
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintLowSnr
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintLowRssi
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintHighNoise
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintLowSir
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintLowSecondaryRssi
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintLowDownload
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintLowUpload
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintNoSelection
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintScanNetworks
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintAddRouters
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintAlignLevels
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool HintFloorCutouts
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsSampleProjectNotificationEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Returned to its definition default on every call of ResetSomeProperties, unlike
        /// IsSampleProjectNotificationEnabled.
        /// </summary>
        public bool IsSampleProjectNotificationUsed
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// ResetSomeProperties returns this to its default, together with the survey grouping,
        /// sorting and sorting-direction choices.
        /// </summary>
        public VisualizationType SurveyVisualizationTypeCurrent
        {
            get { return GetPropertyValue<VisualizationType>(); }
            set { SetPropertyValue(value); }
        }

        public SurveyDataPointMarkerType SurveyDataPointMarkerTypeCurrent
        {
            get { return GetPropertyValue<SurveyDataPointMarkerType>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsPathVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsUnmeasuredRegionVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsInterpolatedRegionVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHideBelowMinimum
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public double AccessPointDetectionProximity
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsSoundsEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int ScanSampleCount
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// TimeSpan compares by ticks, so only a different duration triggers a write.
        /// </summary>
        public TimeSpan ActiveScanDelay
        {
            get { return GetPropertyValue<TimeSpan>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsHttpsTestsEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Uri overrides Equals, so assigning an equal Uri does not save. A null stored value reads
        /// back as null.
        /// </summary>
        public Uri HttpsDownloadTestUri
        {
            get { return GetPropertyValue<Uri>(); }
            set { SetPropertyValue(value); }
        }

        public int HttpsDownloadTestPackageSize
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public Uri HttpsUploadTestUri
        {
            get { return GetPropertyValue<Uri>(); }
            set { SetPropertyValue(value); }
        }

        public int HttpsUploadTestPackageSize
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsIperfTcpTestsEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsIperfUdpTestsEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int IperfUdpTestsSpeedLimit
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public bool UseIperfTcpSpeedForIperfUdpTests
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public string IperfHost
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// GetPropertyValue unboxes straight to ushort, so the store must hold exactly that type. A
        /// boxed int assigned through the string indexer is not a ushort: either the store refuses
        /// it or the next read fails the cast, and both surface as RuntimeException.
        /// </summary>
        public ushort IperfPort
        {
            get { return GetPropertyValue<ushort>(); }
            set { SetPropertyValue(value); }
        }

        public TimeSpan IperfTestDuration
        {
            get { return GetPropertyValue<TimeSpan>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsIperfWindowSizeEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int IperfWindowSize
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsIperfParallelStreamCountEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int IperfParallelStreamCount
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsExportingOnlyMeasuredRegionRequested
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public string AutoSaveCurrentProjectFilePathSurvey
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsLegacyRecentProjectsDetected
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Reset by ResetSomeProperties, like the other survey access-point grouping and sorting
        /// settings.
        /// </summary>
        public AccessPointGroupingType SurveyAccessPointGroupingType
        {
            get { return GetPropertyValue<AccessPointGroupingType>(); }
            set { SetPropertyValue(value); }
        }

        public SortingDirectionType SurveyAccessPointSortingDirectionType
        {
            get { return GetPropertyValue<SortingDirectionType>(); }
            set { SetPropertyValue(value); }
        }

        public AccessPointSortingType SurveyAccessPointSortingType
        {
            get { return GetPropertyValue<AccessPointSortingType>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsInfoPanelVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Reset by ResetSomeProperties together with the predictive grouping and sorting settings.
        /// </summary>
        public VisualizationType PredictiveVisualizationTypeCurrent
        {
            get { return GetPropertyValue<VisualizationType>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsWallsVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsRouterNameVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsRaysMethodEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public int IsolineCount
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public int RayCount
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public double WallThickness
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public int WallMaterial
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public double WallCustomMaterialAbsorption
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double WallCustomMaterialReflection
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public string WallColor
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        public double WindowThickness
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public int WindowMaterial
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public double WindowCustomMaterialAbsorption
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double WindowCustomMaterialReflection
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public string WindowColor
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        public double DoorThickness
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public int DoorMaterial
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public double DoorCustomMaterialAbsorption
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double DoorCustomMaterialReflection
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public string DoorColor
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        public double ShelfThickness
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public int ShelfMaterial
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public double ShelfCustomMaterialAbsorption
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double ShelfCustomMaterialReflection
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public string ShelfColor
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        public double OverlapThickness
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public int OverlapMaterial
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        public double OverlapCustomMaterialAbsorption
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public double OverlapCustomMaterialReflection
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// A StringCollection, so the setter treats only a different instance as a change.
        /// </summary>
        public StringCollection RecentRouterModels
        {
            get { return GetPropertyValue<StringCollection>(); }
            set { SetPropertyValue(value); }
        }

        public StringCollection PinnedRouterModels
        {
            get { return GetPropertyValue<StringCollection>(); }
            set { SetPropertyValue(value); }
        }

        public StringCollection RecentRouterPresets
        {
            get { return GetPropertyValue<StringCollection>(); }
            set { SetPropertyValue(value); }
        }

        public StringCollection PinnedRouterPresets
        {
            get { return GetPropertyValue<StringCollection>(); }
            set { SetPropertyValue(value); }
        }

        public StringCollection RecentRouterAntennas
        {
            get { return GetPropertyValue<StringCollection>(); }
            set { SetPropertyValue(value); }
        }

        public double RouterHeight
        {
            get { return GetPropertyValue<double>(); }
            set { SetPropertyValue(value); }
        }

        public AccessPointGroupingType PredictiveAccessPointGroupingType
        {
            get { return GetPropertyValue<AccessPointGroupingType>(); }
            set { SetPropertyValue(value); }
        }

        public SortingDirectionType PredictiveAccessPointSortingDirectionType
        {
            get { return GetPropertyValue<SortingDirectionType>(); }
            set { SetPropertyValue(value); }
        }

        public AccessPointSortingType PredictiveAccessPointSortingType
        {
            get { return GetPropertyValue<AccessPointSortingType>(); }
            set { SetPropertyValue(value); }
        }

        public string AutoSaveCurrentProjectFilePathPredictive
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsDrawStraightWallWithoutShift
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }


        public bool IsProjectLayoutChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsNetworksLayoutChecked
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsNoWallsNotificationEnabled
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool ShowAddAccessPointButton
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool ShowFromCurrentLevel
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool ShowFromOtherLevels
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }


        /// <summary>
        /// New settings follow the same pattern: they need a store definition and a property here
        /// with exactly the same name.
        /// </summary>
        public bool IsZoneInfoPanelVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        public bool IsNetworkInfoPanelVisible
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        #endregion

        /// <summary>
        /// Untyped access by setting name, through the same range-bound and transaction logic as
        /// the typed properties. Reading a value-type setting returns it boxed. An unknown name, or
        /// a value the store or cast rejects, surfaces as RuntimeException.
        /// </summary>
        public object this[string property]
        {
            get { return GetPropertyValue<object>(property); }
            set { SetPropertyValue(value, property); }
        }

        /// <summary>
        /// Binds to Settings.Default and subscribes to its change event. The subscription is never
        /// removed, which matches the lifetime of the single static instance.
        /// </summary>
        private AppSettings()
        {
            m_Settings = Settings.Default;
            m_SavingBlockCounter = 0;
            m_Settings.PropertyChanged += Settings_PropertyChanged;
        }

        /// <summary>
        /// Returns true after counting this start and saving the store. Returns false after
        /// deleting a configuration file that could not be read, leaving the caller to decide what
        /// to do next.
        /// </summary>
        public bool InitSettingsStorage()
        {
            try
            {
                // The count is read before any Upgrade, so a zero here both triggers Upgrade and
                // fixes the new AppRunCount at 1. Example: the stored count is 0, Upgrade brings
                // in 7, and 1 is written.
                var appRunCount = (int)m_Settings["AppRunCount"];
                if (appRunCount == 0)
                    m_Settings.Upgrade();
                m_Settings["AppRunCount"] = appRunCount + 1;
                // Read after Upgrade, so this total carries on from the upgraded value. For
                // example, 40 becomes 41.
                m_Settings["AppTotalRunCount"] = (int)m_Settings["AppTotalRunCount"] + 1;
                // These writes go straight to the store and bypass SetPropertyValue and its
                // transaction counter, so an explicit Save is needed here.
                m_Settings.Save();
                return true;
            }
            catch (ConfigurationErrorsException e) when (e.InnerException is ConfigurationErrorsException c && File.Exists(c.Filename))
            {
                // Only a nested ConfigurationErrorsException naming a file that still exists is
                // handled: that file is deleted so the next attempt starts without it. Any other
                // exception, or a named file that no longer exists, propagates to the caller.
                File.Delete(c.Filename);
                return false;
            }
        }

        /// <summary>
        /// Runs both repairs in turn. Their writes go through SetPropertyValue with no enclosing
        /// transaction, so each changed value triggers its own Save.
        /// </summary>
        public void RepairSomeProperties()
        {
            // Order matters: when two settings claim the same index, the one listed earlier keeps
            // it. The array length of nineteen also sets the valid index range, 0 to 18.
            var tableProperties = new[]
            {
                "ColSsidIndex",
                "ColBssidIndex",
                "ColAliasIndex",
                "ColRssiGraphIndex",
                "ColChannelIndex",
                "ColFrequencyIndex",
                "ColChannelWidthIndex",
                "ColBandIndex",
                "ColSecurityIndex",
                "ColVendorIndex",
                "ColTypeIndex",
                "ColPhyTypesIndex",
                "ColRssiLevelIndex",
                "ColRssiIndex",
                "ColRssiPercentageIndex",
                "ColRssiAverageIndex",
                "ColRssiMaxIndex",
                "ColRssiMinIndex",
                "ColTimeIndex"
            };

            // The column repair runs first. It touches only the Col…Index settings, so its order
            // relative to the analytics repair does not affect either result.
            RepairTableDisplayIndices(tableProperties);
            RepairAnalyticsClientId();
        }

        /// <summary>
        /// Gives each named setting a distinct slot in 0..Count−1, in list order. A name stays at
        /// its stored index when that slot is in range and still free; otherwise it takes the
        /// lowest free slot. Example with three names: A=0, B=0 and C=5 become A=0, B=1 and C=2.
        /// </summary>
        private void RepairTableDisplayIndices(IReadOnlyList<string> properties)
        {
            // values maps each slot to the name holding it. There are as many slots as names, and
            // fewer than Count are filled when each name is placed, so the search for a free slot
            // always ends inside the array.
            var values = new string[properties.Count];
            var isChanged = false;
            foreach (var property in properties)
            {
                var index = GetPropertyValue<int>(property);
                // The range tests come first, so values[index] is never read with a negative or
                // too-large index.
                if ((index < 0) || (values.Length <= index) || (values[index] != null))
                {
                    index = 0;
                    while (values[index] != null)
                        ++index;
                    isChanged = true;
                }
                values[index] = property;
            }
            // Nothing is written when every stored index was already valid and unique. Otherwise
            // every slot is written back, but SetPropertyValue skips values that did not change,
            // so only moved columns are written and saved.
            if (isChanged)
                for (var index = 0; index < values.Length; ++index)
                    SetPropertyValue(index, values[index]);
        }

        private void RepairAnalyticsClientId()
        {
            // \A and \z anchor the whole string, with no trailing newline allowed. IgnoreCase
            // accepts lower-case a–f as well as upper-case. Assigning the property goes through
            // its setter, so the new value is saved at once.
            if (!Regex.IsMatch(AnalyticsClientId, @"\A[0-9A-F]{32}\z", RegexOptions.IgnoreCase))
                AnalyticsClientId = Hashing.GetRandomString(32);
        }

        public void SetOnceSomeProperties()
        {
            // Acts only when AppRunCount is exactly 1, which InitSettingsStorage produces on the
            // first counted start of a store whose count read zero. On any later start this does
            // nothing, so an IsMetric value changed afterwards is kept.
            if (AppRunCount == 1)
            {
                // Set text measure mode according to the region setting.
                IsMetric = RegionInfo.CurrentRegion.IsMetric;
            }
        }

        /// <summary>
        /// Returns ten settings to their definition defaults through ResetPropertyValue. No
        /// transaction encloses the calls, so each setting that differs is written and saved
        /// separately.
        /// </summary>
        public void ResetSomeProperties()
        {
            ResetPropertyValue(nameof(IsSampleProjectNotificationUsed));

            ResetPropertyValue(nameof(SurveyVisualizationTypeCurrent));
            ResetPropertyValue(nameof(SurveyAccessPointGroupingType));
            ResetPropertyValue(nameof(SurveyAccessPointSortingType));
            ResetPropertyValue(nameof(SurveyAccessPointSortingDirectionType));

            ResetPropertyValue(nameof(PredictiveVisualizationTypeCurrent));
            ResetPropertyValue(nameof(PredictiveAccessPointGroupingType));
            ResetPropertyValue(nameof(PredictiveAccessPointSortingType));
            ResetPropertyValue(nameof(PredictiveAccessPointSortingDirectionType));
            ResetPropertyValue(nameof(IsRasterMethodEnabled));
        }

        /// <summary>
        /// Start batch saving block.
        /// After entering this block the settings will be saved to the disk when the block completes.
        /// </summary>
        public void BeginTransaction()
        {
            // Each call must be matched by a Commit, as SetPropertyValue does in a finally block.
            // An unmatched call leaves the counter above zero, and no later write reaches disk
            // until it is balanced. Example: Begin, two setters, then Commit move the counter 1,
            // 2, 1, 2, 1, 0, and Save runs once at the end.
            ++m_SavingBlockCounter;
        }

        /// <summary>
        /// Throws StateException without touching the counter when no block is open. Otherwise it
        /// lowers the depth and saves the whole store only when the outermost block closes.
        /// </summary>
        public void Commit()
        {
            if (m_SavingBlockCounter <= 0)
                throw new StateException("No transaction has been initiated.");
            if (--m_SavingBlockCounter == 0)
                m_Settings.Save();
        }

        /// <summary>
        /// Resolves a setting's effective value: the definition default for a range bound whose
        /// visualization scale is Default, otherwise the stored value. Any failure is rethrown as
        /// RuntimeException naming the property, including an unknown name or a cast to the wrong
        /// type.
        /// </summary>
        private TObject GetPropertyValue<TObject>([CallerMemberName] string property = "PropertyName")
        {
            try
            {
                // visualizationType stays null for names that are not range bounds, so only range
                // bounds can take the default-scale branch below.
                var visualizationType = AppParameterValueEditors.IsRangeMinMaxPropertyName(property) ? VisualizationTypeUtils.GetVisualizationTypeForRangeMinMaxPropertyName(property) : null;
                if (visualizationType.HasValue && (VisualizationTypeUtils.GetDataScaleType(visualizationType.Value) == HeatmapDataScaleType.Default))
                    return (TObject)GetPropertyDefaultValue(property);
                // A null stored value becomes default(TObject): false for bool, 0 for int, and
                // null for strings and collections. The cast unboxes, so TObject must match the
                // stored type exactly; reading an int setting as double throws.
                return (TObject)(m_Settings[property] ?? default(TObject));
            }
            catch (Exception e)
            {
                throw new RuntimeException($"Unable to get property value. Property name is \"{property}\".", e);
            }
        }

        /// <summary>
        /// Compares the new value with the current effective value and writes only on a difference.
        /// The write runs inside its own transaction, so it is saved at once unless an outer
        /// transaction is open.
        /// </summary>
        private void SetPropertyValue<TObject>(TObject value, [CallerMemberName] string property = "PropertyName")
        {
            try
            {
                object propertyValue;
                var visualizationType = AppParameterValueEditors.IsRangeMinMaxPropertyName(property) ? VisualizationTypeUtils.GetVisualizationTypeForRangeMinMaxPropertyName(property) : null;
                var isDefaultScale = visualizationType.HasValue && (VisualizationTypeUtils.GetDataScaleType(visualizationType.Value) == HeatmapDataScaleType.Default);
                // At Default scale the comparison base is the definition default, which is what
                // the getter returns. Assigning the value a reader already sees is therefore a
                // no-op, even if the stored number differs.
                if (isDefaultScale)
                    propertyValue = GetPropertyDefaultValue(property);
                else
                    propertyValue = m_Settings[property];
                // object.Equals compares boxed value types by value and reference types by their
                // own Equals. Collections without value equality therefore match only the same
                // instance.
                if (!object.Equals(propertyValue, value))
                {
                    BeginTransaction();
                    try
                    {
                        // The store write comes first. Any change event the store raises for it
                        // reaches this object's subscribers through Settings_PropertyChanged
                        // before Commit saves.
                        m_Settings[property] = value;
                        if (isDefaultScale)
                            VisualizationTypeUtils.SetDataScaleType(visualizationType.Value, HeatmapDataScaleType.Custom);
                    }
                    finally
                    {
                        // Placed in finally so the counter is rebalanced even if the write or the
                        // scale switch throws. Commit then saves whatever was written before the
                        // failure.
                        Commit();
                    }
                }
            }
            catch (Exception e)
            {
                // The value is formatted into the message, so a null value shows as empty quotes.
                // The original exception is kept as the inner exception.
                throw new RuntimeException($"Unable to set property value. Property name is \"{property}\". Value is \"{value}\".", e);
            }
        }

        /// <summary>
        /// Builds the default from the setting's definition by passing its DefaultValue through the
        /// TypeConverter for the declared type, converting afresh on every call. An unknown name
        /// leaves propertyDefinition null, and the resulting exception is rethrown as
        /// RuntimeException.
        /// </summary>
        public object GetPropertyDefaultValue(string property)
        {
            try
            {
                var propertyDefinition = m_Settings.Properties[property];
                return TypeDescriptor.GetConverter(propertyDefinition.PropertyType).ConvertFrom(propertyDefinition.DefaultValue);
            }
            catch (Exception e)
            {
                throw new RuntimeException($"Unable to get property default value. Property name is \"{property}\".", e);
            }
        }

        public void ResetPropertyValue(string property)
        {
            // Goes through SetPropertyValue, so a setting already at its default is not written.
            // For a range bound at Default scale nothing changes; at Custom scale the default is
            // stored but the scale stays Custom. For types without value equality, such as
            // StringCollection, the freshly converted default never equals the stored instance, so
            // it is always written.
            SetPropertyValue(GetPropertyDefaultValue(property), property);
        }

        /// <summary>
        /// True while the setting reads as its definition default, which a range bound always does
        /// while its scale is Default.
        /// </summary>
        private bool IsPropertyValueAtDefaultScale<TObject>(string property)
        {
            // Boxed doubles compare with Double.Equals, so a NaN on both sides counts as equal
            // here. Both sides pass through the same default conversion, so at Default scale the
            // result is true.
            return object.Equals(GetPropertyValue<TObject>(property), GetPropertyDefaultValue(property));
        }

        private void RaisePropertyChangedEvent(string property)
        {
            var eventArgs = new PropertyChangedEventArgs(property);
            OnPropertyChanged(eventArgs);
        }

        /// <summary>
        /// Calls subscribers one by one from a snapshot of the invocation list. The try encloses
        /// the whole loop, so an exception from one handler is logged as a warning and the handlers
        /// after it are not called for that change.
        /// </summary>
        private void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            if (PropertyChanged != null)
                try
                {
                    foreach (PropertyChangedEventHandler delegateItem in PropertyChanged.GetInvocationList())
                        delegateItem?.Invoke(this, args);
                }
                catch (Exception e)
                {
                    App.Debug.Log(ImportanceType.Warning, e);
                }
        }

        /// <summary>
        /// Forwards only events whose sender is a Settings instance and keeps the store's property
        /// name. That name matches the property names here because they take it from
        /// CallerMemberName.
        /// </summary>
        private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is Settings)
                RaisePropertyChangedEvent(args.PropertyName);
        }
    }
}
