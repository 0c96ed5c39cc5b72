/*
 * Calibrates a map image's scale from a length or area the user gives for a line or square drawn
 * with a calibration rule tool. The scale is stored as logical (image) units per metre. Typed
 * measures are clamped so the image's real-world extent stays within set bounds, and are then
 * turned into a new scale. That scale is used to keep the line and square physical values in step.
 * Changes to the rule tool's logical sizes, to the unit and to the shared metric setting all flow
 * back into the shown measure. Dispose must be called to detach from the rule tool and from the
 * static settings object.
 */
namespace LorlaTo.ViewModels.Survey
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Input;
    using BaseFramework.Exceptions;
    using BaseFramework.ViewModels;
    using LorlaTo.Controls;
    using LorlaTo.Resources.Strings;
    using MapViewRuleTool = Controls.MapViewCalibrationRuleTool;

    /// <summary>
    /// Owns one calibration rule tool and subscribes to it and to AppSettings.Default in the
    /// constructor; Dispose removes those subscriptions.
    /// </summary>
    public class SurveyCalibrationPageViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Bounds the image's shorter side to at least this many metres: the smallest allowed
        /// measure is the drawn logical size divided by (shorter pixel side / 3). For example, on a
        /// 3000×2000 image with a 500-unit line, the minimum is 500 / 666.67 = 0.75 m.
        /// </summary>
        public const double CALIBRATION_LIMIT_MIN = 3;

        /// <summary>
        /// Bounds the image's longer side to at most this many metres. With the same 3000×2000
        /// image and 500-unit line, the largest measure is 500 / (3000 / 2000) = 333.33 m. Both
        /// limits are doubles, so dividing the int pixel sizes by them is floating-point division.
        /// </summary>
        public const double CALIBRATION_LIMIT_MAX = 2000;

        private bool m_IsDisposed;

        private readonly MapViewBundle m_Bundle;

        /// <summary>
        /// Kept as logical units per metre once built here, and divided into logical sizes directly
        /// to get metres.
        /// </summary>
        private MapScale m_MapScale;

        /// <summary>
        /// Becomes true on the first scale change made through the MapScale setter. The constructor
        /// writes the field directly, so the initial scale does not count.
        /// </summary>
        private bool m_IsMapScaleChanged;

        private readonly MapViewRuleTool m_RuleTool;

        private readonly MapViewTool m_MapViewToolCurrent;

        private SurveyCalibrationToolType m_CalibrationToolTypeCurrent;

        /// <summary>
        /// Holds the shown value in the current unit, rounded to two decimals: a length for
        /// Segment, or an area for Rectangle.
        /// </summary>
        private double m_Measure;

        private LengthType m_LengthTypeCurrent;

        private MapScale m_CalibratedScale;

        /// <summary>
        /// One-shot arming flag. While it is set, a Measure assignment that gets clamped or rounded
        /// marks the next GoNextCommand run as blocked.
        /// </summary>
        private bool m_CanBlockGoNextCommand;

        /// <summary>
        /// Set when an armed Measure edit was adjusted; it makes GoNextCommand swallow one run
        /// instead of raising GoNextRequested.
        /// </summary>
        private bool m_IsGoNextCommandBlocked;

        public event EventHandler GoNextRequested;

        public MapViewBundle Bundle
            => m_Bundle;

        public MapScale MapScale
        {
            // Converts the internal per-metre scale to the unit the shared metric setting
            // currently selects, so readers see it in metres or feet.
            get => m_MapScale.GetIn(AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet);
            private set
            {
                if (m_MapScale != value)
                {
                    m_MapScale = value;

                    this.RaisePropertyChangedEvent("MapScale");

                    // Any real change here marks the scale as changed. Measure and
                    // LengthTypeCurrent both go through this setter, unlike the constructor.
                    IsMapScaleChanged = true;
                }
            }
        }

        /// <summary>
        /// Follows the shared metric setting rather than LengthTypeCurrent.
        /// AppSettings_PropertyChanged raises a change for it when that setting flips.
        /// </summary>
        public string MapPhysicalUnitName
            => AppSettings.Default.IsMetric
                ? DocHelper.GetLengthTypeTinyName(LengthType.Meters)
                : DocHelper.GetLengthTypeTinyName(LengthType.Feet);

        public bool IsMapScaleChanged
        {
            get => m_IsMapScaleChanged;
            private set
            {
                if (m_IsMapScaleChanged != value)
                {
                    m_IsMapScaleChanged = value;

                    this.RaisePropertyChangedEvent("IsMapScaleChanged");
                }
            }
        }

        public MapViewTool MapViewToolCurrent
            => m_MapViewToolCurrent;

        /// <summary>
        /// Switching shape maps Segment to a line rule and Rectangle to a square rule; any other
        /// defined value maps to Unknown. Because the Measure setter keeps both physical values in
        /// step, UpdateMeasure then simply shows the new shape's stored value.
        /// </summary>
        public SurveyCalibrationToolType CalibrationToolTypeCurrent
        {
            get => m_CalibrationToolTypeCurrent;
            set
            {
                if (!Enum.IsDefined(typeof(SurveyCalibrationToolType), value))
                {
                    throw new PropertyAssignmentException(value, "CalibrationToolTypeCurrent");
                }

                if (m_CalibrationToolTypeCurrent != value)
                {
                    m_CalibrationToolTypeCurrent = value;

                    this.RaisePropertyChangedEvent("CalibrationToolTypeCurrent");

                    switch (m_CalibrationToolTypeCurrent)
                    {
                        case SurveyCalibrationToolType.Segment:

                            m_RuleTool.RuleTypeCurrent = MapViewRuleTool.RuleType.Line;

                            break;

                        case SurveyCalibrationToolType.Rectangle:

                            m_RuleTool.RuleTypeCurrent = MapViewRuleTool.RuleType.Square;

                            break;

                        default:

                            m_RuleTool.RuleTypeCurrent = MapViewRuleTool.RuleType.Unknown;

                            break;
                    }

                    UpdateMeasure();
                }
            }
        }

        /// <summary>
        /// Setting a measure clamps it to the allowed range, rounds it and derives a new scale from
        /// it. The other shape's physical value is then rebuilt from that scale. NaN and infinities
        /// are rejected by throwing.
        /// </summary>
        [SuppressMessage("ReSharper", "CompareOfFloatsByEqualityOperator")]
        public double Measure
        {
            get => m_Measure;
            set
            {
                if (double.IsNaN(value) || double.IsInfinity(value))
                {
                    throw new PropertyAssignmentException(value, "Measure");
                }

                // The lower bound is in the current unit. For Segment it is the line's metres at
                // the largest allowed scale, with a floor of 0.01 m. For Rectangle it is the
                // square's side with a 0.1 m floor, squared into an area. For any other tool it is
                // 0.
                var min = CalibrationToolTypeCurrent == SurveyCalibrationToolType.Segment
                          ? LengthTypeHelpers.ConvertLength(
                              Math.Max(
                                  0.01,
                                  m_RuleTool.LineLogicalValue / (Math.Min(
                                      m_Bundle.MapSource.Image.PixelWidth,
                                      m_Bundle.MapSource.Image.PixelHeight) / CALIBRATION_LIMIT_MIN)),
                              LengthType.Meters,
                              m_LengthTypeCurrent)
                          : (CalibrationToolTypeCurrent == SurveyCalibrationToolType.Rectangle
                                 ? Math.Pow(
                                     LengthTypeHelpers.ConvertLength(
                                         Math.Max(
                                             0.1,
                                             Math.Sqrt(m_RuleTool.SquareLogicalValue) / (Math.Min(
                                                 m_Bundle.MapSource.Image.PixelWidth,
                                                 m_Bundle.MapSource.Image.PixelHeight) / CALIBRATION_LIMIT_MIN)),
                                         LengthType.Meters,
                                         m_LengthTypeCurrent),
                                     2)
                                 : 0.0);

                // The upper bound mirrors the lower one using the longer pixel side and the 2000
                // limit, with no floor. For example, a square of 250000 logical units (side 500)
                // on a 3000×2000 image gives at most 333.33² ≈ 111111.1 square metres.
                var max = CalibrationToolTypeCurrent == SurveyCalibrationToolType.Segment
                          ? LengthTypeHelpers.ConvertLength(
                              m_RuleTool.LineLogicalValue / (Math.Max(
                                  m_Bundle.MapSource.Image.PixelWidth,
                                  m_Bundle.MapSource.Image.PixelHeight) / CALIBRATION_LIMIT_MAX),
                              LengthType.Meters,
                              m_LengthTypeCurrent)
                          : (CalibrationToolTypeCurrent == SurveyCalibrationToolType.Rectangle
                                 ? Math.Pow(
                                     LengthTypeHelpers.ConvertLength(
                                         Math.Sqrt(m_RuleTool.SquareLogicalValue) / (Math.Max(
                                             m_Bundle.MapSource.Image.PixelWidth,
                                             m_Bundle.MapSource.Image.PixelHeight) / CALIBRATION_LIMIT_MAX),
                                         LengthType.Meters,
                                         m_LengthTypeCurrent),
                                     2)
                                 : 0.0);

                var previousValue = value;

                // Clamping runs before rounding. With the 0.75–333.33 m range, typing 1000 gives
                // 333.33 and typing 12.3456 gives 12.35. For a tool other than Segment or
                // Rectangle, both bounds are 0, so the value becomes 0.
                value = Math.Round(Math.Max(min, Math.Min(value, max)), 2);

                // Only an input the clamp or rounding actually altered blocks the next go-next
                // step, and only while the caller has armed blocking.
                if (previousValue != value && m_CanBlockGoNextCommand)
                {
                    m_IsGoNextCommandBlocked = true;
                }

                if (m_Measure != value)
                {
                    m_Measure = value;

                    this.RaisePropertyChangedEvent("Measure");

                    switch (m_CalibrationToolTypeCurrent)
                    {
                        case SurveyCalibrationToolType.Segment:

                            m_RuleTool.LinePhysicalValue = m_Measure;

                            // The scale is the logical length divided by the length in metres. For
                            // example, a 500-unit line set to 20 m gives 25 units per metre.
                            MapScale = new MapScale(
                                m_RuleTool.LineLogicalValue / LengthTypeHelpers.ConvertLength(
                                    m_RuleTool.LinePhysicalValue,
                                    m_LengthTypeCurrent,
                                    LengthType.Meters),
                                LengthType.Meters);

                            // Recomputes the square's area from the new scale so switching to
                            // Rectangle shows a consistent value. With scale 25, a 250000-unit
                            // square has side 500 / 25 = 20 m, so its area is 400 m².
                            m_RuleTool.SquarePhysicalValue = Math.Pow(
                                LengthTypeHelpers.ConvertLength(
                                    Math.Sqrt(m_RuleTool.SquareLogicalValue) / m_MapScale.Value,
                                    LengthType.Meters,
                                    m_LengthTypeCurrent),
                                2);

                            break;

                        case SurveyCalibrationToolType.Rectangle:

                            m_RuleTool.SquarePhysicalValue = m_Measure;

                            // The square root of the area gives a side length, so the scale is
                            // side logical / side metres. This matches the Segment formula, so
                            // both shapes share one scale.
                            MapScale = new MapScale(
                                Math.Sqrt(m_RuleTool.SquareLogicalValue) / LengthTypeHelpers.ConvertLength(
                                    Math.Sqrt(m_RuleTool.SquarePhysicalValue),
                                    m_LengthTypeCurrent,
                                    LengthType.Meters),
                                LengthType.Meters);

                            m_RuleTool.LinePhysicalValue = LengthTypeHelpers.ConvertLength(
                                m_RuleTool.LineLogicalValue / m_MapScale.Value,
                                LengthType.Meters,
                                m_LengthTypeCurrent);

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Changing the unit converts both stored physical values into the new unit and re-clamps
        /// them to the new unit's bounds. It then updates the unit labels, rebuilds the scale and
        /// refreshes the shown measure.
        /// </summary>
        public LengthType LengthTypeCurrent
        {
            get => m_LengthTypeCurrent;
            set
            {
                if (!Enum.IsDefined(typeof(LengthType), value))
                {
                    throw new PropertyAssignmentException(value, "LengthTypeCurrent");
                }

                if (m_LengthTypeCurrent != value)
                {
                    // The old unit is needed to convert the existing physical values, which are
                    // still expressed in it.
                    var previousLengthType = m_LengthTypeCurrent;

                    m_LengthTypeCurrent = value;

                    this.RaisePropertyChangedEvent("LengthTypeCurrent");
                    this.RaisePropertyChangedEvent("LengthTypeCurrentName");

                    // Writes the shared setting after the field is already updated. If the
                    // settings object raises IsMetric in response, AppSettings_PropertyChanged
                    // reassigns the same unit here, which is a no-op. Any unit other than Meters
                    // stores false.
                    AppSettings.Default.IsMetric = m_LengthTypeCurrent == LengthType.Meters;

                    // These are the same line bounds the Measure setter uses for Segment, computed
                    // in the new unit.
                    var min = LengthTypeHelpers.ConvertLength(
                        Math.Max(
                            0.01,
                            m_RuleTool.LineLogicalValue / (Math.Min(
                                m_Bundle.MapSource.Image.PixelWidth,
                                m_Bundle.MapSource.Image.PixelHeight) / CALIBRATION_LIMIT_MIN)),
                        LengthType.Meters,
                        m_LengthTypeCurrent);

                    var max = LengthTypeHelpers.ConvertLength(
                        m_RuleTool.LineLogicalValue / (Math.Max(
                            m_Bundle.MapSource.Image.PixelWidth,
                            m_Bundle.MapSource.Image.PixelHeight) / CALIBRATION_LIMIT_MAX),
                        LengthType.Meters,
                        m_LengthTypeCurrent);

                    m_RuleTool.LinePhysicalValue
                        = Math.Max(
                            min,
                            Math.Min(
                                LengthTypeHelpers.ConvertLength(
                                    m_RuleTool.LinePhysicalValue,
                                    previousLengthType,
                                    m_LengthTypeCurrent),
                                max));

                    m_RuleTool.LineUnitName
                        = DocHelper.GetLengthTypeTinyName(m_LengthTypeCurrent);

                    // Reuses min and max for the square's bounds. The area is converted through
                    // its side, because an area can't be converted with a linear factor.
                    min = Math.Pow(
                        LengthTypeHelpers.ConvertLength(
                            Math.Max(
                                0.1,
                                Math.Sqrt(m_RuleTool.SquareLogicalValue) / (Math.Min(
                                    m_Bundle.MapSource.Image.PixelWidth,
                                    m_Bundle.MapSource.Image.PixelHeight) / CALIBRATION_LIMIT_MIN)),
                            LengthType.Meters,
                            m_LengthTypeCurrent),
                        2);

                    max = Math.Pow(
                        LengthTypeHelpers.ConvertLength(
                            Math.Sqrt(m_RuleTool.SquareLogicalValue) / (Math.Max(
                                m_Bundle.MapSource.Image.PixelWidth,
                                m_Bundle.MapSource.Image.PixelHeight) / CALIBRATION_LIMIT_MAX),
                            LengthType.Meters,
                            m_LengthTypeCurrent),
                        2);

                    // Converts the area by taking its root, converting the side, and squaring
                    // again before clamping.
                    m_RuleTool.SquarePhysicalValue
                        = Math.Max(
                            min,
                            Math.Min(
                                Math.Pow(
                                    LengthTypeHelpers.ConvertLength(
                                        Math.Sqrt(m_RuleTool.SquarePhysicalValue),
                                        previousLengthType,
                                        m_LengthTypeCurrent),
                                    2),
                                max));

                    m_RuleTool.SquareUnitName
                        = DocHelper.GetLengthTypeTinyName(m_LengthTypeCurrent)
                          + "²";

                    // The scale is rebuilt from the converted values, so it moves only when
                    // clamping changed them. The Segment and Rectangle formulas match those in the
                    // Measure setter.
                    switch (m_CalibrationToolTypeCurrent)
                    {
                        case SurveyCalibrationToolType.Segment:

                            MapScale = new MapScale(
                                m_RuleTool.LineLogicalValue / LengthTypeHelpers.ConvertLength(
                                    m_RuleTool.LinePhysicalValue,
                                    m_LengthTypeCurrent,
                                    LengthType.Meters),
                                LengthType.Meters);

                            break;

                        case SurveyCalibrationToolType.Rectangle:

                            MapScale = new MapScale(
                                Math.Sqrt(m_RuleTool.SquareLogicalValue) / LengthTypeHelpers.ConvertLength(
                                    Math.Sqrt(m_RuleTool.SquarePhysicalValue),
                                    m_LengthTypeCurrent,
                                    LengthType.Meters),
                                LengthType.Meters);

                            break;
                        // For any other tool there is no physical value to derive from, so a fixed
                        // 100 units-per-metre scale is used.
                        default:
                            MapScale = new MapScale(100, LengthType.Meters);
                            break;
                    }

                    // Reloads the measure from the rule tool rather than converting it again, so
                    // the shown value matches the tool.
                    UpdateMeasure();
                }
            }
        }

        public string LengthTypeCurrentName
            => DocHelper.GetLengthTypeName(m_LengthTypeCurrent);

        /// <summary>
        /// Has no side effects on its own; GoNextCommand clears it on its next run.
        /// </summary>
        public bool CanBlockGoNextCommand
        {
            get => m_CanBlockGoNextCommand;
            set => m_CanBlockGoNextCommand = value;
        }

        /// <summary>
        /// Each read builds a new command. A run first disarms blocking. If an armed Measure edit
        /// had been adjusted, it clears the block and returns once without raising GoNextRequested;
        /// otherwise it raises the event.
        /// </summary>
        public ICommand GoNextCommand
            => Cmd.Create(
                () =>
                    {
                        if (m_CanBlockGoNextCommand)
                        {
                            m_CanBlockGoNextCommand = false;
                        }

                        if (m_IsGoNextCommandBlocked)
                        {
                            m_IsGoNextCommandBlocked = false;

                            return;
                        }

                        OnGoNextRequested(EventArgs.Empty);
                    });

        public MapScale CalibratedScale
        {
            get => m_CalibratedScale;
            private set
            {
                if (m_CalibratedScale != value)
                {
                    m_CalibratedScale = value;

                    this.RaisePropertyChangedEvent("CalibratedScale");
                }
            }
        }

        /// <summary>
        /// Both arguments are required. The incoming scale's Value is used as logical units per
        /// metre to derive the initial measure. The measure is then clamped and rounded, and the
        /// scale is rebuilt from it, so the stored scale matches what the user sees.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Local")]
        [SuppressMessage("ReSharper", "CompareOfFloatsByEqualityOperator")]
        public SurveyCalibrationPageViewModel(MapViewBundle bundle, MapScale scale)
        {
            if (bundle == null)
            {
                throw new ParameterException("bundle", bundle);
            }

            if (scale == null)
            {
                throw new ParameterException("scale", scale);
            }

            m_IsDisposed = false;

            m_Bundle = bundle;

            // Writes the field directly so no change events fire and IsMapScaleChanged stays
            // false.
            m_MapScale = scale;
            m_IsMapScaleChanged = false;

            // The rule tool starts as a line over the full pixel size of the map image.
            m_RuleTool = new MapViewRuleTool
                {
                    RuleTypeCurrent = MapViewRuleTool.RuleType.Line,
                    MapLogicalSize = new Size(
                        m_Bundle.MapSource.Image.PixelWidth,
                        m_Bundle.MapSource.Image.PixelHeight)
                };

            m_MapViewToolCurrent = m_RuleTool;

            m_CalibrationToolTypeCurrent = SurveyCalibrationToolType.Segment;

            // The starting unit comes from the shared metric setting, the same rule the MapScale
            // getter uses.
            m_LengthTypeCurrent = AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet;

            m_RuleTool.LineUnitName = DocHelper.GetLengthTypeTinyName(m_LengthTypeCurrent);
            m_RuleTool.SquareUnitName = DocHelper.GetLengthTypeTinyName(m_LengthTypeCurrent) + "²";

            m_CanBlockGoNextCommand = false;
            m_IsGoNextCommandBlocked = false;

            // The tool type was set to Segment just above, so construction takes the Segment path.
            switch (m_CalibrationToolTypeCurrent)
            {
                case SurveyCalibrationToolType.Segment:
                {
                    // Unlike the Measure setter, these bounds stay in metres and are converted
                    // only after clamping.
                    var min = Math.Max(
                        0.01,
                        m_RuleTool.LineLogicalValue / (Math.Min(
                            m_Bundle.MapSource.Image.PixelWidth,
                            m_Bundle.MapSource.Image.PixelHeight) / CALIBRATION_LIMIT_MIN));

                    var max = m_RuleTool.LineLogicalValue / (Math.Max(
                        m_Bundle.MapSource.Image.PixelWidth,
                        m_Bundle.MapSource.Image.PixelHeight) / CALIBRATION_LIMIT_MAX);

                    // This is the incoming scale's length for the line in metres. For example, a
                    // 500-unit line at 10 units per metre gives 50 m, which lies inside
                    // 0.75–333.33 on a 3000×2000 image.
                    var measure = m_RuleTool.LineLogicalValue / m_MapScale.Value;

                    m_Measure = Math.Round(
                        LengthTypeHelpers.ConvertLength(
                            Math.Max(
                                min,
                                Math.Min(
                                    measure,
                                    max)),
                            LengthType.Meters,
                            m_LengthTypeCurrent),
                        2);

                    m_RuleTool.LinePhysicalValue = m_Measure;

                    // Rebuilding the scale from the rounded, clamped measure keeps the scale and
                    // the shown value consistent with each other.
                    m_MapScale = new MapScale(
                        m_RuleTool.LineLogicalValue / LengthTypeHelpers.ConvertLength(
                            m_RuleTool.LinePhysicalValue,
                            m_LengthTypeCurrent,
                            LengthType.Meters),
                        LengthType.Meters);

                    // Derives the square's area from the rebuilt scale so both shapes start in
                    // step.
                    m_RuleTool.SquarePhysicalValue = Math.Pow(
                        LengthTypeHelpers.ConvertLength(
                            Math.Sqrt(m_RuleTool.SquareLogicalValue) / m_MapScale.Value,
                            LengthType.Meters,
                            m_LengthTypeCurrent),
                        2);

                    break;
                }

                case SurveyCalibrationToolType.Rectangle:
                {
                    var min = Math.Max(
                        0.1,
                        Math.Sqrt(m_RuleTool.SquareLogicalValue) / (Math.Min(
                            m_Bundle.MapSource.Image.PixelWidth,
                            m_Bundle.MapSource.Image.PixelHeight) / CALIBRATION_LIMIT_MIN));

                    var max = Math.Sqrt(m_RuleTool.SquareLogicalValue) / (Math.Max(
                        m_Bundle.MapSource.Image.PixelWidth,
                        m_Bundle.MapSource.Image.PixelHeight) / CALIBRATION_LIMIT_MAX);

                    var measure = Math.Sqrt(m_RuleTool.SquareLogicalValue) / m_MapScale.Value;

                    m_Measure = Math.Round(
                        Math.Pow(
                            LengthTypeHelpers.ConvertLength(
                                Math.Max(
                                    min,
                                    Math.Min(
                                        measure,
                                        max)),
                                LengthType.Meters,
                                m_LengthTypeCurrent),
                            2),
                        2);

                    m_RuleTool.SquarePhysicalValue = m_Measure;

                    m_MapScale = new MapScale(
                        Math.Sqrt(m_RuleTool.SquareLogicalValue) / LengthTypeHelpers.ConvertLength(
                            Math.Sqrt(m_RuleTool.SquarePhysicalValue),
                            m_LengthTypeCurrent,
                            LengthType.Meters),
                        LengthType.Meters);

                    m_RuleTool.LinePhysicalValue = LengthTypeHelpers.ConvertLength(
                        m_RuleTool.LineLogicalValue / m_MapScale.Value,
                        LengthType.Meters,
                        m_LengthTypeCurrent);

                    break;
                }
            }

            // Subscriptions are made only once the initial state is complete. AppSettings.Default
            // is a shared object, so this instance stays referenced from it until Dispose runs.
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;

            m_RuleTool.LineLogicalValueChanged += RuleTool_LineLogicalValueChanged;
            m_RuleTool.SquareLogicalValueChanged += RuleTool_SquareLogicalValueChanged;
        }

        /// <summary>
        /// Calling it more than once is harmless. The flag makes later calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_RuleTool.SquareLogicalValueChanged -= RuleTool_SquareLogicalValueChanged;
                m_RuleTool.LineLogicalValueChanged -= RuleTool_LineLogicalValueChanged;

                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Copies the selected shape's physical value into the measure without clamping, without
        /// changing the scale and without arming a block. Measure is always announced, even when
        /// the value is unchanged.
        /// </summary>
        [SuppressMessage("ReSharper", "CompareOfFloatsByEqualityOperator")]
        private void UpdateMeasure()
        {
            m_Measure = m_CalibrationToolTypeCurrent == SurveyCalibrationToolType.Segment
                        ? Math.Round(m_RuleTool.LinePhysicalValue, 2)
                        : (m_CalibrationToolTypeCurrent == SurveyCalibrationToolType.Rectangle
                               ? Math.Round(m_RuleTool.SquarePhysicalValue, 2)
                               : 0.0);

            this.RaisePropertyChangedEvent("Measure");
        }

        private void OnGoNextRequested(EventArgs args) => GoNextRequested?.Invoke(this, args);

        /// <summary>
        /// When the drawn line's logical length changes, the scale is held fixed and the line's
        /// physical length is recomputed from it. For example, at 25 units per metre, a 750-unit
        /// line shows 30 m.
        /// </summary>
        private void RuleTool_LineLogicalValueChanged(object sender, EventArgs args)
        {
            m_RuleTool.LinePhysicalValue
                = LengthTypeHelpers.ConvertLength(
                    m_RuleTool.LineLogicalValue / m_MapScale.Value,
                    LengthType.Meters,
                    m_LengthTypeCurrent);

            UpdateMeasure();
        }

        /// <summary>
        /// A resized square likewise keeps the scale. At 25 units per metre, a 250000-unit square
        /// has side 20 m, so its area is 400 m².
        /// </summary>
        private void RuleTool_SquareLogicalValueChanged(object sender, EventArgs args)
        {
            m_RuleTool.SquarePhysicalValue
                = Math.Pow(
                    LengthTypeHelpers.ConvertLength(
                        Math.Sqrt(m_RuleTool.SquareLogicalValue) / m_MapScale.Value,
                        LengthType.Meters,
                        m_LengthTypeCurrent),
                    2);

            UpdateMeasure();
        }

        /// <summary>
        /// Reacts only to IsMetric changes on the settings object. It routes them through
        /// LengthTypeCurrent so values are converted and re-clamped.
        /// </summary>
        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is AppSettings appSettings && args.PropertyName == "IsMetric")
            {
                LengthTypeCurrent = appSettings.IsMetric
                                    ? LengthType.Meters
                                    : LengthType.Feet;

                // The MapScale getter and MapPhysicalUnitName both read the metric setting, so
                // they change even when LengthTypeCurrent was already set to the matching unit.
                this.RaisePropertyChangedEvent("MapScale");
                this.RaisePropertyChangedEvent("MapPhysicalUnitName");
            }
        }
    }
}
