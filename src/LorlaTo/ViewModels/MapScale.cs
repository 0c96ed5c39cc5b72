using System;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// An immutable object that represents a map scale.
    /// </summary>
    public sealed class MapScale
    {
        private readonly double m_Value;
        private readonly LengthType m_Units;

        /// <summary>
        /// Gets the map scale value.
        /// </summary>
        public double Value => m_Value;

        /// <summary>
        /// Gets units of the map scale.
        /// </summary>
        public LengthType Units => m_Units;

        /// <summary>
        /// Initializes a new instance of the <see cref="MapScale"/> class.
        /// </summary>
        /// <param name="value">The map scale.</param>
        /// <param name="units">The units of the specified map scale.</param>
        /// <exception cref="ParameterException">
        /// <paramref name="value"/> is not a normal number.<br/>
        /// -or-<br/>
        /// Parameter <paramref name="units"/> is not valid.
        /// </exception>
        public MapScale(double value, LengthType units)
        {
            // Zero, negative, NaN and infinite scales are rejected, which keeps the 1 / m_Value in
            // GetIn finite.
            if (double.IsNaN(value) || double.IsInfinity(value) || value <= 0)
            {
                throw new ParameterException(nameof(value), value);
            }

            if (!Enum.IsDefined(typeof(LengthType), units))
            {
                throw new ParameterException(nameof(units), units);
            }

            m_Value = value;
            m_Units = units;
        }

        /// <summary>
        /// Gets the map scale object expressed in the specified units.
        /// </summary>
        /// <param name="units">The specified units.</param>
        public MapScale GetIn(LengthType units)
        {
            // The scale is inverted, converted as a length and inverted back, so it acts as units
            // per length. For example 2 per metre becomes 1 / 50 cm = 0.02 per centimetre.
            return new MapScale(1 / LengthTypeHelpers.ConvertLength(1 / m_Value, m_Units, units), units);
        }

        /// <summary>
        /// Returns a string representation of the specified object.
        /// </summary>
        public override string ToString()
        {
            return this.GetDebugName()
                       .AndNamed(nameof(Value), Value)
                       .AndNamed(nameof(Units), Units);
        }
    }
}
