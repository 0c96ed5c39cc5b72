/*
 * Wraps a survey Snapshot for display and editing, switching between a surveying mode and a
 * heatmap visualization mode through IsSurveyingEnabled. The constructor builds one
 * MapViewSurveyTool and shares it with the surveying and visualizing view-models, alongside the
 * access-point tree and the visualization parameters. It then subscribes to events from the
 * snapshot and these children and refreshes the measured region, the available visualizations and
 * the icon. Each mode change is pushed to the survey tool and to the hint parameters two levels up
 * the parent chain. Hovering on the map looks up a weight description at the pointer and feeds it
 * to both the tree values and the legend highlighting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Controls;
using BaseFramework.Core.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Views.Controls;
using LorlaTo.Views.Controls.Factories;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Defines the view-model that performs operations with survey snapshot.
    /// </summary>
    public class SnapshotViewModel : SnapshotBaseViewModel
    {
        /// <summary>
        /// Set once in Dispose; the commands check it so that they do nothing after teardown, and
        /// Dispose checks it so that teardown runs only once.
        /// </summary>
        private bool m_IsDisposed;

        private readonly ActiveScanTypeSelectorViewModel m_ActiveScanTypeSelector;
        private readonly MapViewBundle m_Bundle;
        /// <summary>
        /// Mode flag: true while surveying, false while visualizing. It must stay equal to
        /// m_SurveyTool.IsSurveyingEnabled, which the property setter keeps in sync.
        /// </summary>
        private bool m_IsSurveyingEnabled;
        /// <summary>
        /// The single map tool shared by the surveying and visualizing view-models, so both act on
        /// the same map element and hover events.
        /// </summary>
        private readonly MapViewSurveyTool m_SurveyTool;
        private readonly SurveyingViewModel m_SurveyingViewModel;
        private readonly VisualizingViewModel m_VisualizingViewModel;
        private readonly TreeViewModel m_TreeViewModel;
        private readonly SurveyVisualizationParameters m_VisualizationParameters;


        /// <summary>
        /// Gets the parent of this view-model.
        /// </summary>
        public new ZoneViewModel Parent
        {
            // The as-cast yields null when the base parent is not a ZoneViewModel; the members
            // below dereference Parent and Parent.Parent without a null check.
            get
            {
                return base.Parent as ZoneViewModel;
            }
        }

        /// <summary>
        /// Gets the object controlled by this view model.
        /// </summary>
        public new Snapshot Prototype
        {
            get
            {
                return base.Prototype as Snapshot;
            }
        }

        /// <summary>
        /// Gets currently enabled appearance type.
        /// </summary>
        public override AppearanceType AppearanceTypeCurrent
        {
            get
            {
                return AppearanceType.Survey;
            }
        }

        /// <summary>
        /// Gets the command that switches to edit mode.
        /// </summary>
        public override ICommand EditCommand
        {
            get
            {
                // A new command object is built on every read of the property. The operation
                // repeats the condition's checks because the state can change between the
                // condition query and execution.
                return Cmd.Create(
                    new Cmd.Operation(
                        () =>
                        {
                            if (!m_IsSurveyingEnabled &&
                                !Prototype.IsMerged &&
                                !Parent.CuttingViewModel.IsEnabled)
                            {
                                // Only a true result from the feature check switches to surveying;
                                // on false the mode stays unchanged. The sample flag comes from
                                // the project two levels above the snapshot.
                                if (Root.Default.Features.SnapshotEdit(
                                    true,
                                    AppearanceTypeCurrent,
                                    Prototype.Parent.Parent.IsSample))
                                {
                                    IsSurveyingEnabled = true;
                                }
                            }
                        }),
                    new Cmd.Condition(
                        () =>
                        {
                            return !m_IsSurveyingEnabled &&
                                !Prototype.IsMerged &&
                                !Parent.CuttingViewModel.IsEnabled;
                        }));
            }
        }

        /// <summary>
        /// Gets the command to open the window with project details.
        /// </summary>
        public override ICommand OpenDetailsCommand
        {
            get
            {
                // Opens the details window of the project that owns the snapshot on its snapshots
                // tab, passing the name of the snapshot's parent and the snapshot's own name.
                return Cmd.Create(
                    new Cmd.Operation(
                        () =>
                        {
                            if (!m_IsDisposed)
                            {
                                SurveyProjectDetailsHelper.OpenWindowFor(
                                    Prototype.Parent.Parent,
                                    ProjectDetailsTabType.Snapshots,
                                    Prototype.Parent.Name,
                                    Prototype.Name);
                            }
                        }),
                    new Cmd.Condition(
                        () =>
                        {
                            return !m_IsDisposed;
                        }));
            }
        }

        /// <summary>
        /// Gets the command to switch to visualization mode and build the heatmap.
        /// </summary>
        public ICommand BuildHeatmapCommand
        {
            get
            {
                return Cmd.Create(
                    new Cmd.Operation(
                        () =>
                        {
                            // Leaving survey mode is allowed only while surveying and not in the
                            // middle of a scan.
                            if (m_IsSurveyingEnabled && !m_SurveyingViewModel.IsScanning)
                            {
                                // A calculable snapshot switches to visualization. Analytics is
                                // reported only for non-sample projects, and the work tab moves to
                                // Networks only when that tab is available. Otherwise an info
                                // dialog opens and the mode stays unchanged.
                                if (Prototype.IsCalculable)
                                {
                                    if (!Prototype.Parent.Parent.IsSample)
                                    {
                                        Root.Default.Analytics.HeatmapView(
                                            Prototype.DataPointCount, 
                                            Prototype.ActiveScanTargetCurrent.Type);
                                    }

                                    IsSurveyingEnabled = false;

                                    if (Parent.Parent.IsNetworksTabAvailable)
                                    {
                                        Parent.Parent.WorkTabTypeCurrent = SurveyWorkTabType.Networks;
                                    }
                                }
                                else
                                {
                                    Root.Default.Router.OpenDgBox(DgBox.GetSurveyHeatmapsBlockedInfoViewModel());
                                }
                            }
                        }),
                    new Cmd.Condition(
                        () =>
                        {
                            return m_IsSurveyingEnabled && !m_SurveyingViewModel.IsScanning;
                        }));
            }
        }

        /// <summary>
        /// Gets the type selector.
        /// </summary>
        public ActiveScanTypeSelectorViewModel ActiveScanTypeSelector
        {
            get
            {
                return m_ActiveScanTypeSelector;
            }
        }

        /// <summary>
        /// Gets the map view bundle.
        /// </summary>
        public MapViewBundle Bundle
        {
            get
            {
                return m_Bundle;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether surveying is enabled.
        /// </summary>
        public bool IsSurveyingEnabled
        {
            get
            {
                return m_IsSurveyingEnabled;
            }
            set
            {
                // The equality check suppresses duplicate notifications and side effects. The
                // field is written before the tool sync and the hint update so that both see the
                // new mode.
                if (m_IsSurveyingEnabled != value)
                {
                    m_IsSurveyingEnabled = value;
                    RaisePropertyChangedEvent("IsSurveyingEnabled");

                    m_SurveyTool.IsSurveyingEnabled = m_IsSurveyingEnabled;
                    Parent.Parent.UpdateHintParameters();
                }
            }
        }

        /// <summary>
        /// Gets the view-model that controls one specific survey.
        /// </summary>
        public SurveyingViewModel SurveyingViewModel
        {
            get
            {
                return m_SurveyingViewModel;
            }
        }

        /// <summary>
        /// Gets the view-model responsible for survey visualization.
        /// </summary>
        public VisualizingViewModel VisualizingViewModel
        {
            get
            {
                return m_VisualizingViewModel;
            }
        }

        /// <summary>
        /// Gets the tree views items of this snapshot.
        /// </summary>
        public TreeViewModel TreeViewModel
        {
            get
            {
                return m_TreeViewModel;
            }
        }

        /// <summary>
        /// Gets the visualization parameters including list of available visualizations and legend.
        /// </summary>
        public SurveyVisualizationParameters VisualizationParameters
        {
            get
            {
                return m_VisualizationParameters;
            }
        }


        /// <summary>
        /// Initializes a new instance of <see cref="SnapshotViewModel"/> class.
        /// </summary>
        /// <param name="parent">The owner of the snapshot.</param>
        /// <param name="prototype">The snapshot to visualize.</param>
        public SnapshotViewModel(ZoneViewModel parent, Snapshot prototype)
            : base(parent, prototype)
        {
            // Data point properties are refreshed first because IsCalculable, read a few steps
            // below to pick the start mode, and the later updates depend on them.
            if (!prototype.IsReady)
            {
                prototype.UpdateDataPointProperties();
            }

            m_IsDisposed = false;
            m_ActiveScanTypeSelector = new ActiveScanTypeSelectorViewModel(prototype.ActiveScanTargetCurrent, prototype.Parent.Parent.IsSample);
            // Enables the fit-to-measured-region option. Its rectangle is supplied by
            // UpdateMeasuredRegionRect at the end of the constructor.
            ZoomSelectorViewModel.IsFitMeasuredRegionToViewAvailable = true;
            m_Bundle = new MapViewBundle(prototype.Parent.Map, ZoomSelectorViewModel.Navigator);
            // A snapshot that is not calculable starts in survey mode. A calculable one starts in
            // visualization mode.
            m_IsSurveyingEnabled = !prototype.IsCalculable;

            m_SurveyTool = new MapViewSurveyTool();
            m_SurveyTool.IsSurveyingEnabled = m_IsSurveyingEnabled;
            m_SurveyTool.SurveyElement.ScanMarkerElement = new MapViewScanMarkerElement();

            // Both children receive the same tool, so it must be fully configured before they are
            // created.
            m_SurveyingViewModel = new SurveyingViewModel(this, m_SurveyTool);
            m_VisualizingViewModel = new VisualizingViewModel(this, m_SurveyTool);

            m_TreeViewModel = new TreeViewModel(this);
            m_VisualizationParameters = new SurveyVisualizationParameters(this);

            // Every subscription made here is removed in Dispose, in the reverse order.
            Prototype.PropertyChanged += Prototype_PropertyChanged;
            Prototype.DataPointsUpdated += Prototype_DataPointsUpdated;

            m_ActiveScanTypeSelector.PropertyChanged += ActiveScanTypeSelector_PropertyChanged;
            m_SurveyingViewModel.DataPointCreated += SurveyingViewModel_DataPointCreated;
            m_SurveyTool.PosHovered += SurveyTool_PosHovered;
            m_TreeViewModel.PropertyChanged += TreeViewModel_PropertyChanged;
            m_TreeViewModel.SelectionChanged += TreeViewModel_SelectionChanged;

            // The initial refreshes run last because they read m_VisualizationParameters and
            // ZoomSelectorViewModel, which must already exist.
            UpdateMeasuredRegionRect();
            UpdateVisualizationAvailability();
            UpdateIcon();
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations.
        /// </summary>
        public override void Dispose()
        {
            // Handlers are detached before the children are disposed, so no event reaches a
            // disposed child. base.Dispose runs on every call, even a repeated one.
            if (!m_IsDisposed)
            {
                m_TreeViewModel.SelectionChanged -= TreeViewModel_SelectionChanged;
                m_TreeViewModel.PropertyChanged -= TreeViewModel_PropertyChanged;
                m_SurveyTool.PosHovered -= SurveyTool_PosHovered;
                m_SurveyingViewModel.DataPointCreated -= SurveyingViewModel_DataPointCreated;
                m_ActiveScanTypeSelector.PropertyChanged -= ActiveScanTypeSelector_PropertyChanged;

                Prototype.DataPointsUpdated -= Prototype_DataPointsUpdated;
                Prototype.PropertyChanged -= Prototype_PropertyChanged;

                m_VisualizationParameters.Dispose();
                m_TreeViewModel.Dispose();
                m_VisualizingViewModel.Dispose();
                m_SurveyingViewModel.Dispose();

                m_IsDisposed = true;
            }

            base.Dispose();
        }
        
        /// <summary>
        /// Updates the icon depending on current state.
        /// </summary>
        private void UpdateIcon()
        {
            // Missing points take priority over merging. A non-calculable merged snapshot gets the
            // no-points icon, a calculable merged one gets the merged icon, and any other gets the
            // plain icon.
            Icon = (Icon)Application.Current.TryFindResource(
                !Prototype.IsCalculable ? "SurveyNoPointsSnapshotIconKey" :
                Prototype.IsMerged ? "SurveySnapshotMergedIconKey" :
                "SurveySnapshotIconKey");
        }

        /// <summary>
        /// Updates <see cref="ZoomSelectorViewModel.MeasuredRegionRect"/> value.
        /// </summary>
        private void UpdateMeasuredRegionRect()
        {
            ZoomSelectorViewModel.MeasuredRegionRect = Painter.GetMeasuredRect(Prototype);
        }

        /// <summary>
        /// Updates visualization parameters.
        /// </summary>
        private void UpdateVisualizationAvailability()
        {
            // Records, for each survey visualization type, whether the snapshot has access points
            // to draw it.
            foreach (var type in VisualizationTypeHelpers.GetSurveyVisualizationTypes())
            {
                m_VisualizationParameters.Visualizations[type] = Painter.IsVisualizationAvailableForAccessPointDescriptions(
                    Prototype,
                    type);
            }

            // If the current type became unavailable, the first available entry in the
            // dictionary's enumeration order is chosen. When no entry is available, the type falls
            // back to None.
            if (!m_VisualizationParameters.Visualizations[m_VisualizationParameters.VisualizationTypeCurrent])
            {
                var typeNew = VisualizationType.None;
                foreach (var item in m_VisualizationParameters.Visualizations)
                {
                    if (item.Value)
                    {
                        typeNew = item.Key;
                        break;
                    }
                }

                m_VisualizationParameters.VisualizationTypeCurrent = typeNew;
            }
        }

        /// <summary>
        /// Updates the legend parameters using current weight and selected data points.
        /// </summary>
        /// <param name="weight">The weight description of the point at reference.</param>
        /// <param name="list">The list of currently selected data points.Can be <c>null</c>.</param>
        private void UpdateMapLegendParameters(WgPack weight, List<object> list)
        {
            // The type comes from the application settings rather than from
            // m_VisualizationParameters.VisualizationTypeCurrent.
            var type = AppSettings.Default.SurveyVisualizationTypeCurrent;
            var parameterType = VisualizationTypeHelpers.GetParameterType(type);

            switch (type)
            {
                case VisualizationType.None:
                case VisualizationType.Strongest:
                case VisualizationType.SignalToNoiseRatio:
                case VisualizationType.DataRateOverall:
                case VisualizationType.DataRateReceive:
                case VisualizationType.DataRateTransmit:
                case VisualizationType.HostCount:
                case VisualizationType.HostStrongest:
                case VisualizationType.Overlap:
                case VisualizationType.OverlapCochannel:
                case VisualizationType.OverlapAdjacentChannel:
                case VisualizationType.OverlapOverlapChannel:
                    // For these numeric types, the legend's current value is the maximum over the
                    // BSSIDs drawn for this type at the hovered weight, or a default when there is
                    // none.
                    m_VisualizationParameters.Legend.Current = BasePainter.GetMaxOrDefault(
                        weight,
                        from o in Painter.GetAccessPointDescriptionsForVisualization(Prototype, type)
                        select o.Bssid,
                        type);
                    break;

                case VisualizationType.HostQuantity:
                    if (weight != null)
                    {
                        // Convert.ToInt32 on the comparison adds 0.01 only when the configured
                        // minimum equals the host-count parameter's minimum. For example, if both
                        // are 0, the threshold becomes 0.01, so an access point with value 0 is
                        // not counted.
                        var quantityMin = AppSettings.Default.HeatmapAccessPointQuantityMin +
                            0.01 *
                            Convert.ToInt32(AppSettings.Default.HeatmapAccessPointQuantityMin ==
                                AccessPointParameters.GetMinValue(AccessPointParameterType.HostCount));

                        // Counts the access points whose parameter value at the hovered point
                        // reaches the threshold. Access points with no value for the parameter are
                        // skipped.
                        var count = 0;
                        foreach (var o in Painter.GetAccessPointDescriptionsForVisualization(Prototype, type))
                        {
                            double value;
                            if (weight[o.Bssid].TryGetParameterValue(parameterType, out value) &&
                                quantityMin <= value)
                            {
                                count++;
                            }
                        }

                        var segments = m_VisualizationParameters.Legend.Segments;
                        // The count selects the matching legend segment, clamped to the last one.
                        // With 5 segments, a count of 2 highlights index 2 and a count of 7
                        // highlights index 4. With no segments the index is -1 and the loop does
                        // nothing.
                        var index = segments.Count <= count ? segments.Count - 1 : count;
                        for (int i = 0; i < segments.Count; i++)
                        {
                            segments[i].IsHighlighted = i == index;
                        }
                    }
                    else
                    {
                        // Without a weight, such as when the pointer is off the measured data, all
                        // highlights are cleared.
                        foreach (var o in m_VisualizationParameters.Legend.Segments)
                        {
                            o.IsHighlighted = false;
                        }
                    }
                    break;

                case VisualizationType.HostMac:
                case VisualizationType.HostMacPrefix:
                case VisualizationType.HostAlias:
                case VisualizationType.HostName:
                case VisualizationType.RadioPhyMode:
                case VisualizationType.RadioPhyFrequencyBand:
                case VisualizationType.RadioPhyChannelBandWidth:
                case VisualizationType.RadioPhyChannel:
                case VisualizationType.RadioPhyMimoMaximumStreams:
                    // For these categorical types, a segment is highlighted when its Tag appears
                    // in the hovered list. A null list clears every segment.
                    foreach (var o in m_VisualizationParameters.Legend.Segments)
                    {
                        o.IsHighlighted = list != null ? list.Contains(o.Tag) : false;
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Only the two properties that decide the icon are handled; all other changes are ignored.
        /// </summary>
        private void Prototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            if (sender is Snapshot)
            {
                switch (args.PropertyName)
                {
                    case "IsCalculable":
                    case "IsMerged":
                        UpdateIcon();
                        break;
                }
            }
        }

        /// <summary>
        /// New or changed data points affect the tree, the measured region, the visualization
        /// availability and whether the networks tab can be shown, so all four are refreshed.
        /// </summary>
        private void Prototype_DataPointsUpdated(object sender, EventArgs args)
        {
            m_TreeViewModel.UpdateRootElement();

            UpdateMeasuredRegionRect();
            UpdateVisualizationAvailability();
            Parent.Parent.UpdateIsNetworksTabAvailable();
        }

        /// <summary>
        /// Copies the selector's chosen scan target into the snapshot. Other property changes of
        /// the selector are ignored.
        /// </summary>
        private void ActiveScanTypeSelector_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            var viewModel = sender as ActiveScanTypeSelectorViewModel;
            if (viewModel != null)
            {
                if (args.PropertyName == "ActiveScanTargetResult")
                {
                    Prototype.ActiveScanTargetCurrent = viewModel.ActiveScanTargetResult;
                }
            }
        }

        /// <summary>
        /// A point captured while surveying is added to the tree by rebuilding its root element.
        /// </summary>
        private void SurveyingViewModel_DataPointCreated(object sender, EventArgs args)
        {
            if (sender is SurveyingViewModel)
            {
                m_TreeViewModel.UpdateRootElement();
            }
        }

        private void SurveyTool_PosHovered(object sender, MapViewSurveyTool.HoverPosEventArgs args)
        {
            if (sender is MapViewSurveyTool)
            {
                WgPack weight;
                // The weight becomes null when the pointer has no map position or when the
                // snapshot has no weight description there. The tree and the legend then both
                // receive null.
                if (!args.Origin.HasValue || 
                    !Prototype.TryGetWeightDescriptionForPoint(
                    new Core.Heatmaps.Point(args.Origin.Value.X, args.Origin.Value.Y),
                    out weight))
                {
                    weight = null;
                }

                m_TreeViewModel.UpdateTreeViewValues(weight);
                // The tag is used only when it is a List<object>; otherwise null is passed and the
                // categorical highlights are cleared.
                UpdateMapLegendParameters(weight, args.Tag as List<object>);
            }
        }

        private void TreeViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            if (sender is TreeViewModel)
            {
                // A change of the tree's current item changes which info panel the grandparent
                // shows.
                if (args.PropertyName == "Current")
                {
                    Parent.Parent.UpdateInfoPanelTypeCurrent();
                }
            }
        }

        private void TreeViewModel_SelectionChanged(object sender, EventArgs args)
        {
            // A selection change redraws the survey element and refreshes the hints, which may
            // depend on the selection.
            m_VisualizingViewModel.UpdateSurveyElement();
            Parent.Parent.UpdateHintParameters();
        }
    }
}
