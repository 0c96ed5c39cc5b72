/*
 * Holds the channel mode and the two center-segment channel numbers of a VHT operation element,
 * which WiFi.GetChannelInfo reads to pick an 80, 160 or 80+80 MHz width.
 */
using static BaseFramework.Core.Utilities.Guard.Guard;
using Guard = BaseFramework.Core.Utilities.Guard.Guard;

namespace LorlaTo.Core.Data.Scan.Raw
{
    public class VhtOperation
    {
        private const int VHT_OPERATION_IE_LEN = 5;

        private readonly bool m_IsPresent;
        private readonly int m_ChannelMode;
        private readonly int m_CenterFreqSeg0;
        private readonly int m_CenterFreqSeg1;

        public bool IsPresent => m_IsPresent;
        public int ChannelMode => m_ChannelMode;
        public int CenterFreqSeg0 => m_CenterFreqSeg0;
        public int CenterFreqSeg1 => m_CenterFreqSeg1;

        public VhtOperation()
        {
            m_IsPresent = false;
            m_ChannelMode = 0;
            m_CenterFreqSeg0 = 0;
            m_CenterFreqSeg1 = 0;
        }

        public VhtOperation(InformationElement element)
            : this()
        {
            // The condition passed covers a null element, any Id other than the VHT operation
            // extension, and a body shorter than five bytes; after it, only the first three body
            // bytes are read.
            Is.Raised(element == null || element.Id != (int)IeId.Extension_VhtOperation || element.Length < VHT_OPERATION_IE_LEN,
                nameof(element), element);
            
            m_IsPresent = true;
            m_ChannelMode = element[0];
            m_CenterFreqSeg0 = element[1];
            m_CenterFreqSeg1 = element[2];
        }
    }
}
