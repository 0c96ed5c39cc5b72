/*
 * Drives a heatmap legend for either the survey or the planning appearance by reading the current
 * visualization type from the shared AppSettings.Default. From that type it works out whether the
 * legend is a continuous gradient, the begin and end of the range with formatted labels, the
 * gradient color picker and brush, and a list of discrete segments. The constructor subscribes to
 * AppSettings.Default.PropertyChanged and runs the four update steps once. The handler then reruns
 * only the steps a changed setting affects, and Dispose unsubscribes. When an actual-range
 * resolver is supplied and the type's actual data scale is active, the settings range is replaced
 * by a range passed to Refresh or computed on a background task, and a request token discards
 * stale results.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Media;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Heatmaps.Render;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Callers must call Dispose, because the constructor attaches a handler to the static
    /// AppSettings.Default event, and that event keeps this instance reachable until the handler is
    /// removed.
    /// </summary>
    public class LegendViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Opacity reported by ContentOpacity while IsInactive is true; 1.0 is used otherwise.
        /// </summary>
        private const double INACTIVE_OPACITY = 0.4;

        private bool m_IsDisposed;
        private readonly AppearanceType m_Appearance;
        private bool m_IsContinuous;
        /// <summary>
        /// Null whenever the current type does not use a range gradient; Current then falls back to
        /// black for its label.
        /// </summary>
        private GradientColorPicker m_GradientColorPicker;
        private LinearGradientBrush m_GradientBrush;
        private double m_Begin;
        private string m_BeginValue;
        private double m_End;
        private string m_EndValue;
        /// <summary>
        /// Null means there is no reading to show; the Current setter then hides the value label
        /// and resets its color.
        /// </summary>
        private double? m_Current;
        private string m_CurrentValue;
        private bool m_IsCurrentValueVisible;
        private Color m_CurrentValueColor;

        private bool m_IsInactive;
        private readonly ObservableCollection<LegendSegmentViewModel> m_Segments;
        /// <summary>
        /// Maps a visualization type to a function that computes the actual data range, or to null
        /// when there is none; the function itself may also return null. When the resolver is null,
        /// the actual data scale is never used.
        /// </summary>
        private readonly Func<VisualizationType, Func<(double, double)?>> m_ActualRangeResolver;
        /// <summary>
        /// Incremented by every UpdateBeginEnd call. A background range result is applied only if
        /// the token captured at request time still equals this field.
        /// </summary>
        private int m_ActualRangeRequestToken;

        public AppearanceType Appearance
        {
            get { return m_Appearance; }
        }

        public bool IsContinuous
        {
            get { return m_IsContinuous; }
            protected set
            {
                if (m_IsContinuous != value)
                {
                    m_IsContinuous = value;
                    RaisePropertyChangedEvent(nameof(IsContinuous));
                }
            }
        }

        /// <summary>
        /// Evaluated from the current settings on every read. UpdateGradientColorPicker raises the
        /// change notification for it, because it has no backing field.
        /// </summary>
        public bool IsReversed
        {
            get { return BasePainter.IsReversedGradientType(GetVisualizationTypeCurrent(AppSettings.Default, m_Appearance)); }
        }

        public LinearGradientBrush GradientBrush
        {
            get { return m_GradientBrush; }
            protected set
            {
                if (m_GradientBrush != value)
                {
                    m_GradientBrush = value;
                    RaisePropertyChangedEvent(nameof(GradientBrush));
                }
            }
        }

        public double Begin
        {
            get { return m_Begin; }
            private set
            {
                if (m_Begin != value)
                {
                    m_Begin = value;
                    RaisePropertyChangedEvent(nameof(Begin));
                }
            }
        }

        public string BeginValue
        {
            get { return m_BeginValue; }
            private set
            {
                if (m_BeginValue != value)
                {
                    m_BeginValue = value;
                    RaisePropertyChangedEvent(nameof(BeginValue));
                }
            }
        }

        public double End
        {
            get { return m_End; }
            private set
            {
                if (m_End != value)
                {
                    m_End = value;
                    RaisePropertyChangedEvent(nameof(End));
                }
            }
        }

        public string EndValue
        {
            get { return m_EndValue; }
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
        /// ContentOpacity is derived from this flag, so the setter raises change notifications for
        /// both properties.
        /// </summary>
        public bool IsInactive
        {
            get { return m_IsInactive; }
            set
            {
                if (m_IsInactive != value)
                {
                    m_IsInactive = value;
                    RaisePropertyChangedEvent(nameof(IsInactive));
                    RaisePropertyChangedEvent(nameof(ContentOpacity));
                }
            }
        }

        public double ContentOpacity
        {
            get { return m_IsInactive ? INACTIVE_OPACITY : 1.0; }
        }

        /// <summary>
        /// Setting a reading also refreshes its formatted label, visibility and color, using the
        /// Begin and End values in effect at that moment; a later range change does not recolor an
        /// unchanged reading.
        /// </summary>
        public double? Current
        {
            get { return m_Current; }
            set
            {
                // Returning early for an equal value avoids re-raising the change notification and
                // recomputing the label.
                if (m_Current == value) return;

                m_Current = value;
                RaisePropertyChangedEvent(nameof(Current));

                if (m_Current.HasValue)
                {
                    // Maps the reading onto 0..1 across the range and clamps it. Example: Begin
                    // -90, End -30, Current -60 gives 30/60 = 0.5, and Current -20 gives 70/60,
                    // clamped to 1. Equal bounds give 0 instead of dividing by zero. With the
                    // unbounded default range, End - Begin overflows to infinity and the result is
                    // 0.
                    double percentage = m_End != m_Begin ? Math.Max(0, Math.Min((m_Current.Value - m_Begin) / (m_End - m_Begin), 1)) : 0;

                    CurrentValue = AccessPointParameters.GetFormattedParameterValue(
                        GetVisualizationTypeCurrent(AppSettings.Default, m_Appearance).GetParameterType(), m_Current.Value);
                    IsCurrentValueVisible = true;
                    // The picker is null for types without a range gradient; the reading is then
                    // shown in black.
                    CurrentValueColor = m_GradientColorPicker != null ? m_GradientColorPicker.GetColorForPercentage(percentage) : Colors.Black;
                }
                else
                {
                    // With no reading, the label is cleared and hidden, and its color returns to
                    // the constructor's default of black.
                    CurrentValue = string.Empty;
                    IsCurrentValueVisible = false;
                    CurrentValueColor = Colors.Black;
                }
            }
        }

        public string CurrentValue
        {
            get { return m_CurrentValue; }
            private set
            {
                if (m_CurrentValue != value)
                {
                    m_CurrentValue = value;
                    RaisePropertyChangedEvent(nameof(CurrentValue));
                }
            }
        }

        public bool IsCurrentValueVisible
        {
            get { return m_IsCurrentValueVisible; }
            private set
            {
                if (m_IsCurrentValueVisible != value)
                {
                    m_IsCurrentValueVisible = value;
                    RaisePropertyChangedEvent(nameof(IsCurrentValueVisible));
                }
            }
        }

        public Color CurrentValueColor
        {
            get { return m_CurrentValueColor; }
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
        /// Each read creates a new read-only wrapper around the same m_Segments instance, so every
        /// wrapper still reports the additions and clears made by UpdateLegendSectors.
        /// </summary>
        public ReadOnlyObservableCollection<LegendSegmentViewModel> Segments
        {
            get { return new ReadOnlyObservableCollection<LegendSegmentViewModel>(m_Segments); }
        }

        /// <summary>
        /// Only Survey and Planning are accepted; any other appearance throws ParameterException
        /// before the instance subscribes to settings.
        /// </summary>
        public LegendViewModel(AppearanceType appearance, Func<VisualizationType, Func<(double, double)?>> actualRangeResolver = null)
        {
            if (appearance != AppearanceType.Survey && appearance != AppearanceType.Planning)
            {
                throw new ParameterException(nameof(appearance), appearance);
            }

            m_IsDisposed = false;
            m_Appearance = appearance;
            m_IsContinuous = false;
            m_GradientColorPicker = null;
            m_GradientBrush = null;
            // Begin and End start unbounded; UpdateBeginEnd replaces them only for types that have
            // a configured range.
            m_Begin = double.MinValue;
            m_BeginValue = string.Empty;
            m_End = double.MaxValue;
            m_EndValue = string.Empty;
            m_Current = null;
            m_CurrentValue = string.Empty;
            m_IsCurrentValueVisible = false;
            m_CurrentValueColor = Colors.Black;
            m_IsInactive = false;
            m_Segments = new ObservableCollection<LegendSegmentViewModel>();
            m_ActualRangeResolver = actualRangeResolver;
            m_ActualRangeRequestToken = 0;

            // The handler is removed in Dispose. Without that call, the static settings object
            // keeps this view model alive and keeps updating it.
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;

            var type = GetVisualizationTypeCurrent(AppSettings.Default, m_Appearance);

            // Initial state is built in the same order the handler uses for a type change:
            // continuity, range, gradient, then segments.
            UpdateIsContinuous(type);
            UpdateBeginEnd(AppSettings.Default, type);
            UpdateGradientColorPicker(AppSettings.Default, type);
            UpdateLegendSectors(type);
        }

        /// <summary>
        /// Safe to call more than once. Setting m_IsDisposed also makes a pending
        /// RequestActualRange drop its result.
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
        /// Recomputes the range from settings. If the actual data scale is active, this starts a
        /// new background request and invalidates any older one.
        /// </summary>
        public void Refresh()
        {
            UpdateBeginEnd(AppSettings.Default, GetVisualizationTypeCurrent(AppSettings.Default, m_Appearance));
        }

        /// <summary>
        /// A non-null range is applied synchronously only when the actual data scale is active for
        /// the current type; a null range starts a background request instead. Without an active
        /// data scale, the argument is ignored.
        /// </summary>
        public void Refresh((double begin, double end)? actualRange)
        {
            UpdateBeginEnd(AppSettings.Default, GetVisualizationTypeCurrent(AppSettings.Default, m_Appearance), actualRange);
        }

        /// <summary>
        /// Survey reads SurveyVisualizationTypeCurrent and Planning reads
        /// PredictiveVisualizationTypeCurrent. A null settings object or any other appearance
        /// throws ParameterException.
        /// </summary>
        private static VisualizationType GetVisualizationTypeCurrent(AppSettings settings, AppearanceType appearance)
        {
            if (settings == null)
            {
                throw new ParameterException(nameof(settings), settings);
            }

            switch (appearance)
            {
                case AppearanceType.Survey:
                    return settings.SurveyVisualizationTypeCurrent;
                case AppearanceType.Planning:
                    return settings.PredictiveVisualizationTypeCurrent;
                default:
                    throw new ParameterException(nameof(appearance), appearance);
            }
        }

        private void UpdateIsContinuous(VisualizationType type)
        {
            // A type that uses a range gradient makes the legend continuous; any other type uses
            // discrete segments.
            IsContinuous = type.IsVisualizationTypeForRangeVisualizationGradient();
        }

        private void UpdateBeginEnd(AppSettings settings, VisualizationType type, (double begin, double end)? precomputedActualRange = null)
        {
            // The actual data scale is used only when a resolver was passed to the constructor and
            // the painter reports it active for this type.
            bool useActualDataScale = m_ActualRangeResolver != null && BasePainter.GetIsActualDataScaleActive(type);

            // The token is incremented even when no request follows. For example, if the type
            // switches to one without an actual data scale, a result still running for the old
            // type no longer matches and is discarded.
            int token = ++m_ActualRangeRequestToken;

            // Measured types copy their min and max from settings. Coverage and troubleshooting
            // types reset to the unbounded range. Types not listed here keep whatever Begin and
            // End they already had.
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
                case VisualizationType.AccessPointQuantityCoverage:
                case VisualizationType.BandCoverage:
                case VisualizationType.PhyCoverage:
                case VisualizationType.LowRssi:
                case VisualizationType.HighNoise:
                case VisualizationType.LowSnr:
                case VisualizationType.LowSir:
                    Begin = double.MinValue;
                    End = double.MaxValue;
                    break;
            }

            // The labels show the settings range at once, even when a background request is about
            // to replace it.
            BeginValue = AccessPointParameters.GetFormattedParameterValue(GetVisualizationTypeCurrent(AppSettings.Default, m_Appearance).GetParameterType(), m_Begin);
            EndValue = AccessPointParameters.GetFormattedParameterValue(GetVisualizationTypeCurrent(AppSettings.Default, m_Appearance).GetParameterType(), m_End);

            if (useActualDataScale)
            {
                if (precomputedActualRange.HasValue)
                {
                    // A range supplied by the caller overrides the settings range, and its labels
                    // are refreshed synchronously, without a background task.
                    Begin = precomputedActualRange.Value.begin;
                    End = precomputedActualRange.Value.end;
                    BeginValue = AccessPointParameters.GetFormattedParameterValue(type.GetParameterType(), m_Begin);
                    EndValue = AccessPointParameters.GetFormattedParameterValue(type.GetParameterType(), m_End);
                }
                else
                {
                    // Without a supplied range, the range is computed in the background; the
                    // settings values shown above stay until the result arrives.
                    RequestActualRange(type, token);
                }
            }
        }

        /// <summary>
        /// Declared async void with no caller awaiting it, so every exception is caught and logged
        /// here instead of escaping.
        /// </summary>
        private async void RequestActualRange(VisualizationType type, int token)
        {
            try
            {
                // A null function from the resolver means no range can be computed for this type,
                // and the settings range stays in place.
                var getRange = m_ActualRangeResolver(type);
                if (getRange != null)
                {
                    // The range function runs on a thread-pool thread. The await resumes on the
                    // context that started the request, where the property setters below run.
                    var computed = await Task.Run(getRange);
                    // Three checks guard the result. Example: request 3 finishes after request 4
                    // has started, so token 3 differs from 4 and is dropped. A null result or a
                    // disposed instance also leaves the current range in place.
                    if (!m_IsDisposed && token == m_ActualRangeRequestToken && computed.HasValue)
                    {
                        Begin = computed.Value.Item1;
                        End = computed.Value.Item2;
                        BeginValue = AccessPointParameters.GetFormattedParameterValue(type.GetParameterType(), m_Begin);
                        EndValue = AccessPointParameters.GetFormattedParameterValue(type.GetParameterType(), m_End);
                    }
                }
            }
            catch (Exception ex)
            {
                App.Debug.Log(ImportanceType.Error, ex);
            }
        }

        private void UpdateGradientColorPicker(AppSettings settings, VisualizationType type)
        {
            bool isReversed = BasePainter.IsReversedGradientType(type);

            // Only types that use a range gradient get a picker, built from the gradient-type
            // setting and the direction for this type. For other types, both the picker and the
            // brush become null.
            m_GradientColorPicker = type.IsVisualizationTypeForRangeVisualizationGradient() ? BasePainter.GetHeatmapGradientColorPicker(settings.HeatmapGradientTypeCurrent, isReversed) : null;
            GradientBrush = m_GradientColorPicker != null ? m_GradientColorPicker.GetLinearGradientBrush() : null;
            // Raised unconditionally, because the type or gradient setting that triggered this
            // call can change the reversal.
            RaisePropertyChangedEvent(nameof(IsReversed));
        }

        private void UpdateLegendSectors(VisualizationType type)
        {
            // The segment list is rebuilt from scratch on every call, so any type without a case
            // below leaves the legend with no segments.
            m_Segments.Clear();

            BasePainter.LegendSectorParameters[] sectors = null;
            double width = 0;

            switch (type)
            {
                case VisualizationType.Rssi:
                case VisualizationType.SecondaryRssi:
                    // RSSI segments depend on the preview gradient setting, which is why the
                    // handler rebuilds segments when that setting changes.
                    sectors = BasePainter.GetFastRssiLegendSectors(AppSettings.Default.HeatmapPreviewGradientTypeCurrent);
                    // Every segment for a given type gets the same width: 30 or 60, depending on
                    // the type.
                    width = 30;
                    break;
                case VisualizationType.AccessPointQuantityCoverage:
                    sectors = BasePainter.GetAccessPointQuantityLegendSectors();
                    width = 30;
                    break;
                case VisualizationType.BandCoverage:
                    sectors = BasePainter.GetBandLegendSectors();
                    width = 60;
                    break;
                case VisualizationType.PhyCoverage:
                    sectors = BasePainter.GetPhyLegendSectors();
                    width = 30;
                    break;
                case VisualizationType.LowRssi:
                case VisualizationType.HighNoise:
                case VisualizationType.LowSnr:
                case VisualizationType.LowSir:
                    sectors = BasePainter.GetTroubleshootingLegendSectors();
                    width = 60;
                    break;
            }

            // No sectors are chosen for continuous types other than RSSI, so they show only the
            // gradient.
            if (sectors != null)
            {
                foreach (var sector in sectors)
                {
                    m_Segments.Add(new LegendSegmentViewModel(sector.Color, width, sector.Text, sector.Tag));
                }
            }
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Events whose sender is not an AppSettings instance are ignored. The type is read
            // from the sender, not from AppSettings.Default.
            if (sender is AppSettings settings)
            {
                var type = GetVisualizationTypeCurrent(settings, m_Appearance);

                switch (args.PropertyName)
                {
                    // A type change for the other appearance is ignored, so a survey legend and a
                    // planning legend update independently.
                    case nameof(AppSettings.SurveyVisualizationTypeCurrent):
                        {
                            if (m_Appearance == AppearanceType.Survey)
                            {
                                UpdateIsContinuous(type);
                                UpdateBeginEnd(settings, type);
                                UpdateGradientColorPicker(settings, type);
                                UpdateLegendSectors(type);
                            }
                        }
                        break;
                    case nameof(AppSettings.PredictiveVisualizationTypeCurrent):
                        {
                            if (m_Appearance == AppearanceType.Planning)
                            {
                                UpdateIsContinuous(type);
                                UpdateBeginEnd(settings, type);
                                UpdateGradientColorPicker(settings, type);
                                UpdateLegendSectors(type);
                            }
                        }
                        break;
                    // Segments are rebuilt for every type, although only the RSSI cases read this
                    // setting.
                    case nameof(AppSettings.HeatmapPreviewGradientTypeCurrent):
                        {
                            UpdateLegendSectors(type);
                        }
                        break;
                    case nameof(AppSettings.HeatmapGradientTypeCurrent):
                        {
                            UpdateGradientColorPicker(settings, type);
                        }
                        break;
                    // A range setting matters only when its type is the one displayed. Each pair
                    // below follows the same rule for its own type.
                    case nameof(AppSettings.HeatmapRssiMin):
                    case nameof(AppSettings.HeatmapRssiMax):
                        {
                            if (type == VisualizationType.Rssi)
                            {
                                UpdateBeginEnd(settings, type);
                            }
                        }
                        break;
                    case nameof(AppSettings.HeatmapNoiseMin):
                    case nameof(AppSettings.HeatmapNoiseMax):
                        {
                            if (type == VisualizationType.Noise)
                            {
                                UpdateBeginEnd(settings, type);
                            }
                        }
                        break;
                    case nameof(AppSettings.HeatmapSnrMin):
                    case nameof(AppSettings.HeatmapSnrMax):
                        {
                            if (type == VisualizationType.Snr)
                            {
                                UpdateBeginEnd(settings, type);
                            }
                        }
                        break;
                    case nameof(AppSettings.HeatmapSirMin):
                    case nameof(AppSettings.HeatmapSirMax):
                        {
                            if (type == VisualizationType.Sir)
                            {
                                UpdateBeginEnd(settings, type);
                            }
                        }
                        break;
                    case nameof(AppSettings.HeatmapSecondaryRssiMin):
                    case nameof(AppSettings.HeatmapSecondaryRssiMax):
                        {
                            if (type == VisualizationType.SecondaryRssi)
                            {
                                UpdateBeginEnd(settings, type);
                            }
                        }
                        break;
                    case nameof(AppSettings.HeatmapDownloadMin):
                    case nameof(AppSettings.HeatmapDownloadMax):
                        {
                            if (type == VisualizationType.Download)
                            {
                                UpdateBeginEnd(settings, type);
                            }
                        }
                        break;
                    case nameof(AppSettings.HeatmapUploadMin):
                    case nameof(AppSettings.HeatmapUploadMax):
                        {
                            if (type == VisualizationType.Upload)
                            {
                                UpdateBeginEnd(settings, type);
                            }
                        }
                        break;
                    case nameof(AppSettings.HeatmapTransmitMin):
                    case nameof(AppSettings.HeatmapTransmitMax):
                        {
                            if (type == VisualizationType.Transmit)
                            {
                                UpdateBeginEnd(settings, type);
                            }
                        }
                        break;
                    case nameof(AppSettings.HeatmapIperfTcpDownloadMin):
                    case nameof(AppSettings.HeatmapIperfTcpDownloadMax):
                        {
                            if (type == VisualizationType.IperfTcpDownload)
                            {
                                UpdateBeginEnd(settings, type);
                            }
                        }
                        break;
                    case nameof(AppSettings.HeatmapIperfTcpUploadMin):
                    case nameof(AppSettings.HeatmapIperfTcpUploadMax):
                        {
                            if (type == VisualizationType.IperfTcpUpload)
                            {
                                UpdateBeginEnd(settings, type);
                            }
                        }
                        break;
                    case nameof(AppSettings.HeatmapIperfUdpDownloadMin):
                    case nameof(AppSettings.HeatmapIperfUdpDownloadMax):
                        {
                            if (type == VisualizationType.IperfUdpDownload)
                            {
                                UpdateBeginEnd(settings, type);
                            }
                        }
                        break;
                    case nameof(AppSettings.HeatmapIperfUdpUploadMin):
                    case nameof(AppSettings.HeatmapIperfUdpUploadMax):
                        {
                            if (type == VisualizationType.IperfUdpUpload)
                            {
                                UpdateBeginEnd(settings, type);
                            }
                        }
                        break;
                    case nameof(AppSettings.HeatmapIperfUdpJitterMin):
                    case nameof(AppSettings.HeatmapIperfUdpJitterMax):
                        {
                            if (type == VisualizationType.IperfUdpJitter)
                            {
                                UpdateBeginEnd(settings, type);
                            }
                        }
                        break;
                    // For the planning legend only, this setting triggers the same full rebuild as
                    // a type change.
                    case nameof(AppSettings.IsRaysMethodEnabled):
                        {
                            if (m_Appearance == AppearanceType.Planning)
                            {
                                UpdateIsContinuous(type);
                                UpdateBeginEnd(settings, type);
                                UpdateGradientColorPicker(settings, type);
                                UpdateLegendSectors(type);
                            }
                        }
                        break;
                }

                // Handle data-scale type changes for any visualization type
                if (VisualizationTypeUtils.IsDataScaleTypePropertyName(args.PropertyName))
                {
                    // The data-scale check runs after the switch regardless of which case matched.
                    // Recomputing the range re-evaluates whether the actual data scale is active,
                    // which starts a new background request or returns to the settings range.
                    var changedVisType = VisualizationTypeUtils.GetVisualizationTypeForDataScaleTypePropertyName(args.PropertyName);
                    if (changedVisType == type)
                    {
                        UpdateBeginEnd(settings, type);
                    }
                }
            }
        }
    }
}
