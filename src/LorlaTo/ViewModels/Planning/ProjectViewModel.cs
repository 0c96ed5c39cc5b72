/*
 * A partial view model for the planning screen. It exposes the project's buildings and zones to
 * the view, builds the building and zone selector menus, and runs zone creation, wall completion,
 * undo, export and hint popups. Most command bodies and several getters branch on m_MapPanelType,
 * the current map mode. Before adding a zone, each alignment or cutout mode must be exited or
 * interrupted. m_IsDisposed gates every command's can-execute, and several getters throw once it
 * is set. Each command property builds a new command object on every read.
 */
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using LorlaTo.Base.Enums;
using LorlaTo.Controls;
using LorlaTo.Controls.Planning;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Resources.Strings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;

using Prototype = LorlaTo.Core.Data.Planning.Project;

namespace LorlaTo.ViewModels.Planning
{
	public partial class ProjectViewModel : ProjectBaseViewModel
	{
		/// <summary>
		/// Once set, every command here reports it cannot execute, and the popup, visualization and
		/// access point getters throw ObjectDisposedException.
		/// </summary>
		private bool m_IsDisposed;
		/// <summary>
		/// The current map mode. It drives command gating, undo routing and hover checks; some
		/// members read this field directly and others read the MapPanelType property.
		/// </summary>
		private MapPanelType m_MapPanelType;
		/// <summary>
		/// The mode that ContinueDrawWallCmd returns to when walls of an existing zone are
		/// finished.
		/// </summary>
		private MapPanelType m_OldMapPanelType;

		#region new Prototype

		/// <summary>
		/// Narrows the base prototype with 'as', so this is null if the base holds a prototype of
		/// another type.
		/// </summary>
		public new Prototype Prototype => base.Prototype as Prototype;

		#endregion



		#region AppearanceTypeCurrent

		public override AppearanceType AppearanceTypeCurrent => AppearanceType.Planning;

		#endregion



		#region ZoneCurrent

		/// <summary>
		/// The getter yields null when the base zone is not a ZoneViewModel, while the setter
		/// passes any value through to the base unchanged.
		/// </summary>
		public new ZoneViewModel ZoneCurrent
		{
			get => base.ZoneCurrent as ZoneViewModel;
			set => base.ZoneCurrent = value;
		}

		#endregion

		#region Building and zone list

		private BuildingAndZoneListViewModel m_BuildingAndZoneListViewModel;
		public BuildingAndZoneListViewModel BuildingAndZoneListViewModel => m_BuildingAndZoneListViewModel;

		#endregion

		#region BuildingAlignLevelsViewModel

		/// <summary>
		/// The level-alignment editor. Undo in AlignLevels mode dereferences it without a null
		/// check, so it must exist before that mode is entered.
		/// </summary>
		private BuildingAlignLevelsViewModel m_BuildingAlignLevelsViewModel;
		public BuildingAlignLevelsViewModel BuildingAlignLevelsViewModel => m_BuildingAlignLevelsViewModel;
		#endregion



		#region BuildingSelectorItems

		public override IEnumerable<ViewModel> BuildingSelectorItems
		{
			get
			{
				List<ViewModel> items = new List<ViewModel>();

				// The ungrouped entry is listed only when it has items. For example, two buildings
				// and an empty ungrouped group give two buildings, a separator and two menu items,
				// five entries in all.
				items.AddRange(m_BuildingAndZoneListViewModel.RootElement.Items.Where(b => !b.IsUngrouped || b.HasItems));
				items.Add(new MenuSeparatorViewModel());
				items.Add(new MenuItemViewModel(Doc.MenuItem_AddBuilding, AddBuildingCommand));
				items.Add(new MenuItemViewModel(Doc.MenuItem_GetInfo, BuildingAndZoneListViewModel.ManageBuildingsCommand));

				return items;
			}
		}

		#endregion



		#region ZoneSelectorItems

