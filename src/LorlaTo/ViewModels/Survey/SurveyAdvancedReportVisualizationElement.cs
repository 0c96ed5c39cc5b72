/*
 * Represents one visualization type in a report group with three flags: include it, split it per
 * access point, and split it per frequency band. The constructor looks up the AppSettings key
 * names for the type through VisualizationTypeUtils, loads the three flags from those keys, and
 * subscribes to AppSettings.PropertyChanged. Later changes to those keys in AppSettings overwrite
 * the local flags. Local edits reach AppSettings only through SaveSettingsToApp.
 */
namespace LorlaTo.ViewModels.Survey {
    public class SurveyAdvancedReportVisualizationElement : BaseFramework.ViewModels.ViewModel {
        private readonly SurveyAdvancedReportVisualizationGroup m_Parent;
        private readonly LorlaTo.Base.Enums.VisualizationType m_Type;
        private readonly string m_Name;
        /// <summary>
        /// AppSettings key names for the three flags, fixed at construction for this element's
        /// type.
        /// </summary>
        private readonly string m_IsCheckedParameterName;
        private readonly string m_IsPerAccessPointRequestedParameterName;
        private readonly string m_IsPerFrequencyBandRequestedParameterName;
        private bool m_IsChecked;
        private bool m_IsPerAccessPointRequested;
        private bool m_IsPerFrequencyBandRequested;
        public SurveyAdvancedReportVisualizationGroup Parent { get => m_Parent; }
        public LorlaTo.Base.Enums.VisualizationType Type { get => m_Type; }
        public string Name { get => m_Name; }
        public bool IsChecked {
            get { return m_IsChecked; }
            set {
                if (m_IsChecked != value) {
                    m_IsChecked = value;
                    RaisePropertyChangedEvent("IsChecked");
                }
            }
        }
        public bool IsPerAccessPointRequested {
            get { return m_IsPerAccessPointRequested; }
            set {
                if (m_IsPerAccessPointRequested != value) {
                    m_IsPerAccessPointRequested = value;
                    RaisePropertyChangedEvent("IsPerAccessPointRequested");
                }
            }
        }
        public bool IsPerFrequencyBandRequested {
            get { return m_IsPerFrequencyBandRequested; }
            set {
                if (m_IsPerFrequencyBandRequested != value) {
                    m_IsPerFrequencyBandRequested = value;
                    RaisePropertyChangedEvent("IsPerFrequencyBandRequested");
                }
            }
        }
        /// <summary>
        /// Per access point output applies to every type the report lists (Throughput and GsmTa,
        /// which it did not apply to, have no equivalent here).
        /// SelectAllVisualizationsCommand uses this flag to skip types it does not apply to.
        /// </summary>
        public bool IsPerApEnabled { get => true; }
        /// <summary>
        /// Rejects a null parent and any type that is not a named member of VisualizationType. Each
        /// flag is cast straight to bool from its AppSettings entry, so the cast throws if that
        /// entry does not hold a bool.
        /// </summary>
        public SurveyAdvancedReportVisualizationElement(SurveyAdvancedReportVisualizationGroup parent, LorlaTo.Base.Enums.VisualizationType type) {
            if (parent == null) { throw new BaseFramework.Exceptions.ParameterException("parent", parent, null); }
            if (!System.Enum.IsDefined(typeof(LorlaTo.Base.Enums.VisualizationType), type)) { throw new BaseFramework.Exceptions.ParameterException("type", type, null); }
            m_Parent = parent;
            m_Type = type;
            m_Name = VisualizationTypeUtils.Format(type);
            m_IsCheckedParameterName = VisualizationTypeUtils.GetIsCheckedParameterNameFor(type);
            m_IsPerAccessPointRequestedParameterName = VisualizationTypeUtils.GetIsPerAccessPointRequestedParameterNameFor(type);
            m_IsPerFrequencyBandRequestedParameterName = VisualizationTypeUtils.GetIsPerFrequencyBandRequestedParameterNameFor(type);
            m_IsChecked = (bool)AppSettings.Default[m_IsCheckedParameterName];
            m_IsPerAccessPointRequested = (bool)AppSettings.Default[m_IsPerAccessPointRequestedParameterName];
            m_IsPerFrequencyBandRequested = (bool)AppSettings.Default[m_IsPerFrequencyBandRequestedParameterName];
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
        }
        /// <summary>
        /// Matches the changed setting name against this element's three keys and reloads only that
        /// flag. The event is raised even when the value is unchanged, and changes to other keys
        /// are ignored.
        /// </summary>
        private void AppSettings_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs args) {
            if (sender is AppSettings) {
                if (args.PropertyName == m_IsCheckedParameterName) {
                    m_IsChecked = (bool)AppSettings.Default[m_IsCheckedParameterName];
                    RaisePropertyChangedEvent("IsChecked");
                } else if (args.PropertyName == m_IsPerAccessPointRequestedParameterName) {
                    m_IsPerAccessPointRequested = (bool)AppSettings.Default[m_IsPerAccessPointRequestedParameterName];
                    RaisePropertyChangedEvent("IsPerAccessPointRequested");
                } else if (args.PropertyName == m_IsPerFrequencyBandRequestedParameterName) {
                    m_IsPerFrequencyBandRequested = (bool)AppSettings.Default[m_IsPerFrequencyBandRequestedParameterName];
                    RaisePropertyChangedEvent("IsPerFrequencyBandRequested");
                }
            }
        }
        /// <summary>
        /// Writes all three flags whether or not they changed.
        /// SurveyAdvancedReport.SaveAllVisualizationSettings calls this inside one settings
        /// transaction.
        /// </summary>
        public void SaveSettingsToApp() {
            AppSettings.Default[m_IsCheckedParameterName] = m_IsChecked;
            AppSettings.Default[m_IsPerAccessPointRequestedParameterName] = m_IsPerAccessPointRequested;
            AppSettings.Default[m_IsPerFrequencyBandRequestedParameterName] = m_IsPerFrequencyBandRequested;
        }
    }
}
