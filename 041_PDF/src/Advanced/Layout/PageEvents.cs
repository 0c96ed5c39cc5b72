using System;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace PDF.Advanced.Layout
{
    /// <summary>
    /// Draws the running header (report name, surveyor and company) and the page number on every
    /// page.
    /// </summary>
    internal class PageEvents : PdfPageEventHelper
    {
        private readonly Report Data;

        /// <summary>
        /// The number shown on the first page this handler draws: 2 after a title page, else 1.
        /// </summary>
        private readonly int Initial;

        /// <summary>
        /// The writer's page number of the first page drawn, fixed when that page ends.
        /// </summary>
        private int First;

        public PageEvents(Report data, int initial)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data), Errors.ARGUMENT_IS_NULL);

            Data = data;
            Initial = initial;
        }

        public override void OnEndPage(PdfWriter writer, Document document)
        {
            base.OnEndPage(writer, document);

            var content = writer.DirectContent;
            var page = document.PageSize;

            if (First == 0)
                First = writer.CurrentPageNumber;

            string text;
            if (!string.IsNullOrWhiteSpace(Data.CompanyName) && !string.IsNullOrWhiteSpace(Data.SurveyorsName))
                text = string.Format(Lang.ADR_RNT_SURVEYOR_AND_COMPANY, Data.Name, Data.SurveyorsName, Data.CompanyName);
            else if (!string.IsNullOrWhiteSpace(Data.SurveyorsName))
                text = string.Format(Lang.ADR_RNT_SURVEYOR_ONLY, Data.Name, Data.SurveyorsName);
            else
                text = string.Format(Lang.ADR_RNT_SIMPLE, Data.Name);

            // The header sits in the 72-point top margin, right of a rule drawn at x = 52 that
            // runs down 18 points per header line.
            var header = new ColumnText(content);
            header.SetSimpleColumn(page.GetLeft(72), page.GetTop(86), page.GetRight(36), page.GetTop(32));
            var paragraph = ParagraphBuilder.GetText(text, Fonts.HeaderFont);
            paragraph.Leading = 18;
            header.AddElement(paragraph);
            header.Go();

            content.SetLineWidth(1f);
            content.MoveTo(52, page.GetTop(36));
            content.LineTo(52, page.GetTop(36 + paragraph.Leading * header.LinesWritten));
            content.SetColorStroke(Colors.LightBlue);
            content.Stroke();

            var footer = new ColumnText(content);
            footer.SetSimpleColumn(page.GetLeft(0), page.GetBottom(0), page.GetRight(0), page.GetBottom(36));
            paragraph = ParagraphBuilder.GetText((Initial + writer.CurrentPageNumber - First).ToString(), Fonts.FooterFont);
            paragraph.Alignment = Element.ALIGN_CENTER;
            footer.AddElement(paragraph);
            footer.Go();
        }
    }
}
