/*
 * Builds a survey project, zone and snapshot through ProjectManagement, then adds scanned data
 * points through the snapshot's undo history and checks what the snapshot derives from them. The
 * other tests check which names and property values the model refuses with
 * PropertyAssignmentException or ParameterException, and how duplicate names are made unique.
 */
using System;
using BaseFramework.Exceptions;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Heatmaps.Shapes;
using LorlaTo.Core.Scan;
using LorlaTo.Tests.CoreData;
using Xunit;

namespace LorlaTo.Tests.Survey
{
    /// <summary>
    /// A survey project made as SurveyViewModel makes one: through the ProjectManagement that
    /// CompositionRoot registers, a zone with its first snapshot, then scanned data points.
    /// </summary>
    public class SurveyProjectTests
    {
        private static readonly Mac BSSID = new Mac("00:11:22:33:44:55");

        private static (ProjectManagement, Project, Zone, Snapshot) NewSurvey()
        {
            var management = new ProjectManagement(new IProjectFormatter[0], "cards", new SurveyHistoryTests.NoAutosave());
            var project = (Project)management.CreateProject(new Card(AppearanceType.Survey), "Office");
            // The project, snapshot and zone are each marked completed before their parent takes
            // them, and the first test then finds each one current in its parent.
            project.MarkAsCompleted();
            management.Projects.Add(project);
            var zone = new Zone(project, "Floor 1") { MapScale = 10, DataPointRadius = 2 };
            var snapshot = (Snapshot)zone.CreateSnapshot("Snapshot 1");
            snapshot.MarkAsCompleted();
            zone.Snapshots.Add(snapshot);
            zone.MarkAsCompleted();
            project.Zones.Add(zone);
            return (management, project, zone, snapshot);
        }

        private static DataPoint Scanned(Snapshot snapshot, double x, double y, double rssi)
        {
            var result = new ScanResult();
            result.Registry.Set(BSSID, new AccessPointScanResult(BSSID) { Ssid = "Lobby", Rssi = rssi, Channel = new Channel(5180) });
            // The time is UTC because DataPoint refuses a local time, and the channel must put the
            // access point under Band5 for the surface check.
            return new DataPoint(snapshot, 0, new Point(x, y), DateTime.UtcNow, result);
        }

        [Fact]
        public void ScannedPointsGiveTheZoneItsAccessPointsAndHeatmap()
        {
            var (management, project, zone, snapshot) = NewSurvey();
            Assert.Same(project, management.ProjectCurrent);
            Assert.Same(zone, project.ZoneCurrent);
            Assert.Same(snapshot, zone.SnapshotCurrent);

            // Each Do with a null old point adds a scanned point for the same BSSID: -70 at (0,
            // 0), -60 at (0, 40), then -40 at (40, 0).
            snapshot.History.Do(new ChangeDataPointUndoRedoElement(snapshot, null, Scanned(snapshot, 0, 0, -70)));
            snapshot.History.Do(new ChangeDataPointUndoRedoElement(snapshot, null, Scanned(snapshot, 0, 40, -60)));
            snapshot.History.Do(new ChangeDataPointUndoRedoElement(snapshot, null, Scanned(snapshot, 40, 0, -40)));

            var ap = snapshot.AccessPointDescriptions[BSSID];
            Assert.Equal("Lobby", ap.Ssid);
            Assert.Equal(3, ap.DataPointCount);
            // The strongest of -70, -60 and -40 is -40.
            Assert.Equal(-40, ap.MaxValues[AccessPointParameterType.Rssi]);
            // Placed where it was heard best.
            Assert.Equal(new Point(40, 0), ap.Position);
            Assert.True(snapshot.IsCalculable);
            Assert.True(snapshot.TryGetWeightDescriptionForPoint(new Point(40, 0), out _));
            // The band layer draws each access point under the band of its channel.
            Assert.Single(snapshot.GetSurfacesForBandType(new[] { ap }, AccessPointParameterType.Rssi)[BandType.Band5]);
            // Adding points through the history marks the project as changed.
            Assert.True(project.HasChanges);

            // Undo takes back the last Do and leaves two points, so the maximum drops to -60 and
            // the position moves to (0, 40).
            snapshot.History.Undo();
            ap = snapshot.AccessPointDescriptions[BSSID];
            Assert.Equal(2, ap.DataPointCount);
            Assert.Equal(-60, ap.MaxValues[AccessPointParameterType.Rssi]);
            Assert.Equal(new Point(0, 40), ap.Position);
        }

        [Fact]
        public void NamesFollowTheNamingRulesAndStayUnique()
        {
            var (_, project, zone, snapshot) = NewSurvey();
            // Blank, empty and slash-containing names are refused, while a colon is allowed.
            Assert.Throws<PropertyAssignmentException>(() => project.Name = " ");
            Assert.Throws<PropertyAssignmentException>(() => zone.Name = "");
            Assert.Throws<PropertyAssignmentException>(() => snapshot.Name = "a/b");
            snapshot.Name = "10:30";

            // A new zone named like an existing one, here differing only in case, gets a space and
            // a number appended; a snapshot gets the number in brackets instead.
            Assert.Equal("FLOOR 1 2", new Zone(project, "FLOOR 1").Name);
            Assert.Equal("10:30 (2)", zone.CreateSnapshot("10:30").Name);
        }

        [Fact]
        public void ZoneWithoutMapAndBadValuesAreRefused()
        {
            var (management, project, zone, snapshot) = NewSurvey();
            // A new zone has the empty default map until one is given; none is refused.
            Assert.Same(MapSource.Default, zone.Map);
            // A null map, a zero scale and a NaN radius are each refused on assignment.
            Assert.Throws<PropertyAssignmentException>(() => zone.Map = null);
            Assert.Throws<PropertyAssignmentException>(() => zone.MapScale = 0);
            Assert.Throws<PropertyAssignmentException>(() => zone.DataPointRadius = double.NaN);
            // Times are kept in UTC only.
            Assert.Throws<ParameterException>(() => new DataPoint(snapshot, 0, new Point(1, 1), DateTime.Now, new ScanResult()));
            // Only an open project can be the current one.
            var other = management.CreateProject(new Card(AppearanceType.Survey), "Other");
            // The other project was neither marked completed nor added to Projects, and it is
            // refused as current.
            Assert.Throws<PropertyAssignmentException>(() => management.ProjectCurrent = (Project)other);
        }
    }
}
