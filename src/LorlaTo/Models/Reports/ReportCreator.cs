/*
 * Builds PDF reports from a project model with MigraDocCore and PdfSharpCore and returns the
 * rendered file as bytes. The advanced report walks the tree project → buildings → zones →
 * snapshots → heatmaps. It adds one document section per element in that order, while a stack of
 * breadcrumbs tracks the path shown in each page header and progress events report how many render
 * operations and heatmaps are done. The quick report builds the pages of one heatmap alone. Both
 * share the caption, bookmark-name, image and formatting helpers, so contents lines, table links
 * and page bookmarks resolve to the same names. The constructor sets process-wide font and image
 * settings that rendering relies on, and both public methods call Images.Delete when they end,
 * whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using BaseFramework.Exceptions;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using LorlaTo.Base.Enums;
using LorlaTo.Models.Reports.Data;
using LorlaTo.Models.Reports.Options;
using LorlaTo.Reports;
using LorlaTo.Resources.Strings;
using PdfSharpCore.Fonts;
using PdfSharpCore.Pdf;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;
using Building = LorlaTo.Models.Reports.Data.Building;
using Heatmap = LorlaTo.Models.Reports.Data.Heatmap;
using Image = MigraDocCore.DocumentObjectModel.Shapes.Image;
using Project = LorlaTo.Models.Reports.Data.Project;
using Shape = MigraDocCore.DocumentObjectModel.Shapes.Shape;
using Unit = MigraDocCore.DocumentObjectModel.Unit;
using Zone = LorlaTo.Models.Reports.Data.Zone;

// ReSharper disable CyclomaticComplexity

namespace LorlaTo.Models.Reports
{
	/// <summary>
	/// Its only field is the progress event, so no report data is kept between calls; the font and
	/// image settings it touches are static and shared by the whole process.
	/// </summary>
	public class ReportCreator
	{
		/// <summary>
		/// Raised with the done and total counts and, inside the zone loop, with parts naming the
		/// building, zone, snapshot and heatmap being worked on; subscribers run on the building
		/// thread, between document steps.
		/// </summary>
		public event ReportProgressChangedEventHandler ReportProgressChanged;

		/// <summary>
		/// GlobalFontSettings and ImageSource.ImageSourceImpl are static, so each new instance
		/// replaces the font resolver and image source for every PDF rendered afterwards in the
		/// process, not only for this instance.
		/// </summary>
		public ReportCreator()
		{
			GlobalFontSettings.FontResolver = new Fonts();
			// Unicode encoding lets text outside the basic Western character set be written into
			// the PDF; RenderDocument asks the renderer for Unicode too, so both settings agree.
			GlobalFontSettings.DefaultFontEncoding = PdfFontEncoding.Unicode;
			// MigraDocCore reads the images' files through the ImageSharp source PdfSharpCore ships.
			ImageSource.ImageSourceImpl = new ImageSharpImageSource<Rgba32>();
		}

		/// <summary>
		/// Builds the whole report in document order: title, contents, general info, then each
		/// building with its zones, snapshots and heatmaps. The options decide which front pages
		/// exist, and that in turn decides the outline level at which each later heading starts.
		/// Cancellation is checked between steps and is rethrown unchanged; any other exception is
		/// wrapped in RuntimeException, so callers see two kinds of failure.
		/// </summary>
		public byte[] CreateAdvancedReport(Project project, AdvancedReportOptions options, CancellationToken cancel)
		{
			try
			{
				// The progress total counts one unit per heatmap, one per render operation and one
				// final unit for rendering the PDF. Example: 3 heatmaps and 4 render operations
				// give a total of 8, reached only after RenderDocument returns.
				var totalWork = project.HeatmapCount + project.RenderOperationCount + 1;
				// Counts finished render operations and heatmaps; it is only ever incremented, so
				// progress events never go backwards.
				var currentWork = 0;
				// A token cancelled before the call stops the method before any event is raised or
				// any section is built.
				cancel.ThrowIfCancellationRequested();
				// The first event reports zero of the total, so a listener can show the work as
				// started before any page exists.
				OnReportProgressChanged(new ReportProgressChangedEventArgs(currentWork, totalWork));

				// The document is only a tree of sections, paragraphs and tables until
				// RenderDocument lays it out; no PDF bytes exist before that call.
				var document = new Document();
				// The top of the stack is the innermost element; each page builder reverses it, so
				// its header reads from the root down to the current element.
				var breadcrumbs = new Stack<(string Text, string BookmarkName)>();

				if (options.IsTitlePageIncluded)
				{
					// A title page, when present, always takes Level1 and becomes the parent
					// outline entry of everything after it.
					CreateTitlePages(document, OutlineLevel.Level1, project, options);
				}

				cancel.ThrowIfCancellationRequested();
				// The first breadcrumb is the report type title, used only while the contents
				// pages are built; it is swapped for the project name right after.
				breadcrumbs.Push((GetTocBreadcrumbFor(options.Type), string.Empty));

				// A null or empty group of unbound zones is treated as absent, so it is never
				// appended to the building list or shown in tables.
				var otherGroupExists = project.OtherZonesGrouped != null && 0 < project.OtherZonesGrouped.ZoneCount;
				if (options.IsTocPageIncluded)
				{
					// The contents heading is Level1 only when there is no title page above it;
					// otherwise it nests one level below the title.
					CreateTocPages(document, !options.IsTitlePageIncluded ? OutlineLevel.Level1 : OutlineLevel.Level2,
						breadcrumbs, project, options, otherGroupExists);
				}

				cancel.ThrowIfCancellationRequested();
				// Every Push in this method is matched by a Pop on the same level, so each section
				// header sees exactly the path from the project down to the current element.
				breadcrumbs.Pop();
				breadcrumbs.Push((project.Name, GetElementBookmarkName(project)));

				if (options.IsGeneralInfoIncluded)
				{
					// General info reaches Level1 only when neither a title page nor a contents
					// page precedes it.
					CreateProjectPages(document,
						!options.IsTitlePageIncluded && !options.IsTocPageIncluded ? OutlineLevel.Level1 : OutlineLevel.Level2, breadcrumbs,
						project, options, otherGroupExists);
				}

				cancel.ThrowIfCancellationRequested();
				// Planning reports are grouped by building only when at least one real, non-pseudo
				// building has zones; otherwise, and always for Survey, the zones are laid out
				// flat without building pages.
				var hasBuildingsWithZones = project.Buildings.Any(b => !b.IsPseudo && 0 < b.ZoneCount);
				var flatten = options.Type == ReportType.Survey || !hasBuildingsWithZones;
				List<Building> list;
				if (flatten)
				{
					// In flat mode the list starts empty, so the only zones visited are those of
					// the unbound-zone group added below; zones of real buildings do not appear in
					// a flat report.
					list = new List<Building>();
				}
				else
				{
					// ToList makes a new list, so the pseudo group added below stays out of
					// project.Buildings.
					list = project.Buildings.ToList();
				}

				// The list is always a fresh copy, so appending the pseudo group does not change
				// project.Buildings.
				var buildings = list;
				if (otherGroupExists)
				{
					buildings.Add(project.OtherZonesGrouped);
				}

				// In grouped mode this visits the real buildings in their stored order and then
				// the unbound-zone group; in flat mode it visits the group alone, if it exists.
				foreach (var building in buildings)
				{
					// Checked once per building, before its pages, so a cancellation is seen
					// before the next section is started.
					cancel.ThrowIfCancellationRequested();

					// Building pages and the building breadcrumb exist only in grouped mode; the
					// matching Pop below is guarded by the same flag.
					if (!flatten)
					{
						breadcrumbs.Push((
							building.IsPseudo ? Resources.Strings.Doc.Report_OtherZones : building.Name,
							GetElementBookmarkName(building)));
						// The outline level drops to Level1 only when no title, contents or
						// general info page exists above it to act as the parent entry.
						CreateBuildingPages(document,
							!options.IsTitlePageIncluded && !options.IsTocPageIncluded && !options.IsGeneralInfoIncluded
								? OutlineLevel.Level1
								: OutlineLevel.Level2, breadcrumbs, building, options);
					}

					cancel.ThrowIfCancellationRequested();
					// Zones are walked in their stored order; their pages, with those of their
					// snapshots and heatmaps, follow the building page directly.
					foreach (var zone in building.Zones)
					{
						ReportProgressChangedEventArgs.Part buildingPart;
						bool isFirst;
						// In flat mode the events carry no building part and isFirst is true for
						// every zone, since no building level is shown.
						if (flatten || !hasBuildingsWithZones)
						{
							buildingPart = null;
							isFirst = true;
						}
						else
						{
							// The pseudo group is reported as the last building, with both mark
							// and total set to the building count, since it has no mark of its
							// own.
							if (building.IsPseudo)
							{
								buildingPart = new ReportProgressChangedEventArgs.Part(Resources.Strings.Doc.Report_OtherZones,
									buildings.Count, buildings.Count);
								isFirst = true;
							}
							else
							{
								// Real buildings are reported by their own Mark against the
								// project's building count, so a listener can show, for example,
								// building 2 of 3.
								buildingPart = new ReportProgressChangedEventArgs.Part(building.Name, building.Mark, project.BuildingCount);
								// With a single real building the building part is shown as the
								// first one for every zone.
								isFirst = project.BuildingCount == 1;
							}
						}

						// The zone total is the count of zones in the current building, not in the
						// project, so numbering restarts with each building.
						var zonePart = new ReportProgressChangedEventArgs.Part(zone.Name, zone.Mark, building.Zones.Count());

						// One event per zone, sent before its pages are built, carrying the work
						// count reached so far.
						OnReportProgressChanged(new ReportProgressChangedEventArgs(currentWork, totalWork, buildingPart, isFirst,
							zonePart, null, null));
						cancel.ThrowIfCancellationRequested();
						// The zone is pushed before CreateZonePages runs, so the zone's own page
						// header already ends with the zone name and its bookmark.
						breadcrumbs.Push((zone.Name, GetElementBookmarkName(zone)));

						// Flat mode puts zones one outline level higher, since no building heading
						// sits above them; snapshots and heatmaps shift the same way.
						if (flatten)
						{
							// Example: in flat mode with no title, contents or general info page,
							// a zone is Level1, its snapshots Level2 and heatmaps Level3; with any
							// front page each is one level deeper.
							CreateZonePages(document,
								!options.IsTitlePageIncluded && !options.IsTocPageIncluded && !options.IsGeneralInfoIncluded
									? OutlineLevel.Level1
									: OutlineLevel.Level2, breadcrumbs, zone, options);
						}
						else
						{
							// In grouped mode the building heading sits between, so a zone is
							// Level2 or Level3, one step below its building.
							CreateZonePages(document,
								!options.IsTitlePageIncluded && !options.IsTocPageIncluded && !options.IsGeneralInfoIncluded
									? OutlineLevel.Level2
									: OutlineLevel.Level3, breadcrumbs, zone, options);
						}

						cancel.ThrowIfCancellationRequested();
						// Snapshots of a zone are built one after another; each one's render
						// operations and heatmaps finish before the next snapshot starts.
						foreach (var snapshot in zone.Snapshots)
						{
							cancel.ThrowIfCancellationRequested();
							// The snapshot part numbers the snapshot by its Mark against the
							// zone's snapshot count.
							var snapshotPart = new ReportProgressChangedEventArgs.Part(snapshot.Name, snapshot.Mark,
								zone.SnapshotCount);
							OnReportProgressChanged(new ReportProgressChangedEventArgs(currentWork, totalWork, buildingPart, isFirst,
								zonePart, snapshotPart, null));
							// Pushed before the snapshot pages, so their header path ends with the
							// snapshot.
							breadcrumbs.Push((snapshot.Name, GetElementBookmarkName(snapshot)));

							if (flatten)
							{
								// Flat mode snapshot headings sit one level below flat zone
								// headings, at Level2 or Level3.
								CreateSnapshotPages(document,
									!options.IsTitlePageIncluded && !options.IsTocPageIncluded && !options.IsGeneralInfoIncluded
										? OutlineLevel.Level2
										: OutlineLevel.Level3, breadcrumbs, snapshot, options);
							}
							else
							{
								// Grouped mode snapshot headings sit at Level3 or Level4, one
								// below grouped zones.
								CreateSnapshotPages(document,
									!options.IsTitlePageIncluded && !options.IsTocPageIncluded && !options.IsGeneralInfoIncluded
										? OutlineLevel.Level3
										: OutlineLevel.Level4, breadcrumbs, snapshot, options);
							}

							cancel.ThrowIfCancellationRequested();
							// All render operations of a snapshot run before its heatmap pages are
							// built, and each one counts a unit of progress.
							foreach (var operation in snapshot.RenderOperations)
							{
								// The event is sent before the operation runs, so during a long
								// operation the listener shows the count of operations already
								// done.
								OnReportProgressChanged(new ReportProgressChangedEventArgs(currentWork, totalWork, buildingPart,
									isFirst,
									zonePart, snapshotPart, null));
								cancel.ThrowIfCancellationRequested();
								// Runs the operation now, ahead of the heatmap pages of this
								// snapshot; an exception from it leaves the loops and reaches the
								// catch below.
								operation.InvokeOperation<ImageData>();
								// Only a completed operation counts; a failed or cancelled one
								// does not add to the progress.
								currentWork++;
								cancel.ThrowIfCancellationRequested();
							}

							// Heatmaps are handled after all render operations of the same
							// snapshot, in their stored order.
							foreach (var heatmap in snapshot.Heatmaps)
							{
								cancel.ThrowIfCancellationRequested();
								// The heatmap part numbers the heatmap by its Mark against the
								// snapshot's heatmap count.
								var heatmapPart = new ReportProgressChangedEventArgs.Part(heatmap.Name, heatmap.Mark,
									snapshot.HeatmapCount);
								OnReportProgressChanged(new ReportProgressChangedEventArgs(currentWork, totalWork, buildingPart, isFirst,
									zonePart, snapshotPart, heatmapPart));
								// The heatmap is the deepest breadcrumb; its page header shows the
								// full path from project to heatmap.
								breadcrumbs.Push((heatmap.Name, GetElementBookmarkName(heatmap)));

								if (flatten)
								{
									// Flat mode heatmap headings sit at Level3 or Level4.
									CreateHeatmapPages(document,
										!options.IsTitlePageIncluded && !options.IsTocPageIncluded && !options.IsGeneralInfoIncluded
											? OutlineLevel.Level3
											: OutlineLevel.Level4, breadcrumbs, heatmap, options);
								}
								else
								{
									// Grouped mode heatmap headings are the deepest entries, at
									// Level4 or Level5.
									CreateHeatmapPages(document,
										!options.IsTitlePageIncluded && !options.IsTocPageIncluded && !options.IsGeneralInfoIncluded
											? OutlineLevel.Level4
											: OutlineLevel.Level5, breadcrumbs, heatmap, options);
								}

								// The counter moves after the heatmap pages are built, so the
								// progress event sent before them still reports the work done so
								// far.
								currentWork++;
								// Pops the heatmap, so the next heatmap of the same snapshot
								// starts from the snapshot path.
								breadcrumbs.Pop();
							}

							// Pops the snapshot pushed above.
							breadcrumbs.Pop();
						}

						// Pops the zone; the stack is back to the project, plus the building in
						// grouped mode.
						breadcrumbs.Pop();
					}

					if (!flatten)
					{
						// Pops the building, guarded by the same flag as its Push.
						breadcrumbs.Pop();
					}
				}

				// This pops the project breadcrumb, leaving the stack empty.
				breadcrumbs.Pop();

				// Sent once all sections are built and before rendering, which can be the longest
				// single step.
				OnReportProgressChanged(new ReportProgressChangedEventArgs(currentWork, totalWork));
				cancel.ThrowIfCancellationRequested();

				// Rendering is the final unit of work in totalWork; the counter is raised only
				// after it finishes.
				var report = RenderDocument(document);
				currentWork++;

				cancel.ThrowIfCancellationRequested();
				// The last event reports the count after rendering; the method returns only if no
				// cancellation arrived during rendering.
				OnReportProgressChanged(new ReportProgressChangedEventArgs(currentWork, totalWork));
				return report;
			}
			catch (OperationCanceledException)
			{
				// Rethrowing keeps cancellation out of the wrapper below, so callers can catch
				// OperationCanceledException directly.
				throw;
			}
			catch (Exception e)
			{
				// Every other failure, from the model, the layout or the renderer, reaches callers
				// as RuntimeException with the original as its inner exception.
				throw new RuntimeException(e);
			}
			finally
			{
				// Image cleanup runs on success, failure and cancellation alike.
				Images.Delete();
			}
		}

		/// <summary>
		/// Builds a report of one heatmap with no title, contents or element pages and raises no
		/// progress events. The breadcrumb path comes from the names stored on the heatmap itself,
		/// since no project tree is passed in.
		/// </summary>
		public byte[] CreateQuickReport(SingleHeatmap heatmap, QuickReportOptions options, CancellationToken cancel)
		{
			try
			{
				// A token cancelled before the call stops the method before any section is built.
				cancel.ThrowIfCancellationRequested();

				// Each quick report gets its own document; nothing is shared with earlier reports
				// except the static settings.
				var document = new Document();
				var breadcrumbs = new Stack<(string Text, string BookmarkName)>();
				// The quick report has no project, zone or snapshot pages, so these breadcrumbs
				// carry an empty bookmark name and link nowhere.
				breadcrumbs.Push((heatmap.ProjectName, string.Empty));
				breadcrumbs.Push((heatmap.ZoneName, string.Empty));
				breadcrumbs.Push((heatmap.SnapshotName, string.Empty));
				// Only this breadcrumb links anywhere, to the "Heatmap" bookmark that
				// GetElementBookmarkName returns for a SingleHeatmap.
				breadcrumbs.Push((heatmap.Name, GetElementBookmarkName(heatmap)));

				// A single heatmap is the only outline entry, so it sits at Level1.
				CreateHeatmapPages(document, OutlineLevel.Level1, breadcrumbs, heatmap, options);

				// Four pops match the four pushes above and leave the stack empty.
				breadcrumbs.Pop();
				breadcrumbs.Pop();
				breadcrumbs.Pop();
				breadcrumbs.Pop();

				// Rendering is the one long step here; the cancellation check after it decides
				// whether the bytes are returned.
				var report = RenderDocument(document);
				// A cancellation that arrives during rendering still throws here, and the finished
				// report is discarded.
				cancel.ThrowIfCancellationRequested();
				return report;
			}
			catch (OperationCanceledException)
			{
				// Cancellation is rethrown as it is, just as in CreateAdvancedReport.
				throw;
			}
			catch (Exception e)
			{
				// Other failures are wrapped in RuntimeException, so both public methods fail in
				// the same way.
				throw new RuntimeException(e);
			}
			finally
			{
				// Runs on success, failure and cancellation, just as in the advanced report.
				Images.Delete();
			}
		}

		/// <summary>
		/// Builds the layout and writes the PDF to memory; the false argument keeps the stream open
		/// so ToArray can read it before the using block disposes it.
		/// </summary>
		private byte[] RenderDocument(Document document)
		{
			// The using block disposes the stream only after ToArray has copied its contents into
			// the returned array.
			using (var stream = new MemoryStream())
			{
				// The true argument asks for Unicode text output, matching the default font
				// encoding set in the constructor.
				var renderer = new PdfDocumentRenderer(true)
				{
					Document = document
				};
				// Lays out every section: page breaks, headers, footers and table sizes are fixed
				// here, which is why this step takes the most time.
				renderer.RenderDocument();
				renderer.Save(stream, false);

				// ToArray copies the whole PDF, so the returned array stays valid after the stream
				// is gone.
				var data = stream.ToArray();
				return data;
			}
		}

		/// <summary>
		/// The title page uses its own first-page header and footer and a wider top margin than the
		/// other sections.
		/// </summary>
		private void CreateTitlePages(Document document, OutlineLevel level, Project project, BaseReportOptions options)
		{
			// The title page is a section of its own, so its page setup and first-page header and
			// footer do not carry over to the contents section.
			var section = document.AddSection();
			// leftAndRightInset is true only for this section; every other section passes false.
			Helpers.SetPageSetup(section, document, PageFormat.A4, "3cm", "2cm", "1cm", "2cm", leftAndRightInset: true,
				approxInset: false, approxOffsetLeft: "2cm", approxOffsetTop: "2cm");

			// The header carries the upper-case report title from GetReportHeader; for report
			// types other than Survey and Planning that title is empty.
			section.Headers.FirstPage.Add(Tables.CreateFirstPageHeaderTable(section.PageSetup, Images.Black,
				GetReportHeader(options.Type)));

			// An empty paragraph with 142pt of space after it pushes the logo down the page.
			var logoParagraph = section.AddParagraph();
			logoParagraph.Format.SpaceAfter = "142pt";
			// The logo sits in a table built to 128pt by 128pt and centred by
			// Tables.CreateCenteredImageTable.
			section.Add(Tables.CreateCenteredImageTable(project.Logo, "128pt", "128pt", true, true));

			var title = section.AddParagraph();
			// This paragraph, not the logo, carries the outline level, so the PDF outline entry is
			// the project name.
			title.Format.OutlineLevel = level;
			title.Format.Font = Fonts.CreateFont("extrabold", "40pt", Palette.Black);
			title.Format.LeftIndent = Unit.Zero;
			title.Format.RightIndent = Unit.Zero;
			title.Format.SpaceBefore = "30pt";
			title.Format.SpaceAfter = "30pt";
			// The name is upper-cased first and then given soft hyphens by Helpers.AddSoftHyphens
			// with 12, so a long name can break inside a word at the 40pt size.
			title.AddText(Helpers.AddSoftHyphens(project.Name.ToUpper(), 12));

			// Empty optional strings are skipped, but a null value is not equal to string.Empty,
			// so it still gets through these checks.
			if (project.ExecutorCompanyName != string.Empty)
			{
				// The company name goes above the executor line, in bold 16pt.
				var company = section.AddParagraph();
				company.Format.Font = Fonts.CreateFont("bold", "16pt", Palette.Black);
				company.Format.LeftIndent = Unit.Zero;
				company.Format.RightIndent = Unit.Zero;
				company.Format.SpaceBefore = "12pt";
				company.Format.SpaceAfter = "4pt";
				company.AddText(project.ExecutorCompanyName);
			}

			// This block is written when either value is present; FormatExecutorAndDate joins them
			// as they come.
			if (project.ExecutorName != string.Empty || project.Date != string.Empty)
			{
				// Regular dark-gray 16pt with 24pt of space above it sets this line apart from the
				// company name.
				var executor = section.AddParagraph();
				executor.Format.Font = Fonts.CreateFont("regular", "16pt", Palette.DarkGray);
				executor.Format.LeftIndent = Unit.Zero;
				executor.Format.RightIndent = Unit.Zero;
				executor.Format.SpaceBefore = "24pt";
				executor.Format.SpaceAfter = "4pt";
				// FormatExecutorAndDate returns the formatted executor, the date or both,
				// depending on which of them are non-empty.
				executor.AddText(FormatExecutorAndDate(project.ExecutorName, project.Date));
			}

			// The footer is added only when the app reference is visible; otherwise the title page
			// has no footer.
			if (options.IsAppReferenceVisible)
			{
				// The Survey description is used for Survey and the Planning description for every
				// other type.
				section.Footers.FirstPage.Add(Tables.CreateFirstPageFooterTable(section.PageSetup,
					options.Type == ReportType.Survey
						? Doc.Report_SurveyDescription
						: Doc.Report_PlanningDescription, project.AppName));
			}
		}

		/// <summary>
		/// Contents lines link to bookmarks that are created later in the document, so the bookmark
		/// names here must match GetElementBookmarkName as used on the target pages.
		/// </summary>
		private void CreateTocPages(Document document, OutlineLevel level,
			IReadOnlyCollection<(string Text, string BookmarkName)> breadcrumbs, Project project, AdvancedReportOptions options,
			bool otherGroupExists)
		{
			// The contents pages form their own section, started after the title section.
			var section = document.AddSection();
			Helpers.SetPageSetup(section, document, PageFormat.A4, "3cm", "2cm", "1cm", "2cm", leftAndRightInset: false,
				approxInset: false, approxOffsetLeft: "1cm", approxOffsetTop: "1cm");

			// At this point the breadcrumb stack holds only the report-type title, so the contents
			// header shows that title alone.
			section.Headers.Primary.Add(Tables.CreateHeaderTable(section.PageSetup,
				GetPixelImage(options.Type), GetSeparatorImage(options.Type), breadcrumbs.Reverse().ToArray()));

			// An empty paragraph with 30pt after it keeps the heading clear of the header table.
			var paragraph = section.AddParagraph();
			paragraph.Format.SpaceAfter = "30pt";

			var header = section.AddParagraph();
			// The heading's outline level makes the contents page an entry in the PDF outline.
			header.Format.OutlineLevel = level;
			header.Format.Font = Fonts.CreateFont("semibold", "20pt", Palette.DarkGray);
			header.Format.LeftIndent = Unit.Zero;
			header.Format.RightIndent = Unit.Zero;
			header.Format.SpaceAfter = "30pt";
			// The word is written in bold black over the paragraph's semibold dark-gray default.
			header.AddFormattedText(Doc.Report_Contents, Fonts.CreateFont("bold", "20pt", Palette.Black));

			// The general info line is written only when its page exists, since only that page
			// creates the "Project" bookmark.
			if (options.IsGeneralInfoIncluded)
			{
				// The last argument follows the depth of the entry: 0 for the project, buildings
				// and flat zones, 1 for zones in buildings and flat snapshots, 2 for snapshots in
				// buildings.
				section.Add(Tables.CreateTocLineTable(section.PageSetup, GetElementImage(project, options.Type),
					GetElementCaptionBegin(project), GetElementCaptionEnd(project), GetElementBookmarkName(project), 0));
			}

			var hasBuildingsWithZones = project.Buildings.Any(b => !b.IsPseudo && 0 < b.ZoneCount);
			// This uses the same grouping test as CreateAdvancedReport; if the two differ,
			// contents lines point at pages that do not exist. In flat mode
			// project.OtherZonesGrouped is read without a null check.
			if (options.Type == ReportType.Survey || !hasBuildingsWithZones)
			{
				// In flat mode only zones of the unbound-zone group are listed, matching the zones
				// that get pages in CreateAdvancedReport.
				foreach (var zone in project.OtherZonesGrouped.Zones)
				{
					// Flat zones use the caption without a building mark, the same one
					// CreateZonePages uses for zones whose parent is the pseudo group.
					section.Add(Tables.CreateTocLineTable(section.PageSetup,
						GetElementImage(zone, options.Type), GetNotInBuildingElementCaptionBegin(zone),
						GetElementCaptionEnd(zone), GetElementBookmarkName(zone), 0));

					// The contents list goes down to snapshots only; heatmaps have no contents
					// line.
					foreach (var snapshot in zone.Snapshots)
					{
						section.Add(Tables.CreateTocLineTable(section.PageSetup,
							GetElementImage(snapshot, options.Type), GetNotInBuildingElementCaptionBegin(snapshot),
							GetElementCaptionEnd(snapshot), GetElementBookmarkName(snapshot), 1));
					}
				}
			}
			else
			{
				// A new list, so appending the pseudo group leaves project.Buildings as it is.
				var buildings = project.Buildings.ToList();
				if (otherGroupExists)
				{
					buildings.Add(project.OtherZonesGrouped);
				}

				foreach (var building in buildings)
				{
					// Each building line links to the bookmark that CreateBuildingPages sets on
					// the building heading.
					section.Add(Tables.CreateTocLineTable(section.PageSetup,
						GetElementImage(building, options.Type), GetElementCaptionBegin(building),
						GetElementCaptionEnd(building), GetElementBookmarkName(building), 0));

					// Zones are listed under their building in the same order as their pages
					// appear.
					foreach (var zone in building.Zones)
					{
						// Zones of the pseudo group use the numbering without a building.
						if (building.IsPseudo)
						{
							// The pseudo group's zones use the captions without a building mark
							// and link to "Zone_..." bookmarks.
							section.Add(Tables.CreateTocLineTable(section.PageSetup,
								GetElementImage(zone, options.Type), GetNotInBuildingElementCaptionBegin(zone),
								GetElementCaptionEnd(zone), GetElementBookmarkName(zone), 1));

							foreach (var snapshot in zone.Snapshots)
							{
								section.Add(Tables.CreateTocLineTable(section.PageSetup,
									GetElementImage(snapshot, options.Type), GetNotInBuildingElementCaptionBegin(snapshot),
									GetElementCaptionEnd(snapshot), GetElementBookmarkName(snapshot), 2));
							}
						}
						else
						{
							// Zones of real buildings use the captions with the building mark and
							// link to "Level_..." bookmarks.
							section.Add(Tables.CreateTocLineTable(section.PageSetup,
								GetElementImage(zone, options.Type), GetElementCaptionBegin(zone), GetElementCaptionEnd(zone),
								GetElementBookmarkName(zone), 1));

							foreach (var snapshot in zone.Snapshots)
							{
								section.Add(Tables.CreateTocLineTable(section.PageSetup,
									GetElementImage(snapshot, options.Type), GetElementCaptionBegin(snapshot),
									GetElementCaptionEnd(snapshot), GetElementBookmarkName(snapshot), 2));
							}
						}
					}
				}
			}

			// The footer shows the app reference only when enabled; the pixel image follows the
			// report type.
			section.Footers.Primary.Add(Tables.CreateFooterTable(section.PageSetup,
				options.IsAppReferenceVisible, GetPixelImage(options.Type)));
		}

		/// <summary>
		/// Builds the general info section: a heading with the "Project" bookmark, optional
		/// property rows, the dates, statistics and a table whose rows link to building or zone
		/// pages. Survey always lists the unbound zones; Planning lists buildings only when the
		/// grouping test passes.
		/// </summary>
		private void CreateProjectPages(Document document, OutlineLevel level,
			IReadOnlyCollection<(string Text, string BookmarkName)> breadcrumbs, Project project,
			BaseReportOptions options, bool otherGroupExists)
		{
			// Grouping test repeated so the statistics and table choose between buildings and
			// unbound zones the same way as the page flow.
			var hasBuildingsWithZones = project.Buildings.Any(b => !b.IsPseudo && 0 < b.ZoneCount);
			var section = document.AddSection();
			Helpers.SetPageSetup(section, document, PageFormat.A4, "2cm", "2cm", "1cm", "2cm", leftAndRightInset: false,
				approxInset: false, approxOffsetLeft: "1cm", approxOffsetTop: "1cm");

			// By now the stack holds the project name with its "Project" bookmark, so the header
			// shows and links to the project.
			section.Headers.Primary.Add(Tables.CreateHeaderTable(section.PageSetup,
				GetPixelImage(options.Type), GetSeparatorImage(options.Type), breadcrumbs.Reverse().ToArray()));

			var paragraph = section.AddParagraph();
			paragraph.Format.SpaceAfter = "30pt";

			paragraph = section.AddParagraph();
			paragraph.Format.OutlineLevel = level;
			paragraph.Format.Font = Fonts.CreateFont("semibold", "20pt", Palette.DarkGray);
			paragraph.Format.LeftIndent = Unit.Zero;
			paragraph.Format.RightIndent = Unit.Zero;
			// This bookmark is the target of the general info line in the contents.
			paragraph.AddBookmark(GetElementBookmarkName(project), true);
			// The caption start is in the paragraph's semibold font; the project name follows in
			// bold black.
			paragraph.AddText(GetElementCaptionBegin(project));
			paragraph.AddFormattedText(GetElementCaptionEnd(project), Fonts.CreateFont("bold", "20pt", Palette.Black));
			paragraph.Format.SpaceAfter = "12pt";

			// Each property row is added only when its value is not the empty string, so missing
			// details leave no blank rows.
			if (project.ExecutorName != string.Empty)
			{
				section.Add(Tables.CreatePropertyTable(section.PageSetup, Images.Surveyor, Doc.Report_Surveyor,
					project.ExecutorName));
			}

			if (project.ExecutorCompanyName != string.Empty)
			{
				section.Add(Tables.CreatePropertyTable(section.PageSetup, Images.Company, Doc.Report_Company,
					project.ExecutorCompanyName));
			}

			if (project.CustomerName != string.Empty)
			{
				section.Add(Tables.CreatePropertyTable(section.PageSetup, Images.Client, Doc.Report_Customer,
					project.CustomerName));
			}

			if (project.Location != string.Empty)
			{
				section.Add(Tables.CreatePropertyTable(section.PageSetup, Images.Location, Doc.Report_Location,
					project.Location));
			}

			// The description gets its own table with a caption instead of a property row.
			if (project.Description != string.Empty)
			{
				section.Add(Tables.CreateDescriptionTable(section.PageSetup, Doc.Report_ProjectDescription,
					project.Description));
			}

			// An empty paragraph with 12pt after it separates the properties from the dates.
			paragraph = section.AddParagraph();
			paragraph.Format.SpaceAfter = "12pt";

			// Report types other than Survey and Planning add nothing in these switches.
			switch (options.Type)
			{
				case ReportType.Survey:
					// Survey shows creation and change times in the dates table.
					section.Add(Tables.CreateSurveyDatesTable(section.PageSetup, FormatDate(project.CreationTime),
						FormatTime(project.CreationTime), FormatDate(project.ChangingTime), FormatTime(project.ChangingTime)));
					break;

				case ReportType.Planning:
					// Planning shows the same two times in the timing table.
					section.Add(Tables.CreatePlanningTimingInfoTable(section.PageSetup, FormatDate(project.CreationTime),
						FormatTime(project.CreationTime), FormatDate(project.ChangingTime), FormatTime(project.ChangingTime)));
					break;
			}

			// This paragraph is the heading of the statistics block; its text is added below only
			// for Planning in grouped mode.
			paragraph = section.AddParagraph();
			paragraph.Format.Font = Fonts.CreateFont("semibold", "10pt", Palette.DarkGray);
			paragraph.Format.SpaceAfter = "12pt";
			paragraph.Format.SpaceBefore = "12pt";

			switch (options.Type)
			{
				case ReportType.Survey:
					// Survey statistics use the unbound-zone counts, since a Survey report lists
					// only the unbound zones.
					var surveyRow1 = (Images.SurveyZoneElement, Doc.Report_ZoneCount, project.OtherZonesCount.ToString());
					var surveyRow2 = (Images.SurveySnapshotElement, Doc.Report_SnapshotCount,
						project.OtherSnapshotCount.ToString());
					var surveyRow3 = (Images.SurveyDataPointElement, Doc.Report_DataPointCount,
						project.OtherWorkElementCount.ToString());
					section.Add(Tables.CreateStatisticsTable(section.PageSetup,
						surveyRow1, surveyRow2, surveyRow3,
						null));
					break;

				case ReportType.Planning:
					// Without buildings that have zones, Planning shows unbound-zone counts only,
					// with no heading text.
					if (!hasBuildingsWithZones)
					{
						var planningPseudoRow1 = (Images.PlanningZoneElement, Doc.Report_ZoneCount, project.OtherZonesCount.ToString());
						var planningPseudoRow2 = (Images.PlanningSnapshotElement, Doc.Report_SnapshotCount,
							project.OtherSnapshotCount.ToString());
						var planningPseudoRow3 = (Images.PlanningRouterElement, Doc.Report_RouterCount,
							project.OtherWorkElementCount.ToString());
						section.Add(Tables.CreateStatisticsTable(section.PageSetup,
							planningPseudoRow1, planningPseudoRow2, planningPseudoRow3,
							null));
					}
					else
					{
						// In grouped mode the building statistics come first; a new heading
						// paragraph is opened after them so the unbound-zone heading does not land
						// in the same paragraph.
						if (0 < project.BuildingCount)
						{
							// The buildings heading goes into the paragraph opened before this
							// switch.
							paragraph.AddText(Doc.Report_Buildings);

							var planningRow1 = (Images.PlanningBuildingElement, Doc.Report_BuildingCount,
								project.BuildingCount.ToString());
							// Zones of real buildings are counted as levels, using the bound
							// counts.
							var planningRow2 = (Images.PlanningZoneElement, Doc.Report_LevelCount,
								project.BoundZonesCount.ToString());
							var planningRow3 = (Images.PlanningSnapshotElement, Doc.Report_SnapshotCount,
								project.BoundSnapshotCount.ToString());
							var planningRow4 = (Images.PlanningRouterElement, Doc.Report_RouterCount,
								project.BoundWorkElementCount.ToString());
							section.Add(Tables.CreateStatisticsTable(section.PageSetup,
								planningRow1, planningRow2, planningRow3,
								planningRow4));

							paragraph = section.AddParagraph();
							paragraph.Format.Font = Fonts.CreateFont("semibold", "10pt", Palette.DarkGray);
							paragraph.Format.SpaceAfter = "12pt";
							paragraph.Format.SpaceBefore = "12pt";
						}

						if (otherGroupExists)
						{
							// When there are no buildings, this text goes into the paragraph
							// opened before the switch instead of a new one.
							paragraph.AddText(Doc.Report_OtherZones);

							var planningPseudoRow1 = (Images.PlanningZoneElement, Doc.Report_ZoneCount, project.OtherZonesCount.ToString());
							var planningPseudoRow2 = (Images.PlanningSnapshotElement, Doc.Report_SnapshotCount,
								project.OtherSnapshotCount.ToString());
							var planningPseudoRow3 = (Images.PlanningRouterElement, Doc.Report_RouterCount,
								project.OtherWorkElementCount.ToString());
							section.Add(Tables.CreateStatisticsTable(section.PageSetup,
								planningPseudoRow1, planningPseudoRow2, planningPseudoRow3,
								null));
						}
					}

					break;
			}

			// An empty paragraph with 20pt after it separates the statistics from the data table.
			paragraph = section.AddParagraph();
			paragraph.Format.SpaceAfter = "20pt";

			switch (options.Type)
			{
				case ReportType.Survey:
					// Each column is a width fraction, a header and a callback that writes one
					// cell for one row; the six widths add up to 1.0.
					var surveyColumns = new List<(double Width, string Header, Action<Paragraph, Zone> Put)>
					{
						(0.06, Doc.Report_Id, (p, o) =>
						{
							// Marks are written as plain numbers with no building prefix.
							Helpers.Put(p, o.Mark.ToString(),
								Fonts.CreateFont("regular", "10pt", Palette.DarkGray));
						}),
						(0.26, Doc.Report_ZoneName, (p, o) =>
						{
							// The zone name links to the zone's bookmark; in Survey every zone
							// listed here gets a page, since all of them come from the
							// unbound-zone group.
							Helpers.PutLink(p, o.Name, Fonts.CreateFont("bold", "10pt", Palette.Blue),
								GetElementBookmarkName(o),
								HyperlinkType.Bookmark);
						}),
						(0.2, Doc.Report_CreationTime, (p, o) =>
						{
							// The inner Put writes the date and its result is passed to the outer
							// Put, which appends the time in the same cell; FormatTime supplies
							// the leading space.
							Helpers.Put(Helpers.Put(p, FormatDate(o.CreationTime),
									Fonts.CreateFont("semibold", "8pt", Palette.Black)), FormatTime(o.CreationTime),
								Fonts.CreateFont("regular", "8pt", Palette.DarkGray));
						}),
						(0.2, Doc.Report_ChangingTime, (p, o) =>
						{
							Helpers.Put(Helpers.Put(p, FormatDate(o.ChangingTime),
									Fonts.CreateFont("semibold", "8pt", Palette.Black)), FormatTime(o.ChangingTime),
								Fonts.CreateFont("regular", "8pt", Palette.DarkGray));
						}),
						(0.14, Doc.Report_Snapshots, (p, o) =>
						{
							// Snapshot and data-point counts are semibold black, set apart from
							// the gray Id column.
							Helpers.Put(p, o.SnapshotCount.ToString(),
								Fonts.CreateFont("semibold", "10pt", Palette.Black));
						}),
						(0.14, Doc.Report_DataPointCount, (p, o) =>
						{
							Helpers.Put(p, o.WorkElementCount.ToString(),
								Fonts.CreateFont("semibold", "10pt", Palette.Black));
						})
					};
					// The rows are the unbound-zone group's zones, the same zones that get pages
					// in Survey.
					section.Add(Tables.CreateDataTable(section.PageSetup, surveyColumns, project.OtherZonesGrouped.Zones));
					break;

				case ReportType.Planning:
					if (hasBuildingsWithZones)
					{
						// Seven columns whose widths add up to 1.0: 0.08, 0.21, 0.17, 0.17, 0.18,
						// 0.12 and 0.07.
						var planningColumns = new List<(double Width, string Header, Action<Paragraph, Building> Put)>
						{
							(0.08, Doc.Report_Id, ((p, o) =>
							{
								Helpers.Put(p, o.Mark.ToString(),
									Fonts.CreateFont("regular", "10pt", Palette.DarkGray));
							})),
							(0.21, Doc.Report_BuildingOtherZone, (p, o) =>
							{
								// Building names link to the bookmarks set by CreateBuildingPages,
								// violet for Planning where Survey uses blue.
								Helpers.PutLink(p, o.Name, Fonts.CreateFont("bold", "10pt", Palette.Violet),
									GetElementBookmarkName(o),
									HyperlinkType.Bookmark);
							}),
							(0.17, Doc.Report_CreationTime, (p, o) =>
							{
								Helpers.Put(Helpers.Put(p, FormatDate(o.CreationTime),
									Fonts.CreateFont("semibold", "8pt", Palette.Black)),
									FormatTime(o.CreationTime), Fonts.CreateFont("regular", "8pt", Palette.DarkGray));
							}),
							(0.17, Doc.Report_ChangingTime, (p, o) =>
							{
								Helpers.Put(Helpers.Put(p, FormatDate(o.ChangingTime),
									Fonts.CreateFont("semibold", "8pt", Palette.Black)),
									FormatTime(o.ChangingTime), Fonts.CreateFont("regular", "8pt", Palette.DarkGray));
							}),
							(0.18, Doc.Report_ZonesLevels, (p, o) =>
							{
								// A building's zone count is shown under the zones-or-levels
								// header.
								Helpers.Put(p, o.ZoneCount.ToString(),
									Fonts.CreateFont("semibold", "10pt", Palette.Black));
							}),
							(0.12, Doc.Report_Snapshots, (p, o) =>
							{
								Helpers.Put(p, o.SnapshotCount.ToString(),
									Fonts.CreateFont("semibold", "10pt", Palette.Black));
							}),
							(0.07, Doc.Report_RouterCount, (p, o) =>
							{
								Helpers.Put(p, o.WorkElementCount.ToString(),
									Fonts.CreateFont("semibold", "10pt", Palette.Black));
							})
						};
						// The pseudo group is appended as the last row so it gets a link to its
						// own page, like a building.
						section.Add(Tables.CreateDataTable(section.PageSetup, planningColumns,
							!otherGroupExists ? project.Buildings.ToList() : project.Buildings.ToList().Append(project.OtherZonesGrouped)));
					}
					else
					{
						// Six columns whose widths add up to 1.0; the rows are zones, since
						// Planning in this case has no building pages.
						var planningPseudoColumns = new List<(double Width, string Header, Action<Paragraph, Zone> Put)>
						{
							(0.08, Doc.Report_Id, ((p, o) =>
							{
								Helpers.Put(p, o.Mark.ToString(),
									Fonts.CreateFont("regular", "10pt", Palette.DarkGray));
							})),
							(0.28, Doc.Report_ZoneName, (p, o) =>
							{
								Helpers.PutLink(p, o.Name, Fonts.CreateFont("bold", "10pt", Palette.Violet),
									GetElementBookmarkName(o),
									HyperlinkType.Bookmark);
							}),
							(0.2, Doc.Report_CreationTime, (p, o) =>
							{
								Helpers.Put(Helpers.Put(p, FormatDate(o.CreationTime),
									Fonts.CreateFont("semibold", "8pt", Palette.Black)), FormatTime(o.CreationTime),
									Fonts.CreateFont("regular", "8pt", Palette.DarkGray));
							}),
							(0.2, Doc.Report_ChangingTime, (p, o) =>
							{
								Helpers.Put(Helpers.Put(p, FormatDate(o.ChangingTime),
									Fonts.CreateFont("semibold", "8pt", Palette.Black)), FormatTime(o.ChangingTime),
									Fonts.CreateFont("regular", "8pt", Palette.DarkGray));
							}),
							(0.14, Doc.Report_Snapshots, (p, o) =>
							{
								Helpers.Put(p, o.SnapshotCount.ToString(),
									Fonts.CreateFont("semibold", "10pt", Palette.Black));
							}),
							(0.1, Doc.Report_RouterCount, (p, o) =>
							{
								Helpers.Put(p, o.WorkElementCount.ToString(),
									Fonts.CreateFont("semibold", "10pt", Palette.Black));
							})
						};
						// The rows are the unbound-zone group's zones, the only zones that get
						// pages in flat mode.
						section.Add(Tables.CreateDataTable(section.PageSetup, planningPseudoColumns,
							project.OtherZonesGrouped.Zones));
					}

					break;
			}

			// The same footer as the other sections, so every page ends alike.
			section.Footers.Primary.Add(Tables.CreateFooterTable(section.PageSetup,
				options.IsAppReferenceVisible, GetPixelImage(options.Type)));
		}

		/// <summary>
		/// Builds one building's section: a heading with its bookmark, an optional description,
		/// times, Planning statistics and a table whose rows link to the building's zones. The
		/// pseudo group is handled here too and is labelled in terms of zones instead of levels.
		/// </summary>
		private void CreateBuildingPages(Document document, OutlineLevel level,
			IReadOnlyCollection<(string Text, string BookmarkName)> breadcrumbs,
			Building building, BaseReportOptions options)
		{
			var section = document.AddSection();
			Helpers.SetPageSetup(section, document, PageFormat.A4, "2cm", "2cm", "1cm", "2cm", leftAndRightInset: false,
				approxInset: false, approxOffsetLeft: "1cm", approxOffsetTop: "1cm");

			// The stack holds the project and this building, so the header shows both.
			section.Headers.Primary.Add(Tables.CreateHeaderTable(section.PageSetup,
				GetPixelImage(options.Type), GetSeparatorImage(options.Type), breadcrumbs.Reverse().ToArray()));

			var paragraph = section.AddParagraph();
			paragraph.Format.SpaceAfter = "30pt";

			paragraph = section.AddParagraph();
			paragraph.Format.OutlineLevel = level;
			paragraph.Format.Font = Fonts.CreateFont("semibold", "20pt", Palette.DarkGray);
			paragraph.Format.LeftIndent = Unit.Zero;
			paragraph.Format.RightIndent = Unit.Zero;
			paragraph.Format.SpaceAfter = "30pt";
			// This bookmark is the target of the building's contents line and of its row in the
			// general info table.
			paragraph.AddBookmark(GetElementBookmarkName(building), true);
			// For the pseudo group the caption start is the unbound-zone title and the bold end is
			// a single space.
			paragraph.AddText(GetElementCaptionBegin(building));
			paragraph.AddFormattedText(GetElementCaptionEnd(building), Fonts.CreateFont("bold", "20pt", Palette.Black));

			if (building.Description != string.Empty)
			{
				section.Add(Tables.CreateDescriptionTable(section.PageSetup, Doc.Report_BuildingDescription,
					building.Description));
			}

			// An empty paragraph with 10pt after it separates the description from the timing
			// table.
			paragraph = section.AddParagraph();
			paragraph.Format.SpaceAfter = "10pt";

			switch (options.Type)
			{
				case ReportType.Survey:
					// Survey building pages pass a fixed "0" for duration, since a building has no
					// duration of its own.
					section.Add(Tables.CreateSurveyTimingInfoTable(section.PageSetup, "0",
						FormatDate(building.CreationTime), FormatTime(building.CreationTime),
						FormatDate(building.ChangingTime), FormatTime(building.ChangingTime)));
					break;

				case ReportType.Planning:
					// Planning shows the building's creation and change times.
					section.Add(Tables.CreatePlanningTimingInfoTable(section.PageSetup,
						FormatDate(building.CreationTime), FormatTime(building.CreationTime),
						FormatDate(building.ChangingTime), FormatTime(building.ChangingTime)));
					break;
			}

			paragraph = section.AddParagraph();
			paragraph.Format.SpaceAfter = "15pt";

			// Only Planning adds statistics here; a Survey building page has none.
			switch (options.Type)
			{
				case ReportType.Planning:
					if (building.IsPseudo)
					{
						// The pseudo group counts zones, real buildings count levels; both use the
						// same counts from the building.
						var planningPseudoRow1 = (Images.PlanningZoneElement, Doc.Report_ZoneCount, building.ZoneCount.ToString());
						var planningPseudoRow2 = (Images.PlanningSnapshotElement, Doc.Report_SnapshotCount,
							building.SnapshotCount.ToString());
						var planningPseudoRow3 = (Images.PlanningRouterElement, Doc.Report_RouterCount,
							building.WorkElementCount.ToString());
						section.Add(Tables.CreateStatisticsTable(section.PageSetup,
							planningPseudoRow1, planningPseudoRow2, planningPseudoRow3,
							null));
					}
					else
					{
						var planningRow1 = (Images.PlanningZoneElement, Doc.Report_LevelCount, building.ZoneCount.ToString());
						var planningRow2 = (Images.PlanningSnapshotElement, Doc.Report_SnapshotCount,
							building.SnapshotCount.ToString());
						var planningRow3 = (Images.PlanningRouterElement, Doc.Report_RouterCount,
							building.WorkElementCount.ToString());
						section.Add(Tables.CreateStatisticsTable(section.PageSetup,
							planningRow1, planningRow2, planningRow3,
							null));
					}

					break;
			}

			// An empty paragraph with 20pt after it separates the statistics from the zone table.
			paragraph = section.AddParagraph();
			paragraph.Format.SpaceAfter = "20pt";

			// Zones of real buildings are labelled as levels; zones in the pseudo group keep the
			// zone label.
			var columnTitle = building.IsPseudo ? Doc.Report_ZoneName : Doc.Report_LevelName;

			// Six columns whose widths add up to 1.0; the second header changes between zones and
			// levels.
			var buildingColumns = new List<(double Width, string Header, Action<Paragraph, Zone> Put)>
			{
				(0.06, Doc.Report_Id, (p, o) =>
				{
					Helpers.Put(p, o.Mark.ToString(), Fonts.CreateFont("regular", "10pt", Palette.DarkGray));
				}),
				(0.26, columnTitle, (p, o) =>
				{
					// Zone names link to the bookmarks that CreateZonePages sets, which differ
					// between the pseudo group and real buildings.
					Helpers.PutLink(p, o.Name, Fonts.CreateFont("bold", "10pt", Palette.Violet),
						GetElementBookmarkName(o), HyperlinkType.Bookmark);
				}),
				(0.22, Doc.Report_CreationTime, (p, o) =>
				{
					Helpers.Put(Helpers.Put(p, FormatDate(o.CreationTime), Fonts.CreateFont("semibold", "8pt", Palette.Black)),
						FormatTime(o.CreationTime), Fonts.CreateFont("regular", "8pt", Palette.DarkGray));
				}),
				(0.22, Doc.Report_ChangingTime, (p, o) =>
				{
					Helpers.Put(Helpers.Put(p, FormatDate(o.ChangingTime), Fonts.CreateFont("semibold", "8pt", Palette.Black)),
						FormatTime(o.ChangingTime), Fonts.CreateFont("regular", "8pt", Palette.DarkGray));
				}),
				(0.13, Doc.Report_Snapshots, (p, o) =>
				{
					Helpers.Put(p, o.SnapshotCount.ToString(), Fonts.CreateFont("semibold", "10pt", Palette.Black));
				}),
				(0.11, Doc.Report_RouterCount, (p, o) =>
				{
					Helpers.Put(p, o.WorkElementCount.ToString(), Fonts.CreateFont("semibold", "10pt", Palette.Black));
				})
			};
			// One row per zone of this building, in stored order.
			section.Add(Tables.CreateDataTable(section.PageSetup, buildingColumns, building.Zones));

			section.Footers.Primary.Add(Tables.CreateFooterTable(section.PageSetup,
				options.IsAppReferenceVisible, GetPixelImage(options.Type)));
		}

		/// <summary>
		/// Builds one zone's section: a heading with its bookmark, map size, optional description,
		/// times, statistics and a table whose rows link to the zone's snapshots. The pseudo-group
		/// parent changes the caption, the statistics and the Planning table columns.
		/// </summary>
		private void CreateZonePages(Document document, OutlineLevel level,
			IReadOnlyCollection<(string Text, string BookmarkName)> breadcrumbs,
			Zone zone, BaseReportOptions options)
		{
			var section = document.AddSection();
			Helpers.SetPageSetup(section, document, PageFormat.A4, "2cm", "2cm", "1cm", "2cm", leftAndRightInset: false,
				approxInset: false, approxOffsetLeft: "1cm", approxOffsetTop: "1cm");

			// The header path ends with this zone, pushed by the caller just before.
			section.Headers.Primary.Add(Tables.CreateHeaderTable(section.PageSetup,
				GetPixelImage(options.Type), GetSeparatorImage(options.Type), breadcrumbs.Reverse().ToArray()));

			var paragraph = section.AddParagraph();
			paragraph.Format.SpaceAfter = "30pt";

			paragraph = section.AddParagraph();
			paragraph.Format.OutlineLevel = level;
			paragraph.Format.Font = Fonts.CreateFont("semibold", "20pt", Palette.DarkGray);
			paragraph.Format.LeftIndent = Unit.Zero;
			paragraph.Format.RightIndent = Unit.Zero;
			paragraph.Format.SpaceAfter = "30pt";
			// The bookmark name comes from GetElementBookmarkName and so matches the zone's
			// contents line and the table link.
			paragraph.AddBookmark(GetElementBookmarkName(zone), true);
			// Zones whose parent is the pseudo group use a caption without a building mark,
			// matching the contents lines.
			paragraph.AddText(zone.Parent.IsPseudo ? GetNotInBuildingElementCaptionBegin(zone) : GetElementCaptionBegin(zone));
			paragraph.AddFormattedText(GetElementCaptionEnd(zone), Fonts.CreateFont("bold", "20pt", Palette.Black));

			// The map size row is always added, whatever the values.
			section.Add(Tables.CreatePropertyTable(section.PageSetup, Images.MapSize, Doc.Report_MapSize,
				FormatMapSize(zone.MapWidth, zone.MapHeight, zone.MapUnits)));

			if (zone.Description != string.Empty)
			{
				section.Add(Tables.CreateDescriptionTable(section.PageSetup, Doc.Report_ZoneDescription, zone.Description));
			}

			paragraph = section.AddParagraph();
			paragraph.Format.SpaceAfter = "10pt";

			switch (options.Type)
			{
				case ReportType.Survey:
					// Survey shows the zone's creation and change times.
					section.Add(Tables.CreateSurveyDatesTable(section.PageSetup, FormatDate(zone.CreationTime),
						FormatTime(zone.CreationTime), FormatDate(zone.ChangingTime), FormatTime(zone.ChangingTime)));
					break;

				case ReportType.Planning:
					// Planning shows the same times in its timing table.
					section.Add(Tables.CreatePlanningTimingInfoTable(section.PageSetup, FormatDate(zone.CreationTime),
						FormatTime(zone.CreationTime), FormatDate(zone.ChangingTime), FormatTime(zone.ChangingTime)));
					break;
			}

			paragraph = section.AddParagraph();
			paragraph.Format.SpaceAfter = "15pt";

			switch (options.Type)
			{
				case ReportType.Survey:
					// Survey shows two counts: snapshots and data points.
					var surveyRow1 = (Images.SurveySnapshotElement, Doc.Report_SnapshotCount, zone.SnapshotCount.ToString());
					var surveyRow2 = (Images.SurveyDataPointElement, Doc.Report_DataPointCount,
						zone.WorkElementCount.ToString());
					section.Add(Tables.CreateStatisticsTable(section.PageSetup,
						surveyRow1, surveyRow2, null, null));
					break;

				case ReportType.Planning:
					// Both Planning layouts start with the snapshot count.
					var planningRow1 = (Images.PlanningSnapshotElement, Doc.Report_SnapshotCount,
						zone.SnapshotCount.ToString());
					// Zones in real buildings also show routers from other floors; the pseudo
					// group has no floors, so it shows one count.
					if (zone.Parent.IsPseudo)
					{
						var planningRow2 = (Images.PlanningRouterElement, Doc.Report_RouterCount,
							zone.WorkElementCount.ToString());
						section.Add(Tables.CreateStatisticsTable(section.PageSetup,
							planningRow1, planningRow2, null, null));
					}
					else
					{
						// Real-building zones split the router count into this floor and other
						// floors.
						var planningRow2 = (Images.PlanningRouterElement, Doc.Report_RouterCountCurrent,
							zone.WorkElementCount.ToString());
						var planningRow3 = (Images.PlanningRouterElement, Doc.Report_RouterCountOther,
							zone.WorkElementCountOtherFloors.ToString());
						section.Add(Tables.CreateStatisticsTable(section.PageSetup,
							planningRow1, planningRow2, planningRow3,
							null));
					}

					break;
			}

			paragraph = section.AddParagraph();
			paragraph.Format.SpaceAfter = "20pt";

			switch (options.Type)
			{
				case ReportType.Survey:
					// Six columns whose widths add up to 1.0, with begin, end and duration per
					// snapshot.
					var surveySnapshotColumns = new List<(double Width, string Name, Action<Paragraph, Snapshot> Put)>
					{
						(0.06, Doc.Report_Id, (p, o) =>
						{
							Helpers.Put(p, o.Mark.ToString(), Fonts.CreateFont("regular", "10pt", Palette.DarkGray));
						}),
						(0.27, Doc.Report_Snapshots, (p, o) =>
						{
							// Snapshot names link to the bookmarks set by CreateSnapshotPages.
							Helpers.PutLink(p, o.Name, Fonts.CreateFont("bold", "10pt", Palette.Blue),
								GetElementBookmarkName(o), HyperlinkType.Bookmark);
						}),
						(0.18, Doc.Report_BeginTime, (p, o) =>
						{
							Helpers.Put(Helpers.Put(p, FormatDate(o.BeginTime), Fonts.CreateFont("semibold", "8pt", Palette.Black)),
								FormatTime(o.BeginTime), Fonts.CreateFont("regular", "8pt", Palette.DarkGray));
						}),
						(0.18, Doc.Report_EndTime, (p, o) =>
						{
							Helpers.Put(Helpers.Put(p, FormatDate(o.EndTime), Fonts.CreateFont("semibold", "8pt", Palette.Black)),
								FormatTime(o.EndTime), Fonts.CreateFont("regular", "8pt", Palette.DarkGray));
						}),
						(0.17, Doc.Report_Duration, (p, o) =>
						{
							// The duration goes through FormatDuration, so it shows hours and
							// minutes only.
							Helpers.Put(p, FormatDuration(o.Duration), Fonts.CreateFont("semibold", "10pt", Palette.Black));
						}),
						(0.14, Doc.Report_DataPointCount, (p, o) =>
						{
							Helpers.Put(p, o.WorkElementCount.ToString(), Fonts.CreateFont("semibold", "10pt", Palette.Black));
						})
					};
					// One row per snapshot of this zone, in stored order.
					section.Add(Tables.CreateDataTable(section.PageSetup, surveySnapshotColumns, zone.Snapshots));
					break;

				case ReportType.Planning:
					if (zone.Parent.IsPseudo)
					{
						// Five columns whose widths add up to 1.0; there is no other-floor column,
						// since the pseudo group has no floors.
						var planningPseudoSnapshotColumns = new List<(double Width, string Header, Action<Paragraph, Snapshot> Put)>
						{
							(0.09, Doc.Report_Id, (p, o) =>
							{
								Helpers.Put(p, o.Mark.ToString(), Fonts.CreateFont("regular", "10pt", Palette.DarkGray));
							}),
							(0.31, Doc.Report_Snapshots, (p, o) =>
							{
								Helpers.PutLink(p, o.Name, Fonts.CreateFont("bold", "10pt", Palette.Violet),
									GetElementBookmarkName(o), HyperlinkType.Bookmark);
							}),
							(0.23, Doc.Report_CreationTime, (p, o) =>
							{
								// Planning snapshots show BeginTime and EndTime under the creation
								// and change headers.
								Helpers.Put(Helpers.Put(p, FormatDate(o.BeginTime), Fonts.CreateFont("semibold", "8pt", Palette.Black)),
									FormatTime(o.BeginTime), Fonts.CreateFont("regular", "8pt", Palette.DarkGray));
							}),
							(0.23, Doc.Report_ChangingTime, (p, o) =>
							{
								Helpers.Put(Helpers.Put(p, FormatDate(o.EndTime), Fonts.CreateFont("semibold", "8pt", Palette.Black)),
									FormatTime(o.EndTime), Fonts.CreateFont("regular", "8pt", Palette.DarkGray));
							}),
							(0.14, Doc.Report_RouterCount, (p, o) =>
							{
								Helpers.Put(p, o.WorkElementCount.ToString(),
									Fonts.CreateFont("semibold", "10pt", Palette.Black));
							})
						};
						section.Add(Tables.CreateDataTable(section.PageSetup, planningPseudoSnapshotColumns, zone.Snapshots));
					}
					else
					{
						// Six columns whose widths add up to 1.0, with separate counts for this
						// floor and other floors.
						var planningSnapshotColumns = new List<(double Width, string Name, Action<Paragraph, Snapshot> Put)>
						{
							(0.09, Doc.Report_Id, (p, o) =>
							{
								Helpers.Put(p, o.Mark.ToString(), Fonts.CreateFont("regular", "10pt", Palette.DarkGray));
							}),
							(0.21, Doc.Report_Snapshots, (p, o) =>
							{
								Helpers.PutLink(p, o.Name, Fonts.CreateFont("bold", "10pt", Palette.Violet),
									GetElementBookmarkName(o), HyperlinkType.Bookmark);
							}),
							(0.21, Doc.Report_CreationTime, (p, o) =>
							{
								Helpers.Put(Helpers.Put(p, FormatDate(o.BeginTime), Fonts.CreateFont("semibold", "8pt", Palette.Black)),
									FormatTime(o.BeginTime), Fonts.CreateFont("regular", "8pt", Palette.DarkGray));
							}),
							(0.21, Doc.Report_ChangingTime, (p, o) =>
							{
								Helpers.Put(Helpers.Put(p, FormatDate(o.EndTime), Fonts.CreateFont("semibold", "8pt", Palette.Black)),
									FormatTime(o.EndTime), Fonts.CreateFont("regular", "8pt", Palette.DarkGray));
							}),
							(0.16, Doc.Report_RouterCountCurrentTable, (p, o) =>
							{
								Helpers.Put(p, o.WorkElementCount.ToString(),
									Fonts.CreateFont("semibold", "10pt", Palette.Black));
							}),
							(0.12, Doc.Report_RouterCountOtherTable, (p, o) =>
							{
								// The other-floor column reads WorkElementCountSeenOnOtherFloors.
								Helpers.Put(p, o.WorkElementCountSeenOnOtherFloors.ToString(),
									Fonts.CreateFont("semibold", "10pt", Palette.Black));
							})
						};
						// One row per snapshot of this zone, in stored order.
						section.Add(Tables.CreateDataTable(section.PageSetup, planningSnapshotColumns, zone.Snapshots));
					}

					break;
			}

			section.Footers.Primary.Add(Tables.CreateFooterTable(section.PageSetup,
				options.IsAppReferenceVisible, GetPixelImage(options.Type)));
		}

		/// <summary>
		/// Builds one snapshot's section: a heading with its bookmark, the heatmap count, optional
		/// description, timing and statistics. It has no data table; its heatmaps follow as
		/// sections of their own.
		/// </summary>
		private void CreateSnapshotPages(Document document, OutlineLevel level,
			IReadOnlyCollection<(string Text, string BookmarkName)> breadcrumbs,
			Snapshot snapshot, BaseReportOptions options)
		{
			var section = document.AddSection();
			Helpers.SetPageSetup(section, document, PageFormat.A4, "2cm", "2cm", "1cm", "2cm", leftAndRightInset: false,
				approxInset: false, approxOffsetLeft: "1cm", approxOffsetTop: "1cm");

			// The header path ends with this snapshot.
			section.Headers.Primary.Add(Tables.CreateHeaderTable(section.PageSetup,
				GetPixelImage(options.Type), GetSeparatorImage(options.Type), breadcrumbs.Reverse().ToArray()));

			var paragraph = section.AddParagraph();
			paragraph.Format.SpaceAfter = "30pt";

			paragraph = section.AddParagraph();
			paragraph.Format.OutlineLevel = level;
			paragraph.Format.Font = Fonts.CreateFont("semibold", "20pt", Palette.DarkGray);
			paragraph.Format.LeftIndent = Unit.Zero;
			paragraph.Format.RightIndent = Unit.Zero;
			paragraph.Format.SpaceAfter = "30pt";
			// This bookmark is the target of the snapshot's contents line and of its row in the
			// zone table.
			paragraph.AddBookmark(GetElementBookmarkName(snapshot), true);
			paragraph.AddText(GetElementCaptionBegin(snapshot));
			paragraph.AddFormattedText(GetElementCaptionEnd(snapshot), Fonts.CreateFont("bold", "20pt", Palette.Black));
			// The heatmap count row is always added.
			section.Add(Tables.CreatePropertyTable(section.PageSetup, Images.Heatmaps, Doc.Report_VisualizationCount,
				snapshot.HeatmapCount.ToString()));

			if (snapshot.Description != string.Empty)
			{
				section.Add(Tables.CreateDescriptionTable(section.PageSetup, Doc.Report_SnapshotDescription,
					snapshot.Description));
			}

			paragraph = section.AddParagraph();
			paragraph.Format.SpaceAfter = "10pt";

			switch (options.Type)
			{
				case ReportType.Survey:
					// Survey shows the duration first, then begin and end times.
					section.Add(Tables.CreateSurveyTimingInfoTable(section.PageSetup, FormatDuration(snapshot.Duration),
						FormatDate(snapshot.BeginTime), FormatTime(snapshot.BeginTime), FormatDate(snapshot.EndTime),
						FormatTime(snapshot.EndTime)));
					break;

				case ReportType.Planning:
					// Planning shows begin and end times without a duration.
					section.Add(Tables.CreatePlanningTimingInfoTable(section.PageSetup, FormatDate(snapshot.BeginTime),
						FormatTime(snapshot.BeginTime), FormatDate(snapshot.EndTime), FormatTime(snapshot.EndTime)));
					break;
			}

			paragraph = section.AddParagraph();
			paragraph.Format.SpaceAfter = "15pt";

			switch (options.Type)
			{
				case ReportType.Survey:
					// Survey shows a single data-point count.
					var surveyRow1 = (Images.SurveyDataPointElement, Doc.Report_DataPointCount, snapshot.WorkElementCount.ToString());
					section.Add(Tables.CreateStatisticsTable(section.PageSetup,
						surveyRow1, null, null, null));
					break;

				case ReportType.Planning:
					// The snapshot's building is reached two levels up; in the pseudo group there
					// are no other floors to count.
					if (snapshot.Parent.Parent.IsPseudo)
					{
						var planningRow1 = (Images.PlanningRouterElement, Doc.Report_RouterCount,
							snapshot.WorkElementCount.ToString());
						section.Add(Tables.CreateStatisticsTable(section.PageSetup,
							planningRow1, null, null, null));
					}
					else
					{
						// Real-building snapshots show this-floor and other-floor router counts in
						// two rows.
						var planningRow1 = (Images.PlanningRouterElement, Doc.Report_RouterCountCurrentTable,
							snapshot.WorkElementCount.ToString());
						var planningRow2 = (Images.PlanningRouterElement, Doc.Report_RouterCountOtherTable,
							snapshot.WorkElementCountSeenOnOtherFloors.ToString());
						section.Add(Tables.CreateStatisticsTable(section.PageSetup,
							planningRow1, planningRow2, null, null));
					}

					break;
			}

			section.Footers.Primary.Add(Tables.CreateFooterTable(section.PageSetup,
				options.IsAppReferenceVisible, GetPixelImage(options.Type)));
		}

		/// <summary>
		/// Builds one heatmap's section for both report paths, since it takes the HeatmapBase
		/// shared by Heatmap and SingleHeatmap. It adds the title, the map with legend and
		/// properties, an optional per-access-point info table and, on new pages, an optional
		/// access point table.
		/// </summary>
		private void CreateHeatmapPages(Document document, OutlineLevel level,
			IReadOnlyCollection<(string Text, string BookmarkName)> breadcrumbs,
			HeatmapBase heatmap, BaseReportOptions options)
		{
			var section = document.AddSection();
			Helpers.SetPageSetup(section, document, PageFormat.A4, "2cm", "2cm", "1cm", "2cm", leftAndRightInset: false,
				approxInset: false, approxOffsetLeft: "1cm", approxOffsetTop: "1cm");

			// The header path ends with the heatmap; in the quick report the three upper
			// breadcrumbs link nowhere.
			section.Headers.Primary.Add(Tables.CreateHeaderTable(section.PageSetup,
				GetPixelImage(options.Type), GetSeparatorImage(options.Type), breadcrumbs.Reverse().ToArray()));

			var paragraph = section.AddParagraph();
			paragraph.Format.SpaceAfter = "30pt";

			// Here the title table carries the outline level and the bookmark, where other
			// sections set them on a heading paragraph.
			section.Add(Tables.CreateHeatmapTitleTable(section.PageSetup, level, GetElementBookmarkName(heatmap),
				GetElementCaptionBegin(heatmap), GetElementCaptionEnd(heatmap)));

			// A heatmap without a map render operation passes a null image to the table.
			var mapImage = heatmap.MapRenderOperation?.InvokeOperation<ImageData>();
			// The legend is taken as stored; no operation is run for it.
			var legendImage = heatmap.MapLegend;

			Image image;
			// Each entry is an icon, the property value and the property name, in that order.
			var properties = new List<(Image, string, string)>();
			foreach (var property in heatmap.Properties)
			{
				// Any property type other than GoodEvent gets the bad icon.
				image = property.Type == PropertyType.Good ? Images.Good : Images.Bad;
				properties.Add((image, property.Value, property.Name));
			}

			// Map, legend and properties share one table.
			section.Add(Tables.CreateHeatmapTable(section.PageSetup, mapImage, legendImage, properties));

			// Only full Heatmap instances can carry per-access-point images; the pattern also
			// needs a non-null path.
			if (heatmap is Heatmap { HasPerAccessPointImages: true, PerAccessPointImagesPath: { } perAccessPointImagesPath })
			{
				section.Add(Tables.CreateHeatmapInfoTable(section.PageSetup, perAccessPointImagesPath));
			}

			// The table is built when this floor has access points, or when other-floor points
			// exist and are enabled. The this-floor option is checked only in the Planning branch.
			if (options.IsNetworkTableVisible && (heatmap.AccessPointCount != 0 ||
			                                      options.IsNetworkTableForNotThisFloorVisible &&
			                                      heatmap.OtherFloorAccessPoints.Count() != 0))
			{
				switch (options.Type)
				{
					case ReportType.Survey:
						// Seven columns whose widths add up to 1.0; Survey includes the BSSID and
						// no band power column.
						var surveyColumns = new List<(double Width, string Header, Action<Paragraph, AccessPoint> Put)>
						{
							(0.04, Doc.Report_Id, (p, o) =>
							{
								// GroupMark is written as the Id, not Mark.
								Helpers.Put(p, o.GroupMark.ToString(),
									Fonts.CreateFont("regular", "9pt", Palette.TableDataIndexText));
							}),
							(0.2, Doc.Report_RouterName, PutSurveyRouterName),
							(0.23, Doc.Report_Bssid, (p, o) =>
							{
								Helpers.Put(p, o.Bssid, Fonts.CreateFont("regular", "9pt", Palette.Black));
							}),
							(0.1, Doc.Report_Channel, (p, o) =>
							{
								Helpers.Put(p, o.Channel, Fonts.CreateFont("regular", "9pt", Palette.Black));
							}),
							(0.1, Doc.Report_PhyTypes, (p, o) =>
							{
								Helpers.Put(p, o.Phy, Fonts.CreateFont("regular", "9pt", Palette.Black));
							}),
							(0.13, Doc.Report_Security, (p, o) =>
							{
								Helpers.Put(p, o.Security, Fonts.CreateFont("regular", "9pt", Palette.Black));
							}),
							(0.2, GetColumnHeader(heatmap.ParameterType), (p, o) =>
							{
								Helpers.Put(p, o.MaxValue, Fonts.CreateFont("semibold", "9pt", Palette.Black));
							})
						};

						// Each table starts on a new page, after a spacer paragraph.
						AddTableParagraph(section);
						// Survey passes an empty other-floor list, so its table lists only this
						// floor's access points.
						section.Add(Tables.CreateGroupedAccessPointDataTable(
							section.PageSetup, surveyColumns, heatmap.AccessPoints, Doc.Report_NetworkCountCurrent,
							new List<AccessPoint>(), Doc.Report_NetworkCountCurrentOther));
						break;

					case ReportType.Planning:
						// Seven columns whose widths add up to 1.0; Planning adds band power and
						// drops the BSSID.
						var planningColumns = new List<(double Width, string Header, Action<Paragraph, AccessPoint> Put)>
						{
							(0.06, Doc.Report_Id, (p, o) =>
							{
								Helpers.Put(p, o.GroupMark.ToString(),
									Fonts.CreateFont("regular", "9pt", Palette.TableDataIndexText));
							}),
							(0.21, Doc.Report_RouterName, PutPlanningRouterName),
							(0.15, Doc.Report_Channel, (p, o) =>
							{
								Helpers.Put(p, o.Channel, Fonts.CreateFont("regular", "9pt", Palette.Black));
							}),
							(0.1, Doc.Report_PhyTypes, (p, o) =>
							{
								Helpers.Put(p, o.Phy, Fonts.CreateFont("regular", "9pt", Palette.Black));
							}),
							(0.13, Doc.Report_Security, (p, o) =>
							{
								Helpers.Put(p, o.Security, Fonts.CreateFont("regular", "9pt", Palette.Black));
							}),
							(0.17, Doc.Report_BandPower, (p, o) =>
							{
								Helpers.Put(p, o.BandPower, Fonts.CreateFont("semibold", "9pt", Palette.Black));
							}),
							(0.18, GetColumnHeader(heatmap.ParameterType), (p, o) =>
							{
								Helpers.Put(p, o.MaxValue, Fonts.CreateFont("semibold", "9pt", Palette.Black));
							})
						};

						// When other floors are shown, this-floor rows are added only if enabled
						// and present; otherwise an empty list keeps the table to other floors
						// alone.
						if (options.IsNetworkTableForNotThisFloorVisible && 0 < heatmap.OtherFloorAccessPoints.Count())
						{
							// The page break comes before either table form, since an other-floor
							// table is always added in this branch.
							AddTableParagraph(section);
							if (options.IsNetworkTableForThisFloorVisible && 0 < heatmap.AccessPointCount)
							{
								section.Add(Tables.CreateGroupedAccessPointDataTable(
									section.PageSetup, planningColumns, heatmap.AccessPoints, Doc.Report_NetworkCountCurrent,
									heatmap.OtherFloorAccessPoints, Doc.Report_NetworkCountCurrentOther));
							}
							else
							{
								// An empty this-floor list gives a table with other-floor rows
								// only.
								section.Add(Tables.CreateGroupedAccessPointDataTable(
									section.PageSetup, planningColumns, new List<AccessPoint>(), Doc.Report_NetworkCountCurrent,
									heatmap.OtherFloorAccessPoints, Doc.Report_NetworkCountCurrentOther));
							}
						}
						else if (options.IsNetworkTableForThisFloorVisible && 0 < heatmap.AccessPointCount)
						{
							AddTableParagraph(section);
							section.Add(Tables.CreateGroupedAccessPointDataTable(
								section.PageSetup, planningColumns, heatmap.AccessPoints, Doc.Report_NetworkCountCurrent,
								new List<AccessPoint>(), Doc.Report_NetworkCountCurrentOther));
						}

						break;
				}
			}

			// The footer is added last, after any tables, as in the other sections.
			section.Footers.Primary.Add(Tables.CreateFooterTable(section.PageSetup,
				options.IsAppReferenceVisible, GetPixelImage(options.Type)));
		}

		/// <summary>
		/// Each access point table starts on a new page, after a spacer paragraph.
		/// </summary>
		private void AddTableParagraph(Section s)
		{
			s.AddPageBreak();
			var tableHeader = s.AddParagraph();
			tableHeader.Format.SpaceAfter = "15pt";
		}

		/// <summary>
		/// Returns the upper-cased title for the title-page header; unknown types give an empty
		/// header.
		/// </summary>
		private string GetReportHeader(ReportType type)
		{
			return type switch
			{
				ReportType.Survey => Resources.Strings.Doc.Report_SurveyTitle.ToUpper(),
				ReportType.Planning => Resources.Strings.Doc.Report_PlanningTitle.ToUpper(),
				_ => string.Empty
			};
		}

		/// <summary>
		/// Returns null when both values are empty; the caller only calls this when at least one is
		/// set.
		/// </summary>
		private string FormatExecutorAndDate(string executor, string date)
		{
			// Example: executor E and date D give Doc.By formatted with "E, D"; executor alone
			// gives Doc.By with E; date alone gives D unchanged.
			if (executor != string.Empty && date != string.Empty)
			{
				return string.Format(Doc.By, $"{executor}, {date}");
			}

			return executor != string.Empty ? string.Format(Doc.By, executor) : date != string.Empty ? date : null;
		}

		/// <summary>
		/// Returns the report title for the first breadcrumb of the contents page; unknown types
		/// give an empty breadcrumb.
		/// </summary>
		private string GetTocBreadcrumbFor(ReportType type)
		{
			return type switch
			{
				ReportType.Survey => Resources.Strings.Doc.Report_SurveyTitle,
				ReportType.Planning => Resources.Strings.Doc.Report_PlanningTitle,
				_ => string.Empty
			};
		}

		/// <summary>
		/// The pixel image used in headers and footers; unknown report types get the transparent
		/// image.
		/// </summary>
		private Image GetPixelImage(ReportType type)
		{
			return type switch
			{
				ReportType.Survey => Images.SurveyPixel,
				ReportType.Planning => Images.PlanningPixel,
				_ => Images.Transparent
			};
		}

		/// <summary>
		/// The arrow between breadcrumb entries; unknown report types get the transparent image.
		/// </summary>
		private Image GetSeparatorImage(ReportType type)
		{
			return type switch
			{
				ReportType.Survey => Images.SurveyArrow,
				ReportType.Planning => Images.PlanningArrow,
				_ => Images.Transparent
			};
		}

		/// <summary>
		/// Picks the contents-line icon by element type and report type. Survey buildings and every
		/// unmatched element get the transparent image, and a pseudo group gets an icon only in
		/// Planning.
		/// </summary>
		private Image GetElementImage(object element, ReportType type)
		{
			return element switch
			{
				Project _ => type switch
				{
					ReportType.Survey => Images.SurveyProjectElement,
					ReportType.Planning => Images.PlanningProjectElement,
					_ => Images.Transparent
				},

				Building o => o.IsPseudo
					? type == ReportType.Planning ? Images.PlanningOtherAreasElement : Images.Transparent
					: type switch
					{
						ReportType.Survey => Images.Transparent,
						ReportType.Planning => Images.PlanningBuildingElement,
						_ => Images.Transparent
					},

				Zone _ => type switch
				{
					ReportType.Survey => Images.SurveyZoneElement,
					ReportType.Planning => Images.PlanningZoneElement,
					_ => Images.Transparent
				},

				Snapshot _ => type switch
				{
					ReportType.Survey => Images.SurveySnapshotElement,
					ReportType.Planning => Images.PlanningSnapshotElement,
					_ => Images.Transparent
				},

				_ => Images.Transparent
			};
		}

		/// <summary>
		/// The trailing space separates the numbered caption from the bold name that follows. The
		/// pseudo building gets no space here; its end caption is a single space.
		/// </summary>
		private string GetElementCaptionBegin(object element)
		{
			// Numbers each element by the marks of its ancestors. Example: snapshot 4 in zone 2 of
			// building 3 formats Report_Snapshot with 3, 2 and 4. Only the full Heatmap type is
			// matched; other HeatmapBase types fall to the empty string.
			return element switch
			{
				Project _ => Resources.Strings.Doc.Report_GeneralInfo + " ",
				Building o => o.IsPseudo ? Resources.Strings.Doc.Report_OtherZones : string.Format(Resources.Strings.Doc.Report_Building, o.Mark) + " ",
				Zone o => string.Format(Resources.Strings.Doc.Report_Zone, o.Parent.Mark, o.Mark) + " ",
				Snapshot o => string.Format(Resources.Strings.Doc.Report_Snapshot, o.Parent.Parent.Mark, o.Parent.Mark, o.Mark) + " ",
				Heatmap o => string.Format(Resources.Strings.Doc.Report_Visualization, o.Parent.Parent.Parent.Mark, o.Parent.Parent.Mark, o.Parent.Mark, o.Mark) + " ",
				SingleHeatmap _ => Resources.Strings.Doc.Report_VisualizationSingle + " ",
				_ => string.Empty
			};
		}

		/// <summary>
		/// The same captions without the building mark, for elements in the pseudo group. Example:
		/// snapshot 4 in zone 2 formats Report_SnapshotFree with 2 and 4. Elements of other types
		/// give the empty string.
		/// </summary>
		private string GetNotInBuildingElementCaptionBegin(object element)
		{
			return element switch
			{
				Zone o => string.Format(Resources.Strings.Doc.Report_ZoneFree, o.Mark) + " ",
				Snapshot o => string.Format(Resources.Strings.Doc.Report_SnapshotFree, o.Parent.Mark, o.Mark) + " ",
				Heatmap o => string.Format(Resources.Strings.Doc.Report_VisualizationFree, o.Parent.Parent.Mark, o.Parent.Mark, o.Mark) + " ",
				SingleHeatmap _ => Resources.Strings.Doc.Report_VisualizationSingle + " ",
				_ => string.Empty
			};
		}

		/// <summary>
		/// Gives the bold part of the caption, the element's name; for the pseudo group it is a
		/// single space, since its title is already in the caption start.
		/// </summary>
		private string GetElementCaptionEnd(object element)
		{
			return element switch
			{
				Project o => o.Name,
				Building o => o.IsPseudo ? " " : o.Name,
				Zone o => o.Name,
				Snapshot o => o.Name,
				Heatmap o => o.Name,
				SingleHeatmap o => o.Name,
				_ => string.Empty
			};
		}

		/// <summary>
		/// These names are the link targets for contents lines and table links, so every place that
		/// creates or links a bookmark must use this method. Example: zone 2 of building 3 becomes
		/// "Level_3_2"; in the pseudo group it becomes "Zone_{group mark}_2".
		/// </summary>
		private string GetElementBookmarkName(object element)
		{
			// Example: heatmap 1 of snapshot 4 in zone 2 of building 3 becomes "Heatmap_3_2_4_1".
			// Unmatched elements get the empty string.
			return element switch
			{
				Project _ => "Project",
				Building o => o.IsPseudo ? "Other_Zones_Group" : string.Format("Building_{0}", o.Mark),
				Zone o => o.Parent.IsPseudo ? string.Format("Zone_{0}_{1}", o.Parent.Mark, o.Mark) : string.Format("Level_{0}_{1}", o.Parent.Mark, o.Mark),
				Snapshot o => string.Format("Snapshot_{0}_{1}_{2}", o.Parent.Parent.Mark, o.Parent.Mark, o.Mark),
				Heatmap o => string.Format("Heatmap_{0}_{1}_{2}_{3}", o.Parent.Parent.Parent.Mark, o.Parent.Parent.Mark, o.Parent.Mark, o.Mark),
				SingleHeatmap _ => "Heatmap",
				_ => string.Empty
			};
		}

		private string FormatMapSize(double width, double height, string units)
		{
			// One decimal place per side. Example: 12.345 by 8 in "m" gives "12.3 × 8.0 m".
			return string.Format("{0:0.0} × {1:0.0} {2}", width, height, units);
		}

		/// <summary>
		/// Only hours and minutes are shown: whole days count into the hours, seconds are dropped,
		/// and a zero minute count is shown as 1 minute. Example: 2 h 0 min gives "2 h 1 min", 1 day
		/// 2 h gives "26 h 1 min", and 45 s gives "1 min".
		/// </summary>
		private string FormatDuration(TimeSpan time)
		{
			// The int cast truncates. Example: 90 minutes gives TotalHours 1.5, so "1" and the
			// hours unit, and Minutes 30, so "1 h 30 min" in the style of the summary.
			var hours = (int)time.TotalHours != 0 ? $"{(int)time.TotalHours} {Doc.HoursTiny}" : string.Empty;
			var minutes = time.Minutes != 0 ? $"{time.Minutes} {Doc.MinutesShort}" : $"1 {Doc.MinutesShort}";
			// The minutes part is never empty, so the space depends only on whether there are
			// hours.
			var delimiter = hours != string.Empty && minutes != string.Empty ? " " : string.Empty;
			return $"{hours}{delimiter}{minutes}";
		}

		/// <summary>
		/// The stored time is converted to local time before it is formatted with the short date of
		/// the current culture.
		/// </summary>
		private string FormatDate(DateTime date)
		{
			return date.ToLocalTime().ToString("d", CultureInfo.CurrentCulture);
		}

		private string FormatTime(DateTime date)
		{
			// Returns a leading space so the time can follow the date directly in the same cell.
			return $" {Doc.At} {date.ToLocalTime():T}";
		}

		/// <summary>
		/// The header of the last access point column; unknown parameter types give an empty
		/// header.
		/// </summary>
		private string GetColumnHeader(AccessPointParameterType type)
		{
			return type switch
			{
				AccessPointParameterType.Rssi => Resources.Strings.Doc.Report_RssiMax,
				AccessPointParameterType.Sir => Resources.Strings.Doc.Report_MaxSir,
				AccessPointParameterType.Noise => Resources.Strings.Doc.Report_NoiseMax,
				AccessPointParameterType.Snr => Resources.Strings.Doc.Report_MaxSnr,
				AccessPointParameterType.Download => Resources.Strings.Doc.Report_DownloadMax,
				AccessPointParameterType.Upload => Resources.Strings.Doc.Report_UploadMax,
				AccessPointParameterType.Transmit => Resources.Strings.Doc.Report_TransmitMax,
				AccessPointParameterType.IperfTcpDownload => Resources.Strings.Doc.Report_IperfTcpDownloadMax,
				AccessPointParameterType.IperfTcpUpload => Resources.Strings.Doc.Report_IperfTcpUploadMax,
				AccessPointParameterType.IperfUdpDownload => Resources.Strings.Doc.Report_IperfUdpDownloadMax,
				AccessPointParameterType.IperfUdpUpload => Resources.Strings.Doc.Report_IperfUdpUploadMax,
				AccessPointParameterType.IperfUdpJitter => Resources.Strings.Doc.Report_MaxIperfUdpJitter,
				_ => string.Empty
			};
		}

		private void PutSurveyRouterName(Paragraph paragraph, AccessPoint accessPoint)
		{
			// Survey puts the SSID first and the alias second.
			PutTwoLineName(paragraph, accessPoint.Ssid, accessPoint.Alias);
		}

		/// <summary>
		/// Planning shows the alias first and the SSID second; Survey shows them the other way
		/// round.
		/// </summary>
		private void PutPlanningRouterName(Paragraph paragraph, AccessPoint accessPoint)
		{
			PutTwoLineName(paragraph, accessPoint.Alias, accessPoint.Ssid);
		}

		/// <summary>
		/// Writes the primary name in semibold and, when present, the secondary name in regular
		/// type, both at 9pt and with soft hyphens at 10, in the given paragraph.
		/// </summary>
		private void PutTwoLineName(Paragraph paragraph, string primary, string secondary)
		{
			// If the primary is empty, use the secondary instead
			var main = primary;
			var second = secondary;
			// A whitespace-only primary counts as missing as well.
			if (string.IsNullOrWhiteSpace(main))
			{
				// Move the value down if absent instead of leaving the blank as-is
				main = secondary ?? string.Empty;
				second = string.Empty;
			}

			// The primary is always rendered
			Helpers.Put(paragraph, Helpers.AddSoftHyphens(main ?? string.Empty, 10),
				Fonts.CreateFont("semibold", "9pt", Palette.Black));
			// After a move up, second is empty, so the same name is never written twice.
			if (!string.IsNullOrWhiteSpace(second))
			{
				// If the secondary is not empty, render it
				Helpers.Put(paragraph, Helpers.AddSoftHyphens(second, 10), Fonts.CreateFont("regular", "9pt", Palette.Black));
			}
		}

		/// <summary>
		/// The event is raised on the thread that builds the report.
		/// </summary>
		private void OnReportProgressChanged(ReportProgressChangedEventArgs args)
		{
			// With no subscribers nothing is raised, and progress is only skipped.
			ReportProgressChanged?.Invoke(this, args);
		}
	}
}
