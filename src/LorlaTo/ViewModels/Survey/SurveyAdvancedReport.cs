/*
 * Holds the options a user picks before an advanced survey report is generated for one project:
 * text for the title and general information pages, which optional pages to include, which zones
 * and snapshots to cover, which visualizations to draw, and how map markers look. The constructor
 * builds a two-level tree of zone and snapshot elements from the project, three fixed groups of
 * visualization elements that load their own flags from AppSettings, and the marker options from
 * AppSettings. Each setter raises PropertyChanged for its own name and for any derived property
 * that reads it. Visualization choices return to AppSettings only through
 * SaveAllVisualizationSettings.
 */
namespace LorlaTo.ViewModels.Survey {
    public class SurveyAdvancedReport : BaseFramework.ViewModels.ViewModel {
        private string m_ProjectName;
        /// <summary>
        /// Kept in step with ProjectName by its setter: false only after an empty name was
        /// assigned. The constructor sets it to true without looking at project.Name.
        /// </summary>
        private bool m_IsProjectNameValid;
        private string m_Date;
        private string m_Location;
        private string m_Description;
        private string m_CompanyName;
        private readonly AppImageLoaderViewModel m_AppImageLoader;
        private string m_CustomerName;
        private string m_SurveyorName;
        private bool m_IsTitlePageIncluded;
        private bool m_IsContentsPageIncluded;
        private bool m_IsGeneralInformationPageIncluded;
        private bool m_IsAccessPointListPageIncluded;
        private readonly System.Collections.ObjectModel.ObservableCollection<SurveyAdvancedReportTreeViewElement> m_TreeViewElements;
        private readonly System.Collections.ObjectModel.ObservableCollection<SurveyAdvancedReportVisualizationGroup> m_VisualizationGroups;
        private bool m_IsDataRouteVisible;
        private SurveyDataPointMarkerType m_DataPointMarkerTypeCurrent;
        /// <summary>
        /// The constructor replaces a stored None with Medium; whether markers are shown at all is
        /// held separately in m_AreShownAPs.
        /// </summary>
        private AccessPointMarkerType m_AccessPointMarkerTypeCurrent;
        /// <summary>
        /// Whether access point markers are drawn at all. It is derived at construction from
        /// whether the stored marker type was None, and CanChooseMarkerSize and
        /// CanChangeAccessPointMarkerNameVisibility read it.
        /// </summary>
        private bool m_AreShownAPs;
        private bool m_IsAccessPointMarkerNameVisible;

        public string ProjectName {
            get { return m_ProjectName; }
            set {
                // Null is rejected before the comparison, so this setter never stores null.
                if (value == null) { throw new BaseFramework.Exceptions.PropertyAssignmentException(value, "ProjectName"); }
                if (m_ProjectName != value) {
                    m_ProjectName = value;
                    RaisePropertyChangedEvent("ProjectName");

                    // An empty name is still stored and announced before the ValidationException
                    // is thrown, so bound views see the empty value and IsProjectNameValid false.
                    // Any non-empty name, even one of only spaces, counts as valid.
                    if (m_ProjectName != string.Empty) {
                        m_IsProjectNameValid = true;
                        RaisePropertyChangedEvent("IsProjectNameValid");
                    } else {
                        m_IsProjectNameValid = false;
                        RaisePropertyChangedEvent("IsProjectNameValid");
                        throw new LorlaTo.Core.Exceptions.ValidationException(value, null);
                    }
                }
            }
        }

        public bool IsProjectNameValid { get => m_IsProjectNameValid; }

        /// <summary>
        /// Free text. The constructor fills it with today's long date in the current culture, and
        /// the setter accepts any non-null string without parsing it.
        /// </summary>
        public string Date {
            get { return m_Date; }
            set {
                if (value == null) { throw new BaseFramework.Exceptions.PropertyAssignmentException(value, "Date"); }
                if (m_Date != value) {
                    m_Date = value;
                    RaisePropertyChangedEvent("Date");
                }
            }
        }

        public string Location {
            get { return m_Location; }
            set {
                if (value == null) { throw new BaseFramework.Exceptions.PropertyAssignmentException(value, "Location"); }
                if (m_Location != value) {
                    m_Location = value;
                    RaisePropertyChangedEvent("Location");
                }
            }
        }