		public override IEnumerable<ViewModel> ZoneSelectorItems
		{
			get
			{
				List<ViewModel> items = new List<ViewModel>();

				// Keeps only zones in the same building as the project's current zone, highest
				// floor first. With no current zone, both sides can be null, so zones whose
				// Building is null are the ones listed.
				items.AddRange(from o in Zones
							   where o.Prototype.Building == o.Prototype.Parent.ZoneCurrent?.Building
							   orderby o.Prototype.Floor descending
							   select o);

				items.Add(new MenuSeparatorViewModel());
				items.Add(new MenuItemViewModel(Doc.MenuItem_CreateZone, CreateZoneInCurrentBuildingCommand));
				items.Add(new MenuItemViewModel(Doc.MenuItem_GetInfo, ManageZonesCommand));

				return items;
			}
		}

		#endregion



		#region BuildingOverlapCuttingViewModel

		/// <summary>
		/// Holds the floor cutout editor. Its Applied and Cancelled events are wired to this class
		/// only while it is assigned here.
		/// </summary>
		private CuttingViewModel m_BuildingOverlapCuttingViewModel = null;

		public CuttingViewModel BuildingOverlapCuttingViewModel
		{
			get => m_BuildingOverlapCuttingViewModel;

			set
			{
				// Handlers are moved from the old instance to the new one, so a replaced editor no
				// longer drives this view model. Assigning the same instance does nothing, not
				// even a change notification.
				if (m_BuildingOverlapCuttingViewModel != value)
				{
					if (m_BuildingOverlapCuttingViewModel != null)
					{
						m_BuildingOverlapCuttingViewModel.Applied -= BuildingOverlapCuttingViewModel_Applied;
						m_BuildingOverlapCuttingViewModel.Cancelled -= BuildingOverlapCuttingViewModel_Cancelled;
					}

					m_BuildingOverlapCuttingViewModel = value;

					if (m_BuildingOverlapCuttingViewModel != null)
					{
						m_BuildingOverlapCuttingViewModel.Applied += BuildingOverlapCuttingViewModel_Applied;
						m_BuildingOverlapCuttingViewModel.Cancelled += BuildingOverlapCuttingViewModel_Cancelled;
					}

					RaisePropertyChangedEvent(nameof(BuildingOverlapCuttingViewModel));
				}
			}
		}

		#endregion

		#region CreateZoneCommand

		/// <summary>
		/// Each mode first leaves its editing state before a new zone is added with no building
		/// attached. AlignLevels exits silently to Layout. FloorCutouts goes ahead when no cutout
		/// editor exists (the ?? true) or its interrupt succeeds. CuttingHeatmap goes ahead with no
		/// current zone or after a successful interrupt. On any failed exit nothing happens.
		/// </summary>
		public ICommand CreateZoneCommand => Cmd.Create(() =>

			{
				if (!m_IsDisposed)
				{
					switch (MapPanelType)
					{
						case MapPanelType.AlignLevels:
							if (TryExitAlignLevelsMode(MapPanelType.Layout, isSilentExit: true))
							{
								OnAddNewZone(new BuildingEventArgs());
								// Clears the explorer's multi-highlight once the new zone request
								// is raised. CreateZoneInCurrentBuildingCommand does not do this.
								m_BuildingAndZoneListViewModel.RemoveMultiHighlight(true);
							}
							break;

						case MapPanelType.FloorCutouts:
							if (m_BuildingOverlapCuttingViewModel?.InterruptIfEnabled() ?? true)
							{
								OnAddNewZone(new BuildingEventArgs());
								m_BuildingAndZoneListViewModel.RemoveMultiHighlight(true);
							}
							break;

						case MapPanelType.CuttingHeatmap:
							if (ZoneCurrent == null || ZoneCurrent.CuttingViewModel.InterruptIfEnabled())
							{
								OnAddNewZone(new BuildingEventArgs());
								m_BuildingAndZoneListViewModel.RemoveMultiHighlight(true);
							}
							break;

						default:
							OnAddNewZone(new BuildingEventArgs());
							m_BuildingAndZoneListViewModel.RemoveMultiHighlight(true);
							break;
					}
				}
			}, () =>
				!m_IsDisposed
				);

