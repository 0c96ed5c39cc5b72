using BaseFramework.Core;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Scan.Raw
{
  #region DOT11 Traffic Management
  /// <summary>
  /// BSS Load element: station count, channel utilization and available admission capacity
  /// of the BSS.
  /// See IEEE 802.11-2016 9.4.2.28.
  /// </summary>
  public class BssLoad
  {
    /// <summary>
    /// Invalid BSS Load values.
    /// </summary>
    public const int INVALID = -1;

    /// <summary>
    /// IEEE 802.11-2016 9.4.2.28.
    /// </summary>
    [UnusedAttribute]
    public static readonly int MIN_CHANNEL_UTILIZATION = 0;

    /// <summary>
    /// IEEE 802.11-2016 9.4.2.28.
    /// </summary>
    [UnusedAttribute]
    public static readonly int MAX_CHANNEL_UTILIZATION = 0xff;

    /// <summary>
    /// IEEE 802.11-2016 9.4.2.28.
    /// </summary>
    [UnusedAttribute]
    public static readonly int CHANNEL_UTILIZATION_SCALE = 256;

    private readonly int m_StationCount;
    private readonly int m_ChannelUtilization;
    private readonly int m_Capacity;

    /// <summary>
    /// Gets Station Count.
    /// </summary>
    public int StationCount
    {
      get { return m_StationCount; }
    }

    /// <summary>
    /// Gets Channel Utilization.
    /// </summary>
    public int ChannelUtilization
    {
      get { return m_ChannelUtilization; }
    }

    /// <summary>
    /// Gets Available Admission Capacity.
    /// </summary>
    public int Capacity
    {
      get { return m_Capacity; }
    }

    /// <summary>
    /// Default constructor.
    /// </summary>
    public BssLoad()
    {
      m_StationCount = INVALID;
      m_ChannelUtilization = INVALID;
      m_Capacity = INVALID;
    }

    /// <summary>
    /// Extended constructor.
    /// </summary>
    /// <exception cref="ParameterException">Invalid API parameter</exception>
    public BssLoad(InformationElement element)
      : this()
    {
      // The body must be exactly 5 bytes (2 for station count, 1 for utilization, 2 for capacity);
      // any other length is rejected instead of being read partly.
      if (element == null || element.Id != (int)IndexElementId.BSS_LOAD || element.Length != 5)
      {
        throw new ParameterException("element", element);
      }

      // Both 16-bit fields are little-endian, low byte first: bytes 0x03, 0x01 give a station
      // count of 0x0103 = 259.
      m_StationCount = (element[1] << 8) + element[0];
      // This is the raw 0..255 value, not a percentage; 255 means the channel is fully busy.
      m_ChannelUtilization = element[2];
      m_Capacity = (element[4] << 8) + element[3];
    }
  }
  #endregion

  #region DOT11 MultiDomain Operation
  /// <summary>
  /// Country information element.
  /// </summary>
  public class Country
  {
    private readonly bool m_IsValid;
    private readonly string m_CountryCode;

    /// <summary>
    /// Gets IsValid.
    /// </summary>
    public bool IsValid
    {
      get { return m_IsValid; }
    }

    /// <summary>
    /// Gets CountryCode.
    /// </summary>
    public string CountryCode
    {
      get { return m_CountryCode; }
    }

    /// <summary>
    /// Default constructor.
    /// </summary>
    public Country()
    {
      m_IsValid = false;
      m_CountryCode = "00";
    }

    /// <summary>
    /// Extended constructor.
    /// </summary>
    /// <exception cref="ParameterException">Invalid API parameter</exception>
    public Country(InformationElement element)
      : this()
    {
      if (element == null || element.Id != (int)IndexElementId.COUNTRY)
      {
        throw new ParameterException("element", element);
      }

      // Shorter bodies leave the object invalid with the "00" code from the default constructor
      // and throw nothing.
      if (3 <= element.Length)
      {
        char char0 = (char)element[0];
        char char1 = (char)element[1];
        char char3 = (char)element[2];
        // The third byte must be a space, 'O' or 'I'; any other byte marks the whole element
        // invalid and the code stays "00".
        m_IsValid = char.IsLetterOrDigit(char0) && char.IsLetterOrDigit(char1) &&
                    (char3 == ' ' || char3 == 'O' || char3 == 'I');
        if (m_IsValid)
        {
          // A fixed culture keeps upper-casing the same whatever the machine's locale is.
          m_CountryCode = $"{char0}{char1}".ToUpper(System.Globalization.CultureInfo.GetCultureInfo("en-US"));
        }
      }
    }
  }
  #endregion

  /// <summary>
  /// Joins an element with the fragment elements that follow it into one buffer. Bytes stays null
  /// and BytesRead stays 0 when the input is null, the byte at start is not id, or parsing runs
  /// past the array.
  /// </summary>
  public class DefragmentElement
  {
    public const int FRAG_MAX_LEN = 255;
    public const int FRAGMENT_ELEMENT_EID = 242;
    private readonly byte[] m_Bytes;
    private readonly int m_BytesRead;

    public byte[] Bytes
    {
      get { return m_Bytes; }
    }

    public int BytesRead
    {
      get { return m_BytesRead; }
    }

    public DefragmentElement(byte[] bytes, int start, int id, int fid)
    {
      m_Bytes = null;
      m_BytesRead = 0;

      if (bytes == null)
      {
        return;
      }

      System.IO.MemoryStream stream = new System.IO.MemoryStream();
      using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream))
      {
        try
        {
          int t = start;
          // Parsing only starts when the byte at start is the expected id; otherwise nothing is
          // read.
          if (bytes[t++] == id)
          {
            // The id and FRAG_MAX_LEN each take 1 byte in the header.
            writer.Write((byte)id);
            writer.Write((byte)FRAG_MAX_LEN);
            int len, extent, nextId;
            do
            {
              len = bytes[t++];
              byte[] segment = new byte[len];
              // A length that runs past the end of the array throws here; the empty catch below
              // then leaves Bytes null.
              System.Array.Copy(bytes, t, segment, 0, segment.Length);
              t += segment.Length;
              writer.Write(segment, 0, segment.Length);
              // extent marks the end of the last data segment, so a following id that is not a
              // fragment is not counted in BytesRead.
              extent = t;
              if (bytes.Length <= t)
              {
                break;
              }

              nextId = bytes[t++];
            } while ((len == FRAG_MAX_LEN) && (nextId == fid));

            // This steps back over the id byte read in the last pass, which belongs to the next
            // element.
            t = extent;
            m_Bytes = stream.ToArray();
            // Example: an element at start with one 10-byte segment gives BytesRead = 1 id + 1
            // length + 10 = 12.
            m_BytesRead = t - start;
          }
        }
        catch (System.Exception)
        {
        }
      }
    }
  }

  #region DOT11 EHT Capabilities
  /// <summary>
  /// EHT capabilities element.
  /// </summary>
  public class EhtCapabilities
  {
    private readonly bool m_IsPresent;
    private readonly System.Collections.BitArray m_Bits;

    [UnusedAttribute]
    public bool IsPresent
    {
      get { return m_IsPresent; }
    }

    // Boolean to indicate if AP supports EPCS priority access
    public bool IsEpcsPriorityAccessSupported
    {
      // The bounds check makes the flag false, not an exception, when the element was never parsed
      // and the array is empty.
      get { return (EPCS_PRIORITY_ACCESS_SUPPORT_BIT < m_Bits.Count) && (true == m_Bits[EPCS_PRIORITY_ACCESS_SUPPORT_BIT]); }
    }

    // Boolean to indicate if AP supports restricted TWT
    public bool IsRestrictedTwtSupported
    {
      get { return (RESTRICTED_TWT_SUPPORT_BIT < m_Bits.Count) && (true == m_Bits[RESTRICTED_TWT_SUPPORT_BIT]); }
    }

    // bit position within EHT MAC capabilities information field (EPCS priority access support)
    private const int EPCS_PRIORITY_ACCESS_SUPPORT_BIT = 0;

    // bit position within EHT MAC capabilities information field (restricted TWT support)
    private const int RESTRICTED_TWT_SUPPORT_BIT = 4;

    private const int START_OFFSET = 0;
    private const int END_OFFSET = 1; // (excluded)

    /// <summary>
    /// Default constructor.
    /// </summary>
    public EhtCapabilities()
    {
      m_IsPresent = false;
      m_Bits = new System.Collections.BitArray(0);
    }

    /// <summary>
    /// Extended constructor.
    /// </summary>
    /// <exception cref="ParameterException">Invalid API parameter</exception>
    public EhtCapabilities(InformationElement element)
      : this()
    {
      if (element == null || element.Id != (int)IndexElementId.EXTENSION_ELEMENT ||
          element.IdExt != (int)IndexExtensionElementId.EHT_CAPABILITIES)
      {
        throw new ParameterException("element", element);
      }

      m_IsPresent = true;
      // Only the first byte of the body is kept, so only bits 0..7 of the MAC capabilities can be
      // queried.
      m_Bits = new System.Collections.BitArray(element.GetBytes(START_OFFSET, END_OFFSET));
    }
  }
  #endregion

  #region DOT11 EHT Operation
  /// <summary>
  /// EHT operation element.
  /// See IEEE 802.11be.
  /// </summary>
  public class EhtOperation
  {
    private const int EHT_OPERATION_BASIC_LENGTH = 5;

    private readonly bool m_IsPresent;
    private readonly bool m_IsEhtOperationInfoPresent;
    // Boolean to indicate if Disabled subchannel bitmap present
    private readonly bool m_IsDisabledSubchannelBitmapPresent;

    public bool IsPresent
    {
      get { return m_IsPresent; }
    }

    public bool IsEhtOperationInfoPresent
    {
      get { return m_IsEhtOperationInfoPresent; }
    }

    [UnusedAttribute]
    public bool IsDisabledSubchannelBitmapPresent
    {
      get { return m_IsDisabledSubchannelBitmapPresent; }
    }

    // Disabled subchannel bitmap
    private readonly byte[] m_DisabledSubchannelBitmap;
    public byte[] DisabledSubchannelBitmap => m_DisabledSubchannelBitmap;

    /// <summary>
    /// Channel Width.
    /// </summary>
    private readonly int m_ChannelWidth;
    public int ChannelWidth
    {
      get { return m_ChannelWidth; }
    }

    /// <summary>
    /// EHT Operation Information Center Freq Seg0.
    /// </summary>
    private readonly int m_CenterFreqSeg0;
    public int CenterFreqSeg0
    {
      get { return m_CenterFreqSeg0; }
    }

    /// <summary>
    /// EHT Operation Information Center Freq Seg1.
    /// </summary>
    private readonly int m_CenterFreqSeg1;
    public int CenterFreqSeg1
    {
      get { return m_CenterFreqSeg1; }
    }

    // indicates whether EHT operation info or disabled subchannel bitmap is present or not
    private const int EHT_OPERATION_INFO_PRESENT_MASK = 0x01;
    private const int DISABLED_SUBCHANNEL_BITMAP_PRESENT_MASK = 0x02;

    // start index of optional EHT operation information field
    private const int EHT_OPERATION_INFO_START_INDEX = 5;

    // EHT channelwidth (idx, msk)
    private const int CHANNEL_WIDTH_INDEX = 5;
    private const int CHANNEL_WIDTH_MASK = 0x0F;

    // EHT center freq seg0, seg1 mask
    private const int CHANNEL_CENTER_FREQ_SEG0_INDEX = 6;
    private const int CHANNEL_CENTER_FREQ_SEG1_INDEX = 7;
    private const int CHANNEL_CENTER_FREQ_SEG_MASK = 0xff;

    // start index of disabled subchannel bitmap
    private const int DISABLED_SUBCHANNEL_BITMAP_START_INDEX = 8;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public EhtOperation()
    {
      m_IsPresent = false;
      m_IsEhtOperationInfoPresent = false;
      m_IsDisabledSubchannelBitmapPresent = false;
      m_DisabledSubchannelBitmap = null;
      m_ChannelWidth = 0;
      m_CenterFreqSeg0 = 0;
      m_CenterFreqSeg1 = 0;
    }

    /// <summary>
    /// Extended constructor.
    /// </summary>
    /// <exception cref="ParameterException">Invalid API parameter</exception>
    public EhtOperation(InformationElement element)
      : this()
    {
      if (element == null || element.Id != (int)IndexElementId.EXTENSION_ELEMENT ||
          element.IdExt != (int)IndexExtensionElementId.EHT_OPERATION)
      {
        throw new ParameterException("element", element);
      }

      if (EHT_OPERATION_BASIC_LENGTH <= element.Length)
      {
        m_IsEhtOperationInfoPresent = (element[0] & EHT_OPERATION_INFO_PRESENT_MASK) != 0;
        m_IsDisabledSubchannelBitmapPresent = (element[0] & DISABLED_SUBCHANNEL_BITMAP_PRESENT_MASK) != 0;

        // With operation info present the length grows by 3 (width and two centre segments), or by
        // 5 when the 2-byte disabled-subchannel bitmap follows. Example: both flags set means at
        // least 10 bytes.
        int expectedLength = EHT_OPERATION_BASIC_LENGTH
            + (m_IsEhtOperationInfoPresent ? (m_IsDisabledSubchannelBitmapPresent ? 5 : 3) : 0);
        // A truncated element leaves IsPresent false and all fields at their defaults, but the two
        // flags from byte 0 stay as read.
        if (element.Length >= expectedLength)
        {
          m_IsPresent = true;

          if (m_IsEhtOperationInfoPresent && m_IsDisabledSubchannelBitmapPresent)
          {
            // The bitmap is read at offset 8, after the three operation info bytes; it is only
            // read when operation info is also present.
            m_DisabledSubchannelBitmap = element.GetBytes(DISABLED_SUBCHANNEL_BITMAP_START_INDEX, 2);
          }
          if (m_IsEhtOperationInfoPresent)
          {
            m_ChannelWidth = element[CHANNEL_WIDTH_INDEX] & CHANNEL_WIDTH_MASK;
            // Masking with 0xff keeps the full byte, so the segment value is the raw channel
            // number 0..255.
            m_CenterFreqSeg0 = element[CHANNEL_CENTER_FREQ_SEG0_INDEX] & CHANNEL_CENTER_FREQ_SEG_MASK;
            m_CenterFreqSeg1 = element[CHANNEL_CENTER_FREQ_SEG1_INDEX] & CHANNEL_CENTER_FREQ_SEG_MASK;
          }
        }
      }
    }
  }
  #endregion

  #region DOT11 Extended Capabilities
  /// <summary>
  /// Common Extended capabilities element.
  /// See IEEE 802.11-2016 9.4.2.27.
  /// </summary>
  public class ExtendedCapabilities
  {
    private readonly System.Collections.BitArray m_Bits;

    public bool IsStrictUtf8
    {
      // Bit indexes count from the least significant bit of the first byte, which matches
      // BitArray's byte order: bit 48 is bit 0 of byte 6.
      get { return (SSID_UTF8_BIT < m_Bits.Count) && (true == m_Bits[SSID_UTF8_BIT]); }
    }

    public bool Is80211McRTTResponder
    {
      get { return (RTT_RESP_ENABLE_BIT < m_Bits.Count) && (true == m_Bits[RTT_RESP_ENABLE_BIT]); }
    }

    public bool IsFilsCapable
    {
      get { return (FILS_CAPABILITY_BIT < m_Bits.Count) && (true == m_Bits[FILS_CAPABILITY_BIT]); }
    }

    [UnusedAttribute]
    public bool IsTwtRequesterSupported
    {
      get { return (TWT_REQUESTER_CAPABILITY_BIT < m_Bits.Count) && (true == m_Bits[TWT_REQUESTER_CAPABILITY_BIT]); }
    }

    [UnusedAttribute]
    public bool IsTwtResponderSupported
    {
      get { return (TWT_RESPONDER_CAPABILITY_BIT < m_Bits.Count) && (true == m_Bits[TWT_RESPONDER_CAPABILITY_BIT]); }
    }

    public bool Is80211azNtbResponder
    {
      get { return (NON_TB_RANGING_RESPONDER < m_Bits.Count) && (true == m_Bits[NON_TB_RANGING_RESPONDER]); }
    }

    public bool Is80211azTbResponder
    {
      get { return (TB_RANGING_RESPONDER < m_Bits.Count) && (true == m_Bits[TB_RANGING_RESPONDER]); }
    }

    private const int SSID_UTF8_BIT = 48;
    private const int RTT_RESP_ENABLE_BIT = 70;
    private const int FILS_CAPABILITY_BIT = 72;
    private const int TWT_REQUESTER_CAPABILITY_BIT = 77;
    private const int TWT_RESPONDER_CAPABILITY_BIT = 78;
    private const int NON_TB_RANGING_RESPONDER = 90;
    private const int TB_RANGING_RESPONDER = 91;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public ExtendedCapabilities()
    {
      m_Bits = new System.Collections.BitArray(0);
    }

    /// <summary>
    /// Extended constructor.
    /// </summary>
    /// <exception cref="ParameterException">Invalid API parameter</exception>
    public ExtendedCapabilities(InformationElement element)
      : this()
    {
      if (element == null)
      {
        throw new ParameterException("element", element);
      }

      // The whole body is used, so elements shorter than a bit's byte make that property false.
      m_Bits = new System.Collections.BitArray(element.GetBytes());
    }
  }
  #endregion

  #region DOT11 HE Capabilities
  /// <summary>
  /// HE Capabilities element.
  /// </summary>
  public class HeCapabilities
  {
    private readonly bool m_IsPresent;
    private readonly int m_MaxNumberSpatialStreams;
    private readonly System.Collections.BitArray m_Bits;

    // Boolean to indicate if AP supports TWT requester mode
    [UnusedAttribute]
    public bool IsTwtRequesterSupported
    {
      get { return (TWT_REQUESTER_SUPPORT_BIT < m_Bits.Count) && (true == m_Bits[TWT_REQUESTER_SUPPORT_BIT]); }
    }

    // Boolean to indicate if AP supports TWT responder mode
    public bool IsTwtResponderSupported
    {
      get { return (TWT_RESPONDER_SUPPORT_BIT < m_Bits.Count) && (true == m_Bits[TWT_RESPONDER_SUPPORT_BIT]); }
    }

    // Boolean to indicate if AP supports Broadcast TWT
    public bool IsBroadcastTwtSupported
    {
      get { return (BROADCAST_TWT_SUPPORT_BIT < m_Bits.Count) && (true == m_Bits[BROADCAST_TWT_SUPPORT_BIT]); }
    }

    [UnusedAttribute]
    public bool IsPresent
    {
      get { return m_IsPresent; }
    }

    public int MaxNumberSpatialStreams
    {
      get { return m_MaxNumberSpatialStreams; }
    }

    // bit position within HE MAC capabilities field
    private const int TWT_REQUESTER_SUPPORT_BIT = 1;
    private const int TWT_RESPONDER_SUPPORT_BIT = 2;
    private const int BROADCAST_TWT_SUPPORT_BIT = 20;

    private const int START_OFFSET = 0;
    private const int END_OFFSET = 5; // (excluded)

    /// <summary>
    /// Default constructor.
    /// </summary>
    public HeCapabilities()
    {
      m_IsPresent = false;
      m_MaxNumberSpatialStreams = 1;
      m_Bits = new System.Collections.BitArray(0);
    }

    /// <summary>
    /// Extended constructor.
    /// </summary>
    /// <exception cref="ParameterException">Invalid API parameter</exception>
    public HeCapabilities(InformationElement element)
      : this()
    {
      if (element == null || element.Id != (int)IndexElementId.EXTENSION_ELEMENT ||
          element.IdExt != (int)IndexExtensionElementId.HE_CAPABILITIES)
      {
        throw new ParameterException("element", element);
      }

      // HE MAC (6 bytes) and HE PHY (11 bytes) capabilities followed by at least 4 bytes of MCS and NSS set
      if (21 <= element.Length)
      {
        m_IsPresent = true;

        // The first 2 bytes of the supported HE-MCS and NSS Set field hold the Rx HE-MCS map.
        int heMcsAndNssMap = (element[18] << 8) + element[17];
        m_MaxNumberSpatialStreams = WiFi.ParseMaxNumberSpatialStreamsFromMcsMap(heMcsAndNssMap);
        // Bytes 0..4 of the MAC capabilities give bit indexes 0..39, which covers bit 20.
        m_Bits = new System.Collections.BitArray(element.GetBytes(START_OFFSET, END_OFFSET));
      }
    }
  }
  #endregion

  #region DOT11 HE Operation
  /// <summary>
  /// HE operation element.
  /// </summary>
  public class HeOperation
  {
    private const int HE_OPERATION_BASIC_LENGTH = 6;

    private readonly bool m_IsPresent;
    // Boolean to indicate if AP wants to use TWT operation
    private readonly bool m_IsTwtRequired;
    private readonly bool m_IsVhtInfoPresent;
    private readonly bool m_Is6GhzInfoPresent;
    // Channel Width
    private readonly int m_ChannelWidth;
    
    // HE Operation Information AP Type.

    private readonly ApType6GHz m_ApType6GHz;

    // HE Operation Information Primary channel in 6 GHz.
    private readonly int m_Primary6GhzChannel;

    // HE Operation Information Center Freq Seg0.
    private readonly int m_CenterFreqSeg0;

    // HE Operation Information Center Freq Seg1.
    private readonly int m_CenterFreqSeg1;

    public bool IsPresent
    {
      get { return m_IsPresent; }
    }

    public bool IsTwtRequired
    {
      get { return m_IsTwtRequired; }
    }

    public bool IsVhtInfoPresent
    {
      get { return m_IsVhtInfoPresent; }
    }

    public bool Is6GhzInfoPresent
    {
      get { return m_Is6GhzInfoPresent; }
    }

    public int ChannelWidth
    {
      get { return m_ChannelWidth; }
    }

    [UnusedAttribute]
    public int Primary6GhzChannel
    {
      get { return m_Primary6GhzChannel; }
    }

    public int CenterFreqSeg0
    {
      get { return m_CenterFreqSeg0; }
    }

    public int CenterFreqSeg1
    {
      get { return m_CenterFreqSeg1; }
    }

    public ApType6GHz ApType6GHz
    {
      get { return m_ApType6GHz; }
    }

    private readonly VhtOperation m_VhtOperation;

    public VhtOperation VhtOperation
    {
      get { return m_VhtOperation; }
    }

    private const int TWT_REQUIRED_MASK = 0x08;
    private const int VHT_OPERATION_INFO_PRESENT_MASK = 0x40;
    private const int HE_6GHZ_INFO_PRESENT_MASK = 0x02;
    private const int CO_HOSTED_BSS_PRESENT_MASK = 0x80;

    private const int VHT_OPERATION_INFO_START_INDEX = 6;

    // HE 6GHz (idx, msk)
    private const int HE_6GHZ_CH_WIDTH_MASK = 0x03;
    private const int HE_6GHZ_REG_INFO_MASK = 0x38;
    private const int HE_6GHZ_REG_INFO_SHIFT = 3;


    /// <summary>
    /// Default constructor.
    /// </summary>
    public HeOperation()
    {
      m_IsPresent = false;
      m_IsTwtRequired = false;
      m_IsVhtInfoPresent = false;
      m_Is6GhzInfoPresent = false;
      m_ChannelWidth = 0;
      m_ApType6GHz = ApType6GHz.AP_TYPE_6GHZ_UNKNOWN;
      m_Primary6GhzChannel = 0;
      m_CenterFreqSeg0 = 0;
      m_CenterFreqSeg1 = 0;
      m_VhtOperation = new VhtOperation();
    }

    /// <summary>
    /// Extended constructor.
    /// </summary>
    /// <exception cref="ParameterException">Invalid API parameter</exception>
    public HeOperation(InformationElement element)
      : this()
    {
      if (element == null || element.Id != (int)IndexElementId.EXTENSION_ELEMENT ||
          element.IdExt != (int)IndexExtensionElementId.HE_OPERATION)
      {
        throw new ParameterException("element", element);
      }

      if (HE_OPERATION_BASIC_LENGTH <= element.Length)
      {
        m_IsTwtRequired = ((element[0] & TWT_REQUIRED_MASK) != 0);
        m_IsVhtInfoPresent = ((element[1] & VHT_OPERATION_INFO_PRESENT_MASK) != 0);
        m_Is6GhzInfoPresent = (element[2] & HE_6GHZ_INFO_PRESENT_MASK) != 0;
        // The co-hosted BSS flag adds one byte between the VHT info and the 6 GHz info; it is only
        // used to find the offsets.
        bool bssColocatedInfoPresent = ((element[1] & CO_HOSTED_BSS_PRESENT_MASK) != 0);

        // Example: VHT and 6 GHz info present with no co-hosted byte needs 6 + 3 + 5 = 14 bytes.
        int expectedLength = HE_OPERATION_BASIC_LENGTH
            + (m_IsVhtInfoPresent ? 3 : 0)
            + (bssColocatedInfoPresent ? 1 : 0)
            + (m_Is6GhzInfoPresent ? 5 : 0);
        if (element.Length >= expectedLength)
        {
          m_IsPresent = true;

          if (m_IsVhtInfoPresent)
          {
            // The three VHT operation info bytes are wrapped as a separate VHT Operation element
            // so that the VhtOperation parser can read them.
            m_VhtOperation = new VhtOperation(new InformationElement(
                (int)IndexElementId.VHT_OPERATION,
                0,
                element.GetBytes(
                    VHT_OPERATION_INFO_START_INDEX,
                    3)));
          }

          if (m_Is6GhzInfoPresent)
          {
            // The 6 GHz info follows any VHT and co-hosted bytes; with both present it starts at 6
            // + 3 + 1 = 10.
            int index = VHT_OPERATION_INFO_START_INDEX;
            index += m_IsVhtInfoPresent ? 3 : 0;
            index += bssColocatedInfoPresent ? 1 : 0;

            m_Primary6GhzChannel = element[index];

            m_ChannelWidth = element[index + 1] & HE_6GHZ_CH_WIDTH_MASK;

            // Bits 3..5 of the control byte: a control byte of 0x09 gives width 1 and a value of
            // 1, standard power.
            int apTypeVal = (element[index + 1] & HE_6GHZ_REG_INFO_MASK) >> HE_6GHZ_REG_INFO_SHIFT;

            switch (apTypeVal)
            {
              case 0: m_ApType6GHz = ApType6GHz.AP_TYPE_6GHZ_INDOOR; break;
              case 1: m_ApType6GHz = ApType6GHz.AP_TYPE_6GHZ_STANDARD_POWER; break;
              // All values other than 0 and 1 map to unknown.
              default: m_ApType6GHz = ApType6GHz.AP_TYPE_6GHZ_UNKNOWN; break;
            }

            m_CenterFreqSeg0 = element[index + 2];
            m_CenterFreqSeg1 = element[index + 3];
          }
        }
      }
    }
  }
  #endregion
}
