/*
 * Holds the options for a predictive advanced report built from a Project: title-page text, which
 * pages to include, access point marker display, a check tree of buildings, levels and snapshots,
 * and groups of visualizations. The constructor reads the project once and builds the tree, then
 * subscribes to every tree element's PropertyChanged. Any IsChecked change on an element goes
 * through TreeViewElement_PropertyChanged, which recomputes IsAnyBuildingSelected, the
 * zone-with-APs flags and which building snapshots are enabled. Dispose walks the same tree to
 * remove those subscriptions and disposes the pseudo building that groups zones with no building.
 */
using ParameterException = BaseFramework.Exceptions.ParameterException;
using PropertyAssignmentException = BaseFramework.Exceptions.PropertyAssignmentException;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Exceptions;
using LorlaTo.Resources.Strings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace LorlaTo.ViewModels.Planning
{
	public class PredictiveAdvancedReport : ViewModel, IDisposable
	{
		private string m_ProjectName;
		/// <summary>
		/// Set to false only when ProjectName is assigned an empty string, and back to true for any
		/// other non-null value.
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
		private bool m_AreShownAPs;
		private bool m_AreShownOtherFloorAPs;
		private bool m_AreShownInReportAPs;
		private bool m_AreShownInReportOtherFloorAPs;
		/// <summary>
		/// Readonly but assigned inside the constructor loop: it becomes true once any building has
		/// more than one level with a checked snapshot, and it never changes after construction.
		/// </summary>
		private readonly bool m_CanShowOtherFloorAPs;
		private readonly ObservableCollection<PredictiveAdvancedReportTreeViewElement> m_TreeViewElements;
		private readonly ObservableCollection<PredictiveAdvancedReportVisualizationGroup> m_VisualizationGroups;
		private AccessPointMarkerType m_AccessPointMarkerTypeCurrent;
		private bool m_IsAccessPointMarkerNameVisible;
		private bool m_IsAccessPointMarkerAliasVisible;
		/// <summary>
		/// Pseudo building that stands for zones with no building; it is later told apart from real
		/// buildings only by its name being Doc.Report_OtherZones.
		/// </summary>
		private readonly Building m_Pseudo;
		private bool m_IsDisposed;
		private bool m_IsAnyZoneWithOwnAPsSelected;
		private bool m_IsAnyNeighborZoneWithOwnAPsSelected;
		private bool m_IsAnyApMarkerOptionVisible;
		/// <summary>
		/// Fixed at construction from whether the project had any buildings; it decides whether
		/// root tree elements are buildings or bare zones.
		/// </summary>
		private readonly bool m_HasBuildings;

		public string ProjectName
		{
			get { return m_ProjectName; }
			set
			{
				// A null value is rejected before the comparison, so the field never holds null
				// after construction.
				if (value == null) throw new PropertyAssignmentException(value, "ProjectName");
				if (m_ProjectName != value)
				{
					m_ProjectName = value;
					RaisePropertyChangedEvent("ProjectName");
					// The empty value is stored and ProjectName is raised before the
					// ValidationException is thrown, so the view shows the empty text and
					// IsProjectNameValid reads false afterwards.
					if (m_ProjectName != string.Empty)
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

		public bool IsProjectNameValid => m_IsProjectNameValid;

		public string Date
		{
			get { return m_Date; }
			set
			{
				if (value == null) throw new PropertyAssignmentException(value, "Date");
				if (m_Date != value)
				{
					m_Date = value;
					RaisePropertyChangedEvent("Date");
				}
			}
		}

		public string Location
		{
			get { return m_Location; }
			set
			{
				if (value == null) throw new PropertyAssignmentException(value, "Location");
				if (m_Location != value)
				{
					m_Location = value;
					RaisePropertyChangedEvent("Location");
				}
			}
		}

		public string Description
		{
			get { return m_Description; }
			set
			{
				if (value == null) throw new PropertyAssignmentException(value, "Description");
				if (m_Description != value)
				{
					m_Description = value;
					RaisePropertyChangedEvent("Description");
				}
			}
		}

		public string CompanyName
		{
			get { return m_CompanyName; }
			set
			{
				if (value == null) throw new PropertyAssignmentException(value, "CompanyName");
				if (m_CompanyName != value)
				{
					m_CompanyName = value;
					RaisePropertyChangedEvent("CompanyName");
				}
			}
		}

		public AppImageLoaderViewModel AppImageLoader => m_AppImageLoader;

		public string CustomerName
		{
			get { return m_CustomerName; }
			set
			{
				if (value == null) throw new PropertyAssignmentException(value, "CustomerName");
				if (m_CustomerName != value)
				{
					m_CustomerName = value;
					RaisePropertyChangedEvent("CustomerName");
				}
			}
		}

		public string SurveyorName
		{
			get { return m_SurveyorName; }
			set
			{
				if (value == null) throw new PropertyAssignmentException(value, "SurveyorName");
				if (m_SurveyorName != value)
				{
					m_SurveyorName = value;
					RaisePropertyChangedEvent("SurveyorName");
				}
			}
		}

		public bool IsTitlePageIncluded
		{
			get { return m_IsTitlePageIncluded; }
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
			get { return m_IsContentsPageIncluded; }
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
			get { return m_IsGeneralInformationPageIncluded; }
			set
			{
				if (m_IsGeneralInformationPageIncluded != value)
				{
					m_IsGeneralInformationPageIncluded = value;
					RaisePropertyChangedEvent("IsGeneralInformationPageIncluded");
				}
			}
		}

		/// <summary>
		/// Derived from the two in-report flags, so it is true when either list of access points is
		/// requested; the setters of those flags do not raise a change for this property.
		/// </summary>
		public bool IsAccessPointListPageIncluded => m_AreShownInReportAPs || m_AreShownInReportOtherFloorAPs;

		public bool AreShownAPs
		{
			get { return m_AreShownAPs; }
			set
			{
				if (m_AreShownAPs != value)
				{
					m_AreShownAPs = value;
					// CanChooseMarkerSize and CanChangeAccessPointMarkerNameVisibility are
					// computed from this flag, so their change events are raised here as well.
					RaisePropertyChangedEvent("AreShownAPs");
					RaisePropertyChangedEvent("CanChooseMarkerSize");
					RaisePropertyChangedEvent("CanChangeAccessPointMarkerNameVisibility");
				}
			}
		}

		public bool AreShownOtherFloorAPs
		{
			get { return m_AreShownOtherFloorAPs; }
			set
			{
				if (m_AreShownOtherFloorAPs != value)
				{
					m_AreShownOtherFloorAPs = value;
					// Same dependent properties as AreShownAPs, since both derived values OR the
					// two flags.
					RaisePropertyChangedEvent("AreShownOtherFloorAPs");
					RaisePropertyChangedEvent("CanChooseMarkerSize");
					RaisePropertyChangedEvent("CanChangeAccessPointMarkerNameVisibility");
				}
			}
		}

		public bool CanChooseMarkerSize => m_AreShownAPs || m_AreShownOtherFloorAPs;

		public bool AreShownInReportAPs
		{
			get { return m_AreShownInReportAPs; }
			set
			{
				if (m_AreShownInReportAPs != value)
				{
					m_AreShownInReportAPs = value;
					RaisePropertyChangedEvent("AreShownInReportAPs");
				}
			}
		}

		public bool AreShownInReportOtherFloorAPs
		{
			get { return m_AreShownInReportOtherFloorAPs; }
			set
			{
				if (m_AreShownInReportOtherFloorAPs != value)
				{
					m_AreShownInReportOtherFloorAPs = value;
					RaisePropertyChangedEvent("AreShownInReportOtherFloorAPs");
				}
			}
		}

		public bool CanShowInReportOtherFloorAPs => m_CanShowOtherFloorAPs;

		public bool CanShowOtherFloorAPs => m_CanShowOtherFloorAPs;

		public ObservableCollection<PredictiveAdvancedReportTreeViewElement> TreeViewElements => m_TreeViewElements;

		/// <summary>
		/// A new read-only wrapper is made on every read, but each one views the same underlying
		/// collection.
		/// </summary>
		public ReadOnlyObservableCollection<PredictiveAdvancedReportVisualizationGroup> VisualizationGroups => new ReadOnlyObservableCollection<PredictiveAdvancedReportVisualizationGroup>(m_VisualizationGroups);

		public void SaveAllVisualizationSettings()
		{
			// All elements save inside one settings transaction; Commit sits in finally so the
			// transaction is closed even if one element's save throws, and the elements saved
			// before it are still committed.
			AppSettings.Default.BeginTransaction();
			try
			{
				foreach (var group in m_VisualizationGroups)
				{
					foreach (var visualizationElement in group.VisualizationElements)
					{
						visualizationElement.SaveSettingsToApp();
					}
				}
			}
			finally
			{
				AppSettings.Default.Commit();
			}
		}

		/// <summary>
		/// Cmd.Create runs on each read of this property, so each read yields a new command. The
		/// int parameter picks the column: 0 checks every element, 1 requests per-access-point
		/// output, 2 requests per-band output; any other value changes nothing.
		/// </summary>
		public ICommand SelectAllVisualizationsCommand => Cmd.Create<int>(column =>
																		{
																			foreach (var group in m_VisualizationGroups)
																			{
																				foreach (var visualizationElement in group.VisualizationElements)
																				{
																					switch (column)
																					{
																						case 0: // Select All
																							visualizationElement.IsChecked = true;
																							break;

																						case 1: // APs
																							// Inside the switch, continue moves to the next
																							// element of the inner loop, so elements without
																							// per-AP support keep their current request.
																							if (!visualizationElement.IsPerApEnabled) continue;
																							visualizationElement.IsPerAccessPointRequested = true;
																							break;

																						case 2: // Radio Band
																							visualizationElement.IsPerFrequencyBandRequested = true;
																							break;
																					}
																				}
																			}
																		});

		/// <summary>
		/// Mirror of SelectAllVisualizationsCommand, except column 1 clears the per-access-point
		/// request on every element without checking IsPerApEnabled.
		/// </summary>
		public ICommand DeselectAllVisualizationsCommand => Cmd.Create<int>(column =>
																		{
																			foreach (var group in m_VisualizationGroups)
																			{
																				foreach (var visualizationElement in group.VisualizationElements)
																				{
																					switch (column)
																					{
																						case 0: // Deselect All
																							visualizationElement.IsChecked = false;
																							break;

																						case 1: // APs
																							visualizationElement.IsPerAccessPointRequested = false;
																							break;

																						case 2: // Radio Band
																							visualizationElement.IsPerFrequencyBandRequested = false;
																							break;
																					}
																				}
																			}
																		});

		public AccessPointMarkerType AccessPointMarkerTypeCurrent
		{
			get { return m_AccessPointMarkerTypeCurrent; }
			set
			{
				// Rejects values cast from integers that are not declared members of
				// AccessPointMarkerType, so the switch in AccessPointMarkerTypeName only ever sees
				// declared values.
				if (!Enum.IsDefined(typeof(AccessPointMarkerType), value))
					throw new PropertyAssignmentException(value, "AccessPointMarkerTypeCurrent");

				if (m_AccessPointMarkerTypeCurrent != value)
				{
					m_AccessPointMarkerTypeCurrent = value;
					RaisePropertyChangedEvent("AccessPointMarkerTypeCurrent");
					// The display name and the name-visibility permission both depend on the
					// marker type, so their change events are raised with it.
					RaisePropertyChangedEvent("AccessPointMarkerTypeName");
					RaisePropertyChangedEvent("CanChangeAccessPointMarkerNameVisibility");
				}
			}
		}

		public string AccessPointMarkerTypeName
		{
			get
			{
				switch (m_AccessPointMarkerTypeCurrent)
				{
					case AccessPointMarkerType.None: return Doc.MenuItem_AccessPointMarkerNone;
					case AccessPointMarkerType.Small: return Doc.MenuItem_AccessPointMarkerSmall;
					case AccessPointMarkerType.Medium: return Doc.MenuItem_AccessPointMarkerMedium;
					case AccessPointMarkerType.Large: return Doc.MenuItem_AccessPointMarkerLarge;
				}
				// Reached for a declared member that has no case above, giving an empty label
				// rather than an exception.
				return string.Empty;
			}
		}

		/// <summary>
		/// Requires a visible marker and at least one kind of shown APs; for example, with Medium
		/// markers but both AreShownAPs and AreShownOtherFloorAPs false it returns false, and with
		/// None it is false whatever the flags.
		/// </summary>
		public bool CanChangeAccessPointMarkerNameVisibility => m_AccessPointMarkerTypeCurrent != AccessPointMarkerType.None && (AreShownAPs || AreShownOtherFloorAPs);

		public bool IsAccessPointMarkerNameVisible
		{
			get { return m_IsAccessPointMarkerNameVisible; }
			set
			{
				if (m_IsAccessPointMarkerNameVisible != value)
				{
					m_IsAccessPointMarkerNameVisible = value;
					RaisePropertyChangedEvent("IsAccessPointMarkerNameVisible");
				}
			}
		}

		public bool IsAccessPointMarkerAliasVisible
		{
			get { return m_IsAccessPointMarkerAliasVisible; }
			set
			{
				if (m_IsAccessPointMarkerAliasVisible != value)
				{
					m_IsAccessPointMarkerAliasVisible = value;
					RaisePropertyChangedEvent("IsAccessPointMarkerAliasVisible");
				}
			}
		}

		public bool IsAnyBuildingSelected
		{
			get
			{
				if (HasBuildings)
				{
					// IsChecked != false lets partly checked buildings (null) count as selected;
					// the pseudo building is excluded by its name, so only real buildings count.
					return m_TreeViewElements.Any(el =>
					{
						var building = el.Tag as Building;
						return building != null && building.Name != Doc.Report_OtherZones && el.IsChecked != false;
					});
				}
				// Without buildings the roots are bare zones, so no building can be selected.
				return false;
			}
		}

		public bool IsAnyZoneWithOwnAPsSelected
		{
			get { return m_IsAnyZoneWithOwnAPsSelected; }
			// The private setters here and below raise their event only on an actual change, so
			// UpdateZonesWithAPsState can assign them on every tree change without flooding the
			// view.
			private set
			{
				if (m_IsAnyZoneWithOwnAPsSelected != value)
				{
					m_IsAnyZoneWithOwnAPsSelected = value;
					RaisePropertyChangedEvent("IsAnyZoneWithOwnAPsSelected");
				}
			}
		}

		public bool IsAnyNeighborZoneWithOwnAPsSelected
		{
			get { return m_IsAnyNeighborZoneWithOwnAPsSelected; }
			private set
			{
				if (m_IsAnyNeighborZoneWithOwnAPsSelected != value)
				{
					m_IsAnyNeighborZoneWithOwnAPsSelected = value;
					RaisePropertyChangedEvent("IsAnyNeighborZoneWithOwnAPsSelected");
				}
			}
		}

		public bool IsAnyApMarkerOptionVisible
		{
			get { return m_IsAnyApMarkerOptionVisible; }
			private set
			{
				if (m_IsAnyApMarkerOptionVisible != value)
				{
					m_IsAnyApMarkerOptionVisible = value;
					RaisePropertyChangedEvent("IsAnyApMarkerOptionVisible");
				}
			}
		}

		public bool HasBuildings => m_HasBuildings;

		public PredictiveAdvancedReport(Project project)
		{
			// Every later step reads from project, so a null project fails here before any field
			// is set.
			if (project == null) throw new ParameterException("project", project);

			m_ProjectName = project.Name;
			m_IsProjectNameValid = true;
			// The "D" format gives the long date pattern of the current culture for today's date.
			m_Date = DateTime.Now.ToString("D");
			m_Location = string.Empty;
			m_Description = project.Description;
			m_CompanyName = "";
			m_AppImageLoader = new AppImageLoaderViewModel();
			m_CustomerName = "";
			m_SurveyorName = "";
			m_IsTitlePageIncluded = true;
			m_IsContentsPageIncluded = true;
			m_IsGeneralInformationPageIncluded = true;
			m_AreShownAPs = true;
			m_AreShownInReportAPs = true;
			m_CanShowOtherFloorAPs = false;
			m_AreShownOtherFloorAPs = false;
			m_IsAnyZoneWithOwnAPsSelected = false;
			m_IsAnyNeighborZoneWithOwnAPsSelected = false;
			m_IsAnyApMarkerOptionVisible = false;

			// Count() enumerates the buildings once; the result is fixed for the life of this
			// object.
			m_HasBuildings = project.Buildings.Count() > 0;

			m_TreeViewElements = new ObservableCollection<PredictiveAdvancedReportTreeViewElement>();
			var otherZones = new List<PredictiveAdvancedReportTreeViewElement>();

			// Created with an empty name and then renamed, so its Name matches the
			// Doc.Report_OtherZones text used in every later comparison.
			m_Pseudo = new Building(project, string.Empty);
			m_Pseudo.Name = Doc.Report_OtherZones;

			// Build tree for each building
			foreach (Building building in project.Buildings)
			{
				// Check whether no floor of this building has a checked current snapshot
				bool isLastFloorCurrent = true;
				// Stops at the first floor whose current snapshot has any checked access point,
				// leaving the flag false for the whole building.
				foreach (Zone level in building.Floors)
				{
					if (level.SnapshotCurrent.IsAnyChecked)
					{
						isLastFloorCurrent = false;
						break;
					}
				}

				Snapshot snapshotOfGreatInterest = null;
				if (isLastFloorCurrent)
				{
					// Only when no current snapshot is checked, this finds the first non-current
					// snapshot with checked access points, scanning floors and then their
					// snapshots in order; the outer break stops at the first match.
					foreach (Zone level in building.Floors)
					{
						foreach (Snapshot snapshot in level.Snapshots)
						{
							if (!snapshot.IsCurrent && snapshot.IsAnyChecked)
							{
								snapshotOfGreatInterest = snapshot;
								break;
							}
						}
						if (snapshotOfGreatInterest != null) break;
					}
				}

				var levelElements = new List<PredictiveAdvancedReportTreeViewElement>();
				int checkedLevelCount = 0;
				foreach (Zone level in building.Floors)
				{
					var snapshotElements = new List<PredictiveAdvancedReportTreeViewElement>();
					int checkedSnapshotCount = 0;
					foreach (Snapshot snapshot in level.Snapshots)
					{
						var snapshotCheckStatus = snapshot.IsAnyAccessPointInBuildingChecked;
						if (snapshotCheckStatus) checkedSnapshotCount++;

						// When a snapshot of interest exists on this level, only that snapshot is
						// selected; on every other level, and when none was found, the current
						// snapshot is selected. Example: floors F1 and F2, no current snapshot
						// checked, older snapshot S on F2 checked: F1 selects its current snapshot
						// and F2 selects S.
						Boolean isSnapshotSelected = snapshotOfGreatInterest == null || snapshotOfGreatInterest.Parent != level
												   ? snapshot.IsCurrent
												   : snapshot == snapshotOfGreatInterest;
						// Once a snapshot of interest exists, every snapshot in this building is
						// created checked, even those without checked access points;
						// checkedSnapshotCount still counts only snapshots whose own status is
						// checked.
						Boolean snapshotToCheck = snapshotCheckStatus || snapshotOfGreatInterest != null;

						var element = new PredictiveAdvancedReportTreeViewElement(snapshot.Name, snapshot, snapshotToCheck, null, true,
																				  isSnapshotSelected, snapshot.CheckedRoutersCount.ToString());
						element.PropertyChanged += TreeViewElement_PropertyChanged;
						snapshotElements.Add(element);
					}

					// A level is checked when at least one of its snapshots has checked access
					// points, and its checkbox is hidden so it cannot be toggled directly.
					var levelElement = new PredictiveAdvancedReportTreeViewElement(string.Format(Doc.RadioButton_LevelZoneName, level.Floor, level.Name), level,
																				   checkedSnapshotCount > 0, snapshotElements, false, true, null);
					levelElement.IsCheckBoxVisible = false;
					levelElement.PropertyChanged += TreeViewElement_PropertyChanged;
					if (checkedSnapshotCount > 0) checkedLevelCount++;
					levelElements.Add(levelElement);
				}

				// Other-floor access points only make sense with two or more levels holding
				// checked snapshots; for example, a building with checked snapshots on F1 and F2
				// turns on all three flags, while one with only F1 leaves them as they are.
				if (checkedLevelCount > 1)
				{
					m_CanShowOtherFloorAPs = true;
					m_AreShownOtherFloorAPs = true;
					m_AreShownInReportOtherFloorAPs = true;
				}

				var buildingElement = new PredictiveAdvancedReportTreeViewElement(building.Name, building, checkedLevelCount > 0, levelElements, false, true, null);

				buildingElement.PropertyChanged += TreeViewElement_PropertyChanged;
				// A building whose selection came from an older snapshot starts unchecked even
				// though its levels were counted as checked.
				if (buildingElement.IsChecked == true && snapshotOfGreatInterest != null)
				{
					buildingElement.IsChecked = false;
				}

				m_TreeViewElements.Add(buildingElement);
			}

			// Build tree for "other zones" (zones not in any building)
			int otherZonesAPCount = 0;
			foreach (Zone zone in project.Zones)
			{
				// Only zones outside every building are gathered here; zones inside a building
				// were already added through their building's floors.
				if (zone.Building == null)
				{
					var snapshotElements = new List<PredictiveAdvancedReportTreeViewElement>();
					int checkedSnapshotCount = 0;
					foreach (Snapshot snapshot in zone.Snapshots)
					{
						var snapshotCheckStatus = snapshot.IsAnyAccessPointInBuildingChecked;
						if (snapshotCheckStatus) checkedSnapshotCount++;

						var element = new PredictiveAdvancedReportTreeViewElement(snapshot.Name, snapshot, snapshotCheckStatus, null, false, true, snapshot.CheckedRoutersCount.ToString());
						element.PropertyChanged += TreeViewElement_PropertyChanged;
						snapshotElements.Add(element);
					}
					var zoneElement = new PredictiveAdvancedReportTreeViewElement(zone.Name, zone, checkedSnapshotCount > 0, snapshotElements, false, true, null);
					zoneElement.PropertyChanged += TreeViewElement_PropertyChanged;
					otherZones.Add(zoneElement);
					// Sums checked snapshots across all such zones, so the pseudo element below
					// starts checked when any one of them has checked access points.
					otherZonesAPCount += checkedSnapshotCount;
				}
			}

			// Only add pseudo-building if project has buildings AND there are other zones
			if (otherZones.Count > 0)
			{
				if (HasBuildings)
				{
					var pseudoElement = new PredictiveAdvancedReportTreeViewElement(m_Pseudo.Name, m_Pseudo, otherZonesAPCount > 0, otherZones, false, true, null);
					pseudoElement.PropertyChanged += TreeViewElement_PropertyChanged;
					m_TreeViewElements.Add(pseudoElement);
				}
				else
				{
					// With no buildings there is no pseudo parent, and each bare zone becomes a
					// root element instead.
					foreach (var element in otherZones)
					{
						m_TreeViewElements.Add(element);
					}
				}
			}

			// Visualization groups
			m_VisualizationGroups = new ObservableCollection<PredictiveAdvancedReportVisualizationGroup>();
			// The list capacity is only an initial size: this group holds three types, and Sir
			// also appears in the second group.
			var types = new List<VisualizationType>(6) { VisualizationType.Rssi, VisualizationType.AccessPointQuantityCoverage, VisualizationType.Sir };
			var group = new PredictiveAdvancedReportVisualizationGroup(this, Doc.Text_PassiveScanVisualizations, types);
			m_VisualizationGroups.Add(group);

			types = new List<VisualizationType>(3) { VisualizationType.Sir, VisualizationType.LowSir };
			group = new PredictiveAdvancedReportVisualizationGroup(this, Doc.Text_TroubleshootingVisualizations, types);
			m_VisualizationGroups.Add(group);

			// Set default marker settings
			m_AccessPointMarkerTypeCurrent = AppSettings.Default.AccessPointMarkerTypeCurrent;
			m_IsAccessPointMarkerNameVisible = AppSettings.Default.IsAccessPointMarkerTitleVisible;

			// Derived state is computed once from the freshly built tree, in the same order the
			// IsChecked handler uses.
			RaisePropertyChangedEvent("IsAnyBuildingSelected");
			UpdateZonesWithAPsState();
			UpdateBuildingSnapshotEnabledStates();
		}

		/// <summary>
		/// Sets IsAnyZoneWithOwnAPsSelected when any checked snapshot under a checked or partly
		/// checked parent has routers, and IsAnyNeighborZoneWithOwnAPsSelected when any checked or
		/// partly checked real building has routers on any of its snapshots. The tree shape differs
		/// by case: without buildings, roots are zones with snapshot children; with buildings,
		/// roots are buildings or the pseudo building, each two levels deep.
		/// </summary>
		private void UpdateZonesWithAPsState()
		{
			bool anyFloorWithAPs = false;
			bool anyNeighborFloorWithAPs = false;

			if (!HasBuildings)
			{
				// No Buildings: Only floors (Zone)
				foreach (PredictiveAdvancedReportTreeViewElement rootElement in m_TreeViewElements)
				{
					// Only root zones that are not fully unchecked are scanned; null (partly
					// checked) passes.
					if (rootElement.IsChecked != false && rootElement.Elements != null)
					{
						foreach (PredictiveAdvancedReportTreeViewElement floorElement in rootElement.Elements)
						{
							if (floorElement.IsChecked != false)
							{
								var snapshot = floorElement.Tag as Snapshot;
								if (snapshot != null && 0 < snapshot.Routers.Count)
								{
									anyFloorWithAPs = true;
								}
							}
						}
					}
				}
			}
			else
			{
				// Buildings exist: check Building -> Level(Zone) -> Snapshot
				foreach (PredictiveAdvancedReportTreeViewElement rootElement in m_TreeViewElements)
				{
					// Fully unchecked roots and roots without children cannot contribute to either
					// flag.
					if (rootElement.IsChecked == false || rootElement.Elements == null) continue;

					if (rootElement.Tag is Building building && building.Name != Doc.Report_OtherZones)
					{
						bool buildingHasOwnAPs = false;
						// Scans every snapshot of the building regardless of its checked state, so
						// a building with any routers anywhere counts for the neighbor flag.
						foreach (PredictiveAdvancedReportTreeViewElement levelElement in rootElement.Elements)
						{
							if (levelElement.Elements == null) continue;
							foreach (PredictiveAdvancedReportTreeViewElement floorElement in levelElement.Elements)
							{
								var currentFloor = floorElement.Tag as Snapshot;
								if (currentFloor != null && currentFloor.Routers.Count > 0)
								{
									buildingHasOwnAPs = true;
								}
							}
						}

						foreach (PredictiveAdvancedReportTreeViewElement levelElement in rootElement.Elements)
						{
							// This pass honours the checks: only snapshots that are not unchecked,
							// under levels that are not unchecked, set anyFloorWithAPs.
							if (levelElement.IsChecked == false || levelElement.Elements == null) continue;
							foreach (PredictiveAdvancedReportTreeViewElement floorElement in levelElement.Elements)
							{
								if (floorElement.IsChecked != false)
								{
									var snapshot = floorElement.Tag as Snapshot;
									if (snapshot != null && snapshot.Routers.Count > 0)
									{
										anyFloorWithAPs = true;
									}
								}
							}
						}

						if (buildingHasOwnAPs)
							anyNeighborFloorWithAPs = true;
					}
					else if (rootElement.Name == Doc.Report_OtherZones)
					{
						foreach (PredictiveAdvancedReportTreeViewElement floorElement in rootElement.Elements)
						{
							if (floorElement.IsChecked == false || floorElement.Elements == null) continue;
							foreach (PredictiveAdvancedReportTreeViewElement snapshotElement in floorElement.Elements)
							{
								if (snapshotElement.IsChecked != false)
								{
									var snapshot = snapshotElement.Tag as Snapshot;
									if (snapshot != null && snapshot.Routers.Count > 0)
									{
										anyFloorWithAPs = true;
									}
								}
							}
						}
					}
				}
			}

			IsAnyZoneWithOwnAPsSelected = anyFloorWithAPs;
			IsAnyNeighborZoneWithOwnAPsSelected = anyNeighborFloorWithAPs;
			// The marker options show when either the selected zones or the neighboring building
			// floors have access points.
			IsAnyApMarkerOptionVisible = anyFloorWithAPs || anyNeighborFloorWithAPs;
		}

		public void Dispose()
		{
			// The flag makes repeated calls do nothing, so subscriptions are removed and the
			// pseudo building disposed at most once.
			if (!m_IsDisposed)
			{
				// Unsubscribe from PropertyChanged events to prevent memory leaks
				UnsubscribeFromTreeViewElements(m_TreeViewElements);

				m_Pseudo?.Dispose();
				m_IsDisposed = true;
			}
		}

		/// <summary>
		/// Walks the tree depth first from the given elements, which covers the pseudo building's
		/// zones and the bare zones alike since both hang from m_TreeViewElements.
		/// </summary>
		private void UnsubscribeFromTreeViewElements(IEnumerable<PredictiveAdvancedReportTreeViewElement> elements)
		{
			if (elements == null) return;
			foreach (var element in elements)
			{
				// Unsubscribe from this element's PropertyChanged
				element.PropertyChanged -= TreeViewElement_PropertyChanged;

				// Recursively unsubscribe from child elements
				if (element.Elements != null)
				{
					UnsubscribeFromTreeViewElements(element.Elements);
				}
			}
		}

		/// <summary>
		/// Only fully checked real buildings are handled; snapshots in partly checked or unchecked
		/// buildings keep whatever IsEnabled they had.
		/// </summary>
		private void UpdateBuildingSnapshotEnabledStates()
		{
			foreach (PredictiveAdvancedReportTreeViewElement buildingElement in m_TreeViewElements)
			{
				if (!(buildingElement.Tag is Building) || buildingElement.Name == Doc.Report_OtherZones || buildingElement.Elements == null) continue;

				if (buildingElement.IsChecked == true)
				{
					// Building is ON — count how many zones have at least one measured snapshot checked
					int measuredCount = 0;
					PredictiveAdvancedReportTreeViewElement elementWithMeasured = null;
					foreach (PredictiveAdvancedReportTreeViewElement levelElement in buildingElement.Elements)
					{
						if (levelElement.Elements == null) continue;
						foreach (PredictiveAdvancedReportTreeViewElement snapshotElement in levelElement.Elements)
						{
							// Only explicitly checked snapshots whose own access points are
							// checked count as measured, and the inner break counts each level at
							// most once.
							if (snapshotElement.IsChecked == true)
							{
								var measured = snapshotElement.Tag as Snapshot;
								if (measured != null && measured.IsAnyChecked)
								{
									measuredCount++;
									// Holds the last level counted; it matters only when
									// measuredCount is exactly one.
									elementWithMeasured = levelElement;
									break;
								}
							}
						}
						// Counting stops at two, since the rule below only distinguishes none, one
						// and more than one.
						if (measuredCount > 1) break;
					}

					// Snapshots without checked access points are enabled only when a zone other than their own keeps a measured snapshot checked
					foreach (PredictiveAdvancedReportTreeViewElement levelElement in buildingElement.Elements)
					{
						if (levelElement.Elements == null) continue;
						foreach (PredictiveAdvancedReportTreeViewElement snapshotElement in levelElement.Elements)
						{
							var snapshot = snapshotElement.Tag as Snapshot;
							if (snapshot != null && !snapshot.IsAnyChecked)
							{
								// Worked cases: no measured level gives false everywhere; one
								// measured level L1 gives false on L1 and true on L2; two or more
								// measured levels give true on every level. Snapshots with checked
								// access points are never changed here.
								snapshotElement.IsEnabled = measuredCount > 0 && (measuredCount > 1 || levelElement != elementWithMeasured);
							}
						}
					}
				}
			}
		}

		private void TreeViewElement_PropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			// Only IsChecked changes affect the derived state, so other property changes from the
			// elements are ignored.
			if ((sender is PredictiveAdvancedReportTreeViewElement) && args.PropertyName.Equals("IsChecked"))
			{
				// The change event goes first, then both recomputations run over the whole tree.
				RaisePropertyChangedEvent("IsAnyBuildingSelected");
				UpdateZonesWithAPsState();
				UpdateBuildingSnapshotEnabledStates();
			}
		}
	}
}
