/*
 * Describes a Wi-Fi channel as an immutable value: a base frequency, a primary frequency and an
 * optional secondary frequency, all in megahertz. Both constructors check each frequency against
 * the static lookup tables in TryConvertFrequencyToNumber and TryGetWidth, then store the derived
 * channel numbers, part widths and band. A frequency either table does not list makes them throw
 * ParameterException. Equality, hashing and ordering look only at the three frequencies, while the
 * formatting methods read the derived fields. The static helpers convert between numbers and
 * frequencies, map a 20 MHz frequency to its wider block, and test spectral overlap. Every Try
 * method signals failure by leaving 0 in its out value.
 */
using System;
using System.Diagnostics;
using BaseFramework.Core.Exceptions;
using JetBrains.Annotations;

namespace LorlaTo.Core.Data
{
	/// <summary>
	/// An IEEE-802.11 radio channel description.
	/// </summary>
	[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
	public readonly struct Channel : IEquatable<Channel>, IComparable, IComparable<Channel>
	{
		/// <summary>
		/// An "empty"/"default" channel definition, meaning "unset or not applicable".
		/// </summary>
		[UsedImplicitly]
		public static readonly Channel Default = default;

		/// <summary>
		/// The declared frequency of the channel (in megahertz), which serves as its "serial number".
		/// </summary>
		public double BaseFrequency => m_BaseFrequency;

		/// <summary>
		/// The primary frequency of the channel (in megahertz).
		/// </summary>
		[UsedImplicitly]
		public double PrimaryFrequency => m_PrimaryFrequency;
		
		/// <summary>
		/// The secondary frequency of the channel (in megahertz).
		/// </summary>
		[UsedImplicitly]
		public double SecondaryFrequency => m_SecondaryFrequency;

		/// <summary>
		/// The declared number of the channel, which serves as its "serial number".
		/// </summary>
		[UsedImplicitly]
		public int BaseNumber => m_BaseNumber;

		/// <summary>
		/// The number of the primary channel.
		/// </summary>
		[UsedImplicitly]
		public int PrimaryNumber => m_PrimaryNumber;

		/// <summary>
		/// The number of the secondary channel.
		/// </summary>
		[UsedImplicitly]
		public int SecondaryNumber => m_SecondaryNumber;

		/// <summary>
		/// The width of the primary part of the channel (in megahertz).
		/// </summary>
		[UsedImplicitly]
		public double PrimaryWidth => m_PrimaryWidth;

		/// <summary>
		/// The width of the secondary part of the channel (in megahertz).
		/// </summary>
		[UsedImplicitly]
		public double SecondaryWidth => m_SecondaryWidth;

		/// <summary>
		/// The total width of the channel (in megahertz).
		/// </summary>
		[UsedImplicitly]
		public double Width => (m_PrimaryWidth + m_SecondaryWidth);

		/// <summary>
		/// The band the channel belongs (presumably) to.
		/// </summary>
		[UsedImplicitly]
		public BandType Band => m_Band;

		/// <summary>
		/// Debugger display.
		/// </summary>
		[UsedImplicitly]
		private string GetDebuggerDisplay () =>
			ToString();

		/// <summary>
		/// Encapsulates the declared frequency of the channel (in megahertz).
		/// </summary>
		private readonly double m_BaseFrequency;

		/// <summary>
		/// Encapsulates the primary frequency of the channel (in megahertz).
		/// </summary>
		private readonly double m_PrimaryFrequency;

		/// <summary>
		/// Encapsulates the secondary frequency of the channel (in megahertz).
		/// </summary>
		private readonly double m_SecondaryFrequency;

		/// <summary>
		/// Encapsulates the declared number of the channel.
		/// </summary>
		private readonly int m_BaseNumber;

		/// <summary>
		/// Encapsulates the number of the primary channel.
		/// </summary>
		private readonly int m_PrimaryNumber;
		
		/// <summary>
		/// Encapsulates the number of the secondary channel.
		/// </summary>
		private readonly int m_SecondaryNumber;

		/// <summary>
		/// Encapsulates the width of the primary part of the channel (in megahertz).
		/// </summary>
		private readonly double m_PrimaryWidth;

		/// <summary>
		/// Encapsulates the width of the secondary part of the channel (in megahertz).
		/// </summary>
		private readonly double m_SecondaryWidth;

		/// <summary>
		/// Encapsulates the band the channel belongs (presumably) to.
		/// </summary>
		private readonly BandType m_Band;

		#region Construction
		
		/// <summary>
		/// Constructs a channel from the specified primary frequency.
		/// </summary>
		public Channel (double frequency)
		{
			// Base and primary are the same frequency here, so TryGetWidth sees no bonding on 2.4
			// GHz and gives 20. On 5 and 6 GHz the width comes straight from the table. For
			// example, 2437 gives number (2437 - 2407) / 5 = 6, Band24 and width 20, while 5190
			// gives number 38, Band5 and width 40. An unlisted frequency throws before any field
			// is assigned.
			if (!TryConvertFrequencyToNumber(frequency, out var number, out var band) ||
				!TryGetWidth(frequency, frequency, out var width)) throw new ParameterException(nameof(frequency), frequency);

			// No secondary part exists, so its frequency, number and width stay 0. IsIntersects
			// skips zero-width parts, and GetWidthFormatted then prints only the primary width.
			this.m_BaseFrequency      = frequency;
			this.m_PrimaryFrequency   = frequency;
			this.m_SecondaryFrequency = 0;
			this.m_BaseNumber         = number;
			this.m_PrimaryNumber      = number;
			this.m_SecondaryNumber    = 0;
			this.m_PrimaryWidth       = width;
			this.m_SecondaryWidth     = 0;
			this.m_Band               = band;
		}

		/// <summary>
		/// Constructs a channel from the specified base, primary and secondary frequencies.
		/// </summary>
		/// <param name="baseFrequency">The base frequency.</param>
		/// <param name="primaryFrequency">The primary frequency.</param>
		/// <param name="secondaryFrequency">The secondary frequency.</param>
		public Channel (
			double baseFrequency, 
			double primaryFrequency, 
			double secondaryFrequency = 0)
		{
			// The base frequency alone fixes the band of the whole channel. The primary and
			// secondary frequencies are then required to fall in that same band.
			if (!TryConvertFrequencyToNumber(baseFrequency, out var baseNumber, out var baseBand))
				throw new ParameterException(nameof(baseFrequency), baseFrequency);

			// The width is looked up with the base as second argument, so a 2.4 GHz primary from
			// 2422 to 2462 counts as 40 MHz whenever it differs from the base. For example, base
			// 2412 with primary 2422 gives width 40 and base number 1. On 5 and 6 GHz the primary
			// frequency alone decides the width, e.g. 5210 gives 80.
			if (!TryConvertFrequencyToNumber(primaryFrequency, out var primaryNumber, out var primaryBand) ||
				primaryBand != baseBand || !TryGetWidth(primaryFrequency, baseFrequency, out var primaryWidth))
				throw new ParameterException(nameof(primaryFrequency), primaryFrequency);

			int secondaryNumber;
			double secondaryWidth;
			// An exact 0, which is also the parameter default, means "no secondary part". Any
			// other value must be a listed frequency in the base band, or the constructor throws.
			if (secondaryFrequency == 0)
			{
				secondaryNumber = 0;
				secondaryWidth = 0;
			}
			else
			{
				// Passing the secondary frequency as both arguments means a 2.4 GHz secondary
				// always gets width 20. A 5 or 6 GHz secondary takes whatever width its table row
				// gives.
				if (!TryConvertFrequencyToNumber(secondaryFrequency, out secondaryNumber, out var secondaryBand) ||
				    secondaryBand != baseBand || !TryGetWidth(secondaryFrequency, secondaryFrequency, out secondaryWidth))
					throw new ParameterException(nameof(secondaryFrequency), secondaryFrequency);
			}
			
			// Fields are written only after every check has passed, so a constructed channel never
			// holds a half-validated mix.
			this.m_BaseFrequency      = baseFrequency;
			this.m_PrimaryFrequency   = primaryFrequency;
			this.m_SecondaryFrequency = secondaryFrequency;
			this.m_BaseNumber         = baseNumber;
			this.m_PrimaryNumber      = primaryNumber;
			this.m_SecondaryNumber    = secondaryNumber;
			this.m_PrimaryWidth       = primaryWidth;
			this.m_SecondaryWidth     = secondaryWidth;
			// The band of the base frequency is stored. The checks above guarantee the primary and
			// secondary parts share it.
			this.m_Band               = baseBand;
		}

		#endregion

		#region Comparison

		/// <summary>
		/// Compares to other instance, throws an exception if the passed one is not suitable.
		/// </summary>
		public int CompareTo(object instance)
		{
			// Unlike Equals(object), a null or non-Channel argument makes this throw
			// ParameterException instead of returning a result.
			if (!(instance is Channel s)) throw new ParameterException(nameof(instance), instance);

	    	return CompareTo(s);
		}

		/// <summary>
		/// Orders channels by base frequency first, then primary, then secondary, like comparing a
		/// three-part key.
		/// </summary>
		public int CompareTo(Channel instance)
		{
			// Only frequencies are compared, because numbers, widths and band are derived from
			// them in the constructors. For example, base 2412 sorts before base 2417 regardless
			// of the other fields, and Default, with all zeros, sorts before any constructed
			// channel.
			var result = m_BaseFrequency.CompareTo(instance.m_BaseFrequency);
			if (result == 0)
			{
				result = m_PrimaryFrequency.CompareTo(instance.m_PrimaryFrequency);
				if (result == 0) result = m_SecondaryFrequency.CompareTo(instance.m_SecondaryFrequency);
			}
			return result;
		}

		/// <summary>
		/// Compares to other instance.
		/// </summary>
		public override bool Equals(object instance)
		{
			// A null or boxed non-Channel value simply yields false.
			return (instance is Channel s) && Equals(s);
		}

		/// <summary>
		/// Uses the same three frequencies as CompareTo, so Equals is true exactly when CompareTo
		/// returns 0 for ordinary frequency values.
		/// </summary>
		public bool Equals(Channel instance)
		{
			// Derived fields are left out of the test; for channels built by the constructors they
			// follow from the frequencies anyway.
			return (m_BaseFrequency.Equals(instance.m_BaseFrequency) && 
				  m_PrimaryFrequency.Equals(instance.m_PrimaryFrequency) && 
				  m_SecondaryFrequency.Equals(instance.m_SecondaryFrequency));
		}

		/// <summary>
		/// Returns hash-code of the instance.
		/// </summary>
		public override int GetHashCode()
		{
			// The hash is built from the same three frequencies that Equals uses, so equal
			// channels always produce equal hash codes.
			return 17 + 23 * m_BaseFrequency.GetHashCode() + 23 * m_PrimaryFrequency.GetHashCode() +
				23 * m_SecondaryFrequency.GetHashCode();
		}

		#endregion

		#region Formatting

		/// <summary>
		/// Returns formatted channel width.
		/// </summary>
		public string GetWidthFormatted()
		{
			string
				formatted;
			// A secondary width of 0 means a single part, printed as just the primary width, e.g.
			// "40".
			if (m_SecondaryWidth == 0)
				formatted = m_PrimaryWidth.ToString("#0");
			else
			{
				// Both parts are printed joined by a plus sign, e.g. primary 80 and secondary 80
				// give "80+80".
				formatted = $"{m_PrimaryWidth:#0}+{m_SecondaryWidth:0#}";
			}

			return formatted;
		}

		/// <summary>
		/// Returns formatted channel number.
		/// </summary>
		public string GetChannelFormatted (string? unknown = null)
		{
			string
				formatted;
			// The format depends on the stored band. An unrecognised band falls to the default
			// branch.
			switch (m_Band)
			{
				case BandType.Band24:
					// A 2.4 GHz channel whose primary is its base number is printed as just that
					// number, e.g. "6".
					if (m_BaseNumber == m_PrimaryNumber)
						formatted = m_BaseNumber.ToString();
					else
					{
						// When bonded, the base number is followed by the direction of the
						// primary. Math.Sign yields -1 or +1, and the "+0;-0" format keeps the
						// sign. For example, base 1 with primary 3 prints "1, +1", and base 9 with
						// primary 7 prints "9, -1".
						formatted = $"{m_BaseNumber}, {Math.Sign(m_PrimaryNumber - m_BaseNumber):+0;-0}";
					}
					break;

				case BandType.Band5:
				case BandType.Band6:
					// For 5 and 6 GHz only the base number is shown, with no bonding direction.
					formatted = m_BaseNumber.ToString();
					break;

				default:
					// The caller's text replaces "Unknown" when supplied; null falls back to
					// "Unknown".
					formatted = unknown ?? "Unknown";
					break;
			}

			return formatted;
		}

		/// <summary>
		/// Returns formatted channel and band.
		/// </summary>
		public string GetChannelAndBandFormatted(string? units = null)
		{
			// GetChannelFormatted is called with no argument, so an unrecognised band shows
			// "Unknown" here. The band text comes from BandTypeHelpers.Format with the given
			// units.
			return GetChannelFormatted() + " (" + BandTypeHelpers.Format(m_Band, units) + ")";
		}

		#endregion

		#region Converting
		
		/// <summary>
		/// The debugger display also uses this text, with the band always formatted in GHz.
		/// </summary>
		public override string ToString ()
		{
			// Example result for new Channel(2437): channel 6, primary 6, secondary 0, followed by
			// the width "20 MHz".
			return
				$"{nameof(Channel)}: {BandTypeHelpers.Format(m_Band, "GHz")} :: {m_BaseNumber} (Primary: {m_PrimaryNumber}, Secondary: {m_SecondaryNumber}) :: {GetWidthFormatted()} MHz";
		}
		
		#endregion

		#region Logic
		
		/// <summary>
		/// Tries to get a channel width.
		/// </summary>
		public static bool TryGetWidth (
			double primaryFrequency,
			double baseFrequency,
			out double width)
		{
			// The width is found by exact double matching against fixed frequency lists, so a
			// value such as 2437.5 matches nothing and gives width 0 and false.
			switch (primaryFrequency)
			{
				// The 2.4 GHz frequencies 2422 to 2462 are the only rows whose result depends on
				// the second argument.
				case 2422.0d: case 2427.0d: case 2432.0d: case 2437.0d:
				case 2442.0d: case 2447.0d: case 2452.0d: case 2457.0d: case 2462.0d:
					// Example: primary 2437 with base 2437 gives 20, and primary 2437 with base
					// 2427 gives 40.
					width = (baseFrequency != primaryFrequency) ? 40 : 20;
					break;
				
				// These rows are always 20 MHz. They include the 2.4 GHz frequencies at the band
				// edges, which never get 40 here, and the 20 MHz spaced 5 and 6 GHz frequencies.
				case 2412.0d: case 2417.0d: case 2467.0d: case 2472.0d: case 2484.0d:
				case 5180.0d: case 5200.0d: case 5220.0d: case 5240.0d:
				case 5260.0d: case 5280.0d: case 5300.0d: case 5320.0d:
				case 5340.0d: case 5360.0d: case 5380.0d: case 5400.0d:
				case 5420.0d: case 5440.0d: case 5460.0d: case 5480.0d:
				case 5500.0d: case 5520.0d: case 5540.0d: case 5560.0d:
				case 5580.0d: case 5600.0d: case 5620.0d: case 5640.0d:
				case 5660.0d: case 5680.0d: case 5700.0d: case 5720.0d:
				case 5745.0d: case 5765.0d: case 5785.0d: case 5805.0d: case 5825.0d: case 5845.0d: case 5865.0d: case 5885.0d:
				case 5955.0d: case 5975.0d: case 5995.0d: case 6015.0d:
				case 6035.0d: case 6055.0d: case 6075.0d: case 6095.0d:
				case 6115.0d: case 6135.0d: case 6155.0d: case 6175.0d:
				case 6195.0d: case 6215.0d: case 6235.0d: case 6255.0d:
				case 6275.0d: case 6295.0d: case 6315.0d: case 6335.0d:
				case 6355.0d: case 6375.0d: case 6395.0d: case 6415.0d:
				case 6435.0d: case 6455.0d: case 6475.0d: case 6495.0d:
				case 6515.0d: case 6535.0d: case 6555.0d: case 6575.0d:
				case 6595.0d: case 6615.0d: case 6635.0d: case 6655.0d:
				case 6675.0d: case 6695.0d: case 6715.0d: case 6735.0d:
				case 6755.0d: case 6775.0d: case 6795.0d: case 6815.0d:
				case 6835.0d: case 6855.0d: case 6875.0d: case 6895.0d:
				case 6915.0d: case 6935.0d: case 6955.0d: case 6975.0d:
				case 6995.0d: case 7015.0d: case 7035.0d: case 7055.0d:
				case 7075.0d: case 7095.0d: case 7115.0d:
					width = 20;
					break;
				
				// These rows are 40 MHz: each lies midway between two neighbouring 20 MHz entries,
				// e.g. 5190 between 5180 and 5200.
				case 5190.0d: case 5230.0d: case 5270.0d: case 5310.0d:
				case 5350.0d: case 5390.0d: case 5430.0d: case 5470.0d:
				case 5510.0d: case 5550.0d: case 5590.0d: case 5630.0d:
				case 5670.0d: case 5710.0d: case 5755.0d: case 5795.0d: case 5835.0d: case 5875.0d:
				case 5965.0d: case 6005.0d: case 6045.0d: case 6085.0d:
				case 6125.0d: case 6165.0d: case 6205.0d: case 6245.0d:
				case 6285.0d: case 6325.0d: case 6365.0d: case 6405.0d:
				case 6445.0d: case 6485.0d: case 6525.0d: case 6565.0d:
				case 6605.0d: case 6645.0d: case 6685.0d: case 6725.0d:
				case 6765.0d: case 6805.0d: case 6845.0d: case 6885.0d:
				case 6925.0d: case 6965.0d: case 7005.0d: case 7045.0d:
				case 7085.0d:
					width = 40;
					break;
				
				// These rows are 80 MHz: each lies at the centre of four consecutive 20 MHz
				// entries, e.g. 5210 for 5180 through 5240.
				case 5210.0d: case 5290.0d: case 5370.0d: case 5450.0d:
				case 5530.0d: case 5610.0d: case 5690.0d: case 5775.0d: case 5855.0d:
				case 5985.0d: case 6065.0d: case 6145.0d: case 6225.0d:
				case 6305.0d: case 6385.0d: case 6465.0d: case 6545.0d:
				case 6625.0d: case 6705.0d: case 6785.0d: case 6865.0d:
				case 6945.0d: case 7025.0d:
					width = 80;
					break;
				
				// These rows are 160 MHz: each lies at the centre of eight consecutive 20 MHz
				// entries, e.g. 5250 for 5180 through 5320.
				case 5250.0d: case 5410.0d: case 5570.0d: case 5815.0d:
				case 6025.0d: case 6185.0d: case 6345.0d: case 6505.0d:
				case 6665.0d: case 6825.0d: case 6985.0d:
					width = 160;
					break;
				
				// These 6 GHz rows are 320 MHz, e.g. 6105.
				case 6105.0d: case 6265.0d: case 6425.0d: case 6585.0d:
				case 6745.0d: case 6905.0d:
					width = 320;
					break;
				
				default:
					width = 0;
					break;
			}

			// Zero serves as the "not found" marker, so the return value only reports whether some
			// row matched.
			return width != 0;
		}

		/// <summary>
		/// Tries to convert a legacy IEEE-802.11 channel number into the respective frequency.
		/// </summary>
		public static bool TryConvertLegacyNumberToFrequency (int number, out double frequency)
		{
			// There is no band parameter, so numbers 1 to 13 always resolve to 2.4 GHz. 6 GHz
			// numbers therefore cannot be expressed here.
			switch (number)
			{
				case  1: case 5: case  9: case 13:
				case 2: case 6: case 10:
				case 3: case 7: case 11:
				case 4: case 8: case 12:
					// Example: number 6 gives 2407 + 5 * 6 = 2437.
					frequency = 2407 + 5 * number;
					break;
				
				// Channel 14 sits outside the 5 MHz spacing and is mapped directly.
				case 14:
					frequency = 2484;
					break;
				
				case 36:
				case 38:
				case 40:
				case 42:
				case 44:
				case 46:
				case 48:
				case 50:
				case 52:
				case 54:
				case 56:
				case 58:
				case 60:
				case 62:
				case 64:
				case 68:
				case 70:
				case 72:
				case 74:
				case 76:
				case 78:
				case 80:
				case 82:
				case 84:
				case 86:
				case 88:
				case 90:
				case 92:
				case 94:
				case 96:
				case 100:
				case 102:
				case 104:
				case 106:
				case 108:
				case 110:
				case 112:
				case 114:
				case 116:
				case 118:
				case 120:
				case 122:
				case 124:
				case 126:
				case 128:
				case 132:
				case 134:
				case 136:
				case 138:
				case 140:
				case 142:
				case 144:
				case 149:
				case 151:
				case 153:
				case 155:
				case 157:
				case 159:
				case 161:
				case 163:
				case 165:
				case 167:
				case 169:
				case 171:
				case 173:
				case 175:
				case 177:
					// Example: 36 gives 5000 + 5 * 36 = 5180, and 149 gives 5745. Numbers missing
					// from this list, such as 66 or 146, return 0 and false.
					frequency = 5000 + 5 * number;
					break;
				
				default:
					frequency = 0;
					break;
			}

			return frequency != 0;
		}
		
		/// <summary>
		/// Tries to convert an IEEE-802.11 channel number into the respective frequency.
		/// </summary>
		public static bool TryConvertNumberToFrequency (
			int number, BandType band, out double frequency)
		{
			// The band decides the formula, because the same number exists in several bands. For
			// example, number 1 gives 2412 in Band24 and 5955 in Band6.
			switch (band)
			{
				case BandType.Band24:
					switch (number)
					{
						case 1: case 2: case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12: case 13:
							frequency = 2407 + 5 * number;
							break;
						
						case 14:
							frequency = 2484;
							break;
						
						default:
							frequency = 0;
							break;
					}
					break;
				
				case BandType.Band5:
					switch (number)
					{
						case 36: case 38: case 40: case 42: case 44: case 46: case 48: case 50: case 52: case 54: case 56: case 58: case 60: case 62:
						case 64: case 68: case 70: case 72: case 74: case 76: case 78: case 80: case 82: case 84: case 86: case 88: case 90: case 92:
						case 94: case 96: case 100: case 102: case 104: case 106: case 108: case 110: case 112: case 114: case 116: case 118: case 120: case 122:
						case 124: case 126: case 128: case 132: case 134: case 136: case 138: case 140: case 142: case 144: case 149: case 151: case 153: case 155:
						case 157: case 159: case 161: case 163: case 165: case 167: case 169: case 171: case 173: case 175: case 177:
							frequency = 5000 + 5 * number;
							break;
						
						default:
							frequency = 0;
							break;
					}
					break;
				
				case BandType.Band6:
					switch (number)
					{
						case 1: case 3: case 5: case 7: case 9: case 11: case 13: case 15: case 17: case 19:
						case 21: case 23: case 25: case 27: case 29: case 31: case 33: case 35: case 37: case 39:
						case 41: case 43: case 45: case 47: case 49: case 51: case 53: case 55: case 57: case 59:
						case 61: case 63: case 65: case 67: case 69: case 71: case 73: case 75: case 77: case 79:
						case 81: case 83: case 85: case 87: case 89: case 91: case 93: case 95: case 97: case 99:
						case 101: case 103: case 105: case 107: case 109: case 111: case 113: case 115: case 117: case 119:
						case 121: case 123: case 125: case 127: case 129: case 131: case 133: case 135: case 137: case 139:
						case 141: case 143: case 145: case 147: case 149: case 151: case 153: case 155: case 157: case 159:
						case 161: case 163: case 165: case 167: case 169: case 171: case 173: case 175: case 177: case 179:
						case 181: case 183: case 185: case 187: case 189: case 191: case 193: case 195: case 197: case 199:
						case 201: case 203: case 205: case 207: case 209: case 211: case 213: case 215: case 217: case 219:
						case 221: case 225: case 227: case 229: case 233:
							// Example: 6 GHz number 5 gives 5950 + 5 * 5 = 5975. Only the listed
							// odd numbers are accepted, so 223 and 231 return false.
							frequency = 5950 + 5 * number;
							break;

						default:
							frequency = 0;
							break;
					}
					break;
				
				// Any band other than the three handled, including Unknown, yields 0 and false.
				default:
					frequency = 0;
					break;
			}

			return frequency != 0;
		}
		
		/// <summary>
		/// Tries to convert a frequency into a legacy IEEE-802.11 channel number.
		/// </summary>
		public static bool TryConvertFrequencyToLegacyNumber(double frequency, out int number)
		{
			// This is the inverse of TryConvertLegacyNumberToFrequency. 6 GHz frequencies are not
			// listed, so they return 0 and false.
			switch (frequency)
			{
				case 2412.0d: case 2417.0d: case 2422.0d: case 2427.0d: case 2432.0d: case 2437.0d: case 2442.0d: case 2447.0d:
				case 2452.0d: case 2457.0d: case 2462.0d: case 2467.0d: case 2472.0d:
					// For the listed values the division is exact, e.g. (2462 - 2407) / 5 = 11.
					number = (int) ((frequency - 2407) / 5);
					break;
				
				case 2484.0d:
					number = 14;
					break;
				
				case 5180.0d: case 5190.0d: case 5200.0d: case 5210.0d: case 5220.0d: case 5230.0d: case 5240.0d: case 5250.0d:
				case 5260.0d: case 5270.0d: case 5280.0d: case 5290.0d: case 5300.0d: case 5310.0d: case 5320.0d: case 5340.0d:
				case 5350.0d: case 5360.0d: case 5370.0d: case 5380.0d: case 5390.0d: case 5400.0d: case 5410.0d: case 5420.0d: case 5430.0d: case 5440.0d: case 5450.0d: case 5460.0d: case 5470.0d: case 5480.0d:
				case 5500.0d: case 5510.0d: case 5520.0d: case 5530.0d: case 5540.0d: case 5550.0d: case 5560.0d: case 5570.0d: case 5580.0d: case 5590.0d: case 5600.0d: case 5610.0d: case 5620.0d: case 5630.0d: case 5640.0d:
				case 5660.0d: case 5670.0d: case 5680.0d: case 5690.0d: case 5700.0d:
				case 5710.0d: case 5720.0d: case 5745.0d:
				case 5755.0d: case 5765.0d: case 5775.0d: case 5785.0d: case 5795.0d: case 5805.0d:
				case 5815.0d: case 5825.0d: case 5835.0d: case 5845.0d: case 5855.0d: case 5865.0d: case 5875.0d: case 5885.0d:
					// Bonded centre frequencies are accepted too and give their own numbers, e.g.
					// 5190 gives 38 and 5745 gives 149.
					number = (int) Math.Round((frequency - 5000) / 5);
					break;
				
				default:
					number = 0;
					break;
			}

			return number != 0;
		}
		
		/// <summary>
		/// Tries to convert a frequency into an IEEE-802.11 channel number.
		/// </summary>
		public static bool TryConvertFrequencyToNumber (
			double frequency, out int number, out BandType band)
		{
			// Returns both the number and the band, because the same number can appear in
			// different bands, e.g. 2412 and 5955 both give 1. The constructors rely on the band
			// output to keep all parts of a channel in one band.
			switch (frequency)
			{
				case 2412.0d: case 2417.0d: case 2422.0d: case 2427.0d: case 2432.0d: case 2437.0d: case 2442.0d: case 2447.0d:
				case 2452.0d: case 2457.0d: case 2462.0d: case 2467.0d: case 2472.0d:
					(number, band) = ((int) ((frequency - 2407) / 5), BandType.Band24);
					break;
				
				case 2484.0d:
					(number, band) = (14, BandType.Band24);
					break;
				
				case 5180.0d: case 5190.0d: case 5200.0d: case 5210.0d: case 5220.0d: case 5230.0d: case 5240.0d: case 5250.0d:
				case 5260.0d: case 5270.0d: case 5280.0d: case 5290.0d: case 5300.0d: case 5310.0d: case 5320.0d: case 5340.0d:
				case 5350.0d: case 5360.0d: case 5370.0d: case 5380.0d: case 5390.0d: case 5400.0d: case 5410.0d: case 5420.0d: case 5430.0d: case 5440.0d: case 5450.0d: case 5460.0d: case 5470.0d: case 5480.0d:
				case 5500.0d: case 5510.0d: case 5520.0d: case 5530.0d: case 5540.0d: case 5550.0d: case 5560.0d: case 5570.0d: case 5580.0d: case 5590.0d: case 5600.0d: case 5610.0d: case 5620.0d: case 5630.0d: case 5640.0d:
				case 5660.0d: case 5670.0d: case 5680.0d: case 5690.0d: case 5700.0d:
				case 5710.0d: case 5720.0d: case 5745.0d:
				case 5755.0d: case 5765.0d: case 5775.0d: case 5785.0d: case 5795.0d: case 5805.0d:
				case 5815.0d: case 5825.0d: case 5835.0d: case 5845.0d: case 5855.0d: case 5865.0d: case 5875.0d: case 5885.0d:
					(number, band) = ((int) Math.Round((frequency - 5000) / 5), BandType.Band5);
					break;
				
				// Example for this row: 5955 gives Math.Round((5955 - 5950) / 5) = 1 in Band6, and
				// 7115 gives 233.
				case 5955.0d: case 5965.0d: case 5975.0d: case 5985.0d: case 5995.0d: case 6005.0d: case 6015.0d: case 6025.0d: case 6035.0d: case 6045.0d: case 6055.0d: case 6065.0d: case 6075.0d: case 6085.0d: case 6095.0d: case 6105.0d: case 6115.0d: case 6125.0d: case 6135.0d: case 6145.0d: case 6155.0d: case 6165.0d: case 6175.0d: case 6185.0d: case 6195.0d: case 6205.0d: case 6215.0d: case 6225.0d: case 6235.0d: case 6245.0d: case 6255.0d: case 6265.0d: case 6275.0d: case 6285.0d: case 6295.0d: case 6305.0d: case 6315.0d: case 6325.0d: case 6335.0d: case 6345.0d: case 6355.0d: case 6365.0d: case 6375.0d: case 6385.0d: case 6395.0d: case 6405.0d: case 6415.0d: case 6425.0d: case 6435.0d: case 6445.0d: case 6455.0d: case 6465.0d: case 6475.0d: case 6485.0d: case 6495.0d: case 6505.0d: case 6515.0d: case 6525.0d: case 6535.0d: case 6545.0d: case 6555.0d: case 6565.0d: case 6575.0d: case 6585.0d: case 6595.0d: case 6605.0d: case 6615.0d: case 6625.0d: case 6635.0d: case 6645.0d: case 6655.0d: case 6665.0d: case 6675.0d: case 6685.0d: case 6695.0d: case 6705.0d: case 6715.0d: case 6725.0d: case 6735.0d: case 6745.0d: case 6755.0d: case 6765.0d: case 6775.0d: case 6785.0d: case 6795.0d: case 6805.0d: case 6815.0d: case 6825.0d: case 6835.0d: case 6845.0d: case 6855.0d: case 6865.0d: case 6875.0d: case 6885.0d: case 6895.0d: case 6905.0d: case 6915.0d: case 6925.0d: case 6935.0d: case 6945.0d: case 6955.0d: case 6965.0d: case 6975.0d: case 6985.0d: case 6995.0d: case 7005.0d: case 7015.0d: case 7025.0d: case 7035.0d: case 7045.0d: case 7055.0d: case 7075.0d: case 7085.0d: case 7095.0d: case 7115.0d:
					(number, band) = ((int) Math.Round((frequency - 5950) / 5), BandType.Band6);
					break;
				
				default:
					(number, band) = (0, BandType.Unknown);
					break;
			}

			// Both conditions are needed. The default branch sets number 0 and band Unknown, and
			// no listed frequency produces number 0.
			return (number != 0 && band != BandType.Unknown);
		}

		/// <summary>
		/// Tries to get primary frequency.
		/// </summary>
		public static bool TryGetPrimaryFrequency (
			double frequency, 
			double width,
			bool is24low,
			out double primary)
		{
			// Maps a 20 MHz channel frequency and a target width to the frequency of the block of
			// that width containing it. Each non-zero result is a frequency that TryGetWidth maps
			// to the same width. On 2.4 GHz that holds when the input is given as the base, so the
			// input and result can be passed as base and primary to the three-argument
			// constructor.
			switch (width)
			{
				// At 20 MHz every listed channel frequency maps to itself. is24low is ignored
				// here.
				case 20.0d:
				{
					switch (frequency)
					{
						case 2412.0d:
							primary = 2412;
							break;
						
						case 2417.0d:
							primary = 2417;
							break;
						
						case 2422.0d:
							primary = 2422;
							break;
						
						case 2427.0d:
							primary = 2427;
							break;
						
						case 2432.0d:
							primary = 2432;
							break;
						
						case 2437.0d:
							primary = 2437;
							break;
						
						case 2442.0d:
							primary = 2442;
							break;
						
						case 2447.0d:
							primary = 2447;
							break;
						
						case 2452.0d:
							primary = 2452;
							break;
						
						case 2457.0d:
							primary = 2457;
							break;
						
						case 2462.0d:
							primary = 2462;
							break;
						
						case 2467.0d:
							primary = 2467;
							break;
						
						case 2472.0d:
							primary = 2472;
							break;
						
						case 2484.0d:
							primary = 2484;
							break;
						
						case 5180.0d:
							primary = 5180;
							break;
						
						case 5200.0d:
							primary = 5200;
							break;
						
						case 5220.0d:
							primary = 5220;
							break;
						
						case 5240.0d:
							primary = 5240;
							break;
						
						case 5260.0d:
							primary = 5260;
							break;
						
						case 5280.0d:
							primary = 5280;
							break;
						
						case 5300.0d:
							primary = 5300;
							break;
						
						case 5320.0d:
							primary = 5320;
							break;
						
						case 5340.0d:
							primary = 5340;
							break;
						
						case 5360.0d:
							primary = 5360;
							break;
						
						case 5380.0d:
							primary = 5380;
							break;
						
						case 5400.0d:
							primary = 5400;
							break;
						
						case 5420.0d:
							primary = 5420;
							break;
						
						case 5440.0d:
							primary = 5440;
							break;
						
						case 5460.0d:
							primary = 5460;
							break;
						
						case 5480.0d:
							primary = 5480;
							break;
						
						case 5500.0d:
							primary = 5500;
							break;
						
						case 5520.0d:
							primary = 5520;
							break;
						
						case 5540.0d:
							primary = 5540;
							break;
						
						case 5560.0d:
							primary = 5560;
							break;
						
						case 5580.0d:
							primary = 5580;
							break;
						
						case 5600.0d:
							primary = 5600;
							break;
						
						case 5620.0d:
							primary = 5620;
							break;
						
						case 5640.0d:
							primary = 5640;
							break;
						
						case 5660.0d:
							primary = 5660;
							break;
						
						case 5680.0d:
							primary = 5680;
							break;
						
						case 5700.0d:
							primary = 5700;
							break;
						
						case 5720.0d:
							primary = 5720;
							break;
						
						case 5745.0d:
							primary = 5745;
							break;
						
						case 5765.0d:
							primary = 5765;
							break;
						
						case 5785.0d:
							primary = 5785;
							break;
						
						case 5805.0d:
							primary = 5805;
							break;
						
						case 5825.0d:
							primary = 5825;
							break;
						
						case 5845.0d:
							primary = 5845;
							break;
						
						case 5865.0d:
							primary = 5865;
							break;
						
						case 5885.0d:
							primary = 5885;
							break;
						
						case 5955.0d:
							primary = 5955;
							break;
						
						case 5975.0d:
							primary = 5975;
							break;
						
						case 5995.0d:
							primary = 5995;
							break;
						
						case 6015.0d:
							primary = 6015;
							break;
						
						case 6035.0d:
							primary = 6035;
							break;
						
						case 6055.0d:
							primary = 6055;
							break;
						
						case 6075.0d:
							primary = 6075;
							break;
						
						case 6095.0d:
							primary = 6095;
							break;
						
						case 6115.0d:
							primary = 6115;
							break;
						
						case 6135.0d:
							primary = 6135;
							break;
						
						case 6155.0d:
							primary = 6155;
							break;
						
						case 6175.0d:
							primary = 6175;
							break;
						
						case 6195.0d:
							primary = 6195;
							break;
						
						case 6215.0d:
							primary = 6215;
							break;
						
						case 6235.0d:
							primary = 6235;
							break;
						
						case 6255.0d:
							primary = 6255;
							break;
						
						case 6275.0d:
							primary = 6275;
							break;
						
						case 6295.0d:
							primary = 6295;
							break;
						
						case 6315.0d:
							primary = 6315;
							break;
						
						case 6335.0d:
							primary = 6335;
							break;
						
						case 6355.0d:
							primary = 6355;
							break;
						
						case 6375.0d:
							primary = 6375;
							break;
						
						case 6395.0d:
							primary = 6395;
							break;
						
						case 6415.0d:
							primary = 6415;
							break;
						
						case 6435.0d:
							primary = 6435;
							break;
						
						case 6455.0d:
							primary = 6455;
							break;
						
						case 6475.0d:
							primary = 6475;
							break;
						
						case 6495.0d:
							primary = 6495;
							break;
						
						case 6515.0d:
							primary = 6515;
							break;
						
						case 6535.0d:
							primary = 6535;
							break;
						
						case 6555.0d:
							primary = 6555;
							break;
						
						case 6575.0d:
							primary = 6575;
							break;
						
						case 6595.0d:
							primary = 6595;
							break;
						
						case 6615.0d:
							primary = 6615;
							break;
						
						case 6635.0d:
							primary = 6635;
							break;
						
						case 6655.0d:
							primary = 6655;
							break;
						
						case 6675.0d:
							primary = 6675;
							break;
						
						case 6695.0d:
							primary = 6695;
							break;
						
						case 6715.0d:
							primary = 6715;
							break;
						
						case 6735.0d:
							primary = 6735;
							break;
						
						case 6755.0d:
							primary = 6755;
							break;
						
						case 6775.0d:
							primary = 6775;
							break;
						
						case 6795.0d:
							primary = 6795;
							break;
						
						case 6815.0d:
							primary = 6815;
							break;
						
						case 6835.0d:
							primary = 6835;
							break;
						
						case 6855.0d:
							primary = 6855;
							break;
						
						case 6875.0d:
							primary = 6875;
							break;
						
						case 6895.0d:
							primary = 6895;
							break;
						
						case 6915.0d:
							primary = 6915;
							break;
						
						case 6935.0d:
							primary = 6935;
							break;
						
						case 6955.0d:
							primary = 6955;
							break;
						
						case 6975.0d:
							primary = 6975;
							break;
						
						case 6995.0d:
							primary = 6995;
							break;
						
						case 7015.0d:
							primary = 7015;
							break;
						
						case 7035.0d:
							primary = 7035;
							break;
						
						case 7055.0d:
							primary = 7055;
							break;
						
						case 7075.0d:
							primary = 7075;
							break;
						
						case 7095.0d:
							primary = 7095;
							break;
						
						case 7115.0d:
							primary = 7115;
							break;
						
						default:
							primary = 0;
							break;
					}
					break;
				}
				
				// Only the 2.4 GHz rows use is24low. True moves 10 MHz down and false moves 10 MHz
				// up, and any result outside 2422 to 2462 becomes 0. For example, 2437 gives 2427
				// when low and 2447 when high, while 2412 when low and 2457 when high both fail.
				// 2484 has no row, so it fails at this width.
				case 40.0d:
				{
					switch (frequency)
					{
						case 2412.0d:
							primary = is24low ? 0 : 2422;
							break;
						
						case 2417.0d:
							primary = is24low ? 0 : 2427;
							break;
						
						case 2422.0d:
							primary = is24low ? 0 : 2432;
							break;
						
						case 2427.0d:
							primary = is24low ? 0 : 2437;
							break;
						
						case 2432.0d:
							primary = is24low ? 2422 : 2442;
							break;
						
						case 2437.0d:
							primary = is24low ? 2427 : 2447;
							break;
						
						case 2442.0d:
							primary = is24low ? 2432 : 2452;
							break;
						
						case 2447.0d:
							primary = is24low ? 2437 : 2457;
							break;
						
						case 2452.0d:
							primary = is24low ? 2442 : 2462;
							break;
						
						case 2457.0d:
							primary = is24low ? 2447 : 0;
							break;
						
						case 2462.0d:
							primary = is24low ? 2452 : 0;
							break;
						
						case 2467.0d:
							primary = is24low ? 2457 : 0;
							break;
						
						case 2472.0d:
							primary = is24low ? 2462 : 0;
							break;
						
						// On 5 and 6 GHz each pair of neighbouring 20 MHz frequencies shares the
						// midpoint, e.g. 5180 and 5200 both give 5190.
						case 5180.0d: case 5200.0d:
							primary = 5190;
							break;
						
						case 5220.0d: case 5240.0d:
							primary = 5230;
							break;
						
						case 5260.0d: case 5280.0d:
							primary = 5270;
							break;
						
						case 5300.0d: case 5320.0d:
							primary = 5310;
							break;
						
						case 5340.0d: case 5360.0d:
							primary = 5350;
							break;
						
						case 5380.0d: case 5400.0d:
							primary = 5390;
							break;
						
						case 5420.0d: case 5440.0d:
							primary = 5430;
							break;
						
						case 5460.0d: case 5480.0d:
							primary = 5470;
							break;
						
						case 5500.0d: case 5520.0d:
							primary = 5510;
							break;
						
						case 5540.0d: case 5560.0d:
							primary = 5550;
							break;
						
						case 5580.0d: case 5600.0d:
							primary = 5590;
							break;
						
						case 5620.0d: case 5640.0d:
							primary = 5630;
							break;
						
						case 5660.0d: case 5680.0d:
							primary = 5670;
							break;
						
						case 5700.0d: case 5720.0d:
							primary = 5710;
							break;
						
						case 5745.0d: case 5765.0d:
							primary = 5755;
							break;
						
						case 5785.0d: case 5805.0d:
							primary = 5795;
							break;
						
						case 5825.0d: case 5845.0d:
							primary = 5835;
							break;
						
						case 5865.0d: case 5885.0d:
							primary = 5875;
							break;
						
						case 5955.0d: case 5975.0d:
							primary = 5965;
							break;
						
						case 5995.0d: case 6015.0d:
							primary = 6005;
							break;
						
						case 6035.0d: case 6055.0d:
							primary = 6045;
							break;
						
						case 6075.0d: case 6095.0d:
							primary = 6085;
							break;
						
						case 6115.0d: case 6135.0d:
							primary = 6125;
							break;
						
						case 6155.0d: case 6175.0d:
							primary = 6165;
							break;
						
						case 6195.0d: case 6215.0d:
							primary = 6205;
							break;
						
						case 6235.0d: case 6255.0d:
							primary = 6245;
							break;
						
						case 6275.0d: case 6295.0d:
							primary = 6285;
							break;
						
						case 6315.0d: case 6335.0d:
							primary = 6325;
							break;
						
						case 6355.0d: case 6375.0d:
							primary = 6365;
							break;
						
						case 6395.0d: case 6415.0d:
							primary = 6405;
							break;
						
						case 6435.0d: case 6455.0d:
							primary = 6445;
							break;
						
						case 6475.0d: case 6495.0d:
							primary = 6485;
							break;
						
						case 6515.0d: case 6535.0d:
							primary = 6525;
							break;
						
						case 6555.0d: case 6575.0d:
							primary = 6565;
							break;
						
						case 6595.0d: case 6615.0d:
							primary = 6605;
							break;
						
						case 6635.0d: case 6655.0d:
							primary = 6645;
							break;
						
						case 6675.0d: case 6695.0d:
							primary = 6685;
							break;
						
						case 6715.0d: case 6735.0d:
							primary = 6725;
							break;
						
						case 6755.0d: case 6775.0d:
							primary = 6765;
							break;
						
						case 6795.0d: case 6815.0d:
							primary = 6805;
							break;
						
						case 6835.0d: case 6855.0d:
							primary = 6845;
							break;
						
						case 6875.0d: case 6895.0d:
							primary = 6885;
							break;
						
						case 6915.0d: case 6935.0d:
							primary = 6925;
							break;
						
						case 6955.0d: case 6975.0d:
							primary = 6965;
							break;
						
						case 6995.0d: case 7015.0d:
							primary = 7005;
							break;
						
						case 7035.0d: case 7055.0d:
							primary = 7045;
							break;
						
						case 7075.0d: case 7095.0d:
							primary = 7085;
							break;
						
						default:
							primary = 0;
							break;
					}
					break;
				}
				
				// Groups of four 20 MHz frequencies map to their common centre, e.g. any of 5180
				// to 5240 gives 5210. No 2.4 GHz frequency is listed, so 2.4 GHz fails at 80 MHz.
				case 80.0d:
				{
					switch (frequency)
					{
						case 5180.0d: case 5200.0d: case 5220.0d: case 5240.0d:
							primary = 5210;
							break;
						
						case 5260.0d: case 5280.0d: case 5300.0d: case 5320.0d:
							primary = 5290;
							break;
						
						case 5340.0d: case 5360.0d: case 5380.0d: case 5400.0d:
							primary = 5370;
							break;
						
						case 5420.0d: case 5440.0d: case 5460.0d: case 5480.0d:
							primary = 5450;
							break;
						
						case 5500.0d: case 5520.0d: case 5540.0d: case 5560.0d:
							primary = 5530;
							break;
						
						case 5580.0d: case 5600.0d: case 5620.0d: case 5640.0d:
							primary = 5610;
							break;
						
						case 5660.0d: case 5680.0d: case 5700.0d: case 5720.0d:
							primary = 5690;
							break;
						
						case 5745.0d: case 5765.0d: case 5785.0d: case 5805.0d:
							primary = 5775;
							break;
						
						case 5825.0d: case 5845.0d: case 5865.0d: case 5885.0d:
							primary = 5855;
							break;
						
						case 5955.0d: case 5975.0d: case 5995.0d: case 6015.0d:
							primary = 5985;
							break;
						
						case 6035.0d: case 6055.0d: case 6075.0d: case 6095.0d:
							primary = 6065;
							break;
						
						case 6115.0d: case 6135.0d: case 6155.0d: case 6175.0d:
							primary = 6145;
							break;
						
						case 6195.0d: case 6215.0d: case 6235.0d: case 6255.0d:
							primary = 6225;
							break;
						
						case 6275.0d: case 6295.0d: case 6315.0d: case 6335.0d:
							primary = 6305;
							break;
						
						case 6355.0d: case 6375.0d: case 6395.0d: case 6415.0d:
							primary = 6385;
							break;
						
						case 6435.0d: case 6455.0d: case 6475.0d: case 6495.0d:
							primary = 6465;
							break;
						
						case 6515.0d: case 6535.0d: case 6555.0d: case 6575.0d:
							primary = 6545;
							break;
						
						case 6595.0d: case 6615.0d: case 6635.0d: case 6655.0d:
							primary = 6625;
							break;
						
						case 6675.0d: case 6695.0d: case 6715.0d: case 6735.0d:
							primary = 6705;
							break;
						
						case 6755.0d: case 6775.0d: case 6795.0d: case 6815.0d:
							primary = 6785;
							break;
						
						case 6835.0d: case 6855.0d: case 6875.0d: case 6895.0d:
							primary = 6865;
							break;
						
						case 6915.0d: case 6935.0d: case 6955.0d: case 6975.0d:
							primary = 6945;
							break;
						
						case 6995.0d: case 7015.0d: case 7035.0d: case 7055.0d:
							primary = 7025;
							break;
						
						default:
							primary = 0;
							break;
					}
					break;
				}
				
				// Groups of eight 20 MHz frequencies map to their common centre, e.g. 5180 to 5320
				// give 5250. A frequency outside every listed group, such as 5660, gives 0.
				case 160.0d:
				{
					switch (frequency)
					{
						case 5180.0d: case 5200.0d: case 5220.0d: case 5240.0d: case 5260.0d: case 5280.0d: case 5300.0d: case 5320.0d:
							primary = 5250;
							break;
						
						case 5340.0d: case 5360.0d: case 5380.0d: case 5400.0d: case 5420.0d: case 5440.0d: case 5460.0d: case 5480.0d:
							primary = 5410;
							break;
						
						case 5500.0d: case 5520.0d: case 5540.0d: case 5560.0d: case 5580.0d: case 5600.0d: case 5620.0d: case 5640.0d:
							primary = 5570;
							break;
						
						case 5745.0d: case 5765.0d: case 5785.0d: case 5805.0d: case 5825.0d: case 5845.0d: case 5865.0d: case 5885.0d:
							primary = 5815;
							break;
						
						case 5955.0d: case 5975.0d: case 5995.0d: case 6015.0d: case 6035.0d: case 6055.0d: case 6075.0d: case 6095.0d:
							primary = 6025;
							break;

						case 6115.0d: case 6135.0d: case 6155.0d: case 6175.0d: case 6195.0d: case 6215.0d: case 6235.0d: case 6255.0d:
							primary = 6185;
							break;
						
						case 6275.0d: case 6295.0d: case 6315.0d: case 6335.0d: case 6355.0d: case 6375.0d: case 6395.0d: case 6415.0d:
							primary = 6345;
							break;
						
						case 6435.0d: case 6455.0d: case 6475.0d: case 6495.0d: case 6515.0d: case 6535.0d: case 6555.0d: case 6575.0d:
							primary = 6505;
							break;
						
						case 6595.0d: case 6615.0d: case 6635.0d: case 6655.0d: case 6675.0d: case 6695.0d: case 6715.0d: case 6735.0d:
							primary = 6665;
							break;
						
						case 6755.0d: case 6775.0d: case 6795.0d: case 6815.0d: case 6835.0d: case 6855.0d: case 6875.0d: case 6895.0d:
							primary = 6825;
							break;
						
						case 6915.0d: case 6935.0d: case 6955.0d: case 6975.0d: case 6995.0d: case 7015.0d: case 7035.0d: case 7055.0d:
							primary = 6985;
							break;
						
						default:
							primary = 0;
							break;
					}
					break;
				}
					
				// Any other width, including 320, leaves primary 0, so the call returns false.
				default:
					primary = 0;
					break;
			}

			// A false return can come from an unlisted width, an unlisted frequency, or a 2.4 GHz
			// offset that falls off the allowed range.
			return primary != 0;
		}

		/// <summary>
		/// Tests whether the two channels intersect each other or not. This function does not care about the differences in morphology of the compared channels.
		/// </summary>
		public static bool IsIntersects(Channel origin, Channel target)
		{
			// Primary:Primary intersection.
			{
				// Each part is treated as the interval from its frequency minus half its width to
				// its frequency plus half its width. Two parts overlap only when each interval
				// starts strictly before the other ends, so edges that merely touch do not count.
				// For example, 5180 at 20 covers 5170 to 5190 and 5200 at 20 covers 5190 to 5210,
				// which gives no overlap. 2412 at 20 and 2422 at 20 do overlap, since 2412 < 2422
				// and 2402 < 2432.
				var originPrimaryFrequency = origin.m_PrimaryFrequency;
				var originPrimaryWidth = origin.m_PrimaryWidth;
				var targetPrimaryFrequency = target.m_PrimaryFrequency;
				var targetPrimaryWidth = target.m_PrimaryWidth;
				// A zero width marks an absent part and is skipped, so the Default channel
				// intersects nothing.
				if (originPrimaryWidth != 0 && targetPrimaryWidth != 0 && 
				    targetPrimaryFrequency - (targetPrimaryWidth / 2) < originPrimaryFrequency + (originPrimaryWidth / 2) &&
				    originPrimaryFrequency - (originPrimaryWidth / 2) < targetPrimaryFrequency + (targetPrimaryWidth / 2))
					return true;
			}
			
			// Primary:Secondary intersection.
			{
				// The origin's primary part is checked against the target's secondary part. A
				// missing secondary, with width 0, is skipped.
				var originPrimaryFrequency = origin.m_PrimaryFrequency;
				var originPrimaryWidth = origin.m_PrimaryWidth;
				var targetSecondaryFrequency = target.m_SecondaryFrequency;
				var targetSecondaryWidth = target.m_SecondaryWidth;
				if (originPrimaryWidth != 0 && targetSecondaryWidth != 0 && 
				    targetSecondaryFrequency - (targetSecondaryWidth / 2) < originPrimaryFrequency + (originPrimaryWidth / 2) &&
				    originPrimaryFrequency - (originPrimaryWidth / 2) < targetSecondaryFrequency + (targetSecondaryWidth / 2))
					return true;
			}
			
			// Secondary:Primary intersection.
			{
				// The mirror of the previous check: the origin's secondary part against the
				// target's primary part.
				var originSecondaryFrequency = origin.m_SecondaryFrequency;
				var originSecondaryWidth = origin.m_SecondaryWidth;
				var targetPrimaryFrequency = target.m_PrimaryFrequency;
				var targetPrimaryWidth = target.m_PrimaryWidth;
				if (originSecondaryWidth != 0 && targetPrimaryWidth != 0 && 
				    targetPrimaryFrequency - (targetPrimaryWidth / 2) < originSecondaryFrequency + (originSecondaryWidth / 2) &&
				    originSecondaryFrequency - (originSecondaryWidth / 2) < targetPrimaryFrequency + (targetPrimaryWidth / 2))
					return true;
			}
			
			// Secondary:Secondary intersection.
			{
				// Both secondary parts are compared; the check only runs when both channels have
				// one.
				var originSecondaryFrequency = origin.m_SecondaryFrequency;
				var originSecondaryWidth = origin.m_SecondaryWidth;
				var targetSecondaryFrequency = target.m_SecondaryFrequency;
				var targetSecondaryWidth = target.m_SecondaryWidth;
				if (originSecondaryWidth != 0 && targetSecondaryWidth != 0 && 
				    targetSecondaryFrequency - (targetSecondaryWidth / 2) < originSecondaryFrequency + (originSecondaryWidth / 2) &&
				    originSecondaryFrequency - (originSecondaryWidth / 2) < targetSecondaryFrequency + (targetSecondaryWidth / 2))
					return true;
			}

			// Reached only when none of the four part pairings overlap. The pairings are
			// symmetric, so swapping origin and target gives the same answer.
			return false;
		}

		#endregion

		#region Operations
		
		/// <summary>
		/// All four ordering operators delegate to CompareTo(Channel), so they follow its base,
		/// primary, secondary order.
		/// </summary>
		public static bool operator < (Channel origin, Channel target)
		{
			return (origin.CompareTo(target) < 0);
		}

		public static bool operator > (Channel origin, Channel target)
		{
	    	return (origin.CompareTo(target) > 0);
		}

		public static bool operator <= (Channel origin, Channel target)
		{
	    	return (origin.CompareTo(target) <= 0);
		}

		public static bool operator >= (Channel origin, Channel target)
		{
			return (origin.CompareTo(target) >= 0);
		}

		/// <summary>
		/// Equality and inequality go through Equals(Channel), so they agree with the hash code and
		/// compare only the three frequencies.
		/// </summary>
		public static bool operator == (Channel origin, Channel target)
		{
	    	return origin.Equals(target);
		}

		public static bool operator != (Channel origin, Channel target)
		{
	    	return !(origin.Equals(target));
		}
		
		#endregion
	}
}
