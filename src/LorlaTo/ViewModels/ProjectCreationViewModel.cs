/*
 * Collects a name, a unit and a map choice for a new project or zone, then builds the map image
 * and its scale. Four keys are registered for data-error validation: Name, Width, Height and
 * CanvasAspectRatio. OnDataErrorInfoProperty fills them, and the width and height cases also merge
 * their results into CanvasSizeError and IsCanvasSizeInvalid. SelectCommand is enabled only while
 * no error is present. On execution it checks the name for duplicates. It then either passes
 * OpenImage to App.Navigator.Wait and unpacks the returned tuple, or calls CreateImage directly.
 * Width and Height are NumberBoxViewModel objects owned by this class and released in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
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
using LorlaTo.Base.Enums;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Models;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// View model for the dialog that starts a project, or a zone when isFirstZoneInProject is
    /// false: it validates the name and canvas size, then on Select fills MapSource and
    /// MapImageScale and closes the window with DialogResult true.
    /// </summary>
    public sealed class ProjectCreationViewModel : DataErrorInfoViewModel, IDisposable
    {
        /// <summary>
        /// Result of opening a map image; Unknown covers an unsupported extension, an image that
        /// failed to load, or an exception during loading.
        /// </summary>
        private enum OpeningImageErrorType
        {
            None,
            Unknown,
            ImageTooSmall,
            ImageAspectRatioInvalid
        }

        /// <summary>
        /// Set by the first Dispose so a second call does not touch Width and Height after they
        /// have been nulled.
        /// </summary>
        private bool m_IsDisposed;
        private readonly AppearanceType m_AppearanceTypeCurrent;
        private readonly bool m_IsSampleProject;
        /// <summary>
        /// Selects the Project or Zone naming rule for the default name, the legality check and the
        /// suggested replacement.
        /// </summary>
        private readonly bool m_IsFirstZoneInProject;
        private string m_Name;
        private string m_Description;
        private MapType m_MapTypeCurrent;
        private NumberBoxViewModel m_Width;
        private NumberBoxViewModel m_Height;
        /// <summary>
        /// Written only by UpdateCanvasSizeError, so it is true exactly when CanvasSizeError is not
        /// empty.
        /// </summary>
        private bool m_IsCanvasSizeInvalid;
        private string m_CanvasSizeError;
        private LengthType m_LengthTypeCurrent;
        /// <summary>
        /// Stays MapSource.Default until a successful Select; the caller reads it after the dialog
        /// closes.
        /// </summary>
        private MapSource m_MapSource;
        private MapScale m_MapImageScale;
        private readonly List<string> m_IllegalNames;


        /// <summary>
        /// Keys for the data-error slots; CANVAS_ASPECT_RATIO names no property of this class and
        /// is filled only from the width and height checks.
        /// </summary>
        private const string NAME = "Name";
        private const string CANVAS_WIDTH = "Width";
        private const string CANVAS_HEIGHT = "Height";
        private const string CANVAS_ASPECT_RATIO = "CanvasAspectRatio";


        public AppearanceType AppearanceTypeCurrent
            => m_AppearanceTypeCurrent;


        public bool IsFirstZoneInProject
            => m_IsFirstZoneInProject;


        public string Name
        {
            get => m_Name;
            set
            {
                // The explicit NAME key keeps the change notification matching the registered
                // data-error name, so validation re-runs on each edit.
                if (value == null) throw new PropertyAssignmentException(value, NAME);

                if (m_Name != value)
                {
                    m_Name = value;
                    // ReSharper disable once ExplicitCallerInfoArgument
                    RaisePropertyChangedEvent(NAME);
                }
            }
        }


        public string Description
        {
            get => m_Description;
            set
            {
                if (value == null) throw new PropertyAssignmentException(value);

                if (m_Description != value)
                {
                    m_Description = value;
                    RaisePropertyChangedEvent();
                }
            }
        }


        public MapType MapTypeCurrent
        {
            get => m_MapTypeCurrent;
            set
            {
                // Enum.IsDefined refuses integers cast to MapType that name no member.
                if (!Enum.IsDefined(typeof(MapType), value)) throw new PropertyAssignmentException(value);

                if (m_MapTypeCurrent != value)
                {
                    m_MapTypeCurrent = value;
                    RaisePropertyChangedEvent();
                    // Canvas validation depends on the map type, so width and height are raised to
                    // re-run it.
                    RaisePropertyChangedEvent(CANVAS_WIDTH);
                    RaisePropertyChangedEvent(CANVAS_HEIGHT);
                }
            }
        }


        public NumberBoxViewModel Width
            => m_Width;


        public NumberBoxViewModel Height
            => m_Height;


        public bool IsCanvasSizeInvalid
        {
            get => m_IsCanvasSizeInvalid;
            private set
            {
                if (m_IsCanvasSizeInvalid != value)
                {
                    m_IsCanvasSizeInvalid = value;
                    RaisePropertyChangedEvent();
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
                    RaisePropertyChangedEvent();
                }
            }
        }


        public LengthType LengthTypeCurrent
        {
            get => m_LengthTypeCurrent;
            set
            {
                if (!Enum.IsDefined(typeof(LengthType), value)) throw new PropertyAssignmentException(value);

                if (m_LengthTypeCurrent != value)
                {
                    m_LengthTypeCurrent = value;
                    RaisePropertyChangedEvent();
                    // LengthTypeCurrentName is derived from the unit, so it is raised too so that
                    // its label follows the change.
                    RaisePropertyChangedEvent(nameof(LengthTypeCurrentName));
                    // The limits in the canvas messages depend on the unit, so both sizes are
                    // validated again.
                    RaisePropertyChangedEvent(CANVAS_WIDTH);
                    RaisePropertyChangedEvent(CANVAS_HEIGHT);
                }
            }
        }


        public string LengthTypeCurrentName
            => DocHelper.GetLengthTypeName(m_LengthTypeCurrent);


        public ICommand SelectCommand
        {
            get
            {
                Operation<Window> op = delegate(Window window)
                {
                    // Short-circuit order matters: the uniqueness check, which can show an alert,
                    // runs only for a window with no data errors.
                    if ((window != null) && !HasDataErrors() && CheckProjectNameForUniqueness())
                    {
                        switch (m_MapTypeCurrent)
                        {
                            case MapType.Load:

                                // Cancelling the file dialog breaks out of the switch and leaves
                                // the window open.
                                if (!App.Navigator.OpeningFileDialog(
                                    new DgFilter(Doc.FileFilter_SupportedFileTypes,
                                        "*.png;*.bmp;*.jpg;*.jpeg;*.gif;*.tiff;*.pdf"), out string imageFilePath))
                                    break;

                                // The operation receives imageFilePath as its only argument; with
                                // no cancellation token the wait is indeterminate, and
                                // IsOperationCancelled is still honoured below.
                                WaitResult load = App.Navigator.Wait(Doc.Caption_WaitDefault,
                                    string.Format(Doc.Text_ImageLoadingProgress,
                                        Path.GetFileName(imageFilePath)),
                                    string.Empty,
                                    indeterminate: true,
                                    cts: null,
                                    operation: new Func<string, (OpeningImageErrorType, MapSource, MapScale)>(OpenImage),
                                    arguments: new object[] { imageFilePath });

                                if (load.IsOperationCancelled)
                                    break;

                                // The Wait result comes back as an object; each tuple item is
                                // type-checked, and anything unexpected closes nothing and shows
                                // no alert.
                                var loadTuple = load.Result as ITuple;
                                if ((loadTuple == null) || (loadTuple.Length != 3))
                                    break;

                                var loadStatus = loadTuple[0];
                                if (loadStatus is not OpeningImageErrorType)
                                    break;

                                var loadStatusSafe = (OpeningImageErrorType)loadStatus;
                                // Pattern matching both tests the type and binds the typed value
                                // for use in the None case.
                                if (loadTuple[1] is not MapSource loadSourceSafe)
                                    break;

                                if (loadTuple[2] is not MapScale loadImageScaleSafe)
                                    break;

                                switch (loadStatusSafe)
                                {
                                    case OpeningImageErrorType.None:
                                        if (!m_IsSampleProject)
                                        {
                                            // Analytics are recorded only for projects that are
                                            // not sample projects.
                                            App.Analytics.ZoneMapLoadSelect();
                                        }

                                        m_MapSource = loadSourceSafe;
                                        m_MapImageScale = loadImageScaleSafe;
                                        // The chosen unit is remembered as the default for the
                                        // next dialog.
                                        AppSettings.Default.IsMetric = m_LengthTypeCurrent == LengthType.Meters;

                                        // Setting DialogResult closes the window with a true
                                        // result, after MapSource and MapImageScale are filled.
                                        window.DialogResult = true;
                                        break;
                                    // Each error case shows its alert and leaves the window open
                                    // so the user can pick another file.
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

                                break;
                            case MapType.Draw:
                            {
                                if (!m_IsSampleProject)
                                {
                                    App.Analytics.ZoneMapDrawSelect();
                                }

                                // CreateImage always reports None, so only its source and scale
                                // are used.
                                var drawResult = CreateImage(m_Width.Value, m_Height.Value, m_LengthTypeCurrent);
                                m_MapSource = drawResult.Item2;
                                m_MapImageScale = drawResult.Item3;
                                AppSettings.Default.IsMetric = m_LengthTypeCurrent == LengthType.Meters;
                                window.DialogResult = true;
                                break;
                            }
                        }
                    }
                };
                // Uniqueness is not checked here; it runs with its prompt only when the command is
                // executed.
                Condition<Window> cond = delegate(Window window)
                {
                    return (window != null) && !HasDataErrors();
                };

                return Create(op, cond);
            }
        }


        public MapSource MapSource
            => m_MapSource;


        public MapScale MapImageScale
            => m_MapImageScale;


        public ProjectCreationViewModel(AppearanceType appearance, IEnumerable<string> illegalNames,
            bool isSampleProject, bool isFirstZoneInProject = true)
        {
            // Enum.IsDefined rejects appearance values that name no AppearanceType member.
            if (!Enum.IsDefined(typeof (AppearanceType), appearance))
                throw new ParameterException(nameof(appearance), appearance);

            if (illegalNames == null) throw new ParameterException(nameof(illegalNames), illegalNames);

            m_IsDisposed = false;
            m_AppearanceTypeCurrent = appearance;
            m_IsSampleProject = isSampleProject;
            m_IsFirstZoneInProject = isFirstZoneInProject;
            // The default name is revised against the existing names so the first suggestion is
            // already free.
            m_Name = Naming.Revise(isFirstZoneInProject
                    ? DocHelper.GetDefaultProjectName()
                    : DocHelper.GetDefaultZoneName(), illegalNames, true, null, false,
                    isFirstZoneInProject ? Naming.Rule.Project : Naming.Rule.Zone);
            m_Description = string.Empty;
            m_MapTypeCurrent = MapType.Load;
            // The starting unit comes from the IsMetric setting, which a successful Select writes
            // back.
            m_LengthTypeCurrent = AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet;
            // Default canvas is 16 x 10 m or 64 x 40 ft; any other unit starts at 0, which fails
            // validation.
            m_Width = new NumberBoxViewModel(this, CANVAS_WIDTH,
                m_LengthTypeCurrent == LengthType.Meters ? 16.0 :
                    m_LengthTypeCurrent == LengthType.Feet ? 64.0 : 0.0);
            m_Height = new NumberBoxViewModel(this, CANVAS_HEIGHT,
                m_LengthTypeCurrent == LengthType.Meters ? 10.0 :
                    m_LengthTypeCurrent == LengthType.Feet ? 40.0 : 0.0);
            m_IsCanvasSizeInvalid = false;
            m_CanvasSizeError = string.Empty;
            m_MapSource = MapSource.Default;
            // Matches the 100 pixels per metre that OpenImage returns, so the default scale agrees
            // with an unscaled loaded image.
            m_MapImageScale = new MapScale(100.0, LengthType.Meters);

            // The names are copied, so later changes to the caller's collection do not affect the
            // uniqueness check.
            m_IllegalNames = new List<string>(illegalNames);

            // OnDataErrorInfoProperty is consulted for these four names, and HasDataErrors covers
            // them in the Select condition.
            RegisterDataErrorInfoProperty(NAME);
            RegisterDataErrorInfoProperty(CANVAS_WIDTH);
            RegisterDataErrorInfoProperty(CANVAS_HEIGHT);
            RegisterDataErrorInfoProperty(CANVAS_ASPECT_RATIO);
        }


        public void Dispose()
        {
            if (m_IsDisposed)
                return;

            m_IsDisposed = true;

            // Dispose is called on each NumberBoxViewModel before the field is nulled; the flag
            // above stops a repeat call from dereferencing null.
            m_Width.Dispose();
            m_Width = null;

            m_Height.Dispose();
            m_Height = null;
        }


        /// <summary>
        /// Returns the message for the given key, or null when it is valid or the key is not
        /// handled. The canvas cases also reset and set the aspect-ratio slot and refresh
        /// CanvasSizeError.
        /// </summary>
        protected override string OnDataErrorInfoProperty(string name)
        {
            string propertyError = null;
            switch (name)
            {
                case NAME:
                    // The rule matches the one used to revise the default name, so the suggested
                    // name passes this check.
                    if (m_IsFirstZoneInProject)
                    {
                        if (!Naming.IsLegal(m_Name, Naming.Rule.Project))
                            propertyError = string.Format(Doc.Text_IllegalName,
                                Naming.GetIllegalCharactersInString(Naming.Rule.Project));
                    }
                    else
                    {
                        if (!Naming.IsLegal(m_Name, Naming.Rule.Zone)) // characters
                            propertyError = string.Format(Doc.Text_IllegalName,
                                Naming.GetIllegalCharactersInString(Naming.Rule.Zone));
                    }

                    break;
                case CANVAS_WIDTH:
                {
                    // The aspect-ratio error is cleared first and set again only if both checks
                    // pass, so a fixed ratio stops being reported.
                    SetDataErrorInfoProperty(CANVAS_ASPECT_RATIO, null);

                    // Limits are 3 m to 2000 m shown in the current unit, rounded inward to two
                    // decimals so the bounds printed in the message are themselves accepted.
                    double minWidth =
                        0.01 * Math.Ceiling(
                            100.0 * LengthTypeHelpers.ConvertLength(3.0, LengthType.Meters, m_LengthTypeCurrent)); // avoids rounding errors
                    // Rounding inward: in metres the bounds stay 3.00 and 2000.00; if the
                    // conversion gives about 9.8425 ft for 3 m, then 984.25 is raised to 985 and
                    // the minimum becomes 9.85.
                    double maxWidth =
                        0.01 * Math.Floor(
                            100.0 * LengthTypeHelpers.ConvertLength(2000.0, LengthType.Meters, m_LengthTypeCurrent)); // avoids rounding errors

                    // For a loaded map the canvas size is unused, so no width or aspect-ratio
                    // error is produced and Select is not blocked by it.
                    if (m_MapTypeCurrent == MapType.Draw)
                    {
                        // NaN is checked on its own because every comparison with NaN is false and
                        // it would otherwise pass.
                        if (Double.IsNaN(m_Width.Value) || (m_Width.Value < minWidth) || (maxWidth < m_Width.Value))
                            propertyError = string.Format(Doc.Text_InvalidCanvasWidth,
                                minWidth.ToString("#0.##", CultureInfo.CurrentCulture),
                                maxWidth.ToString("#0.##", CultureInfo.CurrentCulture));
                        else
                        {
                            // Both sides already pass the range check, so Min is at least 3 m in
                            // the current unit and cannot be zero.
                            if ((Math.Max(m_Width.Value, m_Height.Value) /
                                 Math.Min(m_Width.Value, m_Height.Value)) >
                                183.10546875)
                                SetDataErrorInfoProperty(CANVAS_ASPECT_RATIO, Doc.Text_ImageAspectRatioTooHigh);
                        }
                    }

                    // Only one message is shown: width first, then height, then aspect ratio.
                    UpdateCanvasSizeError(propertyError ?? string.Empty,
                        GetDataErrorInfoProperty(CANVAS_HEIGHT),
                        GetDataErrorInfoProperty(CANVAS_ASPECT_RATIO));
                    // Every path breaks here; propertyError stays null when the width is valid.
                    break;
                }
                // Same steps as the width case with the roles swapped: it clears the aspect-ratio
                // slot, checks the height range, then tests the ratio.
                case CANVAS_HEIGHT:
                {
                    SetDataErrorInfoProperty(CANVAS_ASPECT_RATIO, null);

                    double minHeight =
                        0.01 * Math.Ceiling(
                            100.0 * LengthTypeHelpers.ConvertLength(3.0, LengthType.Meters, m_LengthTypeCurrent)); // avoids rounding errors
                    double maxHeight =
                        0.01 * Math.Floor(
                            100.0 * LengthTypeHelpers.ConvertLength(2000.0, LengthType.Meters, m_LengthTypeCurrent)); // avoids rounding errors

                    if (m_MapTypeCurrent == MapType.Draw)
                    {
                        // As with width, NaN is tested separately because comparisons with NaN are
                        // false.
                        if (Double.IsNaN(m_Height.Value) || (m_Height.Value < minHeight) ||
                            (maxHeight < m_Height.Value))
                            propertyError = string.Format(Doc.Text_InvalidCanvasHeight,
                                minHeight.ToString("#0.##", CultureInfo.CurrentCulture),
                                maxHeight.ToString("#0.##", CultureInfo.CurrentCulture));
                        else
                        {
                            // Both sides passed their range checks here, so the divisor is at
                            // least the minimum and is not zero.
                            if ((Math.Max(m_Width.Value, m_Height.Value) /
                                 Math.Min(m_Width.Value, m_Height.Value)) >
                                183.10546875)
                                SetDataErrorInfoProperty(CANVAS_ASPECT_RATIO, Doc.Text_ImageAspectRatioTooHigh);
                        }
                    }

                    // The width message is read from its stored slot, so a width error still
                    // outranks a height error.
                    UpdateCanvasSizeError(GetDataErrorInfoProperty(CANVAS_WIDTH),
                        propertyError ?? string.Empty,
                        GetDataErrorInfoProperty(CANVAS_ASPECT_RATIO));
                    break;
                }
            }

            // Null means no error for this key; an empty string is used only for the combined
            // CanvasSizeError.
            return propertyError;
        }


        /// <summary>
        /// Unlike the name dialog, this check does not rewrite the name first; legality is enforced
        /// separately by the NAME data-error case.
        /// </summary>
        private bool CheckProjectNameForUniqueness()
        {
            string revisedName;
            var nameOk = true;
            // Matching ignores case, so names differing only in case count as taken.
            if (m_IllegalNames.Any(o => string.Equals(o, m_Name, StringComparison.InvariantCultureIgnoreCase)))
            {
                nameOk = false;
                // The suggestion uses the same Project or Zone rule as validation, so an adopted
                // name is legal under that rule.
                revisedName = Naming.Revise(m_Name, m_IllegalNames, true, null, false,
                    m_IsFirstZoneInProject ? Naming.Rule.Project : Naming.Rule.Zone);
                // BtnLeft accepts the suggested free name; any other choice keeps the dialog open.
                if (App.Navigator.Alert(DgBox.GetNameAlreadyExistsErrorViewModel(revisedName)) ==
                    DgBoxButtonResult.BtnLeft)
                {
                    // Going through the property raises the change notification and re-runs the
                    // NAME validation for the new value.
                    Name = revisedName;
                    nameOk = true;
                }
            }

            return nameOk;
        }


        /// <summary>
        /// Callers pass an empty string, not null, for a slot with no error; the first non-empty of
        /// width, height and aspect ratio wins.
        /// </summary>
        private void UpdateCanvasSizeError(string width, string height, string aspect)
        {
            // Empty string, not null, means no error.
            CanvasSizeError = width != string.Empty ? width : (height != string.Empty ? height : aspect);
            IsCanvasSizeInvalid = CanvasSizeError != string.Empty;
        }


        /// <summary>
        /// Returns status, source and scale; an exception is logged and swallowed, and the status
        /// already set is returned with MapSource.Default.
        /// </summary>
        private static (OpeningImageErrorType, MapSource, MapScale) OpenImage(string filepath)
        {
            var status = OpeningImageErrorType.Unknown;
            var source = MapSource.Default;

            try
            {
                BitmapSource image;
                // The extension is compared in lower case; an unlisted extension leaves image
                // null, which ValidateImage reports as Unknown.
                switch (Path.GetExtension(filepath).ToLower())
                {
                    case ".pdf":
                        // For a PDF, only the first page is imported, as an image.
                        image = PdfHelper.ImportFirstPageAsImage(filepath, App.Debug);
                        break;
                    case ".png":
                    case ".bmp":
                    case ".jpg":
                    case ".gif":
                    case ".jpeg":
                    case ".tiff":
                        image = ImageManagement.OpenImage(filepath, App.Debug);
                        break;
                    default:
                        image = null;
                        break;
                }

                (status, image) = ValidateImage(image);

                // A source is created only for an image that passed validation.
                if ((status == OpeningImageErrorType.None) && (image != null))
                    source = MapSource.CreatePngMapSource(image, App.Debug);
            }
            catch (Exception ex)
            {
                App.Debug.Log(ImportanceType.Error, ex);
            }

            // The scale for a loaded image is always 100 pixels per metre until the user
            // calibrates it; source stays MapSource.Default on any failure.
            return (status, source, new MapScale(100.0, LengthType.Meters));
        }


        /// <summary>
        /// Returns the status and either a usable image, possibly shrunk, or null. Null accompanies
        /// every non-None status.
        /// </summary>
        private static (OpeningImageErrorType, BitmapSource) ValidateImage(BitmapSource image)
        {
            OpeningImageErrorType status;

            if (image != null)
            {
                // Images under 256 pixels on either side are rejected before any scaling.
                if ((image.PixelWidth < 256.0) || (image.PixelHeight < 256.0))
                {
                    image = null;
                    status = OpeningImageErrorType.ImageTooSmall;
                }
                else
                {
                    // Scale so the pixel count is at most 1.2e7 while keeping the aspect ratio;
                    // e.g. 6000x4000 = 2.4e7 pixels gives a factor of about 0.707 and a 4242x2828
                    // result.
                    double imageScaleFactor = Math.Sqrt(1.2e7 / (image.PixelWidth * image.PixelHeight));

                    // A factor of 1 or more means the image is already within the pixel limit; it
                    // is kept as is and never enlarged.
                    if (imageScaleFactor < 1.0)
                    {
                        // Flooring keeps both sides at or below the scaled size, so the pixel
                        // count stays within the limit.
                        int targetWidth = (int)Math.Floor(imageScaleFactor * image.PixelWidth);
                        int targetHeight = (int)Math.Floor(imageScaleFactor * image.PixelHeight);

                        // A very long, thin image can fall under the 256-pixel minimum once
                        // shrunk, so that case is reported as a bad aspect ratio rather than as
                        // too small.
                        if ((targetWidth < 256.0) || (targetHeight < 256.0))
                        {
                            image = null;
                            status = OpeningImageErrorType.ImageAspectRatioInvalid;
                        }
                        else
                        {
                            // The resized copy replaces the image, so the map source is built from
                            // the smaller bitmap.
                            image = ImageManagement.ResizeImage(image, targetWidth, targetHeight);
                            status = OpeningImageErrorType.None;
                        }
                    }
                    else
                    {
                        status = OpeningImageErrorType.None;
                    }
                }
            }
            else
            {
                // A null image, from a failed load or an unsupported extension, is reported as
                // Unknown.
                status = OpeningImageErrorType.Unknown;
            }

            return (status, image);
        }


        /// <summary>
        /// Builds a white canvas bitmap for the given size in the given unit; its returned status
        /// is always None.
        /// </summary>
        private static (OpeningImageErrorType, MapSource, MapScale) CreateImage(double width, double height, LengthType units)
        {
            // Sizes are converted to metres first, so the pixel count and the scale are computed
            // in pixels per metre whatever unit was chosen.
            double widthMeters = LengthTypeHelpers.ConvertLength(width, units, LengthType.Meters);
            double heightMeters = LengthTypeHelpers.ConvertLength(height, units, LengthType.Meters);

            // Pixels per metre, capped at 100 and chosen so the canvas stays within 1.2e7 pixels;
            // e.g. 16 x 10 m gives sqrt(75000) ≈ 273.9, capped to 100, for a 1600x1000 image; 2000
            // x 2000 m gives about 1.73 pixels per metre.
            double factor = Math.Min(Math.Sqrt(1.2e7 / (widthMeters * heightMeters)), 100.0);

            // The bitmap is 96 DPI, with each side floored from factor times metres; for the 16 x
            // 10 m default this gives 1600 x 1000 pixels.
            BitmapSource image = ImageManagement.CreateImage((int)Math.Floor(factor * widthMeters),
                (int)Math.Floor(factor * heightMeters), Colors.White, 96.0, 96.0);
            // The returned scale is the same factor used to size the bitmap, so drawn canvases map
            // pixels to metres exactly.
            return (OpeningImageErrorType.None, MapSource.CreatePngMapSource(image, App.Debug),
                new MapScale(factor, LengthType.Meters));
        }
    }
}
