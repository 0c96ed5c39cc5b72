using System;
using System.IO;
using System.Linq;
using System.Reflection;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Scan;
using LorlaTo.Infrastructure.LegacyProjectFormat;
using Xunit;
using Types = LorlaTo.Infrastructure.LegacyProjectFormat.Types;

namespace LorlaTo.Tests.Legacy
{
    /// <summary>
    /// Sample.netspw is a legacy project as the old program wrote it with BinaryFormatter: types
    /// LorlaTo.Core.Survey.Legacy.* of "LorlaTo, Version=2.5.0.0", version 1, project "Office" with
    /// zone "Floor 1", snapshot "Morning" (256×256 map, 10 px/m, alias "Hall") and one data point at
    /// (12, 34) hearing "Lobby" (00:11:22:33:44:55, channel 6, -55 dBm, security 2, PHY 4 and 8).
    /// ImportProject reads it through the private steps called here by name: the rest of an import
    /// creates a project, whose Card and MapSource hold WPF types Mono cannot load.
    /// </summary>
    public class LegacyRecordsTests
    {
        internal static readonly string SAMPLE = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Legacy", "Sample.netspw");

        internal sealed class NoIeData : IIeDataParser
        {
            public IeDataInfo Parse(byte[] ieData, byte[] bssid, int freqMHz) => null;
        }

        private static object Call(string name, params object[] args)
            => typeof(LegacyProjectFormatter)
                .GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, args.Select(o => o.GetType()).ToArray(), null)
                .Invoke(new LegacyProjectFormatter(new NoIeData()), args);

        private static object Read(byte[] bytes) => Call("Deserialize", new MemoryStream(bytes));

        [Fact]
        public void SampleReadsIntoLegacyRecords()
        {
            var project = (Types.Project)Read(File.ReadAllBytes(SAMPLE));
            Assert.Equal(("Office", 1), (project.Name, project.Version));
            var zone = project.Zones.Single();
            var snapshot = zone.Snapshots.Single();
            Assert.Equal(("Floor 1", "Morning", 256, 10f), (zone.Name, snapshot.Name, snapshot.MapImage.Width, snapshot.PixelsPerMeter));
            Assert.Equal("Hall", snapshot.Aliases["00:11:22:33:44:55"]);
            var vertex = snapshot.Registry.Single().Single();
            Assert.Equal((12d, 34d), (vertex.X, vertex.Y));
            var network = vertex.Result.Networks.Single();
            Assert.Equal(("00:11:22:33:44:55", "Lobby", 6u, -55d), (network.Bssid, network.Ssid, network.Channel, network.Rssi));
            Assert.Equal("G_Erp N_Ht", string.Join(" ", network.PhyTypes));
        }

        [Fact]
        public void CorruptOrForeignFileGivesNoProject()
        {
            var bytes = File.ReadAllBytes(SAMPLE);
            Assert.Null(Read(bytes.Take(bytes.Length / 2).ToArray()));

            // A stream holding another object than a project or a snapshot.
            var other = new MemoryStream();
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(other, "Office");
            Assert.Null(Read(other.ToArray()));
        }

        [Serializable]
        private sealed class ProjectWithForeignEntry : System.Runtime.Serialization.ISerializable
        {
            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                info.SetType(typeof(Types.Project));
                info.AddValue("Name", "Office");
                info.AddValue("Stamp", new Version(1, 0));
            }
        }

        [Fact]
        public void FileNamingATypeOutsideTheLegacyRecordsGivesNoProject()
        {
            // A project whose extra entry holds a System.Version, which no legacy project holds.
            var other = new MemoryStream();
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(other, new ProjectWithForeignEntry());
            Assert.Null(Read(other.ToArray()));
        }

        [Fact]
        public void VersionZeroIsRenumberedAndAnUnknownVersionReadsAsTheLatest()
        {
            Assert.Equal(LorlaTo.Base.Enums.SecurityType.Wpa2Enterprise, Call("Convert", (Types.SecurityType)3, 0));
            Assert.Equal(AccessPointType.Infrastructure, Call("Convert", Types.NetworkType.AdHoc, 0));
            Assert.Equal(PhyType.N_Ht, Call("Convert", (Types.PhyType)3, 0));
            foreach (var version in new[] { 1, 9 })
            {
                Assert.Equal(LorlaTo.Base.Enums.SecurityType.WpaEnterprise, Call("Convert", (Types.SecurityType)3, version));
                Assert.Equal(AccessPointType.AdHoc, Call("Convert", Types.NetworkType.AdHoc, version));
                Assert.Equal(PhyType.Ac_Vht, Call("Convert", Types.PhyType.Ac_Vht, version));
            }
        }
    }
}
