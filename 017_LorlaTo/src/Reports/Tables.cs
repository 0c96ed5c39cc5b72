/*
 * Builds the MigraDoc tables that lay out a report: table-of-contents lines, property and
 * description rows, timing and statistics panels, a heatmap block, generic data grids, and page
 * headers and footers. Most public builders take the PageSetup and compute the usable width as the
 * page width minus both margins. They add columns with fixed point widths and then give one
 * flexible column whatever width remains, so the columns add up to that usable width. Cells are
 * filled with paragraphs whose fonts come from Fonts.CreateFont and whose colours come from
 * Palette, with icons supplied by the caller or by Images. The statistics and heatmap builders
 * nest tables from the private helpers or from CreateCenteredImageTable inside their cells, and
 * pass down the width each cell has left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using MigraDoc.DocumentObjectModel.Tables;
using LorlaTo.Reports.Data;
using LorlaTo.Resources.Strings;
using Image = MigraDoc.DocumentObjectModel.Shapes.Image;

namespace LorlaTo.Reports
{
    public static class Tables
    {
        /// <summary>
        /// Wraps one image in a one-cell table of the given width, and centres it by splitting the
        /// spare room into two equal paddings for each axis whose flag is set. For a 400pt column
        /// and an image the scaler returned 300pt wide, each side gets (400 - 300) / 2 = 50pt. When
        /// a flag is off, that axis gets zero padding on both sides.
        /// </summary>
        public static Table CreateCenteredImageTable(ImageData data, Unit width, Unit height, bool horizontal, bool vertical)
        {
            // Rows start with no indent, so the column and row paddings set below are the only
            // offsets applied to the image.
            var table = new Table { Rows = { LeftIndent = Unit.Zero } };
            var image = Images.GetImageScaled(data, width, height);

            // The padding uses the image's width after scaling, so GetImageScaled must run before
            // the column is added.
            Helpers.SetPaddings(table.AddColumn(width), horizontal ? (width - image.Width) / 2 : Unit.Zero, horizontal ? (width - image.Width) / 2 : Unit.Zero);
            // Same split on the vertical axis, using the scaled height against the requested
            // height, applied to the single row.
            Helpers.SetPaddings(table.AddRow(), vertical ? (height - image.Height) / 2 : Unit.Zero, vertical ? (height - image.Height) / 2 : Unit.Zero);

            table[0, 0].Add(image);

            return table;
        }

        /// <summary>
        /// One table-of-contents entry in four columns: a nesting indent, an icon, a caption, and a
        /// page number. The indent column grows by 24pt per level on top of a 4pt base. Level 0
        /// gives 4pt and level 2 gives 4 + 2 × 24 = 52pt. The caption and the page number both link
        /// to the same bookmark, so either one jumps to the entry's target.
        /// </summary>
        public static Table CreateTocLineTable(PageSetup ps, Image icon, string captionBegin, string captionEnd, string bookmark, int indent)
        {
            var tableWidth = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
            var iconColumnWidth = (Unit)"24pt";
            var headerWidth = (Unit)"17pt";
            var indentWidth = (Unit)"4pt";
            var pageWidth = (Unit)"50pt";
            var numberOfColumns = 4;
            // The caption width is a zero placeholder here, because it can only be known once the
            // other three widths are fixed.
            var widths = new Unit[] {
                indentWidth + Unit.FromPoint(indent * iconColumnWidth.Point),
                headerWidth,
                Unit.Zero,
                pageWidth
            };
            var innerTable = new Table();
            innerTable.Rows.VerticalAlignment = VerticalAlignment.Center;
            innerTable.Rows.LeftIndent = Unit.Zero;

            for (int i = 0; i < numberOfColumns; i++)
                Helpers.SetPaddings(innerTable.AddColumn(widths[i]));

            // The caption column takes whatever is left. On a 500pt text width at indent 1 it gets
            // 500 - 28 - 17 - 50 = 405pt, so deeper entries get shorter captions and the
            // page-number column stays aligned at the right edge.
            var ttwidth = tableWidth - widths[0] - widths[1] - widths[3];
            // This pass resizes the zero-width caption column. The other columns are reassigned
            // the widths they were created with.
            for (var col = 0; col < innerTable.Columns.Count; ++col)
            {
                innerTable.Columns[col].Width = col != 2 ? widths[col] : ttwidth;
            }

            Helpers.SetPaddings(innerTable.AddRow(), "12pt", "12pt");

            // The icon goes into the 17pt column after the indent, so icons shift right by one
            // indent step per level.
            innerTable[0, 1].Add(icon);

            var paragraphCaption = innerTable[0, 2].AddParagraph();
            paragraphCaption.Format.Font = Fonts.CreateFont("semibold", "14pt", Palette.DarkGray);
            paragraphCaption.Format.LeftIndent = "4pt";
            paragraphCaption.Format.RightIndent = "4pt";
            paragraphCaption.Format.SpaceBefore = "2pt";
            paragraphCaption.Format.SpaceAfter = Unit.Zero;

            // captionBegin takes the paragraph's semibold dark-gray font, and captionEnd overrides
            // it with extrabold black, so one link shows two weights.
            Hyperlink linkCaption = paragraphCaption.AddHyperlink(bookmark);
            linkCaption.AddText(captionBegin);
            linkCaption.AddFormattedText(captionEnd, Fonts.CreateFont("extrabold", "14pt", Palette.Black));

            var paragraphPage = innerTable[0, 3].AddParagraph();
            paragraphPage.Format.Font = Fonts.CreateFont("bold", "14pt", Palette.Black);
            paragraphPage.Format.Alignment = ParagraphAlignment.Right;
            paragraphPage.Format.LeftIndent = "4pt";
            paragraphPage.Format.RightIndent = "4pt";
            paragraphPage.Format.SpaceBefore = "2pt";
            paragraphPage.Format.SpaceAfter = Unit.Zero;

            // The page-reference field is filled with the bookmark's page number when the document
            // is rendered, and it is wrapped in its own link to the same bookmark.
            Hyperlink linkPage = paragraphPage.AddHyperlink(bookmark);
            linkPage.AddPageRefField(bookmark);

            // A bottom edge drawn across every column of the single row gives a 0.5pt light-gray
            // rule under the entry, which separates consecutive entries.
            innerTable.SetEdge(0, 0, innerTable.Columns.Count, innerTable.Rows.Count, Edge.Bottom, BorderStyle.Single, (Unit)"0.5pt", Palette.LightGray);

            return innerTable;
        }

        /// <summary>
        /// One labelled property row with an icon, in five columns: 4pt pad, 17pt icon, 140pt name,
        /// flexible value, and 4pt pad. The value column gets tableWidth - 165pt, which is 335pt on
        /// a 500pt text width. The name is regular dark gray and the value is bold black.
        /// </summary>
        public static Table CreatePropertyTable(PageSetup ps, Image icon, string name, string value)
        {
            var tableWidth = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
            var paddingWidth = (Unit)"4pt";
            var headerWidth = (Unit)"17pt";
            var nameWidth = (Unit)"140pt";
            var numberOfColumns = 5;
            var widths = new Unit[] { paddingWidth, headerWidth, nameWidth, Unit.Zero, paddingWidth };
            var table = new Table { Rows = { VerticalAlignment = VerticalAlignment.Center, LeftIndent = Unit.Zero } };

            for (int i = 0; i < numberOfColumns; i++)
                Helpers.SetPaddings(table.AddColumn(widths[i]));

            var vwidth = tableWidth - widths[0] - widths[1] - widths[2] - widths[4];
            for (var col = 0; col < table.Columns.Count; ++col)
            {
                table.Columns[col].Width = col != 3 ? widths[col] : vwidth;
            }

            Helpers.SetPaddings(table.AddRow(), "10pt", "10pt");

            table[0, 1].Add(icon);

            var paragraphName = table[0, 2].AddParagraph();
            paragraphName.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
            paragraphName.Format.LeftIndent = "4pt";
            paragraphName.Format.RightIndent = "4pt";
            paragraphName.Format.SpaceBefore = "2pt";
            paragraphName.Format.SpaceAfter = Unit.Zero;
            paragraphName.AddText(name);

            var paragraphValue = table[0, 3].AddParagraph();
            paragraphValue.Format.Font = Fonts.CreateFont("bold", "10pt", Palette.Black);
            paragraphValue.Format.LeftIndent = "4pt";
            paragraphValue.Format.RightIndent = "4pt";
            paragraphValue.Format.SpaceBefore = "2pt";
            paragraphValue.Format.SpaceAfter = Unit.Zero;
            paragraphValue.AddText(value);

            return table;
        }

        /// <summary>
        /// A property-style row without an icon. The 157pt name column equals the 17pt icon plus
        /// the 140pt name column of CreatePropertyTable, and both follow the same 4pt pad. The
        /// value column is again tableWidth - 165pt, so description values line up under property
        /// values. The value is set in italic.
        /// </summary>
        public static Table CreateDescriptionTable(PageSetup ps, string name, string value)
        {
            var tableWidth = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
            var paddingWidth = (Unit)"4pt";
            var nameWidth = (Unit)"157pt";
            var numberOfColumns = 4;
            var widths = new Unit[] { paddingWidth, nameWidth, Unit.Zero, paddingWidth };
            var table = new Table { Rows = { LeftIndent = Unit.Zero } };

            for (int i = 0; i < numberOfColumns; i++)
                Helpers.SetPaddings(table.AddColumn(widths[i]));

            var valueWidth = tableWidth - widths[0] - widths[1] - widths[3];
            for (var col = 0; col < table.Columns.Count; ++col)
            {
                table.Columns[col].Width = col != 2 ? widths[col] : valueWidth;
            }

            Helpers.SetPaddings(table.AddRow(), "10pt", "10pt");

            var paragraphName = table[0, 1].AddParagraph();
            paragraphName.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
            paragraphName.Format.LeftIndent = "4pt";
            paragraphName.Format.RightIndent = "4pt";
            paragraphName.Format.SpaceBefore = "2pt";
            paragraphName.Format.SpaceAfter = Unit.Zero;
            paragraphName.AddText(name);

            var paragraphValue = table[0, 2].AddParagraph();
            paragraphValue.Format.Font = Fonts.CreateFont("italic", "10pt", Palette.Black);
            paragraphValue.Format.LeftIndent = "4pt";
            paragraphValue.Format.RightIndent = "4pt";
            paragraphValue.Format.SpaceBefore = "2pt";
            paragraphValue.Format.SpaceAfter = Unit.Zero;
            paragraphValue.AddText(value);

            return table;
        }

        /// <summary>
        /// Survey timing panel made of three blocks side by side: duration, start, and end. Each
        /// block is an icon column plus a text column. Row 0 holds the values and row 1 holds the
        /// fixed captions from Doc. Eight columns in total: a 16pt outer pad, three pairs of 17pt
        /// icon and text, and a 16pt outer pad.
        /// </summary>
        public static Table CreateSurveyTimingInfoTable(PageSetup ps, string duration, string beginDate, string beginTime, string endDate, string endTime)
        {
            var tableWidth = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
            var outerPaddingWidth = (Unit)"16pt";
            var innerPaddingWidth = (Unit)"17pt";
            // Each block gets a third of the width inside the two outer pads. On 500pt: (500 - 32)
            // / 3 = 156pt per block.
            var outerColumnWidth = (tableWidth - (Unit)(2 * outerPaddingWidth.Point)) / 3;
            var numberOfColumns = 8;
            var widths = new Unit[] { outerPaddingWidth, innerPaddingWidth, Unit.Zero, innerPaddingWidth, Unit.Zero, innerPaddingWidth, Unit.Zero, outerPaddingWidth };

            var table = new Table();
            table.Rows.VerticalAlignment = VerticalAlignment.Center;
            table.Rows.LeftIndent = Unit.Zero;

            for (int i = 0; i < numberOfColumns; i++)
                Helpers.SetPaddings(table.AddColumn(widths[i]));

            // Only even columns are visited. Column 0 keeps 16pt. Text columns 2, 4 and 6 become
            // the block width minus the 17pt icon column before them (139pt in the example), and
            // column 7 keeps its 16pt. The sum is 16 + 3 × (17 + 139) + 16 = 500pt.
            for (var col = 0; col < table.Columns.Count; col += 2)
            {
                table.Columns[col].Width = col > 0 ? outerColumnWidth - widths[col - 1] : widths[col];
            }

            // The two rows get mirrored padding values, 10pt/2pt and then 2pt/10pt, from
            // Helpers.SetPaddings.
            Helpers.SetPaddings(table.AddRow(), "10pt", "2pt");
            Helpers.SetPaddings(table.AddRow(), "2pt", "10pt");

            // Icons sit only in row 0, and the icon cells of row 1 stay empty below them.
            table[0, 1].Add(Images.SurveyDuration);

            var paragraphValue = table[0, 2].AddParagraph();
            paragraphValue.Format.Font = Fonts.CreateFont("bold", "10pt", Palette.Black);
            paragraphValue.Format.LeftIndent = "4pt";
            paragraphValue.Format.RightIndent = "4pt";
            paragraphValue.Format.SpaceBefore = "2pt";
            paragraphValue.Format.SpaceAfter = Unit.Zero;
            paragraphValue.AddText(duration);

            var paragraphText = table[1, 2].AddParagraph();
            paragraphText.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
            paragraphText.Format.LeftIndent = "4pt";
            paragraphText.Format.RightIndent = "4pt";
            paragraphText.Format.SpaceBefore = "2pt";
            paragraphText.Format.SpaceAfter = Unit.Zero;
            paragraphText.AddText(Doc.Report_SurveyDuration);

            table[0, 3].Add(Images.GreenCircle);

            var paragraphBeginDate = table[0, 4].AddParagraph();
            paragraphBeginDate.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
            paragraphBeginDate.Format.LeftIndent = "4pt";
            paragraphBeginDate.Format.RightIndent = "4pt";
            paragraphBeginDate.Format.SpaceBefore = "2pt";
            paragraphBeginDate.Format.SpaceAfter = Unit.Zero;
            // The date is semibold black, and the time follows right after it in the paragraph's
            // regular font. No separator is added between them, so any spacing has to come from
            // the strings.
            paragraphBeginDate.AddFormattedText(beginDate, Fonts.CreateFont("semibold", "10pt", Palette.Black));
            paragraphBeginDate.AddText(beginTime);

            var paragraphBeginText = table[1, 4].AddParagraph();
            paragraphBeginText.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
            paragraphBeginText.Format.LeftIndent = "4pt";
            paragraphBeginText.Format.RightIndent = "4pt";
            paragraphBeginText.Format.SpaceBefore = "2pt";
            paragraphBeginText.Format.SpaceAfter = Unit.Zero;
            paragraphBeginText.AddText(Doc.Report_BeginTime);

            table[0, 5].Add(Images.RedCircle);

            var paragraphEndDate = table[0, 6].AddParagraph();
            paragraphEndDate.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
            paragraphEndDate.Format.LeftIndent = "4pt";
            paragraphEndDate.Format.RightIndent = "4pt";
            paragraphEndDate.Format.SpaceBefore = "2pt";
            paragraphEndDate.Format.SpaceAfter = Unit.Zero;
            paragraphEndDate.AddFormattedText(endDate, Fonts.CreateFont("semibold", "10pt", Palette.Black));
            paragraphEndDate.AddText(endTime);

            var paragraphEndText = table[1, 6].AddParagraph();
            paragraphEndText.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
            paragraphEndText.Format.LeftIndent = "4pt";
            paragraphEndText.Format.RightIndent = "4pt";
            paragraphEndText.Format.SpaceBefore = "2pt";
            paragraphEndText.Format.SpaceAfter = Unit.Zero;
            paragraphEndText.AddText(Doc.Report_EndTime);

            // Edge.Box draws only the outer frame of the whole range, with no lines between the
            // cells.
            table.SetEdge(0, 0, table.Columns.Count, table.Rows.Count, Edge.Box, BorderStyle.Single, (Unit)"0.5pt", Palette.LightGray);

            return table;
        }

        /// <summary>
        /// Same eight-column, two-row grid as the survey panel. Here the first block shows a
        /// calendar icon with a single label in row 0 and leaves its row 1 cell empty, while the
        /// second and third blocks show creation and change date/time with captions underneath.
        /// </summary>
        public static Table CreatePlanningTimingInfoTable(PageSetup ps, string creationDate, string creationTime, string changingDate, string changingTime)
        {
            var tableWidth = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
            var outerPaddingWidth = (Unit)"16pt";
            var innerPaddingWidth = (Unit)"17pt";
            var outerColumnWidth = (tableWidth - (Unit)(2 * outerPaddingWidth.Point)) / 3;
            var numberOfColumns = 8;
            var widths = new Unit[] { outerPaddingWidth, innerPaddingWidth, Unit.Zero, innerPaddingWidth, Unit.Zero, innerPaddingWidth, Unit.Zero, outerPaddingWidth };

            var table = new Table();
            table.Rows.VerticalAlignment = VerticalAlignment.Center;
            table.Rows.LeftIndent = Unit.Zero;

            for (int i = 0; i < numberOfColumns; i++)
                Helpers.SetPaddings(table.AddColumn(widths[i]));

            for (var col = 0; col < table.Columns.Count; col += 2)
            {
                table.Columns[col].Width = col > 0 ? outerColumnWidth - widths[col - 1] : widths[col];
            }

            Helpers.SetPaddings(table.AddRow(), "10pt", "2pt");
            Helpers.SetPaddings(table.AddRow(), "2pt", "10pt");

            table[0, 1].Add(Images.PlanningCalendar);

            var paragraphCreation = table[0, 2].AddParagraph();
            paragraphCreation.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
            paragraphCreation.Format.LeftIndent = "4pt";
            paragraphCreation.Format.RightIndent = "4pt";
            paragraphCreation.Format.SpaceBefore = "2pt";
            paragraphCreation.Format.SpaceAfter = Unit.Zero;
            paragraphCreation.AddText(Doc.Report_PlanningDates);

            table[0, 3].Add(Images.GreenCircle);

            var paragraphCreationDate = table[0, 4].AddParagraph();
            paragraphCreationDate.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
            paragraphCreationDate.Format.LeftIndent = "4pt";
            paragraphCreationDate.Format.RightIndent = "4pt";
            paragraphCreationDate.Format.SpaceBefore = "2pt";
            paragraphCreationDate.Format.SpaceAfter = Unit.Zero;
            paragraphCreationDate.AddFormattedText(creationDate, Fonts.CreateFont("semibold", "10pt", Palette.Black));
            paragraphCreationDate.AddText(creationTime);

            var paragraphCreationText = table[1, 4].AddParagraph();
            paragraphCreationText.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
            paragraphCreationText.Format.LeftIndent = "4pt";
            paragraphCreationText.Format.RightIndent = "4pt";
            paragraphCreationText.Format.SpaceBefore = "2pt";
            paragraphCreationText.Format.SpaceAfter = Unit.Zero;
            paragraphCreationText.AddText(Doc.Report_CreationTime);

            table[0, 5].Add(Images.RedCircle);

            var paragraphChangingDate = table[0, 6].AddParagraph();
            paragraphChangingDate.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
            paragraphChangingDate.Format.LeftIndent = "4pt";
            paragraphChangingDate.Format.RightIndent = "4pt";
            paragraphChangingDate.Format.SpaceBefore = "2pt";
            paragraphChangingDate.Format.SpaceAfter = Unit.Zero;
            paragraphChangingDate.AddFormattedText(changingDate, Fonts.CreateFont("semibold", "10pt", Palette.Black));
            paragraphChangingDate.AddText(changingTime);

            var paragraphChangingText = table[1, 6].AddParagraph();
            paragraphChangingText.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
            paragraphChangingText.Format.LeftIndent = "4pt";
            paragraphChangingText.Format.RightIndent = "4pt";
            paragraphChangingText.Format.SpaceBefore = "2pt";
            paragraphChangingText.Format.SpaceAfter = Unit.Zero;
            paragraphChangingText.AddText(Doc.Report_ChangingTime);

            table.SetEdge(0, 0, table.Columns.Count, table.Rows.Count, Edge.Box, BorderStyle.Single, (Unit)"0.5pt", Palette.LightGray);

            return table;
        }

        /// <summary>
        /// Up to three statistic cards side by side, each built from an (icon, name, count) tuple.
        /// A null argument leaves its slot empty but keeps its width, so each card keeps its
        /// position no matter which others are given. Cards sit in columns 0, 2 and 4, with 20pt
        /// gaps in columns 1 and 3.
        /// </summary>
        public static Table CreateStatisticsTable(PageSetup ps, (Image, string, string)? first = null, (Image, string, string)? second = null, (Image, string, string)? third = null)
        {
            var tableWidth = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
            var innerPaddingWidth = (Unit)"20pt";
            // Each card gets a third of the width left after the two gaps. On 500pt: (500 - 40) /
            // 3 ≈ 153.33pt.
            var columnWidth = (tableWidth - (Unit)(2 * innerPaddingWidth.Point)) / 3;
            var numberOfColumns = 5;
            var widths = new Unit[] { Unit.Zero, innerPaddingWidth, Unit.Zero, innerPaddingWidth, Unit.Zero };
            var table = new Table { Rows = { LeftIndent = Unit.Zero } };

            // Every column is first added at card width, then the loop below narrows the odd
            // columns to the gap width. The zero entries for even columns in widths are never
            // read.
            for (int i = 0; i < numberOfColumns; i++)
                Helpers.SetPaddings(table.AddColumn(columnWidth));

            for (int i = 1; i < numberOfColumns; i += 2)
                table.Columns[i].Width = widths[i];

            Helpers.SetPaddings(table.AddRow());

            if (first != null)
                table[0, 0].Elements.Add(CreateStatisticsTable(table.Columns[0].Width, first.Value.Item1, first.Value.Item2, first.Value.Item3));

            if (second != null)
                table[0, 2].Elements.Add(CreateStatisticsTable(table.Columns[2].Width, second.Value.Item1, second.Value.Item2, second.Value.Item3));

            if (third != null)
                table[0, 4].Elements.Add(CreateStatisticsTable(table.Columns[4].Width, third.Value.Item1, third.Value.Item2, third.Value.Item3));

            return table;
        }

        /// <summary>
        /// One statistic card with four columns: 16pt margin, 17pt icon, flexible label, and 16pt
        /// margin. Row 0 holds the icon and the name. Row 1 holds the count in a larger bold font,
        /// framed by a light-gray box.
        /// </summary>
        private static Table CreateStatisticsTable(Unit w, Image icon, string name, string count)
        {
            var iconWidth = (Unit)"16pt";
            var paddingWidth = (Unit)"17pt";
            var numberOfColumns = 4;
            var widths = new Unit[] { iconWidth, paddingWidth, Unit.Zero, iconWidth };
            var table = new Table { Rows = { VerticalAlignment = VerticalAlignment.Center, LeftIndent = Unit.Zero } };

            for (int i = 0; i < numberOfColumns; i++)
                Helpers.SetPaddings(table.AddColumn(widths[i]));

            // The label column takes the card width minus 49pt. For a 153.33pt card that is
            // 104.33pt.
            var labelWidth = w - widths[0] - widths[1] - widths[3];
            for (var col = 0; col < table.Columns.Count; ++col)
            {
                table.Columns[col].Width = col != 2 ? widths[col] : labelWidth;
            }

            Helpers.SetPaddings(table.AddRow(), "12pt", "4pt");
            Helpers.SetPaddings(table.AddRow(), "4pt", "12pt");

            var iconCell = table[0, 1];
            iconCell.Format.Alignment = ParagraphAlignment.Center;
            iconCell.Add(icon);

            var nameParagraph = table[0, 2].AddParagraph();
            nameParagraph.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
            nameParagraph.Format.LeftIndent = "4pt";
            nameParagraph.Format.RightIndent = "4pt";
            nameParagraph.Format.SpaceBefore = "2pt";
            nameParagraph.Format.SpaceAfter = Unit.Zero;
            nameParagraph.AddText(name);

            var countCell = table[1, 1];
            // MergeRight = 1 joins the icon column with the label column in row 1, so the count
            // starts under the icon and can run under the name. Column 3 stays as an empty margin.
            countCell.MergeRight = 1;

            var countParagraph = countCell.AddParagraph();
            countParagraph.Format.Font = Fonts.CreateFont("bold", "16pt", Palette.Black);
            countParagraph.Format.LeftIndent = "2pt";
            countParagraph.Format.RightIndent = "2pt";
            countParagraph.Format.SpaceBefore = "2pt";
            countParagraph.Format.SpaceAfter = Unit.Zero;
            countParagraph.AddText(count);

            table.SetEdge(0, 0, table.Columns.Count, table.Rows.Count, Edge.Box, BorderStyle.Single, (Unit)"0.5pt", Palette.LightGray);

            return table;
        }

        /// <summary>
        /// A boxed single-column block with three rows: a property grid, the heatmap image, and its
        /// legend. The content width is tableWidth - 32pt, and it is passed to every nested table
        /// so each one fits inside the column's 16pt paddings.
        /// </summary>
        public static Table CreateHeatmapTable(PageSetup ps, ImageData heatmap, ImageData legend, IReadOnlyList<(Image, string, string)> properties)
        {
            var tableWidth = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
            var paddingWidth = (Unit)"16pt";

            var widthProps = tableWidth - (Unit)(2 * paddingWidth.Point);

            var table = new Table();
            table.Rows.LeftIndent = Unit.Zero;
            table.Rows.VerticalAlignment = VerticalAlignment.Center;

            // The 16pt paddings given here match the 2 × 16pt subtracted for widthProps, so
            // changing one requires changing the other.
            Helpers.SetPaddings(table.AddColumn(tableWidth), paddingWidth, paddingWidth);

            Helpers.SetPaddings(table.AddRow(), paddingWidth, (Unit)"8pt");
            Helpers.SetPaddings(table.AddRow(), (Unit)"8pt", (Unit)"4pt");
            Helpers.SetPaddings(table.AddRow(), (Unit)"4pt", paddingWidth);

            table[0, 0].Elements.Add(CreateHeatmapPropertiesTable(widthProps, properties));
            // The heatmap is scaled into a widthProps × 450pt area and the legend into a
            // widthProps × 100pt area. Both are centred horizontally only.
            table[1, 0].Elements.Add(CreateCenteredImageTable(heatmap, widthProps, (Unit)"450pt", true, false));
            table[2, 0].Elements.Add(CreateCenteredImageTable(legend, widthProps, (Unit)"100pt", true, false));

            table.SetEdge(0, 0, table.Columns.Count, table.Rows.Count, Edge.Box, BorderStyle.Single, (Unit)"0.5pt", Palette.LightGray);

            return table;
        }

        /// <summary>
        /// Lays properties out two per row, each as an icon column followed by a text column.
        /// Property i goes to row i / 2: even i uses columns 0–1 and odd i uses columns 2–3. With
        /// five properties there are three rows, property 3 lands in row 1, columns 2–3, and the
        /// right pair of the last row stays empty. An empty list adds no rows.
        /// </summary>
        private static Table CreateHeatmapPropertiesTable(Unit w, IReadOnlyList<(Image, string, string)> properties)
        {
            var props = properties.Count;

            // The row count is half the property count rounded up: 5 gives ceil(2.5) = 3.
            var p1 = (Unit)(int)Math.Ceiling(props / 2d);
            var half = w / 2;

            var iconWidth = (Unit)"17pt";
            var paddingWidth = Unit.Zero;
            var numberOfColumns = 4;
            var widths = new Unit[] { iconWidth, paddingWidth, iconWidth, Unit.Zero };
            var table = new Table { Rows = { VerticalAlignment = VerticalAlignment.Center, LeftIndent = Unit.Zero } };

            for (int i = 0; i < numberOfColumns; i++)
                Helpers.SetPaddings(table.AddColumn(widths[i]));

            // Each text column is half the width minus its 17pt icon column, so the two pairs add
            // up to w.
            var labelWidth = half - widths[0];
            var labelWidth2 = half - widths[2];

            for (var col = 0; col < table.Columns.Count; ++col)
            {
                // Even columns keep their 17pt icon width, column 1 takes labelWidth, and column 3
                // takes labelWidth2. The zero entries in widths are replaced here.
                table.Columns[col].Width = col % 2 == 0 ? widths[col] : col == 1 ? labelWidth : labelWidth2;
            }

            // All rows must exist before the fill loop, because that loop addresses cells by row
            // index.
            for (int i = 0; i < p1; i++) Helpers.SetPaddings(table.AddRow());

            for (int i = 0; i < props; i++)
            {
                table[i / 2, i % 2 * 2].Add(properties[i].Item1);
                var paragraph = table[i / 2, i % 2 * 2 + 1].AddParagraph();
                paragraph.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
                paragraph.Format.LeftIndent = "4pt";
                paragraph.Format.RightIndent = "4pt";
                paragraph.Format.SpaceBefore = "2pt";
                paragraph.Format.SpaceAfter = Unit.Zero;
                // Each property shows the bold black name, five spaces, and then the value in
                // regular dark gray.
                paragraph.AddFormattedText(properties[i].Item2, Fonts.CreateFont("bold", "10pt", Palette.Black));
                paragraph.AddSpace(5);
                paragraph.AddText(properties[i].Item3);
            }

            return table;
        }

        /// <summary>
        /// An information note with an icon: four columns (4pt pad, 17pt icon, flexible text, 4pt
        /// pad). The text is the fixed Doc message, one space, and then the directory path in bold.
        /// </summary>
        public static Table CreateHeatmapInfoTable(PageSetup ps, string dirpath)
        {
            var tableWidth = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
            var paddingWidth = (Unit)"4pt";
            var numberOfColumns = 4;
            var widths = new Unit[] { paddingWidth, (Unit)"17pt", Unit.Zero, paddingWidth };
            var table = new Table { Rows = { LeftIndent = Unit.Zero } };

            for (int i = 0; i < numberOfColumns; i++)
                Helpers.SetPaddings(table.AddColumn(widths[i]));

            var valueWidth = tableWidth - widths[0] - widths[1] - widths[3];
            for (var col = 0; col < table.Columns.Count; col++)
            {
                table.Columns[col].Width = col != 2 ? widths[col] : valueWidth;
            }

            Helpers.SetPaddings(table.AddRow(), "14pt", "14pt");

            table[0, 1].Add(Images.Info);

            var parInfo = table[0, 2].AddParagraph();
            parInfo.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
            parInfo.Format.LeftIndent = "4pt";
            parInfo.Format.RightIndent = "4pt";
            parInfo.Format.SpaceBefore = "2pt";
            parInfo.Format.SpaceAfter = Unit.Zero;
            parInfo.AddText(Doc.Report_ExternalImagesInfo);
            parInfo.AddSpace(1);
            parInfo.AddFormattedText(dirpath, Fonts.CreateFont("bold", "10pt", Palette.DarkGray));

            return table;
        }

        /// <summary>
        /// A generic grid. Each column tuple is a width weight, a header caption, and a callback
        /// that fills one cell for one object. Widths are the weights' share of the text width:
        /// weights 1, 2 and 1 on 500pt give 125, 250 and 125pt. The weights must sum above zero.
        /// </summary>
        public static Table CreateDataTable<TContext>(PageSetup ps, IReadOnlyList<(double, string, Action<Paragraph, TContext>)> cols, IEnumerable<TContext> objects)
        {
            var tableWidth = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
            var sumCols = cols.Sum(o => o.Item1);
            var sizes = new Unit[cols.Count];
            for (int i = 0; i < cols.Count; i++) sizes[i] = tableWidth * (cols[i].Item1 / sumCols);

            var table = new Table();
            table.Rows.LeftIndent = Unit.Zero;
            for (int i = 0; i < cols.Count; i++) Helpers.SetPaddings(table.AddColumn(sizes[i]));

            // This is the header row. HeadingFormat makes MigraDoc repeat it at the top of every
            // page the table continues on. It is at least 24pt tall.
            var row = Helpers.SetPaddings(table.AddRow(), "4pt", "4pt");
            row.HeadingFormat = true;
            row.HeightRule = RowHeightRule.AtLeast;
            row.Height = "24pt";
            // Row-level Format serves as the paragraph format for the cells in that row. This is
            // why the header captions and the callbacks' paragraphs need no font or indent
            // settings of their own.
            row.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
            row.Format.LeftIndent = "4pt";
            row.Format.RightIndent = "4pt";
            row.Format.SpaceBefore = "2pt";
            row.Format.SpaceAfter = Unit.Zero;
            for (int i = 0; i < cols.Count; i++)
            {
                var par = row.Cells[i].AddParagraph();
                par.AddText(cols[i].Item2);
            }

            // Each object gets one body row, in enumeration order, with a minimum height of 36pt.
            // If there are no objects, the table has only the header row.
            foreach (var obj in objects)
            {
                row = Helpers.SetPaddings(table.AddRow(), "4pt", "4pt");
                row.VerticalAlignment = VerticalAlignment.Center;
                row.HeightRule = RowHeightRule.AtLeast;
                row.Height = "36pt";
                row.Format.Font = Fonts.CreateFont("regular", "10pt", Palette.DarkGray);
                row.Format.LeftIndent = "4pt";
                row.Format.RightIndent = "4pt";
                row.Format.SpaceBefore = "2pt";
                row.Format.SpaceAfter = Unit.Zero;
                for (int i = 0; i < cols.Count; i++)
                {
                    var par = row.Cells[i].AddParagraph();
                    // The callback receives an empty paragraph in that column's cell together with
                    // the current object, and must add the content itself.
                    cols[i].Item3(par, obj);
                }
            }

            // Borders set on the table act as defaults for its cells, so every row, including the
            // header, gets a 0.5pt light-gray bottom line.
            table.Borders.Bottom.Width = (Unit)"0.5pt";
            table.Borders.Bottom.Color = Palette.LightGray;

            return table;
        }

        /// <summary>
        /// First-page header. The negative LeftIndent pulls the table out by the left margin, so
        /// column 0 covers exactly the margin and column 1 covers the text width. A copy of the
        /// accent image is sized to the margin minus the 10pt right padding and 2pt high, so the
        /// stripe stops 10pt before the extrabold title. Sizing the copy leaves the passed image's
        /// own dimensions unchanged.
        /// </summary>
        public static Table CreateFirstPageHeaderTable(PageSetup ps, Image accent, string text)
        {
            var tableWidth = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
            var table = new Table { Rows = { VerticalAlignment = VerticalAlignment.Center, LeftIndent = -ps.LeftMargin } };

            Helpers.SetPaddings(table.AddColumn(ps.LeftMargin), Unit.Zero, "10pt");
            Helpers.SetPaddings(table.AddColumn(tableWidth));
            Helpers.SetPaddings(table.AddRow());

            var accentCell = table[0, 0];
            var accentImage = accent.Clone();
            accentImage.Width = table.Columns[0].Width - table.Columns[0].RightPadding;
            accentImage.Height = (Unit)"2pt";
            accentCell.Add(accentImage);

            var paragraph = table[0, 1].AddParagraph();
            paragraph.Format.Font = Fonts.CreateFont("extrabold", "14pt", Palette.Black);
            paragraph.Format.LeftIndent = Unit.Zero;
            paragraph.Format.RightIndent = Unit.Zero;
            paragraph.Format.SpaceBefore = Unit.Zero;
            paragraph.Format.SpaceAfter = Unit.Zero;
            paragraph.AddText(text);

            return table;
        }

        /// <summary>
        /// Header for the other pages. It uses the same margin-column layout with a 4pt gap, and a
        /// 16pt-high accent that is resized and added directly, not copied, so the caller's image
        /// object gets these dimensions. The text column shows a breadcrumb trail in one paragraph.
        /// </summary>
        public static Table CreateHeaderTable(PageSetup ps, Image accent, Image separator, params (string description, string reference)[] breadcrumbs)
        {
            var tableWidth = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
            var table = new Table { Rows = { LeftIndent = -ps.LeftMargin } };

            Helpers.SetPaddings(table.AddColumn(ps.LeftMargin), Unit.Zero, "4pt");
            Helpers.SetPaddings(table.AddColumn(tableWidth));
            Helpers.SetPaddings(table.AddRow());

            var accentCell = table[0, 0];
            accent.Width = table.Columns[0].Width - table.Columns[0].RightPadding;
            accent.Height = (Unit)"16pt";
            accentCell.Add(accent);

            var paragraph = table[0, 1].AddParagraph();
            paragraph.Format.Font = Fonts.CreateFont("semibold", "10pt", Palette.DarkGray);
            paragraph.Format.LeftIndent = "2pt";
            paragraph.Format.RightIndent = "2pt";
            paragraph.Format.SpaceBefore = "2pt";
            paragraph.Format.SpaceAfter = Unit.Zero;

            // Every crumb except the last appears in the paragraph's dark-gray semibold font,
            // followed by two spaces, a fresh copy of the separator image, and two more spaces.
            // The last crumb is semibold black with nothing after it, so three crumbs produce two
            // separators. An empty string reference gives plain text instead of a link. An empty
            // array leaves the paragraph empty.
            for (int i = 0; i < breadcrumbs.Length; i++)
            {
                var (description, reference) = breadcrumbs[i];
                if (i != breadcrumbs.Length - 1)
                {
                    if (reference != string.Empty)
                    {
                        paragraph.AddHyperlink(reference).AddText(description);
                    }
                    else
                    {
                        paragraph.AddText(description);
                    }

                    paragraph.AddSpace(2);
                    paragraph.Add(separator.Clone());
                    paragraph.AddSpace(2);
                }
                else
                {
                    if (reference != string.Empty)
                    {
                        paragraph.AddHyperlink(reference).AddFormattedText(description, Fonts.CreateFont("semibold", "10pt", Palette.Black));
                    }
                    else
                    {
                        paragraph.AddFormattedText(description, Fonts.CreateFont("semibold", "10pt", Palette.Black));
                    }
                }
            }

            return table;
        }

        /// <summary>
        /// First-page footer. An 88pt column holds the QR code image, and MergeDown = 1 stretches
        /// it over both rows. The wider column holds the app name in row 0 and, in row 1, the
        /// footer text followed by a bold web link to Refs.HomePage.
        /// </summary>
        public static Table CreateFirstPageFooterTable(PageSetup ps, string app)
        {
            var tableWidth = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
            var qrWidth = (Unit)"88pt";
            var page2Width = Unit.Zero;
            var widths = new Unit[] { qrWidth, page2Width };
            var table = new Table { Rows = { LeftIndent = Unit.Zero } };

            Helpers.SetPaddings(table.AddColumn(widths[0]), "4pt", "4pt");
            Helpers.SetPaddings(table.AddColumn(tableWidth - widths[0]), "4pt", "4pt");
            Helpers.SetPaddings(table.AddRow(), "4pt", "4pt");
            Helpers.SetPaddings(table.AddRow(), "4pt", "4pt");

            var qrImageCell = table[0, 0];
            qrImageCell.MergeDown = 1;

            qrImageCell.Add(Images.QRCode);

            var paragraphApp = table[0, 1].AddParagraph();
            paragraphApp.Format.Font = Fonts.CreateFont("regular", "14pt", Palette.DarkGray);
            paragraphApp.Format.LeftIndent = "10pt";
            paragraphApp.Format.RightIndent = "4pt";
            paragraphApp.Format.SpaceBefore = "6pt";
            paragraphApp.Format.SpaceAfter = "4pt";
            paragraphApp.AddText(app);

            var paragraphTrademark = table[1, 1].AddParagraph();
            paragraphTrademark.Format.Font = Fonts.CreateFont("regular", "14pt", Palette.DarkGray);
            paragraphTrademark.Format.LeftIndent = "10pt";
            paragraphTrademark.Format.RightIndent = "4pt";
            paragraphTrademark.Format.SpaceBefore = "2pt";
            paragraphTrademark.Format.SpaceAfter = Unit.Zero;
            paragraphTrademark.AddText(Doc.Report_Footer);
            paragraphTrademark.AddHyperlink(Refs.HomePage, HyperlinkType.Web).AddFormattedText(Doc.Report_Hyperlink, Fonts.CreateFont("bold", "14pt", Palette.Black));

            return table;
        }

        /// <summary>
        /// Running footer with two columns of half the text width each, plus a third column as wide
        /// as the right margin. Because the table starts at the left margin, that third column lies
        /// in the right margin and carries the accent, sized to the margin minus its 4pt left
        /// padding and 16pt high. The left half shows the home-page text only when reference is
        /// true. The right half shows the current page number, right-aligned.
        /// </summary>
        public static Table CreateFooterTable(PageSetup ps, bool reference, Image accent)
        {
            var innerPaddingWidth = (ps.PageWidth - ps.LeftMargin - ps.RightMargin) / 2;

            var table = new Table { Rows = { LeftIndent = Unit.Zero } };

            Helpers.SetPaddings(table.AddColumn(innerPaddingWidth));
            Helpers.SetPaddings(table.AddColumn(innerPaddingWidth));
            Helpers.SetPaddings(table.AddColumn(ps.RightMargin), "4pt", Unit.Zero);
            Helpers.SetPaddings(table.AddRow());

            if (reference)
            {
                var paragraph2 = table[0, 0].AddParagraph();
                paragraph2.Format.Font = Fonts.CreateFont("bold", "10pt", Palette.Black);
                paragraph2.Format.LeftIndent = "2pt";
                paragraph2.Format.RightIndent = "2pt";
                paragraph2.Format.SpaceBefore = "2pt";
                paragraph2.Format.SpaceAfter = Unit.Zero;
                paragraph2.AddText(Doc.Report_HomePage);
            }

            var paragraph = table[0, 1].AddParagraph();
            paragraph.Format.Alignment = ParagraphAlignment.Right;
            paragraph.Format.Font = Fonts.CreateFont("bold", "12pt", Palette.DarkGray);
            paragraph.Format.LeftIndent = "2pt";
            paragraph.Format.RightIndent = "2pt";
            paragraph.Format.SpaceBefore = "1pt";
            paragraph.Format.SpaceAfter = Unit.Zero;
            paragraph.AddPageField();

            var accentCell2 = table[0, 2];
            // The accent passed in is resized and added directly, so the caller's image object
            // keeps these dimensions.
            accent.Width = table.Columns[2].Width - table.Columns[2].LeftPadding;
            accent.Height = (Unit)"16pt";
            accentCell2.Add(accent);

            return table;
        }
    }
}
