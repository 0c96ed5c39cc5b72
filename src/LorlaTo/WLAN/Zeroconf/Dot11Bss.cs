/*
 * Declares sequential-layout structs whose field order and sizes mirror native 802.11 and NDIS
 * structures so they can be marshaled directly; reordering or retyping a field changes the layout.
 * Dot11Ssid also converts between its fixed byte buffer plus length and a UTF-8 string.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace LorlaTo.WLAN.Zeroconf
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct NdisObjectHeader
    {
        private Byte m_Type;
        private Byte m_Revision;
        private UInt16 m_Size;

        public Byte Type { get => m_Type; set => m_Type = value; }
        public Byte Revision { get => m_Revision; set => m_Revision = value; }
        public UInt16 Size { get => m_Size; set => m_Size = value; }
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct Dot11BssidListHeader
    {
        private NdisObjectHeader m_Header;
        private UInt32 m_Count;
        private UInt32 m_SupportedCount;

        public NdisObjectHeader Header { get => m_Header; set => m_Header = value; }
        public UInt32 Count { get => m_Count; set => m_Count = value; }
        public UInt32 SupportedCount { get => m_SupportedCount; set => m_SupportedCount = value; }
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct Dot11Ssid
    {
        private UInt32 m_Length;
        /// <summary>
        /// Marshaled inline as a fixed 32-byte block rather than as a pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        private Byte[] m_Bytes;

        public string Value
        {
            get
            {
                if (m_Bytes == null)
                {
                    return null;
                }
                else
                {
                    // Decodes only the first m_Length bytes; the rest of the buffer is padding.
                    return Encoding.UTF8.GetString(m_Bytes, 0, (int)m_Length);
                }
            }
            set
            {
                // Clearing both fields makes the getter return null again.
                if (value == null)
                {
                    m_Bytes = null;
                    m_Length = 0;
                }
                else
                {
                    Byte[] bytes = Encoding.UTF8.GetBytes(value);
                    m_Bytes = new Byte[32]; // 32 = DOT11_SSID_MAX_LENGTH.
                    // The value must encode to at most 32 UTF-8 bytes, or Array.Copy throws.
                    // Shorter values leave the remaining bytes zero.
                    Array.Copy(bytes, m_Bytes, bytes.Length);
                    m_Length = (UInt32)bytes.Length;
                }
            }
        }
    }
}
