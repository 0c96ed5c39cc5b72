/*
 * Runs a survey: repeated WLAN scans on a background task until Settings.Default.SurveyScanCount
 * succeed, merged into one ScanResult, followed when enabled by active speed measurements written
 * onto matching networks. StartScan marks the scanner busy and starts ScanFunction with a
 * cancellation token that CancelScan signals. Failures go out through OperationFailed, whose
 * handlers decide on a retry by setting IsRetryAccepted, and steps are reported through
 * OperationProgressChanged. Events raised inside ScanFunction come from the worker thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Core.Exceptions;
using LorlaTo.Core.Policies;
using LorlaTo.Survey.Active;
using LorlaTo.Properties;

namespace LorlaTo.Survey
{
    public class SurveyScanner
    {
        /// <summary>
        /// Failed scans allowed in one round before the user is asked; a success does not reset
        /// this count, only an accepted retry does.
        /// </summary>
        private const int MAX_ERROR_COUNT = 3;
        private readonly ActiveMeasurements m_ActiveMeasurements;
        private readonly IDebug m_Debug;
        private bool m_IsBusy;
        private CancellationTokenSource m_ScanCts;
        private int m_SuccessScanCount;

        public event EventHandler IsBusyChanged;
        public event OperationProgressEventHandler<OperationStepType> OperationProgressChanged;
        public event OperationFailedEventHandler OperationFailed;

        public bool IsBusy
        {
            get { return m_IsBusy; }
            private set { if (m_IsBusy != value) { m_IsBusy = value; RaiseIsBusyChanged(); } }
        }

        public SurveyScanner(ActiveMeasurements measurements, IDebug debug = null)
        {
            if (measurements == null) { throw new ParameterException("measurements", measurements, null); }

            m_ActiveMeasurements = measurements;
            m_Debug = debug;

            m_IsBusy = false;
            m_ScanCts = null;
            m_SuccessScanCount = 0;
        }

        public async Task<ScanResult> StartScan()
        {
            ScanResult scanResult = null;

            // With no current scanner the user is asked again and again; declining, or having no
            // OperationFailed handler, ends the loop.
            while (WlanScanner.Current == null)
            {
                if (!RaiseOperationFailedEvent()) { break; }
            }

            // Returns null without scanning when there is still no scanner or a scan is already
            // running.
            if (!(WlanScanner.Current == null || m_IsBusy))
            {
                IsBusy = true;
                m_ScanCts = new CancellationTokenSource();
                // If the token is cancelled before the task starts, ScanFunction never runs and
                // its finally cannot clear IsBusy, so the finally here does; awaiting the
                // cancelled task then throws to the caller.
                Task<ScanResult> scanTask = Task.Factory.StartNew(ScanFunction, m_ScanCts.Token);
                try { scanResult = await scanTask; }
                finally { if (scanTask.IsCanceled) { IsBusy = false; } }
            }

            return scanResult;
        }

        private ScanResult ScanFunction()
        {
            RaiseOperationProgressChangedEvent(OperationStepType.Initial);

            ScanResult result = null;
            try
            {
                // IsBusy is already true from StartScan, so the setter raises no event here; the
                // finally below clears it on every exit from this method.
                IsBusy = true;

                bool repeat;
                do
                {
                    repeat = false;
                    int errCount;
                    List<AccessPointSnapshot> snapshot;
                    // Each repeat of the outer loop starts a fresh round with empty counters, no
                    // result and an empty snapshot list.
                    result = null;
                    m_SuccessScanCount = 0;
                    errCount = 0;
                    snapshot = new List<AccessPointSnapshot>();
                    while (!m_ScanCts.IsCancellationRequested && m_SuccessScanCount < Settings.Default.SurveyScanCount)
                    {
                        // Accepting a retry starts the round over and discards the collected
                        // snapshots; declining breaks out with result still null.
                        if (MAX_ERROR_COUNT <= errCount)
                        {
                            if (!RaiseOperationFailedEvent()) { break; }
                            errCount = 0;
                            m_SuccessScanCount = 0;
                            snapshot = new List<AccessPointSnapshot>();
                        }

                        // Done is the number of successful scans so far, so the last report before
                        // completion shows the count minus one.
                        RaiseOperationProgressChangedEvent(OperationStepType.Scan, Settings.Default.SurveyScanCount, m_SuccessScanCount);
                        IReadOnlyList<AccessPointSnapshot> snapshotAdd;
                        try
                        {
                            snapshotAdd = WlanScanner.Current.Scan(3000);
                        }
                        catch (Exception ex)
                        {
                            snapshotAdd = null;
                            m_Debug?.Log(ImportanceType.HighPriority, ex, "Scan error.");
                        }

                        // A thrown exception, logged above, counts as a failure just like a null
                        // result.
                        if (snapshotAdd == null)
                        {
                            ++errCount;
                        }
                        else
                        {
                            snapshot.AddRange(snapshotAdd);
                            m_SuccessScanCount++;
                            // The result exists only when the full count is reached; a cancelled
                            // round returns null.
                            if (m_SuccessScanCount == Settings.Default.SurveyScanCount)
                            {
                                result = new ScanResult(ScanResult.MergeNetworks(snapshot));
                            }
                        }

                        // Every attempt, whether it succeeded or not, is followed by a 250 ms
                        // pause on the worker thread.
                        Thread.Sleep(250);
                    }

                    // Active measurements run only for a completed, uncancelled round when the
                    // current project has active scan profiles and the Active feature is resolved.
                    if ((!(m_ScanCts.IsCancellationRequested || result == null)) &&
                        (App.Components.ProjectManagement.CurrentSnapshot.ActiveScanProfiles.Count > 0) &&
                        (App.Components.KeyActivator.IsFeatureResolved(AppFeatureType.Active)))
                    {
                        try
                        {
                            RaiseOperationProgressChangedEvent(OperationStepType.ActiveScan);
                            DoActiveMeasurements(result);
                        }
                        catch (RedirectException exc)
                        {
                            // An http or https redirect URI is opened with the system's default
                            // handler, and the user is then asked like for any other failure. A
                            // retry repeats the whole scan, while declining returns null.
                            if (exc.ResponseUri != null && exc.ResponseUri.IsAbsoluteUri &&
                                (exc.ResponseUri.Scheme == Uri.UriSchemeHttp || exc.ResponseUri.Scheme == Uri.UriSchemeHttps))
                            {
                                System.Diagnostics.Process.Start(exc.ResponseUri.AbsoluteUri);
                            }
                            if (RaiseOperationFailedEvent()) { repeat = true; }
                            else { result = null; }
                        }
                        catch (Exception)
                        {
                            // Any other failure, including a bad speed-test URL, offers the same
                            // retry of the whole scan.
                            if (RaiseOperationFailedEvent()) { repeat = true; }
                            else { result = null; }
                        }
                    }
                } while (repeat);
            }
            finally { IsBusy = false; }

            // Complete is raised after every outcome that returns normally, including cancellation
            // and declined retries.
            RaiseOperationProgressChangedEvent(OperationStepType.Complete);
            return result;
        }

        private void DoActiveMeasurements(ScanResult rs)
        {
            // Without an adapter the result is returned unchanged and only a log entry is written.
            AdapterDescription lastAdapter = WlanScanner.Current.AdapterDescription;
            if (lastAdapter != null)
            {
                // Empty speed-test URLs are filled from defaults and saved, so later scans read
                // the stored values.
                if (string.IsNullOrEmpty(Settings.Default.DownloadSpeedTestUrl))
                {
                    Settings.Default.DownloadSpeedTestUrl = Refs.SpeedTestDownloadScript;
                    Settings.Default.Save();
                }

                if (string.IsNullOrEmpty(Settings.Default.UploadSpeedTestUrl))
                {
                    Settings.Default.UploadSpeedTestUrl = Refs.SpeedTestUploadScript;
                    Settings.Default.Save();
                }

                // An invalid stored URL makes new Uri throw here; the general catch in
                // ScanFunction turns that into a failure prompt.
                m_ActiveMeasurements.DownloadTestUri = new Uri(Settings.Default.DownloadSpeedTestUrl);
                m_ActiveMeasurements.DownloadTestPackageSize = Settings.Default.DownloadPackageSize;
                m_ActiveMeasurements.UploadTestUri = new Uri(Settings.Default.UploadSpeedTestUrl);
                m_ActiveMeasurements.UploadTestPackageSize = Settings.Default.UploadPackageSize;

                foreach (ActiveMeasurements.Result measurement 
                         in m_ActiveMeasurements.Measure(lastAdapter, App.Components.ProjectManagement.CurrentSnapshot.ActiveScanProfiles))
                {
                    // Each measurement is copied onto every network whose Ssid equals its Target
                    // by ordinal comparison, so access points sharing an SSID all get the same
                    // values; a measurement with no matching network is dropped.
                    foreach (AccessPointSnapshot network in rs.Networks.Where(network => String.Equals(network.Ssid, measurement.Target)))
                    {
                        network.HttpDownloadBitsPerSec = measurement.Download;
                        network.HttpUploadBitsPerSec = measurement.Upload;
                        network.TransmitRateBitsPerSec = measurement.Transmit;
                    }
                }
            }
            else
            {
                m_Debug?.Log(ImportanceType.HighPriority, "No active adapter found.");
            }
        }

        public void CancelScan()
        {
            // Does nothing before the first scan; otherwise it signals the token that the running
            // ScanFunction checks between scans.
            m_ScanCts?.Cancel();
        }

        private void RaiseIsBusyChanged() { OnIsBusyChanged(EventArgs.Empty); }
        private void RaiseOperationProgressChangedEvent(OperationStepType type)
        {
            var args = new OperationProgressEventArgs<OperationStepType>(type);
            OnOperationProgressChanged(args);
        }

        private void RaiseOperationProgressChangedEvent(OperationStepType type, int total, int done)
        {
            var args = new OperationProgressEventArgs<OperationStepType>(type, total, done);
            OnOperationProgressChanged(args);
        }
        /// <summary>
        /// Handlers signal a retry through IsRetryAccepted; with no handler the passed default,
        /// false, is returned, and with several handlers the last setting wins.
        /// </summary>
        private bool RaiseOperationFailedEvent(bool retry = false)
        {
            var args = new OperationFailedEventArgs(retry);
            OnOperationFailed(args);
            return args.IsRetryAccepted;
        }

        private void OnIsBusyChanged(EventArgs args)
        {
            IsBusyChanged?.Invoke(this, args);
        }

        private void OnOperationProgressChanged(OperationProgressEventArgs<OperationStepType> args)
        {
            OperationProgressChanged?.Invoke(this, args);
        }

        private void OnOperationFailed(OperationFailedEventArgs args)
        {
            OperationFailed?.Invoke(this, args);
        }

        /// <summary>
        /// Steps in the order ScanFunction reports them; Scan repeats once per attempt, and
        /// ActiveScan is skipped when no measurements run.
        /// </summary>
        public enum OperationStepType
        {
            Initial,
            Scan,
            ActiveScan,
            Complete
        }

        public delegate void OperationProgressEventHandler<TEnum>(object sender, OperationProgressEventArgs<TEnum> args) where TEnum : Enum;

        public sealed class OperationProgressEventArgs<TEnum> : EventArgs where TEnum : Enum
        {
            private readonly TEnum m_StepTypeCurrent;
            private readonly int m_Total;
            private readonly int m_Done;

            public TEnum StepTypeCurrent { get { return m_StepTypeCurrent; } }
            public int Total { get { return m_Total; } }
            public int Done { get { return m_Done; } }

            /// <summary>
            /// Used for steps without a count, which are reported as 0 of 1.
            /// </summary>
            public OperationProgressEventArgs(TEnum type)
            {
                if (!Enum.IsDefined(typeof(TEnum), type)) { throw new ParameterException("type", type, null); }

                m_StepTypeCurrent = type;
                m_Total = 1;
                m_Done = 0;
            }

            /// <summary>
            /// Requires a defined enum member, a positive total and a done value from 0 to total.
            /// </summary>
            public OperationProgressEventArgs(TEnum type, int total, int done)
            {
                if (!Enum.IsDefined(typeof(TEnum), type)) { throw new ParameterException("type", type, null); }
                if (total <= 0) { throw new ParameterException("total", total, null); }
                if (done < 0 || total < done) { throw new ParameterException("done", done, null); }

                m_StepTypeCurrent = type;
                m_Total = total;
                m_Done = done;
            }
        }

        public delegate void OperationFailedEventHandler(object sender, OperationFailedEventArgs args);

        public sealed class OperationFailedEventArgs : EventArgs
        {
            private bool m_IsRetryAccepted;

            public bool IsRetryAccepted { get { return m_IsRetryAccepted; } set { m_IsRetryAccepted = value; } }

            public OperationFailedEventArgs(bool retry = false) { m_IsRetryAccepted = retry; }
        }
    }
}
