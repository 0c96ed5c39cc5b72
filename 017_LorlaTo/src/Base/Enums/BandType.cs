/*
 * Flag set of radio bands whose values combine, e.g. Band24 | Band5 = 3.
 */
using System;

namespace LorlaTo.Base.Enums
{
    [Flags]
    public enum BandType
    {
        Unknown = 0,
        Band24 = 1,
        Band5 = 2,
        Band6 = 4
    }
}
