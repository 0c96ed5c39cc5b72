using System;
using System.Windows;
using System.Windows.Media;

namespace LorlaTo.Views.Controls
{
    /// <summary>
    /// This class provides methods for drawing some kinds of non-typical shapes.
    /// </summary>
    public static class ShapeRenderer
    {
        /// <summary>
        /// Draws a rotated size label along the segment p1-p2 in screen coordinates. The label goes
        /// below the segment first, then above it, and is finally shifted so it stays inside the
        /// visible area.
        /// </summary>
        public static void DrawBoxSize(MapViewRenderer renderer, MapViewNavigator navigator, Point p1, Point p2, string sizeText, Brush brushBackground, double height = 1.0)
        {
            var widthRectSize = 3; // Right and left padding for rect

            var originRect = navigator.OriginRectangle;

            // OriginRectangle is converted to screen coordinates so that it can be compared with
            // labels, which are built in screen space.
            originRect = new Rect(navigator.GetTargetCoords(originRect.Location), navigator.GetTargetCoords(originRect.BottomRight));

            var rect1 = new RectangleGeometry(originRect);

            var point1 = new Point((p1.X + p2.X) / 2.0, (p1.Y + p2.Y) / 2.0);

            var angle = Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) * 180 / Math.PI;

            var typeface = new Typeface(renderer.TypefaceDefault.FontFamily, renderer.TypefaceDefault.Style, FontWeights.Bold, renderer.TypefaceDefault.Stretch);
            var formattedSize = renderer.GetFormattedText(sizeText, typeface, 12.0, Brushes.Red);

            // This keeps the text upright. A segment that runs right to left would otherwise give
            // an angle near 180 and draw the text upside down.
            if (p1.X > p2.X)
            {
                angle += 180.0;
            }

            // The label starts half the scaled wall thickness plus 4 below the midpoint. Its left
            // edge is moved back by half the text width so the text is centred.
            var point2 = new Point(point1.X - formattedSize.Width / 2.0, point1.Y + height * navigator.Scale / 2.0 + 4.0);
            var rect2 = new RectangleGeometry(new Rect(point2.X - widthRectSize, point2.Y, formattedSize.Width + widthRectSize * 2, formattedSize.Height), 2.0, 2.0);
            var rotateTransform = new RotateTransform(angle, point1.X, point1.Y);
            rect2.Transform = rotateTransform;

            var transformGroup = new TransformGroup();
            transformGroup.Children.Add(rotateTransform);

            // FillContains tests the rotated label box. A box that is only partly visible is
            // therefore treated as not fitting.
            if (!rect1.FillContains(rect2))
            {
                // This places the label above the segment at the same distance, including the
                // 2*padding gap and the text height.
                point2 = new Point(point1.X - formattedSize.Width / 2.0, point1.Y - height * navigator.Scale / 2.0 - widthRectSize * 2 - formattedSize.Height);
                rect2 = new RectangleGeometry(new Rect(point2.X - widthRectSize, point2.Y, formattedSize.Width + widthRectSize * 2, formattedSize.Height), 2.0, 2.0);
                rotateTransform = new RotateTransform(angle, point1.X, point1.Y);
                rect2.Transform = rotateTransform;

                if (!rect1.FillContains(rect2))
                {
                    // The box is shifted just far enough on each axis to bring its bounds back
                    // inside. If it is taller or wider than the view, the top and left edges win.
                    var translateY = rect2.Bounds.Top < rect1.Bounds.Top ? rect1.Bounds.Top - rect2.Bounds.Top
                        : rect2.Bounds.Bottom > rect1.Bounds.Bottom ? rect1.Bounds.Bottom - rect2.Bounds.Bottom
                        : 0;
                    var translateTransform = new TranslateTransform(rect2.Bounds.Left < rect1.Bounds.Left
                                                                        ? rect1.Bounds.Left - rect2.Bounds.Left
                                                                        : rect2.Bounds.Right > rect1.Bounds.Right
                                                                              ? rect1.Bounds.Right -
                                                                                rect2.Bounds.Right
                                                                              : 0,
                        translateY);
                    transformGroup.Children.Add(translateTransform);

                    // Rotation has to come before translation because the shift is measured on the
                    // bounds after rotation.
                    rect2.Transform = transformGroup;
                }
            }

