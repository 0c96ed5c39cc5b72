/*
 * Renders a Report into A4 PDF bytes with iTextSharp: optional title, contents and general-info
 * pages, then, for each zone, a zone page followed by its snapshot pages and their visualization
 * pages. BuildReport runs Build twice over one TocBook. The first pass discards its output and
 * only records the page on which each general, zone and snapshot section starts. The second pass
 * writes the real file, whose contents page and table links read those recorded numbers. Build
 * replaces the Document and Writer fields on each call, and every Insert method writes through
 * them, so they only work inside a Build call.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.draw;
using LorlaTo.Survey.Export.PDF.Advanced.Layout;

namespace PDF.Advanced.Layout
{
    internal class DataLayer
    {
        #region Public Methods

        /// <summary>
        /// The null check sits outside the try block, so a null report surfaces as
        /// ArgumentNullException. Any failure during either pass is rethrown wrapped in an
        /// AggregateException.
        /// </summary>
        public byte[] BuildReport(Report data, IProgressReporter reporter = null)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data), Errors.ARGUMENT_IS_NULL);

            // One TocBook is shared by both passes, so page numbers stored while measuring are
            // still there when the final pass reads them.
            TocBook book = new TocBook(data);

            try
            {
                // Measuring pass: its bytes are dropped. It runs first so the contents page and
                // the table links of the second pass can point at real page numbers.
                Build(data, book, reporter, true);
                return Build(data, book, reporter, false);
            }
            catch (Exception ex)
            {
                throw new AggregateException(Errors.BUILDING_DOCUMENT_ERROR, ex);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Writes sections in a fixed order: title, contents, general info, then zones, each
        /// followed by its snapshots, each followed by its visualizations. Each section ends with
        /// NewPage, so the next one starts on a fresh page. When measuring is true,
        /// CurrentPageNumber is stored just before each general, zone and snapshot section. Because
        /// NewPage was already called, that number is the section's first page. The reporter gets
        /// one OnProgress call per section per pass. For example, title, contents and general info
        /// plus one zone with two snapshots of one visualization each gives 3 + 1 + 2 + 2 = 8 calls
        /// per pass, 16 in total.
        /// </summary>
        private byte[] Build(Report data, TocBook book, IProgressReporter reporter, bool measuring = false)
        {
            using (var result = new System.IO.MemoryStream())
            {
				// set document
                Document = new Document(PageSize.A4);
				
				// open document and writer
                using (Writer = PdfWriter.GetInstance(Document, result))
                {
					// The MemoryStream is owned by the outer using block, so closing the document
					// and disposing the writer must not close it before ToArray runs.
					Writer.CloseStream = false;
					
					// set margins
					if (!IsTitlePageIncluded)
					{
						// Without a title page, the body margins (left 72, right 36, top 72,
						// bottom 36 points) and page events are set before Open, so they apply
						// from the first page. The second PageEvents argument is 1 here and 2 when
						// a title page comes first.
						Document.SetMargins(72, 36, 72, 36);
						Writer.PageEvent = new PageEvents(data, 1);
					}

					// open document
                    Document.Open();

					// fill document
					if (IsTitlePageIncluded)
					{
                        // Insert title page
                        InsertTitlePage(data);

						// set margins
                        Document.SetMargins(72, 36, 72, 36);
						Document.NewPage();
						// Set after NewPage, so the title page is finished without these page
						// events. Margins set just before NewPage take effect on the following
						// page, leaving the title page with the document's default margins.
						Writer.PageEvent = new PageEvents(data, 2);

						// report progress
                        reporter?.OnProgress(false);
					}

					if (IsTocPageIncluded)
					{
                        // Insert content page
                        InsertTocPage(book);
                        Document.NewPage();

						// report progress
                        reporter?.OnProgress(false);
					}
					
					if (IsGeneralInfoIncluded)
					{
                        // The general section's page is recorded only on the measuring pass. The
                        // final pass keeps that value, which is valid as long as both passes lay
                        // out the same pages.
                        if (measuring)
                            book.GetForGeneral().Page = Writer.CurrentPageNumber;

                        // Insert general info
                        InsertGeneralInfoPage(data, book);
                        Document.NewPage();

						// report progress
                        reporter?.OnProgress(false);
					}

                    // Zones, snapshots and visualizations are written in collection order, and
                    // this order must match what TocBook lists for the contents page to read
                    // correctly.
                    foreach (var zone in data.Zones)
                    {
                        if (measuring)
                            book.GetForZone(zone).Page = Writer.CurrentPageNumber;

                        // Insert zone page
                        InsertZonePage(zone, book);
                        Document.NewPage();

						// report progress
                        reporter?.OnProgress(false);

                        foreach (var snapshot in zone.Snapshots)
                        {
                            if (measuring)
                                book.GetForSnapshot(snapshot).Page = Writer.CurrentPageNumber;

                            // Insert snapshot page
                            InsertSnapshotPage(snapshot);
                            Document.NewPage();

                            // report progress
                            reporter?.OnProgress(false);

                            // Visualization pages get no TocBook entry, so they never appear in
                            // the contents page or in the links tables.
                            foreach (var visualization in snapshot.Visualizations)
                            {
                                // Insert visualization page
                                InsertVisualizationPage(visualization);
                                Document.NewPage();

                                // report progress
                                reporter?.OnProgress(false);
                            }
                        }
                    }

                    // close document
                    Document.Close();
                }
				
                // The document is closed by the time ToArray runs, so the returned bytes hold the
                // finished PDF.
                return result.ToArray();
            }
        }

        private void InsertTitlePage(Report data)
        {
			var text = ParagraphBuilder.GetText(Lang.ADR_TL_HEADER_NORMAL, Fonts.TextLightFont);
			text.Alignment = Element.ALIGN_CENTER;
            Document.Add(text);

            // The logo is only scaled down, never up. 523 equals the 595-point A4 width less 36
            // points on each side, so an oversized logo fits between default margins at most 300
            // points high.
            var logo = Images.GetInstance(data.Logo, ImageFormat.Png);
            logo.Alignment = Element.ALIGN_CENTER;
            if (logo.Width > 523 || logo.Height > 300)
                logo.ScaleToFit(523, 300);
            Document.Add(logo);

            text = ParagraphBuilder.GetText(data.Name, Fonts.TitleCaptionFont);
            text.Alignment = Element.ALIGN_CENTER;
            Document.Add(text);

			// One paragraph collects both the by and from parts. If both names are empty it is
			// still added empty, keeping its 36-point gap before the customer line.
			text = ParagraphBuilder.GetEmpty();
			text.Alignment = Element.ALIGN_CENTER;
			text.SpacingBefore = 36;
			
            // Only an exact empty string skips a part; any other value, whitespace included, is
            // printed after its caption.
            if (data.SurveyorsName != string.Empty)
            {
				ParagraphBuilder.ExtendParagraph(text, Lang.ADR_TL_BY, Fonts.TextLightFont);
                ParagraphBuilder.ExtendParagraph(text, data.SurveyorsName, Fonts.TextFont);
            }

            if (data.CompanyName != string.Empty)
            {
				ParagraphBuilder.ExtendParagraph(text, Lang.ADR_TL_FROM, Fonts.TextLightFont);
                ParagraphBuilder.ExtendParagraph(text, data.CompanyName, Fonts.TextFont);
            }

            Document.Add(text);
			
			
			text = ParagraphBuilder.GetEmpty();
			text.Alignment = Element.ALIGN_CENTER;
			
            if (data.CustomerName != string.Empty)
            {
				ParagraphBuilder.ExtendParagraph(text, Lang.ADR_TL_FOR, Fonts.TextLightFont);
                ParagraphBuilder.ExtendParagraph(text, data.CustomerName, Fonts.TextFont);
            }

            Document.Add(text);
			
			text = ParagraphBuilder.GetText(data.Date, Fonts.TextFont);
			text.Alignment = Element.ALIGN_CENTER;
			// The 240-point gap pushes the date and the linked line below it toward the lower part
			// of the title page.
			text.SpacingBefore = 240;
			
			Document.Add(text);
			
			text = ParagraphBuilder.GetAnchor(string.Format(Lang.ADR_TL_COPYRIGHTS, data.ApplicationName), UriList.UT_HOME_PAGE, Fonts.LinkFont);
			text.Alignment = Element.ALIGN_CENTER;
			
			Document.Add(text);
        }

        /// <summary>
        /// Writes one table row per TocBook entry: the caption, a dotted leader and the page
        /// number. All three link to that page. On the measuring pass the page numbers are whatever
        /// the book held before measuring. Only the final pass prints the recorded values.
        /// </summary>
        private void InsertTocPage(TocBook book)
        {
            var p = ParagraphBuilder.GetEmpty();
            Document.Add(p);

            p = ParagraphBuilder.GetCaption(Lang.ADR_CTS_HEADER_NORMAL, CaptionStyle.Blue);
            Document.Add(p);

            // parts is a scratch holder reused each iteration. Fresh paragraphs are assigned
            // before each Pair is built, so rows don't share objects.
            var captions = new List<Pair>(book.Count);

            var parts = new Paragraph[2];

            for (int i = 0; i < book.Count; i++)
            {
                // When general info is off, its entry is still in the book, so it is filtered out
                // here by matching its caption text.
                if (IsGeneralInfoIncluded || book[i].Caption != Lang.ADR_GEN_HEADER_NORMAL)
                {
                    // The XYZ destination jumps to the stored page number, so a wrong number from
                    // measuring would send the link to the wrong page.
                    var page = PdfAction.GotoLocalPage(book[i].Page, new PdfDestination(PdfDestination.XYZ), Writer);
                    parts[0] = ParagraphBuilder.GetText(book[i].Caption, Fonts.TextFont);
					
					// Justifying all lines stretches the caption line so the dotted separator
					// fills the space up to the right edge of the cell.
					parts[0].Alignment = Element.ALIGN_JUSTIFIED_ALL;
                    // Each indent level adds 10 points, so an entry at level 2 is indented 20
                    // points.
                    parts[0].IndentationLeft = 10 * (int)book[i].Indent;

					// make dotted indent
                    parts[0].Add(new Chunk(new DottedLineSeparator()));
					
					// add action to both chunks
                    parts[0].Chunks[0].SetAction(page);
                    // Index 0 is the caption text and index 1 the dotted separator added above, so
                    // clicking either part of the line follows the link.
                    parts[0].Chunks[1].SetAction(page);

					// page number
                    parts[1] = ParagraphBuilder.GetText(book[i].Page.ToString(), Fonts.TextFont);
					parts[1].IndentationLeft = 10;
					parts[1].Chunks[0].SetAction(page);

                    captions.Add(new Pair(parts[0], parts[1]));
                }
            }

            var table = TableBuilder.GetDualColumnTable(15, 1, Colors.Transparent, captions.ToArray());
            Document.Add(table);
        }

        private void InsertGeneralInfoPage(Report data, TocBook book)
        {
            var p = ParagraphBuilder.GetEmpty();
            Document.Add(p);

            p = ParagraphBuilder.GetCaption(Lang.ADR_GEN_HEADER_NORMAL, CaptionStyle.Blue);
            Document.Add(p);

            p = ParagraphBuilder.GetProrertyDefinition(Lang.ADR_GEN_PROJECT, data.Name);
            Document.Add(p);

            p = ParagraphBuilder.GetText(data.Description, Fonts.TextLightFont);
			p.IndentationLeft = 36;
			p.SpacingBefore = 9;
			p.SpacingAfter = 72;
            Document.Add(p);

            p = ParagraphBuilder.GetProrertyDefinition(Lang.ADR_GEN_SURVEYOR, data.SurveyorsName);
            Document.Add(p);

            p = ParagraphBuilder.GetProrertyDefinition(Lang.ADR_GEN_COMPANY, data.CompanyName);
            Document.Add(p);

            p = ParagraphBuilder.GetProrertyDefinition(Lang.ADR_GEN_CUSTOMER, data.CustomerName);
            Document.Add(p);

            p = ParagraphBuilder.GetProrertyDefinition(Lang.ADR_GEN_LOCATION, data.Location);
            Document.Add(p);

            p = ParagraphBuilder.GetProrertyDefinition(Lang.ADR_GEN_TOTAL_DURATION, Format(data.TotalTime));
            Document.Add(p);

            p = ParagraphBuilder.GetText(string.Format(Lang.ADR_GEN_START_TIME, Format(data.StartTime)), Fonts.TextFont);
            p.SpacingBefore = 36;
            Document.Add(p);

            p = ParagraphBuilder.GetText(string.Format(Lang.ADR_GEN_END_TIME, Format(data.EndTime)), Fonts.TextFont);
            p.SpacingAfter = 36;
            Document.Add(p);

            p = ParagraphBuilder.GetText(string.Format(Lang.ADR_GEN_SUMMARY, data.ZoneCount, data.SnapshotCount, data.PointCount), Fonts.TextFont);
            p.SpacingAfter = 36;
            Document.Add(p);

            // The name column's second selector supplies the zone's recorded page, which the data
            // table turns into a link to the zone's section.
            var columns = new[]
            {
                new Column<Zone>(Lang.ADR_GEN_COL_INDEX, 3f, o => o.Mark.ToString()),
                new Column<Zone>(Lang.ADR_GEN_COL_NAME, 12f, o => o.Name, o => book.GetForZone(o).Page),
                new Column<Zone>(Lang.ADR_GEN_COL_START_TIME, 17f, o => Format(o.StartTime)),
                new Column<Zone>(Lang.ADR_GEN_COL_END_TIME, 17f, o => Format(o.EndTime)),
                new Column<Zone>(Lang.ADR_GEN_COL_DURATION, 7f, o => Format(o.TotalTime)),
                new Column<Zone>(Lang.ADR_GEN_COL_SNAPSHOT_COUNT, 9f, o => o.SnapshotCount.ToString()),
                new Column<Zone>(Lang.ADR_GEN_COL_SCAN_POINT_COUNT, 7f, o => o.PointCount.ToString())
            };

            // Zones appear in the same order as they are written in Build, so row order matches
            // page order.
            var table = TableBuilder.GetDataTable(data.Zones, columns, Writer);
            Document.Add(table);
        }

        /// <summary>
        /// Lays out the zone caption, an optional description, map size and timing details, counts,
        /// then a table of its snapshots. Each snapshot name links to the page recorded for it in
        /// the book.
        /// </summary>
        private void InsertZonePage(Zone zone, TocBook book)
        {
            var p = ParagraphBuilder.GetEmpty();
            Document.Add(p);

            p = ParagraphBuilder.GetCaption(string.Format(Lang.ADR_ZN_HEADER_NORMAL, zone.Mark, zone.Name), CaptionStyle.Blue);
            Document.Add(p);

			if (IsZoneDescriptionVisible)
			{
				p = ParagraphBuilder.GetText(zone.Description, Fonts.TextLightFont);
				p.IndentationLeft = 36;
				p.SpacingBefore = 9;
				p.SpacingAfter = 18;
				Document.Add(p);
			}

            // The 90-point gap above the properties separates them from the caption or from the
            // description when it is shown.
            p = ParagraphBuilder.GetProrertyDefinition(Lang.ADR_ZN_MAP_SIZE, string.Format(Lang.ADR_ZN_MAP_SIZE_FORMAT, zone.MapSize.Width, zone.MapSize.Height, zone.SizeUnits));
			p.SpacingBefore = 90;
            Document.Add(p);

            p = ParagraphBuilder.GetProrertyDefinition(Lang.ADR_ZN_TOTAL_DURATION, Format(zone.TotalTime));
            Document.Add(p);

            p = ParagraphBuilder.GetText(string.Format(Lang.ADR_ZN_START_TIME, Format(zone.StartTime)), Fonts.TextFont);
            p.SpacingBefore = 36;
            Document.Add(p);

            p = ParagraphBuilder.GetText(string.Format(Lang.ADR_ZN_END_TIME, Format(zone.EndTime)), Fonts.TextFont);
            p.SpacingAfter = 36;
            Document.Add(p);

            p = ParagraphBuilder.GetText(string.Format(Lang.ADR_ZN_SUMMARY, zone.SnapshotCount, zone.PointCount), Fonts.TextFont);
            p.SpacingAfter = 36;
            Document.Add(p);

            var columns = new[]
            {
                new Column<Snapshot>(Lang.ADR_ZN_COL_INDEX, 3f, o => o.Mark.ToString()),
                new Column<Snapshot>(Lang.ADR_ZN_COL_NAME, 15f, o => o.Name, o => book.GetForSnapshot(o).Page),
                new Column<Snapshot>(Lang.ADR_ZN_COL_START_TIME, 18f, o => Format(o.StartTime)),
                new Column<Snapshot>(Lang.ADR_ZN_COL_END_TIME, 18f, o => Format(o.EndTime)),
                new Column<Snapshot>(Lang.ADR_ZN_COL_DURATION, 8f, o => Format(o.TotalTime)),
                new Column<Snapshot>(Lang.ADR_ZN_COL_SCAN_POINT_COUNT, 8f, o => o.PointCount.ToString())
            };

            var table = TableBuilder.GetDataTable(zone.Snapshots, columns, Writer);
            Document.Add(table);
        }

        /// <summary>
        /// Similar to the zone page but with a black caption, no table, and a caption that combines
        /// the parent zone's mark with the snapshot's.
        /// </summary>
        private void InsertSnapshotPage(Snapshot snapshot)
        {
            var p = ParagraphBuilder.GetEmpty();
            Document.Add(p);

			p = ParagraphBuilder.GetCaption(string.Format(Lang.ADR_SN_HEADER_NORMAL, snapshot.ParentZone.Mark, snapshot.Mark, snapshot.Name), CaptionStyle.Black);
            Document.Add(p);

			if (IsSnapshotDescriptionVisible)
			{
				p = ParagraphBuilder.GetText(snapshot.Description, Fonts.TextLightFont);
				p.IndentationLeft = 36;
				p.SpacingBefore = 9;
				p.SpacingAfter = 18;
				Document.Add(p);
			}

            p = ParagraphBuilder.GetProrertyDefinition(Lang.ADR_SN_TOTAL_DURATION, Format(snapshot.TotalTime));
			p.SpacingBefore = 90;
            Document.Add(p);

            p = ParagraphBuilder.GetText(string.Format(Lang.ADR_SN_START_TIME, Format(snapshot.StartTime)), Fonts.TextFont);
            p.SpacingBefore = 36;
            Document.Add(p);

            p = ParagraphBuilder.GetText(string.Format(Lang.ADR_SN_END_TIME, Format(snapshot.EndTime)), Fonts.TextFont);
            Document.Add(p);

            p = ParagraphBuilder.GetText(string.Format(Lang.ADR_SN_SUMMARY, snapshot.PointCount), Fonts.TextFont);
            Document.Add(p);
        }

        /// <summary>
        /// Builds a layout table that puts the subheader paragraph beside a grey parameters table,
        /// followed by the map image and a legend row with the scale image. After these come a
        /// caption describing the image, an optional note about per-network images and an optional
        /// network table.
        /// </summary>
        private void InsertVisualizationPage(Visualization visualization)
        {
            var p = ParagraphBuilder.GetEmpty();
            Document.Add(p);

            p = ParagraphBuilder.GetCaption(string.Format(Lang.ADR_VSL_HEADER_NORMAL, visualization.ParentSnapshot.ParentZone.Mark, visualization.ParentSnapshot.Mark, visualization.Mark, visualization.Name), CaptionStyle.Brown);
            Document.Add(p);

            p = ParagraphBuilder.GetText(string.Format(Lang.ADR_VSL_SUBHEADER, visualization.ParentSnapshot.ParentZone.Name, visualization.ParentSnapshot.Name), Fonts.TextFont);
			p.Leading = 16;
			
            var image = Images.GetInstance(visualization.MapImage, ImageFormat.Png);
            image.Alignment = Element.ALIGN_CENTER;
            // Like the title logo, the map is only scaled down, to at most 500 by 350 points;
            // smaller images keep their size.
            if (image.Width > 500 || image.Height > 350)
                image.ScaleToFit(500, 350);
			
			// Row 0 holds the parameters heading with an empty right cell, so properties take rows
			// 1 to Count. For 4 properties the array has 5 rows.
			var rows = new Pair[1 + visualization.Properties.Count];
			
			var parts = new Paragraph[2];
			
			parts[0] = ParagraphBuilder.GetText(Lang.ADR_VSL_PARAMETERS, Fonts.VisualParamsCaptionFont);
			parts[0].IndentationLeft = 6;
			parts[0].SpacingAfter = 8;
			
			parts[1] = ParagraphBuilder.GetEmpty();
			
			rows[0] = new Pair(parts[0], parts[1]);
			
			for (int i = 0; i < visualization.Properties.Count; i++)
			{
				parts[0] = ParagraphBuilder.GetText(visualization.Properties[i].Name, Fonts.VisualParamsTextFont);
				parts[0].Leading = 10;
				parts[0].IndentationLeft = 6;
				parts[0].SpacingAfter = 3;

				parts[1] = ParagraphBuilder.GetText(visualization.Properties[i].Value, Fonts.VisualParamsTextFont);
				parts[1].Alignment = Element.ALIGN_RIGHT;
				parts[1].Leading = 10;
				parts[1].IndentationRight = 6;
				parts[1].SpacingAfter = 3;
				
				rows[i+1] = new Pair(parts[0], parts[1]);
			}
			
			var leftTable = TableBuilder.GetDualColumnTable(7, 3, Colors.LightGray, rows);
			
			var pair = new Pair(p, leftTable);
			
			// The outer table only places the subheader paragraph and the parameters table side by
			// side, with a transparent background.
			var layoutTable = TableBuilder.GetDualColumnTable(1, 1, Colors.Transparent, pair);
			
            Document.Add(layoutTable);

            Document.Add(image);

            p = ParagraphBuilder.GetText(Lang.ADR_VSL_LEGEND, Fonts.TextFont);
			p.SpacingAfter = 3;
			
			image = Images.GetInstance(visualization.ScaleImage, ImageFormat.Png);
            image.Alignment = Element.ALIGN_CENTER;
			// Unlike the map, the scale image is always fitted into 380 by 25 points, so its size
			// on the page doesn't depend on the source image.
			image.ScaleToFit(380, 25);
			
			var rightPair = new Pair(p, image);
			
			var rightTable = TableBuilder.GetDualColumnTable(2, 8, Colors.Transparent, rightPair);
			rightTable.SpacingBefore = 18;
			
			Document.Add(rightTable);
			
			var snapshot = visualization.ParentSnapshot;
			var zone = snapshot.ParentZone;
			
			p = ParagraphBuilder.GetText(string.Format(Lang.ADR_VSL_IMAGE_DESCRIPTION, zone.Mark, snapshot.Mark, visualization.Mark, zone.Name, snapshot.Name, visualization.Name), Fonts.TextFont);
			p.Alignment = Element.ALIGN_JUSTIFIED;
			p.IndentationLeft = 2;
			
            Document.Add(p);
			
			// The note about per-network images and their folder text is only written when the
			// visualization has such images.
			if (visualization.HasPerNetworkImages)
			{
				p = ParagraphBuilder.GetText(Lang.ADR_VSL_EXTERNAL_IMAGES, Fonts.TextFont);
				p.Alignment = Element.ALIGN_JUSTIFIED;
				p.IndentationLeft = 2;
				p.SpacingBefore = 8;
				p.SpacingAfter = 4;
				ParagraphBuilder.ExtendParagraph(p, $" /images/{zone.Name} - {snapshot.Name}", Fonts.PathFont);
				
				Document.Add(p);
			}

			if (IsNetworkTableVisible)
			{
                string type;
                // Picks the header for the value column. Its cells come from
                // visualization.Selector for each network.
                switch (visualization.Type)
                {
                case Visualization.DataType.MaxSignalLevel:
                    type = Lang.ADR_VSL_COL_MAX_RSSI;
                    break;
                case Visualization.DataType.MaxSignalToInterferenceRatio:
                    type = Lang.ADR_VSL_COL_MAX_SIR;
                    break;
                case Visualization.DataType.MaxDownloadSpeed:
                    type = Lang.ADR_VSL_COL_MAX_DOWNLOAD_SPEED;
                    break;
                case Visualization.DataType.MaxUploadSpeed:
                    type = Lang.ADR_VSL_COL_MAX_UPLOAD_SPEED;
                    break;
                case Visualization.DataType.MaxWirelessTransmitRate:
                    type = Lang.ADR_VSL_COL_MAX_WIRELESS_TRANSMIT_RATE;
                    break;
                // Any type not listed gets the maximum signal level header.
                default:
                    type = Lang.ADR_VSL_COL_MAX_RSSI;
                    break;
                }
                
                
                var columns = new[]
                {
				    new Column<Network>(Lang.ADR_VSL_COL_INDEX, 3, o => o.Mark.ToString()),
                    new Column<Network>(Lang.ADR_VSL_COL_NAME, 16, o => o.Name),
                    new Column<Network>(Lang.ADR_VSL_COL_BSSID, 14, o => o.Bssid),
                    new Column<Network>(Lang.ADR_VSL_COL_CHANNEL, 4, o => o.Channel),
                    new Column<Network>(Lang.ADR_VSL_COL_PHY_MODE, 6, o => o.PhysicalLayerMode),
                    new Column<Network>(Lang.ADR_VSL_COL_SECURITY_MODE, 13, o => o.SecurityMode),
                    new Column<Network>(type, 11, o => visualization.Selector(o)),
                    new Column<Network>(Lang.ADR_VSL_COL_VENDOR, 13, o => o.Vendor)
                };
                
                var table = TableBuilder.GetDataTable(visualization.Networks, columns, Writer);
                Document.Add(table);
            }
        }

        /// <summary>
        /// Uses the current culture's month names and a 24-hour clock without a leading zero on the
        /// hour.
        /// </summary>
        private string Format(DateTime date)
        {
            return date.ToString("dd MMMM yyyy, H:mm:ss");
        }

        /// <summary>
        /// Only hours and minutes are shown. Days count into the hours, seconds are dropped, and a
        /// zero minute count shows as 1 minute. For example, 2h 0m 40s gives "2 hours 1
        /// minute"-style text, 45 seconds gives 1 minute, and 26 hours shows as 26 hours.
        /// </summary>
        private string Format(TimeSpan time)
        {
            // TotalHours is truncated, so days count as hours and the hours part is left out for
            // spans under one hour. For example, 90 minutes gives 1 hour and 30 minutes.
            var h = (int)time.TotalHours == 0 ? string.Empty : string.Format(Lang.ADR_TIME_FORMAT, (int)time.TotalHours, Lang.GLOB_HOURS);
            var m = time.Minutes == 0 ? string.Format(Lang.ADR_TIME_FORMAT, 1, Lang.GLOB_MINUTES) : string.Format(Lang.ADR_TIME_FORMAT, time.Minutes, Lang.GLOB_MINUTES);
            // m is never empty, so a space is inserted exactly when an hours part exists.
            var d = h.Equals(string.Empty) || m.Equals(string.Empty) ? string.Empty : " ";

            return h + d + m;
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Both fields are replaced at the start of every Build call and read by every Insert
        /// method.
        /// </summary>
        private Document Document;
        private PdfWriter Writer;

        #endregion

        #region Properties

        /// <summary>
        /// When true, Build also delays setting the body margins and page events until after the
        /// title page.
        /// </summary>
        public bool IsTitlePageIncluded { get; set; } = true;

        public bool IsTocPageIncluded { get; set; } = true;

        /// <summary>
        /// When false, the section is neither written nor listed, because the contents page filters
        /// out its entry.
        /// </summary>
        public bool IsGeneralInfoIncluded { get; set; } = true;

		public bool IsZoneDescriptionVisible { get; set; } = true;

		public bool IsSnapshotDescriptionVisible { get; set; } = true;
		
		public bool IsNetworkTableVisible { get; set; } = true;

        #endregion
    }
}
