namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Specifies access point sorting method.
    /// </summary>
    public enum PredictiveAccessPointSortType
    {
        /// <summary>
        /// The access points should be sorted by their SSID names.
        /// </summary>
        BySsid,

        /// <summary>
        /// The access points should be sorted by their BSSID.
        /// </summary>
        ByBssid,

        /// <summary>
        /// The access points should be sorted by their vendors.
        /// </summary>
        ByVendor,

        /// <summary>
        /// The access points should be sorted by their first channel frequency.
        /// </summary>
        ByChannel,

        /// <summary>
        /// The access points should be sorted by band.
        /// </summary>
        ByBand,

        /// <summary>
        /// The access points should be sorted by their 802.11 standart type.
        /// </summary>
        ByPhyTypes,

        /// <summary>
        /// The access points should be sorted by their security.
        /// </summary>
        BySecurity
    }
}
