using System;
using System.Collections.Generic;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace PDF.Advanced.Layout
{
    /// <summary>
    /// Builds the tables of the advanced report.
    /// </summary>
    internal static class TableBuilder
    {
        /// <summary>
        /// A two-column table, one row per pair; the widths are relative shares. Only the shared
        /// <see cref="Colors.Transparent"/> instance removes the borders.
        /// </summary>
        public static PdfPTable GetDualColumnTable(float left, float right, BaseColor background, params Pair[] pairs)
        {
            if (left <= 0)
                throw new ArgumentOutOfRangeException(nameof(left), Errors.ARGUMENT_IS_OUT_OF_RANGE);
            if (right <= 0)
                throw new ArgumentOutOfRangeException(nameof(right), Errors.ARGUMENT_IS_OUT_OF_RANGE);
            if (pairs.Length == 0)
                throw new ArgumentException(Errors.EMPTY_COLLECTION_ERROR, nameof(pairs));

            var table = new PdfPTable(new[] { left, right });
            table.HorizontalAlignment = Element.ALIGN_JUSTIFIED;
            table.WidthPercentage = 100;

            foreach (var pair in pairs)
            {
                var cells = new[] { new PdfPCell(), new PdfPCell() };
                foreach (var cell in cells)
                {
                    if (background == Colors.Transparent)
                        cell.Border = PdfPCell.NO_BORDER;
                    else
                        cell.BorderColor = cell.BackgroundColor = background;
                }
                cells[0].AddElement(pair.Left);
                cells[1].AddElement(pair.Right);
                table.AddCell(cells[0]);
                table.AddCell(cells[1]);
            }

            return table;
        }

        /// <summary>
        /// A table with a caption row (repeated on every page it spans) and one row per item, rows
        /// shaded alternately. A cell whose column has a page selector links to that page of the
        /// document.
        /// </summary>
        public static PdfPTable GetDataTable<T>(IEnumerable<T> source, Column<T>[] columns, PdfWriter writer)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source), Errors.ARGUMENT_IS_NULL);
            if (columns.Length == 0)
                throw new ArgumentException(Errors.EMPTY_COLLECTION_ERROR, nameof(columns));

            var widths = new float[columns.Length];
            for (int i = 0; i < columns.Length; i++)
                widths[i] = columns[i].Width;

            var table = new PdfPTable(widths);
            table.HorizontalAlignment = Element.ALIGN_JUSTIFIED;
            table.HeaderRows = 1;
            table.WidthPercentage = 100;
            table.SpacingBefore = 9;

            foreach (var column in columns)
            {
                var cell = new PdfPCell();
                cell.Border = PdfPCell.NO_BORDER;
                var text = ParagraphBuilder.GetText(column.Caption, Fonts.TableCaptionFont);
                text.SpacingAfter = 4;
                cell.AddElement(text);
                table.AddCell(cell);
            }

            var index = 0;
            foreach (var item in source)
            {
                foreach (var column in columns)
                {
                    var page = column.PageSelector == null ? 0 : column.PageSelector(item);

                    var cell = new PdfPCell();
                    cell.BorderColor = Colors.Lime;
                    cell.BackgroundColor = index % 2 == 0 ? Colors.LightLime : Colors.White;

                    var text = ParagraphBuilder.GetText(column.DataSelector(item), page != 0 ? Fonts.TableLinkFont : Fonts.TableTextFont);
                    text.Leading = 12;
                    text.IndentationLeft = 2;
                    text.SpacingAfter = 4;
                    if (page != 0)
                        text.Chunks[0].SetAction(PdfAction.GotoLocalPage(page, new PdfDestination(PdfDestination.XYZ), writer));

                    cell.AddElement(text);
                    table.AddCell(cell);
                }

                ++index;
            }

            return table;
        }
    }
}
