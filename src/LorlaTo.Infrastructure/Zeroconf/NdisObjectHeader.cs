/*
 * Holds a small header of two bytes and a 16-bit size. Each value is read and written through a
 * property that stores it unchanged, with no checks.
 */
using System;

namespace LorlaTo.Infrastructure.Zeroconf
{
    internal struct NdisObjectHeader
    {
        /// <summary>
        /// With sequential layout these sit at offsets 0, 1 and 2 with no padding, 4 bytes in all.
        /// </summary>
        private byte m_Type;
        private byte m_Revision;
        private ushort m_Size;

        public byte Type
        {
            get
            {
                return m_Type;
            }

            set
            {
                m_Type = value;
            }
        }

        public byte Revision
        {
            get
            {
                return m_Revision;
            }

            set
            {
                m_Revision = value;
            }
        }

        /// <summary>
        /// The 16-bit field limits the size to 65535.
        /// </summary>
        public ushort Size
        {
            get
            {
                return m_Size;
            }

            set
            {
                m_Size = value;
            }
        }
    }
}
