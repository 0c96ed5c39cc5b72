/*
 * Reads an HT operation element into three flags: whether it parsed, whether byte 1 marks a second
 * channel, and whether that channel sits at the lower frequency. The extended constructor throws
 * on bad input; the default constructor leaves every flag false.
 */
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Scan.Raw
{
  #region DOT11 High Throughput Operation
  /// <summary>
  /// HT operation element.
  /// See IEEE 802.11-2016 9.4.2.57.
  /// </summary>
  public class HtOperation
  {
    private const int HT_OPERATION_IE_LEN = 22;
    private readonly bool m_IsPresent;
    private readonly bool m_HasSecondChannel;
    private readonly bool m_IsSecondChannelLowFreq;

    public bool IsPresent
    {
      get { return m_IsPresent; }
    }

    public bool HasSecondChannel
    {
      get { return m_HasSecondChannel; }
    }

    public bool IsSecondChannelLowFreq
    {
      get { return m_IsSecondChannelLowFreq; }
    }

    private const int WIDE_CHANNEL_MASK = 0x1;
    private const int LOW_FREQ_MASK = 0x2;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public HtOperation()
    {
      m_IsPresent = false;
      m_HasSecondChannel = false;
      m_IsSecondChannelLowFreq = false;
    }

    /// <summary>
    /// Extended constructor.
    /// </summary>
    /// <exception cref="ParameterException">Invalid API parameter</exception>
    public HtOperation(InformationElement element)
      : this()
    {
      // Elements shorter than 22 bytes throw instead of giving a partial result, so reading
      // element[1] below never runs short.
      if (element == null || element.Id != (int)IndexElementId.HT_INFORMATION || element.Length < HT_OPERATION_IE_LEN)
      {
        throw new ParameterException("element", element);
      }

      m_IsPresent = true;
      // Example: element[1] = 0x03 sets both flags; 0x01 sets only HasSecondChannel.
      m_HasSecondChannel = ((element[1] & WIDE_CHANNEL_MASK) != 0);
      m_IsSecondChannelLowFreq = ((element[1] & LOW_FREQ_MASK) != 0);
    }
  }
  #endregion
}
