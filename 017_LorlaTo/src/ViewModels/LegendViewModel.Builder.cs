/*
 * Builds the heatmap legend for either the survey or the predictive appearance from the shared
 * AppSettings.Default. A range-gradient visualization gets a continuous legend: a gradient brush,
 * formatted begin and end labels, and an optional marker for a current value. Discrete
 * visualizations get a list of colored segments instead. The constructor subscribes to settings
 * changes and runs the four update steps. The handler re-runs all four steps when this
 * appearance's visualization type changes, only the gradient step when the gradient type changes,
 * and only the range step when the min or max of the shown type changes. Dispose detaches from the
 * long-lived settings object, and until then the settings keep this instance alive.
 */
using System;
using System.Windows.Media;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data;
using LorlaTo.Core.Heatmaps.Render;

namespace LorlaTo.ViewModels
{
    public class LegendViewModel : ViewModel, IDisposable
    {
        private bool m_IsDisposed;
        /// <summary>
        /// Fixed at construction. The constructor accepts only Survey or Predictive.
        /// </summary>
        private readonly AppearanceType m_Appearance;

        private bool m_IsContinuous;
        /// <summary>
        /// Null whenever the current visualization is not a range gradient. Both GradientBrush and
        /// the current value's color depend on it.
        /// </summary>
        private GradientColorPicker m_GradientColorPicker;
        private LinearGradientBrush m_GradientBrush;
        /// <summary>
        /// Double.MinValue and Double.MaxValue in Begin and End mean the range is unbounded, which
        /// is what discrete visualization types get.
        /// </summary>
        private double m_Begin;
        private string m_BeginValue;
        private double m_End;
        private string m_EndValue;
        private double? m_Current;
        private string m_CurrentValue;
        private bool m_IsCurrentValueVisible;
        private Color m_CurrentValueColor;
        private readonly System.Collections.ObjectModel.ObservableCollection<LegendSegmentViewModel> m_Segments;

        public AppearanceType Appearance
        {
            get
            {
                return m_Appearance;
            }
        }

        public bool IsContinuous
        {
            get
            {
                return m_IsContinuous;
            }
            protected set
            {
                if (m_IsContinuous != value)
                {
                    m_IsContinuous = value;
                    RaisePropertyChangedEvent("IsContinuous");
                }
            }
        }

        public LinearGradientBrush GradientBrush
        {
            get
            {
                return m_GradientBrush;
            }
            // Compared by reference, so a different brush instance raises change notification even
            // if its colors match.
            protected set
            {
                if (!ReferenceEquals(m_GradientBrush, value))
                {
                    m_GradientBrush = value;
                    RaisePropertyChangedEvent("GradientBrush");
                }
            }
        }

        public double Begin
        {
            get
            {
                return m_Begin;
            }
            private set
            {
                if (m_Begin != value)
                {
                    m_Begin = value;
                    RaisePropertyChangedEvent("Begin");
                }
            }
        }

        public string BeginValue
        {
            get
            {
                return m_BeginValue;
            }
            private set
            {
                if (!String.Equals(m_BeginValue, value, StringComparison.Ordinal))
                {
                    m_BeginValue = value;
                    RaisePropertyChangedEvent("BeginValue");
                }
            }
        }

        public double End
        {
            get
            {
                return m_End;
            }
            private set
            {
                if (m_End != value)
                {
                    m_End = value;
                    RaisePropertyChangedEvent("End");
                }
            }
        }

        public string EndValue
        {
            get
            {
                return m_EndValue;
            }
            private set
            {
                if (!String.Equals(m_EndValue, value, StringComparison.Ordinal))
                {
                    m_EndValue = value;
                    RaisePropertyChangedEvent("EndValue");
                }
            }
        }

