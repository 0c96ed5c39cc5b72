/*
 * Static drawing helpers that paint size labels and point markers onto a MapViewRenderer's drawing
 * context. A static constructor looks up a red and a white brush from application resources once.
 * The red brush is only handed over when text is formatted; the glyphs are then rebuilt as
 * geometry and filled white. Label placement works in target coordinates from the MapViewNavigator
 * and is checked against the navigator's OriginRectangle mapped into that space. Every draw is
 * wrapped in a pushed GuidelineSet with a matching Pop, so edges snap to device pixels.
 */
using System;
using System.Windows;
using System.Windows.Media;
using JetBrains.Annotations;

namespace LorlaTo.Controls.Planning
{
	public static class ShapeRenderer
	{
		#region Private Static Fields

		private static readonly Brush s_RedBrush;

		private static readonly Brush s_WhiteBrush;

		#endregion
		#region Constructors

		/// <summary>
		/// Runs on first use of the class, so Application.Current must already exist.
		/// TryFindResource returns null rather than throwing when a key is missing.
		/// </summary>
		static ShapeRenderer ()
		{
			s_RedBrush = (Brush) Application.Current.TryFindResource (@"Brush_FFFF0000");
			s_WhiteBrush = (Brush) Application.Current.TryFindResource (@"Brush_FFFFFFFF");
		}

		#endregion
		#region Public Static Methods

