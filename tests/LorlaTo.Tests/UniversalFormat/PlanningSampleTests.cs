using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using LorlaTo.Base.Enums;
using LorlaTo.Core;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Infrastructure.JsonServices;
using LorlaTo.Infrastructure.UniversalProjectFormat;
using Xunit;

namespace LorlaTo.Tests.UniversalFormat
{
    /// <summary>
    /// The planning sample the start page offers, as LorlaTo.exe ships it (AppSampleProjects
    /// extracts it through WPF's pack URI; read here from the assembly's resources). Importing it
    /// makes a Project, whose Card Mono can't load, so its zone and routers are read with the
    /// formatter's own readers and column names, as ReadZones and ReadRouters read them.
    /// </summary>
    public class PlanningSampleTests
    {
        private sealed class SampleReader : PlanningUniversalProjectFormatter
        {
            public SampleReader() : base(new JsonAntennaFormatter(), new AntennaProvider(new JsonAntennaFormatter()), Path.GetTempPath(), new Version(1, 0)) { }

            /// <summary>
            /// The zone's size in metres (its map's pixels over the map scale), its routers' rows
            /// and the router models the project keeps.
            /// </summary>
            public (double Width, double Height, List<Row> Routers, byte[] Models) Read(string filepath) =>
                ((double, double, List<Row>, byte[]))Zip(filepath, null, m_TemporaryPath, root => SqLiteConnect(Path.Combine(root, "database.db3"), connection =>
                {
                    var names = (PlanningNames)m_BaseNames;
                    var scale = ReadRows(connection, "select * from " + names.Table_Zones).Single().GetDoubleOrDefault(names.Col_Zones_Scale) * 100.0;
                    ImageManagement.TryGetPixelSize(Path.Combine(root, "Maps", "Office.png"), out var width, out var height);
                    return (width / scale, height / scale, ReadRows(connection, "select * from " + names.Table_Routers),
                        File.ReadAllBytes(Path.Combine(root, "Parameters", "RouterModels.json")));
                }));
        }

        [Fact]
        public void OfficeSpaceRouterStandsInItsZoneAsTheSampleModel()
        {
            var filepath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".netspp");
            using (var stream = new ResourceManager("LorlaTo.g", typeof(PlanningUniversalProjectFormatter).Assembly)
                .GetStream("resources/projects/predictive/sample%20-%20office%20space.netspp"))
            using (var file = File.Create(filepath))
                stream.CopyTo(file);
            var names = new PlanningNames();
            try
            {
                var (width, height, routers, models) = new SampleReader().Read(filepath);
                Assert.Equal((20.0, 12.0), (width, height));

                var parameters = new ParametersProvider(new Version(1, 0));
                parameters.DeserializeRouterModels(models);
                Assert.Equal(2, routers.Count);
                foreach (var router in routers)
                {
                    // positions are metres (the map's pixels over its scale)
                    Assert.InRange(router.GetDoubleOrDefault(names.Col_Routers_X), 0.0, width);
                    Assert.InRange(router.GetDoubleOrDefault(names.Col_Routers_Y), 0.0, height);
                    Assert.True(parameters.TryGetRouterModel((int)router.GetLongOrDefault(names.Col_Routers_Model), out var model));
                    Assert.Equal("Sample Dual-Band Router", model.Name);
                    var band = router.GetLongOrDefault(names.Col_Routers_WiFiBand) == 0 ? BandType.Band24 : BandType.Band5;
                    Assert.Contains((int)router.GetLongOrDefault(names.Col_Routers_Channel), model.Bands[band].Channels);
                }
            }
            finally
            {
                File.Delete(filepath);
            }
        }
    }
}
