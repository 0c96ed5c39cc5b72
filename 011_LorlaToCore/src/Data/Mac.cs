/*
 * A six-byte hardware address held as B0..B5, parsed from and printed as colon-separated hex,
 * ordered byte by byte from B0, and looked up in the shared vendor table by its first three bytes.
 * The string constructor and TryParse accept the same strict pattern; the constructor throws
 * ParameterException on a mismatch, while TryParse returns false. Static helpers compare addresses
 * while ignoring the last nibble, count out sequential addresses and draw random ones.
 */
using System;
using System.Collections.Generic;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data
{
	/// <summary>
	/// The BSSID structure.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
	public struct Mac : IEquatable<Mac>, IComparable, IComparable<Mac>
	{
		#region Fields

		private byte
			m_B0,
			m_B1,
			m_B2,
			m_B3,
			m_B4,
			m_B5;

		#endregion

		#region Properties

		public byte B0
		{
			get { return this.m_B0; }
			set { this.m_B0 = value; }
		}

		public byte B1
		{
			get { return this.m_B1; }
			set { this.m_B1 = value; }
		}

		public byte B2
		{
			get { return this.m_B2; }
			set { this.m_B2 = value; }
		}

		public byte B3
		{
			get { return this.m_B3; }
			set { this.m_B3 = value; }
		}

		public byte B4
		{
			get { return this.m_B4; }
			set { this.m_B4 = value; }
		}

		public byte B5
		{
			get { return this.m_B5; }
			set { this.m_B5 = value; }
		}

		/// <summary>
		/// Gets a copy of the address bytes.
		/// </summary>
		public byte[] Bytes
		{
			// A new array is built on each read, so writing into it leaves this value unchanged.
			get { return new[] { this.m_B0, this.m_B1, this.m_B2, this.m_B3, this.m_B4, this.m_B5 }; }
		}

		public bool IsBroadcasting
		{
			// Bit 0 of the first byte is the IEEE 802 group bit; for 01:00:5E:00:00:01 it is set.
			get { return (this.m_B0 & 0x1) != 0; }
		}

		public bool IsLocallyAdministered
		{
			// Bit 1 of the first byte; 02:00:00:00:00:00 has it set, 00:00:00:00:00:00 does not.
			get { return (this.m_B0 & 0x2) != 0; }
		}
		
		public string VendorName
		{
			// Reads the process-wide Vendors table, so the result changes after an Import and is
			// null when the first three bytes have no entry.
			get { return Vendors.Default.GetVendorName(this); }
		}

		public bool IsDefault
		{
			get { return Equals(Default); }
		}
		#endregion

		public Mac(params byte[] arr)
		{
			// Exactly six bytes are needed; null or any other length throws ParameterException.
			if (arr == null || arr.Length != 6)
				throw new ParameterException("arr", arr);

			this.m_B0 = arr[0];
			this.m_B1 = arr[1];
			this.m_B2 = arr[2];
			this.m_B3 = arr[3];
			this.m_B4 = arr[4];
			this.m_B5 = arr[5];
		}

		public Mac(string value)
		{
			if (value == null)
				throw new ParameterException("value", value);

			// The anchored pattern allows only six two-digit hex groups joined by colons, in
			// either case, with no spaces or other separators: "00:1a:2B:3c:4D:5e" parses,
			// "00-1A-2B-3C-4D-5E" throws. The repeated Byte group keeps its six captures in order.
			var match = System.Text.RegularExpressions.Regex
				.Match(value, @"\A(?<Byte>[0-9A-F]{2}):(?<Byte>[0-9A-F]{2}):(?<Byte>[0-9A-F]{2}):(?<Byte>[0-9A-F]{2}):(?<Byte>[0-9A-F]{2}):(?<Byte>[0-9A-F]{2})\z", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			if (match.Success && match.Groups["Byte"].Captures.Count == 6)
			{
				var bytes = new byte[6];
				for (int i = 0; i < bytes.Length; ++i)
					bytes[i] = Convert.ToByte(match.Groups["Byte"].Captures[i].Value, 16);

				this.m_B0 = bytes[0];
				this.m_B1 = bytes[1];
				this.m_B2 = bytes[2];
				this.m_B3 = bytes[3];
				this.m_B4 = bytes[4];
				this.m_B5 = bytes[5];
			}
			else
				throw new ParameterException("value", value);
		}

		public void Deconstruct(out byte b0, out byte b1, out byte b2, out byte b3, out byte b4, out byte b5)
		{
			b0 = this.m_B0;
			b1 = this.m_B1;
			b2 = this.m_B2;
			b3 = this.m_B3;
			b4 = this.m_B4;
			b5 = this.m_B5;
		}

		#region Methods

		/// <summary>
		/// Anything that is not a Mac, null included, throws ParameterException instead of
		/// producing a sign.
		/// </summary>
		public int CompareTo(object instance)
		{
			Mac other;
			if (instance is Mac)
				other = (Mac)instance;
			else
				throw new ParameterException("instance", instance);
			return CompareTo(other);
		}

		public int CompareTo(Mac instance)
		{
			// Lexicographic from B0 to B5, so the first unequal byte decides: 00:FF:FF:FF:FF:FF
			// sorts before 01:00:00:00:00:00.
			int result = this.m_B0.CompareTo(instance.m_B0);
			if (result == 0) {
				result = this.m_B1.CompareTo(instance.m_B1);
				if (result == 0) {
					result = this.m_B2.CompareTo(instance.m_B2);
					if (result == 0) {
						result = this.m_B3.CompareTo(instance.m_B3);
						if (result == 0) {
							result = this.m_B4.CompareTo(instance.m_B4);
							if (result == 0) {
								result = this.m_B5.CompareTo(instance.m_B5);
							}
						}
					}
				}
			}
			return result;
		}

		public override bool Equals(object instance)
		{
			if (instance is Mac)
			{
				var other = (Mac)instance;
				return Equals(other);
			}
			return false;
		}

		public bool Equals(Mac instance)
		{
			return (
			       	this.m_B0.Equals(instance.m_B0)
			       	&& this.m_B1.Equals(instance.m_B1)
			       	&& this.m_B2.Equals(instance.m_B2)
			       	&& this.m_B3.Equals(instance.m_B3)
			       	&& this.m_B4.Equals(instance.m_B4)
			       	&& this.m_B5.Equals(instance.m_B5)
			       );
		}

		public override int GetHashCode()
		{
			// Sums the six bytes with equal weight, 17 plus 23 times their total, so
			// 00:00:00:00:00:01 hashes to 40.
			return (
			       	17
			       	+ 23*this.m_B0.GetHashCode()
			       	+ 23*this.m_B1.GetHashCode()
			       	+ 23*this.m_B2.GetHashCode()
			       	+ 23*this.m_B3.GetHashCode()
			       	+ 23*this.m_B4.GetHashCode()
			       	+ 23*this.m_B5.GetHashCode()
			       );
		}

		public override string ToString()
		{
			// The output is upper-case, colon-separated and always 17 characters, the same shape
			// the string constructor and TryParse accept.
			return string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", this.m_B0, this.m_B1, this.m_B2, this.m_B3, this.m_B4, this.m_B5);
		}

		private string GetDebuggerDisplay()
		{
			return this.ToString();
		}

		#endregion

		#region Functions

		/// <summary>
		/// Tries to parse the BSSID.
		/// </summary>
		public static bool TryParse(string value, out Mac instance)
		{
			// Set first so that instance is Default on every false return.
			instance = default(Mac);
			// Null gives false here, where the string constructor throws.
			if (value != null)
			{
				var match = System.Text.RegularExpressions.Regex
					.Match(value, @"\A(?<Byte>[0-9A-F]{2}):(?<Byte>[0-9A-F]{2}):(?<Byte>[0-9A-F]{2}):(?<Byte>[0-9A-F]{2}):(?<Byte>[0-9A-F]{2}):(?<Byte>[0-9A-F]{2})\z", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				if (match.Success && match.Groups["Byte"].Captures.Count == 6)
				{
					var bytes = new byte[6];
					for (int i = 0; i < bytes.Length; ++i)
						bytes[i] = Convert.ToByte(match.Groups["Byte"].Captures[i].Value, 16);

					instance = new Mac(bytes);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Compares the first five bytes and the upper half of the last one, ignoring its lower half.
		/// </summary>
		public static bool IsSameDevice(Mac origin, Mac target)
		{
			// Integer division by 0x10 keeps only the upper nibble of B5: ...:A3 and ...:AF count
			// as one device, but ...:A3 and ...:B3 do not.
			return (
			       	(origin.m_B5 / 0x10).Equals(target.m_B5 / 0x10)
			       	&& origin.m_B4.Equals(target.m_B4)
			       	&& origin.m_B3.Equals(target.m_B3)
			       	&& origin.m_B2.Equals(target.m_B2)
			       	&& origin.m_B1.Equals(target.m_B1)
			       	&& origin.m_B0.Equals(target.m_B0)
			       );
		}

		/// <summary>
		/// Enumerates this number of macs.
		/// </summary>
		public static IEnumerable<Mac> Enumerate(long count)
		{
			// Because this is an iterator, the check runs only when enumeration starts, not at the
			// call. Zero yields nothing; MaxCount is allowed and ends at FF:FF:FF:FF:FF:FF.
			if (count < 0 || MaxCount < count)
				throw new ParameterException("count", count);

			// Each byte is one base-256 digit of i, with B0 the most significant: i = 258 gives
			// 00:00:00:00:01:02.
			const long RADIX = 0x100;
			var result = Default;
			for (long i = 0; i < count; ++i)
			{
				result.m_B0 = (byte)((i / RADIX / RADIX / RADIX / RADIX / RADIX) % RADIX);
				result.m_B1 = (byte)((i / RADIX / RADIX / RADIX / RADIX) % RADIX);
				result.m_B2 = (byte)((i / RADIX / RADIX / RADIX) % RADIX);
				result.m_B3 = (byte)((i / RADIX / RADIX) % RADIX);
				result.m_B4 = (byte)((i / RADIX) % RADIX);
				result.m_B5 = (byte)(i % RADIX);
				// Mac is a struct, so each yield hands out a copy, and the next pass over result
				// does not alter it.
				yield return result;
			}
		}

		/// <summary>
		/// Gets a random BSSID.
		/// </summary>
		public static Mac GetRandom(Random random)
		{
			if (random == null)
				throw new ParameterException("random", random);

			var arr = new byte[6];
			for (int i = 0; i < arr.Length; ++i)
				arr[i] = (byte)random.Next(0x100);

			return new Mac(arr);
		}

		#endregion

		#region Operators

		public static bool operator <(Mac origin, Mac target)
		{
			return (origin.CompareTo(target) < 0);
		}

		public static bool operator >(Mac origin, Mac target)
		{
			return (origin.CompareTo(target) > 0);
		}

		public static bool operator <=(Mac origin, Mac target)
		{
			return (origin.CompareTo(target) <= 0);
		}

		public static bool operator >=(Mac origin, Mac target)
		{
			return (origin.CompareTo(target) >= 0);
		}

		public static bool operator ==(Mac origin, Mac target)
		{
			return origin.Equals(target);
		}

		public static bool operator !=(Mac origin, Mac target)
		{
			return !origin.Equals(target);
		}

		public static explicit operator string(Mac instance)
		{
			return instance.ToString();
		}

		/// <summary>
		/// Goes through the throwing string constructor, so a malformed string raises
		/// ParameterException.
		/// </summary>
		public static explicit operator Mac(string instance)
		{
			return new Mac(instance);
		}

		#endregion

		/// <summary>
		/// default(Mac).
		/// </summary>
		public static readonly Mac Default = default(Mac);

		/// <summary>
		/// 256 ^ 6
		/// </summary>
		public static readonly long MaxCount = (long)Math.Pow(256.0, 6.0);
	}
}
