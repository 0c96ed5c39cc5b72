/*
 * Decodes a vendor-specific element whose first three bytes give the OUI; only for the Wi-Fi
 * Alliance OUI does the fourth byte select a sub-parser. Hotspot 2.0 content fills the release and
 * ANQP domain ID, while MBO/OCE content fills the capability flags and the association-disallowed
 * reason. Fields the element does not carry keep the defaults set by the parameterless
 * constructor, which the element constructor chains to first.
 */
using LorlaTo.Core.Data.Networking.Common;
using static BaseFramework.Core.Utilities.Guard.Guard;

namespace LorlaTo.Core.Data.Scan.Raw
{
    public class Vsa
    {
        // Wi-Fi Alliance Organisation Identifier
        // http://www.wi-fi.org/news-events/newsroom/working-with-the-wi-fi-alliance-for-certification
        private const int OUI_WFA_ALLIANCE = 0x506F9A;

        private const int OUI_TYPE_HS20 = 0x10;
        private const int OUI_TYPE_MBO_OCE = 0x16;

        private const int ANQP_DOMAIN_ID_PRESENT_BIT = 1 << 2;
        private const int ANQP_PPS_MO_ID_BIT = 1 << 1;

        /// <summary>
        /// Sentinel kept in MboAssociationDisallowedReasonCode until an association-disallowed
        /// attribute is read.
        /// </summary>
        private const int MBO_OCE_ATTRIBUTE_NOT_PRESENT = -1;

        // Attribute IDs are taken from MBO spec v1.2, 4.2.1 Table 4.
        // OCE attribute IDs are taken from WiFiNow OCE spec v1.1.8p1, 3.2.6 Table 3-3.
        private const int MBO_OCE_AID_MBO_AP_CAPABILITY_INDICATION = 1;
        private const int MBO_OCE_AID_ASSOCIATION_DISALLOWED = 4;
        private const int MBO_OCE_AID_OCE_AP_CAPABILITY_INDICATION = 101;

        private const int MBO_AP_CAP_IND_ATTR_CELL_DATA_AWARE = 1 << 6;

        private readonly int m_Oui;
        /// <summary>
        /// Stays null unless a Hotspot 2.0 element long enough to hold its config byte is parsed.
        /// </summary>
        private HSRelease? m_HsRelease;
        private int m_AnqpDomainID;
        private bool m_IsMboCapable;
        private bool m_IsMboApCellularDataAware;
        private bool m_IsOceCapable;
        private int m_MboAssociationDisallowedReasonCode;

        public int Oui => m_Oui;
        public HSRelease? HsRelease => m_HsRelease;
        public int AnqpDomainID => m_AnqpDomainID;
        public bool IsMboCapable => m_IsMboCapable;
        public bool IsMboApCellularDataAware => m_IsMboApCellularDataAware;
        public bool IsOceCapable => m_IsOceCapable;
        public int MboAssociationDisallowedReasonCode => m_MboAssociationDisallowedReasonCode;

        public Vsa()
        {
            m_Oui = 0;
            m_HsRelease = default;
            m_AnqpDomainID = 0;
            m_IsMboCapable = false;
            m_IsMboApCellularDataAware = false;
            m_IsOceCapable = false;
            m_MboAssociationDisallowedReasonCode = MBO_OCE_ATTRIBUTE_NOT_PRESENT;
        }

        public Vsa(InformationElement element)
            : this()
        {
            Is.Raised(element == null, nameof(element), element);

            if (element.Length >= 3)
            {
                // The OUI is assembled big-endian, e.g. bytes 0x50, 0x6F, 0x9A give 0x506F9A.
                m_Oui = (element[0] << 16) | (element[1] << 8) | element[2];
                if (m_Oui == OUI_WFA_ALLIANCE)
                {
                    if (element.Length >= 4)
                    {
                        switch (element[3])
                        {
                            case OUI_TYPE_HS20:
                                ParseVsaHs20(element);
                                break;

                            case OUI_TYPE_MBO_OCE:
                                ParseVsaMboOce(element);
                                break;
                        }
                    }
                }
            }
        }

