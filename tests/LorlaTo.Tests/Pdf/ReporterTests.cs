using System;
using System.Drawing;
using System.IO;
using Docnet.Core;
using Docnet.Core.Models;
using iTextSharp.text.pdf;
using PDF;
using Xunit;

namespace LorlaTo.Tests.Pdf
{
    using Reporter = PDF.Reporter;

    public class ReporterTests : IDisposable
    {
        private readonly string m_Path = Path.GetTempFileName();

        private int m_Pages;

        private int m_Done;

        public ReporterTests()
        {
            // The layouts read Segoe UI from the system fonts folder; where it is missing (Linux)
            // DejaVu Sans stands in for it under the same file names.
            var fonts = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            Directory.CreateDirectory(fonts);
            foreach (var (name, source) in new[] { ("segoeui.ttf", "DejaVuSans.ttf"), ("segoeuib.ttf", "DejaVuSans-Bold.ttf") })
            {
                var path = Path.Combine(fonts, name);
                if (!File.Exists(path))
                    File.Copy(Path.Combine("/usr/share/fonts/truetype/dejavu", source), path);
            }
        }

        public void Dispose() => File.Delete(m_Path);

        private class Progress : IProgressReporter
        {
            private readonly ReporterTests m_Owner;

            public Progress(ReporterTests owner) => m_Owner = owner;

            public void OnProgress(bool completed)
            {
                if (completed) m_Owner.m_Done++; else m_Owner.m_Pages++;
            }
        }

        private int Export(Reporter reporter)
        {
            reporter.Export(m_Path);
            return new PdfReader(File.ReadAllBytes(m_Path)).NumberOfPages;
        }

        private string Text(int page)
        {
            // PDFium (Docnet, which PdfHelper's stand-in renders with) reads the text back
            using (var reader = DocLib.Instance.GetDocReader(m_Path, new PageDimensions(1.0)))
            using (var pdfPage = reader.GetPageReader(page - 1))
                return pdfPage.GetText();
        }

        [Fact]
        public void WritesAQuickReportOfTwoPages()
        {
            var data = new PDF.Quick.Report { ZoneName = "Office", SnapshotName = "Morning", Type = PDF.Quick.Report.DataType.MaxDownloadSpeed };
            data.StartTime = new DateTime(2024, 5, 1, 9, 0, 0);
            data.EndTime = data.StartTime.AddMinutes(75);
            data.Add(new PDF.Quick.Network { Name = "corp", Bssid = "00:11:22:33:44:55", MaxDownloadSpeed = "120 Mbps" });
            data.Add(new PDF.Quick.Network { Name = "guest", Bssid = "00:11:22:33:44:56" });
            var reporter = new Reporter();

            reporter.Prepare(data, new Progress(this));

            Assert.Equal(2, Export(reporter));
            // one call per page in each of the two passes, then one when done
            Assert.Equal(4, m_Pages);
            Assert.Equal(1, m_Done);
            // the texts' placeholders carry the names, the duration and the page numbers
            Assert.Contains("Scan Zone Office", Text(1));
            Assert.Contains("Snapshot Morning", Text(1));
            Assert.Contains("Duration 1 hours 15 minutes", Text(1));
            Assert.Contains("Page 1 2", Text(1));
            Assert.Contains("Page 2 2", Text(2));
        }

        [Fact]
        public void WritesAnAdvancedReportWithOrWithoutTitleAndContents()
        {
            var data = new PDF.Advanced.Report { Name = "HQ survey", SurveyorsName = "Ann", CompanyName = "", Logo = new Bitmap(200, 60) };
            var zone = new PDF.Advanced.Zone { Name = "Floor 1", MapSize = new SizeF(40, 25) };
            data.Add(zone);
            for (var i = 0; i < 2; i++)
            {
                var snapshot = new PDF.Advanced.Snapshot { Name = "Pass", StartTime = new DateTime(2024, 5, 1, 9 + i, 0, 0) };
                snapshot.EndTime = snapshot.StartTime.AddMinutes(30);
                zone.Add(snapshot);
                var visualization = new PDF.Advanced.Visualization { Name = "RSSI" };
                visualization.AddProperty("Threshold", "-70 dBm");
                visualization.Add(new PDF.Advanced.Network { Name = "corp", Vendor = "Acme" });
                snapshot.Add(visualization);
            }
            var reporter = new Reporter();

            // title, contents, general information, the zone, and per snapshot its page and its
            // visualization's
            reporter.Prepare(data);
            Assert.Equal(8, Export(reporter));
            // the contents and the zone's page name the zone and snapshots by mark and name
            Assert.Contains("1 Floor 1", Text(2));
            Assert.Contains("1 2 Pass", Text(2));
            Assert.Contains("1 Floor 1", Text(4));

            reporter.IsAdvancedReportIncludeTitlePage = false;
            reporter.IsAdvancedReportIncludeTocPage = false;
            reporter.Prepare(data);
            Assert.Equal(6, Export(reporter));
        }

        [Fact]
        public void ExportsNothingBeforeOrAfterAFailedPrepare()
        {
            var reporter = new Reporter();
            Assert.Throws<InvalidOperationException>(() => reporter.Export(m_Path));

            var data = new PDF.Quick.Report();
            reporter.Prepare(data);
            var map = new Bitmap(10, 10);
            map.Dispose();
            data.MapImage = map;

            Assert.Throws<AggregateException>(() => reporter.Prepare(data));
            // the report prepared before is dropped, so no stale one is written
            Assert.Throws<InvalidOperationException>(() => reporter.Export(m_Path));
        }
    }
}
