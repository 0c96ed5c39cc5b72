/*
 * Draws a right-aligned footer at the end of every page, showing the current page number and the
 * total page count passed to the constructor.
 */
namespace LorlaTo.Survey.Export.PDF.Quick.Layout {
  using Core.Exceptions;
  using Properties;
  using iTextSharp.text;
  using iTextSharp.text.pdf;

  public class PageEvents : PdfPageEventHelper {
    readonly int m_PageCount;

    public PageEvents(int count) {
      if (count < 0) {
        throw new ParameterException(nameof(count), count);
      }
      m_PageCount = count;
    }

    public override void OnEndPage(PdfWriter writer, Document document) {
      base.OnEndPage(writer, document);
      var content = writer.DirectContent;
      var page = document.PageSize;
      ColumnText ct = new ColumnText(content);
      // The column spans the bottom 36 points of the page, inset 18 points at each side. This is
      // the band that DataLayer keeps free as its bottom margin.
      ct.SetSimpleColumn(page.GetLeft(18), page.GetBottom(0), page.GetRight(18), page.GetBottom(36));
      var p = ParagraphBuilder.GetText(string.Format(Doc.QR_PAGE, writer.CurrentPageNumber.ToString(), m_PageCount), Fonts.FooterFont);
      p.Alignment = Element.ALIGN_RIGHT;
      ct.AddElement(p);
      ct.Go();
    }
  }
}
