using System;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Heatmaps.Render
{
    /// <summary>
    /// Coverage visualization parameters.
    /// This class is immutable.
    /// </summary>
    public sealed class CoverageVisualizationParameters
    {
        /// <summary>
        /// Rejecting NaN and infinity keeps comparisons against Value meaningful; any finite value,
        /// including negative, is allowed.
        /// </summary>
        private readonly Double m_Value;

        /// <summary>
        /// Value
        /// </summary>
        public Double Value
        {
            get { return m_Value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <exception cref="ParameterException"><paramref name="value"/> is NaN or infinity</exception>
        /// <param name="value">Coverage visualization value</param>
        public CoverageVisualizationParameters(Double value)
        {
            if (!IsNumValid(value)) throw new ParameterException(nameof(value), value);
            m_Value = value;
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
            return $"{nameof(CoverageVisualizationParameters)}: {nameof(Value)} = {m_Value}";
        }
    }
}