		#endregion

		#region CreateZoneInCurrentBuildingCommand

		/// <summary>
		/// Uses the same mode gating as CreateZoneCommand, but passes the current zone's building
		/// so the new zone lands in that building. With no current zone or no building, the empty
		/// event args are used instead.
		/// </summary>
		public ICommand CreateZoneInCurrentBuildingCommand => Cmd.Create(() =>
			{
				if (!m_IsDisposed)
				{
					switch (MapPanelType)
					{
						case MapPanelType.AlignLevels:
							if (TryExitAlignLevelsMode(MapPanelType.Layout, isSilentExit: true))
							{
								Core.Data.Projects.Building building = Prototype.ZoneCurrent?.Building;
								OnAddNewZone(building != null ? new BuildingEventArgs(building) : new BuildingEventArgs());
							}
							break;

						case MapPanelType.FloorCutouts:
							if (m_BuildingOverlapCuttingViewModel?.InterruptIfEnabled() ?? true)
							{
								Core.Data.Projects.Building building = Prototype.ZoneCurrent?.Building;
								OnAddNewZone(building != null ? new BuildingEventArgs(building) : new BuildingEventArgs());
							}
							break;

						case MapPanelType.CuttingHeatmap:
							if (ZoneCurrent == null || ZoneCurrent.CuttingViewModel.InterruptIfEnabled())
							{
								Core.Data.Projects.Building building = Prototype.ZoneCurrent?.Building;
								OnAddNewZone(building != null ? new BuildingEventArgs(building) : new BuildingEventArgs());
							}
							break;

						default:
							{
								Core.Data.Projects.Building building = Prototype.ZoneCurrent?.Building;
								OnAddNewZone(building != null ? new BuildingEventArgs(building) : new BuildingEventArgs());
							}
							break;
					}
				}
			}, () =>
				!m_IsDisposed
				);

		#endregion

		#region CreateZoneForBuildingCommand

		/// <summary>
		/// The parameter is an explorer element. A building element gives its own building and a
		/// zone element gives its zone's building. Any other object, or a zone with no building,
		/// yields null, and then no zone is added.
		/// </summary>
		public ICommand CreateZoneForBuildingCommand => Cmd.Create<object>((element) =>
			{
				if (!m_IsDisposed)
				{
					// Both the per-zone cutting editor and the floor cutout editor must let go, in
					// that order, before the zone is added.
					if (ZoneCurrent == null || ZoneCurrent.CuttingViewModel.InterruptIfEnabled())
					{
						if (m_BuildingOverlapCuttingViewModel?.InterruptIfEnabled() ?? true)
						{
							Core.Data.Projects.Building building = (element as BuildingExplorerElementViewModel)?.Prototype ?? (element as ZoneExplorerElementViewModel)?.Prototype.Building;

							if (building != null)
							{
								OnAddNewZone(new BuildingEventArgs(building));
							}
						}
					}
				}
			}, element =>
			{
				if (!m_IsDisposed)
				{
					// Disabled while levels are being aligned or floor cutouts edited. Every other
					// mode, including CuttingHeatmap, allows it and relies on the interrupt in the
					// execute body.
					switch (m_MapPanelType)
					{
						case MapPanelType.AlignLevels: return false;
						case MapPanelType.FloorCutouts: return false;
						default: return true;
					}
				}

				return false;
			});

		#endregion

		public event EventHandler Previous;
		public event BuildingEventHandler AddNewZone;
		public event EventHandler RequestFocus;



		#region Zones

		private readonly ObservableCollection<ZoneViewModel> m_Zones;
		public ObservableCollection<ZoneViewModel> Zones => m_Zones;

