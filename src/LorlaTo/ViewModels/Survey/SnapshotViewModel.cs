/*
 * Presents one survey snapshot of a zone and switches it between surveying mode (placing data
 * points) and heatmap mode through the single flag m_IsSurveyingEnabled: EditCommand turns it on
 * and BuildHeatmapCommand turns it off. The constructor builds a map survey tool, which is shared
 * by the surveying, visualizing and tree view models, and then the visualization parameters. It
 * subscribes to events from the snapshot, the scan-type selector, the tool, the tree and the
 * display settings, and Dispose unsubscribes them. The handlers refresh the tree, the measured
 * rectangle, the available visualizations, the icon and the map legend. The geometry of the
 * displayed data region is built lazily and is reset to null whenever something it depends on
 * changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Configuration;
using LorlaTo.Controls;
using LorlaTo.Controls.Survey;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Shapes;
using LorlaTo.Models;
using LorlaTo.Resources.Strings;
using LorlaTo.ViewModels;
using LorlaTo.Views;
using VisualizationType = LorlaTo.Base.Enums.VisualizationType;
namespace LorlaTo.ViewModels.Survey
{
    public class SnapshotViewModel : SnapshotBaseViewModel
    {
        /// <summary>
        /// Set once by Dispose; OpenDetailsCommand checks it so no dialog opens for a disposed
        /// snapshot.
        /// </summary>
        private bool m_IsDisposed;
        private readonly ISurveyDisplaySettings m_DisplaySettings;
        private readonly ActiveScanTypeSelectorViewModel m_ActiveScanTypeSelector;
        private readonly MapViewBundle m_Bundle;
        private bool m_IsSurveyingEnabled;
        /// <summary>
        /// Cache for DisplayedDataRegion; null means it is rebuilt on the next read.
        /// </summary>
        private Geometry m_DisplayedDataRegion;
        private readonly MapViewSurveyTool m_SurveyTool;
        private readonly SurveyingViewModel m_SurveyingViewModel;
        private readonly VisualizingViewModel m_VisualizingViewModel;
        private readonly TreeViewModel m_TreeViewModel;
        private readonly SurveyVisualizationParameters m_VisualizationParameters;
        public new ZoneViewModel Parent
        {
            get
            { 
                return base.Parent as ZoneViewModel; 
            }
        }
        public new Snapshot Prototype
        {
            get
            { 
                return base.Prototype as Snapshot; 
            }
        }
        public override AppearanceType AppearanceTypeCurrent
        {
            get 
            { 
                return AppearanceType.Survey; 
            }
        }
        public override ICommand EditCommand
        {
            get
            {
                return Cmd.Create(operation: () =>
                {
                    // Edit needs both the local surveying check and a feature permission that
                    // depends on whether the project is a sample.
                    if (this.CanPerformSurveyingOperations() && App.Features.SnapshotEdit(true, AppearanceTypeCurrent, Prototype.Parent.Parent.IsSample))
                    {
                        // Surveying is switched on before this snapshot is made current; if the
                        // parent does not accept the switch (SnapshotCurrent still differs
                        // afterwards), the flag goes back to its earlier value, so a non-current
                        // snapshot is not left in surveying mode.
                        var original = m_IsSurveyingEnabled;
                        IsSurveyingEnabled = true;
                        Parent.SnapshotCurrent = this;
                        if (Parent.SnapshotCurrent != this)
                        {
                            IsSurveyingEnabled = original;
                            return;
                        }
                        // Closes the settings panel only when a grandparent exists.
                        if (Parent.Parent != null)
                        {
                            Parent.Parent.IsSettingsPanelOpen = false;
                        }
                    }
                },
                condition: () =>
                {
                    return this.CanPerformSurveyingOperations();
                }
                );
            }
        }
        public override ICommand OpenDetailsCommand
        {
            get
            {
                return Cmd.Create(() =>
                {
                    // Does nothing once disposed, and the condition disables the command in that
                    // state too.
                    if (!m_IsDisposed)
                    {
                        App.Navigator.Dialog<DetailsWindow>(new DetailsViewModel(AppearanceType.Survey, Prototype.Parent.Parent, Prototype));
                    }
                },
                condition: () =>
                {
                    return !m_IsDisposed;
                }
                );
            }
        }
        public ICommand BuildHeatmapCommand
        {
            get
            {
                return Cmd.Create(() =>
                {
                    // Acts only in surveying mode while no scan is running, which matches the
                    // condition.
                    if (m_IsSurveyingEnabled && !m_SurveyingViewModel.IsScanning)
                    {
                        // A snapshot that is not calculable shows the blocked-heatmap alert and
                        // stays in surveying mode.
                        if (!Prototype.IsCalculable)
                        {
                            App.Navigator.Alert(DgBox.GetSurveyHeatmapsBlockedInfoViewModel());
                            return;
                        }
                        // Analytics are reported only for projects that are not samples.
                        if (!Prototype.Parent.Parent.IsSample)
                        {
                            App.Analytics.HeatmapView(Prototype.DataPointCount, Prototype.ActiveScanTargetCurrent.Type);
                        }
                        // Leaving surveying mode is what switches the view to the heatmap; the
                        // setter passes the change on.
                        IsSurveyingEnabled = false;
                        return;
                    }
                },
                condition: () =>
                {
                    return m_IsSurveyingEnabled && !m_SurveyingViewModel.IsScanning;
                }
                );
            }
        }
        public ActiveScanTypeSelectorViewModel ActiveScanTypeSelector
        {
            get 
            { 
                return m_ActiveScanTypeSelector; 
            }
        }
        public MapViewBundle Bundle
        {
            get 
            { 
                return m_Bundle; 
            }
        }
        public bool IsSurveyingEnabled
        {
            get 
            { 
                return m_IsSurveyingEnabled; 
            }
            set
            {
                // Acts only on a real change: it notifies bindings, mirrors the flag into the
                // survey tool, asks the grandparent (if any) to refresh hints and drops the cached
                // data region.
                if (m_IsSurveyingEnabled != value)
                {
                    m_IsSurveyingEnabled = value;
                    RaisePropertyChangedEvent("IsSurveyingEnabled");
                    m_SurveyTool.IsSurveyingEnabled = m_IsSurveyingEnabled;
                    Parent.Parent?.UpdateHintParameters();
                    m_DisplayedDataRegion = null;
                }
            }
        }
        public SurveyingViewModel SurveyingViewModel
        {
            get 
            { 
                return m_SurveyingViewModel; 
            }
        }
        public VisualizingViewModel VisualizingViewModel
        {
            get 
            { 
                return m_VisualizingViewModel; 
            }
        }
        public TreeViewModel TreeViewModel
        {
            get 
            { 
                return m_TreeViewModel; 
            }
        }
        public SurveyVisualizationParameters VisualizationParameters
        {
            get 
            { 
                return m_VisualizationParameters; 
            }
        }
        public Geometry DisplayedDataRegion
        {
            get
            {
                // Built from the snapshot and the IsInterpolatedRegionVisible setting, then cached
                // until a setter or handler resets it.
                if (m_DisplayedDataRegion == null)
                {
                    m_DisplayedDataRegion = Painter.GetMeasuredRegionGeometry(Prototype, m_DisplaySettings.IsInterpolatedRegionVisible);
                }
                return m_DisplayedDataRegion;
            }
        }
        /// <summary>
        /// Both scanOptionsFactory and displaySettings are required and a null for either throws
        /// ParameterException; prototype is used without a null check.
        /// </summary>
        public SnapshotViewModel(ZoneViewModel parent, Snapshot prototype, SurveyScanOptionsFactory scanOptionsFactory, ISurveyDisplaySettings displaySettings) : base(parent, prototype)
        {
            if (scanOptionsFactory == null)
            {
                throw new ParameterException("scanOptionsFactory", scanOptionsFactory);
            }
            if (displaySettings == null)
            {
                throw new ParameterException("displaySettings", displaySettings);
            }
            // Refreshes data point properties before any child view model or helper reads them.
            if (!prototype.IsReady)
            {
                prototype.UpdateDataPointProperties();
            }
            m_IsDisposed = false;
            m_DisplaySettings = displaySettings;

            m_ActiveScanTypeSelector = new ActiveScanTypeSelectorViewModel(prototype.ActiveScanTargetCurrent, prototype.Parent.Parent.IsSample);
            
            ZoomSelectorViewModel.IsFitMeasuredRegionToViewAvailable = true;

            m_Bundle = new MapViewBundle(prototype.Parent.Map, ZoomSelectorViewModel.Navigator);
            
            // Opens in surveying mode only when no visualization calculation is pending and the
            // snapshot is not calculable; a calculable snapshot therefore opens in heatmap mode.
            m_IsSurveyingEnabled = !prototype.HasPendingVisualizationCalculation && !prototype.IsCalculable;
            m_DisplayedDataRegion = null;

            m_SurveyTool = new MapViewSurveyTool();
            m_SurveyTool.IsSurveyingEnabled = m_IsSurveyingEnabled;
            // Merged snapshots do not allow access points to be relocated on the map.
            m_SurveyTool.IsAccessPointRelocatingAllowed = !Prototype.IsMerged;
            m_SurveyTool.SurveyElement.ScanMarkerElement = new MapViewScanMarkerElement();

            // The same survey tool is shared by the surveying and visualizing view models, so both
            // act on one map element.
            m_SurveyingViewModel = new SurveyingViewModel(this, m_SurveyTool, scanOptionsFactory);
            m_VisualizingViewModel = new VisualizingViewModel(this, m_SurveyTool, displaySettings);
            m_TreeViewModel = new TreeViewModel(this, displaySettings, grouping => App.Features.AccessPointGroupingEdit(true, Prototype.Parent.Parent.IsSample, grouping));

            // A visualization is selectable when there is no current project, when it is
            // NoVisualization, or when the feature check allows it; loud is passed straight to
            // that check.
            bool CanSelectVisualization(VisualizationType type, bool loud)
            {
                var projectCurrent = App.SurveyProjectManagement.ProjectCurrent;
                return projectCurrent == null || type == VisualizationType.NoVisualization || App.Features.VisualizationView(loud, AppearanceType.Survey, projectCurrent.IsSample, type);
            }
            void ReportSampleSelection(VisualizationType type)
            {
                App.Analytics.HeatmapSelect(type);
            }

            m_VisualizationParameters = new SurveyVisualizationParameters(this, displaySettings, CanSelectVisualization, ReportSampleSelection, AppParameterValueEditors.GetParameterValueEditorsForVisualization);

            ((Notifying)Prototype).PropertyChanged += Prototype_PropertyChanged;
            Prototype.DataPointsUpdated += Prototype_DataPointsUpdated;

            m_ActiveScanTypeSelector.PropertyChanged += ActiveScanTypeSelector_PropertyChanged;
            m_SurveyingViewModel.DataPointCreated += SurveyingViewModel_DataPointCreated;
            m_SurveyTool.PosHovered += SurveyTool_PosHovered;
            m_TreeViewModel.PropertyChanged += TreeViewModel_PropertyChanged;
            m_TreeViewModel.SelectionChanged += TreeViewModel_SelectionChanged;
            m_DisplaySettings.PropertyChanged += SurveyDisplaySettings_PropertyChanged;

            // Initial derived state is computed last, after every child object and subscription
            // exists.
            UpdateMeasuredRegionRect();
            UpdateVisualizationAvailability();
            UpdateIcon();
        }
        /// <summary>
        /// Unsubscribes every handler and disposes the child view models only on the first call;
        /// base.Dispose runs on every call.
        /// </summary>
        public override void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_DisplaySettings.PropertyChanged -= SurveyDisplaySettings_PropertyChanged;

                m_TreeViewModel.SelectionChanged -= TreeViewModel_SelectionChanged;
                m_TreeViewModel.PropertyChanged -= TreeViewModel_PropertyChanged;
                m_SurveyTool.PosHovered -= SurveyTool_PosHovered;
                m_SurveyingViewModel.DataPointCreated -= SurveyingViewModel_DataPointCreated;
                m_ActiveScanTypeSelector.PropertyChanged -= ActiveScanTypeSelector_PropertyChanged;

                Prototype.DataPointsUpdated -= Prototype_DataPointsUpdated;
                ((Notifying)Prototype).PropertyChanged -= Prototype_PropertyChanged;

                m_VisualizationParameters.Dispose();
                m_TreeViewModel.Dispose();
                m_VisualizingViewModel.Dispose();
                m_SurveyingViewModel.Dispose();

                m_IsDisposed = true;
            }
            base.Dispose();
        }
        private void UpdateIcon()
        {
            // Calculable and merged uses the merged icon, calculable alone uses the survey icon,
            // and otherwise the empty icon is used; TryFindResource returns null when the key is
            // not found.
            Icon = (BaseFramework.Controls.Icon)System.Windows.Application.Current.TryFindResource(Prototype.IsCalculable
                ? Prototype.IsMerged ? "Icon_SnapshotMergedSurvey" : "Icon_SnapshotSurvey"
                : "Icon_SnapshotEmptySurvey"
            );
        }
        private void UpdateMeasuredRegionRect()
        {
            ZoomSelectorViewModel.MeasuredRegionRect = Painter.GetMeasuredRect(Prototype);
        }
        private void UpdateVisualizationAvailability()
        {
            // Every survey visualization type is marked available while a calculation is pending;
            // otherwise availability comes from the Painter check on the access point
            // descriptions.
            foreach (VisualizationType type in VisualizationTypeHelpers.GetSurveyVisualizationTypes())
            {
                m_VisualizationParameters.Visualizations[type] = Prototype.HasPendingVisualizationCalculation || Painter.IsVisualizationAvailableForAccessPointDescriptions(Prototype, type);
            }
            // When the current type is no longer available, the first available entry in the
            // dictionary's enumeration order is chosen, and NoVisualization is used if none is
            // available.
            if (!m_VisualizationParameters.Visualizations[m_VisualizationParameters.VisualizationTypeCurrent])
            {
                VisualizationType visualizationType = VisualizationType.NoVisualization;
                foreach (var pair in m_VisualizationParameters.Visualizations)
                {
                    if (pair.Value)
                    {
                        visualizationType = pair.Key;
                        break;
                    }
                }
                m_VisualizationParameters.VisualizationTypeCurrent = visualizationType;
            }
        }
        /// <summary>
        /// weight holds the per-BSSID values at the hovered point, or null when there is none; list
        /// holds the band or PHY tags at that point. The type comes from the display settings.
        /// </summary>
        private void UpdateMapLegendParameters(WgPack weight, List<object> list)
        {
            var visualizationType = m_DisplaySettings.SurveyVisualizationTypeCurrent;
            AccessPointParameterType parameterType = VisualizationTypeHelpers.GetParameterType(visualizationType);
            switch (visualizationType)
            {
                case VisualizationType.NoVisualization:
                case VisualizationType.Rssi:
                case VisualizationType.Sir:
                case VisualizationType.Snr:
                    {
                        // For signal-type visualizations, the legend's current value is the
                        // maximum weight over the BSSIDs that this visualization uses.
                        IEnumerable<Mac> bssids = Painter.GetAccessPointDescriptionsForVisualization(Prototype, visualizationType).Select(selector: o =>
                        {
                            return o.Bssid;
                        });
                        m_VisualizationParameters.Legend.Current = BasePainter.GetMaxOrDefault(weight, bssids, visualizationType);
                        break;
                    }
                case VisualizationType.AccessPointQuantityCoverage:
                    {
                        if (weight != null)
                        {
                            // Convert.ToInt32(bool) adds 1 or 0, so the threshold is the
                            // configured minimum, plus 0.01 only when that minimum equals the
                            // lowest RSSI value. For example, a minimum m equal to the RSSI floor
                            // gives a threshold of m + 0.01, so readings exactly at the floor are
                            // not counted.
                            double threshold = AppSettings.Default.HeatmapAccessPointQuantityMin + 0.01 * Convert.ToInt32(AppSettings.Default.HeatmapAccessPointQuantityMin == AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi));
                            int accessPointCount = 0;
                            foreach (AccessPointDescription current in Painter.GetAccessPointDescriptionsForVisualization(Prototype, visualizationType))
                            {
                                double parameterValue;
                                // Counts only access points that have a value for the parameter
                                // that is at least the threshold.
                                if (weight[current.Bssid].TryGetParameterValue(parameterType, out parameterValue) && threshold <= parameterValue)
                                {
                                    accessPointCount++;
                                }
                            }
                            var segments = m_VisualizationParameters.Legend.Segments;
                            // Clamps to the last segment. With 5 segments, 7 access points give
                            // index 4 and 2 access points give index 2; exactly one segment is
                            // highlighted.
                            int index = (segments.Count <= accessPointCount) ? (segments.Count - 1) : accessPointCount;
                            for (int i = 0; i < segments.Count; i++)
                            {
                                segments[i].IsHighlighted = (i == index);
                            }
                        }
                        else
                        {
                            // With no weight (outside the region or no data), no segment is
                            // highlighted.
                            foreach (LegendSegmentViewModel segment in m_VisualizationParameters.Legend.Segments)
                            {
                                segment.IsHighlighted = false;
                            }
                        }
                        break;
                    }
                case VisualizationType.BandCoverage:
                case VisualizationType.PhyCoverage:
                    {
                        foreach (LegendSegmentViewModel current in m_VisualizationParameters.Legend.Segments)
                        {
                            // Band and PHY segments are highlighted when their tag is in list; a
                            // null list highlights none.
                            current.IsHighlighted = (list?.Contains(current.Tag) ?? false);
                        }
                        break;
                    }
                default:
                    break;
            }
        }
        void Prototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            if (sender is Snapshot snapshot)
            {
                string propertyName = args.PropertyName;

                // Calculability or merging changes both the icon and the region geometry, and a
                // change of IsCurrent changes only the region.
                if (propertyName == "IsCalculable" || propertyName == "IsMerged")
                {
                    UpdateIcon();
                    m_DisplayedDataRegion = null;
                }
                else if (propertyName == "IsCurrent")
                {
                    m_DisplayedDataRegion = null;
                }
            }
        }
        /// <summary>
        /// New data points affect the tree, the measured rectangle, the region, the available
        /// visualizations, the icon and whether the grandparent's networks tab is available, so all
        /// of them are refreshed.
        /// </summary>
        void Prototype_DataPointsUpdated(object sender, EventArgs args)
        {
            m_TreeViewModel.UpdateRootElement();

            UpdateMeasuredRegionRect();

            m_DisplayedDataRegion = null;

            UpdateVisualizationAvailability();
            UpdateIcon();
            Parent.Parent.UpdateIsNetworksTabAvailable();
        }
        void ActiveScanTypeSelector_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Writes the selected active scan target back to the snapshot.
            if (sender is ActiveScanTypeSelectorViewModel o && args.PropertyName == "ActiveScanTargetResult")
            {
                Prototype.ActiveScanTargetCurrent = o.ActiveScanTargetResult;
            }
        }
        void SurveyingViewModel_DataPointCreated(object sender, EventArgs args)
        {
            if (sender is SurveyingViewModel)
            {
                m_TreeViewModel.UpdateRootElement();
            }
        }
        void SurveyTool_PosHovered(object sender, MapViewSurveyTool.HoverPosEventArgs args)
        {
            if (sender is MapViewSurveyTool)
            {
                // A position counts as inside only if it exists and the cached region's fill
                // contains it; reading DisplayedDataRegion builds it if needed.
                bool isInsideDataRegion = args.Origin.HasValue && DisplayedDataRegion?.FillContains(args.Origin.Value) == true;
                // A weight is used only when there is a position, the snapshot has a weight
                // description for it and the position is inside the region; otherwise it is null,
                // which clears tree values and legend highlights.
                WgPack weight = args.Origin.HasValue && Prototype.TryGetWeightDescriptionForPoint(new LorlaTo.Core.Heatmaps.Shapes.Point(args.Origin.Value.X, args.Origin.Value.Y), out WgPack wp) && isInsideDataRegion ? wp : null;

                m_TreeViewModel.UpdateTreeViewValues(weight);
                // Outside the region an empty list is passed, so band and PHY segments lose their
                // highlight.
                UpdateMapLegendParameters(weight, isInsideDataRegion ? args.Tag as List<object> : new List<object>());
            }
        }
        void TreeViewModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is TreeViewModel && args.PropertyName == "Current")
            {
                // A change of the tree's Current item changes which info panel type the
                // grandparent shows.
                Parent.Parent.UpdateInfoPanelTypeCurrent();
            }
        }
        void TreeViewModel_SelectionChanged(object sender, EventArgs args)
        {
            m_VisualizingViewModel.UpdateSurveyElement();
            Parent.Parent.UpdateHintParameters();
        }
        void SurveyDisplaySettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only this setting affects the region geometry, because the DisplayedDataRegion
            // getter reads it.
            if (args.PropertyName == "IsInterpolatedRegionVisible")
            {
                m_DisplayedDataRegion = null;
            }
        }
        private bool CanPerformSurveyingOperations()
        {
            // True when this snapshot is not current, or it is current but neither surveying nor
            // visualizing is busy; in both cases the snapshot must also not be merged and cutting
            // must be off. For example, the current snapshot in surveying mode gives false, so
            // Edit is disabled while editing.
            return (Parent.SnapshotCurrent != this || !(m_IsSurveyingEnabled || m_VisualizingViewModel.IsBusy)) && !Prototype.IsMerged && !Parent.CuttingViewModel.IsEnabled;
        }
    }
}
