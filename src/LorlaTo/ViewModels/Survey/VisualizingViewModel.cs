/*
 * Keeps the survey map's heatmap, data route, surveyed region and access point markers in step
 * with the snapshot and the display settings, and handles clicks, drags and popups on that map.
 * UpdateSurveyElement is the entry point: each call takes a new request token so that only the
 * latest request may publish results. It may first finish the snapshot's pending visualization
 * calculation with progress, then queue its parameters for the single ProcessPendingUpdatesAsync
 * loop, which builds elements off the UI thread and posts them back through the dispatcher. Shared
 * state is guarded by m_SyncRoot, and progress is split into phases: calculation up to 35, data
 * scale up to 45, rendering up to 100.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using BaseFramework;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Configuration;
using LorlaTo.Controls;
using LorlaTo.Controls.Survey;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels.Survey;

/// <summary>
/// View model for the visualizing mode of a snapshot. Settings, snapshot and tool events all lead
/// to UpdateSurveyElement or to in-place edits of existing map elements. It must be disposed to
/// detach those handlers, including the one on the static AppSettings.Default.
/// </summary>
public class VisualizingViewModel : ViewModel, IDisposable
{
    /// <summary>
    /// Lowest percentage shown while busy. Deferred calculation progress is clamped up to it, so
    /// the bar never starts at zero.
    /// </summary>
    private const double MINIMUM_PROGRESS_VALUE = 10.0;

    /// <summary>
    /// Percentage at which the deferred visualization calculation phase ends. Calculation progress
    /// of 0–100 is scaled by 0.35 into this band.
    /// </summary>
    private const double DEFERRED_CALC_PROGRESS_END = 35.0;

    /// <summary>
    /// Percentage reached once the actual data scale range has been computed. When
    /// m_MapRenderProgressToTail is set, render progress fills the band from here to 100.
    /// </summary>
    private const double ACTUAL_SCALE_PROGRESS_END = 45.0;

    private bool m_IsDisposed;

    private readonly SnapshotViewModel m_Parent;

    private readonly MapViewSurveyTool m_Tool;

    private readonly ISurveyDisplaySettings m_DisplaySettings;

    private bool m_IsBusy;

    private double m_ProgressPercentage;

    /// <summary>
    /// Lock for the request queue, the run flag, the cancellation sources and the deferred
    /// calculation fields. Those fields are read and written from both UI and worker threads.
    /// </summary>
    private readonly object m_SyncRoot;

    /// <summary>
    /// Cancellation source of the update that ProcessPendingUpdatesAsync is running now, or null
    /// when none is running. A newer queued request cancels it.
    /// </summary>
    private CancellationTokenSource m_Cts;

    private bool m_IsPopupOpen;

    /// <summary>
    /// Incremented by every UpdateSurveyElement call. Any work holding an older value is stale, and
    /// its results are dropped before they reach the map.
    /// </summary>
    private int m_UpdateSurveyElementRequestToken;

    /// <summary>
    /// True while a ProcessPendingUpdatesAsync loop is running. It ensures that at most one loop
    /// drains the pending request.
    /// </summary>
    private bool m_IsRunActive;

    /// <summary>
    /// The pending fields below hold only the latest queued request. A newer UpdateSurveyElement
    /// overwrites them, so requests coalesce rather than pile up.
    /// </summary>
    private bool m_HasPendingUpdate;

    private DispatcherPriority m_PendingPriority;

    private bool m_PendingFull;

    private VisualizationType m_PendingType;

    private Painter.HeatmapOptions? m_PendingOptions;

    private int m_PendingRequestToken;

    private AccessPointDescription? m_AccessPointTagParameter;

    private readonly PopupViewModel m_PopupHeatmapPosition;

    private readonly PopupViewModel m_PopupAccessPointMarker;

    /// <summary>
    /// Data scale type seen at the last rebuild or data scale change. UpdateForDataScaleTypeChange
    /// compares against it to detect a switch into or out of the Actual scale.
    /// </summary>
    private HeatmapDataScaleType m_OldHeatmapDataScaleType;

    /// <summary>
    /// Set while this class raises the snapshot's DataPointsUpdated itself, so
    /// Prototype_DataPointsUpdated does not start a recursive update.
    /// </summary>
    private bool m_IsEnsuringPendingVisualization;

    /// <summary>
    /// The running deferred visualization calculation, shared between the synchronous and the
    /// asynchronous ensure paths. Only one runs at a time.
    /// </summary>
    private Task? m_DeferredCalcTask;

    private CancellationTokenSource? m_DeferredCalcCts;

    private ThrottledDeferredCalcProgress? m_DeferredCalcProgress;

    /// <summary>
    /// Set when a deferred calculation ran to completion but the snapshot has not yet been told to
    /// announce updated data points.
    /// </summary>
    private bool m_IsDeferredCalcNotifyPending;

    /// <summary>
    /// When true, render progress is mapped into the 45–100 band and always treated as busy, rather
    /// than shown raw.
    /// </summary>
    private bool m_MapRenderProgressToTail;

    /// <summary>
    /// UI dispatcher captured by the first UpdateSurveyElement call. While it is null, the busy
    /// change skips the command requery and render progress is dropped.
    /// </summary>
    private Dispatcher m_UiDispatcher;

    public SnapshotViewModel Parent => m_Parent;

    public MapViewSurveyTool Tool => m_Tool;

    public bool IsBusy
    {
        get
        {
            return m_IsBusy;
        }
        private set
        {
            // Beyond raising the change, busy changes ask WPF to re-query command states. Undo and
            // Redo are disabled while busy, and their buttons update only on such a requery.
            if (m_IsBusy != value)
            {
                m_IsBusy = value;
                RaisePropertyChangedEvent("IsBusy");
                if (m_UiDispatcher != null)
                {
                    m_UiDispatcher.BeginInvoke((Action)CommandManager.InvalidateRequerySuggested, DispatcherPriority.Background);
                }
            }
        }
    }

    public double ProgressPercentage
    {
        get
        {
            return m_ProgressPercentage;
        }
        private set
        {
            if (m_ProgressPercentage != value)
            {
                m_ProgressPercentage = value;
                RaisePropertyChangedEvent("ProgressPercentage");
            }
        }
    }

    public PopupViewModel PopupHeatmapPosition => m_PopupHeatmapPosition;

    public PopupViewModel PopupAccessPointMarker => m_PopupAccessPointMarker;

    /// <summary>
    /// Closes both popups before undoing, because their content may describe positions the undo
    /// changes. Markers are rebuilt afterwards to show restored access point positions.
    /// </summary>
    public ICommand UndoCommand => Cmd.Create(delegate
    {
        PopupHeatmapPosition.IsOpen = false;
        PopupAccessPointMarker.IsOpen = false;
        m_Parent.Prototype.History.Undo();
        UpdateAccessPointMarkersElement();
    }, () => !IsBusy && m_Parent.Prototype.History.CanUndo);

    /// <summary>
    /// Mirror of UndoCommand for redo, with the same popup closing, the same marker rebuild and the
    /// same busy guard.
    /// </summary>
    public ICommand RedoCommand => Cmd.Create(delegate
    {
        PopupHeatmapPosition.IsOpen = false;
        PopupAccessPointMarker.IsOpen = false;
        m_Parent.Prototype.History.Redo();
        UpdateAccessPointMarkersElement();
    }, () => !IsBusy && m_Parent.Prototype.History.CanRedo);

    /// <summary>
    /// Throws ParameterException for any null argument. The initial data scale type is read from
    /// the current visualization type, so the first data scale change is compared against the real
    /// starting scale.
    /// </summary>
    public VisualizingViewModel(SnapshotViewModel parent, MapViewSurveyTool tool, ISurveyDisplaySettings displaySettings)
    {
        if (parent == null)
        {
            throw new ParameterException("parent", parent);
        }
        if (tool == null)
        {
            throw new ParameterException("tool", tool);
        }
        if (displaySettings == null)
        {
            throw new ParameterException("displaySettings", displaySettings);
        }
        m_IsDisposed = false;
        m_Parent = parent;
        m_Tool = tool;
        m_DisplaySettings = displaySettings;
        m_IsBusy = false;
        m_ProgressPercentage = 0.0;
        m_SyncRoot = new object();
        m_Cts = null;
        m_UpdateSurveyElementRequestToken = 0;
        m_IsRunActive = false;
        m_HasPendingUpdate = false;
        m_PendingPriority = DispatcherPriority.Background;
        m_PendingFull = false;
        m_PendingType = VisualizationType.Rssi;
        m_PendingOptions = null;
        m_PendingRequestToken = 0;
        m_IsPopupOpen = false;
        m_OldHeatmapDataScaleType = m_DisplaySettings.SurveyVisualizationTypeCurrent.GetDataScaleType();
        m_AccessPointTagParameter = null;
        m_PopupHeatmapPosition = new PopupViewModel();
        m_PopupAccessPointMarker = new PopupViewModel();
        m_IsEnsuringPendingVisualization = false;
        m_DeferredCalcTask = null;
        m_DeferredCalcCts = null;
        m_DeferredCalcProgress = null;
        m_IsDeferredCalcNotifyPending = false;
        m_MapRenderProgressToTail = false;
        m_UiDispatcher = null;
        // Every handler attached here is detached in Dispose. The AppSettings.Default subscription
        // would otherwise keep this instance alive.
        m_Parent.Prototype.PropertyChanged += Prototype_PropertyChanged;
        m_Parent.Prototype.DataPointsUpdated += Prototype_DataPointsUpdated;
        m_Tool.PosLeftRequested += Tool_PosLeftRequested;
        m_Tool.PosRightRequested += Tool_PosRightRequested;
        m_Tool.ApDragEndRequested += Tool_DragEndRequested;
        m_PopupAccessPointMarker.PropertyChanged += PopupAccessPointMarker_PropertyChanged;
        AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
        m_DisplaySettings.PropertyChanged += SurveyDisplaySettings_PropertyChanged;
    }

    /// <summary>
    /// Idempotent. It cancels running and deferred work before detaching handlers. Loops and posted
    /// callbacks that still run afterwards stop by checking m_IsDisposed.
    /// </summary>
    public void Dispose()
    {
        if (!m_IsDisposed)
        {
            m_IsDisposed = true;
            Cancel();
            m_DisplaySettings.PropertyChanged -= SurveyDisplaySettings_PropertyChanged;
            AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
            m_PopupAccessPointMarker.PropertyChanged -= PopupAccessPointMarker_PropertyChanged;
            m_Tool.PosRightRequested -= Tool_PosRightRequested;
            m_Tool.PosLeftRequested -= Tool_PosLeftRequested;
            m_Parent.Prototype.DataPointsUpdated -= Prototype_DataPointsUpdated;
            m_Parent.Prototype.PropertyChanged -= Prototype_PropertyChanged;
            m_Tool.ApDragEndRequested -= Tool_DragEndRequested;
        }
    }

    /// <summary>
    /// Clears the queued request and cancels both the current render and any deferred calculation.
    /// The running loop then finds no work, clears the run flag and exits. The pulse wakes any
    /// thread waiting on m_SyncRoot.
    /// </summary>
    public void Cancel()
    {
        lock (m_SyncRoot)
        {
            m_HasPendingUpdate = false;
            m_Cts?.Cancel();
            m_DeferredCalcCts?.Cancel();
            Monitor.Pulse(m_SyncRoot);
        }
    }

    /// <summary>
    /// Blocking variant for callers that need the visualization data ready on their own thread. It
    /// starts the deferred calculation if one is pending and none is running, or joins one already
    /// running, and waits for it. Cancellation surfaces as OperationCanceledException.
    /// </summary>
    public void EnsureVisualizationCalculated(CancellationToken token)
    {
        bool ownsCalculation;
        Task task;
        lock (m_SyncRoot)
        {
            if (!m_IsDisposed && m_Parent.Prototype.HasPendingVisualizationCalculation && m_DeferredCalcTask == null)
            {
                // Linked to the caller's token, so either that token or Cancel() stops the
                // calculation. No progress reporter is passed, so this path shows no progress.
                m_DeferredCalcCts = CancellationTokenSource.CreateLinkedTokenSource(new CancellationToken[] { token });
                m_DeferredCalcTask = StartDeferredCalc(m_Parent.Prototype, m_DeferredCalcCts.Token);
                ownsCalculation = true;
            }
            else
            {
                ownsCalculation = false;
            }
            // The task is read under the lock even when this call did not start it. This lets a
            // caller join a calculation that the asynchronous path owns.
            task = m_DeferredCalcTask;
        }
        if (task != null)
        {
            try
            {
                task.Wait(token);
            }
            catch (AggregateException ex) when (ex.InnerException is OperationCanceledException canceledException)
            {
                // Rethrows the task's own cancellation unwrapped, so callers see the same
                // exception as when their token cancels the wait.
                throw canceledException;
            }
            finally
            {
                // Only the caller that started the calculation tears it down. A caller that merely
                // joined leaves it to its owner.
                if (ownsCalculation)
                {
                    // Reached when the caller's token ended the wait early. The calculation is
                    // cancelled and awaited, so its fields are never cleared while it still writes
                    // to the snapshot.
                    if (!task.IsCompleted)
                    {
                        lock (m_SyncRoot)
                        {
                            m_DeferredCalcCts?.Cancel();
                        }
                        try
                        {
                            task.Wait();
                        }
                        catch (AggregateException ex) when (ex.InnerException is OperationCanceledException)
                        {
                        }
                    }
                    lock (m_SyncRoot)
                    {
                        // The identity check keeps a newer calculation that replaced this one from
                        // being cleared. A successful run sets the notify flag, which the
                        // asynchronous path later turns into one DataPointsUpdated event.
                        if (m_DeferredCalcTask == task)
                        {
                            m_IsDeferredCalcNotifyPending |= task.Status == TaskStatus.RanToCompletion;
                            m_DeferredCalcTask = null;
                            if (m_DeferredCalcCts != null)
                            {
                                m_DeferredCalcCts!.Dispose();
                                m_DeferredCalcCts = null;
                            }
                            m_DeferredCalcProgress = null;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Async void entry point, called from the UI thread by the settings and snapshot handlers. It
    /// does nothing unless the project has started visualization. Each call supersedes all earlier
    /// ones through the request token, and its results are used only while that token is still
    /// current.
    /// </summary>
    public async void UpdateSurveyElement()
    {
        ProjectViewModel project = m_Parent.Parent?.Parent;
        if (m_IsDisposed || project == null || !project.IsVisualizationStarted)
        {
            return;
        }
        VisualizationType type = m_DisplaySettings.SurveyVisualizationTypeCurrent;
        m_OldHeatmapDataScaleType = VisualizationTypeUtils.GetDataScaleType(type);
        // From here on, the token supersedes every earlier request. Their posted progress and
        // their results are ignored by the token checks.
        int requestToken = ++m_UpdateSurveyElementRequestToken;
        m_MapRenderProgressToTail = false;
        ProgressPercentage = 0.0;
        Painter.HeatmapOptions options = Painter.CreateHeatmapOptions(m_DisplaySettings);
        options.IsTrimmed = false;
        bool isReady = true;
        m_IsPopupOpen = false;
        Dispatcher dispatcher = Application.Current.Dispatcher;
        m_UiDispatcher = dispatcher;
        try
        {
            // Also entered while a calculation is running or a completion notice is unsent. This
            // waits for and announces a calculation that another caller started.
            if (m_Parent.Prototype.HasPendingVisualizationCalculation || m_DeferredCalcTask != null || m_IsDeferredCalcNotifyPending)
            {
                BeginUpdateProgress(dispatcher, requestToken, 0.0);
                // Only when this call is about to start the calculation itself, a quick route and
                // marker rebuild runs first. The map then shows the measured points and access
                // points while the heatmap data is still being computed.
                if (m_Parent.Prototype.HasPendingVisualizationCalculation && m_DeferredCalcTask == null)
                {
                    var (route, markers) = await Task.Run(() =>
                    {
                        List<AccessPointDescription> descriptionsForVisualization = Painter.GetAccessPointDescriptionsForVisualization(m_Parent.Prototype, type);
                        List<AccessPointDescription> descriptionsForMarkers = Painter.GetAccessPointDescriptionsForMarkers(m_Parent.Prototype, type);
                        return (Painter.GetMapViewDataRouteElement(m_Parent.Prototype, descriptionsForVisualization, type, options), Painter.GetMapViewMarkersElement(m_Parent.Prototype, descriptionsForMarkers, options));
                    });
                    if (IsRequestActive(requestToken))
                    {
                        m_Tool.SurveyElement.DataRouteElement = route;
                        m_Tool.SurveyElement.MarkersElement = markers;
                        UpdateSelectionInAccessPointMarkersElement();
                    }
                }
                // Returns true only if the request is still current and the snapshot has no
                // pending calculation left. Otherwise the rest of the update is skipped.
                isReady = IsRequestActive(requestToken) && await EnsurePendingVisualizationCalculationAsync(dispatcher, requestToken);
                if (isReady)
                {
                    // After calculation, render progress continues from 45 rather than restarting
                    // at 0. The bar is set to 35 now.
                    m_MapRenderProgressToTail = true;
                    BeginUpdateProgress(dispatcher, requestToken, DEFERRED_CALC_PROGRESS_END);
                }
            }
            // With an actual data scale, the legend range is derived from the snapshot's weights
            // for the visualized access points. The range is written into options, so the heatmap
            // build later uses it.
            if (isReady && BasePainter.GetIsActualDataScaleActive(type))
            {
                // Weights are read here, before the background task starts, so the task receives
                // this reference rather than reading the property off the UI thread.
                IReadOnlyDictionary<LorlaTo.Core.Heatmaps.Shapes.Point, WgPack> weights = ((SnapshotBase)m_Parent.Prototype).Weights;
                var range = await Task.Run(() =>
                {
                    List<Mac> bssids = Painter.GetAccessPointDescriptionsForVisualization(m_Parent.Prototype, type).Select(o => o.Bssid).ToList();
                    return Painter.ApplyActualDataScale(options, type, weights, bssids);
                });
                // Only the token is compared here. Unlike IsRequestActive, this check does not
                // look at disposal or at the project state.
                isReady = requestToken == m_UpdateSurveyElementRequestToken;
                if (isReady)
                {
                    BeginUpdateProgress(dispatcher, requestToken, ACTUAL_SCALE_PROGRESS_END);
                    SurveyVisualizationParameters visualizationParameters = m_Parent.VisualizationParameters;
                    if (visualizationParameters != null)
                    {
                        visualizationParameters.Legend.Refresh(range);
                    }
                }
            }
            else if (isReady)
            {
                // Without an actual scale, the legend refreshes with no range argument.
                m_Parent.VisualizationParameters?.Legend.Refresh();
            }
        }
        catch (OperationCanceledException)
        {
            // A cancelled calculation ends this request silently. Any other exception is logged,
            // and isReady keeps its last value, so the update may still go on.
            isReady = false;
        }
        catch (Exception ex)
        {
            App.Debug.Log(ImportanceType.Error, ex);
        }
        isReady = isReady && IsRequestActive(requestToken);
        if (!isReady)
        {
            return;
        }
        // A current snapshot is queued with Render priority and others with ApplicationIdle. The
        // priority travels with the pending request.
        DispatcherPriority priority = ((SnapshotBase)m_Parent.Prototype).IsCurrent ? DispatcherPriority.Render : DispatcherPriority.ApplicationIdle;
        bool startRun = false;
        // Under the lock, the request overwrites the pending slot, cancels the render in progress
        // and starts a loop only if none is running. A burst of calls therefore yields at most one
        // loop, and it renders only the newest parameters.
        lock (m_SyncRoot)
        {
            if (requestToken == m_UpdateSurveyElementRequestToken)
            {
                m_PendingPriority = priority;
                // With surveying disabled, the update is full: the heatmap is built inline and
                // render progress is reported as busy. Otherwise the heatmap is built in a
                // separate task.
                m_PendingFull = !m_Parent.IsSurveyingEnabled;
                m_PendingType = type;
                m_PendingOptions = options;
                m_PendingRequestToken = requestToken;
                m_HasPendingUpdate = true;
                m_Cts?.Cancel();
                if (!m_IsRunActive)
                {
                    m_IsRunActive = true;
                    startRun = true;
                }
            }
        }
        if (startRun)
        {
            // The dispatcher is passed as the state object, so the loop can post results back to
            // the UI thread.
            await Task.Factory.StartNew<Task>(ProcessPendingUpdatesAsync, dispatcher);
        }
    }

    /// <summary>
    /// Single consumer of the pending request slot. Each pass takes the latest request under the
    /// lock, gives it a fresh cancellation source and renders it. The loop exits when the slot is
    /// empty or the instance is disposed.
    /// </summary>
    private async Task ProcessPendingUpdatesAsync(object state)
    {
        Dispatcher dispatcher = (Dispatcher)state;
        while (!m_IsDisposed)
        {
            bool hasWork = false;
            DispatcherPriority priority = DispatcherPriority.Background;
            bool full = false;
            VisualizationType type = VisualizationType.Rssi;
            Painter.HeatmapOptions options = null;
            int requestToken = 0;
            CancellationToken token = CancellationToken.None;
            lock (m_SyncRoot)
            {
                if (!m_IsDisposed && m_HasPendingUpdate)
                {
                    m_HasPendingUpdate = false;
                    priority = m_PendingPriority;
                    full = m_PendingFull;
                    type = m_PendingType;
                    options = m_PendingOptions;
                    requestToken = m_PendingRequestToken;
                    m_Cts = new CancellationTokenSource();
                    token = m_Cts.Token;
                    hasWork = true;
                }
                else
                {
                    m_IsRunActive = false;
                    m_Cts = null;
                    Monitor.Pulse(m_SyncRoot);
                }
            }
            if (!hasWork)
            {
                if (!m_IsDisposed)
                {
                    // The idle check is repeated on the UI thread, because a new request may have
                    // started between exit and dispatch. Progress resets only if the view model is
                    // still idle.
                    dispatcher.BeginInvoke((Action)delegate
                    {
                        bool isIdle;
                        lock (m_SyncRoot)
                        {
                            isIdle = !m_IsDisposed && !m_IsRunActive && !m_HasPendingUpdate;
                        }
                        if (isIdle)
                        {
                            UpdateProgress(busy: false, 100.0);
                        }
                    }, DispatcherPriority.Background);
                }
                break;
            }
            // A request superseded after it was taken is skipped. The next pass then picks up the
            // newer one.
            if (requestToken == m_UpdateSurveyElementRequestToken)
            {
                try
                {
                    await UpdateSurveyElementCore(dispatcher, priority, full, type, options, token, requestToken);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    App.Debug.Log(ImportanceType.Error, ex);
                }
            }
            // The source is cleared after each pass, so Cancel() and new requests do not cancel a
            // finished run.
            lock (m_SyncRoot)
            {
                m_Cts = null;
                Monitor.Pulse(m_SyncRoot);
            }
        }
    }

    /// <summary>
    /// A request is active only while the instance is not disposed, its token is the newest and the
    /// owning project still has visualization started.
    /// </summary>
    private bool IsRequestActive(int requestToken)
    {
        ProjectViewModel project = m_Parent.Parent?.Parent;
        if (!m_IsDisposed && requestToken == m_UpdateSurveyElementRequestToken && project != null)
        {
            return project.IsVisualizationStarted;
        }
        return false;
    }

    /// <summary>
    /// Drives the deferred calculation with progress for one request. It returns true once the
    /// snapshot has no pending calculation and the request is still active.
    /// </summary>
    private async Task<bool> EnsurePendingVisualizationCalculationAsync(Dispatcher dispatcher, int requestToken)
    {
        Snapshot snapshot = m_Parent.Prototype;
        bool completed = false;
        // Loops because the snapshot may still report a pending calculation after one finishes,
        // for example when it was cancelled or new data arrived. The loop ends when no task is
        // running and none was started.
        while (true)
        {
            Task calculation;
            lock (m_SyncRoot)
            {
                if (m_DeferredCalcTask == null && snapshot.HasPendingVisualizationCalculation && IsRequestActive(requestToken))
                {
                    // Unlike the blocking path, this calculation is not linked to any caller
                    // token. Only Cancel() stops it, and a throttled reporter feeds the progress
                    // bar.
                    m_DeferredCalcCts = new CancellationTokenSource();
                    m_DeferredCalcProgress = new ThrottledDeferredCalcProgress(this, dispatcher);
                    m_DeferredCalcTask = StartDeferredCalc(snapshot, m_DeferredCalcCts.Token, m_DeferredCalcProgress);
                }
                // A task started by EnsureVisualizationCalculated is joined here as well, since
                // this reads whatever task is current.
                calculation = m_DeferredCalcTask;
            }
            if (calculation == null)
            {
                break;
            }
            try
            {
                await calculation;
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                lock (m_SyncRoot)
                {
                    // Same identity-checked teardown as in EnsureVisualizationCalculated, so
                    // whichever path finishes first clears the fields once.
                    if (m_DeferredCalcTask == calculation)
                    {
                        m_IsDeferredCalcNotifyPending |= calculation.Status == TaskStatus.RanToCompletion;
                        m_DeferredCalcTask = null;
                        m_DeferredCalcCts!.Dispose();
                        m_DeferredCalcCts = null;
                        m_DeferredCalcProgress = null;
                    }
                }
            }
            if (!IsRequestActive(requestToken))
            {
                break;
            }
        }
        // The completion notice is sent only once calculation is fully done, and at most once per
        // successful calculation. The flag is reset before the event fires.
        if (IsRequestActive(requestToken) && !snapshot.HasPendingVisualizationCalculation)
        {
            if (m_IsDeferredCalcNotifyPending)
            {
                m_IsDeferredCalcNotifyPending = false;
                // NotifyDataPointsUpdated raises DataPointsUpdated, whose handler would call
                // UpdateSurveyElement again. The flag suppresses that, since this request already
                // continues with the rebuild.
                m_IsEnsuringPendingVisualization = true;
                try
                {
                    snapshot.NotifyDataPointsUpdated();
                }
                finally
                {
                    m_IsEnsuringPendingVisualization = false;
                }
            }
            completed = true;
        }
        return completed;
    }

    /// <summary>
    /// Runs the snapshot's data point update with visualizations enabled on the thread pool. A
    /// token cancelled before the task starts makes the task cancelled without running.
    /// </summary>
    private static Task StartDeferredCalc(Snapshot snapshot, CancellationToken token, IProgress<double> progress = null)
    {
        return Task.Run(delegate
        {
            snapshot.UpdateDataPointProperties(calculateVisualizations: true, token, progress);
        }, token);
    }

    /// <summary>
    /// Builds the survey graphics first and posts them, so the route, region and markers appear
    /// before the slower heatmap. The heatmap is then built and posted, and that second post ends
    /// the progress display.
    /// </summary>
    private async Task UpdateSurveyElementCore(Dispatcher dispatcher, DispatcherPriority priority, bool full, VisualizationType type, Painter.HeatmapOptions options, CancellationToken token, int requestToken)
    {
        BeginUpdateProgress(dispatcher, requestToken, 0.0);
        List<AccessPointDescription> descriptionsForVisualization = Painter.GetAccessPointDescriptionsForVisualization(m_Parent.Prototype, type);
        var (region, route) = RebuildForSurveying(descriptionsForVisualization, type, options);
        List<AccessPointDescription> descriptionsForMarkers = Painter.GetAccessPointDescriptionsForMarkers(m_Parent.Prototype, type);
        MapViewMarkersElement<AccessPointDescription> markers = Painter.GetMapViewMarkersElement(m_Parent.Prototype, descriptionsForMarkers, options);
        BeginApplyVisualization(dispatcher, token, requestToken, finishProgress: false, delegate
        {
            ApplySurveyGraphics(region, route, markers);
        });
        if (full)
        {
            // Full mode builds the heatmap on the current thread and skips publishing if
            // cancellation arrives meanwhile.
            var (visualization, triangulation) = RebuildForVisualizing(full, descriptionsForVisualization, type, options, token, requestToken);
            token.ThrowIfCancellationRequested();
            BeginApplyVisualization(dispatcher, token, requestToken, finishProgress: true, delegate
            {
                ApplyHeatmap(visualization, triangulation);
            });
            return;
        }
        // In the other mode, the inputs travel as a tuple state object and are pattern-matched
        // back inside the task. Cancellation or failure inside yields null elements instead of
        // throwing.
        var (backgroundVisualization, backgroundTriangulation) = await Task.Factory.StartNew((object state) =>
        {
            MapViewVisualizationElement resultVisualization = null;
            MapViewTriangulationElement resultTriangulation = null;
            if (state is (bool stateFull, List<AccessPointDescription> stateDescriptions, VisualizationType stateType, Painter.HeatmapOptions stateOptions, CancellationToken stateToken))
            {
                try
                {
                    (resultVisualization, resultTriangulation) = RebuildForVisualizing(stateFull, stateDescriptions, stateType, stateOptions, stateToken, requestToken);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception exception)
                {
                    App.Debug.Log(ImportanceType.Error, exception);
                }
            }
            return (resultVisualization, resultTriangulation);
        }, (full, descriptionsForVisualization, type, options, token));
        // A request superseded during the build stops here. It throws OperationCanceledException,
        // which the loop catches, and then the loop moves on to the newer request.
        token.ThrowIfCancellationRequested();
        BeginApplyVisualization(dispatcher, token, requestToken, finishProgress: true, delegate
        {
            ApplyHeatmap(backgroundVisualization, backgroundTriangulation);
        });
    }

    /// <summary>
    /// Posts a UI mutation that runs only if the request is still newest and not cancelled at
    /// execution time. Exceptions from apply are swallowed, so one failed build cannot leave the
    /// loop stuck.
    /// </summary>
    private void BeginApplyVisualization(Dispatcher dispatcher, CancellationToken token, int requestToken, bool finishProgress, Action apply)
    {
        dispatcher.BeginInvoke((Action)delegate
        {
            if (!m_IsDisposed && !token.IsCancellationRequested && requestToken == m_UpdateSurveyElementRequestToken)
            {
                try
                {
                    apply();
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception)
                {
                }
                // The token is checked again after apply. Progress resets only if the applied work
                // was still the newest request.
                if (finishProgress && requestToken == m_UpdateSurveyElementRequestToken)
                {
                    UpdateProgress(busy: false, 100.0);
                }
            }
        }, DispatcherPriority.Background);
    }

    /// <summary>
    /// While busy, the value never moves backwards and never drops below 10. For example, 35
    /// followed by a late 20 keeps 35. Clearing busy also resets the tail mapping and zeroes the
    /// bar.
    /// </summary>
    private void UpdateProgress(bool busy, double percentage)
    {
        if (busy)
        {
            ProgressPercentage = Math.Max(ProgressPercentage, Math.Max(10.0, percentage));
            IsBusy = true;
        }
        else
        {
            m_MapRenderProgressToTail = false;
            IsBusy = false;
            ProgressPercentage = 0.0;
        }
    }

    /// <summary>
    /// Handler for render progress events. It marshals itself onto the UI thread and ignores events
    /// whose context is not a bool. Progress is Done/Total when a total exists, for example 30/120
    /// giving 25, and otherwise the event's own percentage, clamped to 0–100.
    /// </summary>
    private void UpdateProgress(object sender, LorlaTo.Core.Heatmaps.Render.ProgressEventArgs args)
    {
        if (m_IsDisposed)
        {
            return;
        }
        if (Thread.CurrentThread != Application.Current.Dispatcher.Thread)
        {
            Application.Current.Dispatcher.BeginInvoke((Delegate)new LorlaTo.Core.Heatmaps.Render.ProgressEventHandler(UpdateProgress), DispatcherPriority.Background, sender, args);
            return;
        }
        object context = args.Context;
        if (!(context is bool))
        {
            return;
        }
        bool busy = (bool)context;
        double renderPercentage = ((args.Total > 0) ? (100.0 * args.Done / args.Total) : args.Percentage);
        renderPercentage = Math.Min(100.0, Math.Max(0.0, renderPercentage));
        double percentage;
        if (m_MapRenderProgressToTail)
        {
            // Tail mapping of render progress into 45–100. For example, 50 percent rendered shows
            // as 45 + 27.5 = 72.5, and busy is forced so the bar stays visible.
            percentage = 45.0 + renderPercentage * 55.0 / 100.0;
            UpdateProgress(busy: true, percentage);
        }
        else
        {
            percentage = renderPercentage;
            UpdateProgress(busy, percentage);
        }
    }

    /// <summary>
    /// Drops progress from superseded requests, then re-enters itself on the captured UI dispatcher
    /// if called from another thread.
    /// </summary>
    private void UpdateRenderProgress(object sender, LorlaTo.Core.Heatmaps.Render.ProgressEventArgs args, int requestToken)
    {
        Dispatcher dispatcher = m_UiDispatcher;
        if (!m_IsDisposed && dispatcher != null && requestToken == m_UpdateSurveyElementRequestToken)
        {
            if (!dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke((Action)delegate
                {
                    UpdateRenderProgress(sender, args, requestToken);
                }, DispatcherPriority.Background);
            }
            else
            {
                UpdateProgress(sender, args);
            }
        }
    }

    /// <summary>
    /// Posts a busy progress value that is ignored if a newer request has started by the time it
    /// runs.
    /// </summary>
    private void BeginUpdateProgress(Dispatcher dispatcher, int requestToken, double percentage)
    {
        dispatcher.BeginInvoke((Action)delegate
        {
            if (!m_IsDisposed && requestToken == m_UpdateSurveyElementRequestToken)
            {
                UpdateProgress(busy: true, percentage);
            }
        }, DispatcherPriority.Background);
    }

    /// <summary>
    /// Computes the measured region and the data route. Neither is published here; the caller posts
    /// them to the UI thread.
    /// </summary>
    private (MapViewRegionElement? region, MapViewDataRouteElement? route) RebuildForSurveying(List<AccessPointDescription> descriptions, VisualizationType type, Painter.HeatmapOptions options)
    {
        MapViewRegionElement mapViewRegionElement = Painter.GetMeasuredRegionElement(m_Parent.Prototype, options);
        MapViewDataRouteElement route = Painter.GetMapViewDataRouteElement(m_Parent.Prototype, descriptions, type, options);
        return (region: mapViewRegionElement, route: route);
    }

    /// <summary>
    /// Returns null elements when the snapshot is not calculable. Heatmap render progress goes to
    /// UpdateRenderProgress tagged with this request's token, so stale renders cannot move the bar.
    /// </summary>
    private (MapViewVisualizationElement visualization, MapViewTriangulationElement triangulation) RebuildForVisualizing(bool full, List<AccessPointDescription> descriptions, VisualizationType type, Painter.HeatmapOptions options, CancellationToken token, int requestToken)
    {
        token.ThrowIfCancellationRequested();
        MapViewVisualizationElement visualization;
        MapViewTriangulationElement triangulation;
        if (m_Parent.Prototype.IsCalculable)
        {
            visualization = Painter.GetVisualizationElement(m_Parent.Prototype, descriptions, type, options, new LorlaTo.Core.Heatmaps.Render.Progress(delegate(object sender, LorlaTo.Core.Heatmaps.Render.ProgressEventArgs args)
            {
                UpdateRenderProgress(sender, args, requestToken);
            }, token, full));
            triangulation = Painter.GetTriangulationElement(m_Parent.Prototype, descriptions, type, options);
        }
        else
        {
            visualization = null;
            triangulation = null;
        }
        return (visualization: visualization, triangulation: triangulation);
    }

    /// <summary>
    /// The writes below, like the other Apply methods, change the tool's survey element and run on
    /// the UI thread through BeginApplyVisualization. After disposal they are skipped.
    /// </summary>
    private void ApplyForSurveying(MapViewRegionElement? region, MapViewDataRouteElement? route)
    {
        if (!m_IsDisposed)
        {
            m_Tool.SurveyElement.SurveyedRegionElement = region;
            m_Tool.SurveyElement.DataRouteElement = route;
        }
    }

    /// <summary>
    /// Applies region and route, then markers, and re-marks the current access point on the new
    /// marker element.
    /// </summary>
    private void ApplySurveyGraphics(MapViewRegionElement? region, MapViewDataRouteElement? route, MapViewMarkersElement<AccessPointDescription>? markers)
    {
        ApplyForSurveying(region, route);
        if (!m_IsDisposed)
        {
            m_Tool.SurveyElement.MarkersElement = markers;
            UpdateSelectionInAccessPointMarkersElement();
        }
    }

    private void ApplyHeatmap(MapViewVisualizationElement? visualization, MapViewTriangulationElement? triangulation)
    {
        if (!m_IsDisposed)
        {
            m_Tool.SurveyElement.VisualizationElement = visualization;
            m_Tool.SurveyElement.TriangulationElement = triangulation;
        }
    }

    /// <summary>
    /// Rebuilds only the measured region from the current settings, without touching the heatmap.
    /// </summary>
    private void UpdateSurveyedRegionElement()
    {
        Painter.HeatmapOptions options = Painter.CreateHeatmapOptions(m_DisplaySettings);
        m_Tool.SurveyElement.SurveyedRegionElement = Painter.GetMeasuredRegionElement(m_Parent.Prototype, options);
    }

    /// <summary>
    /// Rebuilds markers synchronously with the current visualization type and options, then
    /// restores the selection marker.
    /// </summary>
    public void UpdateAccessPointMarkersElement()
    {
        List<AccessPointDescription> descriptionsForMarkers = Painter.GetAccessPointDescriptionsForMarkers(m_Parent.Prototype, m_DisplaySettings.SurveyVisualizationTypeCurrent);
        Painter.HeatmapOptions options = Painter.CreateHeatmapOptions(m_DisplaySettings);
        m_Tool.SurveyElement.MarkersElement = Painter.GetMapViewMarkersElement(m_Parent.Prototype, descriptionsForMarkers, options);
        UpdateSelectionInAccessPointMarkersElement();
    }

    /// <summary>
    /// Places the selection marker at the snapshot's current access point position, or clears it
    /// when no access point is current. Without a marker element nothing changes.
    /// </summary>
    public void UpdateSelectionInAccessPointMarkersElement()
    {
        if (m_Tool.SurveyElement.MarkersElement != null)
        {
            AccessPointDescription accessPointDescriptionCurrent = m_Parent.Prototype.AccessPointDescriptionCurrent;
            m_Tool.SurveyElement.MarkersElement.MarkerSelectionElement = ((accessPointDescriptionCurrent == null) ? null : new MapViewMarkersElement<AccessPointDescription>.MarkerBaseElement(accessPointDescriptionCurrent, new Point(accessPointDescriptionCurrent.Position.X, accessPointDescriptionCurrent.Position.Y)));
        }
    }

    /// <summary>
    /// Puts the tool into relocation mode. The next left or right click on the map ends it in
    /// EndAccessPointRelocation.
    /// </summary>
    private void BeginAccessPointRelocation(AccessPointDescription ap)
    {
        m_AccessPointTagParameter = ap;
        m_Tool.IsAccessPointRelocatingEnabled = true;
        m_Tool.AccessPointTagForRelocation = m_AccessPointTagParameter;
        m_IsPopupOpen = false;
    }

    /// <summary>
    /// Requires BeginAccessPointRelocation to have run first. An access point with an existing
    /// custom position records a change that carries the old position; otherwise it is marked as
    /// manually positioned. Both go through History, so they can be undone.
    /// </summary>
    private void EndAccessPointRelocation(Point position)
    {
        LorlaTo.Core.Heatmaps.Shapes.Point newPosition = new LorlaTo.Core.Heatmaps.Shapes.Point(position.X, position.Y);
        if (m_Parent.Prototype.CustomPositions.ContainsKey(m_AccessPointTagParameter!.Bssid))
        {
            m_Parent.Prototype.History.Do(UndoRedoElementHelper.ChangeRouterManualPosition(m_Parent.Prototype, m_AccessPointTagParameter!.Bssid, newPosition, m_Parent.Prototype.CustomPositions[m_AccessPointTagParameter!.Bssid]));
        }
        else
        {
            m_Parent.Prototype.History.Do(UndoRedoElementHelper.SetRouterAsManuallyPositioned(m_Parent.Prototype, m_AccessPointTagParameter!.Bssid, newPosition));
        }
        m_AccessPointTagParameter = null;
        m_Tool.AccessPointTagForRelocation = null;
        m_Tool.IsAccessPointRelocatingEnabled = false;
        UpdateAccessPointMarkersElement();
    }

    /// <summary>
    /// Builds the popup listing each visualized access point that has a value at the clicked point.
    /// Outside the displayed data region, or without weights there, an empty pack is used and the
    /// list stays empty.
    /// </summary>
    private void OpenHeatmapPositionPopup(Point position, VisualizationType type, Point location)
    {
        LorlaTo.Core.Heatmaps.Shapes.Point geo = new LorlaTo.Core.Heatmaps.Shapes.Point(position.X, position.Y);
        WgPack wgPack;
        if (m_Parent.DisplayedDataRegion.FillContains(position) && m_Parent.Prototype.TryGetWeightDescriptionForPoint(geo, out WgPack weights))
        {
            wgPack = weights;
        }
        else
        {
            wgPack = new WgPack(10);
        }
        AccessPointParameterType parameterType = type.GetParameterType();
        // Rows whose value falls below this threshold, which depends on the legend start when
        // present, are shown greyed out.
        double popupThresholdMin = BasePainter.GetPopupThresholdMin(type, m_Parent.VisualizationParameters?.Legend?.Begin);
        List<PopupHeatmapPositionElementViewModel> list = new List<PopupHeatmapPositionElementViewModel>();
        if (wgPack.GetBssids().Count > 0)
        {
            foreach (AccessPointDescription accessPointDescriptionsForPointElement in Painter.GetAccessPointDescriptionsForVisualization(m_Parent.Prototype, m_DisplaySettings.SurveyVisualizationTypeCurrent))
            {
                if (wgPack[accessPointDescriptionsForPointElement.Bssid].TryGetParameterValue(parameterType, out var parameterValue))
                {
                    string formattedValue;
                    switch (type)
                    {
                    case VisualizationType.BandCoverage:
                        formattedValue = accessPointDescriptionsForPointElement.Channel!.Band.Format(Doc.GHz) + " (" + accessPointDescriptionsForPointElement.Channel!.GetChannelFormatted() + ")";
                        break;
                    case VisualizationType.PhyCoverage:
                        formattedValue = accessPointDescriptionsForPointElement.PhyTypes.Format(Doc.NoValue);
                        break;
                    default:
                        formattedValue = AccessPointParameters.GetFormattedParameterValue(parameterType, Math.Round(parameterValue));
                        break;
                    }
                    // Sort key: band and PHY rows sort by their enum values, and all other types
                    // by the raw parameter value.
                    double order;
                    switch (type)
                    {
                    case VisualizationType.BandCoverage:
                        order = (int)accessPointDescriptionsForPointElement.Channel!.Band;
                        break;
                    case VisualizationType.PhyCoverage:
                        order = (int)accessPointDescriptionsForPointElement.PhyTypes;
                        break;
                    default:
                        order = parameterValue;
                        break;
                    }
                    PopupHeatmapPositionElementViewModel popupHeatmapPositionElementViewModel = new PopupHeatmapPositionElementViewModel();
                    // Row name is the project's alias for the BSSID if one exists. Otherwise
                    // hidden networks show their BSSID and others their SSID.
                    popupHeatmapPositionElementViewModel.Name = m_Parent.Prototype.Parent!.Parent!.AliasStorageDefault.Get(accessPointDescriptionsForPointElement.Bssid) ?? (accessPointDescriptionsForPointElement.IsHidden ? accessPointDescriptionsForPointElement.Bssid.ToString() : accessPointDescriptionsForPointElement.Ssid);
                    popupHeatmapPositionElementViewModel.Value = formattedValue;
                    popupHeatmapPositionElementViewModel.Order = order;
                    popupHeatmapPositionElementViewModel.IsGrayedOut = parameterValue < popupThresholdMin;
                    list.Add(popupHeatmapPositionElementViewModel);
                }
            }
            // Descending order, so the highest value comes first.
            list.Sort((PopupHeatmapPositionElementViewModel x, PopupHeatmapPositionElementViewModel y) => y.Order.CompareTo(x.Order));
        }
        // For the two secondary RSSI types, the top row after sorting is always greyed out.
        if (list.Count > 0 && (type == VisualizationType.SecondaryRssi || type == VisualizationType.LowSecondaryRssi))
        {
            list[0].IsGrayedOut = true;
        }
        m_PopupHeatmapPosition.ContentViewModel = new PopupHeatmapPositionViewModel(type.Format(), list);
        m_PopupHeatmapPosition.Location = location;
        m_PopupHeatmapPosition.IsOpen = true;
        // Records that the heatmap popup is open, so the next click on the measured region only
        // closes it instead of opening another.
        m_IsPopupOpen = true;
    }

    /// <summary>
    /// Expects the tag to enumerate AccessPointDescription items and casts each one. Each row's
    /// positioning events are wired back to this view model.
    /// </summary>
    private void OpenAccessPointPositionPopup(IEnumerable<object> enumerable, Point location)
    {
        List<SurveyAccessPointPopupElementViewModel> source = new List<SurveyAccessPointPopupElementViewModel>();
        foreach (object item in enumerable)
        {
            SurveyAccessPointPopupElementViewModel surveyAccessPointPopupElementViewModel = new SurveyAccessPointPopupElementViewModel(m_Parent.Prototype, ((AccessPointDescription)item).Bssid);
            surveyAccessPointPopupElementViewModel.BeginPositioningRequested += ApElement_BeginPositioningRequested;
            surveyAccessPointPopupElementViewModel.ResetPositionRequested += ApElement_ResetPositionRequested;
            source.Add(surveyAccessPointPopupElementViewModel);
        }
        m_PopupAccessPointMarker.ContentViewModel = new SurveyAccessPointPopupViewModel(m_Parent.Prototype, source);
        m_PopupAccessPointMarker.Location = location;
        m_PopupAccessPointMarker.IsOpen = true;
    }

    /// <summary>
    /// Keeps the selection marker in step when the snapshot's current access point changes.
    /// </summary>
    private void Prototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
    {
        if (sender is Snapshot && args.PropertyName == "AccessPointDescriptionCurrent")
        {
            UpdateSelectionInAccessPointMarkersElement();
        }
    }

    /// <summary>
    /// Any data point change starts a full rebuild, except the notification that the calculation
    /// path raises itself.
    /// </summary>
    private void Prototype_DataPointsUpdated(object sender, EventArgs args)
    {
        if (!m_IsEnsuringPendingVisualization)
        {
            UpdateSurveyElement();
        }
    }

    /// <summary>
    /// A drag ends with the same history logic as EndAccessPointRelocation, but takes the access
    /// point from the event tag. It also clears the dragging flag and applies only when surveying
    /// is disabled.
    /// </summary>
    private void Tool_DragEndRequested(object sender, MapViewSurveyTool.RequestPosEventArgs args)
    {
        MapViewSurveyTool mapViewSurveyTool = sender as MapViewSurveyTool;
        if (mapViewSurveyTool != null && !mapViewSurveyTool.IsSurveyingEnabled && args.Type == MapViewSurveyTool.PosType.AccessPoint && args.Tag is AccessPointDescription accessPointDescription)
        {
            LorlaTo.Core.Heatmaps.Shapes.Point newPosition = new LorlaTo.Core.Heatmaps.Shapes.Point(args.Origin.X, args.Origin.Y);
            if (m_Parent.Prototype.CustomPositions.ContainsKey(accessPointDescription.Bssid))
            {
                m_Parent.Prototype.History.Do(UndoRedoElementHelper.ChangeRouterManualPosition(m_Parent.Prototype, accessPointDescription.Bssid, newPosition, m_Parent.Prototype.CustomPositions[accessPointDescription.Bssid]));
            }
            else
            {
                m_Parent.Prototype.History.Do(UndoRedoElementHelper.SetRouterAsManuallyPositioned(m_Parent.Prototype, accessPointDescription.Bssid, newPosition));
            }
            m_AccessPointTagParameter = null;
            m_Tool.AccessPointTagForRelocation = null;
            m_Tool.IsAccessPointRelocatingEnabled = false;
            m_Tool.IsAccessPointBeingDragged = false;
            UpdateAccessPointMarkersElement();
        }
    }

    /// <summary>
    /// Left clicks act only outside surveying mode. In relocation mode, a click on any region or
    /// access point places the access point. Otherwise it opens the matching popup; on the measured
    /// region, a click with the popup already open closes it.
    /// </summary>
    private void Tool_PosLeftRequested(object sender, MapViewSurveyTool.RequestPosEventArgs args)
    {
        MapViewSurveyTool mapViewSurveyTool = sender as MapViewSurveyTool;
        if (mapViewSurveyTool == null || mapViewSurveyTool.IsSurveyingEnabled)
        {
            return;
        }
        switch (args.Type)
        {
        case MapViewSurveyTool.PosType.DataPoint:
        case MapViewSurveyTool.PosType.CurrentDataPoint:
            break;
        case MapViewSurveyTool.PosType.UnmeasuredRegion:
            m_IsPopupOpen = false;
            if (mapViewSurveyTool.IsAccessPointRelocatingEnabled)
            {
                EndAccessPointRelocation(args.Origin);
            }
            break;
        case MapViewSurveyTool.PosType.MeasuredRegion:
            if (mapViewSurveyTool.IsAccessPointRelocatingEnabled)
            {
                m_IsPopupOpen = false;
                EndAccessPointRelocation(args.Origin);
            }
            else if (m_IsPopupOpen)
            {
                m_IsPopupOpen = false;
            }
            else
            {
                OpenHeatmapPositionPopup(args.Origin, m_DisplaySettings.SurveyVisualizationTypeCurrent, args.Target);
            }
            break;
        case MapViewSurveyTool.PosType.AccessPoint:
            m_IsPopupOpen = false;
            if (mapViewSurveyTool.IsAccessPointRelocatingEnabled)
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

    /// <summary>
    /// Right clicks outside surveying mode end a relocation in progress or, if none is in progress,
    /// open the project's map context menu at the click target.
    /// </summary>
    private void Tool_PosRightRequested(object sender, MapViewSurveyTool.RequestPosEventArgs args)
    {
        MapViewSurveyTool mapViewSurveyTool = sender as MapViewSurveyTool;
        if (mapViewSurveyTool != null && !mapViewSurveyTool.IsSurveyingEnabled)
        {
            m_IsPopupOpen = false;
            switch (args.Type)
            {
            case MapViewSurveyTool.PosType.AccessPoint:
            case MapViewSurveyTool.PosType.MeasuredRegion:
            case MapViewSurveyTool.PosType.UnmeasuredRegion:
                if (mapViewSurveyTool.IsAccessPointRelocatingEnabled)
                {
                    EndAccessPointRelocation(args.Origin);
                }
                else
                {
                    m_Parent.Parent!.Parent!.ShowMapViewContextMenu(args.Target, null);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Returns focus to the map whenever the access point popup closes.
    /// </summary>
    private void PopupAccessPointMarker_PropertyChanged(object sender, PropertyChangedEventArgs args)
    {
        if (sender is PopupViewModel popupViewModel && args.PropertyName == "IsOpen" && !popupViewModel.IsOpen)
        {
            m_Parent.Parent!.Parent!.FocusOnMap();
        }
    }

    /// <summary>
    /// Range settings rebuild only when they belong to the visualization type shown now. Data scale
    /// settings go through UpdateForDataScaleTypeChange. Display toggles edit the existing elements
    /// in place without a rebuild.
    /// </summary>
    private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
    {
        AppSettings appSettings = sender as AppSettings;
        if (appSettings == null)
        {
            return;
        }
        switch (args.PropertyName)
        {
        case "AccessPointDetectionProximity":
            UpdateAccessPointMarkersElement();
            break;
        case "HeatmapRssiMin":
        case "HeatmapRssiMax":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.Rssi)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapNoiseMin":
        case "HeatmapNoiseMax":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.Noise)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapSnrMin":
        case "HeatmapSnrMax":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.Snr)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapSirMin":
        case "HeatmapSirMax":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.Sir)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapSecondaryRssiMin":
        case "HeatmapSecondaryRssiMax":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.SecondaryRssi)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapAccessPointQuantityMin":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.AccessPointQuantityCoverage)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapBandMin":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.BandCoverage)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapPhyMin":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.PhyCoverage)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapDownloadMin":
        case "HeatmapDownloadMax":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.Download)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapUploadMin":
        case "HeatmapUploadMax":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.Upload)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapTransmitMin":
        case "HeatmapTransmitMax":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.Transmit)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapIperfTcpDownloadMin":
        case "HeatmapIperfTcpDownloadMax":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.IperfTcpDownload)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapIperfTcpUploadMin":
        case "HeatmapIperfTcpUploadMax":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.IperfTcpUpload)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapIperfUdpDownloadMin":
        case "HeatmapIperfUdpDownloadMax":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.IperfUdpDownload)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapIperfUdpUploadMin":
        case "HeatmapIperfUdpUploadMax":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.IperfUdpUpload)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapIperfUdpJitterMin":
        case "HeatmapIperfUdpJitterMax":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.IperfUdpJitter)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapLowSnrCritical":
        case "HeatmapLowSnrAcceptable":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.LowSnr)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapLowRssiCritical":
        case "HeatmapLowRssiAcceptable":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.LowRssi)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapHighNoiseCritical":
        case "HeatmapHighNoiseAcceptable":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.HighNoise)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapLowSirCritical":
        case "HeatmapLowSirAcceptable":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.LowSir)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapLowSecondaryRssiCritical":
        case "HeatmapLowSecondaryRssiAcceptable":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.LowSecondaryRssi)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapLowDownloadCritical":
        case "HeatmapLowDownloadAcceptable":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.LowDownload)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapLowUploadCritical":
        case "HeatmapLowUploadAcceptable":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.LowUpload)
            {
                UpdateSurveyElement();
            }
            break;
        case "HeatmapDataScaleTypeRssiCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.Rssi)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypeNoiseCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.Noise)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypeSnrCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.Snr)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypeSirCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.Sir)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypeSecondaryRssiCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.SecondaryRssi)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypeAccessPointQuantityCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.AccessPointQuantityCoverage)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypeBandCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.BandCoverage)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypePhyCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.PhyCoverage)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypeDownloadCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.Download)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypeUploadCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.Upload)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypeTransmitCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.Transmit)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypeIperfTcpDownloadCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.IperfTcpDownload)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypeIperfTcpUploadCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.IperfTcpUpload)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypeIperfUdpDownloadCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.IperfUdpDownload)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypeIperfUdpUploadCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.IperfUdpUpload)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypeIperfUdpJitterCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.IperfUdpJitter)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypeLowSnrCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.LowSnr)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypeLowRssiCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.LowRssi)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypeHighNoiseCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.HighNoise)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypeLowSirCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.LowSir)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypeLowSecondaryRssiCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.LowSecondaryRssi)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypeLowDownloadCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.LowDownload)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "HeatmapDataScaleTypeLowUploadCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent == VisualizationType.LowUpload)
            {
                UpdateForDataScaleTypeChange();
            }
            break;
        case "SurveyDataPointMarkerTypeCurrent":
            if (m_Tool.SurveyElement.DataRouteElement != null)
            {
                // Only the marker style changes here; the route is not rebuilt.
                m_Tool.SurveyElement.DataRouteElement.MarkerTypeCurrent = (MapViewDataRouteElement.MarkerType)appSettings.SurveyDataPointMarkerTypeCurrent;
            }
            break;
        case "AccessPointMarkerTypeCurrent":
            UpdateAccessPointMarkersElement();
            break;
        case "IsAccessPointMarkerTitleVisible":
            if (m_Tool.SurveyElement.MarkersElement != null)
            {
                m_Tool.SurveyElement.MarkersElement.IsLabelsVisible = appSettings.IsAccessPointMarkerTitleVisible;
            }
            break;
        case "HeatmapGradientTypeCurrent":
            if (m_DisplaySettings.SurveyVisualizationTypeCurrent.IsVisualizationTypeForRangeVisualizationGradient())
            {
                UpdateSurveyElement();
            }
            break;
        case "IsTriangulationVisible":
            UpdateSurveyElement();
            break;
        case "IsIsolinesVisible":
            if (m_Tool.SurveyElement.VisualizationElement != null)
            {
                // Isoline borders are shown only in development builds, whatever the setting says.
                m_Tool.SurveyElement.VisualizationElement.IsIsolineBordersVisible = App.IsDev && appSettings.IsIsolinesVisible;
            }
            break;
        }
    }

    /// <summary>
    /// Rebuilds when the new or the previous scale is Actual, or when the type's custom value
    /// differs from its default. Other scale switches are skipped. The new scale type is then
    /// remembered for the next comparison.
    /// </summary>
    private void UpdateForDataScaleTypeChange()
    {
        if (VisualizationTypeUtils.GetDataScaleType(m_DisplaySettings.SurveyVisualizationTypeCurrent) == HeatmapDataScaleType.Actual || m_OldHeatmapDataScaleType == HeatmapDataScaleType.Actual || !BasePainter.IsCustomValueSameAsDefault(m_DisplaySettings.SurveyVisualizationTypeCurrent))
        {
            UpdateSurveyElement();
        }
        m_OldHeatmapDataScaleType = VisualizationTypeUtils.GetDataScaleType(m_DisplaySettings.SurveyVisualizationTypeCurrent);
    }

    /// <summary>
    /// Type changes, hiding below the minimum and the interpolated region all rebuild the heatmap.
    /// The interpolated region also refreshes the measured region right away. The path and graying
    /// toggles only edit existing elements.
    /// </summary>
    private void SurveyDisplaySettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
    {
        switch (args.PropertyName)
        {
        case "SurveyVisualizationTypeCurrent":
            UpdateSurveyElement();
            break;
        case "IsHideBelowMinimum":
            UpdateSurveyElement();
            break;
        case "IsInterpolatedRegionVisible":
            UpdateSurveyElement();
            UpdateSurveyedRegionElement();
            break;
        case "IsPathVisible":
            if (m_Tool.SurveyElement.DataRouteElement != null)
            {
                m_Tool.SurveyElement.DataRouteElement.IsPathVisible = m_DisplaySettings.IsPathVisible;
            }
            break;
        case "IsUnmeasuredRegionVisible":
            if (m_Tool.SurveyElement.VisualizationElement != null)
            {
                m_Tool.SurveyElement.VisualizationElement.IsGrayingOutEnabled = m_DisplaySettings.IsUnmeasuredRegionVisible;
            }
            break;
        }
    }

    /// <summary>
    /// Closes the popup and starts relocating the access point whose row asked for it.
    /// </summary>
    private void ApElement_BeginPositioningRequested(object sender, EventArgs args)
    {
        if (sender is SurveyAccessPointPopupElementViewModel surveyAccessPointPopupElementViewModel)
        {
            m_PopupAccessPointMarker.IsOpen = false;
            BeginAccessPointRelocation(surveyAccessPointPopupElementViewModel.Prototype);
        }
    }

    /// <summary>
    /// Closes the popup and rebuilds markers so a reset position shows at once.
    /// </summary>
    private void ApElement_ResetPositionRequested(object sender, EventArgs args)
    {
        m_PopupAccessPointMarker.IsOpen = false;
        UpdateAccessPointMarkersElement();
    }

    /// <summary>
    /// Maps deferred calculation progress into the 10–35 band and forwards it to the UI only when
    /// it rises by at least one point or reaches 35. This limits dispatcher traffic from frequent
    /// reports.
    /// </summary>
    private sealed class ThrottledDeferredCalcProgress : IProgress<double>
    {
        private readonly VisualizingViewModel m_Owner;

        private readonly Dispatcher m_Dispatcher;

        private readonly object m_Gate;

        private double m_LastMapped;

        public ThrottledDeferredCalcProgress(VisualizingViewModel owner, Dispatcher dispatcher)
        {
            m_Owner = owner;
            m_Dispatcher = dispatcher;
            m_Gate = new object();
            // Starting at negative infinity makes the first report always pass.
            m_LastMapped = double.NegativeInfinity;
        }

        public void Report(double percentage)
        {
            // A reporter that belongs to a replaced or finished calculation, or to a disposed
            // owner, reports nothing.
            bool isActive = !m_Owner.m_IsDisposed && m_Owner.m_DeferredCalcProgress == this;
            bool shouldReport = false;
            double mapped = 0.0;
            if (isActive)
            {
                // For example, 40 percent maps to 14 and is sent. A following 42 maps to 14.7 and
                // is skipped. Then 43 maps to 15.05 and is sent. Anything below about 28.6 percent
                // clamps up to 10.
                mapped = Math.Min(DEFERRED_CALC_PROGRESS_END, Math.Max(MINIMUM_PROGRESS_VALUE, percentage * 0.35));
                lock (m_Gate)
                {
                    if (mapped >= m_LastMapped + 1.0 || mapped >= DEFERRED_CALC_PROGRESS_END)
                    {
                        m_LastMapped = mapped;
                        shouldReport = true;
                    }
                }
            }
            if (shouldReport)
            {
                // Posted with busy true. UpdateProgress on the UI thread then keeps the bar from
                // moving backwards.
                m_Dispatcher.BeginInvoke(new Action<bool, double>(m_Owner.UpdateProgress), DispatcherPriority.Background, true, mapped);
            }
        }
    }
}
