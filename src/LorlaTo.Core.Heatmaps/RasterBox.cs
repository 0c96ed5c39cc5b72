using System;
using System.Diagnostics;
using BaseFramework.Exceptions;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;

namespace LorlaTo.Core.Heatmaps
{
    /// <summary>
    /// Represents information retrieved from a heat map.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class RasterBox
    {

        #region Public Static Members

        /// <summary>
        /// Gets information retrieved from a default heat map.
        /// </summary>
        public static readonly RasterBox Default = new RasterBox();

        #endregion

        #region Private Fields

        private double m_Rssi;
        private double m_Sir;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets RSSI.
        /// </summary>
        public double Rssi
        {
            get => m_Rssi;
            set => m_Rssi = value;
        }

        /// <summary>
        /// Gets or sets SIR.
        /// </summary>
        public double Sir
        {
            get => m_Sir;
            set => m_Sir = value;
        }

        /// <summary>
        /// Gets or sets a value of the current instance.
        /// </summary>
        /// <param name="type">A parameter of the current instance.</param>
        /// <returns>A value of the current instance.</returns>
        /// <exception cref="ParameterException"><paramref name="type"/> is invalid.</exception>
        public Double this[AccessPointParameterType type]
        {
            get
            {
                switch (type)
                {
                    case AccessPointParameterType.Rssi:

                        return m_Rssi;

                    case AccessPointParameterType.Sir:

                        return m_Sir;

                    case AccessPointParameterType.Snr:

                        // SNR is derived rather than stored: RSSI minus SIR, with SIR raised to
                        // its minimum first and the result never below the SNR minimum. For
                        // example, with RSSI -60 and SIR -90, SNR is 30 unless a clamp applies.
                        return Math.Max(m_Rssi - Math.Max(m_Sir, AccessPointParameters.GetMinValue(AccessPointParameterType.Sir)), AccessPointParameters.GetMinValue(AccessPointParameterType.Snr));

                    default:

                        throw new ParameterException(nameof(type), type);
                }
            }
            set
            {
                // Only RSSI and SIR can be set; SNR is always computed from them, so assigning it
                // throws like any other unknown type.
                switch (type)
                {
                    case AccessPointParameterType.Rssi:

                        m_Rssi = value;

                        return;

                    case AccessPointParameterType.Sir:

                        m_Sir = value;

                        return;

                    default:

                        throw new ParameterException(nameof(type), type);
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RasterBox" /> class.
        /// </summary>
        public RasterBox()
        {
            // Both values start at their defaults, and HasParameterValue treats anything not above
            // the minimum as no value.
            m_Rssi = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Rssi);
            m_Sir = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Sir);
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Returns a value indicating whether the specified parameter has a value.
        /// </summary>
        /// <param name="type">A parameter of the current instance.</param>
        /// <returns>A value indicating whether the parameter has a value.</returns>
        /// <exception cref="ParameterException"><paramref name="type"/> is invalid.</exception>
        public bool HasParameterValue(AccessPointParameterType type)
        {
            switch (type)
            {
                case AccessPointParameterType.Rssi:

                    // A value equal to the minimum counts as absent, so the minimum works as the
                    // "no signal" marker.
                    return AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi) < m_Rssi;

                case AccessPointParameterType.Sir:

                    return AccessPointParameters.GetMinValue(AccessPointParameterType.Sir) < m_Sir;

                case AccessPointParameterType.Snr:

                    return AccessPointParameters.GetMinValue(AccessPointParameterType.Snr) < this[AccessPointParameterType.Snr];

                default:

                    throw new ParameterException(nameof(type), type);
            }
        }

        /// <summary>
        /// Retrieves a value of the specified parameter.
        /// </summary>
        /// <param name="type">A parameter of the current instance.</param>
        /// <param name="value">A value of the specified parameter.</param>
        /// <returns>The method result.</returns>
        /// <exception cref="ParameterException"><paramref name="type"/> is invalid.</exception>
        public bool TryGetParameterValue(AccessPointParameterType type, out double value)
        {
            // The value is read before the check, so an unknown type throws here.
            value = this[type];

            return HasParameterValue(type);
        }

        #endregion

        #region Protected Members

        private String GetDebuggerDisplay() => nameof(RasterBox);

        #endregion

    }

}
