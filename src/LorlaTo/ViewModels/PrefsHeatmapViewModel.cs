/*
 * Backs the heatmap preferences page. It exposes the current visualization type, gradient, raster
 * precision, data scale and hide-below-minimum options, most of them read from and written to
 * AppSettings.Default. Changing the visualization type first asks the injected callback for
 * permission, then rebuilds the editor list and raises change events for each property that
 * depends on the type. Settings changes reach the page through the AppSettings PropertyChanged
 * handler, which turns settings names into this view model's property names, so the setters that
 * write to settings raise no events themselves. Dispose detaches that handler from the shared
 * settings object.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Input;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    public class PrefsHeatmapViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Guards Dispose so the settings handler is detached at most once.
        /// </summary>
        private bool m_IsDisposed;
        private VisualizationType m_VisualizationTypeCurrent;
        /// <summary>
        /// Supplied by the owner. Returning false vetoes a visualization change and leaves the
        /// current type, the editors and all events untouched.
        /// </summary>
        private readonly Func<VisualizationType, bool> m_RequestVisualization;
        /// <summary>
        /// Built once in the constructor and kept for the view model's lifetime, unlike the
        /// per-visualization list below.
        /// </summary>
        private readonly AppParameterValueEditor m_AccessPointDetectionProximityEditor;
        /// <summary>
        /// Replaced, not mutated, whenever the visualization type changes; it starts with the
        /// editors for Rssi.
        /// </summary>
        private List<AppParameterValueEditor> m_Editors;

        #region Visualization type

        public VisualizationType VisualizationTypeCurrent
        {
            get { return m_VisualizationTypeCurrent; }
            set
            {
                // Rejects values that are not named members of the enum, such as a cast integer
                // outside its range, before anything changes.
                if (!Enum.IsDefined(typeof(VisualizationType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(VisualizationTypeCurrent));
                }

                // Equality is tested first, so assigning the current type again never calls the
                // callback; if the callback vetoes, the old type stays in place.
                if (m_VisualizationTypeCurrent != value && m_RequestVisualization(value))
                {
                    m_VisualizationTypeCurrent = value;
                    // A new list is built from the editors for the new type. A sequence returned
                    // earlier by Editors still wraps the old list until bindings read it again.
                    m_Editors = new List<AppParameterValueEditor>(
                        AppParameterValueEditors.GetParameterValueEditorsForVisualization(m_VisualizationTypeCurrent));

                    // Every property derived from the visualization type is announced here because
                    // none of them holds its own state; the data scale values are looked up per
                    // type.
                    RaisePropertyChangedEvent("VisualizationTypeCurrent");
                    RaisePropertyChangedEvent("VisualizationTypeCurrentValue");
                    RaisePropertyChangedEvent("Editors");
                    RaisePropertyChangedEvent("IsActualDataScaleOptionVisible");
                    RaisePropertyChangedEvent("IsActualDescriptionVisible");
                    RaisePropertyChangedEvent("IsHideBelowMinimumVisible");
                    RaisePropertyChangedEvent("DataScaleTypeCurrent");
                    RaisePropertyChangedEvent("DataScaleTypeCurrentValue");
                }
            }
        }

        public string VisualizationTypeCurrentValue
        {
            get { return VisualizationTypeUtils.Format(m_VisualizationTypeCurrent); }
        }

        #endregion

        #region Colors

        /// <summary>
        /// The setter raises nothing itself. The UI hears about the change when the settings
        /// handler forwards the HeatmapGradientTypeCurrent notification.
        /// </summary>
        public HeatmapGradientType HeatmapGradientTypeCurrent
        {
            get
            {
                return AppSettings.Default.HeatmapGradientTypeCurrent;
            }
            set
            {
                if (!Enum.IsDefined(typeof(HeatmapGradientType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(HeatmapGradientTypeCurrent));
                }
                AppSettings.Default.HeatmapGradientTypeCurrent = value;
            }
        }

        #endregion

        #region Editors

        public AppParameterValueEditor AccessPointDetectionProximityEditor
        {
            get { return m_AccessPointDetectionProximityEditor; }
        }

        #endregion

        #region Rendering precision

        /// <summary>
        /// Maps the power-of-two RasterStepMultiplier setting to a slider position from 0 to 4,
        /// which is its base-2 logarithm: a multiplier of 8 gives 3 and 16 gives 4.
        /// </summary>
        public double RasterScalePrecisionOptionNumber
        {
            get
            {
                // The multiplier is truncated to an int before matching, so 2.5 reads as 2 and
                // yields 1; any value outside the five cases also reads as 1.
                switch ((int)AppSettings.Default.RasterStepMultiplier)
                {
                    case 1: return 0;
                    case 2: return 1;
                    case 4: return 2;
                    case 8: return 3;
                    case 16: return 4;
                    default: return 1;
                }
            }
            set
            {
                // The slider value is truncated, so 2.7 selects case 2 and stores 4. Out-of-range
                // positions fall back to a multiplier of 2, matching the getter's default.
                switch ((int)value)
                {
                    case 0:
                        AppSettings.Default.RasterStepMultiplier = 1d;
                        break;
                    case 1:
                        AppSettings.Default.RasterStepMultiplier = 2d;
                        break;
                    case 2:
                        AppSettings.Default.RasterStepMultiplier = 4d;
                        break;
                    case 3:
                        AppSettings.Default.RasterStepMultiplier = 8d;
                        break;
                    case 4:
                        AppSettings.Default.RasterStepMultiplier = 16d;
                        break;
                    default:
                        AppSettings.Default.RasterStepMultiplier = 2d;
                        break;
                }
            }
        }

        /// <summary>
        /// Together with the maximum below, this bounds the slider to the five positions the getter
        /// and setter handle.
        /// </summary>
        public double RasterScalePrecisionOptionNumberMin
        {
            get { return 0d; }
        }

        public double RasterScalePrecisionOptionNumberMax
        {
            get { return 4d; }
        }

        #endregion

        #region Multiple editors

        public IEnumerable<AppParameterValueEditor> Editors
        {
            // Returns a read-only wrapper over the current list, so callers cannot add or remove
            // editors.
            get { return m_Editors.AsReadOnly(); }
        }

        #endregion

        #region Data scale

        public HeatmapDataScaleType DataScaleTypeCurrent
        {
            get
            {
                // The data scale is kept per visualization type, so this value follows the current
                // type rather than a single setting.
                return VisualizationTypeUtils.GetDataScaleType(m_VisualizationTypeCurrent);
            }
            set
            {
                if (!Enum.IsDefined(typeof(HeatmapDataScaleType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(DataScaleTypeCurrent));
                }
                // No event is raised here. Any refresh comes through the settings handler when it
                // reports a data-scale property name for the current type.
                VisualizationTypeUtils.SetDataScaleType(m_VisualizationTypeCurrent, value);
            }
        }

        public string DataScaleTypeCurrentValue
        {
            get
            {
                return VisualizationTypeUtils.GetDataScaleTypeCurrentValue(m_VisualizationTypeCurrent);
            }
        }

        /// <summary>
        /// Refreshed only when the visualization type changes; the settings handler does not raise
        /// it for data-scale changes.
        /// </summary>
        public bool IsActualDataScaleOptionVisible
        {
            get
            {
                return VisualizationTypeUtils.GetIsActualDataScaleOptionVisible(VisualizationTypeCurrent);
            }
        }

        public bool IsActualDescriptionVisible
        {
            get
            {
                return VisualizationTypeUtils.GetIsActualDescriptionVisible(VisualizationTypeCurrent);
            }
        }

        #endregion

        /// <summary>
        /// Writes straight to the setting; the change event comes back through the settings
        /// handler.
        /// </summary>
        public bool IsHideBelowMinimum
        {
            get
            {
                return AppSettings.Default.IsHideBelowMinimum;
            }
            set
            {
                AppSettings.Default.IsHideBelowMinimum = value;
            }
        }

        public bool IsHideBelowMinimumVisible
        {
            get
            {
                return VisualizationTypeUtils.GetIsHideBelowMinimumVisible(VisualizationTypeCurrent);
            }
        }

        /// <summary>
        /// A new command object is created on every read of this property. It passes the current
        /// visualization type to ApplyDataScaleTypeToAllVisualizations.
        /// </summary>
        public ICommand ApplyDataScaleTypeToAllVisualizationsCommand
        {
            get
            {
                return Cmd.Create(() =>
                {
                    VisualizationTypeUtils.ApplyDataScaleTypeToAllVisualizations(m_VisualizationTypeCurrent);
                }, null);
            }
        }

        /// <summary>
        /// Throws on a null callback because the visualization setter calls it on every real
        /// change.
        /// </summary>
        public PrefsHeatmapViewModel(Func<VisualizationType, bool> requestVisualization)
        {
            if (requestVisualization == null)
            {
                throw new ParameterException("requestVisualization", requestVisualization);
            }
            m_IsDisposed = false;

            // The initial type is set directly, so the callback is not consulted for Rssi.
            m_VisualizationTypeCurrent = VisualizationType.Rssi;
            m_RequestVisualization = requestVisualization;

            m_AccessPointDetectionProximityEditor = AppParameterValueEditors.GetAccessPointDetectionProximityEditor(
                Doc.Text_SurveyApDetectionProximity);

            m_Editors = new List<AppParameterValueEditor>(
                AppParameterValueEditors.GetParameterValueEditorsForVisualization(m_VisualizationTypeCurrent));

            // AppSettings.Default is a shared object, so this subscription keeps the view model
            // reachable until Dispose removes it.
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
        }

        public void Dispose()
        {
            // The flag makes repeated Dispose calls harmless.
            if (!m_IsDisposed)
            {
                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
                m_IsDisposed = true;
            }
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Notifications from any sender that is not an AppSettings instance are ignored
            // entirely.
            var settings = sender as AppSettings;
            if (settings != null)
            {
                // Runs for every settings change before the name is matched, so it also sees
                // properties this view model does not forward.
                BasePainter.SwitchToCustomDataScaleIfRangeMinMaxChanged(settings, args.PropertyName);

                // Settings names are translated into this view model's property names;
                // RasterStepMultiplier, for example, surfaces as RasterScalePrecisionOptionNumber.
                switch (args.PropertyName)
                {
                    case "HeatmapGradientTypeCurrent":
                        RaisePropertyChangedEvent("HeatmapGradientTypeCurrent");
                        break;
                    case "IsHideBelowMinimum":
                        RaisePropertyChangedEvent("IsHideBelowMinimum");
                        break;
                    case "RasterStepMultiplier":
                        RaisePropertyChangedEvent("RasterScalePrecisionOptionNumber");
                        break;
                    default:
                        // Data-scale properties exist per visualization type. A change for the
                        // type now shown refreshes the bound data scale values, and changes for
                        // other types are dropped.
                        if (VisualizationTypeUtils.IsDataScaleTypePropertyName(args.PropertyName))
                        {
                            var visualizationType = VisualizationTypeUtils.GetVisualizationTypeForDataScaleTypePropertyName(args.PropertyName);
                            if (visualizationType == m_VisualizationTypeCurrent)
                            {
                                RaisePropertyChangedEvent("DataScaleTypeCurrent");
                                RaisePropertyChangedEvent("DataScaleTypeCurrentValue");
                                RaisePropertyChangedEvent("IsActualDescriptionVisible");
                            }
                        }
                        break;
                }
            }
        }
    }
}