        public double? Current
        {
            get
            {
                return m_Current;
            }
            // Setting null hides the marker and resets its text and color.
            set
            {
                if (m_Current != value)
                {
                    m_Current = value;
                    RaisePropertyChangedEvent("Current");
                    // UpdateGradientColorPicker only creates a gradient picker for range
                    // visualizations; on a segment-based type the color stays black.
                    if (m_Current.HasValue)
                    {
                        CurrentValue = Core.Data.AccessPointParameters.GetFormattedParameterValue(VisualizationTypeHelpers.GetParameterType(GetVisualizationTypeCurrent(AppSettings.Default, m_Appearance)), m_Current.Value, true);
                        IsCurrentValueVisible = true;
                        // The value is placed on the gradient as a fraction of Begin to End,
                        // clamped to 0 to 1. For example, with Begin -90 and End -30, a value of
                        // -60 gives (-60 + 90) / 60 = 0.5. A value of -20 gives about 1.17, which
                        // is clamped to 1.0.
                        CurrentValueColor = m_GradientColorPicker != null ? m_GradientColorPicker.GetColorForPercentage(Math.Max(0.0, Math.Min((m_Current.Value - m_Begin) / (m_End - m_Begin), 1.0))) : Colors.Black;
                    }
                    else
                    {
                        CurrentValue = String.Empty;
                        IsCurrentValueVisible = false;
                        CurrentValueColor = Colors.Black;
                    }
                }
            }
        }

        public string CurrentValue
        {
            get
            {
                return m_CurrentValue;
            }
            private set
            {
                if (!String.Equals(m_CurrentValue, value, StringComparison.Ordinal))
                {
                    m_CurrentValue = value;
                    RaisePropertyChangedEvent("CurrentValue");
                }
            }
        }

        public bool IsCurrentValueVisible
        {
            get
            {
                return m_IsCurrentValueVisible;
            }
            private set
            {
                if (m_IsCurrentValueVisible != value)
                {
                    m_IsCurrentValueVisible = value;
                    RaisePropertyChangedEvent("IsCurrentValueVisible");
                }
            }
        }

        public Color CurrentValueColor
        {
            get
            {
                return m_CurrentValueColor;
            }
            private set
            {
                if (m_CurrentValueColor != value)
                {
                    m_CurrentValueColor = value;
                    RaisePropertyChangedEvent("CurrentValueColor");
                }
            }
        }

        /// <summary>
        /// Each read wraps the same underlying collection, so Clear and Add calls in
        /// UpdateLegendSectors show through any wrapper already handed out.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyObservableCollection<LegendSegmentViewModel> Segments
        {
            get
            {
                return new System.Collections.ObjectModel.ReadOnlyObservableCollection<LegendSegmentViewModel>(m_Segments);
            }
        }

        public LegendViewModel(AppearanceType appearance)
        {
            // Rejects any appearance other than Survey and Predictive. GetVisualizationTypeCurrent
            // relies on this check.
            if ((appearance != AppearanceType.Survey) && (appearance != AppearanceType.Predictive))
            {
                throw new BaseFramework.Core.Exceptions.ParameterException("appearance", appearance);
            }

            m_IsDisposed = false;
            m_Appearance = appearance;

            m_IsContinuous = false;
            m_GradientColorPicker = null;
            m_GradientBrush = null;
            m_Begin = Double.MinValue;
            m_BeginValue = String.Empty;
            m_End = Double.MaxValue;
            m_EndValue = String.Empty;
            m_Current = null;
            m_CurrentValue = String.Empty;
            m_IsCurrentValueVisible = false;
            m_CurrentValueColor = Colors.Black;
            m_Segments = new System.Collections.ObjectModel.ObservableCollection<LegendSegmentViewModel>();

            // Subscribes before the initial updates. The handler is removed only in Dispose.
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;

            // Runs the same four steps, in the same order, as the handler does when this
            // appearance's visualization type changes.
            var visualizationType = GetVisualizationTypeCurrent(AppSettings.Default, m_Appearance);
            UpdateIsContinuous(visualizationType);
            UpdateBeginEnd(AppSettings.Default, visualizationType);
            UpdateGradientColorPicker(AppSettings.Default, visualizationType);
            UpdateLegendSectors(visualizationType);
        }

