#region The Code

using System;
using iTextSharp.text;
using PDF.Advanced.Layout;

namespace LorlaTo.Survey.Export.PDF.Advanced.Layout
{
	/// <summary>
	/// Static class that represendts a builder for text blocks.
	/// </summary>
	public static class ParagraphBuilder
	{
		/// <summary>
		/// Gets an empty <see cref="Paragraph"/> element.
		/// </summary>
		/// <returns></returns>
		public static Paragraph GetEmpty()
		{
			// This holds a single space so the paragraph still takes up a line of height and can
			// serve as a vertical spacer.
			return new Paragraph(" ");
		}

		/// <summary>
		/// Gets a <see cref="Paragraph"/> from a captioon.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <param name="style">CaptionStyle.</param>
		/// <returns>New <see cref="Paragraph"/>.</returns>
		public static Paragraph GetCaption(string text, CaptionStyle style)
		{
			if (text == null) throw new Core.Exceptions.ParameterException(nameof(text), text);
			// Values outside the enum, such as a cast integer, are rejected here. That leaves the
			// default branch reachable only if a new member is added without a case, and such a
			// member falls back to blue.
			if (!Enum.IsDefined(typeof(CaptionStyle), style)) throw new Core.Exceptions.ParameterException(nameof(style), style);

			Font font;
			switch (style)
			{
				case CaptionStyle.Blue:
					font = Fonts.CaptionBlueFont;
					break;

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

			// The 18 points of spacing above and below set captions apart from the text around
			// them.
			return new Paragraph(text, font)
			{
				Alignment = Element.ALIGN_LEFT,
				SpacingBefore = 18,
				SpacingAfter = 18,
			};
		}

		/// <summary>
		/// Gets a <see cref="Paragraph"/> from a common text.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <param name="font">Font.</param>
		/// <returns>New <see cref="Paragraph"/>.</returns>
		public static Paragraph GetText(string text, Font font)
		{
			if (text == null) throw new Core.Exceptions.ParameterException(nameof(text), text);
			if (font == null) throw new Core.Exceptions.ParameterException(nameof(font), font);

			// Built from one chunk even for empty text, since callers set actions on Chunks[0].
			return new Paragraph(new Chunk(text, font))
			{
				Alignment = Element.ALIGN_LEFT,
			};
		}

		/// <summary>
		/// Gets a <see cref="Paragraph"/> from text properties.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <param name="value">Property value.</param>
		/// <returns>New <see cref="Paragraph"/>.</returns>
		public static Paragraph GetProrertyDefinition(string name, string value)
		{
			if (name == null) throw new Core.Exceptions.ParameterException(nameof(name), name);
			if (value == null) throw new Core.Exceptions.ParameterException(nameof(value), value);

			// The name and value go in as separate chunks in one paragraph so that each keeps its
			// own font while wrapping as one line of text.
			var paragraph = new Paragraph()
			{
				Alignment = Element.ALIGN_LEFT,
			};

			// The colon and space are added here, so callers pass the bare property name.
			var nameChunk = new Chunk(name + ": ", Fonts.PropertyNameFont);
			paragraph.Add(nameChunk);

			var valueChunk = new Chunk(value, Fonts.PropertyValueFont);
			paragraph.Add(valueChunk);

			return paragraph;
		}

		/// <summary>
		/// Gets a <see cref="Paragraph"/> from hyperlink.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <param name="reference">Link</param>
		/// <param name="font">Font.</param>
		/// <returns>New <see cref="Paragraph"/>.</returns>
		public static Paragraph GetAnchor(string text, string reference, Font font)
		{
			if (text == null) throw new Core.Exceptions.ParameterException(nameof(text), text);
			if (reference == null) throw new Core.Exceptions.ParameterException(nameof(reference), reference);
			if (font == null) throw new Core.Exceptions.ParameterException(nameof(font), font);

			var paragraph = new Paragraph()
			{
				Alignment = Element.ALIGN_LEFT,
			};

			var anchor = new Anchor(text, font);
			// The reference is passed to the anchor unchanged and is not validated. Only null is
			// rejected.
			anchor.Reference = reference;
			paragraph.Add(anchor);

			return paragraph;
		}

		/// <summary>
		/// Adds text to a wrapping <see cref="Paragraph"/>
		/// </summary>
		/// <param name="paragraph">A paragraph to modify.</param>
		/// <param name="text">A text to add.</param>
		/// <param name="font">A font of the text.</param>
		public static void ExtendParagraph(Paragraph paragraph, string text, Font font)
		{
			if (paragraph == null) throw new Core.Exceptions.ParameterException(nameof(paragraph), paragraph);
			if (text == null) throw new Core.Exceptions.ParameterException(nameof(text), text);
			if (font == null) throw new Core.Exceptions.ParameterException(nameof(font), font);

			// The text is appended as a chunk, so it continues the paragraph's current line rather
			// than starting a new one.
			var chunk = new Chunk(text, font);
			paragraph.Add(chunk);
		}
	}
}

#endregion