        public string Description {
            get { return m_Description; }
            set {
                if (value == null) { throw new BaseFramework.Exceptions.PropertyAssignmentException(value, "Description"); }
                if (m_Description != value) {
                    m_Description = value;
                    RaisePropertyChangedEvent("Description");
                }
            }
        }

        public string CompanyName {
            get { return m_CompanyName; }
            set {
                if (value == null) { throw new BaseFramework.Exceptions.PropertyAssignmentException(value, "CompanyName"); }
                if (m_CompanyName != value) {
                    m_CompanyName = value;
                    RaisePropertyChangedEvent("CompanyName");
                }
            }
        }

        /// <summary>
        /// Created once by the constructor and never replaced, so bindings to it stay valid for the
        /// object's lifetime.
        /// </summary>
        public AppImageLoaderViewModel AppImageLoader { get => m_AppImageLoader; }

        public string CustomerName {
            get { return m_CustomerName; }
            set {
                if (value == null) { throw new BaseFramework.Exceptions.PropertyAssignmentException(value, "CustomerName"); }
                if (m_CustomerName != value) {
                    m_CustomerName = value;
                    RaisePropertyChangedEvent("CustomerName");
                }
            }
        }

        public string SurveyorName {
            get { return m_SurveyorName; }
            set {
                if (value == null) { throw new BaseFramework.Exceptions.PropertyAssignmentException(value, "SurveyorName"); }
                if (m_SurveyorName != value) {
                    m_SurveyorName = value;
                    RaisePropertyChangedEvent("SurveyorName");
                }
            }
        }

        public bool IsTitlePageIncluded {
            get { return m_IsTitlePageIncluded; }
            set {
                if (m_IsTitlePageIncluded != value) {
                    m_IsTitlePageIncluded = value;
                    RaisePropertyChangedEvent("IsTitlePageIncluded");
                }
            }
        }

        public bool IsContentsPageIncluded {
            get { return m_IsContentsPageIncluded; }
            set {
                if (m_IsContentsPageIncluded != value) {
                    m_IsContentsPageIncluded = value;
                    RaisePropertyChangedEvent("IsContentsPageIncluded");
                }
            }
        }

        public bool IsGeneralInformationPageIncluded {
            get { return m_IsGeneralInformationPageIncluded; }
            set {
                if (m_IsGeneralInformationPageIncluded != value) {
                    m_IsGeneralInformationPageIncluded = value;
                    RaisePropertyChangedEvent("IsGeneralInformationPageIncluded");
                }
            }
        }

        public bool IsAccessPointListPageIncluded {
            get { return m_IsAccessPointListPageIncluded; }
            set {
                if (m_IsAccessPointListPageIncluded != value) {
                    m_IsAccessPointListPageIncluded = value;
                    RaisePropertyChangedEvent("IsAccessPointListPageIncluded");
                }
            }
        }

        /// <summary>
        /// Exposed as the mutable collection itself. Each top-level entry is a zone element whose
        /// children are that zone's snapshots.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<SurveyAdvancedReportTreeViewElement> TreeViewElements { get => m_TreeViewElements; }

        public System.Collections.ObjectModel.ReadOnlyObservableCollection<SurveyAdvancedReportVisualizationGroup> VisualizationGroups {
            // Each get returns a new read-only wrapper over the same list, so callers see later
            // changes but cannot add or remove groups.
            get { return new System.Collections.ObjectModel.ReadOnlyObservableCollection<SurveyAdvancedReportVisualizationGroup>(m_VisualizationGroups); }
        }

        /// <summary>
        /// Writes the three flags of every visualization element in every group into AppSettings
        /// inside one transaction.
        /// </summary>
        public void SaveAllVisualizationSettings() {
            AppSettings.Default.BeginTransaction();

            try {
                foreach (SurveyAdvancedReportVisualizationGroup group in m_VisualizationGroups) {
                    foreach (SurveyAdvancedReportVisualizationElement element in group.VisualizationElements) {
                        element.SaveSettingsToApp();
                    }
                }
            } finally {
                // Commit runs in finally, so if an element throws part-way, the flags already
                // written are still committed.
                AppSettings.Default.Commit();
            }
        }

