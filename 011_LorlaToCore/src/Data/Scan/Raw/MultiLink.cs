/*
 * Parses a basic multi-link element into the MLD MAC address, the reporting link's ID and a list
 * of affiliated MloLink entries. The constructor checks the 2-byte control field.
 * ParseCommonInfoField then reads the common info and returns its length, which marks where the
 * link info starts. ParseLinkInfoField walks that link info sub-element by sub-element, handing
 * each per-STA profile to ParsePerStaSubElement. IsPresent becomes true only when every step
 * succeeds. Links appended before a later failure stay in the list, but NetworkDetail reads the
 * list only when IsPresent is true.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Scan.Raw
{
    /// <summary>
    /// A mutable record of one affiliated link, filled in by MultiLink, Rnr and NetworkDetail. The
    /// defaults (link ID -1, band -1, channel 0, no MAC) mark fields that were not found.
    /// </summary>
    public class MloLink
    {
        public const int INVALID_MLO_LINK_ID = -1;

        private int m_LinkId;
        private Mac? m_ApMacAddress;
        private int m_Band;
        private int m_Channel;

        public int LinkId
        {
            get { return m_LinkId; }
            set { m_LinkId = value; }
        }

        public Mac? ApMacAddress
        {
            get { return m_ApMacAddress; }
            set { m_ApMacAddress = value; }
        }

        public int Band
        {
            get { return m_Band; }
            set { m_Band = value; }
        }

        public int Channel
        {
            get { return m_Channel; }
            set { m_Channel = value; }
        }

        public MloLink()
        {
            m_LinkId = INVALID_MLO_LINK_ID;
            m_ApMacAddress = null;
            m_Band = -1;
            m_Channel = 0;
        }

        public override string ToString()
        {
            return String.Format("{0}: {1} :: {2} :: {3} :: {4}",
                "MloLink", LinkId, ApMacAddress, Band, Channel);
        }
    }

    public class MultiLink
    {
        private const int CONTROL_LEN = 2;
        private const int COMMON_INFO_MIN_LEN = 7; // Common Info Length (1 byte) + MLD MAC Address (6 bytes)
        private const int LINK_INFO_MIN_LEN = 0;
        /// <summary>
        /// The smallest accepted body is 2 control bytes plus 7 common info bytes, which is 9
        /// bytes, or 10 when the link-ID bit is set.
        /// </summary>
        private const int IE_MIN_LEN = CONTROL_LEN + COMMON_INFO_MIN_LEN + LINK_INFO_MIN_LEN;
        private const int CONTROL_TYPE_OFFSET = 0;
        private const int CONTROL_TYPE_MASK = 0x07;
        private const int CONTROL_LINK_ID_PRESENT_OFFSET = 0;
        private const int CONTROL_LINK_ID_PRESENT_MASK = 0x10;
        private const int TYPE_BASIC = 0;
        private const int COMMON_INFO_INDEX = CONTROL_LEN;
        private const int COMMON_INFO_LEN_OFFSET = 0;
        private const int COMMON_INFO_MLD_MAC_ADDRESS_OFFSET = 1;
        private const int COMMON_INFO_LINK_ID_OFFSET = 7; // 1 (len) + 6 (mac addr bytes)
        private const int COMMON_INFO_LINK_ID_MASK = 0x0F;
        private const int PER_STA_SUB_ELEMENT_MIN_LEN = 5; // SubElement ID (1 byte) + Length (1 byte) + Control (2 bytes) + STA Info Length (1 byte)
        private const int PER_STA_SUB_ELEMENT_ID = 0;
        private const int PER_STA_SUB_ELEMENT_LINK_ID_OFFSET = 2;
        private const int PER_STA_SUB_ELEMENT_LINK_ID_MASK = 0x0F;
        private const int PER_STA_SUB_ELEMENT_MAC_ADDRESS_PRESENT_OFFSET = 2;
        private const int PER_STA_SUB_ELEMENT_MAC_ADDRESS_PRESENT_MASK = 0x20;
        private const int PER_STA_SUB_ELEMENT_STA_INFO_OFFSET = 4;
        /// <summary>
        /// The MAC offset inside the STA info sits just past its 1-byte length, so the MAC starts
        /// at byte 5 of the sub-element.
        /// </summary>
        private const int PER_STA_SUB_ELEMENT_STA_INFO_MAC_ADDRESS_OFFSET = 1;

        private readonly bool m_IsPresent;
        private int m_LinkId;
        private Mac? m_MldMacAddress;
        private readonly List<MloLink> m_AffiliatedLinks;

        public bool IsPresent
        {
            get
            {
                return m_IsPresent;
            }
        }

        public int LinkId
        {
            get
            {
                return m_LinkId;
            }
        }

        public Mac? MldMacAddress
        {
            get
            {
                return m_MldMacAddress;
            }
        }

        public ReadOnlyCollection<MloLink> AffiliatedLinks
        {
            get
            {
                return new ReadOnlyCollection<MloLink>(m_AffiliatedLinks);
            }
        }

        public MultiLink()
        {
            m_IsPresent = false;
            m_LinkId = MloLink.INVALID_MLO_LINK_ID;
            m_MldMacAddress = null;
            m_AffiliatedLinks = new List<MloLink>();
        }

        public MultiLink(InformationElement element)
            : this()
        {
            // A null element, or one that is not the multi-link extension, throws. A correct
            // element that is too short or not of the basic type leaves IsPresent false without
            // throwing.
            if ((element != null) && (element.Id == InformationElement.ID_EXTENSION_PRESENT)
                && (element.IdExt == InformationElement.ID_EXT_MULTI_LINK))
            {
                if (CONTROL_LEN <= element.Length)
                {
                    int type = element[0] & CONTROL_TYPE_MASK;
                    bool isLinkIdPresent = ((element[0] & CONTROL_LINK_ID_PRESENT_MASK) != 0);

                    if ((type == TYPE_BASIC) && (IE_MIN_LEN + (isLinkIdPresent ? 1 : 0) <= element.Length))
                    {
                        // offset holds the common info length, and 0 means it was rejected. Link
                        // info begins right after it; for example, a common info length of 8 puts
                        // the first sub-element at byte 10.
                        int offset = ParseCommonInfoField(element, isLinkIdPresent);

                        if ((offset != 0) && ParseLinkInfoField(element, CONTROL_LEN + offset))
                        {
                            m_IsPresent = true;
                        }
                    }
                }
            }
            else
            {
                throw new ParameterException("element", element);
            }
        }

        /// <summary>
        /// Reads the common info length at byte 2, which must be at least 7 to cover the length
        /// byte and the MLD MAC. The MAC comes from bytes 3-8. When the control field says so, the
        /// link ID comes from the low nibble of byte 9, which the caller's length check has already
        /// guaranteed exists.
        /// </summary>
        private int ParseCommonInfoField(InformationElement element, bool isLinkIdPresent)
        {
            int offset = element[COMMON_INFO_INDEX];

            if (COMMON_INFO_MIN_LEN <= offset)
            {
                m_MldMacAddress = new Mac(element.GetBytes(2 + COMMON_INFO_MLD_MAC_ADDRESS_OFFSET, 6));

                if (isLinkIdPresent)
                {
                    m_LinkId = element[COMMON_INFO_INDEX + COMMON_INFO_LINK_ID_OFFSET] & COMMON_INFO_LINK_ID_MASK;
                }
            }
            else
            {
                offset = 0;
            }

            return offset;
        }

        /// <summary>
        /// Walks sub-elements while at least 5 bytes remain; a shorter tail is ignored and still
        /// counts as success. A zero length, or a length that runs past the body, fails the whole
        /// walk. Sub-elements other than per-STA profiles are skipped by 2 plus their length.
        /// </summary>
        private bool ParseLinkInfoField(InformationElement element, int offset)
        {
            bool res = true;

            while (offset + PER_STA_SUB_ELEMENT_MIN_LEN <= element.Length)
            {
                int type = element[offset];
                int size = element[offset + 1];

                if ((size != 0) && (offset + 2 + size <= element.Length))
                {
                    if (type != PER_STA_SUB_ELEMENT_ID)
                    {
                        offset += 2 + size;
                    }
                    else
                    {
                        int next;

                        // Length 255 marks a fragmented profile. DefragmentElement rebuilds it
                        // from the body and reports how many bytes it consumed, which becomes the
                        // step to the next sub-element. The rebuilt bytes are then parsed from
                        // index 0.
                        if (size == 255)
                        {
                            var defrag = new DefragmentElement(element.GetBytes(), offset, 0, InformationElement.ID_FRAGMENT_SUB_ELEMENT_MULTI_LINK);

                            next = defrag.BytesRead;

                            if ((defrag.BytesRead == 0) || (defrag.Bytes == null))
                            {
                                res = false;

                                break;
                            }

                            if (!ParsePerStaSubElement(defrag.Bytes, 0, defrag.Bytes.Length))
                            {
                                res = false;

                                break;
                            }
                        }
                        else
                        {
                            // For an unfragmented profile the step is the 2-byte header plus the
                            // body, so length 20 moves on 22 bytes. The profile is parsed in
                            // place, with start at its sub-element ID byte.
                            next = 2 + size;

                            if (!ParsePerStaSubElement(element.GetBytes(), offset, size))
                            {
                                res = false;

                                break;
                            }
                        }

                        offset += next;
                    }
                }
                else
                {
                    res = false;

                    break;
                }
            }

            return res;
        }

        /// <summary>
        /// Builds one MloLink from a per-STA profile whose offsets count from start: the link ID is
        /// the low nibble of byte 2, the MAC-present flag is bit 0x20 of that byte, and the STA
        /// info length is at byte 4. The STA info must hold its length byte plus 6 MAC bytes when
        /// the flag is set, and it must fit in len. With the MAC present and STA info length 7, len
        /// must be at least 11. Band and channel keep their defaults here.
        /// </summary>
        private bool ParsePerStaSubElement(byte[] bytes, int start, int len)
        {
            bool res = true;

            // Control contains of 2 bytes
            int linkId = bytes[start + PER_STA_SUB_ELEMENT_LINK_ID_OFFSET] & PER_STA_SUB_ELEMENT_LINK_ID_MASK;
            bool isMacAddressPresent = ((bytes[start + PER_STA_SUB_ELEMENT_MAC_ADDRESS_PRESENT_OFFSET] & PER_STA_SUB_ELEMENT_MAC_ADDRESS_PRESENT_MASK) != 0);

            int staInfoLength = bytes[start + PER_STA_SUB_ELEMENT_STA_INFO_OFFSET];

            if ((1 + (isMacAddressPresent ? 6 : 0) <= staInfoLength)
                && (PER_STA_SUB_ELEMENT_STA_INFO_OFFSET + staInfoLength <= len))
            {
                var link = new MloLink();

                link.LinkId = linkId;

                if (isMacAddressPresent)
                {
                    var addr = new byte[6];

                    Array.Copy(bytes, start + PER_STA_SUB_ELEMENT_STA_INFO_OFFSET + PER_STA_SUB_ELEMENT_STA_INFO_MAC_ADDRESS_OFFSET, addr, 0, addr.Length);
                    link.ApMacAddress = new Mac(addr);
                }

                m_AffiliatedLinks.Add(link);
            }
            else
            {
                res = false;
            }

            return res;
        }
    }
}
