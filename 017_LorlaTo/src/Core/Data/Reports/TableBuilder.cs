/*
 * Builds the iTextSharp PdfPTable layouts used in the PDF reports. These are key/value rows, a
 * data grid filled by per-column row selectors, a six-column time strip for survey and predictive
 * reports, and boxed statistic panels. Every public builder checks its arguments first and throws
 * ParameterException before creating any table. The time strips and GetStatisticTable end by
 * calling AddExternalBorderToTable, so callers get back the bordered wrapper rather than the inner
 * table. GetFullStatisticTable places several GetStatisticTable results side by side, and the time
 * strips draw their colored dots with GetCircleImage, which needs the document's PdfWriter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using iTextSharp.text;
using iTextSharp.text.pdf;
using BaseFramework.Core.Exceptions;
using LorlaTo.Resources.Strings;

namespace LorlaTo.Core.Data.Reports
{
    /// <summary>
    /// Stateless helpers: each call builds and returns a new table.
    /// </summary>
    internal static class TableBuilder
    {
        /// <summary>
        /// Builds a full-width key/value table whose two column widths are relative proportions.
        /// For example, left 1 and right 3 give the first column a quarter of the width. Each
        /// non-null Pair becomes one row, with Pair.Left in the first cell and Pair.Right in the
        /// second.
        /// </summary>
        public static PdfPTable
            GetDualColumnTable(float left, float right, BaseColor background, float height, params Pair[] pairs)
        {
            // Both widths must be positive because they are column proportions; height is not
            // validated.
            if (left <= 0)
                throw new ParameterException(nameof(left), left, null);

            if (right <= 0)
                throw new ParameterException(nameof(right), right, null);

            if (background == null)
                throw new ParameterException(nameof(background), background, null);

            // A null or empty array is rejected, but null entries inside it are skipped below, so
            // an array holding only nulls returns a table with no rows.
            if (pairs == null || pairs.Length == 0)
                throw new ParameterException(nameof(pairs), pairs, null);

            var table = new PdfPTable(new[] {left, right});
            table.HorizontalAlignment = Element.ALIGN_JUSTIFIED;
            table.WidthPercentage = 100;

            foreach (var p in pairs)
            {
                if (p == null)
                    continue;

                var leftCell = new PdfPCell();
                var rightCell = new PdfPCell();

                // Colors.Transparent means no borders at all. Any other color is drawn only as a
                // 0.5-point rule under each row, and the cell fill stays transparent.
                if (background == Colors.Transparent)
                {
                    leftCell.Border = rightCell.Border = 0;
                }
                else
                {
                    leftCell.BorderColor = rightCell.BorderColor = background;
                    leftCell.BackgroundColor = rightCell.BackgroundColor = Colors.Transparent;

                    leftCell.BorderWidthBottom = rightCell.BorderWidthBottom = 0.5f;
                    leftCell.BorderWidthLeft = leftCell.BorderWidthRight = leftCell.BorderWidthTop = 0f;
                    rightCell.BorderWidthTop = rightCell.BorderWidthLeft = rightCell.BorderWidthRight = 0f;
                }

                // A height of zero lets row height follow the content. A nonzero value sets a
                // minimum height and aligns both cells to the bottom, so shorter content sits at
                // the foot of the row.
                if (height != 0)
                {
                    leftCell.MinimumHeight = rightCell.MinimumHeight = height;
                    leftCell.VerticalAlignment = rightCell.VerticalAlignment = Element.ALIGN_BOTTOM;
                }

                leftCell.AddElement(p.Left);
                rightCell.AddElement(p.Right);

                table.AddCell(leftCell);
                table.AddCell(rightCell);
            }

            return table;
        }

        /// <summary>
        /// Data grid made of a header row of column captions, then one row per source item. Each
        /// cell's content comes from that column's DataSelector, and PageSelector can optionally
        /// link it.
        /// </summary>
        public static PdfPTable GetDataTable<T>(IEnumerable<T> source, Column<T>[] columns, PdfWriter writer)
        {
            if (source == null)
                throw new ParameterException(nameof(source), source, null);

            if (columns == null || columns.Length == 0)
                throw new ParameterException(nameof(columns), columns, null);

            if (writer == null)
                throw new ParameterException(nameof(writer), writer, null);

            // A null column takes no width slot, as it adds no cells, so each row fills the
            // table's columns exactly.
            var widths = columns.Where(c => c != null).Select(c => c.Width).ToArray();

            var table = new PdfPTable(widths);
            table.HorizontalAlignment = Element.ALIGN_JUSTIFIED;
            // Marks the caption row as the header, which iTextSharp repeats at the top of each
            // page when the table breaks across pages.
            table.HeaderRows = 1;
            table.WidthPercentage = 100;

            var ctr = 0;
            // Indexed by position in columns with null columns included, which is why ctr also
            // advances for null columns. The data loop reads this array with the same counting.
            var centeredColumns = new bool[columns.Length];

            foreach (var c in columns)
            {
                if (c == null)
                {
                    ctr++;
                    continue;
                }

                var cell = new PdfPCell();
                cell.BorderColorBottom = Colors.LightGray;
                cell.BorderColorLeft = cell.BorderColorRight = cell.BorderColorTop = Colors.Transparent;
                cell.BorderWidthBottom = 0.5f;
                cell.BorderWidthLeft = cell.BorderWidthRight = cell.BorderWidthTop = 0f;

                var font = Fonts.Regular10DarkGrayFont;

                var paragraph = ParagraphBuilder.GetText(c.Caption, font);
                paragraph.SpacingAfter = 9.8f;
                // Only array index 0 gets the wider 6-point indent, so if columns[0] is null no
                // caption gets it. The data cells follow the same rule.
                paragraph.IndentationLeft = ctr == 0 ? 6 : 2;
                paragraph.Leading = 11;

                // A caption whose width in points at the 10-point font exceeds the column's Width
                // value is centered. The flag then centers that column's data cells too; otherwise
                // both stay left-aligned.
                if (font.BaseFont.GetWidthPoint(c.Caption, font.Size) > c.Width)
                {
                    paragraph.Alignment = Element.ALIGN_CENTER;
                    centeredColumns[ctr] = true;
                }
                else
                {
                    centeredColumns[ctr] = false;
                }

                cell.AddElement(paragraph);

                table.AddCell(cell);
                ctr++;
            }

            // Every non-null column adds exactly one cell per row, even when its data renders
            // nothing, so cells never shift into the wrong column.
            foreach (var row in source)
            {
                ctr = 0;

                foreach (var c in columns)
                {
                    if (c == null)
                    {
                        ctr++;
                        continue;
                    }

                    object data;
                    // A throwing DataSelector yields an empty string, which matches neither tuple
                    // case below, so the cell is added blank.
                    try
                    {
                        data = c.DataSelector(row);
                    }
                    catch (Exception)
                    {
                        data = string.Empty;
                    }

                    string anchorFollow;
                    try
                    {
                        // PageSelector is optional. A null selector, a null result or an exception
                        // all leave the text without a link.
                        anchorFollow = c.PageSelector?.Invoke(row);
                    }
                    catch (Exception)
                    {
                        anchorFollow = null;
                    }

                    var cell = new PdfPCell();
                    cell.BackgroundColor = Colors.Transparent;
                    cell.VerticalAlignment = Element.ALIGN_MIDDLE;
                    cell.BorderColorBottom = Colors.LightGray;
                    cell.BorderColorLeft = cell.BorderColorRight = cell.BorderColorTop = Colors.Transparent;
                    cell.BorderWidthBottom = 0.5f;
                    cell.BorderWidthLeft = cell.BorderWidthRight = cell.BorderWidthTop = 0f;
                    cell.MinimumHeight = 35.5f;
                    var alignCenter = centeredColumns[ctr] ? Element.ALIGN_CENTER : Element.ALIGN_LEFT;

                    // Only two data shapes are rendered: (string, Font) and (string, Font, string,
                    // Font). They are matched through ITuple, so value tuples work. Any other
                    // value, including a plain string, leaves the cell empty.
                    switch (data)
                    {
                        case ITuple t when t.Length == 2 && t[0] is string txt && t[1] is Font fnt:
                            var tx = ParagraphBuilder.GetText(txt, fnt);
                            tx.Leading = 12;
                            tx.IndentationLeft = ctr == 0 ? 6 : 2;
                            tx.SpacingAfter = 4;
                            tx.Alignment = alignCenter;

                            // SetLocalGoto on the first chunk makes the text an internal link to
                            // the named destination that PageSelector returned.
                            if (anchorFollow != null)
                                tx.Chunks[0].SetLocalGoto(anchorFollow);

                            cell.AddElement(tx);

                            break;

                        // Renders two stacked lines with 10-point leading and a fixed 2-point
                        // indent, even in the first column. The first line has no space after, so
                        // the pair reads as one block. Neither line is linked, even when
                        // PageSelector returns a value.
                        case ITuple t when t.Length == 4 &&
                                           t[0] is string txt1 &&
                                           t[1] is Font fnt1 &&
                                           t[2] is string txt2 &&
                                           t[3] is Font fnt2:
                            var tx1 = ParagraphBuilder.GetText(txt1, fnt1);
                            tx1.IndentationLeft = 2;
                            tx1.Leading = 10;
                            tx1.SpacingAfter = 0;
                            tx1.Alignment = alignCenter;
                            cell.AddElement(tx1);

                            var tx2 = ParagraphBuilder.GetText(txt2, fnt2);
                            tx2.IndentationLeft = 2;
                            tx2.Leading = 10;
                            tx2.SpacingAfter = 4;
                            tx2.Alignment = alignCenter;
                            cell.AddElement(tx2);

                            break;
                    }

                    table.AddCell(cell);
                    ctr++;
                }
            }

            return table;
        }

        /// <summary>
        /// Six-column summary strip for survey reports. The first row holds the duration icon and
        /// total time, a green dot with the start date and time, and a red dot with the end date
        /// and time. The second row puts a caption under each text column. All five strings must be
        /// non-null; empty strings are allowed.
        /// </summary>
        public static PdfPTable GetProjectTimeTableForSurvey(
            PdfWriter writer, string totalTime, string startDate, string startTime, string endDate, string endTime)
        {
            if (totalTime == null)
                throw new ParameterException(nameof(totalTime), totalTime, null);

            if (startDate == null)
                throw new ParameterException(nameof(startDate), startDate, null);

            if (startTime == null)
                throw new ParameterException(nameof(startTime), startTime, null);

            if (endDate == null)
                throw new ParameterException(nameof(endDate), endDate, null);

            if (endTime == null)
                throw new ParameterException(nameof(endTime), endTime, null);

            // Relative widths: narrow 38- and 10-unit columns hold the icon and the two dots, and
            // the wider ones hold text. Every row must supply six cells.
            var table = new PdfPTable(new float[] {38, 130, 10, 166, 10, 156});
            table.WidthPercentage = 100;

            var cell = new PdfPCell(Icons.DurationIcon, false);
            // Negative top padding pulls content upward inside the cell. The caption row uses -3.5
            // so it sits close under the values.
            cell.PaddingTop = -4;
            cell.PaddingRight = 6;
            cell.Border = 0;
            cell.HorizontalAlignment = Element.ALIGN_RIGHT;
            cell.VerticalAlignment = Element.ALIGN_BOTTOM;
            table.AddCell(cell);

            cell = new PdfPCell();
            cell.PaddingTop = -4;
            cell.Border = 0;
            var paragraph = ParagraphBuilder.GetText(totalTime, Fonts.Bold10BlackFont);
            paragraph.SpacingAfter = 1.5f;
            cell.AddElement(paragraph);
            table.AddCell(cell);

            // A filled dot of radius 2, so 4 points across, marks the start; the red one below
            // marks the end.
            cell = new PdfPCell(GetCircleImage(writer, 2, Colors.Green), false);
            cell.PaddingTop = 0;
            cell.PaddingRight = 6;
            cell.VerticalAlignment = Element.ALIGN_MIDDLE;
            cell.Border = 0;
            table.AddCell(cell);

            cell = new PdfPCell();
            cell.PaddingTop = -4;
            cell.Border = 0;
            paragraph = ParagraphBuilder.GetSequence(
                (startDate, Fonts.SemiBold10BlackFont),
                (startTime, Fonts.Regular10DarkGrayFont));
            paragraph.SpacingAfter = 1.5f;
            cell.VerticalAlignment = Element.ALIGN_MIDDLE;
            cell.AddElement(paragraph);
            table.AddCell(cell);

            cell = new PdfPCell(GetCircleImage(writer, 2, Colors.Red), false);
            cell.PaddingTop = 0;
            cell.PaddingRight = 6;
            cell.VerticalAlignment = Element.ALIGN_MIDDLE;
            cell.Border = 0;
            table.AddCell(cell);

            cell = new PdfPCell();
            cell.PaddingTop = -4;
            cell.Border = 0;
            paragraph = ParagraphBuilder.GetSequence(
                (endDate, Fonts.SemiBold10BlackFont),
                (endTime, Fonts.Regular10DarkGrayFont));
            paragraph.SpacingAfter = 1.5f;
            cell.VerticalAlignment = Element.ALIGN_MIDDLE;
            cell.AddElement(paragraph);
            table.AddCell(cell);

            // alignment
            cell = new PdfPCell();
            cell.PaddingTop = -3.5f;
            cell.Border = 0;
            // AddCell stores a copy of the cell. This first call therefore adds an empty spacer
            // under the icon column, and the call made after the caption is attached fills the
            // text column. The same pattern repeats under both dot columns.
            table.AddCell(cell);

            paragraph = ParagraphBuilder.GetText(Strings.Doc.Pdf_Time_SurveyDuration, Fonts.Regular10DarkGrayFont);
            cell.AddElement(paragraph);
            table.AddCell(cell);

            cell = new PdfPCell();
            cell.PaddingTop = -3.5f;
            cell.Border = 0;
            table.AddCell(cell);

            paragraph = ParagraphBuilder.GetText(Strings.Doc.Pdf_Time_BeginTime, Fonts.Regular10DarkGrayFont);
            cell.AddElement(paragraph);
            table.AddCell(cell);

            cell = new PdfPCell();
            cell.PaddingTop = -3.5f;
            cell.Border = 0;
            table.AddCell(cell);

            paragraph = ParagraphBuilder.GetText(Strings.Doc.Pdf_Time_EndTime, Fonts.Regular10DarkGrayFont);
            cell.AddElement(paragraph);
            table.AddCell(cell);

            // This spacing is set on the inner table before wrapping. The wrapper is a new table,
            // so its own SpacingAfter of 20 is assigned afterwards, and it gets no SpacingBefore.
            table.SpacingBefore = 14.5f;
            table.SpacingAfter = 15f;
            table = AddExternalBorderToTable(table, 0.5f, Colors.LightGray);
            table.SpacingAfter = 20f;

            return table;
        }

        /// <summary>
        /// Same six-column layout as the survey strip. It has a calendar icon and the
        /// Pdf_Time_PlanningDates caption where the total time would be. Its second row has
        /// Pdf_Time_CreationTime and Pdf_Time_ChangingTime under the two date columns.
        /// </summary>
        public static PdfPTable GetProjectTimeTableForPredictive(
            PdfWriter writer, string startDate, string startTime, string endDate, string endTime)
        {
            if (startDate == null)
                throw new ParameterException(nameof(startDate), startDate, null);

            if (startTime == null)
                throw new ParameterException(nameof(startTime), startTime, null);

            if (endDate == null)
                throw new ParameterException(nameof(endDate), endDate, null);

            if (endTime == null)
                throw new ParameterException(nameof(endTime), endTime, null);

            var table = new PdfPTable(new float[] {38, 130, 10, 166, 10, 156});
            table.WidthPercentage = 100;

            var cell = new PdfPCell(Icons.CalendarIcon, false);
            cell.PaddingTop = -4;
            cell.PaddingRight = 6;
            cell.Border = 0;
            cell.HorizontalAlignment = Element.ALIGN_RIGHT;
            cell.VerticalAlignment = Element.ALIGN_BOTTOM;
            table.AddCell(cell);

            cell = new PdfPCell();
            cell.PaddingTop = -4;
            cell.Border = 0;
            var paragraph = ParagraphBuilder.GetText(Strings.Doc.Pdf_Time_PlanningDates, Fonts.Regular10DarkGrayFont);
            paragraph.SpacingAfter = 1.5f;
            cell.AddElement(paragraph);
            table.AddCell(cell);

            cell = new PdfPCell(GetCircleImage(writer, 2, Colors.Green), false);
            cell.PaddingTop = 0;
            cell.PaddingRight = 6;
            cell.VerticalAlignment = Element.ALIGN_MIDDLE;
            cell.Border = 0;
            table.AddCell(cell);

            cell = new PdfPCell();
            cell.PaddingTop = -4;
            cell.Border = 0;
            paragraph = ParagraphBuilder.GetSequence(
                (startDate, Fonts.SemiBold10BlackFont),
                (startTime, Fonts.Regular10DarkGrayFont));
            paragraph.SpacingAfter = 1.5f;
            cell.VerticalAlignment = Element.ALIGN_MIDDLE;
            cell.AddElement(paragraph);
            table.AddCell(cell);

            cell = new PdfPCell(GetCircleImage(writer, 2, Colors.Red), false);
            cell.PaddingTop = 0;
            cell.PaddingRight = 6;
            cell.VerticalAlignment = Element.ALIGN_MIDDLE;
            cell.Border = 0;
            table.AddCell(cell);

            cell = new PdfPCell();
            cell.PaddingTop = -4;
            cell.Border = 0;
            paragraph = ParagraphBuilder.GetSequence(
                (endDate, Fonts.SemiBold10BlackFont),
                (endTime, Fonts.Regular10DarkGrayFont));
            paragraph.SpacingAfter = 1.5f;
            cell.VerticalAlignment = Element.ALIGN_MIDDLE;
            cell.AddElement(paragraph);
            table.AddCell(cell);

            // alignment
            cell = new PdfPCell();
            cell.PaddingTop = -3.5f;
            cell.Border = 0;
            table.AddCell(cell);
            // The column under the first caption gets an empty paragraph instead of a caption,
            // which still keeps the second row at six cells.
            paragraph = ParagraphBuilder.GetEmpty();
            cell.AddElement(paragraph);
            table.AddCell(cell);

            cell = new PdfPCell();
            cell.PaddingTop = -3.5f;
            cell.Border = 0;
            table.AddCell(cell);
            paragraph = ParagraphBuilder.GetText(Strings.Doc.Pdf_Time_CreationTime, Fonts.Regular10DarkGrayFont);
            cell.AddElement(paragraph);
            table.AddCell(cell);

            cell = new PdfPCell();
            cell.PaddingTop = -3.5f;
            cell.Border = 0;
            table.AddCell(cell);
            paragraph = ParagraphBuilder.GetText(Strings.Doc.Pdf_Time_ChangingTime, Fonts.Regular10DarkGrayFont);
            cell.AddElement(paragraph);
            table.AddCell(cell);

            table.SpacingBefore = 14.5f;
            table.SpacingAfter = 15f;
            table = AddExternalBorderToTable(table, 0.5f, Colors.LightGray);
            table.SpacingAfter = 20f;

            return table;
        }

        /// <summary>
        /// Boxed panel of two stacked paragraphs at a locked 157-point width, inset 16 points from
        /// the left. prg2 gets -3 top padding so it sits close under prg1. This table never sets
        /// WidthPercentage to 100, so the bordered wrapper copies its 157-point locked width.
        /// </summary>
        public static PdfPTable GetStatisticTable(Paragraph prg1, Paragraph prg2)
        {
            if (prg1 == null)
                throw new ParameterException(nameof(prg1), prg1, null);

            if (prg2 == null)
                throw new ParameterException(nameof(prg2), prg2, null);

            var table = new PdfPTable(1) {TotalWidth = 157, LockedWidth = true};

            var cell = new PdfPCell(prg1);
            cell.Border = 0;
            cell.PaddingTop = 0;
            cell.PaddingBottom = 16;
            cell.PaddingLeft = 16;
            table.AddCell(cell);

            cell = new PdfPCell(prg2);
            cell.Border = 0;
            cell.PaddingTop = -3f;
            cell.PaddingLeft = 16;
            table.AddCell(cell);

            table.SpacingAfter = 16;
            table.SpacingBefore = 16;
            return AddExternalBorderToTable(table, 0.5f, Colors.LightGray);
        }

        /// <summary>
        /// Places panels side by side in one row of equal-width columns. The total allows 157
        /// points per panel plus a 20-point gap between neighbours. For example, three panels give
        /// 3*157 + 20*2 = 511 points, about 170.3 per column.
        /// </summary>
        public static PdfPTable GetFullStatisticTable(PdfPTable[] tables)
        {
            if (tables == null || tables.Length == 0)
                throw new ParameterException(nameof(tables), tables, null);

            var table = new PdfPTable(tables.Length);
            table.HorizontalAlignment = Element.ALIGN_LEFT;
            table.TotalWidth = 157 * tables.Length + 20 * (tables.Length - 1);
            table.LockedWidth = true;

            for (var i = 0; i < tables.Length; i++)
            {
                var cell = new PdfPCell(tables[i]);
                cell.PaddingTop = 0;
                // Only the first cell gets right padding and only the third gets left padding,
                // each 12 points. Every other position has none.
                cell.PaddingLeft = i == 2 ? 12 : 0;
                cell.PaddingRight = i == 0 ? 12 : 0;
                cell.PaddingBottom = 0;
                cell.Border = 0;
                table.AddCell(cell);
            }

            table.SpacingAfter = 28;
            return table;
        }

        /// <summary>
        /// Wraps a table in a one-cell, one-column table whose cell draws a border of the given
        /// width and color on all four sides. The inner table is inset by padding, which defaults
        /// to 0. The inner table's spacing is not copied, so callers set spacing on the returned
        /// wrapper.
        /// </summary>
        public static PdfPTable AddExternalBorderToTable(PdfPTable table, float width, BaseColor color, float padding = 0)
        {
            var etable = new PdfPTable(1);
            // A full-width inner table makes the wrapper full width. Otherwise the wrapper locks
            // to the inner TotalWidth, which GetStatisticTable sets to 157.
            if (table.WidthPercentage != 100)
            {
                etable.TotalWidth = table.TotalWidth;
                etable.LockedWidth = true;
            }
            else
            {
                etable.WidthPercentage = 100;
            }

            var cell = new PdfPCell();
            cell.AddElement(table);
            cell.Padding = padding;
            cell.BorderWidthTop = cell.BorderWidthLeft = cell.BorderWidthRight = cell.BorderWidthBottom = width;
            cell.BorderColor = color;
            cell.BackgroundColor = Colors.Transparent;
            etable.AddCell(cell);

            return etable;
        }

        /// <summary>
        /// Draws a filled circle into a square template of side 2*radius and returns it as an image
        /// for a table cell. With radius 2 the template is 4 by 4 points and the circle is centered
        /// at (2, 2).
        /// </summary>
        private static Image GetCircleImage(PdfWriter writer, float radius, BaseColor color)
        {
            var template = writer.DirectContent.CreateTemplate(2 * radius, 2 * radius);
            template.SetColorFill(color);
            template.Circle(radius, radius, radius);
            template.Fill();
            writer.ReleaseTemplate(template);
            return Image.GetInstance(template);
        }
    }
}
