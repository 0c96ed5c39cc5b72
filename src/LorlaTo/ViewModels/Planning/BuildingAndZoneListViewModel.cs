/*
 * Mirrors a project's buildings and their zones as an explorer tree and keeps that tree, the
 * highlighted element and the project's current zone in step. The constructor builds one element
 * per building in model order, then appends a final ungrouped group holding every zone with no
 * building, and subscribes to project, building, zone and tree change events. Dispose removes
 * those subscriptions, after which every command does nothing. The HighlightedElement setter
 * writes the project's ZoneCurrent and selects the matching building and zone in the tree.
 * Project_PropertyChanged goes the other way, guarded by a flag so the two do not loop. Most
 * commands refuse to run while the map panel is in AlignLevels or FloorCutouts mode.
 */
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.ViewModels.Planning;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Specialized;
using System.Windows.Input;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;
using DocHelper = LorlaTo.Resources.Strings.DocHelper;
using DocText = LorlaTo.Resources.Strings.Doc;
using LorlaTo.Views.Planning;

namespace LorlaTo.ViewModels.Planning
{
    public class BuildingAndZoneListViewModel : ViewModel, IDisposable
    {
        
        /// <summary>
        /// Set only by Dispose; every command body and CanExecute predicate checks it, so commands
        /// held by the view become inert once the view model is disposed.
        /// </summary>
        private Boolean m_IsDisposed;
        /// <summary>
        /// Owning project view model; its Prototype is the project whose Buildings, Zones and
        /// ZoneCurrent this tree mirrors, and it owns the map panel mode that most commands check.
        /// </summary>
        private readonly ProjectViewModel m_Parent;
        /// <summary>
        /// Tree root whose Items hold one element per building in model order, with the ungrouped
        /// group last; Buildings_Changed inserts new buildings at Count - 1 and
        /// Items_CollectionChanged reuses tree indices in the model list, so both depend on that
        /// layout.
        /// </summary>
        private readonly RootExplorerElementViewModel m_RootElement;
        /// <summary>
        /// Holds a zone element, a floor overlap element or null; the setter below never stores a
        /// building element.
        /// </summary>
        private object m_HighlightedElement;
        /// <summary>
        /// True except while the HighlightedElement setter writes ZoneCurrent, so
        /// Project_PropertyChanged ignores the change notification caused by the setter itself
        /// instead of re-entering it.
        /// </summary>
        private Boolean m_IsUpdatingHighlightedElement;
        
        
        public ProjectViewModel Parent
        {
            get
            {
                return this.m_Parent;
            }
        }
        
        
        public RootExplorerElementViewModel RootElement
        {
            get
            {
                return this.m_RootElement;
            }
        }
        
        
        public object HighlightedElement
        {
            get
            {
                return this.m_HighlightedElement;
            }
            set
            {
                // Building elements are never stored as the highlight; assigning one leaves the
                // current highlight unchanged.
                Boolean skipHighlight = value is BuildingExplorerElementViewModel;

                // Assigning the element that is already highlighted is normally a no-op, but if it
                // is a zone whose group is not the root's current element the setter runs again to
                // re-select that group. For example, after a zone element is moved into another
                // building, re-assigning the same element makes the new building current.
                if (!skipHighlight && m_HighlightedElement == value)
                {
                    ZoneExplorerElementViewModel buildingsZonesElement = value as ZoneExplorerElementViewModel;
                    BuildingExplorerElementViewModel building;
                    ZoneExplorerElementViewModel zone;

                    skipHighlight = buildingsZonesElement == null || !this.TryGetBuildingExplorerElementViewModel(buildingsZonesElement.Prototype, out building, out zone) || this.m_RootElement.CurrentElement == building;
                }
                if (!skipHighlight)
                {
                    Boolean canChangeHighlight = true;

                    // Highlighting is not allowed in FloorCutouts or AlignLevels mode, so the
                    // parent is asked to switch to Snapshot; if the mode is still the same
                    // afterwards, the switch was refused and the highlight is left as it was.
                    MapPanelType mapPanelType = m_Parent.MapPanelType;
                    if (mapPanelType == MapPanelType.FloorCutouts)
                    {
                        this.m_Parent.TryChangeMapPanelType(MapPanelType.Snapshot, false);
                        canChangeHighlight = this.m_Parent.MapPanelType != MapPanelType.FloorCutouts;
                    }
                    else if (mapPanelType == MapPanelType.AlignLevels)
                    {
                        this.m_Parent.TryChangeMapPanelType(MapPanelType.Snapshot, false);
                        canChangeHighlight = this.m_Parent.MapPanelType != MapPanelType.AlignLevels;
                    }

                    if (canChangeHighlight)
                    {
                        // Only zone and floor overlap elements carry an IsHighlighted flag, so the
                        // previous holder is cleared before the new one is stored.
                        switch (this.m_HighlightedElement)
                        {
                            case ZoneExplorerElementViewModel explorerElementViewModel:
                                explorerElementViewModel.IsHighlighted = false;
                                break;
                            case FloorOverlapExplorerElementViewModel floorOverlapExplorerElement:
                                floorOverlapExplorerElement.IsHighlighted = false;
                                break;
                        }

                        this.m_HighlightedElement = value;
                        switch (this.m_HighlightedElement)
                        {
                            case ZoneExplorerElementViewModel explorerElementViewModel1:
                                explorerElementViewModel1.IsHighlighted = true;
                                break;
                            case FloorOverlapExplorerElementViewModel floorOverlapExplorerElement1:
                                floorOverlapExplorerElement1.IsHighlighted = true;
                                break;
                        }

                        // Null clears the visual highlight but leaves ZoneCurrent and the tree
                        // selection unchanged.
                        if (this.m_HighlightedElement != null)
                        {
                            // Lowering the flag makes Project_PropertyChanged skip the ZoneCurrent
                            // notification raised by the next assignments; it is raised again once
                            // the tree selection is updated.
                            this.m_IsUpdatingHighlightedElement = false;
                            Zone highlightedZone = null;
                            switch (this.m_HighlightedElement)
                            {
                                case ZoneExplorerElementViewModel explorerElementViewModel2:
                                    highlightedZone = explorerElementViewModel2.Prototype;
                                    break;
                                case FloorOverlapExplorerElementViewModel floorOverlapExplorerElement2:
                                    highlightedZone = floorOverlapExplorerElement2.Prototype;
                                    break;
                            }

                            if (highlightedZone != null)
                            {
                                this.m_Parent.Prototype.ZoneCurrent = highlightedZone;

                                BuildingExplorerElementViewModel building;
                                ZoneExplorerElementViewModel zone;
                                // Both the building group and the zone element are needed so the
                                // root and the group each get their current child; a zone that is
                                // not in the tree still becomes ZoneCurrent.
                                if (this.TryGetBuildingExplorerElementViewModel(highlightedZone, out building, out zone))
                                {
                                    this.m_RootElement.CurrentElement = building;
                                    building.CurrentElement = zone;
                                }
                            }

                            this.m_IsUpdatingHighlightedElement = true;
                        }

                        // InfoPanelTypeCurrent and HasBuildings are computed values, so their
                        // change events are raised here with the highlight rather than from their
                        // own setters.
                        base.RaisePropertyChangedEvent("HighlightedElement");
                        base.RaisePropertyChangedEvent("InfoPanelTypeCurrent");
                        base.RaisePropertyChangedEvent("HasBuildings");
                    }
                }
            }
        }
        
        
        /// <summary>
        /// Maps the highlighted element's type to the info panel to show: a zone with an
        /// OverlapViewModel shows the floor overlap panel, a zone without one the zone panel, and
        /// null or any other type the empty panel.
        /// </summary>
        public PredictiveInfoPanelType InfoPanelTypeCurrent
        {
            get
            {
                object hightlightedElement;
                ZoneExplorerElementViewModel explorerElementViewModel;
                switch ((hightlightedElement = m_HighlightedElement))
                {
                    case BuildingExplorerElementViewModel _:
                        return PredictiveInfoPanelType.BuildingInfo;
                    case null:
                        return PredictiveInfoPanelType.Empty;
                }

                explorerElementViewModel = hightlightedElement as ZoneExplorerElementViewModel;
                if (explorerElementViewModel != null)
                {
                    return explorerElementViewModel.OverlapViewModel != null ? PredictiveInfoPanelType.FloorOverlapInfo : PredictiveInfoPanelType.ZoneInfo;
                }
                if (hightlightedElement is FloorOverlapExplorerElementViewModel)
                {
                    return PredictiveInfoPanelType.FloorOverlapInfo;
                }
                return PredictiveInfoPanelType.Empty;
            }
        }
        
        
        /// <summary>
        /// Recomputed on each read as a new list in model order; Buildings_Changed raises its
        /// change event so bindings reread it.
        /// </summary>
        public IEnumerable<string> BuildingNames
        {
            get
            {
                return this.m_Parent.Prototype.Buildings
                    .Select(o => o.Name)
                    .ToList();
            }
        }
        public Boolean HasBuildings
        {
            get
            {
                return 0 < this.m_Parent.Prototype.Buildings.Count;
            }
        }

