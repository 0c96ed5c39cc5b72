namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Inspector access point table headers.
    /// </summary>
    public enum InspectorSortingType
    {
        /// <summary>
        /// Ssid.
        /// </summary>
        Ssid,

        /// <summary>
        /// Bssid.
        /// </summary>
        Bssid,

        /// <summary>
        /// Alias.
        /// </summary>
        Alias,

        /// <summary>
        /// RssiChart.
        /// </summary>
        RssiChart,

        /// <summary>
        /// Channel.
        /// </summary>
        Channel,

        /// <summary>
        /// Frequency.
        /// </summary>
        Frequency,

        /// <summary>
        /// ChannelWidth.
        /// </summary>
        ChannelWidth,

        /// <summary>
        /// Band.
        /// </summary>
        Band,

        /// <summary>
        /// Security.
        /// </summary>
        Security,

        /// <summary>
        /// Vendor.
        /// </summary>
        Vendor,

        /// <summary>
        /// Type.
        /// </summary>
        Type,

        /// <summary>
        /// PhyTypes.
        /// </summary>
        PhyTypes,

        /// <summary>
        /// RssiLevel.
        /// </summary>
        RssiLevel,

        /// <summary>
        /// Rssi.
        /// </summary>
        Rssi,

        /// <summary>
        /// RssiPercentage.
        /// </summary>
        RssiPercentage,

        /// <summary>
        /// RssiAverage.
        /// </summary>
        RssiAverage,

        /// <summary>
        /// RssiMax.
        /// </summary>
        RssiMax,

        /// <summary>
        /// RssiMin.
        /// </summary>
        RssiMin,

        /// <summary>
        /// Time.
        /// </summary>
        Time,
    }
}
