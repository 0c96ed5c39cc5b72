/*
 * Parses a reduced neighbor report element into MloLink entries for the neighbor APs it lists. The
 * body is a series of neighbor info fields, each a 4-byte header followed by a count of entries of
 * one fixed length. The constructor walks these fields in order and keeps entries of length 4 or
 * at least 16. IsPresent ends true when the walk finishes without an overrun or an unknown
 * operating class, including when the element has nothing to walk.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Scan.Raw
{
    public class Rnr
    {
        private const int TBTT_INFO_COUNT_OFFSET = 0;
        private const int TBTT_INFO_COUNT_MASK = 0xF0;
        private const int TBTT_INFO_COUNT_SHIFT = 4;
        private const int TBTT_INFO_LENGTH_OFFSET = 1;
        private const int TBTT_INFO_OP_CLASS_OFFSET = 2;
        private const int TBTT_INFO_CHANNEL_OFFSET = 3;
        private const int TBTT_INFO_SET_START_OFFSET = 4;
        private const int MLD_ID_START_OFFSET = 0;
        private const int LINK_ID_START_OFFSET = 1;
        private const int LINK_ID_MASK = 0x0F;

        private readonly bool m_IsPresent;
        private readonly List<MloLink> m_AffiliatedMloLinks;

        public bool IsPresent
        {
            get
            {
                return m_IsPresent;
            }
        }

        public ReadOnlyCollection<MloLink> AffiliatedMloLinks
        {
            get
            {
                return new ReadOnlyCollection<MloLink>(m_AffiliatedMloLinks);
            }
        }

        public Rnr()
        {
            m_IsPresent = false;
            m_AffiliatedMloLinks = new List<MloLink>();
        }

        public Rnr(InformationElement element)
            : this()
        {
            if ((element == null) || (element.Id != InformationElement.ID_RNR))
            {
                throw new ParameterException("element", element);
            }

            bool res = true;
            int offset;
            int entryCount;
            int entryLen;

            // A field header is read only when at least one byte follows its 4 bytes. Each step
            // advances 4 + count × length. For example, a first byte of 0x10 means count 2, and
            // with length 16 the field spans 36 bytes.
            for (offset = 0; offset + TBTT_INFO_SET_START_OFFSET < element.Length; offset += TBTT_INFO_SET_START_OFFSET + entryCount * entryLen)
            {
                entryCount = ((element[offset] & TBTT_INFO_COUNT_MASK) >> TBTT_INFO_COUNT_SHIFT) + 1;
                entryLen = element[offset + 1];

                // A field that runs past the body stops the walk and leaves IsPresent false. Links
                // taken from earlier fields stay in the list.
                if (element.Length < offset + TBTT_INFO_SET_START_OFFSET + entryCount * entryLen)
                {
                    res = false;

                    break;
                }

                // TieLength == 16 covers MLD parameters
                if ((entryLen == 4) || (16 <= entryLen))
                {
                    // Entries of other lengths are skipped but still stepped over. The band comes
                    // from the operating class and channel, and a result of -1 stops the walk as a
                    // failure.
                    byte opClass = element[offset + TBTT_INFO_OP_CLASS_OFFSET];
                    int channel = element[offset + TBTT_INFO_CHANNEL_OFFSET];
                    int band = WiFi.GetBandFromOpClass(opClass, channel);

                    if (band == -1)
                    {
                        res = false;

                        break;
                    }

                    // Neighbor AP TBTT offset == 1; MLD Info Field (inside IE entry) == 13;
                    int addTbttOffset;
                    int addMldOffset;

                    // The checked byte sits at offset 1 in a 4-byte entry and at offset 13 in an
                    // entry of 16 bytes or more, where the 6-byte MAC also starts at offset 1. The
                    // link ID is the low nibble of the byte after the checked one.
                    if (entryLen == 4)
                    {
                        addTbttOffset = 1;
                        addMldOffset = -1;
                    }
                    else
                    {
                        addTbttOffset = 13;
                        addMldOffset = 1;
                    }

                    for (int i = 0, start = offset + TBTT_INFO_SET_START_OFFSET; i < entryCount; ++i, start += entryLen)
                    {
                        // Only entries whose checked byte is zero become links. For example, with
                        // length 16 and start 4, byte 17 is checked, byte 18 gives the link ID and
                        // bytes 5-10 give the MAC.
                        if (element[start + addTbttOffset] == 0)
                        {
                            int linkId = element[start + addTbttOffset + LINK_ID_START_OFFSET] & LINK_ID_MASK;

                            var link = new MloLink();
                            link.LinkId = linkId;
                            link.Band = band;
                            link.Channel = channel;

                            if (addMldOffset != -1)
                            {
                                int mldStart = start + addMldOffset;
                                link.ApMacAddress = new Mac(element.GetBytes(mldStart, 6));
                            }

                            m_AffiliatedMloLinks.Add(link);
                        }
                    }
                }
            }

            m_IsPresent = res;
        }
    }
}
