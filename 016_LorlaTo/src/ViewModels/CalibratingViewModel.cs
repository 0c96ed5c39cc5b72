/*
 * Lets the user calibrate a map's scale by measuring a line or a square on the image with a rule
 * tool and typing its real length or area. The rule tool reports logical sizes in image pixels,
 * and the view model turns them into physical values in metres or feet. A typed value is clamped
 * to a range derived from the image size, then turned into pixels per metre and written to the
 * zone's MapScale, which also rescales the zone's size and walls. Events from the rule tool and
 * from the IsMetric setting feed changes back into the physical values and Measure. The
 * constructor sets an initial calibration from the zone's current MapScale. Dispose unsubscribes
 * and drops the zone, after which the guarded members throw ObjectDisposedException.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using LorlaTo.Converters;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Resources.Strings;
using LorlaTo.Views.Controls;
using Condition = BaseFramework.ViewModels.Cmd.Condition;
using Point = LorlaTo.Core.Heatmaps.Point;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// View model for Calibrating instrument tool.
    /// </summary>
    public class CalibratingViewModel : ViewModel, IDisposable
    {
        #region Constants

        /// <summary>
        /// The shortest image side divided by this gives the largest allowed pixels per metre, so
        /// the short side always spans at least 3 m; with a 600 px short side that is 200 px/m, so
        /// a 100 px line can be no shorter than 0.5 m.
        /// </summary>
        private const double CALIBRATION_MIN_LIMIT = 3.0;
        /// <summary>
        /// The longest image side divided by this gives the smallest allowed pixels per metre, so
        /// the long side spans at most 2000 m; with a 1000 px long side that is 0.5 px/m, so a 100
        /// px line can be at most 200 m.
        /// </summary>
        private const double CALIBRATION_MAX_LIMIT = 2000.0;

        #endregion Constants

        #region Fields & Properties

        /// <summary>
        /// Set only by Dispose; the guarded getters and setters test it first.
        /// </summary>
        private bool m_IsDisposed;
        /// <summary>
        /// Nulled by Dispose; its MapScale holds the calibration in pixels per metre.
        /// </summary>
        private Zone m_Data;
        private CalibratingMeasureType m_CalibratingMeasureType;
        private readonly MapViewCalibrationRuleTool m_RuleTool;
        private readonly MapViewBundle m_Bundle;
        /// <summary>
        /// The displayed measure, rounded to two decimals, in the current unit for Line and in
        /// squared units for Square.
        /// </summary>
        private double m_Measure;
        private LengthType m_LengthTypeCurrent;
        /// <summary>
        /// Set only by the Scale setter when the map scale actually changes.
        /// </summary>
        private bool m_IsDefaultChanged;
        /// <summary>
        /// Set when a typed value had to be rounded or clamped while saving; ContinueCmd consumes
        /// it to skip one continue.
        /// </summary>
        private bool m_IsChangingValue;
        /// <summary>
        /// Set from outside through IsSavingIsChangeValue and cleared by ContinueCmd.
        /// </summary>
        private bool m_IsSavingIsChangeValue;

        /// <summary>
        /// Property Data from CalibratingViewModel class.
        /// </summary>
        public Zone Data
        {
            get
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");

                return m_Data;
            }
        }

        /// <summary>
        /// Property Bundle from CalibratingViewModel class.
        /// </summary>
        public MapViewBundle Bundle
        {
            get { return m_Bundle; }
        }

        /// <summary>
        /// Property RuleTool from CalibratingViewModel class.
        /// </summary>
        public MapViewTool RuleTool
        {
            get
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");

                return m_RuleTool;
            }
        }

        /// <summary>
        /// Property CalibratingMeasureType from CalibratingViewModel class.
        /// </summary>
        public CalibratingMeasureType CalibratingMeasureType
        {
            get
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");

                return m_CalibratingMeasureType;
            }
            set
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");

                if (!Enum.IsDefined(typeof(CalibratingMeasureType), value))
                    throw new PropertyAssignmentException(value, "CalibratingMeasureType");

                if (m_CalibratingMeasureType != value)
                {
                    m_CalibratingMeasureType = value;
                    RaisePropertyChangedEvent("CalibratingMeasureType");
                    // Line and Square pick the matching rule shape; any other measure type turns
                    // the rule off.
                    m_RuleTool.RuleTypeCurrent = m_CalibratingMeasureType == CalibratingMeasureType.Line
                        ? MapViewCalibrationRuleTool.RuleType.Line
                        : (m_CalibratingMeasureType == CalibratingMeasureType.Square ? MapViewCalibrationRuleTool.RuleType.Square : MapViewCalibrationRuleTool.RuleType.None);
                    // Reloads the measure from the rule tool's stored physical value for the new
                    // shape rather than converting the old measure.
                    UpdateMeasure();
                }
            }
        }

        /// <summary>
        /// Property Measure from CalibratingViewModel class.
        /// </summary>
        public string Measure
        {
            // Not guarded against disposal; shows the value with at most two decimals in the
            // current culture.
            get { return Math.Round(m_Measure, 2).ToString(CultureInfo.CurrentCulture); }
            set
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");

                double measure;

                // NumberStyles.AllowDecimalPoint alone rejects signs, group separators and
                // surrounding spaces, so "-1" fails; on any rejection, re-raising Measure makes
                // the binding show the previous value again.
                if (string.IsNullOrEmpty(value) || !double.TryParse(value, NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out measure) || double.IsNaN(measure) || double.IsInfinity(measure))
                {
                    RaisePropertyChangedEvent("Measure");
                    return;
                }

                // Keeps the parsed value before rounding and clamping so a later step can tell
                // whether the input was altered.
                var oldMeasure = measure;

                var minSide = Math.Min(m_Bundle.MapSource.Image.PixelWidth, m_Bundle.MapSource.Image.PixelHeight);
                var physicalOfLogicalInit = minSide / CALIBRATION_MIN_LIMIT;
                // Lower bound: logical size divided by the largest pixels-per-metre, with a floor
                // of 0.01 m for a line or a 0.1 m side for a square (squared afterwards),
                // converted to the current unit; any other measure type gets 0.
                var min = m_CalibratingMeasureType == CalibratingMeasureType.Line
                    ? LengthTypeHelpers.ConvertLength(Math.Max(0.01, m_RuleTool.LineLogicalValue / physicalOfLogicalInit), LengthType.Meter, m_LengthTypeCurrent)
                    : (m_CalibratingMeasureType == CalibratingMeasureType.Square ? Math.Pow(LengthTypeHelpers.ConvertLength(Math.Max(0.1, Math.Sqrt(m_RuleTool.SquareLogicalValue) / physicalOfLogicalInit), LengthType.Meter, m_LengthTypeCurrent), 2) : 0);
                var maxSide = Math.Max(m_Bundle.MapSource.Image.PixelWidth, m_Bundle.MapSource.Image.PixelHeight);
                var physicalOfLogicalCompl = maxSide / CALIBRATION_MAX_LIMIT;
                // Upper bound from the smallest pixels-per-metre, without a floor; any other
                // measure type gets 0, so every input becomes 0.
                var max = m_CalibratingMeasureType == CalibratingMeasureType.Line
                    ? LengthTypeHelpers.ConvertLength(m_RuleTool.LineLogicalValue / physicalOfLogicalCompl, LengthType.Meter, m_LengthTypeCurrent)
                    : (m_CalibratingMeasureType == CalibratingMeasureType.Square ? Math.Pow(LengthTypeHelpers.ConvertLength(Math.Sqrt(m_RuleTool.SquareLogicalValue) / physicalOfLogicalCompl, LengthType.Meter, m_LengthTypeCurrent), 2) : 0);

                // Rounds, raises to the lower bound, then caps at the upper bound, so the upper
                // bound wins if they cross. With 600x1000 px, a 100 px line and metres, the range
                // is 0.5 to 200: typing 0.2 gives 0.5 and 500 gives 200.
                measure = Math.Min(max, Math.Max(min, Math.Round(measure, 2)));

                // The comparison uses the unrounded input, so rounding alone counts as a change:
                // 1.234 becomes 1.23 and sets the flag.
                if (m_IsSavingIsChangeValue && oldMeasure != measure)
                    m_IsChangingValue = true;

                // An unchanged value raises nothing and leaves the scale alone.
                if (m_Measure != measure)
                {
                    m_Measure = measure;
                    RaisePropertyChangedEvent("Measure");

                    if (m_CalibratingMeasureType == CalibratingMeasureType.Line)
                    {
                        m_RuleTool.LinePhysicalValue = m_Measure;
                        // Pixels per current unit; the Scale setter stores it in metres. It has to
                        // run before the next line, which reads the updated MapScale so that the
                        // square ruler matches the new calibration.
                        Scale = m_RuleTool.LineLogicalValue / m_RuleTool.LinePhysicalValue;
                        m_RuleTool.SquarePhysicalValue = Math.Pow(LengthTypeHelpers.ConvertLength(Math.Sqrt(m_RuleTool.SquareLogicalValue) / m_Data.MapScale, LengthType.Meter, m_LengthTypeCurrent), 2);
                    }
                    else if (m_CalibratingMeasureType == CalibratingMeasureType.Square)
                    {
                        m_RuleTool.SquarePhysicalValue = m_Measure;
                        // Compares square sides rather than areas so the result is a linear scale
                        // like the line case; the line ruler is then recomputed from the new
                        // MapScale.
                        Scale = Math.Sqrt(m_RuleTool.SquareLogicalValue) / Math.Sqrt(m_RuleTool.SquarePhysicalValue);
                        m_RuleTool.LinePhysicalValue = LengthTypeHelpers.ConvertLength(m_RuleTool.LineLogicalValue / m_Data.MapScale, LengthType.Meter, m_LengthTypeCurrent);
                    }
                }
            }
        }

        /// <summary>
        /// Property LengthTypeCurrent from CalibratingViewModel class.
        /// </summary>
        public LengthType LengthTypeCurrent
        {
            get { return m_LengthTypeCurrent; }
            set
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");

                if (!Enum.IsDefined(typeof(LengthType), value))
                    throw new PropertyAssignmentException(value, "LengthTypeCurrent");

                if (m_LengthTypeCurrent != value)
                {
                    // Kept so the existing physical values can be converted from the old unit.
                    var oldLengthType = m_LengthTypeCurrent;
                    m_LengthTypeCurrent = value;
                    RaisePropertyChangedEvent("LengthTypeCurrent");
                    RaisePropertyChangedEvent("LengthTypeCurrentName");
                    // Writing the setting may notify AppSettings_PropertyChanged, which assigns
                    // this same unit again; the equality check above turns that into a no-op.
                    AppSettings.Default.IsMetric = m_LengthTypeCurrent == LengthType.Meter;

                    // The allowed range is rebuilt in the new unit with the same limits as the
                    // Measure setter.
                    var minSide = Math.Min(m_Bundle.MapSource.Image.PixelWidth, m_Bundle.MapSource.Image.PixelHeight);
                    var physicalOfLogicalInit = minSide / CALIBRATION_MIN_LIMIT;
                    var maxSide = Math.Max(m_Bundle.MapSource.Image.PixelWidth, m_Bundle.MapSource.Image.PixelHeight);
                    var physicalOfLogicalFin = maxSide / CALIBRATION_MAX_LIMIT;
                    var max = LengthTypeHelpers.ConvertLength(m_RuleTool.LineLogicalValue / physicalOfLogicalFin, LengthType.Meter, m_LengthTypeCurrent);
                    var min = LengthTypeHelpers.ConvertLength(Math.Max(0.01, m_RuleTool.LineLogicalValue / physicalOfLogicalInit), LengthType.Meter, m_LengthTypeCurrent);

                    // Converts the line's physical length into the new unit and clamps it, so 1 m
                    // becomes about 3.28 ft.
                    m_RuleTool.LinePhysicalValue = Math.Min(max, Math.Max(min, LengthTypeHelpers.ConvertLength(m_RuleTool.LinePhysicalValue, oldLengthType, m_LengthTypeCurrent)));
                    m_RuleTool.LineUnitName = DocHelper.GetLengthTypeTinyName(m_LengthTypeCurrent);

                    max = Math.Pow(LengthTypeHelpers.ConvertLength(Math.Sqrt(m_RuleTool.SquareLogicalValue) / physicalOfLogicalFin, LengthType.Meter, m_LengthTypeCurrent), 2);
                    min = Math.Pow(LengthTypeHelpers.ConvertLength(Math.Max(0.1, Math.Sqrt(m_RuleTool.SquareLogicalValue) / physicalOfLogicalInit), LengthType.Meter, m_LengthTypeCurrent), 2);
                    // A square area is converted through its side and squared again, because areas
                    // do not convert by the linear factor.
                    m_RuleTool.SquarePhysicalValue = Math.Min(max, Math.Max(min, Math.Pow(LengthTypeHelpers.ConvertLength(Math.Sqrt(m_RuleTool.SquarePhysicalValue), oldLengthType, m_LengthTypeCurrent), 2)));
                    m_RuleTool.SquareUnitName = DocHelper.GetLengthTypeTinyName(m_LengthTypeCurrent) + "²";

                    // With no rule shape, 0.01 m is converted and inverted, so the map goes back
                    // to 100 pixels per metre, or about 30.48 pixels per foot.
                    Scale = m_CalibratingMeasureType == CalibratingMeasureType.Line
                        ? m_RuleTool.LineLogicalValue / m_RuleTool.LinePhysicalValue
                        : (m_CalibratingMeasureType == CalibratingMeasureType.Square
                            ? Math.Sqrt(m_RuleTool.SquareLogicalValue) / Math.Sqrt(m_RuleTool.SquarePhysicalValue)
                            : 1.0 / LengthTypeHelpers.ConvertLength(1.0 / 100.0, LengthType.Meter, m_LengthTypeCurrent));
                    // Refreshes the shown measure from the converted physical value.
                    UpdateMeasure();
                }
            }
        }

        /// <summary>
        /// Property LengthTypeCurrentName from CalibratingViewModel class.
        /// </summary>
        public string LengthTypeCurrentName
        {
            // Long name of the current unit, notified together with LengthTypeCurrent.
            get { return DocHelper.GetLengthTypeName(m_LengthTypeCurrent); }
        }

        /// <summary>
        /// Property IsSavingIsChangeValue from CalibratingViewModel class.
        /// </summary>
        public bool IsSavingIsChangeValue
        {
            get { return m_IsSavingIsChangeValue; }
            // Plain flag with no change notification.
            set { m_IsSavingIsChangeValue = value; }
        }

        /// <summary>
        /// Property ContinueCmd from CalibratingViewModel class.
        /// </summary>
        public ICommand ContinueCmd
        {
            get
            {
                // Each read builds a new command object; it can run only before disposal.
                return Cmd.Create(
                    new Operation(() =>
                    {
                        if (m_IsDisposed)
                            return;

                        // One Continue press ends the saving mode.
                        if (m_IsSavingIsChangeValue)
                            m_IsSavingIsChangeValue = false;

                        // If the last typed value was adjusted, this press is consumed so the user
                        // sees the corrected value, and the next press continues.
                        if (m_IsChangingValue)
                        {
                            m_IsChangingValue = false;
                            return;
                        }

                        OnContinue(EventArgs.Empty);
                    }),
                    new Condition(() => !m_IsDisposed));
            }
        }

        /// <summary>
        /// Property Scale from CalibratingViewModel class.
        /// </summary>
        public double Scale
        {
            // Converts MapScale from pixels per metre to pixels per current unit by inverting,
            // converting metres per pixel, and inverting again.
            get { return 1.0 / LengthTypeHelpers.ConvertLength(1.0 / m_Data.MapScale, LengthType.Meter, m_LengthTypeCurrent); }
            set
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");

                // Inverse of the getter: 10 px/ft means 1/10 ft, or 0.03048 m, per pixel, so about
                // 32.8 px/m.
                var mapScale = 1.0 / LengthTypeHelpers.ConvertLength(1.0 / value, m_LengthTypeCurrent, LengthType.Meter);
                // Equal values and values that are not positive leave everything unchanged.
                if (m_Data.MapScale != mapScale && 0 < mapScale)
                {
                    // Old scale divided by new scale: going from 50 to 100 px/m gives 0.5, so a
                    // wall end at 4 m moves to 2 m and stays on the same pixel.
                    var mapScaleFactor = m_Data.MapScale / mapScale;
                    m_Data.MapScale = (float) mapScale;
                    // The zone's size in metres is the image size in pixels divided by pixels per
                    // metre.
                    m_Data.Width = m_Bundle.MapSource.Image.PixelWidth / m_Data.MapScale;
                    m_Data.Height = m_Bundle.MapSource.Image.PixelHeight / m_Data.MapScale;
                    foreach (var item in m_Data.Walls)
                    {
                        // Begin and End are rebuilt from their Radius multiplied by the factor,
                        // keeping their place on the image.
                        item.Begin = new Point(item.Begin.Radius * mapScaleFactor);
                        item.End = new Point(item.End.Radius * mapScaleFactor);
                        // Wall widths scale with the map but are held between 0.01 and 10.
                        item.Width = Math.Max(0.01f, Math.Min(10f, item.Width * (float) mapScaleFactor));
                    }

                    // The history is cleared after rescaling, so earlier actions cannot be undone
                    // across the scale change.
                    m_Data.ActionHistory.Clear();
                    RaisePropertyChangedEvent("Scale");
                    m_IsDefaultChanged = true;
                }
            }
        }

        /// <summary>
        /// Property UnitShort from CalibratingViewModel class.
        /// </summary>
        public string UnitShort
        {
            // Reads the unit from the setting rather than from LengthTypeCurrent.
            get { return DocHelper.GetLengthTypeTinyName(AppSettings.Default.IsMetric ? LengthType.Meter : LengthType.Feet); }
        }

        /// <summary>
        /// Property IsDefaultChanged from CalibratingViewModel class.
        /// </summary>
        public bool IsDefaultChanged
        {
            get { return m_IsDefaultChanged; }
        }

        /// <summary>
        /// Event raises after continue operation.
        /// </summary>
        public event EventHandler Continue;

        #endregion Fields & Properties

        #region .ctor

        /// <summary>
        /// Initializes new instance of CalibratingViewModel.
        /// </summary>
        /// <param name="data">Created project zone.</param>
        /// <param name="bundle">Bundle map.</param>
        public CalibratingViewModel(Zone data, MapViewBundle bundle)
        {
            if (data == null)
                throw new ParameterException("data", data);

            if (bundle == null)
                throw new ParameterException("bundle", bundle);

            //Initialize Fields and Properties:
            m_IsDisposed = false;
            m_Data = data;
            m_Data.MapScale = data.MapScale;
            m_Bundle = bundle;
            m_IsChangingValue = false;
            m_IsSavingIsChangeValue = false;

            m_RuleTool = new MapViewCalibrationRuleTool();
            // Calibration starts with a line rule.
            m_RuleTool.RuleTypeCurrent = MapViewCalibrationRuleTool.RuleType.Line;
            // The rule tool's logical space is the image's pixel grid.
            m_RuleTool.MapLogicalSize = new Size(m_Bundle.MapSource.Image.PixelWidth, m_Bundle.MapSource.Image.PixelHeight);

            m_CalibratingMeasureType = CalibratingMeasureType.Line;
            // The starting unit comes from the IsMetric setting.
            m_LengthTypeCurrent = (AppSettings.Default.IsMetric ? LengthType.Meter : LengthType.Feet);
            m_RuleTool.LineUnitName = DocHelper.GetLengthTypeTinyName(m_LengthTypeCurrent);
            m_RuleTool.SquareUnitName = DocHelper.GetLengthTypeTinyName(m_LengthTypeCurrent) + "²";

            switch (m_CalibratingMeasureType)
            {
                case CalibratingMeasureType.Line:
                    var minSide = Math.Min(m_Bundle.MapSource.Image.PixelWidth, m_Bundle.MapSource.Image.PixelHeight);
                    var physicalOfLogicalInit = minSide / CALIBRATION_MIN_LIMIT;
                    var physicalOfLogicalFin = m_RuleTool.LineLogicalValue / m_Data.MapScale;
                    var maxSide = Math.Max(m_Bundle.MapSource.Image.PixelWidth, m_Bundle.MapSource.Image.PixelHeight);
                    var physicalOfLogicalCompl = m_RuleTool.LineLogicalValue / (maxSide / CALIBRATION_MAX_LIMIT);
                    // Starts from the length the zone's current MapScale gives the line, caps it
                    // at the upper bound, then raises it to the lower bound. With MapScale 50, a
                    // 100 px line and bounds 0.5 to 200, the measure is 2 m.
                    m_Measure = Math.Round(LengthTypeHelpers.ConvertLength(Math.Max(Math.Max(0.01, m_RuleTool.LineLogicalValue / physicalOfLogicalInit), Math.Min(physicalOfLogicalFin, physicalOfLogicalCompl)), LengthType.Meter, m_LengthTypeCurrent), 2);
                    m_RuleTool.LinePhysicalValue = m_Measure;
                    // MapScale is recomputed from the rounded measure so that it matches the value
                    // shown.
                    m_Data.MapScale = (float) (m_RuleTool.LineLogicalValue / LengthTypeHelpers.ConvertLength(m_RuleTool.LinePhysicalValue, m_LengthTypeCurrent, LengthType.Meter));
                    m_RuleTool.SquarePhysicalValue = Math.Pow(LengthTypeHelpers.ConvertLength(Math.Sqrt(m_RuleTool.SquareLogicalValue) / m_Data.MapScale, LengthType.Meter, m_LengthTypeCurrent), 2);
                    break;

                case CalibratingMeasureType.Square:
                    minSide = Math.Min(m_Bundle.MapSource.Image.PixelWidth, m_Bundle.MapSource.Image.PixelHeight);
                    physicalOfLogicalInit = minSide / CALIBRATION_MIN_LIMIT;
                    physicalOfLogicalFin = Math.Sqrt(m_RuleTool.SquareLogicalValue) / m_Data.MapScale;
                    maxSide = Math.Max(m_Bundle.MapSource.Image.PixelWidth, m_Bundle.MapSource.Image.PixelHeight);
                    physicalOfLogicalCompl = Math.Sqrt(m_RuleTool.SquareLogicalValue) / (maxSide / CALIBRATION_MAX_LIMIT);
                    m_Measure = Math.Round(Math.Pow(LengthTypeHelpers.ConvertLength(Math.Max(Math.Max(0.1, Math.Sqrt(m_RuleTool.SquareLogicalValue) / physicalOfLogicalInit), Math.Min(physicalOfLogicalFin, physicalOfLogicalCompl)), LengthType.Meter, m_LengthTypeCurrent), 2), 2);
                    m_RuleTool.SquarePhysicalValue = m_Measure;
                    m_Data.MapScale = (float) (Math.Sqrt(m_RuleTool.SquareLogicalValue) / LengthTypeHelpers.ConvertLength(Math.Sqrt(m_RuleTool.SquarePhysicalValue), m_LengthTypeCurrent, LengthType.Meter));
                    m_RuleTool.LinePhysicalValue = LengthTypeHelpers.ConvertLength(m_RuleTool.LineLogicalValue / m_Data.MapScale, LengthType.Meter, m_LengthTypeCurrent);
                    break;
            }

            // Setting up the initial calibration here does not count as a user change.
            m_IsDefaultChanged = false;

            //Subscribe:
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
            // Dragging the rule changes its logical size and is answered by the handlers below.
            m_RuleTool.LineLogicalValueChanged += RuleTool_LineLogicalValueChanged;
            m_RuleTool.SquareLogicalValueChanged += RuleTool_SquareLogicalValueChanged;

            // Publishes the initial measure.
            UpdateMeasure();
        }

        #endregion .ctor

        #region Events methods

        /// <summary>
        /// The scale stays fixed and the physical length follows the drawn length: with 50 px/m, a
        /// 150 px line reads 3 m.
        /// </summary>
        private void RuleTool_LineLogicalValueChanged(object sender, EventArgs args)
        {
            m_RuleTool.LinePhysicalValue = LengthTypeHelpers.ConvertLength(m_RuleTool.LineLogicalValue / m_Data.MapScale, LengthType.Meter, m_LengthTypeCurrent);
            UpdateMeasure();
        }

        /// <summary>
        /// The area is converted through its side: 10000 px² gives a 100 px side, which at 50 px/m
        /// is 2 m, shown as 4 m².
        /// </summary>
        private void RuleTool_SquareLogicalValueChanged(object sender, EventArgs args)
        {
            m_RuleTool.SquarePhysicalValue = Math.Pow(LengthTypeHelpers.ConvertLength(Math.Sqrt(m_RuleTool.SquareLogicalValue) / m_Data.MapScale, LengthType.Meter, m_LengthTypeCurrent), 2);
            UpdateMeasure();
        }

        /// <summary>
        /// Call a event raise.
        /// </summary>
        /// <param name="args">Event data.</param>
        private void OnContinue(EventArgs args)
        {
            // Raises Continue only when handlers are attached.
            if (Continue != null)
                Continue(this, args);
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            var set = sender as AppSettings;

            // Reacts only to IsMetric raised by an AppSettings sender.
            if (set != null && args.PropertyName == "IsMetric")
            {
                LengthTypeCurrent = set.IsMetric ? LengthType.Meter : LengthType.Feet;
                // Scale and UnitShort are notified even when the unit was already current, because
                // both depend on the setting.
                RaisePropertyChangedEvent("Scale");
                RaisePropertyChangedEvent("UnitShort");
            }
        }

        #endregion Events methods

        #region Public methods (Set/Get)

        #endregion Public methods (Set/Get)

        #region Public methods

        /// <summary>
        /// Release a memory.
        /// </summary>
        public void Dispose()
        {
            // Repeated calls do nothing.
            if (m_IsDisposed)
                return;

            m_Data = null;

            //Unsubscribe:
            m_RuleTool.SquareLogicalValueChanged -= RuleTool_SquareLogicalValueChanged;
            m_RuleTool.LineLogicalValueChanged -= RuleTool_LineLogicalValueChanged;
            // The static settings object keeps this instance reachable through its event until the
            // handler is removed.
            AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;

            m_IsDisposed = true;
        }

        /// <summary>
        /// Copies the stored physical value for the current shape, rounded to two decimals and 0
        /// with no shape, without clamping or touching the scale, then notifies Measure.
        /// </summary>
        private void UpdateMeasure()
        {
            m_Measure = m_CalibratingMeasureType == CalibratingMeasureType.Line
                ? Math.Round(m_RuleTool.LinePhysicalValue, 2)
                : (m_CalibratingMeasureType == CalibratingMeasureType.Square ? Math.Round(m_RuleTool.SquarePhysicalValue, 2) : 0.0);
            RaisePropertyChangedEvent("Measure");
        }

        #endregion Public methods

        #region Protected methods
        #endregion Protected methods

        #region Private methods
        #endregion Private methods

        #region Helpers
        #endregion Helpers
    }
}
