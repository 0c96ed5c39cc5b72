/*
 * Builds map-view elements and rendered bitmaps that show one heatmap visualization type for a
 * survey snapshot. HeatmapOptions carries the per-type range, coverage and troubleshooting
 * parameters plus display flags, and CreateHeatmapOptions fills every one of them from
 * AppSettings.Default. GetVisualizationImage puts the visualization, data route and marker
 * elements on a MapViewSurveyTool and renders them over the map image or a blank white canvas,
 * optionally cropped to the measured rectangle and scaled to fit; GetVisualizationWithLegendImage
 * then adds a legend. The measured-region helpers build frozen geometry from the snapshot's convex
 * envelope and data-point discs, clipped to the map rectangle.
 * GetAccessPointDescriptionsForVisualization picks the checked access points that have data for a
 * type, as the list the element builders take.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BaseFramework.Controls;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BasePainter = LorlaTo.Core.Painter;
using Point = System.Windows.Point;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Render;
using LorlaTo.Views.Controls;

namespace LorlaTo.ViewModels
{
	/// <summary>
	/// The point where heatmaps are created.
	/// </summary>
	public static class Painter
	{
		#region Public

		/// <summary>
		/// Mutable bag of render settings passed to every element builder below. The constructor
		/// leaves all parameter objects null, so an instance made with new rather than
		/// CreateHeatmapOptions has no ranges or thresholds for GetVisualizationElement to hand on.
		/// </summary>
		public class HeatmapOptions
		{
			#region Ranges

			#region Power

			/// <summary>
			/// Range parameters for the power visualizations; GetVisualizationElement picks the one
			/// matching the requested VisualizationType.
			/// </summary>
			private RangeVisualizationParameters m_Rssi;
			private RangeVisualizationParameters m_Noise;
			private RangeVisualizationParameters m_Snr;
			private RangeVisualizationParameters m_Sir;
			private RangeVisualizationParameters m_SecondaryRssi;


			public RangeVisualizationParameters Rssi
			{
				get
				{
					return this.m_Rssi;
				}
				set
				{
					this.m_Rssi = value;
				}
			}

			public RangeVisualizationParameters Noise
			{
				get
				{
					return this.m_Noise;
				}
				set
				{
					this.m_Noise = value;
				}
			}

			public RangeVisualizationParameters Snr
			{
				get
				{
					return this.m_Snr;
				}
				set
				{
					this.m_Snr = value;
				}
			}

			public RangeVisualizationParameters Sir
			{
				get
				{
					return this.m_Sir;
				}
				set
				{
					this.m_Sir = value;
				}
			}

			public RangeVisualizationParameters SecondaryRssi
			{
				get
				{
					return this.m_SecondaryRssi;
				}
				set
				{
					this.m_SecondaryRssi = value;
				}
			}

			#endregion

			/// <summary>
			/// Coverage parameters for AccessPointQuantity, Band and Phy, each built from a single
			/// configured minimum in CreateHeatmapOptions.
			/// </summary>
			private CoverageVisualizationParameters m_AccessPointQuantity;
			private CoverageVisualizationParameters m_Band;
			private CoverageVisualizationParameters m_Phy;


			public CoverageVisualizationParameters AccessPointQuantity
			{
				get
				{
					return this.m_AccessPointQuantity;
				}
				set
				{
					this.m_AccessPointQuantity = value;
				}
			}

			public CoverageVisualizationParameters Band
			{
				get
				{
					return this.m_Band;
				}
				set
				{
					this.m_Band = value;
				}
			}

			public CoverageVisualizationParameters Phy
			{
				get
				{
					return this.m_Phy;
				}
				set
				{
					this.m_Phy = value;
				}
			}

			#region Performance

			/// <summary>
			/// Range parameters for the throughput and iperf visualizations, selected by type in
			/// GetVisualizationElement like the power ranges.
			/// </summary>
			private RangeVisualizationParameters m_Download;
			private RangeVisualizationParameters m_Upload;
			private RangeVisualizationParameters m_Transmit;

			private RangeVisualizationParameters m_IperfTcpDownload;
			private RangeVisualizationParameters m_IperfTcpUpload;
			private RangeVisualizationParameters m_IperfUdpDownload;
			private RangeVisualizationParameters m_IperfUdpUpload;
			private RangeVisualizationParameters m_IperfUdpJitter;


			public RangeVisualizationParameters Download
			{
				get
				{
					return this.m_Download;
				}
				set
				{
					this.m_Download = value;
				}
			}

			public RangeVisualizationParameters Upload
			{
				get
				{
					return this.m_Upload;
				}
				set
				{
					this.m_Upload = value;
				}
			}

			public RangeVisualizationParameters Transmit
			{
				get
				{
					return this.m_Transmit;
				}
				set
				{
					this.m_Transmit = value;
				}
			}

			public RangeVisualizationParameters IperfTcpDownload
			{
				get
				{
					return this.m_IperfTcpDownload;
				}
				set
				{
					this.m_IperfTcpDownload = value;
				}
			}

			public RangeVisualizationParameters IperfTcpUpload
			{
				get
				{
					return this.m_IperfTcpUpload;
				}
				set
				{
					this.m_IperfTcpUpload = value;
				}
			}

			public RangeVisualizationParameters IperfUdpDownload
			{
				get
				{
					return this.m_IperfUdpDownload;
				}
				set
				{
					this.m_IperfUdpDownload = value;
				}
			}

			public RangeVisualizationParameters IperfUdpUpload
			{
				get
				{
					return this.m_IperfUdpUpload;
				}
				set
				{
					this.m_IperfUdpUpload = value;
				}
			}

			public RangeVisualizationParameters IperfUdpJitter
			{
				get
				{
					return this.m_IperfUdpJitter;
				}
				set
				{
					this.m_IperfUdpJitter = value;
				}
			}

			#endregion

			#region Troubleshooting

			private TroubleshootingVisualizationParameters m_LowSnr;
			private TroubleshootingVisualizationParameters m_LowRssi;
			private TroubleshootingVisualizationParameters m_HighNoise;
			private TroubleshootingVisualizationParameters m_LowSir;
			private TroubleshootingVisualizationParameters m_LowSecondaryRssi;
			private TroubleshootingVisualizationParameters m_LowDownload;
			private TroubleshootingVisualizationParameters m_LowUpload;


			public TroubleshootingVisualizationParameters LowSnr
			{
				get
				{
					return this.m_LowSnr;
				}
				set
				{
					this.m_LowSnr = value;
				}
			}

			public TroubleshootingVisualizationParameters LowRssi
			{
				get
				{
					return this.m_LowRssi;
				}
				set
				{
					this.m_LowRssi = value;
				}
			}

			public TroubleshootingVisualizationParameters HighNoise
			{
				get
				{
					return this.m_HighNoise;
				}
				set
				{
					this.m_HighNoise = value;
				}
			}

			public TroubleshootingVisualizationParameters LowSir
			{
				get
				{
					return this.m_LowSir;
				}
				set
				{
					this.m_LowSir = value;
				}
			}

			public TroubleshootingVisualizationParameters LowSecondaryRssi
			{
				get
				{
					return this.m_LowSecondaryRssi;
				}
				set
				{
					this.m_LowSecondaryRssi = value;
				}
			}

			public TroubleshootingVisualizationParameters LowDownload
			{
				get
				{
					return this.m_LowDownload;
				}
				set
				{
					this.m_LowDownload = value;
				}
			}

			public TroubleshootingVisualizationParameters LowUpload
			{
				get
				{
					return this.m_LowUpload;
				}
				set
				{
					this.m_LowUpload = value;
				}
			}

			#endregion

			#endregion

			/// <summary>
			/// Compared against each access point's maximum RSSI in GetMapViewMarkersElement; a
			/// marker is drawn only when this value is less than or equal to that maximum.
			/// </summary>
			private double m_AccessPointDetectionProximity;
			private bool m_IsMapVisible;
			private bool m_IsInterpolatedRegionVisible;
			private bool m_IsUnmeasuredRegionVisible;
			private bool m_IsDataRouteVisible;
			/// <summary>
			/// Handed to the data route element as its marker type; the setter rejects values not
			/// defined in the enum.
			/// </summary>
			private SurveyDataPointMarkerType m_DataPointMarkerTypeCurrent;
			private AccessPointMarkerType m_AccessPointMarkerTypeCurrent;
			private bool m_IsAccessPointNameVisible;
			/// <summary>
			/// When true, GetVisualizationImage crops the render to the rectangle from
			/// GetMeasuredRect.
			/// </summary>
			private bool m_IsTrimmed;
			/// <summary>
			/// Only read by GetTriangulationElement, which returns null while this is false.
			/// </summary>
			private bool m_IsTriangulationVisible;
			private bool m_IsIsolinesVisible;
			private HeatmapGradientType m_HeatmapGradientTypeCurrent;


			public bool IsMapVisible
			{
				get
				{
					return this.m_IsMapVisible;
				}
				set
				{
					this.m_IsMapVisible = value;
				}
			}

			public bool IsInterpolatedRegionVisible
			{
				get
				{
					return this.m_IsInterpolatedRegionVisible;
				}
				set
				{
					this.m_IsInterpolatedRegionVisible = value;
				}
			}

			public bool IsUnmeasuredRegionVisible
			{
				get
				{
					return this.m_IsUnmeasuredRegionVisible;
				}
				set
				{
					this.m_IsUnmeasuredRegionVisible = value;
				}
			}

			public bool IsDataRouteVisible
			{
				get
				{
					return this.m_IsDataRouteVisible;
				}
				set
				{
					this.m_IsDataRouteVisible = value;
				}
			}

			public SurveyDataPointMarkerType DataPointMarkerTypeCurrent
			{
				get
				{
					return this.m_DataPointMarkerTypeCurrent;
				}
				set
				{
					// Enum.IsDefined also catches integers cast to the enum, so a corrupt settings
					// value fails here with PropertyAssignmentException instead of reaching the
					// renderer.
					if (!Enum.IsDefined(typeof(SurveyDataPointMarkerType), value))
					{
						throw new PropertyAssignmentException(value, nameof(DataPointMarkerTypeCurrent));
					}
					this.m_DataPointMarkerTypeCurrent = value;
				}
			}

			public AccessPointMarkerType AccessPointMarkerTypeCurrent
			{
				get
				{
					return this.m_AccessPointMarkerTypeCurrent;
				}
				set
				{
					// Same guard as DataPointMarkerTypeCurrent; GetMapViewMarkersElement treats
					// AccessPointMarkerType.None as "no markers".
					if (!Enum.IsDefined(typeof(AccessPointMarkerType), value))
					{
						throw new PropertyAssignmentException(value, nameof(AccessPointMarkerTypeCurrent));
					}
					this.m_AccessPointMarkerTypeCurrent = value;
				}
			}

			public bool IsAccessPointNameVisible
			{
				get
				{
					return this.m_IsAccessPointNameVisible;
				}
				set
				{
					this.m_IsAccessPointNameVisible = value;
				}
			}

			public bool IsTrimmed
			{
				get
				{
					return this.m_IsTrimmed;
				}
				set
				{
					this.m_IsTrimmed = value;
				}
			}

			public bool IsTriangulationVisible
			{
				get
				{
					return this.m_IsTriangulationVisible;
				}
				set
				{
					this.m_IsTriangulationVisible = value;
				}
			}

			public bool IsIsolinesVisible
			{
				get
				{
					return this.m_IsIsolinesVisible;
				}
				set
				{
					this.m_IsIsolinesVisible = value;
				}
			}

			public HeatmapGradientType HeatmapGradientTypeCurrent
			{
				get
				{
					return this.m_HeatmapGradientTypeCurrent;
				}
				set
				{
					this.m_HeatmapGradientTypeCurrent = value;
				}
			}

			/// <summary>
			/// Same units as the RSSI maximum stored on AccessPointDescription.MaxValues, because
			/// the two are compared directly.
			/// </summary>
			public double AccessPointDetectionProximity
			{
				get
				{
					return this.m_AccessPointDetectionProximity;
				}
				set
				{
					this.m_AccessPointDetectionProximity = value;
				}
			}

			/// <summary>
			/// Defaults show the map, interpolated and unmeasured regions, route and access point
			/// names with full markers, and leave trimming, triangulation and isolines off.
			/// </summary>
			public HeatmapOptions()
			{
				this.m_Rssi = null;
				this.m_Noise = null;
				this.m_Snr = null;
				this.m_Sir = null;
				this.m_SecondaryRssi = null;
				this.m_AccessPointQuantity = null;
				this.m_Band = null;
				this.m_Phy = null;
				this.m_Download = null;
				this.m_Upload = null;
				this.m_Transmit = null;
				this.m_IperfTcpDownload = null;
				this.m_IperfTcpUpload = null;
				this.m_IperfUdpDownload = null;
				this.m_IperfUdpUpload = null;
				this.m_IperfUdpJitter = null;
				this.m_LowSnr = null;
				this.m_LowRssi = null;
				this.m_HighNoise = null;
				this.m_LowSir = null;
				this.m_LowSecondaryRssi = null;
				this.m_LowDownload = null;
				this.m_LowUpload = null;
				this.m_AccessPointDetectionProximity = 0.0;
				this.m_IsMapVisible = true;
				this.m_IsInterpolatedRegionVisible = true;
				this.m_IsUnmeasuredRegionVisible = true;
				this.m_IsDataRouteVisible = true;
				this.m_DataPointMarkerTypeCurrent = SurveyDataPointMarkerType.AccessPoints;
				this.m_AccessPointMarkerTypeCurrent = AccessPointMarkerType.Full;
				this.m_IsAccessPointNameVisible = true;
				this.m_IsTrimmed = false;
				this.m_IsTriangulationVisible = false;
				this.m_IsIsolinesVisible = false;
				this.m_HeatmapGradientTypeCurrent = HeatmapGradientType.Default;
			}
		}


		/// <summary>
		///     Creates a set of heatmap render options according to the global configuration.
		/// </summary>
		public static HeatmapOptions CreateHeatmapOptions()
		{
			// All values are read from the one settings instance, so the options reflect the
			// configuration at the moment of the call; later settings changes do not reach an
			// existing HeatmapOptions.
			AppSettings config = AppSettings.Default;

			// Every range gets the same third argument of 100. Each coverage minimum is nudged by
			// 0.01 only when it equals the RSSI minimum from AccessPointParameters:
			// Convert.ToInt32 turns the comparison into 1 or 0, so a configured minimum equal to
			// that bound becomes bound + 0.01 and any other value passes through unchanged.
			// Triangulation and isolines stay off outside Root.Default.IsDev whatever the settings
			// say, and the enum properties throw here if the settings hold an undefined value.
			return new HeatmapOptions
			{
				Rssi = new RangeVisualizationParameters(config.HeatmapRssiMin, config.HeatmapRssiMax, 100),
				Noise = new RangeVisualizationParameters(config.HeatmapNoiseMin, config.HeatmapNoiseMax, 100),
				Snr = new RangeVisualizationParameters(config.HeatmapSnrMin, config.HeatmapSnrMax, 100),
				Sir = new RangeVisualizationParameters(config.HeatmapSirMin, config.HeatmapSirMax, 100),
				SecondaryRssi =
					new RangeVisualizationParameters(
						config.HeatmapSecondaryRssiMin, config.HeatmapSecondaryRssiMax, 100),

				AccessPointQuantity =
					new CoverageVisualizationParameters(
						config.HeatmapAccessPointQuantityMin + 0.01*
						Convert.ToInt32(config.HeatmapAccessPointQuantityMin == AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi))),

				Band =
					new CoverageVisualizationParameters(
						config.HeatmapBandMin + 0.01*
						Convert.ToInt32(config.HeatmapBandMin == AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi))),

				Phy =
					new CoverageVisualizationParameters(
						config.HeatmapPhyMin + 0.01*
						Convert.ToInt32(config.HeatmapPhyMin == AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi))),

				Download =
					new RangeVisualizationParameters(config.HeatmapDownloadMin, config.HeatmapDownloadMax, 100),

				Upload =
					new RangeVisualizationParameters(config.HeatmapUploadMin, config.HeatmapUploadMax, 100),

				Transmit =
					new RangeVisualizationParameters(config.HeatmapTransmitMin, config.HeatmapTransmitMax, 100),

				IperfTcpDownload =
					new RangeVisualizationParameters(
						config.HeatmapIperfTcpDownloadMin, config.HeatmapIperfTcpDownloadMax, 100),

				IperfTcpUpload =
					new RangeVisualizationParameters(
						config.HeatmapIperfTcpUploadMin, config.HeatmapIperfTcpUploadMax, 100),

				IperfUdpDownload =
					new RangeVisualizationParameters(
						config.HeatmapIperfUdpDownloadMin, config.HeatmapIperfUdpDownloadMax, 100),

				IperfUdpUpload =
					new RangeVisualizationParameters(
						config.HeatmapIperfUdpUploadMin, config.HeatmapIperfUdpUploadMax, 100),

				IperfUdpJitter =
					new RangeVisualizationParameters(
						config.HeatmapIperfUdpJitterMin, config.HeatmapIperfUdpJitterMax, 100),

				LowSnr =
					new TroubleshootingVisualizationParameters(
						config.HeatmapLowSnrAcceptable, config.HeatmapLowSnrCritical),

				LowRssi =
					new TroubleshootingVisualizationParameters(
						config.HeatmapLowRssiAcceptable, config.HeatmapLowRssiCritical),

				HighNoise =
					new TroubleshootingVisualizationParameters(
						config.HeatmapHighNoiseAcceptable, config.HeatmapHighNoiseCritical),

				LowSir =
					new TroubleshootingVisualizationParameters(
						config.HeatmapLowSirAcceptable, config.HeatmapLowSirCritical),

				LowSecondaryRssi =
					new TroubleshootingVisualizationParameters(
						config.HeatmapLowSecondaryRssiAcceptable, config.HeatmapLowSecondaryRssiCritical),

				LowDownload =
					new TroubleshootingVisualizationParameters(
						config.HeatmapLowDownloadAcceptable, config.HeatmapLowDownloadCritical),

				LowUpload =
					new TroubleshootingVisualizationParameters(
						config.HeatmapLowUploadAcceptable, config.HeatmapLowUploadCritical),

				AccessPointDetectionProximity = config.AccessPointDetectionProximity,

				IsMapVisible = config.IsMapVisible,
				IsInterpolatedRegionVisible = config.IsInterpolatedRegionVisible,
				IsUnmeasuredRegionVisible = config.IsUnmeasuredRegionVisible,
				IsDataRouteVisible = config.IsPathVisible,
				DataPointMarkerTypeCurrent = config.SurveyDataPointMarkerTypeCurrent,
				AccessPointMarkerTypeCurrent = config.AccessPointMarkerTypeCurrent,
				IsAccessPointNameVisible = config.IsAccessPointMarkerTitleVisible,
				IsTrimmed = config.IsExportingOnlyMeasuredRegionRequested,
				IsTriangulationVisible = Root.Default.IsDev && config.IsTriangulationVisible,
				IsIsolinesVisible = Root.Default.IsDev && config.IsIsolinesVisible,
				HeatmapGradientTypeCurrent = config.HeatmapGradientTypeCurrent,
			};
		}


		/// <summary>
		/// Builds the heatmap layer element for one visualization type from the snapshot's surfaces
		/// for the given access points, then adds the cutting outline and the measured-region
		/// graying. Returns null when no layer set is produced; progress is forwarded to the
		/// Visualizations layer builders.
		/// </summary>
		public static MapViewVisualizationElement
			GetVisualizationElement(Snapshot snapshot, List<AccessPointDescription> descriptions,
									VisualizationType type, HeatmapOptions options, Progress progress = null)
		{
			#region validation

			if (snapshot == null)
			{
				throw new ParameterException(nameof(snapshot), snapshot);
			}
			if (descriptions == null || descriptions.Any(o => o == null))
			{
				throw new ParameterException(nameof(descriptions), descriptions);
			}
			if (!Enum.IsDefined(typeof(VisualizationType), type))
			{
				throw new ParameterException(nameof(type), type);
			}

			#endregion

			// The mapped parameter decides which stored measurements the surfaces are built from.
			AccessPointParameterType parameter = VisualizationTypeHelpers.GetParameterType(type);
			List<Surface> surfaces = null;
			Dictionary<BandType, List<Surface>> bandSurfaces = null;
			Dictionary<PhyType, List<Surface>> phySurfaces = null;
			// Layer sets are sized in map image pixels, the same space as the region geometry and
			// scaled cutting points used below.
			Size mapSize = new Size(
				snapshot.Parent.Map.Image.PixelWidth,
				snapshot.Parent.Map.Image.PixelHeight);

			// Band and Phy need surfaces grouped by band or PHY type for per-group colouring;
			// every other accepted type uses one flat list. A type defined in the enum but not
			// listed here throws rather than rendering.
			switch (type)
			{
				case VisualizationType.Rssi:
				case VisualizationType.Noise:
				case VisualizationType.Snr:
				case VisualizationType.Sir:
				case VisualizationType.SecondaryRssi:
				case VisualizationType.AccessPointQuantity:
				case VisualizationType.Band:
				case VisualizationType.Phy:
				case VisualizationType.Download:
				case VisualizationType.Upload:
				case VisualizationType.Transmit:
				case VisualizationType.IperfTcpDownload:
				case VisualizationType.IperfTcpUpload:
				case VisualizationType.IperfUdpDownload:
				case VisualizationType.IperfUdpUpload:
				case VisualizationType.IperfUdpJitter:
				case VisualizationType.LowSnr:
				case VisualizationType.LowRssi:
				case VisualizationType.HighNoise:
				case VisualizationType.LowSir:
				case VisualizationType.LowSecondaryRssi:
				case VisualizationType.LowDownload:
				case VisualizationType.LowUpload:
					if (type == VisualizationType.Band)
					{
						bandSurfaces = snapshot.GetSurfacesForBandType(descriptions, parameter);
					}
					else if (type == VisualizationType.Phy)
					{
						phySurfaces = snapshot.GetSurfacesForPhyType(descriptions, parameter);
					}
					else
					{
						surfaces = snapshot.GetSurfacesFor(descriptions, parameter);
					}
					break;

				default:
					throw new ParameterException(nameof(type), type);
			}

			// For each accepted type exactly one of the three parameter variables below is set and
			// the other two stay null; the layer-set switch reads only the one that matches.
			RangeVisualizationParameters rangeVisualizationParameters;
			switch (type)
			{
				case VisualizationType.Rssi: rangeVisualizationParameters = options.Rssi; break;
				case VisualizationType.Noise: rangeVisualizationParameters = options.Noise; break;
				case VisualizationType.Snr: rangeVisualizationParameters = options.Snr; break;
				case VisualizationType.Sir: rangeVisualizationParameters = options.Sir; break;
				case VisualizationType.SecondaryRssi: rangeVisualizationParameters = options.SecondaryRssi; break;
				case VisualizationType.Download: rangeVisualizationParameters = options.Download; break;
				case VisualizationType.Upload: rangeVisualizationParameters = options.Upload; break;
				case VisualizationType.Transmit: rangeVisualizationParameters = options.Transmit; break;
				case VisualizationType.IperfTcpDownload: rangeVisualizationParameters = options.IperfTcpDownload; break;
				case VisualizationType.IperfTcpUpload: rangeVisualizationParameters = options.IperfTcpUpload; break;
				case VisualizationType.IperfUdpDownload: rangeVisualizationParameters = options.IperfUdpDownload; break;
				case VisualizationType.IperfUdpUpload: rangeVisualizationParameters = options.IperfUdpUpload; break;
				case VisualizationType.IperfUdpJitter: rangeVisualizationParameters = options.IperfUdpJitter; break;
				default: rangeVisualizationParameters = null; break;
			}

			// Coverage parameters apply only to the three coverage types; AccessPointQuantity
			// pairs them with the flat surface list, Band and Phy with the grouped dictionaries.
			CoverageVisualizationParameters coverageVisualizationParameters;
			switch (type)
			{
				case VisualizationType.AccessPointQuantity: coverageVisualizationParameters = options.AccessPointQuantity; break;
				case VisualizationType.Band: coverageVisualizationParameters = options.Band; break;
				case VisualizationType.Phy: coverageVisualizationParameters = options.Phy; break;
				default: coverageVisualizationParameters = null; break;
			}

			// Threshold pairs for the seven troubleshooting types; every other type leaves this
			// null.
			TroubleshootingVisualizationParameters troubleshootingVisualizationParameters;
			switch (type)
			{
				case VisualizationType.LowSnr: troubleshootingVisualizationParameters = options.LowSnr; break;
				case VisualizationType.LowRssi: troubleshootingVisualizationParameters = options.LowRssi; break;
				case VisualizationType.HighNoise: troubleshootingVisualizationParameters = options.HighNoise; break;
				case VisualizationType.LowSir: troubleshootingVisualizationParameters = options.LowSir; break;
				case VisualizationType.LowSecondaryRssi: troubleshootingVisualizationParameters = options.LowSecondaryRssi; break;
				case VisualizationType.LowDownload: troubleshootingVisualizationParameters = options.LowDownload; break;
				case VisualizationType.LowUpload: troubleshootingVisualizationParameters = options.LowUpload; break;
				default: troubleshootingVisualizationParameters = null; break;
			}

			// Cases differ only in their arguments: Noise and IperfUdpJitter pass true to the
			// gradient colour picker where the other range types pass false, SecondaryRssi and
			// LowSecondaryRssi use DeepnessType.Deep instead of Shallow, and HighNoise passes true
			// as the last troubleshooting argument where the other troubleshooting types pass
			// false.
			LayerSet layerSet;
			switch (type)
			{
				case VisualizationType.Rssi:
				case VisualizationType.Snr:
				case VisualizationType.Sir:
				case VisualizationType.Download:
				case VisualizationType.Upload:
				case VisualizationType.Transmit:
				case VisualizationType.IperfTcpDownload:
				case VisualizationType.IperfTcpUpload:
				case VisualizationType.IperfUdpDownload:
				case VisualizationType.IperfUdpUpload:
					layerSet = Visualizations.GetRangeVisualizationLayerSet(
						rangeVisualizationParameters,
						BasePainter.GetHeatmapGradientColorPicker(options.HeatmapGradientTypeCurrent, false),
						surfaces, DeepnessType.Shallow, mapSize, progress);
					break;
				case VisualizationType.SecondaryRssi:
					layerSet = Visualizations.GetRangeVisualizationLayerSet(
						rangeVisualizationParameters,
						BasePainter.GetHeatmapGradientColorPicker(options.HeatmapGradientTypeCurrent, false),
						surfaces, DeepnessType.Deep, mapSize, progress);
					break;

				case VisualizationType.Noise:
				case VisualizationType.IperfUdpJitter:
					layerSet = Visualizations.GetRangeVisualizationLayerSet(
						rangeVisualizationParameters,
						BasePainter.GetHeatmapGradientColorPicker(options.HeatmapGradientTypeCurrent, true),
						surfaces, DeepnessType.Shallow, mapSize, progress);
					break;

				// Uses the flat surface list filled by the first switch, unlike Band and Phy,
				// which read the grouped dictionaries.
				case VisualizationType.AccessPointQuantity:
					layerSet = Visualizations.GetAccessPointCoverageVisualizationLayerSet(
						coverageVisualizationParameters,
						BasePainter.GetAccessPointQuantityColorPicker(),
						surfaces, mapSize, progress);
					break;

				case VisualizationType.Band:
					layerSet = Visualizations.GetCoverageVisualizationLayerSet(
						coverageVisualizationParameters, BasePainter.GetBandColorPicker(),
						BasePainter.GetBandColorIndexer(), bandSurfaces, mapSize, progress);
					break;

				case VisualizationType.Phy:
					layerSet = Visualizations.GetCoverageVisualizationLayerSet(
						coverageVisualizationParameters, BasePainter.GetPhyColorPicker(),
						BasePainter.GetPhyColorIndexer(), phySurfaces, mapSize, progress);
					break;

				case VisualizationType.LowSnr:
				case VisualizationType.LowRssi:
				case VisualizationType.LowSir:
				case VisualizationType.LowDownload:
				case VisualizationType.LowUpload:
					layerSet = Visualizations.GetTroubleshootingVisualizationLayerSet(
						troubleshootingVisualizationParameters,
						BasePainter.GetTroubleshootingColorPicker(),
						surfaces, DeepnessType.Shallow, mapSize, progress, false);
					break;

				case VisualizationType.LowSecondaryRssi:
					layerSet = Visualizations.GetTroubleshootingVisualizationLayerSet(
						troubleshootingVisualizationParameters,
						BasePainter.GetTroubleshootingColorPicker(),
						surfaces, DeepnessType.Deep, mapSize, progress, false);
					break;

				case VisualizationType.HighNoise:
					layerSet = Visualizations.GetTroubleshootingVisualizationLayerSet(
						troubleshootingVisualizationParameters,
						BasePainter.GetTroubleshootingColorPicker(),
						surfaces, DeepnessType.Shallow, mapSize, progress, true);
					break;

				default:
					throw new ParameterException(nameof(type), type);
			}

			// A null layer set is passed on as a null element so the caller's map view simply
			// shows no heatmap.
			if (layerSet != null)
			{
				MapViewVisualizationElement element = new MapViewVisualizationElement(layerSet);
				// Cutting points are stored in map units and scaled here into image pixels; for
				// example a point (10, 20) with MapScale 2.5 becomes (25, 50).
				element.CuttingPoints = snapshot.Parent.Cutting.Points
					.Select(o => new Point(o.X*snapshot.Parent.MapScale, o.Y*snapshot.Parent.MapScale))
					.ToList().AsReadOnly();
				// The grayed area is the complement of the measured region, so whether the
				// interpolated envelope counts as measured follows IsInterpolatedRegionVisible.
				element.GrayingOutRegion = GetMeasuredRegionGeometry(snapshot, options.IsInterpolatedRegionVisible);
				element.IsGrayingOutEnabled = options.IsUnmeasuredRegionVisible;
				element.IsIsolineBordersVisible = options.IsIsolinesVisible;
				return element;
			}

			return null;
		}


		/// <summary>
		/// Builds a debug overlay of the surface triangulation, returning null when there are no
		/// descriptions or triangulation is off. Only the first description's surface is drawn, so
		/// list order from GetAccessPointDescriptionsForVisualization decides which access point is
		/// shown.
		/// </summary>
		public static MapViewTriangulationElement
			GetTriangulationElement(Snapshot snapshot, List<AccessPointDescription> descriptions, VisualizationType type,
									HeatmapOptions options)
		{
			#region validation

			if (snapshot == null)
			{
				throw new ParameterException(nameof(snapshot), snapshot);
			}
			if (descriptions == null || descriptions.Any(o => o == null))
			{
				throw new ParameterException(nameof(descriptions), descriptions);
			}
			if (!Enum.IsDefined(typeof(VisualizationType), type))
			{
				throw new ParameterException(nameof(type), type);
			}

			#endregion

			// create visualization

			if (descriptions.Count!=0 && options.IsTriangulationVisible)
			{
                // Fetches a single surface for the first BSSID rather than the grouped lists used
                // by GetVisualizationElement.
                Surface surface = snapshot.GetSurfaceFor(descriptions[0].Bssid, VisualizationTypeHelpers.GetParameterType(type));

			    // Each triangulation point becomes a dot carrying the weight the surface holds for
			    // that point.
			    IEnumerable<MapViewTriangulationElement.Dot> dots =
			        surface.Triangulation.Points.Select(o => new MapViewTriangulationElement.Dot(o, surface.Weights[o]));

			    // Each segment becomes an edge between its two end points.
			    IEnumerable<MapViewTriangulationElement.Edge> edges =
					surface.Triangulation.Segments.Select(o => new MapViewTriangulationElement.Edge(o.Begin, o.End));

				return new MapViewTriangulationElement(dots, edges) { UseDetailedDots = true };
			}

			return null;
		}


		/// <summary>
		/// Shows the measured region as a filled overlay in a fixed translucent colour, alpha 50
		/// out of 255.
		/// </summary>
		public static MapViewRegionElement
			GetMeasuredRegionElement(Snapshot snapshot, HeatmapOptions options)
		{
			#region validation

			if (snapshot == null)
			{
				throw new ParameterException(nameof(snapshot), snapshot);
			}

			#endregion

			return new MapViewRegionElement(GetMeasuredRegionGeometry(snapshot, options.IsInterpolatedRegionVisible), Color.FromArgb(50, 0, 120, 215)) { IsVisible = true };
		}


		/// <summary>
		/// Builds access point markers for the given descriptions, or null when the marker type is
		/// None.
		/// </summary>
		public static MapViewMarkersElement<AccessPointDescription>
			GetMapViewMarkersElement(Snapshot snapshot, List<AccessPointDescription> descriptions, HeatmapOptions options)
		{
			#region validation

			if (descriptions == null || descriptions.Any(o => o == null))
			{
				throw new ParameterException(nameof(descriptions), descriptions);
			}

			#endregion

			// create visualization

			if (options.AccessPointMarkerTypeCurrent!=AccessPointMarkerType.None)
			{
				List<MapViewMarkersElement<AccessPointDescription>.MarkerElement>
					markers =
						new List<MapViewMarkersElement<AccessPointDescription>.MarkerElement>();
				foreach (AccessPointDescription ap in descriptions)
				{
					double radius;
					// Points without a stored RSSI maximum are skipped. For example, with
					// proximity -80 an access point whose maximum is -65 gets a marker, while one
					// whose maximum is -85 does not.
					if (ap.MaxValues.TryGetValue(AccessPointParameterType.Rssi, out radius) && options.AccessPointDetectionProximity <= radius)
					{
						Point position = new Point(ap.Position.X, ap.Position.Y);
						// Each marker carries two icons for its band, requested with false and
						// then true as the last argument.
						MapViewMarkersElement<AccessPointDescription>.IconSet iconSet =
							new MapViewMarkersElement<AccessPointDescription>.IconSet(
								BasePainter.GetAccessPointMarkerIcon(options.AccessPointMarkerTypeCurrent, ap.Channel.Band, false),
								BasePainter.GetAccessPointMarkerIcon(options.AccessPointMarkerTypeCurrent, ap.Channel.Band, true));
						// Title precedence: the project's alias for the BSSID, then the BSSID text
						// for hidden networks, otherwise the SSID.
						string title = snapshot.Parent.Parent.AliasStorageDefault.Get(ap.Bssid) ?? (ap.IsHidden ? ap.Bssid.ToString() : ap.Ssid);
						markers.Add(new MapViewMarkersElement<AccessPointDescription>.MarkerElement(ap, position, iconSet, title));
					}
				}
				// Group icons come from the marker type alone, not from a band, so they are shared
				// by every marker.
				MapViewMarkersElement<AccessPointDescription>.IconSet commonIconSet =
					new MapViewMarkersElement<AccessPointDescription>.IconSet(
								BasePainter.GetAccessPointGroupMarkerIcon(options.AccessPointMarkerTypeCurrent, false),
								BasePainter.GetAccessPointGroupMarkerIcon(options.AccessPointMarkerTypeCurrent, true));
				return new MapViewMarkersElement<AccessPointDescription>(markers, commonIconSet) { IsLabelsVisible = options.IsAccessPointNameVisible };
			}

			return null;
		}


		/// <summary>
		/// Builds the survey path overlay. Data points are grouped into one list per route number
		/// in snapshot order, and each point is labelled with the largest value for the type across
		/// the given BSSIDs, or the NoValue text when none of them has a value there.
		/// </summary>
		public static MapViewDataRouteElement
			GetMapViewDataRouteElement(Snapshot snapshot, List<AccessPointDescription> descriptions, VisualizationType type,
									HeatmapOptions options)
		{
			#region validation

			if (descriptions == null || descriptions.Any(o => o == null))
			{
				throw new ParameterException(nameof(descriptions), descriptions);
			}

			#endregion

			// construct route

			Dictionary<int, List<ValueTuple<System.Windows.Point, string>>>
				route =
					new Dictionary<int, List<ValueTuple<System.Windows.Point, string>>>();
			AccessPointParameterType
				parameter = VisualizationTypeHelpers.GetParameterType(type);
			foreach (DataPoint dataPoint in snapshot.DataPoints)
			{
				List<ValueTuple<System.Windows.Point, string>>
					points;
				// The first data point seen for a route number creates that route's list; later
				// points append to it, so order within a route follows snapshot.DataPoints.
				if (!route.TryGetValue(dataPoint.Route, out points))
				{
					points = new List<ValueTuple<System.Windows.Point, string>>();
					route.Add(dataPoint.Route, points);
				}
				System.Windows.Point
					position = new System.Windows.Point(dataPoint.Position.X, dataPoint.Position.Y);
				// Weights are looked up by the exact data point position, then reduced across the
				// selected BSSIDs by GetMaxOrDefault.
				double? maxValue = BasePainter.GetMaxOrDefault(snapshot.Weights[dataPoint.Position], descriptions.Select(o => o.Bssid), type);
				string
					valueString =
						maxValue.HasValue
							? AccessPointParameters.GetFormattedParameterValue(parameter, maxValue.Value, false)
							: Resources.Strings.Doc.NoValue;
				// Positions stay in map units here; the element receives MapScale below for
				// conversion.
				points.Add(new ValueTuple<System.Windows.Point, string>(position, valueString));
			}

			// construct element

			return new MapViewDataRouteElement(
				new List<List<ValueTuple<System.Windows.Point, string>>>(route.Values),
				snapshot.Parent.MapScale)
			{
				IsPathVisible = options.IsDataRouteVisible,
				MarkerTypeCurrent = options.DataPointMarkerTypeCurrent
			};
		}


		/// <summary>
		/// Returns the checked access points that have data for the type, sorted for display.
		/// </summary>
		public static List<AccessPointDescription>
			GetAccessPointDescriptionsForVisualization(Snapshot snapshot, VisualizationType type)
		{
			#region validation

			if (snapshot == null)
			{
				throw new ParameterException(nameof(snapshot), snapshot);
			}
			if (!Enum.IsDefined(typeof(VisualizationType), type))
			{
				throw new ParameterException(nameof(type), type);
			}

			#endregion

			List<AccessPointDescription> result = new List<AccessPointDescription>();
			foreach (KeyValuePair<Mac, AccessPointDescription> pair in snapshot.AccessPointDescriptions)
			{
				// An access point must be both checked in the snapshot and pass the same
				// availability test used for the whole snapshot.
				if (snapshot.CheckedBssids.Contains(pair.Key) &&
					IsVisualizationAvailableForAccessPointDescription(snapshot, pair.Key, type))
				{
					result.Add(pair.Value);
				}
			}
			// Orders by SSID under current-culture rules, then by BSSID text; for example two
			// entries with the same SSID are ordered by their BSSID strings. StringComparer sorts
			// a null SSID before any text.
			result.Sort(((o, t) =>
						{
							int score = StringComparer.CurrentCulture.Compare(o.Ssid, t.Ssid);
							if (score == 0)
							{
								score = StringComparer.CurrentCulture.Compare((string)o.Bssid, (string)t.Bssid);
							}
							return score;
						}));
			return result;
		}


		/// <summary>
		/// True when at least one access point in the snapshot, checked or not, has data for the
		/// type; an empty snapshot gives false.
		/// </summary>
		public static bool
			IsVisualizationAvailableForAccessPointDescriptions(Snapshot snapshot, VisualizationType type)
		{
			#region validation

			if (snapshot == null)
			{
				throw new ParameterException(nameof(snapshot), snapshot);
			}

			#endregion

			return snapshot.AccessPointDescriptions.Keys.Any(o => IsVisualizationAvailableForAccessPointDescription(snapshot, o, type));
		}


		/// <summary>
		/// An unknown BSSID gives false. The measurement types need values for their mapped
		/// parameter; Band needs a known band and Phy a non-empty PHY set, and both also need RSSI
		/// values; any other type gives false.
		/// </summary>
		public static bool
			IsVisualizationAvailableForAccessPointDescription(Snapshot snapshot, Mac bssid, VisualizationType type)
		{
			AccessPointDescription description;
			return snapshot.AccessPointDescriptions.TryGetValue(bssid, out description) &&
					(
						(type == VisualizationType.Rssi ||
						 type == VisualizationType.Noise ||
						 type == VisualizationType.Snr ||
						 type == VisualizationType.Sir ||
						 type == VisualizationType.SecondaryRssi ||
						 type == VisualizationType.AccessPointQuantity ||
						 type == VisualizationType.Download ||
						 type == VisualizationType.Upload ||
						 type == VisualizationType.Transmit ||
						 type == VisualizationType.IperfTcpDownload ||
						 type == VisualizationType.IperfTcpUpload ||
						 type == VisualizationType.IperfUdpDownload ||
						 type == VisualizationType.IperfUdpUpload ||
						 type == VisualizationType.IperfUdpJitter ||
						 type == VisualizationType.LowSnr ||
						 type == VisualizationType.LowRssi ||
						 type == VisualizationType.HighNoise ||
						 type == VisualizationType.LowSir ||
						 type == VisualizationType.LowSecondaryRssi ||
						 type == VisualizationType.LowDownload ||
						 type == VisualizationType.LowUpload)
							? snapshot.HasValuesFor(description.Bssid, VisualizationTypeHelpers.GetParameterType(type))

							: (type == VisualizationType.Band)
								? description.Channel.Band != BandType.None && snapshot.HasValuesFor(description.Bssid, AccessPointParameterType.Rssi)

								: (type == VisualizationType.Phy)
									? description.PhyTypes != PhyType.None && snapshot.HasValuesFor(description.Bssid, AccessPointParameterType.Rssi)

									: false
					);
		}


		/// <summary>
		///     Returns an optimal rectangle that fully encloses a measured area.
		/// </summary>
		public static Rect?
			GetMeasuredRect(Snapshot snapshot)
		{
			#region validation

			if (snapshot == null)
			{
				throw new ParameterException(nameof(snapshot), snapshot);
			}

			#endregion

			// calculate

			ReadOnlyCollection<Core.Heatmaps.Point> points = snapshot.ConvexEnvelopePoints;
			// With an empty convex envelope there is nothing to enclose, so the method returns
			// null and GetVisualizationImage renders without trimming.
			if (points.Count > 0)
			{
				// Pads the bounds by the data-point radius in image pixels so edge discs are not
				// cut off. Example: envelope points (100, 50) and (300, 200) with radius 10 and
				// MapScale 2 give padding 20 and Rect(80, 30, 240, 190).
				double dataPointRadius = snapshot.Parent.DataPointRadius*snapshot.Parent.MapScale;

				// Min starts at MaxValue and max at MinValue, so the first point sets all four
				// bounds.
				double
					xMin = double.MaxValue,
					yMin = double.MaxValue,
					xMax = double.MinValue,
					yMax = double.MinValue;

				foreach (Core.Heatmaps.Point point in points)
				{
					xMin = Math.Min(xMin, point.X - dataPointRadius);
					yMin = Math.Min(yMin, point.Y - dataPointRadius);
					xMax = Math.Max(xMax, point.X + dataPointRadius);
					yMax = Math.Max(yMax, point.Y + dataPointRadius);
				}

				return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
			}

			return null;
		}


		/// <summary>
		///     Returns a geometry of measured area of the map.
		/// </summary>
		/// <param name="snapshot">Snapshot of the survey.</param>
		/// <param name="isInterpolatedRegionVisible">Is the interpolated region visible.</param>
		public static Geometry GetMeasuredRegionGeometry(Snapshot snapshot, bool isInterpolatedRegionVisible)
		{
			#region validation

			if (snapshot == null)
			{
				throw new ParameterException(nameof(snapshot), snapshot);
			}

			#endregion

			// construct the geometry

			PathGeometry result = Geometry.Combine(GetMapGeometry(snapshot),
				GetUnlimitedMeasuredRegionGeometry(snapshot, isInterpolatedRegionVisible), GeometryCombineMode.Intersect,
				Transform.Identity);
			// The intersection clips envelope and discs that extend past the image edges to the
			// map rectangle; freezing makes the geometry read-only so it can be shared, including
			// across threads.
			result.Freeze();
			return result;
		}


		/// <summary>
		///     Returns a geometry of unmeasured area of the map.
		/// </summary>
		/// <param name="snapshot">Snapshot of the survey.</param>
		/// <param name="isInterpolatedRegionVisible">Is the interpolated region visible.</param>
		private static Geometry GetUnmeasuredRegionGeometry(Snapshot snapshot, bool isInterpolatedRegionVisible)
		{
			// Map rectangle minus the measured area, the counterpart of GetMeasuredRegionGeometry
			// built from the same two geometries.
			PathGeometry result = Geometry.Combine(GetMapGeometry(snapshot),
				GetUnlimitedMeasuredRegionGeometry(snapshot, isInterpolatedRegionVisible),
				GeometryCombineMode.Exclude, Transform.Identity);
			result.Freeze();
			return result;
		}


		/// <summary>
		///     Returns the geometry of the map.
		/// </summary>
		private static Geometry GetMapGeometry(Snapshot snapshot)
		{
			// A rectangle from the origin with the map image's pixel size, the bounds that every
			// region is clipped against.
			RectangleGeometry result =
				new RectangleGeometry(
					new Rect(new Size(snapshot.Parent.Map.Image.PixelWidth, snapshot.Parent.Map.Image.PixelHeight)));
			result.Freeze();
			return result;
		}


		/// <summary>
		///     Returns the geometry of the measured area without checking the visibility of the interpolated area.
		/// </summary>
		/// <param name="snapshot">Snapshot of the survey.</param>
		/// <param name="isInterpolatedRegionVisible">Is the interpolated region visible.</param>
		private static Geometry
			GetUnlimitedMeasuredRegionGeometry(Snapshot snapshot, bool isInterpolatedRegionVisible)
		{
			Geometry result;

			// create interpolated region geometry

			if (isInterpolatedRegionVisible)
			{
				// The convex envelope becomes one closed polygon filled with the even-odd rule.
				result =
					Drawings.CreatePathGeometry(
						snapshot.ConvexEnvelopePoints.Select(o => (System.Windows.Point) o), true, FillRule.EvenOdd);
			}
			else
			{
				// With the interpolated region hidden, only the data-point discs below make up the
				// measured area.
				result = Geometry.Empty;
			}

			// create interpolated marks geometry

			if (snapshot.DataPoints.Count != 0)
			{
				// Each data point adds a disc of the scaled radius, unioned one at a time, so the
				// cost grows with the number of points.
				double dataPointRadius = snapshot.Parent.DataPointRadius*snapshot.Parent.MapScale;
				foreach (DataPoint dataPoint in snapshot.DataPoints)
				{
					Geometry mark = new EllipseGeometry(dataPoint.Position, dataPointRadius, dataPointRadius);
					result = Geometry.Combine(result, mark, GeometryCombineMode.Union, Transform.Identity);
				}
			}

			// Frozen like the other geometries so both combine calls above can reuse it.
			result.Freeze();
			return result;
		}


		/// <summary>
		///     Draws an image of a heatmap visualization with a legend and an overlay.
		/// </summary>
		/// <param name="snapshot">Snapshot of the survey.</param>
		/// <param name="descriptions">Descriptions of access points.</param>
		/// <param name="type">Visualization type.</param>
		/// <param name="options">Heatmap render options.</param>
		/// <param name="fit">Size to fit the result image into.</param>
		/// <exception cref="ParameterException">Thrown when a parameter is invalid.</exception>
		/// <exception cref="RuntimeException">Thrown when an unknown exception occured.</exception>
		public static BitmapSource
			GetVisualizationWithLegendImage(Snapshot snapshot, List<AccessPointDescription> descriptions,
											VisualizationType type, HeatmapOptions options, Size? fit = null)
		{
			#region validation

			if (snapshot == null)
			{
				throw new ParameterException(nameof(snapshot), snapshot);
			}
			if (descriptions == null || descriptions.Any(o => o == null))
			{
				throw new ParameterException(nameof(descriptions), descriptions);
			}
			if (!Enum.IsDefined(typeof(VisualizationType), type))
			{
				throw new ParameterException(nameof(type), type);
			}
			if (options == null)
			{
				throw new ParameterException(nameof(options), options);
			}

			#endregion

			// Any failure, including the RuntimeException already thrown by GetVisualizationImage,
			// is wrapped again in RuntimeException.
			try
			{
				BitmapSource image = GetVisualizationImage(snapshot, descriptions, type, options, fit);
				return BasePainter.DrawLegendImageForHeatmap(image, type);
			}
			catch (Exception e)
			{
				throw new RuntimeException(e);
			}
		}


		/// <summary>
		///     Draws an image of a heatmap visualization with an overlay.
		/// </summary>
		/// <param name="snapshot">Snapshot of the survey.</param>
		/// <param name="descriptions">Descriptions of access points.</param>
		/// <param name="type">Visualization type.</param>
		/// <param name="options">Heatmap render options.</param>
		/// <param name="fit">Size to fit the result image into.</param>
		/// <exception cref="ParameterException">Thrown when a parameter is invalid.</exception>
		/// <exception cref="RuntimeException">Thrown when an unknown exception occured.</exception>
		public static BitmapSource
			GetVisualizationImage(Snapshot snapshot, List<AccessPointDescription> descriptions,
									VisualizationType type, HeatmapOptions options, Size? fit = null)
		{
			#region validation

			if (snapshot == null)
			{
				throw new ParameterException(nameof(snapshot), snapshot);
			}
			if (descriptions == null || descriptions.Any(o => o == null))
			{
				throw new ParameterException(nameof(descriptions), descriptions);
			}
			if (!Enum.IsDefined(typeof(VisualizationType), type))
			{
				throw new ParameterException(nameof(type), type);
			}
			if (options == null)
			{
				throw new ParameterException(nameof(options), options);
			}

			#endregion

			try
			{
				// draw the visualization

				MapViewSurveyTool mapView = new MapViewSurveyTool();
				// Surveying is turned off because this map view exists only to render one still
				// image.
				mapView.IsSurveyingEnabled = false;
				// No progress object is passed, so the heatmap is computed without progress
				// reporting.
				mapView.SurveyElement.VisualizationElement = GetVisualizationElement(snapshot, descriptions, type, options);
				mapView.SurveyElement.DataRouteElement = GetMapViewDataRouteElement(snapshot, descriptions, type, options);
				mapView.SurveyElement.MarkersElement = GetMapViewMarkersElement(snapshot, descriptions, options);
				mapView.SurveyElement.ScanMarkerElement = new MapViewScanMarkerElement();
				// The blank white canvas has the map's pixel size at 96 DPI, so elements in map
				// pixel coordinates line up with it the same way as with the real map.
				BitmapSource image = options.IsMapVisible
					? snapshot.Parent.Map.Image
					: Core.ImageManagement.CreateImage(
						snapshot.Parent.Map.Image.PixelWidth, snapshot.Parent.Map.Image.PixelHeight,
						System.Windows.Media.Colors.White, 96, 96);
				// GetMeasuredRect may itself return null, in which case nothing is cropped.
				Rect? trimRect = options.IsTrimmed ? GetMeasuredRect(snapshot) : null;
				Rect? fitRect;
				if (fit != null)
				{
					// The larger ratio wins so the image fits inside fit while keeping its aspect
					// ratio; for example 2000x1000 into 500x500 gives scale 4 and a 500x250 rect.
					// A fit larger than the image gives a scale below 1 and enlarges it.
					double scale = Math.Max(image.PixelWidth/fit.Value.Width, image.PixelHeight/fit.Value.Height);
					fitRect = new Rect(0, 0, image.PixelWidth/scale, image.PixelHeight/scale);
				}
				else
				{
					fitRect = null;
				}
				// The render applies the trim rectangle and the fit rectangle to the chosen
				// background image.
				return mapView.RenderOnBitmap(image, trimRect, fitRect);
			}
			catch (Exception e)
			{
				throw new RuntimeException(e);
			}
		}

		#endregion
	}
}