		#endregion



		#region IsHovered...

		public bool IsHoveredMapViewElement
		{
			get
			{
				switch (m_MapPanelType)
				{
					case MapPanelType.Layout:

						// In Layout the context menu element is a tuple of a wall list and a joint
						// type. Any other shape counts as not hovered.
						return MapViewContextMenuElement is (List<MapViewWallElement> _, JointType _);

					case MapPanelType.Snapshot: return MapViewContextMenuElement is MapViewRouterElement;

					case MapPanelType.Heatmap: return MapViewContextMenuElement is MapViewRouterElement;

					case MapPanelType.AlignLevels: return false;
					case MapPanelType.FloorCutouts: return false;

					default: return false;
				}
			}
		}

		public bool IsUnjoinOnlyOnePointWallElement
		{
			get
			{
				// True only when the hovered joint is a wall's Start or End. Other joint types and
				// non-tuple elements give false.
				if (MapViewContextMenuElement is (List<MapViewWallElement> _, JointType jointType))
				{
					return jointType == JointType.Start || jointType == JointType.End;
				}

				return false;
			}
		}

		#endregion

		#region VisualizationParameters

		private PredictiveVisualizationParameters m_VisualizationParameters;

		public PredictiveVisualizationParameters VisualizationParameters
		{
			get
			{
				// Throws after disposal instead of returning a stale instance.
				if (m_IsDisposed)
				{
					throw new ObjectDisposedException("Object was disposed.");
				}

				return m_VisualizationParameters;
			}
		}

		public HeatmapGradientType HeatmapPreviewGradientTypeCurrent
		{
			get => AppSettings.Default.HeatmapPreviewGradientTypeCurrent;

			set
			{
				// The enum range is checked before disposal, so an undefined value throws
				// PropertyAssignmentException even on a disposed object. The value is stored in
				// app settings, and this setter raises no change notification.
				if (!Enum.IsDefined(typeof(HeatmapGradientType), value))
				{
					throw new PropertyAssignmentException(value, nameof(HeatmapPreviewGradientTypeCurrent));
				}
				else if (m_IsDisposed)
				{
					throw new ObjectDisposedException(nameof(PredictiveVisualizationParameters));
				}

				AppSettings.Default.HeatmapPreviewGradientTypeCurrent = value;
			}
		}

		#endregion



		#region AccessPointListViewModel

		public PredictiveAccessPointListViewModel AccessPointListViewModel
		{
			get
			{
				if (m_IsDisposed)
				{
					throw new ObjectDisposedException("Object was disposed.");
				}

				// Null when there is no current zone or that zone has no current snapshot.
				return ZoneCurrent?.SnapshotCurrent?.RouterListViewModel;
			}
		}

		#endregion



		#region Hints

		private readonly AppHintsViewModel m_Hints;
		private PopupViewModel m_PopupHeatmapPosition;
		private PopupViewModel m_PopupHeatmapAccessPoints;
		private PredictiveRouterSettingsType m_LastPredictiveRouterSettingsType;

		public PopupViewModel PopupHeatmapPosition
		{
			get
			{
				if (m_IsDisposed)
				{
					throw new ObjectDisposedException("Object was disposed.");
				}

				return m_PopupHeatmapPosition;
			}
		}

		public PopupViewModel PopupHeatmapAccessPoints
		{
			get
			{
				if (m_IsDisposed)
				{
					throw new ObjectDisposedException("Object was disposed.");
				}

				return m_PopupHeatmapAccessPoints;
			}
		}

		#endregion



		#region IsChecked ...

		public bool IsCheckedProjectLayout
		{
			get => AppSettings.Default.IsProjectLayoutChecked;

			set
			{
				// Only assigning true has an effect, and assigning false is ignored. Checking this
				// flag clears the networks flag, so the pair acts like radio buttons. Only this
				// property's change is raised.
				if (value && AppSettings.Default.IsProjectLayoutChecked != value)
				{
					AppSettings.Default.IsProjectLayoutChecked = value;
					AppSettings.Default.IsNetworksLayoutChecked = false;

					RaisePropertyChangedEvent("IsCheckedProjectLayout");
				}
			}
		}

