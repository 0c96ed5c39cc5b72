/*
 * Builds the MigraDoc tables that make up the blocks of a report page: table-of-contents lines,
 * property rows, timing panels, statistics tiles, heatmap panels, data tables, headers and
 * footers. Most public methods start from the printable width (page width minus left and right
 * margins), add columns and rows through SetPaddings, and fill cells with paragraphs styled by
 * Fonts.CreateFont and Palette. Statistics and heatmap panels nest smaller tables from private
 * helpers into outer cells and pass each outer column's width down, so the inner columns fill it.
 * The grouped access-point table relies on private border and layout helpers that run in a set
 * order per row, and it writes a GroupMark onto each AccessPoint before that row's column
 * callbacks run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using LorlaTo.Models.Reports.Data;
using LorlaTo.Reports;
using LorlaTo.Resources.Strings;

using static LorlaTo.Reports.Helpers;

namespace LorlaTo.Models.Reports;

public static class Tables
{
	/// <summary>
	/// Minimum height for the heatmap title row. The row can grow past this value but never shrinks
	/// below it, so even a short title reserves this much vertical space.
	/// </summary>
	private const string HEATMAP_TITLE_RESERVED_HEIGHT = "52pt";
	/// <summary>
	/// Sizes for the grouped access-point table. The VERTICAL_PADDING value is used both as top and
	/// bottom row padding and as the font size of header and section text. Section rows indent
	/// 4.5pt and data rows indent 18pt.
	/// </summary>
	private const string ACCESS_POINT_TABLE_VERTICAL_PADDING = "9pt";
	private const string ACCESS_POINT_TABLE_SECTION_HORIZONTAL_INDENT = "4.5pt";
	private const string ACCESS_POINT_TABLE_DATA_HORIZONTAL_INDENT = "18pt";
	private const string ACCESS_POINT_TABLE_RIGHT_INDENT = "4.5pt";
	private const string ACCESS_POINT_TABLE_ROW_MIN_HEIGHT = "27pt";

	/// <summary>
	/// Wraps one scaled image in a single-cell table of the given size. When horizontal or vertical
	/// is set, the leftover space on that axis is split equally into the two paddings, which
	/// centers the image. For example, a width of 400pt and a scaled image 300pt wide give 50pt of
	/// padding on each side. Otherwise the padding is zero and the image sits at the start of the
	/// cell.
	/// </summary>
	public static Table CreateCenteredImageTable(ImageData data, Unit width, Unit height, bool horizontal, bool vertical)
	{
		var table = new Table { Rows = { LeftIndent = 0 } };

		// The image is scaled before the paddings are computed, because the paddings depend on its
		// final width and height.
		var imageShape = Images.GetImageScaled(data, width, height);

		SetPaddings(
			table.AddColumn(width),

			horizontal ? ((width - imageShape.Width) / 2) : Unit.Zero,
			horizontal ? ((width - imageShape.Width) / 2) : Unit.Zero
		);

		SetPaddings(
			table.AddRow(),

			vertical ? ((height - imageShape.Height) / 2) : Unit.Zero,
			vertical ? ((height - imageShape.Height) / 2) : Unit.Zero
		);

		table[0, 0].Add(imageShape);

		return table;
	}

	/// <summary>
	/// Builds one table-of-contents line: an indent column, an icon, a caption linked to the
	/// bookmark, and a right-aligned page number. Each indent level adds 24pt to the first column,
	/// so indent 0 gives 4pt and indent 2 gives 52pt.
	/// </summary>
	public static Table CreateTocLineTable(PageSetup ps, Image icon, string captionBegin, string captionEnd, string bookmark, int indent)
	{
		var w = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
		var hp = "24pt".AsDU();

		// The zero entry is a placeholder, because the caption column takes whatever width
		// remains. For example, with a 480pt printable width and indent 1, the caption column gets
		// 480 - 28 - 17 - 50 = 385pt.
		Unit[] wp = { "4pt".AsDU() + Unit.FromPoint(indent * hp.Point), "17pt", Unit.Zero, "50pt" };

		var table = new Table { Rows = { VerticalAlignment = VerticalAlignment.Center, LeftIndent = 0 } };

		SetPaddings(table.AddColumn(wp[0]));
		SetPaddings(table.AddColumn(wp[1]));
		SetPaddings(table.AddColumn(w - wp[0] - wp[1] - wp[3]));
		SetPaddings(table.AddColumn(wp[3]));

		SetPaddings(table.AddRow(), "12pt", "12pt");

		table[0, 1].Add(icon);

		var p = table[0, 2].AddParagraph();
		p.Format.Font = Fonts.CreateFont("semibold", "14pt", Palette.DarkGray);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;

		// The caption is split into a plain lead-in and a bold tail. Both parts sit inside the
		// same hyperlink, so either part can be clicked.
		var h = p.AddHyperlink(bookmark);
		h.AddText(captionBegin);
		h.AddFormattedText(captionEnd, Fonts.CreateFont("bold", "14pt", Palette.Black));

		p = table[0, 3].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "14pt", Palette.Black);
		p.Format.Alignment = ParagraphAlignment.Right;
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		// The page-ref field shows the page on which the bookmark lands when the document is
		// rendered. The field is also linked to that bookmark.
		p.AddHyperlink(bookmark).AddPageRefField(bookmark);

		// A bottom edge drawn across all columns and rows underlines the whole line in light gray.
		table.SetEdge(0, 0, table.Columns.Count, table.Rows.Count, Edge.Bottom, BorderStyle.Single, "0.5pt".AsDU(), Palette.LightGray);

		return table;
	}

	/// <summary>
	/// Builds a single row of icon, name and value. The fixed columns total 4 + 17 + 140 + 4 =
	/// 165pt, so on a 480pt printable width the value column is 315pt.
	/// </summary>
	public static Table CreatePropertyTable(PageSetup ps, Image icon, string name, string value)
	{
		var w = ps.PageWidth - ps.LeftMargin - ps.RightMargin;

		Unit[] wp = { "4pt", "17pt", "140pt", Unit.Zero, "4pt" };

		var table = new Table { Rows = { VerticalAlignment = VerticalAlignment.Center, LeftIndent = 0 } };

		SetPaddings(table.AddColumn(wp[0]));
		SetPaddings(table.AddColumn(wp[1]));
		SetPaddings(table.AddColumn(wp[2]));
		SetPaddings(table.AddColumn(w - wp[0] - wp[1] - wp[2] - wp[4]));
		SetPaddings(table.AddColumn(wp[4]));

		SetPaddings(table.AddRow(), "3pt", "3pt");

		table[0, 1].Add(icon);

		var p = table[0, 2].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		p.AddText(name);

		p = table[0, 3].AddParagraph();
		p.Format.Font = Fonts.CreateFont("bold", "10pt", Palette.Black);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		p.AddText(value);

		return table;
	}

	/// <summary>
	/// Builds a label and value row without an icon. The 157pt label column equals the 17pt icon
	/// column plus the 140pt name column of CreatePropertyTable, so values in both kinds of row
	/// start at the same horizontal position.
	/// </summary>
	public static Table CreateDescriptionTable(PageSetup ps, string name, string value)
	{
		var w = ps.PageWidth - ps.LeftMargin - ps.RightMargin;

		Unit[] wp = { "4pt", "157pt", Unit.Zero, "4pt" };

		var table = new Table { Rows = { LeftIndent = 0 } };

		SetPaddings(table.AddColumn(wp[0]));
		SetPaddings(table.AddColumn(wp[1]));
		SetPaddings(table.AddColumn(w - wp[0] - wp[1] - wp[3]));
		SetPaddings(table.AddColumn(wp[3]));

		SetPaddings(table.AddRow(), "10pt", "10pt");

		var p = table[0, 1].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		p.AddText(name);

		p = table[0, 2].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.Black);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		// Only the value goes through AddSoftHyphens; the label is added as it is.
		p.AddText(value.AddSoftHyphens(10));

		return table;
	}

	/// <summary>
	/// Builds a boxed two-row panel of three icon and text pairs: duration, begin time and end
	/// time. Row 0 holds the icon and the value, and row 1 holds the caption beneath it. The
	/// 10pt/2pt and 2pt/10pt paddings keep each pair close together while leaving space at the
	/// edges of the box.
	/// </summary>
	public static Table CreateSurveyTimingInfoTable(PageSetup ps, string duration, string beginDate, string beginTime, string endDate, string endTime)
	{
		// width calculations relative to page width
		var w = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
		// Three equal blocks share the width that remains after two 16pt borders, and each block
		// gives 17pt to its icon. For example, with a 480pt width, wm = (480 - 32) / 3 ≈ 149.33pt
		// and wp ≈ 132.33pt, and 16 + 3 × (17 + 132.33) + 16 = 480pt.
		Unit wb = "16pt", wm = (w - (2 * wb.Point)) / 3, wp = wm - "17pt".AsDU();

		// The zero entries mark the text columns, which take wp instead.
		Unit[] wa = { wb, "17pt", Unit.Zero, "17pt", Unit.Zero, "17pt", Unit.Zero, wb };

		var table = new Table { Rows = { VerticalAlignment = VerticalAlignment.Center, LeftIndent = 0 } };

		SetPaddings(table.AddColumn(wa[0]));
		SetPaddings(table.AddColumn(wa[1]));
		SetPaddings(table.AddColumn(wp));
		SetPaddings(table.AddColumn(wa[3]));
		SetPaddings(table.AddColumn(wp));
		SetPaddings(table.AddColumn(wa[5]));
		SetPaddings(table.AddColumn(wp));
		SetPaddings(table.AddColumn(wa[7]));

		SetPaddings(table.AddRow(), "10pt", "2pt");
		SetPaddings(table.AddRow(), "2pt", "10pt");

		// measurement duration
		table[0, 1].Add(Images.SurveyDuration);

		var p = table[0, 2].AddParagraph();
		p.Format.Font = Fonts.CreateFont("bold", "10pt", Palette.Black);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		p.AddText(duration);

		p = table[1, 2].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		p.AddText(Doc.Report_SurveyDuration);

		// begin time
		table[0, 3].Add(Images.GreenCircle);

		p = table[0, 4].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		// The date is shown in semibold black, while the time after it keeps the paragraph's
		// regular dark-gray font.
		p.AddFormattedText(beginDate, Fonts.CreateFont("semibold", "10pt", Palette.Black));
		p.AddText(beginTime);

		p = table[1, 4].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		p.AddText(Doc.Report_BeginTime);

		// end time
		table[0, 5].Add(Images.RedCircle);

		p = table[0, 6].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		p.AddFormattedText(endDate, Fonts.CreateFont("semibold", "10pt", Palette.Black));
		p.AddText(endTime);

		p = table[1, 6].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		p.AddText(Doc.Report_EndTime);

		// Edge.Box draws only the outer frame, with no lines between cells.
		table.SetEdge(0, 0, table.Columns.Count, table.Rows.Count, Edge.Box, BorderStyle.Single, "0.5pt".AsDU(), Palette.LightGray);

		return table;
	}

	/// <summary>
	/// Uses the same widths and two-row layout as CreateSurveyTimingInfoTable. The first block
	/// shows a calendar icon with only a label, and the other two blocks show the creation and
	/// change date and time.
	/// </summary>
	public static Table CreateSurveyDatesTable(PageSetup ps, string creationDate, string creationTime, string changingDate, string changingTime)
	{
		// width calculations relative to page width
		var w = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
		Unit wb = "16pt", wm = (w - (2 * wb.Point)) / 3, wp = wm - "17pt".AsDU();

		Unit[] wa = { wb, "17pt", Unit.Zero, "17pt", Unit.Zero, "17pt", Unit.Zero, wb };

		var table = new Table { Rows = { VerticalAlignment = VerticalAlignment.Center, LeftIndent = 0 } };

		SetPaddings(table.AddColumn(wa[0]));
		SetPaddings(table.AddColumn(wa[1]));
		SetPaddings(table.AddColumn(wp));
		SetPaddings(table.AddColumn(wa[3]));
		SetPaddings(table.AddColumn(wp));
		SetPaddings(table.AddColumn(wa[5]));
		SetPaddings(table.AddColumn(wp));
		SetPaddings(table.AddColumn(wa[7]));

		SetPaddings(table.AddRow(), "10pt", "2pt");
		SetPaddings(table.AddRow(), "2pt", "10pt");

		// creation date
		table[0, 1].Add(Images.PlanningCalendar);

		var p = table[0, 2].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		// Row 1 of the first block stays empty; the label sits in row 0 beside the icon.
		p.AddText(Doc.Report_SurveyDates.AddSoftHyphens(10));

		// creation time
		table[0, 3].Add(Images.GreenCircle);

		p = table[0, 4].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		p.AddFormattedText(creationDate, Fonts.CreateFont("semibold", "10pt", Palette.Black));
		p.AddText(creationTime);

		p = table[1, 4].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		p.AddText(Doc.Report_CreationTime.AddSoftHyphens(10));

		// changing time
		table[0, 5].Add(Images.RedCircle);

		p = table[0, 6].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		p.AddFormattedText(changingDate, Fonts.CreateFont("semibold", "10pt", Palette.Black));
		p.AddText(changingTime);

		p = table[1, 6].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		p.AddText(Doc.Report_ChangingTime);

		table.SetEdge(0, 0, table.Columns.Count, table.Rows.Count, Edge.Box, BorderStyle.Single, "0.5pt".AsDU(), Palette.LightGray);

		return table;
	}

	/// <summary>
	/// Matches CreateSurveyDatesTable cell for cell. Only the label in the first block differs, and
	/// here every caption goes through AddSoftHyphens, including the change-time caption.
	/// </summary>
	public static Table CreatePlanningTimingInfoTable(PageSetup ps, string creationDate, string creationTime, string changingDate, string changingTime)
	{
		// width calculations relative to page width
		var w = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
		Unit wb = "16pt", wm = (w - (2 * wb.Point)) / 3, wp = wm - "17pt".AsDU();

		Unit[] wa = { wb, "17pt", Unit.Zero, "17pt", Unit.Zero, "17pt", Unit.Zero, wb };

		var table = new Table { Rows = { VerticalAlignment = VerticalAlignment.Center, LeftIndent = 0 } };

		SetPaddings(table.AddColumn(wa[0]));
		SetPaddings(table.AddColumn(wa[1]));
		SetPaddings(table.AddColumn(wp));
		SetPaddings(table.AddColumn(wa[3]));
		SetPaddings(table.AddColumn(wp));
		SetPaddings(table.AddColumn(wa[5]));
		SetPaddings(table.AddColumn(wp));
		SetPaddings(table.AddColumn(wa[7]));

		SetPaddings(table.AddRow(), "10pt", "2pt");
		SetPaddings(table.AddRow(), "2pt", "10pt");

		// creation date
		table[0, 1].Add(Images.PlanningCalendar);

		var p = table[0, 2].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		p.AddText(Doc.Report_PlanningDates.AddSoftHyphens(10));

		// creation time
		table[0, 3].Add(Images.GreenCircle);

		p = table[0, 4].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		p.AddFormattedText(creationDate, Fonts.CreateFont("semibold", "10pt", Palette.Black));
		p.AddText(creationTime);

		p = table[1, 4].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		p.AddText(Doc.Report_CreationTime.AddSoftHyphens(10));

		// changing time
		table[0, 5].Add(Images.RedCircle);

		p = table[0, 6].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		p.AddFormattedText(changingDate, Fonts.CreateFont("semibold", "10pt", Palette.Black));
		p.AddText(changingTime);

		p = table[1, 6].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		p.AddText(Doc.Report_ChangingTime.AddSoftHyphens(10));

		table.SetEdge(0, 0, table.Columns.Count, table.Rows.Count, Edge.Box, BorderStyle.Single, "0.5pt".AsDU(), Palette.LightGray);

		return table;
	}

	/// <summary>
	/// Lays out up to four statistic tiles side by side, each one an inner table built by the
	/// private overload. c starts at 1 and adds one for each of second, third and fourth that has a
	/// value. The tile width is (width - (c - 1) × 12pt) / c; for example, a 480pt width with c = 3
	/// gives (480 - 24) / 3 = 152pt.
	/// </summary>
	public static Table CreateStatisticsTable(PageSetup ps, (Image icon, string name, string count)? first = null, (Image icon, string name, string count)? second = null,
		(Image icon, string name, string count)? third = null,
		(Image icon, string name, string count)? fourth = null)
	{
		var c = 1;

		if (second.HasValue) c++;

		if (third.HasValue) c++;

		if (fourth.HasValue) c++;

		var wt = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
		var ws = "12pt".AsDU();
		var wc = (wt - ((c - 1) * ws.Point)) / c;

		// A single tile is sized as one third of the width with 20pt gaps, so it does not stretch
		// across the whole row. For example, a 480pt width gives (480 - 40) / 3 ≈ 146.67pt.
		if (c == 1)
		{
			ws = "20pt".AsDU();
			wc = (wt - (2 * ws.Point)) / 3;
		}

		// Only the odd entries are read, as the widths of the spacer columns. The table always has
		// seven columns, four for tiles and three spacers, whatever the value of c.
		Unit[] ws2 = { 0, ws, 0, ws, 0, ws, 0 };

		var table = new Table { Rows = { LeftIndent = 0 } };

		SetPaddings(table.AddColumn(wc));
		SetPaddings(table.AddColumn(ws2[1]));
		SetPaddings(table.AddColumn(wc));
		SetPaddings(table.AddColumn(ws2[3]));
		SetPaddings(table.AddColumn(wc));
		SetPaddings(table.AddColumn(ws2[5]));
		SetPaddings(table.AddColumn(wc));

		SetPaddings(table.AddRow());

		// Each tile receives its own column's width so that its inner columns fill that column. A
		// missing tuple leaves its cell empty.
		if (first != null) table[0, 0].Elements.Add(CreateStatisticsTable(table.Columns[0].Width, first.Value.icon, first.Value.name, first.Value.count));

		if (second != null) table[0, 2].Elements.Add(CreateStatisticsTable(table.Columns[2].Width, second.Value.icon, second.Value.name, second.Value.count));

		if (third != null) table[0, 4].Elements.Add(CreateStatisticsTable(table.Columns[4].Width, third.Value.icon, third.Value.name, third.Value.count));

		if (fourth != null) table[0, 6].Elements.Add(CreateStatisticsTable(table.Columns[6].Width, fourth.Value.icon, fourth.Value.name, fourth.Value.count));

		return table;
	}

	/// <summary>
	/// Builds one framed tile with the icon and name in a fixed 34pt top row and the count below.
	/// The name column takes what remains after the 16pt side margins and the 17pt icon; for
	/// example, a 152pt tile gives 152 - 16 - 17 - 16 = 103pt.
	/// </summary>
	private static Table CreateStatisticsTable(Unit w, Image icon, string name, string count)
	{
		Unit wp = "16pt", wt = "17pt";

		Unit[] ws = { wp, wt, Unit.Zero, wp };

		var table = new Table { Rows = { VerticalAlignment = VerticalAlignment.Center, LeftIndent = 0 } };

		SetPaddings(table.AddColumn(ws[0]));
		SetPaddings(table.AddColumn(ws[1]));
		SetPaddings(table.AddColumn(w - ws[0] - ws[1] - ws[3]));
		SetPaddings(table.AddColumn(ws[3]));

		SetPaddings(table.AddRow(), "12pt", "4pt");
		SetPaddings(table.AddRow(), "4pt", "12pt");

		// RowHeightRule.Exactly fixes the top row at 34pt whatever the icon or name length, so
		// tiles placed in one row line up.
		table.Rows[0].HeightRule = RowHeightRule.Exactly;
		table.Rows[0].Height = "34pt";

		var cell = table[0, 1];
		cell.Format.Alignment = ParagraphAlignment.Center;
		cell.Add(icon);

		var p = table[0, 2].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		p.AddText(name);

		cell = table[1, 1];
		// MergeRight = 1 joins the icon and name columns, so the count starts beneath the icon and
		// can use both widths.
		cell.MergeRight = 1;

		p = cell.AddParagraph();
		p.Format.Font = Fonts.CreateFont("bold", "10pt", Palette.Black);
		p.Format.LeftIndent = "2pt";
		p.Format.RightIndent = "2pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		p.AddText(count);

		table.SetEdge(0, 0, table.Columns.Count, table.Rows.Count, Edge.Box, BorderStyle.Single, "0.5pt".AsDU(), Palette.LightGray);

		return table;
	}

	/// <summary>
	/// Frames a heatmap panel with three stacked rows: the property grid, the heatmap image boxed
	/// to wp × 450pt, and the legend boxed to wp × 100pt. wp is the width minus 16pt on each side,
	/// matching the column's paddings; for example, 480 - 32 = 448pt.
	/// </summary>
	public static Table CreateHeatmapTable(PageSetup ps, ImageData heatmap, ImageData legend, IReadOnlyList<(Image icon, string name, string value)> properties)
	{
		var w = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
		Unit wb = "16pt", wp = w - (2 * wb.Point);

		var table = new Table { Rows = { LeftIndent = 0, VerticalAlignment = VerticalAlignment.Center } };

		SetPaddings(table.AddColumn(w), wb, wb);
		SetPaddings(table.AddRow(), wb, "8pt");
		SetPaddings(table.AddRow(), "8pt", "4pt");
		SetPaddings(table.AddRow(), "4pt", wb);

		table[0, 0].Elements.Add(CreateHeatmapPropertiesTable(wp, properties));
		// Only horizontal centering is requested, so each image is centered across its box and
		// sits at the top of it.
		table[1, 0].Elements.Add(CreateCenteredImageTable(heatmap, wp, "450pt", true, false));
		table[2, 0].Elements.Add(CreateCenteredImageTable(legend, wp, "100pt", true, false));

		table.SetEdge(0, 0, table.Columns.Count, table.Rows.Count, Edge.Box, BorderStyle.Single, "0.5pt".AsDU(), Palette.LightGray);

		return table;
	}

	/// <summary>
	/// Arranges the properties two per row in two blocks of three columns: icon, 60pt name, and the
	/// remaining width for the value. Each block is half the width. The row count is ceil(n / 2),
	/// so five properties give three rows with the right block of the last row left empty. An empty
	/// list gives a table with columns but no rows.
	/// </summary>
	private static Table CreateHeatmapPropertiesTable(Unit w, IReadOnlyList<(Image icon, string name, string value)> properties)
	{
		var r = (Unit)(int)Math.Ceiling(properties.Count / 2d);
		var wc = w / 2;

		Unit[] ws = { "17pt", "60pt", Unit.Zero, "17pt", "60pt", Unit.Zero };

		var table = new Table { Rows = { VerticalAlignment = VerticalAlignment.Center, LeftIndent = 0 } };

		SetPaddings(table.AddColumn(ws[0]));
		SetPaddings(table.AddColumn(ws[1]));
		SetPaddings(table.AddColumn(wc - ws[0] - ws[1]));
		SetPaddings(table.AddColumn(ws[3]));
		SetPaddings(table.AddColumn(ws[4]));
		SetPaddings(table.AddColumn(wc - ws[3] - ws[4]));

		for (var i = 0; i < r; i++) SetPaddings(table.AddRow());

		for (var i = 0; i < properties.Count; i++)
		{
			// Item i goes to row i / 2 and starts at column (i % 2) × 3. For example, i = 3 lands
			// in row 1 and fills columns 3 to 5.
			table[i / 2, (i % 2) * 3].Add(properties[i].icon);

			var p = table[i / 2, ((i % 2) * 3) + 1].AddParagraph();
			p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
			p.Format.LeftIndent = "4pt";
			p.Format.RightIndent = "4pt";
			p.Format.SpaceBefore = "2pt";
			p.Format.SpaceAfter = 0;
			p.AddFormattedText(properties[i].name, Fonts.CreateFont("bold", "10pt", Palette.Black));

			p = table[i / 2, ((i % 2) * 3) + 2].AddParagraph();
			p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
			// The value indents only 1pt on the left, so it sits close to the bold name in the
			// column before it.
			p.Format.LeftIndent = "1pt";
			p.Format.RightIndent = "4pt";
			p.Format.SpaceBefore = "2pt";
			p.Format.SpaceAfter = 0;
			p.AddText(properties[i].value);
		}

		return table;
	}

	/// <summary>
	/// Builds a single row with an info icon and a sentence that ends in the directory path in
	/// bold, separated from the sentence by one space.
	/// </summary>
	public static Table CreateHeatmapInfoTable(PageSetup ps, string dirpath)
	{
		Unit[] wc = { "4pt", "17pt", Unit.Zero, "4pt" };

		var w = ps.PageWidth - ps.LeftMargin - ps.RightMargin;

		var table = new Table { Rows = { LeftIndent = 0 } };

		SetPaddings(table.AddColumn(wc[0]));
		SetPaddings(table.AddColumn(wc[1]));
		SetPaddings(table.AddColumn(w - wc[0] - wc[1] - wc[3]));
		SetPaddings(table.AddColumn(wc[3]));

		SetPaddings(table.AddRow(), "14pt", "14pt");

		table[0, 1].Add(Images.Info);

		var p = table[0, 2].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
		p.Format.LeftIndent = "4pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		p.AddText(Doc.Report_ExternalImagesInfo);
		p.AddSpace(1);
		p.AddFormattedText(dirpath, Fonts.CreateFont("bold", "10pt", Palette.DarkGray));

		return table;
	}

	/// <summary>
	/// Builds a data table from column specs. Item1 is a relative width weight, Item2 is the header
	/// text, and Item3 is a callback that fills the cell paragraph for one object. Each column gets
	/// w × weight / total, so weights 1, 2 and 1 on 480pt give 120, 240 and 120pt. Each element of
	/// objects becomes one row, in order, and an empty sequence leaves only the header row.
	/// </summary>
	public static Table CreateDataTable<TContext>(PageSetup ps, IReadOnlyList<(double, string, Action<Paragraph, TContext>)> cols, IEnumerable<TContext> objects)
	{
		var w = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
		var t = cols.Sum(o => o.Item1);

		var table = new Table { Rows = { LeftIndent = 0 } };

		for (var i = 0; i < cols.Count; i++) SetPaddings(table.AddColumn(w * (cols[i].Item1 / t)));

		var row = SetPaddings(table.AddRow(), "4pt", "4pt");
		// HeadingFormat makes MigraDoc repeat this row at the top of each page onto which the
		// table continues.
		row.HeadingFormat = true;
		row.HeightRule = RowHeightRule.AtLeast;
		row.Height = "24pt";
		// The font and indents are set on the row, so the paragraphs added below, including those
		// filled by the callbacks, inherit them unless a callback overrides them.
		row.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
		row.Format.LeftIndent = "4pt";
		row.Format.RightIndent = "4pt";
		row.Format.SpaceBefore = "2pt";
		row.Format.SpaceAfter = 0;

		for (var i = 0; i < cols.Count; i++)
		{
			var p = row.Cells[i].AddParagraph();
			p.AddText(cols[i].Item2.AddSoftHyphens(10));
		}

		foreach (var obj in objects)
		{
			row = SetPaddings(table.AddRow(), "4pt", "4pt");
			row.VerticalAlignment = VerticalAlignment.Center;
			row.HeightRule = RowHeightRule.AtLeast;
			row.Height = "36pt";
			row.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
			row.Format.LeftIndent = "4pt";
			row.Format.RightIndent = "4pt";
			row.Format.SpaceBefore = "2pt";
			row.Format.SpaceAfter = 0;

			for (var i = 0; i < cols.Count; i++)
			{
				var p = row.Cells[i].AddParagraph();
				// The callback receives a new empty paragraph for each cell. Whatever it adds or
				// reformats stays within that cell.
				cols[i].Item3(p, obj);
			}
		}

		// Borders set on the table are the defaults for its cells, so every row gets a thin gray
		// bottom line.
		table.Borders.Bottom.Width = "0.5pt";
		table.Borders.Bottom.Color = Palette.LightGray;

		return table;
	}

	/// <summary>
	/// Uses the same column model as the single-list overload, but places the rows under two
	/// category titles. Each non-empty list gets a full-width title row, with its first cell merged
	/// across all columns, followed by its object rows. An empty list adds nothing, not even its
	/// title. Header captions here are added without soft hyphens.
	/// </summary>
	public static Table CreateDataTable<TContext>(
		PageSetup ps,
		IReadOnlyList<(double, string, Action<Paragraph, TContext>)> cols,
		IEnumerable<TContext> objects1, string category1,
		IEnumerable<TContext> objects2, string category2)
	{
		var w = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
		var t = cols.Sum(o => o.Item1);

		var table = new Table { Rows = { LeftIndent = 0 } };

		for (var i = 0; i < cols.Count; i++) SetPaddings(table.AddColumn(w * (cols[i].Item1 / t)));

		var row = SetPaddings(table.AddRow(), "4pt", "4pt");
		row.HeadingFormat = true;
		row.HeightRule = RowHeightRule.AtLeast;
		row.Height = "24pt";
		row.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
		row.Format.LeftIndent = "4pt";
		row.Format.RightIndent = "4pt";
		row.Format.SpaceBefore = "2pt";
		row.Format.SpaceAfter = 0;

		for (var i = 0; i < cols.Count; i++)
		{
			var p = row.Cells[i].AddParagraph();
			p.AddText(cols[i].Item2);
		}

		if (objects1.Count() != 0)
		{
			row = SetPaddings(table.AddRow(), "4pt", "4pt");
			row.HeadingFormat = true;
			row.HeightRule = RowHeightRule.AtLeast;
			row.Height = "36pt";
			row.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
			row.Format.LeftIndent = "4pt";
			row.Format.RightIndent = "4pt";
			// The 7pt space before the category title, against 2pt in data rows, sets the title
			// apart from the rows above it.
			row.Format.SpaceBefore = "7pt";
			row.Format.SpaceAfter = 0;

			// MergeRight is the number of extra cells to join, so cols.Count - 1 makes the title
			// span the whole row. With one column the value is 0 and no cells merge.
			row.Cells[0].MergeRight = cols.Count - 1;

			var p = row.Cells[0].AddParagraph();
			p.AddText(category1);

			foreach (var obj in objects1)
			{
				row = SetPaddings(table.AddRow(), "4pt", "4pt");
				row.VerticalAlignment = VerticalAlignment.Center;
				row.HeightRule = RowHeightRule.AtLeast;
				row.Height = "36pt";
				row.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
				row.Format.LeftIndent = "4pt";
				row.Format.RightIndent = "4pt";
				row.Format.SpaceBefore = "2pt";
				row.Format.SpaceAfter = 0;

				for (var i = 0; i < cols.Count; i++)
				{
					p = row.Cells[i].AddParagraph();
					cols[i].Item3(p, obj);
				}
			}
		}

		if (objects2.Count() != 0)
		{
			row = SetPaddings(table.AddRow(), "4pt", "4pt");
			row.HeadingFormat = true;
			row.HeightRule = RowHeightRule.AtLeast;
			row.Height = "36pt";
			row.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
			row.Format.LeftIndent = "4pt";
			row.Format.RightIndent = "4pt";
			row.Format.SpaceBefore = "7pt";
			row.Format.SpaceAfter = 0;

			row.Cells[0].MergeRight = cols.Count - 1;

			var p = row.Cells[0].AddParagraph();
			p.AddText(category2);

			foreach (var obj in objects2)
			{
				row = SetPaddings(table.AddRow(), "4pt", "4pt");
				row.VerticalAlignment = VerticalAlignment.Center;
				row.HeightRule = RowHeightRule.AtLeast;
				row.Height = "36pt";
				row.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
				row.Format.LeftIndent = "4pt";
				row.Format.RightIndent = "4pt";
				row.Format.SpaceBefore = "2pt";
				row.Format.SpaceAfter = 0;

				for (var i = 0; i < cols.Count; i++)
				{
					p = row.Cells[i].AddParagraph();
					cols[i].Item3(p, obj);
				}
			}
		}

		table.Borders.Bottom.Width = "0.5pt";
		table.Borders.Bottom.Color = Palette.LightGray;

		return table;
	}

	/// <summary>
	/// Builds an access-point table whose rows are grouped first by category and then by router.
	/// The header row uses the shared data-row layout with 9pt header text, and the two category
	/// calls follow it in order. The first category's title is shown only when the second list has
	/// elements, so a first category on its own appears without a title. The second category's
	/// title is shown whenever that category has rows.
	/// </summary>
	public static Table CreateGroupedAccessPointDataTable(
		PageSetup ps,
		IReadOnlyList<(double, string, Action<Paragraph, AccessPoint>)> cols,
		IEnumerable<AccessPoint> objects1, string category1,
		IEnumerable<AccessPoint> objects2, string category2)
	{
		var w = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
		var t = cols.Sum(o => o.Item1);

		var table = new Table { Rows = { LeftIndent = 0 } };

		for (var i = 0; i < cols.Count; i++) SetPaddings(table.AddColumn(w * (cols[i].Item1 / t)));

		var row = table.AddRow();
		ApplyAccessPointTableDataRowLayout(row);
		row.HeadingFormat = true;
		row.HeightRule = RowHeightRule.AtLeast;
		row.Height = ACCESS_POINT_TABLE_ROW_MIN_HEIGHT;

		for (var i = 0; i < cols.Count; i++)
		{
			var p = row.Cells[i].AddParagraph();
			p.Format.Font = Fonts.CreateFont("regular", ACCESS_POINT_TABLE_VERTICAL_PADDING, Palette.TableHeaderText);
			p.Format.Alignment = ParagraphAlignment.Left;
			// KeepTogether keeps the lines of a header caption on one page.
			p.Format.KeepTogether = true;
			p.AddText(cols[i].Item2);
		}

		AddGroupedAccessPointCategory(table, cols, objects1, category1, objects2.Count() != 0);
		AddGroupedAccessPointCategory(table, cols, objects2, category2);

		// Sets the table-wide bottom border in the divider color that the per-row edge helpers
		// also use.
		table.Borders.Bottom.Width = "0.5pt";
		table.Borders.Bottom.Color = Palette.TableRowDivider;

		return table;
	}

	/// <summary>
	/// Appends one category: an optional shaded title row, then, for each router group, a title row
	/// followed by its access-point rows. The list is built once, so the emptiness test and the
	/// grouping read the same elements. An empty list returns before the table is changed.
	/// </summary>
	private static void AddGroupedAccessPointCategory(
		Table table,
		IReadOnlyList<(double, string, Action<Paragraph, AccessPoint>)> cols,
		IEnumerable<AccessPoint> objects, string categoryTitle, bool showCategoryName = true)
	{
		var accessPoints = objects.ToList();
		if (accessPoints.Count <= 0)
		{
			return;
		}

		// Clears the bottom border of the last existing row, so the new title or router row starts
		// without a line above it. When called from CreateGroupedAccessPointDataTable, the table
		// always has at least the header row.
		if (0 < table.Rows.Count)
		{
			ClearAccessPointTableRowBottomBorder(table, table.Rows[table.Rows.Count - 1], cols.Count);
		}

		if (showCategoryName)
		{
			var categoryRow = table.AddRow();
			ApplyAccessPointTableSectionRowLayout(categoryRow);
			categoryRow.HeadingFormat = true;
			categoryRow.HeightRule = RowHeightRule.AtLeast;
			categoryRow.Height = ACCESS_POINT_TABLE_ROW_MIN_HEIGHT;
			categoryRow.Cells[0].MergeRight = cols.Count - 1;
			// Shading is set on each cell because the merged title row still has cols.Count cells.
			// Both the top and bottom borders are then removed, so the shaded band has no rule
			// above or below it.
			SetAccessPointTableSectionShading(categoryRow, cols.Count);
			ClearAccessPointTableSectionRowBorders(table, categoryRow, cols.Count);

			var categoryParagraph = categoryRow.Cells[0].AddParagraph();
			categoryParagraph.Format.Font = Fonts.CreateFont("regular", ACCESS_POINT_TABLE_VERTICAL_PADDING, Palette.TableHeaderText);
			categoryParagraph.Format.Alignment = ParagraphAlignment.Left;
			categoryParagraph.AddText(categoryTitle);
		}

		// The dictionary finds a group by RouterGroupKey, while the list keeps the groups in the
		// order in which their first member appears. For example, keys A, B, A give group A with
		// the first and third access points, followed by group B. Because the keys go into a
		// Dictionary, a null RouterGroupKey throws.
		var routerGroups = new Dictionary<string, List<AccessPoint>>();
		var orderedRouterGroups = new List<(string Key, string Name, List<AccessPoint> Rows)>();
		foreach (var ap in accessPoints)
		{
			if (!routerGroups.TryGetValue(ap.RouterGroupKey, out var groupRows))
			{
				groupRows = new List<AccessPoint>();
				routerGroups.Add(ap.RouterGroupKey, groupRows);
				// The group name is taken from the first access point seen with that key; the
				// names of later members are not read.
				orderedRouterGroups.Add((ap.RouterGroupKey, ap.RouterGroupName, groupRows));
			}

			groupRows.Add(ap);
		}

		foreach (var routerGroup in orderedRouterGroups)
		{
			var routerTitle = routerGroup.Name;
			var rows = routerGroup.Rows;

			var routerRow = table.AddRow();
			ApplyAccessPointTableSectionRowLayout(routerRow);
			routerRow.HeadingFormat = true;
			routerRow.HeightRule = RowHeightRule.AtLeast;
			routerRow.Height = ACCESS_POINT_TABLE_ROW_MIN_HEIGHT;
			routerRow.Cells[0].MergeRight = cols.Count - 1;
			var routerParagraph = routerRow.Cells[0].AddParagraph();
			routerParagraph.Format.Font = Fonts.CreateFont("semibold", ACCESS_POINT_TABLE_VERTICAL_PADDING, Palette.Black);
			routerParagraph.Format.Alignment = ParagraphAlignment.Left;
			routerParagraph.AddText(routerTitle);

			var groupMark = 0;
			foreach (var accessPoint in rows)
			{
				groupMark++;
				// GroupMark numbers the access points from 1 within each router group. It is
				// written onto the object before the column callbacks run, so they can print it,
				// and the value remains on the AccessPoint after this call.
				accessPoint.GroupMark = groupMark;

				var row = table.AddRow();
				ApplyAccessPointTableDataRowLayout(row);
				row.VerticalAlignment = VerticalAlignment.Center;
				row.HeightRule = RowHeightRule.AtLeast;
				row.Height = ACCESS_POINT_TABLE_ROW_MIN_HEIGHT;

				for (var i = 0; i < cols.Count; i++)
				{
					var paragraph = row.Cells[i].AddParagraph();
					cols[i].Item3(paragraph, accessPoint);
				}

				// Only the first row of a group gets a top rule, which separates it from the
				// router title row. Every row gets a bottom rule, so rows within a group are
				// divided by a single line.
				if (groupMark == 1)
				{
					SetAccessPointTableRowTopBorder(table, row, cols.Count);
				}

				SetAccessPointTableRowBottomBorder(table, row, cols.Count);
			}
		}
	}

	private static void SetAccessPointTableRowTopBorder(Table table, Row row, int colCount)
	{
		SetAccessPointTableRowEdge(table, row, colCount, Edge.Top);
	}

	private static void SetAccessPointTableRowBottomBorder(Table table, Row row, int colCount)
	{
		SetAccessPointTableRowEdge(table, row, colCount, Edge.Bottom);
	}

	/// <summary>
	/// Clears the edge first, then draws a 0.5pt divider along that edge across colCount columns of
	/// this one row, located by row.Index.
	/// </summary>
	private static void SetAccessPointTableRowEdge(Table table, Row row, int colCount, Edge edge)
	{
		ClearAccessPointTableRowEdge(table, row, colCount, edge);
		table.SetEdge(
			0,
			row.Index,
			colCount,
			1,
			edge,
			BorderStyle.Single,
			"0.5pt".AsDU(),
			Palette.TableRowDivider);
	}

	private static void ClearAccessPointTableRowBottomBorder(Table table, Row row, int colCount)
	{
		ClearAccessPointTableRowEdge(table, row, colCount, Edge.Bottom);
	}

	/// <summary>
	/// Sets the given edge to zero width on each cell, then calls SetEdge with BorderStyle.None
	/// over the same cells. In the loop over cells, any edge other than Top is treated as Bottom.
	/// </summary>
	private static void ClearAccessPointTableRowEdge(Table table, Row row, int colCount, Edge edge)
	{
		for (var columnIndex = 0; columnIndex < colCount; columnIndex++)
		{
			if (edge == Edge.Top)
			{
				row.Cells[columnIndex].Borders.Top.Width = Unit.Zero;
			}
			else
			{
				row.Cells[columnIndex].Borders.Bottom.Width = Unit.Zero;
			}
		}

		table.SetEdge(
			0,
			row.Index,
			colCount,
			1,
			edge,
			BorderStyle.None,
			Unit.Zero,
			Palette.TableRowDivider);
	}

	private static void ClearAccessPointTableSectionRowBorders(Table table, Row row, int colCount)
	{
		ClearAccessPointTableRowEdge(table, row, colCount, Edge.Top);
		ClearAccessPointTableRowEdge(table, row, colCount, Edge.Bottom);
	}

	/// <summary>
	/// Section rows, which hold the category and router titles, indent their text 4.5pt, and data
	/// rows use 18pt, so the rows read as nested under their title. Both layouts set the paragraph
	/// spacing to zero, so the row height comes from the paddings and the 27pt minimum.
	/// </summary>
	private static void ApplyAccessPointTableSectionRowLayout(Row row)
	{
		SetPaddings(row, ACCESS_POINT_TABLE_VERTICAL_PADDING, ACCESS_POINT_TABLE_VERTICAL_PADDING);
		row.Format.LeftIndent = ACCESS_POINT_TABLE_SECTION_HORIZONTAL_INDENT;
		row.Format.RightIndent = ACCESS_POINT_TABLE_RIGHT_INDENT;
		row.Format.SpaceBefore = Unit.Zero;
		row.Format.SpaceAfter = Unit.Zero;
	}

	private static void ApplyAccessPointTableDataRowLayout(Row row)
	{
		SetPaddings(row, ACCESS_POINT_TABLE_VERTICAL_PADDING, ACCESS_POINT_TABLE_VERTICAL_PADDING);
		row.Format.LeftIndent = ACCESS_POINT_TABLE_DATA_HORIZONTAL_INDENT;
		row.Format.RightIndent = ACCESS_POINT_TABLE_RIGHT_INDENT;
		row.Format.SpaceBefore = Unit.Zero;
		row.Format.SpaceAfter = Unit.Zero;
	}

	private static void SetAccessPointTableSectionShading(Row row, int colCount)
	{
		for (var columnIndex = 0; columnIndex < colCount; columnIndex++)
		{
			row.Cells[columnIndex].Shading.Color = Palette.TableSectionBackground;
		}
	}

	/// <summary>
	/// Builds a single-cell title whose paragraph has an outline level and a bookmark. The
	/// paragraph therefore enters the PDF outline and can be the target of a table-of-contents
	/// line. The row is top-aligned and at least 52pt tall.
	/// </summary>
	public static Table CreateHeatmapTitleTable(PageSetup ps, OutlineLevel level, string bookmark, string captionBegin, string captionEnd)
	{
		var w = ps.PageWidth - ps.LeftMargin - ps.RightMargin;

		var table = new Table { Rows = { LeftIndent = 0 } };

		SetPaddings(table.AddColumn(w));

		var row = table.AddRow();
		SetPaddings(row);
		row.VerticalAlignment = VerticalAlignment.Top;
		row.HeightRule = RowHeightRule.AtLeast;
		row.Height = HEATMAP_TITLE_RESERVED_HEIGHT;

		var p = table[0, 0].AddParagraph();
		p.Format.OutlineLevel = level;
		p.Format.Font = Fonts.CreateFont("semibold", "16pt", Palette.DarkGray);
		p.Format.LeftIndent = Unit.Zero;
		p.Format.RightIndent = Unit.Zero;
		p.Format.SpaceBefore = Unit.Zero;
		p.Format.SpaceAfter = Unit.Zero;
		p.AddBookmark(bookmark, true);
		p.AddText(captionBegin);
		p.AddFormattedText(captionEnd, Fonts.CreateFont("extrabold", "16pt", Palette.Black));

		return table;
	}

	/// <summary>
	/// Builds the header for the first page. A left indent equal to minus the left margin shifts
	/// the table into the margin, where a column exactly as wide as the margin holds a 2pt-high
	/// accent bar. The second column spans the printable width and holds the bold title text.
	/// </summary>
	public static Table CreateFirstPageHeaderTable(PageSetup ps, Image accent, string text)
	{
		var w = ps.PageWidth - ps.LeftMargin - ps.RightMargin;

		var table = new Table { Rows = { VerticalAlignment = VerticalAlignment.Center, LeftIndent = -ps.LeftMargin } };

		SetPaddings(table.AddColumn(ps.LeftMargin), Unit.Zero, "10pt");
		SetPaddings(table.AddColumn(w));

		SetPaddings(table.AddRow());

		var cell = table[0, 0];

		// bar data
		var bar = accent.Clone();
		// The bar is as wide as the margin column minus its 10pt right padding, which leaves a gap
		// before the title. The accent is cloned here, so the caller's image keeps its size.
		bar.Width = table.Columns[0].Width - table.Columns[0].RightPadding;
		bar.Height = "2pt";

		cell.Add(bar);

		var p = table[0, 1].AddParagraph();
		p.Format.Font = Fonts.CreateFont("bold", "14pt", Palette.Black);
		p.Format.LeftIndent = Unit.Zero;
		p.Format.RightIndent = Unit.Zero;
		p.Format.SpaceBefore = Unit.Zero;
		p.Format.SpaceAfter = Unit.Zero;
		p.AddText(text);

		return table;
	}

	/// <summary>
	/// Builds the running page header in the same margin-shifted layout, with a 16pt accent block
	/// and a breadcrumb trail. Each tuple is (text, bookmark), and an empty bookmark gives plain
	/// text instead of a link. Items are joined by two spaces, a clone of the separator image and
	/// two more spaces. The last item is semibold black with no separator after it. For example,
	/// ("Report","r") followed by ("Heatmap","") gives a linked "Report", the separator, then
	/// "Heatmap". With no tuples the paragraph stays empty.
	/// </summary>
	public static Table CreateHeaderTable(PageSetup ps, Image accent, Image separator, params (string, string)[] breadcrumbs)
	{
		var w = ps.PageWidth - ps.LeftMargin - ps.RightMargin;

		var table = new Table { Rows = { LeftIndent = -ps.LeftMargin } };

		SetPaddings(table.AddColumn(ps.LeftMargin), Unit.Zero, "4pt");
		SetPaddings(table.AddColumn(w));

		SetPaddings(table.AddRow());

		var cell = table[0, 0];

		// accent data
		accent.Width = table.Columns[0].Width - table.Columns[0].RightPadding;
		accent.Height = "16pt";

		cell.Add(accent);

		var p = table[0, 1].AddParagraph();
		p.Format.Font = Fonts.CreateFont("semibold", "10pt", Palette.DarkGray);
		p.Format.LeftIndent = "2pt";
		p.Format.RightIndent = "2pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;

		for (var i = 0; i < breadcrumbs.Length; i++)
		{
			var (item1, item2) = breadcrumbs[i];
			if (i != breadcrumbs.Length - 1)
			{
				if (item2 != string.Empty)
				{
					p.AddHyperlink(item2).AddText(item1);
				}
				else
				{
					p.AddText(item1);
				}

				p.AddSpace(2);

				// A new clone of the separator is added for each gap between items.
				p.Add(separator.Clone());

				p.AddSpace(2);
			}
			else
			{
				if (item2 != string.Empty)
				{
					p.AddHyperlink(item2).AddFormattedText(item1, Fonts.CreateFont("semibold", "10pt", Palette.Black));
				}
				else
				{
					p.AddFormattedText(item1, Fonts.CreateFont("semibold", "10pt", Palette.Black));
				}
			}
		}

		return table;
	}

	/// <summary>
	/// Builds a two-row footer with a QR code spanning both rows (MergeDown = 1) in an 88pt column.
	/// The first row holds line, then a space and lineBold in bold black. The second row holds a
	/// fixed footer sentence that ends in a bold web link.
	/// </summary>
	public static Table CreateFirstPageFooterTable(PageSetup ps, string line, string lineBold)
	{
		Unit[] wap = { "88pt", Unit.Zero };

		var w = ps.PageWidth - ps.LeftMargin - ps.RightMargin;

		var table = new Table { Rows = { LeftIndent = 0 } };

		SetPaddings(table.AddColumn(wap[0]), "4pt", "4pt");
		SetPaddings(table.AddColumn(w - wap[0]), "4pt", "4pt");

		SetPaddings(table.AddRow(), "4pt", "4pt");
		SetPaddings(table.AddRow(), "4pt", "4pt");

		var cell = table[0, 0];
		cell.MergeDown = 1;
		cell.Add(Images.QRCode);

		var p = table[0, 1].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "14pt", Palette.DarkGray);
		p.Format.LeftIndent = "10pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "6pt";
		p.Format.SpaceAfter = "4pt";
		p.AddText(line);
		p.AddFormattedText(" " + lineBold, Fonts.CreateFont("bold", "14pt", Palette.Black));

		p = table[1, 1].AddParagraph();
		p.Format.Font = Fonts.CreateFont("regular", "14pt", Palette.DarkGray);
		p.Format.LeftIndent = "10pt";
		p.Format.RightIndent = "4pt";
		p.Format.SpaceBefore = "2pt";
		p.Format.SpaceAfter = 0;
		p.AddText(Doc.Report_Footer);
		p.AddHyperlink(Refs.HomePage, HyperlinkType.Web).AddFormattedText(Doc.Report_Hyperlink, Fonts.CreateFont("bold", "14pt", Palette.Black));

		return table;
	}

	/// <summary>
	/// Builds the page footer from two equal halves of the printable width: the home-page caption
	/// on the left when reference is true, and a right-aligned page number on the right. A third
	/// column, as wide as the right margin, lies beyond the printable area and holds a 16pt accent
	/// block.
	/// </summary>
	public static Table CreateFooterTable(PageSetup ps, bool reference, Image accent)
	{
		var wc = (ps.PageWidth - ps.LeftMargin - ps.RightMargin) / 2;

		var table = new Table { Rows = { LeftIndent = 0 } };

		SetPaddings(table.AddColumn(wc));
		SetPaddings(table.AddColumn(wc));
		SetPaddings(table.AddColumn(ps.RightMargin), "4pt", Unit.Zero);

		SetPaddings(table.AddRow());

		if (reference)
		{
			var p = table[0, 0].AddParagraph();
			p.Format.Font = Fonts.CreateFont("bold", "10pt", Palette.Black);
			p.Format.LeftIndent = "2pt";
			p.Format.RightIndent = "2pt";
			p.Format.SpaceBefore = "2pt";
			p.Format.SpaceAfter = 0;
			p.AddText(Doc.Report_HomePage);
		}

		var p1 = table[0, 1].AddParagraph();
		p1.Format.Alignment = ParagraphAlignment.Right;
		p1.Format.Font = Fonts.CreateFont("bold", "12pt", Palette.DarkGray);
		p1.Format.LeftIndent = "2pt";
		p1.Format.RightIndent = "2pt";
		p1.Format.SpaceBefore = "1pt";
		p1.Format.SpaceAfter = 0;
		p1.AddPageField();

		var cell = table[0, 2];

		// accent data
		accent.Width = table.Columns[2].Width - table.Columns[2].LeftPadding;
		accent.Height = "16pt";

		cell.Add(accent);

		return table;
	}
}
