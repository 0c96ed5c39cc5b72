/*
 * Covers two parts of the discover export. The first test shows ExportSelectorPresenter filling
 * the form with the descriptors' names in sorted order, preselecting the checked network, and
 * writing list selections back to each descriptor's IsExportable. The second test builds one
 * network's history by hand (start, absence, pause, resume) and compares the CSV the descriptor
 * writes, row by row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LorlaTo.Discover;
using Xunit;

namespace LorlaTo.Tests.WinForms
{
    /// <summary>
    /// The discover export: the selector offers every network and marks those chosen for export,
    /// and each network's history goes to CSV with its start, absences, pause and resume as rows.
    /// </summary>
    [Collection("WinForms")]
    public class DiscoverExportTests
    {
        private sealed class Provider : IExportNetworkDescriptorsProvider
        {
            public IReadOnlyList<IExportNetworkDescriptor> Descriptors { get; set; }
        }

        [Fact]
        public void ChoosingNetworksInTheSelectorMarksThemForExport()
        {
            TimeSpan time = TimeSpan.FromDays(738000);
            var home = new Network(DiscoverDashboardTests.Snapshot("02:00:00:00:0E:01", "Home", 6, null, -50), time) { IsChecked = true };
            var office = new Network(DiscoverDashboardTests.Snapshot("02:00:00:00:0E:02", "", 36, null, -60), time);
            var descriptors = new[] { new ExportNetworkDescriptor(home), new ExportNetworkDescriptor(office) };

            using (var form = new ExportSelectorForm())
            {
                // The presenter is not kept: once built it is tied to the form, and the selections
                // made below are expected to reach the descriptors.
                new ExportSelectorPresenter(form, new Provider { Descriptors = descriptors });
                Assert.Equal(descriptors.Select(o => o.Name).OrderBy(o => o), form.Items);
                // Only Home was checked; an item's name is the SSID, a dash and the BSSID.
                Assert.Equal(new[] { "Home - 02:00:00:00:0E:01" }, form.SelectedItems);

                form.m_ItemListBox.SetSelected(form.Items.IndexOf(descriptors[1].Name), true);
                form.m_ItemListBox.SetSelected(form.Items.IndexOf(descriptors[0].Name), false);
            }

            // These flags are read after the form is disposed, so what was set through the list
            // stays on the descriptors.
            Assert.False(descriptors[0].IsExportable);
            Assert.True(descriptors[1].IsExportable);
        }

        [Fact]
        public void WritesANetworksHistoryWithItsStartAbsencePauseAndResume()
        {
            TimeSpan start = Clock.FromUtcDateTime(new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc));
            var network = new Network(DiscoverDashboardTests.Snapshot("02:00:00:00:0E:03", "Home", 36, false, -60), start);
            network.UpdateAsAbsent(start + TimeSpan.FromSeconds(5));
            // SetPause is given no time; the expected pause row carries the time of the absence
            // before it.
            network.SetPause();
            network.Update(DiscoverDashboardTests.Snapshot("02:00:00:00:0E:03", "Home", 36, true, -70.4), start + TimeSpan.FromSeconds(10));

            // RemoveEmptyEntries drops the empty piece after the final newline.
            string[] csv = new ExportNetworkDescriptor(network).GetNetworkHistoryInCsvFormat().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            Func<int, string> time = seconds => "\"" + Clock.ToLocalDateTime(start + TimeSpan.FromSeconds(seconds)) + "\", ";
            // A false secondary-lower flag shows as 36+1 and a true one as 36-1. An absence fills
            // every column with -, and pause and resume fill them with their own word.
            Assert.Equal(new[]
            {
                "\"Date\", \"Signal (dBm)\", \"Channel\", \"Security\", \"PHY mode\"",
                time(0) + "\"start\", \"start\", \"start\", \"start\"",
                time(0) + "\"-60\", \"36+1\", \"Wpa2Personal\", \"N_Ht\"",
                time(5) + "\"-\", \"-\", \"-\", \"-\"",
                time(5) + "\"pause\", \"pause\", \"pause\", \"pause\"",
                time(10) + "\"resume\", \"resume\", \"resume\", \"resume\"",
                time(10) + "\"-70.4\", \"36-1\", \"Wpa2Personal\", \"N_Ht\"",
            }, csv);
        }
    }
}
