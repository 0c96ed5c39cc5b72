namespace LorlaTo.Core.Data.Scan.Raw
{
  /// <summary>
  /// Represents 802.11u HS Release number.
  /// </summary>
  public enum HSRelease
  {
    /// <summary>
    /// Hotspot R1 release.
    /// </summary>
    R1 = 0,

    /// <summary>
    /// Hotspot R2 release.
    /// </summary>
    R2 = 1,

    /// <summary>
    /// Hotspot R3 release.
    /// </summary>
    R3 = 2,

    /// <summary>
    /// HS Release is unknown.
    /// </summary>
    Unknown = 3,
  }
}
