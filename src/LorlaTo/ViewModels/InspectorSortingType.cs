/*
 * Enum of inspector sort columns, one per table column, with RssiChart standing for the RSSI graph
 * column.
 */
namespace LorlaTo.ViewModels
{
	public enum InspectorSortingType
	{
		Ssid,

		Bssid,

		Alias,

		RssiChart,

		Channel,

		Frequency,

		ChannelWidth,

		Band,

		Security,

		Vendor,

		Type,

		PhyTypes,

		RssiLevel,

		Rssi,

		RssiPercentage,

		RssiAverage,

		RssiMax,

		RssiMin,

		Time
	}
}
