/*
 * Lists the PhyType values held in a Network's PhyTypes list; each nonzero value is a distinct
 * power of two.
 */
namespace LorlaTo.Infrastructure.LegacyProjectFormat.Types
{
    /// <summary>
    /// Physical Network Types
    /// </summary>
    public enum PhyType
    {
        Unknown = 0,
        A_Ofdm = 1,
        B_HrDsss = 2,
        G_Erp = 4,
        N_Ht = 8,
        Ac_Vht = 0x10,
        Ofdma_Ieee80211ax = 0x20
    }
}
