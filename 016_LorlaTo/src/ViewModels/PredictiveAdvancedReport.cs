/*
 * Collects the settings for a predictive report: title-page text fields, four page-inclusion
 * flags, a zone/snapshot tree with tri-state check boxes, and two fixed groups of visualization
 * rows. The constructor builds all of this from a Project. Tree elements subscribe to their
 * children's PropertyChanged events. A child's change makes the parent recompute its own state,
 * and setting a parent pushes the value down to its enabled children. Visualization elements keep
 * no flags of their own: they read and write AppSettings.Default under per-type keys and re-raise
 * their own change events when those keys change. Because of this, the report's select and
 * deselect commands reach the UI only through settings notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Core.Exceptions;
using LorlaTo.Resources.Strings;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Root view model of the report dialog. Text and flag properties notify only on a real change,
    /// and string setters reject null with PropertyAssignmentException.
    /// </summary>
    public class PredictiveAdvancedReport : ViewModel
    {
        private string m_ProjectName;
        /// <summary>
        /// Written by the constructor and by the ProjectName setter. It has no setter of its own.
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
        /// <summary>
        /// One root element per project zone, each holding one child element per snapshot of that
        /// zone.
        /// </summary>
        private readonly ObservableCollection<PredictiveAdvancedReportTreeViewElement> m_TreeViewElements;
        /// <summary>
        /// Filled once in the constructor with two groups and never changed afterwards.
        /// </summary>
        private readonly ObservableCollection<PredictiveAdvancedReportVisualizationGroup> m_VisualizationGroups;
        private AccessPointMarkerType m_AccessPointMarkerTypeCurrent;
        private bool m_IsAccessPointMarkerNameVisible;

        public string ProjectName
        {
            get
            {
                return (m_ProjectName);
            }
            set
            {
                // Null is rejected before any state changes. Assigning the same value does nothing
                // and raises no events.
                if (value == null) throw new PropertyAssignmentException(value, "ProjectName");
                else if (m_ProjectName != value)
                {
                    // The new name is stored and announced before validation, so an empty string
                    // is already held when the exception below is thrown.
                    m_ProjectName = value;
                    RaisePropertyChangedEvent("ProjectName");
                    // Only the exact empty string fails here; a name of " " counts as valid.
                    if (m_ProjectName != String.Empty)
                    {
                        m_IsProjectNameValid = true;
                        RaisePropertyChangedEvent("IsProjectNameValid");
                    }
                    else
                    {
                        m_IsProjectNameValid = false;
                        RaisePropertyChangedEvent("IsProjectNameValid");
                        // This is thrown after IsProjectNameValid has been set to false and
                        // announced, so callers receive both the notification and the exception.
                        throw new ValidationException(value);
                    }
                }
            }
        }

        /// <summary>
        /// Read-only mirror of whether ProjectName is non-empty. Its change event is raised from
        /// the ProjectName setter.
        /// </summary>
        public bool IsProjectNameValid
        {
            get
            {
                return (m_IsProjectNameValid);
            }
        }

        /// <summary>
        /// Free text, not a DateTime. The constructor seeds it with today's date in the long date
        /// pattern, and later edits are not parsed.
        /// </summary>
        public string Date
        {
            get
            {
                return (m_Date);
            }
            set
            {
                if (value == null) throw new PropertyAssignmentException(value, "Date");
                else if (m_Date != value)
                {
                    m_Date = value;
                    RaisePropertyChangedEvent("Date");
                }
            }
        }

        public string Location
        {
            get
            {
                return (m_Location);
            }
            set
            {
                if (value == null) throw new PropertyAssignmentException(value, "Location");
                else if (m_Location != value)
                {
                    m_Location = value;
                    RaisePropertyChangedEvent("Location");
                }
            }
        }

        public string Description
        {
            get
            {
                return (m_Description);
            }
            set
            {
                if (value == null) throw new PropertyAssignmentException(value, "Description");
                else if (m_Description != value)
                {
                    m_Description = value;
                    RaisePropertyChangedEvent("Description");
                }
            }
        }

        public string CompanyName
        {
            get
            {
                return (m_CompanyName);
            }
            set
            {
                if (value == null) throw new PropertyAssignmentException(value, "CompanyName");
                else if (m_CompanyName != value)
                {
                    m_CompanyName = value;
                    RaisePropertyChangedEvent("CompanyName");
                }
            }
        }

        /// <summary>
        /// Created once in the constructor. Only the reference is exposed, and it is never
        /// replaced.
        /// </summary>
        public AppImageLoaderViewModel AppImageLoader
        {
            get
            {
                return (m_AppImageLoader);
            }
        }

        public string CustomerName
        {
            get
            {
                return (m_CustomerName);
            }
            set
            {
                if (value == null) throw new PropertyAssignmentException(value, "CustomerName");
                else if (m_CustomerName != value)
                {
                    m_CustomerName = value;
                    RaisePropertyChangedEvent("CustomerName");
                }
            }
        }

        public string SurveyorName
        {
            get
            {
                return (m_SurveyorName);
            }
            set
            {
                if (value == null) throw new PropertyAssignmentException(value, "SurveyorName");
                else if (m_SurveyorName != value)
                {
                    m_SurveyorName = value;
                    RaisePropertyChangedEvent("SurveyorName");
                }
            }
        }

        /// <summary>
        /// This and the three flags below follow the same pattern, and all four start as true in
        /// the constructor.
        /// </summary>
        public bool IsTitlePageIncluded
        {
            get
            {
                return (m_IsTitlePageIncluded);
            }
            set
            {
                if (m_IsTitlePageIncluded != value)
                {
                    m_IsTitlePageIncluded = value;
                    RaisePropertyChangedEvent("IsTitlePageIncluded");
                }
            }
        }

        public bool IsContentsPageIncluded
        {
            get
            {
                return (m_IsContentsPageIncluded);
            }
            set
            {
                if (m_IsContentsPageIncluded != value)
                {
                    m_IsContentsPageIncluded = value;
                    RaisePropertyChangedEvent("IsContentsPageIncluded");
                }
            }
        }

        public bool IsGeneralInformationPageIncluded
        {
            get
            {
                return (m_IsGeneralInformationPageIncluded);
            }
            set
            {
                if (m_IsGeneralInformationPageIncluded != value)
                {
                    m_IsGeneralInformationPageIncluded = value;
                    RaisePropertyChangedEvent("IsGeneralInformationPageIncluded");
                }
            }
        }

        public bool IsAccessPointListPageIncluded
        {
            get
            {
                return (m_IsAccessPointListPageIncluded);
            }
            set
            {
                if (m_IsAccessPointListPageIncluded != value)
                {
                    m_IsAccessPointListPageIncluded = value;
                    RaisePropertyChangedEvent("IsAccessPointListPageIncluded");
                }
            }
        }

        /// <summary>
        /// Exposed as the mutable collection itself, unlike VisualizationGroups, which is wrapped
        /// read-only.
        /// </summary>
        public ObservableCollection<PredictiveAdvancedReportTreeViewElement> TreeViewElements
        {
            get
            {
                return (m_TreeViewElements);
            }
        }

        public ReadOnlyObservableCollection<PredictiveAdvancedReportVisualizationGroup> VisualizationGroups
        {
            get
            {
                // A new wrapper is built on every read. It views the same underlying collection,
                // so the contents stay live, but two reads return different instances.
                return (new ReadOnlyObservableCollection<PredictiveAdvancedReportVisualizationGroup>(m_VisualizationGroups));
            }
        }

        /// <summary>
        /// A new command object is built on every read. The int parameter picks a column: 0 sets
        /// IsChecked, 1 sets IsPerAccessPointRequested and 2 sets IsPerFrequencyBandRequested. Any
        /// other value changes nothing.
        /// </summary>
        public ICommand SelectAllVisualizationsCommand
        {
            get
            {
                return (Cmd.Create<int>(delegate (int column)
                {
                    // Goes through every row of both groups, which is nine rows as built by the
                    // constructor (six passive-scan and three troubleshooting). Each assignment
                    // writes to AppSettings, and each row's UI update comes from its settings
                    // handler.
                    foreach (PredictiveAdvancedReportVisualizationGroup group in m_VisualizationGroups)
                    {
                        foreach (PredictiveAdvancedReportVisualizationElement element in group.VisualizationElements)
                        {
                            switch (column)
                            {
                                case 0:
                                    element.IsChecked = true;
                                    break;
                                case 1:
                                    element.IsPerAccessPointRequested = true;
                                    break;
                                case 2:
                                    element.IsPerFrequencyBandRequested = true;
                                    break;
                            }
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// Mirrors SelectAllVisualizationsCommand with the same column mapping, but clears the
        /// chosen flag on every row.
        /// </summary>
        public ICommand DeselectAllVisualizationsCommand
        {
            get
            {
                return (Cmd.Create<int>(delegate (int column)
                {
                    foreach (PredictiveAdvancedReportVisualizationGroup group in m_VisualizationGroups)
                    {
                        foreach (PredictiveAdvancedReportVisualizationElement element in group.VisualizationElements)
                        {
                            switch (column)
                            {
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
                }));
            }
        }

        public AccessPointMarkerType AccessPointMarkerTypeCurrent
        {
            get
            {
                return (m_AccessPointMarkerTypeCurrent);
            }
            set
            {
                // Enum.IsDefined rejects values cast from numbers outside the enum, so an invalid
                // integer cannot be stored through this setter.
                if (!Enum.IsDefined(typeof(AccessPointMarkerType), value)) throw new PropertyAssignmentException(value, "AccessPointMarkerTypeCurrent");
                else if (m_AccessPointMarkerTypeCurrent != value)
                {
                    m_AccessPointMarkerTypeCurrent = value;
                    RaisePropertyChangedEvent("AccessPointMarkerTypeCurrent");
                    // The name and CanChangeAccessPointMarkerNameVisibility are computed from this
                    // field and have no events of their own, so they must be announced here or the
                    // bound text and enabled state would stay stale.
                    RaisePropertyChangedEvent("AccessPointMarkerTypeName");
                    RaisePropertyChangedEvent("CanChangeAccessPointMarkerNameVisibility");
                }
            }
        }

        /// <summary>
        /// Maps the current marker type to a localized resource string. A value not matched by the
        /// four cases returns String.Empty.
        /// </summary>
        public string AccessPointMarkerTypeName
        {
            get
            {
                switch (m_AccessPointMarkerTypeCurrent)
                {
                    case AccessPointMarkerType.None:
                        {
                            return (Doc.App_AccessPointMarkerType_None);
                        }
                    case AccessPointMarkerType.Small:
                        {
                            return (Doc.App_AccessPointMarkerType_Small);
                        }
                    case AccessPointMarkerType.Medium:
                        {
                            return (Doc.App_AccessPointMarkerType_Medium);
                        }
                    case AccessPointMarkerType.Large:
                        {
                            return (Doc.App_AccessPointMarkerType_Large);
                        }
                }
                return (String.Empty);
            }
        }

        public bool CanChangeAccessPointMarkerNameVisibility
        {
            get
            {
                // False only for None, so name visibility can be edited only while markers are
                // drawn. IsAccessPointMarkerNameVisible itself is not changed when the type
                // switches to None.
                return (m_AccessPointMarkerTypeCurrent != AccessPointMarkerType.None);
            }
        }

        public bool IsAccessPointMarkerNameVisible
        {
            get
            {
                return (m_IsAccessPointMarkerNameVisible);
            }
            set
            {
                if (m_IsAccessPointMarkerNameVisible != value)
                {
                    m_IsAccessPointMarkerNameVisible = value;
                    RaisePropertyChangedEvent("IsAccessPointMarkerNameVisible");
                }
            }
        }

        public PredictiveAdvancedReport(Project project)
        {
            // A null project is rejected before any field is set.
            if (project == null) throw new ParameterException("project", project);

            // Fields are assigned directly rather than through the setters, so no validation runs
            // and no change events fire during construction.
            m_ProjectName = project.Name;
            m_IsProjectNameValid = true;
            // The "D" format gives the current culture's long date pattern.
            m_Date = DateTime.Now.ToString("D");
            m_Location = String.Empty;
            m_Description = project.Description;
            m_CompanyName = String.Empty;
            m_AppImageLoader = new AppImageLoaderViewModel();
            m_CustomerName = String.Empty;
            m_SurveyorName = String.Empty;
            m_IsTitlePageIncluded = true;
            m_IsContentsPageIncluded = true;
            m_IsGeneralInformationPageIncluded = true;
            m_IsAccessPointListPageIncluded = true;

            // Builds the two-level tree. Each snapshot becomes an enabled and checked leaf only
            // when snapshot.IsAnyChecked is true; otherwise it is a disabled, unchecked leaf.
            m_TreeViewElements = new ObservableCollection<PredictiveAdvancedReportTreeViewElement>();
            foreach (Zone zone in project.Zones)
            {
                List<PredictiveAdvancedReportTreeViewElement> elementElements = new List<PredictiveAdvancedReportTreeViewElement>();
                // Counts the snapshots that have anything checked. The zone is enabled only if at
                // least one does.
                int snapshotCheckedCount = 0;
                foreach (Snapshot snapshot in zone.Snapshots)
                {
                    if (snapshot.IsAnyChecked) snapshotCheckedCount++;
                    // The snapshot object is kept as the element's Tag. The element constructor
                    // sets the initial IsChecked equal to the enabled flag.
                    PredictiveAdvancedReportTreeViewElement snapshotElement = new PredictiveAdvancedReportTreeViewElement(snapshot.Name, snapshot, snapshot.IsAnyChecked);
                    elementElements.Add(snapshotElement);
                }
                // Example: a zone with snapshots A (IsAnyChecked true) and B (false) gives A
                // enabled and checked, B disabled and unchecked, and the zone enabled and checked
                // with a count of 1. A zone with no snapshots becomes a disabled, unchecked
                // element with HasElements false.
                PredictiveAdvancedReportTreeViewElement element = new PredictiveAdvancedReportTreeViewElement(zone.Name, zone, (snapshotCheckedCount > 0), elementElements);
                m_TreeViewElements.Add(element);
            }
            
            m_VisualizationGroups = new ObservableCollection<PredictiveAdvancedReportVisualizationGroup>();
            // The number passed to each List constructor is only an initial capacity and does not
            // limit the contents. Group order and row order follow these lists.
            List<VisualizationType> visualizationList = new List<VisualizationType>(16)
                {
                    VisualizationType.SignalStrength,
                    VisualizationType.ChannelAllocation,
                    VisualizationType.PhysicalDataRate,
                    VisualizationType.Speed,
                    VisualizationType.Throughput,
                    VisualizationType.Capacity
                };
            // The group builds one visualization element per listed type, and each element
            // subscribes to AppSettings.Default.PropertyChanged.
            PredictiveAdvancedReportVisualizationGroup visualizationGroup = new PredictiveAdvancedReportVisualizationGroup(this, Doc.App_Text_PassiveScanVisualizations, visualizationList);
            m_VisualizationGroups.Add(visualizationGroup);
            visualizationList = new List<VisualizationType>(5)
                {
                    VisualizationType.Coverage,
                    VisualizationType.CoverageType,
                    VisualizationType.SignalToNoiseRatio
                };
            visualizationGroup = new PredictiveAdvancedReportVisualizationGroup(this, Doc.App_Text_TroubleshootingVisualizations, visualizationList);
            m_VisualizationGroups.Add(visualizationGroup);

            // Marker settings are read once here. The marker setters below do not write them back
            // to AppSettings.
            m_AccessPointMarkerTypeCurrent = AppSettings.Default.AccessPointMarkerTypeCurrent;
            m_IsAccessPointMarkerNameVisible = AppSettings.Default.IsAccessPointMarkerTitleVisible;
        }
    }

    /// <summary>
    /// Node of the check-box tree. A null IsChecked means mixed, and that value can only come from
    /// recomputing the children's states.
    /// </summary>
    public class PredictiveAdvancedReportTreeViewElement : ViewModel
    {
        private readonly string m_Name;
        /// <summary>
        /// Opaque payload: a Zone for roots and a Snapshot for leaves, as built by the report
        /// constructor.
        /// </summary>
        private readonly object m_Tag;
        /// <summary>
        /// Fixed at construction. Disabled children are skipped both when a value is pushed down
        /// and when the parent state is recomputed.
        /// </summary>
        private readonly bool m_IsEnabled;
        private bool? m_IsChecked;
        private readonly ObservableCollection<PredictiveAdvancedReportTreeViewElement> m_Elements;
        /// <summary>
        /// Set while a parent pushes its value to its children, so the children's change events do
        /// not make the parent recompute midway.
        /// </summary>
        private bool m_UpdateDenied;

        public string Name
        {
            get
            {
                return (m_Name);
            }
        }

        public object Tag
        {
            get
            {
                return (m_Tag);
            }
        }

        public bool IsEnabled
        {
            get
            {
                return (m_IsEnabled);
            }
        }

        public bool? IsChecked
        {
            get
            {
                return (m_IsChecked);
            }
            set
            {
                // Null is refused, so callers can only set checked or unchecked. The mixed state
                // is produced only by UpdateProperties.
                if (value == null) throw new PropertyAssignmentException(null, "IsChecked");
                else if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    RaisePropertyChangedEvent("IsChecked");
                    // Without this guard, checking a parent whose children A and B are both
                    // unchecked would set A first. A's event would make the parent recompute to
                    // mixed and raise events, and only after B changes would it recompute back to
                    // true.
                    m_UpdateDenied = true;
                    // Disabled children keep their value. Each enabled child's setter pushes
                    // further down in turn, so the value reaches deeper levels too.
                    foreach (PredictiveAdvancedReportTreeViewElement element in m_Elements)
                        if (element.IsEnabled)
                            element.IsChecked = value;
                    m_UpdateDenied = false;
                }
            }
        }

        public ICommand ToggleCheckedCommand
        {
            get
            {
                // A mixed state counts as unchecked, so toggling it checks the node and all its
                // enabled children. The command can run only when the node is enabled.
                return (Cmd.Create(() => IsChecked = !m_IsChecked.GetValueOrDefault(), () => m_IsEnabled));
            }
        }

        public ReadOnlyObservableCollection<PredictiveAdvancedReportTreeViewElement> Elements
        {
            get
            {
                return (new ReadOnlyObservableCollection<PredictiveAdvancedReportTreeViewElement>(m_Elements));
            }
        }

        public bool HasElements
        {
            get
            {
                return (m_Elements.Count != 0);
            }
        }

        /// <summary>
        /// The initial check state equals the enabled flag, not the children's states. The report
        /// constructor builds children so that the two agree.
        /// </summary>
        public PredictiveAdvancedReportTreeViewElement(string name, object tag, bool enabled, IEnumerable<PredictiveAdvancedReportTreeViewElement> elements = null)
        {
            if (name == null) throw new ParameterException("name", name);

            m_Name = name;
            m_Tag = tag;
            m_IsEnabled = enabled;
            m_IsChecked = enabled;
            m_Elements = new ObservableCollection<PredictiveAdvancedReportTreeViewElement>();
            m_UpdateDenied = false;
            if (elements != null)
                foreach (PredictiveAdvancedReportTreeViewElement element in elements)
                {
                    if (element == null) throw new ParameterException("name", name);
                    // The subscription is what lets a child's check change roll up to this parent
                    // through Element_PropertyChanged.
                    element.PropertyChanged += Element_PropertyChanged;
                    m_Elements.Add(element);
                }
        }

        /// <summary>
        /// Recomputes the parent from its enabled children, reading their fields directly. All true
        /// gives true, none true gives false, and anything else gives null. With no enabled
        /// children the conjunction stays true, so the result is true.
        /// </summary>
        private void UpdateProperties()
        {
            if (!m_UpdateDenied)
            {
                bool isCheckedConjunction = true;
                bool isCheckedDisjunction = false;
                foreach (PredictiveAdvancedReportTreeViewElement element in m_Elements)
                {
                    if (element.m_IsEnabled)
                    {
                        // A child in the mixed state (null) counts as false in both the
                        // conjunction and the disjunction.
                        isCheckedConjunction &= element.m_IsChecked.GetValueOrDefault();
                        isCheckedDisjunction |= element.m_IsChecked.GetValueOrDefault();
                    }
                }
                bool? isChecked = (isCheckedConjunction ? true : (isCheckedDisjunction ? default(bool?) : false));
                // The event is raised only on a real change, so an unchanged state does not
                // trigger this node's own parent to recompute.
                if (m_IsChecked != isChecked)
                {
                    m_IsChecked = isChecked;
                    RaisePropertyChangedEvent("IsChecked");
                }
            }
        }

        private void Element_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Only IsChecked changes from tree elements trigger a recompute. Other property
            // changes are ignored.
            if ((sender is PredictiveAdvancedReportTreeViewElement) && (args.PropertyName == "IsChecked")) UpdateProperties();
        }
    }

    /// <summary>
    /// One row of visualization options. All three flags live in AppSettings.Default under keys
    /// derived from the visualization type, so every element of the same type shares the same
    /// values.
    /// </summary>
    public class PredictiveAdvancedReportVisualizationElement : ViewModel
    {
        private readonly PredictiveAdvancedReportVisualizationGroup m_Parent;
        private readonly VisualizationType m_Type;
        private readonly string m_Name;
        private readonly string m_IsCheckedParameterName;
        private readonly string m_IsPerAccessPointRequestedParameterName;
        private readonly string m_IsPerFrequencyBandRequestedParameterName;

        public PredictiveAdvancedReportVisualizationGroup Parent
        {
            get
            {
                return (m_Parent);
            }
        }

        public VisualizationType Type
        {
            get
            {
                return (m_Type);
            }
        }

        public string Name
        {
            get
            {
                return (m_Name);
            }
        }

        public bool IsChecked
        {
            get
            {
                // Unboxes the stored object, so the setting under this key must hold a bool.
                return ((bool) AppSettings.Default[m_IsCheckedParameterName]);
            }
            set
            {
                // The setter raises no event itself. The UI update relies on AppSettings raising
                // PropertyChanged with the key name, which AppSettings_PropertyChanged handles.
                AppSettings.Default[m_IsCheckedParameterName] = value;
            }
        }

        public bool IsPerAccessPointRequested
        {
            get
            {
                return ((bool)AppSettings.Default[m_IsPerAccessPointRequestedParameterName]);
            }
            set
            {
                AppSettings.Default[m_IsPerAccessPointRequestedParameterName] = value;
            }
        }

        public bool IsPerFrequencyBandRequested
        {
            get
            {
                return ((bool)AppSettings.Default[m_IsPerFrequencyBandRequestedParameterName]);
            }
            set
            {
                AppSettings.Default[m_IsPerFrequencyBandRequestedParameterName] = value;
            }
        }

        public PredictiveAdvancedReportVisualizationElement(PredictiveAdvancedReportVisualizationGroup parent, VisualizationType type)
        {
            if (parent == null) throw new ParameterException("parent", parent);
            // A value outside the VisualizationType enum is rejected before any key lookup is
            // made.
            if (!Enum.IsDefined(typeof(VisualizationType), type)) throw new ParameterException("type", type);

            m_Parent = parent;
            m_Type = type;
            // The display name and all three setting keys are computed once here from the type.
            m_Name = VisualizationTypeUtils.Format(type);
            m_IsCheckedParameterName = VisualizationTypeUtils.GetIsCheckedParameterNameFor(type);
            m_IsPerAccessPointRequestedParameterName = VisualizationTypeUtils.GetIsPerAccessPointRequestedParameterNameFor(type);
            m_IsPerFrequencyBandRequestedParameterName = VisualizationTypeUtils.GetIsPerFrequencyBandRequestedParameterNameFor(type);

            // The element listens to the shared settings object, so a change made by any element
            // of the same type also reaches this one.
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
        }

        private void AppSettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            if (sender is AppSettings)
            {
                // The changed setting name is matched against this element's three keys, and the
                // corresponding property change is re-raised.
                if (args.PropertyName == m_IsCheckedParameterName) RaisePropertyChangedEvent("IsChecked");
                else if (args.PropertyName == m_IsPerAccessPointRequestedParameterName) RaisePropertyChangedEvent("IsPerAccessPointRequested");
                else if (args.PropertyName == m_IsPerFrequencyBandRequestedParameterName) RaisePropertyChangedEvent("IsPerFrequencyBandRequested");
            }
        }
    }

    /// <summary>
    /// Named group of visualization rows. It creates one element per given type, in the given
    /// order.
    /// </summary>
    public class PredictiveAdvancedReportVisualizationGroup : ViewModel
    {
        private readonly PredictiveAdvancedReport m_Parent;
        private readonly string m_Name;
        private readonly ObservableCollection<PredictiveAdvancedReportVisualizationElement> m_VisualizationElements;

        public PredictiveAdvancedReport Parent
        {
            get
            {
                return (m_Parent);
            }
        }

        public string Name
        {
            get
            {
                return (m_Name);
            }
        }

        public ReadOnlyObservableCollection<PredictiveAdvancedReportVisualizationElement> VisualizationElements
        {
            get
            {
                return (new ReadOnlyObservableCollection<PredictiveAdvancedReportVisualizationElement>(m_VisualizationElements));
            }
        }

        public PredictiveAdvancedReportVisualizationGroup(PredictiveAdvancedReport parent, string name, IEnumerable<VisualizationType> visualizations)
        {
            if (parent == null) throw new ParameterException("parent", parent);
            if (name == null) throw new ParameterException("name", name);
            // All three arguments are checked before any element is created.
            if (visualizations == null) throw new ParameterException("visualizations", visualizations);

            m_Parent = parent;
            m_Name = name;
            m_VisualizationElements = new ObservableCollection<PredictiveAdvancedReportVisualizationElement>();

            foreach (VisualizationType visualizationType in visualizations)
            {
                // An undefined type makes the element constructor throw, which stops the
                // construction of the whole group.
                PredictiveAdvancedReportVisualizationElement visualizationElement = new PredictiveAdvancedReportVisualizationElement(this, visualizationType);
                m_VisualizationElements.Add(visualizationElement);
            }
        }
    }
}