        /// <summary>
        /// Idempotent. It removes the subscription to the shared settings and empties the segment
        /// list.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
                m_Segments.Clear();
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Picks the survey or predictive visualization type from the given settings. Throws on
        /// null settings or on any other appearance.
        /// </summary>
        private static VisualizationType GetVisualizationTypeCurrent(AppSettings settings, AppearanceType appearance)
        {
            if (settings == null)
            {
                throw new BaseFramework.Core.Exceptions.ParameterException("settings", settings);
            }

            VisualizationType visualizationType;
            switch (appearance)
            {
                case AppearanceType.Survey:
                    visualizationType = settings.SurveyVisualizationTypeCurrent;
                    break;
                case AppearanceType.Predictive:
                    visualizationType = settings.PredictiveVisualizationTypeCurrent;
                    break;
                default:
                    throw new BaseFramework.Core.Exceptions.ParameterException("appearance", appearance);
            }

            return visualizationType;
        }

        private void UpdateIsContinuous(VisualizationType type)
        {
            // Continuous exactly when the type uses a range gradient, the same test
            // UpdateGradientColorPicker uses.
            IsContinuous = VisualizationTypeHelpers.IsVisualizationTypeForRangeVisualizationGradient(type);
        }

        private void UpdateBeginEnd(AppSettings settings, VisualizationType type)
        {
            // Each measured type reads its own min and max pair from settings. Discrete types
            // reset the range to the full double range. Types not listed keep the previous Begin
            // and End.
            switch (type)
            {
                case VisualizationType.Rssi:
                    Begin = settings.HeatmapRssiMin;
                    End = settings.HeatmapRssiMax;
                    break;
                case VisualizationType.Noise:
                    Begin = settings.HeatmapNoiseMin;
                    End = settings.HeatmapNoiseMax;
                    break;
                case VisualizationType.Snr:
                    Begin = settings.HeatmapSnrMin;
                    End = settings.HeatmapSnrMax;
                    break;
                case VisualizationType.Sir:
                    Begin = settings.HeatmapSirMin;
                    End = settings.HeatmapSirMax;
                    break;
                case VisualizationType.SecondaryRssi:
                    Begin = settings.HeatmapSecondaryRssiMin;
                    End = settings.HeatmapSecondaryRssiMax;
                    break;
                case VisualizationType.Download:
                    Begin = settings.HeatmapDownloadMin;
                    End = settings.HeatmapDownloadMax;
                    break;
                case VisualizationType.Upload:
                    Begin = settings.HeatmapUploadMin;
                    End = settings.HeatmapUploadMax;
                    break;
                case VisualizationType.Transmit:
                    Begin = settings.HeatmapTransmitMin;
                    End = settings.HeatmapTransmitMax;
                    break;
                case VisualizationType.IperfTcpDownload:
                    Begin = settings.HeatmapIperfTcpDownloadMin;
                    End = settings.HeatmapIperfTcpDownloadMax;
                    break;
                case VisualizationType.IperfTcpUpload:
                    Begin = settings.HeatmapIperfTcpUploadMin;
                    End = settings.HeatmapIperfTcpUploadMax;
                    break;
                case VisualizationType.IperfUdpDownload:
                    Begin = settings.HeatmapIperfUdpDownloadMin;
                    End = settings.HeatmapIperfUdpDownloadMax;
                    break;
                case VisualizationType.IperfUdpUpload:
                    Begin = settings.HeatmapIperfUdpUploadMin;
                    End = settings.HeatmapIperfUdpUploadMax;
                    break;
                case VisualizationType.IperfUdpJitter:
                    Begin = settings.HeatmapIperfUdpJitterMin;
                    End = settings.HeatmapIperfUdpJitterMax;
                    break;
                case VisualizationType.AccessPointQuantity:
                case VisualizationType.Band:
                case VisualizationType.Phy:
                case VisualizationType.TroubleshootingMisassignedAccessPoints:
                case VisualizationType.TroubleshootingProbableHiddenAccessPoints:
                case VisualizationType.TroubleshootingOverlappingChannels:
                case VisualizationType.TroubleshootingDhcpSetup:
                case VisualizationType.TroubleshootingMtuSettings:
                case VisualizationType.TroubleshootingIpAddressConflicts:
                case VisualizationType.TroubleshootingMisconfiguredPriority:
                    Begin = Double.MinValue;
                    End = Double.MaxValue;
                    break;
                default:
                    // n/a
                    break;
            }
            // Both labels are formatted with the parameter type of the visualization read again
            // from AppSettings.Default. They are recomputed even when Begin and End did not
            // change.
            BeginValue = Core.Data.AccessPointParameters.GetFormattedParameterValue(VisualizationTypeHelpers.GetParameterType(GetVisualizationTypeCurrent(AppSettings.Default, m_Appearance)), m_Begin, true);
            EndValue = Core.Data.AccessPointParameters.GetFormattedParameterValue(VisualizationTypeHelpers.GetParameterType(GetVisualizationTypeCurrent(AppSettings.Default, m_Appearance)), m_End, true);
        }

