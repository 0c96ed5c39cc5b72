#region The Code

using System;
using System.Collections.Generic;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using PDF.Advanced.Layout;

namespace LorlaTo.Survey.Export.PDF.Advanced.Layout
{
	/// <summary>
	/// Static class that represents a table builder.
	/// </summary>
	internal static class TableBuilder
	{
		/// <summary>
		/// Gets a dual-column table.
		/// </summary>
		/// <param name="left">Relative width of the left column.</param>
		/// <param name="right">Relative width of the right column.</param>
		/// <param name="background">Background color of the cells.</param>
		/// <param name="pairs">The rows.</param>
		/// <returns>New <see cref="PdfPTable"/>.</returns>
		public static PdfPTable GetDualColumnTable(float left, float right, BaseColor background, params Pair[] pairs)
		{
			// Both widths are relative. For example, 1 and 3 give columns of 25% and 75% of the
			// full width.
			if (left <= 0f) throw new Core.Exceptions.ParameterException(nameof(left), left);
			if (right <= 0f) throw new Core.Exceptions.ParameterException(nameof(right), right);
			if (background == null) throw new Core.Exceptions.ParameterException(nameof(background), background);
			// At least one pair is required, but null pairs inside the array are skipped. If every
			// entry is null, the result is an empty table.
			if (pairs == null || pairs.Length == 0) throw new Core.Exceptions.ParameterException(nameof(pairs), pairs);

			var table = new PdfPTable(new float[] { left, right });
			table.HorizontalAlignment = Element.ALIGN_JUSTIFIED;
			table.WidthPercentage = 100f;

			foreach (var pair in pairs)
			{
				if (pair == null) continue;

				var lcell = new PdfPCell();
				var rcell = new PdfPCell();
				// This is a reference comparison with the shared transparent colour. Any other
				// instance, even an equal one, is treated as a real background and drawn with
				// borders.
				if (background == Colors.Transparent)
				{
					lcell.Border = rcell.Border = 0;
				}
				else
				{
					lcell.BackgroundColor = rcell.BackgroundColor = lcell.BorderColor = rcell.BorderColor = background;
				}
				lcell.AddElement(pair.Left);
				rcell.AddElement(pair.Right);

				table.AddCell(lcell);
				table.AddCell(rcell);
			}

			return table;
		}

		/// <summary>
		/// Gets a table from a source <see cref="IEnumerable {T}"/>.
		/// </summary>
		/// <typeparam name="T">Type of elements in the source.</typeparam>
		/// <param name="source">The source.</param>
		/// <param name="columns">Columns definition.</param>
		/// <param name="writer">The PDF writer.</param>
		/// <returns>New <see cref="PdfPTable"/>.</returns>
		public static PdfPTable GetDataTable<T>(IEnumerable<T> source, Column<T>[] columns, PdfWriter writer)
		{
			if (source == null) throw new Core.Exceptions.ParameterException(nameof(source), source);
			if (columns == null || columns.Length == 0) throw new Core.Exceptions.ParameterException(nameof(columns), columns);
			if (writer == null) throw new Core.Exceptions.ParameterException(nameof(writer), writer);

			// Null definitions add no cells, so they take no width slot either.
			var widths = columns.Where(c => c != null).Select(c => c.Width).ToArray();

			var table = new PdfPTable(widths);
			table.HorizontalAlignment = Element.ALIGN_JUSTIFIED;
			// The caption row is marked as a header so that it repeats on each page the table
			// spans.
			table.HeaderRows = 1;
			table.WidthPercentage = 100;
			table.SpacingBefore = 9;
			foreach (var definition in columns)
			{
				if (definition == null) continue;

				var cell = new PdfPCell();
				cell.Border = 0;

				var captionParagraph = ParagraphBuilder.GetText(definition.Caption, Fonts.TableCaptionFont);
				captionParagraph.SpacingAfter = 4;

				cell.AddElement(captionParagraph);
				table.AddCell(cell);
			}

			var index = 0;
			foreach (var o in source)
			{
				foreach (var definition in columns)
				{
					if (definition == null) continue;

					var value = string.Empty;
					// If the data selector throws, the cell gets empty text instead of aborting
					// the whole table.
					try { value = definition.DataSelector(o); }
					catch (Exception) { value = string.Empty; }

					var link = 0;
					// Zero means no link. A missing selector, a selector that throws, or a
					// selector returning 0 all produce plain text.
					try { if (definition.PageSelector != null) link = definition.PageSelector(o); else link = 0; }
					catch (Exception) { link = 0; }

					var cell = new PdfPCell();
					cell.BorderColor = Colors.Lime;
					// Row shading alternates by source item, so the first row is light lime and
					// the second is white.
					cell.BackgroundColor = (index % 2 == 0) ? Colors.LightLime : Colors.White;

					var paragraph = ParagraphBuilder.GetText(value, (link != 0) ? Fonts.TableLinkFont : Fonts.TableTextFont);
					paragraph.Leading = 12;
					paragraph.IndentationLeft = 2;
					paragraph.SpacingAfter = 4;

					if (link != 0)
					{
						// The action is set on the first chunk, which is the only chunk that
						// GetText creates. The target is a page number in this same document.
						paragraph.Chunks[0].SetAction(PdfAction.GotoLocalPage(link, new PdfDestination(PdfDestination.XYZ), writer));
					}

					cell.AddElement(paragraph);
					table.AddCell(cell);
				}

				++index;
			}

			return table;
		}
	}
}

#endregion
