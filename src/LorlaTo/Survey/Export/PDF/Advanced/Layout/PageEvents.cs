/*
 * Draws a running header and a centered page number on every page of a PDF report as an iText page
 * event handler. The header text comes from the report's name, surveyor and company. Page numbers
 * count from the first page this handler sees, not from the writer's own numbering.
 */
#region The Code

using iTextSharp.text;
using iTextSharp.text.pdf;
using PDF.Advanced;
using PDF.Advanced.Layout;

namespace LorlaTo.Survey.Export.PDF.Advanced.Layout
{
	/// <summary>
	/// Texted class represents a simple handler for page events in PDF report.
	/// </summary>
	public class PageEvents : PdfPageEventHelper
	{
		private readonly Report m_Data;
		private readonly int m_InitialPageNumber;
		/// <summary>
		/// Zero until the first page ends, then holds minus that page's writer number, so the first
		/// handled page prints m_InitialPageNumber.
		/// </summary>
		private int m_PageNumberOffset;

		/// <summary>
		/// The PageEvents instance constructor.
		/// </summary>
		public PageEvents(Report data, int initial = 1)
		{
			if (data == null) throw new Core.Exceptions.ParameterException(nameof(data), data);

			m_Data = data;
			m_InitialPageNumber = initial;
			m_PageNumberOffset = 0;
		}

		/// <summary>
		/// Page event handler that is called when each page has been drawn; draws the header and the page number.
		/// </summary>
		/// <param name="writer">A PdfWriter.</param>
		/// <param name="document">A Document.</param>
		public override void OnEndPage(PdfWriter writer, Document document)
		{
			base.OnEndPage(writer, document);

			var cb = writer.DirectContent;
			var pageRect = document.PageSize;

			// Example: if the handler first runs on writer page 3 with an initial value of 1, the
			// offset becomes -3, so page 3 prints 1 and page 4 prints 2.
			if (m_PageNumberOffset == 0) m_PageNumberOffset -= writer.CurrentPageNumber;

			var header = new ColumnText(cb);
			header.SetSimpleColumn(pageRect.GetLeft(72), pageRect.GetTop(86), pageRect.GetRight(36), pageRect.GetTop(32));

			var paragraph = default(Paragraph);
			// A company name is only shown when a surveyor name is also present; otherwise one of
			// the simpler formats is used.
			if (!string.IsNullOrWhiteSpace(m_Data.CompanyName) && !string.IsNullOrWhiteSpace(m_Data.SurveyorsName))
			{
				paragraph = ParagraphBuilder.GetText(string.Format(
					Properties.Doc.ADR_RNT_SURVEYOR_AND_COMPANY, m_Data.Name, m_Data.SurveyorsName, m_Data.CompanyName), Fonts.HeaderFont);
			}
			else if (!string.IsNullOrWhiteSpace(m_Data.SurveyorsName))
			{
				paragraph = ParagraphBuilder.GetText(string.Format(
					Properties.Doc.ADR_RNT_SURVEYOR_ONLY, m_Data.Name, m_Data.SurveyorsName), Fonts.HeaderFont);
			}
			else
			{
				paragraph = ParagraphBuilder.GetText(string.Format(
					Properties.Doc.ADR_RNT_SIMPLE, m_Data.Name), Fonts.HeaderFont);
			}
			// Leading is set before Go so that the rule below can derive the header height from
			// LinesWritten.
			paragraph.Leading = 18;
			header.AddElement(paragraph);
			header.Go();

			cb.SetLineWidth(1f);
			cb.MoveTo(52, pageRect.GetTop(36));
			// The rule grows with the header: two lines of 18 points end it 72 points below the
			// top.
			cb.LineTo(52, pageRect.GetTop(36 + paragraph.Leading * header.LinesWritten));
			cb.SetColorStroke(Colors.LightBlue);
			cb.Stroke();

			var footer = new ColumnText(cb);
			footer.SetSimpleColumn(pageRect.GetLeft(0), pageRect.GetBottom(0), pageRect.GetRight(0), pageRect.GetBottom(36));
			paragraph = ParagraphBuilder.GetText((m_InitialPageNumber + m_PageNumberOffset + writer.CurrentPageNumber).ToString(), Fonts.FooterFont);
			paragraph.Alignment = Element.ALIGN_CENTER;
			footer.AddElement(paragraph);
			footer.Go();
		}
	}
}

#endregion