            var guidelineSet = new GuidelineSet();
            guidelineSet.GuidelinesX.Add(rect2.Bounds.Left);
            guidelineSet.GuidelinesY.Add(rect2.Bounds.Top);
            renderer.Context.PushGuidelineSet(guidelineSet);

            renderer.Context.DrawGeometry(brushBackground, null, rect2);

            renderer.Context.Pop();

            // The text is built at point2 and given the same transform group as the box, so it
            // stays aligned with its background.
            var geometry = formattedSize.BuildGeometry(point2);
            geometry.Transform = transformGroup;

            guidelineSet = new GuidelineSet();
            guidelineSet.GuidelinesX.Add(geometry.Bounds.Left);
            guidelineSet.GuidelinesY.Add(geometry.Bounds.Top);
            renderer.Context.PushGuidelineSet(guidelineSet);

            renderer.Context.DrawGeometry(Brushes.White, null, geometry);

            renderer.Context.Pop();
        }

        /// <summary>
        /// Draws a "WxH" label for the wall elements in plan units, dividing by scale. It is placed
        /// below, above, or pinned to the top of the view, whichever fits first.
        /// </summary>
        public static void DrawBoxSize(MapViewRenderer renderer, MapViewNavigator navigator, MapViewElement[] elements, Brush brushBackground, double scale)
        {
            var widthRectSize = 3; // Right and left padding for rect

            var originRect = navigator.OriginRectangle;

            originRect = new Rect(navigator.GetTargetCoords(originRect.Location), navigator.GetTargetCoords(originRect.BottomRight));

            var mainRect = Shaper.GetBoundsWallElements(elements);
            // Each size is rounded to one decimal. For example, with a bounds width of 250 and a
            // scale of 100, the width shows as 2.5.
            var sizeText = string.Format("{0}x{1}", Math.Round(mainRect.Width / scale, 1), Math.Round(mainRect.Height / scale, 1));

            mainRect = new Rect(navigator.GetTargetCoords(mainRect.Location), navigator.GetTargetCoords(mainRect.BottomRight));

            // The vertical range is widened with the bounds of each wall element. The label must
            // clear the full wall extents, not only the shape returned by GetBoundsWallElements.
            var maxY = mainRect.Bottom;
            var minY = mainRect.Top;

            foreach (var el in elements)
            {
                if (el is MapViewWallElement wallElement)
                {
                    if (wallElement.Bounds.Bottom > maxY)
                    {
                        maxY = wallElement.Bounds.Bottom;
                    }

                    if (wallElement.Bounds.Top < minY)
                    {
                        minY = wallElement.Bounds.Top;
                    }
                }
            }

            var typeface = new Typeface(renderer.TypefaceDefault.FontFamily, renderer.TypefaceDefault.Style, FontWeights.Bold, renderer.TypefaceDefault.Stretch);
            var formattedSize = renderer.GetFormattedText(sizeText, typeface, 12.0, Brushes.Red);
            Point point2;
            // This branch applies when the label fits below the lowest wall inside the visible
            // bottom edge.
            if (maxY + widthRectSize * 2 + formattedSize.Height <= originRect.Bottom)
            {
                point2 = new Point(mainRect.X + mainRect.Width / 2.0 - formattedSize.Width / 2.0, maxY + widthRectSize * 2);
            }
            else if (minY - widthRectSize * 2 - formattedSize.Height >= originRect.Top)
            {
                point2 = new Point(mainRect.X + mainRect.Width / 2.0 - formattedSize.Width / 2.0, minY - widthRectSize * 2 - formattedSize.Height);
            }
            else
            {
                // If the label fits neither below nor above, it is pinned just under the visible
                // top edge and may overlap the walls.
                point2 = new Point(mainRect.X + mainRect.Width / 2.0 - formattedSize.Width / 2.0, originRect.Top + widthRectSize);
            }

            var rect2 = new RectangleGeometry(new Rect(point2.X - widthRectSize, point2.Y, formattedSize.Width + widthRectSize * 2, formattedSize.Height), 2.0, 2.0);

            var guidelineSet = new GuidelineSet();
            guidelineSet.GuidelinesX.Add(rect2.Bounds.Left);
            guidelineSet.GuidelinesY.Add(rect2.Bounds.Top);
            renderer.Context.PushGuidelineSet(guidelineSet);

            renderer.Context.DrawGeometry(brushBackground, null, rect2);

            renderer.Context.Pop();

            var geometry = formattedSize.BuildGeometry(point2);

            guidelineSet = new GuidelineSet();
            guidelineSet.GuidelinesX.Add(geometry.Bounds.Left);
            guidelineSet.GuidelinesY.Add(geometry.Bounds.Top);
            renderer.Context.PushGuidelineSet(guidelineSet);

            renderer.Context.DrawGeometry(Brushes.White, null, geometry);

            renderer.Context.Pop();
        }