		public bool IsCheckedNetworksLayout
		{
			get => AppSettings.Default.IsNetworksLayoutChecked;

			set
			{
				// The mirror of IsCheckedProjectLayout: it clears the project layout flag and
				// ignores false.
				if (value && AppSettings.Default.IsNetworksLayoutChecked != value)
				{
					AppSettings.Default.IsNetworksLayoutChecked = value;
					AppSettings.Default.IsProjectLayoutChecked = false;

					RaisePropertyChangedEvent("IsCheckedNetworksLayout");
				}
			}
		}

		#endregion



		#region IsMapViewOfOverlapAndHoveredNotRouter

		private bool m_IsMapViewOfOverlapAndHoveredNotRouter = false;

		public bool IsMapViewOfOverlapAndHoveredNotRouter
		{
			get => m_IsMapViewOfOverlapAndHoveredNotRouter;

			set
			{
				if (m_IsMapViewOfOverlapAndHoveredNotRouter != value)
				{
					m_IsMapViewOfOverlapAndHoveredNotRouter = value;

					RaisePropertyChangedEvent(nameof(IsMapViewOfOverlapAndHoveredNotRouter));
				}
			}
		}

		#endregion



		#region IsAlignmentOrCutoutType

		public bool IsAlignmentOrCutoutType
		{
			get
			{
				// True for the three modes that CreateZoneCommand must exit or interrupt before it
				// adds a zone.
				switch (MapPanelType)
				{
					case MapPanelType.AlignLevels:
					case MapPanelType.FloorCutouts:
					case MapPanelType.CuttingHeatmap:
						return true;

					default:
						return false;
				}
			}
		}

		#endregion

		#region Add MACs

		public bool ShowAddAccessPointButton
		{
			get => AppSettings.Default.ShowAddAccessPointButton;

			set
			{
				if (AppSettings.Default.ShowAddAccessPointButton != value)
				{
					// Also raises the menu header and the button visibility, since both are
					// derived from this setting.
					AppSettings.Default.ShowAddAccessPointButton = value;

					RaisePropertyChangedEvent(nameof(ShowAddAccessPointButton));
					RaisePropertyChangedEvent(nameof(AddAccessPointMenuHeader));
					RaisePropertyChangedEvent(nameof(IsAddRouterButtonVisible));
				}
			}
		}

		/// <summary>
		/// &amp;&amp; binds tighter than ||, so this reads (current level shown OR (zone in a
		/// building AND other levels shown)) AND Heatmap mode. Example: current level off, zone in
		/// a building, other levels on, Heatmap mode gives true. In Snapshot mode it gives false.
		/// </summary>
		public bool EnableApMarkersParametersChange => (m_VisualizationParameters.ShowFromCurrentLevel || (ZoneCurrent?.IsInBuilding ?? false) && m_VisualizationParameters.ShowFromOtherLevels)
					&& m_MapPanelType == MapPanelType.Heatmap;

		public string AddAccessPointMenuHeader => !ShowAddAccessPointButton ? Doc.MenuItem_ShowAddAccessPoint : Doc.MenuItem_HideAddAccessPoint;

		public ICommand ToggleAddAccessPointCommand => Cmd.Create(
			new Operation(() => ShowAddAccessPointButton = !ShowAddAccessPointButton),
			new Condition(() => !m_IsDisposed)
			);

		/// <summary>
		/// The add button needs both the setting and Snapshot mode, while the menu item needs only
		/// Snapshot mode.
		/// </summary>
		public bool IsAddRouterButtonVisible => ShowAddAccessPointButton && MapPanelType == MapPanelType.Snapshot;
		public bool IsAddRouterItemMenuVisible => MapPanelType == MapPanelType.Snapshot;

