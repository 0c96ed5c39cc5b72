using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Utilities.Guard;

namespace LorlaTo.Core.Data.Scan.Raw
{
    /// <summary>
    /// The class decodes traffic indication map from the specified <see cref="InformationElement"/>.
    /// </summary>
    public class TrafficIndicationMap
    {
        /// <summary>
        /// The minimum length of TIM Information Element in bytes.
        /// </summary>
        private const int MIN_TIM_LENGTH = 0x04;

        /// <summary>
        /// The maximum length of TIM Information Element in bytes.
        /// </summary>
        private const int MAX_TIM_LENGTH = 0xFE;

        private readonly bool m_IsValid;
        private readonly int m_DtimCount;
        private readonly int m_DtimPeriod;
        private readonly int m_BitmapControl;

        /// <summary>
        /// True if TIM is valid, otherwise - false.
        /// </summary>
        public bool IsValid
        {
            get { return m_IsValid; }
        }

        public int DtimCount
        {
            get { return m_DtimCount; }
        }

        public int DtimPeriod
        {
            get { return m_DtimPeriod; }
        }

        public int BitmapControl
        {
            get { return m_BitmapControl; }
        }

        /// <summary>
        /// Initializes an instance of an <see cref="TrafficIndicationMap"/> class.
        /// </summary>
        public TrafficIndicationMap()
        {
            m_IsValid = false;
            // A DTIM period of -1 marks the fields as unread, and the validity check below rejects
            // it.
            m_DtimCount = -1;
            m_DtimPeriod = -1;
            m_BitmapControl = 0;
        }

        /// <summary>
        /// Initializes an instance of a <see cref="TrafficIndicationMap"/> class
        /// with the specified <see cref="InformationElement"/>.
        /// </summary>
        /// <param name="element">The <see cref="InformationElement"/>.</param>
        /// <exception cref="ParameterException">
        /// The value of the 'element' argument is null.
        /// </exception>
        public TrafficIndicationMap(InformationElement element)
            : this()
        {
            element.Guard("element");

            // Three bytes are enough to read the fields, but IsValid still needs at least
            // MIN_TIM_LENGTH bytes.
            if (element.Length >= 3)
            {
                m_DtimCount = element[0];
                m_DtimPeriod = element[1];
                m_BitmapControl = element[2];
            }

            // A period of zero counts as invalid even when the length is in range.
            m_IsValid = (MIN_TIM_LENGTH <= element.Length && element.Length <= MAX_TIM_LENGTH && 0 < m_DtimPeriod);
        }
    }
}
