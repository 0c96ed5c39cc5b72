/*
 * Runs a wireless survey scan on a background task. It takes one or more passive scans from the
 * current adapter and merges them per access point. It can then test the connected network or join
 * chosen networks in turn, run HTTP and iperf speed tests, and write the figures onto the matching
 * access point entries. GetScanResultAsync cancels any earlier scan, and a shared lock makes the
 * new scan wait until the earlier one has left. Progress and failures are reported through events
 * raised on the worker thread, and the Retry, Ignore or Abort choice that failure handlers leave
 * steers the retry loop of each phase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using LorlaTo.Core.Data;

namespace LorlaTo.Core.Data.Survey.Scan
{
    public class ScanManagement
    {
        private readonly WlanServiceManagement m_WlanServiceManagement;
        /// <summary>
        /// Shared by both speed testers and the probe calls, so the AttemptCount set at the start
        /// of each scan applies to all of them.
        /// </summary>
        private readonly OperationInvoker m_Invoker;
        private readonly HttpSpeedTest m_HttpSpeedTest;
        private readonly IperfSpeedTest m_IperfSpeedTest;
        private readonly IDebug m_Debug;

        /// <summary>
        /// Held by a running scan for its whole duration; a new scan waits on it until the
        /// previous, already cancelled, scan has left.
        /// </summary>
        private readonly object m_SyncRoot;
        /// <summary>
        /// Source for the newest scan only; every GetScanResultAsync call cancels the old one and
        /// replaces it, and CancelAsync acts on whatever is stored here.
        /// </summary>
        private CancellationTokenSource m_Cts;
        private bool m_IsBusy;

        public event EventHandler IsBusyChanged;
        public event OperationProgressChangedEventHandler<ScanProgressDetails> OperationProgressChanged;
        public event OperationFailedEventHandler<ScanFailedDetails> OperationFailed;

        public bool IsBusy
        {
            get
            {
                return m_IsBusy;
            }
            // Raises IsBusyChanged only on an actual change, and does so on the worker thread that
            // runs the scan.
            private set
            {
                if (m_IsBusy != value)
                {
                    m_IsBusy = value;

                    RaiseIsBusyChangedEvent();
                }
            }
        }

        /// <summary>
        /// Both services are required; debug is optional, and every log call is skipped when it is
        /// null.
        /// </summary>
        public ScanManagement(WlanServiceManagement wlan, IIperfManagement iperf, IDebug debug = null)
        {
            if (wlan == null)
            {
                throw new ParameterException("wlan", wlan);
            }
            if (iperf == null)
            {
                throw new ParameterException("iperf", iperf);
            }

            m_WlanServiceManagement = wlan;
            // The attempt count given here holds only until the first scan, which overwrites it
            // with options.AttemptCount.
            m_Invoker = new OperationInvoker(3, debug);
            m_HttpSpeedTest = new HttpSpeedTest(m_Invoker);
            m_IperfSpeedTest = new IperfSpeedTest(m_Invoker, iperf);
            m_Debug = debug;

            m_SyncRoot = new object();
            m_Cts = null;
            m_IsBusy = false;
        }

        /// <summary>
        /// The awaited result is null when the scan was cancelled, threw, or was given up by the
        /// user, because the worker catches and logs all of these instead of faulting the task.
        /// </summary>
        public async Task<ScanResult> GetScanResultAsync(ScanOptions options)
        {
            // Run
            Func<object, ScanResult> task = (state) =>
            {
                ScanResult result = null;

                // Unpacks the tuple passed to StartNew as state; the lock travels with it so the
                // worker uses the same lock as every other scan on this instance.
                if (state is (ScanOptions ops, CancellationToken token, object syncRoot))
                {
                    try
                    {
                        m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: The scan operation is preparing...");

                        // Blocks while an earlier scan still runs; that scan was cancelled before
                        // this task started, so the wait lasts until it reaches its next
                        // cancellation check and leaves.
                        Monitor.Enter(syncRoot);

                        IsBusy = true;

                        // Checked right after the lock is taken, so a scan that was superseded
                        // while it waited exits without doing any work.
                        token.ThrowIfCancellationRequested();

                        m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: The scan operation begins...");

                        result = GetScanResult(ops, token);

                        token.ThrowIfCancellationRequested();

                        m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: The scan operation was successful.");
                    }
                    catch (OperationCanceledException)
                    {
                        m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: The scan operation was cancelled.");
                    }
                    catch (Exception ex)
                    {
                        // Errors are logged and swallowed, so the awaited task completes with a
                        // null result rather than faulting.
                        m_Debug?.Log(ImportanceType.High, ex, $"{nameof(ScanManagement)}: An error occurred while performing a scan operation.");
                    }
                    finally
                    {
                        // Runs on every exit path, so IsBusy is reset and the lock released after
                        // success, cancellation or an error alike.
                        IsBusy = false;

                        Monitor.Exit(syncRoot);
                    }
                }

                return result;
            };

            // Cancel
            m_Cts?.Cancel();

            // Create
            var cts = new CancellationTokenSource();
            // Stored before the task starts, so any CancelAsync call from here on targets this new
            // scan.
            m_Cts = cts;

            // Await
            return await Task.Factory.StartNew(task, (options, cts.Token, m_SyncRoot), CancellationToken.None);
        }

        /// <summary>
        /// Only requests cancellation; the running scan stops at its next
        /// ThrowIfCancellationRequested check, and its awaited task then yields null.
        /// </summary>
        public void CancelAsync()
        {
            m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: Trying to cancel the scan operation...");

            // Cancel
            m_Cts?.Cancel();
        }

        /// <summary>
        /// Repeats the whole scan while the user answers Retry to a missing adapter. With no
        /// adapter and Ignore or Abort, the loop ends and null is returned; a null base result
        /// skips the active phase and is returned as is.
        /// </summary>
        private ScanResult GetScanResult(ScanOptions options, CancellationToken token)
        {
            ScanResult result = null;

            // Applies the user's attempt count to the shared invoker, which the probes and the
            // speed tests all go through.
            m_Invoker.AttemptCount = options.AttemptCount;

            bool repeat;
            do
            {
                repeat = false;

                // Get LorlaTo-enabled adapter service manager
                var adapter = m_WlanServiceManagement.AdapterServiceManagementCurrent;
                if (adapter == null)
                {
                    // The handlers' decision is read back from the event arguments after they run.
                    var decision = RaiseOperationFailedEvent(UserDecisionType.Retry, new ScanFailedDetails(false, false, null, null, null));
                    switch (decision)
                    {
                        case UserDecisionType.Retry:
                            repeat = true;
                            break;

                        case UserDecisionType.Ignore:
                        case UserDecisionType.Abort:
                            // continue jumps to the loop condition; repeat is still false here, so
                            // the loop ends and result stays null.
                            continue;

                        // Any decision outside the known values is treated as Retry.
                        default:
                            repeat = true;
                            break;
                    }
                    continue;
                }

                // Get the measured base result
                result = GetBaseScanResult(adapter, options, token);
                if (result == null)
                {
                    continue;
                }

                // Process the active scan option
                switch (options.ActiveScanOptionsCurrent.Type)
                {
                    // ForCurrent measures the network the adapter is already on, and ForSelected
                    // joins each listed network in turn; any other type leaves the passive result
                    // as it is.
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
            } while (repeat);

            return result;
        }

        /// <summary>
        /// Runs ProbeCount passive scans and merges them. Progress counts ProbeCount + 1 steps:
        /// with ProbeCount 3 it reports 0/4, then 1/4, 2/4 and 3/4 after each good probe, and 4/4
        /// at the end, even when the probes were given up.
        /// </summary>
        private ScanResult GetBaseScanResult(AdapterServiceManagement adapter, ScanOptions options, CancellationToken token)
        {
            // Holds the adapter-level results from LorlaTo.Core.Data, which are converted to this
            // namespace's ScanResult only after merging.
            var resultsUntyped = new List<LorlaTo.Core.Data.ScanResult>(options.ProbeCount);

            token.ThrowIfCancellationRequested();

            RaiseOperationProgressChangedEvent(1 + options.ProbeCount, 0, new ScanProgressDetails(false));

            var failed = false;
            // The loop stops early once a failed probe is answered with Ignore or Abort; both are
            // handled the same way here.
            for (int i = 0; (i < options.ProbeCount) && !failed; i++)
            {
                bool repeat;
                do
                {
                    // Each probe index is retried in place until it succeeds or the user gives up,
                    // so every good probe fills the next slot in order.
                    repeat = false;

                    m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: Running {i + 1} of {options.ProbeCount} probes to obtain scan results.");

                    LorlaTo.Core.Data.ScanResult result;
                    try
                    {
                        // Any exception from the probe becomes a null result, so it takes the same
                        // failure path as a missing result.
                        result = m_Invoker.InvokeOperation<LorlaTo.Core.Data.ScanResult>(new Func<bool, LorlaTo.Core.Data.ScanResult>(adapter.GetScanResult), options.IsHiddenIncluded);
                    }
                    catch (Exception)
                    {
                        result = null;
                    }

                    if (result != null)
                    {
                        resultsUntyped.Add(result);

                        m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: Probe was successful.");

                        // Cancellation is checked after each good probe, and the exception travels
                        // up to the worker's catch.
                        token.ThrowIfCancellationRequested();

                        RaiseOperationProgressChangedEvent(1 + options.ProbeCount, 1 + i, new ScanProgressDetails(false));
                    }
                    else
                    {
                        m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: Probe failed.");

                        var decision = RaiseOperationFailedEvent(UserDecisionType.Retry, new ScanFailedDetails(true, false, null, null, null));
                        switch (decision)
                        {
                            case UserDecisionType.Retry:
                                {
                                    repeat = true;

                                    break;
                                }

                            case UserDecisionType.Ignore:
                            case UserDecisionType.Abort:
                                {
                                    failed = true;

                                    break;
                                }

                            default:
                                {
                                    repeat = true;

                                    break;
                                }
                        }
                    }
                } while (repeat);

                if (failed)
                {
                    break;
                }
            }

            // A single probe is used directly, and several are merged per access point first. When
            // the probes were given up, the whole base result is null and probes that did succeed
            // are dropped. With ProbeCount 0, the empty list goes through MergeScanResults, which
            // builds its result from an empty snapshot list.
            var result_ = !failed
                                ? Convert(((resultsUntyped.Count == 1) ? resultsUntyped[0] : MergeScanResults(resultsUntyped)))
                                : null;

            token.ThrowIfCancellationRequested();

            RaiseOperationProgressChangedEvent(1 + options.ProbeCount, 1 + options.ProbeCount, new ScanProgressDetails(false));

            return result_;
        }

        /// <summary>
        /// Groups every probe's snapshots by their Mac key and builds one snapshot per access
        /// point. Rssi, Interference and Noise are averaged, and every other field comes from the
        /// last probe that saw it. Example: an access point seen with Rssi -60, -64 and -62 gets
        /// -62, while one seen in only one of three probes keeps that probe's values.
        /// </summary>
        private LorlaTo.Core.Data.ScanResult MergeScanResults(IList<LorlaTo.Core.Data.ScanResult> results)
        {
            var snapshotKeyToSnapshots = new Dictionary<Mac, List<AccessPointSnapshot>>();
            foreach (var result in results)
            {
                foreach (var item in result.Snapshots)
                {
                    var snapshotKey = item.Key;

                    var snapshots = default(List<AccessPointSnapshot>);
                    if (!snapshotKeyToSnapshots.TryGetValue(snapshotKey, out snapshots))
                    {
                        // Sized for an access point that appears in every probe.
                        snapshots = new List<AccessPointSnapshot>(results.Count);

                        snapshotKeyToSnapshots.Add(snapshotKey, snapshots);
                    }

                    snapshots.Add(item.Value);
                }
            }

            var snapshotList = new List<AccessPointSnapshot>(snapshotKeyToSnapshots.Count);
            foreach (var snapshots in snapshotKeyToSnapshots.Values)
            {
                // The last entry comes from the latest probe that saw this access point, since
                // probes are visited in the order they were taken.
                var snapshotLast = snapshots[snapshots.Count - 1];

                var rssiAverage = snapshots.Average(o => o.Rssi);
                var interferenceAverage = snapshots.Average(o => o.Interference);
                var noiseAverage = snapshots.Average(o => o.Noise);

                var snapshot = new AccessPointSnapshot(
                                                       snapshotLast.Bssid,
                                                       snapshotLast.Ssid,
                                                       snapshotLast.Type,
                                                       snapshotLast.Channel,
                                                       snapshotLast.PhyTypes,
                                                       snapshotLast.Security,
                                                       rssiAverage,
                                                       interferenceAverage,
                                                       noiseAverage,
                                                       snapshotLast.IeData
                                                       );

                snapshotList.Add(snapshot);
            }

            var result_ = new LorlaTo.Core.Data.ScanResult(snapshotList);
            return result_;
        }

        /// <summary>
        /// Copies each snapshot into an AccessPointResult under the same key. Identity, channel,
        /// PHY and security fields, Rssi, Noise and IeData are carried over, and the speed fields
        /// are left for Measure to fill.
        /// </summary>
        private ScanResult Convert(LorlaTo.Core.Data.ScanResult result)
        {
            var result_ = new ScanResult();

            foreach (var item in result.Snapshots)
            {
                var snapshot = item.Value;

                var accessPointResult = new AccessPointResult(item.Key)
                {
                    Ssid = snapshot.Ssid,
                    Type = snapshot.Type,
                    Channel = snapshot.Channel,
                    PhyTypes = snapshot.PhyTypes,
                    SecurityTypes = snapshot.Security,

                    Rssi = snapshot.Rssi,
                    Noise = snapshot.Noise,
                };

                accessPointResult.IeData = snapshot.IeData;

                result_.AccessPointResults.Add(item.Key, accessPointResult);
            }

            return result_;
        }

        /// <summary>
        /// Measures only when the adapter reports a connection, with progress going from 0/1 to
        /// 1/1. Cancellation is rethrown to end the scan, while any other error is logged and the
        /// scan goes on with what it has.
        /// </summary>
        private void RunActiveScanForCurrentNetwork(ScanResult result, AdapterServiceManagement adapter, ScanOptions options, CancellationToken token)
        {
            try
            {
                m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: The " + "measurements for the current network begins...");

                token.ThrowIfCancellationRequested();

                RaiseOperationProgressChangedEvent(1, 0, new ScanProgressDetails(true));

                var state = GetAdapterConnectionStateDescription(adapter);
                if (state.IsConnected)
                {
                    Measure(result, options, token, state);
                }
                else
                {
                    m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: The adapter " + "disconnected. The measurements will be skipped.");
                }

                token.ThrowIfCancellationRequested();

                RaiseOperationProgressChangedEvent(1, 1, new ScanProgressDetails(true));
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                m_Debug?.Log(ImportanceType.Low, ex, $"{nameof(ScanManagement)}: An error occurred while performing " + "the measurements for the current network...");
            }
        }

        /// <summary>
        /// Joins each listed SSID that appears in the passive result, waits ActiveScanDelay,
        /// measures, and finally returns the adapter to the state recorded before the loop.
        /// Progress counts one step per SSID plus one: with 2 SSIDs it reports 0/3, then 1/3 and
        /// 2/3 after each measured network, and 3/3 at the end. Skipped networks report nothing.
        /// </summary>
        private void RunActiveScanForSelectedNetworks(ScanResult result, AdapterServiceManagement adapter, ScanOptions options, CancellationToken token)
        {
            string network;
            try
            {
                m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: The " + "measurements for the selected networks begins...");

                token.ThrowIfCancellationRequested();

                RaiseOperationProgressChangedEvent(1 + options.ActiveScanOptionsCurrent.Ssids.Count, 0, new ScanProgressDetails(true));

                var failed = false;

                // Recorded before any network switch so RestoreConnectionState knows what to
                // return to.
                var state = GetAdapterConnectionStateDescription(adapter);

                try
                {
                    for (int i = 0; i < options.ActiveScanOptionsCurrent.Ssids.Count; i++)
                    {
                        network = options.ActiveScanOptionsCurrent.Ssids[i];

                        m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: The " + $"measurements for the network \"{network}\" is preparing...");

                        // Networks absent from the passive result are skipped, since their figures
                        // would have no access point entry to go to.
                        if (result.AccessPointResults.Values.Any(o => o.Ssid == network))
                        {
                            m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: The " + $"measurements for the network \"{network}\" begins...");

                            var repeat = false;
                            do
                            {
                                repeat = false;

                                if (TryConnectToNetwork(adapter, network, out var state2))
                                {
                                    // Gives the new connection time to settle before the speed
                                    // tests run.
                                    Thread.Sleep(options.ActiveScanDelay);

                                    // state2 carries the BSSID actually joined, and that BSSID
                                    // picks the access point entry Measure fills.
                                    Measure(result, options, token, state2);

                                    token.ThrowIfCancellationRequested();

                                    RaiseOperationProgressChangedEvent(1 + options.ActiveScanOptionsCurrent.Ssids.Count, 1 + i, new ScanProgressDetails(true));
                                }
                                else
                                {
                                    var decision = RaiseOperationFailedEvent(UserDecisionType.Retry, new ScanFailedDetails(true, true, network, null, null));
                                    switch (decision)
                                    {
                                        case UserDecisionType.Retry:
                                            repeat = true;
                                            break;

                                        case UserDecisionType.Ignore:
                                            // continue reaches the loop condition with repeat
                                            // false, so this network stays unmeasured and the next
                                            // one is tried.
                                            continue;

                                        case UserDecisionType.Abort:
                                            // Ends the SSID loop once the retry loop exits; the
                                            // finally block still restores the connection.
                                            failed = true;
                                            break;

                                        default:
                                            repeat = true;

                                            break;
                                    }
                                }
                            } while (repeat);

                            if (failed)
                            {
                                break;
                            }
                        }
                        else
                        {
                            m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: The object for the " + $"network \"{network}\" wasn't found. The measurements will be skipped.");
                        }
                    }
                }
                finally
                {
                    // Runs also when an exception or cancellation escapes the loop, so the adapter
                    // does not stay on the last joined network.
                    RestoreConnectionState(adapter, state);
                }

                token.ThrowIfCancellationRequested();

                RaiseOperationProgressChangedEvent(1 + options.ActiveScanOptionsCurrent.Ssids.Count, 1 + options.ActiveScanOptionsCurrent.Ssids.Count, new ScanProgressDetails(true));
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                m_Debug?.Log(ImportanceType.Low, ex, $"{nameof(ScanManagement)}: An error occurred while performing " + "the measurements for the selected networks...");
            }
        }

        private AdapterConnectionStateDescription GetAdapterConnectionStateDescription(AdapterServiceManagement adapter)
        {
            var state = adapter.GetAdapterConnectionStateDescription();

            m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: The current " + $"adapter connection state: {(state.IsConnected ? "Connected" : "Disconnected")} :: {state.Ssid} :: {state.Bssid} :: {state.ConnectionDataTransferRate} Mb/s");

            return state;
        }

        /// <summary>
        /// Connects through a saved profile when one matches, otherwise by SSID. Success requires
        /// the connect call to succeed and the adapter to then report a connection to that exact
        /// SSID. Exceptions are logged and give false, and state stays null if the failure came
        /// before the state was read.
        /// </summary>
        private bool TryConnectToNetwork(AdapterServiceManagement adapter, string network, out AdapterConnectionStateDescription state)
        {
            state = null;

            var result = false;
            try
            {
                m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: " + $"Trying to (re)connect adapter to network \"{network}\"...");

                // Looks for a saved profile whose name equals the network string.
                var exists = adapter.GetProfiles().Contains(network);
                if (exists)
                {
                    result = adapter.ConnectByProfile(network);
                }
                else
                {
                    result = adapter.ConnectBySsid(network);
                }

                state = GetAdapterConnectionStateDescription(adapter);

                // A connect call that reports success but lands on another network still counts as
                // a failure.
                result &= state.IsConnected && ((state.Ssid == network));
            }
            catch (Exception ex)
            {
                m_Debug?.Log(ImportanceType.Low, ex, $"{nameof(ScanManagement)}: An error occurred while (re)connecting adapter " + $"to network \"{network}\".");
            }
            finally
            {
                m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: The adapter (re)connection result: " + (result ? "Success" : "Fail"));
            }

            return result;
        }

        /// <summary>
        /// Reports true when Disconnect returns without throwing; the state is not read back
        /// afterwards.
        /// </summary>
        private bool TryDisconnect(AdapterServiceManagement adapter)
        {
            var result = false;
            try
            {
                m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: " + $"Trying to disconnect adapter...");

                adapter.Disconnect();

                result = true;
            }
            catch (Exception ex)
            {
                m_Debug?.Log(ImportanceType.Low, ex, $"{nameof(ScanManagement)}: An error occurred " + $"while disconnecting adapter.");
            }
            finally
            {
                m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: The adapter disconnection result: " + (result ? "Success" : "Fail"));
            }

            return result;
        }

        /// <summary>
        /// Compares only the connected flag and the SSID, so being on another access point with the
        /// same SSID counts as restored. A connected initial state is rejoined by SSID through
        /// TryConnectToNetwork, and a disconnected one is restored by disconnecting; failures are
        /// only logged.
        /// </summary>
        private void RestoreConnectionState(AdapterServiceManagement adapter, AdapterConnectionStateDescription initial)
        {
            //NOTE: This is a very rough way to return an adapter from somewhere after measuring on the specific network
            m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: " + $"Trying to restore the initial adapter connection state...");

            var state = GetAdapterConnectionStateDescription(adapter);

            if ((state.IsConnected != initial.IsConnected) || (state.Ssid != initial.Ssid))
            {
                AdapterConnectionStateDescription state2;

                if (initial.IsConnected)
                {
                    if (TryConnectToNetwork(adapter, initial.Ssid, out state2))
                    {
                        m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: " + $"The initial adapter connection state was restored.");
                    }
                    else
                    {
                        m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: " + $"The initial adapter connection state wasn't restored properly.");
                    }
                }
                else
                {
                    if (TryDisconnect(adapter))
                    {
                        m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: " + $"The initial adapter connection state was restored.");
                    }
                    else
                    {
                        m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: " + $"The initial adapter connection state wasn't restored properly.");
                    }
                }
            }
            else
            {
                m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: " + $"No restoring needed.");
            }
        }

        /// <summary>
        /// Runs the enabled speed tests on the current connection and writes the figures onto the
        /// access point entry keyed by the connected BSSID. A test that fails or is skipped keeps
        /// its figure at 0.0, and the figures gathered so far are still written after an Abort.
        /// </summary>
        private void Measure(ScanResult rs, ScanOptions options, CancellationToken token, AdapterConnectionStateDescription state)
        {
            // Order matters: the TCP tests are queued before the UDP tests, so their results are
            // ready when a UDP test takes its rate limit from them.
            var tests = new List<string>();

            if (options.Http.IsTestsEnabled)
            {
                tests.Add("HTTP_DOWNLOAD_AND_UPLOAD_TESTS");
            }

            if (options.Iperf.IsTcpTestsEnabled)
            {
                tests.Add("IPERF_TCP_DOWNLOAD_TEST");
                tests.Add("IPERF_TCP_UPLOAD_TEST");
            }

            if (options.Iperf.IsUdpTestsEnabled)
            {
                tests.Add("IPERF_UDP_DOWNLOAD_TEST");
                tests.Add("IPERF_UDP_UPLOAD_TEST");
            }

            var httpDownloadResult = 0.0;
            var httpUploadResult = 0.0;

            var iperfTcpDownloadResult = 0.0;
            var iperfTcpUploadResult = 0.0;

            var iperfUdpDownloadLimit = 0.0;
            var iperfUdpDownloadResult = 0.0;
            var iperfUdpUploadLimit = 0.0;
            var iperfUdpUploadResult = 0.0;

            var iperfUdpDownloadJitter = 0.0;
            var iperfUdpUploadJitter = 0.0;

            // Find the current access point
            if (rs.AccessPointResults.TryGetValue(state.Bssid, out var ap))
            {
                // Measure for tests
                var failed = false;
                foreach (var test in tests)
                {
                    m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: The " + $"{test} test for the network \"{state.Ssid}\" begins...");

                    var repeat = false;
                    do
                    {
                        repeat = false;

                        var done = false;

                        var message = default(string);
                        try
                        {
                            switch (test)
                            {
                                case "HTTP_DOWNLOAD_AND_UPLOAD_TESTS":
                                    {
                                        // Download and upload count as one test, so a failure in
                                        // the upload repeats both on Retry.
                                        httpDownloadResult = m_HttpSpeedTest.DoHttpDownloadTest(options.Http.Download);
                                        httpUploadResult = m_HttpSpeedTest.DoHttpUploadTest(options.Http.Upload);

                                        done = true;

                                        break;
                                    }

                                case "IPERF_TCP_DOWNLOAD_TEST":
                                    {
                                        iperfTcpDownloadResult = m_IperfSpeedTest.DoTcpDownloadTest(options.Iperf.Connection);

                                        done = true;

                                        break;
                                    }

                                case "IPERF_TCP_UPLOAD_TEST":
                                    {
                                        iperfTcpUploadResult = m_IperfSpeedTest.DoTcpUploadTest(options.Iperf.Connection);

                                        done = true;

                                        break;
                                    }

                                case "IPERF_UDP_DOWNLOAD_TEST":
                                    {
                                        // With TCP tests enabled and UseTcpSpeedForUdpTests set,
                                        // the measured TCP download speed becomes the UDP limit;
                                        // otherwise the configured limit is used. The cast to uint
                                        // drops the fraction, so 93.7 becomes 93.
                                        iperfUdpDownloadLimit = options.Iperf.IsTcpTestsEnabled && options.Iperf.UseTcpSpeedForUdpTests ? iperfTcpDownloadResult : options.Iperf.UdpTestsLimitSpeed;

                                        (iperfUdpDownloadResult, iperfUdpDownloadJitter) = m_IperfSpeedTest.DoUdpDownloadTest(options.Iperf.Connection, (uint)iperfUdpDownloadLimit);

                                        done = true;

                                        break;
                                    }

                                case "IPERF_UDP_UPLOAD_TEST":
                                    {
                                        iperfUdpUploadLimit = options.Iperf.IsTcpTestsEnabled && options.Iperf.UseTcpSpeedForUdpTests ? iperfTcpUploadResult : options.Iperf.UdpTestsLimitSpeed;

                                        (iperfUdpUploadResult, iperfUdpUploadJitter) = m_IperfSpeedTest.DoUdpUploadTest(options.Iperf.Connection, (uint)iperfUdpUploadLimit);

                                        done = true;

                                        break;
                                    }
                            }
                        }
                        catch (AggregateException ex)
                        {
                            // Only an AggregateException leads to the failure prompt, carrying the
                            // last inner exception's message; other exceptions leave Measure and
                            // reach the active scan method's handler.
                            message = ex.InnerExceptions[ex.InnerExceptions.Count - 1].Message;
                        }

                        if (done)
                        {
                            m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: The " + $"{test} test for the network \"{state.Ssid}\" done.");

                            token.ThrowIfCancellationRequested();
                        }
                        else
                        {
                            var decision = RaiseOperationFailedEvent(UserDecisionType.Retry, new ScanFailedDetails(true, true, state.Ssid, test, message));
                            switch (decision)
                            {
                                case UserDecisionType.Retry:
                                    repeat = true;
                                    break;

                                case UserDecisionType.Ignore:
                                    // continue reaches the loop condition with repeat false, so
                                    // this test keeps its 0.0 figure and the next test runs.
                                    continue;

                                case UserDecisionType.Abort:
                                    failed = true;
                                    break;

                                default:
                                    repeat = true;

                                    break;
                            }
                        }
                    } while (repeat);

                    // After Abort the remaining tests are skipped, but the access point entry is
                    // still filled below.
                    if (failed)
                    {
                        break;
                    }
                }

                // Combine input and output
                var isIperfUdpDownloadJitterOk = (iperfUdpDownloadJitter != 0.0);
                var isIperfUdpUploadJitterOk = (iperfUdpUploadJitter != 0.0);

                double iperfUdpJitter;
                // A jitter of 0.0 counts as that direction having none. Example: download 2.0 and
                // upload 4.0 give 3.0, download 2.0 with upload 0.0 gives 2.0, and both 0.0 give
                // 0.0.
                if (isIperfUdpDownloadJitterOk && isIperfUdpUploadJitterOk)
                {
                    iperfUdpJitter = 0.5 * (iperfUdpDownloadJitter + iperfUdpUploadJitter);
                }
                else if (isIperfUdpDownloadJitterOk)
                {
                    iperfUdpJitter = iperfUdpDownloadJitter;
                }
                else if (isIperfUdpUploadJitterOk)
                {
                    iperfUdpJitter = iperfUdpUploadJitter;
                }
                else
                {
                    iperfUdpJitter = 0.0;
                }

                // Fill the access point object
                ap.Transmit = state.ConnectionDataTransferRate;

                // Download and Upload take the HTTP figures, which stay 0.0 when HTTP tests are
                // off or did not finish.
                ap.Download = httpDownloadResult;
                ap.Upload = httpUploadResult;

                ap.IperfTcpDownload = iperfTcpDownloadResult;
                ap.IperfTcpUpload = iperfTcpUploadResult;

                ap.IperfUdpDownloadLimit = iperfUdpDownloadLimit;
                ap.IperfUdpDownload = iperfUdpDownloadResult;

                ap.IperfUdpUploadLimit = iperfUdpUploadLimit;
                ap.IperfUdpUpload = iperfUdpUploadResult;

                ap.IperfUdpJitter = iperfUdpJitter;
            }
            else
            {
                m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: The object for the " + $"network \"{state.Ssid}\" wasn't found. The measurements will be skipped.");
            }
        }

        protected void RaiseIsBusyChangedEvent()
        {
            OnIsBusyChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Rejects a negative total or a done outside 0 to total; for example, total 4 with done 5
        /// throws ParameterException.
        /// </summary>
        protected void RaiseOperationProgressChangedEvent(int total, int done, ScanProgressDetails tag = null)
        {
            if (total < 0)
            {
                throw new ParameterException(nameof(total), total);
            }
            if ((done < 0) || (total < done))
            {
                throw new ParameterException(nameof(done), done);
            }

            m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: Event: {nameof(OperationProgressChanged)} :: {done} / {total}");

            var e = new OperationProgressChangedEventArgs<ScanProgressDetails>(total, done, tag);

            OnOperationProgressChanged(e);
        }

        /// <summary>
        /// Handlers may overwrite UserDecision on the event arguments, and the value left there
        /// after all of them ran is returned. With no subscriber the default passed in comes back,
        /// and the retry loops treat that as Retry.
        /// </summary>
        protected UserDecisionType RaiseOperationFailedEvent(UserDecisionType decision = UserDecisionType.Retry, ScanFailedDetails tag = null)
        {
            if (!Enum.IsDefined(typeof(UserDecisionType), decision))
            {
                throw new ParameterException(nameof(decision), decision);
            }

            m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: Event: {nameof(OperationFailed)}");

            var e = new OperationFailedEventArgs<ScanFailedDetails>(decision, tag);

            OnOperationFailed(e);

            m_Debug?.Log(ImportanceType.Low, $"{nameof(ScanManagement)}: User decision: {e.UserDecision}");

            return e.UserDecision;
        }

        protected virtual void OnIsBusyChanged(EventArgs args)
        {
            if (args == null)
            {
                throw new ParameterException(nameof(args), args);
            }

            IsBusyChanged?.Invoke(this, args);
        }

        protected virtual void OnOperationProgressChanged(OperationProgressChangedEventArgs<ScanProgressDetails> args)
        {
            if (args == null)
            {
                throw new ParameterException(nameof(args), args);
            }

            OperationProgressChanged?.Invoke(this, args);
        }

        protected virtual void OnOperationFailed(OperationFailedEventArgs<ScanFailedDetails> args)
        {
            if (args == null)
            {
                throw new ParameterException(nameof(args), args);
            }

            OperationFailed?.Invoke(this, args);
        }
    }

    /// <summary>
    /// ProbeCount sets how many passive scans are merged, AttemptCount goes to the shared invoker,
    /// and ActiveScanDelay is the pause after joining each selected network.
    /// </summary>
    public class ScanOptions
    {
        public int ProbeCount { get; set; }
        public int AttemptCount { get; set; }
        public bool IsHiddenIncluded { get; set; }
        public ActiveScanOptions ActiveScanOptionsCurrent { get; set; }
        public TimeSpan ActiveScanDelay { get; set; }
        public ActiveScanHttpSpeedTestOptions Http { get; set; }
        public ActiveScanIperfSpeedTestOptions Iperf { get; set; }
    }
}
