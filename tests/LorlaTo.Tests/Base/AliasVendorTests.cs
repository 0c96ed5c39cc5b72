/*
 * Covers two lookups by MAC address: aliases imported from CSV into AliasManagement's default
 * storage, and vendor names that Mac reads from the shared Vendors.Default database after an XML
 * import. The last test runs the vendor list built into the assembly through a scan registry and
 * the CSV exporter, showing the vendor reaches exported data. Vendors.Default is shared, so the
 * order of imports within a test decides which database a lookup sees.
 */
using System;
using System.IO;
using System.Resources;
using System.Text;
using BaseFramework.Exceptions;
using BaseFramework.Formats.Csv;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Services;
using LorlaTo.Core.Data.Inspector;
using LorlaTo.Core.Scan;
using LorlaTo.Resources.Xml;
using Xunit;

namespace LorlaTo.Tests.Base
{
    public class AliasVendorTests
    {
        [Fact]
        public void ImportedAliasesAreFoundByMac()
        {
            var management = new AliasManagement();
            // Three rows: a valid one, one whose first field is no MAC and is dropped, and one
            // with a 40-character alias.
            var csv = "00:11:22:33:44:55,Office\r\nnot a mac,Hall\r\n0a:1b:2c:3d:4e:5f," + new string('x', 40);

            management.AliasStorageDefault.Set(AliasManagement.ImportFromCsvFormat(csv));

            var storage = management.AliasStorageDefault;
            Assert.Equal(2, storage.Count);
            Assert.Equal("Office", storage.Get(new Mac("00:11:22:33:44:55")));
            // A long alias is cut to 31 characters plus an ellipsis; the upper-case lookup finds
            // the MAC imported in lower case.
            Assert.Equal(new string('x', 31) + "…", storage.Get(new Mac("0A:1B:2C:3D:4E:5F")));
            Assert.Null(storage.Get(new Mac("00:11:22:33:44:56")));
            // A row with a third field yields no alias at all.
            Assert.Equal(0, AliasManagement.ImportFromCsvFormat("00:11:22:33:44:55,Office,Extra").Count);
        }

        [Fact]
        public void VendorIsFoundByTheFirstThreeOctets()
        {
            // The Entry Id holds only the first three octets, which is what a Mac's vendor lookup
            // matches on.
            Import("<Database CreationTime=\"01.02.2024 10:00:00\"><Entry Id=\"00:1A:2B\" VendorName=\"Acme\" /></Database>");

            Assert.Equal("Acme", new Mac("00:1a:2b:33:44:55").VendorName);
            // A MAC differing in the third octet finds no vendor.
            Assert.Null(new Mac("00:1A:2C:33:44:55").VendorName);

            // a malformed document or one of another shape keeps the database that was there
            Import("<Database CreationTime=\"01.02.2024\"><Entry Id=\"00:1A:2C\" VendorName=\"Other\" /></Database>");
            Import("<Database");
            Assert.Equal("Acme", new Mac("00:1A:2B:00:00:00").VendorName);
            // Import refuses a null stream with ParameterException.
            Assert.Throws<ParameterException>(() => Vendors.Default.Import(null));
        }

        [Fact]
        public void ScannedAccessPointGetsItsVendorFromTheShippedList()
        {
            // VendorsLoader.Reload takes /Resources/Xml/Vendors.xml of LorlaTo.exe through WPF's
            // Application.GetResourceStream, which Mono lacks: the same part is read here from the
            // assembly's resources and imported as Reload imports it.
            using (var stream = new ResourceManager("LorlaTo.g", typeof(VendorsLoader).Assembly).GetStream("resources/xml/vendors.xml"))
                Vendors.Default.Import(stream);

            // The registry gets a resume entry first and then a scan result holding one access
            // point keyed by its BSSID.
            var result = new ScanResult();
            var ap = new AccessPointScanResult(new Mac("00:1A:11:12:34:56"));
            result.Registry.Set(ap.Bssid, ap);
            var registry = new Registry();
            registry.WriteResumed(default(AdapterDescription), TimeSpan.FromSeconds(10));
            registry.WriteScanResult(result);

            // Only the Vendor column is requested; cell [0, 0] of the parsed CSV holds the vendor
            // found for 00:1A:11 in the built-in list.
            var csv = Exporter.GetExportableDataForRegistry(registry, new[] { ap.Bssid },
                new[] { new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Vendor, "Vendor") }, false);
            Assert.Equal("Google, Inc.", CsvFormatter.Parse(csv)[0, 0]);
        }

        /// <summary>
        /// Wraps the XML text as UTF-8 bytes for Vendors.Default.Import.
        /// </summary>
        private static void Import(string xml)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
                Vendors.Default.Import(stream);
        }
    }
}
