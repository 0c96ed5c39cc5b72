/*
 * Static helpers that build left-aligned iTextSharp paragraphs for report text using the shared
 * Fonts. The caption builders pair a gray label with a heavier black value and register a local
 * destination that PageEvents breadcrumb entries can link to. The other helpers wrap plain text, a
 * sequence of differently styled pieces, or an icon followed by a tabbed name, or they append one
 * more styled chunk to an existing paragraph.
 */
using BaseFramework.Core.Exceptions;

using iTextSharp.text;

namespace LorlaTo.Core.Data.Reports {

    internal static class ParagraphBuilder {

        /// <summary>
        /// Holds a single space rather than nothing. PageEvents uses it as the blank footer cell.
        /// </summary>
        public static Paragraph GetEmpty() {
            return new Paragraph(" ");
        }

        /// <summary>
        /// Produces "name value" at 20 points, with the name in SemiBold dark gray and the value in
        /// ExtraBold black. The name chunk carries reference as a named destination, the target of
        /// PageEvents title links.
        /// </summary>
        public static Paragraph GetBigCaption(string name, string value, string reference) {
            if (name == null) {
                throw new ParameterException("name", name);
            }
            if (value == null) {
                throw new ParameterException("value", value);
            }
            var paragraph = new Paragraph() {
                Alignment = Element.ALIGN_LEFT,
                SpacingAfter = 30
            };
            var chunk = new Chunk(name, Fonts.SemiBold20DarkGrayFont);
            chunk.SetLocalDestination(reference);
            paragraph.Add(chunk);
            chunk = new Chunk(" ", Fonts.SemiBold20DarkGrayFont);
            paragraph.Add(chunk);
            chunk = new Chunk(value, Fonts.ExtraBold20BlackFont);
            paragraph.Add(chunk);
            return paragraph;
        }

        /// <summary>
        /// Same layout as GetBigCaption, at 16 points.
        /// </summary>
        public static Paragraph GetCaption(string name, string value, string reference) {
            if (name == null) {
                throw new ParameterException("name", name);
            }
            if (value == null) {
                throw new ParameterException("value", value);
            }
            var paragraph = new Paragraph() {
                Alignment = Element.ALIGN_LEFT,
                SpacingAfter = 30
            };
            var chunk = new Chunk(name, Fonts.SemiBold16DarkGrayFont);
            chunk.SetLocalDestination(reference);
            paragraph.Add(chunk);
            chunk = new Chunk(" ", Fonts.SemiBold16DarkGrayFont);
            paragraph.Add(chunk);
            chunk = new Chunk(value, Fonts.ExtraBold16BlackFont);
            paragraph.Add(chunk);
            return paragraph;
        }

        /// <summary>
        /// Joins the tuples with single-space chunks in the default font, so ("Total", bold),
        /// ("12", regular) becomes "Total 12". An empty array gives an empty paragraph.
        /// </summary>
        public static Paragraph GetSequence(params (string, Font)[] elements) {
            if (elements == null) {
                throw new ParameterException("elements", elements);
            }
            var paragraph = new Paragraph();
            paragraph.Alignment = Element.ALIGN_LEFT;
            for (int i = 0; i < elements.Length; i++) {
                var (text, font) = elements[i];
                if (i != 0) {
                    var space = new Chunk(" ");
                    paragraph.Add(space);
                }
                var chunk = new Chunk(text, font);
                paragraph.Add(chunk);
            }
            return paragraph;
        }

        public static Paragraph GetText(string text, Font font) {
            if (text == null) {
                throw new ParameterException("text", text);
            }
            if (font == null) {
                throw new ParameterException("font", font);
            }
            return new Paragraph(text, font) { Alignment = Element.ALIGN_LEFT };
        }

        /// <summary>
        /// Sets Alignment on the Image passed in, which for the shared Icons instances changes them
        /// for every later user. The true argument lets the line leading grow to the icon's height,
        /// and offsetY shifts the icon vertically. The tab stop at tabspace lines up names across
        /// rows whose icons are narrower than it. The alignment that takes effect is the one
        /// assigned at the end, not the initializer.
        /// </summary>
        public static Paragraph GetIconAndName(Image icon, string name, float offsetY, float tabspace, Font font) {
            if (name == null) {
                throw new ParameterException("name", name);
            }
            if (icon == null) {
                throw new ParameterException("icon", icon);
            }
            var paragraph = new Paragraph() { Alignment = Element.ALIGN_LEFT };
            icon.Alignment = Element.ALIGN_MIDDLE;
            var chunk = new Chunk(icon, 0, offsetY, true);
            paragraph.Add(chunk);
            paragraph.TabSettings = new TabSettings(tabspace);
            paragraph.Add(Chunk.TABBING);
            chunk = new Chunk(name, font);
            paragraph.Add(chunk);
            chunk = new Chunk(" ", font);
            paragraph.Add(chunk);
            paragraph.Alignment = Element.ALIGN_MIDDLE;
            return paragraph;
        }

        /// <summary>
        /// Adds one chunk with its own font to an existing paragraph with no separator, so callers
        /// supply any spacing in text.
        /// </summary>
        public static void ExtendParagraph(Paragraph paragraph, string text, Font font) {
            if (paragraph == null) {
                throw new ParameterException("paragraph", paragraph);
            }
            if (text == null) {
                throw new ParameterException("text", text);
            }
            if (font == null) {
                throw new ParameterException("font", font);
            }
            var chunk = new Chunk(text, font);
            paragraph.Add(chunk);
        }

    }

}
