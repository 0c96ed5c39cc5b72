using BaseFramework.Exceptions;
using LorlaTo.Configuration;
using System;
using System.ComponentModel;

namespace LorlaTo.Infrastructure.Configuration
{
    /// <summary>
    /// Class that manages the scan settings of the <see cref="AppSettings"/> class
    /// </summary>
    public sealed class SurveyScanSettings : ISurveyScanSettings
    {
        /// <summary>
        /// All scan settings live in AppSettings, and this class holds no values of its own.
        /// </summary>
        private readonly AppSettings m_Settings;

        #region Members

        /// <summary>
        /// Occurs when a property value changes
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged
        {
            // Handlers are attached to AppSettings itself, so they also receive changes to
            // settings that are not scan settings.
            add { m_Settings.PropertyChanged += value; }
            remove { m_Settings.PropertyChanged -= value; }
        }

        /// <summary>
        /// Gets or sets whether the https tests are enabled
        /// </summary>
        public bool IsHttpsTestsEnabled
        {
            get { return m_Settings.IsHttpsTestsEnabled; }
            set { m_Settings.IsHttpsTestsEnabled = value; }
        }

        /// <summary>
        /// Gets or sets the https download test address
        /// </summary>
        public Uri HttpsDownloadTestUri
        {
            get { return m_Settings.HttpsDownloadTestUri; }
            set { m_Settings.HttpsDownloadTestUri = value; }
        }

        /// <summary>
        /// Gets or sets the https download test package size. The result of this property
        /// is the number of kilobytes to transfer.
        /// </summary>
        public int HttpsDownloadTestPackageSize
        {
            // The value is a count of kilobytes, so 1024 means 1 MB to download.
            get { return m_Settings.HttpsDownloadTestPackageSize; }
            set { m_Settings.HttpsDownloadTestPackageSize = value; }
        }

        /// <summary>
        /// Gets or sets the https upload test address
        /// </summary>
        public Uri HttpsUploadTestUri
        {
            get { return m_Settings.HttpsUploadTestUri; }
            set { m_Settings.HttpsUploadTestUri = value; }
        }

        /// <summary>
        /// Gets or sets the https upload test package size. The result of this property
        /// is the number of kilobytes to transfer.
        /// </summary>
        public int HttpsUploadTestPackageSize
        {
            get { return m_Settings.HttpsUploadTestPackageSize; }
            set { m_Settings.HttpsUploadTestPackageSize = value; }
        }

        /// <summary>
        /// Gets or sets whether the TCP Iperf tests are enabled
        /// </summary>
        public bool IsIperfTcpTestsEnabled
        {
            get { return m_Settings.IsIperfTcpTestsEnabled; }
            set { m_Settings.IsIperfTcpTestsEnabled = value; }
        }

        /// <summary>
        /// Gets or sets whether the UDP Iperf tests are enabled
        /// </summary>
        public bool IsIperfUdpTestsEnabled
        {
            get { return m_Settings.IsIperfUdpTestsEnabled; }
            set { m_Settings.IsIperfUdpTestsEnabled = value; }
        }

        /// <summary>
        /// Gets or sets whether the speed from Iperf TCP tests should be used for the UDP tests
        /// </summary>
        public bool UseIperfTcpSpeedForIperfUdpTests
        {
            get { return m_Settings.UseIperfTcpSpeedForIperfUdpTests; }
            set { m_Settings.UseIperfTcpSpeedForIperfUdpTests = value; }
        }

        /// <summary>
        /// Gets or sets the UDP Iperf tests limit in bytes per second.
        /// </summary>
        public int IperfUdpTestsSpeedLimit
        {
            // The unit is bytes per second, unlike the package sizes, which are in kilobytes.
            get { return m_Settings.IperfUdpTestsSpeedLimit; }
            set { m_Settings.IperfUdpTestsSpeedLimit = value; }
        }

        /// <summary>
        /// Gets or sets the Iperf host
        /// </summary>
        public string IperfHost
        {
            get { return m_Settings.IperfHost; }
            set { m_Settings.IperfHost = value; }
        }

        /// <summary>
        /// Gets or sets the Iperf port
        /// </summary>
        public ushort IperfPort
        {
            get { return m_Settings.IperfPort; }
            set { m_Settings.IperfPort = value; }
        }

