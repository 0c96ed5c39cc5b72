using System;
using System.ComponentModel;
using System.Windows.Input;

using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Configuration;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// View model for the scan preferences page; it reads and writes the shared survey scan
    /// settings directly and mirrors their change notifications, so it holds no copy of its own
    /// except the two URI strings and the selected tab.
    /// </summary>
    public class PrefsScanViewModel : ViewModel, IDisposable
    {
        private bool m_IsDisposed;
        private readonly IPrefsScanViewModelContext m_Context;
        private readonly ISurveyScanSettings m_SurveyScanSettings;
        private PrefsScanType m_TypeCurrent;
        /// <summary>
        /// Kept as text so the user can type an invalid or partial URI; only values that parse as
        /// absolute URIs reach the settings.
        /// </summary>
        private string m_HttpsDownloadTestUri;
        private string m_HttpsUploadTestUri;

        /// <summary>
        /// Provides scan sample count for throughput metric. Must be at least a positive value.
        /// </summary>
        public int ScanSampleCount
        {
            get { return m_SurveyScanSettings.ScanSampleCount; }
            set
            {
                // Zero and negatives are rejected with an exception rather than clamped, unlike
                // the other numeric settings on this page.
                if (value < 1) throw new PropertyAssignmentException(value, nameof(ScanSampleCount));
                m_SurveyScanSettings.ScanSampleCount = value;
            }
        }

        /// <summary>
        /// Sets or gets current preferences metric type. Must be one of <see cref="PrefsScanType"/> values.
        /// </summary>
        public PrefsScanType TypeCurrent
        {
            get { return m_TypeCurrent; }
            set
            {
                // Guards against casts of arbitrary integers into the enum, which C# allows.
                if (!Enum.IsDefined(typeof(PrefsScanType), value)) throw new PropertyAssignmentException(value, nameof(TypeCurrent));
                if (m_TypeCurrent != value)
                {
                    m_TypeCurrent = value;
                    RaisePropertyChangedEvent(nameof(TypeCurrent));
                }
            }
        }

        /// <summary>
        /// Provides whether Https test is eligible to run during scan and must be saved in project.
        /// </summary>
        public bool IsHttpsTestsEnabled
        {
            get { return m_SurveyScanSettings.IsHttpsTestsEnabled; }
            set { m_SurveyScanSettings.IsHttpsTestsEnabled = value; }
        }

        /// <summary>
        /// Https download test URI.
        /// </summary>
        public string HttpsDownloadTestUri
        {
            get { return m_HttpsDownloadTestUri; }
            set
            {
                // Equality check breaks the loop with the settings handler: writing the settings
                // raises its change, which sets this property again with the same text and stops
                // here.
                if (m_HttpsDownloadTestUri != value)
                {
                    // The field and notification are updated before validation, so an invalid
                    // entry stays visible in the box while the settings keep the last valid URI.
                    m_HttpsDownloadTestUri = value;
                    RaisePropertyChangedEvent(nameof(HttpsDownloadTestUri));

                    Uri uri;
                    // A relative or malformed string throws after the field was already changed;
                    // retyping the same text later is then skipped by the equality check.
                    if (Uri.TryCreate(m_HttpsDownloadTestUri, UriKind.Absolute, out uri))
                        m_SurveyScanSettings.HttpsDownloadTestUri = uri;
                    else
                        throw new Core.Exceptions.ValidationException(value, null);
                }
            }
        }

        /// <summary>
        /// Size of test package for downloading test.
        /// </summary>
        public int HttpsDownloadTestPackageSize
        {
            get { return m_SurveyScanSettings.HttpsDownloadTestPackageSize; }
            set
            {
                // Clamped into 1..1000000, so 0 becomes 1 and 5000000 becomes 1000000;
                // out-of-range input never throws.
                value = Math.Max(1, Math.Min(value, 1000000));
                m_SurveyScanSettings.HttpsDownloadTestPackageSize = value;
            }
        }

        /// <summary>
        /// Https upload test URI.
        /// </summary>
        public string HttpsUploadTestUri
        {
            get { return m_HttpsUploadTestUri; }
            set
            {
                // Same ordering as the download URI: text first, then validation, with the
                // equality check stopping the round trip through the settings.
                if (m_HttpsUploadTestUri != value)
                {
                    m_HttpsUploadTestUri = value;
                    RaisePropertyChangedEvent(nameof(HttpsUploadTestUri));

                    Uri uri;
                    if (Uri.TryCreate(m_HttpsUploadTestUri, UriKind.Absolute, out uri))
                        m_SurveyScanSettings.HttpsUploadTestUri = uri;
                    else
                        throw new Core.Exceptions.ValidationException(value, null);
                }
            }
        }

        /// <summary>
        /// Size of test package for uploading test.
        /// </summary>
        public int HttpsUploadTestPackageSize
        {
            get { return m_SurveyScanSettings.HttpsUploadTestPackageSize; }
            set
            {
                // Clamped into 1..1000000, matching the download package size.
                value = Math.Max(1, Math.Min(value, 1000000));
                m_SurveyScanSettings.HttpsUploadTestPackageSize = value;
            }
        }

        /// <summary>
        /// Provides whether IPerf Tcp test is eligible to run during the scan.
        /// </summary>
        public bool IsIperfTcpTestsEnabled
        {
            get { return m_SurveyScanSettings.IsIperfTcpTestsEnabled; }
            set { m_SurveyScanSettings.IsIperfTcpTestsEnabled = value; }
        }

        /// <summary>
        /// Provides whether IPerf Udp test is eligible to run during the scan.
        /// </summary>
        public bool IsIperfUdpTestsEnabled
        {
            get { return m_SurveyScanSettings.IsIperfUdpTestsEnabled; }
            set { m_SurveyScanSettings.IsIperfUdpTestsEnabled = value; }
        }

        /// <summary>
        /// Gets whether iPerf Udp tests can use the result of iPerf Tcp test as a speed limit.
        /// </summary>
        public bool CanUseIperfTcpSpeedForIperfUdpTests
        {
            // Derived only from the two enable flags; the settings handler raises its change
            // whenever either flag changes, since nothing sets it directly.
            get { return m_SurveyScanSettings.IsIperfTcpTestsEnabled && m_SurveyScanSettings.IsIperfUdpTestsEnabled; }
        }

        /// <summary>
        /// Provides whether IPerf UDP tests are suppose to use speed, that was determined during IPerf TCP tests as a speed limit.
        /// </summary>
        public bool UseIperfTcpSpeedForIperfUdpTests
        {
            get { return m_SurveyScanSettings.UseIperfTcpSpeedForIperfUdpTests; }
            set { m_SurveyScanSettings.UseIperfTcpSpeedForIperfUdpTests = value; }
        }

        /// <summary>
        /// Provides speed limit in Mbits/s for IPerf Udp tests.
        /// </summary>
        public int IperfUdpTestsSpeedLimit
        {
            get { return m_SurveyScanSettings.IperfUdpTestsSpeedLimit; }
            set
            {
                // Clamped into 1..10000 Mbit/s.
                value = Math.Max(1, Math.Min(value, 10000));
                m_SurveyScanSettings.IperfUdpTestsSpeedLimit = value;
            }
        }

        /// <summary>
        /// Host for iPerf server.
        /// </summary>
        public string IperfHost
        {
            get { return m_SurveyScanSettings.IperfHost; }
            set { m_SurveyScanSettings.IperfHost = value; }
        }

        /// <summary>
        /// Port for iPerf server.
        /// </summary>
        public int IperfPort
        {
            get { return m_SurveyScanSettings.IperfPort; }
            // Unchecked cast wraps rather than throws: 65536 becomes 0 and 70000 becomes 4464, and
            // -1 becomes 65535.
            set { m_SurveyScanSettings.IperfPort = unchecked((ushort)value); }
        }

        /// <summary>
        /// Time in seconds that iPerf test should be executing.
        /// </summary>
        public int IperfTestDuration
        {
            // Whole seconds only; a stored duration of 2.9 s reads back as 2.
            get { return (int)m_SurveyScanSettings.IperfTestDuration.TotalSeconds; }
            set
            {
                // Clamped into 1..10000 seconds before conversion to a TimeSpan.
                value = Math.Max(1, Math.Min(value, 10000));
                m_SurveyScanSettings.IperfTestDuration = TimeSpan.FromSeconds(value);
            }
        }

        /// <summary>
        /// Gets or sets whether Windows size option in IPerf tests is enabled and should be used.
        /// </summary>
        public bool IsIperfWindowSizeEnabled
        {
            get { return m_SurveyScanSettings.IsIperfWindowSizeEnabled; }
            set { m_SurveyScanSettings.IsIperfWindowSizeEnabled = value; }
        }

        /// <summary>
        /// Gets or sets the TCP window size for IPerf tests, in bytes.
        /// </summary>
        public int IperfWindowSize
        {
            get { return m_SurveyScanSettings.IperfWindowSize; }
            set
            {
                // Clamped into 1..1000000 bytes.
                value = Math.Max(1, Math.Min(value, 1000000));
                m_SurveyScanSettings.IperfWindowSize = value;
            }
        }

        /// <summary>
        /// Gets or sets whether Parallel Stream Count option in IPerf tests is enabled and should be used.
        /// </summary>
        public bool IsIperfParallelStreamCountEnabled
        {
            get { return m_SurveyScanSettings.IsIperfParallelStreamCountEnabled; }
            set { m_SurveyScanSettings.IsIperfParallelStreamCountEnabled = value; }
        }

        /// <summary>
        /// Gets or sets the number of parallel client threads to run for IPerf tests.
        /// </summary>
        public int IperfParallelStreamCount
        {
            get { return m_SurveyScanSettings.IperfParallelStreamCount; }
            set
            {
                // Clamped into 1..127 streams.
                value = Math.Max(1, Math.Min(value, 127));
                m_SurveyScanSettings.IperfParallelStreamCount = value;
            }
        }

        /// <summary>
        /// Checks the connection to iPerf server.
        /// </summary>
        public ICommand IperfConnectionTestCommand
        {
            get
            {
                // Disabled options are passed as null so the test runs without them, while their
                // stored values are kept for when the option is re-enabled.
                return Cmd.Create(() => m_Context.TestIperfConnection(
                    m_SurveyScanSettings.IperfHost,
                    m_SurveyScanSettings.IperfPort,
                    m_SurveyScanSettings.IsIperfWindowSizeEnabled ? m_SurveyScanSettings.IperfWindowSize : default(int?),
                    m_SurveyScanSettings.IsIperfParallelStreamCountEnabled ? m_SurveyScanSettings.IperfParallelStreamCount : default(int?)
                ));
            }
        }

        /// <summary>
        /// Checks the connection to HTTP server.
        /// </summary>
        public ICommand HttpConnectionTestCommand
        {
            get
            {
                // Only the download URI and size are tested; the upload settings take no part in
                // this check.
                return Cmd.Create(() => m_Context.TestHttpConnection(
                    m_SurveyScanSettings.HttpsDownloadTestUri.ToString(),
                    m_SurveyScanSettings.HttpsDownloadTestPackageSize
                ));
            }
        }

        /// <summary>
        /// Delay for active scan tests in ms.
        /// </summary>
        public int ActiveScanDelay
        {
            // Whole milliseconds only; fractional parts are truncated on read.
            get { return (int)m_SurveyScanSettings.ActiveScanDelay.TotalMilliseconds; }
            set
            {
                // Clamped into 1..10000 ms.
                value = Math.Max(1, Math.Min(value, 10000));
                m_SurveyScanSettings.ActiveScanDelay = TimeSpan.FromMilliseconds(value);
            }
        }

        /// <summary>
        /// Resets values to default.
        /// </summary>
        public ICommand ResetCommand
        {
            get
            {
                // Only the settings are reset; the page learns the new values through the settings
                // change handler, which also refreshes the URI text fields.
                return Cmd.Create(
                    () => m_SurveyScanSettings.RestoreActiveScanDefaults());
            }
        }

        /// <summary>
        /// Constructs a preferences scan page view model, which allows configuring the program regarding predefined scan mechanisms.
        /// </summary>
        /// <param name="context">Provides a mechanism for the preferences scan page-specific operations.</param>
        /// <param name="surveyScanSettings">Provides access to the application settings in terms of active scan test configuration.</param>
        public PrefsScanViewModel(IPrefsScanViewModelContext context, ISurveyScanSettings surveyScanSettings)
        {
            // Both dependencies are required; every property and command dereferences them without
            // a check.
            if (context == null) throw new ParameterException("context", context, null);
            if (surveyScanSettings == null) throw new ParameterException(nameof(surveyScanSettings), surveyScanSettings, null);

            m_IsDisposed = false;
            m_Context = context;
            m_SurveyScanSettings = surveyScanSettings;
            // The Https tab is selected first on each new instance.
            m_TypeCurrent = PrefsScanType.Https;
            m_HttpsDownloadTestUri = m_SurveyScanSettings.HttpsDownloadTestUri.ToString();
            m_HttpsUploadTestUri = m_SurveyScanSettings.HttpsUploadTestUri.ToString();

            // The subscription ties this instance to the lifetime of the shared settings object
            // until Dispose removes it.
            m_SurveyScanSettings.PropertyChanged += SurveyScanSettings_PropertyChanged;
        }

        /// <summary>
        /// Releases all settings change listener.
        /// </summary>
        public void Dispose()
        {
            // Repeated calls do nothing, so the handler is removed only once.
            if (!m_IsDisposed)
            {
                m_SurveyScanSettings.PropertyChanged -= SurveyScanSettings_PropertyChanged;

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Translates settings property names into this view model's names so bindings refresh when
        /// the settings change from any source, including a reset.
        /// </summary>
        private void SurveyScanSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case nameof(ISurveyScanSettings.IsHttpsTestsEnabled):
                    RaisePropertyChangedEvent(nameof(IsHttpsTestsEnabled));
                    break;

                case nameof(ISurveyScanSettings.HttpsDownloadTestUri):
                    // Assigns through the property rather than the field so the text stays in
                    // step; the value comes from a stored Uri, so it is expected to parse again.
                    HttpsDownloadTestUri = m_SurveyScanSettings.HttpsDownloadTestUri.ToString();
                    break;

                case nameof(ISurveyScanSettings.HttpsDownloadTestPackageSize):
                    RaisePropertyChangedEvent(nameof(HttpsDownloadTestPackageSize));
                    break;

                case nameof(ISurveyScanSettings.HttpsUploadTestUri):
                    HttpsUploadTestUri = m_SurveyScanSettings.HttpsUploadTestUri.ToString();
                    break;

                case nameof(ISurveyScanSettings.HttpsUploadTestPackageSize):
                    RaisePropertyChangedEvent(nameof(HttpsUploadTestPackageSize));
                    break;

                // Both enable flags also drive the derived availability of the TCP speed limit
                // option.
                case nameof(ISurveyScanSettings.IsIperfTcpTestsEnabled):
                    RaisePropertyChangedEvent(nameof(IsIperfTcpTestsEnabled));
                    RaisePropertyChangedEvent(nameof(CanUseIperfTcpSpeedForIperfUdpTests));
                    break;

                case nameof(ISurveyScanSettings.IsIperfUdpTestsEnabled):
                    RaisePropertyChangedEvent(nameof(IsIperfUdpTestsEnabled));
                    RaisePropertyChangedEvent(nameof(CanUseIperfTcpSpeedForIperfUdpTests));
                    break;

                case nameof(ISurveyScanSettings.UseIperfTcpSpeedForIperfUdpTests):
                    RaisePropertyChangedEvent(nameof(UseIperfTcpSpeedForIperfUdpTests));
                    break;

                case nameof(ISurveyScanSettings.IperfUdpTestsSpeedLimit):
                    RaisePropertyChangedEvent(nameof(IperfUdpTestsSpeedLimit));
                    break;

                case nameof(ISurveyScanSettings.IperfHost):
                    RaisePropertyChangedEvent(nameof(IperfHost));
                    break;

                case nameof(ISurveyScanSettings.IperfPort):
                    RaisePropertyChangedEvent(nameof(IperfPort));
                    break;

                case nameof(ISurveyScanSettings.IperfTestDuration):
                    RaisePropertyChangedEvent(nameof(IperfTestDuration));
                    break;

                case nameof(ISurveyScanSettings.IsIperfWindowSizeEnabled):
                    RaisePropertyChangedEvent(nameof(IsIperfWindowSizeEnabled));
                    break;

                case nameof(ISurveyScanSettings.IperfWindowSize):
                    RaisePropertyChangedEvent(nameof(IperfWindowSize));
                    break;

                case nameof(ISurveyScanSettings.IsIperfParallelStreamCountEnabled):
                    RaisePropertyChangedEvent(nameof(IsIperfParallelStreamCountEnabled));
                    break;

                case nameof(ISurveyScanSettings.IperfParallelStreamCount):
                    RaisePropertyChangedEvent(nameof(IperfParallelStreamCount));
                    break;

                case nameof(ISurveyScanSettings.ScanSampleCount):
                    RaisePropertyChangedEvent(nameof(ScanSampleCount));
                    break;

                case nameof(ISurveyScanSettings.ActiveScanDelay):
                    RaisePropertyChangedEvent(nameof(ActiveScanDelay));
                    break;
            }
        }
    }
}
