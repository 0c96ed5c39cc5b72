using System;

using iTextSharp.text;
using iTextSharp.text.pdf;

namespace PDF.Quick.Layout
{
    /// <summary>
    /// Класс, производящий работу при вставке страницы в документ.
    /// </summary>
    internal class PageEvents : PdfPageEventHelper
    {
        /// <summary>
        /// Количество страниц в документе.
        /// </summary>
        private int Pages;

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        /// <param name="pages">Количество страниц в документе.</param>
        public PageEvents(int pages)
        {
            // Zero is allowed because the measuring pass does not yet know the page total.
            if (pages < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(pages), Errors.ARGUMENT_IS_OUT_OF_RANGE);
            }

            Pages = pages;
        }

        /// <summary>
        /// Метод, вызывающийся после формирования каждой страницы.
        /// </summary>
        /// <param name="writer">Средство записи документа.</param>
        /// <param name="document">Ссылка на генерируемый документ.</param>
        public override void OnEndPage(PdfWriter writer, Document document)
        {
            base.OnEndPage(writer, document);
            PdfContentByte content = writer.DirectContent;
            Rectangle page = document.PageSize;

            ColumnText columnText = new ColumnText(content);
            // The footer is drawn in the bottom 36-point band, which matches the document's bottom
            // margin.
            columnText.SetSimpleColumn(page.GetLeft(18f), page.GetBottom(0), page.GetRight(18f), page.GetBottom(36f));
            // The current page number comes from the writer; the total is the number passed to the
            // constructor.
            Paragraph paragraph = ParagraphBuilder.GetText(string.Format(Lang.QR_PAGE, writer.CurrentPageNumber.ToString(), Pages), Fonts.FooterFont);
            paragraph.Alignment = Element.ALIGN_RIGHT;
            columnText.AddElement(paragraph);
            columnText.Go();
        }
    }
}
