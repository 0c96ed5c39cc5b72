/*
 * Backs a creation dialog that collects a level name, description and length unit, then produces a
 * map image and its scale for the new zone. The map is either loaded from a picture or PDF file or
 * drawn as a blank white canvas from an entered width and length. Options given to the constructor
 * decide which fields are shown and which of them are registered for validation.
 * OnDataErrorInfoProperty validates each registered field and folds all canvas-related messages
 * into the single CanvasSizeError text. CreateCommand re-checks errors and name uniqueness, builds
 * the map, stores MapSource and MapImageScale, and closes the window with a true result.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Base.Enums;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Models;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    public sealed class ZoneBuildingCreationViewModel : DataErrorInfoViewModel, IDisposable
    {
        /// <summary>
        /// Validation keys, also passed to each NumberBoxViewModel as its property name;
        /// CANVAS_ASPECT_RATIO has no property of its own and serves only as a key holding the
        /// width-to-length ratio error.
        /// </summary>
        private const string LEVEL_NAME = "LevelName";
        private const string CANVAS_WIDTH = "Width";
        private const string CANVAS_LENGTH = "Length";
        private const string CANVAS_ASPECT_RATIO = "CanvasAspectRatio";
        private const string ZONE_HEIGHT = "ZoneHeight";
        /// <summary>
        /// Largest gap, in pixels, allowed between a generated image side and that side's length in
        /// meters times the chosen scale before CreateImage falls back to the uncapped ratio.
        /// </summary>
        private const double MAP_SIDE_ERROR_MAX_PIXELS = 1.0;
        private bool m_IsDisposed;

        private readonly ZoneBuildingCreationOptions m_Options;
        private string m_LevelName;
        private string m_Description;

        private MapType m_MapTypeCurrent;
        private NumberBoxViewModel m_Width;
        private NumberBoxViewModel m_Length;
        private NumberBoxViewModel m_ZoneHeight;
        private bool m_IsCanvasSizeInvalid;
        private string m_CanvasSizeError;
        private LengthType m_LengthTypeCurrent;
        private MapSource m_MapSource;
        private MapScale m_MapImageScale;

        public ZoneBuildingCreationOptions Options => m_Options;

        public AppearanceType AppearanceTypeCurrent => m_Options.Appearance;

        public bool IncludeLevel => m_Options.IncludeLevel;

        public bool IsAdditionalZoneInBuilding => m_Options.IsAdditionalZoneInBuilding;

        public bool IsTopFieldsVisible => IsLevelNameVisible;

        public bool IsLevelNameVisible => m_Options.IncludeLevel;

        /// <summary>
        /// Survey and planning dimension fields are mutually exclusive, because they depend on the
        /// appearance, and neither shows for an extra zone added to an existing building.
        /// </summary>
        public bool IsZoneSurveyDimensionsVisible => m_Options.IncludeLevel && !m_Options.IsAdditionalZoneInBuilding && m_Options.Appearance == AppearanceType.Survey;

        public bool IsZonePlanningDimensionsVisible => m_Options.IncludeLevel && !m_Options.IsAdditionalZoneInBuilding && m_Options.Appearance == AppearanceType.Planning;

        /// <summary>
        /// Height is asked for only in planning appearance, or, through IsCreateLevelHeightVisible,
        /// when the zone is added to a building.
        /// </summary>
        public bool IsZoneHeightVisible => IsZonePlanningDimensionsVisible;

        public bool IsCreateLevelHeightVisible => m_Options.IsAdditionalZoneInBuilding;

        public bool IsCreateLevelDimensionsVisible => m_Options.IsAdditionalZoneInBuilding;

        public string LevelName
        {
            get => m_LevelName;
            set
            {
                // Null is rejected rather than stored, so validation and uniqueness checks can
                // always compare m_LevelName as a string.
                if (value == null)
                    throw new PropertyAssignmentException(value, LEVEL_NAME);
                if (m_LevelName != value)
                {
                    m_LevelName = value;
                    RaisePropertyChangedEvent(LEVEL_NAME);
                }
            }
        }

        public string Description
        {
            get => m_Description;
            set
            {
                if (value == null)
                    throw new PropertyAssignmentException(value, nameof(Description));
                if (m_Description != value)
                {
                    m_Description = value;
                    RaisePropertyChangedEvent(nameof(Description));
                }
            }
        }

        public MapType MapTypeCurrent
        {
            get => m_MapTypeCurrent;
            set
            {
                // Casting an arbitrary integer to the enum would otherwise be stored silently.
                if (!Enum.IsDefined(typeof(MapType), value))
                    throw new PropertyAssignmentException(value, nameof(MapTypeCurrent));
                if (m_MapTypeCurrent != value)
                {
                    m_MapTypeCurrent = value;
                    RaisePropertyChangedEvent(nameof(MapTypeCurrent));
                    // Width and length are only checked while the map type is Draw, so changing
                    // the type raises their change events so their validity can be re-read.
                    RaisePropertyChangedEvent(CANVAS_WIDTH);
                    RaisePropertyChangedEvent(CANVAS_LENGTH);
                }
            }
        }

        public NumberBoxViewModel Width => m_Width;

        public NumberBoxViewModel Length => m_Length;

        public NumberBoxViewModel ZoneHeight => m_ZoneHeight;

        public bool IsCanvasSizeInvalid
        {
            get => m_IsCanvasSizeInvalid;
            private set
            {
                if (m_IsCanvasSizeInvalid != value)
                {
                    m_IsCanvasSizeInvalid = value;
                    RaisePropertyChangedEvent(nameof(IsCanvasSizeInvalid));
                }
            }
        }

        public string CanvasSizeError
        {
            get => m_CanvasSizeError;
            private set
            {
                if (m_CanvasSizeError != value)
                {
                    m_CanvasSizeError = value;
                    RaisePropertyChangedEvent(nameof(CanvasSizeError));
                }
            }
        }

        public LengthType LengthTypeCurrent
        {
            get => m_LengthTypeCurrent;
            set
            {
                if (!Enum.IsDefined(typeof(LengthType), value))
                    throw new PropertyAssignmentException(value, nameof(LengthTypeCurrent));
                if (m_LengthTypeCurrent != value)
                {
                    m_LengthTypeCurrent = value;
                    RaisePropertyChangedEvent(nameof(LengthTypeCurrent));
                    RaisePropertyChangedEvent(nameof(LengthTypeCurrentName));
                    // The numeric limits for width, length and height are converted into the
                    // current unit, so every dimension field is re-notified when the unit changes.
                    RaisePropertyChangedEvent(CANVAS_WIDTH);
                    RaisePropertyChangedEvent(CANVAS_LENGTH);
                    RaisePropertyChangedEvent(ZONE_HEIGHT);
                }
            }
        }

        public string LengthTypeCurrentName => DocHelper.GetLengthTypeName(m_LengthTypeCurrent);

        public MapSource MapSource => m_MapSource;

        public MapScale MapImageScale => m_MapImageScale;

        public ZoneBuildingCreationViewModel(ZoneBuildingCreationOptions options)
        {
            if (options == null)
                throw new ParameterException("options", options);
            // Level numbers start at 1; zero or a negative number is rejected before any state is
            // set.
            if (options.LevelNumber < 1)
                throw new ParameterException("LevelNumber", options.LevelNumber);

            m_IsDisposed = false;
            m_Options = options;
            // The default name is passed through Naming.Revise with the names already taken, so
            // the first suggestion normally does not collide; without a level the name stays
            // empty.
            m_LevelName = options.IncludeLevel ? Naming.Revise(DocHelper.GetDefaultZoneName(), options.IllegalLevelNames) : string.Empty;
            m_Description = string.Empty;

            m_MapTypeCurrent = MapType.Load;
            // The unit defaults to the last unit saved in AppSettings, which CreateCommand updates
            // whenever the dialog succeeds.
            m_LengthTypeCurrent = AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet;

            // Default canvas is 16 by 10 in meters or 64 by 40 in feet; an undefined unit would
            // start both at 0.
            double widthRoom = m_LengthTypeCurrent switch
            {
                LengthType.Meters => 16,
                LengthType.Feet => 64,
                _ => 0
            };
            double lengthRoom = m_LengthTypeCurrent switch
            {
                LengthType.Meters => 10,
                LengthType.Feet => 40,
                _ => 0
            };
            // The 2.5 m default height is converted into the current unit and rounded to two
            // decimals for display.
            double heightRoom = Math.Round(LengthTypeHelpers.ConvertLength(2.5, LengthType.Meters, m_LengthTypeCurrent), 2);

            m_Width = new NumberBoxViewModel(this, CANVAS_WIDTH, widthRoom);
            m_Length = new NumberBoxViewModel(this, CANVAS_LENGTH, lengthRoom);
            m_ZoneHeight = new NumberBoxViewModel(this, ZONE_HEIGHT, heightRoom);
            m_IsCanvasSizeInvalid = false;
            m_CanvasSizeError = string.Empty;
            m_MapSource = MapSource.Default;
            m_MapImageScale = new MapScale(100, LengthType.Meters);

            // Only fields that are actually shown are registered, so hidden fields can never block
            // creation through HasDataErrors.
            if (IsLevelNameVisible)
                RegisterDataErrorInfoProperty(LEVEL_NAME);
            if (options.IncludeLevel)
            {
                RegisterDataErrorInfoProperty(CANVAS_WIDTH);
                RegisterDataErrorInfoProperty(CANVAS_LENGTH);
                RegisterDataErrorInfoProperty(CANVAS_ASPECT_RATIO);
                // Height is validated only when one of its two visibility conditions holds,
                // matching the checks inside OnDataErrorInfoProperty.
                if (IsCreateLevelHeightVisible || IsZoneHeightVisible)
                    RegisterDataErrorInfoProperty(ZONE_HEIGHT);
            }
        }

        public void Dispose()
        {
            // Repeated calls return early; after the first, Width, Length and ZoneHeight return
            // null.
            if (m_IsDisposed) return;
            m_IsDisposed = true;

            m_Width.Dispose();
            m_Width = null!;
            m_Length.Dispose();
            m_Length = null!;
            m_ZoneHeight.Dispose();
            m_ZoneHeight = null!;
        }

        /// <summary>
        /// Outcome of loading a map file; None is the only value that leads CreateCommand to accept
        /// the image.
        /// </summary>
        private enum OpeningImageErrorType
        {
            None,
            Unknown,
            ImageTooSmall,
            ImageAspectRatioInvalid,
        }

        /// <exception cref="System.ArgumentNullException">name is <c>null</c>.</exception>
        protected override string? OnDataErrorInfoProperty(string name)
        {
            // Returns the message for the requested key, or null when valid; keys that are not
            // handled here always return null.
            string? errorMessage = null;
            switch (name)
            {
                case LEVEL_NAME:
                    if (!Naming.IsLegal(m_LevelName))
                        errorMessage = string.Format(Doc.Text_IllegalName, Naming.GetIllegalCharactersInString(Naming.Rule.Common));
                    break;
                case CANVAS_WIDTH:
                    // The aspect ratio error is cleared before every width or length check, so it
                    // disappears as soon as either side brings the ratio back within the limit.
                    SetDataErrorInfoProperty(CANVAS_ASPECT_RATIO, null);
                    // Limits are 3 m and 2000 m converted into the current unit and rounded inward
                    // to two decimals, so in meters 3.0 becomes ceil(300)/100 = 3.00.
                    double widthMinValue = 0.01 * Math.Ceiling(100 * LengthTypeHelpers.ConvertLength(3.0, LengthType.Meters, m_LengthTypeCurrent));
                    double widthMaxValue = 0.01 * Math.Floor(100 * LengthTypeHelpers.ConvertLength(2000.0, LengthType.Meters, m_LengthTypeCurrent));
                    if (m_Options.IncludeLevel && m_MapTypeCurrent == MapType.Draw)
                    {
                        // NaN covers an unparsable entry; the ratio test runs only when the side
                        // itself is in range, e.g. 2000 by 10 gives 200, which exceeds
                        // 183.10546875 and records the aspect ratio error.
                        if (double.IsNaN(m_Width.Value) || (m_Width.Value < widthMinValue || widthMaxValue < m_Width.Value))
                            errorMessage = string.Format(Doc.Text_InvalidCanvasWidth, widthMinValue.ToString("#0.##"), widthMaxValue.ToString("#0.##"));
                        else if (183.10546875 < Math.Max(m_Width.Value, m_Length.Value) / Math.Min(m_Width.Value, m_Length.Value))
                            SetDataErrorInfoProperty(CANVAS_ASPECT_RATIO, Doc.Text_ImageAspectRatioTooHigh);
                    }
                    // The width message comes from this call while the others are read back from
                    // stored results, so CanvasSizeError reflects all canvas fields after any one
                    // of them is checked.
                    UpdateCanvasSizeError(errorMessage ?? string.Empty, GetDataErrorInfoProperty(CANVAS_LENGTH), GetDataErrorInfoProperty(CANVAS_ASPECT_RATIO), (IsCreateLevelHeightVisible || IsZoneHeightVisible) ? GetDataErrorInfoProperty(ZONE_HEIGHT) : string.Empty);
                    break;
                case CANVAS_LENGTH:
                    SetDataErrorInfoProperty(CANVAS_ASPECT_RATIO, null);
                    // Same rule as width, applied to the length field, with the length-specific
                    // message text.
                    widthMinValue = 0.01 * Math.Ceiling(100 * LengthTypeHelpers.ConvertLength(3.0, LengthType.Meters, m_LengthTypeCurrent));
                    widthMaxValue = 0.01 * Math.Floor(100 * LengthTypeHelpers.ConvertLength(2000.0, LengthType.Meters, m_LengthTypeCurrent));
                    if (m_Options.IncludeLevel && m_MapTypeCurrent == MapType.Draw)
                    {
                        if (double.IsNaN(m_Length.Value) || (m_Length.Value < widthMinValue || widthMaxValue < m_Length.Value))
                            errorMessage = string.Format(Doc.Text_InvalidCanvasHeight, widthMinValue.ToString("#0.##"), widthMaxValue.ToString("#0.##"));
                        else if (183.10546875 < Math.Max(m_Width.Value, m_Length.Value) / Math.Min(m_Width.Value, m_Length.Value))
                            SetDataErrorInfoProperty(CANVAS_ASPECT_RATIO, Doc.Text_ImageAspectRatioTooHigh);
                    }
                    UpdateCanvasSizeError(GetDataErrorInfoProperty(CANVAS_WIDTH), errorMessage ?? string.Empty, GetDataErrorInfoProperty(CANVAS_ASPECT_RATIO), (IsCreateLevelHeightVisible || IsZoneHeightVisible) ? GetDataErrorInfoProperty(ZONE_HEIGHT) : string.Empty);
                    break;
                case ZONE_HEIGHT:
                    if (IsCreateLevelHeightVisible || IsZoneHeightVisible)
                    {
                        // Height limits are 1 m and 1000 m, rounded inward to two decimals in the
                        // current unit.
                        double heightMinValue = 0.01 * Math.Ceiling(100 * LengthTypeHelpers.ConvertLength(1.0, LengthType.Meters, m_LengthTypeCurrent));
                        double heightMaxValue = 0.01 * Math.Floor(100 * LengthTypeHelpers.ConvertLength(1000.0, LengthType.Meters, m_LengthTypeCurrent));
                        if (double.IsNaN(m_ZoneHeight.Value) || m_ZoneHeight.Value < heightMinValue || heightMaxValue < m_ZoneHeight.Value)
                            errorMessage = string.Format(Doc.Text_InvalidZoneHeight, heightMinValue.ToString("#0.##"), heightMaxValue.ToString("#0.##"), DocHelper.GetLengthTypeTinyName(m_LengthTypeCurrent));
                        else if (!LorlaTo.Base.Helpers.Constraints.IsZoneHeightLegal(LengthTypeHelpers.ConvertLength(m_ZoneHeight.Value, m_LengthTypeCurrent, LengthType.Meters)))
                            errorMessage = string.Format(Doc.Text_InvalidZoneHeight, heightMinValue.ToString("#0.##"), heightMaxValue.ToString("#0.##"), DocHelper.GetLengthTypeTinyName(m_LengthTypeCurrent));
                    }
                    UpdateCanvasSizeError(GetDataErrorInfoProperty(CANVAS_WIDTH), GetDataErrorInfoProperty(CANVAS_LENGTH), GetDataErrorInfoProperty(CANVAS_ASPECT_RATIO), errorMessage ?? string.Empty);
                    break;
            }
            return errorMessage;
        }

        /// <summary>
        /// Returns false only when the name clashes (ignoring case) and the user declines the
        /// suggested revised name; accepting the suggestion assigns it through LevelName and
        /// continues.
        /// </summary>
        private bool CheckNamesForUniqueness()
        {
            bool res = true;
            if (IsLevelNameVisible)
            {
                if (m_Options.IllegalLevelNames.Any(o => string.Equals(o, m_LevelName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    res = false;
                    string revisedLevelName = Naming.Revise(m_LevelName, m_Options.IllegalLevelNames);
                    var answer = App.Navigator.Alert(DgBox.GetNameAlreadyExistsErrorViewModel(revisedLevelName));
                    if (answer == DgBoxButtonResult.Ok)
                    {
                        LevelName = revisedLevelName;
                        res = true;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Shows only one message at a time, in the priority width, length, aspect ratio, height,
        /// and flags the canvas invalid whenever any is non-empty.
        /// </summary>
        private void UpdateCanvasSizeError(string width, string length, string aspect, string height = "")
        {
            CanvasSizeError = width != string.Empty ? width : length != string.Empty ? length : aspect != string.Empty ? aspect : height;
            IsCanvasSizeInvalid = CanvasSizeError != string.Empty;
        }

        /// <summary>
        /// A new command is built on each read; its condition does not check name uniqueness, which
        /// only runs when the command executes.
        /// </summary>
        public ICommand CreateCommand
        {
            get
            {
                Operation<Window> exec = (Window wnd) =>
                {
                    // Errors are re-checked here because the command can be executed without its
                    // condition being consulted first.
                    if (wnd != null && !HasDataErrors() && CheckNamesForUniqueness())
                    {
                        if (m_Options.IncludeLevel)
                        {
                            switch (m_MapTypeCurrent)
                            {
                                case MapType.Load:
                                    {
                                        if (App.Navigator.OpeningFileDialog(new DgFilter(Doc.FileFilter_SupportedFileTypes, "*.png;*.bmp;*.jpg;*.jpeg;*.gif;*.tiff;*.pdf"), out string filepath))
                                        {
                                            // OpenImage runs under a cancellable wait dialog with
                                            // the chosen path; its tuple result comes back untyped
                                            // and is unpacked by position below.
                                            var thruple = App.Navigator.Wait(Doc.Caption_WaitDefault, string.Format(Doc.Text_ImageLoadingProgress, Path.GetFileName(filepath)), string.Empty, true, null, new Func<string, (OpeningImageErrorType, MapSource, MapScale)>(OpenImage), new object[] { filepath });
                                            if (!thruple.IsOperationCancelled)
                                            {
                                                if (thruple.Result is ITuple { Length: 3 } result)
                                                {
                                                    if (result[0] is OpeningImageErrorType errorType && result[1] is MapSource mapSource && result[2] is MapScale mapScale)
                                                    {
                                                        switch (errorType)
                                                        {
                                                            case OpeningImageErrorType.None:
                                                                m_MapSource = mapSource;
                                                                m_MapImageScale = mapScale;
                                                                // The chosen unit is saved as the next default only
                                                                // when creation succeeds; on every error path the
                                                                // dialog stays open.
                                                                AppSettings.Default.IsMetric = m_LengthTypeCurrent == LengthType.Meters;
                                                                wnd.DialogResult = true;
                                                                break;
                                                            case OpeningImageErrorType.ImageTooSmall:
                                                                App.Navigator.Alert(DgBox.GetMapImageTooSmallErrorViewModel());
                                                                break;
                                                            case OpeningImageErrorType.ImageAspectRatioInvalid:
                                                                App.Navigator.Alert(DgBox.GetMapImageAspectRatioErrorViewModel());
                                                                break;
                                                            default:
                                                                App.Navigator.Alert(DgBox.GetImageLoadErrorViewModel());
                                                                break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    }
                                case MapType.Draw:
                                    {
                                        (_, m_MapSource, m_MapImageScale) = CreateImage(m_Width.Value, m_Length.Value, m_LengthTypeCurrent);
                                        AppSettings.Default.IsMetric = m_LengthTypeCurrent == LengthType.Meters;
                                        wnd.DialogResult = true;
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            AppSettings.Default.IsMetric = m_LengthTypeCurrent == LengthType.Meters;
                            wnd.DialogResult = true;
                        }
                    }
                };
                Condition<Window> cond = (Window wnd) => wnd != null && !HasDataErrors();
                return Cmd.Create(exec, cond);
            }
        }

        /// <summary>
        /// Every outcome carries a scale of 100 pixels per meter; any exception is logged as a
        /// warning and the default map source is returned.
        /// </summary>
        private static (OpeningImageErrorType Error, MapSource MapSource, MapScale MapImageScale) OpenImage(string filepath)
        {
            OpeningImageErrorType error;
            MapSource mapImage = MapSource.Default;
            error = OpeningImageErrorType.Unknown;
            try
            {
                // The extension is lowercased so that, for example, ".PNG" matches; any unlisted
                // extension yields a null image, which ValidateImage reports as Unknown.
                string ext = Path.GetExtension(filepath).ToLower();
                BitmapSource? image = ext switch
                {
                    ".pdf" => PdfHelper.ImportFirstPageAsImage(filepath, App.Debug),
                    ".png" or ".bmp" or ".jpg" or ".gif" or ".jpeg" or ".tiff" => ImageManagement.OpenImage(filepath, App.Debug),
                    _ => null,
                };

                (error, image) = ValidateImage(image);

                if (error == OpeningImageErrorType.None && image != null)
                {
                    mapImage = MapSource.CreatePngMapSource(image, App.Debug);
                }
            }
            catch (Exception exc)
            {
                App.Debug.Log(ImportanceType.Warning, exc);
            }
            return new(error, mapImage, new MapScale(100, LengthType.Meters));
        }

        /// <summary>
        /// Rejects images under 256 pixels on either side, and shrinks those above 12,000,000
        /// pixels in area while keeping their proportions.
        /// </summary>
        private static (OpeningImageErrorType, BitmapSource) ValidateImage(BitmapSource image)
        {
            OpeningImageErrorType error;
            if (image != null)
            {
                if (image.PixelWidth < 256 || image.PixelHeight < 256)
                {
                    image = null!;
                    error = OpeningImageErrorType.ImageTooSmall;
                }
                else
                {
                    const int expectedMapArea = 12_000_000;
                    int width, height;
                    // k is the linear factor that brings the area to the target: 4000 by 6000
                    // pixels gives k = sqrt(0.5), about 0.707, so the resized image is 2828 by
                    // 4242.
                    double k = Math.Sqrt((double)expectedMapArea / (image.PixelWidth * image.PixelHeight));

                    if (k < 1)
                    {
                        width = (int)Math.Floor(k * image.PixelWidth);
                        height = (int)Math.Floor(k * image.PixelHeight);
                        // A very thin image can fall below 256 after shrinking: 60000 by 300 gives
                        // k about 0.816 and a height of 244, so it is rejected as an aspect ratio
                        // error.
                        if (width < 256 || height < 256)
                        {
                            image = null!;
                            error = OpeningImageErrorType.ImageAspectRatioInvalid;
                        }
                        else
                        {
                            image = ImageManagement.ResizeImage(image, width, height);
                            error = OpeningImageErrorType.None;
                        }
                    }
                    else
                    {
                        error = OpeningImageErrorType.None;
                    }
                }
            }
            else
            {
                error = OpeningImageErrorType.Unknown;
            }
            return (error, image!);
        }

        /// <summary>
        /// True when each side, predicted as meters times scale, lies within
        /// MAP_SIDE_ERROR_MAX_PIXELS of its actual pixel count.
        /// </summary>
        private static bool AreBothMapSidesWithinPixelError(int pixelW, int pixelH, double widthMeters, double heightMeters, double mapScale)
        {
            return
                Math.Abs(pixelW - widthMeters * mapScale) <= MAP_SIDE_ERROR_MAX_PIXELS &&
                Math.Abs(pixelH - heightMeters * mapScale) <= MAP_SIDE_ERROR_MAX_PIXELS;
        }

        private static (OpeningImageErrorType, MapSource, MapScale) CreateImage(double width, double length, LengthType units)
        {
            BitmapSource image;

            double widthMeters = LengthTypeHelpers.ConvertLength(width, units, LengthType.Meters);
            double heightMeters = LengthTypeHelpers.ConvertLength(length, units, LengthType.Meters);
            // Pixels per meter are chosen so the area is close to 12,000,000 pixels, capped at
            // 100: 16 by 10 m gives sqrt(75000), about 274, so 100 is used and the image is 1600
            // by 1000.
            double meters2pixels = Math.Min(Math.Sqrt(12_000_000 / (widthMeters * heightMeters)), 100);
            double trueScale;
            int pixelWidth = (int)Math.Floor(meters2pixels * widthMeters);
            int pixelHeight = (int)Math.Floor(meters2pixels * heightMeters);

            // The scale is measured on the longer side, where flooring to whole pixels causes the
            // smallest relative error; 2000 by 1000 m gives 4898 by 2449 pixels and a scale of
            // 2.449.
            if (heightMeters <= widthMeters)
                trueScale = pixelWidth / widthMeters;
            else
                trueScale = pixelHeight / heightMeters;

            // If the measured scale would misplace either side by more than one pixel, the
            // unrounded ratio is used instead.
            if (!AreBothMapSidesWithinPixelError(pixelWidth, pixelHeight, widthMeters, heightMeters, trueScale))
            {
                trueScale = meters2pixels;
            }

            // The blank canvas is white at 96 DPI in both directions.
            image = ImageManagement.CreateImage(pixelWidth, pixelHeight, Colors.White, 96, 96);

            return (OpeningImageErrorType.None, MapSource.CreatePngMapSource(image, App.Debug), new MapScale(trueScale, LengthType.Meters));
        }
    }
}
