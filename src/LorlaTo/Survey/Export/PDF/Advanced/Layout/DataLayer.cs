/*
 * Turns a survey Report into an A4 PDF in memory with iTextSharp. The PDF has an optional title
 * page, an optional contents page and an optional general page, then for each zone a zone page
 * followed by each of its snapshots and each snapshot's heatmap pages. BuildReport runs Build
 * twice over the same TocBook. The first, measuring pass writes into the book the page number on
 * which the general, zone and snapshot sections start, and the second pass reads those numbers for
 * the contents entries and the table name columns. Each Insert method fills one page's content and
 * leaves page breaks to Build, which calls the progress callback after each section.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.draw;
using LorlaTo.Core.Exceptions;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Properties;
using LorlaTo.Core.Survey;

namespace LorlaTo.Survey.Export.PDF.Advanced.Layout
{
    /// <summary>
    /// Static entry point with no static fields, so each BuildReport call works only on the TocBook
    /// it creates.
    /// </summary>
    public static class DataLayer
    {
        /// <summary>
        /// Switches for which optional sections appear in the report; the constructor sets all of
        /// them to true.
        /// </summary>
        public class Options
        {
            private bool m_IsTitlePageIncluded;

            private bool m_IsTocPageIncluded;

            private bool m_IsGeneralInfoIncluded;

            /// <summary>
            /// Read only when a heatmap page is built, where it decides whether the network table
            /// is added at the bottom.
            /// </summary>
            private bool m_IsNetworkTableVisible;

            public bool IsTitlePageIncluded
            {
                get
                {
                    return m_IsTitlePageIncluded;
                }
                set
                {
                    m_IsTitlePageIncluded = value;
                }
            }

            public bool IsTocPageIncluded
            {
                get
                {
                    return m_IsTocPageIncluded;
                }
                set
                {
                    m_IsTocPageIncluded = value;
                }
            }

            public bool IsGeneralInfoIncluded
            {
                get
                {
                    return m_IsGeneralInfoIncluded;
                }
                set
                {
                    m_IsGeneralInfoIncluded = value;
                }
            }

            public bool IsNetworkTableVisible
            {
                get
                {
                    return m_IsNetworkTableVisible;
                }
                set
                {
                    m_IsNetworkTableVisible = value;
                }
            }

            public Options()
            {
                m_IsTitlePageIncluded = true;
                m_IsTocPageIncluded = true;
                m_IsGeneralInfoIncluded = true;
                m_IsNetworkTableVisible = true;
            }
        }

        /// <summary>
        /// Checks arguments, then builds the document twice and returns only the second pass's
        /// bytes. Any null argument raises ParameterException before any PDF work starts. The
        /// report callback receives false once per finished section in each pass, so a caller
        /// counting calls sees every section twice.
        /// </summary>
        public static byte[] BuildReport(Report data, Options options, Action<bool> report)
        {
            if (data == null)
            {
                throw new ParameterException("data", data);
            }

            if (options == null)
            {
                throw new ParameterException("options", options);
            }

            if (report == null)
            {
                throw new ParameterException("report", report);
            }

            // The book is shared by both passes: the first fills its Page values and the second
            // reads them. The numbers are right only if each section starts on the same page in
            // both passes. The contents page lists the same entries in both passes.
            TocBook book = new TocBook(data);

            // Building the first copy of report document to gather the page-by-page statistics.
            Build(data, options, book, report, true);

            // Building the second copy of report document including up-to-date page references for internal links.
            return Build(data, options, book, report);
        }

        /// <summary>
        /// Writes one full copy of the report into a MemoryStream and returns its bytes. With
        /// measuring set, it stores the writer's current page number in the book just before the
        /// general, zone and snapshot sections are written; heatmap pages get no entry. Every
        /// section is followed by NewPage, so each one begins on a fresh page.
        /// </summary>
        private static byte[] Build(Report data, Options options, TocBook book, Action<bool> report, bool measuring = false)
        {
            byte[] docData;
            MemoryStream stream = new MemoryStream();

            // A new Document and stream for each call, so nothing written in the measuring pass
            // carries over into the second.
            Document document = new Document(PageSize.A4);

            using (PdfWriter writer = PdfWriter.GetInstance(document, stream))
            {
                // Without a title page, the report margins and page events are set before Open so
                // they already apply to the first page. The page events get 1 here and 2 when a
                // title page comes first.
                if (!options.IsTitlePageIncluded)
                {
                    // Argument order is left, right, top, bottom: 72 points left and top, 36
                    // points right and bottom.
                    document.SetMargins(72, 36, 72, 36);

                    writer.PageEvent = new PageEvents(data, 1);
                }

                document.Open();

                // The title page keeps the Document's default margins. The new margins are set
                // before NewPage, so they take effect on the following page. The page events are
                // attached only after that NewPage, so the title page is not passed through them.
                if (options.IsTitlePageIncluded)
                {
                    InsertTitlePage(document, data);

                    document.SetMargins(72, 36, 72, 36);
                    document.NewPage();

                    writer.PageEvent = new PageEvents(data, 2);

                    report(false);
                }

                if (options.IsTocPageIncluded)
                {
                    InsertTocPage(writer, document, options, book);

                    document.NewPage();

                    report(false);
                }
                if (options.IsGeneralInfoIncluded)
                {
                    if (measuring)
                    {
                        // Read before the section's content is added, so the stored number is the
                        // page on which this section begins.
                        book.GetForGeneral().Page = writer.CurrentPageNumber;
                    }

                    InsertGeneralInfoPage(writer, document, data, book);

                    document.NewPage();

                    report(false);
                }

                // Zones, their snapshots and the snapshots' heatmaps are written in collection
                // order, each heatmap on its own page.
                foreach (Zone zone in data.Zones)
                {
                    if (measuring)
                    {
                        book.GetForZone(zone).Page = writer.CurrentPageNumber;
                    }

                    InsertZonePage(writer, document, zone, book);

                    document.NewPage();

                    report(false);

                    foreach (Snapshot snapshot in zone.Snapshots)
                    {
                        if (measuring)
                        {
                            book.GetForSnapshot(snapshot).Page = writer.CurrentPageNumber;
                        }

                        InsertSnapshotPage(document, snapshot);

                        document.NewPage();

                        report(false);

                        foreach (Heatmap visualization in snapshot.Heatmaps)
                        {
                            InsertVisualizationPage(writer, document, options, visualization);

                            document.NewPage();

                            report(false);
                        }
                    }
                }

                // Close finishes the PDF before the bytes are taken; MemoryStream.ToArray still
                // returns the content even if the stream was closed along with the document.
                document.Close();

                docData = stream.ToArray();
            }

            return docData;
        }

        /// <summary>
        /// Builds the centred title page while the default margins are still in force. The by, from
        /// and for parts are each skipped only when their name equals the empty string.
        /// </summary>
        private static void InsertTitlePage(Document document, Report data)
        {
            Paragraph paragraph = ParagraphBuilder.GetText(Doc.ADR_TL_HEADER_NORMAL, Fonts.TextLightFont);
            paragraph.Alignment = Element.ALIGN_CENTER;

            document.Add(paragraph);

            Image picture;

            System.Drawing.Image logo;
            if (data.Logo != null)
            {
                logo = data.Logo;
            }
            else
            {
                // Without a logo, a blank 300 by 300 bitmap takes the logo's place, so the layout
                // below stays in the same position.
                logo = new System.Drawing.Bitmap(300, 300);
            }

            picture = iTextSharp.text.Image.GetInstance(logo, ImageFormat.Png);

            {
                picture.Alignment = Element.ALIGN_CENTER;
                // 523 is the A4 width of 595 points less the two default 36-point side margins.
                // Smaller images keep their size. Larger ones shrink with their proportions kept,
                // so an 800 by 200 image becomes about 523 by 131.
                if ((523 < picture.Width) || (300 < picture.Height))
                {
                    picture.ScaleToFit(523, 300);
                }
            }

            document.Add(picture);

            paragraph = ParagraphBuilder.GetText(data.Name, Fonts.TitleCaptionFont);
            paragraph.Alignment = Element.ALIGN_CENTER;

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetEmpty();
            paragraph.Alignment = Element.ALIGN_CENTER;
            // The by and from parts are appended to this single paragraph, so with both names
            // present they run on after each other.
            paragraph.SpacingBefore = 36;

            if (data.SurveyorsName != string.Empty)
            {
                ParagraphBuilder.ExtendParagraph(paragraph, Doc.ADR_TL_BY, Fonts.TextLightFont);
                ParagraphBuilder.ExtendParagraph(paragraph, data.SurveyorsName, Fonts.TextFont);
            }

            if (data.CompanyName != string.Empty)
            {
                ParagraphBuilder.ExtendParagraph(paragraph, Doc.ADR_TL_FROM, Fonts.TextLightFont);
                ParagraphBuilder.ExtendParagraph(paragraph, data.CompanyName, Fonts.TextFont);
            }

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetEmpty();
            paragraph.Alignment = Element.ALIGN_CENTER;

            if (data.CustomerName != string.Empty)
            {
                ParagraphBuilder.ExtendParagraph(paragraph, Doc.ADR_TL_FOR, Fonts.TextLightFont);
                ParagraphBuilder.ExtendParagraph(paragraph, data.CustomerName, Fonts.TextFont);
            }

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetText(data.Date, Fonts.TextFont);
            paragraph.Alignment = Element.ALIGN_CENTER;
            // The large space before the date pushes it and the link line toward the bottom of the
            // page.
            paragraph.SpacingBefore = 240;

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetAnchor(string.Format(Doc.ADR_TL_COPYRIGHTS, data.ApplicationName), Refs.HomePage, Fonts.LinkFont);
            paragraph.Alignment = Element.ALIGN_CENTER;

            document.Add(paragraph);
        }

        /// <summary>
        /// Builds the contents page as a two-column table: a linked caption with a dotted leader,
        /// and the page number. In the measuring pass the page values are still those the book held
        /// before measuring. This matters only if the contents page spans a different number of
        /// pages in the second pass.
        /// </summary>
        private static void InsertTocPage(PdfWriter writer, Document document, Options options, TocBook book)
        {
            Paragraph paragraph = ParagraphBuilder.GetEmpty();

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetCaption(Doc.ADR_CTS_HEADER_NORMAL, CaptionStyle.Blue);

            document.Add(paragraph);

            List<Pair> pairs = new List<Pair>(book.Count);

            // Only a holder: each row assigns fresh paragraphs to it before they are stored in a
            // Pair.
            Paragraph[] paragraphs = new Paragraph[2];

            for (int i = 0; i < book.Count; i++)
            {
                // The general entry is recognised by its caption text, so it is dropped when that
                // section is off. Every other book entry is listed.
                if (options.IsGeneralInfoIncluded || (book[i].Caption != Doc.ADR_GEN_HEADER_NORMAL))
                {
                    // One action per row, pointing at the page recorded for the entry in the
                    // measuring pass.
                    PdfAction action = PdfAction.GotoLocalPage(book[i].Page, new PdfDestination(PdfDestination.XYZ), writer);

                    paragraphs[0] = ParagraphBuilder.GetText(book[i].Caption, Fonts.TextFont);
                    paragraphs[0].Alignment = Element.ALIGN_JUSTIFIED_ALL;
                    // Each indent level moves the caption 10 points to the right, so an entry with
                    // indent 2 starts 20 points in.
                    paragraphs[0].IndentationLeft = 10 * (int)book[i].Indent;
                    paragraphs[0].Add(new Chunk(new DottedLineSeparator()));
                    // Chunk 0 is the caption text and chunk 1 the dotted leader added just above,
                    // so clicking either follows the link. The page number cell gets the same
                    // action.
                    paragraphs[0].Chunks[0].SetAction(action);
                    paragraphs[0].Chunks[1].SetAction(action);

                    paragraphs[1] = ParagraphBuilder.GetText(book[i].Page.ToString(), Fonts.TextFont);
                    paragraphs[1].IndentationLeft = 10;
                    paragraphs[1].Chunks[0].SetAction(action);

                    pairs.Add(new Pair(paragraphs[0], paragraphs[1]));
                }
            }

            PdfPTable table = TableBuilder.GetDualColumnTable(15, 1, Colors.Transparent, pairs.ToArray());

            document.Add(table);
        }

        /// <summary>
        /// Writes the project's general facts and a table with one row per zone. The name column's
        /// second delegate reads the zone's page from the book. In the measuring pass this table is
        /// built before any zone page is recorded, so only the second pass has measured numbers
        /// there.
        /// </summary>
        private static void InsertGeneralInfoPage(PdfWriter writer, Document document, Report data, TocBook book)
        {
            Paragraph paragraph = ParagraphBuilder.GetEmpty();

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetCaption(Doc.ADR_GEN_HEADER_NORMAL, CaptionStyle.Blue);

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetProrertyDefinition(Doc.ADR_GEN_PROJECT, data.Name);

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetText(data.Description, Fonts.TextLightFont);
            paragraph.IndentationLeft = 36; ;
            paragraph.SpacingBefore = 9;
            paragraph.SpacingAfter = 72;

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetProrertyDefinition(Doc.ADR_GEN_SURVEYOR, data.SurveyorsName);

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetProrertyDefinition(Doc.ADR_GEN_COMPANY, data.CompanyName);

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetProrertyDefinition(Doc.ADR_GEN_CUSTOMER, data.CustomerName);

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetProrertyDefinition(Doc.ADR_GEN_LOCATION, data.Location);

            document.Add(paragraph);

            // Durations go through Format(TimeSpan), so they show hours and minutes only.
            paragraph = ParagraphBuilder.GetProrertyDefinition(Doc.ADR_GEN_TOTAL_DURATION, Format(data.TotalTime));

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetText(string.Format(Doc.ADR_GEN_START_TIME, Format(data.StartTime)), Fonts.TextFont);
            paragraph.SpacingBefore = 36;

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetText(string.Format(Doc.ADR_GEN_END_TIME, Format(data.EndTime)), Fonts.TextFont);
            paragraph.SpacingAfter = 36;

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetText(string.Format(Doc.ADR_GEN_SUMMARY, data.ZoneCount, data.SnapshotCount, data.PointCount), Fonts.TextFont);
            paragraph.SpacingAfter = 36;

            document.Add(paragraph);

            // Each column pairs a Doc caption with a number and a delegate that turns a zone into
            // cell text. Only the name column also has a second delegate, the page lookup.
            Column<Zone>[] columns = new Column<Zone>[7];

            columns[0] = new Column<Zone>(Doc.ADR_GEN_COL_INDEX, 3, delegate(Zone o) { return o.Mark.ToString(); }, null);
            columns[1] = new Column<Zone>(Doc.ADR_GEN_COL_NAME, 12, delegate(Zone o) { return o.Name; }, delegate(Zone o) { return book.GetForZone(o).Page; });
            columns[2] = new Column<Zone>(Doc.ADR_GEN_COL_START_TIME, 17, delegate(Zone o) { return Format(o.StartTime); }, null);
            columns[3] = new Column<Zone>(Doc.ADR_GEN_COL_END_TIME, 17, delegate(Zone o) { return Format(o.EndTime); }, null);
            columns[4] = new Column<Zone>(Doc.ADR_GEN_COL_DURATION, 7, delegate(Zone o) { return Format(o.TotalTime); }, null);
            columns[5] = new Column<Zone>(Doc.ADR_GEN_COL_SNAPSHOT_COUNT, 9, delegate(Zone o) { return o.SnapshotCount.ToString(); }, null);
            columns[6] = new Column<Zone>(Doc.ADR_GEN_COL_SCAN_POINT_COUNT, 7, delegate(Zone o) { return o.PointCount.ToString(); }, null);

            PdfPTable table = TableBuilder.GetDataTable(data.Zones, columns, writer);

            document.Add(table);
        }

        /// <summary>
        /// Writes one zone's description and figures, then a table of its snapshots. In that table,
        /// the name column reads each snapshot's page from the book. As on the general page, this
        /// table is built in the measuring pass before those pages are recorded.
        /// </summary>
        private static void InsertZonePage(PdfWriter writer, Document document, Zone zone, TocBook book)
        {
            Paragraph paragraph = ParagraphBuilder.GetEmpty();

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetCaption(string.Format(Doc.ADR_ZN_HEADER_NORMAL, zone.Mark, zone.Name), CaptionStyle.Blue);

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetText(zone.Description, Fonts.TextLightFont);
            paragraph.IndentationLeft = 36;
            paragraph.SpacingBefore = 9;
            paragraph.SpacingAfter = 18;

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetProrertyDefinition(Doc.ADR_ZN_MAP_SIZE, string.Format(Doc.ADR_ZN_MAP_SIZE_FORMAT, zone.MapSize.Width, zone.MapSize.Height, zone.SizeUnits));
            paragraph.SpacingBefore = 90;

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetProrertyDefinition(Doc.ADR_ZN_TOTAL_DURATION, Format(zone.TotalTime));

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetText(string.Format(Doc.ADR_ZN_START_TIME, Format(zone.StartTime)), Fonts.TextFont);
            paragraph.SpacingBefore = 36;

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetText(string.Format(Doc.ADR_ZN_END_TIME, Format(zone.EndTime)), Fonts.TextFont);
            paragraph.SpacingAfter = 36;

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetText(string.Format(Doc.ADR_ZN_SUMMARY, zone.SnapshotCount, zone.PointCount), Fonts.TextFont);
            paragraph.SpacingAfter = 36;

            document.Add(paragraph);

            Column<Snapshot>[] columns = new Column<Snapshot>[6];

            columns[0] = new Column<Snapshot>(Doc.ADR_ZN_COL_INDEX, 3, delegate(Snapshot o) { return o.Mark.ToString(); }, null);
            columns[1] = new Column<Snapshot>(Doc.ADR_ZN_COL_NAME, 15, delegate(Snapshot o) { return o.Name; }, delegate(Snapshot o) { return book.GetForSnapshot(o).Page; });
            columns[2] = new Column<Snapshot>(Doc.ADR_ZN_COL_START_TIME, 18, delegate(Snapshot o) { return Format(o.StartTime); }, null);
            columns[3] = new Column<Snapshot>(Doc.ADR_ZN_COL_END_TIME, 18, delegate(Snapshot o) { return Format(o.EndTime); }, null);
            columns[4] = new Column<Snapshot>(Doc.ADR_ZN_COL_DURATION, 8, delegate(Snapshot o) { return Format(o.TotalTime); }, null);
            columns[5] = new Column<Snapshot>(Doc.ADR_ZN_COL_SCAN_POINT_COUNT, 8, delegate(Snapshot o) { return o.PointCount.ToString(); }, null);

            PdfPTable table = TableBuilder.GetDataTable(zone.Snapshots, columns, writer);

            document.Add(table);
        }

        /// <summary>
        /// Snapshot pages hold text only. The caption combines the parent zone's mark with the
        /// snapshot's mark and uses the black style, where zone pages use blue.
        /// </summary>
        private static void InsertSnapshotPage(Document document, Snapshot snapshot)
        {
            Paragraph paragraph = ParagraphBuilder.GetEmpty();

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetCaption(string.Format(Doc.ADR_SN_HEADER_NORMAL, snapshot.ParentZone.Mark, snapshot.Mark, snapshot.Name), CaptionStyle.Black);

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetText(snapshot.Description, Fonts.TextLightFont);
            paragraph.IndentationLeft = 36;
            paragraph.SpacingBefore = 9;
            paragraph.SpacingAfter = 18;

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetProrertyDefinition(Doc.ADR_SN_TOTAL_DURATION, Format(snapshot.TotalTime));
            paragraph.SpacingBefore = 90;

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetText(string.Format(Doc.ADR_SN_START_TIME, Format(snapshot.StartTime)), Fonts.TextFont);
            paragraph.SpacingBefore = 36;

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetText(string.Format(Doc.ADR_SN_END_TIME, Format(snapshot.EndTime)), Fonts.TextFont);

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetText(string.Format(Doc.ADR_SN_SUMMARY, snapshot.PointCount), Fonts.TextFont);

            document.Add(paragraph);
        }

        /// <summary>
        /// Builds one heatmap page in this order: the zone and snapshot names beside a shaded
        /// parameter table, the map image, the legend, a descriptive text, an optional note on
        /// per-network images, and an optional network table.
        /// </summary>
        private static void InsertVisualizationPage(PdfWriter writer, Document document, Options options, Heatmap heatmap)
        {
            Paragraph paragraph = ParagraphBuilder.GetEmpty();

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetCaption(string.Format(Doc.ADR_VSL_HEADER_NORMAL,
                heatmap.ParentSnapshot.ParentZone.Mark, heatmap.ParentSnapshot.Mark, heatmap.Mark, heatmap.Name), CaptionStyle.Brown);

            document.Add(paragraph);

            paragraph = ParagraphBuilder.GetText(string.Format(Doc.ADR_VSL_SUBHEADER, heatmap.ParentSnapshot.ParentZone.Name, heatmap.ParentSnapshot.Name), Fonts.TextFont);
            paragraph.Leading = 16;

            Paragraph[] pars = new Paragraph[2];

            // One row for the parameters caption plus one per property, so three properties give
            // four rows.
            Pair[] pairs = new Pair[1 + heatmap.Properties.Count];

            pars[0] = ParagraphBuilder.GetText(Doc.ADR_VSL_PARAMETERS, Fonts.VisualParamsCaptionFont);
            pars[0].IndentationLeft = 6;
            pars[0].SpacingAfter = 8;
            // The caption row's right cell is left empty.
            pars[1] = ParagraphBuilder.GetEmpty();

            pairs[0] = new Pair(pars[0], pars[1]);

            // The pars array gets new paragraphs on every iteration, so each Pair keeps the
            // objects of its own row.
            for (int i = 0; i < heatmap.Properties.Count; i++)
            {
                pars[0] = ParagraphBuilder.GetText(heatmap.Properties[i].Name, Fonts.VisualParamsTextFont);
                pars[0].Leading = 10;
                pars[0].IndentationLeft = 6;
                pars[0].SpacingAfter = 3;
                pars[1] = ParagraphBuilder.GetText(heatmap.Properties[i].Value, Fonts.VisualParamsTextFont);
                pars[1].Alignment = Element.ALIGN_RIGHT;
                pars[1].Leading = 10;
                pars[1].IndentationRight = 6;
                pars[1].SpacingAfter = 3;

                pairs[i + 1] = new Pair(pars[0], pars[1]);
            }

            PdfPTable tabz = TableBuilder.GetDualColumnTable(7, 3, Colors.LightGray, pairs);
            Pair pair = new Pair(paragraph, tabz);

            // The subheader and the parameter table sit side by side as the two cells of an outer
            // transparent table.
            PdfPTable tab = TableBuilder.GetDualColumnTable(1, 1, Colors.Transparent, pair);

            document.Add(tab);

            Image picture = iTextSharp.text.Image.GetInstance(heatmap.Map, ImageFormat.Png);
            {
                picture.Alignment = Element.ALIGN_CENTER;
                // Same rule as the title logo but with a 500 by 350 box: a 1000 by 500 map becomes
                // 500 by 250, while a 400 by 300 map is left as is.
                if ((500 < picture.Width) || (350 < picture.Height))
                {
                    picture.ScaleToFit(500, 350);
                }
            }

            document.Add(picture);

            paragraph = ParagraphBuilder.GetText(Doc.ADR_VSL_LEGEND, Fonts.TextFont);
            paragraph.SpacingAfter = 3;

            picture = iTextSharp.text.Image.GetInstance(heatmap.Legend, ImageFormat.Png);
            {
                picture.Alignment = Element.ALIGN_CENTER;
                // Unlike the map, the legend is always fitted to 380 by 25, so a smaller legend
                // image is enlarged.
                picture.ScaleToFit(380, 25);
            }

            Pair pair2 = new Pair(paragraph, picture);

            // The legend caption and image form one row of a transparent table placed 18 points
            // below the map.
            PdfPTable descTab = TableBuilder.GetDualColumnTable(2, 8, Colors.Transparent, pair2);
            descTab.SpacingBefore = 18;

            document.Add(descTab);

            Snapshot heatmapsParentSnapshot = heatmap.ParentSnapshot;
            Zone heatmapsParentZone = heatmapsParentSnapshot.ParentZone;

            paragraph = ParagraphBuilder.GetText(string.Format(Doc.ADR_VSL_IMAGE_DESCRIPTION,
                heatmapsParentZone.Mark, heatmapsParentSnapshot.Mark, heatmap.Mark, heatmapsParentZone.Name, heatmapsParentSnapshot.Name, heatmap.Name), Fonts.TextFont);
            paragraph.Alignment = Element.ALIGN_JUSTIFIED;
            paragraph.IndentationLeft = 2;

            document.Add(paragraph);

            if (heatmap.HasPerNetworkImages == true)
            {
                paragraph = ParagraphBuilder.GetText(Doc.ADR_VSL_EXTERNAL_IMAGES, Fonts.TextFont);
                paragraph.Alignment = Element.ALIGN_JUSTIFIED;
                paragraph.IndentationLeft = 2;
                paragraph.SpacingBefore = 8;
                paragraph.SpacingAfter = 4;

                // The folder text is built from the zone and snapshot names exactly as they stand.
                ParagraphBuilder.ExtendParagraph(paragraph, $" /images/{heatmapsParentZone.Name} - {heatmapsParentSnapshot.Name}", Fonts.PathFont);

                document.Add(paragraph);
            }

            if (options.IsNetworkTableVisible == true)
            {
                Column<Network> thirdColumn;
                // The seventh column depends on the heatmap type. For example, HttpsDownload and
                // LowHttpsDownload both show the maximum download speed. Any type not listed falls
                // back to the maximum signal level, the same as Signal.
                switch (heatmap.Type)
                {
                    case VisualizationType.Signal:
                        {
                            thirdColumn = new Column<Network>(Doc.ADR_VSL_COL_MAX_RSSI, 11, delegate (Network o) { return o.MaxSignalLevel; }, null);
                            break;
                        }

                    case VisualizationType.SignalToInterferenceRatio:
                    case VisualizationType.OverlappingChannels:
                        {
                            thirdColumn = new Column<Network>(Doc.ADR_VSL_COL_MAX_SIR, 11, delegate (Network o) { return o.MaxSignalToInterferenceRatio; }, null);
                            break;
                        }

                    case VisualizationType.HttpsDownload:
                    case VisualizationType.LowHttpsDownload:
                        {
                            thirdColumn = new Column<Network>(Doc.ADR_VSL_COL_MAX_DOWNLOAD_SPEED, 11, delegate (Network o) { return o.MaxDownloadSpeed; }, null);
                            break;
                        }

                    case VisualizationType.HttpsUpload:
                    case VisualizationType.LowHttpsUpload:
                        {
                            thirdColumn = new Column<Network>(Doc.ADR_VSL_COL_MAX_UPLOAD_SPEED, 11, delegate (Network o) { return o.MaxUploadSpeed; }, null);
                            break;
                        }

                    case VisualizationType.WirelessTransmitRate:
                        {
                            thirdColumn = new Column<Network>(Doc.ADR_VSL_COL_MAX_WIRELESS_TRANSMIT_RATE, 11, delegate (Network o) { return o.MaxWirelessTransmitRate; }, null);
                            break;
                        }

                    default:
                        {
                            thirdColumn = new Column<Network>(Doc.ADR_VSL_COL_MAX_RSSI, 11, delegate (Network o) { return o.MaxSignalLevel; }, null);
                            break;
                        }
                }

                // Column order is fixed, with the type-dependent column placed just before the
                // vendor. No column here has a second delegate.
                Column<Network>[] columns = new Column<Network>[] {
                    new Column<Network>(Doc.ADR_VSL_COL_INDEX, 3, delegate (Network o) { return o.Mark.ToString(); }, null),
                    new Column<Network>(Doc.ADR_VSL_COL_NAME, 16, delegate (Network o) { return o.Name; }, null),
                    new Column<Network>(Doc.ADR_VSL_COL_BSSID, 14, delegate (Network o) { return o.Bssid; }, null),
                    new Column<Network>(Doc.ADR_VSL_COL_CHANNEL, 4, delegate (Network o) { return o.Channel; }, null),
                    new Column<Network>(Doc.ADR_VSL_COL_PHY_MODE, 6, delegate (Network o) { return o.PhysicalLayerMode; }, null),
                    new Column<Network>(Doc.ADR_VSL_COL_SECURITY_MODE, 13, delegate (Network o) { return o.SecurityMode; }, null),
                    thirdColumn,
                    new Column<Network>(Doc.ADR_VSL_COL_VENDOR, 13, delegate (Network o) { return o.Vendor; }, null)
                };

                PdfPTable table = TableBuilder.GetDataTable(heatmap.Networks, columns, writer);

                document.Add(table);
            }
        }

        /// <summary>
        /// Uses the current culture's month names. dd gives a two-digit day and H the hour on a
        /// 24-hour clock without a leading zero.
        /// </summary>
        private static string Format(DateTime date)
        {
            return date.ToString(@"dd MMMM yyyy, H:mm:ss");
        }

        /// <summary>
        /// Builds a duration text of hours and minutes only; seconds are dropped. The hour part is
        /// left out when the whole total hours are 0, and a zero minute part is shown as 1 minute. For example, 2 h
        /// 0 min gives "2 hours 1 minute" style text, and 0 h 45 min gives only the minutes part.
        /// </summary>
        private static string Format(TimeSpan time)
        {
            // TotalHours includes whole days and the cast drops the fraction, so a span of 1 day 3
            // hours 20 minutes gives 27 hours and 20 minutes.
            string hourLbl = ((int)time.TotalHours != 0) ? String.Format(Doc.ADR_TIME_FORMAT, (int)time.TotalHours, Doc.GLOB_HOURS) : String.Empty;
            string minuteLbl = (time.Minutes != 0) ? String.Format(Doc.ADR_TIME_FORMAT, time.Minutes, Doc.GLOB_MINUTES) : String.Format(Doc.ADR_TIME_FORMAT, 1, Doc.GLOB_MINUTES);
            // minuteLbl is never empty, so the space is added whenever there is an hour part.
            string space = ((hourLbl != String.Empty) && (minuteLbl != String.Empty)) ? " " : String.Empty;

            return hourLbl + space + minuteLbl;
        }
    }
}
