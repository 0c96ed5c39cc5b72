using System.Linq;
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
    }
}