		#endregion

		#region Heatmap settings panel

		private PopupViewModel m_PopupRouterHeightAlert;
		public PopupViewModel PopupRouterHeightAlert => m_PopupRouterHeightAlert;

		private bool m_IsSettingsPanelOpen = false;
		public bool IsSettingsPanelOpen
		{
			get => m_IsSettingsPanelOpen;
			set
			{
				if (m_IsSettingsPanelOpen != value)
				{
					m_IsSettingsPanelOpen = value;
					RaisePropertyChangedEvent(nameof(IsSettingsPanelOpen));
				}
			}
		}

		private bool m_IsPreviewHeatmapSettingsPanelOpen;
		public bool IsPreviewHeatmapSettingsPanelOpen
		{
			get => m_IsPreviewHeatmapSettingsPanelOpen;
			set
			{
				if (m_IsPreviewHeatmapSettingsPanelOpen != value)
				{
					m_IsPreviewHeatmapSettingsPanelOpen = value;
					RaisePropertyChangedEvent(nameof(IsPreviewHeatmapSettingsPanelOpen));
				}
			}
		}

		/// <summary>
		/// Depends on the mode and IsEnabledBuildHeatmap, so undo in Snapshot mode re-raises it
		/// after the history changes.
		/// </summary>
		public bool CanBuildPreviewHeatmap => m_MapPanelType == MapPanelType.Snapshot && this.IsEnabledBuildHeatmap;

		#endregion

		#region PreviousCmd

		/// <summary>
		/// Raises Previous first and then resets the wall tool to Move. It is enabled only while
		/// the current zone reports calibration as available.
		/// </summary>
		public ICommand PreviousCmd => Cmd.Create(
			new Operation(() =>
			{
				OnPrevious(EventArgs.Empty);

				if (ZoneCurrent != null)
				{
					ZoneCurrent.MapViewWallToolModeType = MapViewWallToolModeType.Move;
				}
			}),
			new Condition(() => !m_IsDisposed && (ZoneCurrent?.IsAvailableCalibrating ?? false))
			);

		#endregion

		#region ExportCmd

		public ICommand ExportCmd => Cmd.Create(
			new Operation(() =>
			{
				if (!m_IsDisposed)
				{
					// The exporter is disposed when the dialog call returns. The condition's '==
					// true' treats a missing zone or snapshot as disabled.
					using (PredictiveProjectExporter exporter = new PredictiveProjectExporter(this))
					{
						App.Navigator.Dialog<Views.Planning.PredictiveExportProjectWindow>(exporter);
					}
				}
			}),
			new Condition(() => !m_IsDisposed && m_MapPanelType == MapPanelType.Heatmap && ZoneCurrent?.SnapshotCurrent?.Prototype.IsAnyAccessPointInBuildingChecked == true)
				);

		#endregion

		#region ContinueDrawWallCmd