        /// <summary>
        /// Counts a snapshot of the ungrouped group; it is false when that group is empty or
        /// absent.
        /// </summary>
        public Boolean HasUngroupedZones
        {
            get
            {
                return 0 < GetUngroupedZoneElements().Count;
            }
        }

        /// <summary>
        /// The ungrouped group, or null if the root has none; the constructor always creates one.
        /// </summary>
        public BuildingExplorerElementViewModel FreeZonesGroup
        {
            get
            {
                return RootElement.Items.FirstOrDefault(b => b.IsUngrouped);
            }
        }

        
        /// <summary>
        /// A new command is created on each read; the details dialog opens on the building of the
        /// current zone, which is null when there is no current zone or it is ungrouped.
        /// </summary>
        public ICommand ManageBuildingsCommand
        {
            get
            {
                return Cmd.Create(() =>
                {
                    if (!m_IsDisposed)
                    {
                        App.Navigator.Dialog<DetailsWindow>(new DetailsViewModel(AppearanceType.Planning, m_Parent.Prototype, m_Parent.Prototype.ZoneCurrent?.Building));
                    }
                }, () => !m_IsDisposed);
            }
        }


        /// <summary>
        /// The parameter is the target building element. The command offers every zone with no
        /// building in a selection dialog and, on confirmation, moves each checked zone's tree
        /// element from the ungrouped group to the top of the target building.
        /// </summary>
        public ICommand ExistingZonetoBuildingCommand
        {
            get
            {
                return Cmd.Create<BuildingExplorerElementViewModel>(element =>
                {
                    if (m_IsDisposed)
                    {
                        return;
                    }

                    if (element?.Prototype == null)
                    {
                        return;
                    }

                    Card card = m_Parent.Prototype.Card;
                    // Capacity is the total zone count, an upper bound since zones already in
                    // buildings are skipped.
                    List<ZoneCombinationElementViewModel> zoneElements = new List<ZoneCombinationElementViewModel>(m_Parent.Prototype.Zones.Count);
                    foreach (Zone zone in m_Parent.Prototype.Zones)
                    {
                        if (zone.Building != null)
                        {
                            continue;
                        }

                        System.Windows.Media.Imaging.BitmapSource previewImage = null;
                        // With no card the preview stays null, and CreateListPreview receives null
                        // as the source image.
                        card?.TryGetZonePreviewImage(zone.Name, out previewImage);
                        previewImage = ZoneCombinationViewModel.CreateListPreview(zone, previewImage);

                        ZoneCombinationElementViewModel combinationElement = new ZoneCombinationElementViewModel(zone, previewImage);
                        zoneElements.Add(combinationElement);
                    }

                    if (0 < zoneElements.Count)
                    {
                        ZoneCombinationViewModel combination = new ZoneCombinationViewModel(zoneElements);

                        // The finally block disposes the combination view model whether the dialog
                        // is confirmed, cancelled or throws.
                        try
                        {
                            if (App.Navigator.Dialog<Views.Planning.ZoneCombinationWindow>(combination))
                            {
                                m_Parent.TryChangeMapPanelType(MapPanelType.Snapshot, false);

                                foreach (ZoneCombinationElementViewModel elementViewModel in combination.Elements)
                                {
                                    if (elementViewModel.IsChecked)
                                    {
                                        ZoneExplorerElementViewModel zoneElement = RemoveZoneExplorerElement(elementViewModel.Prototype);
                                        
                                        // Inserting at index 0 places each moved zone at the top
                                        // of the building's list, so with several checked zones
                                        // the last one checked ends up first.
                                        element.Items.Insert(0, zoneElement);
                                    }
                                }

                                // If the current zone was among those moved, it is re-highlighted;
                                // the setter sees the same element but in a group that is not
                                // current, so it selects the target building.
                                if (combination.Elements.Any(o => o.IsChecked && o.Prototype == m_Parent.Prototype.ZoneCurrent))
                                {
                                    if (TryGetZoneExplorerElementViewModel(m_Parent.Prototype.ZoneCurrent, out ZoneExplorerElementViewModel currentZoneElement))
                                    {
                                        HighlightedElement = currentZoneElement;
                                    }
                                }

                                m_Parent.Prototype.HasChanges = true;
                                m_Parent.UpdatedOtherFloorsMarkersElement();
                                m_Parent.AccessPointListViewModel.UpdateRootElement();
                                m_Parent.Prototype.MarkAsChanged(DateTime.UtcNow);
                            }
                        }
                        finally
                        {
                            combination.Dispose();
                        }
                    }
                    else
                    {
                        // Reached when every zone already belongs to a building, so there is
                        // nothing to offer.
                        App.Navigator.Alert(DgBox.GetPredictiveMergeZonesInBuildingBlockedInfoViewModel());
                    }
                }, element =>
                {
                    if (!m_IsDisposed)
                    {
                        if (element?.Prototype != null)
                        {
                            if (m_Parent.Prototype.Zones.Any(o => o.Building == null))
                            {
                                MapPanelType mapPanelType = m_Parent.MapPanelType;
                                return mapPanelType != MapPanelType.AlignLevels && mapPanelType!= MapPanelType.FloorCutouts;
                            }
                        }
                    }
                    return false;
                });
            }
        }
        
