using iTextSharp.text;
using System;

namespace PDF.Quick.Layout
{
    /// <summary>
    /// Класс, управляющий построением абзаца.
    /// </summary>
    internal class ParagraphBuilder
    {
        /// <summary>
        /// Метод, возвращающий абзац с заданными свойствами.
        /// </summary>
        /// <param name="text">Используемый текст.</param>
        /// <param name="font">Используемый шрифт.</param>
        public static Paragraph GetText(string text, Font font)
        {
            // Null text and null font are rejected here with a named argument, so the failure
            // points to the caller.
            if (text == null)
            {
                throw new ArgumentNullException(nameof(text), Errors.ARGUMENT_IS_NULL);
            }

            if (font == null)
            {
                throw new ArgumentNullException(nameof(font), Errors.ARGUMENT_IS_NULL);
            }

            Paragraph result = new Paragraph(text, font);
            // Left alignment is the default; callers change it after the call when they need
            // another.
            result.Alignment = Element.ALIGN_LEFT;
            return result;
        }

        /// <summary>
        /// Метод, добавляющий к существующему абзацу текст с новыми свойствами.
        /// </summary>
        /// <param name="paragraph">Изменяемый абзац.</param>
        /// <param name="text">Используемый текст.</param>
        /// <param name="font">Используемый шрифт.</param>
        public static void ExtendParagraph(Paragraph paragraph, string text, Font font)
        {
            if (paragraph == null)
            {
                throw new ArgumentNullException(nameof(paragraph), Errors.ARGUMENT_IS_NULL);
            }

            if (text == null)
            {
                throw new ArgumentNullException(nameof(text), Errors.ARGUMENT_IS_NULL);
            }

            if (font == null)
            {
                throw new ArgumentNullException(nameof(font), Errors.ARGUMENT_IS_NULL);
            }

            // Added as a chunk, so the text continues on the same line as the paragraph with its
            // own font.
            Chunk chunk = new Chunk(text, font);
            paragraph.Add(chunk);
        }
    }
}
