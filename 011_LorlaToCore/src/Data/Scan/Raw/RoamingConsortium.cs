/*
 * Splits a roaming consortium element into up to three organization identifiers, each packed
 * big-endian into a long, plus the ANQP OI count from the first byte. Malformed lengths leave the
 * empty default without throwing; only a null element or a wrong ID throws.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;

using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Scan.Raw
{
    public class RoamingConsortium
    {
        private readonly int m_AnqpOICount;
        private readonly List<long> m_RoamingConsortiums;

        public int AnqpOICount
        {
            get
            {
                return m_AnqpOICount;
            }
        }

        /// <summary>
        /// List of Roaming Consortiums (up to three OIs).
        /// </summary>
        public ReadOnlyCollection<long> RoamingConsortiums
        {
            get
            {
                return new ReadOnlyCollection<long>(m_RoamingConsortiums);
            }
        }

        public RoamingConsortium()
        {
            m_AnqpOICount = 0;
            m_RoamingConsortiums = new List<long>();
        }

        public RoamingConsortium(InformationElement element)
            : this()
        {
            // Byte 1 gives the lengths of the first two OIs in its low and high nibbles, and the
            // third OI takes whatever bytes remain. The two nibble lengths together must fit in
            // the body after the 2 header bytes.
            if ((element != null) && (element.Id == InformationElement.ID_ROAMING_CONSORTIUM) && (2 <= element.Length) &&
                ((element[1] & 0x0f) + ((element[1] >> 4) & 0x0f) <= element.Length - 2))
            {
                m_AnqpOICount = element[0];

                int len0 = element[1] & 0x0f;
                int len1 = (element[1] >> 4) & 0x0f;
                // For example, byte 1 = 0x53 with a 13-byte body gives lengths 3, 5 and 13 - 2 - 3
                // - 5 = 3.
                int len2 = (element.Length - 2) - len0 - len1;

                // An OI is added only when every OI before it was non-empty, so a first length of
                // zero yields no OIs at all.
                if (0 < len0)
                {
                    long rc = 0;

                    foreach (var b in element.GetBytes(2, len0))
                    {
                        rc = (rc << 8) | b;
                    }

                    m_RoamingConsortiums.Add(rc);

                    if (0 < len1)
                    {
                        rc = 0;

                        foreach (var b in element.GetBytes(2 + len0, len1))
                        {
                            rc = (rc << 8) | b;
                        }

                        m_RoamingConsortiums.Add(rc);

                        if (0 < len2)
                        {
                            rc = 0;

                            foreach (var b in element.GetBytes(2 + len0 + len1, len2))
                            {
                                rc = (rc << 8) | b;
                            }

                            m_RoamingConsortiums.Add(rc);
                        }
                    }
                }
            }
            else if ((element == null) || (element.Id != InformationElement.ID_ROAMING_CONSORTIUM))
            {
                throw new ParameterException("element", element);
            }
        }
    }
}
