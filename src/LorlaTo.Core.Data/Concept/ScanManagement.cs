/*
 * Runs a Wi-Fi scan on a worker task. It takes ProbeCount passive probes from the current adapter,
 * averages them per access point and converts them into a ScanResult. Then, depending on the
 * active scan mode, it connects to networks and runs HTTP and iperf speed tests, storing their
 * figures on the matching access point. Progress and failures go out through events raised
 * synchronously on the worker thread, and the decision a failure handler leaves steers every retry
 * loop. One lock object serializes scans, IsBusy marks the running one, and each new request
 * cancels the previous request's token source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Data.Concept
{
    public class ScanManagement
    {
        private readonly WlanServiceManagement m_WlanServiceManagement;
        /// <summary>
        /// Shared by probing and by both speed testers; its AttemptCount is overwritten from
        /// ScanOptions at the start of each scan.
        /// </summary>
        private readonly OperationInvoker m_Invoker;
        private readonly HttpSpeedTest m_HttpSpeedTest;
        private readonly IperfSpeedTest m_IperfSpeedTest;
        private readonly IDebug m_Debug;

        /// <summary>
        /// Held by the worker task for the whole duration of a scan, so a second request waits
        /// until the first one leaves.
        /// </summary>
        private readonly object m_SyncRoot;

        /// <summary>
        /// Source of the token for the latest request only; it is null until the first scan is
        /// started.
        /// </summary>
        private CancellationTokenSource m_Cts;

        private bool m_IsBusy;
        /// <summary>
        /// Set true once the worker holds the lock and false in its finally block. The setter
        /// raises IsBusyChanged only on an actual change, and it does so from the worker thread.
        /// </summary>
        public bool IsBusy
        {
            get { return m_IsBusy; }
            private set
            {
                if ( m_IsBusy != value )
                {
                    m_IsBusy = value;
                    RaiseIsBusyChangedEvent();
                }
            }
        }

        #region Events declaration

        public event EventHandler IsBusyChanged;
        public event OperationProgressChangedEventHandler<ScanProgressDetails> OperationProgressChanged;
        public event OperationFailedEventHandler<ScanFailedDetails> OperationFailed;

        #endregion

        #region Constructors

        /// <summary>
        /// Both the WLAN manager and the iperf manager are required. Debug is optional, and every
        /// log call is skipped when it is null.
        /// </summary>
        public ScanManagement(WlanServiceManagement wlan, IIperfManagement iperf, IDebug debug = null)
        {
            if ( wlan == null )
            {
                throw new ParameterException(nameof(wlan), wlan);
            }
            if ( iperf == null )
            {
                throw new ParameterException(nameof(iperf), iperf);
            }

            m_WlanServiceManagement = wlan;
            // The invoker is created here and then handed to both speed testers, so they use the
            // same instance as the probes.
            m_Invoker = new OperationInvoker(3, debug);
            m_HttpSpeedTest = new HttpSpeedTest(m_Invoker);
            m_IperfSpeedTest = new IperfSpeedTest(m_Invoker, iperf);
            m_Debug = debug;

            m_SyncRoot = new object();

            m_Cts = null;
            m_IsBusy = false;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Cancels any earlier request, then runs the whole scan on a task-pool thread and returns
        /// its result. The result is null when the options are null, when the scan fails, or when
        /// it is cancelled before GetScanResult returns. A cancellation that arrives after
        /// GetScanResult returns still yields the finished result.
        /// </summary>
        public async Task<ScanResult> GetScanResultAsync(ScanOptions options)
        {
            // The operation execution method
            Func<object, ScanResult> act = state =>
            {
                ScanResult result = null;

                // The state is the tuple built at the StartNew call. With null options nothing
                // runs, the lock is not taken and null is returned.
                if ( state is ValueTuple<ScanOptions, CancellationToken, object> s && s.Item1 != null )
                {
                    ScanOptions opts = s.Item1;
                    CancellationToken token = s.Item2;
                    object syncRoot = s.Item3;
                    if ( syncRoot != null )
                    {
                        try
                        {
                            m_Debug?.Log(ImportanceType.Info, "ScanManagement: The scan operation is preparing...");

                            // The lock comes before IsBusy, so a request queued behind a running
                            // scan does not report itself busy while it waits.
                            Monitor.Enter(syncRoot);
                            IsBusy = true;

                            // A request superseded while waiting for the lock stops here without
                            // touching the adapter.
                            token.ThrowIfCancellationRequested();

                            m_Debug?.Log(ImportanceType.Info, "ScanManagement: The scan operation begins...");

                            result = GetScanResult(opts, token);

                            token.ThrowIfCancellationRequested();

                            m_Debug?.Log(ImportanceType.Info, "ScanManagement: The scan operation was successful.");
                        }
                        catch ( OperationCanceledException ) // The task is cancelled
                        {
                            m_Debug?.Log(ImportanceType.Info, "ScanManagement: The scan operation was cancelled.");
                        }
                        catch ( Exception ex ) // Something went wrong
                        {
                            m_Debug?.Log(ImportanceType.Error, ex, "ScanManagement: An error occurred while performing a scan operation.");
                        }
                        finally
                        {
                            // IsBusy drops before the lock is released, so a queued scan sets it
                            // true again only after this one has reported false.
                            IsBusy = false;
                            Monitor.Exit(syncRoot);
                        }
                    }
                }

                return result;
            };

            // Cancelling the previous token makes that worker stop at its next check; the new
            // request then queues on the lock behind it.
            m_Cts?.Cancel();
            m_Cts = new CancellationTokenSource();

            // The token is passed only inside the state, so a scan cancelled before it starts
            // still runs and returns null.
            return await Task<ScanResult>.Factory.StartNew(act, (options, m_Cts.Token, m_SyncRoot), CancellationToken.None);
        }
        /// <summary>
        /// Only signals the latest token source. It returns at once without waiting, and the worker
        /// stops at its next ThrowIfCancellationRequested.
        /// </summary>
        public void CancelAsync()
        {
            m_Debug?.Log(ImportanceType.Info, "ScanManagement: Trying to cancel the scan operation...");
            m_Cts?.Cancel();
        }

        #endregion

        #region Service methods

        /// <summary>
        /// Drives one scan: it gets passive results from the current adapter, then runs the active
        /// phase chosen by the options on that result. A missing adapter raises OperationFailed;
        /// Retry reads the adapter again, while Ignore or Abort end the scan with a null result.
        /// </summary>
        private ScanResult GetScanResult(ScanOptions options, CancellationToken token)
        {
            AdapterServiceManagement adapter;
            ScanResult result = null;

            // Set OperationInvoker settings
            m_Invoker.AttemptCount = options.AttemptCount;

            bool isError;
            do
            {
                isError = false;

                // Get the current adapter service
                adapter = m_WlanServiceManagement.AdapterServiceManagementCurrent;

                if ( adapter != null )
                {
                    // Run the scan operators and attempt them to get a good result
                    result = GetBaseScanResult(adapter, options, token);
                    if ( result == null )
                    {
                        // In a do-while loop, continue jumps to the condition, and isError is
                        // false here. So a failed base scan ends the loop, and null is returned
                        // without any active phase.
                        continue;
                    }

                    // Do the active scan. Only if it was needed
                    switch ( options.ActiveScanTypeCurrent )
                    {
                        // Any value not listed in this switch also skips the active phase.
                        case ActiveScanType.Disabled:
                            {
                                break;
                            }
                        case ActiveScanType.ForCurrent:
                            {
                                RunActiveScanForCurrentNetwork(result, adapter, options, token);
                                break;
                            }
                        case ActiveScanType.ForSelected:
                            {
                                RunActiveScanForSelectedNetworks(result, adapter, options, token);
                                break;
                            }
                    }
                }
                else
                {
                    // Something went wrong
                    UserDecisionType decision = RaiseOperationFailedEvent(
                        decision: UserDecisionType.Retry,
                        tag: new ScanFailedDetails(isAdapterExists: false, isActiveScanBegins: false)
                        );

                    switch ( decision )
                    {
                        case UserDecisionType.Ignore: // Do nothing, just continue
                        case UserDecisionType.Abort: // Do nothing, just exit
                            {
                                break;
                            }
                        case UserDecisionType.Retry:
                        default:
                            {
                                isError = true;
                                break;
                            }
                    }
                }
            } while ( isError );

            return result;
        }
        /// <summary>
        /// Takes ProbeCount probes through the invoker and merges them. Progress uses ProbeCount +
        /// 1 steps, the extra one covering merging and conversion. With ProbeCount 3 it reports
        /// 0/4, then 1/4, 2/4 and 3/4 after each successful probe, and 4/4 at the end even when the
        /// result is null.
        /// </summary>
        private ScanResult GetBaseScanResult(AdapterServiceManagement adapter, ScanOptions options, CancellationToken token)
        {
            // ProbeCount is used as the list capacity, so it must not be negative.
            var probes = new List<Core.Data.ScanResult>(options.ProbeCount);

            bool isError = false;

            // Check for cancellation request
            token.ThrowIfCancellationRequested();

            // Notify listeners
            RaiseOperationProgressChangedEvent(1 + options.ProbeCount, 0, new ScanProgressDetails(false));

            for ( int i = 0; i < options.ProbeCount; i++ )
            {
                bool isRetry;
                do
                {
                    isRetry = false;

                    m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: Running {i + 1} of {options.ProbeCount} probes to obtain scan results.");

                    // Get scan results
                    Core.Data.ScanResult probe = null;
                    try
                    {
                        // Any exception from the invoker is swallowed and treated like a null
                        // probe, which leads to a failure event.
                        probe = m_Invoker.InvokeOperation<Core.Data.ScanResult>(new Func<bool, Core.Data.ScanResult>(adapter.GetScanResult), options.IsHiddenIncluded);
                    }
                    catch ( Exception )
                    {
                        // Do nothing, it'll be Null
                    }
                    if ( probe != null )
                    {
                        probes.Add(probe);
                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: Probe was successful.");

                        // Check for cancellation request
                        token.ThrowIfCancellationRequested();

                        // Notify listeners
                        RaiseOperationProgressChangedEvent(1 + options.ProbeCount, 1 + i, new ScanProgressDetails(false));
                    }
                    else // Something went wrong
                    {
                        m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: Probe failed.");

                        // Retry repeats the same probe index. Ignore and Abort both stop probing
                        // and make the whole base result null, so Ignore does not skip just this
                        // one probe.
                        UserDecisionType decision = RaiseOperationFailedEvent(
                            decision: UserDecisionType.Retry,
                            tag: new ScanFailedDetails(isAdapterExists: true, isActiveScanBegins: false)
                            );

                        switch ( decision )
                        {
                            case UserDecisionType.Ignore:
                            case UserDecisionType.Abort: // Break, do not retry
                                {
                                    isError = true;
                                    break;
                                }
                            case UserDecisionType.Retry:
                            default:
                                {
                                    isRetry = true;
                                    break;
                                }
                        }
                    }

                } while ( isRetry );

                // If the probing is stopped
                if ( isError )
                {
                    break;
                }
            }

            // A single probe is converted as is; several are merged first. With ProbeCount 0, the
            // empty list goes through MergeScanResults and yields an empty result.
            ScanResult result = isError ? null : Convert(probes.Count == 1 ? probes[0] : MergeScanResults(probes));
            
            // Check for cancellation request
            token.ThrowIfCancellationRequested();

            // Notify listeners
            RaiseOperationProgressChangedEvent(1 + options.ProbeCount, 1 + options.ProbeCount, new ScanProgressDetails(false));

            return result;
        }
        /// <summary>
        /// Groups the snapshots of all probes by their BSSID key. Rssi, Interference and Noise are
        /// averaged over only the probes that saw that access point. The other fields and the IE
        /// data come from the last probe that saw it. Example: an access point seen at -60 and -70
        /// in two of three probes gets Rssi -65, while one seen once keeps its single values.
        /// </summary>
        private Core.Data.ScanResult MergeScanResults(IList<Core.Data.ScanResult> results)
        {
            var dic = new Dictionary<Mac, List<AccessPointSnapshot>>();
            int l = results.Count;

            foreach ( var res in results )
            {
                foreach ( var item in res.Snapshots )
                {
                    if ( !dic.TryGetValue(item.Key, out List<AccessPointSnapshot> snapshots) )
                    {
                        // Capacity l is the probe count, an upper bound when each probe lists a
                        // key once.
                        snapshots = new List<AccessPointSnapshot>(l);
                        dic.Add(item.Key, snapshots);
                    }

                    snapshots.Add(item.Value);
                }
            }

            var aps = new List<AccessPointSnapshot>(dic.Count);
            foreach ( var ss in dic.Values )
            {
                // The last element comes from the latest probe in which this access point
                // appeared, because the probes are walked in order.
                AccessPointSnapshot ap = ss[ss.Count - 1];

                double rssi = ss.Average(o => o.Rssi);
                double interference = ss.Average(o => o.Interference);
                double noise = ss.Average(o => o.Noise);
                var ie = ap.IeData;

                var snapshot = new AccessPointSnapshot(ap.Bssid, ap.Ssid, ap.Type, ap.Channel, ap.Phy, ap.PhySupport, ap.Security, rssi, interference, noise, ie);
                aps.Add(snapshot);
            }

            return new Core.Data.ScanResult(aps);
        }
        /// <summary>
        /// Copies every snapshot field into a new AccessPointResult under the same key.
        /// Interference values are recalculated once, after all access points are in the set.
        /// </summary>
        private ScanResult Convert(Core.Data.ScanResult result)
        {
            var scanResult = new ScanResult();

            AccessPointResult apResult;
            foreach ( var snapshot in result.Snapshots )
            {
                apResult = new AccessPointResult(snapshot.Key);

                apResult.Ssid = snapshot.Value.Ssid;
                apResult.Type = snapshot.Value.Type;
                apResult.Channel = snapshot.Value.Channel;
                apResult.Phy = snapshot.Value.Phy;
                apResult.PhySupport = snapshot.Value.PhySupport;
                apResult.Security = snapshot.Value.Security;
                apResult.Rssi = snapshot.Value.Rssi;
                apResult.Interference = snapshot.Value.Interference;
                apResult.Noise = snapshot.Value.Noise;
                apResult.IeData = snapshot.Value.IeData;

                scanResult.AccessPointResults.Add(snapshot.Key, apResult);
            }
            scanResult.RecalculateInterferenceValues();

            return scanResult;
        }

        /// <summary>
        /// Measures only the network the adapter is already connected to, as a single progress
        /// step. It reports 0/1 and 1/1 even when the adapter is disconnected and nothing is
        /// measured. Errors other than cancellation are logged and swallowed, so the passive result
        /// survives a failed measurement.
        /// </summary>
        private void RunActiveScanForCurrentNetwork(ScanResult result, AdapterServiceManagement adapter, ScanOptions options, CancellationToken token)
        {
            // Trying to do measurements (active scan) for the current network
            try
            {
                m_Debug?.Log(ImportanceType.Info, "ScanManagement: The measurements for the current network begins...");

                // Check for cancellation request
                token.ThrowIfCancellationRequested();

                // Notify listeners
                RaiseOperationProgressChangedEvent(1, 0, new ScanProgressDetails(true));

                // Check the adapter connection state
                AdapterConnectionStateDescription state = GetAdapterConnectionStateDescription(adapter);
                if ( state.IsConnected )
                {
                    // Let's do the measurements
                    Measure(result, options, token, state);
                }
                else // Something went wrong
                {
                    m_Debug?.Log(ImportanceType.Info, "ScanManagement: The adapter disconnected. The measurements will be skipped.");
                }

                // Check for cancellation request
                token.ThrowIfCancellationRequested();

                // Notify listeners
                RaiseOperationProgressChangedEvent(1, 1, new ScanProgressDetails(true));
            }
            catch ( OperationCanceledException ) // The task is cancelled
            {
                // Re-throw to internal handling
                throw;
            }
            catch ( Exception ex ) // Something went wrong
            {
                m_Debug?.Log(ImportanceType.Info, ex, "ScanManagement: An error occurred while performing the measurements for the current network...");
            }
        }
        /// <summary>
        /// Connects to each selected SSID in turn and measures it. Afterwards it tries to return
        /// the adapter to the state it had at the start. It does so also after cancellation.
        /// </summary>
        private void RunActiveScanForSelectedNetworks(ScanResult result, AdapterServiceManagement adapter, ScanOptions options, CancellationToken token)
        {
            string network;

            try
            {
                m_Debug?.Log(ImportanceType.Info, "ScanManagement: The measurements for the selected networks begins...");

                // Check for cancellation request
                token.ThrowIfCancellationRequested();

                // Notify listeners
                RaiseOperationProgressChangedEvent(1 + options.ActiveScanNetworks.Count, 0, new ScanProgressDetails(true));

                // Check the adapter connection state
                AdapterConnectionStateDescription initState = GetAdapterConnectionStateDescription(adapter);

                // Set only by an Abort decision. It ends the loop over networks, and the
                // measurements already stored are kept.
                bool isAttemptCountExceeded = false;
                try
                {
                    for ( int i = 0; i < options.ActiveScanNetworks.Count; i++ )
                    {
                        network = options.ActiveScanNetworks[i];

                        // Let's do the measurements
                        m_Debug?.Log(ImportanceType.Info, $"ScanManagement: The measurements for the network \"{network}\" is preparing...");

                        // Сheck the current set of results for a access point
                        if ( result.AccessPointResults.Values.Any(o => o.Ssid == network) )
                        {
                            m_Debug?.Log(ImportanceType.Info, $"ScanManagement: The measurements for the network \"{network}\" begins...");
                        
                            bool isError;
                            do
                            {
                                isError = false;

                                // Try to (re)connect to the network
                                if ( TryConnectToNetwork(adapter, network, out AdapterConnectionStateDescription state) )
                                {
                                    // Wait after the successful (re)connection to network, and then do measurements
                                    Thread.Sleep(options.ActiveScanDelay);
                                    // Measure finds the access point by the BSSID in the fresh
                                    // connection state. So when several access points share the
                                    // SSID, only the one actually joined gets figures.
                                    Measure(result, options, token, state);

                                    // Check for cancellation request
                                    token.ThrowIfCancellationRequested();

                                    // Notify listeners
                                    RaiseOperationProgressChangedEvent(1 + options.ActiveScanNetworks.Count, 1 + i, new ScanProgressDetails(true));
                                }
                                else // Something went wrong
                                {
                                    // Retry connects to the same network again. Ignore leaves the
                                    // do loop without a progress step and moves on. Abort also
                                    // leaves it, and the check below then stops the remaining
                                    // networks.
                                    UserDecisionType decision = RaiseOperationFailedEvent(
                                        decision: UserDecisionType.Retry,
                                        tag: new ScanFailedDetails(isAdapterExists: true, isActiveScanBegins: true, network: network)
                                        );

                                    switch ( decision )
                                    {
                                        case UserDecisionType.Ignore: // Break, process next network
                                            {
                                                break;
                                            }
                                        case UserDecisionType.Abort: // Break (from for statement), use the latest data, and do not retry
                                            {
                                                isAttemptCountExceeded = true;
                                                break;
                                            }
                                        case UserDecisionType.Retry:
                                        default:
                                            {
                                                isError = true;
                                                break;
                                            }
                                    }
                                }
                            } while ( isError );
                        }
                        else
                        {
                            m_Debug?.Log(ImportanceType.Info, $"ScanManagement: The object for the network \"{network}\" wasn't found. The measurements will be skipped.");
                        }

                        // If the measurements are aborted
                        if ( isAttemptCountExceeded )
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    // Check the adapter connection state (also when an exception or cancellation
                    // escapes the loop)
                    RestoreConnectionState(adapter, initState);
                }

                // Check for cancellation request
                token.ThrowIfCancellationRequested();

                // Notify listeners
                RaiseOperationProgressChangedEvent(1 + options.ActiveScanNetworks.Count, 1 + options.ActiveScanNetworks.Count, new ScanProgressDetails(true));
            }
            catch ( OperationCanceledException ) // The task is cancelled
            {
                // Re-throw to internal handling
                throw;
            }
            catch ( Exception ex ) // Something went wrong
            {
                m_Debug?.Log(ImportanceType.Info, ex, "ScanManagement: An error occurred while performing the measurements for the selected networks...");
            }
        }

        /// <summary>
        /// Reads the state once and logs it; every connection decision in this class goes through
        /// here.
        /// </summary>
        private AdapterConnectionStateDescription GetAdapterConnectionStateDescription(AdapterServiceManagement adapter)
        {
            AdapterConnectionStateDescription state = adapter.GetAdapterConnectionStateDescription();

            m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The current adapter connection state: {( state.IsConnected ? "Connected" : "Disconnected" )} :: {state.Ssid} :: {state.Bssid} :: {state.ConnectionDataTransferRate} Mb/s");

            return state;
        }
        /// <summary>
        /// Uses a saved profile whose name equals the SSID when one exists, otherwise connects by
        /// SSID. Success needs both a true connect call and a fresh state connected to exactly that
        /// SSID. The state is non-null whenever true is returned; it stays null if an exception is
        /// caught before the state is read.
        /// </summary>
        private bool TryConnectToNetwork(AdapterServiceManagement adapter, string network, out AdapterConnectionStateDescription state)
        {
            state = null;

            bool isSuccess = false;
            try
            {
                m_Debug?.Log(ImportanceType.Info, $"ScanManagement: Trying to (re)connect adapter to network \"{network}\"...");

                if ( adapter.GetProfiles().Contains(network) )
                {
                    isSuccess = adapter.ConnectByProfile(network);
                }
                else
                {
                    isSuccess = adapter.ConnectBySsid(network);
                }

                state = GetAdapterConnectionStateDescription(adapter);
                // &= stops a connect call that reported success from counting when the adapter
                // ended up elsewhere, such as on a different SSID.
                isSuccess &= state.IsConnected && state.Ssid == network;
            }
            catch ( Exception ex )
            {
                m_Debug?.Log(ImportanceType.Info, ex, $"ScanManagement: An error occurred while (re)connecting adapter to network \"{network}\".");
            }
            finally
            {
                m_Debug?.Log(ImportanceType.Info, $"ScanManagement: The adapter (re)connection result: {( isSuccess ? "Success" : "Fail" )}");
            }

            return isSuccess;
        }
        /// <summary>
        /// Success means only that Disconnect did not throw; the resulting state is not read back.
        /// </summary>
        private bool TryDisconnect(AdapterServiceManagement adapter)
        {
            bool isSuccess = false;
            try
            {
                m_Debug?.Log(ImportanceType.Info, "ScanManagement: Trying to disconnect adapter...");

                adapter.Disconnect();
                isSuccess = true;
            }
            catch ( Exception ex )
            {
                m_Debug?.Log(ImportanceType.Info, ex, "ScanManagement: An error occurred while disconnecting adapter.");
            }
            finally
            {
                m_Debug?.Log(ImportanceType.Info, $"ScanManagement: The adapter disconnection result: {( isSuccess ? "Success" : "Fail" )}");
            }

            return isSuccess;
        }
        /// <summary>
        /// Compares only the connected flag and the SSID with the initial state, so being on
        /// another access point with the same SSID counts as restored. Example: if the adapter was
        /// first connected to X and is now connected to Y, it reconnects to X. If it was first
        /// disconnected and is now connected, it disconnects.
        /// </summary>
        private void RestoreConnectionState(AdapterServiceManagement adapter, AdapterConnectionStateDescription initial)
        {
            m_Debug?.Log(ImportanceType.Info, "ScanManagement: Trying to restore the initial adapter connection state...");

            AdapterConnectionStateDescription state = GetAdapterConnectionStateDescription(adapter);

            if ( state.IsConnected != initial.IsConnected || state.Ssid != initial.Ssid ) // Something went wrong
            {
                if ( initial.IsConnected )
                {
                    if ( TryConnectToNetwork(adapter, initial.Ssid, out AdapterConnectionStateDescription _) )
                    {
                        m_Debug?.Log(ImportanceType.Info, "ScanManagement: The initial adapter connection state was restored.");
                    }
                    else
                    {
                        m_Debug?.Log(ImportanceType.Info, "ScanManagement: The initial adapter connection state wasn't restored properly.");
                    }
                }
                else
                {
                    if ( TryDisconnect(adapter) )
                    {
                        m_Debug?.Log(ImportanceType.Info, "ScanManagement: The initial adapter connection state was restored.");
                    }
                    else
                    {
                        m_Debug?.Log(ImportanceType.Info, "ScanManagement: The initial adapter connection state wasn't restored properly.");
                    }
                }
            }
            else
            {
                m_Debug?.Log(ImportanceType.Info, "ScanManagement: No restoring needed.");
            }
        }
        /// <summary>
        /// Runs the enabled speed tests on the connected access point, found in the result by the
        /// state's BSSID, and stores all figures on it at the end. Tests run in list order: HTTP,
        /// TCP download, TCP upload, UDP download, UDP upload, so the TCP figures exist before UDP
        /// needs them. Only an AggregateException counts as a failed attempt; any other exception
        /// leaves before the figures are stored.
        /// </summary>
        private void Measure(ScanResult rs, ScanOptions options, CancellationToken token, AdapterConnectionStateDescription state)
        {
            // Tests that are disabled, ignored or never reached keep 0 here, and 0 is stored.
            double http_download = 0;
            double http_upload = 0;
            double iperf_download_tcp = 0;
            double iperf_upload_tcp = 0;
            double iperf_download_udp_limit = 0;
            double iperf_download_udp = 0;
            double iperf_upload_udp_limit = 0;
            double iperf_upload_udp = 0;
            double iperf_download_jitter_udp = 0;
            double iperf_upload_jitter_udp = 0;

            if ( rs.AccessPointResults.TryGetValue(state.Bssid, out AccessPointResult apResult) )
            {
                bool isTestsInterrupted = false;

                var measurements = new List<string>();
                if ( options.Http.IsTestsEnabled )
                {
                    // Download and upload form one step, so on Retry a failed upload repeats the
                    // download too.
                    measurements.Add("HTTP_DOWNLOAD_AND_UPLOAD_TESTS");
                }
                if ( options.Iperf.IsTcpTestsEnabled )
                {
                    measurements.Add("IPERF_TCP_DOWNLOAD_TEST");
                    measurements.Add("IPERF_TCP_UPLOAD_TEST");
                }
                if ( options.Iperf.IsUdpTestsEnabled )
                {
                    measurements.Add("IPERF_UDP_DOWNLOAD_TEST");
                    measurements.Add("IPERF_UDP_UPLOAD_TEST");
                }

                foreach ( string measurement in measurements )
                {
                    m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The {measurement} test for the network \"{state.Ssid}\" begins...");

                    bool isError;
                    do
                    {
                        isError = false;

                        string error = null;

                        bool isDone = false;
                        try
                        {
                            switch ( measurement )
                            {
                                case "HTTP_DOWNLOAD_AND_UPLOAD_TESTS":
                                    {
                                        http_download = m_HttpSpeedTest.DoHttpDownloadTest(options.Http.Download);
                                        http_upload = m_HttpSpeedTest.DoHttpUploadTest(options.Http.Upload);
                                        isDone = true;

                                        break;
                                    }
                                case "IPERF_TCP_DOWNLOAD_TEST":
                                    {
                                        iperf_download_tcp = m_IperfSpeedTest.DoTcpDownloadTest(options.Iperf.Connection);

                                        isDone = true;
                                        break;
                                    }
                                case "IPERF_TCP_UPLOAD_TEST":
                                    {
                                        iperf_upload_tcp = m_IperfSpeedTest.DoTcpUploadTest(options.Iperf.Connection);

                                        isDone = true;
                                        break;
                                    }
                                case "IPERF_UDP_DOWNLOAD_TEST":
                                    {
                                        // The UDP rate limit is the measured TCP speed when TCP
                                        // tests ran and the option asks for it, otherwise the
                                        // configured limit. The uint cast drops the fraction, so
                                        // 94.7 becomes 94, and an ignored TCP test leaves a limit
                                        // of 0.
                                        iperf_download_udp_limit = options.Iperf.IsTcpTestsEnabled && options.Iperf.UseTcpSpeedForUdpTests ? iperf_download_tcp : options.Iperf.UdpTestsLimitSpeed;
                                        (iperf_download_udp, iperf_download_jitter_udp) = m_IperfSpeedTest.DoUdpDownloadTest(options.Iperf.Connection, (uint)iperf_download_udp_limit);

                                        isDone = true;
                                        break;
                                    }
                                case "IPERF_UDP_UPLOAD_TEST":
                                    {
                                        iperf_upload_udp_limit = options.Iperf.IsTcpTestsEnabled && options.Iperf.UseTcpSpeedForUdpTests ? iperf_upload_tcp : options.Iperf.UdpTestsLimitSpeed;
                                        (iperf_upload_udp, iperf_upload_jitter_udp) = m_IperfSpeedTest.DoUdpUploadTest(options.Iperf.Connection, (uint)iperf_upload_udp_limit);

                                        isDone = true;
                                        break;
                                    }
                            }
                        }
                        catch ( AggregateException ex )
                        {
                            // The message of the last inner exception becomes the error text in
                            // the failure details.
                            error = ex.InnerExceptions[ex.InnerExceptions.Count - 1].Message;
                        }

                        if ( isDone ) // Аttempt was successful
                        {
                            m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: The {measurement} test for the network \"{state.Ssid}\" done.");

                            // Check for cancellation request
                            token.ThrowIfCancellationRequested();
                        }
                        else // Something went wrong
                        {
                            UserDecisionType decision = RaiseOperationFailedEvent(
                                decision: UserDecisionType.Retry,
                                tag: new ScanFailedDetails(isAdapterExists: true, isActiveScanBegins: true, network: state.Ssid, test: measurement, error: error)
                                );

                            // Ignore moves to the next test and leaves this one at 0. Abort skips
                            // the remaining tests, but the values measured so far are still stored
                            // below.
                            switch ( decision )
                            {
                                case UserDecisionType.Ignore: // Break, process next test
                                    {
                                        break;
                                    }
                                case UserDecisionType.Abort: // Break (from foreach statement), use the latest data, and do not retry
                                    {
                                        isTestsInterrupted = true;
                                        break;
                                    }
                                case UserDecisionType.Retry: // Retry this test
                                default:
                                    {
                                        isError = true;
                                        break;
                                    }
                            }
                        }
                    } while ( isError );

                    // If tests is interrupted
                    if ( isTestsInterrupted )
                    {
                        break;
                    }
                }

                // Jitter calculation
                bool isDwHaveValue = iperf_download_jitter_udp != 0;
                bool isUpHaveValue = iperf_upload_jitter_udp != 0;
                // Averages the two jitters when both are non-zero, otherwise takes the non-zero
                // one: 2 and 4 give 3, 0 and 4 give 4, and 0 and 0 give 0.
                double iperf_jitter_udp = isDwHaveValue && isUpHaveValue
                    ? 0.5 * (iperf_download_jitter_udp + iperf_upload_jitter_udp)
                    : isDwHaveValue
                        ? iperf_download_jitter_udp
                        : isUpHaveValue
                            ? iperf_upload_jitter_udp
                            : 0;

                // Save measurement values to dataset
                apResult.Connection = state.ConnectionDataTransferRate;
                apResult.Download = http_download;
                apResult.Upload = http_upload;
                apResult.TcpDownload = iperf_download_tcp;
                apResult.TcpUpload = iperf_upload_tcp;
                apResult.UdpDownloadLimit = iperf_download_udp_limit;
                apResult.UdpDownload = iperf_download_udp;
                apResult.UdpUploadLimit = iperf_upload_udp_limit;
                apResult.UdpUpload = iperf_upload_udp;
                apResult.UdpJitter = iperf_jitter_udp;
            }
            else
            {
                m_Debug?.Log(ImportanceType.Info, $"ScanManagement: The object for the network \"{state.Ssid}\" wasn't found. The measurements will be skipped.");
            }
        }
        #endregion

        #region Events raising methods

        protected void RaiseIsBusyChangedEvent()
        {
            OnIsBusyChanged(EventArgs.Empty);
        }
        /// <summary>
        /// Checks the same bounds as the event args constructor, so an out-of-range step throws
        /// here before anything is logged.
        /// </summary>
        protected void RaiseOperationProgressChangedEvent(int total, int done, ScanProgressDetails tag = null)
        {
            if ( total < 0 )
            {
                throw new ParameterException(nameof(total), total);
            }
            if ( done < 0 || total < done )
            {
                throw new ParameterException(nameof(done), done);
            }

            m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: Event: {nameof(OperationProgressChanged)} :: {done} / {total}");

            var args = new OperationProgressChangedEventArgs<ScanProgressDetails>(total, done, tag);
            OnOperationProgressChanged(args);
        }
        /// <summary>
        /// Offers the handlers a proposed decision, Retry by default, and returns whatever
        /// UserDecision the args hold after they run; that value drives the retry loops. Values
        /// outside the enum are rejected.
        /// </summary>
        protected UserDecisionType RaiseOperationFailedEvent(UserDecisionType decision = UserDecisionType.Retry, ScanFailedDetails tag = null)
        {
            if ( !Enum.IsDefined(typeof(UserDecisionType), decision) )
            {
                throw new ParameterException(nameof(decision), decision);
            }

            m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: Event: {nameof(OperationFailed)}");

            var args = new OperationFailedEventArgs<ScanFailedDetails>(decision, tag);
            OnOperationFailed(args);
            
            m_Debug?.Log(ImportanceType.Info, $"{nameof(ScanManagement)}: User decision: {args.UserDecision}");

            return args.UserDecision;
        }

        #endregion

        #region Virtual event invokers

        /// <summary>
        /// Handlers of all three events run synchronously on the calling thread. During a scan,
        /// that is the worker holding the lock, so the scan waits for them.
        /// </summary>
        protected virtual void OnIsBusyChanged(EventArgs args)
        {
            if ( args == null )
            {
                throw new ParameterException(nameof(args), args);
            }

            IsBusyChanged?.Invoke(this, args);
        }
        protected virtual void OnOperationProgressChanged(OperationProgressChangedEventArgs<ScanProgressDetails> args)
        {
            if ( args == null )
            {
                throw new ParameterException(nameof(args), args);
            }

            OperationProgressChanged?.Invoke(this, args);
        }
        protected virtual void OnOperationFailed(OperationFailedEventArgs<ScanFailedDetails> args)
        {
            if ( args == null )
            {
                throw new ParameterException(nameof(args), args);
            }

            OperationFailed?.Invoke(this, args);
        }

        #endregion
    }
}
