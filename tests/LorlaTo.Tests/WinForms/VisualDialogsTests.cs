/*
 * Shows each Windows Forms dialog and works it through its own controls, which Find looks up by
 * name. The tests check which buttons are enabled or visible and how each dialog closes. The
 * selectors are driven by adding, ticking and removing CheckList items. The inline string,
 * activation and offline request forms are driven through their properties and events, and
 * AboutForm through reflection.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LorlaTo.Visual.Controls;
using LorlaTo.Visual.Dialogs;
using Xunit;

namespace LorlaTo.Tests.WinForms
{
    /// <summary>
    /// The Windows Forms dialogs (Visual/Dialogs), each shown and worked through its own controls.
    /// </summary>
    [Collection("WinForms")]
    public class VisualDialogsTests
    {
        /// <summary>
        /// Searches nested controls too; Single fails the test when the name matches no control or
        /// several.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void NetworkSelectorExportsOnlyWhileANetworkIsTicked()
        {
            using (var form = new NetworkSelectorForm())
            {
                form.Show();
                var export = Find<ImageButton>(form, "m_ExportCmd_ImageButton");
                var network = new CheckList.Item("Office");

                form.Items.Add(network);
                // An unticked network does not enable export.
                Assert.False(export.Enabled);

                network.IsChecked = true;
                Assert.True(export.Enabled);

                // Removing the only ticked item disables export again.
                form.Items.Remove(network);
                Assert.False(export.Enabled);
            }
        }

        [Fact]
        public void NetworkSelectorListsEachNetworkOnAFullHeightRow()
        {
            using (var form = new NetworkSelectorForm())
            {
                form.Show();
                var list = Find<CheckList>(form, "m_Items_CheckList");

                form.Items.Add(new CheckList.Item("Office"));
                form.Items.Add(new CheckList.Item("Lab"));

                // a one-pixel margin at the top and after each row of ItemHeight pixels
                Assert.Equal(1 + 2 * (1 + list.ItemHeight), list.AutoScrollMinSize.Height);
            }
        }

        [Fact]
        public void SnapshotSelectorMergesTwoOrMoreTickedSnapshots()
        {
            using (var form = new SnapshotSelectorForm())
            {
                form.Show();
                var merge = Find<ImageButton>(form, "m_MergeCmd_ImageButton");
                var first = new CheckList.Item("Ground floor") { IsChecked = true };
                var second = new CheckList.Item("First floor");

                form.Items.Add(first);
                form.Items.Add(second);
                // One ticked snapshot of two is not enough to merge.
                Assert.False(merge.Enabled);

                second.IsChecked = true;
                Assert.True(merge.Enabled);
            }
        }

        [Fact]
        public void InlineStringRefusesAnEmptyValueUnlessAllowed()
        {
            using (var form = new InlineStringForm("Rename", "Name"))
            {
                form.Show();
                // The form adds a colon to the parameter text it was given.
                Assert.Equal("Name:", form.Parameter);

                form.Value = string.Empty;
                // ValidateChildren returns false while an empty value is refused; setting
                // CanBeEmpty lets it through.
                Assert.False(form.ValidateChildren());

                form.CanBeEmpty = true;
                Assert.True(form.ValidateChildren());
            }
        }

        [Fact]
        public void ActivationTakesOnlyAWholeKeyAndReadsThePlaceholderAsNone()
        {
            using (var form = new ActivationForm())
            {
                form.Show();
                var activate = Find<ImageButton>(form, "m_ActivateCmd_ImageButton");
                // A fresh form reports an empty key.
                Assert.Equal(string.Empty, form.Key);

                form.Key = "ABCDE-12345-FGHIJ-67890-KLMNO";
                // Five groups of five characters make a whole key; two groups leave Activate
                // disabled.
                Assert.True(activate.Enabled);

                form.Key = "ABCDE-12345";
                Assert.False(activate.Enabled);
            }
        }

        [Fact]
        public void OfflineRequestStaysOpenWhenLoadingTheResponseIsRefused()
        {
            using (var form = new OfflineRequestMessageForm())
            {
                var refuse = true;
                // The handler reads refuse at each request, so the same subscription first cancels
                // the load and then allows it.
                form.LoadRequested += (sender, args) => args.Cancel = refuse;
                form.Show();
                var load = Find<ImageButton>(form, "m_LoadCmd_ImageButton");

                load.PerformClick();
                Assert.True(form.Visible);

                refuse = false;
                load.PerformClick();
                Assert.False(form.Visible);
            }
        }

        [Fact]
        public void AboutOffersTheUpgradeOnlyBelowTheEnterpriseLicences()
        {
            // AboutForm is internal to the program: made as its callers make it, by its constructor
            var about = typeof(DialogForm).Assembly.GetType("LorlaTo.Visual.Dialogs.AboutForm");
            foreach (var (license, upgrade) in new[] { (LorlaTo.Core.Policies.LicenseType.ProTechnician, true), (LorlaTo.Core.Policies.LicenseType.Enterprise, false) })
            {
                // Activator picks the constructor whose parameters match these three arguments.
                using (var form = (Form)Activator.CreateInstance(about, new Version(1, 2), license, -1))
                {
                    form.Show();
                    // ProTechnician is expected to show the upgrade button, and Enterprise to hide
                    // it.
                    Assert.Equal(upgrade, Find<ImageButton>(form, "m_UpgradeCmd_ImageButton").Visible);
                }
            }
        }

        [Fact]
        public void RotateQuestionAnswersWithTheButtonsResult()
        {
            using (var form = new RotateQuestionForm())
            {
                form.Show();

                Find<ImageButton>(form, "ClockwiseBtn").PerformClick();

                // The Clockwise button answers Yes and hides the form.
                Assert.Equal(DialogResult.Yes, form.DialogResult);
                Assert.False(form.Visible);
            }
        }
    }
}
