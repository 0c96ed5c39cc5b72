using System;
using BaseFramework.Exceptions;
using LorlaTo.Core.Scan;

namespace LorlaTo.Configuration
{
	/// <summary>
	/// Builds the options of a survey scan from the survey scan settings, read at the time of each
	/// scan.
	/// </summary>
	public sealed class SurveyScanOptionsFactory
	{
		#region Fields

		private readonly ISurveyScanSettings m_Settings;

		#endregion

		#region Construction

		public SurveyScanOptionsFactory (ISurveyScanSettings settings)
		{
			if (settings == null)
				throw new ParameterException(nameof(settings), settings);

			m_Settings = settings;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The scan runs for at most 30 minutes in 3 attempts. Package sizes are kept in KiB and
		/// given to the HTTP tests in bytes; the iperf tests of both protocols share host, port,
		/// duration, window and streams.
		/// </summary>
		public ScanOptions Create (ActiveScanTarget target, bool isHiddenIncluded)
		{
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

		#endregion
	}
}