		/// <summary>
		/// Draws a size label centred on segment p1-p2 and rotated to its angle. It first tries the
		/// +Y side of the line, then the opposite side. If the rotated background fits inside the
		/// bounds rectangle neither way, a translation shifts it back inside.
		/// </summary>
		public static void DrawBoxSize ([NotNull] MapViewRenderer renderer, [NotNull] MapViewNavigator navigator, Point p1, Point p2, [NotNull] string sizeText, [NotNull] Brush brushBackground, double height = 1.0)
		{
			// Padding added on each side of the text inside its background box; doubled, it is the
			// gap used when the label goes on the other side.
			int indent = 3;
			Rect rect = navigator.OriginRectangle;
			// Maps the origin rectangle's corners into target coordinates so the fit checks
			// compare values in the same space as the label.
			rect = new Rect (navigator.GetTargetCoords (rect.Location), navigator.GetTargetCoords (rect.BottomRight));
			RectangleGeometry rectGeometry = new RectangleGeometry (rect);

			Point middlePoint = new Point ((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
			// Segment direction in degrees. For example, p1=(0,0) and p2=(10,10) give
			// Atan2(10,10)=45.
			double angle = Math.Atan2 (p2.Y - p1.Y, p2.X - p1.X) * 180 / Math.PI;

			Typeface typeface = new Typeface (
				renderer.TypefaceDefault.FontFamily, renderer.TypefaceDefault.Style, FontWeights.Bold, renderer.TypefaceDefault.Stretch);
			FormattedText text = renderer.GetFormattedText (sizeText, typeface, 12, s_RedBrush);

			// Adds 180 for segments running right to left so text stays upright. For example,
			// p1=(10,0) and p2=(0,0) give 180, which becomes 360 and reads left to right.
			if (p1.X > p2.X)
			{
				angle += 180;
			}

			// First try: centres the text on the midpoint and places it half the scaled thickness
			// plus 4 past the line. For example, height 1 at Scale 20 puts it 14 below the
			// midpoint before rotation.
			Point origin = new Point (middlePoint.X - text.Width / 2, middlePoint.Y + height * navigator.Scale / 2 + 4);
			// Background box is the text widened by indent on each side, with corner radius 2. For
			// example, 40-wide text gives a 46-wide box starting 3 left of origin.
			RectangleGeometry geometryBackground = new RectangleGeometry (new Rect (origin.X - indent, origin.Y, text.Width + indent * 2, text.Height), 2, 2);
			RotateTransform rotate = new RotateTransform (angle, middlePoint.X, middlePoint.Y);
			geometryBackground.Transform = rotate;

			// The text geometry later reuses this group, so any corrective translation added below
			// moves the text and the background together.
			TransformGroup transformations = new TransformGroup ();
			transformations.Children.Add (rotate);

			// FillContains is true only when the rotated box lies wholly inside the rectangle.
			if (!rectGeometry.FillContains (geometryBackground))
			{
				// Second try puts the label on the other side. Subtracting half the scaled
				// thickness, 6 and the text height leaves the box's bottom edge 6 short of the
				// line's edge.
				origin = new Point (middlePoint.X - text.Width / 2, middlePoint.Y - height * navigator.Scale / 2 - indent * 2 - text.Height);
				geometryBackground = new RectangleGeometry (new Rect (origin.X - indent, origin.Y, text.Width + indent * 2, text.Height), 2, 2);
				rotate = new RotateTransform (angle, middlePoint.X, middlePoint.Y);
				geometryBackground.Transform = rotate;
				if (!rectGeometry.FillContains (geometryBackground))
				{
					// Neither side fits, so this computes the shift that pulls the box's bounds
					// back inside. For example, box top -5 against rectangle top 0 gives offsetY
					// 5. If the box is taller or wider than the rectangle, the top and left
					// corrections win.
					double offsetY = geometryBackground.Bounds.Top < rectGeometry.Bounds.Top 
						? rectGeometry.Bounds.Top - geometryBackground.Bounds.Top
						: geometryBackground.Bounds.Bottom > rectGeometry.Bounds.Bottom
							? rectGeometry.Bounds.Bottom - geometryBackground.Bounds.Bottom
							: 0;
					TranslateTransform translation = new TranslateTransform (
						geometryBackground.Bounds.Left < rectGeometry.Bounds.Left
							? rectGeometry.Bounds.Left - geometryBackground.Bounds.Left
							: geometryBackground.Bounds.Right > rectGeometry.Bounds.Right
								? rectGeometry.Bounds.Right - geometryBackground.Bounds.Right
								: 0, offsetY);
					// The group applies its children in order, so the shift happens after the
					// rotation.
					transformations.Children.Add (translation);
					geometryBackground.Transform = transformations;
				}
			}

			// Guidelines on the box's top-left make WPF snap it to whole pixels instead of
			// blurring the edges.
			GuidelineSet guidelines = new GuidelineSet ();
			guidelines.GuidelinesX.Add (geometryBackground.Bounds.Left);
			guidelines.GuidelinesY.Add (geometryBackground.Bounds.Top);
			renderer.Context.PushGuidelineSet (guidelines);
			renderer.Context.DrawGeometry (brushBackground, null, geometryBackground);
			renderer.Context.Pop ();

			// Glyphs become geometry at the chosen origin so the same rotation and shift as the
			// background apply before the text is filled white.
			Geometry geometryText = text.BuildGeometry (origin);
			geometryText.Transform = transformations;
			guidelines = new GuidelineSet ();
			guidelines.GuidelinesX.Add (geometryText.Bounds.Left);
			guidelines.GuidelinesY.Add (geometryText.Bounds.Top);
			renderer.Context.PushGuidelineSet (guidelines);
			renderer.Context.DrawGeometry (s_WhiteBrush, null, geometryText);
			renderer.Context.Pop ();
		}

		/// <summary>
		/// Draws a "WxH" label for a group of elements, using the bounds from
		/// Shaper.GetBoundsWallElements divided by scale and rounded to one decimal. For example,
		/// 250 by 120 at scale 50 gives "5x2.4"; the separator follows the current culture. The
		/// label is centred on the group horizontally and placed without rotation.
		/// </summary>
		public static void DrawBoxSize ([NotNull] MapViewRenderer renderer, [NotNull] MapViewNavigator navigator, [NotNull] MapViewElement[] elements,
			[NotNull] Brush brushBackground, double scale)
		{
			int indent = 3;
			Rect rect = navigator.OriginRectangle;
			rect = new Rect (navigator.GetTargetCoords (rect.Location), navigator.GetTargetCoords (rect.BottomRight));

			Rect bounds = Shaper.GetBoundsWallElements (elements);
			// Size text is built from the bounds before they are converted to target coordinates
			// on the next line.
			string sizeText = string.Format ("{0}x{1}", Math.Round (bounds.Width / scale, 1), Math.Round (bounds.Height / scale, 1));
			bounds = new Rect (navigator.GetTargetCoords (bounds.Location), navigator.GetTargetCoords (bounds.BottomRight));

			// Extends top and bottom to cover every wall element's own Bounds; non-wall elements
			// are skipped here.
			double bottom = bounds.Bottom;
			double top = bounds.Top;
			foreach (MapViewElement element in elements)
			{
				if (element is MapViewWallElement wallElement)
				{
					if (wallElement.Bounds.Bottom > bottom)
					{
						bottom = wallElement.Bounds.Bottom;
					}

					if (wallElement.Bounds.Top < top)
					{
						top = wallElement.Bounds.Top;
					}
				}
			}

			Typeface typeface = new Typeface (
				renderer.TypefaceDefault.FontFamily, renderer.TypefaceDefault.Style, FontWeights.Bold, renderer.TypefaceDefault.Stretch);
			FormattedText text = renderer.GetFormattedText (sizeText, typeface, 12, s_RedBrush);

			Point origin;
			// Tries below the lowest edge with a 6 gap, then above the highest edge, then 3 below
			// the rectangle's top. For example, bottom 500 with text height 16 against rect bottom
			// 510 fails (522 > 510), so the label goes above.
			if (bottom + indent * 2 + text.Height <= rect.Bottom)
			{
				origin = new Point (bounds.X + bounds.Width / 2 - text.Width / 2, bottom + indent * 2);
			}
			else if (top - indent * 2 - text.Height >= rect.Top)
			{
				origin = new Point (bounds.X + bounds.Width / 2 - text.Width / 2, top - indent * 2 - text.Height);
			}
			else
			{
				origin = new Point (bounds.X + bounds.Width / 2 - text.Width / 2, rect.Top + indent);
			}

			RectangleGeometry geometryBackground = new RectangleGeometry (new Rect (origin.X - indent, origin.Y, text.Width + indent * 2, text.Height), 2, 2);
			GuidelineSet guidelines = new GuidelineSet ();
			guidelines.GuidelinesX.Add (geometryBackground.Bounds.Left);
			guidelines.GuidelinesY.Add (geometryBackground.Bounds.Top);
			renderer.Context.PushGuidelineSet (guidelines);
			renderer.Context.DrawGeometry (brushBackground, null, geometryBackground);
			renderer.Context.Pop ();

			Geometry geometryText = text.BuildGeometry (origin);
			guidelines = new GuidelineSet ();
			guidelines.GuidelinesX.Add (geometryText.Bounds.Left);
			guidelines.GuidelinesY.Add (geometryText.Bounds.Top);
			renderer.Context.PushGuidelineSet (guidelines);
			renderer.Context.DrawGeometry (s_WhiteBrush, null, geometryText);
			renderer.Context.Pop ();
		}

		/// <summary>
		/// Draws an X reaching radius from point along each axis. Each diagonal is stroked with a
		/// white pen of the same thickness first, then with the given pen on top. The first
		/// diagonal's endpoints already supply all four guideline coordinates, which covers the
		/// second diagonal too.
		/// </summary>
		public static void DrawWallCross ([NotNull] MapViewRenderer renderer, [NotNull] Pen pen, Point point, double radius)
		{
			Pen penWhite = new Pen (s_WhiteBrush, pen.Thickness);
			GuidelineSet guidelines = new GuidelineSet ();

			Point strokeStart = point + new Vector (-radius, -radius);
			Point strokeEnd = point + new Vector (radius, radius);
			guidelines.GuidelinesX.Add (strokeStart.X);
			guidelines.GuidelinesY.Add (strokeStart.Y);
			guidelines.GuidelinesX.Add (strokeEnd.X);
			guidelines.GuidelinesY.Add (strokeEnd.Y);
			renderer.Context.PushGuidelineSet (guidelines);
			renderer.Context.DrawLine (penWhite, strokeStart, strokeEnd);
			renderer.Context.DrawLine (pen, strokeStart, strokeEnd);
			strokeStart = point + new Vector (-radius, radius);
			strokeEnd = point + new Vector (radius, -radius);
			renderer.Context.DrawLine (penWhite, strokeStart, strokeEnd);
			renderer.Context.DrawLine (pen, strokeStart, strokeEnd);
			renderer.Context.Pop ();
		}

		/// <summary>
		/// Fills and outlines a diamond whose vertices lie radius from point: top, right, bottom,
		/// left. For example, point (10,10) with radius 4 gives (10,6), (14,10), (10,14) and
		/// (6,10).
		/// </summary>
		public static void DrawWallRhomb ([NotNull] MapViewRenderer renderer, [NotNull] Brush brush, [NotNull] Pen pen, Point point, double radius)
		{
			GuidelineSet guidelines = new GuidelineSet ();

			PathFigure contour = new PathFigure ();
			Point vertex = point + new Vector (0, -radius);
			guidelines.GuidelinesX.Add (vertex.X);
			guidelines.GuidelinesY.Add (vertex.Y);
			contour.StartPoint = vertex;
			vertex = point + new Vector (radius, 0);
			guidelines.GuidelinesX.Add (vertex.X);
			guidelines.GuidelinesY.Add (vertex.Y);
			LineSegment line = new LineSegment (vertex, true);
			contour.Segments.Add (line);
			vertex = point + new Vector (0, radius);
			guidelines.GuidelinesX.Add (vertex.X);
			guidelines.GuidelinesY.Add (vertex.Y);
			line = new LineSegment (vertex, true);
			contour.Segments.Add (line);
			vertex = point + new Vector (-radius, 0);
			guidelines.GuidelinesX.Add (vertex.X);
			guidelines.GuidelinesY.Add (vertex.Y);
			line = new LineSegment (vertex, true);
			contour.Segments.Add (line);
			// An explicit segment back to the top vertex closes the outline, since the figure's
			// IsClosed stays false.
			line = new LineSegment (point + new Vector (0, -radius), true);
			contour.Segments.Add (line);

			PathGeometry geometry = new PathGeometry ();
			geometry.Figures.Add (contour);

			renderer.Context.PushGuidelineSet (guidelines);
			renderer.Context.DrawGeometry (brush, pen, geometry);
			renderer.Context.Pop ();
		}

		#endregion
	}
}
