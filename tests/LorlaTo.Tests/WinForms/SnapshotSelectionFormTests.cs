using LorlaTo.Survey.Specialized;
using Xunit;

namespace LorlaTo.Tests.WinForms
{
    /// <summary>
    /// The form that picks the snapshots to merge: Merge is enabled only while two or more of its
    /// listed snapshots are ticked.
    /// </summary>
    [Collection("WinForms")]
    public class SnapshotSelectionFormTests
    {
        [Fact]
        public void EnablesMergeOnlyForTwoTickedSnapshots()
        {
            using (var form = new SnapshotSelectionForm())
            {
                var morning = new ListControl.Item("Morning");
                var noon = new ListControl.Item("Noon");
                form.SnapshotDescriptors.Add(morning);
                form.SnapshotDescriptors.Add(noon);
                var merge = form.Controls.Find("m_Accept_Button", true)[0];

                morning.IsChecked = true;
                Assert.False(merge.Enabled);

                noon.IsChecked = true;
                Assert.True(merge.Enabled);

                form.SnapshotDescriptors.Remove(morning);
                Assert.False(merge.Enabled);
            }
        }
    }
}
