/*
 * Draws map-view annotations into the renderer's drawing context: size labels with a rounded
 * background, and cross and rhombus markers at a point. Each method builds WPF geometry in target
 * coordinates, pushes a GuidelineSet so edges snap to device pixels, draws, and then pops it so
 * the guidelines do not affect later drawing. The two label methods convert the navigator's
 * OriginRectangle into target coordinates to get the visible area, and they choose a label
 * position that stays inside it. All drawing goes through renderer.Context, so that context must
 * be open when these methods are called.
 */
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
        /// Draws sizeText in a box centred on the midpoint of p1–p2 and rotated to the segment's
        /// direction; p1 and p2 are used as target coordinates. height is multiplied by
        /// navigator.Scale to keep the label clear of the segment's thickness.
        /// </summary>
        public static void DrawBoxSize(MapViewRenderer renderer, MapViewNavigator navigator, Point p1, Point p2, string sizeText, Brush brushBackground, double height = 1.0)
        {
            var widthRectSize = 3; // Right and left padding for rect

            var originRect = navigator.OriginRectangle;

            // The origin rectangle is converted corner by corner, so label boxes can be tested
            // against it in the same coordinate space.
            originRect = new Rect(navigator.GetTargetCoords(originRect.Location), navigator.GetTargetCoords(originRect.BottomRight));

            var visibleArea = new RectangleGeometry(originRect);

            var midpoint = new Point((p1.X + p2.X) / 2.0, (p1.Y + p2.Y) / 2.0);

            // Segment direction in degrees; for example, p1=(0,0) and p2=(0,10) give 90.
            var angle = Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) * 180 / Math.PI;

            var typeface = new Typeface(renderer.TypefaceDefault.FontFamily, renderer.TypefaceDefault.Style, FontWeights.Bold, renderer.TypefaceDefault.Stretch);
            var formattedSize = renderer.GetFormattedText(sizeText, typeface, 12.0, Brushes.Red);

            // A segment that runs right to left is turned by 180 so the text is not upside down;
            // for example, p1=(10,0) and p2=(0,0) give 180, which becomes 360 and draws level and
            // upright.
            if (p1.X > p2.X)
            {
                angle += 180.0;
            }

            // First choice is below the segment, 4 units past half the scaled height, centred on
            // the midpoint before rotation.
            var labelOrigin = new Point(midpoint.X - formattedSize.Width / 2.0, midpoint.Y + height * navigator.Scale / 2.0 + 4.0);
            var labelBox = new RectangleGeometry(new Rect(labelOrigin.X - widthRectSize, labelOrigin.Y, formattedSize.Width + widthRectSize * 2, formattedSize.Height), 2.0, 2.0);
            var rotateTransform = new RotateTransform(angle, midpoint.X, midpoint.Y);
            labelBox.Transform = rotateTransform;

            // The group holds only the rotation unless a shift is needed; the text always uses
            // this group, so it rotates like the box.
            var transformGroup = new TransformGroup();
            transformGroup.Children.Add(rotateTransform);

            // The test uses the rotated box, so a label that fits unrotated can still fail here.
            if (!visibleArea.FillContains(labelBox))
            {
                // Second choice mirrors the label above the segment, with a gap of widthRectSize*2
                // (6) plus the label height.
                labelOrigin = new Point(midpoint.X - formattedSize.Width / 2.0, midpoint.Y - height * navigator.Scale / 2.0 - widthRectSize * 2 - formattedSize.Height);
                labelBox = new RectangleGeometry(new Rect(labelOrigin.X - widthRectSize, labelOrigin.Y, formattedSize.Width + widthRectSize * 2, formattedSize.Height), 2.0, 2.0);
                rotateTransform = new RotateTransform(angle, midpoint.X, midpoint.Y);
                labelBox.Transform = rotateTransform;

                // If the label still does not fit, it is shifted by its overhang on each axis. For
                // example, a box whose top is 5 above the visible top gets translateY = +5. Only
                // one side per axis is corrected, and the top and left sides take priority when
                // the box is larger than the area.
                if (!visibleArea.FillContains(labelBox))
                {
                    var translateY = labelBox.Bounds.Top < visibleArea.Bounds.Top ? visibleArea.Bounds.Top - labelBox.Bounds.Top
                        : labelBox.Bounds.Bottom > visibleArea.Bounds.Bottom ? visibleArea.Bounds.Bottom - labelBox.Bounds.Bottom
                        : 0;
                    var translateTransform = new TranslateTransform(labelBox.Bounds.Left < visibleArea.Bounds.Left
                                                                        ? visibleArea.Bounds.Left - labelBox.Bounds.Left
                                                                        : labelBox.Bounds.Right > visibleArea.Bounds.Right
                                                                              ? visibleArea.Bounds.Right -
                                                                                labelBox.Bounds.Right
                                                                              : 0,
                        translateY);
                    transformGroup.Children.Add(translateTransform);

                    // The box now gets the rotation followed by the translation, which is the same
                    // group the text uses.
                    labelBox.Transform = transformGroup;
                }
            }

            // Guidelines on the box's top-left corner snap its edges to whole pixels.
            var guidelineSet = new GuidelineSet();
            guidelineSet.GuidelinesX.Add(labelBox.Bounds.Left);
            guidelineSet.GuidelinesY.Add(labelBox.Bounds.Top);
            renderer.Context.PushGuidelineSet(guidelineSet);

            renderer.Context.DrawGeometry(brushBackground, null, labelBox);

            renderer.Context.Pop();

            // The text is built at labelOrigin and given the same transform group as the box, so it
            // stays aligned with its background.
            var geometry = formattedSize.BuildGeometry(labelOrigin);
            geometry.Transform = transformGroup;

            guidelineSet = new GuidelineSet();
            guidelineSet.GuidelinesX.Add(geometry.Bounds.Left);
            guidelineSet.GuidelinesY.Add(geometry.Bounds.Top);
            renderer.Context.PushGuidelineSet(guidelineSet);

            renderer.Context.DrawGeometry(Brushes.White, null, geometry);

            renderer.Context.Pop();
        }

        /// <summary>
        /// Labels the combined bounds of the elements with "width x height" in an unrotated box,
        /// placed below them, above them, or pinned near the top of the visible area.
        /// </summary>
        public static void DrawBoxSize(MapViewRenderer renderer, MapViewNavigator navigator, MapViewElement[] elements, Brush brushBackground, double scale)
        {
            var widthRectSize = 3; // Right and left padding for rect

            var originRect = navigator.OriginRectangle;

            originRect = new Rect(navigator.GetTargetCoords(originRect.Location), navigator.GetTargetCoords(originRect.BottomRight));

            var mainRect = Shaper.GetBoundsWallElements(elements);
            // Sizes come from the bounds before conversion, divided by scale and rounded to one
            // decimal; for example, 250 by 120 at scale 100 gives "2.5x1.2".
            var sizeText = string.Format("{0}x{1}", Math.Round(mainRect.Width / scale, 1), Math.Round(mainRect.Height / scale, 1));

            mainRect = new Rect(navigator.GetTargetCoords(mainRect.Location), navigator.GetTargetCoords(mainRect.BottomRight));

            // maxY and minY start at the converted bounds and widen for any wall element whose
            // Bounds reach further; those Bounds are compared without conversion.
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
            Point labelOrigin;
            // The label goes below if it fits above the visible bottom, otherwise above if it fits
            // under the visible top, otherwise 3 units below the visible top. For example, with
            // maxY 500, text height 16 and visible bottom 520, 500+6+16=522 exceeds 520, so the
            // above position is tried next.
            if (maxY + widthRectSize * 2 + formattedSize.Height <= originRect.Bottom)
            {
                labelOrigin = new Point(mainRect.X + mainRect.Width / 2.0 - formattedSize.Width / 2.0, maxY + widthRectSize * 2);
            }
            else if (minY - widthRectSize * 2 - formattedSize.Height >= originRect.Top)
            {
                labelOrigin = new Point(mainRect.X + mainRect.Width / 2.0 - formattedSize.Width / 2.0, minY - widthRectSize * 2 - formattedSize.Height);
            }
            else
            {
                labelOrigin = new Point(mainRect.X + mainRect.Width / 2.0 - formattedSize.Width / 2.0, originRect.Top + widthRectSize);
            }

            var labelBox = new RectangleGeometry(new Rect(labelOrigin.X - widthRectSize, labelOrigin.Y, formattedSize.Width + widthRectSize * 2, formattedSize.Height), 2.0, 2.0);

            var guidelineSet = new GuidelineSet();
            guidelineSet.GuidelinesX.Add(labelBox.Bounds.Left);
            guidelineSet.GuidelinesY.Add(labelBox.Bounds.Top);
            renderer.Context.PushGuidelineSet(guidelineSet);

            renderer.Context.DrawGeometry(brushBackground, null, labelBox);

            renderer.Context.Pop();

            var geometry = formattedSize.BuildGeometry(labelOrigin);

            guidelineSet = new GuidelineSet();
            guidelineSet.GuidelinesX.Add(geometry.Bounds.Left);
            guidelineSet.GuidelinesY.Add(geometry.Bounds.Top);
            renderer.Context.PushGuidelineSet(guidelineSet);

            renderer.Context.DrawGeometry(Brushes.White, null, geometry);

            renderer.Context.Pop();
        }

        /// <summary>
        /// Draws an X whose arms reach radius along each axis from point; each diagonal is stroked
        /// first with a white pen of the same thickness and then with pen on top.
        /// </summary>
        public static void DrawWallCross(MapViewRenderer renderer, Pen pen, Point point, double radius)
        {
            var topPen = new Pen(Brushes.White, pen.Thickness);

            // Both end corners serve as guidelines, and they also cover the second diagonal, which
            // spans the same corners.
            var guidelines = new GuidelineSet();
            var lineStart = point + new Vector(-radius, -radius);
            var lineEnd = point + new Vector(radius, radius);
            guidelines.GuidelinesX.Add(lineStart.X);
            guidelines.GuidelinesY.Add(lineStart.Y);
            guidelines.GuidelinesX.Add(lineEnd.X);
            guidelines.GuidelinesY.Add(lineEnd.Y);

            renderer.Context.PushGuidelineSet(guidelines);

            renderer.Context.DrawLine(topPen, lineStart, lineEnd);
            renderer.Context.DrawLine(pen, lineStart, lineEnd);

            lineStart = point + new Vector(-radius, radius);
            lineEnd = point + new Vector(radius, -radius);
            renderer.Context.DrawLine(topPen, lineStart, lineEnd);
            renderer.Context.DrawLine(pen, lineStart, lineEnd);

            renderer.Context.Pop();
        }

        /// <summary>
        /// Draws a rhombus whose vertices lie radius from point along each axis (top, right,
        /// bottom, left), filled with brush and outlined with pen; each vertex is added to the
        /// guidelines.
        /// </summary>
        public static void DrawWallRhomb(MapViewRenderer renderer, Brush brush, Pen pen, Point point, double radius)
        {
            var guidelines = new GuidelineSet();
            var pathFigure = new PathFigure();
            Point top = point + new Vector(0, -radius);
            guidelines.GuidelinesX.Add(top.X);
            guidelines.GuidelinesY.Add(top.Y);
            pathFigure.StartPoint = top;
            Point corner = point + new Vector(radius, 0);
            guidelines.GuidelinesX.Add(corner.X);
            guidelines.GuidelinesY.Add(corner.Y);
            var segment = new LineSegment(corner, true);
            pathFigure.Segments.Add(segment);
            corner = point + new Vector(0, radius);
            guidelines.GuidelinesX.Add(corner.X);
            guidelines.GuidelinesY.Add(corner.Y);
            segment = new LineSegment(corner, true);
            pathFigure.Segments.Add(segment);
            corner = point + new Vector(-radius, 0);
            guidelines.GuidelinesX.Add(corner.X);
            guidelines.GuidelinesY.Add(corner.Y);
            segment = new LineSegment(corner, true);
            pathFigure.Segments.Add(segment);
            // The figure is closed by an explicit segment back to top rather than by IsClosed.
            segment = new LineSegment(top, true);
            pathFigure.Segments.Add(segment);
            var pathGeometry = new PathGeometry();
            pathGeometry.Figures.Add(pathFigure);

            renderer.Context.PushGuidelineSet(guidelines);
            renderer.Context.DrawGeometry(brush, pen, pathGeometry);
            renderer.Context.Pop();
        }
    }
}
