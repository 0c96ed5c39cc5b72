/*
 * Stores a network name as a byte count plus a fixed 32-byte buffer, and converts it to and from a
 * string as UTF-8 in the Value property.
 */
using LorlaTo.Infrastructure.Zeroconf;
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace LorlaTo.Infrastructure.Zeroconf
{
    internal struct Dot11Ssid
    {
        private uint m_Length;
        /// <summary>
        /// Marshalled inline as exactly 32 bytes; the setter always allocates 32, so the array
        /// matches that size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        private byte[] m_Bytes;

        public string Value
        {
            get
            {
                // Decodes only the first m_Length bytes, so the zero padding is dropped; a default
                // or null-assigned instance yields null.
                return m_Bytes == null ? null : System.Text.Encoding.UTF8.GetString(m_Bytes, 0, (int)m_Length);
            }

            set
            {
                if (value == null)
                {
                    m_Bytes = null;
                    m_Length = 0;
                }
                else
                {
                    // The length counts encoded bytes, not characters: "héllo" gives 6 bytes, so
                    // m_Length is 6 and 26 bytes stay zero. More than 32 encoded bytes makes
                    // Array.Copy throw.
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(value);
                    m_Bytes = new byte[32];
                    Array.Copy(bytes, m_Bytes, bytes.Length);
                    m_Length = (uint)bytes.Length;
                }
            }
        }
    }
}
