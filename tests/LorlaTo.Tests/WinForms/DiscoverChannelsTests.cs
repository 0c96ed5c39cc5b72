using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LorlaTo.Core;
using LorlaTo.Discover;
using LorlaTo.Discover.Details;
using Xunit;

namespace LorlaTo.Tests.WinForms
{
    /// <summary>
    /// The 2.4 GHz channel view draws each checked dashboard network of its band as a curve over
    /// its channel; a click under a curve makes that network the dashboard's current one.
    /// </summary>
    [Collection("WinForms")]
    public class DiscoverChannelsTests
    {
        private sealed class Histogram : FreqHistogram24
        {
            public void ClickAt(int x, int y) => OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        [Fact]
        public void AClickUnderANetworksCurveMakesItCurrent()
        {
            Dashboard.Default.Update(new WlanScanResult(new[] { DiscoverDashboardTests.Snapshot("02:00:00:01:10:0C", "Far", 13, null, -30) }, new DateTime(2024, 5, 1, 11, 0, 0, DateTimeKind.Utc)));
            Row far = Dashboard.Default.Single(o => o.Network.Ssid == "Far");
            Dashboard.Default.Current = null;
            far.IsChecked = true;

            using (var histogram = new Histogram { Size = new Size(600, 400) })
            using (var bitmap = new Bitmap(600, 400))
            {
                histogram.UpdateView();
                histogram.DrawToBitmap(bitmap, new Rectangle(0, 0, 600, 400));

                histogram.ClickAt(100, 350);
                Assert.Null(Dashboard.Default.Current);
                // channel 13 (2472 MHz) lies at 72 % of the 2400 to 2500 MHz axis, right of the signal labels
                histogram.ClickAt(30 + (int)(0.72 * 570), 350);
                Assert.Same(far, Dashboard.Default.Current);
            }
        }
    }
}
