/*
 * Keeps a map legend's bindable state in step with the predictive visualization settings in
 * AppSettings.Default. The constructor subscribes to the settings' PropertyChanged event and runs
 * UpdateParameters for the current visualization type. Later setting changes come in through
 * AppSettings_PropertyChanged, which either reruns UpdateParameters or updates only Begin, End or
 * the gradient. Throughput and SignalToInterferenceRatio get a Begin..End range and a gradient
 * color picker and show as continuous; AccessPointQuantity, Band, Phy, Troubleshooting and Poe get
 * fixed-width segments built from BasePainter sectors and show as segmented. The Current setter
 * places a marker value on that range. Dispose unhooks the settings event and clears the segments,
 * after which most getters throw ObjectDisposedException.
 */
using LorlaTo.Core.Data;
using LorlaTo.Core.Heatmaps.Painter.Painters;
using LorlaTo.Core.Heatmaps.Render;
using BaseFramework.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Legend view model for the Predictive Map visualization.
    /// </summary>
    public class PredictiveMapLegendViewModel : ViewModel, IDisposable
    {
        #region Predictive Properties

        /// <summary>
        /// Set once by Dispose and never reset; the getters that check it throw
        /// ObjectDisposedException from then on.
        /// </summary>
        private bool m_IsDisposed;

        private bool m_IsContinuous;

        /// <summary>
        /// Stays null until a Throughput or SignalToInterferenceRatio type runs
        /// UpdateGradientColorPicker. GradientBrush and CurrentValueColor both test it for null.
        /// </summary>
        private GradientColorPicker m_GradientColorPicker;

        private double m_Begin;

        private string m_BeginValue;

        private double m_End;

        private string m_EndValue;

        /// <summary>
        /// Null means no marker: the Current setter then hides the pointer and the value text and
        /// resets the color to black.
        /// </summary>
        private double? m_Current;

        private bool m_IsCurrentVisible;

        private string m_CurrentValue;

        private Color m_CurrentValueColor;

        private bool m_IsCurrentValueVisible;

        private bool m_IsSegmented;

        /// <summary>
        /// Only UpdateLegendSectors and Dispose change this collection. Switching to a continuous
        /// type does not clear it; only IsSegmented changes.
        /// </summary>
        private readonly ObservableCollection<PredictiveMapLegendSegmentViewModel> m_Segments;

        /// <summary>
        /// Gets the value indicating whether the legend should be continuous (light and shadow).
        /// </summary>
        public bool IsContinuous
        {
            get
            {
                // Same disposed guard as in the other getters. IsCurrentVisible and GradientBrush
                // do not have it.
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_IsContinuous;
            }
            private set
            {
                // Notifies only on a real change, so repeated assignments from UpdateParameters
                // with the same value raise no event.
                if (m_IsContinuous != value)
                {
                    m_IsContinuous = value;
                    RaisePropertyChangedEvent(nameof(IsContinuous));
                }
            }
        }

        /// <summary>
        /// Gets the legend gradient.
        /// </summary>
        public LinearGradientBrush GradientBrush
        {
            // Asks the picker for a brush on every read and yields null while no picker exists.
            // Bindings see a new brush only because UpdateGradientColorPicker raises the
            // GradientBrush change.
            get { return m_GradientColorPicker?.GetLinearGradientBrush(); }
        }

        /// <summary>
        /// Gets the legend beginning.
        /// </summary>
        public double Begin
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_Begin;
            }
            private set
            {
                // BeginValue is reformatted only when the number changes. This is why
                // UpdateParameters formats the text itself after a type switch.
                if (m_Begin != value)
                {
                    m_Begin = value;
                    RaisePropertyChangedEvent(nameof(Begin));

                    // Formats with the type stored in the settings at this moment, not with a type
                    // passed in, so the text follows whatever type AppSettings holds when Begin
                    // changes.
                    BeginValue = AccessPointParameters.GetFormattedParameterValue(
                        type: AppSettings.Default.PredictiveVisualizationTypeCurrent.GetParameterType(),
                        value: m_Begin,
                        applyPrecision: true);
                }
            }
        }

        /// <summary>
        /// Gets the legend beginning text.
        /// </summary>
        public string BeginValue
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_BeginValue;
            }
            private set
            {
                if (m_BeginValue != value)
                {
                    m_BeginValue = value;
                    RaisePropertyChangedEvent(nameof(BeginValue));
                }
            }
        }

        /// <summary>
        /// Gets the legend ending.
        /// </summary>
        public double End
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_End;
            }
            private set
            {
                if (m_End != value)
                {
                    m_End = value;
                    RaisePropertyChangedEvent(nameof(End));

                    EndValue = AccessPointParameters.GetFormattedParameterValue(
                        type: AppSettings.Default.PredictiveVisualizationTypeCurrent.GetParameterType(),
                        value: m_End,
                        applyPrecision: true);
                }
            }
        }

        /// <summary>
        /// Gets the legend ending text.
        /// </summary>
        public string EndValue
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_EndValue;
            }
            private set
            {
                if (m_EndValue != value)
                {
                    m_EndValue = value;
                    RaisePropertyChangedEvent(nameof(EndValue));
                }
            }
        }

        /// <summary>
        /// Gets or sets the legend current value.
        /// </summary>
        public double? Current
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_Current;
            }
            set
            {
                // The setter has its own guard as well, so a disposed legend rejects new marker
                // values and does not only block reads.
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                // Nullable comparison: null to null and equal numbers do nothing, so the
                // visibility flags, text and color are only recomputed when the marker really
                // moves or appears or disappears.
                if (m_Current != value)
                {
                    m_Current = value;
                    RaisePropertyChangedEvent(nameof(Current));

                    if (m_Current.HasValue)
                    {
                        // Read once here so the text uses the settings' current type. The color
                        // below instead depends on m_Begin, m_End and the picker as they stand at
                        // this call.
                        AccessPointParameterType parameterType = AppSettings.Default.PredictiveVisualizationTypeCurrent.GetParameterType();

                        // The pointer and the value label are switched on together whenever a
                        // value is present, even in segmented types where no picker gives a color.
                        IsCurrentVisible = true;
                        CurrentValue = AccessPointParameters.GetFormattedParameterValue(
                            type: parameterType,
                            value: m_Current.Value,
                            applyPrecision: true);

                        // Maps Current into the fraction 0..1 of the Begin..End range, clamped at
                        // both ends. Example: Begin -90, End -30, Current -45 gives 45 / 60 =
                        // 0.75. m_GradientColorPicker is assigned only for Throughput and
                        // SignalToInterferenceRatio; in other modes the colour stays black.
                        CurrentValueColor = m_GradientColorPicker != null ? m_GradientColorPicker.GetColorForPercentage(Math.Max(0.0,
                            Math.Min((m_Current.Value - m_Begin) / (m_End - m_Begin), 1.0))) : Colors.Black;
                        IsCurrentValueVisible = true;
                    }
                    else
                    {
                        // Resets all four marker outputs together, so a later non-null Current
                        // starts from the hidden, empty, black state.
                        IsCurrentVisible = false;
                        CurrentValue = string.Empty;
                        CurrentValueColor = Colors.Black;
                        IsCurrentValueVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the value that indicates whether the pointer is visible.
        /// </summary>
        public bool IsCurrentVisible
        {
            // Unlike most getters here, this one does not check m_IsDisposed.
            get { return m_IsCurrentVisible; }
            private set
            {
                if (m_IsCurrentVisible != value)
                {
                    m_IsCurrentVisible = value;
                    RaisePropertyChangedEvent(nameof(IsCurrentVisible));
                }
            }
        }

        /// <summary>
        /// Gets the legend current value text.
        /// </summary>
        public string CurrentValue
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_CurrentValue;
            }
            private set
            {
                if (m_CurrentValue != value)
                {
                    m_CurrentValue = value;
                    RaisePropertyChangedEvent(nameof(CurrentValue));
                }
            }
        }

        /// <summary>
        /// Gets the legend current value marker color for current visualization.
        /// </summary>
        public Color CurrentValueColor
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_CurrentValueColor;
            }
            private set
            {
                if (m_CurrentValueColor != value)
                {
                    m_CurrentValueColor = value;
                    RaisePropertyChangedEvent(nameof(CurrentValueColor));
                }
            }
        }

        /// <summary>
        /// Gets the legend current value visible.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">Thrown when object has been disposed.</exception>
        public bool IsCurrentValueVisible
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_IsCurrentValueVisible;
            }
            private set
            {
                if (m_IsCurrentValueVisible != value)
                {
                    m_IsCurrentValueVisible = value;
                    RaisePropertyChangedEvent(nameof(IsCurrentValueVisible));
                }
            }
        }

        /// <summary>
        /// Gets the value indicating whether the legend should be segmented (trouble shooting).
        /// </summary>
        public bool IsSegmented
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_IsSegmented;
            }
            private set
            {
                if (m_IsSegmented != value)
                {
                    m_IsSegmented = value;
                    RaisePropertyChangedEvent(nameof(IsSegmented));
                }
            }
        }

        /// <summary>
        /// Gets the legend segments collections
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyObservableCollection<PredictiveMapLegendSegmentViewModel> Segments
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                // Wraps the same m_Segments in a new read-only wrapper on each read. Later adds
                // and clears in m_Segments still show through any wrapper already handed out.
                return new System.Collections.ObjectModel.ReadOnlyObservableCollection<PredictiveMapLegendSegmentViewModel>(m_Segments);
            }
        }

        #endregion //Predictive Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveMapLegendViewModel"/> class.
        /// </summary>
        public PredictiveMapLegendViewModel()
        {
            m_IsDisposed = false;

            m_IsContinuous = false;

            m_GradientColorPicker = null;

            // Extreme sentinels are written straight to the fields, so no change event fires and
            // the text stays empty until UpdateParameters formats it. A segmented type later
            // assigns the same sentinels, which the Begin and End setters treat as no change.
            m_Begin = double.MinValue;
            m_BeginValue = string.Empty;

            m_End = double.MaxValue;
            m_EndValue = string.Empty;

            m_Current = null;
            m_CurrentValue = string.Empty;
            m_CurrentValueColor = Colors.Black;
            m_IsCurrentValueVisible = false;

            m_IsSegmented = false;
            m_Segments = new ObservableCollection<PredictiveMapLegendSegmentViewModel>();

            // Subscribed before the first UpdateParameters so that any later settings change
            // reaches the legend. Dispose must remove this handler, because the handler itself
            // keeps this object referenced.
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
            // Sets the initial range, text, gradient or segments and layout flags for whatever
            // type is current when the legend is created.
            UpdateParameters(AppSettings.Default.PredictiveVisualizationTypeCurrent);
        }

        #endregion //Constructor

        #region IDisposable

        /// <summary>
        /// Disposes the predictive map legend view model.
        /// </summary>
        public void Dispose()
        {
            // The flag makes a second Dispose call do nothing.
            if (!m_IsDisposed)
            {
                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;

                // Clearing raises CollectionChanged, so bound segment lists empty out before the
                // getters start throwing.
                m_Segments.Clear();

                m_IsDisposed = true;
            }
        }

        #endregion //IDisposable

        #region Methods

        /// <summary>
        /// Runs in three passes: set the range, format the range text, then build the gradient or
        /// segments and set the layout flags. The passes are separate, so the text is formatted
        /// with the new type even when Begin and End keep their values.
        /// </summary>
        private void UpdateParameters(VisualizationType type)
        {
            switch (type)
            {
                case VisualizationType.Throughput:
                {
                    // Throughput takes its range from the RSSI heatmap limits, not from a
                    // throughput-specific setting.
                    Begin = AppSettings.Default.HeatmapRssiMin;
                    End = AppSettings.Default.HeatmapRssiMax;
                    break;
                }
                case VisualizationType.SignalToInterferenceRatio:
                {
                    Begin = AppSettings.Default.HeatmapSirMin;
                    End = AppSettings.Default.HeatmapSirMax;
                    break;
                }
                case VisualizationType.AccessPointQuantity:
                case VisualizationType.Band:
                case VisualizationType.Phy:
                case VisualizationType.Troubleshooting:
                case VisualizationType.Poe:
                {
                    // These types have no numeric range; the sentinels span all doubles.
                    Begin = double.MinValue;
                    End = double.MaxValue;
                    break;
                }
                // PhysicalDataRate and ChannelWidth leave Begin, End, the segments, the picker and
                // both layout flags exactly as the previous type left them.
                case VisualizationType.PhysicalDataRate:
                case VisualizationType.ChannelWidth:
                {
                    break;
                }
            }

            // Needed because the Begin and End setters reformat only on a value change. Example:
            // going from Band to Phy keeps Begin at double.MinValue, so only this call formats
            // that number with the new type.
            BeginValue = AccessPointParameters.GetFormattedParameterValue(
                type: type.GetParameterType(),
                value: m_Begin,
                applyPrecision: true);

            EndValue = AccessPointParameters.GetFormattedParameterValue(
                type: type.GetParameterType(),
                value: m_End,
                applyPrecision: true);

            // Throughput and SignalToInterferenceRatio share one picker built from the gradient
            // setting; the segment widths are 30 for AccessPointQuantity and Phy and 60 for Band,
            // Troubleshooting and Poe.
            switch (type)
            {
                case VisualizationType.Throughput:
                case VisualizationType.SignalToInterferenceRatio:
                {
                    UpdateGradientColorPicker();
                    break;
                }
                case VisualizationType.AccessPointQuantity:
                {
                    UpdateLegendSectors(BasePainter.GetAccessPointQuantityLegendSectors(), 30.0);
                    break;
                }
                case VisualizationType.Band:
                {
                    UpdateLegendSectors(BasePainter.GetBandLegendSectors(), 60.0);
                    break;
                }
                case VisualizationType.Phy:
                {
                    UpdateLegendSectors(BasePainter.GetPhyLegendSectors(), 30.0);
                    break;
                }
                case VisualizationType.Troubleshooting:
                case VisualizationType.Poe:
                {
                    UpdateLegendSectors(BasePainter.GetTroubleshootingLegendSectors(), 60.0);
                    break;
                }
                case VisualizationType.PhysicalDataRate:
                case VisualizationType.ChannelWidth:
                {
                    break;
                }
            }

            // Each branch clears the old flag before setting the new one. Starting from the
            // false/false state set up in the constructor, listeners therefore never see
            // IsContinuous and IsSegmented both true.
            switch (type)
            {
                case VisualizationType.Throughput:
                case VisualizationType.SignalToInterferenceRatio:
                {
                    IsSegmented = false;
                    IsContinuous = true;
                    break;
                }
                case VisualizationType.AccessPointQuantity:
                case VisualizationType.Band:
                case VisualizationType.Phy:
                case VisualizationType.Troubleshooting:
                case VisualizationType.Poe:
                {
                    IsContinuous = false;
                    IsSegmented = true;
                    break;
                }
                case VisualizationType.PhysicalDataRate:
                case VisualizationType.ChannelWidth:
                {
                    break;
                }
            }
        }

        private void UpdateGradientColorPicker()
        {
            // The picker depends only on the gradient type setting, not on Begin or End. The range
            // is applied later, when Current maps a value to a 0..1 fraction.
            m_GradientColorPicker = BasePainter.GetHeatmapGradientColorPicker(AppSettings.Default.HeatmapGradientTypeCurrent, false);
            // GradientBrush has no backing field, so this explicit notification is the only signal
            // to bindings that the brush has changed.
            RaisePropertyChangedEvent(nameof(GradientBrush));
        }

        /// <summary>
        /// Replaces the segment list, not merging it: the list is cleared, then one segment is
        /// added for each sector in array order, all with the same width and without highlighting.
        /// An empty array leaves no segments.
        /// </summary>
        private void UpdateLegendSectors(BasePainter.LegendSectorParameters[] sectors, double width)
        {
            m_Segments.Clear();
            foreach (BasePainter.LegendSectorParameters sector in sectors)
            {
                m_Segments.Add(new PredictiveMapLegendSegmentViewModel(background: sector.Color, width: width, text: sector.Text, tag: sector.Tag));
            }
        }

        #endregion //Methods

        #region Event Handlers

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // The pattern check ignores events whose sender is not an AppSettings. The handler
            // then reads values from that sender, not from AppSettings.Default.
            if (sender is AppSettings settings)
            {
                switch (args.PropertyName)
                {
                    // A type change rebuilds everything through UpdateParameters; the other cases
                    // only patch a single part of the legend.
                    case nameof(AppSettings.PredictiveVisualizationTypeCurrent):
                    {
                        UpdateParameters(settings.PredictiveVisualizationTypeCurrent);
                        break;
                    }
                    // The range limits apply only while their own type is active. Example: a new
                    // HeatmapRssiMin under SignalToInterferenceRatio changes nothing here;
                    // UpdateParameters reads it on the next switch to Throughput. Begin and End
                    // updated this way do not recompute CurrentValueColor, which changes only when
                    // Current is assigned.
                    case nameof(AppSettings.HeatmapRssiMin):
                    {
                        if (settings.PredictiveVisualizationTypeCurrent == VisualizationType.Throughput)
                        {
                            Begin = settings.HeatmapRssiMin;
                        }
                        break;
                    }
                    case nameof(AppSettings.HeatmapRssiMax):
                    {
                        if (settings.PredictiveVisualizationTypeCurrent == VisualizationType.Throughput)
                        {
                            End = settings.HeatmapRssiMax;
                        }
                        break;
                    }
                    case nameof(AppSettings.HeatmapSirMin):
                    {
                        if (settings.PredictiveVisualizationTypeCurrent == VisualizationType.SignalToInterferenceRatio)
                        {
                            Begin = settings.HeatmapSirMin;
                        }
                        break;
                    }
                    case nameof(AppSettings.HeatmapSirMax):
                    {
                        if (settings.PredictiveVisualizationTypeCurrent == VisualizationType.SignalToInterferenceRatio)
                        {
                            End = settings.HeatmapSirMax;
                        }
                        break;
                    }
                    // The picker is rebuilt only for types where the
                    // IsVisualizationTypeForRangeVisualizationGradient test is true; for other
                    // types the old picker stays in place until UpdateParameters replaces it.
                    case nameof(AppSettings.HeatmapGradientTypeCurrent):
                    {
                        if (settings.PredictiveVisualizationTypeCurrent.IsVisualizationTypeForRangeVisualizationGradient())
                        {
                            UpdateGradientColorPicker();
                        }
                        break;
                    }
                }
            }
        }

        #endregion //Event Handlers
    }
}
