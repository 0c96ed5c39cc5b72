/*
 * A selectable map element that draws multi-line text inside a rectangle given in source
 * coordinates, which the navigator scales and places on screen. Each bounds, font and text setter
 * raises the invalidated event only when the value really changes. Render clips to the visible
 * area and the element's bounds, then builds the outline of each non-empty line with its alignment
 * offset and draws them all with one brush. Render also stores the lines' highlight geometry,
 * which Contains uses for hit-testing, so Contains reports false until the first Render.
 */
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using System;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace LorlaTo.Controls.Survey
{
	public class MapViewPaintTextElement : MapViewSelectableElement
	{
		#region Private Members

		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static MapViewPaintTextElement()
		{
			s_HoveredBrush = (Brush)Application.Current.TryFindResource("Brush_FF0078D8");
			s_SelectedPen = (Pen)Application.Current.TryFindResource("Pen_FF0078D8_1_Dash_2_2");
			s_TextBrush = (Brush)Application.Current.TryFindResource("Brush_FF000000");
		}

		static readonly Brush s_HoveredBrush;
		static readonly Pen s_SelectedPen;
		static readonly Brush s_TextBrush;

		Rect m_Bounds = new Rect(0, 0, 0, 0);
		FontFamily m_FontFamily = new FontFamily("Segoe UI");
		FontStyle m_FontStyle = FontStyles.Normal;
		FontWeight m_FontWeight = FontWeights.Normal;
		FontStretch m_FontStretch = FontStretches.Normal;
		double m_FontSize = 14;
		TextAlignment m_TextAlignment = TextAlignment.Left;
		Brush m_TextBrush = s_TextBrush;
		string m_Text = string.Empty;
		/// <summary>
		/// Starts with one empty line, matching the empty Text, so Render draws nothing without
		/// needing a special case.
		/// </summary>
		List<String> m_Strings = new List<string>(1) { string.Empty };
		/// <summary>
		/// Holds the last rendered highlight geometry in navigator target coordinates. It is
		/// replaced on every Render.
		/// </summary>
		Geometry m_Geometry = null;
		#endregion
		#region Public Overrides

		public override Rect Bounds
		{
			get
			{
				return m_Bounds;
			}
			set
			{
				if (m_Bounds != value)
				{
					m_Bounds = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		public override bool Contains(Point position)
		{
			// Returns false before the first Render, because no geometry exists yet.
			return m_Geometry?.FillContains(position) ?? false;
		}
		#endregion

		#region Public Methods

		public FontFamily FontFamily
		{
			get
			{
				return m_FontFamily;
			}
			set
			{
				if (value == null)
				{ throw new PropertyAssignmentException(value, nameof(FontFamily)); }
				if (m_FontFamily != value)
				{
					m_FontFamily = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		public FontStyle FontStyle
		{
			get
			{
				return m_FontStyle;
			}
			set
			{
				if (m_FontStyle != value)
				{
					m_FontStyle = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		public FontWeight FontWeight
		{
			get
			{
				return m_FontWeight;
			}
			set
			{
				if (m_FontWeight != value)
				{
					m_FontWeight = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		public FontStretch FontStretch
		{
			get
			{
				return m_FontStretch;
			}
			set
			{
				if (m_FontStretch != value)
				{
					m_FontStretch = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		public double FontSize
		{
			get
			{
				return m_FontSize;
			}
			set
			{
				// Zero, negative, NaN and infinite sizes are rejected before the change check.
				if (value <= 0 || Double.IsNaN(value) || Double.IsInfinity(value))
				{ throw new PropertyAssignmentException(value, nameof(FontSize)); }
				if (m_FontSize != value)
				{
					m_FontSize = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		public TextAlignment TextAlignment
		{
			get
			{
				return m_TextAlignment;
			}
			set
			{
				// Rejects integers cast to TextAlignment that name no member.
				if (!Enum.IsDefined(typeof(TextAlignment), value))
				{ throw new PropertyAssignmentException(value, nameof(TextAlignment)); }
				if (m_TextAlignment != value)
				{
					m_TextAlignment = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		public Brush TextBrush
		{
			get
			{
				return m_TextBrush;
			}
			set
			{
				if (m_TextBrush != value)
				{
					m_TextBrush = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		public string Text
		{
			get
			{
				return m_Text;
			}
			set
			{
				if (value == null)
				{ throw new PropertyAssignmentException(value, nameof(Text)); }
				if (m_Text != value)
				{
					m_Text = value;
					// "\r\n" is listed before "\n" so Windows line endings leave no stray "\r".
					// StringSplitOptions.None keeps blank lines, so "a\n\nb" gives three entries
					// and "b" lands two line-heights down.
					m_Strings = new List<String>(m_Text.Split(new String[] { "\r\n", "\n" }, StringSplitOptions.None));
					RaiseInvalidatedEvent();
				}
			}
		}
		#endregion

		public override void Render(MapViewRenderer renderer, MapViewNavigator navigator, VisualStateFlags state)
		{
			if (renderer == null)
			{ throw new ParameterException("renderer", renderer); }
			if (navigator == null)
			{ throw new ParameterException("navigator", navigator); }

			// The outer clip is the navigator's origin rectangle on screen, intersected with the
			// renderer's canvas.
			Rect outerBounds = navigator.GetTargetCoords(navigator.OriginRectangle);
			Rect canvasBounds = renderer.GetRenderBounds(navigator);
			Geometry clipGeometry = new RectangleGeometry(outerBounds);
			Geometry outerCanvasGeometry = new RectangleGeometry(canvasBounds);
			clipGeometry = Geometry.Combine(clipGeometry, outerCanvasGeometry, GeometryCombineMode.Intersect, null);
			renderer.Context.PushClip(clipGeometry);
			Rect innerBounds = navigator.GetTargetCoords(m_Bounds);
			// The inner clip is the element's screen rectangle, grown by one unit to the right and
			// below.
			clipGeometry = new RectangleGeometry(new Rect(innerBounds.X, innerBounds.Y, innerBounds.Width + 1, innerBounds.Height + 1));
			renderer.Context.PushClip(clipGeometry);

			Brush fontBrush;
			if (state.HasFlag(VisualStateFlags.Hovered))
			{
				fontBrush = s_HoveredBrush;
			}
			else
			{
				fontBrush = m_TextBrush;
			}
			Geometry resultGeometry = Geometry.Empty;
			Geometry highLightResutlGeometry = Geometry.Empty;

			Typeface typeface = new Typeface(m_FontFamily, m_FontStyle, m_FontWeight, m_FontStretch);
			double liftLimit;
			// Line height is the font's line spacing times the em size, rounded up, then scaled.
			// For example, 1.33 × 14 = 18.62 rounds to 19, which becomes 38 at scale 2.
			double easyLineSpacing = Math.Ceiling(m_FontFamily.LineSpacing * m_FontSize) * navigator.Scale;
			for (int i = 0; i < m_Strings.Count; i++)
			{
				// Blank lines draw nothing but still use up their index, so later lines keep their
				// vertical slot.
				if (m_Strings[i] == string.Empty) { continue; }

				FormattedText formattedText = renderer.GetFormattedText(m_Strings[i], typeface, m_FontSize, fontBrush);

				// Sets the horizontal offset of the line. With a box width of 200 and a text width
				// of 60 at scale 2 (120 on screen), Right gives 80 and Center gives 40. A line
				// wider than the box gets a negative offset and is cut off by the clip.
				switch (m_TextAlignment)
				{
					case TextAlignment.Right:
						liftLimit = innerBounds.Width - (formattedText.WidthIncludingTrailingWhitespace * navigator.Scale);
						break;
					case TextAlignment.Center:
						liftLimit = (0.5d) * (innerBounds.Width - (formattedText.WidthIncludingTrailingWhitespace * navigator.Scale));
						break;
					default:
						liftLimit = (0);
						break;
				}

				// Scales geometry built in font units and moves it to this line's origin.
				MatrixTransform textMatrixTransform = new MatrixTransform(navigator.Scale, 0, 0, navigator.Scale, innerBounds.X + liftLimit, innerBounds.Y + (i * easyLineSpacing));

				Point point = new Point(0, 0);
				// Combining with Geometry.Empty bakes the transform into a new geometry.
				Geometry geometry = Geometry.Combine(formattedText.BuildGeometry(point), Geometry.Empty, GeometryCombineMode.Union, textMatrixTransform);
				Geometry highlightedGeometry = Geometry.Combine(formattedText.BuildHighlightGeometry(point), Geometry.Empty, GeometryCombineMode.Union, textMatrixTransform);

				resultGeometry = Geometry.Combine(resultGeometry, geometry, GeometryCombineMode.Union, null);
				resultGeometry.Freeze();
				highLightResutlGeometry = Geometry.Combine(highLightResutlGeometry, highlightedGeometry, GeometryCombineMode.Union, null);
				highLightResutlGeometry.Freeze();
			}
			// Hit-testing uses the highlight boxes rather than the glyph outlines, so the gaps
			// between strokes still count as inside.
			m_Geometry = highLightResutlGeometry;
			renderer.Context.DrawGeometry(fontBrush, null, resultGeometry);
			// Pops the inner clip so the selection frame is limited only by the outer clip.
			renderer.Context.Pop();
			if (state.HasFlag(VisualStateFlags.Selected))
			{
				// Modify guidelines in order to draw a crisp selected frame
				GuidelineSet guidelines = new GuidelineSet();
				// Puts the guidelines at half-pixel offsets so the one-pixel dashed frame snaps
				// crisply.
				guidelines.GuidelinesX.Add((innerBounds.Left) + (0.5d));
				guidelines.GuidelinesX.Add((innerBounds.Right) + (0.5d));
				guidelines.GuidelinesY.Add((innerBounds.Top) + (0.5d));
				guidelines.GuidelinesY.Add((innerBounds.Bottom) + (0.5d));
				renderer.Context.PushGuidelineSet(guidelines);
				renderer.Context.DrawRectangle(null, s_SelectedPen, innerBounds);
				renderer.Context.Pop();
			}
			// Pops the outer clip pushed at the start.
			renderer.Context.Pop();
		}
	}
}