        /// <summary>
        /// Accepts zone and floor overlap elements; anything else, or either mode AlignLevels or
        /// FloorCutouts, does nothing.
        /// </summary>
        public ICommand EditZoneCommand
        {
            get
            {
                return Cmd.Create<object>(element =>
                {
                    if (m_IsDisposed)
                    {
                        return;
                    }

                    if (element is ZoneExplorerElementViewModel || element is FloorOverlapExplorerElementViewModel)
                    {
                        MapPanelType mode = m_Parent.MapPanelType;
                        if (mode == MapPanelType.AlignLevels || mode == MapPanelType.FloorCutouts)
                        {
                            return;
                        }

                        ZoneExplorerElementViewModel target = element as ZoneExplorerElementViewModel;
                        if (target != null)
                        {
                            // Runs the edit command of the parent's zone entry with the same
                            // prototype; Single throws if there is not exactly one such entry.
                            target.Main.Parent.Zones.Single(x => x.Prototype == target.Prototype).EditCommand.Execute(null);
                        }
                        else
                        {
                            // Floor overlaps have no edit command here, so editing one means
                            // highlighting it and switching the map to the Layout panel.
                            HighlightedElement = element;
                            m_Parent.TryChangeMapPanelType(MapPanelType.Layout, false);
                        }
                    }
                }, element =>
                {
                    if (m_IsDisposed)
                    {
                        return false;
                    }
                    if (element is ZoneExplorerElementViewModel || element is FloorOverlapExplorerElementViewModel)
                    {
                        MapPanelType mode = m_Parent.MapPanelType;                        
                        return mode != MapPanelType.AlignLevels && mode != MapPanelType.FloorCutouts;
                    }
                    return false;
                });
            }
        }
        
        /// <summary>
        /// Duplicates a building with all its floors, one or more ungrouped zones, or a single
        /// floor of a building, depending on the element type and the zone's Building.
        /// </summary>
        public ICommand DuplicateCommand
        {
            get
            {
                return Cmd.Create<object>(element =>
                {
                    if (m_IsDisposed || element == null)
                    {
                        return;
                    }

                    MapPanelType mode = m_Parent.MapPanelType;
                    if (mode == MapPanelType.AlignLevels || mode == MapPanelType.FloorCutouts)
                    {
                        return;
                    }

                    List<ZoneExplorerElementViewModel> multiSelected;

                    switch (element)
                    {
                        // An element with no model object, such as the ungrouped group, matches no
                        // case and nothing is duplicated.
                        case BuildingExplorerElementViewModel building when building.Prototype != null:
                            DuplicateBuilding(building.Prototype);
                            break;
                        case ZoneExplorerElementViewModel zone:

                            if (zone.Prototype.Building == null) //single zone, not in building
                            {
                                // When the clicked ungrouped zone is part of a multi-selection,
                                // every multi-highlighted ungrouped zone is duplicated instead of
                                // the clicked one alone.
                                if (zone.IsMultiHighlighted)
                                {
                                    // The selection is copied to a list first, because adding
                                    // duplicates can add elements to the same group's Items while
                                    // the loop runs.
                                    multiSelected = FreeZonesGroup.Items.Where(z => z.IsMultiHighlighted).ToList();

                                    foreach (ZoneExplorerElementViewModel z in multiSelected)
                                    {
                                        DuplicateZone(z.Prototype);
                                    }
                                }
                                else
                                {
                                    DuplicateZone(zone.Prototype);
                                }
                                // Clears the multi-selection after any ungrouped duplication,
                                // including a single one.
                                RemoveMultiHighlight();
                            }
                            else //for floors in buildings
                            {
                                DuplicateFloor(zone.Prototype);
                            }
                            break;
                        case FloorOverlapExplorerElementViewModel floorOverlapExplorerElement:
                            DuplicateFloor(floorOverlapExplorerElement.Prototype);
                            break;
                    }

                }, element =>
                {
                    if (m_IsDisposed || element == null)
                    {
                        return false;
                    }

                    MapPanelType mode = m_Parent.MapPanelType;
                    return (mode != MapPanelType.AlignLevels && mode != MapPanelType.FloorCutouts);
                });
            }
        }
        
