/*
 * Builds an ActiveScanNetworkSelectorViewModel from three elements with one repeated name and
 * checks how it merges, counts and toggles selection. Office (selected), Guest, Office
 * (unselected) become Guest, Office with only Office selected, so the count is 1. Selecting Guest
 * makes it 2 and all selected; Select All then clears everything, and run again selects every
 * network.
 */
using System.Linq;
using LorlaTo.ViewModels.Survey;
using Xunit;

namespace LorlaTo.Tests.ViewModels
{
    public class ActiveScanNetworkSelectorTests
    {
        [Fact]
        public void NetworksArePickedForTheActiveScan()
        {
            var selector = new ActiveScanNetworkSelectorViewModel(new[]
            {
                new ActiveScanNetworkElementViewModel("Office", true),
                new ActiveScanNetworkElementViewModel("Guest", false),
                new ActiveScanNetworkElementViewModel("Office", false)
            });

            // sorted, without the repeated name, the first one's choice kept
            Assert.Equal(new[] { "Guest", "Office" }, selector.Networks.Select(o => o.Header));
            Assert.Equal(1, selector.CountSelected);
            Assert.True(selector.IsAnySelected);
            Assert.False(selector.IsAllSelected);

            // After sorting, Networks[0] is Guest.
            selector.Networks[0].IsSelected = true;
            Assert.Equal(2, selector.CountSelected);
            Assert.True(selector.IsAllSelected);

            // with all selected, Select All clears them
            selector.SelectAllCommand.Execute(null);
            Assert.Equal(0, selector.CountSelected);
            Assert.False(selector.IsAnySelected);

            selector.SelectAllCommand.Execute(null);
            Assert.True(selector.Networks.All(o => o.IsSelected));
        }
    }
}
