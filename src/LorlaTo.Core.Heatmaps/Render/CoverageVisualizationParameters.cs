/*
 * Wraps one finite number and exposes it both as Value and as a one-element sequence of doubles.
 * The value is checked once in the constructor and held in a readonly field, so it stays finite
 * for the life of the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BaseFramework;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Heatmaps.Render
{

    public sealed class CoverageVisualizationParameters : IEnumerable<Double>
    {

        #region Private Fields

        private readonly Double m_Value;

        #endregion

        #region Public Properties

        public Double Value => m_Value; 

        #endregion

        #region Constructors

        public CoverageVisualizationParameters(Double value)
        {
            // NaN and both infinities throw ParameterException; zero and negative numbers are
            // accepted.
            if (!IsNumValid(value))
                throw new ParameterException(nameof(value), value);

            m_Value = value;
        }

        #endregion

        #region Private Members

        private Boolean IsNumValid(Double value) => !Double.IsNaN(value) && !Double.IsInfinity(value);

        #endregion

        #region Public Members

        /// <summary>
        /// The iterator yields exactly one element, the stored value.
        /// </summary>
        public IEnumerator<Double> GetEnumerator(){ yield return m_Value; }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override String ToString() => DebuggerDisplayHelper.GetDebugName(this).AndNamed(nameof(Value), m_Value);

        #endregion

    }

}
