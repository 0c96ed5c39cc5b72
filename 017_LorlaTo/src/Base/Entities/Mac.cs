/*
 * Holds a 48-bit hardware address as six bytes B0 to B5 and handles parsing, colon-separated hex
 * text, equality, ordering and the address bits. The string constructor and TryParse accept
 * exactly six two-digit hex groups joined by colons, in either letter case. ToString writes that
 * form in uppercase, so its output parses back to an equal value. Ordering compares from B0
 * onward, which matches the order of the 48-bit number that Enumerate counts through.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using BaseFramework;
using BaseFramework.Exceptions;
using LorlaTo.Base.Services;

namespace LorlaTo.Base.Entities
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public struct Mac : IEquatable<Mac>, IComparable, IComparable<Mac>
    {
        public static readonly Mac Default = new Mac();
        /// <summary>
        /// 256^6 = 2^48 = 281,474,976,710,656 addresses; Math.Pow is exact at this size, so the
        /// cast to long loses nothing.
        /// </summary>
        public static readonly long MaxCount = (long)Math.Pow(256, 6);
        /// <summary>
        /// B0 is the first octet as written. The setters make the struct mutable, but a change made
        /// to a copy, such as one read from a collection, does not reach the stored value.
        /// </summary>
        private byte m_B0, m_B1, m_B2, m_B3, m_B4, m_B5;

        public byte B0
        {
            get { return m_B0; }
            set { m_B0 = value; }
        }

        public byte B1
        {
            get { return m_B1; }
            set { m_B1 = value; }
        }

        public byte B2
        {
            get { return m_B2; }
            set { m_B2 = value; }
        }

        public byte B3
        {
            get { return m_B3; }
            set { m_B3 = value; }
        }

        public byte B4
        {
            get { return m_B4; }
            set { m_B4 = value; }
        }

        public byte B5
        {
            get { return m_B5; }
            set { m_B5 = value; }
        }

        public byte[] Bytes
        {
            // Builds a fresh array on each read, so editing it leaves this value unchanged.
            get { return new[] { m_B0, m_B1, m_B2, m_B3, m_B4, m_B5 }; }
        }

        public bool IsBroadcasting
        {
            // Tests the lowest bit of the first octet, the IEEE 802 group-address bit;
            // 01:00:5E:00:00:01 gives true.
            get { return (m_B0 & 0x01) != 0x00; }
        }

        public bool IsLocallyAdministered
        {
            // Tests bit 0x02 of the first octet, the universal/local bit; 02:00:00:00:00:00 gives
            // true.
            get { return (m_B0 & 0x02) != 0x00; }
        }

        public string VendorName
        {
            get { return Vendors.Default.GetVendorName(this); }
        }

        public bool IsDefault
        {
            // True only when all six bytes are zero, as in Default.
            get { return Equals(Default); }
        }

        public Mac(params byte[] arr)
        {
            // Exactly six bytes are required; null or any other length throws ParameterException.
            if (arr == null || arr.Length != 6) throw new ParameterException("arr", arr);
            m_B0 = arr[0];
            m_B1 = arr[1];
            m_B2 = arr[2];
            m_B3 = arr[3];
            m_B4 = arr[4];
            m_B5 = arr[5];
        }

        public Mac(string value)
        {
            if (value == null) throw new ParameterException("value", value);
            // \A and \z anchor the whole string, so any extra text fails, even a trailing newline.
            // All six groups share the name Byte, so that one group collects six captures in
            // left-to-right order.
            Match match = Regex.Match(value, @"\A(?<Byte>[0-9A-F]{2}):(?<Byte>[0-9A-F]{2}):(?<Byte>[0-9A-F]{2}):(?<Byte>[0-9A-F]{2}):(?<Byte>[0-9A-F]{2}):(?<Byte>[0-9A-F]{2})\z", RegexOptions.IgnoreCase);
            if (match.Success && match.Groups["Byte"].Captures.Count == 6)
            {
                byte[] arr = new byte[6];
                for (int i = 0; i < arr.Length; i++)
                {
                    arr[i] = Convert.ToByte(match.Groups["Byte"].Captures[i].Value, 16);
                }
                m_B0 = arr[0];
                m_B1 = arr[1];
                m_B2 = arr[2];
                m_B3 = arr[3];
                m_B4 = arr[4];
                m_B5 = arr[5];
            }
            else
                throw new ParameterException("value", value);
        }

        public void Deconstruct(out byte b0, out byte b1, out byte b2, out byte b3, out byte b4, out byte b5)
        {
            b0 = m_B0;
            b1 = m_B1;
            b2 = m_B2;
            b3 = m_B3;
            b4 = m_B4;
            b5 = m_B5;
        }

        public int CompareTo(object instance)
        {
            Mac target;
            
            // Null or any object that is not a Mac throws here, whereas Equals(object) returns
            // false for the same input.
            if (instance is Mac)
                target = (Mac)instance;
            else
                throw new ParameterException("instance", instance);
            
            return CompareTo(target);
        }

        public int CompareTo(Mac instance)
        {
            // Stops at the first differing byte, starting from B0: 00:00:00:00:01:00 is greater
            // than 00:00:00:00:00:FF because B4 decides first (1 > 0).
            int result = m_B0.CompareTo(instance.m_B0);
            
            if (result == 0)
            {
                result = m_B1.CompareTo(instance.m_B1);
            
                if (result == 0)
                {
                    result = m_B2.CompareTo(instance.m_B2);
            
                    if (result == 0)
                    {
                        result = m_B3.CompareTo(instance.m_B3);
            
                        if (result == 0)
                        {
                            result = m_B4.CompareTo(instance.m_B4);
            
                            if (result == 0)
                            {
                                result = m_B5.CompareTo(instance.m_B5);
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
                var target = (Mac)instance;
                return Equals(target);
            }
            return false;
        }

        public bool Equals(Mac instance)
        {
            return m_B0.Equals(instance.m_B0) && m_B1.Equals(instance.m_B1) && m_B2.Equals(instance.m_B2) && m_B3.Equals(instance.m_B3) && m_B4.Equals(instance.m_B4) && m_B5.Equals(instance.m_B5);
        }

        public override int GetHashCode()
        {
            return Hashing.Calc(m_B0, m_B1, m_B2, m_B3, m_B4, m_B5);
        }

        public override string ToString()
        {
            // X2 writes two uppercase hex digits with a leading zero, e.g. 0A:1B:00:FF:02:3C.
            return string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", m_B0, m_B1, m_B2, m_B3, m_B4, m_B5);
        }

        private string GetDebuggerDisplay()
        {
            return ToString();
        }

        public static bool TryParse(string value, out Mac instance)
        {
            // On failure, null input included, instance stays all-zero and the method returns
            // false without throwing.
            instance = new Mac();
            bool result = false;
            if (value != null)
            {
                System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(value, @"\A(?<Byte>[0-9A-F]{2}):(?<Byte>[0-9A-F]{2}):(?<Byte>[0-9A-F]{2}):(?<Byte>[0-9A-F]{2}):(?<Byte>[0-9A-F]{2}):(?<Byte>[0-9A-F]{2})\z", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (match.Success && match.Groups["Byte"].Captures.Count == 6)
                {
                    byte[] arr = new byte[6];
                    for (int i = 0; i < arr.Length; i++)
                    {
                        arr[i] = Convert.ToByte(match.Groups["Byte"].Captures[i].Value, 16);
                    }
                    instance = new Mac(arr);
                    result = true;
                }
            }
            return result;
        }

        public static bool IsSameDevice(Mac origin, Mac target)
        {
            // B5 / 16 keeps only the upper hex digit of the last byte, and the other five bytes
            // must match exactly: ..:A3 and ..:AF match (10 = 10), but ..:AF and ..:B0 do not (10
            // vs 11).
            return (origin.m_B5 / 16) == (target.m_B5 / 16) && origin.m_B4 == target.m_B4 && origin.m_B3 == target.m_B3 && origin.m_B2 == target.m_B2 && origin.m_B1 == target.m_B1 && origin.m_B0 == target.m_B0;
        }

        public static IEnumerable<Mac> Enumerate(long count)
        {
            // count runs from 0 (nothing yielded) to MaxCount (every address). Because this is an
            // iterator, the check runs only when enumeration starts, not at the call.
            if (count < 0 || MaxCount < count)
                throw new ParameterException("count", count);
            const int radix = 256;
            
            Mac result = Default;
            
            for (long c = 0; c < count; c++)
            {
                // Each byte is one base-256 digit of c, with B0 the most significant; c = 258
                // gives 00:00:00:00:01:02.
                result.m_B0 = (byte)((c / radix / radix / radix / radix / radix) % radix);
                result.m_B1 = (byte)((c / radix / radix / radix / radix) % radix);
                result.m_B2 = (byte)((c / radix / radix / radix) % radix);
                result.m_B3 = (byte)((c / radix / radix) % radix);
                result.m_B4 = (byte)((c / radix) % radix);
                result.m_B5 = (byte)(c % radix);

                // Each yield hands out a copy of the struct, so later changes to result leave
                // earlier items intact.
                yield return result;
                
            }
        }

        public static Mac GetRandom(Random random)
        {
            if (random == null) throw new ParameterException("random", random);
            byte[] bytes = new byte[6];
            for (int i = 0; i < bytes.Length; i++)
            {
                // Next(256) returns 0 to 255, so the group and local bits can be set too.
                bytes[i] = (byte)random.Next(256);
            }
            return new Mac(bytes);
        }

        /// <summary>
        /// The ordering operators use CompareTo(Mac); == and != use Equals(Mac).
        /// </summary>
        public static bool operator <(Mac origin, Mac target)
        {
            return origin.CompareTo(target) < 0;
        }

        public static bool operator >(Mac origin, Mac target)
        {
            return origin.CompareTo(target) > 0;
        }

        public static bool operator <=(Mac origin, Mac target)
        {
            return origin.CompareTo(target) <= 0;
        }

        public static bool operator >=(Mac origin, Mac target)
        {
            return origin.CompareTo(target) >= 0;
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
        /// Throws ParameterException for text not in the six-group form; TryParse tests the text
        /// without throwing.
        /// </summary>
        public static explicit operator Mac(string instance)
        {
            return new Mac(instance);
        }
    }
}