        /// <summary>
        /// The parameter is a column index: 0 checks every visualization, 1 requests per access
        /// point output where IsPerApEnabled allows, 2 requests per frequency band output, and any
        /// other index changes nothing. A new command object is built on each get.
        /// </summary>
        public System.Windows.Input.ICommand SelectAllVisualizationsCommand {
            get {
                return BaseFramework.ViewModels.Cmd.Create(
                    (int column) => {
                        foreach (SurveyAdvancedReportVisualizationGroup group in m_VisualizationGroups) {
                            foreach (SurveyAdvancedReportVisualizationElement element in group.VisualizationElements) {
                                switch (column) {
                                    case 0:
                                        element.IsChecked = true;
                                        break;
                                    case 1:
                                        // IsPerApEnabled returns true for every element, so this
                                        // test skips no element.
                                        if (element.IsPerApEnabled) {
                                            element.IsPerAccessPointRequested = true;
                                        }
                                        break;
                                    case 2:
                                        element.IsPerFrequencyBandRequested = true;
                                        break;
                                }
                            }
                        }
                    });
            }
        }

        /// <summary>
        /// Uses the same column numbering as SelectAllVisualizationsCommand, but column 1 clears
        /// the per access point flag without consulting IsPerApEnabled.
        /// </summary>
        public System.Windows.Input.ICommand DeselectAllVisualizationsCommand {
            get {
                return BaseFramework.ViewModels.Cmd.Create(
                    (int column) => {
                        foreach (SurveyAdvancedReportVisualizationGroup group in m_VisualizationGroups) {
                            foreach (SurveyAdvancedReportVisualizationElement element in group.VisualizationElements) {
                                switch (column) {
                                    case 0:
                                        element.IsChecked = false;
                                        break;
                                    case 1:
                                        element.IsPerAccessPointRequested = false;
                                        break;
                                    case 2:
                                        element.IsPerFrequencyBandRequested = false;
                                        break;
                                }
                            }
                        }
                    });
            }
        }

        public bool IsDataRouteVisible {
            get { return m_IsDataRouteVisible; }
            set {
                if (m_IsDataRouteVisible != value) {
                    m_IsDataRouteVisible = value;
                    RaisePropertyChangedEvent("IsDataRouteVisible");
                }
            }
        }

        public SurveyDataPointMarkerType DataPointMarkerTypeCurrent {
            get { return m_DataPointMarkerTypeCurrent; }
            set {
                // Values outside the enum's named members, such as an arbitrary cast integer, are
                // rejected before anything changes.
                if (!System.Enum.IsDefined(typeof(SurveyDataPointMarkerType), value)) { throw new BaseFramework.Exceptions.PropertyAssignmentException(value, "DataPointMarkerTypeCurrent"); }
                if (m_DataPointMarkerTypeCurrent != value) {
                    m_DataPointMarkerTypeCurrent = value;
                    RaisePropertyChangedEvent("DataPointMarkerTypeCurrent");
                    // DataPointMarkerTypeName is computed from this field, so its binding is told
                    // to refresh too.
                    RaisePropertyChangedEvent("DataPointMarkerTypeName");
                }
            }
        }

        public string DataPointMarkerTypeName {
            get {
                // Maps each named marker type to its localized menu caption; any other value gives
                // an empty string.
                return m_DataPointMarkerTypeCurrent switch {
                    SurveyDataPointMarkerType.None => LorlaTo.Resources.Strings.Doc.MenuItem_DataPointMarkerNone,
                    SurveyDataPointMarkerType.Simple => LorlaTo.Resources.Strings.Doc.MenuItem_DataPointMarkerSimple,
                    SurveyDataPointMarkerType.Detailed => LorlaTo.Resources.Strings.Doc.MenuItem_DataPointMarkerDetailed,
                    _ => string.Empty,
                };
            }
        }

