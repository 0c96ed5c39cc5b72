/*
 * Keeps a snapshot's survey map layers up to date: it builds the measured region, data route,
 * heatmap, triangulation and access point markers through Painter on worker threads and hands them
 * to the tool's SurveyElement on the dispatcher. Snapshot data changes, settings changes and
 * construction all lead to UpdateSurveyElement. That method cancels any running rebuild and waits
 * for it to finish before starting its own, and it uses the newest settings stored. Clicks
 * reported by the tool open a heatmap value popup, an access point popup or a context menu, or
 * finish a marker move started from the access point popup. Dispose removes the event
 * subscriptions made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.ViewModels;

using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Render;
using LorlaTo.Views.Controls;

using Point = System.Windows.Point;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// View model for one snapshot's visualizing mode; the parent supplies the snapshot as
    /// Prototype, and the tool owns the map elements this class fills.
    /// </summary>
    public class VisualizingViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Set by Dispose so that a second call does nothing.
        /// </summary>
        private bool m_IsDisposed;

        private readonly SnapshotViewModel m_Parent;

        private readonly MapViewSurveyTool m_Tool;

        /// <summary>
        /// Backs IsBusy; it is written only through UpdateProgress, which runs on the dispatcher
        /// thread.
        /// </summary>
        private bool m_IsBusy;

        private double m_ProgressPercentage;

        /// <summary>
        /// Lock for m_Cts, m_IsWait and m_State, and also the monitor that a waiting rebuild worker
        /// sleeps on and a finishing worker pulses.
        /// </summary>
        private readonly object m_SyncRoot;

        /// <summary>
        /// Non-null while a rebuild holds the slot; a new worker cancels it and waits until the
        /// finishing worker sets it back to null.
        /// </summary>
        private System.Threading.CancellationTokenSource m_Cts;

        /// <summary>
        /// True while a worker sleeps in Monitor.Wait; a later worker that sees it true only stores
        /// its state in m_State and exits without queuing.
        /// </summary>
        private bool m_IsWait;

        /// <summary>
        /// The settings of the latest call to UpdateSurveyElement. Guarded by m_SyncRoot; the
        /// waiting rebuild takes them when it wakes, so a call that starts no work still counts.
        /// </summary>
        private object m_State;

        /// <summary>
        /// Access point being moved; BeginAccessPointRelocation sets it and
        /// EndAccessPointRelocation clears it after reading its Bssid, so End needs it set.
        /// </summary>
        private AccessPointDescription m_AccessPointTagParameter;

        /// <summary>
        /// Both popups are created once and reused; each opening replaces ContentViewModel and
        /// Location and then sets IsOpen.
        /// </summary>
        private readonly PopupViewModel m_PopupHeatmapPosition, m_PopupAccessPointMarker;


        public SnapshotViewModel Parent
        {
            get { return m_Parent; }
        }

        public MapViewSurveyTool Tool
        {
            get { return m_Tool; }
        }

        /// <summary>
        /// Raises a change only when the value differs, so repeated reports of the same state cause
        /// no UI update; ProgressPercentage below works the same way.
        /// </summary>
        public bool IsBusy
        {
            get { return m_IsBusy; }
            private set
            {
                if (m_IsBusy != value)
                {
                    m_IsBusy = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        public double ProgressPercentage
        {
            get { return m_ProgressPercentage; }
            private set
            {
                if (m_ProgressPercentage != value)
                {
                    m_ProgressPercentage = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        public PopupViewModel PopupHeatmapPosition
        {
            get { return m_PopupHeatmapPosition; }
        }

        public PopupViewModel PopupAccessPointMarker
        {
            get { return m_PopupAccessPointMarker; }
        }

        /// <summary>
        /// Subscribes to the snapshot, the tool and the settings, then starts the first rebuild so
        /// the map fills without waiting for an event.
        /// </summary>
        public VisualizingViewModel(SnapshotViewModel parent, MapViewSurveyTool tool)
        {
            // Both checks run before any subscription, so a failed construction leaves no handler
            // attached.
            if (parent == null) throw new ParameterException("parent", parent);
            if (tool == null) throw new ParameterException("tool", tool);

            m_IsDisposed = false;
            m_Parent = parent;
            m_Tool = tool;
            m_IsBusy = false;
            m_ProgressPercentage = 0d;
            m_SyncRoot = new object();
            m_Cts = null;
            m_IsWait = false;
            m_State = null;
            m_AccessPointTagParameter = null;
            m_PopupHeatmapPosition = new PopupViewModel();
            m_PopupAccessPointMarker = new PopupViewModel();

            ((Notifying)m_Parent.Prototype).PropertyChanged += Prototype_PropertyChanged;
            m_Parent.Prototype.DataPointsUpdated += Prototype_DataPointsUpdated;

            m_Tool.PosLeftRequested += Tool_PosLeftRequested;
            m_Tool.PosRightRequested += Tool_PosRightRequested;

            // AppSettings.Default keeps this handler, and with it this view model, reachable until
            // Dispose removes it.
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;

            // Returns once the worker is queued; the rebuild continues on a pool thread.
            UpdateSurveyElement();
        }

        /// <summary>
        /// Removes each subscription made by the constructor, in reverse order; the popups and any
        /// rebuild already running are left as they are.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;

                m_Tool.PosRightRequested -= Tool_PosRightRequested;
                m_Tool.PosLeftRequested -= Tool_PosLeftRequested;

                m_Parent.Prototype.DataPointsUpdated -= Prototype_DataPointsUpdated;
                ((Notifying)m_Parent.Prototype).PropertyChanged -= Prototype_PropertyChanged;

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Any number of calls may overlap. Each call captures its settings on the caller's thread,
        /// packs them into the state tuple and queues a worker that competes for the single rebuild
        /// slot.
        /// </summary>
        public async void UpdateSurveyElement()
        {
            // Options are made on the calling thread, and IsTrimmed is cleared for every rebuild
            // started here.
            Painter.HeatmapOptions options = Painter.CreateHeatmapOptions();
            options.IsTrimmed = false;

            // The current snapshot gets Send, which runs its UI updates ahead of other dispatcher
            // work; any other snapshot gets Background, which runs behind input and rendering.
            DispatcherPriority priority = ((SnapshotBase)m_Parent.Prototype).IsCurrent
                ? DispatcherPriority.Send
                : DispatcherPriority.Background;

            // The tuple carries the dispatcher, priority, full flag, type and options; full is
            // true when surveying is off.
            await System.Threading.Tasks.Task.Factory.StartNew(async state =>
            {
                // Stored even when this worker exits right after, so the waiting or next rebuild
                // uses these settings. Example: three calls arrive while a rebuild runs; the
                // second waits, the third only overwrites m_State, and the waiter wakes with the
                // third call's settings.
                lock (m_SyncRoot)
                    m_State = state;

                // Read without the lock; if another worker is already waiting, this one has
                // nothing more to do.
                if (!m_IsWait)
                {
                    // Cancels the running rebuild, then blocks this worker until that rebuild
                    // releases m_SyncRoot with Pulse, again for any rebuild that started before
                    // this worker got the lock back. Only one rebuild ever writes to the map at a
                    // time.
                    lock (m_SyncRoot)
                    {
                        while (m_Cts != null)
                        {
                            m_Cts.Cancel();

                            m_IsWait = true;
                            System.Threading.Monitor.Wait(m_SyncRoot);
                            m_IsWait = false;
                        }

                        // Takes the newest stored settings, which may come from a later call than
                        // this worker's own.
                        state = m_State;
                        // Each rebuild gets a fresh source, so cancelling it stops only this
                        // rebuild.
                        m_Cts = new System.Threading.CancellationTokenSource();
                    }

                    // A later call may cancel the new source between the lock and this check; the
                    // rebuild is then skipped, but the slot is still released below.
                    if (!m_Cts.IsCancellationRequested)
                    {
                        // Unpacks the tuple built in the StartNew call; a state of any other shape
                        // skips the rebuild.
                        if (state is System.Runtime.CompilerServices.ITuple tuple &&
                            tuple.Length == 5 &&
                            tuple[0] is Dispatcher dispatcher &&
                            tuple[1] is DispatcherPriority dispatcherPriority &&
                            tuple[2] is bool full &&
                            tuple[3] is VisualizationType type &&
                            tuple[4] is Painter.HeatmapOptions heatmapOptions)
                        {
                            try
                            {
                                await UpdateSurveyElementCore(dispatcher, dispatcherPriority, full, type, heatmapOptions, m_Cts.Token);
                            }
                            catch (System.OperationCanceledException)
                            {
                                //do nothing
                            }
                            catch (Exception ex)
                            {
                                // Other failures are logged as Major and swallowed, so the code
                                // below still runs and frees the slot.
                                Root.Default.Debug.Log(ImportanceType.Major, ex);
                            }
                        }
                    }

                    // Frees the slot and wakes one waiting worker, which then finds m_Cts null and
                    // starts its own rebuild.
                    lock (m_SyncRoot)
                    {
                        m_Cts = null;
                        System.Threading.Monitor.Pulse(m_SyncRoot);
                    }
                }
            }, (Application.Current.Dispatcher, priority, !m_Parent.IsSurveyingEnabled, AppSettings.Default.SurveyVisualizationTypeCurrent, options));
        }

        /// <summary>
        /// Runs on a worker thread, and every change to the tool or to the progress properties goes
        /// through a synchronous dispatcher Invoke at the given priority. With full set, all layers
        /// are built first and applied together. Otherwise the region and route are applied at
        /// once, and the slower visualization layers follow from a nested task.
        /// </summary>
        private async System.Threading.Tasks.Task UpdateSurveyElementCore(Dispatcher dispatcher, DispatcherPriority priority, bool full, VisualizationType type, Painter.HeatmapOptions options, System.Threading.CancellationToken token)
        {
            if (full)
            {
                // Marks busy at 0% before any building starts; Invoke blocks this worker until the
                // UI thread has run it.
                dispatcher.Invoke(new Action<bool, double>(UpdateProgress), priority, true, 0);

                // The descriptions are read once and shared by every layer of this rebuild.
                List<AccessPointDescription> descriptions = Painter.GetAccessPointDescriptionsForVisualization(m_Parent.Prototype, type);

                (MapViewRegionElement region, MapViewDataRouteElement route) = RebuildForSurveying(descriptions, type, options);
                (MapViewVisualizationElement visualization, MapViewTriangulationElement triangulation, MapViewMarkersElement<AccessPointDescription> markers) = RebuildForVisualizing(full, descriptions, type, options, token);

                // All five layers arrive in one dispatcher call, so the map never shows the new
                // route over the old heatmap.
                dispatcher.Invoke(new Action<MapViewRegionElement, MapViewDataRouteElement, MapViewVisualizationElement, MapViewTriangulationElement, MapViewMarkersElement<AccessPointDescription>>(ApplyAll), priority, region, route, visualization, triangulation, markers);

                dispatcher.Invoke(new Action<bool, double>(UpdateProgress), priority, false, 100);
            }
            else
            {
                dispatcher.Invoke(new Action<bool, double>(UpdateProgress), priority, true, 0);

                List<AccessPointDescription> descriptions = Painter.GetAccessPointDescriptionsForVisualization(m_Parent.Prototype, type);

                (MapViewRegionElement region, MapViewDataRouteElement route) = RebuildForSurveying(descriptions, type, options);

                // Region and route are shown right away, so the surveyed area and path update
                // before the heatmap is ready.
                dispatcher.Invoke(new Action<MapViewRegionElement, MapViewDataRouteElement>(ApplyForSurveying), priority, region, route);

                // Busy is cleared here, before the visualization layers are built.
                dispatcher.Invoke(new Action<bool, double>(UpdateProgress), priority, false, 100);

                (MapViewVisualizationElement visualization, MapViewTriangulationElement triangulation, MapViewMarkersElement<AccessPointDescription> markers) = await System.Threading.Tasks.Task.Factory.StartNew(state =>
                {
                    // The results start as null and stay null when the build is cancelled or
                    // throws.
                    MapViewVisualizationElement visualizationRes = null;
                    MapViewTriangulationElement triangulationRes = null;
                    MapViewMarkersElement<AccessPointDescription> markersRes = null;

                    if (state is System.Runtime.CompilerServices.ITuple tuple &&
                        tuple.Length == 5 &&
                        tuple[0] is bool isFull &&
                        tuple[1] is List<AccessPointDescription> descriptionList &&
                        tuple[2] is VisualizationType visualizationType &&
                        tuple[3] is Painter.HeatmapOptions heatmapOptions &&
                        tuple[4] is System.Threading.CancellationToken cancellationToken)
                    {
                        try
                        {
                            (visualizationRes, triangulationRes, markersRes) = RebuildForVisualizing(isFull, descriptionList, visualizationType, heatmapOptions, cancellationToken);
                        }
                        catch (System.OperationCanceledException)
                        {
                            //do nothing
                        }
                        catch (Exception ex)
                        {
                            // Logged and swallowed, and the null results are then returned to the
                            // caller.
                            Root.Default.Debug.Log(ImportanceType.Major, ex);
                        }
                    }

                    return (visualizationRes, triangulationRes, markersRes);
                }, (full, descriptions, type, options, token));

                // A cancelled rebuild throws here instead of applying its layers; the worker in
                // UpdateSurveyElement catches the OperationCanceledException.
                token.ThrowIfCancellationRequested();

                // If the token was not cancelled, the results are applied even when null, which
                // clears those layers on the map.
                dispatcher.Invoke(new Action<MapViewVisualizationElement, MapViewTriangulationElement, MapViewMarkersElement<AccessPointDescription>>(ApplyForVisualizing), priority, visualization, triangulation, markers);
            }
        }

        /// <summary>
        /// Runs on the dispatcher thread: it is reached through dispatcher Invoke, or from the
        /// handler below after its thread check.
        /// </summary>
        private void UpdateProgress(bool busy, double percentage)
        {
            IsBusy = busy;
            ProgressPercentage = percentage;
        }

        /// <summary>
        /// Handler given to Painter inside the Progress object, so it may be called from the
        /// rebuild's worker thread.
        /// </summary>
        private void UpdateProgress(object sender, ProgressEventArgs args)
        {
            // Compares with the application dispatcher's thread, not the one passed to the
            // rebuild; off that thread it calls itself again through a synchronous Invoke, so the
            // worker waits until each report is shown.
            if (!ReferenceEquals(System.Threading.Thread.CurrentThread, Application.Current.Dispatcher.Thread))
            {
                Application.Current.Dispatcher.Invoke(new ProgressEventHandler(UpdateProgress), sender, args);
            }
            else
            {
                // Reports whose Context is not a bool are ignored.
                if (args.Context is bool full)
                {
                    UpdateProgress(full, args.Percentage);
                }
            }
        }

        /// <summary>
        /// Reads the snapshot from the calling worker thread and builds the layers used while
        /// surveying: the measured region and the data route.
        /// </summary>
        private (MapViewRegionElement region, MapViewDataRouteElement route) RebuildForSurveying(List<AccessPointDescription> descriptions, VisualizationType type, Painter.HeatmapOptions options)
        {
            MapViewRegionElement region = Painter.GetMeasuredRegionElement(m_Parent.Prototype, options);
            MapViewDataRouteElement route = Painter.GetMapViewDataRouteElement(m_Parent.Prototype, descriptions, type, options);

            return (region, route);
        }

        /// <summary>
        /// Only the heatmap gets the progress reporter, which carries the token and the full flag;
        /// triangulation and markers are built without it.
        /// </summary>
        private (MapViewVisualizationElement visualization, MapViewTriangulationElement triangulation, MapViewMarkersElement<AccessPointDescription> markers) RebuildForVisualizing(bool full, List<AccessPointDescription> descriptions, VisualizationType type, Painter.HeatmapOptions options, System.Threading.CancellationToken token)
        {
            MapViewVisualizationElement visualization = Painter.GetVisualizationElement(m_Parent.Prototype, descriptions, type, options, new Progress(UpdateProgress, token, full));
            MapViewTriangulationElement triangulation = Painter.GetTriangulationElement(m_Parent.Prototype, descriptions, type, options);
            MapViewMarkersElement<AccessPointDescription> markers = Painter.GetMapViewMarkersElement(m_Parent.Prototype, descriptions, options);

            return (visualization, triangulation, markers);
        }

        /// <summary>
        /// Called through dispatcher Invoke or through ApplyAll, so all writes to SurveyElement
        /// happen on the UI thread.
        /// </summary>
        private void ApplyForSurveying(MapViewRegionElement region, MapViewDataRouteElement route)
        {
            m_Tool.SurveyElement.SurveyedRegionElement = region;
            m_Tool.SurveyElement.DataRouteElement = route;
        }

        private void ApplyForVisualizing(MapViewVisualizationElement visualization, MapViewTriangulationElement triangulation, MapViewMarkersElement<AccessPointDescription> markers)
        {
            m_Tool.SurveyElement.VisualizationElement = visualization;
            m_Tool.SurveyElement.TriangulationElement = triangulation;
            m_Tool.SurveyElement.MarkersElement = markers;

            // The markers element was just replaced, so the selection for the current access point
            // is set on the new one.
            UpdateSelectionInAccessPointMarkersElement();
        }

        private void ApplyAll(MapViewRegionElement region, MapViewDataRouteElement route, MapViewVisualizationElement visualization, MapViewTriangulationElement triangulation, MapViewMarkersElement<AccessPointDescription> markers)
        {
            ApplyForSurveying(region, route);
            ApplyForVisualizing(visualization, triangulation, markers);
        }

        /// <summary>
        /// Synchronous rebuild of the surveyed region alone, run on the thread that raised the
        /// settings event.
        /// </summary>
        private void UpdateSurveyedRegionElement()
        {
            Painter.HeatmapOptions options = Painter.CreateHeatmapOptions();

            MapViewRegionElement region = Painter.GetMeasuredRegionElement(m_Parent.Prototype, options);

            m_Tool.SurveyElement.SurveyedRegionElement = region;
        }

        /// <summary>
        /// Rebuilds only the markers, on the calling thread, using the current visualization type;
        /// it is used after relocations, popup resets and marker setting changes.
        /// </summary>
        public void UpdateAccessPointMarkersElement()
        {
            List<AccessPointDescription> descriptions = Painter.GetAccessPointDescriptionsForVisualization(m_Parent.Prototype, AppSettings.Default.SurveyVisualizationTypeCurrent);
            Painter.HeatmapOptions options = Painter.CreateHeatmapOptions();
            MapViewMarkersElement<AccessPointDescription> markers = Painter.GetMapViewMarkersElement(m_Parent.Prototype, descriptions, options);

            m_Tool.SurveyElement.MarkersElement = markers;

            UpdateSelectionInAccessPointMarkersElement();
        }

        /// <summary>
        /// Does nothing until a markers element exists. After that, the current access point, if
        /// there is one, gets a selection marker at its Position, and no current access point
        /// clears the selection.
        /// </summary>
        public void UpdateSelectionInAccessPointMarkersElement()
        {
            if (m_Tool.SurveyElement.MarkersElement != null)
            {
                if (m_Parent.Prototype.AccessPointDescriptionCurrent is AccessPointDescription ap)
                {
                    m_Tool.SurveyElement.MarkersElement.MarkerSelectionElement = new MapViewMarkersElement<AccessPointDescription>.MarkerBaseElement(ap, new Point(ap.Position.X, ap.Position.Y));
                }
                else
                {
                    m_Tool.SurveyElement.MarkersElement.MarkerSelectionElement = null;
                }
            }
        }

        /// <summary>
        /// Puts the tool into relocation mode; while surveying is off, the next left or right click
        /// on a region or marker ends it through EndAccessPointRelocation.
        /// </summary>
        private void BeginAccessPointRelocation(AccessPointDescription ap)
        {
            m_AccessPointTagParameter = ap;
            m_Tool.IsAccessPointRelocatingEnabled = true;
            m_Tool.AccessPointTagForRelocation = m_AccessPointTagParameter;
        }

        private void EndAccessPointRelocation(Point position)
        {
            // The indexer adds or replaces the custom position for this Bssid; position is the map
            // point taken from args.Origin.
            m_Parent.Prototype.CustomPositions[m_AccessPointTagParameter.Bssid] = new Core.Heatmaps.Point(position.X, position.Y);
            m_AccessPointTagParameter = null;
            m_Tool.AccessPointTagForRelocation = null;
            m_Tool.IsAccessPointRelocatingEnabled = false;

            // The markers are rebuilt so the moved access point appears at its new place.
            UpdateAccessPointMarkersElement();
        }

        /// <summary>
        /// position is the clicked map point and location is where the popup is placed. With no
        /// weight data at the point, no popup opens and the previous popup state is kept.
        /// </summary>
        private void OpenHeatmapPositionPopup(Point position, VisualizationType type, Point location)
        {
            var p = new Core.Heatmaps.Point(position.X, position.Y);

            if (m_Parent.Prototype.TryGetWeightDescriptionForPoint(p, out WgPack pack))
            {
                // minValue is the lower bound from settings for this type; entries whose value
                // falls below it are grayed.
                AccessPointParameterType parameterType = VisualizationTypeHelpers.GetParameterType(type);
                double minValue = VisualizationTypeUtils.GetAppSettingsMinValueFor(type);

                var list = new List<PopupHeatmapPositionElementViewModel>();
                // The list comes from the current setting rather than the type argument; the click
                // handler passes that same setting as type.
                foreach (AccessPointDescription ap in Painter.GetAccessPointDescriptionsForVisualization(m_Parent.Prototype, AppSettings.Default.SurveyVisualizationTypeCurrent))
                {
                    // Access points with no value for this parameter at the point are left out of
                    // the list.
                    if (pack[ap.Bssid].TryGetParameterValue(parameterType, out double value))
                    {
                        string s;
                        switch (type)
                        {
                            case VisualizationType.Band:
                                s = $"{ap.Channel.Band.Format(Resources.Strings.Doc.App_GHz)} ({ap.Channel.GetChannelFormatted()})";
                                break;

                            case VisualizationType.Phy:
                                s = ap.PhyTypes.Format(Resources.Strings.Doc.NoValue);
                                break;

                            default:
                                // Math.Round rounds halves to even by default, so -62.5 shows as
                                // -62 and -63.5 as -64.
                                s = AccessPointParameters.GetFormattedParameterValue(parameterType, Math.Round(value));
                                break;
                        }

                        double order;
                        switch (type)
                        {
                            case VisualizationType.Band:
                                // Band and Phy sort by their enum values, not by the measured
                                // value.
                                order = (int)ap.Channel.Band;
                                break;

                            case VisualizationType.Phy:
                                order = (int)ap.PhyTypes;
                                break;

                            default:
                                order = value;
                                break;
                        }

                        // Name prefers a stored alias for the Bssid, then the MAC text for a
                        // hidden network, then the SSID.
                        var element = new PopupHeatmapPositionElementViewModel()
                        {
                            Name = m_Parent.Prototype.Parent.Parent.AliasStorageDefault.Get(ap.Bssid) ?? (ap.IsHidden ? ((Core.Data.Mac)ap.Bssid).ToString() : ap.Ssid),
                            Value = s,
                            Order = order,
                            IsGrayedOut = value < minValue,
                        };
                        list.Add(element);
                    }
                }
                // Sorts by Order, highest first: values -50, -70 and -60 come out as -50, -60,
                // -70.
                list.Sort((x, y) => y.Order.CompareTo(x.Order));

                // For the two secondary RSSI types, the top entry is grayed whatever its value.
                if (list.Count > 0 && (type == VisualizationType.SecondaryRssi || type == VisualizationType.QualitySecondaryRssi))
                {
                    list[0].IsGrayedOut = true;
                }

                // A new content view model replaces the previous one each time the popup opens.
                m_PopupHeatmapPosition.ContentViewModel = new PopupHeatmapPositionViewModel(VisualizationTypeUtils.Format(type), list);
                m_PopupHeatmapPosition.Location = location;
                m_PopupHeatmapPosition.IsOpen = true;
            }
        }

        /// <summary>
        /// The tag from the tool is enumerated, and each item is cast to AccessPointDescription by
        /// the foreach.
        /// </summary>
        private void OpenAccessPointPositionPopup(IEnumerable<object> enumerable, Point location)
        {
            var list = new List<SurveyAccessPointPopupElementViewModel>();
            foreach (AccessPointDescription ap in enumerable)
            {
                var vm = new SurveyAccessPointPopupElementViewModel(m_Parent.Prototype, ap.Bssid);
                // The popup elements raise these to start a relocation or after a reset; both
                // handlers close this popup.
                vm.BeginPositioningRequested += ApElement_BeginPositioningRequested;
                vm.ResetPositionRequested += ApElement_ResetPositionRequested;
                list.Add(vm);
            }

            m_PopupAccessPointMarker.ContentViewModel = new SurveyAccessPointPopupViewModel(m_Parent.Prototype, list);
            m_PopupAccessPointMarker.Location = location;
            m_PopupAccessPointMarker.IsOpen = true;
        }

        /// <summary>
        /// Only a change of the current access point on a Snapshot moves the selection marker; all
        /// other property changes are ignored.
        /// </summary>
        private void Prototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            if (sender is Snapshot && args.PropertyName == nameof(Snapshot.AccessPointDescriptionCurrent))
            {
                UpdateSelectionInAccessPointMarkersElement();
            }
        }

        /// <summary>
        /// Each data change asks for a full rebuild; when changes come in quickly, the slot logic
        /// in UpdateSurveyElement makes the waiting rebuild use the newest settings.
        /// </summary>
        private void Prototype_DataPointsUpdated(object sender, EventArgs args)
        {
            UpdateSurveyElement();
        }

        /// <summary>
        /// Acts only while the tool's surveying is off. Relocation mode comes first: a click on any
        /// region or marker drops the moved access point at args.Origin. Otherwise a measured
        /// region opens the heatmap popup and a marker opens the access point popup. Clicks on data
        /// points do nothing.
        /// </summary>
        private void Tool_PosLeftRequested(object sender, MapViewSurveyTool.RequestPosEventArgs args)
        {
            if (sender is MapViewSurveyTool tool && !tool.IsSurveyingEnabled)
            {
                switch (args.Type)
                {
                    case MapViewSurveyTool.PosType.DataPoint:
                    case MapViewSurveyTool.PosType.CurrentDataPoint:
                        break;

                    case MapViewSurveyTool.PosType.UnmeasuredRegion:
                        if (tool.IsAccessPointRelocatingEnabled)
                        {
                            EndAccessPointRelocation(args.Origin);
                        }
                        break;

                    case MapViewSurveyTool.PosType.MeasuredRegion:
                        if (tool.IsAccessPointRelocatingEnabled)
                        {
                            EndAccessPointRelocation(args.Origin);
                        }
                        else
                        {
                            OpenHeatmapPositionPopup(args.Origin, AppSettings.Default.SurveyVisualizationTypeCurrent, args.Target);
                        }
                        break;

                    case MapViewSurveyTool.PosType.AccessPoint:
                        if (tool.IsAccessPointRelocatingEnabled)
                        {
                            EndAccessPointRelocation(args.Origin);
                        }
                        else
                        {
                            OpenAccessPointPositionPopup(args.Tag as IEnumerable<object>, args.Target);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Region and marker clicks follow the same order as the left click; without relocation,
        /// the context menu opens at args.Target with null as its second argument.
        /// </summary>
        private void Tool_PosRightRequested(object sender, MapViewSurveyTool.RequestPosEventArgs args)
        {
            if (sender is MapViewSurveyTool tool && !tool.IsSurveyingEnabled)
            {
                switch (args.Type)
                {
                    case MapViewSurveyTool.PosType.UnmeasuredRegion:
                    case MapViewSurveyTool.PosType.MeasuredRegion:
                    case MapViewSurveyTool.PosType.AccessPoint:
                        if (tool.IsAccessPointRelocatingEnabled)
                        {
                            EndAccessPointRelocation(args.Origin);
                        }
                        else
                        {
                            m_Parent.Parent.Parent.ShowMapViewContextMenu(args.Target, null);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// A threshold setting triggers a rebuild only when it belongs to the current visualization
        /// type and HeatmapResetSettingsFlag is false. While a reset holds the flag, those changes
        /// are skipped, and the flag's return to false causes one rebuild. Display toggles change
        /// the existing element in place and do nothing when that element is null.
        /// </summary>
        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is AppSettings appSettings)
            {
                switch (args.PropertyName)
                {
                    // A new type needs every layer rebuilt, because the descriptions, heatmap and
                    // route are all built for it.
                    case nameof(AppSettings.SurveyVisualizationTypeCurrent):
                        UpdateSurveyElement();
                        break;

                    // Proximity, like the marker type further down, is handled by rebuilding only
                    // the markers.
                    case nameof(AppSettings.AccessPointDetectionProximity):
                        UpdateAccessPointMarkersElement();
                        break;

                    case nameof(AppSettings.HeatmapRssiMin):
                    case nameof(AppSettings.HeatmapRssiMax):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.Rssi) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    case nameof(AppSettings.HeatmapNoiseMin):
                    case nameof(AppSettings.HeatmapNoiseMax):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.Noise) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    case nameof(AppSettings.HeatmapSnrMin):
                    case nameof(AppSettings.HeatmapSnrMax):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.Snr) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    case nameof(AppSettings.HeatmapSirMin):
                    case nameof(AppSettings.HeatmapSirMax):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.Sir) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    case nameof(AppSettings.HeatmapSecondaryRssiMin):
                    case nameof(AppSettings.HeatmapSecondaryRssiMax):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.SecondaryRssi) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    case nameof(AppSettings.HeatmapAccessPointQuantityMin):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.AccessPointQuantity) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    case nameof(AppSettings.HeatmapBandMin):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.Band) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    case nameof(AppSettings.HeatmapPhyMin):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.Phy) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    // Download and Upload limits go with ReceiveRate and TransmitRate, and
                    // Transmit limits go with MaxRate.
                    case nameof(AppSettings.HeatmapDownloadMin):
                    case nameof(AppSettings.HeatmapDownloadMax):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.ReceiveRate) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    case nameof(AppSettings.HeatmapUploadMin):
                    case nameof(AppSettings.HeatmapUploadMax):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.TransmitRate) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    case nameof(AppSettings.HeatmapTransmitMin):
                    case nameof(AppSettings.HeatmapTransmitMax):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.MaxRate) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    case nameof(AppSettings.HeatmapIperfTcpDownloadMin):
                    case nameof(AppSettings.HeatmapIperfTcpDownloadMax):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.IperfTcpDownload) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    case nameof(AppSettings.HeatmapIperfTcpUploadMin):
                    case nameof(AppSettings.HeatmapIperfTcpUploadMax):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.IperfTcpUpload) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    case nameof(AppSettings.HeatmapIperfUdpDownloadMin):
                    case nameof(AppSettings.HeatmapIperfUdpDownloadMax):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.IperfUdpDownload) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    case nameof(AppSettings.HeatmapIperfUdpUploadMin):
                    case nameof(AppSettings.HeatmapIperfUdpUploadMax):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.IperfUdpUpload) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    case nameof(AppSettings.HeatmapIperfUdpJitterMin):
                    case nameof(AppSettings.HeatmapIperfUdpJitterMax):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.IperfUdpJitter) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    // Quality types use a critical and acceptable pair instead of min and max.
                    case nameof(AppSettings.HeatmapLowSnrCritical):
                    case nameof(AppSettings.HeatmapLowSnrAcceptable):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.QualitySnr) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    case nameof(AppSettings.HeatmapLowRssiCritical):
                    case nameof(AppSettings.HeatmapLowRssiAcceptable):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.QualityRssi) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    case nameof(AppSettings.HeatmapHighNoiseCritical):
                    case nameof(AppSettings.HeatmapHighNoiseAcceptable):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.QualityNoise) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    case nameof(AppSettings.HeatmapLowSirCritical):
                    case nameof(AppSettings.HeatmapLowSirAcceptable):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.QualitySir) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    case nameof(AppSettings.HeatmapLowSecondaryRssiCritical):
                    case nameof(AppSettings.HeatmapLowSecondaryRssiAcceptable):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.QualitySecondaryRssi) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    case nameof(AppSettings.HeatmapLowDownloadCritical):
                    case nameof(AppSettings.HeatmapLowDownloadAcceptable):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.QualityDownload) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    case nameof(AppSettings.HeatmapLowUploadCritical):
                    case nameof(AppSettings.HeatmapLowUploadAcceptable):
                        if (appSettings.SurveyVisualizationTypeCurrent != VisualizationType.QualityUpload) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    // Reached when a reset ends; this one rebuild covers all thresholds changed
                    // during the reset.
                    case nameof(AppSettings.HeatmapResetSettingsFlag):
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    case nameof(AppSettings.IsPathVisible):
                        if (m_Tool.SurveyElement.DataRouteElement == null) break;
                        m_Tool.SurveyElement.DataRouteElement.IsPathVisible = appSettings.IsPathVisible;
                        break;

                    case nameof(AppSettings.SurveyDataPointMarkerTypeCurrent):
                        if (m_Tool.SurveyElement.DataRouteElement == null) break;
                        m_Tool.SurveyElement.DataRouteElement.MarkerTypeCurrent = appSettings.SurveyDataPointMarkerTypeCurrent;
                        break;

                    case nameof(AppSettings.IsUnmeasuredRegionVisible):
                        if (m_Tool.SurveyElement.VisualizationElement == null) break;
                        m_Tool.SurveyElement.VisualizationElement.IsGrayingOutEnabled = appSettings.IsUnmeasuredRegionVisible;
                        break;

                    // Updates the graying geometry of the existing heatmap, and also rebuilds the
                    // surveyed region even when no heatmap exists.
                    case nameof(AppSettings.IsInterpolatedRegionVisible):
                        if (m_Tool.SurveyElement.VisualizationElement != null)
                        {
                            m_Tool.SurveyElement.VisualizationElement.GrayingOutRegion = Painter.GetMeasuredRegionGeometry(m_Parent.Prototype, appSettings.IsInterpolatedRegionVisible);
                        }
                        UpdateSurveyedRegionElement();
                        break;

                    case nameof(AppSettings.AccessPointMarkerTypeCurrent):
                        UpdateAccessPointMarkersElement();
                        break;

                    case nameof(AppSettings.IsAccessPointMarkerTitleVisible):
                        if (m_Tool.SurveyElement.MarkersElement == null) break;
                        m_Tool.SurveyElement.MarkersElement.IsLabelsVisible = appSettings.IsAccessPointMarkerTitleVisible;
                        break;

                    case nameof(AppSettings.HeatmapGradientTypeCurrent):
                        // Only types that use a range gradient are redrawn when the gradient
                        // changes.
                        if (!appSettings.SurveyVisualizationTypeCurrent.IsVisualizationTypeForRangeVisualizationGradient()) break;
                        if (!appSettings.HeatmapResetSettingsFlag)
                        {
                            UpdateSurveyElement();
                        }
                        break;

                    // Triangulation visibility is handled by a rebuild rather than an in-place
                    // change.
                    case nameof(AppSettings.IsTriangulationVisible):
                        UpdateSurveyElement();
                        break;

                    case nameof(AppSettings.IsIsolinesVisible):
                        if (m_Tool.SurveyElement.VisualizationElement != null)
                        {
                            // Isoline borders show only when Root.Default.IsDev is set, whatever
                            // this setting says.
                            m_Tool.SurveyElement.VisualizationElement.IsIsolineBordersVisible = Root.Default.IsDev && appSettings.IsIsolinesVisible;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Closes the popup first, then starts relocating the access point behind the element.
        /// </summary>
        private void ApElement_BeginPositioningRequested(object sender, EventArgs args)
        {
            if (sender is SurveyAccessPointPopupElementViewModel vm)
            {
                m_PopupAccessPointMarker.IsOpen = false;
                BeginAccessPointRelocation(vm.Prototype);
            }
        }

        /// <summary>
        /// Closes the popup and rebuilds the markers from the snapshot as it now stands.
        /// </summary>
        private void ApElement_ResetPositionRequested(object sender, EventArgs args)
        {
            m_PopupAccessPointMarker.IsOpen = false;
            UpdateAccessPointMarkersElement();
        }
    }
}
