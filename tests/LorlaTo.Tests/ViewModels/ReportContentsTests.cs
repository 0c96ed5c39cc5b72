/*
 * Builds a report zone with three snapshots and checks the tri-state check mark that ties the zone
 * to them. The zone shows true, false or null as its snapshots agree or differ. Toggling the zone
 * checks every snapshot that can be shown.
 */
using LorlaTo.ViewModels.Survey;
using Xunit;

namespace LorlaTo.Tests.ViewModels
{
    public class ReportContentsTests
    {
        [Fact]
        public void ReportTakesTheZoneSnapshotsTheUserChecks()
        {
            // as the advanced report builds a zone: its snapshots, one with nothing to show
            var first = new SurveyAdvancedReportTreeViewElement("First", null, true);
            var second = new SurveyAdvancedReportTreeViewElement("Second", null, true);
            // This snapshot is built with false, so it starts unchecked and is left out of the
            // zone's state.
            var empty = new SurveyAdvancedReportTreeViewElement("Empty", null, false);
            var zone = new SurveyAdvancedReportTreeViewElement("Ground floor", null, true, new[] { first, second, empty });
            Assert.Equal(new bool?[] { true, true, true, false }, new[] { zone.IsChecked, first.IsChecked, second.IsChecked, empty.IsChecked });

            second.ToggleCheckedCommand.Execute(null);
            // One snapshot checked and one not makes the zone indeterminate.
            Assert.Null(zone.IsChecked);
            first.IsChecked = false;
            Assert.False(zone.IsChecked);

            // the zone checks all its snapshots that can be shown
            zone.ToggleCheckedCommand.Execute(null);
            Assert.Equal(new bool?[] { true, true, true, false }, new[] { zone.IsChecked, first.IsChecked, second.IsChecked, empty.IsChecked });
            // The empty snapshot stays unchecked and cannot be toggled.
            Assert.False(empty.ToggleCheckedCommand.CanExecute(null));
        }
    }
}
