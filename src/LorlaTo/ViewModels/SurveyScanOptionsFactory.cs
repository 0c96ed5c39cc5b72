/*
 * Builds the ScanOptions for a scan at a survey point by copying values from the
 * ISurveyScanSettings given to the constructor into the options' base, active and speed-test
 * groups. It also adds a fixed time-out, an attempt count and the context "Survey". The
 * constructor and Create each throw ParameterException on a null argument before doing anything
 * else. Create reads the settings again on every call, so a change to the settings object is
 * picked up by the next options it builds. Within each test kind, the download and upload entries
 * are fed from the same settings, so both directions take the same enabled flag, host and other
 * values.
 */
using System;
using BaseFramework.Exceptions;
using LorlaTo.Configuration;
using LorlaTo.Core.Scan;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Makes the options of the scan taken at a survey point from the survey scan settings:
    /// probes, the active scan's delay and its HTTP and iperf speed tests.
    /// </summary>
    public sealed class SurveyScanOptionsFactory
    {
        /// <summary>
        /// This is the only state the factory holds. It is set once in the constructor and then
        /// only read, property by property, each time Create builds a set of options.
        /// </summary>
        private readonly ISurveyScanSettings m_Settings;

        /// <summary>
        /// One factory can serve any number of Create calls. Each call returns a new ScanOptions,
        /// so a caller that edits one result does not change those returned before or after it.
        /// </summary>
        public SurveyScanOptionsFactory(ISurveyScanSettings settings)
        {
            // Rejecting null here is what lets Create dereference m_Settings for every field
            // without a check of its own. The exception is raised before the field is assigned, so
            // no factory exists with null settings.
            if (settings == null)
                throw new ParameterException(nameof(settings), settings);

            m_Settings = settings;
        }

        /// <summary>
        /// Creates the options of a survey scan.
        /// </summary>
        /// <param name="target">The active scan's target; Disabled where the licence allows none.</param>
        /// <param name="isHiddenIncluded">Whether hidden networks are reported.</param>
        public ScanOptions Create(ActiveScanTarget target, bool isHiddenIncluded)
        {
            // A null target is rejected before any setting is read, so no options object is built.
            // isHiddenIncluded needs no check, being a bool, and is copied as given into the base
            // group alongside ProbeCount.
            if (target == null)
                throw new ParameterException(nameof(target), target);

            // OperationTimeOut is 30 minutes and AttemptCount is 3. Package sizes are stored in
            // KiB and multiplied by 1024 to give bytes, so a size of 512 gives 524288 bytes.
            return new ScanOptions
            {
                OperationTimeOut = TimeSpan.FromMinutes(30),
                AttemptCount = 3,
                Base =
                {
                    ProbeCount = m_Settings.ScanSampleCount,
                    IsHiddenIncluded = isHiddenIncluded
                },
                Active =
                {
                    Target = target,
                    Delay = m_Settings.ActiveScanDelay,
                    HttpDownload =
                    {
                        IsEnabled = m_Settings.IsHttpsTestsEnabled,
                        Host = m_Settings.HttpsDownloadTestUri.ToString(),
                        ByteCount = 1024 * m_Settings.HttpsDownloadTestPackageSize
                    },
                    HttpUpload =
                    {
                        IsEnabled = m_Settings.IsHttpsTestsEnabled,
                        Host = m_Settings.HttpsUploadTestUri.ToString(),
                        ByteCount = 1024 * m_Settings.HttpsUploadTestPackageSize
                    },
                    IperfTcpDownload =
                    {
                        IsEnabled = m_Settings.IsIperfTcpTestsEnabled,
                        Host = m_Settings.IperfHost,
                        Port = m_Settings.IperfPort,
                        Duration = m_Settings.IperfTestDuration,
                        IsWindowSizeEnabled = m_Settings.IsIperfWindowSizeEnabled,
                        WindowSize = m_Settings.IperfWindowSize,
                        IsParallelStreamCountEnabled = m_Settings.IsIperfParallelStreamCountEnabled,
                        ParallelStreamCount = m_Settings.IperfParallelStreamCount
                    },
                    IperfTcpUpload =
                    {
                        IsEnabled = m_Settings.IsIperfTcpTestsEnabled,
                        Host = m_Settings.IperfHost,
                        Port = m_Settings.IperfPort,
                        Duration = m_Settings.IperfTestDuration,
                        IsWindowSizeEnabled = m_Settings.IsIperfWindowSizeEnabled,
                        WindowSize = m_Settings.IperfWindowSize,
                        IsParallelStreamCountEnabled = m_Settings.IsIperfParallelStreamCountEnabled,
                        ParallelStreamCount = m_Settings.IperfParallelStreamCount
                    },
                    IperfUdpDownload =
                    {
                        IsEnabled = m_Settings.IsIperfUdpTestsEnabled,
                        Host = m_Settings.IperfHost,
                        Port = m_Settings.IperfPort,
                        Duration = m_Settings.IperfTestDuration,
                        IsWindowSizeEnabled = m_Settings.IsIperfWindowSizeEnabled,
                        WindowSize = m_Settings.IperfWindowSize,
                        IsParallelStreamCountEnabled = m_Settings.IsIperfParallelStreamCountEnabled,
                        ParallelStreamCount = m_Settings.IperfParallelStreamCount,
                        Limit = m_Settings.IperfUdpTestsSpeedLimit,
                        UseLimitFromTcpTestResult = m_Settings.UseIperfTcpSpeedForIperfUdpTests
                    },
                    IperfUdpUpload =
                    {
                        IsEnabled = m_Settings.IsIperfUdpTestsEnabled,
                        Host = m_Settings.IperfHost,
                        Port = m_Settings.IperfPort,
                        Duration = m_Settings.IperfTestDuration,
                        IsWindowSizeEnabled = m_Settings.IsIperfWindowSizeEnabled,
                        WindowSize = m_Settings.IperfWindowSize,
                        IsParallelStreamCountEnabled = m_Settings.IsIperfParallelStreamCountEnabled,
                        ParallelStreamCount = m_Settings.IperfParallelStreamCount,
                        Limit = m_Settings.IperfUdpTestsSpeedLimit,
                        UseLimitFromTcpTestResult = m_Settings.UseIperfTcpSpeedForIperfUdpTests
                    }
                },
                Context = "Survey"
            };
        }
    }
}
