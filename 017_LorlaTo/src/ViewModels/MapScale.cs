/*
 * Holds an immutable positive scale value tagged with a LengthType, and GetIn produces the
 * equivalent scale in other units.
 */
using System;

using BaseFramework.Core.Exceptions;

using JetBrains.Annotations;

namespace LorlaTo.ViewModels {

    public sealed class MapScale {

        private readonly double m_Value;

        private readonly LengthType m_Units;

        public double Value {
            get { return m_Value; }
        }

        public LengthType Units {
            get { return m_Units; }
        }

        /// <summary>
        /// Rejects NaN, infinities, zero and negatives, so 1.0 / m_Value in GetIn never divides by
        /// zero. Undeclared units also throw.
        /// </summary>
        public MapScale(double value, LengthType units) {
            if (double.IsNaN(value) ||
                double.IsInfinity(value) ||
                (value <= 0.0)) {

                throw new ParameterException("value", value);
            }
            if (!Enum.IsDefined(typeof(LengthType), units)) {
                throw new ParameterException("units", units);
            }
            m_Value = value;
            m_Units = units;
        }

        /// <summary>
        /// Treats the value as the reciprocal of a length: it converts 1 / Value as a length into
        /// the target units and inverts the result, so a value of 4 converts 0.25. The new scale
        /// goes through the constructor, so a converted length of zero gives an infinite value and
        /// throws ParameterException.
        /// </summary>
        [NotNull]
        public MapScale GetIn([NotNull] LengthType units) {
            return new MapScale(1.0d / LengthTypeHelpers.ConvertLength(1.0d / m_Value, m_Units, units), units);
        }

        /// <summary>
        /// Produces text such as MapScale: Value = 2 :: Units = followed by the units name.
        /// </summary>
        [NotNull]
        public override string ToString() {
            return string.Format(
                "{0}: {1} = {2} :: {3} = {4}",
                GetType().Name,
                "Value", this.Value, "Units", this.Units
            );
        }

    }

}