		/// <summary>
		/// Finishes wall drawing. It first clears a pending save flag, and if a value edit is in
		/// progress it only ends that edit and stops. Otherwise it removes duplicate walls,
		/// switches the map mode and reports analytics.
		/// </summary>
		public ICommand ContinueDrawWallCmd
		{
			get => Cmd.Create(new Operation(() =>
			{
				if (!m_IsDisposed && ZoneCurrent != null)
				{
					if (ZoneCurrent.WallsCurrent?.IsSavingIsChangeValue ?? false)
					{
						ZoneCurrent.WallsCurrent.IsSavingIsChangeValue = false;
					}

					if (ZoneCurrent.WallsCurrent?.IsChangingValue ?? false)
					{
						ZoneCurrent.WallsCurrent.IsChangingValue = false;
					}
					else if (ZoneCurrent.Walls.Count > 0 ||
						((App.IsDev && !AppSettings.Default.IsNoWallsNotificationEnabled) ||
						App.Navigator.Alert(DgBox.GetNoWallsInfoViewModel()) != DgBoxButtonResult.Cancel))
					{
						if (ZoneCurrent.Walls.Count > 1)
						{
							foreach (Wall wall in ZoneCurrent.Prototype.Walls.Reverse())
							{
								// A wall counts as duplicated when the count, which includes the
								// wall itself, exceeds one. Example: identical walls A, B, C
								// visited as C, B, A: C sees 3 and is removed, B sees 2 and is
								// removed, A sees 1 and stays.
								if (ZoneCurrent.Prototype.Walls.Where(
													o => (
													o.Bend == wall.Bend &&
													o.End == wall.End &&
													o.HorizontalOrientation == wall.HorizontalOrientation &&
													o.Material == wall.Material &&
													o.Begin == wall.Begin &&
													o.Type == wall.Type &&
													o.VerticalOrientation == wall.VerticalOrientation &&
													o.Width == wall.Width
													)
													).Count() > 1)
								{
									ZoneCurrent.Prototype.Walls.Remove(wall);
								}
							}

							// Recomputes wall corners from the remaining map elements so the
							// joints match the walls left after removal.
							MapViewWallJoints.SetWallsCorners(ZoneCurrent.MapViewPlanningElement.Walls.Elements.ToList(), ZoneCurrent.MapViewWallTool.Joints.WallJoints);
						}



						// For a newly created zone, the view moves on to access point placement.
						// If this is the project's only zone, the zones and snapshots explorer is
						// also opened.
						if (ZoneCurrent.IsCreatedZone)
						{
							TryChangeMapPanelType(MapPanelType.Snapshot);

							ZoneCurrent.RefreshVisualizationParameters();

							if (Prototype.Zones.Count == 1)
							{
								IsOpenZonesAndSnapshotsExplorer = true;
							}
						}
						else
						{
							// Changed walls make the stored heatmap values stale, so they are
							// cleared before the view returns to the mode that was active before
							// wall editing.
							if (ZoneCurrent.WallsCurrent.HasChanges)
							{
								ZoneCurrent.Prototype.ClearAllHeatmapValues();
								ZoneCurrent.RefreshVisualizationParameters();
							}

							TryChangeMapPanelType(m_OldMapPanelType);
						}



						if (!Prototype.IsSample)
						{
							// Sent only for non-sample projects. The map area is rounded to the
							// nearest whole number.
							App.Analytics.ZoneCreationEnd(ZoneCurrent.Walls.Count, (int)Math.Round(ZoneCurrent.Prototype.MapArea));
						}
					}
				}
			}));
		}

		#endregion

		#region UndoCommand

