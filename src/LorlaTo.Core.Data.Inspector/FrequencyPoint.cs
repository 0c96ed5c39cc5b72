/*
 * An immutable pair of a frequency and a value, used as one corner of the outline FrequencyDiagram
 * builds; ToString shows both with at most two decimals.
 */
using System;

namespace LorlaTo.Core.Data.Inspector
{
    public class FrequencyPoint
    {
        private readonly double m_Frequency;
        private readonly double m_Value;

        public double Frequency
        {
            get { return m_Frequency; }
        }

        public double Value
        {
            get { return m_Value; }
        }

        public FrequencyPoint(double frequency,double value)
        {
            m_Frequency = frequency;
            m_Value = value;
        }

        public override string ToString()
        {
            return String.Format("{0}: {1:#0.##} :: {2:#0.##}",
                "FrequencyPoint", m_Frequency, m_Value);
        }
    }
}
