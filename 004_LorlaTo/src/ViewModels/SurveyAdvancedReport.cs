/*
 * Collects the settings for building a survey report from a project: text parameters for the
 * document, flags for which pages to include, a tree of zones and their snapshots to choose from,
 * groups of visualizations with per-column select and deselect commands, and map display options.
 * The constructor fills every field with defaults taken from the project, the current date and
 * AppSettings.Default. It writes the fields directly, so no change notifications fire. After that,
 * each setter stores a changed value and raises PropertyChanged for it and for any property
 * derived from it, such as the marker type names. Text setters reject null with
 * PropertyAssignmentException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

using BaseFramework.Core.Exceptions;
using BaseFramework.Localization;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;

using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Exceptions;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    /// <inheritdoc />
    public class SurveyAdvancedReport : ViewModel
    {
        #region Private fields for doc parameters

        /// <summary>
        /// Report title. It must be non-empty, and m_IsProjectNameValid tracks whether it is.
        /// </summary>
        private string m_ProjectName;
        private bool m_IsProjectNameValid;

        /// <summary>
        /// Date text for the report. It starts as the long date of the current culture and is free
        /// text afterwards.
        /// </summary>
        private string m_Date;

        private string m_Location;

        private string m_Description;

        private string m_CompanyName;
        /// <summary>
        /// Created once in the constructor and never replaced.
        /// </summary>
        private readonly AppImageLoaderViewModel m_AppImageLoader;

        private string m_CustomerName;

        private string m_SurveyorName;

        #endregion

        #region Private fields for doc components

        /// <summary>
        /// The page inclusion flags all start true in the constructor and are plain toggles with
        /// change notification.
        /// </summary>
        private bool m_IsTitlePageIncluded;

        private bool m_IsContentsPageIncluded;

        private bool m_IsGeneralInformationPageIncluded;

        private bool m_IsAccessPointListPageIncluded;

        /// <summary>
        /// Holds one element per zone, and each zone element holds one child per snapshot. It is
        /// built in the constructor.
        /// </summary>
        private readonly ObservableCollection<SurveyAdvancedReportTreeViewElement> m_TreeViewElements;

        /// <summary>
        /// Holds the three groups built in the constructor. It is exposed only through a read-only
        /// wrapper.
        /// </summary>
        private readonly ObservableCollection<SurveyAdvancedReportVisualizationGroup> m_VisualizationGroups;

        #endregion

        #region Private fields for content settings

        /// <summary>
        /// Map content settings, copied from AppSettings.Default by the constructor.
        /// </summary>
        private bool m_IsDataRouteVisible;

        /// <summary>
        /// Values assigned through the property must be defined members of the enum.
        /// </summary>
        private SurveyDataPointMarkerType m_DataPointMarkerTypeCurrent;

        private AccessPointMarkerType m_AccessPointMarkerTypeCurrent;
        private bool m_IsAccessPointMarkerNameVisible;

        #endregion

        #region Public properties for doc parameters

        public string ProjectName
        {
            get
            {
                return m_ProjectName;
            }
            set
            {
                // Null is rejected before any state changes, unlike empty text, which is stored
                // first.
                if (null == value)
                {
                    throw new PropertyAssignmentException(value, "ProjectName");
                }
                if (m_ProjectName != value)
                {
                    m_ProjectName = value;
                    RaisePropertyChangedEvent("ProjectName");

                    // Empty text is stored and announced, together with IsProjectNameValid =
                    // false, before the ValidationException is thrown, so listeners see the empty
                    // name and the invalid flag even though the setter throws. Any non-empty text,
                    // including whitespace only, counts as valid.
                    if (string.Empty != m_ProjectName)
                    {
                        m_IsProjectNameValid = true;
                        RaisePropertyChangedEvent("IsProjectNameValid");
                    }
                    else
                    {
                        m_IsProjectNameValid = false;
                        RaisePropertyChangedEvent("IsProjectNameValid");
                        throw new ValidationException(value);
                    }
                }
            }
        }

        /// <summary>
        /// Read-only. Only the ProjectName setter changes it, and that setter raises its
        /// notification.
        /// </summary>
        public bool IsProjectNameValid
        {
            get
            {
                return m_IsProjectNameValid;
            }
        }

        public string Date
        {
            get
            {
                return m_Date;
            }
            set
            {
                if (null == value)
                {
                    throw new PropertyAssignmentException(value, "Date");
                }
                // String comparison is by value, so assigning equal text raises no event.
                if (m_Date != value)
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
                return m_Location;
            }
            set
            {
                if (null == value)
                {
                    throw new PropertyAssignmentException(value, "Location");
                }

                if (m_Location != value)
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
                return m_Description;
            }
            set
            {
                if (null == value)
                {
                    throw new PropertyAssignmentException(value, "Description");
                }

                if (m_Description != value)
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
                return m_CompanyName;
            }

            set
            {
                if (null == value)
                {
                    throw new PropertyAssignmentException(value, "CompanyName");
                }

                if (m_CompanyName != value)
                {
                    m_CompanyName = value;
                    RaisePropertyChangedEvent("CompanyName");
                }
            }
        }

        public AppImageLoaderViewModel AppImageLoader
        {
            get
            {
                return m_AppImageLoader;
            }
        }

        public string CustomerName
        {
            get
            {
                return m_CustomerName;
            }

            set
            {
                if (null == value)
                {
                    throw new PropertyAssignmentException(value, "CustomerName");
                }

                if (m_CustomerName != value)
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
                return m_SurveyorName;
            }

            set
            {
                if (null == value)
                {
                    throw new PropertyAssignmentException(value, "SurveyorName");
                }

                if (m_SurveyorName != value)
                {
                    m_SurveyorName = value;
                    RaisePropertyChangedEvent("SurveyorName");
                }
            }
        }

        #endregion

        #region Public properties for doc components

        public bool IsTitlePageIncluded
        {
            get
            {
                return m_IsTitlePageIncluded;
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
                return m_IsContentsPageIncluded;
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
                return m_IsGeneralInformationPageIncluded;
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
                return m_IsAccessPointListPageIncluded;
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
        /// Returned directly, unlike VisualizationGroups, so callers get the modifiable collection
        /// itself.
        /// </summary>
        public ObservableCollection<SurveyAdvancedReportTreeViewElement> TreeViewElements
        {
            get
            {
                return m_TreeViewElements;
            }
        }

        public ReadOnlyObservableCollection<SurveyAdvancedReportVisualizationGroup> VisualizationGroups
        {
            get
            {
                // A new wrapper is returned on each read. It views the live collection, so callers
                // see changes to the groups but cannot add or remove groups.
                return new ReadOnlyObservableCollection<SurveyAdvancedReportVisualizationGroup>(m_VisualizationGroups);
            }
        }

        public ICommand SelectAllVisualizationsCommand
        {
            get
            {
                // The command parameter picks which flag to set on every element of every group: 0
                // sets IsChecked, 1 sets IsPerAccessPointRequested and 2 sets
                // IsPerFrequencyBandRequested. Any other number does nothing.
                Operation<int> op = delegate (int column)
                {
                    foreach (SurveyAdvancedReportVisualizationGroup group in m_VisualizationGroups)
                    {
                        foreach (SurveyAdvancedReportVisualizationElement element in group.VisualizationElements)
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
                };

                return Cmd.Create(op);
            }
        }

        public ICommand DeselectAllVisualizationsCommand
        {
            get
            {
                // Uses the same column numbering as SelectAllVisualizationsCommand but clears the
                // chosen flag instead of setting it.
                Operation<int> op = delegate (int column)
                {
                    foreach (SurveyAdvancedReportVisualizationGroup group in m_VisualizationGroups)
                    {
                        foreach (SurveyAdvancedReportVisualizationElement element in group.VisualizationElements)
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
                };

                return Cmd.Create(op);
            }
        }

        #endregion

        #region Public properties for content settings

        public bool IsDataRouteVisible
        {
            get
            {
                return m_IsDataRouteVisible;
            }

            set
            {
                if (m_IsDataRouteVisible != value)
                {
                    m_IsDataRouteVisible = value;
                    RaisePropertyChangedEvent("IsDataRouteVisible");
                }
            }
        }

        public SurveyDataPointMarkerType DataPointMarkerTypeCurrent
        {
            get
            {
                return m_DataPointMarkerTypeCurrent;
            }

            set
            {
                // Enum.IsDefined rejects integer casts that name no member, e.g.
                // (SurveyDataPointMarkerType)99, before anything is stored.
                if (!Enum.IsDefined(typeof(SurveyDataPointMarkerType), value))
                {
                    throw new PropertyAssignmentException(value, "DataPointMarkerTypeCurrent");
                }

                if (m_DataPointMarkerTypeCurrent != value)
                {
                    m_DataPointMarkerTypeCurrent = value;
                    RaisePropertyChangedEvent("DataPointMarkerTypeCurrent");
                    // DataPointMarkerTypeName is derived from this value, so its notification is
                    // raised as well.
                    RaisePropertyChangedEvent("DataPointMarkerTypeName");
                }
            }
        }

        public string DataPointMarkerTypeName
        {
            get
            {
                // Maps the marker type to a localized string from the Doc resources. A value with
                // no case gives an empty string.
                switch (m_DataPointMarkerTypeCurrent)
                {
                    case SurveyDataPointMarkerType.None:
                        return Doc.App_DataPointMarkerType_None;

                    case SurveyDataPointMarkerType.Simple:
                        return Doc.App_DataPointMarkerType_Simple;

                    case SurveyDataPointMarkerType.Detailed:
                        return Doc.App_DataPointMarkerType_Detailed;

                    default:
                        return string.Empty;
                }
            }
        }

        public AccessPointMarkerType AccessPointMarkerTypeCurrent
        {
            get
            {
                return m_AccessPointMarkerTypeCurrent;
            }

            set
            {
                if (!Enum.IsDefined(typeof(AccessPointMarkerType), value))
                {
                    throw new PropertyAssignmentException(value, "AccessPointMarkerTypeCurrent");
                }
                if (m_AccessPointMarkerTypeCurrent != value)
                {
                    m_AccessPointMarkerTypeCurrent = value;
                    RaisePropertyChangedEvent("AccessPointMarkerTypeCurrent");
                    RaisePropertyChangedEvent("AccessPointMarkerTypeName");
                    // Both the display name and CanChangeAccessPointMarkerNameVisibility depend on
                    // the marker type, so all three are announced on each change.
                    RaisePropertyChangedEvent("CanChangeAccessPointMarkerNameVisibility");
                }
            }
        }

        public string AccessPointMarkerTypeName
        {
            get
            {
                // Uses the same mapping scheme as DataPointMarkerTypeName, over four marker types.
                // Unlisted values give an empty string.
                switch (m_AccessPointMarkerTypeCurrent)
                {
                    case AccessPointMarkerType.None:
                        return Doc.App_AccessPointMarkerType_None;

                    case AccessPointMarkerType.Small:
                        return Doc.App_AccessPointMarkerType_Small;

                    case AccessPointMarkerType.Medium:
                        return Doc.App_AccessPointMarkerType_Medium;

                    case AccessPointMarkerType.Large:
                        return Doc.App_AccessPointMarkerType_Large;

                    default:
                        return string.Empty;
                }
            }
        }

        public bool CanChangeAccessPointMarkerNameVisibility
        {
            get
            {
                // False only for AccessPointMarkerType.None. It is recomputed on each read and
                // announced by the AccessPointMarkerTypeCurrent setter.
                return AccessPointMarkerType.None != m_AccessPointMarkerTypeCurrent;
            }
        }

        /// <summary>
        /// Keeps its value even while CanChangeAccessPointMarkerNameVisibility is false, because
        /// nothing here clears it.
        /// </summary>
        public bool IsAccessPointMarkerNameVisible
        {
            get
            {
                return m_IsAccessPointMarkerNameVisible;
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

        #endregion

        #region Constructor

        public SurveyAdvancedReport(LorlaTo.Core.Data.Survey.Project project)
        {
            // Validate input parameters
            if (null == project)
            {
                // The constructor reads project throughout, so null is rejected first.
                throw new ParameterException("project", project);
            }

            // Set reasonable default values for document parameters
            m_ProjectName = project.Name;
            m_IsProjectNameValid = true;
            // "D" is the long date pattern of the current culture, so the text depends on the
            // regional settings at construction time.
            m_Date = DateTime.Now.ToString("D");
            m_Location = string.Empty;
            m_Description = project.Description;
            m_CompanyName = string.Empty;
            m_AppImageLoader = new AppImageLoaderViewModel();
            m_CustomerName = string.Empty;
            m_SurveyorName = string.Empty;

            // Set default values for document components
            m_IsTitlePageIncluded = true;
            m_IsContentsPageIncluded = true;
            m_IsGeneralInformationPageIncluded = true;
            m_IsAccessPointListPageIncluded = true;

            // Prepare collection of tree view elements
            m_TreeViewElements = new ObservableCollection<SurveyAdvancedReportTreeViewElement>();
            // Builds a two-level tree: each zone becomes a parent element whose children are its
            // snapshots, in the project's order.
            foreach (Zone zone in project.Zones)
            {
                List<SurveyAdvancedReportTreeViewElement> snapshotElements = new List<SurveyAdvancedReportTreeViewElement>();
                // Counts the snapshots that qualify. A zone is enabled only if at least one does.
                int measurementCountNonZero = 0;
                foreach (Snapshot snapshot in zone.Snapshots)
                {
                    // A snapshot qualifies only when it is calculable and has at least one checked
                    // BSSID. For example, a calculable snapshot with zero checked BSSIDs is still
                    // listed, but disabled.
                    if (snapshot.IsCalculable && 0 != snapshot.CheckedBssids.Count)
                    {
                        measurementCountNonZero++;
                    }
                    // The enabled flag also sets the initial check state of the tree element, so
                    // qualifying snapshots start checked and the others start unchecked.
                    SurveyAdvancedReportTreeViewElement snapshotElement = new SurveyAdvancedReportTreeViewElement(snapshot.Name, snapshot, snapshot.IsCalculable && 0 != snapshot.CheckedBssids.Count);
                    snapshotElements.Add(snapshotElement);
                }
                // The zone element subscribes to its children's IsChecked changes, so from here on
                // its check box follows them. A zone with no qualifying snapshot starts disabled
                // and unchecked.
                SurveyAdvancedReportTreeViewElement zoneElement = new SurveyAdvancedReportTreeViewElement(zone.Name, zone, 0 != measurementCountNonZero, snapshotElements);
                m_TreeViewElements.Add(zoneElement);
            }

            // Prepare collection of visualization groups
            List<VisualizationType> visualizationTypes;
            SurveyAdvancedReportVisualizationGroup visualizationGroup;

            // Three groups are added in a fixed order: passive scan, active scan, troubleshooting.
            // Each is given this instance.
            m_VisualizationGroups = new ObservableCollection<SurveyAdvancedReportVisualizationGroup>();
            visualizationTypes = new List<VisualizationType>(7)
            {
                VisualizationType.AccessPointStat_Bssid,
                VisualizationType.AccessPointStat_Essid,
                VisualizationType.AccessPointStat_ChannelUsage,
                VisualizationType.AccessPointStat_MaChannelUsage,
                VisualizationType.AccessPointStat_MiChannelUsage,
                VisualizationType.AccessPointStat_CoChannelInterference,
                VisualizationType.AccessPointStat_NeChannelInterference,
                VisualizationType.AccessPointStat_AdChannelInterference,
            };
            // Group titles come from the localized Doc resources.
            visualizationGroup = new SurveyAdvancedReportVisualizationGroup(this, Doc.App_Text_PassiveScanVisualizations, visualizationTypes);
            m_VisualizationGroups.Add(visualizationGroup);
            visualizationTypes = new List<VisualizationType>(8)
            {
                VisualizationType.AccessPointStat_Pathloss,
                VisualizationType.AccessPointStat_Transmitpower,
                VisualizationType.AccessPointStat_LowConnectionSpeedPercent,
                VisualizationType.AccessPointStat_HighPacketLossPercent,
                VisualizationType.AccessPointStat_RetryRatePerc,
                VisualizationType.AccessPointStat_HighReceiveErrorsPercent,
                VisualizationType.AccessPointStat_HighTransmitErrorsPercent,
                VisualizationType.AccessPointStat_SignalStrengthStability,
            };
            visualizationGroup = new SurveyAdvancedReportVisualizationGroup(this, Doc.App_Text_ActiveScanVisualizations, visualizationTypes);
            m_VisualizationGroups.Add(visualizationGroup);
            visualizationTypes = new List<VisualizationType>(6)
            {
                VisualizationType.State_ConnectedAccessPoint,
                VisualizationType.State_PrimaryAccessPointConnectionSpeed,
                VisualizationType.State_PrimaryAccessPointSignalToInterferenceRatio,
                VisualizationType.State_PrimaryAccessPointPacketLoss,
                VisualizationType.State_PrimaryAccessPointRetryRate,
                VisualizationType.State_PrimaryAccessPointReceiveErrors,
                VisualizationType.State_PrimaryAccessPointTransmitErrors,
            };
            visualizationGroup = new SurveyAdvancedReportVisualizationGroup(this, Doc.App_Text_TroubleshootingVisualizations, visualizationTypes);
            m_VisualizationGroups.Add(visualizationGroup);

            // Set default values for content settings
            m_IsDataRouteVisible = AppSettings.Default.IsPathVisible;
            // These settings are copied once from the application-wide defaults. The setters in
            // this class only change local fields and never write back to AppSettings.Default.
            m_DataPointMarkerTypeCurrent = AppSettings.Default.SurveyDataPointMarkerTypeCurrent;
            m_AccessPointMarkerTypeCurrent = AppSettings.Default.AccessPointMarkerTypeCurrent;
            m_IsAccessPointMarkerNameVisible = AppSettings.Default.IsAccessPointMarkerTitleVisible;
        }

        #endregion
    }
}
