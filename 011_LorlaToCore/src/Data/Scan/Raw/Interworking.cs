/*
 * Decodes an interworking element into an access-network type, an internet flag, an optional venue
 * info and an optional HESSID, all fixed after construction. The parameterless constructor gives
 * the empty result that NetworkDetail keeps when no such element is seen.
 */
using System;

using BaseFramework.Core;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Scan.Raw
{
    public class Interworking
    {
        private readonly Ant? m_Ant;
        private readonly bool m_Internet;
        private readonly int m_VenueInfo;
        private readonly long m_Hessid;

        public Ant? Ant
        {
            get
            {
                return m_Ant;
            }
        }

        public bool Internet
        {
            get
            {
                return m_Internet;
            }
        }

        [Unused]
        public int VenueInfo
        {
            get
            {
                return m_VenueInfo;
            }
        }

        public long Hessid
        {
            get
            {
                return m_Hessid;
            }
        }

        public Interworking()
        {
            m_Ant = null;
            m_Internet = false;
            m_VenueInfo = 0;
            m_Hessid = 0;
        }

        public Interworking(InformationElement element)
            : this()
        {
            // Only body lengths 1, 3, 7 and 9 are accepted. Any other length, a null element or a
            // different ID throws ParameterException, which ends NetworkDetail's element loop.
            if ((element != null) && (element.Id == InformationElement.ID_INTERWORKING)
                && ((element.Length == 1) || (element.Length == 3) || (element.Length == 7) || (element.Length == 9)))
            {
                // The low nibble of the first byte selects the Ant value by its position in the
                // array from Enum.GetValues. Bit 0x10 sets Internet, so 0x13 gives position 3 with
                // Internet true.
                var i = element[0];

                m_Ant = ((Ant[])Enum.GetValues(typeof(Ant)))[i & 0x0f];
                m_Internet = (i & 0x10) != 0;

                // Length 3 adds a big-endian venue info from bytes 1-2. Length 7 adds a 48-bit
                // HESSID from bytes 1-6, and length 9 adds both, venue first. Length 1 leaves both
                // at zero.
                if (element.Length == 3)
                {
                    m_VenueInfo = (element[1] << 8) | element[2];
                }
                else if (element.Length == 7)
                {
                    m_Hessid = ((long)element[1] << 40) | ((long)element[2] << 32) | ((long)element[3] << 24) | ((long)element[4] << 16) | ((long)element[5] << 8) | element[6];
                }
                else if (element.Length == 9)
                {
                    m_VenueInfo = (element[1] << 8) | element[2];
                    m_Hessid = ((long)element[3] << 40) | ((long)element[4] << 32) | ((long)element[5] << 24) | ((long)element[6] << 16) | ((long)element[7] << 8) | element[8];
                }
            }
            else
            {
                throw new ParameterException("element", element);
            }
        }
    }
}
