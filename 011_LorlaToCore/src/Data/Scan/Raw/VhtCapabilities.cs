/*
 * Reads the VHT capabilities element and derives the maximum spatial stream count from its
 * supported MCS map. The count stays at one when the element is shorter than twelve bytes.
 */
using BaseFramework.Core;
using static BaseFramework.Core.Utilities.Guard.Guard;

namespace LorlaTo.Core.Data.Scan.Raw
{
    public class VhtCapabilities
    {
        private readonly bool m_IsPresent;
        private readonly int m_MaxNumberSpatialStreams;

        [Unused] public bool IsPresent => m_IsPresent;
        public int MaxNumberSpatialStreams => m_MaxNumberSpatialStreams;

        public VhtCapabilities()
        {
            m_IsPresent = false;
            m_MaxNumberSpatialStreams = 1;
        }

        public VhtCapabilities(InformationElement element)
            : this()
        {
            Is.Raised(element == null || element.Id != (int)IeId.Extension_VhtCapabilities, nameof(element), element);

            if (element.Length >= 12)
            {
                m_IsPresent = true;
                // Bytes 4 and 5 form a little-endian 16-bit map; e.g. 0xFA and 0xFF give 0xFFFA,
                // which WiFi.ParseMaxNumberSpatialStreamsFromMcsMap turns into 2 streams.
                int supportedVhtMcsMap = (element[5] << 8) + element[4];
                m_MaxNumberSpatialStreams = WiFi.ParseMaxNumberSpatialStreamsFromMcsMap(supportedVhtMcsMap);
            }
        }
    }
}