        /// <summary>
        /// Each diagonal is drawn twice: first with a white pen of the same thickness, then with
        /// the given pen. If that pen is translucent or dashed, the white shows through.
        /// </summary>
        public static void DrawWallCross(MapViewRenderer renderer, Pen pen, Point point, double radius)
        {
            var topPen = new Pen(Brushes.White, pen.Thickness);

            // Guidelines at the corners snap the cross to device pixels, so thin lines do not
            // blur.
            var guidelines = new GuidelineSet();
            var point1 = point + new Vector(-radius, -radius);
            var point2 = point + new Vector(radius, radius);
            guidelines.GuidelinesX.Add(point1.X);
            guidelines.GuidelinesY.Add(point1.Y);
            guidelines.GuidelinesX.Add(point2.X);
            guidelines.GuidelinesY.Add(point2.Y);

            renderer.Context.PushGuidelineSet(guidelines);

            renderer.Context.DrawLine(topPen, point1, point2);
            renderer.Context.DrawLine(pen, point1, point2);

            point1 = point + new Vector(-radius, radius);
            point2 = point + new Vector(radius, -radius);
            renderer.Context.DrawLine(topPen, point1, point2);
            renderer.Context.DrawLine(pen, point1, point2);

            renderer.Context.Pop();
        }

        /// <summary>
        /// Draws a diamond with its corners at distance radius from point, in the order top, right,
        /// bottom, left, and back to top.
        /// </summary>
        public static void DrawWallRhomb(MapViewRenderer renderer, Brush brush, Pen pen, Point point, double radius)
        {
            var guidelines = new GuidelineSet();
            var pathFigure = new PathFigure();
            Point point1 = point + new Vector(0, -radius);
            guidelines.GuidelinesX.Add(point1.X);
            guidelines.GuidelinesY.Add(point1.Y);
            pathFigure.StartPoint = point1;
            Point point2 = point + new Vector(radius, 0);
            guidelines.GuidelinesX.Add(point2.X);
            guidelines.GuidelinesY.Add(point2.Y);
            var segment = new LineSegment(point2, true);
            pathFigure.Segments.Add(segment);
            point2 = point + new Vector(0, radius);
            guidelines.GuidelinesX.Add(point2.X);
            guidelines.GuidelinesY.Add(point2.Y);
            segment = new LineSegment(point2, true);
            pathFigure.Segments.Add(segment);
            point2 = point + new Vector(-radius, 0);
            guidelines.GuidelinesX.Add(point2.X);
            guidelines.GuidelinesY.Add(point2.Y);
            segment = new LineSegment(point2, true);
            pathFigure.Segments.Add(segment);
            segment = new LineSegment(point1, true);
            pathFigure.Segments.Add(segment);
            var pathGeometry = new PathGeometry();
            pathGeometry.Figures.Add(pathFigure);

            renderer.Context.PushGuidelineSet(guidelines);
            renderer.Context.DrawGeometry(brush, pen, pathGeometry);
            renderer.Context.Pop();
        }
    }
}
