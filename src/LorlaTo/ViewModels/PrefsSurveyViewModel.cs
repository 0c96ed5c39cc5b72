/*
 * Exposes the survey display preferences for binding by reading and writing AppSettings.Default
 * directly, with no local copies. Setters check enum values, the sample count and the detailed
 * marker feature before writing, and they raise no notifications themselves. The UI refreshes only
 * when AppSettings raises PropertyChanged and the handler maps each settings name to this view
 * model's property names. Each marker type also has a display text property that is raised with
 * it. The subscription made in the constructor lasts until Dispose, so each instance should be
 * disposed when its page is closed.
 */
using System;
using System.ComponentModel;
using Strings = LorlaTo.Resources.Strings;
using static LorlaTo.AppSettings;
using static BaseFramework.ViewModels.Cmd;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// View model for the survey display preferences. Every value is stored in AppSettings.Default,
    /// and the UI refreshes through the PropertyChanged handler.
    /// </summary>
    public class PrefsSurveyViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Set only by Dispose, so that later Dispose calls skip the unsubscribe.
        /// </summary>
        private bool m_IsDisposed;

        public bool IsSoundsEnabled
        {
            get { return Default.IsSoundsEnabled; }
            // Like the other simple setters here, the write triggers no direct notification; the
            // binding refreshes when AppSettings reports "IsSoundsEnabled" to the handler below.
            set { Default.IsSoundsEnabled = value; }
        }
 
        public int ScanSampleCount
        {
            get { return Default.ScanSampleCount; }
            set
            {
                // Values below 1 are rejected with an exception rather than clamped; there is no
                // upper bound.
                if (value < 1) {
                    // For example, 0 or -3 throws and leaves the stored count unchanged, while 1
                    // or 5000 is stored as given.
                    throw new PropertyAssignmentException(value, nameof(ScanSampleCount));
                }
                Default.ScanSampleCount = value;
            }
        }
 
        public SurveyDataPointMarkerType DataPointMarkerTypeCurrent
        {
            get { return Default.SurveyDataPointMarkerTypeCurrent; }
            set
            {
                // An integer cast to the enum type that matches no named member throws here,
                // before it is compared with the stored value.
                if (!Enum.IsDefined(typeof(SurveyDataPointMarkerType), value)) {
                    throw new PropertyAssignmentException(value, nameof(DataPointMarkerTypeCurrent));
                }
                // Choosing Detailed depends on App.Features.DataPointDetailsView; when that
                // returns false, the assignment is dropped without error and the old value stays.
                if (Default.SurveyDataPointMarkerTypeCurrent != value) {
                    // The feature check runs only when Detailed is chosen, because the ||
                    // short-circuits; None and Simple are stored without calling it. Choosing the
                    // value already stored skips both the check and the write.
                    if (value != SurveyDataPointMarkerType.Detailed || App.Features.DataPointDetailsView(true, false)) {
                        Default.SurveyDataPointMarkerTypeCurrent = value;
                    }
                }
            }
        }

        /// <summary>
        /// Display text for the current data point marker. It is an empty string for any value that
        /// has no case below.
        /// </summary>
        public string DataPointMarkerTypeCurrentValue
        {
            get
            {
                string text = string.Empty;
                // The text is recomputed from the stored value on every read and is never cached,
                // so bindings see a change only when the handler raises this name together with
                // DataPointMarkerTypeCurrent.
                switch (Default.SurveyDataPointMarkerTypeCurrent) {
                    case SurveyDataPointMarkerType.None:
                        text = Strings.Doc.MenuItem_DataPointMarkerNone;
                        break;
                    case SurveyDataPointMarkerType.Simple:
                        text = Strings.Doc.MenuItem_DataPointMarkerSimple;
                        break;
                    case SurveyDataPointMarkerType.Detailed:
                        text = Strings.Doc.MenuItem_DataPointMarkerDetailed;
                        break;
                }
                return text;
            }
        }

        public bool IsMapVisible
        {
            get { return Default.IsMapVisible; }
            set { Default.IsMapVisible = value; }
        }
        
        public bool IsPathVisible
        {
            get { return Default.IsPathVisible; }
            set { Default.IsPathVisible = value; }
        }
 
        public bool IsUnmeasuredRegionVisible
        {
            get { return Default.IsUnmeasuredRegionVisible; }
            set { Default.IsUnmeasuredRegionVisible = value; }
        }

        public bool IsInterpolatedRegionVisible
        {
            get { return Default.IsInterpolatedRegionVisible; }
            set { Default.IsInterpolatedRegionVisible = value; }
        }
 
        public AccessPointMarkerType AccessPointMarkerTypeCurrent
        {
            get { return Default.AccessPointMarkerTypeCurrent; }
            set
            {
                if (!Enum.IsDefined(typeof(AccessPointMarkerType), value)) {
                    // Same range check as the data point marker, but there is no feature check, so
                    // every defined value is accepted.
                    throw new PropertyAssignmentException(value, nameof(AccessPointMarkerTypeCurrent));
                }
                // No equality check here; AppSettings decides whether an unchanged value raises a
                // notification.
                Default.AccessPointMarkerTypeCurrent = value;
            }
        }

        /// <summary>
        /// Display text for the current access point marker, or an empty string for an unlisted
        /// value.
        /// </summary>
        public string AccessPointMarkerTypeCurrentValue
        {
            get
            {
                string text = string.Empty;
                // Each of the four named marker sizes maps to its own resource string. Any other
                // value leaves the empty default.
                switch (Default.AccessPointMarkerTypeCurrent) {
                    case AccessPointMarkerType.None:
                        text = Strings.Doc.MenuItem_AccessPointMarkerNone;
                        break;
                    case AccessPointMarkerType.Small:
                        text = Strings.Doc.MenuItem_AccessPointMarkerSmall;
                        break;
                    case AccessPointMarkerType.Medium:
                        text = Strings.Doc.MenuItem_AccessPointMarkerMedium;
                        break;
                    case AccessPointMarkerType.Large:
                        text = Strings.Doc.MenuItem_AccessPointMarkerLarge;
                        break;
                }
                return text;
            }
        }
 
        public bool IsAccessPointMarkerTitleVisible
        {
            get { return Default.IsAccessPointMarkerTitleVisible; }
            set { Default.IsAccessPointMarkerTitleVisible = value; }
        }
        
        /// <summary>
        /// No fields need seeding, because every property reads AppSettings.Default on each access.
        /// </summary>
        public PrefsSurveyViewModel()
        {
            this.m_IsDisposed = false;

            //--------------------------------------------------
            Default.PropertyChanged += AppSettings_PropertyChanged;
            //--------------------------------------------------
        }

        public void Dispose()
        {
            // Unsubscribing stops the shared settings object from calling back into this instance
            // after it is disposed.
            if (!this.m_IsDisposed) {
                //--------------------------------------------------
                Default.PropertyChanged -= AppSettings_PropertyChanged;
                //--------------------------------------------------

                this.m_IsDisposed = true;
            }
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Events from any other sender are ignored. The settings values are read through the
            // properties, so the sender itself is not needed.
            if (sender is AppSettings) {
                // Names with no case here, such as settings shown on other preference pages, are
                // ignored without error.
                switch (args.PropertyName) {
                    case "IsSoundsEnabled":
                        RaisePropertyChangedEvent(nameof(IsSoundsEnabled));
                        break;
                    case "ScanSampleCount":
                        RaisePropertyChangedEvent(nameof(ScanSampleCount));
                        break;
                    // The settings name differs from this view model's property name, and the
                    // display text is refreshed together with the value.
                    case "SurveyDataPointMarkerTypeCurrent":
                        RaisePropertyChangedEvent(nameof(DataPointMarkerTypeCurrent));
                        RaisePropertyChangedEvent(nameof(DataPointMarkerTypeCurrentValue));
                        break;
                    case "IsMapVisible":
                        RaisePropertyChangedEvent(nameof(IsMapVisible));
                        break;
                    case "IsPathVisible":
                        RaisePropertyChangedEvent(nameof(IsPathVisible));
                        break;
                    case "IsUnmeasuredRegionVisible":
                        RaisePropertyChangedEvent(nameof(IsUnmeasuredRegionVisible));
                        break;
                    case "IsInterpolatedRegionVisible":
                        RaisePropertyChangedEvent(nameof(IsInterpolatedRegionVisible));
                        break;
                    // For this marker the settings name and the property name are the same, but
                    // the display text still has to be raised with it, or the shown label would
                    // keep the old text.
                    case "AccessPointMarkerTypeCurrent":
                        RaisePropertyChangedEvent(nameof(AccessPointMarkerTypeCurrent));
                        RaisePropertyChangedEvent(nameof(AccessPointMarkerTypeCurrentValue));
                        break;
                    case "IsAccessPointMarkerTitleVisible":
                        // This is the last mapped name. A new property added to this view model
                        // needs its own case here, or its binding will not refresh after a change
                        // made elsewhere.
                        RaisePropertyChangedEvent(nameof(IsAccessPointMarkerTitleVisible));
                        break;
                }
            }
        }
    }
}
