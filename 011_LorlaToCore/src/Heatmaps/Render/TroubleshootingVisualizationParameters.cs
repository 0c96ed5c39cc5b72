using System;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Heatmaps.Render
{
    /// <summary>
    /// Troubleshooting visualization parameters.
    /// This class is immutable.
    /// </summary>
    public sealed class TroubleshootingVisualizationParameters
    {
        /// <summary>
        /// Acceptable and Critical may be in either order; only finiteness is checked.
        /// </summary>
        private readonly Double m_Acceptable;
        private readonly Double m_Critical;

        /// <summary>
        /// Acceptable point value
        /// </summary>
        public Double Acceptable
        {
            get
            {
                return m_Acceptable;
            }
        }

        /// <summary>
        /// Critical point value
        /// </summary>
        public Double Critical
        {
            get
            {
                return m_Critical;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <exception cref="ParameterException"><paramref name="acceptable"/> is NaN or infinity</exception>
        /// <exception cref="ParameterException"><paramref name="critical"/> is NaN or infinity</exception>
        /// <param name="acceptable">Point (ring) of acceptable visualization</param>
        /// <param name="critical">Critical point (ring)</param>
        public TroubleshootingVisualizationParameters(double acceptable, double critical)
        {
            // NaN and infinity are rejected so threshold comparisons behave predictably.
            if (!IsNumValid(acceptable)) throw new ParameterException(nameof(acceptable), acceptable);
            if (!IsNumValid(critical)) throw new ParameterException(nameof(critical), critical);

            m_Acceptable = acceptable;
            // Equal values are accepted, which makes the acceptable and critical rings coincide.
            m_Critical = critical;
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
            return $"{nameof(TroubleshootingVisualizationParameters)}: {nameof(Acceptable)} = {m_Acceptable} :: {nameof(Critical)} = {m_Critical}";
        }
    }
}
