/*
 * Holds a checked range and band count that callers step through as thresholds. The constructor
 * rejects NaN or infinite bounds, a max below min and a count under 1, so every instance holds
 * usable values. Enumeration recomputes the boundaries from the stored fields on each pass, so
 * repeated passes yield the same sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Heatmaps.Render {

    /// <summary>
    /// Describes Count equal bands between Min and Max; the enumeration yields Count + 1
    /// boundaries, including both ends.
    /// </summary>
    public sealed class RangeVisualizationParameters : IEnumerable<Double> {
        #region Fields
        private readonly Double m_Min;
        private readonly Double m_Max;
        private readonly Int32 m_Count;
        #endregion

        #region Properties
        public Double Min => m_Min;

        public Double Max => m_Max;

        public Int32 Count => m_Count;
        #endregion

        /// <summary>
        /// When count is omitted the range is split into 100 bands.
        /// </summary>
        public RangeVisualizationParameters(Double min, Double max, Int32 count = 100) {
            #region Argument check
            if (!IsNumValid(min))
                throw new ParameterException(nameof(min), min);

            if (!IsNumValid(max))
                throw new ParameterException(nameof(max), max);

            // Min equal to Max is allowed, which makes all thresholds the same value.
            if (max < min)
                throw new ParameterException(nameof(max), max);
            if (count < 1)
                throw new ParameterException(nameof(count), count);
            #endregion

            m_Min = min;
            m_Max = max;
            m_Count = count;
        }
        /// <summary>
        /// Both bounds go through this check, so NaN and either infinity are refused before the
        /// order check runs.
        /// </summary>
        Boolean IsNumValid(Double value) => !Double.IsNaN(value) && !Double.IsInfinity(value);

        #region Implementation of 'IEnumerable<double>' interface
        public IEnumerator<Double> GetEnumerator() {
            // The loop bound is inclusive, and each value is computed from i directly rather than
            // by adding a step, so rounding does not build up along the sequence.
            for (int i = 0; i <= m_Count; ++i) {
                // For Min 0, Max 10 and Count 4 this yields 0, 2.5, 5, 7.5 and 10.
                yield return (m_Min + i * (m_Max - m_Min) / m_Count);
            }
        }
        #endregion

        #region Implementation of 'IEnumerable' interface
        /// <summary>
        /// The non-generic enumerator hands back the generic one, so both yield the same values.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        #endregion

        #region Overrides of Object
        public override String ToString() {
            return (String)DebuggerDisplayHelper.GetDebugName(this)
                    .AndNamed("Min", m_Min)
                    .AndNamed("Max", m_Max)
                    .AndNamed("Count", m_Count);
        }
        #endregion
    }
}
