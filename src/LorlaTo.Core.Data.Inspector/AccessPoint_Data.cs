/*
 * Lists the kinds of per-access-point data, with Unknown as zero, and declares the handler
 * signature for access-point change events.
 */
using System;

namespace LorlaTo.Core.Data.Inspector {
	public enum AccessPointDataType {
		Unknown = 0,
		Bssid,
		Ssid,
		Alias,
		Vendor,
		Type,
		Channel,
		Frequency,
		ChannelWidth,
		Band,
		PhyTypes,
		Security,
		Rssi,
		RssiPercentage,
		RssiAverage,
		RssiMin,
		RssiMax,
		Time
	}
	public delegate void AccessPointsChangedEventHandler(object sender, AccessPointsChangedEventArgs args);
}