        private void ParseVsaHs20(InformationElement element)
        {
            // check VSA length
            if (element.Length >= 5)
            {
                // The config byte follows the OUI and type bytes; e.g. 0x14 >> 4 = 1 gives R2 and
                // also has the domain ID bit set, while any upper nibble from 3 upward maps to
                // Unknown.
                int config = element[4];

                // Hotspot 2.0 Release number is stored in bits 4-5 (so have to remove lower four bits)
                switch (config >> 4)
                {
                    case 0x00:
                        m_HsRelease = HSRelease.R1;
                        break;

                    case 0x01:
                        m_HsRelease = HSRelease.R2;
                        break;

                    case 0x02:
                        m_HsRelease = HSRelease.R3;
                        break;

                    default:
                        m_HsRelease = HSRelease.Unknown;
                        break;
                }

                // check ANQP Domain ID bit
                if ((config & ANQP_DOMAIN_ID_PRESENT_BIT) != 0)
                {
                    // get ANQP offset depending on ANQP PPS MO ID bit
                    int anqpOffset;
                    int domainIdOffset;
                    // When the PPS MO ID bit is also set, two extra bytes come before the domain
                    // ID, moving it from bytes 5-6 to bytes 7-8; anqpOffset is the smallest length
                    // that still holds the second of those bytes.
                    if ((config & ANQP_PPS_MO_ID_BIT) != 0)
                    {
                        // ANQP PPS MO ID present, ANQP offset is +2
                        anqpOffset = 9;
                        domainIdOffset = 2;
                    }
                    else
                    {
                        // ANQP PPS MO ID not present, ANQP offset is +0
                        anqpOffset = 7;
                        domainIdOffset = 0;
                    }

                    // A body shorter than anqpOffset is handed to Is.Raised with a true condition
                    // before the indexed read; otherwise the ID is read low byte first, e.g. byte
                    // 5 = 0x34 and byte 6 = 0x12 give 0x1234.
                    if (element.Length < anqpOffset)
                    {
                        Is.Raised(true, nameof(element), element);
                    }

                    // always reading from LITTLE endian
                    m_AnqpDomainID = ((element[domainIdOffset + 6] << 8) + element[domainIdOffset + 5]);
                }
            }
        }

        private void ParseVsaMboOce(InformationElement element)
        {
            // Attributes start after the three OUI bytes and the type byte, each laid out as id,
            // length, body; e.g. 01 01 40 is an MBO AP capability attribute whose body 0x40 sets
            // the cellular-data-aware bit.
            int idx = 4;
            while (idx + 1 < element.Length)
            {
                int aid = element[idx++];
                int alen = element[idx++];

                // A zero length or a body running past the element ends the loop, so any later
                // attributes are ignored; the non-zero length also guarantees that attribute[0]
                // exists below.
                if (alen == 0 || idx + alen > element.Length)
                {
                    break;
                }

                byte[] attribute = element.GetBytes(idx, alen);
                idx += attribute.Length;

                // Unrecognised attribute IDs are skipped, and a repeated ID overwrites the value
                // set by the earlier one.
                switch (aid)
                {
                    case MBO_OCE_AID_MBO_AP_CAPABILITY_INDICATION:
                        m_IsMboCapable = true;
                        m_IsMboApCellularDataAware = ((attribute[0] & MBO_AP_CAP_IND_ATTR_CELL_DATA_AWARE) != 0);
                        break;

                    case MBO_OCE_AID_ASSOCIATION_DISALLOWED:
                        m_MboAssociationDisallowedReasonCode = attribute[0];
                        break;

                    case MBO_OCE_AID_OCE_AP_CAPABILITY_INDICATION:
                        m_IsOceCapable = true;
                        break;
                }
            }
        }
    }
}
