/*
 * Imports the legacy sample project through ProjectManagement, with a LegacyProjectFormatter as
 * its only formatter. It then checks the project, zone, snapshot, data point and alias that come
 * out. Management builds a new management on each call and reuses the empty IE parser from
 * LegacyRecordsTests and the autosave from SurveyHistoryTests. A copy cut to the sample's first
 * 100 bytes checks that a damaged file is reported with the legacy deserialization error type.
 */
using System.IO;
using System.Linq;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Heatmaps.Shapes;
using LorlaTo.Infrastructure.LegacyProjectFormat;
using LorlaTo.Tests.CoreData;
using Xunit;

namespace LorlaTo.Tests.Legacy
{
    /// <summary>
    /// A legacy project imported as the start page does: through the survey ProjectManagement
    /// with the LegacyProjectFormatter that CompositionRoot registers among its formatters.
    /// </summary>
    public class LegacyImportTests
    {
        private static ProjectManagement Management()
            => new ProjectManagement(new IProjectFormatter[] { new LegacyProjectFormatter(new LegacyRecordsTests.NoIeData()) }, "cards", new SurveyHistoryTests.NoAutosave());

        [Fact]
        public void SampleImportsWithItsZoneAndDataPoint()
        {
            // The Card with AppearanceType.Survey makes this a survey project, and the result is
            // cast to the survey Project type.
            var project = (Project)Management().ImportProject(LegacyRecordsTests.SAMPLE, new Card(AppearanceType.Survey));
            Assert.Equal("Office", project.Name);
            var zone = (Zone)project.Zones.Single();
            Assert.Equal(("Floor 1", 10d), (zone.Name, zone.MapScale));
            var snapshot = (Snapshot)zone.Snapshots.Single();
            var point = snapshot.DataPoints.Single();
            Assert.Equal(new Point(12, 34), point.Position);
            var bssid = new Mac("00:11:22:33:44:55");
            var ap = point.ScanResult.Registry[bssid];
            // Legacy channel 6 becomes a primary frequency of 2437 MHz, the 2.4 GHz frequency of
            // channel 6.
            Assert.Equal(("Lobby", 2437d, SecurityType.Wpa2Personal, PhyType.G_Erp | PhyType.N_Ht), (ap.Ssid, ap.Channel.PrimaryFrequency, ap.SecurityTypes, ap.PhyTypes));
            Assert.Equal(20d, ap.HttpDownload);
            // The snapshot's alias for this BSSID ends up in the project's default alias storage.
            Assert.Equal("Hall", project.AliasStorageDefault.Get(bssid));
        }

        [Fact]
        public void CorruptFileIsRefused()
        {
            var path = Path.Combine(Path.GetTempPath(), "corrupt.netspw");
            // Only the first 100 bytes of the sample are kept, so deserialization fails partway
            // through.
            File.WriteAllBytes(path, File.ReadAllBytes(LegacyRecordsTests.SAMPLE).Take(100).ToArray());
            var e = Assert.Throws<ProjectImportingException>(() => Management().ImportProject(path, new Card(AppearanceType.Survey)));
            Assert.Equal(ProjectImportingErrorType.LegacyProjectDeserializitionFailure, e.ErrorType);
        }
    }
}
