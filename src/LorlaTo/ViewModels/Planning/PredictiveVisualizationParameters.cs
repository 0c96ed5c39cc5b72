/*
 * Presents the predictive heatmap display options as bindable properties, keeping no copy of the
 * values: every property reads and writes AppSettings.Default directly. The constructor hands the
 * base class a factory that builds range providers from the parent project's current zone snapshot
 * and checked access points. It then subscribes to AppSettings.PropertyChanged, and that handler
 * turns each settings change into change notifications for this object's properties, so setters
 * never raise events themselves. Changing the visualization type also rebuilds the parameter
 * editor list. Dispose must run to remove that subscription, because AppSettings.Default otherwise
 * keeps this instance reachable.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Heatmaps;
using BaseFramework.Exceptions;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    ///   Parameter group for visualization
    /// </summary>
    public class PredictiveVisualizationParameters : VisualizationParametersViewModel
    {
        /// <summary>
        /// Flag indicating the object has been disposed.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Project parent of this element
        /// </summary>
        private readonly ProjectViewModel m_Parent;
        /// <summary>
        /// Editors for the current visualization type, refilled in place so views bound through
        /// ParameterValueEditors see the changes; Dispose clears it and sets it to null.
        /// </summary>
        private ObservableCollection<AppParameterValueEditor> m_ParameterValueEditors;

        public VisualizationType VisualizationTypeCurrent
        {
            // The setter raises no notification itself; the write to AppSettings comes back
            // through AppSettings_PropertyChanged, which raises this and the dependent properties.
            get => AppSettings.Default.PredictiveVisualizationTypeCurrent;
            set
            {
                // The enum check runs before the disposed check, so an undefined value throws
                // PropertyAssignmentException even on a disposed instance.
                if (!Enum.IsDefined(typeof (VisualizationType), value))
                    throw new PropertyAssignmentException(value, nameof(VisualizationTypeCurrent));
                if (m_IsDisposed) throw new ObjectDisposedException("PredictiveVisualizationParameters");

                // Heatmap selection is reported to analytics only for non-sample projects; the
                // setting is stored in both cases.
                if (!App.PlanningProjectManagement.ProjectCurrent.IsSample)
                {
                    App.Analytics.HeatmapSelect(value);
                }

                AppSettings.Default.PredictiveVisualizationTypeCurrent = value;
            }
        }

        /// <summary>
        /// Display text for the stored type, re-announced whenever the type changes.
        /// </summary>
        public string VisualizationTypeValue => VisualizationTypeUtils.Format(AppSettings.Default.PredictiveVisualizationTypeCurrent);

        public HeatmapGradientType HeatmapGradientTypeCurrent
        {
            get => AppSettings.Default.HeatmapGradientTypeCurrent;
            set
            {
                if (!Enum.IsDefined(typeof(HeatmapGradientType), value))
                    throw new PropertyAssignmentException(value, nameof(HeatmapGradientTypeCurrent));
                if (m_IsDisposed) throw new ObjectDisposedException("PredictiveVisualizationParameters");

                AppSettings.Default.HeatmapGradientTypeCurrent = value;
            }
        }

        /// <summary>
        /// Read-only and recomputed on every get; the handler re-raises it when the visualization
        /// type, IsRasterMethodEnabled or RasterStepMultiplier changes.
        /// </summary>
        public bool RasterScalePrecisionUsed =>
            BasePainter.GetIsRasterModeEnabled(AppSettings.Default.PredictiveVisualizationTypeCurrent);

        /// <summary>
        /// Maps the power-of-two raster step multiplier to a slider index equal to its base-2
        /// logarithm: 1→0, 2→1, 4→2, 8→3, 16→4.
        /// </summary>
        public double RasterScalePrecisionOptionNumber
        {
            get
            {
                // The multiplier is truncated to int first, so a stored 4.5 matches case 4 and
                // shows index 2.
                switch ((int)AppSettings.Default.RasterStepMultiplier)
                {
                    case 1:
                        return 0;
                    case 2:
                        return 1;
                    case 4:
                        return 2;
                    case 8:
                        return 3;
                    case 16:
                        return 4;
                    default:
                        // Any other multiplier, such as 3 or 32, is shown as index 1, the same as
                        // the setter's fallback multiplier of 2.
                        return 1;
                }
            }
            set
            {
                // The slider value is truncated toward zero, so 2.7 becomes case 2 and stores
                // multiplier 4.
                switch ((int)value)
                {
                    case 0:
                        {
                            AppSettings.Default.RasterStepMultiplier = 1;
                            break;
                        }
                    case 1:
                        {
                            AppSettings.Default.RasterStepMultiplier = 2;
                            break;
                        }
                    case 2:
                        {
                            AppSettings.Default.RasterStepMultiplier = 4;
                            break;
                        }
                    case 3:
                        {
                            AppSettings.Default.RasterStepMultiplier = 8;
                            break;
                        }
                    case 4:
                        {
                            AppSettings.Default.RasterStepMultiplier = 16;
                            break;
                        }
                    default:
                        {
                            // Indexes outside 0–4, such as -1 or 5, store multiplier 2.
                            AppSettings.Default.RasterStepMultiplier = 2;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Slider bounds match the index cases handled by RasterScalePrecisionOptionNumber.
        /// </summary>
        public double RasterScalePrecisionOptionNumberMin => 0;

        public double RasterScalePrecisionOptionNumberMax => 4;

        /// <summary>
        /// Recomputed from the stored visualization type and re-raised by the handler when that
        /// type changes.
        /// </summary>
        public bool CanChangeHeatmapGradientTypeCurrent =>
            VisualizationTypeHelpers.IsVisualizationTypeForRangeVisualizationGradient(AppSettings.Default.PredictiveVisualizationTypeCurrent);

        /// <summary>
        ///   <c>True</c> - if map is visible, <c>False</c> - if it is hidden.
        /// </summary>
        public bool IsMapVisible
        {
            get => AppSettings.Default.IsMapVisible;
            set
            {
                if (m_IsDisposed) throw new ObjectDisposedException("PredictiveVisualizationParameters");
                AppSettings.Default.IsMapVisible = value;
            }
        }

        /// <summary>
        ///   <c>True</c> - if it should <c>not</c> paint values below <c>Minimum</c> value of <c>DataScaleOption</c> property<br/>
        ///   <c>False</c> - it it should paint (follows other app parameter settings)
        /// </summary>
        public bool IsHideBelowMinimum
        {
            get => AppSettings.Default.IsHideBelowMinimum;
            set
            {
                if (m_IsDisposed) throw new ObjectDisposedException("PredictiveVisualizationParameters");
                AppSettings.Default.IsHideBelowMinimum = value;
            }
        }

        /// <summary>
        /// Goes through the VisualizationTypeCurrent getter, which reads the same stored setting;
        /// re-raised when the visualization type changes.
        /// </summary>
        public bool IsHideBelowMinimumVisible => VisualizationTypeUtils.GetIsHideBelowMinimumVisible(VisualizationTypeCurrent);

        /// <summary>
        /// <c>True</c> - if walls should be drawn on the plan, <c>False</c> - if not.
        /// </summary>
        public bool IsWallsVisible
        {
            get => AppSettings.Default.IsWallsVisible;
            set
            {
                if (m_IsDisposed) throw new ObjectDisposedException("PredictiveVisualizationParameters");
                AppSettings.Default.IsWallsVisible = value;
            }
        }

        /// <summary>
        /// <c>True</c> - if the current floor should be displayed on the current plan, <c>False</c> - if not.
        /// </summary>
        public bool ShowFromCurrentLevel
        {
            get => AppSettings.Default.ShowFromCurrentLevel;
            set
            {
                if (m_IsDisposed) throw new ObjectDisposedException("PredictiveVisualizationParameters");
                AppSettings.Default.ShowFromCurrentLevel = value;
            }
        }

        /// <summary>
        /// <c>True</c> - if other floors should be displayed on the current plan, <c>False</c> - if not.
        /// </summary>
        public bool ShowFromOtherLevels
        {
            get => AppSettings.Default.ShowFromOtherLevels;
            set
            {
                if (m_IsDisposed) throw new ObjectDisposedException("PredictiveVisualizationParameters");
                AppSettings.Default.ShowFromOtherLevels = value;
            }
        }

        /// <summary>
        ///   Access point marker type
        /// </summary>
        public AccessPointMarkerType AccessPointMarkerTypeCurrent
        {
            get => AppSettings.Default.AccessPointMarkerTypeCurrent;
            set
            {
                if (!Enum.IsDefined(typeof (AccessPointMarkerType), value))
                    throw new PropertyAssignmentException(value, nameof(AccessPointMarkerTypeCurrent));
                if (m_IsDisposed) throw new ObjectDisposedException("PredictiveVisualizationParameters");
                AppSettings.Default.AccessPointMarkerTypeCurrent = value;
            }
        }

        /// <summary>
        /// <c>True</c> - if AP Marker Titles should be drawn on the plan, <c>False</c> - if not.
        /// </summary>
        public bool IsAccessPointMarkerTitleVisible
        {
            get => AppSettings.Default.IsAccessPointMarkerTitleVisible;
            set
            {
                if (m_IsDisposed) throw new ObjectDisposedException("PredictiveVisualizationParameters");
                AppSettings.Default.IsAccessPointMarkerTitleVisible = value;
            }
        }

        /// <summary>
        /// <c>True</c> - if router name should be drawn on a hover, <c>False</c> - if not.
        /// </summary>
        public bool IsRouterNameVisible
        {
            get => AppSettings.Default.IsRouterNameVisible;
            set
            {
                if (m_IsDisposed) throw new ObjectDisposedException("PredictiveVisualizationParameters");
                AppSettings.Default.IsRouterNameVisible = value;
            }
        }

        /// <summary>
        /// Creates a new read-only wrapper on every get, but each one wraps the same underlying
        /// collection, so its change events still reach the view.
        /// </summary>
        public ReadOnlyObservableCollection<AppParameterValueEditor> ParameterValueEditors => new ReadOnlyObservableCollection<AppParameterValueEditor>(m_ParameterValueEditors);

        /// <summary>
        /// Tells the base class which visualization type's data scale is being edited;
        /// AppSettings_PropertyChanged compares data-scale property names against this value.
        /// </summary>
        protected override VisualizationType DataScaleVisualizationTypeCurrent =>
            AppSettings.Default.PredictiveVisualizationTypeCurrent;

        /// <summary>
        /// The base receives a factory that takes a visualization type and calls GetActualRange
        /// with that type and the parent captured here.
        /// </summary>
        public PredictiveVisualizationParameters(ProjectViewModel parent)
            : base(AppearanceType.Planning, type => GetActualRange(parent, type))
        {
            // Validate arguments
            if (parent == null)
                throw new ParameterException(nameof(parent), parent);

            // The editor collection is created before the subscription and the first fill, because
            // a settings change arriving afterwards calls UpdateParameterValueEditors, which uses
            // it.
            m_IsDisposed = false;
            m_ParameterValueEditors = new ObservableCollection<AppParameterValueEditor>();
            m_Parent = parent;

            // Subscribe to app parameters changes
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
            // Fills the editors for the visualization type stored when the object is created.
            UpdateParameterValueEditors();
        }

        public override void Dispose()
        {
            // Unsubscribing and clearing run at most once; base.Dispose still runs on every call,
            // including repeated ones.
            if (!m_IsDisposed)
            {
                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;

                m_ParameterValueEditors.Clear();
                m_ParameterValueEditors = null;

                m_IsDisposed = true;
            }
            base.Dispose();
        }

        /// <summary>
        /// Builds a range provider for the given type from the parent's current zone snapshot and
        /// the access points that are checked at call time.
        /// </summary>
        private static Func<(double Min, double Max)?> GetActualRange(ProjectViewModel parent, VisualizationType type)
        {
            // Each step of this chain can be null; a missing parent, zone, snapshot or prototype
            // returns null, as does a missing access point list.
            var snapshot = parent?.ZoneCurrent?.SnapshotCurrent?.Prototype;
            if (snapshot == null || parent.AccessPointListViewModel == null)
                return null!;
            // ToList takes a snapshot here, so a raster delegate created below uses the access
            // points checked when it was built, not when it runs.
            var accessPoints = parent.AccessPointListViewModel.GetCheckedAccessPointGroupElements()
                .Select(o => o.Prototype).ToList();
            // In raster mode the range is computed lazily from the snapshot's heatmap data grids;
            // if the snapshot has no grids, null is returned.
            if (BasePainter.GetIsRasterModeEnabled(type))
                return snapshot.HeatmapDataGrids is { } heatmapDataGrids
                    ? () => Painter.GetActualRasterValueRange(heatmapDataGrids, type, accessPoints)
                    : null!;
            // Outside raster mode the provider comes from the snapshot weights, filtered to the
            // BSSIDs of the checked access points.
            return BasePainter.GetActualRangeFromWeights(snapshot.Weights, accessPoints.Select(o => o.Bssid), type);
        }

        /// <summary>
        /// Clears and refills the existing collection rather than replacing it, so wrappers already
        /// handed out by ParameterValueEditors stay valid.
        /// </summary>
        private void UpdateParameterValueEditors()
        {
            m_ParameterValueEditors.Clear();
            foreach (var valueEditor in AppParameterValueEditors.GetParameterValueEditorsForVisualization(AppSettings.Default.PredictiveVisualizationTypeCurrent))
            {
                m_ParameterValueEditors.Add(valueEditor);
            }
        }

        /// <summary>
        ///   Subscribe to app parameters changes
        /// </summary>
        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // A sender that is not AppSettings is ignored entirely.
            var appSettings = sender as AppSettings;
            if (appSettings != null)
            {
                // Runs before the name switch for every settings change, so a custom data scale
                // switch happens before any notifications below are raised.
                BasePainter.SwitchToCustomDataScaleIfRangeMinMaxChanged(appSettings, args.PropertyName);

                switch (args.PropertyName)
                {
                    // A visualization type change affects the editor list, the formatted value,
                    // the gradient and raster availability, the hide-below-minimum option and the
                    // data scale for the new type, so all of them are refreshed here.
                    case nameof(AppSettings.PredictiveVisualizationTypeCurrent):
                        UpdateParameterValueEditors();
                        RaisePropertyChangedEvent(nameof(VisualizationTypeCurrent));
                        RaisePropertyChangedEvent(nameof(VisualizationTypeValue));
                        RaisePropertyChangedEvent(nameof(CanChangeHeatmapGradientTypeCurrent));
                        RaisePropertyChangedEvent(nameof(RasterScalePrecisionUsed));
                        RaisePropertyChangedEvent(nameof(IsActualDataScaleOptionVisible));
                        RaisePropertyChangedEvent(nameof(IsActualDescriptionVisible));
                        RaisePropertyChangedEvent(nameof(IsHideBelowMinimumVisible));
                        RaisePropertyChangedEvent(nameof(DataScaleTypeCurrent));
                        RaisePropertyChangedEvent(nameof(DataScaleTypeCurrentValue));
                        break;
                    case nameof(AppSettings.HeatmapGradientTypeCurrent):
                        RaisePropertyChangedEvent(nameof(HeatmapGradientTypeCurrent));
                        break;
                    case nameof(AppSettings.IsMapVisible):
                        RaisePropertyChangedEvent(nameof(IsMapVisible));
                        break;
                    case nameof(AppSettings.IsHideBelowMinimum):
                        RaisePropertyChangedEvent(nameof(IsHideBelowMinimum));
                        break;
                    case nameof(AppSettings.IsWallsVisible):
                        RaisePropertyChangedEvent(nameof(IsWallsVisible));
                        break;
                    case nameof(AppSettings.AccessPointMarkerTypeCurrent):
                        RaisePropertyChangedEvent(nameof(AccessPointMarkerTypeCurrent));
                        break;
                    case nameof(AppSettings.IsAccessPointMarkerTitleVisible):
                        RaisePropertyChangedEvent(nameof(IsAccessPointMarkerTitleVisible));
                        break;
                    case nameof(AppSettings.IsRouterNameVisible):
                        RaisePropertyChangedEvent(nameof(IsRouterNameVisible));
                        break;
                    case nameof(AppSettings.ShowFromOtherLevels):
                        RaisePropertyChangedEvent(nameof(ShowFromOtherLevels));
                        break;
                    case nameof(AppSettings.ShowFromCurrentLevel):
                        RaisePropertyChangedEvent(nameof(ShowFromCurrentLevel));
                        break;
                    // These raster settings affect whether raster precision applies; a multiplier
                    // change also moves the precision slider.
                    case nameof(AppSettings.IsRasterMethodEnabled):
                        RaisePropertyChangedEvent(nameof(RasterScalePrecisionUsed));
                        break;
                    case nameof(AppSettings.RasterStepMultiplier):
                        RaisePropertyChangedEvent(nameof(RasterScalePrecisionUsed));
                        RaisePropertyChangedEvent(nameof(RasterScalePrecisionOptionNumber));
                        break;
                }

                // A data-scale setting exists per visualization type; only a change to the one for
                // the type currently in use needs to be re-announced, so changes for other types
                // are ignored.
                if (VisualizationTypeUtils.IsDataScaleTypePropertyName(args.PropertyName))
                {
                    var visualizationType = VisualizationTypeUtils.GetVisualizationTypeForDataScaleTypePropertyName(args.PropertyName);
                    if (visualizationType == DataScaleVisualizationTypeCurrent)
                    {
                        RaisePropertyChangedEvent(nameof(DataScaleTypeCurrent));
                        RaisePropertyChangedEvent(nameof(DataScaleTypeCurrentValue));
                        RaisePropertyChangedEvent(nameof(IsActualDescriptionVisible));
                    }
                }
            }
        }
    }
}
