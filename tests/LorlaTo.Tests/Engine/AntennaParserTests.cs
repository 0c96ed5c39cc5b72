using System;
using System.IO;
using System.Linq;
using System.Text;
using BaseFramework.Composition;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Infrastructure.Engine;
using LorlaTo.Infrastructure.JsonServices;
using Xunit;

namespace LorlaTo.Tests.Engine
{
    public class AntennaParserTests
    {
        // A Planet MSI antenna file, cut to four pattern points a plane (the parser reads the counts).
        private const string Msi = "NAME Panel\nMAKE Acme\nFREQUENCY 2450\nGAIN 8 dBi\nHORIZONTAL 4\n0 0\n90 3\n180 20\n270 3\nVERTICAL 4\n0 0\n90 10\n180 20\n270 10\n";

        [Fact]
        public void AntennaFileIsParsedAndDecodedAsTheImportDoes()
        {
            // The import reads the file's text and passes its extension.
            var content = new AntennaParser().Parse(Msi, ".msi");

            var antenna = new JsonAntennaFormatter().DecodeMany(content).Single();
            Assert.Equal(("Panel", "Acme", 8.0), (antenna.Name, antenna.VendorName, antenna.Gain));
            Assert.Equal(4, antenna.Horizontal.Length);
            Assert.Equal(4, antenna.Vertical.Length);
            // the file's losses are the pattern's gains below the main lobe
            Assert.Equal(-20, antenna.Horizontal[2]);
            Assert.Null(new AntennaParser().Parse(Msi, ".ant"));
        }

        [Fact]
        public void ExportedAntennaIsImportedBack()
        {
            var ioc = new Composer();
            ioc.RegisterTypeSupplierFor<AntennaParser, IAntennaParser>(true);
            ioc.RegisterTypeSupplierFor<JsonAntennaFormatter, IAntennaFormatter>(true);
            var formatter = ioc.GetOne<IAntennaFormatter>();
            var panel = new Antenna { Name = "Panel", VendorName = "Acme", Horizontal = new[] { 0, -3.5, -20 }, Vertical = new[] { 0, -6.0, -20 }, Gain = 8 };
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
            try
            {
                // As the antenna's export command writes it and the import command reads it.
                File.WriteAllBytes(file, Encoding.UTF8.GetBytes(formatter.EncodeMany(new[] { panel })));
                var content = ioc.GetOne<IAntennaParser>().Parse(File.ReadAllText(file), Path.GetExtension(file));

                var antenna = Assert.Single(formatter.DecodeMany(content));
                Assert.Equal(("Acme Panel", 8.0), (antenna.FullName, antenna.Gain));
                Assert.True(Antenna.HasSameDiagram(panel, antenna));
                // A .json file in another form is not an antenna.
                Assert.Null(ioc.GetOne<IAntennaParser>().Parse("{\"Name\": \"Panel\"}", ".json"));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
