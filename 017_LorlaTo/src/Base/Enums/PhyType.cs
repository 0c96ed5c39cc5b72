/*
 * Flag set of 802.11 PHY generations; each bit stands for one standard, so several can combine.
 */
using System;

namespace LorlaTo.Base.Enums
{
    [Flags]
    public enum PhyType
    {
        Unknown = 0,
        A_Ofdm = 1,
        B_HrDsss = 2,
        G_Erp = 4,
        N_Ht = 8,
        Ac_Vht = 16,
        Ax_He = 32,
        Be_Eht = 64
    }
}
