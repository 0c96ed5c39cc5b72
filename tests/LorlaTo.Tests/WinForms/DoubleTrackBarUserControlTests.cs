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

                Assert.Equal(39, range.MinValue);
                Assert.Equal(40, range.MaxValue);
            }
        }
    }
}
