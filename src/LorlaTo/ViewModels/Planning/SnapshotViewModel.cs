/*
 * Builds and maintains the planning view model for one snapshot, which is one RouterViewModel with
 * map markers for each router on the snapshot. In the constructor, each router whose model the
 * parameters provider resolves has its bands brought in line with that model before it gets a view
 * model. After that, the Routers.Changed subscription keeps m_Routers in step with additions and
 * removals. The SelectedNetworkTreeElement setter turns network-tree selections into router and
 * access-point marker selection. Copy, paste and duplicate go through the application object
 * buffer and the snapshot history, and grid snapping moves router positions. The subscription is
 * removed again in Dispose, and most public mutators throw once the object is disposed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using BaseFramework.Controls;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Controls.Planning;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Heatmaps.Shapes;
using Point = LorlaTo.Core.Heatmaps.Shapes.Point;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;
using LorlaTo.Controls;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// Defines the <see cref="SnapshotViewModel" />.
    /// </summary>
    public class SnapshotViewModel : SnapshotBaseViewModel
    {
        /// <summary>
        /// Set only by Dispose; the commands, the copy and paste methods and the snapping method
        /// check it before touching the prototype or the parent chain.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Holds one view model per router on the snapshot. It has none for routers whose model
        /// could not be resolved in the constructor, because the Add handler does no model lookup.
        /// Lookups throughout this class match by router reference through Data.
        /// </summary>
        private readonly ObservableCollection<RouterViewModel> m_Routers;
        private readonly MapViewBundle m_Bundle;

        private TreeElementViewModel m_SelectedNetworkTreeElement;
        private readonly PredictiveAccessPointListViewModel m_RouterListViewModel;

        /// <summary>
        /// Created empty in the constructor and exposed through RouterAccessPointSelectedIndices;
        /// nothing in this class reads or writes its entries.
        /// </summary>
        private readonly Dictionary<int, int> m_RouterAccessPointSelectedIndices;

        // Association
        public new ZoneViewModel Parent
        {
            // The as cast yields null instead of throwing when the base parent is another type;
            // the code below reaches the parent's own parent through Parent.Parent for panel and
            // heatmap state.
            get
            {
                return base.Parent as ZoneViewModel;
            }
        }

        public new Snapshot Prototype
        {
            // Narrowed with an as cast like Parent, so this is null if the base prototype is not a
            // Snapshot.
            get
            {
                return base.Prototype as Snapshot;
            }
        }

        public override AppearanceType AppearanceTypeCurrent
        {
            // Always Planning; EditCommand passes it to the feature check.
            get
            {
                return AppearanceType.Planning;
            }
        }

        public override ICommand EditCommand
        {
            get
            {
                // A new command object is built on every read. It can run only while the parent's
                // parent shows the heatmap panel. Running it switches to the snapshot panel only
                // when the SnapshotEdit feature check returns true for the planning appearance and
                // the IsSample flag of the prototype's parent's parent.
                return Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed && App.Features.SnapshotEdit(true, AppearanceTypeCurrent, Prototype.Parent.Parent.IsSample))
                        {
                            Parent.Parent.TryChangeMapPanelType(MapPanelType.Snapshot);
                        }
                    },
                    () => !m_IsDisposed && Parent.Parent.MapPanelType == MapPanelType.Heatmap);
            }
        }

        public override ICommand OpenDetailsCommand
        {
            get
            {
                // Opens a modal details window for this snapshot and the prototype's parent's
                // parent; like EditCommand, a fresh command is created on each property read.
                return Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed)
                        {
                            App.Navigator.Dialog<DetailsWindow>(new DetailsViewModel(AppearanceType.Planning, Prototype.Parent.Parent, Prototype));
                        }
                    },
                    () => !m_IsDisposed);
            }
        }

        public ObservableCollection<RouterViewModel> Routers
        {
            get
            {
                return m_Routers;
            }
        }

        public PredictiveAccessPointListViewModel RouterListViewModel
        {
            get
            {
                return m_RouterListViewModel;
            }
        }

        public RouterViewModel SelectedRouter
        {
            get
            {
                // Matching is by router reference against the highlighted router. The result is null when
                // nothing is highlighted or the router is not on this snapshot.
                return m_Routers.FirstOrDefault(r => r.Data == m_RouterListViewModel.HighlightedRouter);
            }
        }

        public bool IsAnyCreatedRouters
        {
            get
            {
                // Counts view models, not prototype routers, so a router skipped for an unknown
                // model does not count. UpdateIcon chooses between the empty and non-empty icon
                // from this value.
                return 0 < m_Routers.Count;
            }
        }

        public MapViewBundle Bundle
        {
            get
            {
                return m_Bundle;
            }
        }

        public Dictionary<int, int> RouterAccessPointSelectedIndices
        {
            get
            {
                return m_RouterAccessPointSelectedIndices;
            }
        }

        public TreeElementViewModel SelectedNetworkTreeElement
        {
            get
            {
                return m_SelectedNetworkTreeElement;
            }

            set
            {
                RouterViewModel selectedNetworkRouter = null;
                // Assigning the element that is already selected does nothing, so no marker or
                // band state is touched.
                if (m_SelectedNetworkTreeElement != value)
                {
                    AccessPointMarkerType type = AppSettings.Default.AccessPointMarkerTypeCurrent;
                    // Gives the router behind the new element for a group or for a single
                    // access-point element; for a level, null or any other type it is null.
                    Router newGroupRouterPrototype = (value as PredictiveAccessPointGroupViewModel)?.RouterPrototype ?? (value as PredictiveAccessPointGroupElementViewModel)?.Prototype.Parent;

                    // Unselect phase for the old element. A level element never selected a router,
                    // so it is skipped.
                    if (!(m_SelectedNetworkTreeElement is PredictiveAccessPointLevelViewModel))
                    {
                        // A group only selected its router when grouping by device. The router is
                        // not unselected if the new element belongs to the same router, for
                        // example when moving from a device group to one of its access points.
                        if (m_SelectedNetworkTreeElement is PredictiveAccessPointGroupViewModel group && newGroupRouterPrototype != group.RouterPrototype && m_RouterListViewModel.AccessPointGroupingTypeCurrent == AccessPointGroupingType.ByDevice)
                        {
                            HandleRouterUnselect(group.RouterPrototype);
                        }

                        // A single access-point element unselects its router regardless of the
                        // grouping type, again unless the new element is on the same router.
                        if (m_SelectedNetworkTreeElement is PredictiveAccessPointGroupElementViewModel element && newGroupRouterPrototype != element.Prototype.Parent)
                        {
                            HandleRouterUnselect(element.Prototype.Parent);
                        }
                    }

                    // Stored between the two phases, so the old router is unselected before the
                    // new one is selected and a shared router is never unselected and reselected.
                    m_SelectedNetworkTreeElement = value;

                    if (!(value is PredictiveAccessPointLevelViewModel))
                    {
                        // A device group selects the whole router. BandCurrent is cleared and
                        // every checked band marker is set selected by passing true.
                        if (value is PredictiveAccessPointGroupViewModel group1 && m_RouterListViewModel.AccessPointGroupingTypeCurrent == AccessPointGroupingType.ByDevice)
                        {
                            selectedNetworkRouter = m_Routers.FirstOrDefault(r => r.Data == group1.RouterPrototype);
                            if (selectedNetworkRouter != null)
                            {
                                selectedNetworkRouter.MapViewElement.IsSelected = true;
                                selectedNetworkRouter.Data.BandCurrent = null;
                                UpdateAccessPointMarkers(selectedNetworkRouter, true);
                            }
                            else
                            {
                                // With no view model here, the router's band is still cleared and
                                // its marker is updated through the zone's markers element with
                                // false.
                                group1.RouterPrototype.BandCurrent = null;
                                Parent.MapViewPlanningElement.MarkersElement.UpdateMarkerForOtherFloorByRouter(group1.RouterPrototype, false);
                            }
                        }

                        // An access-point element makes its band the router's BandCurrent before
                        // the markers are updated. Passing no flag then selects only the marker of
                        // that band.
                        if (value is PredictiveAccessPointGroupElementViewModel element1)
                        {
                            selectedNetworkRouter = m_Routers.FirstOrDefault(r => r.Data == element1.Prototype.Parent);
                            element1.Prototype.Parent.BandCurrent = element1.Prototype;
                            if (selectedNetworkRouter != null)
                            {
                                selectedNetworkRouter.MapViewElement.IsSelected = true;
                                UpdateAccessPointMarkers(selectedNetworkRouter);
                            }
                            else
                            {
                                Parent.MapViewPlanningElement.MarkersElement.UpdateMarkerForOtherFloorByRouter(element1.Prototype.Parent, false);
                            }
                        }
                    }

                    // Runs on every real change, so leaving the network tree or choosing a level
                    // clears the selected router marker.
                    Parent.SetSelectedRouterMarker(selectedNetworkRouter?.MapViewElement);
                    Parent.Parent.UpdateAfterSelectedRouterChange();
                }
            }
        }

        public SnapshotViewModel(ZoneViewModel parent, Snapshot prototype) : base(parent, prototype)
        {
            m_IsDisposed = false;

            m_Routers = new ObservableCollection<RouterViewModel>();
            // The bundle is built from the prototype's parent's map and the zoom selector's
            // navigator.
            m_Bundle = new MapViewBundle(Prototype.Parent.Map, this.ZoomSelectorViewModel.Navigator);
            m_RouterAccessPointSelectedIndices = new Dictionary<int, int>();

            double scale = Prototype.Parent.MapScale;
            // A router whose model lookup fails is left untouched in the prototype and gets no
            // view model or marker.
            foreach (Router routerPrototype in Prototype.Routers)
            {
                if (App.ParametersProvider.TryGetRouterModel(routerPrototype.Model, out RouterModel model))
                {
                    // Enumerable.Reverse copies the bands into a buffer first, so removing from
                    // routerPrototype.Bands inside this loop does not break the enumeration.
                    foreach (RouterBand band in Enumerable.Reverse(routerPrototype.Bands))
                    {
                        // Removes bands of types the model lacks. For models whose Id is not 1 it
                        // also removes duplicates of a type, and because the count is re-read
                        // after each removal, the earliest band of each type survives. Example:
                        // bands A and B of one type plus C of another: C has count 1 and stays, B
                        // sees count 2 and is removed, then A sees count 1 and stays.
                        if (!model.Bands.ContainsKey(band.Type) || model.Id != 1 && 1 < routerPrototype.Bands.Count(o => o.Type == band.Type))
                        {
                            routerPrototype.Bands.Remove(band);
                        }
                    }

                    // Fills in every band type the model offers. Existing bands of that type are
                    // updated. A missing type gets a new band for models other than Id 1, and
                    // model Id 1 gets none.
                    foreach (RouterModelBand modelBand in model.Bands.Values)
                    {
                        IEnumerable<RouterBand> bands;
                        if (routerPrototype.Bands.Any(b => b.Type == modelBand.Type))
                        {
                            bands = routerPrototype.Bands.Where(b => b.Type == modelBand.Type);
                        }
                        else if (model.Id != 1)
                        {
                            RouterBand newBand = new RouterBand(routerPrototype, modelBand.Type);
                            newBand.DefaultSsid = newBand.Ssid;
                            // A band added here starts unchecked, so the marker loop below creates
                            // no access-point element for it.
                            newBand.IsChecked = false;
                            routerPrototype.Bands.Add(newBand);
                            bands = new List<RouterBand> { newBand };
                        }
                        else
                        {
                            bands = new List<RouterBand>();
                        }

                        foreach (RouterBand band in bands)
                        {
                            // Vendor and model names are overwritten from the resolved model on
                            // every load.
                            band.Vendor = model.Parent.Name;
                            band.Model = model.Name;
                            // A band still holding Mac.Default gets a BSSID derived from the
                            // vendor's base BSSID.
                            if (band.Bssid == Mac.Default)
                            {
                                band.Bssid = band.GetDefaultBssid(model.Parent.Bssid);
                            }

                            // DefaultSsid is always recomputed as the model name, a comma and the
                            // formatted band type; Ssid takes that value only when it is null or
                            // empty.
                            band.DefaultSsid = GetDefaultSSID(model.Name, band.Type);
                            if (string.IsNullOrEmpty(band.Ssid))
                            {
                                band.Ssid = band.DefaultSsid;
                            }

                            // A transmit power of exactly -1 means no value was set, and the
                            // model's power is used instead.
                            if (band.TransmitPower == -1d)
                            {
                                band.TransmitPower = model.Power;
                            }
                        }
                    }
                    MapViewRouterElement element = new MapViewRouterElement(routerPrototype) { Name = routerPrototype.Alias };
                    RouterViewModel router = new RouterViewModel(this, routerPrototype, element);
                    element.RouterMarker = Painter.GetRouterMarkerIcon(routerPrototype.IsChecked);
                    AccessPointMarkerType type = AppSettings.Default.AccessPointMarkerTypeCurrent;
                    // Markers are created only for checked bands, each holding an icon pair that
                    // differs only in the last flag of GetAccessPointMarkerIcon.
                    foreach (RouterBandViewModel b in router.Bands)
                    {
                        if (b.Data.IsChecked)
                        {
                            MapViewAccessPointElement.IconSet icon = new MapViewAccessPointElement.IconSet(BasePainter.GetAccessPointMarkerIcon(type, b.Data.Type, false), BasePainter.GetAccessPointMarkerIcon(type, b.Data.Type, true));
                            MapViewAccessPointElement accessPointElement = new MapViewAccessPointElement(b.Data.Id, icon, element) { Name = b.Data.Ssid };
                            element.AccessPointElements.Elements.Add(accessPointElement);
                        }
                    }

                    m_Routers.Add(router);
                }
            }

            // Subscribed only after the initial build, so routers already present are never passed
            // through Routers_Changed.
            Prototype.Routers.Changed += Routers_Changed;
            UpdateIcon();

            // Created last, after m_Routers is filled, and given this instance; SelectedRouter and
            // SelectRouterAndBand need it, so they must not run before construction ends.
            m_RouterListViewModel = new PredictiveAccessPointListViewModel(this);
        }

        public override void Dispose()
        {
            // The router teardown runs at most once, while base.Dispose is called on every call.
            if (!m_IsDisposed)
            {
                // Unsubscribed before the view models are disposed so that no Add or Remove can
                // rebuild m_Routers during teardown.
                Prototype.Routers.Changed -= Routers_Changed;
                foreach (RouterViewModel router in m_Routers)
                {
                    router.Dispose();
                }

                m_Routers.Clear();
                m_RouterListViewModel.Dispose();

                m_IsDisposed = true;
            }

            base.Dispose();
        }

        // Helpers
        private void UpdateIcon()
        {
            // The icon is looked up by resource key in the application's resources and is null if
            // the key is missing.
            Icon = (Icon)System.Windows.Application.Current.TryFindResource(IsAnyCreatedRouters ? "Icon_SnapshotPlanning" : "Icon_SnapshotEmptyPlanning");
        }

        /// <summary>
        /// Undoes what the group and element branches of the SelectedNetworkTreeElement setter did
        /// for one router. It clears BandCurrent and marks the router's markers unselected, or
        /// updates the marker through the zone's markers element with true when there is no local
        /// view model.
        /// </summary>
        private void HandleRouterUnselect(Router routerPrototype)
        {
            AccessPointMarkerType type = AppSettings.Default.AccessPointMarkerTypeCurrent;
            RouterViewModel selectedNetworkRouter = m_Routers.FirstOrDefault(r => r.Data == routerPrototype);

            if (selectedNetworkRouter != null)
            {
                selectedNetworkRouter.MapViewElement.IsSelected = false;
                selectedNetworkRouter.Data.BandCurrent = null;
                UpdateAccessPointMarkers(selectedNetworkRouter, false);
            }
            else
            {
                routerPrototype.BandCurrent = null;
                Parent.MapViewPlanningElement.MarkersElement.UpdateMarkerForOtherFloorByRouter(routerPrototype, true);
            }
        }

        /// <summary>
        /// With a flag, every checked band's marker gets that flag. Without one, only the marker of
        /// BandCurrent is selected. Example: checked bands A and B with BandCurrent B and no flag
        /// gives A unselected and B selected. Unchecked bands have no marker and are skipped.
        /// </summary>
        private void UpdateAccessPointMarkers(RouterViewModel router, bool? selected = null)
        {
            AccessPointMarkerType type = AppSettings.Default.AccessPointMarkerTypeCurrent;
            foreach (RouterBand band in router.Data.Bands)
            {
                if (band.IsChecked && router.MapViewElement.TryGetAccessPointElement(band.Id, out MapViewAccessPointElement markerElement))
                {
                    markerElement.IsSelected = selected ?? router.Data.BandCurrent == band;
                }
            }
        }

        public void CopyRouterElement(MapViewRouterElement element)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            if (element == null)
            {
                throw new ParameterException("element", element, null);
            }

            // An element with no matching view model gives null, and CopyRouter then leaves the
            // buffer unchanged.
            CopyRouter(m_Routers.FirstOrDefault(o => o.MapViewElement == element)?.Data);
        }

        /// <summary>
        /// Copies the currently selected router to the object buffer.
        /// </summary>
        public void CopyRouterCurrent()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            // Copies nothing when no router is highlighted.
            CopyRouter(SelectedRouter?.Data);
        }

        /// <summary>
        /// Copies the parameters of the router to the object buffer
        /// </summary>
        private void CopyRouter(Router router)
        {
            // The buffer receives plain values. Position, Id and BSSIDs are not copied, since
            // every paste assigns them anew.
            if (router != null)
            {
                RouterCopier copier = new RouterCopier
                {
                    Alias = router.Alias,
                    Description = router.Description,
                    Model = router.Model,
                    Bands = new RouterBandCopier[router.Bands.Count],
                    Height = router.Height
                };

                RouterBandCopier bandCopier;
                RouterBand band;
                for (int i = 0; i < router.Bands.Count; i++)
                {
                    band = router.Bands[i];
                    bandCopier = new RouterBandCopier
                    {
                        Channel = band.Channel,
                        ChannelWidth = band.ChannelWidth,
                        Is24ChannelSideUpper = band.Is24ChannelSideUpper,
                        IsChecked = band.IsChecked,
                        PhyTypes = band.PhyTypes,
                        Security = band.Security,
                        Ssid = band.Ssid,
                        TransmitPower = band.TransmitPower,
                        Type = band.Type,
                        HorizontalAngle = band.HorizontalAngle,
                        VerticalAngle = band.VerticalAngle,
                        Antenna = band.Antenna.IsDefault ? null : App.AntennaFormatter.Encode(band.Antenna),
                        AntennaType = band.Antenna.DirectionType,
                    };
                    copier.Bands[i] = bandCopier;
                }

                // Replaces whatever the object buffer held before.
                App.PlanningProjectManagement.ObjectBuffer = copier;
            }
        }

        public int GetMaxIdRouters()
        {
            // Starts at 0, so on an empty snapshot the first pasted router gets Id 1. Only routers
            // that have view models are scanned.
            int max = 0;
            foreach (RouterViewModel router in m_Routers)
            {
                if (max < router.Data.Id)
                {
                    max = router.Data.Id;
                }
            }

            return max;
        }

        private string GetDefaultSSID(string nameModel, BandType type)
        {
            return string.Concat(nameModel, ", ", BandTypeHelpers.Format(type, Doc.GHz));
        }

        public bool TryGetRouterViewModel(MapViewRouterElement routerElement, out RouterViewModel router)
        {
            // Matches by the element's Router reference, not by element identity.
            router = m_Routers.FirstOrDefault(o => o.Data == routerElement.Router);
            return router != null;
        }

        // Event handlers
        /// <summary>
        /// Handles the <see cref="NotifyingList{Router}.Changed"/> event of the routers.
        /// </summary>
        private void Routers_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Router> args)
        {
            // Only changes from a NotifyingList are handled, and only Add and Remove; other change
            // types do nothing.
            if (sender is NotifyingList<Router>)
            {
                switch (args.Type)
                {
                    // Add
                    case NotifyingCollectionChangeType.Add:
                    {
                        AccessPointMarkerType type = AppSettings.Default.AccessPointMarkerTypeCurrent;

                        foreach (Router router in args.NewElements)
                        {
                            // Routers that already have a view model are skipped, so one router
                            // never gets two view models. Unlike the constructor, no model lookup
                            // or band normalization happens here.
                            if (!m_Routers.Any(o => o.Data == router))
                            {
                                MapViewRouterElement element = new MapViewRouterElement(router);
                                element.RouterMarker = Painter.GetRouterMarkerIcon(router.IsChecked);
                                element.Name = router.Alias;
                                // The second OrderBy becomes the primary key. Because OrderBy is a
                                // stable sort, the earlier Id ordering stays as the tie-break,
                                // which gives bands sorted by Type and then by Id.
                                foreach (RouterBand band in router.Bands.OrderBy(o => o.Id).OrderBy(o => o.Type))
                                {
                                    if (band.IsChecked)
                                    {
                                        MapViewAccessPointElement.IconSet icon = new MapViewAccessPointElement.IconSet(
                                            BasePainter.GetAccessPointMarkerIcon(type, band.Type, false),
                                            BasePainter.GetAccessPointMarkerIcon(type, band.Type, true));

                                        MapViewAccessPointElement accessPoint = new MapViewAccessPointElement(band.Id, icon, element) { Name = band.Ssid };
                                        element.AccessPointElements.Elements.Add(accessPoint);
                                    }
                                    // Runs for every band, checked or not, and stores the value
                                    // CheckBssid returns.
                                    band.Bssid = band.CheckBssid();
                                }

                                RouterViewModel routerViewModel = new RouterViewModel(this, router, element);
                                m_Routers.Add(routerViewModel);
                            }
                        }

                        // Cached heatmap values become stale once a router appears, so both caches
                        // are cleared and the snapshot is marked changed with the current UTC
                        // time. The heatmap is rebuilt straight away only in preview mode.
                        Prototype.ClearClassicHeatmapValuesForMultifloor();
                        Prototype.ClearRasterHeatmapValuesForMultifloor();
                        Prototype.MarkAsChanged(DateTime.UtcNow);
                        if (Parent.Parent.IsInPreviewHeatmapMode)
                        {
                            Parent.Parent.BuildHeatmap();
                        }
                        Parent.Parent.AlertPossibleFastHeatmapModeChange();
                        RaisePropertyChangedEvent(nameof(IsAnyCreatedRouters));
                        UpdateIcon();
                        Parent.Parent.UpdateHintParameters();
                        break;
                    }

                    // Remove
                    case NotifyingCollectionChangeType.Remove:
                    {
                        // Each removed router's view model is dropped and disposed, and that
                        // router's heatmap values are cleared with false.
                        foreach (Router router in args.OldElements)
                        {
                            RouterViewModel routerViewModel = m_Routers.FirstOrDefault(o => o.Data == router);
                            if (routerViewModel != null)
                            {
                                m_Routers.Remove(routerViewModel);
                                routerViewModel.Dispose();

                                router.ClearAllHeatmapValuesForRouter(false);
                            }
                        }

                        // When the last router is gone and the networks layout is on, the settings
                        // switch to the project layout.
                        if (Prototype.Routers.Count == 0 && AppSettings.Default.IsNetworksLayoutChecked)
                        {
                            AppSettings.Default.IsNetworksLayoutChecked = false;
                            AppSettings.Default.IsProjectLayoutChecked = true;
                        }

                        // Clears the highlight, so SelectedRouter returns null after any removal.
                        m_RouterListViewModel.HighlightedElement = null;
                        Prototype.ClearClassicHeatmapValuesForMultifloor();
                        Prototype.MarkAsChanged(DateTime.UtcNow);
                        if (Parent.Parent.IsInPreviewHeatmapMode)
                        {
                            Parent.Parent.BuildHeatmap();
                        }
                        Parent.Parent.AlertPossibleFastHeatmapModeChange();
                        RaisePropertyChangedEvent(nameof(IsAnyCreatedRouters));
                        UpdateIcon();
                        Parent.Parent.UpdateHintParameters();
                        break;
                    }
                }
            }
        }

        public void PasteRouter(RouterCopier routerCopier, Point center)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            // Nothing is pasted when the buffer is empty or its model name no longer resolves.
            if (routerCopier != null && App.ParametersProvider.TryGetRouterModel(routerCopier.Model, out RouterModel model))
            {
                // The new router gets the next Id after the highest one in m_Routers. Its alias is
                // revised against the aliases already on the snapshot with the duplication
                // postfix, so two routers do not share a name.
                Router routerPrototype = new Router(Prototype, GetMaxIdRouters() + 1)
                {
                    Alias = Naming.Revise(routerCopier.Alias, Prototype.Routers.Select(o => o.Alias), true, DocHelper.GetDuplicationPostfix()),
                    Position = center,
                    Description = routerCopier.Description,
                    Model = routerCopier.Model,
                    Height = routerCopier.Height
                };
                RouterBand band;
                Antenna antenna;
                foreach (RouterBandCopier b in routerCopier.Bands)
                {
                    // A decoded antenna is passed through TryAddRevised on the prototype's
                    // parent's parent, and whatever that returns is used. A null decode falls back
                    // to the omnidirectional default for AntennaType 0 and the directional default
                    // otherwise.
                    antenna = App.AntennaFormatter.Decode(b.Antenna);
                    if (antenna != null)
                    {
                        antenna = Prototype.Parent.Parent.TryAddRevised(antenna);
                    }
                    else
                    {
                        antenna = (b.AntennaType == 0 ? (Antenna)App.AntennaProvider.Omnidirectional : (Antenna)App.AntennaProvider.Directional);
                    }

                    band = new RouterBand(routerPrototype, b.Type)
                    {
                        Channel = b.Channel,
                        ChannelWidth = b.ChannelWidth,
                        Is24ChannelSideUpper = b.Is24ChannelSideUpper,
                        IsChecked = b.IsChecked,
                        PhyTypes = b.PhyTypes,
                        Security = b.Security,
                        Ssid = b.Ssid,
                        TransmitPower = b.TransmitPower,
                    };
                    // The BSSID is always regenerated from the vendor's base BSSID rather than
                    // taken from the buffer.
                    band.Bssid = band.GetDefaultBssid(model.Parent.Bssid);
                    band.HorizontalAngle = b.HorizontalAngle;
                    band.VerticalAngle = b.VerticalAngle;
                    band.Antenna = antenna;
                    routerPrototype.Bands.Add(band);
                }

                // The router is added through the snapshot's history, so the paste is recorded as
                // an undoable step. It is then selected with no band.
                Prototype.History.Do(UndoRedoElementHelper.AddingRouter(Prototype, routerPrototype));
                SelectRouterAndBand(routerPrototype, null);
                if (Parent.Parent.IsInPreviewHeatmapMode)
                {
                    Parent.Parent.BuildHeatmap();
                }
            }
        }

        public Router PasteRouter(Router router, Point center)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            Router result = null;
            if (router != null)
            {
                // Uses the copy constructor with a fresh Id and a revised alias. Each band's BSSID
                // is then re-derived with its copied BSSID as the base. This overload does not
                // select the result; its callers do that.
                result = new Router(Prototype, router, GetMaxIdRouters() + 1);
                result.Alias = Naming.Revise(result.Alias, Prototype.Routers.Select(o => o.Alias), true, DocHelper.GetDuplicationPostfix());
                result.Position = center;
                foreach (RouterBand b in result.Bands)
                {
                    b.Bssid = b.GetDefaultBssid(b.Bssid);
                }

                Prototype.History.Do(UndoRedoElementHelper.AddingRouter(Prototype, result));
                if (Parent.Parent.IsInPreviewHeatmapMode)
                {
                    Parent.Parent.BuildHeatmap();
                }
            }

            return result;
        }

        public void PasteRouter(MapViewRouterElement routerElement)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            // Does nothing when the element's router is not on this snapshot.
            Router parentRouter = Prototype.Routers.FirstOrDefault(r => r == routerElement.Router);
            if (parentRouter != null)
            {
                // Dividing by the map scale converts the element position back to router
                // coordinates. Example: an element at (300, 150) with scale 3 pastes the copy at
                // (100, 50), on top of the original.
                Point defaultCenter = new Point(routerElement.Position.X / Prototype.Parent.MapScale, routerElement.Position.Y / Prototype.Parent.MapScale);
                SelectRouterAndBand(PasteRouter(parentRouter, defaultCenter), null);
            }
        }

        public void DuplicateRouter(Router router, double stepHeatmap)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            if (router != null)
            {
                Point center;
                // The copy is offset by one step on each axis, and the sign flips on any axis
                // where it would pass the map size. Example: width 100, x 95, step 10: 105 exceeds
                // 100, so the shift is -10 and the new x is 85. The lower edge is not checked.
                double shiftX = router.Position.X + stepHeatmap > Prototype.Parent.MapWidth ? -stepHeatmap : stepHeatmap;
                double shiftY = router.Position.Y + stepHeatmap > Prototype.Parent.MapHeight ? -stepHeatmap : stepHeatmap;
                center = new Point(router.Position.X + shiftX, router.Position.Y + shiftY);
                SelectRouterAndBand(PasteRouter(router, center), null);
            }
        }

        /// <summary>
        /// Selects the router and band. Both can be null, that leads all items will be unselected.
        /// </summary>
        /// <param name="router">Router</param>
        /// <param name="band">Band</param>
        public void SelectRouterAndBand(Router router, RouterBand band)
        {
            // Clearing the tree selection first runs the setter's unselect path for the current
            // router. Only then does the list view model select the new router and band, or none
            // when both are null.
            SelectedNetworkTreeElement = null;
            RouterListViewModel.SelectElementByRouter(router, band?.Id);
        }

        /// <summary>
        /// Snaps the router positions to the grid defined by the step, within the map bounds
        /// </summary>
        public void SetRoutersCenterDependingOnStep(double step)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            // Every prototype router is snapped, including those without view models.
            foreach (Router router in Prototype.Routers)
            {
                double x = GetValueDependingOnStep(router.Position.X, step, Prototype.Parent.MapWidth);
                double y = GetValueDependingOnStep(router.Position.Y, step, Prototype.Parent.MapHeight);
                router.Position = new Point(x, y);
            }
        }

        /// <summary>
        /// Rounds the value to the nearest multiple of the step and keeps it between zero and the maximum.
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="step">Step</param>
        /// <param name="max">Max</param>
        /// <returns>Double</returns>
        private double GetValueDependingOnStep(double value, double step, double max)
        {
            double newValue;
            double min = 0.0;
            // A step of zero or less skips rounding, and the value is only clamped to between 0
            // and max.
            if (0 < step)
            {
                // C# % keeps the sign of the dividend, so negative values round toward zero.
                // Example: -3 with step 10 gives remainder -3 and then 0.
                double remainder = value % step;
                // Ties round down because of <=. Examples with step 10: 23 gives 20, 27 gives 30,
                // 25 gives 20.
                newValue = remainder <= step - remainder ? value - remainder : value + step - remainder;
                if (max < newValue)
                {
                    // Falls back to the largest multiple of the step that does not exceed max.
                    // Example: max 95, value 97: the rounded value is 100, which is too large, so
                    // 95 - 5 = 90.
                    newValue = max - max % step;
                }
                else if (newValue < min)
                {
                    // For example -13 with step 10 rounds to -10 and is then raised to 0.
                    newValue = min;
                }
            }
            else
            {
                newValue = Math.Max(min, Math.Min(value, max));
            }

            return newValue;
        }

    }
}
