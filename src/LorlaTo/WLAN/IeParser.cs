/*
 * Turns a raw buffer of information elements into an Information summary of channel width and
 * segment data. GetInformationElements first cuts the buffer into id/length/data records, and
 * Parse hands each non-empty record to the parser for its number. All parsers write into one
 * shared Information object, so the order of elements in the buffer matters. HT capabilities set
 * Is40MHz, which a later HT operations element can clear, and an OFDMA operations element can
 * override the width set by VHT operations.
 */
using System;
using System.Collections.Generic;

using LorlaTo.Core;
using LorlaTo.Core.Exceptions;


namespace LorlaTo.WLAN
{

  /// <summary>
  /// IE (Information Element) parser.
  /// </summary>
  public static class IeParser
  {

    #region Constants
    private const uint HT_CAPABILITIES = 45;
    private const uint HT_OPERATIONS = 61;
    private const uint VHT_CAPABILITIES = 191;
    private const uint VHT_OPERATIONS = 192;
    private const uint OFDMA_OPERATIONS = 255;
    #endregion // Constants

    #region Enums
    /// <summary>
    /// Unknown gets the implicit value 4; a width byte above 4 cast into this type gives a value
    /// with no named member.
    /// </summary>
    public enum VhtChannelWidthType
    {
      TwentyOrForty = 0,
      Eighty = 1,
      OneHundredSixty = 2,
      EightyPlusEighty = 3,
      Unknown
    }
    #endregion // Enums

    #region Public Methods
    public static Information Parse(byte[] ieData)
    {
      Information info = new Information();
      List<InformationElement> elements = GetInformationElements(ieData);

      foreach (InformationElement element in elements)
      {
        // Skipping empty data is what lets every parser read Data[0] without its own length check.
        if (element.Data.Length == 0) { continue;  }
        // Numbers without a case are dropped, and a repeated number runs its parser again,
        // overwriting earlier values.
        switch (element.Number)
        {
          case HT_CAPABILITIES:
            {
              ParseHtCapabilities(info, element);
              break;
            }
          case HT_OPERATIONS:
            {
              ParseHtOperations(info, element);
              break;
            }
          case VHT_CAPABILITIES:
            {
              ParseVhtCapabilities(info, element);
              break;
            }
          case VHT_OPERATIONS:
            {
              ParseVhtOperations(info, element);
              break;
            }
          case OFDMA_OPERATIONS:
            {
              ParseOfdmaOperations(info, element);
              break;
            }
        }
      }

      return info;
    }
    #endregion // Public Methods

    #region Non-public Methods
    private static List<InformationElement> GetInformationElements(byte[] ieData)
    {
      List<InformationElement> elements = new List<InformationElement>();

      InformationElement ie;
      byte[] data;

      // The condition needs both header bytes present; for {45, 2, 0x02, 0x00, 61} the first
      // record takes i from 0 to 4, then 4 + 1 < 5 fails and the lone trailing byte is ignored.
      for (int i = 0; i + 1 < ieData.Length;)
      {
        // Truncated elements at the end of the frame are skipped.
        if (i + 2 + ieData[i + 1] > ieData.Length) { break; }

        // The length byte gives 0 to 255 data bytes, so a zero length yields an empty record that
        // Parse then skips.
        data = new byte[ieData[i + 1]];
        Array.Copy(ieData, i + 2, data, 0, data.Length);

        ie = new InformationElement(ieData[i], data);
        elements.Add(ie);

        // 2 bytes for IE identifier and lentgth are part of the Info frame. 
        i += 2 + data.Length;
      }

      return elements;
    }

    private static void ParseHtCapabilities(Information information, InformationElement element)
    {
      // Is40MHz is only raised here; ParseHtOperations can only lower it, and only when this
      // element appears before it.
      information.Is40MHz = element.Data[0].HasBits(0x02);
    }
    private static void ParseHtOperations(Information information, InformationElement element)
    {
      if (element.Data.Length < 2) { return; }

      // HasBits needs both low bits set, so 0x03 gives true while 0x01 or 0x02 give false.
      information.IsSecondaryChannelLower = element.Data[1].HasBits(0x03);
      if (information.Is40MHz)
      {
        // Example: with Is40MHz already true, a second byte of 0x00 clears it, while 0x01 keeps
        // it.
        information.Is40MHz = information.IsSecondaryChannelLower ||
          element.Data[1].HasBits(0x01);
      }
    }

