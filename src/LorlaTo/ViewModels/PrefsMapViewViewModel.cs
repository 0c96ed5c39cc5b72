/*
 * Backs the map view preferences page. Each property reads and writes one value on
 * AppSettings.Default, a few under a different name, for example IsAccessPointNamesVisible over
 * IsAccessPointMarkerTitleVisible. A switch of the survey data point marker to Detailed first asks
 * the injected callback and is dropped if the callback returns false. Setters raise no events. The
 * AppSettings PropertyChanged handler maps settings names back to these property names and also
 * refreshes the localized Value strings for the two marker types. The handler stays attached to
 * the shared settings until Dispose is called.
 */
using System;
using System.ComponentModel;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    public class PrefsMapViewViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Guards Dispose so the handler is removed at most once.
        /// </summary>
        private bool m_IsDisposed;
        /// <summary>
        /// Consulted only when Detailed is requested; returning false vetoes the change.
        /// </summary>
        private readonly Func<bool> m_RequestDetailedDataPointMarker;

        #region All map properties

        public bool IsMapVisible
        {
            get
            {
                return AppSettings.Default.IsMapVisible;
            }
            set
            {
                AppSettings.Default.IsMapVisible = value;
            }
        }
        /// <summary>
        /// Exposed under a different name than the setting it wraps, so the handler has to rename
        /// the notification.
        /// </summary>
        public bool IsAccessPointNamesVisible
        {
            get
            {
                return AppSettings.Default.IsAccessPointMarkerTitleVisible;
            }
            set
            {
                AppSettings.Default.IsAccessPointMarkerTitleVisible = value;
            }
        }
        public AccessPointMarkerType AccessPointMarkerTypeCurrent
        {
            get
            {
                return AppSettings.Default.AccessPointMarkerTypeCurrent;
            }
            set
            {
                // Rejects values that are not named enum members before writing the setting.
                if (!Enum.IsDefined(typeof(AccessPointMarkerType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(AccessPointMarkerTypeCurrent));
                }
                AppSettings.Default.AccessPointMarkerTypeCurrent = value;
            }
        }
        /// <summary>
        /// Resolves the current marker type to its localized menu text; a value outside the four
        /// listed cases yields an empty string.
        /// </summary>
        public string AccessPointMarkerTypeCurrentValue
        {
            get
            {
                switch (AppSettings.Default.AccessPointMarkerTypeCurrent)
                {
                    case AccessPointMarkerType.None: return Doc.MenuItem_AccessPointMarkerNone;
                    case AccessPointMarkerType.Small: return Doc.MenuItem_AccessPointMarkerSmall;
                    case AccessPointMarkerType.Medium: return Doc.MenuItem_AccessPointMarkerMedium;
                    case AccessPointMarkerType.Large: return Doc.MenuItem_AccessPointMarkerLarge;
                    default: return string.Empty;
                }
            }
        }
        public bool IsPathVisible
        {
            get
            {
                return AppSettings.Default.IsPathVisible;
            }
            set
            {
                AppSettings.Default.IsPathVisible = value;
            }
        }
        public bool IsUnmeasuredRegionVisible
        {
            get
            {
                return AppSettings.Default.IsUnmeasuredRegionVisible;
            }
            set
            {
                AppSettings.Default.IsUnmeasuredRegionVisible = value;
            }
        }
        public bool IsInterpolatedRegionVisible
        {
            get
            {
                return AppSettings.Default.IsInterpolatedRegionVisible;
            }
            set
            {
                AppSettings.Default.IsInterpolatedRegionVisible = value;
            }
        }
        public bool IsSoundsEnabled
        {
            get
            {
                return AppSettings.Default.IsSoundsEnabled;
            }
            set
            {
                AppSettings.Default.IsSoundsEnabled = value;
            }
        }
        public SurveyDataPointMarkerType DataPointMarkerTypeCurrent
        {
            get
            {
                return AppSettings.Default.SurveyDataPointMarkerTypeCurrent;
            }
            set
            {
                // Undefined values throw before the veto check, so the callback never sees them.
                if (!Enum.IsDefined(typeof(SurveyDataPointMarkerType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(DataPointMarkerTypeCurrent));
                }

                // Assigning the current value does nothing and skips the callback. Other values
                // than Detailed are written directly, and Detailed only when the callback returns
                // true. For example, from Simple, a request for Detailed whose callback returns
                // false leaves Simple in place.
                if (AppSettings.Default.SurveyDataPointMarkerTypeCurrent != value &&
                    (value != SurveyDataPointMarkerType.Detailed || m_RequestDetailedDataPointMarker()))
                {
                    AppSettings.Default.SurveyDataPointMarkerTypeCurrent = value;
                }
            }
        }
        /// <summary>
        /// Reads the setting rather than a field, so it always matches DataPointMarkerTypeCurrent;
        /// unknown values show as an empty string.
        /// </summary>
        public string DataPointMarkerTypeCurrentValue
        {
            get
            {
                switch (AppSettings.Default.SurveyDataPointMarkerTypeCurrent)
                {
                    case SurveyDataPointMarkerType.None: return Doc.MenuItem_DataPointMarkerNone;
                    case SurveyDataPointMarkerType.Simple: return Doc.MenuItem_DataPointMarkerSimple;
                    case SurveyDataPointMarkerType.Detailed: return Doc.MenuItem_DataPointMarkerDetailed;
                    default: return string.Empty;
                }
            }
        }
        public bool IsRouterNameVisible
        {
            get
            {
                return AppSettings.Default.IsRouterNameVisible;
            }
            set
            {
                AppSettings.Default.IsRouterNameVisible = value;
            }
        }

        #endregion

        /// <summary>
        /// Null is refused because the marker setter calls the callback on any change to Detailed.
        /// </summary>
        public PrefsMapViewViewModel(Func<bool> requestDetailedDataPointMarker)
        {
            if (requestDetailedDataPointMarker == null)
            {
                throw new ParameterException(nameof(requestDetailedDataPointMarker), requestDetailedDataPointMarker);
            }

            m_IsDisposed = false;
            m_RequestDetailedDataPointMarker = requestDetailedDataPointMarker;

            // Setters in this class raise nothing, so this subscription is how bound controls
            // learn of changes.
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
        }

        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                // Removing the handler lets the shared settings object drop its reference to this
                // view model.
                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
                m_IsDisposed = true;
            }
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only notifications sent by an AppSettings instance are handled; other senders are
            // ignored.
            if (sender is AppSettings)
            {
                switch (args.PropertyName)
                {
                    // Map
                    case "IsMapVisible":
                        RaisePropertyChangedEvent("IsMapVisible");
                        break;
                    // The setting's name differs from the exposed property, so the event is raised
                    // under the view model's name.
                    case "IsAccessPointMarkerTitleVisible":
                        RaisePropertyChangedEvent("IsAccessPointNamesVisible");
                        break;
                    // Enum changes also refresh the derived display string.
                    case "AccessPointMarkerTypeCurrent":
                        RaisePropertyChangedEvent("AccessPointMarkerTypeCurrent");
                        RaisePropertyChangedEvent("AccessPointMarkerTypeCurrentValue");
                        break;
                    case "IsPathVisible":
                        RaisePropertyChangedEvent("IsPathVisible");
                        break;
                    case "IsUnmeasuredRegionVisible":
                        RaisePropertyChangedEvent("IsUnmeasuredRegionVisible");
                        break;
                    case "IsInterpolatedRegionVisible":
                        RaisePropertyChangedEvent("IsInterpolatedRegionVisible");
                        break;
                    case "IsSoundsEnabled":
                        RaisePropertyChangedEvent("IsSoundsEnabled");
                        break;
                    // The setting is named SurveyDataPointMarkerTypeCurrent but exposed as
                    // DataPointMarkerTypeCurrent, so both the renamed property and its display
                    // string are raised.
                    case "SurveyDataPointMarkerTypeCurrent":
                        RaisePropertyChangedEvent("DataPointMarkerTypeCurrent");
                        RaisePropertyChangedEvent("DataPointMarkerTypeCurrentValue");
                        break;
                    case "IsRouterNameVisible":
                        RaisePropertyChangedEvent("IsRouterNameVisible");
                        break;
                }
            }
        }
    }
}
