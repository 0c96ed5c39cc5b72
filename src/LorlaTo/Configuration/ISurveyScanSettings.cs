using System;
using System.ComponentModel;

namespace LorlaTo.Configuration
{
	/// <summary>
	/// Speed test and active scan settings for surveys.
	/// </summary>
	public interface ISurveyScanSettings : INotifyPropertyChanged
	{
		#region Public Properties

		/// <summary>
		/// Indicates whether or not to enable http speed tests.
		/// </summary>
		bool IsHttpsTestsEnabled { get; set; }

		/// <summary>
		/// Uri for http download speed tests.
		/// </summary>
		Uri HttpsDownloadTestUri { get; set; }

		/// <summary>
		/// Package size for http download speed tests.
		/// </summary>
		int HttpsDownloadTestPackageSize { get; set; }

		/// <summary>
		/// Uri for http upload speed tests.
		/// </summary>
		Uri HttpsUploadTestUri { get; set; }

		/// <summary>
		/// Package size for http upload speed tests.
		/// </summary>
		int HttpsUploadTestPackageSize { get; set; }

		/// <summary>
		/// Indicates whether or not to enable iperf tcp speed tests.
		/// </summary>
		bool IsIperfTcpTestsEnabled { get; set; }

		/// <summary>
		/// Indicates whether or not to enable iperf udp speed tests.
		/// </summary>
		bool IsIperfUdpTestsEnabled { get; set; }

		/// <summary>
		/// Indicates whether or not to use measured TCP download speed while performing UDP test.
		/// </summary>
		bool UseIperfTcpSpeedForIperfUdpTests { get; set; }

		/// <summary>
		/// Speed used while performing UDP test if measured TCP download speed is not used.
		/// </summary>
		int IperfUdpTestsSpeedLimit { get; set; }

		/// <summary>
		/// Host used for iperf speed tests.
		/// </summary>
		string IperfHost { get; set; }

		/// <summary>
		/// Network port used for iperf speed tests.
		/// </summary>
		ushort IperfPort { get; set; }

		/// <summary>
		/// Duration of single iperf speed tests.
		/// </summary>
		TimeSpan IperfTestDuration { get; set; }

		/// <summary>
		/// Indicates whether or not to explicitly specify windows size during iperf speed tests.
		/// </summary>
		bool IsIperfWindowSizeEnabled { get; set; }

		/// <summary>
		/// Windows size used during iperf speed tests.
		/// </summary>
		int IperfWindowSize { get; set; }

		/// <summary>
		/// Indicates whether or not to explicitly specify number of parallel streams during iperf speed tests.
		/// </summary>
		bool IsIperfParallelStreamCountEnabled { get; set; }

		/// <summary>
		/// Number of parallel streams used during iperf speed tests.
		/// </summary>
		int IperfParallelStreamCount { get; set; }

		/// <summary>
		/// Number of scans per active scan process.
		/// </summary>
		int ScanSampleCount { get; set; }

		/// <summary>
		/// Interval between scans during the active scan process.
		/// </summary>
		TimeSpan ActiveScanDelay { get; set; }

		#endregion

		#region Public Methods

		/// <summary>
		/// Resets ScanSampleCount and ActiveScanDelay to their defaults.
		/// </summary>
		void RestoreActiveScanDefaults ();

		#endregion
	}
}
