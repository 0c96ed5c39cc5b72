using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;

namespace LorlaTo.Reports
{
    public static class Helpers
    {
        public static void SetPageSetup(this Section s, Document document, PageFormat format, Unit leftMargin,
            Unit topMargin, Unit rightMargin, Unit bottomMargin, bool first, bool different,
            Unit headerMargin, Unit footerMargin)
        {
            // Cloning keeps the document defaults for anything not set below and keeps the section
            // from sharing the default object.
            s.PageSetup = document.DefaultPageSetup.Clone();
            s.PageSetup.PageFormat = format;
            s.PageSetup.LeftMargin = leftMargin;
            s.PageSetup.TopMargin = topMargin;
            s.PageSetup.RightMargin = rightMargin;
            s.PageSetup.BottomMargin = bottomMargin;
            s.PageSetup.DifferentFirstPageHeaderFooter = first;
            // Maps to OddAndEvenPagesHeaderFooter, enabling separate odd and even page headers and
            // footers.
            s.PageSetup.OddAndEvenPagesHeaderFooter = different;
            s.PageSetup.HeaderDistance = headerMargin;
            s.PageSetup.FooterDistance = footerMargin;
        }

        public static Paragraph Put(this Paragraph paragraph, string text, Font font)
        {
            paragraph.AddFormattedText(text, font);
            // Each Put ends the text with a line break, so consecutive calls stack lines in one
            // paragraph.
            paragraph.AddChar('\n');
            return paragraph;
        }

        public static Paragraph PutLink(this Paragraph paragraph, string text, Font font, string bookmark,
            HyperlinkType type = HyperlinkType.Local)
        {
            // The default type links to a bookmark inside this document; pass another type for
            // outside targets. Unlike Put, no line break is added.
            var link = paragraph.AddHyperlink(bookmark, type);
            link.AddFormattedText(text, font);
            return paragraph;
        }

        public static Column SetPaddings(this Column column)
        {
            // The parameterless overloads clear padding so cell content sits flush with the column
            // or row edges.
            column.LeftPadding = Unit.Zero;
            column.RightPadding = Unit.Zero;
            return column;
        }
        public static Column SetPaddings(this Column column, Unit left, Unit right)
        {
            column.LeftPadding = left;
            column.RightPadding = right;
            return column;
        }
        public static Row SetPaddings(this Row row)
        {
            row.TopPadding = Unit.Zero;
            row.BottomPadding = Unit.Zero;
            return row;
        }
        public static Row SetPaddings(this Row row, Unit top, Unit bottom)
        {
            row.TopPadding = top;
            row.BottomPadding = bottom;
            return row;
        }
    }
}
