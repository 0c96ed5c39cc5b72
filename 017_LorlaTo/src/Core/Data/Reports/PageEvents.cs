/*
 * Draws the header and footer of each PDF report page as iTextSharp starts the page. The header is
 * a breadcrumb of title elements with accent-colored arrow separators and an accent bar; the
 * footer is a link line, a running page number and a second accent bar. Callers treat the title
 * elements as a stack, pushing one when a section begins and popping it when it ends, so each page
 * shows the path current when it starts. Page numbers count from the value given to the
 * constructor or SetPageNumber, not from the writer's own numbering.
 */
using System.Collections.Generic;

using BaseFramework.Core.Exceptions;

using iTextSharp.text;
using iTextSharp.text.pdf;

namespace LorlaTo.Core.Data.Reports {

    internal class PageEvents : PdfPageEventHelper {

        /// <summary>
        /// Stack of breadcrumb entries. The last one is the current section and is drawn in black.
        /// </summary>
        private readonly List<TitleElement> m_TitleElements;
        private readonly BaseColor m_AccentColor;
        /// <summary>
        /// Together with m_PageNumberOffset this maps the writer's page number to the printed one:
        /// printed = m_InitialPageNumber + m_PageNumberOffset + writer page. An offset of 0 means
        /// it has not yet been fixed for the current numbering.
        /// </summary>
        private int m_InitialPageNumber;
        private int m_PageNumberOffset;
        /// <summary>
        /// When false, nothing is drawn, but OnStartPage still fixes the page offset. Hidden pages
        /// still advance the writer's count, so the printed numbers go on from them.
        /// </summary>
        private bool m_IsVisible;
        private bool m_IsAppReferenceVisible;

        public bool IsVisible {
            get {
                return m_IsVisible;
            }
            set {
                m_IsVisible = value;
            }
        }

        public bool IsAppReferenceVisible {
            get {
                return m_IsAppReferenceVisible;
            }
            set {
                m_IsAppReferenceVisible = value;
            }
        }

        public PageEvents(BaseColor accent, int initial = 1) {
            if (accent == null) {
                throw new ParameterException("accent", accent);
            }
            m_TitleElements = new List<TitleElement>();
            m_AccentColor = accent;
            m_InitialPageNumber = initial;
            m_PageNumberOffset = 0;
            m_IsVisible = true;
            m_IsAppReferenceVisible = true;
        }

        /// <summary>
        /// page, when given, is a local destination name and makes the breadcrumb entry a link to
        /// it, such as the reference passed to ParagraphBuilder.GetCaption.
        /// </summary>
        public void PushTitleElement(string text, string page = null) {
            if (text == null) {
                throw new ParameterException("text", text);
            }
            var element = new TitleElement(text, page);
            m_TitleElements.Add(element);
        }

        /// <summary>
        /// Popping an empty stack is ignored.
        /// </summary>
        public void PopTitleElement() {
            if (0 < m_TitleElements.Count) {
                m_TitleElements.RemoveAt(m_TitleElements.Count - 1);
            }
        }

        /// <summary>
        /// Resetting the offset to 0 makes the next OnStartPage anchor it again, so that page is
        /// printed as number.
        /// </summary>
        public void SetPageNumber(int number) {
            m_InitialPageNumber = number;
            m_PageNumberOffset = 0;
        }

