using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using LorlaTo.Base.Enums;
using LorlaTo.Core;
using LorlaTo.Survey;
using LorlaTo.Survey.II;
using Xunit;

namespace LorlaTo.Tests.WinForms
{
    /// <summary>
    /// The Windows Forms survey's snapshot triangulates the points scanned on its map in the
    /// background; a place between them gets each network's signal interpolated from theirs.
    /// </summary>
    public class SurveySnapshotTests
    {
        private static Vertex Scan(double x, double y, double rssi)
        {
            var network = new AccessPointSnapshot("00:11:22:33:44:55", "corp", AccessPointType.Infrastructure, new ChannelDescription(6, 20, 0, null), PhyType.N_Ht, new List<PhyType> { PhyType.N_Ht }, SecurityType.Wpa2Personal, rssi, null);
            return new Vertex(x, y, new WlanScanResult(new[] { network }));
        }

        [Fact]
        public void InterpolatesTheSignalBetweenScannedPoints()
        {
            var snapshot = new Snapshot(new Bitmap(100, 100));
            // the signal falls by 1 dB every 4 pixels to the right
            snapshot.AddRangePoints(new[] { Scan(0, 0, -40), Scan(80, 10, -60), Scan(10, 70, -42.5), Scan(70, 80, -57.5) });

            Assert.True(SpinWait.SpinUntil(() => snapshot.IsCalculable, 10000));
            var network = snapshot.GetValueForLocation(new Vector(40, 40)).Networks.Single();

            Assert.Equal("corp", network.Ssid);
            Assert.Equal(-50, network.Rssi, 3);
        }
    }
}
