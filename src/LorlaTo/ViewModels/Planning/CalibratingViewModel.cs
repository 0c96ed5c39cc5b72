/*
 * View model for a map calibration dialog: the user drags a ruler over the map image and types the
 * real length of a line, or the real area of a square, and the zone's MapScale (logical units per
 * meter) is derived from it. The constructor seeds the typed measure from the zone's current
 * MapScale. After that, redrawing the ruler keeps the scale and recomputes the physical value,
 * while typing a measure keeps the ruler and changes the scale, which also rescales the zone's
 * walls. Unit changes flow both ways with AppSettings.IsMetric. Dispose must run to detach the
 * settings and ruler handlers.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Controls;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels.Planning
{
   /// <summary>
   /// A view model for calibration dialog.
   /// </summary>
   public class CalibratingViewModel : ViewModel, IDisposable
   {
      #region Private fields

      /// <summary>
      /// The value indicating whether this instance is disposed.
      /// Hint: Use property IsDisposed to get the value of this field out of the scope of the current class and its derived classes.
      /// </summary>
      private bool m_IsDisposed;

      /// <summary>
      /// The measure type.
      /// Hint: Use property CalibratingMeasureType to get the value of this field out of the scope of the current class and its derived classes.
      /// </summary>
      private CalibratingMeasureType m_CalibratingMeasureType;

      /// <summary>
      /// The data.
      /// Hint: Use property Data to get the value of this field out of the scope of the current class and its derived classes.
      /// </summary>
      private Zone m_Data;

      /// <summary>
      /// The measure value in the current length unit.
      /// </summary>
      private double m_Measure;

      /// <summary>
      /// The current length unit type.
      /// </summary>
      private LengthType m_LengthTypeCurrent;

      /// <summary>
      /// The value indicating whether default calibration is changed.
      /// </summary>
      private bool m_IsDefaultChanged;

      /// <summary>
      /// The value indicating whether the entered measure was corrected while saving.
      /// </summary>
      private bool m_IsChangingValue;

      /// <summary>
      /// The value indicating whether LeaveFocus of Measure TextBox changes the Measure value.
      /// </summary>
      private bool m_IsSavingIsChangeValue;

      /// <summary>
      /// The field indicating calibration minimum limit.
      /// </summary>
      private const double CALIBRATION_MIN_LIMIT = 3;

      /// <summary>
      /// The field indicating calibration maximum limit.
      /// </summary>
      private const double CALIBRATION_MAX_LIMIT = 2000;

      /// <summary>
      /// The measurement tool.
      /// Hint: Use property RuleTool to get the value of this field out of the scope of the current class and its derived classes.
      /// </summary>
      private readonly MapViewCalibrationRuleTool m_RuleTool;

      /// <summary>
      /// The bundle of map source and map view.
      /// Hint: Use property Bundle to get the value of this field out of the scope of the current class and its derived classes.
      /// </summary>
      private readonly MapViewBundle m_Bundle;

      #endregion

      #region Events

      /// <summary>
      /// Occurs after calibration 
      /// </summary>
      public event EventHandler Continue;

      #endregion

      #region Public properties

      /// <summary>
      /// The zone being calibrated.
      /// </summary>
      public LorlaTo.Core.Data.Planning.Zone Data
      {
         get
         {
            // Dispose sets m_Data to null, so reading after disposal throws instead of returning
            // null.
            if (m_IsDisposed)
            {
               throw new ObjectDisposedException("Object was disposed.");
            }

            return m_Data;
         }
      }

      /// <summary>
      /// The bundle of map source and map view.
      /// </summary>
      public MapViewBundle Bundle
      {
         get { return m_Bundle; }
      }

      /// <summary>
      /// The measurement tool.
      /// </summary>
      public MapViewTool RuleTool
      {
         get
         {
            if (m_IsDisposed)
            {
               throw new ObjectDisposedException("Object was disposed.");
            }

            return m_RuleTool;
         }
      }

      /// <summary>
      /// The measure type.
      /// </summary>
      public CalibratingMeasureType CalibratingMeasureType
      {
         get
         {
            if (m_IsDisposed)
            {
               throw new ObjectDisposedException("Object was disposed.");
            }

            return m_CalibratingMeasureType;
         }

         set
         {
            if (m_IsDisposed)
            {
               throw new ObjectDisposedException("Object was disposed.");
            }

            // Enum.IsDefined rejects integers cast to the enum that match no declared member.
            if (!Enum.IsDefined(typeof(CalibratingMeasureType), value))
            {
               throw new PropertyAssignmentException(value, nameof(CalibratingMeasureType));
            }

            // Only the ruler's mode changes here; UpdateMeasure then reloads m_Measure from that
            // mode's stored physical value, so switching modes never changes the scale.
            if (m_CalibratingMeasureType != value)
            {
               m_CalibratingMeasureType = value;

               RaisePropertyChangedEvent(nameof(CalibratingMeasureType));

               // Any measure type other than Line or Square puts the ruler into Unknown.
               m_RuleTool.RuleTypeCurrent = m_CalibratingMeasureType switch
               {
                  CalibratingMeasureType.Line => MapViewCalibrationRuleTool.RuleType.Line,
                  CalibratingMeasureType.Square => MapViewCalibrationRuleTool.RuleType.Square,
                  _ => MapViewCalibrationRuleTool.RuleType.Unknown,
               };

               UpdateMeasure();
            }
         }
      }

      /// <summary>
      /// The measure value.
      /// </summary>
      public string Measure
      {
         get
         {
            // Rounded to two decimals and formatted for the current culture, so 3.14159 displays
            // as "3.14", or as "3,14" where the comma is the decimal separator.
            return Math.Round(m_Measure, 2).ToString(CultureInfo.CurrentCulture);
         }

         set
         {
            if (m_IsDisposed)
            {
               throw new ObjectDisposedException("Object was disposed.");
            }

            // Only digits and the culture's decimal point are accepted, so signs and group
            // separators fail to parse; on rejection the notification makes the binding show the
            // stored value again.
            if (string.IsNullOrEmpty(value) ||
                !double.TryParse(value, NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out var measure) ||
                double.IsNaN(measure) || double.IsInfinity(measure))
            {
               RaisePropertyChangedEvent(nameof(Measure));
               return;
            }

            // Lower bound in meters: with a 1200x900 image, minValue is 300 pixels per meter, so a
            // 600-unit line can't be set below 2 m and the short side must span at least 3 m.
            var minValue = Math.Min(m_Bundle.MapSource.Image.PixelWidth, m_Bundle.MapSource.Image.PixelHeight) / CALIBRATION_MIN_LIMIT;

            double physicalMin, physicalMax;
            switch (m_CalibratingMeasureType)
            {
               case CalibratingMeasureType.Line:
               {
                  physicalMin = LengthTypeHelpers.ConvertLength(
                     Math.Max(0.01, m_RuleTool.LineLogicalValue / minValue),
                     LengthType.Meters,
                     m_LengthTypeCurrent);
                  break;
               }

               case CalibratingMeasureType.Square:
               {
                  // The area bound is applied to the square's side length, with a floor of 0.1 m,
                  // then converted and squared, so the conversion factor is squared too.
                  physicalMin = Math.Pow(
                     LengthTypeHelpers.ConvertLength(
                        Math.Max(0.1, Math.Sqrt(m_RuleTool.SquareLogicalValue) / minValue),
                        LengthType.Meters,
                        m_LengthTypeCurrent),
                     2);
                  break;
               }

               default:
               {
                  // Both bounds are 0 for any other type, so the clamp below yields 0.
                  physicalMin = 0;
                  break;
               }
            }

            // Upper bound: a 1200-pixel long side gives 0.6 pixels per meter, so a 600-unit line
            // can't exceed 1000 m and the long side spans at most 2000 m.
            var maxValue = Math.Max(m_Bundle.MapSource.Image.PixelWidth, m_Bundle.MapSource.Image.PixelHeight) / CALIBRATION_MAX_LIMIT;
            switch (m_CalibratingMeasureType)
            {
               case CalibratingMeasureType.Line:
               {
                  physicalMax = LengthTypeHelpers.ConvertLength(m_RuleTool.LineLogicalValue / maxValue, LengthType.Meters, m_LengthTypeCurrent);
                  break;
               }

               case CalibratingMeasureType.Square:
               {
                  physicalMax = Math.Pow(LengthTypeHelpers.ConvertLength(Math.Sqrt(m_RuleTool.SquareLogicalValue) / maxValue, LengthType.Meters, m_LengthTypeCurrent), 2);
                  break;
               }

               default:
               {
                  physicalMax = 0;
                  break;
               }
            }

            var oldMeasure = measure;
            // The input is rounded first, then clamped; the maximum is applied last, so it wins if
            // the minimum exceeds it. Example: entering 0.5 against a minimum of 2 stores 2.
            measure = Math.Min(physicalMax, Math.Max(physicalMin, Math.Round(measure, 2)));

            // A clamp counts as a correction only while the view has set IsSavingIsChangeValue;
            // ContinueCmd consumes this flag.
            if ((m_IsSavingIsChangeValue) && (oldMeasure != measure))
            {
               m_IsChangingValue = true;
            }

            // Nothing happens when the clamped value equals the stored one, so retyping the same
            // number changes neither the scale nor the walls.
            if (m_Measure != measure)
            {
               m_Measure = measure;
               RaisePropertyChangedEvent(nameof(Measure));

               switch (m_CalibratingMeasureType)
               {
                  case CalibratingMeasureType.Line:
                     m_RuleTool.LinePhysicalValue = m_Measure;
                     // Scale is in logical units per current unit; its setter converts back to
                     // meters and rescales the walls. The square ruler is then recomputed from the
                     // new MapScale so both rulers agree.
                     Scale = m_RuleTool.LineLogicalValue / m_RuleTool.LinePhysicalValue;
                     m_RuleTool.SquarePhysicalValue = Math.Pow(LengthTypeHelpers.ConvertLength(
                        Math.Sqrt(m_RuleTool.SquareLogicalValue) / m_Data.MapScale,
                        LengthType.Meters,
                        m_LengthTypeCurrent), 2);
                     break;

                  case CalibratingMeasureType.Square:
                     m_RuleTool.SquarePhysicalValue = m_Measure;
                     // Square roots turn the area ratio into a linear scale; the line ruler is
                     // then resynced from the new MapScale.
                     Scale = Math.Sqrt(m_RuleTool.SquareLogicalValue) / Math.Sqrt(m_RuleTool.SquarePhysicalValue);
                     m_RuleTool.LinePhysicalValue = LengthTypeHelpers.ConvertLength(
                        m_RuleTool.LineLogicalValue / m_Data.MapScale,
                        LengthType.Meters,
                        m_LengthTypeCurrent);
                     break;
               }
            }
         }
      }

      /// <summary>
      /// Value indicating unit measure type.
      /// </summary>
      public LengthType LengthTypeCurrent
      {
         get
         {
            return m_LengthTypeCurrent;
         }

         set
         {
            if (m_IsDisposed)
            {
               throw new ObjectDisposedException("Object was disposed.");
            }

            if (!Enum.IsDefined(typeof(LengthType), value))
            {
               throw new PropertyAssignmentException(value, nameof(LengthTypeCurrent));
            }

            // The field is assigned before the setting is written, so if writing IsMetric raises
            // PropertyChanged, the settings handler finds the unit unchanged and does nothing
            // further.
            if (m_LengthTypeCurrent != value)
            {
               var oldLengthType = m_LengthTypeCurrent;
               m_LengthTypeCurrent = value;

               RaisePropertyChangedEvent(nameof(LengthTypeCurrent));
               RaisePropertyChangedEvent(nameof(LengthTypeCurrentName));

               // Save measurement unit setting
               AppSettings.Default.IsMetric = m_LengthTypeCurrent == LengthType.Meters;

               var minValue = Math.Min(m_Bundle.MapSource.Image.PixelWidth, m_Bundle.MapSource.Image.PixelHeight) / CALIBRATION_MIN_LIMIT;
               var maxValue = Math.Max(m_Bundle.MapSource.Image.PixelWidth, m_Bundle.MapSource.Image.PixelHeight) / CALIBRATION_MAX_LIMIT;

               // The old physical line length is converted into the new unit and clamped into the
               // same bounds the Measure setter uses, now expressed in the new unit.
               m_RuleTool.LinePhysicalValue = Math.Min(
                  LengthTypeHelpers.ConvertLength(m_RuleTool.LineLogicalValue / maxValue, LengthType.Meters, m_LengthTypeCurrent),
                  Math.Max(
                     LengthTypeHelpers.ConvertLength(Math.Max(0.01, m_RuleTool.LineLogicalValue / minValue), LengthType.Meters, m_LengthTypeCurrent),
                     LengthTypeHelpers.ConvertLength(m_RuleTool.LinePhysicalValue, oldLengthType, m_LengthTypeCurrent)));
               m_RuleTool.LineUnitName = LorlaTo.Resources.Strings.DocHelper.GetLengthTypeTinyName(m_LengthTypeCurrent);

               // Same conversion for the area, done on the side length and squared, with the 0.1 m
               // side floor.
               m_RuleTool.SquarePhysicalValue = Math.Min(
                  Math.Pow(LengthTypeHelpers.ConvertLength(Math.Sqrt(m_RuleTool.SquareLogicalValue) / maxValue, LengthType.Meters, m_LengthTypeCurrent), 2),
                  Math.Max(
                     Math.Pow(
                        LengthTypeHelpers.ConvertLength(Math.Max(0.1, Math.Sqrt(m_RuleTool.SquareLogicalValue) / minValue), LengthType.Meters, m_LengthTypeCurrent), 2),
                     Math.Pow(LengthTypeHelpers.ConvertLength(Math.Sqrt(m_RuleTool.SquarePhysicalValue), oldLengthType, m_LengthTypeCurrent), 2)));
               m_RuleTool.SquareUnitName = LorlaTo.Resources.Strings.DocHelper.GetLengthTypeTinyName(m_LengthTypeCurrent) + "²";

               // The scale is rebuilt from the converted ruler values. When no clamp applied, it
               // matches the existing MapScale and the Scale setter changes nothing; a clamp
               // shifts MapScale and rescales the walls.
               double scale = 1;
               switch (m_CalibratingMeasureType)
               {
                  case CalibratingMeasureType.Line:
                     scale = m_RuleTool.LineLogicalValue / m_RuleTool.LinePhysicalValue;
                     break;

                  case CalibratingMeasureType.Square:
                     scale = Math.Sqrt(m_RuleTool.SquareLogicalValue) / Math.Sqrt(m_RuleTool.SquarePhysicalValue);
                     break;

                  default:
                     // For any other measure type, a fixed 100 m converted into the current unit
                     // is used as the scale.
                     scale = LengthTypeHelpers.ConvertLength(100, LengthType.Meters, m_LengthTypeCurrent);
                     break;
               }

               Scale = scale;

               UpdateMeasure();
            }
         }
      }

      /// <summary>
      /// Value indicating unit measure type.
      /// </summary>
      public string LengthTypeCurrentName
      {
         get
         {
            // Localized full unit name; notified together with LengthTypeCurrent in its setter.
            return LorlaTo.Resources.Strings.DocHelper.GetLengthTypeName(m_LengthTypeCurrent);
         }
      }

      /// <summary>
      /// While true, a clamped entry in the Measure setter is recorded, so the next ContinueCmd run
      /// shows the corrected value instead of continuing. It has no disposed check and raises no
      /// notification.
      /// </summary>
      public bool IsSavingIsChangeValue
      {
         get
         {
            return m_IsSavingIsChangeValue;
         }

         set
         {
            m_IsSavingIsChangeValue = value;
         }
      }

      /// <summary>
      /// The command <see cref="ICommand"/> for <see cref="CalibratingModalDialog"/>.
      /// </summary>
      public ICommand ContinueCmd
      {
         get
         {
            // A new command object is built on every read. The saving flag is always cleared. If
            // the last committed entry was clamped, this run only clears that mark, so the user
            // sees the corrected value and must confirm again. Otherwise Continue is raised.
            return Cmd.Create(new Cmd.Operation(() =>
            {
               if (!m_IsDisposed)
               {
                  if (m_IsSavingIsChangeValue)
                  {
                     m_IsSavingIsChangeValue = false;
                  }

                  if (!m_IsChangingValue)
                  {
                     OnContinue(EventArgs.Empty);
                  }
                  else
                  {
                     m_IsChangingValue = false;
                  }
               }
            }
            ), new Cmd.Condition(() =>
            {
               // Executable until Dispose runs.
               return !m_IsDisposed;
            }
            ));
         }
      }

      /// <summary>
      /// The map scale in the current length unit.
      /// </summary>
      public double Scale
      {
         get
         {
            // Converts MapScale from logical units per meter into logical units per current unit
            // by converting the length of one logical unit. In meters this equals MapScale.
            return 1.0 / LengthTypeHelpers.ConvertLength(1.0 / m_Data.MapScale, LengthType.Meters, m_LengthTypeCurrent);
         }

         set
         {
            if (m_IsDisposed)
            {
               throw new ObjectDisposedException("Object was disposed.");
            }

            // Inverse of the getter: turns a per-current-unit scale back into logical units per
            // meter.
            var scale = 1.0 / LengthTypeHelpers.ConvertLength(1 / value, m_LengthTypeCurrent, LengthType.Meters);
            // Unchanged or non-positive results are ignored; a NaN result also fails the 0 < scale
            // test.
            if (m_Data.MapScale != scale && 0 < scale)
            {
               // Ratio of old to new MapScale. Example: MapScale going from 20 to 10 gives ratio
               // 2, so wall endpoint radii and widths double, with widths kept within the wall
               // thickness limits.
               var ratio = m_Data.MapScale / scale;
               m_Data.MapScale = (float) scale;
               foreach (var wall in m_Data.Walls)
               {
                  wall.Begin = new Core.Heatmaps.Shapes.Point(wall.Begin.Radius * ratio);
                  wall.End = new Core.Heatmaps.Shapes.Point(wall.End.Radius * ratio);
                  wall.Width = Math.Max(WallsCollectionViewModel.MIN_THICKNESS, Math.Min(WallsCollectionViewModel.MAX_THICKNESS, wall.Width * (float)ratio));
               }

               // History is reset after the walls are rescaled, so earlier entries are not
               // replayed over the rescaled walls.
               m_Data.History.Reset();
               RaisePropertyChangedEvent(nameof(Scale));
               // Set only here, so it is true only after an accepted scale change through this
               // setter; the constructor's own MapScale write doesn't count.
               m_IsDefaultChanged = true;
            }
         }
      }

      /// <summary>
      /// Value indicating units of measurement.
      /// </summary>
      public string UnitShort
      {
         get
         {
            // Reads the setting rather than m_LengthTypeCurrent; the two stay in step because the
            // unit setter writes the setting and the settings handler reads it back.
            var lengthType = AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet;
            return DocHelper.GetLengthTypeTinyName(lengthType);
         }
      }

      /// <summary>
      /// Gets a value indicating whether default calibration is changed.
      /// </summary>
      public bool IsDefaultChanged
      {
         get
         {
            return m_IsDefaultChanged;
         }
      }

      #endregion

      #region Public methods

      /// <summary>
      /// Class constructor
      /// </summary>
      /// <param name="data">The <see cref="LorlaTo.Core.Data.Planning.Zone"/>.</param>
      /// <param name="bundle">The bundle of map view and map source.</param>
      public CalibratingViewModel(Zone data, MapViewBundle bundle)
      {
         // Both arguments are required; every later step reads the zone and the bundle's image.
         if (data == null)
         {
            throw new ParameterException(nameof(data), data, null);
         }

         if (bundle == null)
         {
            throw new ParameterException(nameof(bundle), bundle, null);
         }

         m_IsDisposed = false;

         m_Data = data;
         m_Data.MapScale = data.MapScale;
         m_Bundle = bundle;

         m_IsChangingValue = false;
         m_IsSavingIsChangeValue = false;
         // The ruler starts in Line mode and measures in the image's pixel size as logical units.
         m_RuleTool = new MapViewCalibrationRuleTool
         {
            RuleTypeCurrent = MapViewCalibrationRuleTool.RuleType.Line,
            MapLogicalSize = new Size(m_Bundle.MapSource.Image.PixelWidth, m_Bundle.MapSource.Image.PixelHeight),
         };

         m_CalibratingMeasureType = CalibratingMeasureType.Line;
         // Initial unit comes from the persisted metric setting: Meters if metric, Feet otherwise.
         m_LengthTypeCurrent = AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet;

         m_RuleTool.LineUnitName = LorlaTo.Resources.Strings.DocHelper.GetLengthTypeTinyName(m_LengthTypeCurrent);
         m_RuleTool.SquareUnitName = LorlaTo.Resources.Strings.DocHelper.GetLengthTypeTinyName(m_LengthTypeCurrent) + "²";

         switch (m_CalibratingMeasureType)
         {
            case CalibratingMeasureType.Line:
            {
               // Initial measure: the ruler's logical length divided by MapScale gives meters,
               // clamped to the bounds used in the Measure setter, then converted and rounded.
               // Example: a 600-unit ruler with MapScale 500 gives 1.2 m, clamped to 2 m with a
               // 1200x900 image.
               var physicalMin = Math.Max(0.01, m_RuleTool.LineLogicalValue / (Math.Min(m_Bundle.MapSource.Image.PixelWidth, m_Bundle.MapSource.Image.PixelHeight) / CALIBRATION_MIN_LIMIT));
               var physicalMax = m_RuleTool.LineLogicalValue / (Math.Max(m_Bundle.MapSource.Image.PixelWidth, m_Bundle.MapSource.Image.PixelHeight) / CALIBRATION_MAX_LIMIT);
               var map_scale = m_RuleTool.LineLogicalValue / m_Data.MapScale;
               m_Measure = Math.Round(LengthTypeHelpers.ConvertLength(Math.Max(physicalMin, Math.Min(map_scale, physicalMax)), LengthType.Meters, m_LengthTypeCurrent), 2);
               m_RuleTool.LinePhysicalValue = m_Measure;
               // MapScale is rewritten directly from the rounded, clamped measure (300 in the
               // example above), bypassing the Scale setter, so walls are not rescaled and the
               // history is kept.
               m_Data.MapScale = (float)(m_RuleTool.LineLogicalValue / LengthTypeHelpers.ConvertLength(m_RuleTool.LinePhysicalValue, m_LengthTypeCurrent, LengthType.Meters));
               // Square ruler synced to the rewritten MapScale.
               m_RuleTool.SquarePhysicalValue = Math.Pow(LengthTypeHelpers.ConvertLength(Math.Sqrt(m_RuleTool.SquareLogicalValue) / m_Data.MapScale,
                  LengthType.Meters, m_LengthTypeCurrent), 2);
               break;
            }

            case CalibratingMeasureType.Square:
            {
               var physicalMin = Math.Max(0.1, Math.Sqrt(m_RuleTool.SquareLogicalValue) / (Math.Min(m_Bundle.MapSource.Image.PixelWidth, m_Bundle.MapSource.Image.PixelHeight) / CALIBRATION_MIN_LIMIT));
               var physicalMax = Math.Sqrt(m_RuleTool.SquareLogicalValue) / (Math.Max(m_Bundle.MapSource.Image.PixelWidth, m_Bundle.MapSource.Image.PixelHeight) / CALIBRATION_MAX_LIMIT);
               var map_scale = Math.Sqrt(m_RuleTool.SquareLogicalValue) / m_Data.MapScale;
               m_Measure = Math.Round(Math.Pow(LengthTypeHelpers.ConvertLength(Math.Max(physicalMin, Math.Min(map_scale, physicalMax)), LengthType.Meters, m_LengthTypeCurrent), 2), 2);
               m_RuleTool.SquarePhysicalValue = m_Measure;
               m_Data.MapScale = (float)(Math.Sqrt(m_RuleTool.SquareLogicalValue) / LengthTypeHelpers.ConvertLength(Math.Sqrt(m_RuleTool.SquarePhysicalValue), m_LengthTypeCurrent, LengthType.Meters));
               // Line ruler synced to the MapScale derived from the area.
               m_RuleTool.LinePhysicalValue = LengthTypeHelpers.ConvertLength(m_RuleTool.LineLogicalValue / m_Data.MapScale,
                  LengthType.Meters, m_LengthTypeCurrent);
               break;
            }
         }

         // Reset here so the constructor's own MapScale rewrite is not reported as a change.
         m_IsDefaultChanged = false;

         // Handlers are attached only after the initial values are in place, so they can't fire on
         // a half-built instance.
         AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;

         m_RuleTool.LineLogicalValueChanged += RuleTool_LineLogicalValueChanged;
         m_RuleTool.SquareLogicalValueChanged += RuleTool_SquareLogicalValueChanged;

         // Reloads m_Measure from the ruler's value, rounded, and notifies the view.
         UpdateMeasure();
      }

      #endregion

      #region Public methods

      /// <summary>
      /// Implementation of <see cref="System.IDisposable.Dispose"/>
      /// </summary>
      public void Dispose()
      {
         // Calling Dispose again does nothing. Detaching from AppSettings.Default matters because
         // that subscription keeps this instance referenced.
         if (!m_IsDisposed)
         {
            m_Data = null;

            m_RuleTool.SquareLogicalValueChanged -= RuleTool_SquareLogicalValueChanged;
            m_RuleTool.LineLogicalValueChanged -= RuleTool_LineLogicalValueChanged;

            AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;

            m_IsDisposed = true;
         }
      }

      #endregion

      #region Private methods

      /// <summary>
      /// Updates measure value on layer measurement change.
      /// </summary>
      private void UpdateMeasure()
      {
         // Copies the ruler's physical value for the active mode into m_Measure without clamping
         // and without touching the scale; any other mode shows 0.
         switch (m_CalibratingMeasureType)
         {
            case CalibratingMeasureType.Line:
               {
                  m_Measure = Math.Round(m_RuleTool.LinePhysicalValue, 2);
                  break;
               }

            case CalibratingMeasureType.Square:
               {
                  m_Measure = Math.Round(m_RuleTool.SquarePhysicalValue, 2);
                  break;
               }

            default:
               {
                  m_Measure = 0;
                  break;
               }
         }

         RaisePropertyChangedEvent(nameof(Measure));
      }

      #endregion

      #region Private event handlers

      private void RuleTool_LineLogicalValueChanged(object sender, EventArgs args)
      {
         // Redrawing the line keeps the scale fixed: 600 logical units at MapScale 50 read as 12 m
         // before unit conversion.
         m_RuleTool.LinePhysicalValue = LengthTypeHelpers.ConvertLength(m_RuleTool.LineLogicalValue / m_Data.MapScale, LengthType.Meters, m_LengthTypeCurrent);
         UpdateMeasure();
      }

      private void RuleTool_SquareLogicalValueChanged(object sender, EventArgs args)
      {
         // The side length is converted, then squared: an area of 2500 logical units at MapScale
         // 50 gives a 1 m side, so 1 m².
         m_RuleTool.SquarePhysicalValue = Math.Pow(LengthTypeHelpers.ConvertLength(Math.Sqrt(m_RuleTool.SquareLogicalValue) / m_Data.MapScale,
            LengthType.Meters, m_LengthTypeCurrent), 2);
         UpdateMeasure();
      }

      #endregion

      #region Private protected methods

      /// <summary>
      /// Implementation of <see cref="Continue"/> event call
      /// </summary>
      /// <param name="args"></param>
      private void OnContinue(EventArgs args)
      {
         // Nothing happens when no handler is attached.
         Continue?.Invoke(this, args);
      }

      #endregion

      #region AppSettings

      /// <summary>
      /// Only IsMetric changes coming from an AppSettings sender are handled.
      /// </summary>
      private void AppSettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
      {
         if (sender is AppSettings settings)
         {
            if (args.PropertyName == nameof(AppSettings.IsMetric))
            {
               // Goes through the full unit setter, which converts the rulers and rescales if
               // clamping requires it. The Scale and UnitShort notifications are raised even when
               // the unit was already current.
               LengthTypeCurrent = settings.IsMetric ? LengthType.Meters : LengthType.Feet;
               RaisePropertyChangedEvent(nameof(Scale));
               RaisePropertyChangedEvent(nameof(UnitShort));
            }
         }
      }

      #endregion
   }
}
