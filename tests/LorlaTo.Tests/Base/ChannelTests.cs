/*
 * Checks Channel's number-to-frequency conversion per band and its constructor from a frequency.
 */
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using Xunit;
using ParameterException = global::BaseFramework.Exceptions.ParameterException;

namespace LorlaTo.Tests.Base
{
    public class ChannelTests
    {
        [Fact]
        public void NumbersAndFrequenciesOutOfTheirBandsAreRefused()
        {
            // Channel 14 on 2.4 GHz gives 2484 MHz; 15 is past that band, and 37 on 5 GHz and 2 on
            // 6 GHz are refused too.
            Assert.True(Channel.TryConvertNumberToFrequency(14, BandType.Band24, out var frequency));
            Assert.Equal(2484, frequency);
            Assert.False(Channel.TryConvertNumberToFrequency(15, BandType.Band24, out _));
            Assert.False(Channel.TryConvertNumberToFrequency(37, BandType.Band5, out _));
            Assert.False(Channel.TryConvertNumberToFrequency(2, BandType.Band6, out _));

            // 5180 MHz becomes channel 36 on 5 GHz, while the constructor throws
            // ParameterException for 5330 MHz.
            var channel = new Channel(5180);
            Assert.Equal((36, BandType.Band5), (channel.PrimaryNumber, channel.Band));
            Assert.Throws<ParameterException>(() => new Channel(5330));
        }
    }
}