        private void UpdateGradientColorPicker(AppSettings settings, VisualizationType type)
        {
            // Non-range types get no picker, which also clears GradientBrush through the
            // null-conditional call below.
            if (VisualizationTypeHelpers.IsVisualizationTypeForRangeVisualizationGradient(type))
            {
                var heatmapGradientType = settings.HeatmapGradientTypeCurrent;
                bool isNoiseOrIperfUdpJitter;
                // Only Noise and IperfUdpJitter pass true to the painter's picker factory. Every
                // other range type passes false.
                if (type == VisualizationType.Noise || type == VisualizationType.IperfUdpJitter)
                {
                    isNoiseOrIperfUdpJitter = true;
                }
                else
                {
                    isNoiseOrIperfUdpJitter = false;
                }

                m_GradientColorPicker = BasePainter.GetHeatmapGradientColorPicker(heatmapGradientType, isNoiseOrIperfUdpJitter);
            }
            else
            {
                m_GradientColorPicker = null;
            }
            GradientBrush = m_GradientColorPicker?.GetLinearGradientBrush();
        }

        private void UpdateLegendSectors(VisualizationType type)
        {
            // Clearing first makes repeated calls replace the segments instead of appending to
            // them.
            m_Segments.Clear();

            BasePainter.LegendSectorParameters[] parameters = null;
            double width = 0.0;
            // Access point quantity and Phy segments are 30 wide, while Band and all seven
            // troubleshooting types are 60 wide. The troubleshooting types share one sector set.
            // Any other type, including every range-gradient type, leaves the collection empty.
            switch (type)
            {
                case VisualizationType.AccessPointQuantity:
                    parameters = BasePainter.GetAccessPointQuantityLegendSectors();
                    width = 30.0;
                    break;
                case VisualizationType.Band:
                    parameters = BasePainter.GetBandLegendSectors();
                    width = 60.0;
                    break;
                case VisualizationType.Phy:
                    parameters = BasePainter.GetPhyLegendSectors();
                    width = 30.0;
                    break;
                case VisualizationType.TroubleshootingMisassignedAccessPoints:
                case VisualizationType.TroubleshootingProbableHiddenAccessPoints:
                case VisualizationType.TroubleshootingOverlappingChannels:
                case VisualizationType.TroubleshootingDhcpSetup:
                case VisualizationType.TroubleshootingMtuSettings:
                case VisualizationType.TroubleshootingIpAddressConflicts:
                case VisualizationType.TroubleshootingMisconfiguredPriority:
                    parameters = BasePainter.GetTroubleshootingLegendSectors();
                    width = 60.0;
                    break;
            }
            if (parameters != null)
            {
                // Each sector's color, text and tag are copied into a new segment, and every
                // segment gets the width chosen above.
                foreach (var p in parameters)
                {
                    m_Segments.Add(new LegendSegmentViewModel(p.Color, width, p.Text, p.Tag));
                }
            }
        }

