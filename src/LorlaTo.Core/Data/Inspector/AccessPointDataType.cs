/*
 * Names the kinds of value held for each access point: identity and naming, radio settings such as
 * channel, frequency, band and physical types, security, signal-strength readings and statistics,
 * and the time of the last scanned record. Members have no explicit values, so each takes its
 * position, starting from Unknown at zero.
 */
namespace LorlaTo.Core.Data.Inspector
{
    #region Enum AccessPointDataType

    /// <summary>
    /// Data types for instanes of the <see cref="AccessPoint" /> class.
    /// </summary>
    public enum AccessPointDataType
    {
        /// <summary>
        /// Being first and unassigned, Unknown is 0, so a default-initialised value of this type
        /// reads as Unknown.
        /// </summary>
        Unknown,

        /// <summary>
        /// Hardware address.
        /// </summary>
        Bssid,

        /// <summary>
        /// Service set identifier.
        /// </summary>
        Ssid,

        /// <summary>
        /// User given alias for this point.
        /// </summary>
        Alias,

        /// <summary>
        /// Vendor.
        /// </summary>
        Vendor,

        /// <summary>
        /// Type.
        /// </summary>
        Type,

        /// <summary>
        /// Channel.
        /// </summary>
        Channel,

        /// <summary>
        /// Frequency.
        /// </summary>
        Frequency,

        /// <summary>
        /// Channel width.
        /// </summary>
        ChannelWidth,

        /// <summary>
        /// Frequency band.
        /// </summary>
        Band,

        /// <summary>
        /// Physical types.
        /// </summary>
        PhyTypes,

        /// <summary>
        /// Security types.
        /// </summary>
        Security,

        /// <summary>
        /// Last signal strength.
        /// </summary>
        Rssi,

        /// <summary>
        /// Last signal strength in percent.
        /// </summary>
        RssiPercentage,

        /// <summary>
        /// Average signal strength.
        /// </summary>
        RssiAverage,

        /// <summary>
        /// Lowest signal strength.
        /// </summary>
        RssiMin,

        /// <summary>
        /// Highest signal strength.
        /// </summary>
        RssiMax,

        /// <summary>
        /// Time of last scanned record.
        /// </summary>
        Time
    }

    #endregion
}
