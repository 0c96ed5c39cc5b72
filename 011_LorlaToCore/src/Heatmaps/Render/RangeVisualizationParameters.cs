using System;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Heatmaps.Render
{
    /// <summary>
    /// Range visualization parameters
    /// This class is immutable.
    /// </summary>
    public sealed class RangeVisualizationParameters
    {
        private readonly Double m_Min;
        private readonly Double m_Max;
        private readonly Int32 m_Count;

        /// <summary>
        /// Min value
        /// </summary>
        public Double Min
        {
            get { return m_Min; }
        }

        /// <summary>
        /// Max value
        /// </summary>
        public Double Max
        {
            get { return m_Max; }
        }

        /// <summary>
        /// Coverage steps count
        /// </summary>
        public Int32 Count
        {
            get { return m_Count; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <exception cref="ParameterException"><paramref name="min"/> is NaN or infinity</exception>
        /// <exception cref="ParameterException"><paramref name="max"/> is NaN, infinity or less than <paramref name="min"/></exception>
        /// <exception cref="ParameterException"><paramref name="count"/> is less than 1</exception>
        /// <param name="min">Low bound</param>
        /// <param name="max">High bound</param>
        /// <param name="count">Coverage steps count</param>
        public RangeVisualizationParameters(Double min, Double max, Int32 count)
        {
            // Both bounds must be finite so the range has a real width.
            if (!IsNumValid(min)) throw new ParameterException(nameof(min), min);
            // Max equal to min is allowed, giving a zero-width range, so code dividing by Max -
            // Min must handle zero.
            if (!IsNumValid(max) || max < min) throw new ParameterException(nameof(max), max);
            // At least one coverage step is required; this class does not cap the count.
            if (count < 1) throw new ParameterException(nameof(count), count);

            m_Min = min;
            m_Max = max;
            m_Count = count;
        }

        /// <summary>
        /// Checks whether or not the specified <paramref name="value"/> holds a valid double value
        /// </summary>
        private bool IsNumValid(double value)
        {
            // IsInfinity covers both positive and negative infinity.
            return (!double.IsNaN(value) && !double.IsInfinity(value));
        }

        public override string ToString()
        {
            return $"{nameof(RangeVisualizationParameters)}: {nameof(Min)} = {m_Min} :: {nameof(Max)} = {m_Max} :: {nameof(Count)} = {m_Count}";
        }
    }
}
