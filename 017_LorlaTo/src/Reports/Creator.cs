/*
 * Builds a PDF report with MigraDoc from a project tree of zones, snapshots and heatmaps, and
 * returns the rendered file as a byte array. CreateAdvancedReport walks the tree depth first and
 * adds sections in this order: optional title, contents and project pages, then each zone followed
 * by its snapshots and, under each snapshot, its heatmaps. A local stack of (caption, bookmark)
 * pairs mirrors the current path, and each section header gets a root-first copy of it as
 * breadcrumbs. CreateQuickReport builds a single heatmap section under three fixed placeholder
 * entries. Both paths render through RenderDocument, rethrow cancellation, wrap other failures in
 * RuntimeException and call Images.Delete in finally. Shared helpers map the report type and
 * element kind to images, captions and bookmark names, so links and the headings they point to use
 * identical strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using MigraDoc.DocumentObjectModel.Tables;
using MigraDoc.Rendering;
using LorlaTo.Reports.Data;
using LorlaTo.Reports.Options;
using LorlaTo.Reports.Progress;
using BaseFramework.Core.Exceptions;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using Enumerable = System.Linq.Enumerable;
using LorlaTo.Core.Data;
using LorlaTo.Resources.Strings;

namespace LorlaTo.Reports
{
    /// <summary>
    /// Class for full/quick report creation
    /// </summary>
    public static class Creator
    {
        /// <summary>
        /// Sets up font resolving and encoding
        /// </summary>
        static Creator()
        {
            // The static constructor runs once, before the first use of any Creator member. These
            // settings are PdfSharp globals, so they also apply to any other PDF rendering in the
            // same process.
            GlobalFontSettings.FontResolver = new Fonts();
            // Unicode font encoding lets text outside the single-byte ANSI range, such as
            // non-Latin project or zone names, render with the resolved fonts.
            GlobalFontSettings.DefaultFontEncoding = PdfFontEncoding.Unicode;
        }

        #region Creating

        /// <summary>
        /// Create advanced report
        /// </summary>
        /// <param name="project">Project</param>
        /// <param name="options">Advanced report options</param>
        /// <param name="reporter">Reporter</param>
        /// <param name="cancel">Cancel</param>
        /// <returns>Report file data</returns>
        public static byte[] CreateAdvancedReport(Project project, AdvancedReportOptions options, ProgressInfoReporter reporter, CancellationToken cancel)
        {
            // The two catch blocks split failures: cancellation passes through unchanged, and
            // every other exception is wrapped. Whatever happens, the finally block deletes the
            // temporary images.
            try
            {
                //
                // Initializing progress
                //

                int all = project.HeatmapCount + project.RenderOperationCount + 1; // heatmaps + render operations + rendering
                // Progress counts finished steps out of all. There is one step per render
                // operation, one per heatmap page and one for the final render. For example, 3
                // render operations and 2 heatmaps give all = 6, and cur reaches 6 after
                // RenderDocument, provided the project counts match the items walked below.
                int cur = 0;

                // This check happens before any document object is created, so a request that is
                // already cancelled costs nothing.
                cancel.ThrowIfCancellationRequested();

                //
                // Preparing data
                //

                reporter(new ProgressInfo(cur, all, null, null, null));

                // creating document
                Document document = new Document();

                // all the visited elements
                Stack<(string, string)> breadcrumbs = new Stack<(string, string)>();

                // creating title pages
                if (options.IsTitlePageIncluded)
                    CreateTitlePages(document, OutlineLevel.Level1, project, options);

                // adding general toc-title entry (not rendered)
                breadcrumbs.Push((GetTocBreadcrumbFor(options.Type), string.Empty));

                // creating toc pages
                if (options.IsTocPageIncluded)
                    CreateTocPages(document, options.IsTitlePageIncluded ? OutlineLevel.Level2 : OutlineLevel.Level1, breadcrumbs, project, options);

                // popping general toc-title entry
                breadcrumbs.Pop();

                // adding project entry
                breadcrumbs.Push((project.Name, GetElementBookmarkName(project)));

                // creating project page
                if (options.IsGeneralInfoIncluded)
                    CreateProjectPages(document, (!options.IsTitlePageIncluded && !options.IsTocPageIncluded) ? OutlineLevel.Level1 : OutlineLevel.Level2, breadcrumbs, project, options);

                // Outline levels move down one step when any front page is present. With no title,
                // contents or general info page, zones are Level1, snapshots Level2 and heatmaps
                // Level3. Otherwise they are Level2, Level3 and Level4. The project page is Level1
                // only when there is no title page and no contents page.
                foreach (Zone zone in project.Zones)
                {
                    // reporting zone
                    var zonepart = new ProgressInfo.Part(zone.Name, zone.Mark, project.ZoneCount);
                    // The zone part has no snapshot or heatmap part yet, so the reported path
                    // stops at the zone. cur is unchanged here because zone pages do not count as
                    // progress steps.
                    reporter(new ProgressInfo(cur, all, zonepart, null, null));

                    // adding zone entry
                    breadcrumbs.Push((zone.Name, GetElementBookmarkName(zone)));

                    // creating zone page
                    CreateZonePages(document, (!options.IsTitlePageIncluded && !options.IsTocPageIncluded && !options.IsGeneralInfoIncluded) ? OutlineLevel.Level1 : OutlineLevel.Level2, breadcrumbs, zone, options);

                    // A snapshot's section is added right after its zone's section, or after the
                    // previous snapshot's last heatmap, so the document order follows the tree
                    // depth first.
                    foreach (Snapshot spot in zone.Snapshots)
                    {
                        // reporting snapshot
                        var spotpart = new ProgressInfo.Part(spot.Name, spot.Mark, zone.SnapshotCount);
                        // Reported before any of this snapshot's render operations run, with the
                        // heatmap part still null.
                        reporter(new ProgressInfo(cur, all, zonepart, spotpart, null));

                        // adding snapshot entry
                        breadcrumbs.Push((spot.Name, GetElementBookmarkName(spot)));

                        // creating snapshot page
                        CreateSnapshotPages(document, (!options.IsTitlePageIncluded && !options.IsTocPageIncluded && !options.IsGeneralInfoIncluded) ? OutlineLevel.Level2 : OutlineLevel.Level3, breadcrumbs, spot, options);

                        // Render operations run after the snapshot page is added and before its
                        // heatmap pages. Each one counts as one progress step, and cancellation is
                        // checked between operations.
                        foreach (RenderOperation operation in spot.RenderOperations)
                        {
                            // reporting and invoking render operation
                            reporter(new ProgressInfo(cur, all, zonepart, spotpart, null));
                            // The generic argument asks for ImageData, the same type
                            // CreateHeatmapPages requests from a heatmap's MapRenderOperation.
                            operation.InvokeOperation<ImageData>();
                            cur++;
                            cancel.ThrowIfCancellationRequested();
                        }

                        // Each heatmap is pushed onto the breadcrumb stack before its page is
                        // built, so its own name appears last in that page's header, after
                        // project, zone and snapshot.
                        foreach (Heatmap map in spot.Heatmaps)
                        {
                            // reporting heatmap
                            var mappart = new ProgressInfo.Part(map.Name, map.Mark, spot.HeatmapCount);
                            reporter(new ProgressInfo(cur, all, zonepart, spotpart, mappart));

                            // adding heatmap entry
                            breadcrumbs.Push((map.Name, GetElementBookmarkName(map)));

                            // creating heatmap page
                            CreateHeatmapPages(document, (!options.IsTitlePageIncluded && !options.IsTocPageIncluded && !options.IsGeneralInfoIncluded) ? OutlineLevel.Level3 : OutlineLevel.Level4, breadcrumbs, map, options);
                            // Counted only after the heatmap section is complete, including the
                            // map render and tables.
                            cur++;
                            // A cancellation here skips the pops that follow. That does not
                            // matter, because the stack is local and the exception ends the
                            // method.
                            cancel.ThrowIfCancellationRequested();

                            // popping back heatmap entry
                            breadcrumbs.Pop();
                        }
                        // popping back snapshot entry
                        breadcrumbs.Pop();
                    }
                    // popping back zone entry
                    breadcrumbs.Pop();
                }
                // popping back project entry
                breadcrumbs.Pop();

                //
                // Data rendering & Saving
                //

                // preparing
                reporter(new ProgressInfo(cur, all, null, null, null));

                // rendering
                byte[] result = RenderDocument(document);
                // The final render is the last of the all steps, so cur equals all here when the
                // counts agree.
                cur++;
                cancel.ThrowIfCancellationRequested();

                // reporting
                reporter(new ProgressInfo(cur, all, null, null, null));

                // By this point every push has been matched by a pop, so the breadcrumb stack is
                // empty again.
                return result;
            }
            catch (OperationCanceledException)
            {
                // The bare throw keeps the original OperationCanceledException and its stack
                // trace, so callers can tell cancellation apart from the wrapped failures below.
                throw;
            }
            catch (Exception e)
            {
                // Every other failure, including those raised by section builders, render
                // operations or MigraDoc rendering, reaches the caller as a RuntimeException built
                // from the original exception.
                throw new RuntimeException(e);
            }
            finally
            {
                // delete temporary images
                Images.Delete();
            }
        }

        /// <summary>
        /// Create quick report
        /// </summary>
        /// <param name="heatmap">Heatmap</param>
        /// <param name="options">Quick report options</param>
        /// <param name="cancel">Cancel</param>
        /// <returns>Report file data</returns>
        public static byte[] CreateQuickReport(SingleHeatmap heatmap, QuickReportOptions options, CancellationToken cancel)
        {
            // The quick report has no reporter. Progress is not published, and cancellation is
            // observed only before the document is built and after it is rendered.
            try
            {
                // Checked before the placeholder breadcrumbs are pushed and before any section is
                // built.
                cancel.ThrowIfCancellationRequested();

                // creating document
                Document document = new Document();

                // all the visited elements
                var breadcrumbs = new Stack<(string, string)>();

                // adding faked project entry
                breadcrumbs.Push((heatmap.ProjectName, string.Empty));

                // adding faked zone entry
                breadcrumbs.Push((heatmap.ZoneName, string.Empty));

                // adding faked snapshot entry
                breadcrumbs.Push((heatmap.SnapshotName, string.Empty));

                // adding heatmap entry
                breadcrumbs.Push((heatmap.Name, GetElementBookmarkName(heatmap)));

                // creating heatmap page
                CreateHeatmapPages(document, OutlineLevel.Level1, breadcrumbs, heatmap, options);

                // popping back heatmap entry
                breadcrumbs.Pop();

                // popping back faked snapshot entry
                breadcrumbs.Pop();

                // popping back faked zone entry
                breadcrumbs.Pop();

                // popping back faked project entry
                breadcrumbs.Pop();

                // The same renderer as the advanced report, producing one section at
                // OutlineLevel.Level1. The placeholder entries carry empty bookmark names, and
                // only the heatmap entry carries a real bookmark ("Heatmap").
                byte[] result = RenderDocument(document);
                cancel.ThrowIfCancellationRequested();

                // A cancellation requested after this point is not observed; the rendered bytes
                // are returned.
                return result;
            }
            catch (OperationCanceledException)
            {
                // Same cancellation pass-through as in CreateAdvancedReport, preserving the
                // original exception.
                throw;
            }
            catch (Exception e)
            {
                // Same wrapping as in CreateAdvancedReport; any non-cancellation failure becomes a
                // RuntimeException built from the original.
                throw new RuntimeException(e);
            }
            finally
            {
                // delete temporary images
                Images.Delete();
            }
        }

        /// <summary>
        /// Renders document and gets pdf data
        /// </summary>
        /// <param name="document">Document to render</param>
        /// <returns>Pdf data</returns>
        static byte[] RenderDocument(Document document)
        {
            // The PDF is written to memory and returned as a byte array, so nothing touches the
            // file system here. Temporary images are handled separately by the callers' finally
            // blocks.
            using (var ms = new MemoryStream())
            {
                // The renderer is given the finished Document. All sections must already be added,
                // because layout happens in the next call.
                PdfDocumentRenderer renderer = new PdfDocumentRenderer { Document = document };
                // Lays out every section into PDF pages. Save must come after this call.
                renderer.RenderDocument();
                // The second argument is closeStream = false, so the memory stream stays open for
                // ToArray below.
                renderer.Save(ms, false);
                // ToArray copies exactly the bytes written, not the stream's whole internal
                // buffer.
                return ms.ToArray();
            }
        }

        #endregion

        #region Sections

        /// <summary>
        /// Create title page
        /// </summary>
        /// <param name="document">Document</param>
        /// <param name="level">Outline level</param>
        /// <param name="project">Project</param>
        /// <param name="options">Report options</param>
        static void CreateTitlePages(Document document, OutlineLevel level, Project project, BaseReportOptions options)
        {
            // creating section
            Section section = document.AddSection();

            // setting up margins
            Helpers.SetPageSetup(section, document,
                PageFormat.A4, "3cm", "2cm", "1cm", "2cm", true, false, "2cm", "2cm");

            // adding header table to the section
            section.Headers.FirstPage.Add(Tables.CreateFirstPageHeaderTable(section.PageSetup, Images.Black, GetReportHeader(options.Type)));

            // adding empty paragraph
            section.AddParagraph().Format.SpaceAfter = "142pt";

            // adding logo
            section.Add(Tables.CreateCenteredImageTable(project.Logo, "128pt", "128pt", true, true));

            // adding title paragraph
            Paragraph heading = section.AddParagraph();
            // The project name is the title page's outline entry. Level1 is passed by
            // CreateAdvancedReport, so it is the first bookmark in the PDF outline.
            heading.Format.OutlineLevel = level;
            // The paragraph font is set before the text is added and applies to the whole title,
            // which is upper-cased below using the current culture.
            heading.Format.Font = Fonts.CreateFont("black", "40pt", Palette.Black);
            heading.Format.LeftIndent = Unit.Zero;
            heading.Format.RightIndent = Unit.Zero;
            heading.Format.SpaceBefore = "30pt";
            heading.Format.SpaceAfter = "30pt";
            // ToUpper uses the current culture, so the displayed title can differ from
            // project.Name in case rules for some languages.
            heading.AddText(project.Name.ToUpper());

            // adding executor company name paragraph
            if (project.ExecutorCompanyName != string.Empty)
            {
                // Company name line, added only when the value is not the empty string. It sits
                // just below the title, with little space after it because the executor line can
                // follow.
                Paragraph ecn = section.AddParagraph();
                ecn.Format.Font = Fonts.CreateFont("bold", "16pt", Palette.Black);
                ecn.Format.LeftIndent = Unit.Zero;
                ecn.Format.RightIndent = Unit.Zero;
                ecn.Format.SpaceBefore = "12pt";
                ecn.Format.SpaceAfter = "4pt";
                ecn.AddText(project.ExecutorCompanyName);
            }

            // adding executor name and date paragraph
            if (project.ExecutorName != string.Empty || project.Date != string.Empty)
            {
                // Shown when at least one of executor or date is non-empty. Because of that,
                // FormatExecutorAndDate never reaches its null branch from here.
                Paragraph ed = section.AddParagraph();
                ed.Format.Font = Fonts.CreateFont("regular", "16pt", Palette.DarkGray);
                ed.Format.LeftIndent = Unit.Zero;
                ed.Format.RightIndent = Unit.Zero;
                ed.Format.SpaceBefore = "24pt";
                ed.Format.SpaceAfter = "4pt";
                ed.AddText(FormatExecutorAndDate(project.ExecutorName, project.Date));
            }

            // adding footer table to the section
            if (options.IsAppReferenceVisible)
                section.Footers.FirstPage.Add(Tables.CreateFirstPageFooterTable(section.PageSetup, GetAppDescription(project.AppName, options.Type)));
        }
        
        /// <summary>
        /// Create toc page
        /// </summary>
        /// <param name="document">Document</param>
        /// <param name="level">Outline level</param>
        /// <param name="breadcrumbs">Breadcrumbs list</param>
        /// <param name="project">Project</param>
        /// <param name="options">Advanced report options</param>
        static void CreateTocPages(Document document, OutlineLevel level, Stack<(string, string)> breadcrumbs, Project project, AdvancedReportOptions options)
        {
            // creating section
            Section section = document.AddSection();

            // setting up margins
            Helpers.SetPageSetup(section, document,
                PageFormat.A4, "3cm", "2cm", "1cm", "2cm", false, false, "1cm", "1cm");

            // adding header table to the section
            section.Headers.Primary.Add(Tables.CreateHeaderTable(section.PageSetup, GetPixelImage(options.Type), GetSeparatorImage(options.Type), breadcrumbs.Reverse().ToArray()));

            // adding empty paragraph
            section.AddParagraph().Format.SpaceAfter = "30pt";

            // adding title paragraph
            Paragraph heading = section.AddParagraph();
            // The contents page gets its own outline entry: Level2 under a title page, otherwise
            // Level1. The header above got the stack with only the report-type title on it, so its
            // breadcrumb trail is just that title.
            heading.Format.OutlineLevel = level;
            heading.Format.Font = Fonts.CreateFont("semibold", "20pt", Palette.DarkGray);
            heading.Format.LeftIndent = Unit.Zero;
            heading.Format.RightIndent = Unit.Zero;
            heading.Format.SpaceAfter = "30pt";
            // Only formatted text is added, so the word Contents shows in extrabold black. The
            // semibold dark-gray paragraph font set above is never displayed.
            heading.AddFormattedText(Doc.Report_Contents, Fonts.CreateFont("extrabold", "20pt", Palette.Black));

            // adding project line item
            if (options.IsGeneralInfoIncluded)
                section.Add(Tables.CreateTocLineTable(section.PageSetup, GetElementImage(project, options.Type), GetElementCaptionBegin(project), GetElementCaptionEnd(project), GetElementBookmarkName(project), 0));

            // Entries link by bookmark name to the headings that CreateZonePages and
            // CreateSnapshotPages bookmark with the same helper. The project line above is added
            // only when the general info page exists, since only that page carries the "Project"
            // bookmark.
            foreach (Zone zone in project.Zones)
            {
                // adding zone line item
                section.Add(Tables.CreateTocLineTable(section.PageSetup, GetElementImage(zone, options.Type), GetElementCaptionBegin(zone), GetElementCaptionEnd(zone), GetElementBookmarkName(zone), 0));

                // Snapshots are listed at indent level 1 under their zone, and zones at 0.
                // Heatmaps get no contents entries and appear only in the outline and breadcrumbs.
                foreach (Snapshot snapshot in zone.Snapshots)
                {
                    // adding snapshot line item
                    section.Add(Tables.CreateTocLineTable(section.PageSetup, GetElementImage(snapshot, options.Type), GetElementCaptionBegin(snapshot), GetElementCaptionEnd(snapshot), GetElementBookmarkName(snapshot), 1));
                }
            }

            // adding footer table to the section
            section.Footers.Primary.Add(Tables.CreateFooterTable(section.PageSetup, options.IsAppReferenceVisible, GetPixelImage(options.Type)));
        }

        /// <summary>
        /// Create project page
        /// </summary>
        /// <param name="document">Document</param>
        /// <param name="level">Outline level</param>
        /// <param name="breadcrumbs">Breadcrumbs list</param>
        /// <param name="project">Project</param>
        /// <param name="options">Standard report options</param>
        static void CreateProjectPages(Document document, OutlineLevel level, Stack<(string, string)> breadcrumbs, Project project, BaseReportOptions options)
        {
            // creating section
            Section section = document.AddSection();

            //setting up margins
            Helpers.SetPageSetup(section, document,
                PageFormat.A4, "2cm", "2cm", "1cm", "2cm", false, false, "1cm", "1cm");

            // adding header table to the section
            section.Headers.Primary.Add(Tables.CreateHeaderTable(section.PageSetup, GetPixelImage(options.Type), GetSeparatorImage(options.Type), breadcrumbs.Reverse().ToArray()));

            // adding empty paragraph
            section.AddParagraph().Format.SpaceAfter = "30pt";

            // adding title paragraph
            Paragraph heading = section.AddParagraph();
            // breadcrumbs.Reverse().ToArray() in the header above copies the stack root first. A
            // Stack enumerates top first, so for project, zone and snapshot the array reads
            // [project, zone, snapshot]. Pushes and pops made later do not change the copy.
            heading.Format.OutlineLevel = level;
            heading.Format.Font = Fonts.CreateFont("semibold", "20pt", Palette.DarkGray);
            heading.Format.LeftIndent = Unit.Zero;
            heading.Format.RightIndent = Unit.Zero;
            heading.Format.SpaceAfter = "30pt";
            // The bookmark name "Project" must match the one the contents page and other links
            // use. Both come from GetElementBookmarkName, so they stay in sync.
            heading.AddBookmark(GetElementBookmarkName(project), true);
            // The caption is built in two parts: plain text in the semibold dark-gray paragraph
            // font, then the element name in extrabold black.
            heading.AddText(GetElementCaptionBegin(project));
            heading.AddFormattedText(GetElementCaptionEnd(project), Fonts.CreateFont("extrabold", "20pt", Palette.Black));

            // adding surveyor name table
            if (project.ExecutorName != string.Empty)
                section.Add(Tables.CreatePropertyTable(section.PageSetup, Images.Surveyor, Doc.Report_Surveyor, project.ExecutorName));

            // adding company name table
            if (project.ExecutorCompanyName != string.Empty)
                section.Add(Tables.CreatePropertyTable(section.PageSetup, Images.Company, Doc.Report_Company, project.ExecutorCompanyName));

            // adding client name table
            if (project.CustomerName != string.Empty)
                section.Add(Tables.CreatePropertyTable(section.PageSetup, Images.Client, Doc.Report_Customer, project.CustomerName));

            // adding location name table
            if (project.Location != string.Empty)
                section.Add(Tables.CreatePropertyTable(section.PageSetup, Images.Location, Doc.Report_Location, project.Location));

            // adding description table
            if (project.Description != string.Empty)
                section.Add(Tables.CreateDescriptionTable(section.PageSetup, Doc.Report_ProjectDescription, project.Description));

            // adding empty paragraph
            section.AddParagraph().Format.SpaceAfter = "10pt";

            // adding timestamp information table
            switch (options.Type)
            {
                // Only the two report types produce a timing table. Any other ReportType adds
                // nothing here, and only the spacing paragraph follows. Survey also shows the
                // duration; Planning shows only the begin and end stamps.
                case ReportType.Survey:
                    section.Add(Tables.CreateSurveyTimingInfoTable(section.PageSetup, FormatDuration(project.Duration), FormatDate(project.BeginTime), FormatTime(project.BeginTime), FormatDate(project.EndTime), FormatTime(project.EndTime)));
                    break;
                // Planning omits the duration argument and shows only begin and end, each as date
                // plus time.
                case ReportType.Planning:
                    section.Add(Tables.CreatePlanningTimingInfoTable(section.PageSetup, FormatDate(project.BeginTime), FormatTime(project.BeginTime), FormatDate(project.EndTime), FormatTime(project.EndTime)));
                    break;
            }

            // adding empty paragraph
            section.AddParagraph().Format.SpaceAfter = "15pt";

            // adding statistics table
            switch (options.Type)
            {
                case ReportType.Survey:
                    // Each statistics tuple is (icon, label, value as text). The project page
                    // passes three of them: zones, snapshots and work elements. The zone and
                    // snapshot pages pass two and one.
                    var zonesst = (Images.SurveyZoneElement, Doc.Report_ZoneCount, project.ZoneCount.ToString());
                    var snapshotsst = (Images.SurveySnapshotElement, Doc.Report_SnapshotCount, project.SnapshotCount.ToString());
                    var dataPointsst = (Images.SurveyDataPointElement, Doc.Report_DataPointCount, project.WorkElementCount.ToString());
                    section.Add(Tables.CreateStatisticsTable(section.PageSetup, zonesst, snapshotsst, dataPointsst));
                    break;
                case ReportType.Planning:
                    // Planning uses the router icon and label for WorkElementCount, where Survey
                    // uses data points.
                    var zonespt = (Images.PlanningZoneElement, Doc.Report_ZoneCount, project.ZoneCount.ToString());
                    var snapshotspt = (Images.PlanningSnapshotElement, Doc.Report_SnapshotCount, project.SnapshotCount.ToString());
                    var dataPointspt = (Images.PlanningRouterElement, Doc.Report_RouterCount, project.WorkElementCount.ToString());
                    section.Add(Tables.CreateStatisticsTable(section.PageSetup, zonespt, snapshotspt, dataPointspt));
                    break;
            }

            // adding empty paragraph
            section.AddParagraph().Format.SpaceAfter = "20pt";

            // adding per-item table
            switch (options.Type)
            {
                case ReportType.Survey:
                    // Each column is (width share, header text, cell writer). The shares add up to
                    // 1.00 (0.06 + 0.21 + 0.17 + 0.17 + 0.15 + 0.13 + 0.11), and so do those of
                    // every other column list in this document. The writer fills the paragraph of
                    // one zone's cell.
                    var colssut = new List<(double, string, Action<Paragraph, Zone>)>
                    {
                        ( 0.060, Doc.Report_Id, (p, o) => Helpers.Put(p, o.Mark.ToString(), Fonts.CreateFont("regular", "10pt", Palette.DarkGray)) ),
                        ( 0.210, Doc.Report_ZoneName, (p, o) => Helpers.PutLink(p, o.Name, Fonts.CreateFont("bold", "10pt", Palette.Blue), GetElementBookmarkName(o)) ),
                        ( 0.170, Doc.Report_BeginTime, (p, o) => Helpers.Put(Helpers.Put(p, FormatDate(o.BeginTime), Fonts.CreateFont("semibold", "8pt", Palette.Black)), FormatTime(o.BeginTime), Fonts.CreateFont("regular", "8pt", Palette.DarkGray)) ),
                        ( 0.170, Doc.Report_EndTime, (p, o) => Helpers.Put(Helpers.Put(p, FormatDate(o.EndTime), Fonts.CreateFont("semibold", "8pt", Palette.Black)), FormatTime(o.EndTime), Fonts.CreateFont("regular", "8pt", Palette.DarkGray)) ),
                        ( 0.150, Doc.Report_Duration, (p, o) => Helpers.Put(p, FormatDuration(o.Duration), Fonts.CreateFont("semibold", "10pt", Palette.Black)) ),
                        ( 0.130, Doc.Report_SnapshotCount, (p, o) => Helpers.Put(p, o.SnapshotCount.ToString(), Fonts.CreateFont("semibold", "10pt", Palette.Black)) ),
                        ( 0.110, Doc.Report_DataPointCount, (p, o) => Helpers.Put(p, o.WorkElementCount.ToString(), Fonts.CreateFont("semibold", "10pt", Palette.Black)) ),
                    };
                    // One row per zone in project.Zones order. The zone name cell links to that
                    // zone's heading through the same bookmark helper used by CreateZonePages.
                    section.Add(Tables.CreateDataTable(section.PageSetup, colssut, project.Zones));
                    break;
                case ReportType.Planning:
                    // The Planning table has six columns with no duration. Its share sum is also
                    // 1.00 (0.08 + 0.25 + 0.19 + 0.19 + 0.16 + 0.13), and zone names are violet
                    // instead of blue.
                    var colspt = new List<(double, string, Action<Paragraph, Zone>)>
                    {
                        ( 0.080, Doc.Report_Id, (p, o) => Helpers.Put(p, o.Mark.ToString(), Fonts.CreateFont("regular", "10pt", Palette.DarkGray)) ),
                        ( 0.250, Doc.Report_ZoneName, (p, o) => Helpers.PutLink(p, o.Name, Fonts.CreateFont("bold", "10pt", Palette.Violet), GetElementBookmarkName(o)) ),
                        ( 0.190, Doc.Report_CreationTime, (p, o) => Helpers.Put(Helpers.Put(p, FormatDate(o.BeginTime), Fonts.CreateFont("semibold", "8pt", Palette.Black)), FormatTime(o.BeginTime), Fonts.CreateFont("regular", "8pt", Palette.DarkGray)) ),
                        ( 0.190, Doc.Report_ChangingTime, (p, o) => Helpers.Put(Helpers.Put(p, FormatDate(o.EndTime), Fonts.CreateFont("semibold", "8pt", Palette.Black)), FormatTime(o.EndTime), Fonts.CreateFont("regular", "8pt", Palette.DarkGray)) ),
                        ( 0.160, Doc.Report_SnapshotCount, (p, o) => Helpers.Put(p, o.SnapshotCount.ToString(), Fonts.CreateFont("semibold", "10pt", Palette.Black)) ),
                        ( 0.130, Doc.Report_RouterCount, (p, o) => Helpers.Put(p, o.WorkElementCount.ToString(), Fonts.CreateFont("semibold", "10pt", Palette.Black)) ),
                    };
                    // The same zone enumeration as the Survey branch, so row order matches the
                    // order in which zone sections are built.
                    section.Add(Tables.CreateDataTable(section.PageSetup, colspt, project.Zones));
                    break;
            }

            // adding footer table to the section
            section.Footers.Primary.Add(Tables.CreateFooterTable(section.PageSetup, options.IsAppReferenceVisible, GetPixelImage(options.Type)));
        }

        /// <summary>
        /// Create zone page
        /// </summary>
        /// <param name="document">Document</param>
        /// <param name="level">Outline level</param>
        /// <param name="breadcrumbs">Breadcrumbs list</param>
        /// <param name="zone">Zone</param>
        /// <param name="options">Standard report options</param>
        static void CreateZonePages(Document document, OutlineLevel level, Stack<(string, string)> breadcrumbs, Zone zone, BaseReportOptions options)
        {
            // creating section
            Section section = document.AddSection();

            // setting up margins
            Helpers.SetPageSetup(section, document,
                PageFormat.A4, "2cm", "2cm", "1cm", "2cm", false, false, "1cm", "1cm");

            // adding header table to the section
            section.Headers.Primary.Add(Tables.CreateHeaderTable(section.PageSetup, GetPixelImage(options.Type), GetSeparatorImage(options.Type), breadcrumbs.Reverse().ToArray()));

            // adding empty paragraph
            section.AddParagraph().Format.SpaceAfter = "30pt";

            // adding title paragraph
            Paragraph heading = section.AddParagraph();
            // The outline level comes from CreateAdvancedReport, one level above this zone's
            // snapshots and two above its heatmaps.
            heading.Format.OutlineLevel = level;
            heading.Format.Font = Fonts.CreateFont("semibold", "20pt", Palette.DarkGray);
            heading.Format.LeftIndent = Unit.Zero;
            heading.Format.RightIndent = Unit.Zero;
            heading.Format.SpaceAfter = "30pt";
            // The zone bookmark, for example "Zone_3" for Mark 3, is the target of the contents
            // line and of the project page's zone table link.
            heading.AddBookmark(GetElementBookmarkName(zone), true);
            heading.AddText(GetElementCaptionBegin(zone));
            // For a zone with Mark 3, the caption begins with the Report_Zone format filled with 3
            // plus a trailing space, followed by the zone name in extrabold.
            heading.AddFormattedText(GetElementCaptionEnd(zone), Fonts.CreateFont("extrabold", "20pt", Palette.Black));

            // adding map size table
            section.Add(Tables.CreatePropertyTable(section.PageSetup, Images.MapSize, Doc.Report_MapSize,
                FormatMapSize(zone.MapWidth, zone.MapHeight, zone.MapUnits)));

            // adding description table
            if (zone.Description != string.Empty)
                section.Add(Tables.CreateDescriptionTable(section.PageSetup, Doc.Report_ZoneDescription, zone.Description));

            // adding empty paragraph
            section.AddParagraph().Format.SpaceAfter = "10pt";

            // adding timestamp information table
            switch (options.Type)
            {
                // Same type-specific timing layout as the project page, but using the zone's own
                // times and duration.
                case ReportType.Survey:
                    section.Add(Tables.CreateSurveyTimingInfoTable(section.PageSetup, FormatDuration(zone.Duration), FormatDate(zone.BeginTime), FormatTime(zone.BeginTime), FormatDate(zone.EndTime), FormatTime(zone.EndTime)));
                    break;
                case ReportType.Planning:
                    section.Add(Tables.CreatePlanningTimingInfoTable(section.PageSetup, FormatDate(zone.BeginTime), FormatTime(zone.BeginTime), FormatDate(zone.EndTime), FormatTime(zone.EndTime)));
                    break;
            }

            // adding empty paragraph
            section.AddParagraph().Format.SpaceAfter = "15pt";

            // adding statistics table
            switch (options.Type)
            {
                // Two statistics tuples: snapshot count and work element count. The project page's
                // zone count is left out.
                case ReportType.Survey:
                    var snapshotssz = (Images.SurveySnapshotElement, Doc.Report_SnapshotCount, zone.SnapshotCount.ToString());
                    var dataPointsz = (Images.SurveyDataPointElement, Doc.Report_DataPointCount, zone.WorkElementCount.ToString());
                    section.Add(Tables.CreateStatisticsTable(section.PageSetup, snapshotssz, dataPointsz));
                    break;
                case ReportType.Planning:
                    var snapshotspz = (Images.PlanningSnapshotElement, Doc.Report_SnapshotCount, zone.SnapshotCount.ToString());
                    var dataPointspz = (Images.PlanningRouterElement, Doc.Report_RouterCount, zone.WorkElementCount.ToString());
                    section.Add(Tables.CreateStatisticsTable(section.PageSetup, snapshotspz, dataPointspz));
                    break;
            }

            // adding empty paragraph
            section.AddParagraph().Format.SpaceAfter = "20pt";

            // adding per-item table
            switch (options.Type)
            {
                case ReportType.Survey:
                    // Shares for the Survey snapshot table: 0.06 + 0.27 + 0.18 + 0.18 + 0.17 +
                    // 0.14 = 1.00.
                    var colssz = new List<(double, string, Action<Paragraph, Snapshot>)>
                    {
                        ( 0.060, Doc.Report_Id, (p, o) => Helpers.Put(p, o.Mark.ToString(), Fonts.CreateFont("regular", "10pt", Palette.DarkGray)) ),
                        ( 0.270, Doc.Report_SnapshotName, (p, o) => Helpers.PutLink(p, o.Name, Fonts.CreateFont("bold", "10pt", Palette.Blue), GetElementBookmarkName(o)) ),
                        ( 0.180, Doc.Report_BeginTime, (p, o) => Helpers.Put(Helpers.Put(p, FormatDate(o.BeginTime), Fonts.CreateFont("semibold", "8pt", Palette.Black)), FormatTime(o.BeginTime), Fonts.CreateFont("regular", "8pt", Palette.DarkGray)) ),
                        ( 0.180, Doc.Report_EndTime, (p, o) => Helpers.Put(Helpers.Put(p, FormatDate(o.EndTime), Fonts.CreateFont("semibold", "8pt", Palette.Black)), FormatTime(o.EndTime), Fonts.CreateFont("regular", "8pt", Palette.DarkGray)) ),
                        ( 0.170, Doc.Report_Duration, (p, o) => Helpers.Put(p, FormatDuration(o.Duration), Fonts.CreateFont("semibold", "10pt", Palette.Black)) ),
                        ( 0.140, Doc.Report_DataPointCount, (p, o) => Helpers.Put(p, o.WorkElementCount.ToString(), Fonts.CreateFont("semibold", "10pt", Palette.Black)) ),
                    };
                    // Snapshot names link to "Snapshot_{zone}_{snapshot}" bookmarks, which
                    // CreateSnapshotPages adds to each snapshot heading.
                    section.Add(Tables.CreateDataTable(section.PageSetup, colssz, zone.Snapshots));
                    break;
                case ReportType.Planning:
                    // Planning snapshot shares: 0.09 + 0.31 + 0.23 + 0.23 + 0.14 = 1.00. The
                    // duration column is dropped and names are violet.
                    var colspz = new List<(double, string, Action<Paragraph, Snapshot>)>
                    {
                        ( 0.090, Doc.Report_Id, (p, o) => Helpers.Put(p, o.Mark.ToString(), Fonts.CreateFont("regular", "10pt", Palette.DarkGray)) ),
                        ( 0.310, Doc.Report_SnapshotName, (p, o) => Helpers.PutLink(p, o.Name, Fonts.CreateFont("bold", "10pt", Palette.Violet), GetElementBookmarkName(o)) ),
                        ( 0.230, Doc.Report_CreationTime, (p, o) => Helpers.Put(Helpers.Put(p, FormatDate(o.BeginTime), Fonts.CreateFont("semibold", "8pt", Palette.Black)), FormatTime(o.BeginTime), Fonts.CreateFont("regular", "8pt", Palette.DarkGray)) ),
                        ( 0.230, Doc.Report_ChangingTime, (p, o) => Helpers.Put(Helpers.Put(p, FormatDate(o.EndTime), Fonts.CreateFont("semibold", "8pt", Palette.Black)), FormatTime(o.EndTime), Fonts.CreateFont("regular", "8pt", Palette.DarkGray)) ),
                        ( 0.140, Doc.Report_RouterCount, (p, o) => Helpers.Put(p, o.WorkElementCount.ToString(), Fonts.CreateFont("semibold", "10pt", Palette.Black)) ),
                    };
                    // Rows follow zone.Snapshots order, the same order CreateAdvancedReport uses
                    // to build snapshot sections.
                    section.Add(Tables.CreateDataTable(section.PageSetup, colspz, zone.Snapshots));
                    break;
            }

            // adding footer table to the section
            section.Footers.Primary.Add(Tables.CreateFooterTable(section.PageSetup, options.IsAppReferenceVisible, GetPixelImage(options.Type)));
        }

        /// <summary>
        /// Create snapshot page
        /// </summary>
        /// <param name="document">Document</param>
        /// <param name="level">Outline level</param>
        /// <param name="breadcrumbs">Breadcrumbs list</param>
        /// <param name="snapshot">Snapshot</param>
        /// <param name="options">Standard report options</param>
        static void CreateSnapshotPages(Document document, OutlineLevel level, Stack<(string, string)> breadcrumbs, Snapshot snapshot, BaseReportOptions options)
        {
            // creating section
            Section section = document.AddSection();

            // setting up margins
            Helpers.SetPageSetup(section, document,
                PageFormat.A4, "2cm", "2cm", "1cm", "2cm", false, false, "1cm", "1cm");

            // adding header table to the section
            section.Headers.Primary.Add(Tables.CreateHeaderTable(section.PageSetup, GetPixelImage(options.Type), GetSeparatorImage(options.Type), breadcrumbs.Reverse().ToArray()));

            // adding empty paragraph
            section.AddParagraph().Format.SpaceAfter = "30pt";

            // adding title paragraph
            Paragraph heading = section.AddParagraph();
            // Snapshots sit one outline level below zones. The header breadcrumbs here end with
            // the snapshot itself.
            heading.Format.OutlineLevel = level;
            heading.Format.Font = Fonts.CreateFont("semibold", "20pt", Palette.DarkGray);
            heading.Format.LeftIndent = Unit.Zero;
            heading.Format.RightIndent = Unit.Zero;
            heading.Format.SpaceAfter = "30pt";
            // For zone Mark 3 and snapshot Mark 2, the bookmark is "Snapshot_3_2", the name the
            // contents page and zone table link to.
            heading.AddBookmark(GetElementBookmarkName(snapshot), true);
            heading.AddText(GetElementCaptionBegin(snapshot));
            // The caption's first part comes from the Report_Snapshot format filled with the
            // parent zone mark and this snapshot's mark.
            heading.AddFormattedText(GetElementCaptionEnd(snapshot), Fonts.CreateFont("extrabold", "20pt", Palette.Black));

            // adding heatmap count table
            section.Add(Tables.CreatePropertyTable(section.PageSetup, Images.Heatmaps, Doc.Report_VisualizationCount, snapshot.HeatmapCount.ToString()));

            // adding description table
            if (snapshot.Description != string.Empty)
                section.Add(Tables.CreateDescriptionTable(section.PageSetup, Doc.Report_SnapshotDescription, snapshot.Description));

            // adding empty paragraph
            section.AddParagraph().Format.SpaceAfter = "10pt";

            // adding timestamp information table
            switch (options.Type)
            {
                // Same type-specific timing layout as the project and zone pages, here using the
                // snapshot's own values.
                case ReportType.Survey:
                    section.Add(Tables.CreateSurveyTimingInfoTable(section.PageSetup, FormatDuration(snapshot.Duration), FormatDate(snapshot.BeginTime), FormatTime(snapshot.BeginTime), FormatDate(snapshot.EndTime), FormatTime(snapshot.EndTime)));
                    break;
                case ReportType.Planning:
                    section.Add(Tables.CreatePlanningTimingInfoTable(section.PageSetup, FormatDate(snapshot.BeginTime), FormatTime(snapshot.BeginTime), FormatDate(snapshot.EndTime), FormatTime(snapshot.EndTime)));
                    break;
            }

            // adding empty paragraph
            section.AddParagraph().Format.SpaceAfter = "15pt";

            // adding statistics table
            switch (options.Type)
            {
                case ReportType.Survey:
                    // A single statistics tuple: the snapshot has no child zones or snapshots to
                    // count.
                    var dataPointsss = (Images.SurveyDataPointElement, Doc.Report_DataPointCount, snapshot.WorkElementCount.ToString());
                    section.Add(Tables.CreateStatisticsTable(section.PageSetup, dataPointsss));
                    break;
                case ReportType.Planning:
                    // Planning shows the router icon and label for the same WorkElementCount.
                    var dataPointsps = (Images.PlanningRouterElement, Doc.Report_RouterCount, snapshot.WorkElementCount.ToString());
                    section.Add(Tables.CreateStatisticsTable(section.PageSetup, dataPointsps));
                    break;
            }

            // adding footer table to the section
            section.Footers.Primary.Add(Tables.CreateFooterTable(section.PageSetup, options.IsAppReferenceVisible, GetPixelImage(options.Type)));
        }

        /// <summary>
        /// Create heatmap page
        /// </summary>
        /// <param name="document">Document</param>
        /// <param name="level">Outline level</param>
        /// <param name="breadcrumbs">Breadcrumbs list</param>
        /// <param name="heatmap">Heatmap</param>
        /// <param name="options">Standard report options</param>
        static void CreateHeatmapPages(Document document, OutlineLevel level, Stack<(string, string)> breadcrumbs, HeatmapBase heatmap, BaseReportOptions options)
        {
            // creating section
            Section section = document.AddSection();

            // setting up margins
            Helpers.SetPageSetup(section, document,
                PageFormat.A4, "2cm", "2cm", "1cm", "2cm", false, false, "1cm", "1cm");

            // adding header table to the section
            section.Headers.Primary.Add(Tables.CreateHeaderTable(section.PageSetup, GetPixelImage(options.Type), GetSeparatorImage(options.Type), breadcrumbs.Reverse().ToArray()));

            // adding empty paragraph
            section.AddParagraph().Format.SpaceAfter = "30pt";

            // adding title paragraph
            Paragraph heading = section.AddParagraph();
            // The heading uses 16pt instead of the 20pt of the other element pages, and its level
            // is the deepest one in the outline.
            heading.Format.OutlineLevel = level;
            heading.Format.Font = Fonts.CreateFont("semibold", "16pt", Palette.DarkGray);
            heading.Format.LeftIndent = Unit.Zero;
            heading.Format.RightIndent = Unit.Zero;
            heading.Format.SpaceAfter = "30pt";
            // For the advanced report the bookmark is "Heatmap_{zone}_{snapshot}_{heatmap}"; in
            // the quick report it is "Heatmap". No contents line links to it.
            heading.AddBookmark(GetElementBookmarkName(heatmap), true);
            heading.AddText(GetElementCaptionBegin(heatmap));
            heading.AddFormattedText(GetElementCaptionEnd(heatmap), Fonts.CreateFont("extrabold", "16pt", Palette.Black));

            // rendering map image
            ImageData map = heatmap.MapRenderOperation?.InvokeOperation<ImageData>();

            // taking legend image
            ImageData legend = heatmap.MapLegend;

            // adding heatmap render table
            Image row;
            // One row per property, as (icon, value, name).
            var rows = new List<(Image, string, string)>();
            foreach (Property property in heatmap.Properties)
            {
                // Only PropertyType.Good gets the good icon. Every other property type is shown
                // with the bad icon.
                row = (property.Type == PropertyType.Good) ? Images.Good : Images.Bad;
                rows.Add((row, property.Value, property.Name));
            }
            // map is null when the heatmap has no MapRenderOperation, because of the
            // null-conditional call above. The legend is passed as the heatmap provides it.
            section.Add(Tables.CreateHeatmapTable(section.PageSetup, map, legend, rows));

            // adding heatmap info text table
            var hw = heatmap as Heatmap;
            // The as cast yields null for any HeatmapBase that is not a Heatmap, so such heatmaps
            // skip this table. A Heatmap needs HasPerAccessPointImages set and a non-null path.
            if (hw != null && hw.HasPerAccessPointImages && hw.PerAccessPointImagesPath != null)
            {
                // The path is passed as is; no check here that it exists on disk.
                section.Add(Tables.CreateHeatmapInfoTable(section.PageSetup, hw.PerAccessPointImagesPath));
            }

            // adding network table
            if (options.IsNetworkTableVisible && heatmap.AccessPointCount != 0)
            {
                // The network table starts on a new page, so the map and property rows keep the
                // first page. It is added only when the option is on and at least one access point
                // exists.
                section.AddPageBreak();

                // adding empty paragraph
                section.AddParagraph().Format.SpaceAfter = "15pt";
            
                // Columns differ by report type: Survey includes BSSID, Planning does not. Any
                // other type adds only the page break and spacing.
                switch (options.Type)
                {
                    case ReportType.Survey:
                        // Survey shares: 0.06 + 0.19 + 0.16 + 0.12 + 0.09 + 0.15 + 0.11 + 0.12 =
                        // 1.00.
                        var colsss = new List<(double, string, Action<Paragraph, AccessPoint>)>
                        {
                             ( 0.060, Doc.Report_Id, (p, o) => Helpers.Put(p, o.Mark.ToString(), Fonts.CreateFont("regular", "10pt", Palette.DarkGray)) ),
                             ( 0.190, Doc.Report_Ssid, (p, o) => Helpers.Put(p, o.Ssid, Fonts.CreateFont("semibold", "8pt", Palette.Black)) ),
                             ( 0.160, Doc.Report_Bssid, (p, o) => Helpers.Put(p, o.Bssid, Fonts.CreateFont("regular", "8pt", Palette.DarkGray)) ),
                             ( 0.120, Doc.Report_Channel, (p, o) => Helpers.Put(p, o.Channel, Fonts.CreateFont("regular", "8pt", Palette.DarkGray)) ),
                             ( 0.090, Doc.Report_PhyTypes, (p, o) => Helpers.Put(p, o.Phy, Fonts.CreateFont("regular", "10pt", Palette.DarkGray)) ),
                             ( 0.150, Doc.Report_Security, (p, o) => Helpers.Put(p, o.Security, Fonts.CreateFont("regular", "8pt", Palette.DarkGray)) ),
                             ( 0.110, GetColumnHeader(heatmap.ParameterType), (p, o) => Helpers.Put(p, o.MaxValue, Fonts.CreateFont("semibold", "8pt", Palette.Black)) ),
                             ( 0.120, Doc.Report_Vendor, (p, o) => Helpers.Put(p, o.Vendor, Fonts.CreateFont("regular", "8pt", Palette.DarkGray)) ),
                        };
                        // The max-value column header comes from GetColumnHeader for the heatmap's
                        // parameter type, so the same table shows RSSI, SNR, throughput and so on.
                        section.Add(Tables.CreateDataTable(section.PageSetup, colsss, heatmap.AccessPoints));
                        break;
                    case ReportType.Planning:
                        // Planning shares: 0.06 + 0.25 + 0.15 + 0.11 + 0.12 + 0.14 + 0.17 = 1.00.
                        // Removing BSSID widened the SSID and vendor columns.
                        var colspp = new List<(double, string, Action<Paragraph, AccessPoint>)>
                        {
                             ( 0.060, Doc.Report_Id, (p, o) => Helpers.Put(p, o.Mark.ToString(), Fonts.CreateFont("regular", "10pt", Palette.DarkGray)) ),
                             ( 0.250, Doc.Report_Ssid, (p, o) => Helpers.Put(p, o.Ssid, Fonts.CreateFont("semibold", "8pt", Palette.Black)) ),
                             ( 0.150, Doc.Report_Channel, (p, o) => Helpers.Put(p, o.Channel, Fonts.CreateFont("regular", "8pt", Palette.DarkGray)) ),
                             ( 0.110, Doc.Report_PhyTypes, (p, o) => Helpers.Put(p, o.Phy, Fonts.CreateFont("regular", "10pt", Palette.DarkGray)) ),
                             ( 0.120, Doc.Report_Security, (p, o) => Helpers.Put(p, o.Security, Fonts.CreateFont("regular", "8pt", Palette.DarkGray)) ),
                             ( 0.140, GetColumnHeader(heatmap.ParameterType), (p, o) => Helpers.Put(p, o.MaxValue, Fonts.CreateFont("semibold", "8pt", Palette.Black)) ),
                             ( 0.170, Doc.Report_Vendor, (p, o) => Helpers.Put(p, o.Vendor, Fonts.CreateFont("regular", "8pt", Palette.DarkGray)) ),
                        };
                        // Rows follow heatmap.AccessPoints order; no sorting is applied here.
                        section.Add(Tables.CreateDataTable(section.PageSetup, colspp, heatmap.AccessPoints));
                        break;
                }
            }

            // adding footer table to the section
            section.Footers.Primary.Add(Tables.CreateFooterTable(section.PageSetup, options.IsAppReferenceVisible, GetPixelImage(options.Type)));
        }

        #endregion

        #region Temporaries

        /// <summary>
        /// Convert report type to header string
        /// </summary>
        /// <param name="type">Report type</param>
        /// <returns>Report header string</returns>
        static string GetReportHeader(ReportType type)
        {
            // The default branch is listed first, but C# matches the explicit cases regardless of
            // order. Any other ReportType gives an empty header.
            switch (type)
            {
                default: return string.Empty;
                // The first-page header is upper-cased with the current culture. The contents
                // breadcrumb from GetTocBreadcrumbFor keeps the original case.
                case ReportType.Survey: return Doc.Report_SurveyTitle.ToUpper();
                case ReportType.Planning: return Doc.Report_PlanningTitle.ToUpper();
            }
        }

        /// <summary>
        /// Format executor and date to application attribution string
        /// </summary>
        /// <param name="executor">Executor name</param>
        /// <param name="date">Date string</param>
        /// <returns>Formatted string</returns>
        static string FormatExecutorAndDate(string executor, string date)
        {
            // For executor "X" and date "D", the result is Doc.App_By filled with "X, D". With
            // only the executor, it is App_By filled with "X". With only the date, it is "D"
            // alone. When both are empty it returns null.
            if (executor != string.Empty && date != string.Empty)
                return string.Format(Doc.App_By, executor + ", " + date);
            else if (executor != string.Empty)
                return string.Format(Doc.App_By, executor);
            else if (date != string.Empty)
                return date;
            else
                return null;
        }

        /// <summary>
        /// Fills the application name into the type's description resource, for the title page
        /// footer. Other report types get an empty string.
        /// </summary>
        static string GetAppDescription(string appname, ReportType type)
        {
            switch (type)
            {
                default: return string.Empty;
                case ReportType.Survey: return string.Format(Doc.Report_SurveyDescription, appname);
                case ReportType.Planning: return string.Format(Doc.Report_PlanningDescription, appname);
            }
        }

        /// <summary>
        /// Convert report type to toc breadcrumb string
        /// </summary>
        /// <param name="type">Report type</param>
        /// <returns>Toc breadcrumb string</returns>
        static string GetTocBreadcrumbFor(ReportType type)
        {
            // Used only as the bottom breadcrumb on the contents page. Its bookmark part is
            // string.Empty, and it is popped before the project entry is pushed.
            switch (type)
            {
                default: return string.Empty;
                case ReportType.Survey: return Doc.Report_SurveyTitle;
                case ReportType.Planning: return Doc.Report_PlanningTitle;
            }
        }

        /// <summary>
        /// Convert report type to pixel image
        /// </summary>
        /// <param name="type">Report type</param>
        /// <returns>Pixel image</returns>
        static Image GetPixelImage(ReportType type)
        {
            // Images.Transparent is the fallback for unknown report types, so headers and footers
            // still receive an image.
            switch (type)
            {
                default: return Images.Transparent;
                case ReportType.Survey: return Images.SurveyPixel;
                case ReportType.Planning: return Images.PlanningPixel;
            }
        }

        /// <summary>
        /// Convert report type to separator image
        /// </summary>
        /// <param name="type">Report type</param>
        /// <returns>Separator image</returns>
        static Image GetSeparatorImage(ReportType type)
        {
            // The separator image is passed to CreateHeaderTable together with the breadcrumb
            // array.
            switch (type)
            {
                default: return Images.Transparent;
                case ReportType.Survey: return Images.SurveyArrow;
                case ReportType.Planning: return Images.PlanningArrow;
            }
        }

        /// <summary>
        /// Convert element to image
        /// </summary>
        /// <param name="element">Element</param>
        /// <param name="type">Report type</param>
        /// <returns>Element image</returns>
        static Image GetElementImage(object element, ReportType type)
        {
            // The element is checked against Project, then Zone, then Snapshot. Other kinds,
            // heatmaps included, get the transparent image, but the contents page asks only for
            // these three.
            if (element is Project)
                switch (type)
                {
                    default: return Images.Transparent;
                    case ReportType.Survey: return Images.SurveyProjectElement;
                    case ReportType.Planning: return Images.PlanningProjectElement;
                }

            // Used by the contents page for zone lines; the icon depends on the report type.
            if (element is Zone)
                switch (type)
                {
                    default: return Images.Transparent;
                    case ReportType.Survey: return Images.SurveyZoneElement;
                    case ReportType.Planning: return Images.PlanningZoneElement;
                }

            // Snapshot lines on the contents page get type-specific icons like zones do.
            if (element is Snapshot)
                switch (type)
                {
                    default: return Images.Transparent;
                    case ReportType.Survey: return Images.SurveySnapshotElement;
                    case ReportType.Planning: return Images.PlanningSnapshotElement;
                }

            return Images.Transparent;
        }

        /// <summary>
        /// Convert element to caption begin
        /// </summary>
        /// <param name="element">Element</param>
        /// <returns>Element caption begin</returns>
        static string GetElementCaptionBegin(object element)
        {
            // Each caption part ends with a space so the name from GetElementCaptionEnd can be
            // appended directly. Marks come from the element's parents: for a heatmap, grandparent
            // zone, parent snapshot, then its own.
            switch (element)
            {
                case Project _: return Doc.Report_GeneralInfo + " ";
                case Zone zone: return string.Format(Doc.Report_Zone, zone.Mark) + " ";
                case Snapshot snapshot: return string.Format(Doc.Report_Snapshot, snapshot.Parent.Mark, snapshot.Mark) + " ";
                // Parent.Parent must be non-null for a Heatmap, since its zone mark is read
                // through it.
                case Heatmap heatmap: return string.Format(Doc.Report_Visualization, heatmap.Parent.Parent.Mark, heatmap.Parent.Mark, heatmap.Mark) + " ";
                // A SingleHeatmap has no parents to number from, so it gets the fixed
                // Report_VisualizationSingle text.
                case SingleHeatmap _: return Doc.Report_VisualizationSingle + " ";

                // Unknown element kinds get an empty caption start.
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Convert element to caption end
        /// </summary>
        /// <param name="element">Element</param>
        /// <returns>Element caption end</returns>
        static string GetElementCaptionEnd(object element)
        {
            // The second caption part is the element's plain name, shown in extrabold. Unknown
            // kinds yield an empty string.
            switch (element)
            {
                case Project project: return project.Name;
                case Zone zone: return zone.Name;
                case Snapshot snapshot: return snapshot.Name;
                case Heatmap heatmap: return heatmap.Name;
                case SingleHeatmap heatmap: return heatmap.Name;

                default: return string.Empty;
            }
        }
        
        /// <summary>
        /// Convert element to bookmark name
        /// </summary>
        /// <param name="element">Element</param>
        /// <returns>Element bookmark name</returns>
        static string GetElementBookmarkName(object element)
        {
            // Bookmark names encode the element's path of marks. For example, zone 3 gives
            // "Zone_3", its snapshot 2 gives "Snapshot_3_2", and that snapshot's heatmap 5 gives
            // "Heatmap_3_2_5". Names are distinct only while marks are distinct among siblings.
            switch (element)
            {
                // One project per document, so a fixed name is enough.
                case Project _: return "Project";
                case Zone zone: return string.Format("Zone_{0}", zone.Mark);
                case Snapshot snapshot: return string.Format("Snapshot_{0}_{1}", snapshot.Parent.Mark, snapshot.Mark);
                case Heatmap heatmap: return string.Format("Heatmap_{0}_{1}_{2}", heatmap.Parent.Parent.Mark, heatmap.Parent.Mark, heatmap.Mark);
                // A quick report holds exactly one heatmap, so a fixed name cannot collide.
                case SingleHeatmap _: return "Heatmap";

                default: return string.Empty;
            }
        }

        /// <summary>
        /// Get string of formatted map size
        /// </summary>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="units">Units</param>
        /// <returns>Formatted map size</returns>
        static string FormatMapSize(double width, double height, string units)
        {
            // "#0.##" keeps at least one integer digit and at most two decimals. Width 12.5,
            // height 8 and units "m" give "12.5 x 8 m", and 3.14159 becomes "3.14". The decimal
            // separator follows the current culture.
            return string.Format("{0:#0.##} x {1:#0.##} {2}", width, height, units);
        }

        /// <summary>
        /// Get string of formatted duration
        /// </summary>
        /// <param name="time">Time</param>
        /// <returns>Duration string</returns>
        static string FormatDuration(TimeSpan time)
        {
            // Whole days are counted into the hours. For example, 1 day 2 h shows as "26 h".
            string h = ((int)time.TotalHours != 0) ? string.Format("{0} {1}", (int)time.TotalHours, Doc.App_HoursTiny) : string.Empty;
            // m is never empty: zero minutes become "1" plus the label. So 45 seconds shows as one
            // minute, seconds are dropped, and 2 h 30 min shows hours then "30" with the minutes
            // label.
            string m = (time.Minutes != 0) ? string.Format("{0} {1}", time.Minutes, Doc.App_MinutesShort) : "1 " + Doc.App_MinutesShort;
            // Because m is never empty, the space is added exactly when the hours part is present.
            return h + ((h != string.Empty && m != string.Empty) ? " " : string.Empty) + m;
        }
        
        /// <summary>
        /// Get string of formatted date
        /// </summary>
        /// <param name="date">Date</param>
        /// <returns>Date string</returns>
        static string FormatDate(DateTime date)
        {
            // ToLocalTime treats a Kind of Utc or Unspecified as UTC and converts it. A Local
            // value is left unchanged. "d" is the current culture's short date pattern.
            return date.ToLocalTime().ToString("d");
        }

        /// <summary>
        /// Get string of formatted time
        /// </summary>
        /// <param name="date">Date</param>
        /// <returns>Time string</returns>
        static string FormatTime(DateTime date)
        {
            // The leading space lets this text follow a date directly, as in the per-item tables'
            // date-then-time cells. "T" is the current culture's long time pattern.
            return string.Format(" {0} {1:T}", Doc.App_At, date.ToLocalTime());
        }

        /// <summary>
        /// Get access point maximum column header string
        /// </summary>
        /// <param name="type">Access point parameter type</param>
        /// <returns>Maximum column header string</returns>
        static string GetColumnHeader(AccessPointParameterType type)
        {
            // Maps each parameter type to its "max" column header in the access point tables.
            switch (type)
            {
                case AccessPointParameterType.Rssi: return Doc.Report_MaxRssi;
                case AccessPointParameterType.Sir: return Doc.Report_MaxSir;
                case AccessPointParameterType.Noise: return Doc.Report_MaxNoise;
                case AccessPointParameterType.Snr: return Doc.Report_MaxSnr;
                case AccessPointParameterType.Download: return Doc.Report_MaxDownload;
                case AccessPointParameterType.Upload: return Doc.Report_MaxUpload;
                case AccessPointParameterType.Transmit: return Doc.Report_MaxTransmit;
                case AccessPointParameterType.IperfTcpDownload: return Doc.Report_MaxIperfTcpDownload;
                case AccessPointParameterType.IperfTcpUpload: return Doc.Report_MaxIperfTcpUpload;
                case AccessPointParameterType.IperfUdpDownload: return Doc.Report_MaxIperfUdpDownload;
                case AccessPointParameterType.IperfUdpUpload: return Doc.Report_MaxIperfUdpUpload;
                case AccessPointParameterType.IperfUdpJitter: return Doc.Report_MaxIperfUdpJitter;
                // Parameter types not listed give an empty column header; the table still renders
                // their values.
                default: return string.Empty;
            }
        }

        #endregion
    }
}