		public ICommand UndoCommand => Cmd.Create(
			() =>
			{
				// Undo requires a current zone and snapshot in every mode, including modes that do
				// not touch the snapshot history.
				if (!m_IsDisposed && ZoneCurrent != null && ZoneCurrent.SnapshotCurrent != null)
				{
					switch (m_MapPanelType)
					{
						case MapPanelType.Layout:   // Отменить

							// Undo is skipped while a wall is being dragged. After an undo the
							// walls are marked as changed, which later clears heatmap values when
							// wall drawing is finished.
							if (!ZoneCurrent.MapViewWallTool.IsDrag)
							{
								ZoneCurrent.Prototype.History.Undo();
								ZoneCurrent.WallsCurrent.HasChanges = true;
							}
							break;



						case MapPanelType.Snapshot:   // Отменить
							if (!ZoneCurrent.MapViewRouterTool.IsDrag)
							{
								// Access point placement history belongs to the snapshot. After an
								// undo, the preview heatmap is rebuilt so it reflects the restored
								// positions.
								ZoneCurrent.SnapshotCurrent.Prototype.History.Undo();

								RaisePropertyChangedEvent(nameof(CanBuildPreviewHeatmap));

								if (IsInPreviewHeatmapMode)
								{
									BuildHeatmap();
								}
							}
							break;



						case MapPanelType.Heatmap: // Отменить
							if (!ZoneCurrent.MapViewVisualizationTool.IsDrag)
							{
								ZoneCurrent.SnapshotCurrent.Prototype.History.Undo();

								// If undo removed the last access point, there is nothing left to
								// draw, so the view falls back to placement. Otherwise the heatmap
								// is rebuilt when weights are missing.
								if (!ZoneCurrent.SnapshotCurrent.Prototype.IsExistsRouters)
								{
									TryChangeMapPanelType(MapPanelType.Snapshot);
								}
								else if (ZoneCurrent.SnapshotCurrent.Prototype.Weights == null)
								{
									BuildHeatmap();
								}
							}
							break;



						case MapPanelType.CuttingHeatmap: // Отменить

							// Cutting modes route undo to their own editors' commands.
							ZoneCurrent.CuttingViewModel.UndoCommand.Execute(null);
							break;



						case MapPanelType.FloorCutouts: // Отменить

							m_BuildingOverlapCuttingViewModel?.UndoCommand.Execute(null);
							break;



						case MapPanelType.AlignLevels: // Отменить

							// As in the other modes, undo is ignored while the alignment tool is
							// dragging.
							if (!m_BuildingAlignLevelsViewModel.MapViewTool.IsDrag)
							{
								m_BuildingAlignLevelsViewModel.Undo();
							}

							break;
					}
				}
			},
			() =>
			{
				// Mirrors the execute branches. Snapshot and Heatmap share the snapshot's history,
				// and unlisted modes give false. Drag states are not checked here, so the command
				// can look enabled while a drag is in progress.
				bool result = !m_IsDisposed && ZoneCurrent != null && ZoneCurrent.SnapshotCurrent != null;

				if (result)
				{
					switch (m_MapPanelType)
					{
						case MapPanelType.Layout:   // Отменить

							result = ZoneCurrent.Prototype.History.CanUndo;
							break;



						case MapPanelType.Snapshot:   // Отменить
						case MapPanelType.Heatmap: // Отменить

							result = ZoneCurrent.SnapshotCurrent.Prototype.History.CanUndo;
							break;



						case MapPanelType.CuttingHeatmap: // Отменить

							result = ZoneCurrent.CuttingViewModel.UndoCommand.CanExecute(null);
							break;



						case MapPanelType.FloorCutouts: // Отменить

							result = m_BuildingOverlapCuttingViewModel?.UndoCommand.CanExecute(null) ?? false;
							break;



						case MapPanelType.AlignLevels: // Отменить

							result = m_BuildingAlignLevelsViewModel.CanUndo;
							break;



						default:
							result = false;
							break;
					}
				}

				return result;
			}
			);

		#endregion



		#region HeatmapPanel

		private const double MINIMUM_PROGRESS_VALUE = 10d;

		private const int ROUTER_MOVE_HEATMAP_BUILD_INTERVAL = 125;
		private System.Threading.CancellationTokenSource m_HeatmapCts = null;
		private bool m_IsHeatmapProcessing = false;
		private bool m_IsHeatmapDirty = false;
		private System.Threading.CancellationTokenSource m_RouterMoveHeatmapDelayCts = null;
		private DateTime m_RouterMoveHeatmapBuildTimeUtc = DateTime.MinValue;
		private bool m_IsRouterMoveHeatmapBuildPending = false;
		private bool m_IsRouterMoveHeatmapBuildPendingProcessing = false;
		private double m_ProgressBuildHeatmap = 0;
		private bool m_IsProgressBuildHeatmap = false;
		private double m_BuildingHeatmapStep = 0;
		private double m_BuildingHeatmapStepCount = 0;
		private CancellationTokenSource m_ChangingSettingsHeatmapCancelTokenSource = null;

		#endregion



		private HeatmapDataScaleType m_OldHeatmapDataScaleType;

	}
}
