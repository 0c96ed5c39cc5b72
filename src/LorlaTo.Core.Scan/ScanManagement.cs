/*
 * Runs Wi-Fi scans in three stages. It gets an adapter from the WLAN service, then takes several
 * passive probes and merges them per MAC. It can then join networks and run HTTP and iperf speed
 * tests, whose figures are written onto the matching access-point entries. Scans are serialised on
 * one lock, and each public DoScan call cancels the token of the previous call, so an older scan
 * stops at its next cancellation check. Each adapter, connection and test step runs in a loop that
 * reports failures through ScanInterrupted and acts on the handler's decision. Progress,
 * cancellation and failure reach callers through the other three events rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.Modeling.Scenarios;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Entities;


namespace LorlaTo.Core.Scan
{
    /// <summary>
    /// Runs one scan at a time: a passive survey of several probes merged per access point, then
    /// optional active speed tests. Failures are handed to ScanInterrupted subscribers, whose
    /// decision (Ignore to continue, Abort to cancel, Confirm to retry) steers each step.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class ScanManagement : Notifying, IDisposable
    {
        /// <summary>
        /// Set only by Dispose under m_SyncRoot. DoScan checks it once on the caller's side and
        /// again after taking the lock, so a scan queued behind a Dispose raises ScanFailed and
        /// returns null.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// The WLAN service and both speed-test providers are required by the constructor and set
        /// to null by Dispose. Scans read them only while holding m_SyncRoot.
        /// </summary>
        private WlanServiceManagement m_WlanServiceManagement;
        private IHttpSpeedTestProvider m_Http;
        private IIperfSpeedTestProvider m_Iperf;

        /// <summary>
        /// Shared by all scans to run probes and speed tests. Its AttemptCount is overwritten from
        /// ScanOptions under the lock at the start of every scan. The catch blocks around its calls
        /// expect its failures wrapped in an AggregateException.
        /// </summary>
        private TryingInvoker m_Invoker;
        /// <summary>
        /// May be null. Every log call goes through ?., so a missing sink only skips logging.
        /// </summary>
        private IDebug m_Debug;

        /// <summary>
        /// Token source of the most recent DoScan call only. A new call cancels it before replacing
        /// it, and Cancel acts on whatever is stored here.
        /// </summary>
        private CancellationTokenSource m_Cts;
        /// <summary>
        /// Held for the whole body of a scan and by Dispose. This keeps scans from touching the
        /// adapter at the same time and makes later scans wait in line.
        /// </summary>
        private readonly object m_SyncRoot;
        private bool m_IsBusy;

        /// <summary>
        /// Each phase restarts its own count: the base scan uses a total of 1 + ProbeCount, the
        /// current-network phase uses 1, and the selected-networks phase uses 1 + the number of
        /// SSIDs. A consumer therefore sees done drop back to 0 when a new phase begins.
        /// </summary>
        public event ScenarioProgressChangedEventHandler<ScanProgressChangedDetails> ScanProgressChanged;
        /// <summary>
        /// Handlers get args preset to Confirm and may change UserDecision and IsRememberNeeded.
        /// The values left after all handlers run decide what the failing step does.
        /// </summary>
        public event ScenarioInterruptedEventHandler<UserDecisionType, ScanInterruptedDetails> ScanInterrupted;
        /// <summary>
        /// Raised when the token is cancelled or times out, when a newer DoScan supersedes the
        /// scan, or when Abort is chosen outside the active phase. In each of these cases DoScan
        /// returns null.
        /// </summary>
        public event ScenarioEventHandler<ScanDetails> ScanCanceled;
        /// <summary>
        /// Raised for any other exception that escapes the scan body, for example
        /// ObjectDisposedException after Dispose or an exception thrown by an interruption handler.
        /// In these cases DoScan returns null.
        /// </summary>
        public event ScenarioEventHandler<ScanDetails> ScanFailed;

        /// <summary>
        /// True from just after the lock is taken until just before it is released. PropertyChanged
        /// fires only when the value flips, and it is raised from the scanning task, not from the
        /// caller.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return m_IsBusy;
            }
            private set
            {
                if (m_IsBusy != value)
                {
                    m_IsBusy = value;
                    RaisePropertyChangedEvent(nameof(IsBusy));
                }
            }
        }

        /// <summary>
        /// All three services are mandatory and are rejected with ParameterException when null;
        /// debug is optional. The invoker is created once here and reused by every scan.
        /// </summary>
        public ScanManagement(WlanServiceManagement wlan, IHttpSpeedTestProvider http, IIperfSpeedTestProvider iperf, IDebug debug = null)
        {
            if (wlan == null)
            {
                throw new ParameterException(nameof(wlan), wlan);
            }
            if (http == null)
            {
                throw new ParameterException(nameof(http), http);
            }
            if (iperf == null)
            {
                throw new ParameterException(nameof(iperf), iperf);
            }

            m_IsDisposed = false;

            m_WlanServiceManagement = wlan;
            m_Http = http;
            m_Iperf = iperf;

            m_Invoker = new TryingInvoker(1, debug, ImportanceType.Debug);
            m_Debug = debug;

            m_Cts = null;
            m_SyncRoot = new object();
            m_IsBusy = false;
        }

        /// <summary>
        /// Takes m_SyncRoot, so it waits until a running scan returns. It does not touch m_Cts, so
        /// a running scan is not cancelled by it. Scans still queued afterwards fail the disposed
        /// check. A second call finds m_IsDisposed set and does nothing.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                try
                {
                    Monitor.Enter(m_SyncRoot);

                    m_WlanServiceManagement = null;
                    m_Http = null;
                    m_Iperf = null;

                    m_Invoker = null;
                    m_Debug = null;

                    m_IsDisposed = true;
                }
                finally
                {
                    Monitor.Exit(m_SyncRoot);
                }
            }
        }

        /// <summary>
        /// Returns the frozen ScanResult, or null when the scan was cancelled, failed, or kept
        /// nothing. Cancellation and failure are reported through ScanCanceled and ScanFailed and
        /// are not thrown. Because the method is async, a null options argument or an already
        /// disposed instance faults the returned task before the scan task is queued.
        /// </summary>
        public async Task<ScanResult> DoScan(ScanOptions options)
        {
            if (options == null)
            {
                throw new ParameterException(nameof(options), options);
            }
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(ScanManagement));
            }

            options.Freeze();

            // Cancelling the old token ends an older scan at its next check, or right after it
            // gets the lock if it is still waiting. The new source starts its OperationTimeOut
            // countdown now, so time spent waiting behind another scan counts against the timeout.
            // A timeout ends the scan through ScanCanceled, not ScanFailed.
            m_Cts?.Cancel();
            m_Cts = new CancellationTokenSource(options.OperationTimeOut);

            // Options and token travel as the task state instead of being captured. m_Cts may
            // already be replaced by a later call when this runs. The token is not given to
            // StartNew, so a scan cancelled before it starts still runs and returns null.
            return await Task.Factory.StartNew(function: state => {
                // The pattern also rejects a null options item. The state is always the tuple
                // built below, so the else branch only guards the cast.
                if (state is ValueTuple<ScanOptions, CancellationToken> tuple &&
                    tuple.Item1 is ScanOptions options &&
                    tuple.Item2 is CancellationToken cancel)
                {
                    var result = default(ScanResult);
                    // Mutable progress owned by this scan. Steps update it and hand out AsFrozen()
                    // views in every event, including a final ScanCanceled or ScanFailed.
                    var progress = new ScanProgress();

                    // Cleared so that events before the active phase show no current SSID or test
                    // type.
                    progress.IsActiveScanBegins = false;
                    progress.ActiveScanSsidCurrent = null;
                    progress.ActiveScanTestTypeCurrent = null;

                    try
                    {
                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The scan operation is preparing.");
                        // Scans queue here: a scan started while another one runs blocks on its
                        // own task until the earlier scan releases the lock.
                        Monitor.Enter(m_SyncRoot);
                        IsBusy = true;

                        // Checked again under the lock because Dispose may have run while this
                        // scan was waiting.
                        if (m_IsDisposed)
                        {
                            throw new ObjectDisposedException(nameof(ScanManagement));
                        }
                        // A scan that was superseded or timed out while waiting ends here without
                        // touching the adapter.
                        cancel.ThrowIfCancellationRequested();

                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The scan operation begins.");
                        // Set under the lock because the invoker is shared, so one scan's count
                        // cannot leak into another running scan.
                        m_Invoker.AttemptCount = options.AttemptCount;

                        // Blocks this task for the whole scan. Progress and interruption handlers
                        // are called synchronously from inside it, on this task, with the lock
                        // held.
                        result = DoScan(options, progress, cancel);
                        // A token cancelled after the last step still discards a finished result:
                        // the caller gets null and ScanCanceled.
                        cancel.ThrowIfCancellationRequested();

                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The scan operation was successful.");
                    }
                    catch (OperationCanceledException)
                    {
                        // The event is raised before the returned task completes and while
                        // m_SyncRoot is still held, so a handler runs ahead of any awaiting
                        // caller.
                        result = null;
                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The scan operation was cancelled.");
                        RaiseScanCanceledEvent(new ScanDetails(progress.AsFrozen(), options.Context));
                    }
                    catch (Exception error)
                    {
                        result = null;
                        m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: An error occurred while performing a scan operation.");
                        RaiseScanFailedEvent(new ScanDetails(progress.AsFrozen(), options.Context));
                    }
                    finally
                    {
                        // Cleared before the lock is released, so a waiting scan that sets IsBusy
                        // to true cannot be overtaken by this false.
                        IsBusy = false;
                        Monitor.Exit(m_SyncRoot);
                    }

                    return result;
                }
                else
                {
                    throw new ParameterException(nameof(state), state);
                }
            }, state: (options, m_Cts.Token), cancellationToken: CancellationToken.None);
        }

        /// <summary>
        /// Cancels only the token of the most recent DoScan call. Probes do not receive the token,
        /// so a scan in the middle of a probe stops only after that probe returns; speed tests do
        /// receive it. With no scan started, m_Cts is null and nothing happens.
        /// </summary>
        public void Cancel()
        {
            m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: Trying to cancel the scan operation...");
            m_Cts?.Cancel();
        }

        #region Do Scan
        /// <summary>
        /// Finds an adapter, then runs the passive scan and the requested active tests. An
        /// interruption decision of Confirm (retry) restarts from the adapter lookup. Continue
        /// leaves with whatever result exists, possibly null. Cancel throws.
        /// </summary>
        private ScanResult DoScan(ScanOptions options, ScanProgress progress, CancellationToken cancel)
        {
            // Stays null when no adapter is found and the interruption is ignored, and when the
            // base scan keeps no probe.
            var result = default(ScanResult);
            var resume = false;

            do
                {
                // Breakpoint for switch in case of 'Retry' was used.
                resume = false;

                var interruption = default(ScanInterruptedDetails);

                cancel.ThrowIfCancellationRequested();

                try
                {
                    m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: Trying to get the current adapter.");

                    // The adapter list is refreshed only when no current adapter is set. An
                    // adapter that is already selected is reused on every attempt without a
                    // refresh.
                    if (m_WlanServiceManagement.AdapterServiceManagementCurrent == null)
                    {
                        m_WlanServiceManagement.UpdateAdapterServiceManagements();
                    }

                    var adapter = m_WlanServiceManagement.AdapterServiceManagementCurrent;
                    // Read only to choose the error when no adapter is current: a non-default
                    // preferred description gives AdapterNotFound, and a default one gives
                    // NoAdaptersFound.
                    var preferred = m_WlanServiceManagement.AdapterDescriptionPreferred;

                    if (adapter != null)
                    {
                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: Using {adapter.AdapterDescription} as current adapter.");

                        result = DoBaseScan(adapter, options, progress, cancel);

                        // A null base result skips the active phase and is returned as null,
                        // without an interruption.
                        if (result != null)
                        {
                            // The active phase needs the passive result because measurements are
                            // written onto its entries, found by the connected BSSID. Target types
                            // other than the two named ones run no active phase.
                            switch (options.Active.Target.Type)
                            {
                                case ActiveScanTargetType.Disabled:
                                    break;
                                case ActiveScanTargetType.ForCurrent:
                                    DoActiveScanForCurrent(result, adapter, options, progress, cancel);
                                    break;
                                case ActiveScanTargetType.ForSelected:
                                    DoActiveScanForSelected(result, adapter, options, progress, cancel);
                                    break;
                                default:
                                    break;
                            }

                            // Frozen only after the active phase has written its measurements onto
                            // the entries.
                            result.Freeze();
                        }
                    }
                    else if (preferred != default)
                    {
                        interruption = new ScanInterruptedDetails(ScanErrorType.AdapterNotFound, string.Empty, progress.AsFrozen(), options.Context);
                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                    }
                    else
                    {
                        interruption = new ScanInterruptedDetails(ScanErrorType.NoAdaptersFound, string.Empty, progress.AsFrozen(), options.Context);
                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (WlanServiceException error) when (error.ErrorType == WlanServiceErrorType.ServiceDisabled)
                {
                    interruption = new ScanInterruptedDetails(ScanErrorType.ServiceDisabled, error.Message, progress.AsFrozen(), options.Context);
                    m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                }
                catch (WlanServiceException error) when (error.ErrorType == WlanServiceErrorType.GeolocationDisabled)
                {
                    interruption = new ScanInterruptedDetails(ScanErrorType.GeolocationDisabled, error.Message, progress.AsFrozen(), options.Context);
                    m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                }
                catch (Exception error)
                {
                    interruption = new ScanInterruptedDetails(ScanErrorType.Unknown, error.Message, progress.AsFrozen(), options.Context);
                    m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                }

                if (interruption != null)
                {
                    // The event is raised with Confirm. With no subscriber the decision stays
                    // Confirm and is handled as a retry, so the step repeats until the token is
                    // cancelled.
                    var decision = RaiseScanInterruptedEvent(decision: UserDecisionType.Confirm, details: interruption).decision;
                    m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The operation was resumed with: {decision}");

                    switch (decision)
                    {
                        case UserDecisionType.Ignore:
                            // continue in a do-while jumps to the while test, where resume is
                            // still false, so Ignore leaves the loop and returns the current
                            // result.
                            continue;
                        case UserDecisionType.Abort:
                            // Thrown outside the try, so it does not turn into another
                            // interruption. It reaches the outer DoScan as a cancellation even
                            // though the token itself is not cancelled.
                            throw new OperationCanceledException(cancel);
                        case UserDecisionType.Confirm:
                        default:
                            break;
                    }

                    // A retry runs the base scan and the active phase again from scratch, and
                    // result is replaced by the new run.
                    resume = true;
                }
            } while (resume);

            return result;
        }

        /// <summary>
        /// Runs options.Base.ProbeCount probes in order. It returns null if no probe was kept, the
        /// single probe itself if one was, and a merged result otherwise. Progress counts the
        /// probes plus one final step for the merge: with ProbeCount 3 the total is 4, and done
        /// goes 0, 1, 2, 3, then 4 after merging. An ignored probe sends no report, but the final
        /// report still reaches the total.
        /// </summary>
        private ScanResult DoBaseScan(AdapterServiceManagement adapter, ScanOptions options, ScanProgress progress, CancellationToken cancel)
        {
            var list = new List<ScanResult>(options.Base.ProbeCount);

            cancel.ThrowIfCancellationRequested();
            RaiseScanProgressChangedEvent(total: 1 + options.Base.ProbeCount, done: 0, details: new ScanProgressChangedDetails(progress.AsFrozen(), options.Context));

            var i = 0;
            // With ProbeCount 0 the loop is skipped: reports show 0 and then 1 of a total of 1,
            // and null is returned.
            while (i < options.Base.ProbeCount)
            {
                // Breakpoint for switch in case of 'Retry' was used.
                var resume = false;

                var interruption = default(ScanInterruptedDetails);

                cancel.ThrowIfCancellationRequested();

                try
                {
                    m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: Running {i + 1} of {options.Base.ProbeCount} probes to obtain scan results.");

                    // The probe runs through the shared invoker without the token, so cancellation
                    // is noticed only after it returns.
                    var buffer = m_Invoker.InvokeOperation<ScanResult>(adapter.GetScanResult, options.Base.IsHiddenIncluded);
                    if (buffer != null)
                    {
                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: Probe was successful.");

                        list.Add(buffer);

                        cancel.ThrowIfCancellationRequested();
                        RaiseScanProgressChangedEvent(total: 1 + options.Base.ProbeCount, done: i + 1, details: new ScanProgressChangedDetails(progress.AsFrozen(), options.Context));
                    }
                    else
                    {
                        // A null probe counts as a failure with an empty message and goes through
                        // the same decision as an exception.
                        interruption = new ScanInterruptedDetails(ScanErrorType.Unknown, string.Empty, progress.AsFrozen(), options.Context);
                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (AggregateException error) when (error.InnerExceptions.LastOrDefault() is WlanServiceException e && e.ErrorType == WlanServiceErrorType.ServiceDisabled)
                {
                    interruption = new ScanInterruptedDetails(ScanErrorType.ServiceDisabled, e.Message, progress.AsFrozen(), options.Context);
                    m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                }
                catch (AggregateException error) when (error.InnerExceptions.LastOrDefault() is WlanServiceException e && e.ErrorType == WlanServiceErrorType.GeolocationDisabled)
                {
                    interruption = new ScanInterruptedDetails(ScanErrorType.GeolocationDisabled, e.Message, progress.AsFrozen(), options.Context);
                    m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                }
                catch (AggregateException error) when (error.InnerExceptions.LastOrDefault() is WlanServiceException e && e.ErrorType == WlanServiceErrorType.AdapterDisabled)
                {
                    interruption = new ScanInterruptedDetails(ScanErrorType.AdapterDisabled, e.Message, progress.AsFrozen(), options.Context);
                    m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                }
                catch (Exception error)
                {
                    interruption = new ScanInterruptedDetails(ScanErrorType.Unknown, error.Message, progress.AsFrozen(), options.Context);
                    m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                }

                if (interruption != null)
                {
                    var decision = RaiseScanInterruptedEvent(decision: UserDecisionType.Confirm, details: interruption).decision;
                    m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The operation was resumed with: {decision}");

                    // Ignore here moves on to the next probe, so i is still incremented. Confirm
                    // sets resume, so the continue below skips the increment and the same probe
                    // index runs again.
                    switch (decision)
                    {
                        case UserDecisionType.Ignore:
                            break;
                        case UserDecisionType.Abort:
                            throw new OperationCanceledException(cancel);
                        case UserDecisionType.Confirm:
                        default:
                            resume = true;
                            break;
                    }
                }

                if (resume)
                {
                    continue;
                }
                i++;
            }

            // Example: ProbeCount 3 with the second probe ignored leaves two results, which go
            // through Merge. A single kept probe is returned as-is, with no averaging.
            var result = (list.Count == 0) ? null : (list.Count == 1) ? list[0] : Merge(list);

            // Checked before the last report, so a cancelled scan never announces a completed base
            // phase.
            cancel.ThrowIfCancellationRequested();
            RaiseScanProgressChangedEvent(total: 1 + options.Base.ProbeCount, done: 1 + options.Base.ProbeCount, details: new ScanProgressChangedDetails(progress.AsFrozen(), options.Context));

            return result;
        }

        /// <summary>
        /// Groups readings by access-point MAC across all probes, then builds one new entry per
        /// MAC. Descriptive fields come from the last probe that saw that MAC, and numeric fields
        /// are averaged only over the probes that saw it. Example: a MAC seen with Rssi -60 in
        /// probe 1 and -70 in probe 3, but absent from probe 2, gets -65 from two readings, not an
        /// average over three probes. Tag is reset on every merged entry.
        /// </summary>
        private ScanResult Merge(IEnumerable<ScanResult> collection)
        {
            var registry = new Dictionary<Mac, List<AccessPointScanResult>>();
            foreach (var probe in collection)
            {
                foreach (var item in probe.Registry)
                {
                    if (!registry.TryGetValue(item.Key, out var readings))
                    {
                        readings = new List<AccessPointScanResult>();
                        registry.Add(item.Key, readings);
                    }

                    readings.Add(item.Value);
                }
            }

            var result = new ScanResult();
            foreach (var item in registry)
            {
                // Readings are appended in probe order, so the last one comes from the most recent
                // probe that reported this MAC. The list is never empty, because a key is added
                // only together with a reading.
                var head = item.Value[item.Value.Count - 1];
                var merged = new AccessPointScanResult(item.Key);
                {
                    merged.Ssid = head.Ssid;
                    merged.Type = head.Type;

                    merged.Channel = head.Channel;
                    merged.PhyTypes = head.PhyTypes;
                    merged.SecurityTypes = head.SecurityTypes;

                    merged.IeData = head.IeData;

                    merged.Rssi = item.Value.Average((o) => o.Rssi);
                    merged.Noise = item.Value.Average((o) => o.Noise);

                    merged.Transmit = item.Value.Average((o) => o.Transmit);

                    merged.HttpDownload = item.Value.Average((o) => o.HttpDownload);
                    merged.HttpUpload = item.Value.Average((o) => o.HttpUpload);

                    merged.IperfTcpDownload = item.Value.Average((o) => o.IperfTcpDownload);
                    merged.IperfTcpUpload = item.Value.Average((o) => o.IperfTcpUpload);

                    merged.IperfUdpDownloadLimit = item.Value.Average((o) => o.IperfUdpDownloadLimit);
                    merged.IperfUdpDownload = item.Value.Average((o) => o.IperfUdpDownload);

                    merged.IperfUdpUploadLimit = item.Value.Average((o) => o.IperfUdpUploadLimit);
                    merged.IperfUdpUpload = item.Value.Average((o) => o.IperfUdpUpload);

                    merged.IperfUdpJitter = item.Value.Average((o) => o.IperfUdpJitter);

                    merged.Tag = default;
                }

                // Only the newly built entries go into the result, so Measure's later writes do
                // not land on the probe readings.
                result.Registry.Set(item.Key, merged);
            }

            return result;
        }

        /// <summary>
        /// Measures only the network the adapter is already on, without changing the connection,
        /// and reports its own progress phase with a total of 1. Failures inside the measurement,
        /// including cancellation and an Abort decision, are caught and logged. After that, only a
        /// token that is actually cancelled ends the scan, so an Abort here just ends the active
        /// phase and the scan still returns its result.
        /// </summary>
        private void DoActiveScanForCurrent(ScanResult rs, AdapterServiceManagement adapter, ScanOptions options, ScanProgress progress, CancellationToken cancel)
        {
            m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The active measurements for the current network begins.");
            progress.IsActiveScanBegins = true;

            cancel.ThrowIfCancellationRequested();
            RaiseScanProgressChangedEvent(total: 1, done: 0, details: new ScanProgressChangedDetails(progress.AsFrozen(), options.Context));

            try
            {
                // If the state cannot be read and the interruption is ignored, nothing is
                // measured.
                if (TryGetAdapterConnectionStateDescription(adapter, options, progress, cancel, out var state))
                {
                    if (state.IsConnected)
                    {
                        progress.ActiveScanSsidCurrent = state.Ssid;
                        // Measure finds the entry by this state's BSSID. If the passive scan did
                        // not see that BSSID, it only logs.
                        Measure(rs, state, options, progress, cancel);
                    }
                    else
                    {
                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The adapter is disconnected. The active measurements will be skipped.");
                    }
                }
            }
            catch (OperationCanceledException)
            {
                m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The active measurements was canceled.");
            }
            catch (Exception error)
            {
                m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: An error occurred while performing the active measurements for the current network.");
            }

            // Raises again the cancellation that the catch above absorbed, but only for a
            // cancelled token. An Abort with a live token passes this check without throwing.
            cancel.ThrowIfCancellationRequested();
            RaiseScanProgressChangedEvent(total: 1, done: 1, details: new ScanProgressChangedDetails(progress.AsFrozen(), options.Context));
        }

        /// <summary>
        /// Joins each SSID in options.Active.Target.Ssids in list order, waits
        /// options.Active.Delay, measures, and finally returns the adapter to the connection state
        /// read at the start. Progress is its own phase with a total of 1 + Ssids.Count. An SSID
        /// that could not be joined and was ignored sends no report, and the last report sets done
        /// to the total. As in the current-network variant, Abort ends only this phase.
        /// </summary>
        private void DoActiveScanForSelected(ScanResult rs, AdapterServiceManagement adapter, ScanOptions options, ScanProgress progress, CancellationToken cancel)
        {
            m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The active measurements for the selected networks begins.");
            progress.IsActiveScanBegins = true;

            cancel.ThrowIfCancellationRequested();
            RaiseScanProgressChangedEvent(total: 1 + options.Active.Target.Ssids.Count, done: 0, details: new ScanProgressChangedDetails(progress.AsFrozen(), options.Context));

            try
            {
                // The restore needs the initial state. If the state cannot be read and the
                // interruption is ignored, the whole loop and the restore are skipped and no
                // connection is changed.
                if (TryGetAdapterConnectionStateDescription(adapter, options, progress, cancel, out var state))
                {
                    try
                    {
                        for (var i = 0; i < options.Active.Target.Ssids.Count; i++)
                        {
                            progress.ActiveScanSsidCurrent = options.Active.Target.Ssids[i];

                            // A failed connection that is ignored skips measurement for this SSID
                            // and moves to the next one.
                            if (TryConnectToNetwork(adapter, options.Active.Target.Ssids[i], options, progress, cancel, out var tested))
                            {
                                // Thread.Sleep blocks the scanning task and does not watch the
                                // token, so a cancellation during the delay is seen only after it
                                // ends.
                                Thread.Sleep(options.Active.Delay);

                                // Uses the state returned by the connection check, so results go
                                // to the entry for the BSSID the adapter actually joined.
                                Measure(rs, tested, options, progress, cancel);
                                cancel.ThrowIfCancellationRequested();

                                RaiseScanProgressChangedEvent(total: 1 + options.Active.Target.Ssids.Count, done: i + 1, details: new ScanProgressChangedDetails(progress.AsFrozen(), options.Context));
                            }

                            progress.ActiveScanSsidCurrent = null;
                        }
                    }
                    finally
                    {
                        // Runs also when an exception or cancellation escapes the loop, so the
                        // adapter does not stay on the last joined network.
                        RestoreConnectionState(adapter, state, options, progress, CancellationToken.None);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The active measurements was canceled.");
            }
            catch (Exception error)
            {
                m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: An error occurred while performing the active measurements for the selected networks.");
            }

            cancel.ThrowIfCancellationRequested();
            RaiseScanProgressChangedEvent(total: 1 + options.Active.Target.Ssids.Count, done: 1 + options.Active.Target.Ssids.Count, details: new ScanProgressChangedDetails(progress.AsFrozen(), options.Context));
        }

        /// <summary>
        /// Reads the adapter's connection state. Confirm (retry) asks again. Continue returns
        /// false with the Default state. Cancel throws.
        /// </summary>
        private bool TryGetAdapterConnectionStateDescription(AdapterServiceManagement adapter, ScanOptions options, ScanProgress progress, CancellationToken cancel, out AdapterConnectionStateDescription state)
        {
            var result = false;
            // Default is what callers get back after an ignored failure. Every caller checks the
            // returned bool before using the state.
            state = AdapterConnectionStateDescription.Default;

            bool resume;

            do
                {
                // Breakpoint for switch in case of 'Retry' was used.
                resume = false;

                var interruption = default(ScanInterruptedDetails);

                // Checked outside the try, so a cancelled token throws past the catch clauses
                // below.
                cancel.ThrowIfCancellationRequested();

                try
                {
                    m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: Trying to get the current adapter connection state.");
                    // result is set only after the read returns, so a throwing read leaves it
                    // false.
                    state = adapter.GetAdapterConnectionStateDescription();
                    result = true;
                }
                catch (WlanServiceException error) when (error.ErrorType == WlanServiceErrorType.ServiceDisabled)
                {
                    interruption = new ScanInterruptedDetails(ScanErrorType.ServiceDisabled, error.Message, progress.AsFrozen(), options.Context);
                    m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                }
                catch (WlanServiceException error) when (error.ErrorType == WlanServiceErrorType.GeolocationDisabled)
                {
                    interruption = new ScanInterruptedDetails(ScanErrorType.GeolocationDisabled, error.Message, progress.AsFrozen(), options.Context);
                    m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                }
                catch (WlanServiceException error) when (error.ErrorType == WlanServiceErrorType.AdapterDisabled)
                {
                    interruption = new ScanInterruptedDetails(ScanErrorType.AdapterDisabled, error.Message, progress.AsFrozen(), options.Context);
                    m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                }
                catch (Exception error)
                {
                    interruption = new ScanInterruptedDetails(ScanErrorType.Unknown, error.Message, progress.AsFrozen(), options.Context);
                    m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                }

                if (interruption != null)
                {
                    var decision = RaiseScanInterruptedEvent(decision: UserDecisionType.Confirm, details: interruption).decision;
                    m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The operation was resumed with: {decision}");

                    switch (decision)
                    {
                        case UserDecisionType.Ignore:
                            // As elsewhere, continue reaches the while test with resume false, so
                            // Ignore returns false.
                            continue;
                        case UserDecisionType.Abort:
                            throw new OperationCanceledException(cancel);
                        case UserDecisionType.Confirm:
                        default:
                            break;
                    }

                    resume = true;
                }
            } while (resume);

            // Also logged after an ignored failure, when it reflects the Default state.
            m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The current adapter connection state: {(state.IsConnected ? $"Connected :: {state.Ssid} :: {state.Bssid} :: {state.ConnectionDataTransferRate} Mb/s" : "Disconnected")}");

            return result;
        }

        /// <summary>
        /// Joins the network by saved profile when the adapter lists a profile with that name,
        /// otherwise by SSID, then confirms by reading the state. Success needs the connect call to
        /// return true and the adapter to report IsConnected with an SSID equal to network under
        /// ordinal string comparison. Example: asking for "Lab" but ending up on "Guest" counts as
        /// a failure and raises ConnectionFailed. state is null only when no attempt reached the
        /// check.
        /// </summary>
        private bool TryConnectToNetwork(AdapterServiceManagement adapter, string network, ScanOptions options, ScanProgress progress, CancellationToken cancel, out AdapterConnectionStateDescription state)
        {
            state = null;
            var result = false;

            bool resume;

            do
                {
                // Breakpoint for switch in case of 'Retry' was used.
                resume = false;

                var interruption = default(ScanInterruptedDetails);

                cancel.ThrowIfCancellationRequested();

                try
                {
                    m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: Trying to (re)connect adapter to network \"{network}\".");

                    // The profile list is fetched again on every attempt, so a profile added
                    // between retries is picked up.
                    if (adapter.GetProfiles().Contains(network))
                    {
                        result = adapter.ConnectByProfile(network);
                    }
                    else
                    {
                        result = adapter.ConnectBySsid(network);
                    }

                    // The nested read has its own interruption loop. An Abort there throws through
                    // the catch below. An Ignore there returns false and is reported again here as
                    // ConnectionFailed, so a handler can be asked twice for one attempt.
                    if (TryGetAdapterConnectionStateDescription(adapter, options, progress, cancel, out state))
                    {
                        // &= keeps a false from the connect call even when the state looks right.
                        result &= state.IsConnected && state.Ssid == network;
                    }
                    else
                    {
                        result = false;
                    }

                    if (!result)
                    {
                        interruption = new ScanInterruptedDetails(ScanErrorType.ConnectionFailed, string.Empty, progress.AsFrozen(), options.Context);
                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (WlanServiceException error) when (error.ErrorType == WlanServiceErrorType.ServiceDisabled)
                {
                    interruption = new ScanInterruptedDetails(ScanErrorType.ServiceDisabled, error.Message, progress.AsFrozen(), options.Context);
                    m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                }
                catch (WlanServiceException error) when (error.ErrorType == WlanServiceErrorType.GeolocationDisabled)
                {
                    interruption = new ScanInterruptedDetails(ScanErrorType.GeolocationDisabled, error.Message, progress.AsFrozen(), options.Context);
                    m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                }
                catch (WlanServiceException error) when (error.ErrorType == WlanServiceErrorType.AdapterDisabled)
                {
                    interruption = new ScanInterruptedDetails(ScanErrorType.AdapterDisabled, error.Message, progress.AsFrozen(), options.Context);
                    m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                }
                catch (Exception error)
                {
                    interruption = new ScanInterruptedDetails(ScanErrorType.Unknown, error.Message, progress.AsFrozen(), options.Context);
                    m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                }

                if (interruption != null)
                {
                    var decision = RaiseScanInterruptedEvent(decision: UserDecisionType.Confirm, details: interruption).decision;
                    m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The operation was resumed with: {decision}");

                    switch (decision)
                    {
                        case UserDecisionType.Ignore:
                            // Leaves the loop with result false, so the caller skips this network
                            // or, during a restore, logs that the state was not restored.
                            continue;
                        case UserDecisionType.Abort:
                            throw new OperationCanceledException(cancel);
                        case UserDecisionType.Confirm:
                        default:
                            break;
                    }

                    resume = true;
                }
            } while (resume);

            m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The adapter (re)connection result: {(result ? "Success" : "Fail")}");

            return result;
        }

        /// <summary>
        /// Used only by the restore step when the adapter was disconnected at the start. A false
        /// return from Disconnect counts as a failure (DisconnectionFailed) and goes through the
        /// same decision loop. Ignore returns false.
        /// </summary>
        private bool TryDisconnect(AdapterServiceManagement adapter, ScanOptions options, ScanProgress progress, CancellationToken cancel)
        {
            var result = false;

            bool resume;

            do
                {
                // Breakpoint for switch in case of 'Retry' was used.
                resume = false;

                var interruption = default(ScanInterruptedDetails);

                cancel.ThrowIfCancellationRequested();

                try
                {
                    m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: Trying to disconnect adapter.");

                    result = adapter.Disconnect();

                    if (!result)
                    {
                        interruption = new ScanInterruptedDetails(ScanErrorType.DisconnectionFailed, string.Empty, progress.AsFrozen(), options.Context);
                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                    }
                }
                catch (WlanServiceException error) when (error.ErrorType == WlanServiceErrorType.ServiceDisabled)
                {
                    interruption = new ScanInterruptedDetails(ScanErrorType.ServiceDisabled, error.Message, progress.AsFrozen(), options.Context);
                    m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                }
                catch (WlanServiceException error) when (error.ErrorType == WlanServiceErrorType.GeolocationDisabled)
                {
                    interruption = new ScanInterruptedDetails(ScanErrorType.GeolocationDisabled, error.Message, progress.AsFrozen(), options.Context);
                    m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                }
                catch (WlanServiceException error) when (error.ErrorType == WlanServiceErrorType.AdapterDisabled)
                {
                    interruption = new ScanInterruptedDetails(ScanErrorType.AdapterDisabled, error.Message, progress.AsFrozen(), options.Context);
                    m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                }
                catch (Exception error)
                {
                    interruption = new ScanInterruptedDetails(ScanErrorType.Unknown, error.Message, progress.AsFrozen(), options.Context);
                    m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                }

                if (interruption != null)
                {
                    var decision = RaiseScanInterruptedEvent(decision: UserDecisionType.Confirm, details: interruption).decision;
                    m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The operation was resumed with: {decision}");

                    switch (decision)
                    {
                        case UserDecisionType.Ignore:
                            continue;
                        case UserDecisionType.Abort:
                            throw new OperationCanceledException(cancel);
                        case UserDecisionType.Confirm:
                        default:
                            break;
                    }

                    resume = true;
                }
            } while (resume);

            m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The adapter disconnection result: {(result ? "Success" : "Fail")}");
            return result;
        }

        /// <summary>
        /// Compares the current connectivity and SSID with the initial ones and acts only on a
        /// difference. It reconnects to the initial SSID if the adapter was connected at the start,
        /// and disconnects otherwise. BSSID is not compared, so ending on another access point with
        /// the same SSID counts as restored. Example: started on "Office" and last joined "Lab", so
        /// it reconnects to "Office". It is called with CancellationToken.None, so its checks never
        /// throw for the scan's cancellation or timeout, but an Abort from a handler still throws
        /// out of it.
        /// </summary>
        private void RestoreConnectionState(AdapterServiceManagement adapter, AdapterConnectionStateDescription initial, ScanOptions options, ScanProgress progress, CancellationToken cancel)
        {
            m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: Trying to restore the initial adapter connection state.");

            // If the read fails and is ignored, the adapter stays on whatever network the loop
            // reached last.
            if (TryGetAdapterConnectionStateDescription(adapter, options, progress, cancel, out var current))
            {
                if (current.IsConnected != initial.IsConnected || current.Ssid != initial.Ssid)
                {
                    if (initial.IsConnected)
                    {
                        if (TryConnectToNetwork(adapter, initial.Ssid, options, progress, cancel, out var restored))
                        {
                            m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The initial adapter connection state was restored.");
                        }
                        else
                        {
                            m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The initial adapter connection state wasn't restored properly.");
                        }
                    }
                    else
                    {
                        if (TryDisconnect(adapter, options, progress, cancel))
                        {
                            m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The initial adapter connection state was restored.");
                        }
                        else
                        {
                            m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The initial adapter connection state wasn't restored properly.");
                        }
                    }
                }
                else
                {
                    m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: No restoring needed.");
                }
            }
        }

        /// <summary>
        /// Fixed test order used by Measure. TCP tests run before the UDP tests of the same
        /// direction, which lets a UDP test take the TCP figure as its rate limit.
        /// </summary>
        private IEnumerable<ActiveScanSpeedTestType> GetActiveScanTestTypes()
        {
            yield return ActiveScanSpeedTestType.HttpDownload;
            yield return ActiveScanSpeedTestType.HttpUpload;

            yield return ActiveScanSpeedTestType.IperfTcpDownload;
            yield return ActiveScanSpeedTestType.IperfTcpUpload;

            yield return ActiveScanSpeedTestType.IperfUdpDownload;
            yield return ActiveScanSpeedTestType.IperfUdpUpload;
        }

        /// <summary>
        /// Writes the link rate and every enabled speed test onto the passive-scan entry whose MAC
        /// equals the connected BSSID; if there is no such entry, nothing is measured. Tests run
        /// one at a time in GetActiveScanTestTypes order, each in its own retry loop. At the end,
        /// the two UDP jitters are combined into IperfUdpJitter. Disabled tests leave their fields
        /// unchanged.
        /// </summary>
        private void Measure(ScanResult rs, AdapterConnectionStateDescription state, ScanOptions options, ScanProgress progress, CancellationToken cancel)
        {
            // Null until the matching UDP test completes, so the combination at the end can tell
            // which directions were measured.
            var downloadJitter = default(double?);
            var uploadJitter = default(double?);

            if (rs.Registry.TryGetValue(state.Bssid, out var current))
            {
                m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The active measurements for the network \"{state.Ssid}\" begins.");

                // The link rate from the connection state replaces the Transmit value that came
                // from the passive result.
                current.Transmit = state.ConnectionDataTransferRate;
                m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: {nameof(current.Transmit)} = {current.Transmit} Mb/s");

                // Set when a failed test is ignored with IsRememberNeeded. It stops the remaining
                // tests for this network but not the jitter step. It is local, so the next network
                // starts fresh.
                var faulty = false;

                foreach (var type in GetActiveScanTestTypes())
                {
                    progress.ActiveScanTestTypeCurrent = type;

                    bool resume;

                    do
                        {
                        // Breakpoint for for in case of 'Retry' was used.
                        resume = false;

                        var interruption = default(ScanInterruptedDetails);

                        cancel.ThrowIfCancellationRequested();

                        try
                        {
                            switch (type)
                            {
                                #region HttpDownload
                                case ActiveScanSpeedTestType.HttpDownload:
                                    if (options.Active.HttpDownload.IsEnabled)
                                    {
                                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The test \"{type}\" for the network \"{state.Ssid}\" begins.");
                                        // The token goes into the test itself, so a running
                                        // transfer can stop early, unlike a passive probe.
                                        current.HttpDownload = m_Invoker.InvokeOperation<double>(m_Http.RunDownloadSpeedTest, options.Active.HttpDownload.Host, options.Active.HttpDownload.ByteCount, cancel);
                                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: {nameof(current.HttpDownload)} = {current.HttpDownload} Mb/s");
                                    }
                                    break;
                                #endregion
                                #region HttpUpload
                                case ActiveScanSpeedTestType.HttpUpload:
                                    if (options.Active.HttpUpload.IsEnabled)
                                    {
                                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The test \"{type}\" for the network \"{state.Ssid}\" begins.");
                                        current.HttpUpload = m_Invoker.InvokeOperation<double>(m_Http.RunUploadSpeedTest, options.Active.HttpUpload.Host, options.Active.HttpUpload.ByteCount, cancel);
                                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: {nameof(current.HttpUpload)} = {current.HttpUpload} Mb/s");
                                    }
                                    break;
                                #endregion
                                #region IperfTcpDownload
                                case ActiveScanSpeedTestType.IperfTcpDownload:
                                    if (options.Active.IperfTcpDownload.IsEnabled)
                                    {
                                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The test \"{type}\" for the network \"{state.Ssid}\" begins.");
                                        // Window size and stream count are passed only when their
                                        // flags are set, and null otherwise.
                                        current.IperfTcpDownload = m_Invoker.InvokeOperation<double>(m_Iperf.RunTcpDownloadSpeedTest, options.Active.IperfTcpDownload.Host, options.Active.IperfTcpDownload.Port, options.Active.IperfTcpDownload.Duration, options.Active.IperfTcpDownload.IsWindowSizeEnabled ? options.Active.IperfTcpDownload.WindowSize : null, options.Active.IperfTcpDownload.IsParallelStreamCountEnabled ? options.Active.IperfTcpDownload.ParallelStreamCount : null, cancel);
                                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: {nameof(current.IperfTcpDownload)} = {current.IperfTcpDownload} Mb/s");
                                    }
                                    break;
                                #endregion
                                #region IperfTcpUpload
                                case ActiveScanSpeedTestType.IperfTcpUpload:
                                    if (options.Active.IperfTcpUpload.IsEnabled)
                                    {
                                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The test \"{type}\" for the network \"{state.Ssid}\" begins.");
                                        current.IperfTcpUpload = m_Invoker.InvokeOperation<double>(m_Iperf.RunTcpUploadSpeedTest, options.Active.IperfTcpUpload.Host, options.Active.IperfTcpUpload.Port, options.Active.IperfTcpUpload.Duration, options.Active.IperfTcpUpload.IsWindowSizeEnabled ? options.Active.IperfTcpUpload.WindowSize : null, options.Active.IperfTcpUpload.IsParallelStreamCountEnabled ? options.Active.IperfTcpUpload.ParallelStreamCount : null, cancel);
                                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: {nameof(current.IperfTcpUpload)} = {current.IperfTcpUpload} Mb/s");
                                    }
                                    break;
                                #endregion
                                #region IperfUdpDownload
                                case ActiveScanSpeedTestType.IperfUdpDownload:
                                    if (options.Active.IperfUdpDownload.IsEnabled)
                                    {
                                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The test \"{type}\" for the network \"{state.Ssid}\" begins.");
                                        // With UseLimitFromTcpTestResult and the TCP download test
                                        // enabled, the limit is whatever IperfTcpDownload holds
                                        // now, normally the figure just measured. Example: TCP
                                        // download gave 85.3 Mb/s, so the UDP download runs with a
                                        // limit of 85.3. If that TCP test failed and was ignored,
                                        // the field still holds its earlier value.
                                        current.IperfUdpDownloadLimit = options.Active.IperfTcpDownload.IsEnabled && options.Active.IperfUdpDownload.UseLimitFromTcpTestResult ? current.IperfTcpDownload : options.Active.IperfUdpDownload.Limit;
                                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: {nameof(current.IperfUdpDownloadLimit)} = {current.IperfUdpDownloadLimit} Mb/s");

                                        var tuple = m_Invoker.InvokeOperation<(double speed, double jitter)>(m_Iperf.RunUdpDownloadSpeedTest, options.Active.IperfUdpDownload.Host, options.Active.IperfUdpDownload.Port, options.Active.IperfUdpDownload.Duration, options.Active.IperfUdpDownload.IsWindowSizeEnabled ? options.Active.IperfUdpDownload.WindowSize : null, options.Active.IperfUdpDownload.IsParallelStreamCountEnabled ? options.Active.IperfUdpDownload.ParallelStreamCount : null, current.IperfUdpDownloadLimit, cancel);
                                        (current.IperfUdpDownload, downloadJitter) = (tuple.speed, tuple.jitter);
                                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: {nameof(current.IperfUdpDownload)} = {current.IperfUdpDownload} Mb/s (jitter: {downloadJitter} ms)");
                                    }
                                    break;
                                #endregion
                                #region IperfUdpUpload
                                case ActiveScanSpeedTestType.IperfUdpUpload:
                                    if (options.Active.IperfUdpUpload.IsEnabled)
                                    {
                                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The test \"{type}\" for the network \"{state.Ssid}\" begins.");
                                        // Same rule for upload: the TCP upload figure is used only
                                        // when that test is enabled and the option asks for it.
                                        current.IperfUdpUploadLimit = options.Active.IperfTcpUpload.IsEnabled && options.Active.IperfUdpUpload.UseLimitFromTcpTestResult ? current.IperfTcpUpload : options.Active.IperfUdpUpload.Limit;
                                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: {nameof(current.IperfUdpUploadLimit)} = {current.IperfUdpUploadLimit} Mb/s");

                                        var tuple = m_Invoker.InvokeOperation<(double speed, double jitter)>(m_Iperf.RunUdpUploadSpeedTest, options.Active.IperfUdpUpload.Host, options.Active.IperfUdpUpload.Port, options.Active.IperfUdpUpload.Duration, options.Active.IperfUdpUpload.IsWindowSizeEnabled ? options.Active.IperfUdpUpload.WindowSize : null, options.Active.IperfUdpUpload.IsParallelStreamCountEnabled ? options.Active.IperfUdpUpload.ParallelStreamCount : null, current.IperfUdpUploadLimit, cancel);
                                        (current.IperfUdpUpload, uploadJitter) = (tuple.speed, tuple.jitter);
                                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: {nameof(current.IperfUdpUpload)} = {current.IperfUdpUpload} Mb/s (jitter: {uploadJitter} ms)");
                                    }
                                    break;
                                    #endregion
                            }
                        }
                        catch (OperationCanceledException)
                        {
                            throw;
                        }
                        catch (AggregateException error)
                        {
                            // SpeedTestFailed carries the last inner exception's message, or an
                            // empty string when the aggregate has none. Any other exception is
                            // reported as Unknown.
                            interruption = new ScanInterruptedDetails(ScanErrorType.SpeedTestFailed, error.InnerExceptions.LastOrDefault()?.Message ?? string.Empty, progress.AsFrozen(), options.Context);
                            m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                        }
                        catch (Exception error)
                        {
                            interruption = new ScanInterruptedDetails(ScanErrorType.Unknown, error.Message, progress.AsFrozen(), options.Context);
                            m_Debug?.Log(ImportanceType.Error, error, $"{nameof(ScanManagement)}: The operation was interrupted due to reason: {interruption.Error}.");
                        }

                        if (interruption != null)
                        {
                            (var decision, var isRemembered) = RaiseScanInterruptedEvent(decision: UserDecisionType.Confirm, details: interruption);
                            m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The operation was resumed with: {decision}");

                            // Ignore without remembering moves on to the next test; with
                            // IsRememberNeeded it also sets faulty, which ends the loop after this
                            // test. Abort throws out of Measure and ends the active phase.
                            switch (decision)
                            {
                                case UserDecisionType.Ignore:
                                    if (isRemembered)
                                    {
                                        faulty = true;
                                    }
                                    break;
                                case UserDecisionType.Abort:
                                    throw new OperationCanceledException(cancel);
                                case UserDecisionType.Confirm:
                                default:
                                    // Confirm (retry) reruns only the current test. Tests already
                                    // measured keep their values.
                                    resume = true;
                                    break;
                            }
                        }
                    } while (resume);

                    progress.ActiveScanTestTypeCurrent = null;

                    if (faulty)
                    {
                        // The remaining test types are skipped. The jitter below is still written
                        // from what was measured.
                        break;
                    }
                }

                // Example: download jitter 2.0 ms and upload 4.0 ms give 3.0. Only upload at 1.5
                // gives 1.5. With neither UDP test completed, the field is set to 0.0, replacing
                // the value from the passive result.
                current.IperfUdpJitter = (downloadJitter.HasValue && uploadJitter.HasValue) ? 0.5 * (downloadJitter.Value + uploadJitter.Value) : downloadJitter ?? uploadJitter ?? 0.0;
                m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: {nameof(current.IperfUdpJitter)} = {current.IperfUdpJitter} ms");
            }
            else
            {
                m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The 'object' for the network \"{state.Ssid}\" wasn't found. The active measurements will be skipped.");
            }
        }

        #region Events
        /// <summary>
        /// Handlers run synchronously on the scanning task while m_SyncRoot is held, so a slow
        /// handler slows the scan. An exception from a handler propagates into the step that raised
        /// the event and is handled by that step's catch clauses.
        /// </summary>
        protected void RaiseScanProgressChangedEvent(int total, int done, ScanProgressChangedDetails details)
        {
            var args = new ScenarioProgressChangedEventArgs<ScanProgressChangedDetails>(total, done, details);
            OnScanProgressChanged(args);
        }

        /// <summary>
        /// Overridable hook. An override that skips the base call suppresses the event for all
        /// subscribers.
        /// </summary>
        protected virtual void OnScanProgressChanged(ScenarioProgressChangedEventArgs<ScanProgressChangedDetails> args)
        {
            if (args == null)
            {
                throw new ParameterException(nameof(args), args);
            }
            ScanProgressChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Every caller passes Confirm, so with no handler the failing step retries. The same args
        /// object goes to each handler in turn, so when several handlers set UserDecision the last
        /// one wins. IsRememberNeeded is acted on only by Measure, where it stops the remaining
        /// tests.
        /// </summary>
        protected (UserDecisionType decision, bool isRememberNeeded) RaiseScanInterruptedEvent(UserDecisionType decision, ScanInterruptedDetails details)
        {
            var args = new ScenarioInterruptedEventArgs<UserDecisionType, ScanInterruptedDetails>(decision, details);
            OnScanInterrupted(args);
            return (args.UserDecision, args.IsRememberNeeded);
        }

        protected virtual void OnScanInterrupted(ScenarioInterruptedEventArgs<UserDecisionType, ScanInterruptedDetails> args)
        {
            if (args == null)
            {
                throw new ParameterException(nameof(args), args);
            }
            ScanInterrupted?.Invoke(this, args);
        }

        /// <summary>
        /// Carries the progress frozen at the moment of cancellation, together with
        /// options.Context.
        /// </summary>
        protected void RaiseScanCanceledEvent(ScanDetails details)
        {
            var args = new ScenarioEventArgs<ScanDetails>(details);
            OnScanCanceled(args);
        }

        protected virtual void OnScanCanceled(ScenarioEventArgs<ScanDetails> args)
        {
            if (args == null)
            {
                throw new ParameterException(nameof(args), args);
            }
            ScanCanceled?.Invoke(this, args);
        }

        /// <summary>
        /// Called only from the general catch in DoScan, after the error has been logged.
        /// </summary>
        protected void RaiseScanFailedEvent(ScanDetails details)
        {
            var args = new ScenarioEventArgs<ScanDetails>(details);
            OnScanFailed(args);
        }

        protected virtual void OnScanFailed(ScenarioEventArgs<ScanDetails> args)
        {
            if (args == null)
            {
                throw new ParameterException(nameof(args), args);
            }
            ScanFailed?.Invoke(this, args);
        }
        #endregion
        #endregion
        #region Overrides
        /// <summary>
        /// Backs the DebuggerDisplay attribute on the class. The nq specifier shows the returned
        /// string without quotes.
        /// </summary>
        private string GetDebuggerDisplay()
        {
            return DebuggerDisplayHelper.GetDebugName(this);
        }
        #endregion
    }
}
