/*
 * Flag set of security modes whose bits combine; for example, Wpa2Personal | Wpa3Personal is 16 |
 * 64 = 80.
 */
using System;

namespace LorlaTo.Base.Enums
{
    [Flags]
    public enum SecurityType
    {
        Unknown = 0,
        Open = 1,
        Wep = 2,
        WpaPersonal = 4,
        WpaEnterprise = 8,
        Wpa2Personal = 16,
        Wpa2Enterprise = 32,
        Wpa3Personal = 64,
        Wpa3Enterprise = 128
    }
}
