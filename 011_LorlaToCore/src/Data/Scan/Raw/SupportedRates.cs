using System.Collections.Generic;
using System.Collections.ObjectModel;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Utilities.Guard;

namespace LorlaTo.Core.Data.Scan.Raw
{
    /// <summary>
    /// The class decodes supported rates from the specified <see cref="InformationElement"/>.
    /// </summary>
    public class SupportedRates
    {
        /// <summary>
        /// The top bit of each rate byte flags a basic rate, so it is masked off before the lookup.
        /// </summary>
        private const int RATE_MASK = 0X7F;
        private readonly bool m_IsValid;
        private readonly List<int> m_Rates;

        /// <summary>
        /// True if rates are valid, otherwise - false.
        /// </summary>
        public bool IsValid
        {
            get { return m_IsValid; }
        }

        /// <summary>
        /// Gets the list of all supported rates in bps.
        /// </summary>
        public ReadOnlyCollection<int> Rates
        {
            get { return new ReadOnlyCollection<int>(m_Rates); }
        }

        /// <summary>
        /// Initializes an instance of a <see cref="SupportedRates"/> class.
        /// </summary>
        public SupportedRates()
        {
            m_IsValid = false;
            m_Rates = new List<int>();
        }

        /// <summary>
        /// Initializes an instance of a <see cref="SupportedRates"/> class
        /// with the specified <see cref="InformationElement"/>.
        /// </summary>
        /// <param name="element">The <see cref="InformationElement"/>.</param>
        /// <exception cref="ParameterException">
        /// The value of the 'element' argument is null.
        /// </exception>
        public SupportedRates(InformationElement element)
            : this()
        {
            element.Guard("element");

            // Only 1 to 8 rate bytes are decoded; any other length leaves the list empty and
            // IsValid false.
            if (1 <= element.Length && element.Length <= 8)
            {
                bool hasError = false;
                for (int i = 0; i < element.Length; i++)
                {
                    int rate;
                    // Values are in units of 500 kbps, e.g. 22 means 11 Mbps and 108 means 54
                    // Mbps.
                    switch (element[i] & RATE_MASK)
                    {
                        case 2:
                            rate = 1 * 1000 * 1000;
                            break;
                        case 4:
                            rate = 2 * 1000 * 1000;
                            break;
                        case 11:
                            rate = 5500 * 1000;
                            break;
                        case 12:
                            rate = 6000 * 1000;
                            break;
                        case 18:
                            rate = 9000 * 1000;
                            break;
                        case 22:
                            rate = 11 * 1000 * 1000;
                            break;
                        case 24:
                            rate = 12 * 1000 * 1000;
                            break;
                        case 36:
                            rate = 18 * 1000 * 1000;
                            break;
                        case 44:
                            rate = 22 * 1000 * 1000;
                            break;
                        case 48:
                            rate = 24 * 1000 * 1000;
                            break;
                        case 66:
                            rate = 33 * 1000 * 1000;
                            break;
                        case 72:
                            rate = 36 * 1000 * 1000;
                            break;
                        case 96:
                            rate = 48 * 1000 * 1000;
                            break;
                        case 108:
                            rate = 54 * 1000 * 1000;
                            break;
                        // Any value missing from this table makes the whole element invalid.
                        default:
                            // unknown rate, just set to error
                            rate = -1;
                            break;
                    }

                    // The first unknown rate stops decoding, and the rates already added stay in
                    // the list.
                    if (0 < rate)
                    {
                        m_Rates.Add(rate);
                    }
                    else
                    {
                        hasError = true;
                        break;
                    }
                }

                // IsValid depends only on whether an unknown rate was met, so Rates may still be
                // partly filled when it is false.
                m_IsValid = !hasError;
            }
        }
    }
}
