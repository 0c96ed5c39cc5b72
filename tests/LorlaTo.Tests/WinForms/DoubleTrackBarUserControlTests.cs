/*
 * Sets the values and ranges of the two-slider control out of order and checks how it corrects
 * them. The minimum is held one step below the maximum. Moving one end of the minimum's range past
 * the other drags that end and the value along.
 */
using LorlaTo.Survey;
using Xunit;

namespace LorlaTo.Tests.WinForms
{
    /// <summary>
    /// The pair of sliders that picks a visualization's range holds the minimum at least one step
    /// below the maximum.
    /// </summary>
    [Collection("WinForms")]
    public class DoubleTrackBarUserControlTests
    {
        [Fact]
        public void HoldsTheMinimumOneStepBelowTheMaximum()
        {
            using (var range = new DoubleTrackBarUserControl())
            {
                range.MaxValue = 40;
                range.MinValue = 45;

                // 45 was asked for, but with the maximum at 40 the minimum stops at 40 - 1 = 39.
                Assert.Equal(39, range.MinValue);
                Assert.Equal(40, range.MaxValue);
            }
        }

        [Fact]
        public void MovesTheMinimumWithARangeSetPastItsOtherEnd()
        {
            using (var range = new DoubleTrackBarUserControl())
            {
                range.MaxEnd = 1000;
                range.MaxValue = 900;
                range.MinValue = 50;

                // Raising the begin of the range to 200 pulls its end and the value up to 200.
                range.MinBegin = 200;
                Assert.Equal(200, range.MinEnd);
                Assert.Equal(200, range.MinValue);

                range.MinEnd = 150;
                Assert.Equal(150, range.MinBegin);
                Assert.Equal(150, range.MinValue);
            }
        }
    }
}
