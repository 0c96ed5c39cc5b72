/*
 * Creates left-aligned paragraphs and appends differently styled text to them. Null text, fonts or
 * paragraphs are rejected, but an empty string is accepted.
 */
namespace LorlaTo.Survey.Export.PDF.Quick.Layout {
  using Core.Exceptions;
  using iTextSharp.text;

  public class ParagraphBuilder {
    public static Paragraph GetText(string text, Font font) {
      if (text == null) {
        throw new ParameterException(nameof(text), text);
      }
      if (font == null) {
        throw new ParameterException(nameof(font), font);
      }

      return new Paragraph(text, font) { Alignment = Element.ALIGN_LEFT };
    }

    public static void ExtendParagraph(Paragraph paragraph, string text, Font font) {
      if (paragraph == null) {
        throw new ParameterException(nameof(paragraph), paragraph);
      }
      if (text == null) {
        throw new ParameterException(nameof(text), text);
      }
      if (font == null) {
        throw new ParameterException(nameof(font), font);
      }

      // Adding the text as a chunk makes it continue on the same line as the existing content
      // instead of starting a new paragraph.
      Chunk chunk = new Chunk(text, font);
      paragraph.Add(chunk);
    }
  }
}
