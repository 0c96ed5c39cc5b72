/*
 * Builds a planning project with an autosave that does nothing and engines that compute nothing.
 * Walls, routers and bands are then changed through UndoRedoElementHelper steps on the zone and
 * snapshot histories, and each undo and redo is checked. Further tests cover how a band's channel
 * maps to a frequency, how a router's model changes the band count, how an alias is checked, and
 * how antennas with clashing names are added. NewSnapshot creates the project, zone and snapshot
 * and adds the zone and snapshot to their collections itself.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BaseFramework.Exceptions;
using BaseFramework.Modeling.Scenarios;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Shapes;
using Xunit;

namespace LorlaTo.Tests.Predictive
{
    /// <summary>
    /// A planning project changed as the planning view models do it: walls through the zone's
    /// history, routers and bands through the snapshot's history, each step made by
    /// UndoRedoElementHelper.
    /// </summary>
    public class PlanningHistoryTests
    {
        /// <summary>
        /// CompositionRoot gives the management a ProjectAutosave; nothing here is saved.
        /// </summary>
        private sealed class NoAutosave : IProjectAutosave
        {
            public string FilePath => string.Empty;
            public TimeSpan TimeInterval { get; set; }
            public void Initialize(IProjectAutosaveSource source) { }
            public void UpdateBackup() { }
            public void DeleteBackup() { }
            public void Dispose() { }
        }

        /// <summary>
        /// CompositionRoot registers the native engines and the parameters provider; nothing here
        /// computes a heatmap or reads a router model database.
        /// </summary>
        internal sealed class NoEngines : IClassicPlanningEngine, IRasterPlanningEngine, IRaysPlanningEngine, IParametersProvider
        {
            /// <summary>
            /// The empty add and remove drop every subscriber, so progress is never reported.
            /// </summary>
            public event ScenarioProgressChangedEventHandler<object> ProgressChanged { add { } remove { } }
            /// <summary>
            /// Every heatmap or router calculation throws NotSupportedException, so a test that
            /// starts one fails.
            /// </summary>
            public ClassicHeatmap CalcClassicHeatmap(Snapshot s, double step, double max, CancellationToken t) => throw new NotSupportedException();
            public List<Point> CalcBestRouters(Snapshot s, double step, RouterBand b, double w, CancellationToken t) => throw new NotSupportedException();
            public RasterHeatmap CalcRasterHeatmap(Snapshot s, double step, int m, CancellationToken t) => throw new NotSupportedException();
            /// <summary>
            /// The checks answer that no calculation is big, that no band is less influential and
            /// that every router floor is valid.
            /// </summary>
            public bool CheckIfCalcIsBig(Snapshot s, double step) => false;
            public bool CheckIfCalcHasLotsOfLessInfluentialBands(Snapshot s) => false;
            public void SetIfNextCalcIsRough(bool rough) { }
            public void SetIfNextCalcUsesOnlySomeBands(bool rough) { }
            public bool CheckRouterFloorValidityForSnapshot(Snapshot s, RouterBand b) => true;
            public RaysHeatmap CalcRaysHeatmap(Snapshot s, double[] w, double step, int n, CancellationToken t) => throw new NotSupportedException();
            public List<Vendor> Vendors => new List<Vendor>();
            /// <summary>
            /// Parameter and router-model loading return false or null, so no database is read.
            /// </summary>
            public bool DeserializeParameters(byte[] bytes) => false;
            public byte[] GetDefaultParameters() => null;
            public byte[] GetDefaultRouterModels() => null;
            public List<Vendor> DeserializeRouterModels(byte[] bytes) => null;
            public Version GetVersionFile(byte[] bytes) => null;
            public Version GetVersionFile(byte[] bytes, out string whatsNew) => throw new NotSupportedException();
            public bool TryGetVersionFileFromParameters(byte[] bytes, string name, out Version version) => throw new NotSupportedException();
            public bool GetWithoutConfirmationFromParameters(byte[] bytes, Version oldVersion) => false;
            public List<Vendor> DeserializeRouterModelPresets(byte[] bytes) => null;
            public byte[] SerializeRouterModelPresets() => null;
            public bool TryGetRouterModel(int id, out RouterModel model) => throw new NotSupportedException();
            public List<RouterModel> DeserializeImportedRouterModelPresets(byte[] bytes) => null;
        }

        private static Snapshot NewSnapshot()
        {
            var engines = new NoEngines();
            // One NoEngines instance fills all four engine and provider slots.
            var management = new ProjectManagement(new IProjectFormatter[0], "cards", new NoAutosave(), engines, engines, engines, engines);
            var project = new Project(management, new Card(AppearanceType.Planning), "Office");
            var zone = (Zone)project.CreateZone("Floor 1");
            var snapshot = (Snapshot)zone.CreateSnapshot("Plan 1");
            zone.Snapshots.Add(snapshot);
            project.Zones.Add(zone);
            return snapshot;
        }

        private static RouterBand NewBand(Router router, BandType type, int channel)
        {
            // The band is added to router.Bands here, separately from constructing it with its
            // router.
            var band = new RouterBand(router, type) { Channel = channel };
            router.Bands.Add(band);
            return band;
        }

        [Fact]
        public void WallsAndRouterChangedAreUndoneAndRedone()
        {
            var snapshot = NewSnapshot();
            var zone = snapshot.Parent;
            var wall = new Wall(zone, 1) { Begin = new Point(0, 0), End = new Point(4, 0) };

            // Each Do applies a step and records it in the zone's history. Undo goes back in
            // reverse order, so the width is reverted before the wall is removed.
            zone.History.Do(UndoRedoElementHelper.AddingWall(zone, wall));
            zone.History.Do(UndoRedoElementHelper.ChangingWallProperty(wall, nameof(Wall.Width), 0.2f));
            Assert.Equal(new[] { wall }, zone.Walls);
            Assert.Equal(0.2f, wall.Width);
            zone.History.Undo();
            // The width goes back to 0, the value the wall had when it was added.
            Assert.Equal(0f, wall.Width);
            zone.History.Undo();
            Assert.Empty(zone.Walls);
            // Redo applies the adding step again, and the same wall instance returns.
            zone.History.Redo();
            Assert.Equal(new[] { wall }, zone.Walls);

            var router = new Router(snapshot, 1) { Alias = "AP 1" };
            var band = NewBand(router, BandType.Band5, 36);
            snapshot.History.Do(UndoRedoElementHelper.AddingRouter(snapshot, router));
            // On 5 GHz, channel 44 gives 5000 + 5 × 44 = 5220 MHz.
            snapshot.History.Do(UndoRedoElementHelper.ChangingBandProperty(snapshot, band, nameof(RouterBand.Channel), 44));
            Assert.True(router.IsContained);
            Assert.Equal(5220, band.ChannelStruct.BaseFrequency);
            snapshot.History.Undo();
            Assert.Equal(36, band.Channel);
            snapshot.History.Undo();
            Assert.Empty(snapshot.Routers);
            // Undoing the add removes the router and clears IsContained.
            Assert.False(router.IsContained);
        }

        [Fact]
        public void ChannelsOutOfTheBandAndCustomRoutersDoNotCount()
        {
            var snapshot = NewSnapshot();
            var router = new Router(snapshot, 1);
            var band = NewBand(router, BandType.Band24, 36);
            snapshot.Routers.Add(router);

            // Channel 36 has no 2.4 GHz frequency, so the band has no channel at all.
            Assert.Equal(0, band.ChannelStruct.BaseFrequency);
            band.Channel = 6;
            // On 2.4 GHz, channel 6 gives 2407 + 5 × 6 = 2437 MHz.
            Assert.Equal(2437, band.ChannelStruct.BaseFrequency);
            // The constructor refuses a BandType value of 8 with ParameterException.
            Assert.Throws<ParameterException>(() => new RouterBand(router, (BandType)8));

            // The custom router model (id 1) has no bands of its own to count.
            Assert.Equal(1, snapshot.RoutersBandsCount);
            // Setting Model to 1 drops the count from 1 to 0, even though the router still has its
            // band.
            router.Model = 1;
            Assert.Equal(0, snapshot.RoutersBandsCount);
        }

        [Fact]
        public void IllegalAliasIsRefusedAndClashingAntennaNameRevised()
        {
            var snapshot = NewSnapshot();
            var project = snapshot.Parent.Parent;
            var router = new Router(snapshot, 1) { Alias = "AP 1" };

            // An alias of only a space throws, and the old alias stays in place.
            Assert.Throws<PropertyAssignmentException>(() => router.Alias = " ");
            Assert.Equal("AP 1", router.Alias);

            // TryAddRevised returns the antenna the project holds, so adding an identical one
            // gives back the first instance.
            var omni = project.TryAddRevised(new Antenna { Name = "Omni", VendorName = "V", Gain = 2 });
            Assert.Same(omni, project.TryAddRevised(new Antenna { Name = "Omni", VendorName = "V", Gain = 2 }));
            // Another diagram under the same name gets a name of its own.
            var other = project.TryAddRevised(new Antenna { Name = "Omni", VendorName = "V", Gain = 5 });
            Assert.Equal("Omni (2)", other.Name);
            // Only two antennas are stored, because the identical one was not added a second time.
            Assert.Equal(new[] { omni, other }, project.Antennas);
        }
    }
}
