/*
 * Builds full-width tables for the PDF layout. GetDualColumnTable lays out pairs of elements as
 * two-column rows, either borderless or filled with one color. GetDataTable writes one header row
 * of captions, then one row per source item, with each cell filled by its column's selector and
 * rows banded white and light lime.
 */
namespace LorlaTo.Survey.Export.PDF.Quick.Layout {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Core.Exceptions;
  using iTextSharp.text;
  using iTextSharp.text.pdf;

  public static class TableBuilder {
    public static PdfPTable GetDualColumnTable(float left, float right, BaseColor background, params Pair[] pairs) {
      if (left <= 0) {
        throw new ParameterException(nameof(left), left);
      }
      if (right <= 0) {
        throw new ParameterException(nameof(right), right);
      }
      if (background == null) {
        throw new ParameterException(nameof(background), background);
      }
      // Only a null or empty array is refused here; null entries inside the array are skipped in
      // the loop below.
      if ((pairs == null) || (pairs.Length == 0)) {
        throw new ParameterException(nameof(pairs), pairs);
      }

      PdfPTable table = new PdfPTable(new[] {left, right});
      table.HorizontalAlignment = Element.ALIGN_JUSTIFIED;
      table.WidthPercentage = 100f;
      foreach (var pair in pairs) {
        if (pair != null) {
          PdfPCell cellu = new PdfPCell(), cello = new PdfPCell();
          // Transparent gives no borders at all. Any other color paints both the border and the
          // background, so a row shows as one solid block.
          if (background == Colors.Transparent) {
            cellu.Border = cello.Border = Rectangle.NO_BORDER;
          } else {
            cellu.BorderColor = cello.BorderColor = cellu.BackgroundColor = cello.BackgroundColor = background;
          }
          cellu.AddElement(pair.Left);
          cello.AddElement(pair.Right);
          table.AddCell(cellu);
          table.AddCell(cello);
        }
      }
      return table;
    }

    public static PdfPTable GetDataTable<T>(IEnumerable<T> source, Column<T>[] columns) {
      if (source == null) {
        throw new ParameterException(nameof(source), source);
      }
      if ((columns == null) || (columns.Length == 0)) {
        throw new ParameterException(nameof(columns), columns);
      }

      // Widths come from the non-null columns only, so each row must add exactly that many cells.
      float[] widths = columns.Where(c => c != null).Select(c => c.Width).ToArray();
      // HeaderRows = 1 makes the caption row repeat at the top of each page the table flows onto.
      PdfPTable table = new PdfPTable(widths) { HorizontalAlignment = Element.ALIGN_JUSTIFIED, HeaderRows = 1, WidthPercentage = 100f, SpacingBefore = 36 };
      for (int i = 0; i < columns.Length; ++i) {
        // A null column is skipped in both the header and the data rows, as in the widths.
        if (columns[i] != null) {
          PdfPCell cell = new PdfPCell { Border = Rectangle.TOP_BORDER | Rectangle.BOTTOM_BORDER, BorderColor = Colors.Lime, BackgroundColor = Colors.LightGray };
          if (i == 0) {
            // Only the first index gets a left border and the last index a right border, so each
            // row is framed at its ends with no vertical lines between cells.
            cell.Border |= Rectangle.LEFT_BORDER;
          }
          if (i == (columns.Length - 1)) {
            cell.Border |= Rectangle.RIGHT_BORDER;
          }
          var p = ParagraphBuilder.GetText(columns[i].Caption, Fonts.TableCaptionFont);
          p.Leading = 16; p.IndentationLeft = 2; p.SpacingAfter = 4;
          cell.AddElement(p);
          table.AddCell(cell);
        }
      }
      int even = 0;
      foreach (var row in source) {
        for (int i = 0; i < columns.Length; ++i) {
          if (columns[i] != null) {
            string value;
            try {
              value = columns[i].DataSelector(row);
            } catch (Exception) {
              value = string.Empty;
            }

            // The row counter drives the banding: rows 0, 2 and 4 are white, and rows 1 and 3 are
            // light lime.
            PdfPCell cell = new PdfPCell { Border = Rectangle.TOP_BORDER | Rectangle.BOTTOM_BORDER, BorderColor = Colors.Lime, BackgroundColor = ((even % 2) == 0) ? Colors.White : Colors.LightLime };
            if (i == 0) {
              cell.Border |= Rectangle.LEFT_BORDER;
            }
            if (i == (columns.Length - 1)) {
              cell.Border |= Rectangle.RIGHT_BORDER;
            }
            var p = ParagraphBuilder.GetText(value, Fonts.TableTextFont);
            p.IndentationLeft = 2; p.SpacingAfter = 8;
            cell.AddElement(p);
            table.AddCell(cell);
          }
        }
        ++even;
      }
      return table;
    }
  }
}