        public override void OnStartPage(PdfWriter writer, Document document) {
            base.OnStartPage(writer, document);
            // Example: SetPageNumber(5) before the writer's page 3 starts gives an offset of -3,
            // so that page prints 5 + -3 + 3 = 5 and the next page prints 6. CurrentPageNumber is
            // at least 1, so the offset does not return to 0 on its own.
            if (m_PageNumberOffset == 0) {
                m_PageNumberOffset -= writer.CurrentPageNumber;
            }
            if (m_IsVisible) {
                var cb = writer.DirectContent;
                var r = document.PageSize;
                var ct = new ColumnText(cb);

                // The breadcrumb is one line between 38 and 57 points below the top edge, with
                // 57-point side margins.
                ct.SetSimpleColumn(r.GetLeft(57), r.GetTop(38), r.GetRight(57), r.GetTop(57));
                // Shallow copy: the list is new but the TitleElement objects are shared. Text
                // changes made below therefore reach the stack and are undone later in this
                // method.
                var elements = new List<TitleElement>(m_TitleElements);
                var font = Fonts.SemiBold10DarkGrayFont;
                // Each earlier entry gets the same width: what is left of the page after margins,
                // gaps and the full last entry, split evenly and clamped to 50..175 points. On a
                // 595-point-wide page with three entries and a 100-point last entry, that is (595
                // - 114 - 38 - 100) / 2 = 171.5.
                if (2 <= elements.Count) {
                    float left = 57;
                    float gap = 19;
                    float min = 50;
                    float max = 175;
                    float last = font.BaseFont.GetWidthPoint(elements[elements.Count - 1].Text, font.Size);
                    float available = (r.Width - 2 * left - (elements.Count - 1) * gap - last) / (elements.Count - 1);
                    float width = System.Math.Max(min, System.Math.Min(available, max));
                    for (int i = 0; i < elements.Count - 1; i++) {
                        string text = elements[i].Text;
                        // Characters are removed from the end until the shortened text plus "..."
                        // fits the width.
                        if (width < font.BaseFont.GetWidthPoint(text, font.Size)) {
                            string temp;
                            do {
                                text = text.Remove(text.Length - 1);
                                temp = text + "...";
                            } while (width < font.BaseFont.GetWidthPoint(temp, font.Size));
                            elements[i].Text = temp;
                        }
                    }
                }
                // The last entry gets whatever width is left after the margins, the already
                // shortened earlier entries and their gaps, and is cut the same way.
                if (1 <= elements.Count) {
                    float left = 57;
                    float gap = 19;
                    float @width = 2 * left;
                    for (int i = 0; i < elements.Count - 1; i++) {
                        @width += font.BaseFont.GetWidthPoint(elements[i].Text, font.Size) + gap;
                    }
                    float available = r.Width - @width;
                    string text = elements[elements.Count - 1].Text;
                    if (available < font.BaseFont.GetWidthPoint(text, font.Size)) {
                        string temp;
                        do {
                            text = text.Remove(text.Length - 1);
                            temp = text + "...";
                        } while (available < font.BaseFont.GetWidthPoint(temp, font.Size));
                        elements[elements.Count - 1].Text = temp;
                    }
                }
                var paragraph = new Paragraph();
                // A 19 by 6 point template holding a stroked chevron from (8,0) through (11,3) to
                // (8,6). It is reused as the separator image between entries.
                var arrow = writer.DirectContent.CreateTemplate(19, 6);
                arrow.SetColorStroke(m_AccentColor);
                arrow.SetColorFill(Colors.Transparent);
                arrow.MoveTo(8, 0);
                arrow.LineTo(11, 3);
                arrow.LineTo(8, 6);
                arrow.SetLineWidth(1);
                arrow.Stroke();
                writer.ReleaseTemplate(arrow);
                var delim = new Chunk(Image.GetInstance(arrow), 0, 0, true);
                for (int i = 0; i < elements.Count; i++) {
                    // The current (last) entry is drawn in black and the ones before it in dark
                    // gray.
                    var chunk = new Chunk(elements[i].Text, (i == elements.Count - 1) ? Fonts.SemiBold10BlackFont : Fonts.SemiBold10DarkGrayFont);
                    if (elements[i].Page != null) {
                        chunk.SetLocalGoto(elements[i].Page);
                    }
                    paragraph.Add(chunk);
                    if (i != elements.Count - 1) {
                        paragraph.Add(delim);
                    }
                    // Restores the full text on the shared element, so the truncation done for
                    // this page does not carry over to the next one.
                    elements[i].Text = elements[i].OriginalText;
                }
                ct.AddElement(paragraph);
                ct.Go();

                // A 16-point-thick accent bar from the left page edge to 49 points in, centered 50
                // points below the top.
                cb.SetLineWidth(16);
                cb.MoveTo(0, r.GetTop(50));
                cb.LineTo(49, r.GetTop(50));
                cb.SetColorStroke(m_AccentColor);
                cb.Stroke();

                ct = new ColumnText(cb);
                ct.SetSimpleColumn(r.GetLeft(57), r.GetBottom(0), r.GetRight(31), r.GetBottom(63));

                // The printed number, per the formula on the page-number fields.
                var right = ParagraphBuilder.GetText((m_InitialPageNumber + m_PageNumberOffset + writer.CurrentPageNumber).ToString(), Fonts.Bold10DarkGrayFont);
                right.Alignment = Element.ALIGN_RIGHT;

                // An accent bar along the last 23 points of the right edge, 49 points above the
                // bottom.
                cb.SetLineWidth(16);
                cb.MoveTo(r.GetRight(0), r.GetBottom(49));
                cb.LineTo(r.GetRight(23), r.GetBottom(49));
                cb.SetColorStroke(m_AccentColor);
                cb.Stroke();

                // With the app reference hidden, a blank paragraph still fills the left part of
                // the footer row, since Pair rejects null.
                var left2 = m_IsAppReferenceVisible ? ParagraphBuilder.GetText(LorlaTo.Resources.Strings.Doc.Pdf_HomePageHyperlink, Fonts.Bold10BlackFont) : ParagraphBuilder.GetEmpty();
                left2.Alignment = Element.ALIGN_LEFT;
                ct.AddElement(TableBuilder.GetDualColumnTable(1f, 1f, Colors.Transparent, 16f, new Pair[] { new Pair(left2, right) }));
                ct.Go();
            }
        }

        /// <summary>
        /// Keeps the unshortened text apart from the drawn text, so OnStartPage can truncate an
        /// entry and then restore it.
        /// </summary>
        private sealed class TitleElement {

            private readonly string m_OriginalText;

            private string m_Text;
            private string m_Page;

            public string OriginalText {
                get {
                    return m_OriginalText;
                }
            }

            public string Text {
                get {
                    return m_Text;
                }
                set {
                    if (value == null) {
                        throw new PropertyAssignmentException(value, "Text");
                    }
                    m_Text = value;
                }
            }

            public string Page {
                get {
                    return m_Page;
                }
                set {
                    m_Page = value;
                }
            }

            public TitleElement(string text, string page) {
                if (text == null) {
                    throw new ParameterException("text", text);
                }
                m_OriginalText = text;
                m_Text = text;
                m_Page = page;
            }
        }
    }
}
