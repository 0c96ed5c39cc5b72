using System.IO;
using System.Text;
using BaseFramework.Exceptions;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Services;
using Xunit;

namespace LorlaTo.Tests.Base
{
    public class AliasVendorTests
    {
        [Fact]
        public void ImportedAliasesAreFoundByMac()
        {
            var management = new AliasManagement();
            var csv = "00:11:22:33:44:55,Office\r\nnot a mac,Hall\r\n0a:1b:2c:3d:4e:5f," + new string('x', 40);

            management.AliasStorageDefault.Set(AliasManagement.ImportFromCsvFormat(csv));

            var storage = management.AliasStorageDefault;
            Assert.Equal(2, storage.Count);
            Assert.Equal("Office", storage.Get(new Mac("00:11:22:33:44:55")));
            Assert.Equal(new string('x', 31) + "…", storage.Get(new Mac("0A:1B:2C:3D:4E:5F")));
            Assert.Null(storage.Get(new Mac("00:11:22:33:44:56")));
            Assert.Equal(0, AliasManagement.ImportFromCsvFormat("00:11:22:33:44:55,Office,Extra").Count);
        }

        [Fact]
        public void VendorIsFoundByTheFirstThreeOctets()
        {
            Import("<Database CreationTime=\"01.02.2024 10:00:00\"><Entry Id=\"00:1A:2B\" VendorName=\"Acme\" /></Database>");

            Assert.Equal("Acme", new Mac("00:1a:2b:33:44:55").VendorName);
            Assert.Null(new Mac("00:1A:2C:33:44:55").VendorName);

            // a malformed document or one of another shape keeps the database that was there
            Import("<Database CreationTime=\"01.02.2024\"><Entry Id=\"00:1A:2C\" VendorName=\"Other\" /></Database>");
            Import("<Database");
            Assert.Equal("Acme", new Mac("00:1A:2B:00:00:00").VendorName);
            Assert.Throws<ParameterException>(() => Vendors.Default.Import(null));
        }

        private static void Import(string xml)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
                Vendors.Default.Import(stream);
        }
    }
}
