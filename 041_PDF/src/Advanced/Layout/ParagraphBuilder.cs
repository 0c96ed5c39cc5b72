using System;
using iTextSharp.text;

namespace PDF.Advanced.Layout
{
    /// <summary>
    /// Builds the text blocks of the advanced report.
    /// </summary>
    internal static class ParagraphBuilder
    {
        /// <summary>
        /// A single space, so the paragraph still takes a line and serves as a spacer.
        /// </summary>
        public static Paragraph GetEmpty()
        {
            return new Paragraph(" ");
        }

        public static Paragraph GetCaption(string text, CaptionStyle style)
        {
            Font font;
            switch (style)
            {
                case CaptionStyle.Black:
                    font = Fonts.CaptionBlackFont;
                    break;
                case CaptionStyle.Brown:
                    font = Fonts.CaptionBrownFont;
                    break;
                default:
                    font = Fonts.CaptionBlueFont;
                    break;
            }

            var result = GetText(text, font);
            result.SpacingBefore = 18;
            result.SpacingAfter = 18;
            return result;
        }

        public static Paragraph GetText(string text, Font font)
        {
            if (text == null)
                throw new ArgumentNullException(nameof(text), Errors.ARGUMENT_IS_NULL);
            if (font == null)
                throw new ArgumentNullException(nameof(font), Errors.ARGUMENT_IS_NULL);

            // Built from one chunk even for empty text, since callers set actions on Chunks[0].
            var result = new Paragraph(new Chunk(text, font));
            result.Alignment = Element.ALIGN_LEFT;
            return result;
        }

        /// <summary>
        /// "Name: value" in one paragraph, the name and the value each in its own font.
        /// </summary>
        public static Paragraph GetProrertyDefinition(string name, string value)
        {
            var result = GetText(name + ": ", Fonts.PropertyNameFont);
            ExtendParagraph(result, value, Fonts.PropertyValueFont);
            return result;
        }

        public static Paragraph GetAnchor(string text, string reference, Font font)
        {
            if (reference == null)
                throw new ArgumentNullException(nameof(reference), Errors.ARGUMENT_IS_NULL);

            var result = GetText(string.Empty, font);
            var anchor = new Anchor(text, font);
            anchor.Reference = reference;
            result.Add(anchor);
            return result;
        }

        /// <summary>
        /// Appends text as a chunk, so it continues the paragraph's line in its own font.
        /// </summary>
        public static void ExtendParagraph(Paragraph paragraph, string text, Font font)
        {
            if (paragraph == null)
                throw new ArgumentNullException(nameof(paragraph), Errors.ARGUMENT_IS_NULL);
            if (text == null)
                throw new ArgumentNullException(nameof(text), Errors.ARGUMENT_IS_NULL);
            if (font == null)
                throw new ArgumentNullException(nameof(font), Errors.ARGUMENT_IS_NULL);

            paragraph.Add(new Chunk(text, font));
        }
    }
}
