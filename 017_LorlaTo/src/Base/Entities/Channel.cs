using System;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;

using static System.String;

namespace LorlaTo.Base.Entities
{
  /// <summary>
  ///  Channel entity.
  /// </summary>
  [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public struct Channel :
    IEquatable<Channel>, IComparable, IComparable<Channel>
    {
    #region State

    readonly double m_BaseFrequency;
    readonly double m_PrimaryFrequency;
    readonly double m_SecondaryFrequency;
    readonly Int32 m_BaseNumber;
    readonly Int32 m_PrimaryNumber;
    readonly Int32 m_SecondaryNumber;
    readonly Double m_PrimaryWidth;
    readonly Double m_SecondaryWidth;
    readonly BandType m_Band;

    #endregion
    #region Properties

    /// <summary>
    ///  Base frequency of <see cref="Channel"/> in MHz.
    /// </summary>
    public Double BaseFrequency => m_BaseFrequency;

    /// <summary>
    ///  Primary part frequency of <see cref="Channel"/> in MHz.
    /// </summary>
    public Double PrimaryFrequency => m_PrimaryFrequency;

    /// <summary>
    ///  Secondary part frequency of <see cref="Channel"/> in MHz.
    /// </summary>
    public Double SecondaryFrequency => m_SecondaryFrequency;

    /// <summary>
    ///  Number of the base frequency  <see cref="Channel"/>.
    /// </summary>
    public Int32 BaseNumber => m_BaseNumber;

    /// <summary>
    ///  Number of the primary part frequency  <see cref="Channel"/>.
    /// </summary>
    public Int32 PrimaryNumber => m_PrimaryNumber;

    /// <summary>
    ///  Number of the secondary part frequency  <see cref="Channel"/>.
    /// </summary>
    public Int32 SecondaryNumber => m_SecondaryNumber;

    /// <summary>
    ///  Width of the primary part of <see cref="Channel"/> in MHz.
    /// </summary>
    public Double PrimaryWidth => m_PrimaryWidth;

    /// <summary>
    ///  Width of the secondary part of <see cref="Channel"/> in MHz.
    /// </summary>
    public Double SecondaryWidth => m_SecondaryWidth;

    /// <summary>
    ///  Total width of this <see cref="Channel"/> in MHz.
    /// </summary>
    public Double Width => m_PrimaryWidth + m_SecondaryWidth;

    /// <summary>
    ///  Band type of the <see cref="Channel"/>.
    /// </summary>
    public BandType Band => m_Band;

    #endregion
    #region Constructors

    /// <summary>
    ///  Create a new instance of the <see cref="Channel"/>
    ///  with the given base frequency, without any secondary frequency.
    /// </summary>
    /// <param name="frequency">
    ///  Frequency in MHz.
    /// </param>
    public Channel(Double frequency)
      {
      // Base and primary are the same frequency here, so a 2.4 GHz channel built this way is
      // always 20 MHz wide.
      if (!TryConvertFrequencyToNumber(frequency, out Int32 baseNumber, out BandType band)
        || !TryGetWidth(frequency, frequency, out double primaryWidth))
        throw new ParameterException(nameof(frequency), frequency);

      m_BaseFrequency = frequency;
      m_PrimaryFrequency = frequency;
      m_SecondaryFrequency = 0;
      m_BaseNumber = baseNumber;
      m_PrimaryNumber = baseNumber;
      m_SecondaryNumber = 0;
      m_PrimaryWidth = primaryWidth;
      m_SecondaryWidth = 0;
      m_Band = band;
      }

    /// <summary>
    ///  Create a new instance of the <see cref="Channel"/>
    ///  with the given base, primary and optional secondary frequencies.
    /// </summary>
    /// <param name="baseFrequency">
    ///  Base frequency in MHz.
    /// </param>
    /// <param name="primaryFrequency">
    ///  Primary frequency in MHz.
    /// </param>
    /// <param name="secondaryFrequency">
    ///  Secondary frequency in MHz, or zero when there is none.
    /// </param>
    public Channel(
      Double baseFrequency,
      Double primaryFrequency,
      Double secondaryFrequency = 0.0)
      {
      if (!TryConvertFrequencyToNumber(baseFrequency, out Int32 baseNumber, out BandType baseBand))
        throw new ParameterException(nameof(baseFrequency), baseFrequency);

      // The primary must lie in the same band as the base, and its width is judged against the
      // base. On 2.4 GHz a primary equal to the base is 20 MHz and any other valid one is 40 MHz.
      if (!TryConvertFrequencyToNumber(primaryFrequency, out Int32 primaryNumber, out BandType primaryBand)
        || primaryBand != baseBand
        || !TryGetWidth(primaryFrequency, baseFrequency, out Double primaryWidth))
        throw new ParameterException(nameof(primaryFrequency), primaryFrequency);

      Int32 secondaryNumber;
      Double secondaryWidth;

      // Zero is the only value meaning "no secondary part". It leaves the secondary number and
      // width at zero, which IsIntersects then skips.
      if (secondaryFrequency == 0)
        {
        secondaryNumber = 0;
        secondaryWidth = 0.0;
        }
      else
      if (!TryConvertFrequencyToNumber(secondaryFrequency, out secondaryNumber, out BandType secondaryBand)
        || secondaryBand != baseBand
        || !TryGetWidth(secondaryFrequency, secondaryFrequency, out secondaryWidth))
        throw new ParameterException(nameof(secondaryFrequency), secondaryFrequency);

      m_BaseFrequency = baseFrequency;
      m_PrimaryFrequency = primaryFrequency;
      m_SecondaryFrequency = secondaryFrequency;
      m_BaseNumber = baseNumber;
      m_PrimaryNumber = primaryNumber;
      m_SecondaryNumber = secondaryNumber;
      m_PrimaryWidth = primaryWidth;
      m_SecondaryWidth = secondaryWidth;
      m_Band = baseBand;
      }

    #endregion
    #region IComparable Members

    /// <summary>
    ///  Compare current instance of the <see cref="Channel"/> 
    ///  with the instance passed as <see cref="Object"/>.
    /// </summary>
    /// <param name="instance">
    ///  <see cref="Object"/> instance to compare with.
    /// </param>
    public Int32 CompareTo(Object instance)
      {
      if (instance is Channel value) return CompareTo(value);

      // Any argument that is not a Channel, including null, raises an exception rather than
      // ordering before this instance.
      throw new ParameterException(nameof(instance), instance);
      }

    #endregion
    #region IComparable<Channel> Members

    /// <summary>
    ///  Compare current instance of the <see cref="Channel"/>
    ///  with the other <see cref="Channel"/> instance.
    /// </summary>
    /// <param name="instance">
    ///  <see cref="Channel"/> instance to compare with.
    /// </param>
    public Int32 CompareTo(Channel instance)
      {
      // Ordering uses only the three frequencies. Numbers, widths and band all follow from them in
      // the constructors, so this stays consistent with Equals and GetHashCode.
      Int32 result = m_BaseFrequency.CompareTo(instance.m_BaseFrequency);
      if (result == 0)
        {
        result = m_PrimaryFrequency.CompareTo(instance.m_PrimaryFrequency);
        if (result == 0)
          result = m_SecondaryFrequency.CompareTo(instance.m_SecondaryFrequency);
        }
      return result;
      }

    #endregion
    #region IEquatable<Channel> Members

    /// <summary>
    ///  Tests whether the current <see cref="Channel"/> object
    ///  is equal to the specified <see cref="Object"/>.
    /// </summary>
    /// <param name="instance">
    ///  <see cref="Object"/> to test equality.
    /// </param>
    public override Boolean Equals(Object instance)
      => (instance is Channel channel) && Equals(channel);

    /// <summary>
    ///  Tests whether the current <see cref="Channel"/> object
    ///  is equal to the specified <see cref="Channel"/> object.
    /// </summary>
    /// <param name="instance">
    ///  <see cref="Channel"/> to test equality.
    /// </param>
    public Boolean Equals(Channel instance)
      => m_BaseFrequency.Equals(instance.m_BaseFrequency)
      && m_PrimaryFrequency.Equals(instance.m_PrimaryFrequency)
      && m_SecondaryFrequency.Equals(instance.m_SecondaryFrequency);

    #endregion
    #region Object overrides
  
    /// <summary>
    /// This hashes the same three fields that Equals compares, so equal channels hash alike.
    /// </summary>
    public override Int32 GetHashCode()
      => BaseFramework.Hashing.Calc(m_BaseFrequency, m_PrimaryFrequency, m_SecondaryFrequency);

    public String GetWidthFormatted()
      => m_SecondaryWidth == 0
      ? $"{m_PrimaryWidth:#0}"
      : $"{m_PrimaryWidth:#0}+{m_SecondaryWidth:0#}";

    /// <summary>
    /// Bands other than 2.4, 5 and 6 GHz show the given text, or "Unknown" when it is null.
    /// </summary>
    public String GetChannelFormatted(String unknown = null)
      => m_Band switch
      {
      BandType.Band24 => (
        m_BaseNumber == m_PrimaryNumber
          ? $"{m_BaseNumber}"
          : $"{m_BaseNumber}, {Math.Sign(m_PrimaryNumber - m_BaseNumber):+0;-0}"
        ),
      BandType.Band5 or BandType.Band6 => $"{m_BaseNumber}",
      _ => unknown ?? "Unknown"
      };

    /// <summary>
    /// No text for an unknown band is passed here, so such a channel shows "Unknown".
    /// </summary>
    public String GetChannelAndBandFormatted(String units = null)
      => GetChannelFormatted() + $" ({m_Band.Format(units)})";
  
    /// <summary>
    ///  Get user friendly <see cref="String"/> representation
    ///  of the <see cref="Channel"/>.
    /// </summary>
    public override String ToString()
      => DebuggerDisplayHelper
        .GetDebugName(this)
        .And(m_Band.Format("GHz"))
        .And($"{m_BaseNumber} (Primary: {m_PrimaryNumber}, Secondary: {m_SecondaryNumber})")
        .And($"{GetWidthFormatted()} MHz");

    private String GetDebuggerDisplay()
      => ToString();

    #endregion
    #region Static methods

    /// <summary>
    /// Try to calculate the channel width.
    /// </summary>
    /// <param name="primaryFrequency">
    ///  Primary frequency of the <see cref="Channel"/> in MHz.
    /// </param>
    /// <param name="baseFrequency">
    ///  Base frequency of the <see cref="Channel"/> in MHz.
    ///  Matching this will force 20 MHz on 2.4 GHz band.
    /// </param>
    /// <param name="width">
    ///  Output value of the <see cref="Channel"/> width in MHz.
    /// </param>
    public static Boolean TryGetWidth(
      Double primaryFrequency, Double baseFrequency, out Double width)
      {
      // The 5 and 6 GHz grids start at different offsets within their steps, so a frequency
      // matches at most one width. On 2.4 GHz, 2422..2462 is read as 40 MHz only when the base
      // differs from the primary, so the two must be compared before the fixed 20 MHz list.
      width = primaryFrequency switch
        {
        // 2.4 GHz
        _ when IsOnGrid(primaryFrequency, 2422, 2462, 5)
          => baseFrequency != primaryFrequency ? 40 : 20,
        2412 or 2417 or 2467 or 2472 or 2484 => 20,
        // 5 GHz
        _ when IsOnGrid(primaryFrequency, 5180, 5720, 20)
          || IsOnGrid(primaryFrequency, 5745, 5885, 20) => 20,
        _ when IsOnGrid(primaryFrequency, 5190, 5710, 40)
          || IsOnGrid(primaryFrequency, 5755, 5875, 40) => 40,
        _ when IsOnGrid(primaryFrequency, 5210, 5690, 80)
          || IsOnGrid(primaryFrequency, 5775, 5855, 80) => 80,
        _ when IsOnGrid(primaryFrequency, 5250, 5570, 160)
          || primaryFrequency == 5815 => 160,
        // 6 GHz
        _ when IsOnGrid(primaryFrequency, 5955, 7115, 20) => 20,
        _ when IsOnGrid(primaryFrequency, 5965, 7085, 40) => 40,
        _ when IsOnGrid(primaryFrequency, 5985, 7025, 80) => 80,
        _ when IsOnGrid(primaryFrequency, 6025, 6985, 160) => 160,
        _ when IsOnGrid(primaryFrequency, 6105, 6905, 160) => 320,
        _ => 0
        };
      // Zero width is the failure signal. Frequencies off every grid, such as 5185 or fractional
      // values, return false.
      return width != 0;
      }

    #endregion
    #region Static conversion related methods

    /// <summary>
    ///  Try to convert channel number, sometimes called legacy channel number,
    ///  to the frequency value in MHz.
    /// </summary>
    /// <param name="number">
    ///  Channel number to convert to frequency.
    /// </param>
    /// <param name="frequency">
    ///  Output frequency value in MHz.
    /// </param>
    public static Boolean TryConvertLegacyNumberToFrequency(Int32 number, out Double frequency)
      {
      // Numbers 1..13 map as 2407 + 5n, so 6 gives 2437. Number 14 is the separate 2484. 5 GHz
      // numbers map as 5000 + 5n, so 36 gives 5180. Without a band, 6 GHz cannot be told apart, so
      // it is not handled.
      frequency = number switch
        {
        >= 1 and <= 13 => 2407 + 5 * number,
        14 => 2484,
        _ when IsBand5Number(number) => 5000 + 5 * number,
        _ => 0
        };
      // Zero frequency is the failure signal.
      return frequency != 0;
      }

    /// <summary>
    ///  Try to convert channel number to the frequency value in MHz
    ///  using specified type of the <see cref="BandType"/>.
    /// </summary>
    /// <param name="number">
    ///  Channel number to convert to frequency.
    /// </param>
    /// <param name="band">
    ///  Band enumeration type to use for the converion.
    /// </param>
    /// <param name="frequency">
    ///  Output frequency value in MHz.
    /// </param>
    public static Boolean TryConvertNumberToFrequency(
      Int32 number, BandType band, out Double frequency)
      {
      // 6 GHz numbers map as 5950 + 5n, so 1 gives 5955. The same number means different
      // frequencies per band, which is why the band is required.
      frequency = band switch
        {
        BandType.Band24 => number is >= 1 and <= 13
          ? 2407 + 5 * number
          : number == 14 ? 2484 : 0,
        BandType.Band5 => IsBand5Number(number) ? 5000 + 5 * number : 0,
        BandType.Band6 => IsBand6Number(number) ? 5950 + 5 * number : 0,
        _ => 0
        };
      return frequency != 0;
      }

    /// <summary>
    ///  Try to convert a given frequency and convert it to the channel number,
    ///  so-called legacy channel number.
    /// </summary>
    /// <param name="frequency">
    ///  Given frequency in MHz.
    /// </param>
    /// <param name="number">
    ///  Output legacy channel number.
    /// </param>
    public static Boolean TryConvertFrequencyToLegacyNumber(
      Double frequency, out Int32 number)
      {
      // The inverse of the legacy mapping, so 2437 gives 6 and 5180 gives 36. 6 GHz frequencies
      // give zero, which is a failure.
      number = frequency switch
        {
        _ when IsOnGrid(frequency, 2412, 2472, 5) => (Int32)((frequency - 2407) / 5),
        2484 => 14,
        _ when IsBand5Frequency(frequency) => (Int32)Math.Round((frequency - 5000) / 5),
        _ => 0
        };
      return number != 0;
      }

    /// <summary>
    ///  Try to convert a given frequency and convert it to the channel number,
    ///  so-called legacy channel number, and the type of band.
    /// </summary>
    /// <param name="frequency">
    ///  Given frequency in MHz.
    /// </param>
    /// <param name="number">
    ///  Output channel number.
    /// </param>
    /// <param name="band">
    ///  Output band type.
    /// </param>
    public static Boolean TryConvertFrequencyToNumber(
      Double frequency, out Int32 number, out BandType band)
      {
      (number, band) = frequency switch
        {
        _ when IsOnGrid(frequency, 2412, 2472, 5)
          => ((Int32)((frequency - 2407) / 5), BandType.Band24),
        2484 => (14, BandType.Band24),
        _ when IsBand5Frequency(frequency)
          => ((Int32)Math.Round((frequency - 5000) / 5), BandType.Band5),
        _ when IsBand6Frequency(frequency)
          => ((Int32)Math.Round((frequency - 5950) / 5), BandType.Band6),
        _ => (0, BandType.Unknown)
        };
      // The bands are tried from lowest to highest, and the first match decides. A zero number or
      // unknown band means failure.
      return number != 0 && band != BandType.Unknown;
      }

    /// <summary>
    ///  Try to guess primary channel frequency from the preferred channel width.
    /// </summary>
    /// <param name="frequency">
    ///  Origin frequency.
    /// </param>
    /// <param name="width">
    ///  Origin width.
    /// </param>
    /// <param name="is24low">
    ///  Whether a 40 MHz channel on the 2.4 GHz band lies below the origin frequency.
    /// </param>
    /// <param name="primary">
    ///  Output value of the calculated primary frequency of the <see cref="Channel"/> in MHz.
    /// </param>
    public static Boolean TryGetPrimaryFrequency(
      Double frequency, Double width, Boolean is24low, out Double primary)
      {
      Boolean is24 = IsOnGrid(frequency, 2412, 2472, 5);
      Boolean is5Low = IsOnGrid(frequency, 5180, 5720, 20);
      Boolean is5High = IsOnGrid(frequency, 5745, 5885, 20);

      primary = width switch
        {
        20 when is24 || frequency == 2484 || is5Low || is5High
          || IsOnGrid(frequency, 5955, 7115, 20) => frequency,
        40 when is24 => is24low
          ? (frequency >= 2432 ? frequency - 10 : 0)
          : (frequency <= 2452 ? frequency + 10 : 0),
        40 when is5Low => GetGroupCenter(frequency, 5180, 40),
        40 when is5High => GetGroupCenter(frequency, 5745, 40),
        40 when IsOnGrid(frequency, 5955, 7095, 20) => GetGroupCenter(frequency, 5955, 40),
        80 when is5Low => GetGroupCenter(frequency, 5180, 80),
        80 when is5High => GetGroupCenter(frequency, 5745, 80),
        80 when IsOnGrid(frequency, 5955, 7055, 20) => GetGroupCenter(frequency, 5955, 80),
        160 when IsOnGrid(frequency, 5180, 5640, 20) => GetGroupCenter(frequency, 5180, 160),
        160 when is5High => GetGroupCenter(frequency, 5745, 160),
        160 when IsOnGrid(frequency, 5955, 7055, 20) => GetGroupCenter(frequency, 5955, 160),
        _ => 0
        };
      return primary != 0;
      }

    /// <summary>
    ///  Whether the frequency lies within the range and on its step grid.
    /// </summary>
    static Boolean IsOnGrid(Double frequency, Double first, Double last, Double step)
      => frequency >= first && frequency <= last && (frequency - first) % step == 0;

    /// <summary>
    ///  Center frequency of the group of 20 MHz channels the frequency belongs to.
    /// </summary>
    static Double GetGroupCenter(Double frequency, Double first, Double groupWidth)
      => frequency - (frequency - first) % groupWidth + (groupWidth - 20) / 2;

    /// <summary>
    /// The 5 GHz centers run in 10 MHz steps inside separate ranges, so gaps such as 5330 or 5730
    /// are rejected.
    /// </summary>
    static Boolean IsBand5Frequency(Double frequency)
      => IsOnGrid(frequency, 5180, 5320, 10)
      || IsOnGrid(frequency, 5340, 5480, 10)
      || IsOnGrid(frequency, 5500, 5640, 10)
      || IsOnGrid(frequency, 5660, 5720, 10)
      || IsOnGrid(frequency, 5745, 5885, 10);

    /// <summary>
    /// Above 7055 only these listed centers are accepted.
    /// </summary>
    static Boolean IsBand6Frequency(Double frequency)
      => IsOnGrid(frequency, 5955, 7055, 10)
      || frequency is 7075 or 7085 or 7095 or 7115;

    /// <summary>
    /// The lower 5 GHz blocks use even numbers and 149..177 uses odd numbers. Any other number is
    /// rejected.
    /// </summary>
    static Boolean IsBand5Number(Int32 number)
      => number is >= 36 and <= 64 or >= 68 and <= 96 or >= 100 and <= 128 or >= 132 and <= 144
      ? number % 2 == 0
      : number is >= 149 and <= 177 && number % 2 != 0;

    /// <summary>
    /// 6 GHz numbers are odd up to 221, and beyond that only the listed values are accepted.
    /// </summary>
    static Boolean IsBand6Number(Int32 number)
      => number is >= 1 and <= 221
      ? number % 2 != 0
      : number is 225 or 227 or 229 or 233;

    #endregion
    #region Static intersection related methods

    public static Boolean IsIntersects(Channel origin, Channel target)
      {
      Double origin_f1 = origin.m_PrimaryFrequency;
      Double origin_w1 = origin.m_PrimaryWidth;
      Double origin_f2 = origin.m_SecondaryFrequency;
      Double origin_w2 = origin.m_SecondaryWidth;
      Double target_f1 = target.m_PrimaryFrequency;
      Double target_w1 = target.m_PrimaryWidth;
      Double target_f2 = target.m_SecondaryFrequency;
      Double target_w2 = target.m_SecondaryWidth;

      // Each part is treated as the span from f - w/2 to f + w/2, and a part with zero width is
      // skipped. The comparisons are strict, so spans that only touch do not intersect. 2412/20
      // covers 2402..2422 and 2432/20 covers 2422..2442, so they do not intersect, while 2412/20
      // and 2427/40 do. All four primary and secondary pairings are tested.
      return
        (origin_w1 != 0 && target_w1 != 0 && target_f1 - target_w1 / 2 < origin_f1 + origin_w1 / 2 && origin_f1 - origin_w1 / 2 < target_f1 + target_w1 / 2)
        ||
        (origin_w1 != 0 && target_w2 != 0 && target_f2 - target_w2 / 2 < origin_f1 + origin_w1 / 2 && origin_f1 - origin_w1 / 2 < target_f2 + target_w2 / 2)
        ||
        (origin_w2 != 0 && target_w1 != 0 && target_f1 - target_w1 / 2 < origin_f2 + origin_w2 / 2 && origin_f2 - origin_w2 / 2 < target_f1 + target_w1 / 2)
        ||
        (origin_w2 != 0 && target_w2 != 0 && target_f2 - target_w2 / 2 < origin_f2 + origin_w2 / 2 && origin_f2 - origin_w2 / 2 < target_f2 + target_w2 / 2);
      }

    #endregion
    #region Operators

    /// <summary>
    ///  Compare two <see cref="Channel"/> instances according to specified operator.
    /// </summary>
    /// <param name="origin">
    ///  Left-side <see cref="Channel"/> object for comparison.
    /// </param>
    /// <param name="target">
    ///  Right-side <see cref="Channel"/> object for comparison.
    /// </param>
    public static Boolean operator < (Channel origin, Channel target)
      => (origin.CompareTo(target) < 0);

    /// <summary>
    ///  Compare two <see cref="Channel"/> instances according to specified operator.
    /// </summary>
    /// <param name="origin">
    ///  Left-side <see cref="Channel"/> object for comparison.
    /// </param>
    /// <param name="target">
    ///  Right-side <see cref="Channel"/> object for comparison.
    /// </param>
    public static Boolean operator > (Channel origin, Channel target)
      => (origin.CompareTo(target) > 0);

    /// <summary>
    ///  Compare two <see cref="Channel"/> instances according to specified operator.
    /// </summary>
    /// <param name="origin">
    ///  Left-side <see cref="Channel"/> object for comparison.
    /// </param>
    /// <param name="target">
    ///  Right-side <see cref="Channel"/> object for comparison.
    /// </param>
    public static Boolean operator <= (Channel origin, Channel target)
      => (origin.CompareTo(target) <= 0);

    /// <summary>
    ///  Compare two <see cref="Channel"/> instances according to specified operator.
    /// </summary>
    /// <param name="origin">
    ///  Left-side <see cref="Channel"/> object for comparison.
    /// </param>
    /// <param name="target">
    ///  Right-side <see cref="Channel"/> object for comparison.
    /// </param>
    public static Boolean operator >= (Channel origin, Channel target)
      => (origin.CompareTo(target) >= 0);

    /// <summary>
    ///  Compare two <see cref="Channel"/> instances according to specified operator.
    /// </summary>
    /// <param name="origin">
    ///  Left-side <see cref="Channel"/> object for comparison.
    /// </param>
    /// <param name="target">
    ///  Right-side <see cref="Channel"/> object for comparison.
    /// </param>
    public static Boolean operator == (Channel origin, Channel target)
      => origin.Equals(target);

    /// <summary>
    ///  Compare two <see cref="Channel"/> instances according to specified operator.
    /// </summary>
    /// <param name="origin">
    ///  Left-side <see cref="Channel"/> object for comparison.
    /// </param>
    /// <param name="target">
    ///  Right-side <see cref="Channel"/> object for comparison.
    /// </param>
    public static Boolean operator != (Channel origin, Channel target)
      => !origin.Equals(target);

    #endregion
    #region Class initialization

    /// <summary>
    ///  Default value of the <see cref="Channel"/>.
    /// </summary>
    public static readonly Channel Default;

    #endregion
    }
  }
