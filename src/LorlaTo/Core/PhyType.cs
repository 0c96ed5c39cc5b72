namespace LorlaTo.Core
{
    /// <summary>
    /// An enumeration that specifies the physical layer type of a network.
    /// </summary>
    public enum PhyType
    {
        /// <summary>
        /// Each member pairs the PHY modulation name with its IEEE 802.11 amendment; Unknown is the
        /// fallback for anything else.
        /// </summary>
        Ofdm_Ieee80211a,
        HrDsss_Ieee80211b,
        Erp_Ieee80211g,
        Ht_Ieee80211n,
        Vht_Ieee80211ac,
        Ofdma_Ieee80211ax,
        Unknown
    }
}
