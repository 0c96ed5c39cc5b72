/*
 * Builds PDF reports with iTextSharp from a project tree of zones, snapshots and heatmaps, or from
 * a single heatmap, and returns them as byte arrays. The advanced report walks the tree once and
 * adds one section per level. A single PageEvents object is shared by all sections: a title
 * element is pushed before each section and popped after it, and a dictionary records the
 * reference string and final page number of each project, zone and snapshot section. When a table
 * of contents is requested, it is laid out twice. The first time, in a scratch document, only to
 * count its pages; the second time at the end of the main document, after which the pages are
 * reordered so the contents follow the title page. Every section builder sets A4 size and margins
 * before it opens the document or starts a page, and the report type chooses colours, icons,
 * labels and table columns.
 */
using BaseFramework.Core.Exceptions;
using iTextSharp.text;
using iTextSharp.text.pdf;
using LorlaTo.Core.CalculationEngine.AccessPoints;
using LorlaTo.Resources.Strings;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using static System.Convert;
using static LorlaTo.Core.Data.Reports.ParagraphBuilder;
using static LorlaTo.Core.Data.Reports.TableBuilder;
using Image = iTextSharp.text.Image;

namespace LorlaTo.Core.Data.Reports
{
    /// <summary>
    /// Stateless set of report builders. All shared layout state lives in the Document, PdfWriter
    /// and PageEvents objects that are passed from method to method.
    /// </summary>
    public static class ReportCreator
    {
        /// <summary>
        /// The three arguments are checked for null before any PDF work starts. Progress goes to
        /// the reporter synchronously. Cancellation is checked only where mark advances: after each
        /// render operation, after each heatmap and after the document is closed. A cancel
        /// requested during section layout therefore takes effect at the next of those points.
        /// </summary>
        public static byte[] CreateAdvancedPortableDocumentFormatReport(Project project, AdvancedReportOptions options, ReportProgressReporter reporter, CancellationToken token)
        {
            if (project == null)
            {
                throw new ParameterException("project", project);
            }

            if (options == null)
            {
                throw new ParameterException("options", options);
            }

            if (reporter == null)
            {
                throw new ParameterException("reporter", reporter);
            }

            // OperationCanceledException is rethrown unchanged so callers can tell cancellation
            // apart. Any other exception is wrapped in a RuntimeException, including those the
            // section builders have already wrapped.
            try
            {
                // pages is the page count of the table of contents. It stays 0 when no contents
                // are wanted, so every offset below falls back to the writer's own page numbers.
                int pages = 0;

                // mark counts finished progress steps and is reported together with count on every
                // reporter call.
                int mark = 0;
                // One step per render operation and per heatmap, plus one for finishing the file.
                // Example: 3 render operations and 2 heatmaps give count 6; mark is 5 after the
                // loops and 6 at the last report.
                int count = 1 + project.HeatmapCount + project.RenderOperationCount;
                // Initial report with mark 0 and no parts, before any layout work.
                reporter(new ReportProgress(mark, count, null, null, null));

                // Maps GetReference strings of the project, zones and snapshots to their page
                // numbers in the final, reordered file. Add throws on a repeated key, for example
                // two zones with the same Mark, and that failure surfaces as a RuntimeException.
                var pageNumbers = new Dictionary<string, int>();

                // First pass: the contents are laid out alone in a scratch document only to learn
                // how many pages they take. pageNumbers is still empty here, so every row shows
                // page 0; only the page count is kept.
                if (options.IsTocPageIncluded)
                {
                    // The scratch document uses the same page events setup as the main one, so
                    // headers and footers take the same space in both passes.
                    Document documentToc = new Document();

                    MemoryStream outputStreamToc = new MemoryStream();
                    PdfWriter writerToc = PdfWriter.GetInstance(documentToc, outputStreamToc);

                    PageEvents eventsToc = new PageEvents(GetColorFor(options.Type), 1) { IsAppReferenceVisible = options.IsAppReferenceVisible };
                    writerToc.PageEvent = eventsToc;

                    // ConstructContentsPages opens the scratch document itself because it is not
                    // open yet.
                    ConstructContentsPages(project, options, pageNumbers, documentToc);

                    // The document is closed before the writer so the PDF is complete in
                    // outputStreamToc before its bytes are read.
                    documentToc.Close();
                    writerToc.Close();
                    var resultToc = outputStreamToc.ToArray();

                    // The page count is only known once the scratch PDF is finished, so it is read
                    // back from the bytes.
                    iTextSharp.text.pdf.PdfReader readerToc = new iTextSharp.text.pdf.PdfReader(resultToc);
                    pages = readerToc.NumberOfPages;
                    readerToc.Close();
                }

                // Main document: optional title page, then all sections, then, when requested, the
                // contents pages at the very end.
                Document document = new Document();

                MemoryStream outputStream = new MemoryStream();
                PdfWriter writer = PdfWriter.GetInstance(document, outputStream);

                // The same colour and app reference flag as the scratch pass; this PageEvents
                // instance carries the title stack and page counter for the whole report.
                PageEvents events = new PageEvents(GetColorFor(options.Type), 1) { IsAppReferenceVisible = options.IsAppReferenceVisible };
                writer.PageEvent = events;

                // When present, the title page is always the writer's page 1, because it is the
                // first thing added.
                if (options.IsTitlePageIncluded)
                {
                    // Page event output is switched off while the title page is built and switched
                    // back on before any section is added.
                    events.IsVisible = false;
                    ConstructTitlePage(project, options, document, writer);
                    events.IsVisible = true;
                }

                // The project title element is pushed even when the general info pages are
                // skipped, and it is popped only after all zones.
                string reference = GetReference(project);
                events.PushTitleElement(project.Name, reference);
                // Sets where the page counter starts for the sections: the contents pages, plus 1,
                // plus 1 more with a title page (Convert.ToInt32 of a bool gives 0 or 1). Example:
                // a title page and 2 contents pages give 4, which is where the first section lands
                // after reordering.
                events.SetPageNumber(pages + 1 + Convert.ToInt32(options.IsTitlePageIncluded));
                if (options.IsGeneralInfoIncluded)
                {
                    // Project pages are opened with NewPage, so they start after the title page
                    // or, without one, open the document on page 1.
                    ConstructProjectPages(project, options, document, writer);
                    // The value stored is the writer's current page after the section is added,
                    // shifted by the contents pages that will later move in front of it. Example:
                    // with a title page and 2 contents pages, a section on writer page 2 is stored
                    // as 4, its final position.
                    pageNumbers.Add(reference, writer.CurrentPageNumber + pages);
                }

                // Zones are walked in collection order, and that order is also the order of the
                // zone rows in the contents and in the project's zone table.
                foreach (Zone zone in project.Zones)
                {
                    reference = GetReference(zone);

                    // Each progress part carries a name, the item's Mark and the number of
                    // siblings at that level. part2 and part3 stay null in reports until the inner
                    // loops fill them.
                    var part = new ReportProgress.Part(zone.Name, zone.Mark, project.ZoneCount);
                    reporter(new ReportProgress(mark, count, part, null, null));
                    events.PushTitleElement(zone.Name, reference);
                    ConstructZonePages(zone, options, document, writer);
                    // Stored the same way as the project entry: writer page after the zone pages,
                    // plus the contents page count.
                    pageNumbers.Add(reference, writer.CurrentPageNumber + pages);

                    // Snapshots of a zone follow that zone's pages directly; each one gets a title
                    // element, pages and a pageNumbers entry.
                    foreach (Snapshot snapshot in zone.Snapshots)
                    {
                        reference = GetReference(snapshot);

                        var part2 = new ReportProgress.Part(snapshot.Name, snapshot.Mark, zone.SnapshotCount);
                        reporter(new ReportProgress(mark, count, part, part2, null));
                        events.PushTitleElement(snapshot.Name, reference);
                        ConstructSnapshotPages(snapshot, options, document, writer);
                        pageNumbers.Add(reference, writer.CurrentPageNumber + pages);

                        // Render operations add no pages. Each one is invoked here once, then mark
                        // advances by one step and cancellation is checked.
                        foreach (RenderOperation renderOperation in snapshot.RenderOperations)
                        {
                            reporter(new ReportProgress(mark, count, part, part2, null));
                            renderOperation.InvokeOperation<byte[]>();

                            mark++;
                            token.ThrowIfCancellationRequested();
                        }

                        // Heatmaps get their own pages but no pageNumbers entry, so they have no
                        // row in the contents. Their title element is popped right after their
                        // pages.
                        foreach (Heatmap heatmap in snapshot.Heatmaps)
                        {
                            reference = GetReference(heatmap);

                            var part3 = new ReportProgress.Part(heatmap.Name, heatmap.Mark, snapshot.HeatmapCount);
                            reporter(new ReportProgress(mark, count, part, part2, part3));
                            events.PushTitleElement(heatmap.Name, reference);
                            ConstructHeatmapPages(heatmap, options, document, writer);
                            // Popped as soon as the heatmap pages are done, so the next heatmap's
                            // title replaces it rather than nesting under it.
                            events.PopTitleElement();

                            mark++;
                            token.ThrowIfCancellationRequested();
                        }

                        // Matches the snapshot push, so the title stack is back to zone level
                        // before the next snapshot.
                        events.PopTitleElement();
                    }

                    // Matches the zone push, leaving only the project element before the next
                    // zone.
                    events.PopTitleElement();
                }

                // Matches the project push, leaving the title stack empty before the contents
                // title is pushed.
                events.PopTitleElement();

                if (options.IsTocPageIncluded)
                {
                    string tocpage;
                    // The contents title depends on the report type; any other type gives an empty
                    // title.
                    switch (options.Type)
                    {
                        case ReportType.Survey: tocpage = Doc.Pdf_SurveyReportHeader; break;
                        case ReportType.Predictive: tocpage = Doc.Pdf_PlanningReportHeader; break;
                        default: tocpage = string.Empty; break;
                    }
                    string tocpages = tocpage;

                    // Null reference because the contents pages are not a link target.
                    events.PushTitleElement(tocpages, null);
                    // In the final file the contents sit right after the title page, so their page
                    // counter starts at 1, or at 2 with a title page.
                    events.SetPageNumber(1 + Convert.ToInt32(options.IsTitlePageIncluded));

                    // Second pass: the contents are appended to the end of the main document, now
                    // with the recorded page numbers, and their links point at the same reference
                    // strings that the section captions receive.
                    ConstructContentsPages(project, options, pageNumbers, document);
                }

                // Closing finishes the PDF inside outputStream; its bytes are read only after this
                // and after the writer is closed.
                document.Close();
                writer.Close();

                // Reported before the final step, so mark here is still one below count.
                reporter(new ReportProgress(mark, count, null, null, null));

                // The finishing step counts as the last progress unit and is followed by the last
                // cancellation check.
                mark++;
                token.ThrowIfCancellationRequested();

                // Without contents this array is the result as is; with contents it is read back
                // and reordered.
                var result = outputStream.ToArray();
                if (options.IsTocPageIncluded)
                {
                    // readerBasic is the total page count of the main document, contents included.
                    var readerOperation = new iTextSharp.text.pdf.PdfReader(result);
                    var readerBasic = readerOperation.NumberOfPages;
                    // Moves the contents, which are the last pages pages of the main document, to
                    // sit after the title page. Example: 10 pages, 2 of them contents, with a
                    // title page give "1, 9-10, 2-8"; without a title page they give "9-10, 1-8".
                    readerOperation.SelectPages(options.IsTitlePageIncluded ? string.Format("1, {0}-{1}, 2-{2}", readerBasic - pages + 1, readerBasic, readerBasic - pages) : string.Format("{0}-{1}, 1-{2}", readerBasic - pages + 1, readerBasic, readerBasic - pages));
                    // A fresh stream receives the reordered copy; the original stream is no longer
                    // used.
                    outputStream = new MemoryStream();
                    var stamperOperation = new PdfStamper(readerOperation, outputStream);
                    // Closing the stamper writes the selected pages into the new stream, which
                    // must happen before ToArray.
                    stamperOperation.Close();
                    result = outputStream.ToArray();
                }

                // Final report, where mark equals count.
                reporter(new ReportProgress(mark, count, null, null, null));

                return result;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { throw new RuntimeException(ex); }
        }

        /// <summary>
        /// Renders one heatmap as a standalone report with no title page, contents, progress
        /// reporting or section numbering; cancellation is checked once, after the file is
        /// complete.
        /// </summary>
        public static byte[] CreateQuickPortableDocumentFormatReport(SingleHeatmap heatmap, QuickReportOptions options, CancellationToken token)
        {
            if (heatmap == null)
            {
                throw new ParameterException("heatmap", heatmap);
            }

            if (options == null)
            {
                throw new ParameterException("options", options);
            }

            try
            {
                Document document = new Document();

                MemoryStream outputStream = new MemoryStream();
                PdfWriter writer = PdfWriter.GetInstance(document, outputStream);

                PageEvents events = new PageEvents(GetColorFor(options.Type), 1) { IsAppReferenceVisible = options.IsAppReferenceVisible };
                writer.PageEvent = events;

                // Four title elements give the page events the full path project, zone, snapshot,
                // heatmap. Their references are null because this report has no contents or links.
                events.PushTitleElement(heatmap.ProjectName, null);
                events.PushTitleElement(heatmap.ZoneName, null);
                events.PushTitleElement(heatmap.SnapshotName, null);
                events.PushTitleElement(heatmap.Name, null);

                // ConstructHeatmapPages opens the document itself because nothing has opened it
                // yet.
                ConstructHeatmapPages(heatmap, options, document, writer);

                document.Close();
                writer.Close();

                // The token is checked only after the whole document is written, so a cancel still
                // costs the full rendering work.
                token.ThrowIfCancellationRequested();

                return outputStream.ToArray();
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { throw new RuntimeException(ex); }
        }

        /// <summary>
        /// Lays out the cover page: a header between two horizontal rules, the logo, the project
        /// name, the company and the author/date line, plus, when the app reference is visible, a
        /// footer block drawn at a fixed spot near the bottom.
        /// </summary>
        private static void ConstructTitlePage(Project project, BaseReportOptions options, Document document, PdfWriter writer)
        {
            // Size and margins are set before Open or NewPage because iText applies them to the
            // page that starts next. The margins are left 87, right 58, top 60, bottom 60.
            document.SetPageSize(PageSize.A4);
            document.SetMargins(87, 58, 60, 60);

            // The title page may be the first page, so the document is opened here when no earlier
            // step opened it.
            if (document.IsOpen())
            {
                document.NewPage();
            }
            else
            {
                document.Open();
            }

            try
            {
                // The rules are drawn on the direct content at absolute coordinates, outside the
                // flow of paragraphs.
                PdfContentByte cb = writer.DirectContent;
                Rectangle page = document.PageSize;

                string header = GetHeaderForTitlePage(options.Type);
                Font font1 = Fonts.ExtraBold14BlackFont;

                // Width and height of the header text in points, used to place the rules beside it
                // and to set the line leading.
                MeasureString(font1, header, out float textWidth, out float textHeight);

                Paragraph paragraph = GetText(header, font1);
                // Leading equals the text height, so the header line is exactly as tall as its
                // glyphs.
                paragraph.Leading = textHeight;
                cb.SetLineWidth(2f);
                cb.SetColorStroke(Colors.Black);
                // Draws a 2-point rule from the left page edge to 10 points before the header
                // text, level with the middle of the text: its y is the top margin plus half the
                // text height, measured down from the page top.
                cb.MoveTo(0, page.GetTop(document.TopMargin + textHeight / 2f));
                cb.LineTo(document.LeftMargin - 10, page.GetTop(document.TopMargin + textHeight / 2f));
                cb.Stroke();
                // The right rule starts 10 points after the header text ends and runs to the right
                // page edge, so each side of the header has a 10-point gap.
                cb.MoveTo(document.LeftMargin + textWidth + 10, page.GetTop(document.TopMargin + textHeight / 2f));
                cb.LineTo(page.Width, page.GetTop(document.TopMargin + textHeight / 2f));
                cb.Stroke();

                // A missing logo becomes a transparent icon. Any image wider or taller than 128 is
                // shrunk to fit a 128 by 128 box; smaller images keep their size.
                Image image = project.Logo != null ? Image.GetInstance(project.Logo) : Icons.TransparentIcon; image.Alignment = Element.ALIGN_LEFT; if (128 < image.Width || 128 < image.Height) image.ScaleToFit(128, 128);
                // Header spacing plus logo height is always 200, so the project name starts at the
                // same height for any logo. Example: a logo 100 high gets 100 of spacing. The
                // height is at most 128 here, so the spacing is never below 72.
                paragraph.SpacingAfter = 200f - image.PlainHeight;
                document.Add(paragraph);
                document.Add(image);

                // The name is printed in upper case.
                string name = project.Name.ToUpper();
                paragraph = GetText(name, Fonts.Black40BlackFont);
                paragraph.SpacingBefore = 36f;
                paragraph.Leading = 50f;
                // Extra space follows the name only when upper-casing changed the text. For
                // example, "Office" gets 12 points, while "HQ" gets none.
                if (project.Name != name) paragraph.SpacingAfter = 12f;
                document.Add(paragraph);

                // Empty fields are detected by comparison with string.Empty, and an empty company
                // name adds no line.
                if (project.ExecutorCompanyName != string.Empty)
                {
                    paragraph = GetText(project.ExecutorCompanyName, Fonts.Bold16BlackFont);
                    paragraph.SpacingBefore = 12f;
                    paragraph.Leading = 24f;
                    document.Add(paragraph);
                }

                string subheader;
                // Four cases. Executor and date give App_By filled with "executor, date"; executor
                // alone gives App_By with the name; date alone gives the date; neither skips the
                // line.
                if (project.ExecutorName != string.Empty && project.Date != string.Empty) { subheader = string.Format(Doc.App_By, string.Format("{0}, {1}", project.ExecutorName, project.Date)); }
                else if (project.ExecutorName != string.Empty) { subheader = string.Format(Doc.App_By, project.ExecutorName); }
                else if (project.Date != string.Empty) { subheader = project.Date.ToString(); }
                else { subheader = null; }

                if (subheader != null)
                {
                    paragraph = GetText(subheader, Fonts.Regular16DarkGrayFont);
                    paragraph.SpacingBefore = 24f;
                    paragraph.Leading = 24f;
                    document.Add(paragraph);
                }

                // The footer block is drawn only when the app reference is visible.
                if (options.IsAppReferenceVisible)
                {
                    PdfContentByte cb2 = writer.DirectContent;
                    Rectangle page2 = document.PageSize;

                    ColumnText ct = new ColumnText(cb2);
                    // Fixed box from 87 at the left to 28 from the right edge, and from the page
                    // bottom up to 147. It is written to absolute positions through ColumnText, so
                    // it does not depend on how much content came before it.
                    ct.SetSimpleColumn(page2.GetLeft(87), page2.GetBottom(0), page2.GetRight(28), page2.GetBottom(147));

                    // A single row: the QR image on the left, the descriptive text on the right.
                    var infos = new Pair[1];

                    // The -5 y offset lowers the image against the text baseline, and the last
                    // argument lets the line's leading grow to fit the image.
                    Chunk chunk = new Chunk(Icons.QRCodeImage, 0, -5f, true);
                    Paragraph imageP = new Paragraph();
                    imageP.Add(chunk);
                    imageP.Alignment = Element.ALIGN_LEFT;

                    Paragraph nameP = GetSequence
                        (
                            (GetFooterForTitlePage(options.Type, project.AppName), Fonts.Regular14DarkGrayFont)
                        );

                    // Two line breaks separate the description from the footer text, and one
                    // separates the footer text from the bold link line.
                    nameP.Add(new Chunk("\n"));
                    nameP.Add(new Chunk("\n"));
                    ExtendParagraph(nameP, Doc.Pdf_TitlePage_Footer, Fonts.Regular14DarkGrayFont);
                    nameP.Add(new Chunk("\n"));
                    ExtendParagraph(nameP, Doc.Pdf_TitlePage_Hyperlink, Fonts.Bold14BlackFont);

                    infos[0] = new Pair(imageP, nameP);

                    // Column widths 104 and 376 add up to 480, the width of the box (A4 width 595
                    // minus 87 minus 28).
                    ct.AddElement(TableBuilder.GetDualColumnTable(104f, 376f, Colors.Transparent, 80f, infos));

                    ct.Go();
                }
            }
            catch (Exception ex) { throw new RuntimeException(ex); }
        }

        /// <summary>
        /// The header is upper-cased from the type's header text; any type other than Survey or
        /// Predictive throws.
        /// </summary>
        private static string GetHeaderForTitlePage(ReportType type)
        {
            switch (type)
            {
                case ReportType.Survey: return Doc.Pdf_SurveyReportHeader.ToUpper();
                case ReportType.Predictive: return Doc.Pdf_PlanningReportHeader.ToUpper();

                default: throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// The app name is filled into a type-specific description; any other type throws.
        /// </summary>
        private static string GetFooterForTitlePage(ReportType type, string appname)
        {
            switch (type)
            {
                case ReportType.Survey: return string.Format(Doc.Pdf_TitlePage_SurveyDescription, appname);
                case ReportType.Predictive: return string.Format(Doc.Pdf_TitlePage_PredictiveDescription, appname);

                default: throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// Lays out the contents list. An advanced report calls it twice, first in the scratch
        /// document and then in the main one. Each call opens the document or starts a fresh page,
        /// and adds one two-column row per project, zone and snapshot entry.
        /// </summary>
        private static void ConstructContentsPages(Project project, AdvancedReportOptions options, Dictionary<string, int> pages, Document document)
        {
            document.SetPageSize(PageSize.A4);
            // Margins are left 87, right 28, top 107, bottom 58; the wider top leaves room for the
            // page header.
            document.SetMargins(87f, 28f, 107f, 58f);

            if (document.IsOpen())
            {
                document.NewPage();
            }
            else
            {
                document.Open();
            }

            try
            {
                // A blank element at the top of each section, the same pattern every section
                // builder follows.
                document.Add(GetEmpty());
                Paragraph paragraph = GetText(Doc.Pdf_ContentsPage_Header, Fonts.ExtraBold20BlackFont);
                paragraph.SpacingAfter = 30.3f;
                paragraph.Leading = 24f;
                document.Add(paragraph);

                // Each pair becomes one contents row: caption on the left, page number on the
                // right.
                List<Pair> tocPairs = new List<Pair>();

                // The project row exists only when general info pages were built, mirroring the
                // pageNumbers entry added in that case.
                if (options.IsGeneralInfoIncluded)
                {
                    string reference = GetReference(project);
                    // A missing key leaves page 0, which is what every row shows in the scratch
                    // pass.
                    pages.TryGetValue(reference, out int page);
                    tocPairs.Add(CreateTocPair
                        (
                            0f, GetInfoIconFor(options.Type), Doc.Pdf_ProjectPage_HeaderPrefix, project.Name, page, reference
                        ));
                }

                // Zone rows follow project order with no indent.
                foreach (Zone zone in project.Zones)
                {
                    string reference = GetReference(zone);
                    pages.TryGetValue(reference, out int page);
                    tocPairs.Add(CreateTocPair
                        (
                            0f, GetZoneIconFor(options.Type), string.Format(Doc.Pdf_ZonePage_HeaderPrefix, zone.Mark), zone.Name, page, reference
                        ));

                    // Snapshots are indented 24 under their zone; heatmaps get no row.
                    foreach (Snapshot snapshot in zone.Snapshots)
                    {
                        reference = GetReference(snapshot);
                        pages.TryGetValue(reference, out page);
                        tocPairs.Add(CreateTocPair
                            (
                                24f, GetSnapshotIconFor(options.Type), string.Format(Doc.Pdf_SnapshotPage_HeaderPrefix, snapshot.Parent.Mark, snapshot.Mark), snapshot.Name, page, reference
                            ));
                    }
                }

                // Columns of 400 and 50 leave the page numbers in a narrow right column; the light
                // grey colour and 45.5 are passed on to GetDualColumnTable.
                var table = TableBuilder.GetDualColumnTable(400f, 50f, Colors.LightGray, 45.5f, tocPairs.ToArray());
                document.Add(table);
            }
            catch (Exception ex) { throw new RuntimeException(ex); }
        }

        /// <summary>
        /// Lays out the project section: caption, optional info rows, time table, statistics, and a
        /// table with one row per zone.
        /// </summary>
        private static void ConstructProjectPages(Project project, BaseReportOptions options, Document document, PdfWriter writer)
        {
            document.SetPageSize(PageSize.A4);
            // Left 57, right 28, top 87, bottom 58. The content width is 595 minus 57 minus 28,
            // which is 510, the total that the tables in these sections add up to.
            document.SetMargins(57f, 28f, 87f, 58f);

            if (document.IsOpen())
            {
                document.NewPage();
            }
            else
            {
                document.Open();
            }

            try
            {
                document.Add(GetEmpty());

                // The caption receives the project reference, which is the key used in pageNumbers
                // and by the contents links.
                Paragraph paragraph = GetBigCaption(Doc.Pdf_ProjectPage_HeaderPrefix, project.Name, GetReference(project));
                document.Add(paragraph);

                var infos = new List<Pair>();

                // Each info row appears only for a non-empty field; 07 is the tab space between
                // icon and label.
                if (project.ExecutorName != string.Empty) infos.Add(CreateInfoPair(Icons.SurveyorIcon, 07f, Doc.Pdf_ProjectPage_Surveyor, project.ExecutorName));
                if (project.ExecutorCompanyName != string.Empty) infos.Add(CreateInfoPair(Icons.CompanyIcon, 07f, Doc.Pdf_ProjectPage_Company, project.ExecutorCompanyName));
                if (project.CustomerName != string.Empty) infos.Add(CreateInfoPair(Icons.ClientIcon, 07f, Doc.Pdf_ProjectPage_Customer, project.CustomerName));
                if (project.Location != string.Empty) infos.Add(CreateInfoPair(Icons.LocationIcon, 07f, Doc.Pdf_ProjectPage_Location, project.Location));

                // The description uses label and value paragraphs with 12 points of spacing on
                // both sides instead of the icon row layout.
                if (project.Description != string.Empty)
                {
                    var param = GetText(Doc.Pdf_ProjectPage_ProjectDescription, Fonts.Regular10DarkGrayFont);
                    param.SpacingBefore = 12f;
                    param.SpacingAfter = 12f;
                    var value = GetText(project.Description, Fonts.Italic10BlackFont);
                    value.SpacingBefore = 12f;
                    value.SpacingAfter = 12f;
                    infos.Add(new Pair(param, value));
                }

                // The info table is skipped when every field was empty.
                if (infos.Count != 0)
                {
                    // 168 plus 342 gives the 510-point content width.
                    PdfPTable table = TableBuilder.GetDualColumnTable(168f, 342f, Colors.Transparent, 0f, infos.ToArray());
                    table.SpacingAfter = 12f;
                    document.Add(table);
                }

                // The time, statistic and zone tables are always added, in this order.
                PdfPTable table2 = GetTimeTableForProjectPages(project, options.Type, writer);
                document.Add(table2);

                table2 = GetStatisticTableForProjectPages(project, options.Type);
                document.Add(table2);

                table2 = GetZoneTableForProjectPages(project, options.Type, writer);
                document.Add(table2);
            }
            catch (Exception ex) { throw new RuntimeException(ex); }
        }

        /// <summary>
        /// Survey tables include the duration; Predictive tables show only begin and end. Any other
        /// type throws.
        /// </summary>
        private static PdfPTable GetTimeTableForProjectPages(Project project, ReportType type, PdfWriter writer)
        {
            PdfPTable result;
            switch (type)
            {
                case ReportType.Survey:
                    result = TableBuilder.GetProjectTimeTableForSurvey
                        (
                         writer, FormatDuration(project.Duration), FormatDate(project.BeginTime), FormatTime(project.BeginTime), FormatDate(project.EndTime), FormatTime(project.EndTime)
                        );
                    break;
                case ReportType.Predictive:
                    result = TableBuilder.GetProjectTimeTableForPredictive
                        (
                         writer, FormatDate(project.BeginTime), FormatTime(project.BeginTime), FormatDate(project.EndTime), FormatTime(project.EndTime)
                        );
                    break;

                default: throw new ParameterException("type", type);
            }
            return result;
        }

        /// <summary>
        /// Three statistics: zone count, snapshot count and WorkElementCount. The third is labelled
        /// as data points for Survey and as routers for Predictive, but both read the same count.
        /// </summary>
        private static PdfPTable GetStatisticTableForProjectPages(Project project, ReportType type)
        {
            Paragraph p1, p2, p3;
            switch (type)
            {
                case ReportType.Survey:
                    p1 = ParagraphBuilder.GetIconAndName(Icons.ZoneSurveyIcon, Doc.Pdf_Stats_ZoneCount, -4, 12f, Fonts.Regular10DarkGrayFont);
                    p2 = ParagraphBuilder.GetIconAndName(Icons.SnapshotSurveyIcon, Doc.Pdf_Stats_SnapshotCount, -4, 12f, Fonts.Regular10DarkGrayFont);
                    p3 = ParagraphBuilder.GetIconAndName(Icons.SamplesIcon, Doc.Pdf_Stats_DataPointCount, -4, 12f, Fonts.Regular10DarkGrayFont);
                    break;
                case ReportType.Predictive:
                    p1 = ParagraphBuilder.GetIconAndName(Icons.ZonePredictiveIcon, Doc.Pdf_Stats_ZoneCount, -4, 12f, Fonts.Regular10DarkGrayFont);
                    p2 = ParagraphBuilder.GetIconAndName(Icons.SnapshotPredictiveIcon, Doc.Pdf_Stats_SnapshotCount, -4, 12f, Fonts.Regular10DarkGrayFont);
                    p3 = ParagraphBuilder.GetIconAndName(Icons.RoutersIcon, Doc.Pdf_Stats_RouterCount, -4, 12f, Fonts.Regular10DarkGrayFont);
                    break;

                default: throw new ParameterException("type", type);
            }
            // The three small tables are combined into one row.
            return TableBuilder.GetFullStatisticTable
                (
                    TableBuilder.GetStatisticTable(p1, ParagraphBuilder.GetText(project.ZoneCount.ToString(), Fonts.Bold16BlackFont)),
                    TableBuilder.GetStatisticTable(p2, ParagraphBuilder.GetText(project.SnapshotCount.ToString(), Fonts.Bold16BlackFont)),
                    TableBuilder.GetStatisticTable(p3, ParagraphBuilder.GetText(project.WorkElementCount.ToString(), Fonts.Bold16BlackFont))
                );
        }

        /// <summary>
        /// Column lists for the zone table. In both types the widths add up to 510
        /// (34+94+90+90+76+70+56 and 46+110+102+102+82+68). Only the name column supplies a second
        /// delegate, which returns the zone's reference; the others pass null.
        /// </summary>
        private static PdfPTable GetZoneTableForProjectPages(Project project, ReportType type, PdfWriter writer)
        {
            Column<Zone>[] columns;
            switch (type)
            {
                case ReportType.Survey:
                    // Survey columns include the duration; Predictive columns relabel begin and
                    // end as creation and change time, and WorkElementCount as routers.
                    columns = new[]
                    {
                        new Column<Zone>(Doc.Pdf_Col_Id, 34f, delegate(Zone o)
                        {
                            return (o.Mark.ToString(), Fonts.Regular10DarkGrayFont);
                        }, null),
                        new Column<Zone>(Doc.Pdf_Col_ZoneName, 94f, delegate(Zone o)
                        {
                            return (o.Name, Fonts.Bold10BlueFont);
                        }, (Zone o) => GetReference(o)),
                        new Column<Zone>(Doc.Pdf_Col_BeginTime, 90f, delegate(Zone o)
                        {
                            return (FormatDate(o.BeginTime), Fonts.SemiBold8BlackFont, FormatTime(o.BeginTime), Fonts.Regular8DarkGrayFont);
                        }, null),
                        new Column<Zone>(Doc.Pdf_Col_EndTime, 90f, delegate(Zone o)
                        {
                            return (FormatDate(o.EndTime), Fonts.SemiBold8BlackFont, FormatTime(o.EndTime), Fonts.Regular8DarkGrayFont);
                        }, null),
                        new Column<Zone>(Doc.Pdf_Col_Duration, 76f, delegate(Zone o)
                        {
                            return (FormatDuration(o.Duration), Fonts.SemiBold10BlackFont);
                        }, null),
                        new Column<Zone>(Doc.Pdf_Col_SnapshotCount, 70f, delegate(Zone o)
                        {
                            return (o.SnapshotCount.ToString(), Fonts.SemiBold10BlackFont);
                        }, null),
                        new Column<Zone>(Doc.Pdf_Col_DataPointCount, 56f, delegate(Zone o)
                        {
                            return (o.WorkElementCount.ToString(), Fonts.SemiBold10BlackFont);
                        }, null)
                    };
                    break;
                case ReportType.Predictive:
                    columns = new[]
                    {
                        new Column<Zone>(Doc.Pdf_Col_Id, 46f, delegate(Zone o)
                        {
                            return (o.Mark.ToString(), Fonts.Regular10DarkGrayFont);
                        }, null),
                        new Column<Zone>(Doc.Pdf_Col_ZoneName, 110f, delegate(Zone o)
                        {
                            return (o.Name, Fonts.Bold10VioletFont);
                        }, (Zone o) => GetReference(o)),
                        new Column<Zone>(Doc.Pdf_Col_CreationTime, 102f, delegate(Zone o)
                        {
                            return (FormatDate(o.BeginTime), Fonts.SemiBold8BlackFont, FormatTime(o.BeginTime), Fonts.Regular8DarkGrayFont);
                        }, null),
                        new Column<Zone>(Doc.Pdf_Col_ChangingTime, 102f, delegate(Zone o)
                        {
                            return (FormatDate(o.EndTime), Fonts.SemiBold8BlackFont, FormatTime(o.EndTime), Fonts.Regular8DarkGrayFont);
                        }, null),
                        new Column<Zone>(Doc.Pdf_Col_SnapshotCount, 82f, delegate(Zone o)
                        {
                            return (o.SnapshotCount.ToString(), Fonts.SemiBold10BlackFont);
                        }, null),
                        new Column<Zone>(Doc.Pdf_Col_RouterCount, 68f, delegate(Zone o)
                        {
                            return (o.WorkElementCount.ToString(), Fonts.SemiBold10BlackFont);
                        }, null)
                    };
                    break;

                default: throw new ParameterException("type", type);
            }
            // One row per zone in project.Zones order.
            return TableBuilder.GetDataTable(project.Zones, columns, writer);
        }

        /// <summary>
        /// Lays out a zone section: caption, the map size row plus an optional description, the
        /// time table, statistics, and a table with one row per snapshot.
        /// </summary>
        private static void ConstructZonePages(Zone zone, BaseReportOptions options, Document document, PdfWriter writer)
        {
            document.SetPageSize(PageSize.A4);
            document.SetMargins(57f, 28f, 87f, 58f);

            if (document.IsOpen())
            {
                document.NewPage();
            }
            else
            {
                document.Open();
            }

            try
            {
                document.Add(GetEmpty());

                // The caption prefix is filled with the zone Mark, and the reference matches the
                // key stored in pageNumbers.
                Paragraph paragraph = GetBigCaption(string.Format(Doc.Pdf_ZonePage_HeaderPrefix, zone.Mark), zone.Name, GetReference(zone));
                document.Add(paragraph);

                var infos = new List<Pair>();

                // The map size uses at most one decimal and always at least one integer digit:
                // 12.34 by 8 becomes "12.3 x 8" followed by the units, and 0.04 becomes "0".
                infos.Add(CreateInfoPair(Icons.SizeIcon, 10.6f, Doc.Pdf_ZonePage_MapSize, $"{zone.MapWidth:#0.#} x {zone.MapHeight:#0.#} {zone.MapUnits}"));

                if (zone.Description != string.Empty)
                {
                    var param = GetText(Doc.Pdf_ZonePage_ZoneDescription, Fonts.Regular10DarkGrayFont);
                    param.SpacingAfter = 12f;
                    param.SpacingBefore = 12f;
                    var value = GetText(zone.Description, Fonts.Italic10BlackFont);
                    value.SpacingBefore = 12f;
                    value.SpacingAfter = 12f;
                    infos.Add(new Pair(param, value));
                }

                // The map size row is always present, so unlike the project page this table is
                // never empty.
                PdfPTable table = TableBuilder.GetDualColumnTable(168f, 342f, Colors.Transparent, 0f, infos.ToArray());
                table.SpacingAfter = 12f;
                document.Add(table);

                table = GetTimeTableForZonePages(zone, options.Type, writer);
                document.Add(table);

                table = GetStatisticTableForZonePages(zone, options.Type);
                document.Add(table);

                table = GetSnapshotTableForZonePages(zone, options.Type, writer);
                document.Add(table);
            }
            catch (Exception ex) { throw new RuntimeException(ex); }
        }

        /// <summary>
        /// Same time table layout as the project page, fed with the zone's duration and times; any
        /// other type throws.
        /// </summary>
        private static PdfPTable GetTimeTableForZonePages(Zone zone, ReportType type, PdfWriter writer)
        {
            PdfPTable result;
            switch (type)
            {
                case ReportType.Survey:
                    result = TableBuilder.GetProjectTimeTableForSurvey
                        (
                         writer, FormatDuration(zone.Duration), FormatDate(zone.BeginTime), FormatTime(zone.BeginTime), FormatDate(zone.EndTime), FormatTime(zone.EndTime)
                        );
                    break;
                case ReportType.Predictive:
                    result = TableBuilder.GetProjectTimeTableForPredictive
                        (
                         writer, FormatDate(zone.BeginTime), FormatTime(zone.BeginTime), FormatDate(zone.EndTime), FormatTime(zone.EndTime)
                        );
                    break;

                default: throw new ParameterException("type", type);
            }
            return result;
        }

        /// <summary>
        /// Two statistics: snapshot count and WorkElementCount, labelled by report type; any other
        /// type throws.
        /// </summary>
        private static PdfPTable GetStatisticTableForZonePages(Zone zone, ReportType type)
        {
            Paragraph p1, p2;
            switch (type)
            {
                case ReportType.Survey:
                    p1 = ParagraphBuilder.GetIconAndName(Icons.SnapshotSurveyIcon, Doc.Pdf_Stats_SnapshotCount, -4, 12f, Fonts.Regular10DarkGrayFont);
                    p2 = ParagraphBuilder.GetIconAndName(Icons.SamplesIcon, Doc.Pdf_Stats_DataPointCount, -4, 12f, Fonts.Regular10DarkGrayFont);
                    break;
                case ReportType.Predictive:
                    p1 = ParagraphBuilder.GetIconAndName(Icons.SnapshotPredictiveIcon, Doc.Pdf_Stats_SnapshotCount, -4, 12f, Fonts.Regular10DarkGrayFont);
                    p2 = ParagraphBuilder.GetIconAndName(Icons.RoutersIcon, Doc.Pdf_Stats_RouterCount, -4, 12f, Fonts.Regular10DarkGrayFont);
                    break;

                default: throw new ParameterException("type", type);
            }
            return TableBuilder.GetFullStatisticTable
                (
                    GetStatisticTable(p1, ParagraphBuilder.GetText(zone.SnapshotCount.ToString(), Fonts.Bold16BlackFont)),
                    GetStatisticTable(p2, ParagraphBuilder.GetText(zone.WorkElementCount.ToString(), Fonts.Bold16BlackFont))
                );
        }

        /// <summary>
        /// The snapshot table's widths also add up to 510 in both types (34+130+100+100+90+56 and
        /// 52+148+118+118+74). The name column carries the snapshot reference as its second
        /// delegate.
        /// </summary>
        private static PdfPTable GetSnapshotTableForZonePages(Zone zone, ReportType type, PdfWriter writer)
        {
            Column<Snapshot>[] columns;
            switch (type)
            {
                case ReportType.Survey:
                    // Survey columns show duration and data points; the Predictive columns drop
                    // the duration.
                    columns = new[]
                    {
                        new Column<Snapshot>(Doc.Pdf_Col_Id, 34f, delegate(Snapshot o)
                        {
                            return (o.Mark.ToString(), Fonts.Regular10DarkGrayFont);
                        }, null),
                        new Column<Snapshot>(Doc.Pdf_Col_SnapshotName, 130f, delegate(Snapshot o)
                        {
                            return (o.Name, Fonts.Bold10BlueFont);
                        }, (Snapshot o) => GetReference(o)),
                        new Column<Snapshot>(Doc.Pdf_Col_BeginTime, 100f, delegate(Snapshot o)
                        {
                            return (FormatDate(o.BeginTime), Fonts.SemiBold8BlackFont, FormatTime(o.BeginTime), Fonts.Regular8DarkGrayFont);
                        }, null),
                        new Column<Snapshot>(Doc.Pdf_Col_EndTime, 100f, delegate(Snapshot o)
                        {
                            return (FormatDate(o.EndTime), Fonts.SemiBold8BlackFont, FormatTime(o.EndTime), Fonts.Regular8DarkGrayFont);
                        }, null),
                        new Column<Snapshot>(Doc.Pdf_Col_Duration, 90f, delegate(Snapshot o)
                        {
                            return (FormatDuration(o.Duration), Fonts.SemiBold10BlackFont);
                        }, null),
                        new Column<Snapshot>(Doc.Pdf_Col_DataPointCount, 56f, delegate(Snapshot o)
                        {
                            return (o.WorkElementCount.ToString(), Fonts.SemiBold10BlackFont);
                        }, null)
                    };
                    break;
                case ReportType.Predictive:
                    columns = new[]
                    {
                        new Column<Snapshot>(Doc.Pdf_Col_Id, 52f, delegate(Snapshot o)
                        {
                            return (o.Mark.ToString(), Fonts.Regular10DarkGrayFont);
                        }, null),
                        new Column<Snapshot>(Doc.Pdf_Col_SnapshotName, 148f, delegate(Snapshot o)
                        {
                            return (o.Name, Fonts.Bold10VioletFont);
                        }, (Snapshot o) => GetReference(o)),
                        new Column<Snapshot>(Doc.Pdf_Col_CreationTime, 118f, delegate(Snapshot o)
                        {
                            return (FormatDate(o.BeginTime), Fonts.SemiBold8BlackFont, FormatTime(o.BeginTime), Fonts.Regular8DarkGrayFont);
                        }, null),
                        new Column<Snapshot>(Doc.Pdf_Col_ChangingTime, 118f, delegate(Snapshot o)
                        {
                            return (FormatDate(o.EndTime), Fonts.SemiBold8BlackFont, FormatTime(o.EndTime), Fonts.Regular8DarkGrayFont);
                        }, null),
                        new Column<Snapshot>(Doc.Pdf_Col_RouterCount, 74f, delegate(Snapshot o)
                        {
                            return (o.WorkElementCount.ToString(), Fonts.SemiBold10BlackFont);
                        }, null)
                    };
                    break;

                default: throw new ParameterException("type", type);
            }
            // One row per snapshot in zone.Snapshots order.
            return TableBuilder.GetDataTable(zone.Snapshots, columns, writer);
        }

        /// <summary>
        /// Lays out a snapshot section: caption, heatmap count, optional description, time table,
        /// and a single statistic. Heatmaps are listed only through their own pages.
        /// </summary>
        private static void ConstructSnapshotPages(Snapshot snapshot, BaseReportOptions options, Document document, PdfWriter writer)
        {
            document.SetPageSize(PageSize.A4);
            document.SetMargins(57f, 28f, 87f, 58f);

            if (document.IsOpen())
            {
                document.NewPage();
            }
            else
            {
                document.Open();
            }

            try
            {
                document.Add(GetEmpty());

                // The prefix takes the zone Mark and then the snapshot Mark, the same pair used in
                // the snapshot reference.
                Paragraph paragraph = GetBigCaption(string.Format(Doc.Pdf_SnapshotPage_HeaderPrefix, snapshot.Parent.Mark, snapshot.Mark), snapshot.Name, GetReference(snapshot));
                document.Add(paragraph);

                var infos = new List<Pair>();

                // The heatmap count row is always present, so the info table is never empty.
                infos.Add(CreateInfoPair(Icons.VizIcon, 06.0f, Doc.Pdf_SnapshotPage_VisualizationCount, snapshot.HeatmapCount.ToString()));

                if (snapshot.Description != string.Empty)
                {
                    var param = GetText(Doc.Pdf_SnapshotPage_SnapshotDescription, Fonts.Regular10DarkGrayFont);
                    param.SpacingBefore = 12f;
                    param.SpacingAfter = 12f;
                    var value = GetText(snapshot.Description, Fonts.Italic10BlackFont);
                    value.SpacingBefore = 12f;
                    value.SpacingAfter = 12f;
                    infos.Add(new Pair(param, value));
                }

                PdfPTable table = TableBuilder.GetDualColumnTable(168f, 342f, Colors.Transparent, 0f, infos.ToArray());
                table.SpacingAfter = 12f;
                document.Add(table);

                table = GetTimeTableForSnapshotPages(snapshot, options.Type, writer);
                document.Add(table);

                table = GetStatisticTableForSnapshotPages(snapshot, options.Type);
                // The single statistic table is aligned to the left margin.
                table.HorizontalAlignment = Element.ALIGN_LEFT;
                document.Add(table);
            }
            catch (Exception ex) { throw new RuntimeException(ex); }
        }

        /// <summary>
        /// Same time table layout as the zone page, fed with the snapshot's duration and times; any
        /// other type throws.
        /// </summary>
        private static PdfPTable GetTimeTableForSnapshotPages(Snapshot snapshot, ReportType type, PdfWriter writer)
        {
            PdfPTable result;
            switch (type)
            {
                case ReportType.Survey:
                    result = TableBuilder.GetProjectTimeTableForSurvey
                        (
                         writer, FormatDuration(snapshot.Duration), FormatDate(snapshot.BeginTime), FormatTime(snapshot.BeginTime), FormatDate(snapshot.EndTime), FormatTime(snapshot.EndTime)
                        );
                    break;
                case ReportType.Predictive:
                    result = TableBuilder.GetProjectTimeTableForPredictive
                        (
                         writer, FormatDate(snapshot.BeginTime), FormatTime(snapshot.BeginTime), FormatDate(snapshot.EndTime), FormatTime(snapshot.EndTime)
                        );
                    break;

                default: throw new ParameterException("type", type);
            }
            return result;
        }

        /// <summary>
        /// One statistic, WorkElementCount, labelled as data points or as routers depending on the
        /// report type.
        /// </summary>
        private static PdfPTable GetStatisticTableForSnapshotPages(Snapshot snapshot, ReportType type)
        {
            Paragraph p1;
            switch (type)
            {
                case ReportType.Survey:
                    p1 = ParagraphBuilder.GetIconAndName(Icons.SamplesIcon, Doc.Pdf_Stats_DataPointCount, -4, 12f, Fonts.Regular10DarkGrayFont);
                    break;
                case ReportType.Predictive:
                    p1 = ParagraphBuilder.GetIconAndName(Icons.RoutersIcon, Doc.Pdf_Stats_RouterCount, -4, 12f, Fonts.Regular10DarkGrayFont);
                    break;

                default: throw new ParameterException("type", type);
            }
            return TableBuilder.GetStatisticTable(p1, ParagraphBuilder.GetText(snapshot.WorkElementCount.ToString(), Fonts.Bold16BlackFont));
        }

        /// <summary>
        /// Shared by both reports. It adds a caption, then a bordered one-column table holding an
        /// optional property grid, the map image and the legend. After that come an optional
        /// external-images note and, if enabled, the access point table on a new page.
        /// </summary>
        private static void ConstructHeatmapPages(HeatmapBase heatmap, BaseReportOptions options, Document document, PdfWriter writer)
        {
            document.SetPageSize(PageSize.A4);
            document.SetMargins(57f, 28f, 87f, 58f);

            if (document.IsOpen())
            {
                document.NewPage();
            }
            else
            {
                document.Open();
            }

            try
            {
                Paragraph paragraph;

                // Outer container whose cells are stacked vertically and later framed by
                // AddExternalBorderToTable.
                PdfPTable table1 = new PdfPTable(1);
                table1.WidthPercentage = 100f;

                document.Add(GetEmpty());
                paragraph = GetCaptionParagraphForHeatmapPages(heatmap);
                document.Add(paragraph);

                // The property grid is left out entirely when the heatmap has no properties.
                if (heatmap.PropertyCount != 0)
                {
                    // Two columns per property, a 22-point icon column and a 217-point text
                    // column. Three properties give 22, 217, 22, 217, 22, 217.
                    float[] widths = new float[heatmap.PropertyCount * 2];
                    for (int i = 0; i < heatmap.PropertyCount; i++) { widths[i * 2] = 22f; widths[i * 2 + 1] = 217f; }

                    PdfPTable table3 = new PdfPTable(widths);
                    // A single property gets a fixed 239-point width at the left instead of
                    // stretching across the page.
                    if (widths.Length == 2) { table3.HorizontalAlignment = Element.ALIGN_LEFT; table3.TotalWidth = 239f; table3.LockedWidth = true; }
                    else { table3.WidthPercentage = 100f; }

                    foreach (Property property in heatmap.Properties)
                    {
                        // Quality properties get the good icon; every other property type gets the
                        // bad icon.
                        Image image = property.Type == Property.PropertyType.Quality ? Icons.GoodIcon : Icons.BadIcon;
                        var chunk = new Chunk(image, 0, 0, false);

                        var cell1 = new PdfPCell(); cell1.AddElement(chunk); cell1.Padding = 0f; cell1.Border = 0; table3.AddCell(cell1);

                        // The value is printed in bold, followed by three spaces and the property
                        // name in grey.
                        paragraph = GetText(property.Value, Fonts.Bold10BlackFont);
                        ExtendParagraph(paragraph, "   ", Fonts.Regular10DarkGrayFont);
                        ExtendParagraph(paragraph, property.Name, Fonts.Regular10DarkGrayFont);
                        var cell2 = new PdfPCell(paragraph); cell2.PaddingLeft = cell2.PaddingRight = 0f; cell2.Border = 0; table3.AddCell(cell2);
                    }

                    table3.SpacingAfter = 16f;

                    // The grid is nested in a borderless, padding-free cell so that it sits inside
                    // the outer frame.
                    var cell3 = new PdfPCell(); cell3.AddElement(table3); cell3.Border = 0; cell3.Padding = 0f; table1.AddCell(cell3);
                }

                // A missing render operation or null bytes fall back to the transparent icon.
                var mapRenderOperation = heatmap.MapRenderOperation;
                byte[] imageBytes = mapRenderOperation?.InvokeOperation<byte[]>();
                Image mapImage = imageBytes != null ? iTextSharp.text.Image.GetInstance(imageBytes) : Icons.TransparentIcon;
                // Scales so that the larger side becomes 478, upward or downward. Example: 956 by
                // 478 gives a divider of 2 and a result of 478 by 239; 239 by 100 gives 0.5 and a
                // result of 478 by 200.
                float divider = Math.Max(mapImage.Width / 478f, mapImage.Height / 478f);
                mapImage.ScaleToFit(mapImage.Width / divider, mapImage.Height / divider);

                var chunk2 = new Chunk(mapImage, 0, 0, true);
                paragraph = new Paragraph();
                paragraph.Add(chunk2);
                paragraph.Alignment = Element.ALIGN_CENTER;
                var cell4 = new PdfPCell(); cell4.AddElement(paragraph); cell4.Border = 0; cell4.Padding = 0f; cell4.PaddingBottom = 8f; table1.AddCell(cell4);

                // A null legend becomes the transparent icon; either way the image is fitted into
                // a 478 by 478 box.
                Image legendImage = heatmap.MapLegend != null ? iTextSharp.text.Image.GetInstance(heatmap.MapLegend) : Icons.TransparentIcon;
                legendImage.ScaleToFit(478f, 478f);

                var chunk3 = new Chunk(legendImage, 0, 0, true);
                paragraph = new Paragraph();
                paragraph.Add(chunk3);
                paragraph.Alignment = Element.ALIGN_CENTER;
                var cell5 = new PdfPCell(); cell5.AddElement(paragraph); cell5.Border = 0; cell5.Padding = 0f; table1.AddCell(cell5);

                // The helper returns the table to use, so the reference is replaced before it is
                // added.
                table1 = AddExternalBorderToTable(table1, 0.5f, Colors.LightGray, 16f);
                table1.SpacingAfter = 0f;
                document.Add(table1);

                // Null when there is no note to show, in which case nothing is added.
                table1 = GetInfoTableForHeatmapPages(heatmap);
                if (table1 != null) document.Add(table1);

                // The access point table always starts on a new page, and only when the option is
                // on and there is at least one access point.
                if (options.IsNetworkTableVisible && heatmap.AccessPointCount != 0)
                {
                    document.NewPage();
                    table1 = GetAccessPointTableForHeatmapPages(heatmap, options.Type, writer);
                    document.Add(table1);
                }
            }
            catch (Exception ex) { throw new RuntimeException(ex); }
        }

        /// <summary>
        /// A tree heatmap gets a numbered prefix built from its zone, snapshot and own Mark; a
        /// single heatmap gets a fixed header. Any other subtype throws.
        /// </summary>
        private static Paragraph GetCaptionParagraphForHeatmapPages(HeatmapBase heatmap)
        {
            Paragraph result;
            if (heatmap is Heatmap heatmap2)
            {
                result = GetCaption(
                    string.Format(Doc.Pdf_VisualizationPage_HeaderPrefix,
                    heatmap2.Parent.Parent.Mark, heatmap2.Parent.Mark, heatmap2.Mark),
                    heatmap2.Name, GetReference(heatmap2));
            }
            else if (heatmap is SingleHeatmap heatmap3)
            {
                result = GetCaption(Doc.Pdf_VisualizationPage_HeaderSingle, heatmap3.Name, GetReference(heatmap3));
            }
            else { throw new ParameterException("heatmap", heatmap); }
            return result;
        }

        /// <summary>
        /// The note about per-access-point images applies only to a tree heatmap that has them and
        /// a non-null path. A single heatmap gets no note, and any other subtype throws.
        /// </summary>
        private static PdfPTable GetInfoTableForHeatmapPages(HeatmapBase heatmap)
        {
            PdfPTable result;
            if (heatmap is Heatmap heatmap2)
            {
                if (heatmap2.HasPerAccessPointImages && heatmap2.PerAccessPointImagesPath != null)
                {
                    var icon = new Chunk(Icons.AdditionalInfoIcon, 0, -3f, true);
                    // The path is shown in bold after the explanatory text, and the paragraph is
                    // justified.
                    var name = GetSequence(
                        (Doc.Pdf_VisualizationPage_ExternalImagesInfo, Fonts.Regular10DarkGrayFont),
                        (heatmap2.PerAccessPointImagesPath, Fonts.Bold10DarkGrayFont));
                    name.Alignment = Element.ALIGN_JUSTIFIED;
                    // 18 plus 492 fills the 510-point content width, with the icon in the narrow
                    // column.
                    var table = GetDualColumnTable(18f, 492f, Colors.Transparent, 0f, new[] { new Pair(icon, name) });
                    table.SpacingBefore = 8f;
                    table.SpacingAfter = 0f;
                    result = table;
                }
                else { result = null; }
            }
            else if (heatmap is SingleHeatmap) { result = null; }
            else { throw new ParameterException("heatmap", heatmap); }
            return result;
        }

        /// <summary>
        /// Column lists for the access point table, one row per access point. The widths add up to
        /// 510 (30+95+80+75+40+75+55+60 and 60+130+80+70+80+90). The header of the value column
        /// comes from the heatmap's parameter type.
        /// </summary>
        private static PdfPTable GetAccessPointTableForHeatmapPages(HeatmapBase heatmap, ReportType type, PdfWriter writer)
        {
            Column<AccessPoint>[] columns;
            switch (type)
            {
                case ReportType.Survey:
                    // Survey columns include BSSID and security; Predictive columns leave both out
                    // and widen the rest.
                    columns = new[]
                    {
                        new Column<AccessPoint>(Doc.Pdf_Col_Id, 30f, delegate(AccessPoint o)
                        {
                            return (o.Mark.ToString(), Fonts.Regular10DarkGrayFont);
                        }, null),
                        new Column<AccessPoint>(Doc.Pdf_Col_Ssid, 95f, delegate(AccessPoint o)
                        {
                            return (o.Ssid, Fonts.SemiBold8BlackFont);
                        }, null),
                        new Column<AccessPoint>(Doc.Pdf_Col_Bssid, 80f, delegate(AccessPoint o)
                        {
                            return (o.Bssid, Fonts.Regular8DarkGrayFont);
                        }, null),
                        new Column<AccessPoint>(Doc.Pdf_Col_Channel, 75f, delegate(AccessPoint o)
                        {
                            return (o.Channel, Fonts.Regular8DarkGrayFont);
                        }, null),
                        new Column<AccessPoint>(Doc.Pdf_Col_PhyTypes, 40f, delegate(AccessPoint o)
                        {
                            return (o.Phy, Fonts.Regular10DarkGrayFont);
                        }, null),
                        new Column<AccessPoint>(Doc.Pdf_Col_Security, 75f, delegate(AccessPoint o)
                        {
                            return (o.Security, Fonts.Regular8DarkGrayFont);
                        }, null),
                        new Column<AccessPoint>(GetColumnNameFor(heatmap.ParameterType), 55f, delegate(AccessPoint o)
                        {
                            return (o.MaxValue, Fonts.SemiBold8BlackFont);
                        }, null),
                        new Column<AccessPoint>(Doc.Pdf_Col_Vendor, 60f, delegate(AccessPoint o)
                        {
                            return (o.Vendor, Fonts.Regular8DarkGrayFont);
                        }, null)
                    };
                    break;
                case ReportType.Predictive:
                    columns = new[]
                    {
                        new Column<AccessPoint>(Doc.Pdf_Col_Id, 60f, delegate(AccessPoint o)
                        {
                            return (o.Mark.ToString(), Fonts.Regular10DarkGrayFont);
                        }, null),
                        new Column<AccessPoint>(Doc.Pdf_Col_Ssid, 130f, delegate(AccessPoint o)
                        {
                            return (o.Ssid, Fonts.SemiBold8BlackFont);
                        }, null),
                        new Column<AccessPoint>(Doc.Pdf_Col_Channel, 80f, delegate(AccessPoint o)
                        {
                            return (o.Channel, Fonts.Regular8DarkGrayFont);
                        }, null),
                        new Column<AccessPoint>(Doc.Pdf_Col_PhyTypes, 70f, delegate(AccessPoint o)
                        {
                            return (o.Phy, Fonts.Regular10DarkGrayFont);
                        }, null),
                        new Column<AccessPoint>(GetColumnNameFor(heatmap.ParameterType), 80f, delegate(AccessPoint o)
                        {
                            return (o.MaxValue, Fonts.SemiBold8BlackFont);
                        }, null),
                        new Column<AccessPoint>(Doc.Pdf_Col_Vendor, 90f, delegate(AccessPoint o)
                        {
                            return (o.Vendor, Fonts.Regular8DarkGrayFont);
                        }, null)
                    };
                    break;

                default: throw new ParameterException("type", type);
            }
            // Rows follow heatmap.AccessPoints order; no column has a link delegate.
            return TableBuilder.GetDataTable(heatmap.AccessPoints, columns, writer);
        }

        /// <summary>
        /// Accent colour for the page events: blue for Survey, violet for Predictive; any other
        /// type throws.
        /// </summary>
        private static BaseColor GetColorFor(ReportType type)
        {
            switch (type)
            {
                case ReportType.Survey: return Colors.Blue;
                case ReportType.Predictive: return Colors.Violet;

                default: throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// Icon for the project row in the contents, chosen by report type; any other type throws.
        /// </summary>
        private static Image GetInfoIconFor(ReportType type)
        {
            switch (type)
            {
                case ReportType.Survey: return Icons.InfoSurveyIcon;
                case ReportType.Predictive: return Icons.InfoPredictiveIcon;

                default: throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// Icon for zone rows in the contents, chosen by report type; any other type throws.
        /// </summary>
        private static Image GetZoneIconFor(ReportType type)
        {
            switch (type)
            {
                case ReportType.Survey: return Icons.ZoneSurveyIcon;
                case ReportType.Predictive: return Icons.ZonePredictiveIcon;

                default: throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// Icon for snapshot rows in the contents, chosen by report type; any other type throws.
        /// </summary>
        private static Image GetSnapshotIconFor(ReportType type)
        {
            switch (type)
            {
                case ReportType.Survey: return Icons.SnapshotSurveyIcon;
                case ReportType.Predictive: return Icons.SnapshotPredictiveIcon;

                default: throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// Builds the string that serves both as the pageNumbers key and as the link target. Zone 3
        /// gives "Zone :: 3", snapshot 2 of zone 3 gives "Snapshot :: 3.2", and heatmap 1 of that
        /// snapshot gives "Heatmap :: 3.2.1". Every project maps to "Project", every single heatmap
        /// to "Single Heatmap", and any other object to "Unknown".
        /// </summary>
        private static string GetReference(object element)
        {
            string result;
            if (element is Project) { result = "Project"; }
            else if (element is Zone zone) { result = $"Zone :: {zone.Mark}"; }
            else if (element is Snapshot snapshot) { result = $"Snapshot :: {snapshot.Parent.Mark}.{snapshot.Mark}"; }
            else if (element is Heatmap heatmap) { result = $"Heatmap :: {heatmap.Parent.Parent.Mark}.{heatmap.Parent.Mark}.{heatmap.Mark}"; }
            else if (element is SingleHeatmap) { result = "Single Heatmap"; }
            else { result = "Unknown"; }
            return result;
        }

        /// <summary>
        /// Header for the value column of the access point table. Parameter types not listed here
        /// give an empty header.
        /// </summary>
        private static string GetColumnNameFor(AccessPointParameterType type)
        {
            string result;
            switch (type)
            {
                case AccessPointParameterType.Rssi: result = LorlaTo.Resources.Strings.Doc.Pdf_Col_MaxRssi; break;
                case AccessPointParameterType.Sir: result = LorlaTo.Resources.Strings.Doc.Pdf_Col_MaxSir; break;
                case AccessPointParameterType.Noise: result = LorlaTo.Resources.Strings.Doc.Pdf_Col_MaxNoise; break;
                case AccessPointParameterType.Snr: result = LorlaTo.Resources.Strings.Doc.Pdf_Col_MaxSnr; break;
                case AccessPointParameterType.Download: result = LorlaTo.Resources.Strings.Doc.Pdf_Col_MaxDownload; break;
                case AccessPointParameterType.Upload: result = LorlaTo.Resources.Strings.Doc.Pdf_Col_MaxUpload; break;
                case AccessPointParameterType.TransmitRate: result = LorlaTo.Resources.Strings.Doc.Pdf_Col_MaxTransmit; break;
                case AccessPointParameterType.IperfTcpDownload: result = LorlaTo.Resources.Strings.Doc.Pdf_Col_MaxIperfTcpDownload; break;
                case AccessPointParameterType.IperfTcpUpload: result = LorlaTo.Resources.Strings.Doc.Pdf_Col_MaxIperfTcpUpload; break;
                case AccessPointParameterType.IperfUdpDownload: result = LorlaTo.Resources.Strings.Doc.Pdf_Col_MaxIperfUdpDownload; break;
                case AccessPointParameterType.IperfUdpUpload: result = LorlaTo.Resources.Strings.Doc.Pdf_Col_MaxIperfUdpUpload; break;
                case AccessPointParameterType.IperfUdpJitter: result = LorlaTo.Resources.Strings.Doc.Pdf_Col_MaxIperfUdpJitter; break;

                default: result = string.Empty; break;
            }
            return result;
        }

        /// <summary>
        /// Builds one contents row. The icon, caption, name and page number each link to reference;
        /// the left cell starts at the given indent, and the page number is right-aligned.
        /// </summary>
        private static Pair CreateTocPair(float indentation, Image icon, string caption, string name, int page, string reference)
        {
            // SpacingAfter is 11.8 in both cells, so the left and right parts of a row keep the
            // same spacing.
            var paragraph = new Paragraph { IndentationLeft = indentation, SpacingAfter = 11.8f };
            // Icon
            var chunk = new Chunk(icon, 0f, -2.95f, false); chunk.SetLocalGoto(reference); paragraph.Add(chunk);
            // Caption
            paragraph.TabSettings = new TabSettings(8f); paragraph.Add(Chunk.TABBING);
            // An 8-point tab stop places the caption just after the icon.
            chunk = new Chunk(caption, Fonts.SemiBold14DarkGrayFont); chunk.SetLocalGoto(reference); paragraph.Add(chunk);
            // The separating space is the only part of the row without a link.
            chunk = new Chunk(" ", Fonts.SemiBold14DarkGrayFont); paragraph.Add(chunk);
            chunk = new Chunk(name, Fonts.ExtraBold14BlackFont); chunk.SetLocalGoto(reference); paragraph.Add(chunk);
            // Page
            var paragraph2 = GetText(page.ToString(), Fonts.Bold14BlackFont); paragraph2.IndentationLeft = 10f; paragraph2.SpacingAfter = 11.8f; paragraph2.Alignment = Element.ALIGN_RIGHT;
            // The link on the page number depends on GetText producing at least one chunk.
            paragraph2.Chunks[0].SetLocalGoto(reference);
            return new Pair(paragraph, paragraph2);
        }

        /// <summary>
        /// Builds one info row: icon and label in grey on the left, value in bold on the right,
        /// each followed by 12 points of spacing. tabspace sets the gap after the icon.
        /// </summary>
        private static Pair CreateInfoPair(Image icon, float tabspace, string name, string value)
        {
            var paragraph1 = GetIconAndName(icon, name, -3.9f, tabspace, Fonts.Regular10DarkGrayFont); paragraph1.SpacingAfter = 12f;
            var paragraph2 = GetText(value, Fonts.Bold10BlackFont); paragraph2.SpacingAfter = 12f;
            return new Pair(paragraph1, paragraph2);
        }

        /// <summary>
        /// Measures text in points for the font's base font and size.
        /// </summary>
        private static void MeasureString(Font font, string text, out float width, out float height)
        {
            width = font.BaseFont.GetWidthPoint(text, font.Size);
            // BaseFont gives descent as a value at or below zero, so subtracting it adds the part
            // below the baseline to the ascent, which gives the full glyph height.
            height = font.BaseFont.GetAscentPoint(text, font.Size) - font.BaseFont.GetDescentPoint(text, font.Size);
        }

        /// <summary>
        /// Converts to local time and uses the current culture's short date pattern.
        /// </summary>
        private static string FormatDate(DateTime date) { return date.ToLocalTime().ToString("d"); }

        /// <summary>
        /// Local time in the current culture's long time pattern, preceded by the App_At word.
        /// </summary>
        private static string FormatTime(DateTime date) { return string.Format("{0} {1:T}", Doc.App_At, date.ToLocalTime()); }

        /// <summary>
        /// Days count into the hours and seconds are ignored. A zero minute count is shown as "1",
        /// so the duration is never blank. For example, 2 hours and 0 minutes shows as "2 h 1 min",
        /// and 90 seconds shows as "1 min".
        /// </summary>
        private static string FormatDuration(TimeSpan time)
        {
            // (int) truncates the total hours toward zero: 2.99 hours give "2", and anything under
            // one hour leaves the hours part empty.
            string hours = (int)time.TotalHours != 0 ? string.Format("{0} {1}", (int)time.TotalHours, Doc.App_HoursTiny) : string.Empty;

            string minutes = time.Minutes != 0 ? string.Format("{0} {1}", time.Minutes, Doc.App_MinutesShort) : "1 " + Doc.App_MinutesShort;

            // Minutes are never empty, so whether a space appears depends only on whether an hours
            // part exists.
            string space = hours != string.Empty && minutes != string.Empty ? " " : string.Empty;

            return hours + space + minutes;
        }
    }
}
