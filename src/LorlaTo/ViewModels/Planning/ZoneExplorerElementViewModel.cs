/*
 * Wraps one Zone as an entry in the building-and-zone explorer list, and exposes its name, floor,
 * height, highlight state and checked access point count to the view. It also provides commands
 * that move the zone into or out of a building, shift its floor and start level alignment. The
 * constructor subscribes to the zone, the rename view model, the shared AppSettings and the parent
 * list, and Dispose removes those subscriptions. SetSnapshotCurrent keeps handlers attached to the
 * zone's current snapshot and to every router and band in it, so that changes to IsChecked
 * re-raise the count properties. Most commands run only while the instance is not disposed and the
 * map panel is in neither AlignLevels nor FloorCutouts mode.
 */
using BaseFramework.ViewModels;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Resources.Strings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BaseFramework.Modeling;
using BaseFramework.Modeling.Restoration;
using BaseFramework.Exceptions;
using static LorlaTo.Base.Helpers.Constraints;
using System.ComponentModel;
using LorlaTo.Base.Enums;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// Main ZoneExplorer element view model class.
    /// </summary>
    public sealed class ZoneExplorerElementViewModel : ViewModel
    {
        /// <summary>
        /// Set once by Dispose. Commands and the AlignLevels getters check it so that nothing acts
        /// on the zone after the event handlers have been detached.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Parent list. Supplies FreeZonesGroup, building lookups and the move operations, and
        /// through Parent it supplies the map panel mode and the zone view models. Its
        /// PropertyChanged is observed for building name changes.
        /// </summary>
        private readonly BuildingAndZoneListViewModel m_Main;

        /// <summary>
        /// Zone shown by this element. It is fixed at construction, and its PropertyChanged drives
        /// most of the notifications raised here.
        /// </summary>
        private readonly Zone m_Prototype;

        /// <summary>
        /// Snapshot whose router and band events are currently hooked. Only SetSnapshotCurrent
        /// assigns it, so handlers are always detached from the same instance they were attached
        /// to.
        /// </summary>
        private Snapshot m_SnapshotCurrent;

        /// <summary>
        /// Editable name shown in the list. Its Renamed event is validated in NameViewModel_Renamed
        /// before any change reaches the zone.
        /// </summary>
        private readonly RenamableViewModel m_NameViewModel;

        private bool m_IsHighlighted;

        /// <summary>
        /// Membership in the multi-selection of free zones. MoveZoneToBuildingCommand and
        /// CreateBuildingAndMoveZoneCommand act on every element that has this flag set.
        /// </summary>
        private bool m_IsMultiHighlighted;

        /// <summary>
        /// Overlap entry for this zone, created in the constructor and refreshed when the
        /// AlignLevels state changes.
        /// </summary>
        private readonly FloorOverlapExplorerElementViewModel m_OverlapViewModel;

        /// <summary>
        /// One-shot request flag for a blink effect. AlignBetweenLevelsCommand resets it on every
        /// zone of the building.
        /// </summary>
        private bool m_IsBlinkRequested;

        /// <summary>
        /// Gets the BuildingAndZoneListViewModel instance.
        /// </summary>
        public BuildingAndZoneListViewModel Main
        {
            get
            {
                return m_Main;
            }
        }

        /// <summary>
        /// Gets the Zone instance.
        /// </summary>
        public Zone Prototype
        {
            get
            {
                return m_Prototype;
            }
        }

        /// <summary>
        /// Gets the RenamableViewModel instance.
        /// </summary>
        public RenamableViewModel NameViewModel
        {
            get
            {
                return m_NameViewModel;
            }
        }

        /// <summary>
        /// Gets or sets whether the associated zone of this view model is highlighted.
        /// </summary>
        public bool IsHighlighted
        {
            get
            {
                return m_IsHighlighted;
            }
            set
            {
                if (m_IsHighlighted != value)
                {
                    // The field is set before the event is raised, so that listeners reading the
                    // getter see the new value.
                    m_IsHighlighted = value;
                    RaisePropertyChangedEvent("IsHighlighted");
                    // A zone without a building mirrors the single highlight into the
                    // multi-highlight flag. Highlighting a free zone therefore also adds it to the
                    // free-zone multi-selection, and clearing the highlight removes it again.
                    if (m_Prototype.Building == null)
                    {
                        IsMultiHighlighted = value;
                    }
                }
            }
        }

        public bool IsMultiHightlightedInGroup
        {
            get
            {
                // True only when this element is flagged and the group holds more than one flagged
                // element. For example, with MultiHighlightedCount equal to 1 the result is false
                // even if this element is flagged.
                return m_IsMultiHighlighted && 1 < m_Main.FreeZonesGroup.MultiHighlightedCount;
            }
        }

        /// <summary>
        /// Gets whether the associated zone of this view model is marked as multi-highlighted.
        /// </summary>
        public bool IsMultiHighlighted
        {
            get
            {
                return m_IsMultiHighlighted;
            }
            set
            {
                if (m_IsMultiHighlighted != value)
                {
                    // IsMultiHightlightedInGroup is derived from this flag, so both notifications
                    // are raised. Changes to the group's count alone are not observed here;
                    // UpdateHighlightState exists to re-raise both properties.
                    m_IsMultiHighlighted = value;
                    RaisePropertyChangedEvent("IsMultiHighlighted");
                    RaisePropertyChangedEvent("IsMultiHightlightedInGroup");
                }
            }
        }

        /// <summary>
        /// Gets whether the associated zone contains checked access points.
        /// </summary>
        public bool IsAnyCheckedAccessPoint
        {
            get
            {
                // A null snapshot gives false instead of throwing.
                return m_SnapshotCurrent?.IsAnyChecked == true;
            }
        }

        /// <summary>
        /// Gets the count of checked access points contained in the associated zone with adding the appropriate label.
        /// </summary>
        public string CheckedAccessPointCountWithLabel
        {
            get
            {
                if (m_SnapshotCurrent != null)
                {
                    // Counts the routers in the current snapshot whose IsChecked is set and
                    // inserts that number into the resource format string. With no snapshot the
                    // label is empty.
                    return string.Format(
                        Doc.Text_AccessPointCount,
                        m_SnapshotCurrent.Routers.Count(r => r.IsChecked).ToString()
                    );
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the floor overlap ExplorerElement ViewModel.
        /// </summary>
        public FloorOverlapExplorerElementViewModel OverlapViewModel
        {
            get
            {
                return m_OverlapViewModel;
            }
        }

        // --- Property level settings ---

        /// <summary>
        /// Gets the floor name of associated zone with formatting it.
        /// </summary>
        public string FloorName
        {
            get
            {
                // A free zone has no level, so its floor name is empty.
                if (m_Prototype.Building == null)
                {
                    return string.Empty;
                }

                // Formats the floor number into the default level name resource.
                return string.Format(Doc.LevelNameDefault, (object)m_Prototype.Floor);
            }
        }

        /// <summary>
        /// Gets or sets the height of associated zone.
        /// </summary>
        public double Height
        {
            get
            {
                // The zone stores its height in meters. The value is converted to feet when
                // IsMetric is false and rounded to two decimals. For example, 3 m is shown as 9.84
                // in imperial mode.
                return Math.Round(LengthTypeHelpers.ConvertLength(
                    m_Prototype.Height,
                    LengthType.Meters,
                    AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet), 2
                    );
            }
            set
            {
                // The incoming value is in the display unit, so it is converted back to meters
                // before any check.
                value = LengthTypeHelpers.ConvertLength(
                    value,
                    AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet,
                    LengthType.Meters);
                // Clamps the height to the range from 1 to 1000 meters. For example, 0.5 becomes 1
                // and 1500 becomes 1000.
                value = Math.Max(1.0, Math.Min(value, 1000.0));
                // An unchanged height skips all work, but the notification at the end still fires
                // so that the view shows the clamped and rounded value.
                if (m_Prototype.Height != value)
                {
                    bool applyHeight = true;
                    // Collects routers from every snapshot of the zone, not only the current one,
                    // that sit above the new height. The query is lazy and is evaluated again by
                    // Count and by the foreach.
                    IEnumerable<Router> higherRouters = m_Prototype.Snapshots
                        .SelectMany(s => (s as Snapshot).Routers)
                        .Where(r => value < r.Height);
                    if (higherRouters.Count() != 0)
                    {
                        // Routers would end up above the new zone height, so the user is asked how
                        // to proceed before anything changes.
                        DgBoxButtonResult answer = App.Navigator.Alert(DgBox.GetPlanningChangeZoneHeightAlertViewModel());
                        switch (answer)
                        {
                            case DgBoxButtonResult.Yes:
                                {
                                    // Yes lowers each of those routers to the new height. All the
                                    // changes are recorded as one aggregated step in the current
                                    // snapshot's history, so that a single undo restores them
                                    // together.
                                    List<IUndoRedoElement> elements = new List<IUndoRedoElement>();
                                    foreach (Router router in higherRouters)
                                    {
                                        if (router.Height != value)
                                        {
                                            elements.Add(
                                                UndoRedoElementHelper.ChangingRouterProperty(m_Prototype.SnapshotCurrent, router, "Height", value)
                                            );
                                        }
                                    }

                                    // An empty list adds no history entry.
                                    if (0 < elements.Count)
                                    {
                                        m_Prototype.SnapshotCurrent.History.Do(
                                            UndoRedoElementHelper.Aggregate(elements)
                                        );
                                    }

                                    applyHeight = true;
                                    break;
                                }
                            // No keeps the routers where they are but still applies the new zone
                            // height.
                            case DgBoxButtonResult.No:
                                applyHeight = true;
                                break;
                            // Cancel leaves the zone height untouched. The notification at the end
                            // then makes the view read the old value back.
                            case DgBoxButtonResult.Cancel:
                                applyHeight = false;
                                break;
                        }
                    }
                    if (applyHeight)
                    {
                        // The clamped double is narrowed to float for storage.
                        m_Prototype.Height = (float)value;
                        // apply the changes immediately on Prototype
                        m_Prototype.MarkAsChanged(DateTime.UtcNow);
                        m_Prototype.ClearAllHeatmapValues();
                        m_Main.Parent.UpdateHeatmap(); // update heatmap on mapview
                    }
                }
                // Raised in every path, including unchanged and cancelled edits, so that the
                // editor resynchronizes with the stored value.
                RaisePropertyChangedEvent("Height");
            }
        }

        /// <summary>
        /// Gets the Height editor label.
        /// </summary>
        public string HeighLabel
        {
            get
            {
                // Inserts the short name of the current length unit into the height label
                // resource.
                return string.Format(
                    LorlaTo.Resources.Strings.Doc.Text_ZoneHeightProperty,
                    LorlaTo.Resources.Strings.DocHelper.GetLengthTypeTinyName(AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet)
                    );
            }
        }

        /// <summary>
        /// Gets whether the associated zone is aligned with another zone.
        /// </summary>
        public bool IsAligned
        {
            get
            {
                return m_Prototype.IsAligned;
            }
        }

        /// <summary>
        /// Gets whether the AlignLevels connection button should be ON because this zone is currently
        /// the reference zone of the AlignLevels functionality or not.
        /// </summary>
        public bool IsAlignLevelsConnectionActive
        {
            get
            {
                bool result = false;
                // Can be true only while the map panel is in AlignLevels mode, the zone belongs to
                // a building and this instance is not disposed.
                if (!m_IsDisposed && m_Prototype.Building != null
                    && m_Main.Parent.MapPanelType == MapPanelType.AlignLevels)
                {
                    BuildingAlignLevelsViewModel buildingAlignLevelsViewModel;
                    if ((buildingAlignLevelsViewModel = m_Main.Parent.BuildingAlignLevelsViewModel) != null)
                    {
                        ZoneViewModel referenceZone = buildingAlignLevelsViewModel.ReferenceZone;
                        // Matches on the Prototype zone instance, not on the view model, because
                        // the reference zone is held as a ZoneViewModel.
                        if (referenceZone != null && referenceZone.Prototype == m_Prototype)
                        {
                            result = true;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Gets whether this zone is presently used by the alignlevels functionality.
        /// </summary>
        public bool IsAligning
        {
            get
            {
                bool result = false;
                if (!m_IsDisposed && m_Prototype.Building != null
                    && m_Main.Parent.MapPanelType == MapPanelType.AlignLevels)
                {
                    BuildingAlignLevelsViewModel buildingAlignLevelsViewModel;
                    if ((buildingAlignLevelsViewModel = m_Main.Parent.BuildingAlignLevelsViewModel) != null)
                    {
                        // True when this zone is either the reference zone or the aligned zone of
                        // the current alignment.
                        result = buildingAlignLevelsViewModel.ReferenceZone?.Prototype == m_Prototype ||
                                 buildingAlignLevelsViewModel.AlignedZone?.Prototype == m_Prototype;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Refreshes AlignLevels-related flags (changes happening in BuildingAlignLevels functionality)
        /// then refreshes interactive alignment overlaps on neighbour levels to match the new state.
        /// </summary>
        public void RefreshAlignLevelsConnectionState()
        {
            // Both flags are computed on read, so callers must invoke this method after the
            // alignment state changes. Otherwise the view keeps showing stale values.
            RaisePropertyChangedEvent("IsAlignLevelsConnectionActive");
            RaisePropertyChangedEvent("IsAligning");
            m_OverlapViewModel?.RefreshAlignState();
        }

        /// <summary>
        /// Gets or sets whether this zone was requested to perform a blink effect or not.
        /// This flag is turned off automatically after processing the actual zone animation.
        /// Read only for AlignLevels.
        /// </summary>
        public bool IsBlinkRequested
        {
            get
            {
                return m_IsBlinkRequested;
            }
            set
            {
                // Raises only on a real change, so setting the same value twice does not restart
                // an animation listener.
                if (m_IsBlinkRequested != value)
                {
                    m_IsBlinkRequested = value;
                    RaisePropertyChangedEvent("IsBlinkRequested");
                }
            }
        }

        /// <summary>
        /// Gets whether the associated zone is located at the first floor.
        /// </summary>
        public bool IsFirstFloor
        {
            get
            {
                // Compares with 1, the lowest floor that DownFloorCommand lets a zone reach.
                return m_Prototype.Floor == 1;
            }
        }

        /// <summary>
        /// Gets whether the associated zone is not part of any building.
        /// </summary>
        public bool IsUngrouped
        {
            get
            {
                return m_Prototype.Building == null;
            }
        }

        /// <summary>
        /// Gets the command that a concrete UI element should use for invoking the command.
        /// </summary>
        public ICommand GetInfoCommand
        {
            get
            {
                // Each read of the property builds a new command. The operation opens the details
                // dialog for the zone in planning appearance and passes the zone's Parent with it.
                // The condition disables the command after Dispose.
                return Cmd.Create(
                    new Cmd.Operation(delegate
                    {
                        if (!m_IsDisposed)
                        {
                            App.Navigator.Dialog<LorlaTo.Views.DetailsWindow>(
                                new DetailsViewModel(AppearanceType.Planning, m_Prototype.Parent, m_Prototype)
                            );
                        }
                    }),
                    new Cmd.Condition(delegate
                    {
                        return !m_IsDisposed;
                    })
                );
            }
        }

        /// <summary>
        /// Gets the command that a concrete UI element should use for invoking the command.
        /// </summary>
        public ICommand MoveZoneToBuildingCommand
        {
            get
            {
                // The string parameter is the target building name, supplied by each building menu
                // item in AddToBuildingMenuItems.
                return Cmd.Create<string>(
                    new Cmd.Operation<string>(
                        delegate (string target)
                    {
                        if (!m_IsDisposed)
                        {
                            MapPanelType mapPanelType = m_Main.Parent.MapPanelType;
                            if (mapPanelType != MapPanelType.AlignLevels
                                && mapPanelType != MapPanelType.FloorCutouts)
                            {
                                // When this element is multi-highlighted, every multi-highlighted
                                // free zone is moved, not only this one. The query is copied with
                                // ToList first, so the loop does not enumerate Items while the
                                // moves run.
                                if (IsMultiHighlighted)
                                {
                                    IList<ZoneExplorerElementViewModel> zoneExplorerElementViewModels =
                                        (from el in m_Main.FreeZonesGroup.Items
                                         where el.IsMultiHighlighted
                                         select el).ToList<ZoneExplorerElementViewModel>();
                                    foreach (ZoneExplorerElementViewModel zoneExplorerElementViewModel in zoneExplorerElementViewModels)
                                    {
                                        m_Main.MoveZoneToBuilding(zoneExplorerElementViewModel, target);
                                    }
                                }
                                else
                                {
                                    m_Main.MoveZoneToBuilding(this, target);
                                }
                            }
                        }
                    }),
                    new Cmd.Condition<string>(
                        delegate (string target)
                    {
                        // Only the disposal and mode checks decide availability; the target name
                        // is not examined.
                        if (!m_IsDisposed)
                        {
                            MapPanelType mapPanelType = m_Main.Parent.MapPanelType;
                            return mapPanelType != MapPanelType.AlignLevels
                                && mapPanelType != MapPanelType.FloorCutouts;
                        }
                        return false;
                    })
                );
            }
        }

        /// <summary>
        /// Gets the command that a concrete UI element should use for invoking the command.
        /// </summary>
        public ICommand CreateBuildingAndMoveZoneCommand
        {
            get
            {
                return Cmd.Create(
                    new Cmd.Operation(delegate
                    {
                        if (!m_IsDisposed)
                        {
                            MapPanelType mapPanelType = m_Main.Parent.MapPanelType;
                            if (mapPanelType != MapPanelType.AlignLevels
                                && mapPanelType != MapPanelType.FloorCutouts)
                            {
                                if (IsMultiHighlighted)
                                {
                                    // All multi-highlighted free zones go into one newly created
                                    // building. Otherwise only this zone is moved.
                                    IList<ZoneExplorerElementViewModel> multiSelected = (from el in m_Main.FreeZonesGroup.Items
                                                                                         where el.IsMultiHighlighted
                                                                                         select el).ToList<ZoneExplorerElementViewModel>();
                                    m_Main.CreateBuildingAndMoveZones(multiSelected);
                                }
                                else
                                {
                                    m_Main.CreateBuildingAndMoveZone(this);
                                }
                            }
                        }
                    }),
                    new Cmd.Condition(delegate
                    {
                        if (!m_IsDisposed)
                        {
                            MapPanelType mapPanelType = m_Main.Parent.MapPanelType;
                            return mapPanelType != MapPanelType.AlignLevels
                                && mapPanelType != MapPanelType.FloorCutouts;
                        }
                        return false;
                    })
                );
            }
        }

        /// <summary>
        /// Gets the sequence menu items for the add zone(s) context menu.
        /// </summary>
        public IEnumerable<ViewModel> AddToBuildingMenuItems
        {
            get
            {
                // The first entry always creates a new building. A separator and one entry per
                // existing building follow only when buildings exist, and each of those entries
                // passes its name as the command parameter. The list is rebuilt on every read, and
                // Main_PropertyChanged re-raises it when the building names change.
                List<ViewModel> result = new List<ViewModel>();

                result.Add(new MenuItemViewModel(
                    Doc.MenuItem_CreateNewBuilding,
                    CreateBuildingAndMoveZoneCommand,
                    null
                ));
                if (m_Main.HasBuildings)
                {
                    result.Add(new MenuSeparatorViewModel());

                    foreach (string buildingName in m_Main.BuildingNames)
                    {
                        result.Add(new MenuItemViewModel(
                            buildingName,
                            MoveZoneToBuildingCommand,
                            buildingName
                        ));
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the command that a concrete UI element should use for invoking the command.
        /// </summary>
        public ICommand DownFloorCommand
        {
            get
            {
                return Cmd.Create(
                    new Cmd.Operation(delegate
                    {
                        // The operation repeats the condition's checks, so calling it on floor 1
                        // or in a blocked mode does nothing.
                        if (!m_IsDisposed && 1 < m_Prototype.Floor)
                        {
                            MapPanelType mapPanelType = m_Main.Parent.MapPanelType;
                            if (mapPanelType != MapPanelType.AlignLevels
                                && mapPanelType != MapPanelType.FloorCutouts)
                            {
                                // Moves the zone one floor down, then refreshes the zone selector
                                // so its labels match the new floor.
                                m_Main.ChangeFloor(m_Prototype, -1);
                                m_Main.Parent.RefreshZoneSelectorItems();
                            }
                        }
                    }),
                    new Cmd.Condition(delegate
                    {
                        if (!m_IsDisposed && 1 < m_Prototype.Floor)
                        {
                            MapPanelType mapPanelType = m_Main.Parent.MapPanelType;
                            return mapPanelType != MapPanelType.AlignLevels
                                && mapPanelType != MapPanelType.FloorCutouts;
                        }
                        return false;
                    })
                );
            }
        }

        /// <summary>
        /// Gets the command that a concrete UI element should use for invoking the command.
        /// </summary>
        public ICommand UpFloorCommand
        {
            get
            {
                return Cmd.Create(
                    new Cmd.Operation(delegate
                    {
                        if (!m_IsDisposed)
                        {
                            // floorCount is null for a free zone, so the test fails. Otherwise the
                            // zone must sit below the top floor; for example, floor 3 of 3 fails
                            // and floor 2 of 3 passes.
                            int? floorCount = m_Prototype.Building?.Floors.Count;
                            if (m_Prototype.Floor < floorCount.GetValueOrDefault() & floorCount != null)
                            {
                                MapPanelType mapPanelType = m_Main.Parent.MapPanelType;
                                if (mapPanelType != MapPanelType.AlignLevels
                                    && mapPanelType != MapPanelType.FloorCutouts)
                                {
                                    m_Main.ChangeFloor(m_Prototype, 1);
                                    m_Main.Parent.RefreshZoneSelectorItems();
                                }
                            }
                        }
                    }),
                    new Cmd.Condition(delegate
                    {
                        if (!m_IsDisposed)
                        {
                            int? floorCount = m_Prototype.Building?.Floors.Count;
                            if (m_Prototype.Floor < floorCount.GetValueOrDefault() & floorCount != null)
                            {
                                MapPanelType mapPanelType = m_Main.Parent.MapPanelType;
                                return mapPanelType != MapPanelType.AlignLevels
                                    && mapPanelType != MapPanelType.FloorCutouts;
                            }
                        }
                        return false;
                    })
                );
            }
        }

        /// <summary>
        /// Gets the command that a concrete UI element should use for invoking the command.
        /// </summary>
        public ICommand DetachLevelCommand
        {
            get
            {
                return Cmd.Create(
                    new Cmd.Operation(delegate
                    {
                        // Only a zone that belongs to a building can be detached.
                        if (!m_IsDisposed && m_Prototype.Building != null)
                        {
                            MapPanelType mapPanelType = m_Main.Parent.MapPanelType;
                            if (mapPanelType != MapPanelType.AlignLevels
                                && mapPanelType != MapPanelType.FloorCutouts)
                            {
                                // The parent list performs the move out of the building.
                                m_Main.MoveZoneFromBuilding(this);
                            }
                        }
                    }),
                    new Cmd.Condition(delegate
                    {
                        if (!m_IsDisposed && m_Prototype.Building != null)
                        {
                            MapPanelType mapPanelType = m_Main.Parent.MapPanelType;
                            return mapPanelType != MapPanelType.AlignLevels
                                && mapPanelType != MapPanelType.FloorCutouts;
                        }
                        return false;
                    })
                );
            }
        }

        /// <summary>
        /// Gets the command that a concrete UI element should use for invoking the command.
        /// </summary>
        public ICommand AlignBetweenLevelsCommand
        {
            get
            {
                return Cmd.Create(
                    new Cmd.Operation(delegate
                    {
                        // Needs a building and a lower floor to align against, so a zone on floor
                        // 1 is excluded.
                        if (!m_IsDisposed && m_Prototype.Building != null && 1 < m_Prototype.Floor)
                        {
                            MapPanelType mapPanelType = m_Main.Parent.MapPanelType;
                            if (mapPanelType != MapPanelType.AlignLevels
                                && mapPanelType != MapPanelType.FloorCutouts)
                            {
                                // Clears pending blink requests on every zone of the building
                                // before the alignment starts.
                                if (m_Main.TryGetBuildingExplorerElementViewModel(m_Prototype.Building, out BuildingExplorerElementViewModel bevm))
                                {
                                    foreach (ZoneExplorerElementViewModel zeevm in bevm.Items)
                                    {
                                        zeevm.IsBlinkRequested = false;
                                    }
                                }

                                // The level directly below this zone, or the default when none is
                                // found.
                                ZoneBase lowerZone = m_Prototype.GetLowerOrDefault();
                                // When neither zone of the pair is current, this call only
                                // highlights this element. Alignment mode is entered only when the
                                // current zone is this zone or the lower one.
                                if (m_Prototype.Parent.ZoneCurrent != m_Prototype &&
                                    m_Prototype.Parent.ZoneCurrent != lowerZone)
                                {
                                    m_Main.HighlightedElement = this;
                                }
                                if (m_Prototype.Parent.ZoneCurrent == m_Prototype ||
                                    m_Prototype.Parent.ZoneCurrent == lowerZone)
                                {
                                    // UpdateZones runs only when view models exist for both zones.
                                    // The mode switch that follows does not depend on that.
                                    if (m_Main.Parent.TryGetZoneViewModel(m_Prototype, out ZoneViewModel prototypeViewModel) &&
                                        m_Main.Parent.TryGetZoneViewModel(lowerZone, out ZoneViewModel lowerViewModel))
                                    {
                                        // The lower zone is passed first and this zone second, the
                                        // same order that AlignWithLowerLevelCommand uses.
                                        m_Main.Parent.BuildingAlignLevelsViewModel.UpdateZones(lowerViewModel, prototypeViewModel);
                                    }

                                    // Switches the map panel to AlignLevels mode, which in turn
                                    // disables most commands of this element.
                                    m_Main.Parent.TryChangeMapPanelType(MapPanelType.AlignLevels, false);
                                }
                            }
                        }
                    }),
                    new Cmd.Condition(delegate
                    {
                        if (!m_IsDisposed && m_Prototype.Building != null && 1 < m_Prototype.Floor)
                        {
                            MapPanelType mapPanelType = m_Main.Parent.MapPanelType;
                            // Unlike the other commands, this one is also disabled while the map
                            // panel is in CuttingHeatmap mode.
                            return mapPanelType != MapPanelType.AlignLevels
                                && mapPanelType != MapPanelType.FloorCutouts
                                && mapPanelType != MapPanelType.CuttingHeatmap;
                        }
                        return false;
                    })
                );
            }
        }

        /// <summary>
        /// Gets the command that a concrete UI element should use for invoking the command.
        /// </summary>
        public ICommand AlignWithUpperLevelCommand
        {
            get
            {
                return Cmd.Create(
                    new Cmd.Operation(delegate
                    {
                        if (!m_IsDisposed)
                        {
                            // Requires a building and a floor above this one, the same test that
                            // UpUpFloorCommand uses.
                            int? floorCount = m_Prototype.Building?.Floors.Count;
                            if (m_Prototype.Floor < floorCount.GetValueOrDefault() & floorCount != null)
                            {
                                MapPanelType mapPanelType = m_Main.Parent.MapPanelType;
                                if (mapPanelType != MapPanelType.AlignLevels
                                    && mapPanelType != MapPanelType.FloorCutouts)
                                {
                                    // The element is highlighted first. Alignment mode starts only
                                    // if this zone is already the current zone.
                                    m_Main.HighlightedElement = this;
                                    if (m_Prototype.Parent.ZoneCurrent == m_Prototype)
                                    {
                                        if (m_Main.Parent.TryGetZoneViewModel(m_Prototype, out ZoneViewModel prototypeViewModel) &&
                                            m_Main.Parent.TryGetZoneViewModel(m_Prototype.GetUpperOrDefault(), out ZoneViewModel upperViewModel))
                                        {
                                            // This zone takes the first slot and its upper
                                            // neighbour the second, keeping the lower-then-upper
                                            // order used elsewhere.
                                            m_Main.Parent.BuildingAlignLevelsViewModel.UpdateZones(prototypeViewModel, upperViewModel);
                                        }
                                        m_Main.Parent.TryChangeMapPanelType(MapPanelType.AlignLevels, false);
                                    }
                                }
                            }
                        }
                    }),
                    new Cmd.Condition(delegate
                    {
                        if (!m_IsDisposed)
                        {
                            int? floorCount = m_Prototype.Building?.Floors.Count;
                            if (m_Prototype.Floor < floorCount.GetValueOrDefault() & floorCount != null)
                            {
                                MapPanelType mapPanelType = m_Main.Parent.MapPanelType;
                                return mapPanelType != MapPanelType.AlignLevels
                                    && mapPanelType != MapPanelType.FloorCutouts;
                            }
                        }
                        return false;
                    })
                );
            }
        }

        /// <summary>
        /// Gets the command that a concrete UI element should use for invoking the command.
        /// </summary>
        public ICommand AlignWithLowerLevelCommand
        {
            get
            {
                return Cmd.Create(
                    new Cmd.Operation(delegate
                    {
                        if (!m_IsDisposed && m_Prototype.Building != null && 1 < m_Prototype.Floor)
                        {
                            MapPanelType mapPanelType = m_Main.Parent.MapPanelType;
                            if (mapPanelType != MapPanelType.AlignLevels
                                && mapPanelType != MapPanelType.FloorCutouts)
                            {
                                // The element is highlighted first. Alignment mode starts only if
                                // this zone is already the current zone.
                                m_Main.HighlightedElement = this;
                                if (m_Prototype.Parent.ZoneCurrent == m_Prototype)
                                {
                                    if (m_Main.Parent.TryGetZoneViewModel(m_Prototype, out ZoneViewModel prototypeViewModel) &&
                                        m_Main.Parent.TryGetZoneViewModel(m_Prototype.GetLowerOrDefault(), out ZoneViewModel lowerViewModel))
                                    {
                                        // The lower neighbour is passed first and this zone
                                        // second.
                                        m_Main.Parent.BuildingAlignLevelsViewModel.UpdateZones(lowerViewModel, prototypeViewModel);
                                    }
                                    m_Main.Parent.TryChangeMapPanelType(MapPanelType.AlignLevels, false);
                                }
                            }
                        }
                    }),
                    new Cmd.Condition(delegate
                    {
                        if (!m_IsDisposed && m_Prototype.Building != null && 1 < m_Prototype.Floor)
                        {
                            MapPanelType mapPanelType = m_Main.Parent.MapPanelType;
                            return mapPanelType != MapPanelType.AlignLevels
                                && mapPanelType != MapPanelType.FloorCutouts;
                        }
                        return false;
                    })
                );
            }
        }

        /// <summary>
        /// Gets the adequate display name for the zone inside the zone selector context menu including building and level information.
        /// </summary>
        public string MenuDisplayName
        {
            get
            {
                if (m_Prototype.Building != null)
                {
                    // A zone in a building is shown as its level name followed by its zone name in
                    // parentheses; a free zone shows only its name.
                    return string.Format("{0} ({1})", string.Format(Doc.LevelNameDefault, m_Prototype.Floor), NameViewModel.Name);
                }
                return NameViewModel.Name;
            }
        }

        /// <summary>
        /// Initializes a new instance of the ZoneExplorerElementViewModel class.
        /// </summary>
        /// <param name="main">The parent BuildingAndZoneListViewModel instance.</param>
        /// <param name="prototype">The Zone instance.</param>
        public ZoneExplorerElementViewModel(BuildingAndZoneListViewModel main, Zone prototype)
        {
            // Both arguments are required; a null value throws a ParameterException that names the
            // parameter.
            if (main == null)
            {
                throw new ParameterException("main", main, null);
            }
            if (prototype == null)
            {
                throw new ParameterException("prototype", prototype, null);
            }
            m_IsDisposed = false;
            m_Main = main;
            m_Prototype = prototype;
            // The editor starts with the zone's name, allows renaming and limits names to 32
            // characters.
            m_NameViewModel = new RenamableViewModel(prototype.Name);

            m_NameViewModel.CanRename = true;
            m_NameViewModel.MaxNameLength = 32;

            m_IsHighlighted = false;
            m_IsMultiHighlighted = false;

            m_OverlapViewModel = new FloorOverlapExplorerElementViewModel(main, m_Prototype);

            // Each subscription here is removed in Dispose. AppSettings.Default is shared, so its
            // event keeps this instance reachable until Dispose runs.
            m_Prototype.PropertyChanged += Prototype_PropertyChanged;
            m_NameViewModel.Renamed += NameViewModel_Renamed;
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
            m_Main.PropertyChanged += Main_PropertyChanged;

            // Runs last, after all fields are set. m_SnapshotCurrent is still null at this point,
            // so any non-null snapshot gets hooked.
            SetSnapshotCurrent(m_Prototype.SnapshotCurrent);
        }

        /// <summary>
        /// Releases the instance.
        /// </summary>
        public void Dispose()
        {
            // Repeated calls do nothing after the first.
            if (!m_IsDisposed)
            {
                m_Prototype.PropertyChanged -= Prototype_PropertyChanged;
                m_NameViewModel.Renamed -= NameViewModel_Renamed;
                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
                m_Main.PropertyChanged -= Main_PropertyChanged;

                if (m_SnapshotCurrent != null)
                {
                    m_SnapshotCurrent.PropertyChanged -= SnapshotCurrent_PropertyChanged;
                }

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Updates the highlight state of the zone which is represented by this ZoneExplorerElementViewModel.
        /// </summary>
        public void UpdateHighlightState()
        {
            // Re-raises the highlight notifications without changing the flag, for the case where
            // the group's highlighted count changes elsewhere.
            RaisePropertyChangedEvent("IsMultiHighlighted");
            RaisePropertyChangedEvent("IsMultiHightlightedInGroup");
        }

        private void UpdateToolTipText(Snapshot value)
        {
            // The tooltip names the zone's current snapshot and is empty when there is none.
            NameViewModel.ToolTipText = (value != null) ?
                string.Format(Doc.ToolTip_SnapshotCurrent, value.Name) : string.Empty;
        }

        private void SetSnapshotCurrent(Snapshot value)
        {
            // The same snapshot causes no rehooking. Otherwise every band, router and snapshot
            // handler on the old snapshot is removed before the new one is hooked, so that no
            // element carries duplicate handlers.
            if (m_SnapshotCurrent != value)
            {
                // unattach EventHandlers
                if (m_SnapshotCurrent != null)
                {
                    foreach (Router router in m_SnapshotCurrent.Routers)
                    {
                        foreach (RouterBand band in router.Bands)
                        {
                            band.PropertyChanged -= RouterBand_PropertyChanged;
                        }
                        router.Bands.Changed -= RouterBands_Changed;
                    }
                    m_SnapshotCurrent.PropertyChanged -= SnapshotCurrent_PropertyChanged;
                    m_SnapshotCurrent.Routers.Changed -= Routers_Changed;
                }
                // update property
                m_SnapshotCurrent = value;
                // attach EventHandlers
                if (m_SnapshotCurrent != null)
                {
                    foreach (Router router in m_SnapshotCurrent.Routers)
                    {
                        foreach (RouterBand band in router.Bands)
                        {
                            band.PropertyChanged += RouterBand_PropertyChanged;
                        }
                        router.Bands.Changed += RouterBands_Changed;
                    }
                    m_SnapshotCurrent.PropertyChanged += SnapshotCurrent_PropertyChanged;
                    m_SnapshotCurrent.Routers.Changed += Routers_Changed;
                }
                // The checked flag depends on the new snapshot. The count label is raised by the
                // caller in Prototype_PropertyChanged.
                RaisePropertyChangedEvent("IsAnyCheckedAccessPoint");
            }
        }

        private void Prototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            // Translates model property names into the view properties derived from them.
            if (sender is Zone zone)
            {
                switch (args.PropertyName)
                {
                    case "Name":
                        // Pushes a rename made on the model into the editor and refreshes the
                        // composite menu name.
                        NameViewModel.Name = zone.Name;
                        RaisePropertyChangedEvent("MenuDisplayName");
                        break;

                    case "SnapshotCurrent":
                        // Rehooks the snapshot first, so that the tooltip and count read the new
                        // one.
                        SetSnapshotCurrent(zone.SnapshotCurrent);
                        UpdateToolTipText(zone.SnapshotCurrent);
                        RaisePropertyChangedEvent("CheckedAccessPointCountWithLabel");
                        break;

                    case "Height":
                        RaisePropertyChangedEvent("Height");
                        break;

                    case "Floor":
                        RaisePropertyChangedEvent("FloorName");
                        RaisePropertyChangedEvent("IsFirstFloor");
                        RaisePropertyChangedEvent("MenuDisplayName");
                        break;

                    case "IsAligned":
                        RaisePropertyChangedEvent("IsAligned");
                        break;

                    case "Building":
                        // When this element is the highlighted one, the explorer moves its current
                        // element to the new building's element. If no building element is found,
                        // for example after detaching, CurrentElement is left as it is.
                        if (m_Main.HighlightedElement == this)
                        {
                            if (m_Main.TryGetBuildingExplorerElementViewModel(zone.Building, out BuildingExplorerElementViewModel newParent))
                            {
                                m_Main.RootElement.CurrentElement = newParent;
                            }
                        }
                        // Building membership affects the grouping flag, the floor name, the
                        // first-floor flag and the menu name.
                        RaisePropertyChangedEvent("IsUngrouped");
                        RaisePropertyChangedEvent("FloorName");
                        RaisePropertyChangedEvent("IsFirstFloor");
                        RaisePropertyChangedEvent("MenuDisplayName");
                        break;
                }
            }
        }

        private void SnapshotCurrent_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            if (sender is Snapshot snapshot)
            {
                // Only a snapshot rename affects this element, through the tooltip.
                if (args.PropertyName == "Name")
                {
                    UpdateToolTipText(snapshot);
                }
            }
        }

        private void Routers_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Router> args)
        {
            var source = sender as NotifyingList<Router>;
            if (source != null)
            {
                // Replace changes are ignored entirely: nothing is rehooked and nothing is raised.
                if (args.Type != NotifyingCollectionChangeType.Replace)
                {
                    // Removed routers lose their band handlers and added routers gain them,
                    // mirroring SetSnapshotCurrent.
                    foreach (NotifyingElement<int, Router> element in args.OldElements)
                    {
                        Router router = (Router)element;
                        router.Bands.Changed -= RouterBands_Changed;
                        foreach (RouterBand band in router.Bands)
                        {
                            band.PropertyChanged -= RouterBand_PropertyChanged;
                        }
                    }
                    foreach (NotifyingElement<int, Router> element in args.NewElements)
                    {
                        Router router = (Router)element;
                        router.Bands.Changed += RouterBands_Changed;
                        foreach (RouterBand band in router.Bands)
                        {
                            band.PropertyChanged += RouterBand_PropertyChanged;
                        }
                    }
                    // Adding or removing routers can change the checked count.
                    RaisePropertyChangedEvent("IsAnyCheckedAccessPoint");
                    RaisePropertyChangedEvent("CheckedAccessPointCountWithLabel");
                }
            }
        }

        private void RouterBands_Changed(object sender, NotifyingCollectionChangedEventArgs<int, RouterBand> args)
        {
            NotifyingList<RouterBand> source = sender as NotifyingList<RouterBand>;
            if (source != null)
            {
                // Same pattern as Routers_Changed one level down: Replace changes are ignored, and
                // removed and added bands are unhooked and hooked.
                if (args.Type != NotifyingCollectionChangeType.Replace)
                {
                    foreach (NotifyingElement<int, RouterBand> element in args.OldElements)
                    {
                        ((RouterBand)element).PropertyChanged -= RouterBand_PropertyChanged;
                    }
                    foreach (NotifyingElement<int, RouterBand> element in args.NewElements)
                    {
                        ((RouterBand)element).PropertyChanged += RouterBand_PropertyChanged;
                    }
                    RaisePropertyChangedEvent("IsAnyCheckedAccessPoint");
                    RaisePropertyChangedEvent("CheckedAccessPointCountWithLabel");
                }
            }
        }

        private void RouterBand_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            // Only IsChecked on a band affects the checked access point properties.
            if (sender is RouterBand && args.PropertyName == "IsChecked")
            {
                RaisePropertyChangedEvent("IsAnyCheckedAccessPoint");
                RaisePropertyChangedEvent("CheckedAccessPointCountWithLabel");
            }
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Switching between metric and imperial changes both the displayed height and its unit
            // label.
            if (sender is AppSettings && args.PropertyName == "IsMetric")
            {
                RaisePropertyChangedEvent("Height");
                RaisePropertyChangedEvent("HeighLabel");
            }
        }

        private void Main_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // The building menu is rebuilt when the list of building names changes.
            if (sender is BuildingAndZoneListViewModel && args.PropertyName == "BuildingNames")
            {
                RaisePropertyChangedEvent("AddToBuildingMenuItems");
            }
        }

        private void NameViewModel_Renamed(object sender, EventArgs args)
        {
            if (sender is RenamableViewModel nameViewModel)
            {
                // Validation happens in order. If the text is not legal, the legal form replaces
                // it and nothing else happens in this call.
                string legalName = Naming.GetLegalFrom(nameViewModel.Name, Naming.Rule.Zone);
                if (!Naming.IsEquals(nameViewModel.Name, legalName))
                {
                    nameViewModel.Name = legalName;
                    return;
                }
                // Blank input reverts the editor to the zone's current name.
                if (string.IsNullOrWhiteSpace(nameViewModel.Name))
                {
                    nameViewModel.Name = m_Prototype.Name;
                    return;
                }

                // Revises the name against the strings that are illegal in the zone's name scope,
                // so a collision yields a different, regular name.
                string regularName = Naming.Revise(
                    nameViewModel.Name,
                    m_Prototype.NameScope.GetIllegalStrings(m_Prototype),
                    true,
                    null,
                    true,
                    Naming.Rule.Zone
                );

                if (!Naming.IsEquals(nameViewModel.Name, regularName))
                {
                    // On a collision the user decides: Yes adopts the revised name in the editor,
                    // anything else reverts to the zone's name.
                    if (App.Navigator.Alert(DgBox.GetNameAlreadyExistsErrorViewModel(regularName)) == DgBoxButtonResult.Yes)
                    {
                        nameViewModel.Name = regularName;
                        return;
                    }
                    nameViewModel.Name = m_Prototype.Name;
                    return;
                }

                // The zone is written and marked as changed only when the validated name differs
                // from its current name.
                if (!Naming.IsEquals(m_Prototype.Name, regularName))
                {
                    m_Prototype.Name = nameViewModel.Name;
                    m_Prototype.MarkAsChanged(DateTime.UtcNow);
                }
            }
        }
    }
}
