/*
 * Builds a summary of one scanned BSS from its BSSID, its information elements and the primary
 * frequency. The constructor starts every element parser at its empty default and replaces it when
 * an element with the matching ID appears. It then derives each public value from whichever
 * parsers were filled, so a missing element simply yields that parser's defaults. Channel width,
 * PHY mode, band and channel conversions come from the WiFi helper. The multi-link and reduced
 * neighbor report results are merged into one affiliated-link list at the end.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;

using LorlaTo.Core.Data.Scan;
using LorlaTo.Core.Data.Scan.Raw;
using LorlaTo.Core.Utils;

namespace LorlaTo.Core.Data.Scan.Raw
{
    /// <summary>
    /// WiFi network details.
    /// </summary>
    public class NetworkDetail
    {
        /// <summary>
        /// The MBO fields, like the OCE flag below, come from the vendor-specific element parser.
        /// </summary>
        private int m_MboAssociationDisallowedReasonCode;
        private bool m_MboSupported;
        private bool m_MboCellularDataAware;

        // Wi-Fi Alliance Optimized Connectivity Experience
        private bool m_OceSupported;

        // Beacon TWT
        private bool m_TwtRequired;
        private bool m_IndividualTwtSupported;
        private bool m_BroadcastTwtSupported;

        // Priority access
        private bool m_RestrictedTwtSupported;
        private bool m_EpcsPriorityAccessSupported;

        private string m_Ssid;
        private long m_Hessid;
        private Mac m_Bssid;
        private bool m_IsHiddenSsid;
        private int m_StationCount;
        private int m_ChannelUtilization;
        private int m_Capacity;
        private int m_ChannelWidth;
        private int m_PrimaryFreq;
        private int m_CenterFreq0;
        private int m_CenterFreq1;
        private int m_Phy;
        /// <summary>
        /// These mode flags sit alongside the single mode in m_Phy. Both stay at Unknown or 0 when
        /// no valid supported-rates element was parsed.
        /// </summary>
        private PhyType m_PhyTypes;
        private int m_MaxRate;
        private int m_MaxNumberSpatialStreams;
        /// <summary>
        /// -1 means no valid TIM element was parsed, and IsBeaconFrame tests for a value above
        /// zero.
        /// </summary>
        private int m_DtimInterval = -1;
        private Ant? m_Ant;
        private bool m_Internet;
        private int m_Oui;
        private HSRelease? m_HSRelease;
        private int m_AnqpDomainID;
        private int m_AnqpOICount;
        /// <summary>
        /// Set from RoamingConsortium's getter, which wraps that parser's list read-only. The
        /// parser fills its list only during its own construction.
        /// </summary>
        private ReadOnlyCollection<long> m_RoamingConsortiums;
        private string m_CountryCode;
        /// <summary>
        /// The whole parser object is kept so the 802.11mc and strict-UTF-8 getters can read from
        /// it after construction.
        /// </summary>
        private ExtendedCapabilities m_ExtendedCapabilities;
        private bool m_FilsCapable;
        private ApType6GHz m_ApType6GHz;
        private bool m_Is11azNtbResponder;
        private bool m_Is11azTbResponder;
        private Mac? m_MldMacAddress;
        private int m_MloLinkId;
        /// <summary>
        /// Starts empty and is filled only from a present multi-link element. It holds the same
        /// MloLink instances as the RNR or Multi-Link parser, plus one entry built for this BSS.
        /// </summary>
        private List<MloLink> m_AffiliatedMloLinks;
        private byte[] m_DisabledSubchannelBitmap; // EHT puncturing

        public Mac Bssid
        {
            get
            {
                return m_Bssid;
            }
        }

        public string Ssid
        {
            get
            {
                return m_Ssid;
            }
        }

        public long Hessid
        {
            get
            {
                return m_Hessid;
            }
        }

        public int StationCount
        {
            get
            {
                return m_StationCount;
            }
        }

        public int ChannelUtilization
        {
            get
            {
                return m_ChannelUtilization;
            }
        }

        public int Capacity
        {
            get
            {
                return m_Capacity;
            }
        }

        /// <summary>
        /// True once an interworking element has parsed, since only that gives Ant a value.
        /// </summary>
        public bool IsInterworking
        {
            get
            {
                return m_Ant.HasValue;
            }
        }

        public Ant? Ant
        {
            get
            {
                return m_Ant;
            }
        }

        public bool IsInternet
        {
            get
            {
                return m_Internet;
            }
        }

        public int Oui
        {
            get
            {
                return m_Oui;
            }
        }

        public HSRelease? HSRelease
        {
            get
            {
                return m_HSRelease;
            }
        }

        public int AnqpDomainID
        {
            get
            {
                return m_AnqpDomainID;
            }
        }

        public int AnqpOICount
        {
            get
            {
                return m_AnqpOICount;
            }
        }

        public ReadOnlyCollection<long> RoamingConsortiums
        {
            get
            {
                return m_RoamingConsortiums;
            }
        }

        public int ChannelWidth
        {
            get
            {
                return m_ChannelWidth;
            }
        }

        /// <summary>
        /// Center frequency for 20/40/80/160 MHz bandwidth GHz.
        /// </summary>
        public int CenterFreq0
        {
            get
            {
                return m_CenterFreq0;
            }
        }

        /// <summary>
        /// When bandwidth is 80+80 MHz GHz.
        /// </summary>
        public int CenterFreq1
        {
            get
            {
                return m_CenterFreq1;
            }
        }

        public int Phy
        {
            get
            {
                return m_Phy;
            }
        }

        public PhyType PhyTypes
        {
            get
            {
                return m_PhyTypes;
            }
        }

        public int MaxRate
        {
            get
            {
                return m_MaxRate;
            }
        }

        public int MaxNumberSpatialStreams
        {
            get
            {
                return m_MaxNumberSpatialStreams;
            }
        }

        public int DtimInterval
        {
            get
            {
                return m_DtimInterval;
            }
        }

        public string CountryCode
        {
            get
            {
                return m_CountryCode;
            }
        }

        /// <summary>
        /// Both this getter and IsSsidUtf8 read the stored ExtendedCapabilities, which keeps its
        /// defaults when the element was absent or its parse failed.
        /// </summary>
        public bool Is80211McResponderSupport
        {
            get
            {
                return m_ExtendedCapabilities.Is80211McRTTResponder;
            }
        }

        public bool IsSsidUtf8
        {
            get
            {
                return m_ExtendedCapabilities.IsStrictUtf8;
            }
        }
        public Mac? MldMacAddress
        {
            get
            {
                return m_MldMacAddress;
            }
        }

        public int MloLinkId
        {
            get
            {
                return m_MloLinkId;
            }
        }

        /// <summary>
        /// Returns the list itself, not a copy.
        /// </summary>
        public List<MloLink> AffiliatedMloLinks
        {
            get
            {
                return m_AffiliatedMloLinks;
            }
        }

        public byte[] DisabledSubchannelBitmap
        {
            get
            {
                return m_DisabledSubchannelBitmap;
            }
        }

        /// <summary>
        /// Gets a value indicating whether we can see a DTIM interval.
        /// </summary>
        public bool IsBeaconFrame
        {
            get
            {
                return m_DtimInterval > 0;
            }
        }

        public bool IsHiddenBeaconFrame
        {
            get
            {
                return IsBeaconFrame && m_IsHiddenSsid;
            }
        }

        public int MboAssociationDisallowedReasonCode
        {
            get
            {
               return m_MboAssociationDisallowedReasonCode;
            }
        }

        public bool IsMboSupported
        {
            get
            {
               return m_MboSupported;
            }
        }

        public bool IsMboCellularDataAware
        {
            get
            {
               return m_MboCellularDataAware;
            }
        }

        public bool IsOceSupported
        {
            get
            {
                return m_OceSupported;
            }
        }

        public bool Is80211azNtbResponder
        {
            get
            {
                return m_Is11azNtbResponder;
            }
        }

        public bool Is80211azTbResponder
        {
            get
            {
                return m_Is11azTbResponder;
            }
        }

        public bool IsTwtRequired
        {
            get
            {
                return m_TwtRequired;
            }
        }

        public bool IsIndividualTwtSupported
        {
            get
            {
                return m_IndividualTwtSupported;
            }
        }

        public bool IsBroadcastTwtSupported
        {
            get
            {
                return m_BroadcastTwtSupported;
            }
        }

        public bool IsRestrictedTwtSupported
        {
            get
            {
                return m_RestrictedTwtSupported;
            }
        }

        public bool IsEpcsPriorityAccessSupported
        {
            get
            {
                return m_EpcsPriorityAccessSupported;
            }
        }

        public bool IsFilsCapable
        {
            get
            {
                return m_FilsCapable;
            }
        }

        public ApType6GHz ApType6GHz
        {
            get
            {
                return m_ApType6GHz;
            }
        }

        public bool Has80211uInfo
        {
            get
            {
                return m_Ant.HasValue || (m_RoamingConsortiums != null) || m_HSRelease.HasValue;
            }
        }

        /// <summary>
        /// A null infoElements is treated as empty. freq is stored as the primary frequency and
        /// passed unchanged to the WiFi helpers.
        /// </summary>
        public NetworkDetail(Mac bssid, InformationElement[] infoElements, int freq)
        {
            if (null == infoElements)
            {
                infoElements = new InformationElement[0];
            }

            // Create special objects for each type of IE
            var ssid = new Ssid();
            var bssLoad = new BssLoad();
            var interworking = new Interworking();
            var roamingConsortium = new RoamingConsortium();
            var vsa = new Vsa();
            var htOperation = new HtOperation();
            var vhtOperation = new VhtOperation();
            var heOperation = new HeOperation();
            var ehtOperation = new EhtOperation();
            var htCapabilities = new HtCapabilities();
            var vhtCapabilities = new VhtCapabilities();
            var heCapabilities = new HeCapabilities();
            var ehtCapabilities = new EhtCapabilities();
            var rnr = new Rnr();
            var multiLink = new MultiLink();
            var extendedCapabilities = new ExtendedCapabilities();
            var country = new Country();
            var tim = new TrafficIndicationMap();
            var supportedRates = new SupportedRates();
            var extSupportedRates = new SupportedRates();

            // Records every element ID in order, including IDs the switch ignores. Only the ERP ID
            // is looked up later, since ERP has no parser of its own.
            var ids = new List<int>();

            // Any exception from a parser ends the whole loop. Elements before it keep their
            // results, while the failing element and all after it stay at defaults, and the
            // constructor still finishes. The failing element's ID is already in ids.
            try
            {
                foreach (var i in infoElements)
                {
                    ids.Add(i.Id);

                    // A repeated ID replaces the earlier parse, so the last element of each kind
                    // wins.
                    switch (i.Id)
                    {
                        case InformationElement.ID_SSID:
                            ssid = new Ssid(i);
                            break;
                        case InformationElement.ID_SUPPORTED_RATES:
                            supportedRates = new SupportedRates(i);
                            break;
                        case InformationElement.ID_TIM:
                            tim = new TrafficIndicationMap(i);
                            break;
                        case InformationElement.ID_COUNTRY:
                            country = new Country(i);
                            break;
                        case InformationElement.ID_BSS_LOAD:
                            bssLoad = new BssLoad(i);
                            break;
                        case InformationElement.ID_HT_CAPABILITIES:
                            htCapabilities = new HtCapabilities(i);
                            break;
                        case InformationElement.ID_EXTENDED_SUPPORTED_RATES:
                            extSupportedRates = new SupportedRates(i);
                            break;
                        case InformationElement.ID_HT_OPERATION:
                            htOperation = new HtOperation(i);
                            break;
                        case InformationElement.ID_INTERWORKING:
                            interworking = new Interworking(i);
                            break;
                        case InformationElement.ID_ROAMING_CONSORTIUM:
                            roamingConsortium = new RoamingConsortium(i);
                            break;
                        case InformationElement.ID_EXTENDED_CAPABILITIES:
                            extendedCapabilities = new ExtendedCapabilities(i);
                            break;
                        case InformationElement.ID_VHT_CAPABILITIES:
                            vhtCapabilities = new VhtCapabilities(i);
                            break;
                        case InformationElement.ID_VHT_OPERATION:
                            vhtOperation = new VhtOperation(i);
                            break;
                        case InformationElement.ID_RNR:
                            rnr = new Rnr(i);
                            break;
                        case InformationElement.ID_VSA:
                            vsa = new Vsa(i);
                            break;
                        case InformationElement.ID_EXTENSION_PRESENT:
                            // Extension elements are told apart by IdExt. Unknown extension IDs
                            // are ignored, just like unknown plain IDs.
                            switch (i.IdExt)
                            {
                                case InformationElement.ID_EXT_HE_CAPABILITIES:
                                    heCapabilities = new HeCapabilities(i);
                                    break;
                                case InformationElement.ID_EXT_HE_OPERATION:
                                    heOperation = new HeOperation(i);
                                    break;
                                case InformationElement.ID_EXT_EHT_OPERATION:
                                    ehtOperation = new EhtOperation(i);
                                    break;
                                case InformationElement.ID_EXT_MULTI_LINK:
                                    multiLink = new MultiLink(i);
                                    break;
                                case InformationElement.ID_EXT_EHT_CAPABILITIES:
                                    ehtCapabilities = new EhtCapabilities(i);
                                    break;
                            }

                            break;
                    }
                }
            }
            catch (Exception)
            {
            }

            // Common stuff

            m_Ssid = ssid.Decode(extendedCapabilities.IsStrictUtf8);
            // All values are read after the loop, so element order does not matter. The SSID was
            // decoded just above with the strict-UTF-8 bit from extended capabilities, even when
            // that element came after the SSID.
            m_Hessid = interworking.Hessid;
            m_Bssid = bssid;
            m_IsHiddenSsid = ssid.IsHiddenSsid;
            m_StationCount = bssLoad.StationCount;
            m_ChannelUtilization = bssLoad.ChannelUtilization;
            m_Capacity = bssLoad.Capacity;
            m_Ant = interworking.Ant;
            m_Internet = interworking.Internet;
            m_Oui = vsa.Oui;
            m_HSRelease = vsa.HsRelease;
            m_AnqpDomainID = vsa.AnqpDomainID;
            // The MBO and OCE flags and the association-disallowed code all come from the
            // vendor-specific element. If none was parsed, they keep Vsa's defaults.
            m_MboSupported = vsa.IsMboCapable;
            m_MboCellularDataAware = vsa.IsMboApCellularDataAware;
            m_OceSupported = vsa.IsOceCapable;
            m_MboAssociationDisallowedReasonCode = vsa.MboAssociationDisallowedReasonCode;
            m_AnqpOICount = roamingConsortium.AnqpOICount;
            m_RoamingConsortiums = roamingConsortium.RoamingConsortiums;
            m_ExtendedCapabilities = extendedCapabilities;
            m_PrimaryFreq = freq;
            m_TwtRequired = heOperation.IsTwtRequired;
            m_IndividualTwtSupported = heCapabilities.IsTwtResponderSupported;
            m_BroadcastTwtSupported = heCapabilities.IsBroadcastTwtSupported;
            m_RestrictedTwtSupported = ehtCapabilities.IsRestrictedTwtSupported;
            m_EpcsPriorityAccessSupported = ehtCapabilities.IsEpcsPriorityAccessSupported;
            m_FilsCapable = extendedCapabilities.IsFilsCapable;
            m_ApType6GHz = heOperation.ApType6GHz;
            m_Is11azNtbResponder = extendedCapabilities.Is80211azNtbResponder;
            m_Is11azTbResponder = extendedCapabilities.Is80211azTbResponder;
            // The bitmap is set only when the EHT operation element carries its operation info;
            // otherwise it is null.
            m_DisabledSubchannelBitmap = ehtOperation.IsEhtOperationInfoPresent ? ehtOperation.DisabledSubchannelBitmap : null;
            // If DTIM, Country - Check if those are valid

            var channel = WiFi.GetChannelInfo(freq, ehtOperation, heOperation, vhtOperation, htOperation);

            // GetChannelInfo returns a tuple: the width, then center frequency 0, then center
            // frequency 1.
            m_ChannelWidth = channel.Item1;
            m_CenterFreq0 = channel.Item2;
            m_CenterFreq1 = channel.Item3;

            {
                // Takes the highest spatial-stream count among the HE, VHT and HT capabilities;
                // for example, 2, 4 and 0 give 4.
                int ownN = Math.Max(heCapabilities.MaxNumberSpatialStreams,
                            Math.Max(vhtCapabilities.MaxNumberSpatialStreams,
                            htCapabilities.MaxNumberSpatialStreams));
                m_MaxNumberSpatialStreams = ownN;
            }

            // If country IE is valid, filled it
            if (country.IsValid)
            {
                // The country code stays null unless a valid country element was parsed.
                m_CountryCode = country.CountryCode;
            }

            // If TIM IE is valid, filled it
            if (tim.IsValid)
            {
                // A valid TIM whose DTIM period is 0 still leaves IsBeaconFrame false.
                m_DtimInterval = tim.DtimPeriod;
            }

            // Rates

            int maxRate = 0;
            // The last entry of each rates list is taken as that list's maximum.
            int maxExtendedRate = 0;

            if (extSupportedRates.IsValid)
            {
                maxExtendedRate = extSupportedRates.Rates[extSupportedRates.Rates.Count - 1];
            }

            // Without a valid basic supported-rates element, no rate-based value is set, even if
            // extended rates were found: Phy is 0, PhyTypes is Unknown and MaxRate is 0. Otherwise
            // the larger of the two last entries wins, so last entries of 22 and 108 give 108.
            if (supportedRates.IsValid)
            {
                maxRate = supportedRates.Rates[supportedRates.Rates.Count - 1];

                if (maxExtendedRate > maxRate)
                {
                    m_MaxRate = maxExtendedRate;
                }
                else
                {
                    m_MaxRate = maxRate;
                }

                // VHT counts as present when the VHT operation element exists or the HE operation
                // carries VHT info, since && binds before ||. ERP presence comes from the ID list.
                m_Phy = WiFi.GetPhyMode(m_PrimaryFreq, m_MaxRate,
                    ehtOperation.IsPresent, heOperation.IsPresent, heOperation.IsPresent && heOperation.IsVhtInfoPresent
                    || vhtOperation.IsPresent, htOperation.IsPresent, ids.Contains(InformationElement.ID_ERP));
                m_PhyTypes = WiFi.GetPhyModes(m_PrimaryFreq, m_MaxRate,
                    ehtOperation.IsPresent, heOperation.IsPresent, heOperation.IsPresent && heOperation.IsVhtInfoPresent
                    || vhtOperation.IsPresent, htOperation.IsPresent, ids.Contains(InformationElement.ID_ERP));
            }
            else
            {
                m_Phy = 0;
                m_PhyTypes = PhyType.Unknown;
                m_MaxRate = 0;
            }

            // MLO fields
            m_MldMacAddress = null;
            m_MloLinkId = MloLink.INVALID_MLO_LINK_ID;
            m_AffiliatedMloLinks = new List<MloLink>();

            // Affiliated links from Multi-Link element (support for probe responses). In RNR are written "other links"
            if (multiLink.IsPresent)
            {
                // The element's own MLD MAC and link ID are taken even if no affiliated links come
                // out below.
                m_MldMacAddress = multiLink.MldMacAddress;
                m_MloLinkId = multiLink.LinkId;

                // Try to get links from RNR element first
                if (rnr.IsPresent || multiLink.AffiliatedLinks.Count != 0)
                {
                    // From RNR
                    if (rnr.IsPresent && rnr.AffiliatedMloLinks.Count != 0)
                    {
                        // RNR links win over the Multi-Link element's own list. With no RNR
                        // element the Multi-Link element's links are used.
                        m_AffiliatedMloLinks = new List<MloLink>(rnr.AffiliatedMloLinks);
                    }
                    // From MLO elements
                    else if (multiLink.AffiliatedLinks.Count != 0)
                    {
                        // This branch runs only when RNR gave no links. The new list holds the
                        // same MloLink objects, so appending below leaves the parser's own list
                        // unchanged.
                        m_AffiliatedMloLinks = new List<MloLink>(multiLink.AffiliatedLinks);
                    }

                    // Add information from this element as an affiliated link. From RNR is not shown!
                    if (0 != m_AffiliatedMloLinks.Count)
                    {
                        // Appends this BSS itself as a link, using the BSSID, the channel and band
                        // derived from the primary frequency, and the multi-link element's link
                        // ID. This happens only when at least one other link was found, so a lone
                        // entry for this BSS is never reported.
                        var link = new MloLink();

                        link.ApMacAddress = bssid;
                        link.Channel = WiFi.ConvertFrequencyMhzToChannelIfSupported(m_PrimaryFreq);
                        link.Band = WiFi.ToBand(m_PrimaryFreq);
                        link.LinkId = m_MloLinkId;

                        m_AffiliatedMloLinks.Add(link);
                    }
                }
            }
        }
    }
}
