/*
 * Renders a Report into a landscape A4 PDF held in memory and returns its bytes. BuildReport runs
 * Build twice. The first pass only records how many pages the content fills, and the second pass
 * builds the document again so the PageEvents footer can print that total on every page. Each pass
 * writes the info page (caption, rule, zone and time lines, network table) and then the map and
 * legend page.
 */
namespace LorlaTo.Survey.Export.PDF.Quick.Layout {
  using System;
  using System.Drawing.Imaging;
  using System.IO;
  using Core.Survey;
  using Core.Exceptions;
  using iTextSharp.text;
  using iTextSharp.text.pdf;
  using Properties;

  public static class DataLayer {
    public static byte[] BuildReport(Report data, Action<bool> report) {
      if (data == null) {
        throw new ParameterException(nameof(data), data);
      }
      if (report == null) {
        throw new ParameterException(nameof(report), report);
      }

      // pages starts at zero and is filled in by the first call. The second call hands it to
      // PageEvents, so these two calls must stay in this order.
      int pages = 0;
      Build(data, ref pages, report, true);
      return Build(data, ref pages, report);
    }

    /// <summary>
    /// measuring only decides whether pages gets written. Both passes build the full document, and
    /// BuildReport discards the bytes from the first pass.
    /// </summary>
    static byte[] Build(Report data, ref int pages, Action<bool> report, bool measuring = false) {
      byte[] bytes;
      using (var m = new MemoryStream()) {
        var d = new Document(PageSize.A4.Rotate());
        using (var w = PdfWriter.GetInstance(d, m)) {
          // Left and right margins are 18 points, top and bottom are 36. The footer from
          // PageEvents is drawn into the 36-point bottom band.
          d.SetMargins(18, 18, 36, 36);
          w.PageEvent = new PageEvents(pages);
          d.Open();

          InsertInfoPage(w, d, data);
          d.NewPage();

          // report gets false after each of the two parts, so one BuildReport call invokes it four
          // times.
          report(false);

          InsertVisualizationPage(d, data);
          d.NewPage();

          report(false);

          if (measuring) {
            // The final NewPage leaves an empty page open, so subtracting one gives the number of
            // filled pages. For example, if the table spills onto page two, the map lands on page
            // three, the current number is four and pages becomes three.
            pages = w.CurrentPageNumber - 1;
          }

          d.Close();
          bytes = m.ToArray();
        }
      }
      return bytes;
    }