        /// <summary>
        /// Deletes a building with its floors, a floor overlap, a single zone or the multi-selected
        /// ungrouped zones, each after a confirmation prompt; each path keeps at least one zone in
        /// the project.
        /// </summary>
        public ICommand RemoveCommand
        {
            get
            {
                return Cmd.Create<object>(element =>
                {
                    if (m_IsDisposed)
                    {
                        return;
                    }

                    List<ZoneExplorerElementViewModel> multiSelected;

                    switch (element)
                    {
                        // The building case only matches when the project has no zones or the
                        // building has fewer floors than the project has zones, so deleting it
                        // leaves a zone behind. For example, with 3 zones and a building of 3
                        // floors, nothing matches and no prompt is shown.
                        case BuildingExplorerElementViewModel building when building.Prototype != null && (m_Parent.Prototype.Zones.Count == 0 || building.Prototype.Floors.Count < m_Parent.Prototype.Zones.Count) && App.Navigator.Alert(DgBox.GetDeleteBuildingPromptViewModel(building.Prototype.Name)) == DgBoxButtonResult.Default:
                            // The floors are copied to a list before removal so that removing from
                            // Zones cannot disturb the enumeration; the building itself is removed
                            // afterwards.
                            foreach (ZoneBase zone in building.Prototype.Floors.Where(o => m_Parent.Prototype.Zones.Contains(o)).ToList())
                            {
                                m_Parent.Prototype.Zones.Remove(zone);
                            }

                            m_Parent.Prototype.Buildings.Remove(building.Prototype);
                            break;
                        case FloorOverlapExplorerElementViewModel floorOverlapExplorerElement:
                            if (App.Navigator.Alert(DgBox.GetDeleteFloorPromptViewModel(floorOverlapExplorerElement.NameViewModel.Name)) == DgBoxButtonResult.Default)
                            {
                                m_Parent.Prototype.Zones.Remove(floorOverlapExplorerElement.Prototype);
                            }
                            break;
                        case ZoneExplorerElementViewModel zone:

                            // The selection is the multi-highlighted ungrouped zones plus the
                            // single highlighted zone; with 4 zones and all 4 selected, nothing
                            // happens and no prompt is shown.
                            if (zone.IsMultiHightlightedInGroup)
                            {
                                multiSelected = GetFreeZonesMultiSelectedItems();

                                if (multiSelected.Count < m_Parent.Prototype.Zones.Count)
                                {
                                    List<string> namesOfSelected = multiSelected.Select(z => z.NameViewModel.Name).ToList();

                                    if (App.Navigator.Alert(DgBox.GetDeleteZonesPromptViewModel(namesOfSelected)) == DgBoxButtonResult.Default)
                                    {
                                        foreach (ZoneExplorerElementViewModel z in multiSelected)
                                        {
                                            m_Parent.Prototype.Zones.Remove(z.Prototype);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (App.Navigator.Alert(DgBox.GetDeleteZonePromptViewModel(zone.Prototype.Name)) == DgBoxButtonResult.Default)
                                {
                                    m_Parent.Prototype.Zones.Remove(zone.Prototype);
                                }
                            }

                            break;
                    }
                    
                }, element =>
                {
                    if (!m_IsDisposed)
                    {
                        MapPanelType mode = m_Parent.MapPanelType;
                        if (mode != MapPanelType.AlignLevels && mode != MapPanelType.FloorCutouts)
                        {
                            switch (element)
                            {
                                case ZoneExplorerElementViewModel zone:
                                    // A zone can be removed only if the project has more than one
                                    // zone and, for a multi-selection, the selection is smaller
                                    // than the whole zone list; the building rule repeats the
                                    // guard used in the execute body.
                                    return 1 < m_Parent.Prototype.Zones.Count && (!zone.IsMultiHightlightedInGroup || GetFreeZonesMultiSelectedItems().Count < m_Parent.Prototype.Zones.Count);
                                case BuildingExplorerElementViewModel building:
                                    return building.Prototype != null && (m_Parent.Prototype.Zones.Count == 0 || building.Prototype.Floors.Count < m_Parent.Prototype.Zones.Count);
                                case FloorOverlapExplorerElementViewModel _:
                                    return 1 < m_Parent.Prototype.Zones.Count;
                            }
                        }
                    }
                    return false;
                });
            }
        }

        
        /// <summary>
        /// Dissolves a building: after confirmation its zone elements move into the ungrouped
        /// group, the building is removed from the model and the zone it had selected is
        /// highlighted again.
        /// </summary>
        public ICommand SeparateCommand
        {
            get
            {
                return Cmd.Create<BuildingExplorerElementViewModel>(element =>
                {
                    if (m_IsDisposed)
                    {
                        return;
                    }
    
                    // A missing element, a missing model object and a building with zero floors
                    // are all treated as having no floors and rejected.
                    if ((element?.Prototype?.Floors.Count ?? 0) <= 0)
                    {
                        return;
                    }
    
                    if (m_Parent.MapPanelType == MapPanelType.AlignLevels || m_Parent.MapPanelType == MapPanelType.FloorCutouts)
                    {
                        return;
                    }
    
                    if (App.Navigator.Alert(DgBox.GetBuildingSeparateAlertViewModel()) != DgBoxButtonResult.Default)
                    {
                        return;
                    }
                    element.Prototype.ClearAllHeatmapValues();
                    // The zone to re-highlight is chosen before the elements move: the building's
                    // current zone, or its first floor if none is current.
                    ZoneBase zone = element.CurrentElement != null ? element.CurrentElement.Prototype : element.Prototype.Floors.FirstOrDefault();
                    
                
                    BuildingExplorerElementViewModel ungroupedElements = m_RootElement.Items.SingleOrDefault(o => o.IsUngrouped);
                
                    foreach (ZoneExplorerElementViewModel zoneElement in element.Items)
                    {
                        // Each zone element is appended to the end of the ungrouped group in the
                        // building's order.
                        ungroupedElements.Items.Add(zoneElement);
                    }
                
                    // Removing the building raises Buildings.Changed, which is where
                    // Buildings_Changed drops the building element from the tree.
                    m_Parent.Prototype.Buildings.Remove(element.Prototype);
                
                    if (TryGetZoneExplorerElementViewModel(zone, out ZoneExplorerElementViewModel zoneElement1))
                    {
                        HighlightedElement = zoneElement1;
                    }
                
                    // If the map is still in one of these modes, for example because highlighting
                    // was refused, a switch to Snapshot is requested and the heatmap update is
                    // skipped.
                    if (m_Parent.MapPanelType == MapPanelType.AlignLevels || m_Parent.MapPanelType == MapPanelType.FloorCutouts)
                    {
                        m_Parent.TryChangeMapPanelType(MapPanelType.Snapshot, false);
                        return;
                    }
                    m_Parent.UpdateHeatmap();
                }, element =>
                {
                    if (!m_IsDisposed)
                    {
                        if ((element?.Prototype?.Floors.Count ?? 0) > 0)
                        {
                            MapPanelType mode = m_Parent.MapPanelType;
                            return (mode == MapPanelType.AlignLevels || mode == MapPanelType.FloorCutouts)==false;
                        }
                    }
                    return false;
                });
            }
        }

        /// <summary>
        /// Enters FloorCutouts mode; it is disabled while already in FloorCutouts or in
        /// AlignLevels.
        /// </summary>
        public ICommand FloorCutoutsCommand
        {
            get {
                return Cmd.Create(
                    () =>
                    {
                        if (m_IsDisposed)
                        {
                            return;
                        }

                        var mode = m_Parent.MapPanelType;
                        if (mode != MapPanelType.FloorCutouts && mode != MapPanelType.AlignLevels )
                        {
                            m_Parent.TryChangeMapPanelType(MapPanelType.FloorCutouts, false);
                        }
                    },
                    () =>
                    {
                        if (!m_IsDisposed)
                        {
                            MapPanelType mode = m_Parent.MapPanelType;
                            return mode != MapPanelType.FloorCutouts && mode != MapPanelType.AlignLevels;
                        }
                        return false;
                    }
                );
            }
        }
        
        /// <summary>
        /// Builds the tree from the project's current buildings and zones, then highlights the
        /// current zone, and only then subscribes to changes; throws ParameterException for a null
        /// parent.
        /// </summary>
        public BuildingAndZoneListViewModel(ProjectViewModel parent)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            this.m_IsDisposed = false;
            this.m_Parent = parent;
            this.m_HighlightedElement = null;
            // Starts true so that ZoneCurrent changes made elsewhere are mirrored into the
            // highlight.
            this.m_IsUpdatingHighlightedElement = true;

            List<BuildingExplorerElementViewModel> buildingElements = new List<BuildingExplorerElementViewModel>();
            List<ZoneExplorerElementViewModel> zoneElements = new List<ZoneExplorerElementViewModel>();
            foreach (Building building in this.m_Parent.Prototype.Buildings)
            {
                buildingElements.Add(new BuildingExplorerElementViewModel(this, building));
            }
            foreach (Zone zone in this.m_Parent.Prototype.Zones)
            {
                if (zone.Building == null)
                {
                    zoneElements.Add(new ZoneExplorerElementViewModel(this, zone));
                }
            }

            // The ungrouped group is created last, labelled with the other-areas text, so it ends
            // up as the final root item.
            buildingElements.Add(new BuildingExplorerElementViewModel(this, DocText.Text_OtherAreas, zoneElements));
            this.m_RootElement = new RootExplorerElementViewModel(buildingElements);

            ZoneExplorerElementViewModel currentElement;
            // Highlighting happens before the event subscriptions, so the ZoneCurrent write it
            // performs is not seen by Project_PropertyChanged.
            if (TryGetZoneExplorerElementViewModel(m_Parent.Prototype.ZoneCurrent, out currentElement))
            {
                HighlightedElement = currentElement;
            }

            this.m_Parent.Prototype.PropertyChanged += this.Project_PropertyChanged;
            this.m_Parent.Prototype.Buildings.Changed += this.Buildings_Changed;
            this.m_Parent.Prototype.Zones.Changed += this.Zones_Changed;
            this.m_RootElement.Items.CollectionChanged += this.Items_CollectionChanged;
            // Single throws unless exactly one ungrouped group exists; the constructor has just
            // added one.
            m_RootElement.Items.Single(o => o.IsUngrouped).Items.CollectionChanged += UngroupedZoneItems_CollectionChanged;
        }
        
        /// <summary>
        /// Safe to call more than once; later calls return at once. Handlers are detached before
        /// the root is disposed, and the flag is set last.
        /// </summary>
        public void Dispose()
        {
            if (this.m_IsDisposed)
            {
                return;
            }

            // SingleOrDefault tolerates a missing ungrouped group here, but still throws if there
            // are several.
            BuildingExplorerElementViewModel ungroupedElement = m_RootElement.Items.SingleOrDefault(o => o.IsUngrouped);
            if (ungroupedElement != null)
            {
                ungroupedElement.Items.CollectionChanged -= UngroupedZoneItems_CollectionChanged;
            }

            this.m_RootElement.Items.CollectionChanged -= this.Items_CollectionChanged;
            this.m_Parent.Prototype.Zones.Changed -= this.Zones_Changed;
            this.m_Parent.Prototype.Buildings.Changed -= this.Buildings_Changed;
            this.m_Parent.Prototype.PropertyChanged -= this.Project_PropertyChanged;
            this.m_RootElement.Dispose();
            this.m_IsDisposed = true;
        }

        /// <summary>
        /// Returns a read-only copy of the ungrouped group's zone elements, or an empty collection
        /// when there is no ungrouped group; later changes to the tree do not affect it.
        /// </summary>
        public ReadOnlyCollection<ZoneExplorerElementViewModel> GetUngroupedZoneElements()
        {
            BuildingExplorerElementViewModel ungroupedElements = this.m_RootElement.Items.SingleOrDefault(o => o.IsUngrouped);
            ReadOnlyCollection<ZoneExplorerElementViewModel> elements;
            if (ungroupedElements == null)
            {
                elements = new ReadOnlyCollection<ZoneExplorerElementViewModel>(Array.Empty<ZoneExplorerElementViewModel>());
            }
            else
            {
                elements = new ReadOnlyCollection<ZoneExplorerElementViewModel>(ungroupedElements.Items.ToList());
            }
            return elements;
        }

        /// <summary>
        /// With the default false, clears the multi-highlight of every ungrouped zone; with true,
        /// each zone's multi flag copies its single highlight, so only the highlighted zone stays
        /// selected.
        /// </summary>
        public void RemoveMultiHighlight(Boolean setSingleHighlight = false)
        {
            if (FreeZonesGroup != null)
            {
                foreach (ZoneExplorerElementViewModel zone in FreeZonesGroup.Items)
                {
                    zone.IsMultiHighlighted = setSingleHighlight ? zone.IsHighlighted : false;
                }
            }            
        }

        /// <summary>
        /// Collects the multi-highlighted ungrouped zones and adds the single highlighted zone when
        /// it is highlighted and not already included. For example, with A and B multi-highlighted
        /// and C highlighted, the result is A, B, C; with no ungrouped group it is empty.
        /// </summary>
        private List<ZoneExplorerElementViewModel> GetFreeZonesMultiSelectedItems()
        {
            List<ZoneExplorerElementViewModel> multiSelected = new List<ZoneExplorerElementViewModel>();
            if (FreeZonesGroup != null)
            {
                multiSelected = FreeZonesGroup.Items.Where(z => z.IsMultiHighlighted).ToList();

                if (m_HighlightedElement is ZoneExplorerElementViewModel singleSelected && singleSelected.IsHighlighted && !multiSelected.Contains(singleSelected))
                {
                    multiSelected.Add(singleSelected);
                }
            }
            return multiSelected;
        }

        /// <summary>
        /// Clears the multi-selection and, if nothing is highlighted, highlights the element of the
        /// project's current zone, when one is found.
        /// </summary>
        private void RestoreHighlightedElementIfNeeded()
        {
            RemoveMultiHighlight();

            if (m_HighlightedElement == null && TryGetZoneExplorerElementViewModel(m_Parent.Prototype.ZoneCurrent, out ZoneExplorerElementViewModel newZoneElement))
            {
                HighlightedElement = newZoneElement;
            }
        }

        /// <summary>
        /// Only acts once no ungrouped zone is multi-highlighted any more.
        /// </summary>
        public void RestoreHighlightedElementAfterMultiSelect()
        {
            if (FreeZonesGroup != null && FreeZonesGroup.MultiHighlightedCount == 0)
            {
                RestoreHighlightedElementIfNeeded();
            }
        }

        /// <summary>
        /// Searches only the ungrouped group and returns the removed element, or null when the zone
        /// is not there.
        /// </summary>
        private ZoneExplorerElementViewModel RemoveZoneExplorerElement(ZoneBase zone)
        {
            BuildingExplorerElementViewModel buildingsElement = m_RootElement.Items.SingleOrDefault(o => o.IsUngrouped);
            ZoneExplorerElementViewModel zoneElement = buildingsElement.Items.FirstOrDefault(o => o.Prototype == zone);
            if (zoneElement != null)
            {
                buildingsElement.Items.Remove(zoneElement);
            }
            return zoneElement;
        }

        /// <summary>
        /// Returns the existing element for the zone if the ungrouped group already has one, so the
        /// same zone is never listed twice; Single throws unless exactly one ungrouped group
        /// exists.
        /// </summary>
        private ZoneExplorerElementViewModel AddZoneExplorerElement(Zone zone)
        {
            BuildingExplorerElementViewModel buildingsElement = m_RootElement.Items.Single(o => o.IsUngrouped);
            ZoneExplorerElementViewModel zoneElement = buildingsElement.Items.FirstOrDefault(o => o.Prototype == zone);
            if (zoneElement == null)
            {
                zoneElement = new ZoneExplorerElementViewModel(this, zone);
                buildingsElement.Items.Add(zoneElement);
            }
            return zoneElement;
        }

        /// <summary>
        /// The feature check is given the zone count after the copy is added, for example 5
        /// existing zones gives 6; the copy gets the duplication postfix and is added to the
        /// prototype's own project.
        /// </summary>
        private void DuplicateZone(Zone prototype)
        {
            if (App.Features.ZoneCreation(true, AppearanceType.Planning, prototype.Parent.IsSample, prototype.Parent.Zones.Count + 1))
            {
                // No tree element is created here; Zones_Changed adds one when the subscribed
                // Zones list reports the addition.
                ZoneBase zone = prototype.Parent.CreateZone(prototype, DocHelper.GetDuplicationPostfix());
                zone.MarkAsCompleted();
                prototype.Parent.Zones.Add(zone);
            }
        }

        /// <summary>
        /// The feature check counts every zone that would exist after the copy, for example 5 zones
        /// plus a building with 3 floors gives 8.
        /// </summary>
        private void DuplicateBuilding(Building prototype)
        {
            if (App.Features.ZoneCreation(true, AppearanceType.Planning, prototype.Parent.IsSample, prototype.Parent.Zones.Count + prototype.Floors.Count))
            {
                Building building = new Building(m_Parent.Prototype, prototype, DocHelper.GetDuplicationPostfix());
                foreach (Zone floor in prototype.Floors)
                {
                    ZoneBase zone = prototype.Parent.CreateZone(floor, DocHelper.GetDuplicationPostfix());
                    // Each copied floor is assigned to the new building before it is added to
                    // Zones, so Zones_Changed sees a non-null Building and does not place it in
                    // the ungrouped group.
                    zone.Building = building;
                    zone.MarkAsCompleted();
                    prototype.Parent.Zones.Add(zone);
                }
                // The building is added after its floors, so when Buildings_Changed builds its
                // element the floors already point to it.
                m_Parent.Prototype.Buildings.Add(building);
            }
        }

        private void DuplicateFloor(ZoneBase prototype)
        {
            if (App.Features.ZoneCreation(true, AppearanceType.Planning, prototype.Parent.IsSample, prototype.Parent.Zones.Count + 1))
            {
                ZoneBase zone = prototype.Parent.CreateZone(prototype, DocHelper.GetDuplicationPostfix());
                // The copy is numbered one above the building's highest floor, for example a
                // highest floor of 3 gives 4; the prototype must belong to a building.
                zone.Floor = prototype.Building.GetMaxFloorNumber() + 1;
                zone.MarkAsCompleted();
                prototype.Parent.Zones.Add(zone);
            }
        }
        
        /// <summary>
        /// Moves a building floor's element to the index Count - Floor - indexChange; for example,
        /// with 4 elements, Floor 2 and indexChange 1 the target index is 1. Zones with no building
        /// are ignored, and calling it after Dispose throws ObjectDisposedException.
        /// </summary>
        public void ChangeFloor(Zone zone, int indexChange)
        {
            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            if (zone.Building != null && this.TryGetBuildingExplorerElementViewModel(zone, out BuildingExplorerElementViewModel building, out ZoneExplorerElementViewModel currentZoneElement) && building.Prototype != null)
            {
                building.Items.Move(building.Items.IndexOf(currentZoneElement), building.Items.Count - zone.Floor - indexChange);
            }
        }
        
        /// <summary>
        /// Moves a zone element to the top of the first building whose name matches, removing it
        /// from whichever group held it, then highlights it and marks the project changed; an
        /// unknown name does nothing.
        /// </summary>
        public void MoveZoneToBuilding(ZoneExplorerElementViewModel zone, String buildingName)
        {
            BuildingExplorerElementViewModel targetBuildingElement = this.RootElement.Items.FirstOrDefault(o => o.Prototype != null && o.Prototype.Name == buildingName);
            if (targetBuildingElement != null)
            {
                BuildingExplorerElementViewModel current = this.m_RootElement.Items.FirstOrDefault(o => o.Items.Contains(zone));
                
                
                
                current?.Items.Remove(zone);
                targetBuildingElement.Items.Insert(0, zone);

                // The lookup finds the element just inserted, and the setter's same-element rule
                // then makes its new building current.
                if (TryGetZoneExplorerElementViewModel(zone.Prototype, out ZoneExplorerElementViewModel elementViewModel))
                {
                    HighlightedElement = elementViewModel;
                }

                m_Parent.Prototype.MarkAsChanged(DateTime.UtcNow);
            }
        }

        /// <summary>
        /// Asks for a new building's name and description, adds the building and moves the zone
        /// into it, then clears the multi-selection.
        /// </summary>
        public void CreateBuildingAndMoveZone(ZoneExplorerElementViewModel zone)
        {
            if (!m_IsDisposed)
            {
                NewProjectViewModel vm = new NewProjectViewModel(NewProjectDialogSubjectType.Building,
                    this.m_Parent.Prototype.Buildings
                        .Select(x => x.Name)
                        .ToList());

                if (App.Navigator.Dialog<NewProjectWindow>(vm))
                {
                    Building building = new Building(this.m_Parent.Prototype, vm.Name)
                    {
                        Description = vm.Description
                    };

                    // This must come before the move, since MoveZoneToBuilding finds its target by
                    // name among tree elements, and the building element is only created by
                    // Buildings_Changed.
                    this.m_Parent.Prototype.Buildings.Add(building);

                    MoveZoneToBuilding(zone, vm.Name);

                    RemoveMultiHighlight();
                }
            }
        }

        /// <summary>
        /// Like the single-zone version but moves every given zone; a null or empty sequence does
        /// nothing and shows no dialog.
        /// </summary>
        public void CreateBuildingAndMoveZones(IEnumerable<ZoneExplorerElementViewModel> zones)
        {
            if (!m_IsDisposed && zones != null && zones.Count() > 0)
            {
                NewProjectViewModel vm = new NewProjectViewModel(NewProjectDialogSubjectType.Building,
                    this.m_Parent.Prototype.Buildings
                        .Select(x => x.Name)
                        .ToList());

                if (App.Navigator.Dialog<NewProjectWindow>(vm))
                {
                    Building building = new Building(this.m_Parent.Prototype, vm.Name)
                    {
                        Description = vm.Description
                    };

                    this.m_Parent.Prototype.Buildings.Add(building);

                    foreach(ZoneExplorerElementViewModel z in zones)
                    {
                        // Each move inserts at index 0, so the zones end up in reverse order of
                        // the sequence and the last one moved is highlighted.
                        MoveZoneToBuilding(z, vm.Name);
                    }                   
                }
            }
        }

        /// <summary>
        /// Does nothing when the zone has no element in the tree.
        /// </summary>
        public void MoveZoneFromBuilding(Zone zone)
        {
            if (this.TryGetZoneExplorerElementViewModel(zone, out ZoneExplorerElementViewModel element))
            {
                MoveZoneFromBuilding(element);
            }
        }

        /// <summary>
        /// Removes the element from the first group that contains it and appends it to the end of
        /// the ungrouped group, then highlights it.
        /// </summary>
        public void MoveZoneFromBuilding(ZoneExplorerElementViewModel zone)
        {
            this.m_RootElement.Items.FirstOrDefault(o => o.Items.Contains(zone))?.Items.Remove(zone);
            this.m_RootElement.Items.Single(o => o.IsUngrouped).Items.Add(zone);

            if (this.TryGetZoneExplorerElementViewModel(zone.Prototype, out ZoneExplorerElementViewModel elementViewModel))
            {
                HighlightedElement = elementViewModel;
            }
        }
        
        /// <summary>
        /// Searches every group, the ungrouped one included, so a free zone yields the ungrouped
        /// group; on failure both outputs are null.
        /// </summary>
        public Boolean TryGetBuildingExplorerElementViewModel(Zone data, out BuildingExplorerElementViewModel building, out ZoneExplorerElementViewModel zone)
        {
            building = null;
            zone = null;
            foreach (BuildingExplorerElementViewModel element in this.m_RootElement.Items)
            {
                foreach (ZoneExplorerElementViewModel needZone in element.Items)
                {
                    if (needZone.Prototype == data)
                    {
                        building = element;
                        zone = needZone;
                        break;
                    }
                }
                if (building != null && zone != null)
                    break;
            }
            return building != null && zone != null;
        }

        /// <summary>
        /// Searches the zone elements of all groups and returns the first whose prototype is the
        /// given zone.
        /// </summary>
        private Boolean TryGetZoneExplorerElementViewModel(ZoneBase zone, out ZoneExplorerElementViewModel element)
        {
            element = this.m_RootElement.Items.SelectMany(o => o.Items).FirstOrDefault(o => o.Prototype == zone);
            return element != null;
        }
        
        /// <summary>
        /// Tells every zone element in every group, the ungrouped one included, to refresh its
        /// align-levels connection state; does nothing after Dispose.
        /// </summary>
        public void RefreshAlignLevelsConnectionState()
        {
            if (this.m_IsDisposed)
            {
                return;
            }

            foreach (BuildingExplorerElementViewModel buildingExplorerElement in this.m_RootElement.Items)
            {
                foreach (ZoneExplorerElementViewModel zoneExplorerElementViewModel in buildingExplorerElement.Items)
                {
                    zoneExplorerElementViewModel.RefreshAlignLevelsConnectionState();
                }
            }
        }

        /// <summary>
        /// Returns the first root item whose model object is the given building, comparing
        /// references.
        /// </summary>
        public Boolean TryGetBuildingExplorerElementViewModel(Building building, out BuildingExplorerElementViewModel element)
        {
            element = null;
            foreach (BuildingExplorerElementViewModel explorerElementViewModel in m_RootElement.Items)
            {
                if (explorerElementViewModel.Prototype == building)
                {
                    element = explorerElementViewModel;
                    break;
                }
            }
            return (element != null);
        }
        
        /// <summary>
        /// Reacts only to ZoneCurrent changes on the project, and only while the highlight setter
        /// is not the one making the change.
        /// </summary>
        private void Project_PropertyChanged(Object sender, NotifyingPropertyChangedEventArgs args)
        {
            if (sender is Project && args.PropertyName == "ZoneCurrent" && this.m_IsUpdatingHighlightedElement)
            {

                Boolean goTo=true;

                // A zone or floor overlap already showing the new current zone is left alone; for
                // a highlighted building the highlight moves only if the new current zone is one
                // of its floors; with no highlight it always moves.
                switch (this.m_HighlightedElement)
                {
                    case BuildingExplorerElementViewModel element1:
                        goTo = element1.Prototype.Floors.Any(o => o == this.m_Parent.Prototype.ZoneCurrent);
                        break;

                    case ZoneExplorerElementViewModel element2:
                        goTo = element2.Prototype != this.m_Parent.Prototype.ZoneCurrent;
                        break;

                    case FloorOverlapExplorerElementViewModel element3:
                        goTo = element3.Prototype != this.m_Parent.Prototype.ZoneCurrent;
                        break;

                    default:
                        goTo = true;
                        break;
                }

                if (goTo)
                {
                    if (this.TryGetZoneExplorerElementViewModel(this.m_Parent.Prototype.ZoneCurrent, out ZoneExplorerElementViewModel elementViewModel))
                    {
                        this.HighlightedElement = elementViewModel;
                    }
                }          
            }
        }

        /// <summary>
        /// Replace notifications are ignored; removed buildings lose their tree element and added
        /// ones get a new element if none exists yet.
        /// </summary>
        private void Buildings_Changed(Object sender, NotifyingCollectionChangedEventArgs<Int32, Building> args)
        {
            if (sender is NotifyingList<Building> && args.Type != NotifyingCollectionChangeType.Replace)
            {
                foreach (NotifyingElement<Int32, Building> oldElement in args.OldElements)
                {
                    Building building = (Building)oldElement;
                    if (this.TryGetBuildingExplorerElementViewModel(building, out BuildingExplorerElementViewModel element))
                    {
                        this.m_RootElement.Items.Remove(element);
                    }
                }
                foreach (NotifyingElement<Int32, Building> newElement in args.NewElements)
                {
                    Building addedBuilding = (Building)newElement;
                    if (!this.TryGetBuildingExplorerElementViewModel(addedBuilding, out BuildingExplorerElementViewModel addedBuildingElement))
                    {
                        addedBuildingElement = new BuildingExplorerElementViewModel(this, addedBuilding);
                        // New building elements go just before the last item so the ungrouped
                        // group stays last; for example, with items A, B and the ungrouped group,
                        // the new element is inserted at index 2.
                        this.m_RootElement.Items.Insert(this.m_RootElement.Items.Count - 1, addedBuildingElement);
                        // If the current zone belongs to the building just added, it is
                        // highlighted so the new building becomes the selected group.
                        if (this.m_Parent.Prototype.ZoneCurrent?.Building == addedBuilding && this.TryGetZoneExplorerElementViewModel(this.m_Parent.Prototype.ZoneCurrent, out ZoneExplorerElementViewModel currentZoneElement))
                        {
                            HighlightedElement = currentZoneElement;                           
                        }
                    }
                }

                this.RaisePropertyChangedEvent("BuildingNames");
                this.RaisePropertyChangedEvent("HasBuildings");
            }
        }

        private void NotifyAddLevelStateChanged()
        {
            foreach (BuildingExplorerElementViewModel buildingExplorerElement in this.m_RootElement.Items)
            {
                buildingExplorerElement.NotifyAddLevelStateChanged();
            }
        }

        /// <summary>
        /// Any change to the ungrouped group's items tells every group to re-evaluate its add-level
        /// state.
        /// </summary>
        private void UngroupedZoneItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            NotifyAddLevelStateChanged();
        }

        /// <summary>
        /// Only zones with no building are mirrored here, into the ungrouped group; Replace
        /// notifications are ignored.
        /// </summary>
        private void Zones_Changed(Object sender, NotifyingCollectionChangedEventArgs<Int32, ZoneBase> args)
        {
            if (sender is NotifyingList<ZoneBase> && args.Type != NotifyingCollectionChangeType.Replace)
            {
                Boolean doRestoreHighlight = false;

                foreach (NotifyingElement<Int32, ZoneBase> oldElement in args.OldElements)
                {
                    // The element is cast to ZoneBase and then to Zone, so a ZoneBase that is not
                    // a Zone throws InvalidCastException.
                    Zone zone = (Zone)(ZoneBase)oldElement;
                    if (zone.Building == null)
                    {
                        RemoveZoneExplorerElement(zone);
                        doRestoreHighlight = true;
                    }
                }
                foreach (NotifyingElement<Int32, ZoneBase> newElement in args.NewElements)
                {
                    Zone addedZone = (Zone)(ZoneBase)newElement;
                    if (addedZone.Building == null)
                    {
                        AddZoneExplorerElement(addedZone);
                        
                        // A newly added free zone that is already the project's current zone is
                        // highlighted at once.
                        if (m_Parent.Prototype.ZoneCurrent == addedZone && TryGetZoneExplorerElementViewModel(addedZone, out ZoneExplorerElementViewModel element))
                        {
                            HighlightedElement = element;
                        }
                    }
                }

                // The highlight is restored after both loops, so a current zone added in the same
                // change can be highlighted first and restoring then only clears the
                // multi-selection.
                if (doRestoreHighlight)
                {
                    RestoreHighlightedElementIfNeeded();
                }
            }
        }
        
        /// <summary>
        /// Only Move actions are mirrored: reordering building elements in the tree moves the
        /// building at the same indices in the model list, which assumes tree order matches model
        /// order.
        /// </summary>
        private void Items_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs args)
        {
            if (sender is ObservableCollection<BuildingExplorerElementViewModel> && args.Action == NotifyCollectionChangedAction.Move)
            {
                this.m_Parent.Prototype.Buildings.Move(args.OldStartingIndex, args.NewStartingIndex);
            }
        }
    }
}
