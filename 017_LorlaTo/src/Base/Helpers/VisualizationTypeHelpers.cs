using BaseFramework.Exceptions;
using LorlaTo.Base.Enums;

namespace LorlaTo.Base.Helpers
{
	/// <summary>
	/// Visualization type helpers.
	/// </summary>
	public static class VisualizationTypeHelpers
	{
		/// <summary>
		/// Gets visualization type for survey.
		/// </summary>
		/// <returns>Collection of visualization types for survey.</returns>
		public static VisualizationType[] GetSurveyVisualizationTypes()
		{
			// Survey views include measured-only values (noise, SNR, throughput and iperf tests)
			// that the planned list below leaves out.
			return new VisualizationType[]
			{
				VisualizationType.Rssi,
				VisualizationType.Noise,
				VisualizationType.Snr,
				VisualizationType.Sir,
				VisualizationType.SecondaryRssi,
				VisualizationType.AccessPointQuantityCoverage,
				VisualizationType.BandCoverage,
				VisualizationType.PhyCoverage,
				VisualizationType.Download,
				VisualizationType.Upload,
				VisualizationType.Transmit,
				VisualizationType.IperfTcpDownload,
				VisualizationType.IperfTcpUpload,
				VisualizationType.IperfUdpDownload,
				VisualizationType.IperfUdpUpload,
				VisualizationType.IperfUdpJitter,
				VisualizationType.LowSnr,
				VisualizationType.LowRssi,
				VisualizationType.HighNoise,
				VisualizationType.LowSir,
				VisualizationType.LowSecondaryRssi,
				VisualizationType.LowDownload,
				VisualizationType.LowUpload,
			};
		}

		/// <summary>
		/// Gets visualization type for predictive.
		/// </summary>
		/// <returns>Collection of visualization types for predictive.</returns>
		public static VisualizationType[] GetPredictiveVisualizationTypes()
		{
			// Planned surveys have only modelled signal, so this list keeps just the RSSI- and
			// SIR-based views.
			return new VisualizationType[]
			{
				VisualizationType.Rssi,
				VisualizationType.Sir,
				VisualizationType.SecondaryRssi,
				VisualizationType.AccessPointQuantityCoverage,
				VisualizationType.BandCoverage,
				VisualizationType.PhyCoverage,
				VisualizationType.LowRssi,
				VisualizationType.LowSir,
				VisualizationType.LowSecondaryRssi,
			};
		}

		/// <summary>
		/// Gets parameter type for visualization type.
		/// </summary>
		/// <param name="type">Visualization type.</param>
		/// <returns>Collection of visualization types for survey.</returns>
		public static AccessPointParameterType GetParameterType(this VisualizationType type)
		{
			switch (type)
			{
				case VisualizationType.Rssi: return AccessPointParameterType.Rssi;
				case VisualizationType.Noise: return AccessPointParameterType.Noise;
				case VisualizationType.Snr: return AccessPointParameterType.Snr;
				case VisualizationType.Sir: return AccessPointParameterType.Sir;
				// Secondary RSSI and the coverage views all draw on the RSSI value; they differ in
				// how it is shown, not in what is read.
				case VisualizationType.SecondaryRssi: return AccessPointParameterType.Rssi;
				case VisualizationType.AccessPointQuantityCoverage: return AccessPointParameterType.Rssi;
				case VisualizationType.BandCoverage: return AccessPointParameterType.Rssi;
				case VisualizationType.PhyCoverage: return AccessPointParameterType.Rssi;
				case VisualizationType.Download: return AccessPointParameterType.Download;
				case VisualizationType.Upload: return AccessPointParameterType.Upload;
				case VisualizationType.Transmit: return AccessPointParameterType.Transmit;

				case VisualizationType.IperfTcpDownload: return AccessPointParameterType.IperfTcpDownload;
				case VisualizationType.IperfTcpUpload: return AccessPointParameterType.IperfTcpUpload;
				case VisualizationType.IperfUdpDownload: return AccessPointParameterType.IperfUdpDownload;
				case VisualizationType.IperfUdpUpload: return AccessPointParameterType.IperfUdpUpload;
				case VisualizationType.IperfUdpJitter: return AccessPointParameterType.IperfUdpJitter;

				// Each "Low"/"High" threshold view reads the same parameter as its plain
				// counterpart.
				case VisualizationType.LowSnr: return AccessPointParameterType.Snr;
				case VisualizationType.LowRssi: return AccessPointParameterType.Rssi;
				case VisualizationType.HighNoise: return AccessPointParameterType.Noise;
				case VisualizationType.LowSir: return AccessPointParameterType.Sir;
				case VisualizationType.LowSecondaryRssi: return AccessPointParameterType.Rssi;
				case VisualizationType.LowDownload: return AccessPointParameterType.Download;
				case VisualizationType.LowUpload: return AccessPointParameterType.Upload;
				// Any view not listed, NoVisualization included, throws, so a new view needs a
				// case here before it can be shown.
				default: throw new ParameterException(nameof(type), type);
			}
		}

		/// <summary>
		/// Return true if <paramref name="type"/> is a <see cref="VisualizationType"/> for <see cref="RangeVisualizationGradient"/>.
		/// </summary>
		/// <param name="type">A <see cref="VisualizationType"/>.</param>
		/// <returns><c>true</c> if <paramref name="type"/> is for <see cref="RangeVisualizationGradient"/>; <c>false</c> otherwise.</returns>
		public static bool IsVisualizationTypeForRangeVisualizationGradient(this VisualizationType type)
		{
			// This check relies on the enum's numeric order: every value up to SecondaryRssi, and
			// the contiguous block from LowSnr to LowUpload, use the range gradient. Reordering or
			// inserting enum members changes the result.
			return type is VisualizationType.NoVisualization
				or <= VisualizationType.SecondaryRssi
				or >= VisualizationType.LowSnr and <= VisualizationType.LowUpload;
		}

		/// <summary>
		/// Return true if this <paramref name="type"/> if <see cref="VisualizationType"/> is interference visualization and uses interference heat map colors.
		/// </summary>
		/// <param name="type">Visualization type.</param>
		/// <returns><c>true</c> if this <see cref="VisualizationType"/> is interference visualization and uses interference heat map colors; <c>false</c> otherwise.</returns>
		public static bool IsUsingInterference(this VisualizationType type)
		{
			// Only the two SIR views use the interference colours.
			return type == VisualizationType.Sir || type == VisualizationType.LowSir;
		}
	}
}