        /// <summary>
        /// Gets or sets the Iperf test duration
        /// </summary>
        public TimeSpan IperfTestDuration
        {
            get { return m_Settings.IperfTestDuration; }
            set { m_Settings.IperfTestDuration = value; }
        }

        /// <summary>
        /// Gets or sets whether the Iperf window size is enabled
        /// </summary>
        public bool IsIperfWindowSizeEnabled
        {
            get { return m_Settings.IsIperfWindowSizeEnabled; }
            set { m_Settings.IsIperfWindowSizeEnabled = value; }
        }

        /// <summary>
        /// Gets or sets the Iperf window size
        /// </summary>
        public int IperfWindowSize
        {
            get { return m_Settings.IperfWindowSize; }
            set { m_Settings.IperfWindowSize = value; }
        }

        /// <summary>
        /// Gets or sets whether the Iperf parallel stream count is enabled
        /// </summary>
        public bool IsIperfParallelStreamCountEnabled
        {
            get { return m_Settings.IsIperfParallelStreamCountEnabled; }
            set { m_Settings.IsIperfParallelStreamCountEnabled = value; }
        }

        /// <summary>
        /// Gets or sets the Iperf parallel stream count
        /// </summary>
        public int IperfParallelStreamCount
        {
            get { return m_Settings.IperfParallelStreamCount; }
            set { m_Settings.IperfParallelStreamCount = value; }
        }

        /// <summary>
        /// Gets or sets the number of samples measured at each location
        /// </summary>
        public int ScanSampleCount
        {
            get { return m_Settings.ScanSampleCount; }
            set { m_Settings.ScanSampleCount = value; }
        }

        /// <summary>
        /// Gets or sets the time span of the interval between two scanning iterations
        /// </summary>
        public TimeSpan ActiveScanDelay
        {
            get { return m_Settings.ActiveScanDelay; }
            set { m_Settings.ActiveScanDelay = value; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Constructs an SurveyScanSettings instance
        /// </summary>
        /// <param name="settings">The instance of the <see cref="AppSettings"/> class</param>
        public SurveyScanSettings(AppSettings settings)
        {
            // The null check guarantees that m_Settings is set for every pass-through property and
            // for RestoreActiveScanDefaults.
            if (settings == null)
                throw new ParameterException(nameof(settings), settings);

            m_Settings = settings;
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Restores standard scan user settings
        /// </summary>
        public void RestoreActiveScanDefaults()
        {
            // The resets are grouped into one transaction between BeginTransaction and Commit, so
            // the whole group is applied together.
            m_Settings.BeginTransaction();

            // These names are passed as strings, so renaming a property needs the same change
            // here; every property exposed above must appear in this list or it is not restored.
            m_Settings.ResetPropertyValue("IsHttpsTestsEnabled");
            m_Settings.ResetPropertyValue("HttpsDownloadTestUri");
            m_Settings.ResetPropertyValue("HttpsDownloadTestPackageSize");
            m_Settings.ResetPropertyValue("HttpsUploadTestUri");
            m_Settings.ResetPropertyValue("HttpsUploadTestPackageSize");
            m_Settings.ResetPropertyValue("IsIperfTcpTestsEnabled");
            m_Settings.ResetPropertyValue("IsIperfUdpTestsEnabled");
            m_Settings.ResetPropertyValue("UseIperfTcpSpeedForIperfUdpTests");
            m_Settings.ResetPropertyValue("IperfUdpTestsSpeedLimit");
            m_Settings.ResetPropertyValue("IperfHost");
            m_Settings.ResetPropertyValue("IperfPort");
            m_Settings.ResetPropertyValue("IperfTestDuration");
            m_Settings.ResetPropertyValue("IsIperfWindowSizeEnabled");
            m_Settings.ResetPropertyValue("IperfWindowSize");
            m_Settings.ResetPropertyValue("IsIperfParallelStreamCountEnabled");
            m_Settings.ResetPropertyValue("IperfParallelStreamCount");
            m_Settings.ResetPropertyValue("ScanSampleCount");
            m_Settings.ResetPropertyValue("ActiveScanDelay");

            // Without Commit, the resets made since BeginTransaction are not finished.
            m_Settings.Commit();
        }

        #endregion
    }
}
