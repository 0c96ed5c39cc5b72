/*
 * A tree node for one building in the building-and-zone explorer, or for the node that gathers
 * zones without a building. Its Items list holds one zone element per floor, with the last entry
 * of the building's Floors first. Three kinds of changes keep model and list in step. A building
 * rename updates the shown name. Changes to the project's zone list add or remove items. Each add,
 * remove or move on Items is written back to the model: floors are reassigned and renumbered,
 * alignment is reset, heatmap values are cleared and the map panel may fall back to Snapshot.
 * Dispose unhooks all of this and disposes the items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;
using Naming = LorlaTo.Base.Helpers.Constraints.Naming;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// The first constructor makes a building node that listens to model events. The second makes
    /// the ungrouped node, which has a null prototype and only watches its own Items.
    /// </summary>
    public sealed class BuildingExplorerElementViewModel : ViewModel
    {
        private bool m_IsDisposed;

        private readonly BuildingAndZoneListViewModel m_Main;

        private readonly Building m_Prototype;

        private readonly RenamableViewModel m_NameViewModel;

        private readonly ObservableCollection<ZoneExplorerElementViewModel> m_Items;

        private ZoneExplorerElementViewModel m_CurrentElement;

        private ICommand m_AddLevelCommand;

        private ICommand m_AddLevelCreateNewCommand;

        private ICommand m_AddLevelMoveZoneCommand;

        public BuildingAndZoneListViewModel Main => m_Main;

        public Building Prototype => m_Prototype;

        public RenamableViewModel NameViewModel => m_NameViewModel;

        public bool IsUngrouped => m_Prototype == null;

        public ObservableCollection<ZoneExplorerElementViewModel> Items => m_Items;

        public bool HasItems => 0 < Items.Count;

        public IEnumerable<ZoneExplorerElementViewModel> MultiHightlightedItems => Items.Where(i => i.IsMultiHighlighted);

        public int MultiHighlightedCount => MultiHightlightedItems.Count();

        /// <summary>
        /// The ungrouped node itself never reports ungrouped zones; for a building node the answer
        /// comes from the main list.
        /// </summary>
        public bool HasUngroupedZones => !IsUngrouped && m_Main.HasUngroupedZones;

        /// <summary>
        /// Rebuilt on every read. It holds one entry per ungrouped zone, each bound to
        /// AddLevelMoveZoneCommand with that zone element as its parameter, and is empty on the
        /// ungrouped node. NotifyAddLevelStateChanged tells bindings to read it again.
        /// </summary>
        public IEnumerable<MenuItemViewModel> AddLevelMoveZoneMenuItems
        {
            get
            {
                var result = new List<MenuItemViewModel>();

                if (!IsUngrouped)
                {
                    foreach (var ungroupedZone in m_Main.GetUngroupedZoneElements())
                    {
                        result.Add(new MenuItemViewModel(ungroupedZone.NameViewModel.Name, AddLevelMoveZoneCommand, ungroupedZone));
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// These three commands are created once and cached, while GetInfoCommand,
        /// SetBuildingCurrentCommand and RenameCommand build a new command on every read.
        /// </summary>
        public ICommand AddLevelCommand => m_AddLevelCommand ?? (m_AddLevelCommand = CreateAddLevelCommand());

        public ICommand AddLevelCreateNewCommand => m_AddLevelCreateNewCommand ?? (m_AddLevelCreateNewCommand = CreateAddLevelCreateNewCommand());

        public ICommand AddLevelMoveZoneCommand => m_AddLevelMoveZoneCommand ?? (m_AddLevelMoveZoneCommand = CreateAddLevelMoveZoneCommand());

        public ZoneExplorerElementViewModel CurrentElement
        {
            get => m_CurrentElement;
            set
            {
                if (m_CurrentElement != value)
                {
                    m_CurrentElement = value;
                    RaisePropertyChangedEvent(nameof(CurrentElement));
                    // A null value clears the selection only and leaves the project's current
                    // zone as it is.
                    if (m_CurrentElement != null)
                        m_CurrentElement.Prototype.Parent.ZoneCurrent = m_CurrentElement.Prototype;
                }
            }
        }

        public ICommand GetInfoCommand => Cmd.Create(
            () =>
            {
                if (!m_IsDisposed && m_Prototype != null)
                {
                    App.Navigator.Dialog<DetailsWindow>(new DetailsViewModel(AppearanceType.Planning, m_Prototype.Parent, m_Prototype));
                }
            }
            , () => !m_IsDisposed && m_Prototype != null
        );

        public ICommand SetBuildingCurrentCommand => Cmd.Create(
            () =>
            {
                // Runs only when this node is not already the root's current element and holds at
                // least one zone.
                if (!m_IsDisposed && m_Main.RootElement.CurrentElement != this && 0 < Items.Count)
                {
                    var project = m_Main.Parent.Prototype;
                    var currentZone = CurrentElement;

                    // The zone selected in this node is kept if it is still in Items; otherwise
                    // the first item is used. For example, with Items [3F, 2F, 1F] and no
                    // selection, 3F becomes the project's current zone.
                    project.ZoneCurrent = currentZone == null || !Items.Contains(currentZone) ? (Zone)Items.FirstOrDefault()?.Prototype ?? (Zone)m_Prototype?.Parent.Zones.FirstOrDefault() : (Zone)currentZone.Prototype;
                }
            }
            , () => !m_IsDisposed && m_Main.RootElement.CurrentElement != this && 0 < Items.Count
        );

        public ICommand RenameCommand => Cmd.Create(
            () =>
            {
                if (!m_IsDisposed && !IsUngrouped)
                {
                    // The dialog starts from the building's current name and checks input against
                    // the building naming rule.
                    var viewModel = new EditNameViewModel(Doc.Caption_Default, Doc.Text_NameProperty, Doc.Text_BuildingName, m_Prototype.Name, Naming.Rule.Building);
                    viewModel.Message = Doc.Caption_RenameBuilding;
                    if (App.Navigator.Dialog<EditNameWindow>(viewModel))
                    {
                        // Only the name view model is set here; within this class the building's
                        // own Name is assigned only in NameViewModel_Renamed.
                        NameViewModel.Name = viewModel.Value;
                    }
                }
            }
            , () => !m_IsDisposed && !IsUngrouped
        );

        public BuildingExplorerElementViewModel(BuildingAndZoneListViewModel main, Building prototype)
        {
            if (main == null) throw new ParameterException(nameof(main), main);
            if (prototype == null) throw new ParameterException(nameof(prototype), prototype);

            m_IsDisposed = false;

            m_Main = main;
            m_Prototype = prototype;
            m_NameViewModel = new RenamableViewModel(prototype.Name)
            {
                CanRename = true,
                HasToolTip = false,
                MaxNameLength = 32,
            };

            // Floors are added in reverse, so Floors [A, B, C] become Items [C, B, A]. This
            // matches UpdateFloorNumbers, which gives index 0 the highest number.
            m_Items = new ObservableCollection<ZoneExplorerElementViewModel>(
                Enumerable.Reverse<ZoneBase>(prototype.Floors).Select(o => new ZoneExplorerElementViewModel(main, (Zone)o))
            );

            m_CurrentElement = null;

            m_Prototype.PropertyChanged += Prototype_PropertyChanged;
            // This handler hears changes to every zone of the project, not only to this building's
            // zones.
            m_Prototype.Parent.Zones.Changed += Zones_Changed;
            m_NameViewModel.Renamed += NameViewModel_Renamed;
            m_Items.CollectionChanged += Items_CollectionChanged;
        }

        public BuildingExplorerElementViewModel(BuildingAndZoneListViewModel main, string name, IEnumerable<ZoneExplorerElementViewModel> items)
        {
            if (main == null) throw new ParameterException(nameof(main), main);
            if (name == null) throw new ParameterException(nameof(name), name);
            if (items == null || items.Any(o => o == null)) throw new ParameterException(nameof(items), items);

            m_IsDisposed = false;

            m_Main = main;
            m_Prototype = null;
            m_NameViewModel = new RenamableViewModel(name)
            {
                CanRename = false,
                HasToolTip = false,
            };

            // Dispose later disposes each of these elements and clears the list.
            m_Items = new ObservableCollection<ZoneExplorerElementViewModel>(items);

            m_CurrentElement = null;

            m_Items.CollectionChanged += Items_CollectionChanged;
        }

        /// <summary>
        /// Repeated calls do nothing. The handler is unhooked before the Clear below, so clearing
        /// does not reach Items_CollectionChanged and does not write back to the model.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_Items.CollectionChanged -= Items_CollectionChanged;
                if (m_Prototype != null)
                {
                    // Renamed, Zones.Changed and PropertyChanged are only subscribed by the
                    // building constructor, so only a building node removes them.
                    m_NameViewModel.Renamed -= NameViewModel_Renamed;
                    m_Prototype.Parent.Zones.Changed -= Zones_Changed;
                    m_Prototype.PropertyChanged -= Prototype_PropertyChanged;
                }

                foreach (var i in m_Items)
                {
                    i.Dispose();
                }
                m_Items.Clear();

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Raises change notices for the add-level state so that bindings re-read HasUngroupedZones
        /// and the menu. The ungrouped node ignores the call.
        /// </summary>
        internal void NotifyAddLevelStateChanged()
        {
            if (!IsUngrouped)
            {
                RaisePropertyChangedEvent(nameof(HasUngroupedZones));
                RaisePropertyChangedEvent(nameof(AddLevelMoveZoneMenuItems));
            }
        }

        /// <summary>
        /// Numbers floors from the bottom up, using Count - index. With three items, index 0 gets
        /// floor 3 and index 2 gets floor 1. Zones without a building are skipped.
        /// </summary>
        private void UpdateFloorNumbers()
        {
            if (!IsUngrouped)
            {
                for (var i = 0; i < Items.Count; i++)
                {
                    var zone = Items[i];
                    if (zone != null && zone.Prototype.Building != null)
                    {
                        zone.Prototype.Floor = Items.Count - i;
                    }
                }
            }
        }

        private ICommand CreateAddLevelCommand() => Cmd.Create(
            () =>
            {
                // Disabled as soon as any ungrouped zone exists, while AddLevelCreateNewCommand
                // raises the same event without that check.
                if (CanAddLevel() && !HasUngroupedZones)
                {
                    m_Main.Parent.RaiseAddNewZoneEvent(m_Prototype);
                }
            }
            , () => CanAddLevel() && !HasUngroupedZones
        );

        private ICommand CreateAddLevelCreateNewCommand() => Cmd.Create(
            () =>
            {
                if (CanAddLevel())
                {
                    m_Main.Parent.RaiseAddNewZoneEvent(m_Prototype);
                }
            }
            , () => CanAddLevel()
        );

        private ICommand CreateAddLevelMoveZoneCommand() => Cmd.Create<ZoneExplorerElementViewModel>(
            (zone) =>
            {
                if (CanAddLevel() && zone != null)
                {
                    // The target building is passed by name, not by reference.
                    m_Main.MoveZoneToBuilding(zone, m_Prototype.Name);
                }
            }
            , (zone) => CanAddLevel() && zone != null
        );

        /// <summary>
        /// Levels can be added only on a live building node, and not while the map panel shows
        /// AlignLevels or FloorCutouts.
        /// </summary>
        private bool CanAddLevel() => !m_IsDisposed && !IsUngrouped && m_Main.Parent.MapPanelType != MapPanelType.AlignLevels && m_Main.Parent.MapPanelType != MapPanelType.FloorCutouts;

        private void Prototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            var building = sender as Building;

            // Keeps the shown name in step when the building is renamed by other code.
            if (building != null && args.PropertyName == nameof(Building.Name))
            {
                NameViewModel.Name = building.Name;
            }
        }

        private void Zones_Changed(object sender, NotifyingCollectionChangedEventArgs<int, ZoneBase> args)
        {
            // Reset notices are ignored. Removed zones drop their items, and new zones of this
            // building are inserted at index 0.
            if ((sender is NotifyingList<ZoneBase>) && args.Type != NotifyingCollectionChangeType.Reset)
            {
                foreach (var element in args.OldElements)
                {
                    var zone = (Zone)(ZoneBase)element;
                    var item = Items.FirstOrDefault(o => o.Prototype == zone);
                    if (item != null)
                    {
                        Items.Remove(item);
                    }
                }
                foreach (var element in args.NewElements)
                {
                    var zone = (Zone)(ZoneBase)element;
                    if (zone.Building == m_Prototype)
                    {
                        var item = new ZoneExplorerElementViewModel(m_Main, zone);
                        // This insert raises Items_CollectionChanged with Add, and HandleAddAction
                        // then assigns a floor. With three items after the insert, the level is 3
                        // - 0 - 1 = 2, which is raised to 3, the top floor.
                        Items.Insert(0, item);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the edited name in stages and returns early whenever it has to change the text.
        /// First it makes the name legal under the building rule. Then a blank name reverts to the
        /// building's name. Next the name is revised against strings the name scope rejects, and
        /// the user is asked whether to accept the revised form or revert. Only a name that passes
        /// all checks and differs from the building's is stored.
        /// </summary>
        private void NameViewModel_Renamed(object sender, EventArgs args)
        {
            var viewModel = sender as RenamableViewModel;
            if (viewModel != null && m_Prototype != null)
            {
                var editedName = Naming.GetLegalFrom(viewModel.Name, Naming.Rule.Building);
                if (!Naming.IsEquals(viewModel.Name, editedName))
                {
                    viewModel.Name = editedName;
                    return;
                }

                if (string.IsNullOrWhiteSpace(viewModel.Name))
                {
                    viewModel.Name = m_Prototype.Name;
                    return;
                }

                // The revised name differs from the entered one when the scope rejects it, which
                // leads to the already-exists alert below.
                editedName = Naming.Revise(viewModel.Name, m_Prototype.NameScope.GetIllegalStrings(m_Prototype), true, null, true, Naming.Rule.Building);
                if (!Naming.IsEquals(viewModel.Name, editedName))
                {
                    var dgResult = App.Navigator.Alert(DgBox.GetNameAlreadyExistsErrorViewModel(editedName));
                    if (dgResult == DgBoxButtonResult.OK)
                    {
                        viewModel.Name = editedName;
                        return;
                    }

                    viewModel.Name = m_Prototype.Name;
                    return;
                }

                if (!Naming.IsEquals(m_Prototype.Name, editedName))
                {
                    m_Prototype.Name = viewModel.Name;
                    // The project is marked as changed with the current UTC time only when the
                    // stored name really changed.
                    m_Prototype.Parent.MarkAsChanged(DateTime.UtcNow);
                }
            }
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            var collection = sender as ObservableCollection<ZoneExplorerElementViewModel>;

            if (collection != null)
            {
                // Only Add, Remove and Move are handled; Replace and Reset leave the model
                // untouched.
                switch (args.Action)
                {
                    case NotifyCollectionChangedAction.Add:

                        HandleAddAction(args);
                        RaisePropertyChangedEvent(nameof(HasItems));
                        break;

                    case NotifyCollectionChangedAction.Remove:

                        if (m_Prototype != null)
                        {
                            foreach (ZoneExplorerElementViewModel vm in args.OldItems)
                            {
                                // For each removed zone, the zone returned by GetUpperOrDefault
                                // has its alignment cleared and its offset set to (0, 0).
                                var zone = vm.Prototype.GetUpperOrDefault();
                                if (zone != null)
                                {
                                    zone.IsAligned = false;
                                    zone.AlignOffset = new Core.Heatmaps.Shapes.Point(0, 0);
                                }
                            }
                            HandleRemoveOrMoveActionForBuilding();
                        }

                        RaisePropertyChangedEvent(nameof(HasItems));
                        break;

                    case NotifyCollectionChangedAction.Move:

                        if (m_Prototype != null)
                        {
                            foreach (ZoneExplorerElementViewModel eachItem in args.NewItems)
                            {
                                // A moved zone loses its alignment, and so does the zone that
                                // GetUpperOrDefault returns for it.
                                eachItem.Prototype.IsAligned = false;
                                eachItem.Prototype.AlignOffset = new Core.Heatmaps.Shapes.Point(0, 0);
                                var upperZone = eachItem.Prototype.GetUpperOrDefault();
                                if (upperZone != null)
                                {
                                    upperZone.IsAligned = false;
                                    upperZone.AlignOffset = new Core.Heatmaps.Shapes.Point(0, 0);
                                }
                            }
                            HandleRemoveOrMoveActionForBuilding();

                            // The lookup is repeated after renumbering, so whichever zone it
                            // returns under the new floor numbers is reset as well.
                            foreach (ZoneExplorerElementViewModel eachItem in args.NewItems)
                            {
                                var bottomZone = eachItem.Prototype.GetUpperOrDefault();
                                if (bottomZone != null)
                                {
                                    bottomZone.IsAligned = false;
                                    bottomZone.AlignOffset = new Core.Heatmaps.Shapes.Point(0, 0);
                                }
                            }
                        }
                        else
                        {
                            // For the ungrouped node, a move only reorders the project's zone
                            // list.
                            HandleMoveInUngrouped(args);
                        }

                        break;
                }
            }
        }

        private void HandleAddAction(NotifyCollectionChangedEventArgs args)
        {
            int level;

            if (m_Prototype != null)
            {
                // The start level counts items below the inserted block. With four items after
                // adding one at index 1, the level is 4 - 1 - 1 = 2, and ++level gives floor 3,
                // the same as Count - index in UpdateFloorNumbers.
                level = Items.Count - args.NewStartingIndex - args.NewItems.Count;
                foreach (ZoneExplorerElementViewModel eachItem in args.NewItems)
                {
                    // This is computed before MoveTo changes the zone's building. Only zones that
                    // were ungrouped or already in this building get the default overlap thickness
                    // and material.
                    var checkAttach = eachItem.IsUngrouped || eachItem.Prototype.Building == m_Prototype;
                    eachItem.Prototype.MoveTo(m_Prototype, ++level);
                    if (checkAttach)
                    {
                        eachItem.Prototype.Overlap.Thickness = AppSettings.Default.OverlapThickness;
                        eachItem.Prototype.Overlap.Material = eachItem.OverlapViewModel.MaterialList.GetDefaultMaterial(MaterialType.Overlap);
                    }
                }

                m_Prototype.ClearAllHeatmapValues();

                // Marker and access point lists are refreshed only when the project's current zone
                // is one of this building's floors.
                if (m_Prototype.Floors.Contains(m_Prototype.Parent.ZoneCurrent))
                {
                    m_Main.Parent.UpdatedOtherFloorsMarkersElement();
                    m_Main.Parent.AccessPointListViewModel.UpdateRootElement();
                }

                if (m_Prototype.Parent.ZoneCurrent.Building == m_Prototype)
                {
                    m_Main.Parent.TryChangeMapPanelType(MapPanelType.Snapshot, false);
                }
            }
            else
            {
                var hasCurrentZone = false;
                foreach (ZoneExplorerElementViewModel eachItem in args.NewItems)
                {
                    // Moving to a null building with level -1 detaches each zone from any
                    // building.
                    eachItem.Prototype.MoveTo(null, -1);
                    hasCurrentZone |= eachItem.Prototype == m_Main.Parent.Prototype.ZoneCurrent;
                }

                // Views are refreshed and the project marked as changed only when one of the
                // detached zones was the current zone. While levels are being aligned the panel
                // drops to Snapshot; otherwise the heatmap is recomputed.
                if (hasCurrentZone && m_Main.Parent.ZoneCurrent != null)
                {
                    m_Main.Parent.UpdatedOtherFloorsMarkersElement();
                    if (m_Main.Parent.MapPanelType == MapPanelType.AlignLevels)
                    {
                        m_Main.Parent.TryChangeMapPanelType(MapPanelType.Snapshot, false);
                    }
                    else
                    {
                        m_Main.Parent.UpdateHeatmap();
                    }
                    m_Main.Parent.Prototype.MarkAsChanged(DateTime.UtcNow);
                    m_Main.Parent.AccessPointListViewModel.UpdateRootElement();
                }
            }

            // Only the first added element is highlighted, and only if the main list can find its
            // node.
            var addedZone = args.NewItems[0] as ZoneExplorerElementViewModel;
            BuildingExplorerElementViewModel newBuilding;
            ZoneExplorerElementViewModel newZone;
            if (m_Main.TryGetBuildingExplorerElementViewModel(addedZone.Prototype, out newBuilding, out newZone))
            {
                m_Main.HighlightedElement = newZone;
                m_Main.Parent.RefreshZoneSelectorItems();
            }
        }

        private void HandleRemoveOrMoveActionForBuilding()
        {
            // Shared follow-up for remove and move on a building node: clear heatmap values,
            // renumber floors and refresh the zone selector.
            m_Prototype.ClearAllHeatmapValues();

            UpdateFloorNumbers();

            m_Main.Parent.RefreshZoneSelectorItems();

            // A Heatmap view falls back to Snapshot when this building is not aligned and holds
            // the current zone.
            if (m_Main.Parent.MapPanelType == MapPanelType.Heatmap && !m_Prototype.IsAligned && m_Prototype.Parent.ZoneCurrent.Building == m_Prototype)
            {
                m_Main.Parent.TryChangeMapPanelType(MapPanelType.Snapshot, false);
            }
        }

        /// <summary>
        /// Converts item indices of the ungrouped node into positions in the full project zone
        /// list. It looks up the ungrouped zone at the old and new index and moves the source zone
        /// to the destination zone's position, or to the end when the new index is past the last
        /// ungrouped zone. For example, with project zones [U0, B, U1, U2], moving item 0 to 2
        /// gives Move(0, 3).
        /// </summary>
        private void HandleMoveInUngrouped(NotifyCollectionChangedEventArgs args)
        {
            var project = m_Main.Parent.Prototype;
            // This snapshot is taken once, before any move, and is not refreshed between the moves
            // in the loop.
            var ungroupedZones = project.Zones.Where(o => o.Building == null).ToList();

            var startIndex = 0;

            foreach (ZoneExplorerElementViewModel eachItem in args.NewItems)
            {
                var destinationIndex = ungroupedZones.Count <= args.NewStartingIndex + startIndex ? project.Zones.Count : project.Zones.IndexOf(ungroupedZones[args.NewStartingIndex + startIndex]);
                var sourceIndex = project.Zones.IndexOf(ungroupedZones[args.OldStartingIndex + startIndex]);
                project.Zones.Move(sourceIndex, destinationIndex);
                eachItem.Prototype.MarkAsChanged(DateTime.UtcNow);
                startIndex++;
            }
        }
    }
}