        public AccessPointMarkerType AccessPointMarkerTypeCurrent {
            get { return m_AccessPointMarkerTypeCurrent; }
            set {
                if (!System.Enum.IsDefined(typeof(AccessPointMarkerType), value)) { throw new BaseFramework.Exceptions.PropertyAssignmentException(value, "AccessPointMarkerTypeCurrent"); }
                if (m_AccessPointMarkerTypeCurrent != value) {
                    m_AccessPointMarkerTypeCurrent = value;
                    RaisePropertyChangedEvent("AccessPointMarkerTypeCurrent");
                    RaisePropertyChangedEvent("AccessPointMarkerTypeName");
                    // CanChangeAccessPointMarkerNameVisibility depends on the type not being None,
                    // so it is re-announced here as well as in AreShownAPs.
                    RaisePropertyChangedEvent("CanChangeAccessPointMarkerNameVisibility");
                }
            }
        }

        public string AccessPointMarkerTypeName {
            get {
                return m_AccessPointMarkerTypeCurrent switch {
                    AccessPointMarkerType.None => LorlaTo.Resources.Strings.Doc.MenuItem_AccessPointMarkerNone,
                    AccessPointMarkerType.Small => LorlaTo.Resources.Strings.Doc.MenuItem_AccessPointMarkerSmall,
                    AccessPointMarkerType.Medium => LorlaTo.Resources.Strings.Doc.MenuItem_AccessPointMarkerMedium,
                    AccessPointMarkerType.Large => LorlaTo.Resources.Strings.Doc.MenuItem_AccessPointMarkerLarge,
                    _ => string.Empty,
                };
            }
        }

        public bool AreShownAPs {
            get { return m_AreShownAPs; }
            set {
                if (m_AreShownAPs != value) {
                    m_AreShownAPs = value;
                    RaisePropertyChangedEvent("AreShownAPs");
                    // Both derived flags read m_AreShownAPs, so they are re-announced together
                    // with it.
                    RaisePropertyChangedEvent("CanChooseMarkerSize");
                    RaisePropertyChangedEvent("CanChangeAccessPointMarkerNameVisibility");
                }
            }
        }

        public bool CanChooseMarkerSize => m_AreShownAPs;

        /// <summary>
        /// True only when markers are shown and a size other than None is chosen. Example:
        /// AreShownAPs true with Medium gives true; AreShownAPs false with Large gives false.
        /// </summary>
        public bool CanChangeAccessPointMarkerNameVisibility => m_AreShownAPs && AccessPointMarkerType.None != m_AccessPointMarkerTypeCurrent;

        public bool IsAccessPointMarkerNameVisible {
            get { return m_IsAccessPointMarkerNameVisible; }
            set {
                if (m_IsAccessPointMarkerNameVisible != value) {
                    m_IsAccessPointMarkerNameVisible = value;
                    RaisePropertyChangedEvent("IsAccessPointMarkerNameVisible");
                }
            }
        }