    /// <summary>
    /// The element is still matched in Parse, but it leaves Information unchanged.
    /// </summary>
    private static void ParseVhtCapabilities(Information information, InformationElement element)
    {
      // Not needed here.
    }
    private static void ParseVhtOperations(Information information, InformationElement element)
    {
      // A single byte is enough here; Parse has already ensured Data is not empty.
      information.VhtChannelWidth = (VhtChannelWidthType)element.Data[0];

      switch (information.VhtChannelWidth)
      {
        case VhtChannelWidthType.Eighty:
        case VhtChannelWidthType.OneHundredSixty:
          // If the segment bytes are missing, the segment fields keep their earlier values, or 0
          // on a fresh Information.
          if (element.Data.Length >= 2)
          {
            information.ChannelFirstSegment = element.Data[1];
          }
          break;
        case VhtChannelWidthType.EightyPlusEighty:
          if (element.Data.Length >= 3)
          {
            information.ChannelFirstSegment = element.Data[1];
            information.ChannelSecondSegment = element.Data[2];
          }
          break;
      }
    }

    private static void ParseOfdmaOperations(Information information, InformationElement element)
    {
      // The comparison with Data[0] runs first and is always in range; the length check guards the
      // read of Data[7].
      if (element.Data[0] == 35 && element.Data.Length >= 8)
      {
        // Bit 0x08 is tested before 0x04, so a byte with both bits set gives OneHundredSixty; with
        // neither, the width from VHT operations stays.
        if (element.Data[7].HasBits(0x08))
        {
          information.VhtChannelWidth = VhtChannelWidthType.OneHundredSixty;
        }
        else if (element.Data[7].HasBits(0x04))
        {
          information.VhtChannelWidth = VhtChannelWidthType.Eighty;
        }
      }
    }

    /// <summary>
    /// Returns true only when every bit of the mask is set, so value 0x02 with mask 0x03 gives
    /// false.
    /// </summary>
    private static bool HasBits(this byte value, byte combination)
    {
      return ((value & combination) == combination);
    }
    #endregion // Non-public Methods

    #region Types
    /// <summary>
    /// Data can never become null, because both the constructor and the setter reject it, so Parse
    /// can read Data.Length directly.
    /// </summary>
    private sealed class InformationElement
    {

      #region Fields
      private uint m_Number;
      private byte[] m_Data;
      #endregion Fields

      #region Constructors
      public InformationElement(uint number, byte[] data)
      {
        if (data == null) { throw new ParameterException(nameof(data), data);  }

        m_Number = number;
        m_Data = data;
      }
      #endregion // Constructors

      #region Properties
      public uint Number
      {
        get
        {
          return this.m_Number;
        }
        set
        {
          this.m_Number = value;
        }
      }
      public byte[] Data
      {
        get
        {
          return this.m_Data;
        }
        set
        {
          if (value == null) { throw new PropertyAssignmentException(value); }
          this.m_Data = value;
        }
      }
      #endregion Properties

      #region Methods
      public override string ToString()
      {
        return string.Format("{0}: {1} :: Byte[{2}]", "InformationElement", m_Number, m_Data.Length);
      }
      #endregion Methods

    }

    /// <summary>
    /// A new instance starts with both flags false, both segments 0 and VhtChannelWidth at
    /// TwentyOrForty, which is what remains when no matching element is found.
    /// </summary>
    public class Information
    {

      #region Fields
      private bool m_Is40MHz;
      private bool m_IsSecondaryChannelLower;
      private VhtChannelWidthType m_VhtChannelWidth;
      private int m_ChannelFirstSegment;
      private int m_ChannelSecondSegment;
      #endregion // Fields

      #region Constructors
      public Information()
      {
      }
      #endregion // Constructors

      #region Properties
      public bool Is40MHz
      {
        get
        {
          return m_Is40MHz;
        }
        set
        {
          m_Is40MHz = value;
        }
      }
      public bool IsSecondaryChannelLower
      {
        get
        {
          return m_IsSecondaryChannelLower;
        }
        set
        {
          m_IsSecondaryChannelLower = value;
        }
      }
      public VhtChannelWidthType VhtChannelWidth
      {
        get
        {
          return m_VhtChannelWidth;
        }
        set
        {
          m_VhtChannelWidth = value;
        }
      }
      public int ChannelFirstSegment
      {
        get
        {
          return m_ChannelFirstSegment;
        }
        set
        {
          m_ChannelFirstSegment = value;
        }
      }
      public int ChannelSecondSegment
      {
        get
        {
          return m_ChannelSecondSegment;
        }
        set
        {
          m_ChannelSecondSegment = value;
        }
      }
      #endregion Properties

    }

    #endregion Types

  }

}  // Of LorlaTo
