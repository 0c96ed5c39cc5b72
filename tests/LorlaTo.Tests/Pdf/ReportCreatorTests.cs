/*
 * Builds report data trees in memory and renders them to PDF with one ReportCreator shared by the
 * whole process. Docnet then reads the text back so the tests can check that names and durations
 * were written. For advanced reports, the zones hang under a pseudo Building that is set as
 * project.OtherZonesGrouped. Each zone holds a snapshot, the snapshot holds a heatmap, and
 * AddNetworks fills that heatmap with networks and a map. Map makes a blank PNG, which is handed
 * to each heatmap through a RenderOperation delegate.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using Docnet.Core;
using Docnet.Core.Models;
using LorlaTo.Base.Enums;
using LorlaTo.Models.Reports;
using LorlaTo.Models.Reports.Data;
using LorlaTo.Models.Reports.Options;
using Xunit;

namespace LorlaTo.Tests.Pdf
{
    using Project = LorlaTo.Models.Reports.Data.Project;
    using Zone = LorlaTo.Models.Reports.Data.Zone;
    using Snapshot = LorlaTo.Models.Reports.Data.Snapshot;

    /// <summary>
    /// The program's PDF reports (019's ReportCreator), from report data as the survey exporter
    /// builds it; the exporter itself reads WPF projects and bitmaps, which Mono can't load.
    /// </summary>
    public class ReportCreatorTests
    {
        // one for the process, as the program registers it: it installs PdfSharpCore's font
        // resolver, which may not change once used
        private static readonly ReportCreator s_Creator = new ReportCreator();

        /// <summary>
        /// Saves a blank 120×80 bitmap as PNG and gives ImageData the sizes 1200 and 800 rather
        /// than the bitmap's pixel size.
        /// </summary>
        private static ImageData Map()
        {
            using (var bitmap = new Bitmap(120, 80))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return new ImageData(stream.ToArray(), 1200, 800);
            }
        }

        private static void AddNetworks(HeatmapBase heatmap, params string[] ssids)
        {
            // The map is given as a delegate, so each heatmap's image is made when the operation
            // runs.
            heatmap.MapRenderOperation = new RenderOperation(new Func<ImageData>(Map));
            heatmap.ParameterType = AccessPointParameterType.Rssi;
            for (var i = 0; i < ssids.Length; i++)
            {
                // The index becomes the last digit of the BSSID: entry 0 gets 00:11:22:33:44:50
                // and entry 1 gets ...:51.
                heatmap.Add(new AccessPoint(heatmap) { Ssid = ssids[i], Bssid = $"00:11:22:33:44:5{i}", Channel = "6", MaxValue = "-60 dBm" });
            }
        }

        private static string Text(byte[] pdf)
        {
            // PDFium (Docnet, which PdfHelper's stand-in renders with) reads the text back
            using (var reader = DocLib.Instance.GetDocReader(pdf, new PageDimensions(1.0)))
            {
                // The text of every page is joined with newlines, so each Contains check searches
                // the whole document.
                return string.Join("\n", Enumerable.Range(0, reader.GetPageCount()).Select(p =>
                {
                    // Each page reader is disposed as soon as its text is read.
                    using (var page = reader.GetPageReader(p)) return page.GetText();
                }));
            }
        }

        [Fact]
        public void WritesASurveyAdvancedReportOfThreeZonesOneNamedInCyrillic()
        {
            var project = new Project { Name = "Head office", AppName = "LorlaTo" };
            var zones = new Building(project) { IsPseudo = true };
            // The Cyrillic zone and SSID check that the report's font writes non-Latin text that
            // PDFium can read back.
            foreach (var (name, ssids) in new[] { ("Ground floor", new[] { "corp", "guest" }), ("Loft", new[] { "lab" }), ("Склад", new[] { "Сеть" }) })
            {
                var zone = new Zone(zones) { Name = name, MapWidth = 40, MapHeight = 25, MapUnits = "m" };
                var snapshot = new Snapshot(zone) { Name = "Morning pass", WorkElementCount = 3 };
                var heatmap = new Heatmap(snapshot) { Name = "Signal level" };
                AddNetworks(heatmap, ssids);
                snapshot.Add(heatmap);
                zone.Add(snapshot);
                zones.Add(zone);
            }
            project.OtherZonesGrouped = zones;

            var pdf = s_Creator.CreateAdvancedReport(project, new AdvancedReportOptions(ReportType.Survey), CancellationToken.None);

            var text = Text(pdf);
            // The project name is expected in capitals ("HEAD OFFICE"), unlike the other names.
            foreach (var name in new[] { "HEAD OFFICE", "Ground floor", "Loft", "corp", "guest", "lab", "Склад", "Сеть" })
            {
                Assert.Contains(name, text);
            }
        }

        [Fact]
        public void WritesASnapshotDurationOfMoreThanADayInWholeHours()
        {
            var project = new Project { Name = "Warehouse", AppName = "LorlaTo" };
            var zones = new Building(project) { IsPseudo = true };
            var zone = new Zone(zones) { Name = "Hall", MapWidth = 40, MapHeight = 25, MapUnits = "m" };
            var begin = new DateTime(2024, 3, 1, 8, 0, 0, DateTimeKind.Utc);
            // The end is 1 day, 2 hours and 5 minutes after the begin, which should be written as
            // 26 hours and 5 minutes.
            var snapshot = new Snapshot(zone) { Name = "Long pass", BeginTime = begin, EndTime = begin + new TimeSpan(1, 2, 5, 0) };
            var heatmap = new Heatmap(snapshot) { Name = "Signal level" };
            AddNetworks(heatmap, "corp");
            snapshot.Add(heatmap);
            zone.Add(snapshot);
            zones.Add(zone);
            project.OtherZonesGrouped = zones;

            var pdf = s_Creator.CreateAdvancedReport(project, new AdvancedReportOptions(ReportType.Survey), CancellationToken.None);

            // 1 day 2 h 5 min
            Assert.Contains($"26 {LorlaTo.Resources.Strings.Doc.HoursTiny} 5 {LorlaTo.Resources.Strings.Doc.MinutesShort}", Text(pdf));
        }

        [Fact]
        public void WritesAQuickReport()
        {
            // A SingleHeatmap carries the project, zone and snapshot names itself, since a quick
            // report has no tree above it.
            var heatmap = new SingleHeatmap { ProjectName = "Head office", ZoneName = "Ground floor", SnapshotName = "Morning pass", Name = "Signal level" };
            AddNetworks(heatmap, "corp", "guest");

            var pdf = s_Creator.CreateQuickReport(heatmap, new QuickReportOptions(ReportType.Survey), CancellationToken.None);

            var text = Text(pdf);
            foreach (var name in new[] { "Ground floor", "Signal level", "corp", "guest" })
            {
                Assert.Contains(name, text);
            }
        }
    }
}
