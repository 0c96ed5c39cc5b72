using LorlaTo.Base.Enums;
using LorlaTo.Core;

namespace LorlaTo.Discover.Details
{
    /// <summary>
    /// The <see cref="FreqHistogram"/> of the 5 GHz band: channels 36 to 165 on 5150 to 5850 MHz;
    /// every second tick is long, so the frequency labels of neighbouring channels do not overlap.
    /// </summary>
    public class FreqHistogram5 : FreqHistogram
    {
        private static readonly int[] s_Channels = { 36, 40, 44, 48, 52, 56, 60, 64, 100, 104, 108, 112, 116, 120, 124, 128, 132, 136, 140, 144, 149, 153, 157, 161, 165 };

        protected override bool IsNetworkInRange(Network network) => network.Band == BandType.Band5;

        protected override int GetChannelFrequency(int i) => ChannelDescription.GetFrequency(i);

        protected override int GetRangeBegin() => 5150;

        protected override int GetRangeLength() => 700;

        protected override double GetSlopeFactor() => 2.0;

        protected override int[] GetChannelNumbers() => s_Channels;

        protected override bool IsTickLong(int index, int number) => index % 2 == 1;
    }
}
