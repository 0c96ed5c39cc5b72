/*
 * Answers the FreqHistogram base's hooks with fixed values, so only networks whose Band is Band24
 * are counted and no channel tick is drawn long.
 */
using LorlaTo.Base.Enums;
using LorlaTo.Core;

namespace LorlaTo.Discover.Details
{
    /// <summary>
    /// The <see cref="FreqHistogram"/> of the 2.4 GHz band: channels 1 to 14 on 2400 to 2500 MHz.
    /// </summary>
    public class FreqHistogram24 : FreqHistogram
    {
        /// <summary>
        /// One shared static array serves every call to GetChannelNumbers, so callers must not
        /// change its contents.
        /// </summary>
        private static readonly int[] s_Channels = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14 };

        protected override bool IsNetworkInRange(Network network) => network.Band == BandType.Band24;

        protected override int GetChannelFrequency(int i) => ChannelDescription.GetFrequency(i);

        protected override int GetRangeBegin() => 2400;

        /// <summary>
        /// The range ends at 2400 + 100 = 2500 MHz.
        /// </summary>
        protected override int GetRangeLength() => 100;

        protected override double GetSlopeFactor() => 1.0;

        protected override int[] GetChannelNumbers() => s_Channels;

        protected override bool IsTickLong(int index, int number) => false;
    }
}