        /// <summary>
        /// Throws ParameterException for a null project. Fields are assigned directly, so no setter
        /// validation or change events run during construction.
        /// </summary>
        public SurveyAdvancedReport(LorlaTo.Core.Data.Survey.Project project) {
            if (project == null) { throw new BaseFramework.Exceptions.ParameterException("project", project, null); }

            m_ProjectName = project.Name;
            m_IsProjectNameValid = true;
            // Long date pattern of the current culture, captured once at construction.
            m_Date = System.DateTime.Now.ToString("D");
            m_Location = string.Empty;
            m_Description = project.Description;
            m_CompanyName = string.Empty;
            m_AppImageLoader = new AppImageLoaderViewModel();
            m_CustomerName = string.Empty;
            m_SurveyorName = string.Empty;
            m_IsTitlePageIncluded = true;
            m_IsContentsPageIncluded = true;
            m_IsGeneralInformationPageIncluded = true;
            m_IsAccessPointListPageIncluded = true;

            m_TreeViewElements = new System.Collections.ObjectModel.ObservableCollection<SurveyAdvancedReportTreeViewElement>();

            // Builds one zone element per zone and, under it, one element per snapshot in the
            // project's order. A zone's element is enabled only if at least one of its snapshots
            // is.
            foreach (LorlaTo.Core.Data.Survey.Zone zone in project.Zones) {
                var snapshotElements = new System.Collections.Generic.List<SurveyAdvancedReportTreeViewElement>();
                var enabledCount = 0;

                foreach (LorlaTo.Core.Data.Survey.Snapshot snapshot in zone.Snapshots) {
                    // A snapshot qualifies only with at least one checked BSSID and either
                    // calculable data or a pending calculation over at least three data points.
                    // Example: 2 checked BSSIDs, not calculable, pending, 2 data points gives
                    // false; the same with 3 data points gives true.
                    var enabled = (0 < snapshot.CheckedBssids.Count)
                        && (snapshot.IsCalculable || (snapshot.HasPendingVisualizationCalculation && (3 <= snapshot.DataPointCount)));

                    if (enabled) {
                        ++enabledCount;
                    }

                    // Tag keeps the snapshot object with its tree element, and the element starts
                    // checked exactly when it is enabled.
                    var snapshotElement = new SurveyAdvancedReportTreeViewElement(snapshot.Name, snapshot, enabled);
                    snapshotElements.Add(snapshotElement);
                }

                // A zone with no snapshots, or with none enabled, gives a disabled and unchecked
                // zone element. Its snapshot elements are passed in so it subscribes to their
                // IsChecked changes.
                var zoneElement = new SurveyAdvancedReportTreeViewElement(zone.Name, zone, 0 < enabledCount, snapshotElements);
                m_TreeViewElements.Add(zoneElement);
            }

            m_VisualizationGroups = new System.Collections.ObjectModel.ObservableCollection<SurveyAdvancedReportVisualizationGroup>();

            // First group: the passive scan visualizations, in the order the options list shows
            // them.
            var visualizationTypes = new System.Collections.Generic.List<LorlaTo.Base.Enums.VisualizationType>() {
                LorlaTo.Base.Enums.VisualizationType.Rssi,
                LorlaTo.Base.Enums.VisualizationType.Noise,
                LorlaTo.Base.Enums.VisualizationType.Snr,
                LorlaTo.Base.Enums.VisualizationType.Transmit,
                LorlaTo.Base.Enums.VisualizationType.AccessPointQuantityCoverage,
            };

            var visualizationGroup = new SurveyAdvancedReportVisualizationGroup(this, LorlaTo.Resources.Strings.Doc.Text_PassiveScanVisualizations, visualizationTypes);
            m_VisualizationGroups.Add(visualizationGroup);

            // The second group holds only the IperfUdpJitter visualization.
            visualizationTypes = new System.Collections.Generic.List<LorlaTo.Base.Enums.VisualizationType>() {
                LorlaTo.Base.Enums.VisualizationType.IperfUdpJitter,
            };

            visualizationGroup = new SurveyAdvancedReportVisualizationGroup(this, LorlaTo.Resources.Strings.Doc.Text_ActiveScanVisualizations, visualizationTypes);
            m_VisualizationGroups.Add(visualizationGroup);

            // The third group gets an empty type list, so it is added with no elements and the
            // select and deselect commands pass over it.
            visualizationTypes = new System.Collections.Generic.List<LorlaTo.Base.Enums.VisualizationType>() {
            };

            visualizationGroup = new SurveyAdvancedReportVisualizationGroup(this, LorlaTo.Resources.Strings.Doc.Text_TroubleshootingVisualizations, visualizationTypes);
            m_VisualizationGroups.Add(visualizationGroup);

            // Route visibility and marker options start from the values stored in AppSettings.
            m_IsDataRouteVisible = AppSettings.Default.IsPathVisible;
            m_DataPointMarkerTypeCurrent = AppSettings.Default.SurveyDataPointMarkerTypeCurrent;
            m_AccessPointMarkerTypeCurrent = AppSettings.Default.AccessPointMarkerTypeCurrent;
            // A stored access point marker type of None means markers are hidden: AreShownAPs
            // becomes false and the size falls back to Medium, so turning markers back on offers a
            // real size. Example: stored Large gives AreShownAPs true and Large; stored None gives
            // false and Medium.
            m_AreShownAPs = AccessPointMarkerType.None != m_AccessPointMarkerTypeCurrent;
            if (m_AccessPointMarkerTypeCurrent == AccessPointMarkerType.None)
                m_AccessPointMarkerTypeCurrent = AccessPointMarkerType.Medium;
            m_IsAccessPointMarkerNameVisible = AppSettings.Default.IsAccessPointMarkerTitleVisible;
        }
    }
}
