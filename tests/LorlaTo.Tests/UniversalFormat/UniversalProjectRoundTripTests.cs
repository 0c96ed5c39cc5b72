/*
 * Builds a survey project and a planning project in memory, exports each through a
 * ProjectManagement that holds only the matching universal formatter, imports the written file
 * back and compares the opened model field by field with what was built. A third test checks that
 * a file that is not a zip and a file whose project row carries version 7 are refused, each with
 * its own ProjectImportingErrorType. Each test instance creates a fresh temporary folder in its
 * constructor and deletes it recursively in Dispose, so every xUnit test works on its own files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps.Shapes;
using LorlaTo.Core.Scan;
using LorlaTo.Infrastructure.UniversalProjectFormat;
using LorlaTo.Tests.Predictive;
using Xunit;
using SurveyModel = LorlaTo.Core.Data.Survey;

namespace LorlaTo.Tests.UniversalFormat
{
    /// <summary>
    /// Survey and planning projects saved in the universal format and opened again through the
    /// ProjectManagements that CompositionRoot gives the formatters, as the survey and planning
    /// view models save and open them.
    /// </summary>
    public class UniversalProjectRoundTripTests : IDisposable
    {
        /// <summary>
        /// The same BSSID is the key when the access point is put into the scan registry and again
        /// when it is looked up in the reopened data point's registry.
        /// </summary>
        private static readonly Mac BSSID = new Mac("00:11:22:33:44:55");

        /// <summary>
        /// CompositionRoot gives the managements a ProjectAutosave; nothing here is saved.
        /// </summary>
        private sealed class NoAutosave : IProjectAutosave
        {
            /// <summary>
            /// FilePath is empty and every method does nothing, so the managements run without
            /// writing any backup.
            /// </summary>
            public string FilePath => string.Empty;
            public TimeSpan TimeInterval { get; set; }
            public void Initialize(IProjectAutosaveSource source) { }
            public void UpdateBackup() { }
            public void DeleteBackup() { }
            public void Dispose() { }
        }

        /// <summary>
        /// CompositionRoot gives the planning formatter 005's JsonAntennaFormatter and
        /// AntennaProvider; these projects keep no antennas of their own, so bands get the
        /// provider's default one.
        /// </summary>
        private sealed class Antennas : IAntennaFormatter, IAntennaProvider
        {
            /// <summary>
            /// Both antennas are created once per Antennas object, so the planning test can use
            /// Assert.Same on the reopened band; decoding always yields null and encoding an empty
            /// string.
            /// </summary>
            public Antenna Omnidirectional { get; } = new Antenna { Name = "Omni" };
            public Antenna Directional { get; } = new Antenna { Name = "Directional" };
            public IEnumerable<Antenna> GetAntennas() => new[] { Omnidirectional, Directional };
            public Antenna Decode(string encoded) => null;
            public IEnumerable<Antenna> DecodeMany(string encoded) => null;
            public string Encode(Antenna antenna) => string.Empty;
            public string EncodeMany(IEnumerable<Antenna> antennas) => string.Empty;
        }

        /// <summary>
        /// The "N" format gives a GUID without hyphens, so each test instance gets a distinct
        /// folder under the temp directory.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "upf_" + Guid.NewGuid().ToString("N"));

        public UniversalProjectRoundTripTests() => Directory.CreateDirectory(m_Folder);

        public void Dispose() => Directory.Delete(m_Folder, true);

        /// <summary>
        /// A 300 by 300 white PNG; the survey test reads PixelWidth 300 back from the reopened map
        /// to show the image came back with its size.
        /// </summary>
        private static MapSource NewMap() => MapSource.CreatePngMapSource(ImageManagement.CreateImage(300, 300, Colors.White));

        /// <summary>
        /// The survey formatter is the only one given, so both export and import go through the
        /// survey universal format; cards go to a "cards" subfolder of the test folder.
        /// </summary>
        private SurveyModel.ProjectManagement NewSurveyManagement() =>
            new SurveyModel.ProjectManagement(new IProjectFormatter[] { new SurveyUniversalProjectFormatter(m_Folder, new Version(1, 2, 3, 4)) }, Path.Combine(m_Folder, "cards"), new NoAutosave());

        [Fact]
        public void SurveyProjectComesBackWithItsZonePointsAndAccessPoints()
        {
            var management = NewSurveyManagement();
            // CreateZone and CreateSnapshot are each followed by an explicit Add to Zones and
            // Snapshots before the export.
            var project = (SurveyModel.Project)management.CreateProject(new Card(AppearanceType.Survey), "Office");
            var zone = (SurveyModel.Zone)project.CreateZone("Floor 1");
            zone.Map = NewMap();
            zone.MapScale = 10;
            // A three-point cutting; after reopening its Points are compared in order with the
            // original's.
            zone.Cuttings.Add(new Cutting(new[] { new Point(0, 0), new Point(50, 0), new Point(0, 50) }));
            var snapshot = (SurveyModel.Snapshot)zone.CreateSnapshot("Walk 1");
            zone.Snapshots.Add(snapshot);
            project.Zones.Add(zone);
            var scan = new ScanResult();
            // A Channel made from 5180 must compare equal to a Channel made the same way once the
            // data point is reopened.
            scan.Registry.Set(BSSID, new AccessPointScanResult(BSSID) { Ssid = "Lobby", Rssi = -60, Channel = new Channel(5180) });
            // The data point goes in through snapshot.History.Do with a change element (no
            // previous point, index 0, position 120,80) and carries the shared UTC Time from
            // UniversalProjectFileTests.
            snapshot.History.Do(new SurveyModel.ChangeDataPointUndoRedoElement(snapshot, null, new SurveyModel.DataPoint(snapshot, 0, new Point(120, 80), UniversalProjectFileTests.Time, scan)));
            var path = Path.Combine(m_Folder, "Office.netspu");

            // Export writes Office.netspu; ImportProject then builds a new project from that file
            // under a fresh survey Card, so every assert below compares against a separately
            // loaded object graph.
            management.ExportProject(project, path);
            var opened = (SurveyModel.Project)management.ImportProject(path, new Card(AppearanceType.Survey));

            var openedZone = (SurveyModel.Zone)opened.Zones.Single();
            Assert.Equal(("Floor 1", 10d, 300), (openedZone.Name, openedZone.MapScale, openedZone.Map.Image.PixelWidth));
            Assert.Equal(zone.Cuttings[0].Points, openedZone.Cuttings.Single().Points);
            var point = ((SurveyModel.Snapshot)openedZone.Snapshots.Single()).DataPoints.Single();
            Assert.Equal((new Point(120, 80), UniversalProjectFileTests.Time), (point.Position, point.Time));
            var ap = point.ScanResult.Registry[BSSID];
            Assert.Equal(("Lobby", -60d, new Channel(5180)), (ap.Ssid, ap.Rssi, ap.Channel));
        }

        [Fact]
        public void PlanningProjectComesBackWithItsWallsAndRouters()
        {
            // One NoEngines object fills all four engine arguments of ProjectManagement.
            var engines = new PlanningHistoryTests.NoEngines();
            var antennas = new Antennas();
            // The Antennas object is passed twice, once as the formatter and once as the provider.
            var management = new ProjectManagement(new IProjectFormatter[] { new PlanningUniversalProjectFormatter(antennas, antennas, m_Folder, new Version(1, 2, 3, 4)) },
                Path.Combine(m_Folder, "cards"), new NoAutosave(), engines, engines, engines, engines);
            // The planning view model gives a project the default materials and router models.
            var project = new Project(management, new Card(AppearanceType.Planning), "Office") { WallMaterialsJSON = new byte[] { 1 }, RouterModelsJSON = new byte[] { 2 } };
            var zone = (Zone)project.CreateZone("Floor 1");
            zone.Map = NewMap();
            var snapshot = (Snapshot)zone.CreateSnapshot("Plan 1");
            zone.Snapshots.Add(snapshot);
            project.Zones.Add(zone);
            // The assert on the reopened wall reads Absorption -6, Reflection -0.5 and Id 3, which
            // shows how these Material constructor arguments land on its properties.
            zone.Walls.Add(new Wall(zone, 1) { Type = 1, Begin = new Point(0, 0), End = new Point(40, 0), Width = 0.2f, Material = new Material(MaterialType.Wall, -6, -0.5, null, 3) });
            // Model 1, alias and position are checked on the reopened router; its single band is
            // Band5 on channel 36.
            var router = new Router(snapshot, 1) { Model = 1, Alias = "AP 1", Position = new Point(20, 10) };
            router.Bands.Add(new RouterBand(router, BandType.Band5) { Channel = 36, Ssid = "Lobby" });
            snapshot.Routers.Add(router);
            var path = Path.Combine(m_Folder, "Office.netspp");

            management.ExportProject(project, path);
            var opened = (Project)management.ImportProject(path, new Card(AppearanceType.Planning));

            var openedZone = (Zone)opened.Zones.Single();
            var wall = openedZone.Walls.Single();
            Assert.Equal((new Point(0, 0), new Point(40, 0), 0.2f), (wall.Begin, wall.End, wall.Width));
            Assert.Equal((MaterialType.Wall, 3, -6d, -0.5d), (wall.Material.Type, wall.Material.Id, wall.Material.Absorption, wall.Material.Reflection));
            var openedRouter = ((Snapshot)openedZone.Snapshots.Single()).Routers.Single();
            Assert.Equal(("AP 1", 1, new Point(20, 10)), (openedRouter.Alias, openedRouter.Model, openedRouter.Position));
            var band = openedRouter.Bands.Single();
            Assert.Equal((BandType.Band5, 36, "Lobby"), (band.Type, band.Channel, band.Ssid));
            // Same rather than Equal: the reopened band must hold the very Omnidirectional
            // instance of the Antennas object.
            Assert.Same(antennas.Omnidirectional, band.Antenna);
            // The one-byte wall-materials payload comes back unchanged.
            Assert.Equal(new byte[] { 1 }, opened.WallMaterialsJSON);
        }

        [Fact]
        public void CorruptFileOrUnknownVersionIsNotOpened()
        {
            var management = NewSurveyManagement();
            var broken = Path.Combine(m_Folder, "Broken.netspu");
            // Plain text named .netspu, which cannot be read as a zip.
            File.WriteAllText(broken, "not a zip");

            var error = Assert.Throws<ProjectImportingException>(() => management.ImportProject(broken, new Card(AppearanceType.Survey)));
            // A non-zip file gives Unknown, while a well-formed file whose project row says
            // version 7 gives ProjectVersionUnsupported.
            Assert.Equal(ProjectImportingErrorType.Unknown, error.ErrorType);
            error = Assert.Throws<ProjectImportingException>(() => management.ImportProject(UniversalProjectFileTests.WriteProjectFile(m_Folder, "Office", 7), new Card(AppearanceType.Survey)));
            Assert.Equal(ProjectImportingErrorType.ProjectVersionUnsupported, error.ErrorType);
        }
    }
}
