/*
 * Exposes the shared AppSettings.Default instance as bindable properties for a survey preferences
 * view, checks values on assignment and turns the two marker enums into localized display strings.
 * No value is cached here: every getter reads the settings and every setter writes to them. Change
 * notification flows the other way. The constructor subscribes to
 * AppSettings.Default.PropertyChanged, and the handler re-raises each change under this
 * view-model's property names, so a change made through these setters or anywhere else reaches the
 * view. Call Dispose to unsubscribe; until then the static settings object holds a reference to
 * this instance through the event.
 */
using System;
using System.ComponentModel;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Defines `Survey` settings view-model.
    /// </summary>
    /// <seealso cref="BaseFramework.ViewModels.ViewModel" />
    /// <seealso cref="System.IDisposable" />
    public class SurveyPreferencesViewModel : ViewModel, IDisposable
    {
        #region Members
        /// <summary>
        /// Set only by Dispose, so the handler is removed at most once.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Defines whether sound notifications are enabled.
        /// </summary>
        public bool IsSoundsEnabled
        {
            // Pass-through property: the setter raises no event itself, so the view is told of the
            // change only through AppSettings_PropertyChanged.
            get { return AppSettings.Default.IsSoundsEnabled; }
            set { AppSettings.Default.IsSoundsEnabled = value; }
        }

        /// <summary>
        /// Defines number of samples to collect during scan operation.
        /// </summary>
        public int ScanSampleCount
        {
            get { return AppSettings.Default.ScanSampleCount; }
            set
            {
                // Rejects zero and negative counts. For example, 0 throws
                // PropertyAssignmentException, while 1 and anything larger is written unchanged.
                // No upper bound is checked here.
                if (value < 1)
                {
                    throw new PropertyAssignmentException(value, nameof(ScanSampleCount));
                }

                AppSettings.Default.ScanSampleCount = value;
            }
        }

        /// <summary>
        /// Defines current type of data point marker on the map.
        /// </summary>
        public SurveyDataPointMarkerType DataPointMarkerTypeCurrent
        {
            get { return AppSettings.Default.SurveyDataPointMarkerTypeCurrent; }
            set
            {
                // Enum.IsDefined rejects integers cast to the enum that match no named member,
                // such as (SurveyDataPointMarkerType)99, which the property type alone would
                // accept.
                if (!Enum.IsDefined(typeof(SurveyDataPointMarkerType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(DataPointMarkerTypeCurrent));
                }

                // An unchanged selection returns early, so the feature check below is skipped when
                // the same value is assigned again.
                if (AppSettings.Default.SurveyDataPointMarkerTypeCurrent == value)
                {
                    return;
                }

                // Choosing Detailed when DataPointDetailsView(true, false) returns false is
                // ignored without an exception, and the setting keeps its previous value.
                if (value == SurveyDataPointMarkerType.Detailed
                    && Root.Default.Features.DataPointDetailsView(true, false) == false)
                {
                    // User selected detailed view, but it's not licensed.
                    return;
                }

                AppSettings.Default.SurveyDataPointMarkerTypeCurrent = value;
            }
        }

        /// <summary>
        /// Localized label for the current data point marker type, resolved from the settings on
        /// each read. It has no setter, so the handler raises it together with
        /// DataPointMarkerTypeCurrent. A value outside the three cases yields an empty string.
        /// </summary>
        public string DataPointMarkerTypeCurrentValue
        {
            get
            {
                switch (AppSettings.Default.SurveyDataPointMarkerTypeCurrent)
                {
                    case SurveyDataPointMarkerType.None:
                        return Strings.Doc.App_DataPointMarkerType_None;

                    case SurveyDataPointMarkerType.Simple:
                        return Strings.Doc.App_DataPointMarkerType_Simple;

                    case SurveyDataPointMarkerType.Detailed:
                        return Strings.Doc.App_DataPointMarkerType_Detailed;

                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Defines whether map is visible in survey window.
        /// </summary>
        public bool IsMapVisible
        {
            get { return AppSettings.Default.IsMapVisible; }
            set { AppSettings.Default.IsMapVisible = value; }
        }

        /// <summary>
        /// Defines whether trajectory (path) is visible in survey window.
        /// </summary>
        public bool IsPathVisible
        {
            get { return AppSettings.Default.IsPathVisible; }
            set { AppSettings.Default.IsPathVisible = value; }
        }

        /// <summary>
        /// Defines whether unmeasured region is visible in survey window.
        /// </summary>
        public bool IsUnmeasuredRegionVisible
        {
            get { return AppSettings.Default.IsUnmeasuredRegionVisible; }
            set { AppSettings.Default.IsUnmeasuredRegionVisible = value; }
        }

        /// <summary>
        /// Defines whether interpolated region is visible in survey window.
        /// </summary>
        public bool IsInterpolatedRegionVisible
        {
            get { return AppSettings.Default.IsInterpolatedRegionVisible; }
            set { AppSettings.Default.IsInterpolatedRegionVisible = value; }
        }

        /// <summary>
        /// Defines current type of access point marker on the map.
        /// </summary>
        public AccessPointMarkerType AccessPointMarkerTypeCurrent
        {
            get { return AppSettings.Default.AccessPointMarkerTypeCurrent; }
            set
            {
                if (!Enum.IsDefined(typeof(AccessPointMarkerType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(AccessPointMarkerTypeCurrent));
                }

                // Unlike the data point marker setter, this one does no equality or feature check,
                // so any defined value is written.
                AppSettings.Default.AccessPointMarkerTypeCurrent = value;
            }
        }

        /// <summary>
        /// Derived label for the access point marker type, with four named cases. Other values give
        /// an empty string, and it is refreshed alongside AccessPointMarkerTypeCurrent.
        /// </summary>
        public string AccessPointMarkerTypeCurrentValue
        {
            get
            {
                switch (AppSettings.Default.AccessPointMarkerTypeCurrent)
                {
                    case AccessPointMarkerType.None:
                        return Strings.Doc.App_AccessPointMarkerType_None;

                    case AccessPointMarkerType.Small:
                        return Strings.Doc.App_AccessPointMarkerType_Small;

                    case AccessPointMarkerType.Medium:
                        return Strings.Doc.App_AccessPointMarkerType_Medium;

                    case AccessPointMarkerType.Large:
                        return Strings.Doc.App_AccessPointMarkerType_Large;

                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Defines whether title of access point marker is visible in survey window.
        /// </summary>
        public bool IsAccessPointMarkerTitleVisible
        {
            get { return AppSettings.Default.IsAccessPointMarkerTitleVisible; }
            set { AppSettings.Default.IsAccessPointMarkerTitleVisible = value; }
        }

        #endregion Members
        #region Constructor

        /// <summary>
        /// The subscription made here is removed only by Dispose. No finalizer exists to remove it.
        /// </summary>
        public SurveyPreferencesViewModel()
        {
            m_IsDisposed = false;

            // Update properties upon changes of dependent values
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
        }

        #endregion Constructor
        #region IDisposable Support

        /// <summary>
        /// Idempotent: a second call finds m_IsDisposed set and does nothing.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;

                // Unsubscribe from events
                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
            }
        }

        #endregion IDisposable Support
        #region Event handlers

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only the sender's type is checked, not that it is AppSettings.Default.
            if (!(sender is AppSettings))
            {
                return;
            }

            // nameof on both sides keeps the mapping checked by the compiler. Each marker type
            // case raises two notifications, because its string label is derived from the same
            // setting.
            switch (args.PropertyName)
            {
                case nameof(AppSettings.IsSoundsEnabled):
                    RaisePropertyChangedEvent(nameof(IsSoundsEnabled));
                    break;

                case nameof(AppSettings.ScanSampleCount):
                    RaisePropertyChangedEvent(nameof(ScanSampleCount));
                    break;

                case nameof(AppSettings.SurveyDataPointMarkerTypeCurrent):
                    RaisePropertyChangedEvent(nameof(DataPointMarkerTypeCurrent));
                    RaisePropertyChangedEvent(nameof(DataPointMarkerTypeCurrentValue));
                    break;

                case nameof(AppSettings.IsMapVisible):
                    RaisePropertyChangedEvent(nameof(IsMapVisible));
                    break;

                case nameof(AppSettings.IsPathVisible):
                    RaisePropertyChangedEvent(nameof(IsPathVisible));
                    break;

                case nameof(AppSettings.IsUnmeasuredRegionVisible):
                    RaisePropertyChangedEvent(nameof(IsUnmeasuredRegionVisible));
                    break;

                case nameof(AppSettings.IsInterpolatedRegionVisible):
                    RaisePropertyChangedEvent(nameof(IsInterpolatedRegionVisible));
                    break;

                case nameof(AppSettings.AccessPointMarkerTypeCurrent):
                    RaisePropertyChangedEvent(nameof(AccessPointMarkerTypeCurrent));
                    RaisePropertyChangedEvent(nameof(AccessPointMarkerTypeCurrentValue));
                    break;

                case nameof(AppSettings.IsAccessPointMarkerTitleVisible):
                    RaisePropertyChangedEvent(nameof(IsAccessPointMarkerTitleVisible));
                    break;

                // Settings properties with no counterpart in this view-model are ignored.
                default:
                    break;
            }
        }

        #endregion Event handlers
    }
}
