/*
 * Platform flags where each platform owns one bit, so values combine and Unknown means none set.
 */
using System;

namespace LorlaTo.Core.Data.Survey
{
    /// <summary>
    /// Describes table platform
    /// </summary>
    [Flags]
    public enum PlatformType : int
    {
        Unknown = 0x00000000,
        Windows = 0x00000001,
        MacOS   = 0x00000002,
        Android = 0x00000004,
        iOS     = 0x00000008
    }
}