    static void InsertInfoPage(PdfWriter writer, Document document, Report data) {
      {
        var captionLeft = ParagraphBuilder.GetText(
          string.Format(Doc.QR_HEADER_NORMAL, data.VisualizationName), Fonts.CaptionFont);
        captionLeft.IndentationLeft = 9;
        captionLeft.SpacingAfter = 36;
        var captionRight = ParagraphBuilder.GetText(
          string.Format(Doc.QR_COPYRIGHTS, data.ApplicationName), Fonts.CaptionFont);
        captionRight.Alignment = Element.ALIGN_RIGHT;
        captionRight.IndentationRight = 9;
        captionRight.SpacingAfter = 36;
        var captionTable = TableBuilder.GetDualColumnTable(1f, 1f, Colors.Transparent, new Pair(captionLeft, captionRight));
        document.Add(captionTable);
      }
      {
        var content = writer.DirectContent;
        var page = document.PageSize;
        content.SetLineWidth(1);
        // Draws a full-width black rule 81 points below the top edge, inset 18 points on each
        // side, under the caption row.
        content.MoveTo(page.GetLeft(18), page.GetTop(81));
        content.LineTo(page.GetRight(18), page.GetTop(81));
        content.SetColorStroke(Colors.Black);
        content.Stroke();
      }
      Paragraph p;
      {
        p = ParagraphBuilder.GetText(
          string.Format(Doc.QR_ZONE, data.ZoneName),
          Fonts.TextFont);
        p.IndentationLeft = 9;
        ParagraphBuilder.ExtendParagraph(p, string.Format(Doc.QR_SNAPSHOT, data.SnapshotName, data.PointCount),
          Fonts.TextLightFont);
        document.Add(p);
      }
      {
        p = ParagraphBuilder.GetText(
          string.Format(Doc.QR_TOTAL_DURATION, Format(data.TotalTime)),
          Fonts.TextFont);
        p.IndentationLeft = 9;
        ParagraphBuilder.ExtendParagraph(p,
          string.Format(Doc.QR_TIME_INTERVAL, Format(data.StartTime), Format(data.EndTime)), Fonts.TextLightFont);
        document.Add(p);
      }
      Column<Network> visualizationColumn;
      // Chooses the last table column to match the visualization type. The signal level column is
      // also the fallback for any type not listed.
      switch (data.Type) {
        case VisualizationType.SignalToInterferenceRatio:
        case VisualizationType.OverlappingChannels:
          visualizationColumn = new Column<Network>(Doc.QR_COL_MAX_SIR, 10, o => o.MaxSignalToInterferenceRatio);
          break;
        case VisualizationType.HttpsDownload:
        case VisualizationType.LowHttpsDownload:
          visualizationColumn = new Column<Network>(Doc.QR_COL_MAX_DOWNLOAD_SPEED, 10, o => o.MaxDownloadSpeed);
          break;
        case VisualizationType.HttpsUpload:
        case VisualizationType.LowHttpsUpload:
          visualizationColumn = new Column<Network>(Doc.QR_COL_MAX_UPLOAD_SPEED, 10, o => o.MaxUploadSpeed);
          break;
        case VisualizationType.WirelessTransmitRate:
          visualizationColumn = new Column<Network>(Doc.QR_COL_MAX_WIRELESS_TRANSMIT_RATE, 10, o => o.MaxWirelessTransmitRate);
          break;
        case VisualizationType.Signal:
        case VisualizationType.AccessPointCoverage:
        case VisualizationType.BandCoverage:
        case VisualizationType.PhyModeCoverage:
        case VisualizationType.LowSignal:
        default:
          visualizationColumn = new Column<Network>(Doc.QR_COL_MAX_RSSI, 10, o => o.MaxSignalLevel);
          break;
      }
      // The widths are relative and sum to 70, so the name column, for example, gets 18/70 of the
      // table width.
      var ncols = new[] {
        new Column<Network>(Doc.QR_COL_INDEX, 3, o => o.Mark.ToString()), 
        new Column<Network>(Doc.QR_COL_NAME, 18, o => o.Name),
        new Column<Network>(Doc.QR_COL_BSSID, 14, o => o.Bssid),
        new Column<Network>(Doc.QR_COL_CHANNEL, 4, o => o.Channel),
        new Column<Network>(Doc.QR_COL_PHY_MODE, 9, o => o.PhysicalLayerMode),
        new Column<Network>(Doc.QR_COL_SECURITY_MODE, 12, o => o.SecurityMode),
        visualizationColumn
      };
      var table = TableBuilder.GetDataTable(data.Networks, ncols);
      document.Add(table);
    }

    static void InsertVisualizationPage(Document document, Report data) {
      var image = Image.GetInstance(data.Map, ImageFormat.Png);
      image.Alignment = Element.ALIGN_CENTER;
      // The map is shrunk only when it is wider than 800 or taller than 460. It is never enlarged,
      // and ScaleToFit keeps its aspect ratio.
      if ((800 < image.Width) || (460 < image.Height)) {
        image.ScaleToFit(800, 460);
      }
      document.Add(image);
      image = Image.GetInstance(data.Legend, ImageFormat.Png);
      image.Alignment = Element.ALIGN_CENTER;
      // The legend is always fitted to 240 by 25, so a small legend can be enlarged.
      image.ScaleToFit(240, 25);
      document.Add(image);
    }

    static string Format(DateTime date) {
      return date.ToString("dd MMM. yyyy, H:mm:ss");
    }

    /// <summary>
    /// Shows hours and minutes only; seconds are dropped, and whole days count into the hours.
    /// </summary>
    static string Format(TimeSpan time) {
      // Example: 1 day, 2 hours, 5 minutes and 30 seconds gives TotalHours 26.09, cast to 26, and
      // Minutes 5, so both parts are joined by one space. A span under one minute yields an empty
      // string.
      string h = ((int)time.TotalHours != 0) ? string.Format(Doc.QR_TIME_FORMAT, (int)time.TotalHours, Doc.GLOB_HOURS) : string.Empty;
      string m = (time.Minutes != 0) ? string.Format(Doc.QR_TIME_FORMAT, time.Minutes, Doc.GLOB_MINUTES) : string.Empty;
      string s = ((h != string.Empty) && (m != string.Empty)) ? " " : string.Empty;
      return h + s + m;
    }
  }
}
