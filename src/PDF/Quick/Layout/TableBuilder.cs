/*
 * Builds iTextSharp tables for the report layout. GetDualColumnTable lays out Pair items as left
 * and right cells, either without borders or filled with a solid colour. GetDataTable turns a
 * sequence of items into a header row plus one row per item, taking the caption, relative width
 * and cell text from each Column. Null columns are skipped, and rows alternate between white and
 * light-lime backgrounds.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PDF.Quick.Layout
{
    /// <summary>
    /// Класс, управляющий построением таблиц.
    /// </summary>
    internal static class TableBuilder
    {
        /// <summary>
        /// Метод, строящий таблицу с двумя столбцами.
        /// </summary>
        /// <param name="left">Левая ширина столбца.</param>
        /// <param name="right">Правая ширина столбца.</param>
        /// <param name="background">Цвет фона и рамки.</param>
        /// <param name="pairs">Набор пар, который будут быть помещен в таблицу.</param>
        /// <returns>Построенная таблица.</returns>
        public static PdfPTable GetDualColumnTable(float left, float right, BaseColor background, params Pair[] pairs)
        {
            if (left <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(left), Errors.ARGUMENT_IS_OUT_OF_RANGE);
            }

            if (right <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(right), Errors.ARGUMENT_IS_OUT_OF_RANGE);
            }

            if (pairs.Length == 0)
            {
                throw new ArgumentException(Errors.EMPTY_COLLECTION_ERROR, nameof(pairs));
            }

            // Widths are relative across the full table width: 1 and 1 split it in half, while 1
            // and 3 give a quarter and three quarters.
            PdfPTable table = new PdfPTable(new float[] { left, right });
            table.HorizontalAlignment = Element.ALIGN_JUSTIFIED;
            table.WidthPercentage = 100;

            foreach (Pair pair in pairs)
            {
                // Null pairs are skipped, so a call where every pair is null yields a table with
                // no rows.
                if (pair != null)
                {
                    PdfPCell left1 = new PdfPCell();
                    PdfPCell left2 = new PdfPCell();
                    // Borders are removed only when background is Colors.Transparent; otherwise
                    // the colour fills both the border and the background of each cell.
                    if (background == Colors.Transparent)
                    {
                        left1.Border = left2.Border = PdfPCell.NO_BORDER;
                    }
                    else
                    {
                        left1.BorderColor = left2.BorderColor = left2.BackgroundColor = left1.BackgroundColor = background;
                    }
                    left1.AddElement(pair.Left);
                    left2.AddElement(pair.Right);
                    table.AddCell(left1);
                    table.AddCell(left2);
                }
            }

            return table;
        }

        /// <summary>
        /// Метод, строящий таблицу с произвольным количеством столбцов.
        /// </summary>
        /// <typeparam name="T">Тип данных, которые будут находится в таблице.</typeparam>
        /// <param name="source">Коллекция объектов, которые будут находится в таблице.</param>
        /// <param name="columns">Набор столбцов.</param>
        /// <returns>Построенная таблица.</returns>
        public static PdfPTable GetDataTable<T>(IEnumerable<T> source, Column<T>[] columns)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source), Errors.ARGUMENT_IS_NULL);
            }

            if (columns == null)
            {
                throw new ArgumentNullException(nameof(columns), Errors.ARGUMENT_IS_NULL);
            }

            if (columns.Length == 0)
            {
                throw new ArgumentException(Errors.EMPTY_COLLECTION_ERROR, nameof(columns));
            }

            // A null column adds no cells below, so it takes no width slot either.
            float[] widths = columns.Where(c => c != null).Select(c => c.Width).ToArray();

            PdfPTable table = new PdfPTable(widths);
            table.HorizontalAlignment = Element.ALIGN_JUSTIFIED;
            // HeaderRows = 1 repeats the caption row at the top of each page when the table breaks
            // across pages.
            table.HeaderRows = 1;
            table.WidthPercentage = 100;
            table.SpacingBefore = 36f;

            for (int column = 0; column < columns.Length; ++column)
            {
                if (columns[column] != null)
                {
                    PdfPCell cell = new PdfPCell();
                    cell.Border = PdfPCell.TOP_BORDER | PdfPCell.BOTTOM_BORDER;
                    cell.BorderColor = Colors.Lime;
                    cell.BackgroundColor = Colors.LightGray;

                    // Outer edges are chosen by array index, not by position among non-null
                    // columns, so a null first or last entry leaves that edge without a vertical
                    // border.
                    if (column == 0)
                    {
                        cell.Border |= PdfPCell.LEFT_BORDER;
                    }

                    if (column == columns.Length - 1)
                    {
                        cell.Border |= PdfPCell.RIGHT_BORDER;
                    }

                    // Captions get a 16-point leading to suit the 14-point bold caption font.
                    Paragraph paragraph = ParagraphBuilder.GetText(columns[column].Caption, Fonts.TableCaptionFont);
                    paragraph.Leading = 16f;
                    paragraph.IndentationLeft = 2f;
                    paragraph.SpacingAfter = 4f;

                    cell.AddElement(paragraph);

                    table.AddCell(cell);
                }
            }

            // Counts data rows, not cells: rows 0, 2 and 4 get White, and rows 1 and 3 get
            // LightLime.
            int evenOdd = 0;
            foreach (T v in source)
            {
                for (int column = 0; column < columns.Length; ++column)
                {
                    if (columns[column] != null)
                    {
                        string value;
                        try
                        {
                            // A selector that throws yields an empty cell instead of stopping the
                            // table. A selector that returns null is not caught here: GetText then
                            // throws ArgumentNullException, which propagates to the caller.
                            value = columns[column].DataSelector(v);
                        }
                        catch (Exception)
                        {
                            value = string.Empty;
                        }

                        PdfPCell cell = new PdfPCell();
                        cell.Border = PdfPCell.TOP_BORDER | PdfPCell.BOTTOM_BORDER;
                        cell.BorderColor = Colors.Lime;
                        cell.BackgroundColor = evenOdd % 2 == 0 ? Colors.White : Colors.LightLime;

                        if (column == 0)
                        {
                            cell.Border |= PdfPCell.LEFT_BORDER;
                        }

                        if (column == columns.Length - 1)
                        {
                            cell.Border |= PdfPCell.RIGHT_BORDER;
                        }

                        Paragraph paragraph = ParagraphBuilder.GetText(value, Fonts.TableTextFont);
                        paragraph.IndentationLeft = 2f;
                        // Data cells leave more space below their text (8 points) than captions do
                        // (4 points).
                        paragraph.SpacingAfter = 8f;

                        cell.AddElement(paragraph);

                        table.AddCell(cell);
                    }
                }
                // Incremented once per item, after all of its cells, even if every column is null.
                ++evenOdd;
            }

            return table;
        }
    }
}
