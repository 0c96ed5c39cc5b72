/*
 * Helpers for MigraDocCore report building: page setup copied from the document default, formatted
 * lines, links and bookmarks, soft hyphens in long words, text measures as units, and cell
 * paddings. The paragraph methods return the paragraph they get, so calls can be chained.
 */
using System.Text;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Fields;
using MigraDocCore.DocumentObjectModel.Tables;

namespace LorlaTo.Reports
{
    public static class Helpers
    {
        public static void SetPageSetup(this Section s, Document document, PageFormat format, Unit leftMargin,
            Unit topMargin, Unit rightMargin, Unit bottomMargin, bool leftAndRightInset, bool approxInset,
            Unit approxOffsetLeft, Unit approxOffsetTop)
        {
            // Starting from a clone of the document default keeps every setting not assigned below
            // and leaves the default itself untouched.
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

        public static Paragraph Put(this Paragraph paragraph, string text, Font font)
        {
            paragraph.AddFormattedText(text, font);
            // The break stays inside the paragraph, so successive Put calls stack lines in one
            // paragraph rather than starting new ones.
            paragraph.AddChar('\n');
            return paragraph;
        }

        public static Paragraph PutLink(this Paragraph paragraph, string text, Font font, string bookmark,
            HyperlinkType type = HyperlinkType.Local)
        {
            // Unlike Put, this adds no line break; with the default Local type the bookmark names
            // a target in the same document, such as one made by AddBookmark.
            var link = paragraph.AddHyperlink(bookmark, type);
            link.AddFormattedText(text, font);
            return paragraph;
        }

        /// <summary>
        /// MigraDoc 1.5's AddBookmark(name, prepend), which MigraDocCore lacks: with prepend the
        /// bookmark goes before the paragraph's text, so a link lands on its start.
        /// </summary>
        public static BookmarkField AddBookmark(this Paragraph paragraph, string name, bool prepend)
        {
            var bookmark = new BookmarkField(name);
            // Index 0 puts the bookmark ahead of the existing elements; Count appends it after
            // them.
            paragraph.Elements.InsertObject(prepend ? 0 : paragraph.Elements.Count, bookmark);
            return bookmark;
        }

        /// <summary>
        /// Puts a soft hyphen after every length characters of a word, so long names can break in
        /// narrow cells.
        /// </summary>
        public static string AddSoftHyphens(this string text, int length)
        {
            var result = new StringBuilder(text.Length);
            var run = 0;
            // With length 3, "abcdefg" becomes "abc", soft hyphen, "def", soft hyphen, "g";
            // whitespace resets the count, so each word is counted from its own start.
            foreach (var c in text)
            {
                if (char.IsWhiteSpace(c))
                {
                    run = 0;
                }
                else if (run++ == length)
                {
                    result.Append('\u00AD');
                    // The character appended next is the first of the new run, hence 1 and not 0.
                    run = 1;
                }

                result.Append(c);
            }

            return result.ToString();
        }

        /// <summary>
        /// A measure written as text ("0.5pt") as a unit, e.g. to add it to another unit.
        /// </summary>
        public static Unit AsDU(this string value)
        {
            // Relies on MigraDoc's implicit conversion from string to Unit, which reads the number
            // and its unit suffix.
            return value;
        }

        /// <summary>
        /// These overloads are plain static methods, not extensions; each returns the same column
        /// or row, and the one-argument forms set both paddings to zero.
        /// </summary>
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