        private void AppSettings_PropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // The visualization type is read from the sender once, before the switch, and every
            // case below uses it.
            if (sender is AppSettings settings)
            {
                var visualizationType = GetVisualizationTypeCurrent(settings, m_Appearance);
                switch (args.PropertyName)
                {
                    // A change to the survey type is ignored by a predictive legend, and the next
                    // case does the same the other way round.
                    case "SurveyVisualizationTypeCurrent":
                        if (m_Appearance == AppearanceType.Survey)
                        {
                            UpdateIsContinuous(visualizationType);
                            UpdateBeginEnd(settings, visualizationType);
                            UpdateGradientColorPicker(settings, visualizationType);
                            UpdateLegendSectors(visualizationType);
                        }
                        break;
                    case "PredictiveVisualizationTypeCurrent":
                        if (m_Appearance == AppearanceType.Predictive)
                        {
                            UpdateIsContinuous(visualizationType);
                            UpdateBeginEnd(settings, visualizationType);
                            UpdateGradientColorPicker(settings, visualizationType);
                            UpdateLegendSectors(visualizationType);
                        }
                        break;
                    // Rebuilds only the picker and brush. Begin, End and the segments do not
                    // depend on the gradient type.
                    case "HeatmapGradientTypeCurrent":
                        UpdateGradientColorPicker(settings, visualizationType);
                        break;
                    // Each min and max pair only matters while its type is the one being shown.
                    // For example, editing HeatmapNoiseMax while Rssi is shown changes nothing
                    // here. Property names not listed fall to the default case and are ignored.
                    case "HeatmapRssiMin":
                    case "HeatmapRssiMax":
                        if (visualizationType == VisualizationType.Rssi)
                        {
                            UpdateBeginEnd(settings, visualizationType);
                        }
                        break;
                    case "HeatmapNoiseMin":
                    case "HeatmapNoiseMax":
                        if (visualizationType == VisualizationType.Noise)
                        {
                            UpdateBeginEnd(settings, visualizationType);
                        }
                        break;
                    case "HeatmapSnrMin":
                    case "HeatmapSnrMax":
                        if (visualizationType == VisualizationType.Snr)
                        {
                            UpdateBeginEnd(settings, visualizationType);
                        }
                        break;
                    case "HeatmapSirMin":
                    case "HeatmapSirMax":
                        if (visualizationType == VisualizationType.Sir)
                        {
                            UpdateBeginEnd(settings, visualizationType);
                        }
                        break;
                    case "HeatmapSecondaryRssiMin":
                    case "HeatmapSecondaryRssiMax":
                        if (visualizationType == VisualizationType.SecondaryRssi)
                        {
                            UpdateBeginEnd(settings, visualizationType);
                        }
                        break;
                    case "HeatmapDownloadMin":
                    case "HeatmapDownloadMax":
                        if (visualizationType == VisualizationType.Download)
                        {
                            UpdateBeginEnd(settings, visualizationType);
                        }
                        break;
                    case "HeatmapUploadMin":
                    case "HeatmapUploadMax":
                        if (visualizationType == VisualizationType.Upload)
                        {
                            UpdateBeginEnd(settings, visualizationType);
                        }
                        break;
                    case "HeatmapTransmitMin":
                    case "HeatmapTransmitMax":
                        if (visualizationType == VisualizationType.Transmit)
                        {
                            UpdateBeginEnd(settings, visualizationType);
                        }
                        break;
                    case "HeatmapIperfTcpDownloadMin":
                    case "HeatmapIperfTcpDownloadMax":
                        if (visualizationType == VisualizationType.IperfTcpDownload)
                        {
                            UpdateBeginEnd(settings, visualizationType);
                        }
                        break;
                    case "HeatmapIperfTcpUploadMin":
                    case "HeatmapIperfTcpUploadMax":
                        if (visualizationType == VisualizationType.IperfTcpUpload)
                        {
                            UpdateBeginEnd(settings, visualizationType);
                        }
                        break;
                    case "HeatmapIperfUdpDownloadMin":
                    case "HeatmapIperfUdpDownloadMax":
                        if (visualizationType == VisualizationType.IperfUdpDownload)
                        {
                            UpdateBeginEnd(settings, visualizationType);
                        }
                        break;
                    case "HeatmapIperfUdpUploadMin":
                    case "HeatmapIperfUdpUploadMax":
                        if (visualizationType == VisualizationType.IperfUdpUpload)
                        {
                            UpdateBeginEnd(settings, visualizationType);
                        }
                        break;
                    case "HeatmapIperfUdpJitterMin":
                    case "HeatmapIperfUdpJitterMax":
                        if (visualizationType == VisualizationType.IperfUdpJitter)
                        {
                            UpdateBeginEnd(settings, visualizationType);
                        }
                        break;
                    default:
                        // n/a
                        break;
                }
            }
        }
    }
}
