using BaseFramework.Core;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Scan.Raw
{
  #region DOT11 High Throughput PHY
  /// <summary>
  /// High Throughput (HT) Capabilities element.
  /// See IEEE 802.11-2016 9.4.2.56.
  /// </summary>
  public class HtCapabilities
  {
    private readonly bool m_IsPresent;
    private readonly int m_MaxNumberSpatialStreams;

    [UnusedAttribute]
    public bool IsPresent
    {
      get { return m_IsPresent; }
    }

    public int MaxNumberSpatialStreams
    {
      get { return m_MaxNumberSpatialStreams; }
    }

    /// <summary>
    /// Default constructor.
    /// </summary>
    public HtCapabilities()
    {
      m_IsPresent = false;
      m_MaxNumberSpatialStreams = 1;
    }

    /// <summary>
    /// Extended constructor.
    /// </summary>
    /// <exception cref="ParameterException">Invalid API parameter</exception>
    public HtCapabilities(InformationElement element)
      : this()
    {
      if (element == null || element.Id != (int)IndexElementId.HT_CAPABILITIES)
      {
        throw new ParameterException("element", element);
      }

      // HT capabilities element body is 26 bytes
      if (26 <= element.Length)
      {
        m_IsPresent = true;

        // Rx MCS bitmask starts at element[3], one byte per spatial stream
        int nss0 = element[4];
        int nss1 = element[5];
        int nss2 = element[6];

        // The count comes from the highest MCS byte with any bit set; only bytes 4..6 are checked,
        // so an empty map still gives 1.
        m_MaxNumberSpatialStreams = (nss2 > 0
                                      ? 4
                                      : (nss1 > 0 ? 3 : (nss0 > 0 ? 2 : 1)));
      }
    }
  }
  #endregion
}
