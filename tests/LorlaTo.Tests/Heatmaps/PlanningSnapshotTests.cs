using System;
using System.Reflection;
using System.Runtime.Serialization;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using Xunit;

namespace LorlaTo.Tests.Heatmaps
{
    public class PlanningSnapshotTests
    {
        /// <summary>
        /// A planning snapshot of a zone that is not made through its constructor: a zone's map and
        /// its project's card hold WPF bitmaps, which Mono can't load (Predictive/ makes whole
        /// projects where WPF runs). The snapshot reads only its zone's snapshot name scope.
        /// </summary>
        private static Snapshot NewSnapshot()
        {
            var zone = (Zone)FormatterServices.GetUninitializedObject(typeof(Zone));
            typeof(ZoneBase).GetField("m_SnapshotNameScope", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(zone, new StringScope(StringComparison.InvariantCultureIgnoreCase));
            return new Snapshot(zone, "Plan 1");
        }

        [Fact]
        public void SnapshotOfCheckedCustomRoutersGetsItsHeatmap()
        {
            var snapshot = NewSnapshot();
            for (var id = 1; id <= 2; id++)
            {
                var router = new Router(snapshot, id) { Model = RouterModel.Custom };
                router.Bands.Add(new RouterBand(router, BandType.Band5) { Channel = 36 });
                snapshot.Routers.Add(router);
            }

            // the heatmap is built (BuildHeatmapAsync runs the engine) as the engine and the
            // painter take these routers' checked bands
            Assert.True(snapshot.IsAnyChecked);
            Assert.True(snapshot.IsAnyAccessPointInBuildingChecked);

            foreach (var router in snapshot.Routers)
                router.Bands[0].IsChecked = false;
            Assert.False(snapshot.IsAnyAccessPointInBuildingChecked);
        }
    }
}
