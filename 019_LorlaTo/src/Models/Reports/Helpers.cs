using System.Text;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Fields;
using MigraDocCore.DocumentObjectModel.Tables;

namespace LorlaTo.Models.Reports
{
	/// <summary>
	/// Page, paragraph and table helpers the report creator and its tables share.
	/// </summary>
	public static class Helpers
	{
		/// <summary>
		/// Sets a section's page from a clone of the document's default: margins, a first page with
		/// its own header and footer (leftAndRightInset), odd and even page headers and footers
		/// (approxInset), and the header and footer distances.
		/// </summary>
		public static void SetPageSetup(Section s, Document document, PageFormat format, Unit leftMargin,
			Unit topMargin, Unit rightMargin, Unit bottomMargin, bool leftAndRightInset, bool approxInset,
			Unit approxOffsetLeft, Unit approxOffsetTop)
		{
			s.PageSetup = document.DefaultPageSetup.Clone();
			s.PageSetup.PageFormat = format;
			s.PageSetup.LeftMargin = leftMargin;
			s.PageSetup.TopMargin = topMargin;
			s.PageSetup.RightMargin = rightMargin;
			s.PageSetup.BottomMargin = bottomMargin;
			s.PageSetup.DifferentFirstPageHeaderFooter = leftAndRightInset;
			s.PageSetup.OddAndEvenPagesHeaderFooter = approxInset;
			s.PageSetup.HeaderDistance = approxOffsetLeft;
			s.PageSetup.FooterDistance = approxOffsetTop;
		}

		/// <summary>
		/// Puts a soft hyphen after every <paramref name="length"/> characters of a word, so long
		/// names can break inside narrow cells.
		/// </summary>
		public static string AddSoftHyphens(this string text, int length)
		{
			var result = new StringBuilder(text.Length);
			var run = 0;
			foreach (var c in text)
			{
				if (char.IsWhiteSpace(c))
				{
					run = 0;
				}
				else if (run == length)
				{
					result.Append('\u00AD');
					run = 0;
				}

				result.Append(c);
				run = char.IsWhiteSpace(c) ? 0 : run + 1;
			}

			return result.ToString();
		}

		/// <summary>
		/// A measure written as text ("0.5pt") as a document unit.
		/// </summary>
		public static Unit AsDU(this string value)
		{
			return value;
		}

		public static Paragraph Put(Paragraph paragraph, string text, Font font)
		{
			paragraph.AddFormattedText(text, font);
			// Each Put ends the text with a line break, so consecutive calls stack lines in one
			// paragraph.
			paragraph.AddChar('\n');
			return paragraph;
		}

		public static Paragraph PutLink(Paragraph paragraph, string text, Font font, string bookmark,
			HyperlinkType type = HyperlinkType.Local)
		{
			var link = paragraph.AddHyperlink(bookmark, type);
			link.AddFormattedText(text, font);
			return paragraph;
		}

		/// <summary>
		/// Adds a bookmark to the paragraph, at its start when <paramref name="prepend"/> is set.
		/// </summary>
		public static BookmarkField AddBookmark(this Paragraph paragraph, string name, bool prepend)
		{
			var bookmark = paragraph.AddBookmark(name);
			if (prepend && paragraph.Elements.Count > 1)
			{
				paragraph.Elements.RemoveObjectAt(paragraph.Elements.Count - 1);
				paragraph.Elements.InsertObject(0, bookmark);
			}

			return bookmark;
		}

		public static Column SetPaddings(Column column)
		{
			column.LeftPadding = Unit.Zero;
			column.RightPadding = Unit.Zero;
			return column;
		}

		public static Column SetPaddings(Column column, Unit left, Unit right)
		{
			column.LeftPadding = left;
			column.RightPadding = right;
			return column;
		}

		public static Row SetPaddings(Row row)
		{
			row.TopPadding = Unit.Zero;
			row.BottomPadding = Unit.Zero;
			return row;
		}

		public static Row SetPaddings(Row row, Unit top, Unit bottom)
		{
			row.TopPadding = top;
			row.BottomPadding = bottom;
			return row;
		}
	}
}
