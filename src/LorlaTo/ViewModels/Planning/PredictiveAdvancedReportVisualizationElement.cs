/*
 * Backs one visualization choice in the advanced predictive report with three on/off options.
 * Their starting values come from application settings, looked up by keys derived from the
 * visualization type. The constructor reads the three settings and subscribes to settings changes,
 * so when a matching setting changes elsewhere, the new value is pushed into the field and
 * announced to bindings. Edits made through the properties stay local to the element until
 * SaveSettingsToApp copies all three values back into the settings.
 */
using System.ComponentModel;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;

namespace LorlaTo.ViewModels.Planning
{
    public class PredictiveAdvancedReportVisualizationElement : ViewModel
    {
        #region Fields
        
        private readonly PredictiveAdvancedReportVisualizationGroup m_Parent;

        private readonly VisualizationType m_Type;
        private readonly string m_Name;
        /// <summary>
        /// These setting keys are computed once from the type in the constructor, and the change
        /// handler compares incoming property names against these same strings.
        /// </summary>
        private readonly string m_IsCheckedParameterName;
        private readonly string m_IsPerAccessPointRequestedParameterName;
        private readonly string m_IsPerFrequencyBandRequestedParameterName;

        private bool m_IsChecked;
        private bool m_IsPerAccessPointRequested;
        private bool m_IsPerFrequencyBandRequested;

        #endregion //Fields

        #region Properties

        public PredictiveAdvancedReportVisualizationGroup Parent => m_Parent;
        public VisualizationType Type => m_Type;

        public string Name => m_Name;

        /// <summary>
        /// Setting this only changes the local value and notifies bindings; the stored setting is
        /// left alone until SaveSettingsToApp runs.
        /// </summary>
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;

                    RaisePropertyChangedEvent(nameof(IsChecked));
                }
            }
        }

        public bool IsPerAccessPointRequested
        {
            get { return m_IsPerAccessPointRequested; }
            set
            {
                if (m_IsPerAccessPointRequested != value)
                {
                    m_IsPerAccessPointRequested = value;

                    RaisePropertyChangedEvent(nameof(IsPerAccessPointRequested));
                }
            }
        }

        /// <summary>
        /// Per-AP output is offered for every visualization; this flag only reports that and does
        /// not clear IsPerAccessPointRequested.
        /// </summary>
        public bool IsPerApEnabled => true;

        public bool IsPerFrequencyBandRequested
        {
            get { return m_IsPerFrequencyBandRequested; }
            set
            {
                if (m_IsPerFrequencyBandRequested != value)
                {
                    m_IsPerFrequencyBandRequested = value;

                    RaisePropertyChangedEvent(nameof(IsPerFrequencyBandRequested));
                }
            }
        }

        #endregion //Properties

        #region Constructors

        /// <summary>
        /// Parent and type are validated before any field is set, so a failed check throws before
        /// the settings subscription is made.
        /// </summary>
        public PredictiveAdvancedReportVisualizationElement(PredictiveAdvancedReportVisualizationGroup parent, VisualizationType type)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            // Enum.IsDefined rejects values that name no member of VisualizationType, such as an
            // integer cast into the enum, before any setting key is built from it.
            if (!VisualizationType.IsDefined(typeof(VisualizationType), type))
            {
                throw new ParameterException(nameof(type), type);
            }

            m_Parent = parent;
            m_Type = type;
            m_Name = VisualizationTypeUtils.Format(type);
            m_IsCheckedParameterName = VisualizationTypeUtils.GetIsCheckedParameterNameFor(type);
            m_IsPerAccessPointRequestedParameterName = VisualizationTypeUtils.GetIsPerAccessPointRequestedParameterNameFor(type);
            m_IsPerFrequencyBandRequestedParameterName = VisualizationTypeUtils.GetIsPerFrequencyBandRequestedParameterNameFor(type);

            // Each stored setting is unboxed to bool, so a stored value that is not a bool makes
            // the cast throw and stops construction.
            m_IsChecked = (bool)AppSettings.Default[m_IsCheckedParameterName];
            m_IsPerAccessPointRequested = (bool)AppSettings.Default[m_IsPerAccessPointRequestedParameterName];
            m_IsPerFrequencyBandRequested = (bool)AppSettings.Default[m_IsPerFrequencyBandRequestedParameterName];

            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
        }

        /// <summary>
        /// Names are tested in order and the first match returns; the field is refreshed from the
        /// settings and the change is raised even if the value is unchanged, while names matching
        /// none of this element's keys are ignored.
        /// </summary>
        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is AppSettings)
            {
                if (args.PropertyName == m_IsCheckedParameterName)
                {
                    m_IsChecked = (bool)AppSettings.Default[m_IsCheckedParameterName];
                    RaisePropertyChangedEvent(nameof(IsChecked));
                    return;
                }

                if (args.PropertyName == m_IsPerAccessPointRequestedParameterName)
                {
                    m_IsPerAccessPointRequested = (bool)AppSettings.Default[m_IsPerAccessPointRequestedParameterName];
                    RaisePropertyChangedEvent(nameof(IsPerAccessPointRequested));
                    return;
                }

                if (args.PropertyName == m_IsPerFrequencyBandRequestedParameterName)
                {
                    m_IsPerFrequencyBandRequested = (bool)AppSettings.Default[m_IsPerFrequencyBandRequestedParameterName];
                    RaisePropertyChangedEvent(nameof(IsPerFrequencyBandRequested));
                }
            }
        }

        #endregion //Constructors

        /// <summary>
        /// Writes all three current values into the settings under this element's keys, including
        /// values the user never changed.
        /// </summary>
        public void SaveSettingsToApp()
        {
            AppSettings.Default[m_IsCheckedParameterName] = m_IsChecked;
            AppSettings.Default[m_IsPerAccessPointRequestedParameterName] = m_IsPerAccessPointRequested;
            AppSettings.Default[m_IsPerFrequencyBandRequestedParameterName] = m_IsPerFrequencyBandRequested;
        }
    }
}
