/*
 * Backs a preferences screen for active scans, covering HTTPS download and upload tests, iperf TCP
 * and UDP tests and the delay between scans. Most properties read and write `AppSettings.Default`
 * directly and clamp numeric input on the way in. The two URI properties instead keep the user's
 * raw text in local fields and write a parsed `Uri` to the settings only when the text is a valid
 * absolute URI. The constructor subscribes to the settings' `PropertyChanged`, and
 * `AppSettings_PropertyChanged` re-raises each change under this view model's own property names.
 * `Dispose` removes that subscription. Two commands run an iperf connection test and reset every
 * setting shown here.
 */
using LorlaTo.Resources.Strings;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Input;
using static LorlaTo.AppSettings;
using static BaseFramework.ViewModels.Cmd;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Implements `IDisposable` only to detach from the settings' `PropertyChanged`. The settings
    /// object holds a reference to this instance until `Dispose` runs, so every instance should be
    /// disposed.
    /// </summary>
    public class PrefsActiveScanViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Makes `Dispose` idempotent, so the handler is removed at most once.
        /// </summary>
        private bool m_IsDisposed;
        /// <summary>
        /// The selected scan type lives only in this instance and is not written to the settings.
        /// It starts as `Https` on every construction.
        /// </summary>
        private PrefsActiveScanType m_TypeCurrent;
        /// <summary>
        /// Holds the URI text as typed, which may be invalid. The settings keep the last valid
        /// `Uri`.
        /// </summary>
        private string m_HttpsDownloadTestUri;
        private string m_HttpsUploadTestUri;

        public PrefsActiveScanType TypeCurrent
        {
            get { return this.m_TypeCurrent; }
            set
            {
                // `Enum.IsDefined` rejects integers cast to the enum that match no member, such as
                // `(PrefsActiveScanType)99`. The exception is thrown before the field changes.
                if (!Enum.IsDefined(typeof(PrefsActiveScanType), value)) {
                    throw new BaseFramework.Exceptions.PropertyAssignmentException(value, nameof(TypeCurrent));
                }

                // Raises the notification only on a real change, so rebinding the same value stays
                // silent.
                if (this.m_TypeCurrent != value) {
                    this.m_TypeCurrent = value;
                    RaisePropertyChangedEvent(nameof(TypeCurrent));
                }
            }
        }
 
        public bool IsHttpsTestsEnabled
        {
            // Has no backing field. The change notification reaches the UI through
            // `AppSettings_PropertyChanged`, not from this setter.
            get { return Default.IsHttpsTestsEnabled; }
            set { Default.IsHttpsTestsEnabled = value; }
        }

        public string HttpsDownloadTestUri
        {
            get { return this.m_HttpsDownloadTestUri; }
            set
            {
                // The text is stored and announced before it is validated. Input such as "abc"
                // fails the absolute-URI parse, so the field keeps "abc" while
                // `Default.HttpsDownloadTestUri` keeps its previous `Uri`, and then
                // `ValidationException` is thrown.
                if (this.m_HttpsDownloadTestUri != value) {
                    this.m_HttpsDownloadTestUri = value;
                    RaisePropertyChangedEvent(nameof(HttpsDownloadTestUri));

                    if (Uri.TryCreate(this.m_HttpsDownloadTestUri, UriKind.Absolute, out Uri uri)) {
                        Default.HttpsDownloadTestUri = uri;
                    } else {
                        throw new ValidationException(value, null);
                    }
                }
            }
        }
        
        public int HttpsDownloadTestPackageSize
        {
            get { return Default.HttpsDownloadTestPackageSize; }
            set
            {
                // Clamps to the range 1 to 1,000,000. For example, 0 becomes 1 and 2,500,000
                // becomes 1,000,000. The getter returns the clamped value, not the value that was
                // typed.
                value = Math.Max(1, Math.Min(value, 1000000));
                Default.HttpsDownloadTestPackageSize = value;
            }
        }

        public string HttpsUploadTestUri
        {
            get { return this.m_HttpsUploadTestUri; }
            set
            {
                // Works the same way as the download URI. Invalid text is kept locally and the
                // stored upload `Uri` is left unchanged.
                if (this.m_HttpsUploadTestUri != value) {
                    this.m_HttpsUploadTestUri = value;
                    RaisePropertyChangedEvent(nameof(HttpsUploadTestUri));

                    if (Uri.TryCreate(this.m_HttpsUploadTestUri, UriKind.Absolute, out Uri uri)) {
                        Default.HttpsUploadTestUri = uri;
                    } else {
                        throw new ValidationException(value, null);
                    }
                }
            }
        }

        public int HttpsUploadTestPackageSize
        {
            get { return Default.HttpsUploadTestPackageSize; }
            set
            {
                // Uses the same 1 to 1,000,000 clamp as the download package size.
                value = Math.Max(1, Math.Min(value, 1000000));
                Default.HttpsUploadTestPackageSize = value;
            }
        }
 
        public bool IsIperfTcpTestsEnabled
        {
            get { return Default.IsIperfTcpTestsEnabled; }
            set { Default.IsIperfTcpTestsEnabled = value; }
        }

        public bool IsIperfUdpTestsEnabled
        {
            get { return Default.IsIperfUdpTestsEnabled; }
            set { Default.IsIperfUdpTestsEnabled = value; }
        }

        public bool CanUseIperfTcpSpeedForIperfUdpTests
        {
            // Derived from two settings and has no setter. Its notification is raised from the
            // handler whenever either enable flag changes.
            get { return Default.IsIperfTcpTestsEnabled && Default.IsIperfUdpTestsEnabled; }
        }
        
        public bool UseIperfTcpSpeedForIperfUdpTests
        {
            get { return Default.UseIperfTcpSpeedForIperfUdpTests; }
            set { Default.UseIperfTcpSpeedForIperfUdpTests = value; }
        }

        public int IperfUdpTestsSpeedLimit
        {
            get { return Default.IperfUdpTestsSpeedLimit; }
            set
            {
                // Clamps to the range 1 to 10,000.
                value = Math.Max(1, Math.Min(value, 10000));
                Default.IperfUdpTestsSpeedLimit = value;
            }
        }
        
        public string IperfHost
        {
            get { return Default.IperfHost; }
            set { Default.IperfHost = value; }
        }

        public int IperfPort
        {
            get { return Default.IperfPort; }
            // The port is stored as `ushort`. In an unchecked context out-of-range input wraps
            // instead of failing: 70000 becomes 4464 (70000 − 65536), and −1 becomes 65535.
            set { Default.IperfPort = (ushort)value; }
        }
        
        public int IperfTestDuration
        {
            // Exposed as whole seconds. Any fractional part of the stored `TimeSpan` is truncated,
            // for example 2.9 s reads as 2.
            get { return (int)Default.IperfTestDuration.TotalSeconds; }
            set
            {
                // Clamps to 1 to 10,000 seconds before converting to a `TimeSpan`.
                value = Math.Max(1, Math.Min(value, 10000));
                Default.IperfTestDuration = TimeSpan.FromSeconds(value);
            }
        }
        
        public bool IsIperfWindowSizeEnabled
        {
            get { return Default.IsIperfWindowSizeEnabled; }
            set { Default.IsIperfWindowSizeEnabled = value; }
        }
        
        public int IperfWindowSize
        {
            get { return Default.IperfWindowSize; }
            set
            {
                // Clamps to the range 1 to 1,000,000. The value is sent to the connection test
                // only while `IsIperfWindowSizeEnabled` is true.
                value = Math.Max(1, Math.Min(value, 1000000));
                Default.IperfWindowSize = value;
            }
        }

        public bool IsIperfParallelStreamCountEnabled
        {
            get { return Default.IsIperfParallelStreamCountEnabled; }
            set { Default.IsIperfParallelStreamCountEnabled = value; }
        }

        public int IperfParallelStreamCount
        {
            get { return Default.IperfParallelStreamCount; }
            set
            {
                // Clamps to the range 1 to 127. The value is sent to the connection test only
                // while `IsIperfParallelStreamCountEnabled` is true.
                value = Math.Max(1, Math.Min(value, 127));
                Default.IperfParallelStreamCount = value;
            }
        }
        
        public ICommand IperfConnectionTestCommand
        {
            get
            {
                // Each read of this getter builds a new command object.
                return Create(
                    //--------------------------------------------------
                    delegate
                    {
                        // A fresh source is made for every test run. `Wait` receives the source,
                        // and the test method receives its token.
                        CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

                        // `Wait` invokes `DoTestConnection` with the object array as arguments, so
                        // the array must match the `Func` signature in order and type: string,
                        // ushort, `TimeSpan`, `int?`, `int?`, `CancellationToken`. A disabled
                        // option is passed as null, and an enabled one as a boxed int. The timeout
                        // is fixed at one second and does not use `IperfTestDuration`.
                        string message = App.Navigator.Wait(
                            Doc.Caption_IperfTest,
                            Doc.Text_IperfTest,
                            string.Empty,
                            true,
                            cancellationTokenSource,
                            new Func<string, ushort, TimeSpan, int?, int?, CancellationToken, string>(App.IperfServiceManagement.DoTestConnection),
                            new object[] {
                                AppSettings.Default.IperfHost,
                                AppSettings.Default.IperfPort,
                                TimeSpan.FromSeconds(1),
                                AppSettings.Default.IsIperfWindowSizeEnabled ? (object)AppSettings.Default.IperfWindowSize : null,
                                AppSettings.Default.IsIperfParallelStreamCountEnabled ? (object)AppSettings.Default.IperfParallelStreamCount : null,
                                cancellationTokenSource.Token
                            }).Result as string;
                        
                        // A null result, or a result that is not a string, shows nothing. An empty
                        // string shows the info dialog. Any other text is shown as the error
                        // message.
                        if (message != null) {
                            if (message == string.Empty) {
                                App.Navigator.Alert(DgBox.GetIperfTestInfoViewModel());
                            } else {
                                App.Navigator.Alert(DgBox.GetIperfTestErrorViewModel(message));
                            }
                        }
                    });
                    //--------------------------------------------------
            }
        }
        
        public int ActiveScanDelay
        {
            // Exposed as whole milliseconds, truncating any fraction. The setter clamps to 1 to
            // 10,000 ms.
            get { return (int)Default.ActiveScanDelay.TotalMilliseconds; }
            set
            {
                value = Math.Max(1, Math.Min(value, 10000));
                Default.ActiveScanDelay = TimeSpan.FromMilliseconds(value);
            }
        }

        public ICommand ResetCommand
        {
            get
            {
                return Create(
                    //--------------------------------------------------
                    delegate
                    {
                        // Each name must equal a settings property name exactly, and those names
                        // also appear in the handler's switch cases. `TypeCurrent` is absent
                        // because it is not a setting.
                        const string s_SettingIsHttpsTestsEnabled = "IsHttpsTestsEnabled";
                        const string s_SettingHttpsDownloadTestUri = "HttpsDownloadTestUri";
                        const string s_SettingHttpsDownloadTestPackageSize = "HttpsDownloadTestPackageSize";
                        const string s_SettingHttpsUploadTestUri = "HttpsUploadTestUri";
                        const string s_SettingHttpsUploadTestPackageSize = "HttpsUploadTestPackageSize";
                        const string s_SettingIsIperfTcpTestsEnabled = "IsIperfTcpTestsEnabled";
                        const string s_SettingIsIperfUdpTestsEnabled = "IsIperfUdpTestsEnabled";
                        const string s_SettingUseIperfTcpSpeedForIperfUdpTests = "UseIperfTcpSpeedForIperfUdpTests";
                        const string s_SettingIperfUdpTestsSpeedLimit = "IperfUdpTestsSpeedLimit";
                        const string s_SettingIperfHost = "IperfHost";
                        const string s_SettingIperfPort = "IperfPort";
                        const string s_SettingIperfTestDuration = "IperfTestDuration";
                        const string s_SettingIsIperfWindowSizeEnabled = "IsIperfWindowSizeEnabled";
                        const string s_SettingIperfWindowSize = "IperfWindowSize";
                        const string s_SettingIsIperfParallelStreamCountEnabled = "IsIperfParallelStreamCountEnabled";
                        const string s_SettingIperfParallelStreamCount = "IperfParallelStreamCount";
                        const string s_SettingActiveScanDelay = "ActiveScanDelay";

                        // All resets run between `BeginTransaction` and `Commit`, so the settings
                        // are changed as one group.
                        AppSettings.Default.BeginTransaction();

                        // Any change events for these resets reach `AppSettings_PropertyChanged`,
                        // which refreshes the bound values and the cached URI text.
                        AppSettings.Default.ResetPropertyValue(s_SettingIsHttpsTestsEnabled);
                        AppSettings.Default.ResetPropertyValue(s_SettingHttpsDownloadTestUri);
                        AppSettings.Default.ResetPropertyValue(s_SettingHttpsDownloadTestPackageSize);
                        AppSettings.Default.ResetPropertyValue(s_SettingHttpsUploadTestUri);
                        AppSettings.Default.ResetPropertyValue(s_SettingHttpsUploadTestPackageSize);
                        AppSettings.Default.ResetPropertyValue(s_SettingIsIperfTcpTestsEnabled);
                        AppSettings.Default.ResetPropertyValue(s_SettingIsIperfUdpTestsEnabled);
                        AppSettings.Default.ResetPropertyValue(s_SettingUseIperfTcpSpeedForIperfUdpTests);
                        AppSettings.Default.ResetPropertyValue(s_SettingIperfUdpTestsSpeedLimit);
                        AppSettings.Default.ResetPropertyValue(s_SettingIperfHost);
                        AppSettings.Default.ResetPropertyValue(s_SettingIperfPort);
                        AppSettings.Default.ResetPropertyValue(s_SettingIperfTestDuration);
                        AppSettings.Default.ResetPropertyValue(s_SettingIsIperfWindowSizeEnabled);
                        AppSettings.Default.ResetPropertyValue(s_SettingIperfWindowSize);
                        AppSettings.Default.ResetPropertyValue(s_SettingIsIperfParallelStreamCountEnabled);
                        AppSettings.Default.ResetPropertyValue(s_SettingIperfParallelStreamCount);
                        AppSettings.Default.ResetPropertyValue(s_SettingActiveScanDelay);
                        
                        AppSettings.Default.Commit();
                    });
                    //--------------------------------------------------
            }
        }

        public PrefsActiveScanViewModel()
        {
            // A new instance starts with the HTTPS type selected and URI text copied from the
            // settings.
            this.m_IsDisposed = false;

            this.m_TypeCurrent = PrefsActiveScanType.Https;

            // Both text fields start as the string form of valid `Uri` values, so they begin
            // consistent with the settings.
            this.m_HttpsDownloadTestUri = Default.HttpsDownloadTestUri.ToString();
            this.m_HttpsUploadTestUri = Default.HttpsUploadTestUri.ToString();

            //--------------------------------------------------
            Default.PropertyChanged += AppSettings_PropertyChanged;
            //--------------------------------------------------
        }

        public void Dispose()
        {
            // A second call does nothing.
            if (!this.m_IsDisposed) {
                //--------------------------------------------------
                Default.PropertyChanged -= AppSettings_PropertyChanged;
                //--------------------------------------------------

                this.m_IsDisposed = true;
            }
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Events from a sender that is not an `AppSettings` are ignored.
            if (sender is AppSettings settings) {
                switch (args.PropertyName) {
                    case "IsHttpsTestsEnabled":
                        RaisePropertyChangedEvent(nameof(IsHttpsTestsEnabled));
                        break;
                    case "HttpsDownloadTestUri":
                        // The URI cases assign through the property setters instead of raising
                        // directly, because the cached text field must be replaced. The setter
                        // raises the notification only if the text differs.
                        HttpsDownloadTestUri = settings.HttpsDownloadTestUri.ToString();
                        break;
                    case "HttpsDownloadTestPackageSize":
                        RaisePropertyChangedEvent(nameof(HttpsDownloadTestPackageSize));
                        break;
                    case "HttpsUploadTestUri":
                        HttpsUploadTestUri = settings.HttpsUploadTestUri.ToString();
                        break;
                    case "HttpsUploadTestPackageSize":
                        RaisePropertyChangedEvent(nameof(HttpsUploadTestPackageSize));
                        break;
                    case "IsIperfTcpTestsEnabled":
                        RaisePropertyChangedEvent(nameof(IsIperfTcpTestsEnabled));
                        // `CanUseIperfTcpSpeedForIperfUdpTests` depends on both enable flags, so
                        // it is re-announced after either one changes.
                        RaisePropertyChangedEvent(nameof(CanUseIperfTcpSpeedForIperfUdpTests));
                        break;
                    case "IsIperfUdpTestsEnabled":
                        RaisePropertyChangedEvent(nameof(IsIperfUdpTestsEnabled));
                        // The derived flag is refreshed for the UDP toggle for the same reason as
                        // for the TCP toggle.
                        RaisePropertyChangedEvent(nameof(CanUseIperfTcpSpeedForIperfUdpTests));
                        break;
                    case "UseIperfTcpSpeedForIperfUdpTests":
                        RaisePropertyChangedEvent(nameof(UseIperfTcpSpeedForIperfUdpTests));
                        break;
                    case "IperfUdpTestsSpeedLimit":
                        RaisePropertyChangedEvent(nameof(IperfUdpTestsSpeedLimit));
                        break;
                    case "IperfHost":
                        RaisePropertyChangedEvent(nameof(IperfHost));
                        break;
                    case "IperfPort":
                        RaisePropertyChangedEvent(nameof(IperfPort));
                        break;
                    case "IperfTestDuration":
                        RaisePropertyChangedEvent(nameof(IperfTestDuration));
                        break;
                    case "IsIperfWindowSizeEnabled":
                        RaisePropertyChangedEvent(nameof(IsIperfWindowSizeEnabled));
                        break;
                    case "IperfWindowSize":
                        RaisePropertyChangedEvent(nameof(IperfWindowSize));
                        break;
                    case "IsIperfParallelStreamCountEnabled":
                        RaisePropertyChangedEvent(nameof(IsIperfParallelStreamCountEnabled));
                        break;
                    case "IperfParallelStreamCount":
                        RaisePropertyChangedEvent(nameof(IperfParallelStreamCount));
                        break;
                    // Property names without a case, for settings this screen does not show, fall
                    // through with no effect.
                    case "ActiveScanDelay":
                        RaisePropertyChangedEvent(nameof(ActiveScanDelay));
                        break;
                }
            }
        }
    }
}
