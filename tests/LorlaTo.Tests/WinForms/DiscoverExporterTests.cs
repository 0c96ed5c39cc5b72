using System;
using System.IO;
using System.Linq;
using LorlaTo.Discover;
using Xunit;

namespace LorlaTo.Tests.WinForms
{
    /// <summary>
    /// The discover export writes the networks it is given to a new folder: a dashboard of their
    /// last state (with vendor and alias) and a history file each. Aliases come from the program's
    /// settings, which are WPF types: this runs where WPF does.
    /// </summary>
    public class DiscoverExporterTests
    {
        [Fact]
        public void WritesTheDashboardAndAHistoryPerNetwork()
        {
            string folder = Path.Combine(Path.GetTempPath(), "DiscoverExporterTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            TimeSpan start = Clock.FromUtcDateTime(new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc));
            var home = new Network(DiscoverDashboardTests.Snapshot("02:00:00:00:0F:01", "Home", 36, false, -60), start);
            home.Update(DiscoverDashboardTests.Snapshot("02:00:00:00:0F:01", "Home", 36, false, -50), start + TimeSpan.FromSeconds(5));
            var office = new Network(DiscoverDashboardTests.Snapshot("02:00:00:00:0F:02", "Office \"2\"", 6, null, -80), start);
            try
            {
                Exporter.Export(folder, new[] { home, office });

                string export = Directory.GetDirectories(folder).Single();
                string[] dashboard = File.ReadAllLines(Path.Combine(export, "Dashboard.csv"));
                Assert.Equal(3, dashboard.Length);
                Assert.StartsWith("\"02:00:00:00:0F:01\", \"Home\", \"", dashboard[1]);
                Assert.EndsWith("\"5\", \"36+1\", \"20\", \"Wpa2Personal\", \"n\", \"-50\", \"53.49\", \"-60\", \"-50\", \"-55\", \"" + Clock.ToLocalDateTime(start + TimeSpan.FromSeconds(5)) + "\"", dashboard[1]);
                Assert.Contains("\"Office \"\"2\"\"\"", dashboard[2]);
                Assert.Equal(3, Directory.GetFiles(export).Length);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
