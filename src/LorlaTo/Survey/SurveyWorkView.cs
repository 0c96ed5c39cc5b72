/*
 * Shows the current survey snapshot's floor map in a zoomable, pannable WinForms control and
 * handles the user's work on it in three modes: placing scan points and running scans, calibrating
 * scale from two points, and viewing a heatmap with access point markers. Every position is stored
 * in map coordinates and converted to client pixels through a view origin and a zoom factor of
 * 1.25 raised to a power. Mouse input goes through a small drag state machine (hit test, load,
 * continue, end, save); a left release without movement is handled as a click whose effect depends
 * on the mode. The heatmap and the overlay of markers and paths are built on background tasks,
 * stored in fields, and drawn by OnPaint. Scanner and project events reach the view through
 * handlers hooked in the constructor, and results leave it through the DataChanged, ModeChanged,
 * ProgressChanged and related events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using LorlaTo.Controls;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Core.Exceptions;
using LorlaTo.Core.Policies;
using LorlaTo.Core.Survey;
using LorlaTo.Localization;
using LorlaTo.Properties;
using LorlaTo.Survey.II;
using LorlaTo.Visual.Dialogs;

namespace LorlaTo.Survey
{
    public class SurveyWorkView : UserControl
    {
        /// <summary>
        /// Size seen at the previous OnSizeChanged call, so each resize can work out how much the
        /// control grew or shrank.
        /// </summary>
        private Size m_ControlSize = Size.Empty;

        /// <summary>
        /// Map coordinate shown at the client's top-left pixel. The zoom factor is m_ZoomBase
        /// raised to m_ZoomPower, so power 0 is 1:1 and power 2 is 1.5625 screen pixels per map
        /// pixel.
        /// </summary>
        private Point m_ViewOrigin = Point.Empty;
        private readonly double m_ZoomBase = 1.25;
        private double m_ZoomPower = 0;

        /// <summary>
        /// Map size in map pixels, copied from the snapshot by UpdateCanvasSize and empty when
        /// there is no snapshot. Zoom limits and drag clamping are worked out from it.
        /// </summary>
        private Size m_CanvasSize = Size.Empty;

        /// <summary>
        /// Working map positions of the item being dragged. DragLoad fills them, DragContinue and
        /// DragEnd move them, OnPaint draws a ghost image there, and DragSave commits them and
        /// resets them to empty.
        /// </summary>
        private Point m_AccessPointOrigin = Point.Empty;
        private Point m_ScanPointOrigin = Point.Empty;
        private Point m_CalibrationPointOrigin = Point.Empty;

        /// <summary>
        /// Drag state. None means no drag is active. The target is a Mac for an access point, a
        /// Vertex for a scan point, an int index for a calibration point, and null for the view.
        /// The two positions hold the target's start position and the client point where the drag
        /// began. m_IsDragged becomes true on the first move, so a press and release with no move
        /// is treated as a click.
        /// </summary>
        private DragTargetType m_DragTargetType = DragTargetType.None;
        private object m_DragTarget = null;
        private Point m_DragTargetPosition = Point.Empty;
        private Point m_DragMousePosition = Point.Empty;
        private bool m_IsDragged = false;

        /// <summary>
        /// Map position under the mouse; set to null when the mouse leaves. Until the first mouse
        /// move it holds Point.Empty rather than null.
        /// </summary>
        private Point? m_HoveredMapPosition = Point.Empty;

        private ViewMode m_Mode = ViewMode.Scan;
        /// <summary>
        /// Vertex whose scan is running. It is non-null from the start of Scan until the scan ends
        /// or Undo cancels it, and while it is set OnPaint draws the animated marker there.
        /// </summary>
        private Vertex m_ScanVertex;
        private readonly ScanMarkerPainter m_ScanMarkerPainter;
        /// <summary>
        /// The heatmap scaled to map size is kept in m_VisualizationImage; it is null while a
        /// render runs or after one fails, and OnPaint then shows a grey veil. m_OverlayImage holds
        /// markers and paths, rendered at screen size for the current zoom.
        /// </summary>
        private Image m_VisualizationImage = null;
        private Image m_OverlayImage = null;
        private Mac? m_HighlightedBssid = null;
        /// <summary>
        /// Calibration points in map coordinates: index 0 is set by the first click and index 1 by
        /// the second. Both are needed before AdjustScaleForSnapshot can compute a scale.
        /// </summary>
        private readonly Point?[] m_CalibrationPoints = new Point?[2];
        /// <summary>
        /// Source for the newest overlay build. Each UpdateOverlayImages call cancels it and
        /// replaces it, so only the latest request is meant to paint.
        /// </summary>
        private CancellationTokenSource m_CtsOverlays = null;
        /// <summary>
        /// m_OverlaysSyncRoot makes overlay builds run one at a time, and m_SurveyDataSyncRoot
        /// wraps the snapshot-change reset. m_HeatmapSyncRoot is held for the whole of a heatmap
        /// render, while m_WaitHeatmapSyncRoot lets at most one further request wait behind the
        /// running render.
        /// </summary>
        private readonly Object m_OverlaysSyncRoot = new Object();
        private readonly Object m_SurveyDataSyncRoot = new Object();
        private readonly Object m_HeatmapSyncRoot = new Object();
        private readonly Object m_WaitHeatmapSyncRoot = new Object();
        /// <summary>
        /// Flags shared between the UI thread and render threads. The cancel flag is handed back to
        /// the painter on every progress callback, which is how a running render is stopped.
        /// </summary>
        private volatile bool m_IsHeatmapRendering = false;
        private volatile bool m_IsHeatmapRenderingCancelled = false;

        private IContainer components = null;
        /// <summary>
        /// One popup reused for access point, scan point and heatmap details. Showing new content
        /// replaces whatever it held before.
        /// </summary>
        private Balloon m_UniversalBalloon;

        public event EventHandler HoveredMapPositionChanged;
        public Point? HoveredMapPosition { get { return m_HoveredMapPosition; } }

        /// <summary>
        /// Double buffering with all painting in WM_PAINT avoids flicker while the map is redrawn
        /// on every zoom and drag. When App.Components is null no scanner or project events are
        /// hooked, so the view then reacts to neither scans nor snapshot changes.
        /// </summary>
        public SurveyWorkView()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            InitializeComponent();

            m_ScanMarkerPainter = new ScanMarkerPainter(this);
            m_ScanMarkerPainter.ImageUpdated += ScanMarkerPainter_ImageUpdated;

            if (App.Components != null)
            {
                App.Components.SurveyScanner.OperationProgressChanged += SurveyScanner_OperationProgressChanged;
                App.Components.SurveyScanner.OperationFailed += SurveyScanner_OperationFailed;
                App.Components.ProjectManagement.CurrentSnapshotChanged += ProjectManagement_CurrentSnapshotChanged;
            }
        }

        /// <summary>
        /// Setting the current mode again still raises ModeChanged; for Visualization it raises it
        /// twice and restarts the heatmap render. Leaving Scan mode is silently refused while a
        /// scan is running. Switching into Scan during a heatmap render sets the cancel flag, which
        /// the painter picks up at its next progress callback. Overlays are rebuilt at the end
        /// because each mode draws a different overlay.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(ViewMode.Scan)]
        public ViewMode Mode
        {
            get
            {
                return m_Mode;
            }
            set
            {
                if (m_Mode == value)
                {
                    //same mode
                    if (value == ViewMode.Visualization)
                    {
                        // force rebuild only in this case
                        OnModeChanged(new EventArgs());
                        UpdateHeatmap();
                    }
                    OnModeChanged(new EventArgs());
                    return;
                }

                // App.Components is used here without a null check, so changing the mode needs the
                // app components to exist.
                if (m_Mode == ViewMode.Scan && App.Components.SurveyScanner.IsBusy)
                {
                    //deny
                    return;
                }
                m_Mode = value;

                if (m_Mode == ViewMode.Visualization)
                {
                    UpdateHeatmap();
                }

                if (m_Mode == ViewMode.Scan && m_IsHeatmapRendering)
                {
                    // cancel heatmap render if it is not needed
                    m_IsHeatmapRenderingCancelled = true;
                }

                OnModeChanged(new EventArgs());
                UpdateOverlayImages();
            }
        }

        public event EventHandler ModeChanged;
        private void OnModeChanged(EventArgs args)
        {
            ModeChanged?.Invoke(this, args);
        }

        public event DataChangedEventHandler DataChanged;
        /// <summary>
        /// Copies the snapshot's map size; with no snapshot the canvas becomes empty.
        /// </summary>
        public void UpdateCanvasSize()
        {
            m_CanvasSize = App.Components.ProjectManagement.CurrentSnapshot == null ? Size.Empty : App.Components.ProjectManagement.CurrentSnapshot.MapSize;
        }
        /// <summary>
        /// Acts only when a project is open and the view is in Scan mode. A running scan is
        /// cancelled, and the marker and scan vertex are cleared, which makes Scan drop its result
        /// when the await returns. With no scan running, null is passed to RemovePoint and the
        /// snapshot decides which point goes. Either way, overlays are rebuilt and DataChanged is
        /// raised.
        /// </summary>
        public void Undo()
        {
            if (App.Components.ProjectManagement.CurrentProject != null && Mode == ViewMode.Scan)
            {
                if (App.Components.SurveyScanner.IsBusy)
                {
                    App.Components.SurveyScanner.CancelScan();

                    m_ScanMarkerPainter.Reset();
                    m_ScanVertex = null;
                }
                else
                {
                    App.Components.ProjectManagement.CurrentSnapshot.RemovePoint(null);
                }

                UpdateOverlayImages();

                RaiseDataChanged();
            }
        }

        /// <summary>
        /// Pixels per meter is the straight-line pixel distance between the two calibration points
        /// divided by the given distance in meters. For example, points (100,100) and (400,500) are
        /// sqrt(300²+400²) = 500 pixels apart, so a distance of 10 gives 50. Nothing happens unless
        /// a snapshot exists and both points are set.
        /// </summary>
        public void AdjustScaleForSnapshot(double distance)
        {
            if (App.Components.ProjectManagement.CurrentSnapshot != null &&
                m_CalibrationPoints[0] != null && m_CalibrationPoints[1] != null)
            {
                Point point1 = (Point)m_CalibrationPoints[0];
                Point point2 = (Point)m_CalibrationPoints[1];
                float ppm = (float)(Math.Sqrt(Math.Pow(point1.X - point2.X, 2) + Math.Pow(point1.Y - point2.Y, 2))/distance);
                App.Components.ProjectManagement.CurrentSnapshot.PixelsPerMeter = ppm;
            }
        }
        /// <summary>
        /// Runs when the project switches snapshots. The images belong to the old map, so they are
        /// disposed, and calibration points are cleared and reported. The canvas is resized and the
        /// zoom fitted when a new snapshot exists, then overlays and listeners are refreshed.
        /// </summary>
        private void ProjectManagement_CurrentSnapshotChanged(object sender, EventArgs args)
        {
            lock (m_SurveyDataSyncRoot)
            {
                m_VisualizationImage?.Dispose();
                m_VisualizationImage = null;
                m_OverlayImage?.Dispose();
                m_OverlayImage = null;

                m_CalibrationPoints[0] = null;
                m_CalibrationPoints[1] = null;
                OnCalibrationPointsChanged(new CalibrationPointsChangedEventArgs(m_CalibrationPoints[0], m_CalibrationPoints[1]));

                UpdateCanvasSize();
                if (App.Components.ProjectManagement.CurrentSnapshot != null)
                {
                    ZoomFit();
                }
                UpdateOverlayImages();

                RaiseDataChanged();
            }
        }
        /// <summary>
        /// Data is optional; Scan passes its ScanResult, or null when the result was discarded.
        /// </summary>
        private void RaiseDataChanged(object data = null)
        {
            var args = new DataChangedEventArgs(data);
            OnDataChanged(args);
        }
        private void OnDataChanged(DataChangedEventArgs args)
        {
            DataChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Subscriptions go straight to the scanner's own event. If the scanner does not exist at
        /// the time of subscribing, the handler is not stored anywhere.
        /// </summary>
        public event EventHandler IsBusyChanged
        {
            add
            {
                if (App.Components?.SurveyScanner != null)
                    App.Components.SurveyScanner.IsBusyChanged += value;
            }
            remove
            {
                if (App.Components?.SurveyScanner != null)
                    App.Components.SurveyScanner.IsBusyChanged -= value;
            }
        }
        public bool IsBusy
        {
            get
            {
                return App.Components.SurveyScanner.IsBusy;
            }
        }
        /// <summary>
        /// async void, so it returns to the caller at the await and finishes on the UI thread
        /// later. Setting m_ScanVertex first makes OnPaint show the scan marker. When a result
        /// arrives and m_ScanVertex is still set, the result becomes the vertex weight, the vertex
        /// is added to the snapshot, and aliases and networks are imported. If Undo cleared
        /// m_ScanVertex during the scan, the result is thrown away. The cleanup after the branch
        /// runs in every case.
        /// </summary>
        private async void Scan(Core.Survey.Snapshot snapshot, Vertex vertex)
        {
            m_ScanVertex = vertex;
            Invalidate();

            ScanResult sr = await App.Components.SurveyScanner.StartScan();

            if (sr != null)
            {
                if (m_ScanVertex != null)
                {
                    m_ScanVertex.Weight = sr;
                    if (snapshot != null)
                    {
                        snapshot.AddPoint(m_ScanVertex);

                        //import aliases and profiles
                        foreach (AccessPointSnapshot network in sr.Networks)
                        {
                            // Only aliases the snapshot does not already have are copied in, so an
                            // alias set in the snapshot is never overwritten by the repository.
                            string alias = App.Components.AliasRepository[network.Bssid];
                            if (!snapshot.AliasList.ContainsKey(network.Bssid) && alias != null)
                            {
                                snapshot.AliasList.Add(network.Bssid, alias);
                            }
                        }
                        // try to automatically select all networks with names equal to current adapter profile names, does not add more networks than allowed in the policy
                        foreach (string profileName in WlanScanner.Current.AdapterDescription.GetAdapterProfileNames())
                        {
                            // string.Equals is an exact, case-sensitive match. Several BSSIDs
                            // sharing one SSID can each be selected.
                            foreach (AccessPointSnapshot network in sr.Networks.Where(n => string.Equals(n.Ssid, profileName)))
                            {
                                // SelectedBssids.Count + 1 is the count after this addition, so
                                // the feature check is asked whether one more selected network is
                                // allowed.
                                if (!snapshot.SelectedBssids.Contains(network.Bssid) &&
                                    App.Components.KeyActivator.IsFeatureResolved(AppFeatureType.NoLimitOfVisualNetworks, snapshot.SelectedBssids.Count + 1))
                                {
                                    snapshot.SelectedBssids.Add(network.Bssid);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Nulling sr makes DataChanged report no result for a cancelled scan point.
                    sr = null;
                }
            }

            // The marker is reset and the vertex cleared whether the scan succeeded, failed or was
            // cancelled, so no stale marker stays on the map.
            m_ScanMarkerPainter.Reset();
            m_ScanVertex = null;
            Invalidate();
            UpdateOverlayImages();

            RaiseDataChanged(sr);
        }
        /// <summary>
        /// Maps scanner steps to feedback: Initial rebuilds overlays and notifies listeners,
        /// ActiveScan spins the marker, and Scan shows Done out of Total. Any other step is
        /// ignored.
        /// </summary>
        private void SurveyScanner_OperationProgressChanged(object sender, SurveyScanner.OperationProgressEventArgs<SurveyScanner.OperationStepType> args)
        {
            switch (args.StepTypeCurrent)
            {
                case SurveyScanner.OperationStepType.Initial:
                    UpdateOverlayImages();
                    RaiseDataChanged();
                    break;
                case SurveyScanner.OperationStepType.ActiveScan:
                    m_ScanMarkerPainter.AnimateSpin();
                    break;
                case SurveyScanner.OperationStepType.Scan:
                    m_ScanMarkerPainter.AnimateProgress(args.Total, args.Done);
                    break;
            }
        }
        /// <summary>
        /// The scanner may raise this off the UI thread, so the handler re-invokes itself on the
        /// control's thread before showing a dialog. The user's choice is written into args: Retry
        /// accepts a retry and Cancel declines it. A disposed view declines without asking.
        /// </summary>
        private void SurveyScanner_OperationFailed(object sender, SurveyScanner.OperationFailedEventArgs args)
        {
            if (!IsDisposed)
            {
                if (InvokeRequired)
                {
                    InvokeHelper.InvokeOperation(this, new SurveyScanner.OperationFailedEventHandler(SurveyScanner_OperationFailed), sender, args);
                    return;
                }

                args.IsRetryAccepted = MsgForm.ShowDialog(ParentForm, MsgForm.IconType.Warning, Lang.SRV_MB_CAPT_SCAN_ERROR, Lang.SRV_MB_SCAN_ERROR, MsgForm.ButtonsType.RetryCancel, true) == DialogResult.Retry;
            }
            else
            {
                args.IsRetryAccepted = false;
            }
        }

        public event ProgressChangedEventHandler ProgressChanged;
        /// <summary>
        /// Runs only in Visualization mode with a snapshot. Clearing the image first makes OnPaint
        /// show the grey veil until the background render finishes.
        /// </summary>
        public void UpdateHeatmap()
        {
            if (Mode == ViewMode.Visualization && App.Components.ProjectManagement.CurrentSnapshot != null)
            {
                m_VisualizationImage = null;
                Task.Factory.StartNew(UpdateHeatmapThreadFunc);
            }
        }
        /// <summary>
        /// Lock handoff: the first request takes m_HeatmapSyncRoot at once. A second request that
        /// arrives during that render takes m_WaitHeatmapSyncRoot, sets the cancel flag, and blocks
        /// until the first render releases. A third request that arrives while the second waits
        /// gets neither lock and returns without rendering, because the waiting request will render
        /// the newest snapshot state anyway.
        /// </summary>
        private void UpdateHeatmapThreadFunc()
        {
            try
            {
                // The progress handler is attached for each call and removed in finally, so
                // overlapping calls each keep a handler attached while they run.
                App.Components.Painter.RenderProgressChanged += Painter_RenderProgressChanged;
                var heatmapLockTaken = false;
                Monitor.TryEnter(m_HeatmapSyncRoot, ref heatmapLockTaken);
                if (!heatmapLockTaken)
                {
                    Monitor.TryEnter(m_WaitHeatmapSyncRoot, ref heatmapLockTaken);
                    if (heatmapLockTaken)
                    {
                        //cancel previous heatmap
                        m_IsHeatmapRenderingCancelled = true;

                        // Blocks until the running render returns, which the cancel flag speeds
                        // up. The wait lock is released only after the render lock is held, so a
                        // later request still sees a waiter and gives up.
                        Monitor.Enter(m_HeatmapSyncRoot);
                        Monitor.Exit(m_WaitHeatmapSyncRoot);

                        heatmapLockTaken = true;
                    }
                }
                if (heatmapLockTaken)
                {
                    m_IsHeatmapRendering = true;
                    // The cancel flag is reset only after the lock is held, so a cancel meant for
                    // the previous render does not stop this one.
                    m_IsHeatmapRenderingCancelled = false;

                    // The snapshot is read here, at render time, so the result reflects the latest
                    // data rather than the data at request time.
                    Image img = HeatmapManagement.Default.GetHeatmapImage(App.Components.ProjectManagement.CurrentSnapshot);
                    if (img != null)
                    {
                        // image from pallet color set should be scaled to fit to canvas size
                        m_VisualizationImage = new Bitmap(img, App.Components.ProjectManagement.CurrentSnapshot.MapSize);
                    }
                    else
                    {
                        m_VisualizationImage = null;
                    }

                    // Invalidate can be called from this worker thread, and the next paint picks
                    // up the new image.
                    m_IsHeatmapRendering = false;
                    Invalidate();
                }
            }
            catch (Exception ex)
            {
                // A failed render is logged and leaves the image null, so the grey veil stays
                // until the next request.
                App.Components.Debug.Log(ImportanceType.Error, ex);

                m_VisualizationImage = null;
                m_IsHeatmapRendering = false;
                Invalidate();
            }
            finally
            {
                // A request that got neither lock still reaches finally, so the exit is guarded by
                // IsEntered.
                if (Monitor.IsEntered(m_HeatmapSyncRoot))
                {
                    Monitor.Exit(m_HeatmapSyncRoot);
                }
                App.Components.Painter.RenderProgressChanged -= Painter_RenderProgressChanged;
            }
        }

        private void Painter_RenderProgressChanged(object sender, ProgressChangedCancelEventArgs args)
        {
            // The painter reports a fraction, so 0.42 becomes 42 percent. The same callback hands
            // the cancel flag back to the painter.
            var progressArgs = new ProgressChangedEventArgs((int)(100.0 * args.ProgressPercentage), null);
            OnProgressChanged(progressArgs);
            args.IsCancelled = m_IsHeatmapRenderingCancelled;
        }

        /// <summary>
        /// Cancels the previous build and starts a new one. Passing the token to StartNew skips a
        /// task that was cancelled before it started, and UpdateOverays checks the token again
        /// under the lock, so queued older builds give way to the newest one.
        /// </summary>
        public Task UpdateOverlayImages()
        {
            m_CtsOverlays?.Cancel();
            m_CtsOverlays = new CancellationTokenSource();
            return Task.Factory.StartNew(() => { UpdateOverays(m_CtsOverlays.Token); }, m_CtsOverlays.Token);
        }
        /// <summary>
        /// Builds the overlay at screen size for the current zoom, so markers keep a fixed pixel
        /// size. Scan mode draws the selected networks' signal markers and path. Visualization mode
        /// also passes a list filtered to the current floor when multifloor mode is on and allowed,
        /// and null lists when access point markers are hidden. Invalidate runs even when the build
        /// was skipped.
        /// </summary>
        private void UpdateOverays(CancellationToken token)
        {
            lock (m_OverlaysSyncRoot)
            {
                // overlays will not be updated if operation canceled or there is no project
                if (!token.IsCancellationRequested && App.Components.ProjectManagement.CurrentSnapshot != null)
                {
                    // The Graphics object is used only to read the DPI: 144 DPI gives a scale of
                    // 1.5 relative to the standard 96.
                    using (Graphics g = CreateGraphics())
                    {
                        var mDpi = g.DpiX / 96;
                        // For example, a 1000x800 map at zoom power 1 (factor 1.25) gives a
                        // 1250x1000 overlay.
                        var size = ToScreenCoords(App.Components.ProjectManagement.CurrentSnapshot.MapSize);
                        var neededBssids = new List<Mac>(App.Components.ProjectManagement.CurrentSnapshot.SelectedBssids);
                        var floorNeededBssids = Settings.Default.IsMultifloorModeEnabled && App.Components.KeyActivator.IsFeatureResolved(AppFeatureType.EnableMultifloorMode)
                            ? App.Components.ProjectManagement.GetCurrentFloorBssids()
                            : neededBssids;

                        if (Mode == ViewMode.Scan)
                        {
                            m_OverlayImage = App.Components.Painter.GetScanOverlayImage(size, App.Components.ProjectManagement.CurrentSnapshot, (ScanPointMarkerStyle)Settings.Default.ScanPointMarkerType, neededBssids, VisualizationType.Signal, Settings.Default.IsPathVisible, GetZoomFactor(), mDpi);
                        }
                        else if (Mode == ViewMode.Visualization)
                        {
                            // Passing null for both lists is the painter's way of showing no
                            // access point markers.
                            if (!Settings.Default.IsAccessPointMarkersVisible)
                            {
                                neededBssids = null;
                                floorNeededBssids = null;
                            }

                            m_OverlayImage = App.Components.Painter.GetVisualizationOverlayImage(
                                size,
                                App.Components.ProjectManagement.CurrentSnapshot,
                                neededBssids,
                                floorNeededBssids,
                                m_HighlightedBssid, Settings.Default.AccessPointMarkersRssiMin,
                                true,
                                (ScanPointMarkerStyle)Settings.Default.ScanPointMarkerType,
                                App.Components.ProjectManagement.CurrentSnapshot.SelectedBssids,
                                HeatmapManagement.Default.VisualizationTypeCurrent,
                                Settings.Default.IsPathVisible,
                                GetZoomFactor(), mDpi);
                        }
                    }
                }
            }
            Invalidate();
        }

        private void OnProgressChanged(ProgressChangedEventArgs args)
        {
            ProgressChanged?.Invoke(this, args);
        }

        public event EventHandler HighlightedBssidChanged;
        /// <summary>
        /// Overlays are rebuilt and the event raised only when the value actually changes, compared
        /// with Nullable.Equals so null and a value differ.
        /// </summary>
        [Browsable(false)]
        public Mac? HighlightedBssid
        {
            get
            {
                return m_HighlightedBssid;
            }
            set
            {
                if (!Nullable.Equals(m_HighlightedBssid, value))
                {
                    m_HighlightedBssid = value;
                    UpdateOverlayImages();
                    OnHighlightedBssidChanged(new EventArgs());
                }
            }
        }
        /// <summary>
        /// Repaints only the marker's square while a scan is running. For example, a 40x40 marker
        /// on a vertex at screen point (200,150) invalidates the rectangle (180,130,40,40). With no
        /// scan vertex, the whole control is repainted.
        /// </summary>
        private void ScanMarkerPainter_ImageUpdated(object sender, EventArgs args)
        {
            if (m_ScanVertex != null)
            {
                Point logicPoint = new Point((int)Math.Round(m_ScanVertex.X), (int)Math.Round(m_ScanVertex.Y));
                Point center = ToScreenCoords(logicPoint);
                Size markerSize = m_ScanMarkerPainter.ImageSize;
                var region = new Rectangle(center.X - markerSize.Width / 2, center.Y - markerSize.Height / 2, markerSize.Width, markerSize.Height);
                Invalidate(region);
            }
            else
            {
                Invalidate();
            }
        }
        private void OnHighlightedBssidChanged(EventArgs args)
        {
            HighlightedBssidChanged?.Invoke(this, args);
        }

        public event CalibrationPointsChangedEventHandler CalibrationPointsChanged;
        private void OnCalibrationPointsChanged(CalibrationPointsChangedEventArgs args)
        {
            CalibrationPointsChanged?.Invoke(this, args);
        }

        /// <summary>
        /// A click while the balloon is open only closes it. Access point markers take priority:
        /// the last BSSID in the hit list is highlighted. Otherwise, a click inside the surveyed
        /// region shows the values stored at that map location. A click outside the region, or
        /// where the snapshot has no value, shows nothing.
        /// </summary>
        private void ShowVisualizationBalloon(Point location)
        {
            if (m_UniversalBalloon.IsVisible)
            {
                m_UniversalBalloon.Hide();
                return;
            }

            if (App.Components.ProjectManagement.CurrentSnapshot != null)
            {
                var hittedBssids = GetHittedBssids(location);
                if (hittedBssids.Count > 0)
                {
                    ShowAccessPointBalloon(location, hittedBssids);
                    HighlightedBssid = hittedBssids[hittedBssids.Count - 1];
                    return;
                }

                // try to find SignalValues at the scan point and network are selected correctly
                Vector vector;
                // The click is converted to map coordinates because the surveyed region and the
                // snapshot values are both kept in map coordinates.
                var hitPoint = ToLogicCoords(location);
                var region = App.Components.Painter.GetSurveyedRegion(App.Components.ProjectManagement.CurrentSnapshot, 1);
                if (region.IsVisible(hitPoint))
                {
                    vector = new Vector(hitPoint.X, hitPoint.Y);
                    var sr = App.Components.ProjectManagement.CurrentSnapshot.GetValueForLocation(vector);
                    if (sr != null)
                    {
                        var networks = new List<AccessPointSnapshot>(sr.Networks);
                        ShowHeatmapBalloon(location, networks);
                    }
                }
            }
        }
        /// <summary>
        /// A marker's hit box has the 29x32 size of the access point bitmap and is anchored
        /// bottom-center at the marker's screen position. For example, an access point at screen
        /// (300,200) is hit inside (286,168,29,32). Only selected BSSIDs whose weight reaches the
        /// RSSI threshold count. The list is empty when markers are hidden.
        /// </summary>
        private List<Mac> GetHittedBssids(Point point)
        {
            var bssids = new List<Mac>();
            if (Settings.Default.IsAccessPointMarkersVisible)
            {
                var selectedBssids = App.Components.ProjectManagement.CurrentSnapshot.SelectedBssids;
                var accessPointsLocations = App.Components.ProjectManagement.CurrentSnapshot.GetAccessPointsLocationsFor(selectedBssids);
                Rectangle buttomRect = new Rectangle();
                buttomRect.Size = Resources.Srv_AccessPoint_29x32.Size;
                foreach (var loc in accessPointsLocations)
                {
                    if (selectedBssids.Contains(loc.Key) && Settings.Default.AccessPointMarkersRssiMin <= (double)loc.Value.Weight)
                    {
                        Point logicPoint = new Point((int)Math.Round(loc.Value.X), (int)Math.Round(loc.Value.Y));
                        Point bottom = ToScreenCoords(logicPoint);
                        buttomRect.Location = new Point(bottom.X - buttomRect.Width / 2, bottom.Y - buttomRect.Height);
                        if (buttomRect.Contains(point))
                        {
                            bssids.Add(loc.Key);
                        }
                    }
                }
            }
            return bssids;
        }
        /// <summary>
        /// Picks the header and sorts networks, best first, by the measure the current
        /// visualization shows. Unknown types get no header and keep their order. Only selected
        /// networks are listed, each named by its alias, then its SSID, then its BSSID text. When
        /// none remain, the control shows its no-networks text.
        /// </summary>
        private void ShowHeatmapBalloon(Point location, List<AccessPointSnapshot> networks)
        {
            string header;
            switch (HeatmapManagement.Default.VisualizationTypeCurrent)
            {
                case VisualizationType.Signal:
                case VisualizationType.AccessPointCoverage:
                case VisualizationType.BandCoverage:
                case VisualizationType.PhyModeCoverage:
                case VisualizationType.LowSignal:
                    header = String.Format(Lang.SRV_POP_RSSI_INFO, Lang.GLOB_DBM);
                    // Comparing t with o rather than o with t gives descending order, so the
                    // strongest value comes first.
                    networks.Sort((o, t) => t.Rssi.CompareTo(o.Rssi));
                    break;
                case VisualizationType.SignalToInterferenceRatio:
                case VisualizationType.OverlappingChannels:
                    header = String.Format(Lang.SRV_POP_SIR_INFO, Lang.GLOB_DB);
                    networks.Sort((o, t) => t.Sir.CompareTo(o.Sir));
                    break;
                case VisualizationType.HttpsDownload:
                case VisualizationType.LowHttpsDownload:
                    header = String.Format(Lang.SRV_POP_DOWNLOAD_SPEED_INFO, Lang.GLOB_MBPS);
                    networks.Sort((o, t) => t.HttpDownloadBitsPerSec.CompareTo(o.HttpDownloadBitsPerSec));
                    break;
                case VisualizationType.HttpsUpload:
                case VisualizationType.LowHttpsUpload:
                    header = String.Format(Lang.SRV_POP_UPLOAD_SPEED_INFO, Lang.GLOB_MBPS);
                    networks.Sort((o, t) => t.HttpUploadBitsPerSec.CompareTo(o.HttpUploadBitsPerSec));
                    break;
                case VisualizationType.WirelessTransmitRate:
                    header = String.Format(Lang.SRV_POP_WIRELESS_TRANSMIT_RATE_INFO, Lang.GLOB_MBPS);
                    networks.Sort((o, t) => t.TransmitRateBitsPerSec.CompareTo(o.TransmitRateBitsPerSec));
                    break;

                default:
                    header = null;
                    break;
            }

            // layout networks
            List<(string name, string value)> labelList = new List<(string, string)>(networks.Count);
            foreach (var network in networks)
            {
                if (App.Components.ProjectManagement.CurrentSnapshot.SelectedBssids.Contains(network.Bssid))
                {
                    string name;
                    if (!App.Components.ProjectManagement.CurrentSnapshot.AliasList.TryGetValue(network.Bssid, out name))
                    {
                        name = String.IsNullOrEmpty(network.Ssid) ? network.Bssid.ToString() : network.Ssid;
                    }

                    var value = HeatmapManagement.Default.GetFormattedCurrentValue(network);

                    labelList.Add((name, value));
                }
            }

            m_UniversalBalloon.Content = new HeatmapContextControl(header, Lang.SRV_POP_NO_NETWORKS, labelList);
            m_UniversalBalloon.Show(PointToScreen(location));
        }
        /// <summary>
        /// Builds entries for the hit BSSIDs only, with the alias (null when there is none) and
        /// whether the access point has a manual location. The control is new each time, so its
        /// handlers are wired up again on each call.
        /// </summary>
        private void ShowAccessPointBalloon(Point location, List<Mac> bssids)
        {
            var list = new List<(AccessPointSnapshot network, string name, bool isPositioned)>();
            foreach (var network in App.Components.ProjectManagement.CurrentSnapshot.GetFullNetworkList())
            {
                if (bssids.Contains(network.Bssid))
                {
                    string alias;
                    // TryGetValue leaves alias null when the BSSID has no alias.
                    App.Components.ProjectManagement.CurrentSnapshot.AliasList.TryGetValue(network.Bssid, out alias);
                    var isPositioned = App.Components.ProjectManagement.CurrentSnapshot.AccessPointLocations.ContainsKey(network.Bssid);

                    list.Add((network, alias, isPositioned));
                }
            }
            var ctl = new AccessPointContextControl(list);
            ctl.HighlightRequested += AccessPointContextControl_HighlightRequested;
            ctl.ManualPositioningChanged += AccessPointContextControl_ManualPositioningChanged;
            m_UniversalBalloon.Content = ctl;
            m_UniversalBalloon.Show(PointToScreen(location));
        }
        private void AccessPointContextControl_HighlightRequested(object sender, AccessPointSnapshotEventArgs args)
        {
            HighlightedBssid = args.Network.Bssid;
        }
        /// <summary>
        /// Toggles manual placement. A manually placed access point loses its stored location, and
        /// the balloon closes and overlays are rebuilt. One without a stored location is pinned at
        /// the position the snapshot currently computes for it, which makes it draggable in
        /// DragHitTest. Both branches mark the snapshot as changed.
        /// </summary>
        private void AccessPointContextControl_ManualPositioningChanged(object sender, AccessPointSnapshotEventArgs args)
        {
            var locations = App.Components.ProjectManagement.CurrentSnapshot.AccessPointLocations;

            var bssid = args.Network.Bssid;
            if (locations.ContainsKey(bssid))
            {
                locations.Remove(bssid);
                App.Components.ProjectManagement.CurrentSnapshot.HasChanges = true;

                m_UniversalBalloon.Hide();
                UpdateOverlayImages();
            }
            else
            {
                var location = App.Components.ProjectManagement.CurrentSnapshot.GetAccessPointsLocationsFor(Enumerable.Repeat(bssid, 1))[bssid];
                var item = new PointF((float)location.X, (float)location.Y);
                locations.Add(bssid, item);
                App.Components.ProjectManagement.CurrentSnapshot.HasChanges = true;
            }
        }
        /// <summary>
        /// For a click elsewhere in the app, (MouseButtons | Left) == Left holds when no button, or
        /// only the left button, is down. If the pointer is then over the visible part of the map,
        /// the close is cancelled, so map clicks are left to the view's own mouse handling.
        /// </summary>
        private void UniversalBalloon_Closing(object sender, ToolStripDropDownClosingEventArgs args)
        {
            if (args.CloseReason == ToolStripDropDownCloseReason.AppClicked)
            {
                // check if it is barbaric close, should not close balloon in that case
                if ((Control.MouseButtons | MouseButtons.Left) == MouseButtons.Left)
                {
                    Point point = PointToClient(Control.MousePosition);
                    // The map rectangle is turned into screen coordinates and cut down to the
                    // client area, so clicks on the background outside the map still close the
                    // balloon.
                    Rectangle rect = new Rectangle(Point.Empty, App.Components.ProjectManagement.CurrentSnapshot.MapSize);
                    rect = ToScreenCoords(rect);
                    rect.Intersect(this.ClientRectangle);
                    if (rect.Contains(point))
                    {
                        args.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// The vertex goes into the control's Tag, and the relocate and remove handlers read it
        /// back from there.
        /// </summary>
        private void ShowScanPointBalloon(Point location, Vertex vertex)
        {
            var ctl = new ScanPointContextControl();
            ctl.Tag = vertex;
            ctl.RelocateRequested += ScanPointContextControl_RelocateRequested;
            ctl.RemoveRequested += ScanPointContextControl_RemoveRequested;
            m_UniversalBalloon.Content = ctl;
            m_UniversalBalloon.Show(PointToScreen(location));
        }
        /// <summary>
        /// Starts a command drag at the vertex. DragHitTest picks scan points only for a command
        /// drag in Scan mode, so the following mouse moves carry the point and the next left
        /// release commits it. A mouse down before then does not restart the drag, because
        /// DragBegin ignores calls while a drag is active.
        /// </summary>
        private void ScanPointContextControl_RelocateRequested(object sender, EventArgs args)
        {
            var control = sender as ScanPointContextControl;
            if (control != null)
            {
                var vertex = control.Tag as Vertex;
                if (vertex != null)
                {
                    DragBegin(ToScreenCoords(new Point((int)vertex.X, (int)vertex.Y)), DragCauseType.Cmd);
                    m_UniversalBalloon.Hide();
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// After removing the point, the heatmap and overlays are rebuilt because both depend on
        /// the set of scan points.
        /// </summary>
        private void ScanPointContextControl_RemoveRequested(object sender, EventArgs args)
        {
            var control = sender as ScanPointContextControl;
            if (control != null)
            {
                var vertex = control.Tag as Vertex;
                if (vertex != null)
                {
                    App.Components.ProjectManagement.CurrentSnapshot.RemovePoint(vertex);

                    m_UniversalBalloon.Hide();
                    UpdateHeatmap();
                    UpdateOverlayImages();
                }
            }
        }

        /// <summary>
        /// For example, power 2 gives 1.5625, power -2 gives 0.64, and power 0 gives 1.
        /// </summary>
        private double GetZoomFactor()
        {
            return Math.Pow(m_ZoomBase, m_ZoomPower);
        }
        /// <summary>
        /// The smallest zoom at which the canvas still fills half the client. For example, a client
        /// of 800x600 and a canvas of 1600x1200 give min(400/1600, 300/1200) = 0.25, so the power
        /// is log(0.25)/log(1.25) ≈ -6.21.
        /// </summary>
        private double GetPrefferedMinZoomPower(Size canvas)
        {
            var clientSize = new SizeF(ClientSize.Width / 2, ClientSize.Height / 2);
            return Math.Log(Math.Min(clientSize.Width / canvas.Width, clientSize.Height / canvas.Height)) / Math.Log(m_ZoomBase);
        }
        /// <summary>
        /// A fixed upper limit: 1.25^5.85 is about 3.69 screen pixels per map pixel, whatever the
        /// canvas size.
        /// </summary>
        private double GetPrefferedMaxZoomPower(Size canvas)
        {
            return 5.85;
        }
        /// <summary>
        /// The power at which the whole canvas just fits the client. For example, 800x600 over
        /// 1600x1200 gives a ratio of 0.5 and a power of about -3.11.
        /// </summary>
        private double GetFitZoomPower(Size canvas)
        {
            return Math.Log(Math.Min((double)ClientSize.Width / (double)canvas.Width, (double)ClientSize.Height / (double)canvas.Height)) / Math.Log(m_ZoomBase);
        }
        /// <summary>
        /// Screen to map: the view origin plus the screen offset divided by the factor, rounded.
        /// For example, at factor 1.5625 with origin (100,50), screen (156,78) maps to
        /// (199.84,99.92), which rounds to (200,100).
        /// </summary>
        private Point ToLogicCoords(Point point)
        {
            var factor = GetZoomFactor();
            double x = ((double)m_ViewOrigin.X + (double)point.X / factor);
            double y = ((double)m_ViewOrigin.Y + (double)point.Y / factor);
            return new Point((int)Math.Round(x), (int)Math.Round(y));
        }
        /// <summary>
        /// Sizes and drag offsets have no origin to add, so only the scale is applied.
        /// </summary>
        private Size ToLogicCoords(Size size)
        {
            var factor = GetZoomFactor();
            double width = ((double)size.Width / factor);
            double height = ((double)size.Height / factor);
            return new Size((int)Math.Round(width), (int)Math.Round(height));
        }
        /// <summary>
        /// Same mapping as the point version, computed in float for a whole rectangle.
        /// </summary>
        private Rectangle ToLogicCoords(Rectangle rect)
        {
            var factor = (float)GetZoomFactor();
            float x = ((float)(double)m_ViewOrigin.X + (float)rect.X / factor);
            float y = ((float)(double)m_ViewOrigin.Y + (float)rect.Y / factor);
            float width = ((float)rect.Width / factor);
            float height = ((float)rect.Height / factor);
            return new Rectangle((int)Math.Round(x), (int)Math.Round(y), (int)Math.Round(width), (int)Math.Round(height));
        }
        /// <summary>
        /// Map to screen, the inverse of ToLogicCoords. With the same origin and factor, map
        /// (200,100) goes to (156.25,78.125), which rounds to (156,78).
        /// </summary>
        private Point ToScreenCoords(Point point)
        {
            var factor = GetZoomFactor();
            double x = (factor * ((double)point.X - (double)m_ViewOrigin.X));
            double y = (factor * ((double)point.Y - (double)m_ViewOrigin.Y));
            return new Point((int)Math.Round(x), (int)Math.Round(y));
        }
        private Size ToScreenCoords(Size size)
        {
            var factor = GetZoomFactor();
            double width = (factor * (double)size.Width);
            double height = (factor * (double)size.Height);
            return new Size((int)Math.Round(width), (int)Math.Round(height));
        }
        private Rectangle ToScreenCoords(Rectangle rect)
        {
            var factor = GetZoomFactor();
            double x = (factor * ((double)rect.X - (double)m_ViewOrigin.X));
            double y = (factor * ((double)rect.Y - (double)m_ViewOrigin.Y));
            double width = (factor * (double)rect.Width);
            double height = (factor * (double)rect.Height);
            return new Rectangle((int)Math.Round(x), (int)Math.Round(y), (int)Math.Round(width), (int)Math.Round(height));
        }
        /// <summary>
        /// Scales the whole image into the screen rectangle of the given map region, so images
        /// drawn at a different pixel size still line up with the map.
        /// </summary>
        private void DrawImage(Graphics graphics, Image image, Point origin, Size size)
        {
            Rectangle region = new Rectangle(origin, size);
            region = ToScreenCoords(region);
            graphics.DrawImage(image, region);
        }

        /// <summary>
        /// Clamps the power, then keeps the anchor screen point over the same map point. The map
        /// point under the anchor is found before the change, then converted back with the new
        /// zoom, and the drift between the two becomes the offset that UpdateViewOrigin takes back.
        /// A clamped power equal to the current one does nothing.
        /// </summary>
        private void ZoomTo(double power, Point magnetic)
        {
            var min = GetPrefferedMinZoomPower(m_CanvasSize);
            var max = GetPrefferedMaxZoomPower(m_CanvasSize);
            var targetPower = Math.Max(min, Math.Min(power, max));
            if (m_ZoomPower != targetPower)
            {
                Point logicMagneticPoint = ToLogicCoords(magnetic);
                m_ZoomPower = targetPower;
                Point magneticPoint = ToScreenCoords(logicMagneticPoint);
                var offset = new Size(magnetic.X - magneticPoint.X, magnetic.Y - magneticPoint.Y);
                UpdateViewOrigin(offset);
                UpdateOverlayImages();
                Invalidate();
            }
        }
        /// <summary>
        /// At or below the fit zoom the canvas is centered. For example, a 1600x1200 canvas in an
        /// 800x600 client at factor 0.4 gives an origin of (-200,-150), leaving background on each
        /// side. Above the fit zoom the origin moves by the offset, converted to map units, and is
        /// clamped so the view cannot scroll past the canvas edges. On an axis where the canvas is
        /// still smaller than the view, preferredLeftTop lets the origin go negative so the map
        /// stays centered on that axis.
        /// </summary>
        private void UpdateViewOrigin(Size offset)
        {
            var fitPower = GetFitZoomPower(m_CanvasSize);
            if (m_ZoomPower <= fitPower)
            {
                var factor = GetZoomFactor();
                m_ViewOrigin = new Point(
                    (int)((m_CanvasSize.Width - ClientSize.Width / factor) / 2),
                    (int)((m_CanvasSize.Height - ClientSize.Height / factor) / 2)
                );
            }
            else
            {
                // The offset is in screen pixels and is subtracted, so a positive offset moves the
                // visible content right or down.
                offset = ToLogicCoords(offset);
                var clientSize = ToLogicCoords(ClientSize);
                var preferredLeftTop = new Point(Math.Max(0, (clientSize.Width - m_CanvasSize.Width) / 2), Math.Max(0, (clientSize.Height - m_CanvasSize.Height) / 2));
                int x = Math.Max(0 - preferredLeftTop.X, Math.Min(m_ViewOrigin.X - offset.Width, m_CanvasSize.Width - clientSize.Width + preferredLeftTop.X));
                int y = Math.Max(0 - preferredLeftTop.Y, Math.Min(m_ViewOrigin.Y - offset.Height, m_CanvasSize.Height - clientSize.Height + preferredLeftTop.Y));
                m_ViewOrigin = new Point(x, y);
            }
            Invalidate();
        }
        /// <summary>
        /// Rounding snaps a fractional power, such as a fit power of -3.11, to whole steps: -3.11 +
        /// 1 rounds to -2. The anchor is the client center, so the middle of the view stays put.
        /// </summary>
        public void ZoomIn()
        {
            var magnetic = new Point(ClientRectangle.X + ClientRectangle.Width / 2, ClientRectangle.Y + ClientRectangle.Height / 2);
            double power = Math.Round(m_ZoomPower + 1);
            ZoomTo(power, magnetic);
        }
        /// <summary>
        /// For example, from -3.11 this gives -4.11, which rounds to -4, before ZoomTo clamps it to
        /// the minimum.
        /// </summary>
        public void ZoomOut()
        {
            var magnetic = new Point(ClientRectangle.X + ClientRectangle.Width / 2, ClientRectangle.Y + ClientRectangle.Height / 2);
            double power = Math.Round(m_ZoomPower - 1);
            ZoomTo(power, magnetic);
        }
        /// <summary>
        /// The Point.Empty anchor has no effect on placement, because UpdateViewOrigin centers the
        /// canvas whenever the power is at or below the fit power.
        /// </summary>
        public void ZoomFit()
        {
            double power = GetFitZoomPower(m_CanvasSize);
            ZoomTo(power, Point.Empty);
        }

        /// <summary>
        /// Checks targets in priority order and stops at the first hit. Calibration points are hit
        /// by the mouse in Calibration mode within 12 screen pixels. Scan points are hit only by a
        /// command in Scan mode. Access points with a manual location are hit by the mouse in
        /// Visualization mode. Any other mouse press inside the client pans the view. A command
        /// that finds no scan point gets None.
        /// </summary>
        private void DragHitTest(Point location, DragCauseType cause, out DragTargetType type, out object target)
        {
            type = DragTargetType.None;
            target = null;
            if (type == DragTargetType.None && Mode == ViewMode.Calibration && cause == DragCauseType.Mouse)
            {
                var factor = GetZoomFactor();
                // The 12-pixel screen radius is turned into map units: at factor 2 it is 6 map
                // pixels, so the hit area keeps the same size on screen at every zoom.
                var radius = 12.0 / factor;
                var hitPoint = ToLogicCoords(location);
                for (int i = 0; i < 2; i++)
                {
                    if (m_CalibrationPoints[i] != null)
                    {
                        var vector = new Vector((m_CalibrationPoints[i].Value.X - hitPoint.X), (m_CalibrationPoints[i].Value.Y - hitPoint.Y));
                        if (vector.Length <= radius)
                        {
                            type = DragTargetType.CalibrationPoint;
                            target = i;
                            break;
                        }
                    }
                }
            }
            if (type == DragTargetType.None && Mode == ViewMode.Scan && cause == DragCauseType.Cmd)
            {
                var factor = GetZoomFactor();
                var radius = 12.0 / factor;
                var hitPoint = ToLogicCoords(location);
                var hitVector = new Vector(hitPoint.X, hitPoint.Y);
                var vertex = App.Components.ProjectManagement.CurrentSnapshot.GetVertexIn(hitVector, radius);
                if (vertex != null)
                {
                    type = DragTargetType.ScanPoint;
                    target = vertex;
                }
            }
            if (type == DragTargetType.None && Mode == ViewMode.Visualization && cause == DragCauseType.Mouse)
            {
                var hittedBssids = GetHittedBssids(location);
                foreach (var bssid in hittedBssids)
                {
                    if (App.Components.ProjectManagement.CurrentSnapshot.AccessPointLocations.ContainsKey(bssid))
                    {
                        type = DragTargetType.AccessPoint;
                        target = bssid;
                        break;
                    }
                }
            }
            if (type == DragTargetType.None)
            {
                if (ClientRectangle.Contains(location) && cause == DragCauseType.Mouse)
                {
                    type = DragTargetType.View;
                    target = null;
                }
            }
        }
        /// <summary>
        /// Copies the target's current map position, truncated to whole pixels, into its working
        /// field. For View nothing is copied here; DragBegin takes the view origin directly.
        /// </summary>
        private void DragLoad(DragTargetType type, object target)
        {
            if (type == DragTargetType.AccessPoint)
            {
                var bssid = (Mac)target;
                var locations = App.Components.ProjectManagement.CurrentSnapshot.AccessPointLocations;
                var origin = locations[bssid];
                m_AccessPointOrigin = new Point((int)origin.X, (int)origin.Y);
            }
            else if (type == DragTargetType.ScanPoint)
            {
                var vertex = (Vertex)target;
                m_ScanPointOrigin = new Point((int)vertex.X, (int)vertex.Y);
            }
            else if (type == DragTargetType.CalibrationPoint)
            {
                int index = (int)target;
                var origin = (PointF)m_CalibrationPoints[index].Value;
                m_CalibrationPointOrigin = new Point((int)origin.X, (int)origin.Y);
            }
        }
        /// <summary>
        /// Commits the working position and clears it. Access point and scan point moves mark the
        /// snapshot as changed; a scan point move also re-renders the heatmap because the
        /// measurement now sits somewhere else. A calibration point that would land exactly on the
        /// other point is dropped, so the two points never coincide and the scale never divides a
        /// zero distance.
        /// </summary>
        private void DragSave(DragTargetType type, object target)
        {
            if (type == DragTargetType.AccessPoint)
            {
                var bssid = (Mac)target;
                App.Components.ProjectManagement.CurrentSnapshot.AccessPointLocations[bssid] = m_AccessPointOrigin;
                App.Components.ProjectManagement.CurrentSnapshot.HasChanges = true;
                m_AccessPointOrigin = Point.Empty;

                UpdateOverlayImages();
            }
            else if (type == DragTargetType.ScanPoint)
            {
                var vertex = (Vertex)target;
                var vector = new Vector(m_ScanPointOrigin.X, m_ScanPointOrigin.Y);
                App.Components.ProjectManagement.CurrentSnapshot.RelocatePoint(vertex, vector);
                App.Components.ProjectManagement.CurrentSnapshot.HasChanges = true;
                m_ScanPointOrigin = Point.Empty;

                UpdateHeatmap();
                UpdateOverlayImages();
            }
            else if (type == DragTargetType.CalibrationPoint)
            {
                int index = (int)target;
                Point calculatedPoint = m_CalibrationPointOrigin;
                m_CalibrationPointOrigin = Point.Empty;
                if
                (
                    (index == 0 && (!m_CalibrationPoints[1].HasValue || !calculatedPoint.Equals(m_CalibrationPoints[1].Value)))
                    ||
                    (index == 1 && (!m_CalibrationPoints[0].HasValue || !calculatedPoint.Equals(m_CalibrationPoints[0].Value)))
                )
                {
                    //actually changes
                    m_CalibrationPoints[index] = calculatedPoint;

                    UpdateOverlayImages();
                    OnCalibrationPointsChanged(new CalibrationPointsChangedEventArgs(m_CalibrationPoints[0], m_CalibrationPoints[1]));
                }
            }
        }
        /// <summary>
        /// Ignored while a drag is active. The hit test may return None, in which case the later
        /// move and release handlers do nothing and the release is a plain click.
        /// </summary>
        private void DragBegin(Point location, DragCauseType cause)
        {
            if (m_DragTargetType == DragTargetType.None)
            {
                DragHitTest(location, cause, out m_DragTargetType, out m_DragTarget);
                DragLoad(m_DragTargetType, m_DragTarget);
                switch (m_DragTargetType)
                {
                    case DragTargetType.View:
                        m_DragTargetPosition = m_ViewOrigin;
                        break;
                    case DragTargetType.AccessPoint:
                        m_DragTargetPosition = m_AccessPointOrigin;
                        break;
                    case DragTargetType.ScanPoint:
                        m_DragTargetPosition = m_ScanPointOrigin;
                        break;
                    case DragTargetType.CalibrationPoint:
                        m_DragTargetPosition = m_CalibrationPointOrigin;
                        break;
                }
                m_DragMousePosition = location;
                m_IsDragged = false;
            }
        }
        /// <summary>
        /// The offset is measured from the drag start, not from the last move, and applied to the
        /// start position, so rounding does not build up over many moves. For example, at factor 2
        /// a mouse move of (+20,-10) is (10,-5) in map units, taking an access point from (300,200)
        /// to (310,195). Every move event counts as a drag, which stops OnMouseUp from treating the
        /// release as a click.
        /// </summary>
        private void DragContinue(Point location)
        {
            if (m_DragTargetType != DragTargetType.None)
            {
                var offset = new Size(location.X - m_DragMousePosition.X, location.Y - m_DragMousePosition.Y);
                offset = ToLogicCoords(offset);
                switch (m_DragTargetType)
                {
                    // Panning moves the origin against the mouse so the map follows the pointer,
                    // with the same clamping as UpdateViewOrigin.
                    case DragTargetType.View:
                        {
                            var clientSize = ToLogicCoords(ClientSize);
                            var preferredLeftTop = new Point(Math.Max(0, (clientSize.Width - m_CanvasSize.Width) / 2), Math.Max(0, (clientSize.Height - m_CanvasSize.Height) / 2));
                            int x = Math.Max(0 - preferredLeftTop.X, Math.Min(m_DragTargetPosition.X - offset.Width, m_CanvasSize.Width - clientSize.Width + preferredLeftTop.X));
                            int y = Math.Max(0 - preferredLeftTop.Y, Math.Min(m_DragTargetPosition.Y - offset.Height, m_CanvasSize.Height - clientSize.Height + preferredLeftTop.Y));
                            m_ViewOrigin = new Point(x, y);
                        }
                        break;
                    case DragTargetType.AccessPoint:
                        {
                            var original = m_DragTargetPosition;
                            // Dragged items are clamped to the canvas, from 0 to its width and
                            // height inclusive.
                            int x = Math.Max(0, Math.Min(original.X + offset.Width, m_CanvasSize.Width));
                            int y = Math.Max(0, Math.Min(original.Y + offset.Height, m_CanvasSize.Height));
                            m_AccessPointOrigin = new Point(x, y);
                        }
                        break;
                    case DragTargetType.ScanPoint:
                        {
                            var original = m_DragTargetPosition;
                            int x = Math.Max(0, Math.Min(original.X + offset.Width, m_CanvasSize.Width));
                            int y = Math.Max(0, Math.Min(original.Y + offset.Height, m_CanvasSize.Height));
                            m_ScanPointOrigin = new Point(x, y);
                        }
                        break;
                    case DragTargetType.CalibrationPoint:
                        {
                            var original = m_DragTargetPosition;
                            int x = Math.Max(0, Math.Min(original.X + offset.Width, m_CanvasSize.Width));
                            int y = Math.Max(0, Math.Min(original.Y + offset.Height, m_CanvasSize.Height));
                            m_CalibrationPointOrigin = new Point(x, y);
                        }
                        break;
                }
                m_IsDragged = true;
                Invalidate();
            }
        }
        /// <summary>
        /// Works out the final position from the release point, in the same way as DragContinue,
        /// and commits it only when the target was actually moved. The drag state is reset whenever
        /// a target was held, so the next press starts afresh. The dragged flag is read before the
        /// reset.
        /// </summary>
        private void DragEnd(Point location, out bool dragged)
        {
            dragged = m_IsDragged;
            if (m_DragTargetType != DragTargetType.None)
            {
                if (m_IsDragged)
                {
                    var offset = new Size(location.X - m_DragMousePosition.X, location.Y - m_DragMousePosition.Y);
                    offset = ToLogicCoords(offset);
                    switch (m_DragTargetType)
                    {
                        case DragTargetType.View:
                            {
                                var clientSize = ToLogicCoords(ClientSize);
                                var preferredLeftTop = new Point(Math.Max(0, (clientSize.Width - m_CanvasSize.Width) / 2), Math.Max(0, (clientSize.Height - m_CanvasSize.Height) / 2));
                                int x = Math.Max(0 - preferredLeftTop.X, Math.Min(m_DragTargetPosition.X - offset.Width, m_CanvasSize.Width - clientSize.Width + preferredLeftTop.X));
                                int y = Math.Max(0 - preferredLeftTop.Y, Math.Min(m_DragTargetPosition.Y - offset.Height, m_CanvasSize.Height - clientSize.Height + preferredLeftTop.Y));
                                m_ViewOrigin = new Point(x, y);
                            }
                            break;
                        case DragTargetType.AccessPoint:
                            {
                                var original = m_DragTargetPosition;
                                int x = Math.Max(0, Math.Min(original.X + offset.Width, m_CanvasSize.Width));
                                int y = Math.Max(0, Math.Min(original.Y + offset.Height, m_CanvasSize.Height));
                                m_AccessPointOrigin = new Point(x, y);
                            }
                            break;
                        case DragTargetType.ScanPoint:
                            {
                                var original = m_DragTargetPosition;
                                int x = Math.Max(0, Math.Min(original.X + offset.Width, m_CanvasSize.Width));
                                int y = Math.Max(0, Math.Min(original.Y + offset.Height, m_CanvasSize.Height));
                                m_ScanPointOrigin = new Point(x, y);
                            }
                            break;
                        case DragTargetType.CalibrationPoint:
                            {
                                var original = m_DragTargetPosition;
                                int x = Math.Max(0, Math.Min(original.X + offset.Width, m_CanvasSize.Width));
                                int y = Math.Max(0, Math.Min(original.Y + offset.Height, m_CanvasSize.Height));
                                m_CalibrationPointOrigin = new Point(x, y);
                            }
                            break;
                    }
                    DragSave(m_DragTargetType, m_DragTarget);
                    Invalidate();
                }
                m_DragTargetType = DragTargetType.None;
                m_DragTarget = null;
                m_DragTargetPosition = Point.Empty;
                m_DragMousePosition = Point.Empty;
                m_IsDragged = false;
            }
        }

        /// <summary>
        /// Draws in layers: tiled background, map, the mode's layer, and then a ghost of the item
        /// being dragged. The graphics state is saved and restored around the drawing so the
        /// smoothing mode does not leak to other painting.
        /// </summary>
        protected override void OnPaint(PaintEventArgs args)
        {
            base.OnPaint(args);

            var mDpi = new System.Drawing.PointF(args.Graphics.DpiX / 96, args.Graphics.DpiY / 96);

            // Below 150 percent display scaling the small bitmaps are used; at 150 percent or more
            // the double-size bitmaps are used.
            bool mNeedHighDpiOverlay = Math.Max(mDpi.X, mDpi.Y) < 1.5f;

            GraphicsState state = args.Graphics.Save();
            args.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            using (TextureBrush backgroundBrush = new TextureBrush(Resources.Srv_WorkBackground_670x516))
            {
                // fill background with texture
                args.Graphics.FillRectangle(backgroundBrush, this.ClientRectangle);
            }
            if (App.Components.ProjectManagement.CurrentSnapshot != null)
            {
                // map
                DrawImage(args.Graphics, App.Components.ProjectManagement.CurrentSnapshot.MapImage, Point.Empty, App.Components.ProjectManagement.CurrentSnapshot.MapSize);

                // modes
                if (Mode == ViewMode.Visualization)
                {
                    // rgb
                    if (m_VisualizationImage != null)
                    {
                        DrawImage(args.Graphics, m_VisualizationImage, Point.Empty, App.Components.ProjectManagement.CurrentSnapshot.MapSize);
                    }
                    else
                    {
                        // apply semitransparent overlay to show that redraw is required by some reason
                        using (SolidBrush overlayBrush = new SolidBrush(Color.FromArgb(128, 128, 128, 128)))
                        {
                            args.Graphics.FillRectangle(overlayBrush, this.ClientRectangle);
                        }
                    }

                    // semitransparent info
                    if (m_OverlayImage != null)
                    {
                        DrawImage(args.Graphics, m_OverlayImage, Point.Empty, App.Components.ProjectManagement.CurrentSnapshot.MapSize);
                    }
                }
                else if (Mode == ViewMode.Scan)
                {
                    // old scan points and routes
                    if (m_OverlayImage != null)
                    {
                        DrawImage(args.Graphics, m_OverlayImage, Point.Empty, App.Components.ProjectManagement.CurrentSnapshot.MapSize);
                    }
                    // The scan marker is centered on the vertex, matching the region invalidated
                    // in ScanMarkerPainter_ImageUpdated.
                    if (m_ScanVertex != null && m_ScanMarkerPainter.Image != null)
                    {
                        var markerImage = m_ScanMarkerPainter.Image;
                        var point = ToScreenCoords(new Point((int)m_ScanVertex.X, (int)m_ScanVertex.Y));
                        var region = new Rectangle(point.X - markerImage.Width / 2, point.Y - markerImage.Height / 2, markerImage.Width, markerImage.Height);
                        args.Graphics.DrawImage(markerImage, region);
                    }
                }
                else if (Mode == ViewMode.Calibration)
                {
                    // The line is drawn three times, each narrower than the last (translucent
                    // black at 5, white at 4, steel blue at 2, times the DPI scale), giving a blue
                    // line with a light edge and a soft shadow.
                    Image image = mNeedHighDpiOverlay ? Resources.Srv_Point_12x18 : Resources.Srv_Point_24x36;
                    if(m_CalibrationPoints[0] != null)
                    {
                        var origin = ToScreenCoords(m_CalibrationPoints[0].Value);
                        if (m_CalibrationPoints[1] != null)
                        {
                            var destination = ToScreenCoords(m_CalibrationPoints[1].Value);
                            using (Pen pen = new Pen(Color.FromArgb(100, Color.Black), 5 * mDpi.X))
                            {
                                args.Graphics.DrawLine(pen, origin, destination);
                            }
                            using (Pen pen = new Pen(Color.White, 4 * mDpi.X))
                            {
                                args.Graphics.DrawLine(pen, origin, destination);
                            }
                            using (Pen pen = new Pen(Color.SteelBlue, 2 * mDpi.X))
                            {
                                args.Graphics.DrawLine(pen, origin, destination);
                            }
                            // Pins are anchored at 19/24 of their height: for a 24x36 pin the
                            // point sits 12 pixels from the left and 28 pixels from the top.
                            destination = new Point(destination.X - image.Width / 2, destination.Y - (image.Height * 19 / 24));
                            var region2 = new Rectangle(destination, image.Size);
                            args.Graphics.DrawImage(image, region2);
                        }

                        origin = new Point(origin.X - image.Width / 2, origin.Y - (image.Height * 19 / 24));
                        var region1 = new Rectangle(origin, image.Size);
                        args.Graphics.DrawImage(image, region1);
                    }
                }

                // drag 'n' drop
                if (m_DragTargetType == DragTargetType.AccessPoint)
                {
                    // Anchored bottom-center, as in GetHittedBssids, so the ghost appears where
                    // the marker will be dropped.
                    Image image = mNeedHighDpiOverlay ? Resources.Srv_AccessPointTransparent_29x32 : Resources.Srv_AccessPointTransparent_58x64;
                    var point = ToScreenCoords(m_AccessPointOrigin);
                    point = new Point(point.X - image.Width / 2, point.Y - image.Height);
                    var region = new Rectangle(point, image.Size);
                    args.Graphics.DrawImage(image, region);
                }
                else if (m_DragTargetType == DragTargetType.ScanPoint)
                {
                    Image image;

                    var pForScreenCoords = ToScreenCoords(m_ScanPointOrigin);
                    var pointType = (ScanPointMarkerStyle)Settings.Default.ScanPointMarkerType;
                    // This condition holds for every style except Detailed, which uses a taller
                    // image anchored at 21/24 of its height; for 64x82 that is 71 pixels down.
                    if (pointType == ScanPointMarkerStyle.Numbered || pointType == ScanPointMarkerStyle.Simple || pointType != ScanPointMarkerStyle.Detailed)
                    {
                        image = mNeedHighDpiOverlay ? Resources.Srv_PointTransparent_12x18 : Resources.Srv_PointTransparent_24x36;
                        pForScreenCoords = new Point(pForScreenCoords.X - image.Width / 2, pForScreenCoords.Y - (image.Height * 19 / 24));
                    }
                    else
                    {
                        image = mNeedHighDpiOverlay ? Resources.Srv_DetailedPointTransparent_32x41 : Resources.Srv_DetailedPointTransparent_64x82;
                        pForScreenCoords = new Point(pForScreenCoords.X - image.Width / 2, pForScreenCoords.Y - (image.Height * 21 / 24));
                    }
                    var region = new Rectangle(pForScreenCoords, image.Size);
                    args.Graphics.DrawImage(image, region);
                }
                else if (m_DragTargetType == DragTargetType.CalibrationPoint)
                {
                    // Uses the same pin anchor as the placed calibration points, so the ghost
                    // lines up with where the point will land.
                    Image image = mNeedHighDpiOverlay ? Resources.Srv_PointTransparent_12x18 : Resources.Srv_PointTransparent_24x36;
                    var pForScreenCoords = ToScreenCoords(m_CalibrationPointOrigin);
                    pForScreenCoords = new Point(pForScreenCoords.X - image.Width / 2, pForScreenCoords.Y - (image.Height * 19 / 24));
                    var region = new Rectangle(pForScreenCoords, image.Size);
                    args.Graphics.DrawImage(image, region);
                }
            }
            args.Graphics.Restore(state);
        }
        /// <summary>
        /// Only the left button starts a drag. Any button hides the balloon.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs args)
        {
            base.OnMouseDown(args);
            if (args.Button == MouseButtons.Left)
            {
                DragBegin(args.Location, DragCauseType.Mouse);
            }

            m_UniversalBalloon.Hide();
        }
        /// <summary>
        /// The hovered position is not updated during a drag, so listeners keep the last position
        /// from before the drag.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs args)
        {
            base.OnMouseMove(args);
            if (m_DragTargetType == DragTargetType.None)
            {
                m_HoveredMapPosition = ToLogicCoords(args.Location);
                OnHoveredMapPositionChanged(new EventArgs());
            }
            else
            {
                DragContinue(args.Location);
            }
        }
        /// <summary>
        /// While a drag is active, leaving the control keeps the last hovered position.
        /// </summary>
        protected override void OnMouseLeave(EventArgs args)
        {
            base.OnMouseLeave(args);
            if (m_DragTargetType == DragTargetType.None)
            {
                m_HoveredMapPosition = null;
                OnHoveredMapPositionChanged(new EventArgs());
            }
        }
        /// <summary>
        /// A left release that was not a drag is a click. In Calibration mode the first click
        /// inside the canvas sets point 0 and a second click at a different spot sets point 1;
        /// further clicks are ignored, and set points are moved by dragging. In Scan mode a click
        /// near an existing vertex opens its balloon; otherwise a new scan starts when one more
        /// point is allowed, no scan is running, and the click is inside the canvas. In
        /// Visualization mode the click opens the details balloon.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs args)
        {
            base.OnMouseUp(args);
            if (args.Button == MouseButtons.Left)
            {
                DragEnd(args.Location, out bool dragged);
                if (!dragged)
                {
                    if (Mode == ViewMode.Calibration)
                    {
                        Point logicPoint = ToLogicCoords(args.Location);
                        Rectangle bounds = new Rectangle(Point.Empty, m_CanvasSize);
                        if (bounds.Contains(logicPoint))
                        {
                            if (m_CalibrationPoints[0] == null)
                            {
                                m_CalibrationPoints[0] = logicPoint;
                                Invalidate();
                                OnCalibrationPointsChanged(new CalibrationPointsChangedEventArgs(m_CalibrationPoints[0], m_CalibrationPoints[1]));
                            }
                            else if (m_CalibrationPoints[1] == null && !logicPoint.Equals(m_CalibrationPoints[0].Value))
                            {
                                m_CalibrationPoints[1] = logicPoint;
                                Invalidate();
                                OnCalibrationPointsChanged(new CalibrationPointsChangedEventArgs(m_CalibrationPoints[0], m_CalibrationPoints[1]));
                            }
                        }
                    }
                    else if (Mode == ViewMode.Scan)
                    {
                        Core.Survey.Snapshot snapshot = App.Components.ProjectManagement.CurrentSnapshot;

                        double factor = GetZoomFactor();

                        Point point = ToLogicCoords(args.Location);
                        Vector vector = new Vector(point.X, point.Y);

                        // The 12-pixel screen radius matches the one DragHitTest uses, so a click
                        // and a command drag find the same vertex.
                        Vertex vertex = snapshot.GetVertexIn(vector, 12.0 / factor);

                        if (vertex != null)
                        {
                            ShowScanPointBalloon(args.Location, vertex);
                        }
                        else if (App.Components.KeyActivator.UsingFeature(AppFeatureType.NoLimitOfScanPoints, snapshot.ScanPointCount + 1)
                            && !App.Components.SurveyScanner.IsBusy)
                        {
                            // try to create new point if license policy allows
                            Rectangle bounds = new Rectangle(Point.Empty, m_CanvasSize);
                            if (bounds.Contains(point))
                            {
                                Scan(snapshot, new Vertex(vector, null));
                            }
                        }
                    }
                    else if (Mode == ViewMode.Visualization)
                    {
                        ShowVisualizationBalloon(args.Location);
                    }
                }
            }
        }
        /// <summary>
        /// Each wheel event moves exactly one power step, whatever the size of Delta, and the step
        /// is anchored at the cursor so the point under it stays fixed.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs args)
        {
            base.OnMouseWheel(args);
            if (args.Delta != 0)
            {
                double power = Math.Round(m_ZoomPower + Math.Sign(args.Delta));
                ZoomTo(power, args.Location);
            }
        }
        /// <summary>
        /// Shortcuts need Ctrl: Z undoes, plus zooms in, minus zooms out, and 0 fits the map, on
        /// both the main keyboard and the keypad.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs args)
        {
            base.OnKeyDown(args);
            if (args.Control)
            {
                switch (args.KeyCode)
                {
                    case Keys.Z:
                        Undo();
                        break;
                    case Keys.Oemplus:
                    case Keys.Add:
                        ZoomIn();
                        break;
                    case Keys.OemMinus:
                    case Keys.Subtract:
                        ZoomOut();
                        break;
                    case Keys.NumPad0:
                    case Keys.D0:
                        ZoomFit();
                        break;
                }
            }
        }
        /// <summary>
        /// Passes half of the size change as the offset, so the content stays centered while the
        /// control grows or shrinks. On the first call m_ControlSize is empty, so the offset is
        /// half the full size. At or below the fit zoom the canvas is simply re-centered.
        /// </summary>
        protected override void OnSizeChanged(EventArgs args)
        {
            base.OnSizeChanged(args);

            Size offset = new Size((Width - m_ControlSize.Width) / 2, (Height - m_ControlSize.Height) / 2);
            UpdateViewOrigin(offset);
            m_ControlSize = this.Size;
        }
        /// <summary>
        /// A null args throws a ParameterException instead of raising the event.
        /// </summary>
        protected virtual void OnHoveredMapPositionChanged(EventArgs args)
        {
            if (args == null)
            {
                throw new ParameterException(nameof(args), args);
            }

            HoveredMapPositionChanged?.Invoke(this, args);
        }

        protected override void Dispose(bool disposing)
        {
            // The components container owns the balloon, so disposing it also disposes the
            // balloon.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the shared balloon and the control's fixed layout. Hooking Closing here is what
        /// lets clicks on the map keep the balloon open.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            m_UniversalBalloon = new Balloon(components);
            SuspendLayout();
            // 
            // m_UniversalBalloon
            // 
            m_UniversalBalloon.ArrowSize = 15;
            m_UniversalBalloon.BackColor = Color.White;
            m_UniversalBalloon.Opacity = 0.95;
            m_UniversalBalloon.Padding = new Padding(5);
            m_UniversalBalloon.Closing += UniversalBalloon_Closing;
            // 
            // SurveyWorkView
            // 
            AutoScaleMode = AutoScaleMode.None;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            DoubleBuffered = true;
            Name = "SurveyWorkView";
            Size = new Size(527, 325);
            ResumeLayout(false);
        }

        /// <summary>
        /// Mouse is a real button press; Cmd is the relocate command from the scan point balloon.
        /// DragHitTest accepts different targets for each cause.
        /// </summary>
        private enum DragCauseType
        {
            Mouse = 0,
            Cmd = 1,
        }

        /// <summary>
        /// Kind of item held by the current drag; None means no drag is active.
        /// </summary>
        private enum DragTargetType
        {
            None = 0,
            View = 1,
            AccessPoint = 2,
            ScanPoint = 3,
            CalibrationPoint = 4,
        }

        /// <summary>
        /// Scan places and measures points, Visualization shows the heatmap, and Calibration sets
        /// the two scale points.
        /// </summary>
        public enum ViewMode
        {
            Scan = 0,
            Visualization = 1,
            Calibration = 2,
        }
    }
}
