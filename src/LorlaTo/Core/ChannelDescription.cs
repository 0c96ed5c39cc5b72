using LorlaTo.Base.Enums;
using LorlaTo.Localization;
using Dbg = BaseFramework.Diagnostics;

namespace LorlaTo.Core
{
    /// <summary>
    /// Represents a description of a wireless channel.
    /// </summary>
    public class ChannelDescription
    {
        private readonly int m_Number;
        private readonly int m_PrimaryWidth;
        private readonly int m_SecondaryWidth;
        private readonly bool? m_IsSecondaryLower;
        /// <summary>
        /// Gets the channel number.
        /// </summary>
        public int Number { get { return m_Number; } }

        /// <summary>
        /// Gets the primary width in megahertz.
        /// </summary>
        public int PrimaryWidth { get { return m_PrimaryWidth; } }

        /// <summary>
        /// Gets the secondary width in megahertz.
        /// </summary>
        public int SecondaryWidth { get { return m_SecondaryWidth; } }

        /// <summary>
        /// Gets the indication wether the secondary part of channel is lower.
        /// </summary>
        public bool? IsSecondaryLower { get { return m_IsSecondaryLower; } }

        /// <summary>
        /// Gets the belonging band.
        /// </summary>
        public BandType Band
        {
            get
            {
                // Any channel number above 14 is treated as 5 GHz, including 0-based unknowns only
                // when the number exceeds 14.
                if (14 < m_Number)
                    return BandType.Band5;
                else
                    return BandType.Band24;
            }
        }

        /// <summary>
        /// Initializes the new instance of <see cref="ChannelDescription"/>.
        /// </summary>
        /// <param name="number">
        /// The channel number.<br/>
        /// Pass <c>zero</c> to indicate unknown channel number.
        /// </param>
        /// <param name="primaryWidth">The primary width.</param>
        /// <param name="secondaryWidth">
        /// The secondary width.<br/>
        /// Pass <c>zero</c> to indicate single (data) subbands for 20 MHz channel only.<br/>
        /// Pass not <c>zero</c> to indicate data and non-data subbands for 40 megahertz or more wide channels.
        /// </param>
        /// <param name="isSecondaryLower">
        /// Indication wether the secondary part of channel is lower.<br/>
        /// Pass <c>null</c> to indicate single (data) subbands for 20 MHz channel only or when IsSecondaryLower is not applicable.<br/>
        /// Pass <c>true</c> to indicate data and non-data subbands for 40 megahertz or more wide channels with non-data subbands more towards the lower end of the frequency band.<br/>
        /// Pass <c>false</c> to indicate data and non-data subbands for 40 megahertz or more wide channels with data subbands more towards the lower end of the frequency band.
        /// </param>
        public ChannelDescription(int number, int primaryWidth, int secondaryWidth, bool? isSecondaryLower)
        {
            m_Number = number;
            m_PrimaryWidth = primaryWidth;
            m_SecondaryWidth = secondaryWidth;
            m_IsSecondaryLower = isSecondaryLower;
        }

        /// <summary>
        /// Gets the channel number by frequency.
        /// </summary>
        /// <param name="frequency">The frequency.</param>
        /// <returns>The channel number.</returns>
        public static int GetNumber(int frequency)
        {
            // The input is in kHz. 2437000 gives channel 6, 5180000 gives 36, and integer division
            // drops any remainder.
            if ((2400000 < frequency) && (frequency < 2484000))
                return (frequency - 2407000) / 5000; // channels #1 - #13
            else if ((2484000 <= frequency) && (frequency <= 2495000))
                return 14;
            else if ((5000000 < frequency) && (frequency < 5900000))
                return (frequency - 5000000) / 5000; // channels #34 - #180
            else
            {
                // Unrecognised frequencies log a warning and return 0, the "unknown channel"
                // value.
                Program.Debugger.Log(Dbg::ImportanceType.Warning, $"Unknown frequency detected: {frequency}");
                return 0;
            }
        }

        /// <summary>
        /// Gets the frequency by channel number.
        /// </summary>
        /// <param name="number">The channel number.</param>
        /// <returns>The frequency.</returns>
        public static int GetFrequency(int number)
        {
            // The result is in MHz, unlike GetNumber's kHz input. Channel 1 gives 2412 and channel
            // 36 gives 5180.
            if ((1 <= number) && (number <= 13))
                return 2407 + (5 * number); // channels #1 - #13
            else if (number == 14)
                return 2484; // channels #14
            else if (34 <= number)
                return 5000 + (5 * number); // channels #34
            else
            {
                // Channel 0 and numbers 15 to 33 return 0 after a warning.
                Program.Debugger.Log(Dbg::ImportanceType.Warning, $"Unknown channel detected: {number}");
                return 0;
            }
        }
    }
}
