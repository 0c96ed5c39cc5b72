/*
 * Keeps a set of selected map elements and lets them be drawn, hit-tested, resized and moved as
 * one group. Render draws a frame around the group's bounds, with corner handles and a centre
 * cross, but only when more than one element is selected. It also stores the screen rectangles
 * that the Contains methods test, so the hit tests answer for the last frame drawn. SetWidth,
 * SetHeight, MoveElements and MoveElementsBySideOrPoint work in two passes: they compute new end
 * points for every wall and check each one with Shaper, and they write the points back and update
 * the joints only if every check passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Exceptions;
using MathShape = LorlaTo.Controls.MathShape;

namespace LorlaTo.Controls.Planning
{
    public class MapViewGroupSelectedElement : MapViewElement, IDisposable
    {
        /// <summary>
        /// Both brushes are loaded once by the static constructor and shared by every instance;
        /// they fill the handles and stroke the frame.
        /// </summary>
        private static readonly Brush s_SelectedBrush;
        private static readonly Brush s_WhiteBrush;

        /// <summary>
        /// Set by Dispose; the members that check it throw ObjectDisposedException afterwards.
        /// </summary>
        private bool m_IsDisposed;
        /// <summary>
        /// Created by the constructor and never replaced; Dispose empties its Elements.
        /// </summary>
        private readonly MapViewAggregationElement m_Aggregation;
        /// <summary>
        /// Frame of the group in navigator target coordinates, as placed by the last Render; it is
        /// Rect.Empty until a Render with Count above 1, and again after one with Count of 1 or
        /// less.
        /// </summary>
        private Rect m_Geometry;
        /// <summary>
        /// The four corner handles are squares of side 2 × radius centred on the corners of
        /// m_Geometry.
        /// </summary>
        private Rect m_TopLeftGeometry;
        private Rect m_TopRightGeometry;
        private Rect m_BottomLeftGeometry;
        private Rect m_BottomRightGeometry;
        /// <summary>
        /// The four side bands are 2 × radius thick, centred on an edge of m_Geometry and as long
        /// as that edge.
        /// </summary>
        private Rect m_TopGeometry;
        private Rect m_BottomGeometry;
        private Rect m_RightGeometry;
        private Rect m_LeftGeometry;

        public MapViewAggregationElement Aggregation { get { return m_Aggregation; } }

        /// <summary>
        /// Counts every element in the group, walls or not, so it can be larger than the number of
        /// walls that the resize and move methods change.
        /// </summary>
        public int Count { get { return m_Aggregation.Elements.Count; } }

        /// <summary>
        /// Recomputed from a fresh array of the elements on every read, so it always reflects the
        /// current wall points; nothing is cached.
        /// </summary>
        public Rect Bounds
        {
            get { return Shaper.GetBoundsWallElements(m_Aggregation.Elements.ToArray()); }
        }

        public double Width
        {
            get { return Bounds.Width; }
        }

        /// <summary>
        /// Resizes the group horizontally to value, keeping the left edge unless the new right edge
        /// would pass cs.Width, and returns false with nothing changed if any wall fails a check.
        /// </summary>
        public bool SetWidth(double value, Rect cs, double wallMinLenght, MapViewWallJoints joints)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            double x1;
            double x2;
            double startKoefX1;
            double startKoefX2;
            bool result = true;
            var bounds = Bounds;
            // Example: bounds Left 100, Right 300 and value 400 give deltaWidth 200 and newRight
            // 500; with cs.Width 450 the overflow of 50 moves the left edge to 50, so the new span
            // is 50..450, still 400 wide.
            double deltaWidth = value - bounds.Width;
            double newRight = bounds.Right + deltaWidth;
            // The right edge is tested against cs.Width, not cs.Right.
            if (newRight > cs.Width)
            {
                x1 = bounds.Left - (newRight - cs.Width);
                newRight = cs.Width;
            }
            else
            {
                x1 = bounds.Left;
            }

            // Keyed by wall Id, so the commit pass can find each wall's new points; Add throws if
            // two walls share an Id.
            var newPoints = new Dictionary<int, (Point, Point)>(this.Count);
            // The value argument x1 is read before the call writes the out x1, so min is the new
            // left edge; afterwards x1, x2 and the factors describe the map from
            // bounds.Left..bounds.Right onto x1..newRight.
            GetParametersMove(out x1, out x2, out startKoefX1, out startKoefX2, x1, newRight, bounds.Left, bounds.Right);
            // First pass: only X coordinates are remapped, and elements that are not walls are
            // skipped.
            foreach (var element in m_Aggregation.Elements)
            {
                if (element is MapViewWallElement wall)
                {
                    var valueJoint1 = joints.GetValueJoints(wall, JointType.Start);
                    var valueJoint2 = joints.GetValueJoints(wall, JointType.End);
                    var begin = new Point(GetOffsetValue(wall.StartPoint.X, x1, x2, startKoefX1, startKoefX2), wall.StartPoint.Y);
                    var end = new Point(GetOffsetValue(wall.EndPoint.X, x1, x2, startKoefX1, startKoefX2), wall.EndPoint.Y);
                    // Both checks get a new list of the group's elements and the wall's joint
                    // values at start and end; either one failing rejects the whole resize.
                    if (!Shaper.CheckLengthWall(begin, end, valueJoint1, valueJoint2, m_Aggregation.Elements.ToList(), wallMinLenght) ||
                        !Shaper.CheckCsIncludeBentWall(begin, end, wall.Bend, valueJoint1, valueJoint2, m_Aggregation.Elements.ToList(), cs))
                    {
                        result = false;
                        // Stops at the first bad wall; because no wall has been written yet, the
                        // group is left exactly as it was.
                        break;
                    }

                    newPoints.Add(wall.Id, (begin, end));
                }
            }

            // Second pass runs only when every wall passed, so the group is moved all at once or
            // not at all.
            if (result)
            {
                foreach (var element in m_Aggregation.Elements)
                {
                    if (element is MapViewWallElement wall && newPoints.TryGetValue(wall.Id, out var points))
                    {
                        wall.StartPoint = points.Item1;
                        wall.EndPoint = points.Item2;
                        // Joints are updated wall by wall, each right after that wall gets its new
                        // points.
                        joints.UpdatedPointsWallJoints(wall, m_Aggregation.Elements.ToList());
                    }
                }

                // Listeners are told to redraw only when something changed.
                RaiseInvalidatedEvent();
            }

            return result;
        }

        public double Height
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return Bounds.Height;
            }
        }

        /// <summary>
        /// Same two-pass resize as SetWidth, applied to Y: the top edge is kept unless the new
        /// bottom edge would pass cs.Height.
        /// </summary>
        public bool SetHeight(double value, Rect cs, double wallMinLenght, MapViewWallJoints joints)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            double y1;
            double y2;
            double startKoefY1;
            double startKoefY2;
            bool result = true;
            var bounds = Bounds;
            double deltaHeight = value - bounds.Height;
            double newBottom = bounds.Bottom + deltaHeight;
            // Example: Top 50, Bottom 150 and value 200 give newBottom 250; with cs.Height 220 the
            // top moves up by 30 to 20 and the span becomes 20..220.
            if (newBottom > cs.Height)
            {
                y1 = bounds.Top - (newBottom - cs.Height);
                newBottom = cs.Height;
            }
            else
            {
                y1 = bounds.Top;
            }

            var newPoints = new Dictionary<int, (Point, Point)>(Count);
            // As in SetWidth, y1 is read as min before the call overwrites it.
            GetParametersMove(out y1, out y2, out startKoefY1, out startKoefY2, y1, newBottom, bounds.Top, bounds.Bottom);
            foreach (var element in m_Aggregation.Elements)
            {
                if (element is MapViewWallElement wall)
                {
                    var valueJoint1 = joints.GetValueJoints(wall, JointType.Start);
                    var valueJoint2 = joints.GetValueJoints(wall, JointType.End);
                    var begin = new Point(wall.StartPoint.X, GetOffsetValue(wall.StartPoint.Y, y1, y2, startKoefY1, startKoefY2));
                    var end = new Point(wall.EndPoint.X, GetOffsetValue(wall.EndPoint.Y, y1, y2, startKoefY1, startKoefY2));
                    if (!Shaper.CheckLengthWall(begin, end, valueJoint1, valueJoint2, m_Aggregation.Elements.ToList(), wallMinLenght) ||
                        !Shaper.CheckCsIncludeBentWall(begin, end, wall.Bend, valueJoint1, valueJoint2, m_Aggregation.Elements.ToList(), cs))
                    {
                        result = false;
                        break;
                    }

                    newPoints.Add(wall.Id, (begin, end));
                }
            }

            if (result)
            {
                foreach (var element in m_Aggregation.Elements)
                {
                    if (element is MapViewWallElement wall && newPoints.TryGetValue(wall.Id, out var points))
                    {
                        wall.StartPoint = points.Item1;
                        wall.EndPoint = points.Item2;
                        joints.UpdatedPointsWallJoints(wall, m_Aggregation.Elements.ToList());
                    }
                }

                RaiseInvalidatedEvent();
            }

            return result;
        }

        /// <summary>
        /// X of the group's centre, in the same coordinates as the wall points.
        /// </summary>
        public double PositionX
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                double result;
                // A group made of one wall reports the midpoint of that wall's end points; any
                // other group, including a single element that is not a wall, reports the middle
                // of Bounds.
                if (Count == 1 && (m_Aggregation.Elements.FirstOrDefault() is MapViewWallElement wallElement))
                {
                    result = (wallElement.StartPoint.X + wallElement.EndPoint.X) / 2;
                }
                else
                {
                    var bounds = Bounds;
                    result = (bounds.Left + bounds.Right) / 2;
                }

                return result;
            }
        }

        public double PositionY
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                double result;
                // Same choice as PositionX, for the Y axis.
                if (Count == 1 && (m_Aggregation.Elements.FirstOrDefault() is MapViewWallElement wallElement))
                {
                    result = (wallElement.StartPoint.Y + wallElement.EndPoint.Y) / 2;
                }
                else
                {
                    var bounds = Bounds;
                    result = (bounds.Top + bounds.Bottom) / 2;
                }

                return result;
            }
        }

        /// <summary>
        /// Tests a point in target coordinates against the frame from the last Render; because an
        /// empty Rect contains no point, this is false when Count was 1 or less at that Render.
        /// </summary>
        public bool Contains(Point position)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            return m_Geometry.Contains(position);
        }

        /// <summary>
        /// Each handle test uses the square stored by the last Render; a point near a corner can
        /// also fall inside the overlapping side bands.
        /// </summary>
        public bool ContainsTopLeft(Point position)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            return m_TopLeftGeometry.Contains(position);
        }

        public bool ContainsTopRight(Point position)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            return m_TopRightGeometry.Contains(position);
        }

        public bool ContainsBottomLeft(Point position)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            return m_BottomLeftGeometry.Contains(position);
        }

        public bool ContainsBottomRight(Point position)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            return m_BottomRightGeometry.Contains(position);
        }

        /// <summary>
        /// Each side test uses the band stored by the last Render, which extends radius inside and
        /// outside its edge.
        /// </summary>
        public bool ContainsTop(Point position)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            return m_TopGeometry.Contains(position);
        }

        public bool ContainsBottom(Point position)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            return m_BottomGeometry.Contains(position);
        }

        public bool ContainsRight(Point position)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            return m_RightGeometry.Contains(position);
        }

        public bool ContainsLeft(Point position)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            return m_LeftGeometry.Contains(position);
        }

        /// <summary>
        /// Starts with an empty aggregation and empty hit rectangles, so every Contains test is
        /// false before the first Render.
        /// </summary>
        public MapViewGroupSelectedElement()
        {
            this.m_IsDisposed = false;
            this.m_Aggregation = new MapViewAggregationElement();
            this.m_Geometry = Rect.Empty;
            this.m_TopLeftGeometry = Rect.Empty;
            this.m_TopRightGeometry = Rect.Empty;
            this.m_BottomLeftGeometry = Rect.Empty;
            this.m_BottomRightGeometry = Rect.Empty;
            this.m_TopGeometry = Rect.Empty;
            this.m_BottomGeometry = Rect.Empty;
            this.m_LeftGeometry = Rect.Empty;
            this.m_RightGeometry = Rect.Empty;
        }

        /// <summary>
        /// Needs Application.Current to exist when the type is first used; TryFindResource gives
        /// null for a missing key, so a brush can be null.
        /// </summary>
        static MapViewGroupSelectedElement()
        {
            s_SelectedBrush = (Brush)Application.Current.TryFindResource("Brush_FF008000");
            s_WhiteBrush = (Brush)Application.Current.TryFindResource("Brush_FFFFFFFF");
        }

        /// <summary>
        /// Safe to call more than once: the elements are cleared only on the first call, while
        /// base.Dispose runs on every call.
        /// </summary>
        public override void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_Aggregation.Elements.Clear();
                m_IsDisposed = true;
            }

            base.Dispose();
        }

        /// <summary>
        /// Draws the group frame and saves the hit rectangles; it throws for a null renderer or
        /// navigator.
        /// </summary>
        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            if (renderer == null)
            {
                throw new ParameterException("renderer", renderer);
            }

            if (navigator == null)
            {
                throw new ParameterException("navigator", navigator);
            }

            // With one element or none nothing is drawn and the hit rectangles are cleared.
            if (Count > 1)
            {
                // The mean of the X and Y DPI scales converts between device-independent units and
                // device pixels; thickness 1/dpi is one device pixel wide.
                double dpi = (renderer.DpiScale.DpiScaleX + renderer.DpiScale.DpiScaleY) / 2;
                double thickness = 1 / dpi; // точность 1px
                var pen = new Pen(s_SelectedBrush, thickness);
                // Radius is 4 × navigator.Scale held between 4 and 5, then rounded to whole device
                // pixels; example: Scale 1.1 at dpi 1.5 gives 4.4, then 6.6 px, rounded to 7 px,
                // so radius is 7/1.5 ≈ 4.67.
                double radius = Math.Round(Math.Max(4d, Math.Min(5, 4d * navigator.Scale)) * dpi) / dpi; // точность 1px
                var sizeBlock = new Size(2 * radius, 2 * radius);
                var vectorBlock = new Vector(radius, radius);
                var bounds = Bounds;
                // The group bounds are converted to target coordinates and rounded with the DPI
                // scale, so the frame lines up with the pixel grid.
                var begin = MathShape.GetRoundPoint(navigator.GetTargetCoords(bounds.TopLeft), renderer.DpiScale);
                var end = MathShape.GetRoundPoint(navigator.GetTargetCoords(bounds.BottomRight), renderer.DpiScale);

                // Rect(Point, Point) puts the two points in order, so the frame is valid even if
                // the converted corners are swapped.
                m_Geometry = new Rect(begin, end);
                DrawRectWithGuidelines(renderer, null, pen, m_Geometry);

                // Subtracting vectorBlock centres each 2 × radius square on its corner.
                m_TopLeftGeometry = new Rect(begin - vectorBlock, sizeBlock);
                DrawRectWithGuidelines(renderer, s_WhiteBrush, pen, m_TopLeftGeometry);
                m_TopRightGeometry = new Rect(new Point(end.X, begin.Y) - vectorBlock, sizeBlock);
                DrawRectWithGuidelines(renderer, s_WhiteBrush, pen, m_TopRightGeometry);
                m_BottomLeftGeometry = new Rect(new Point(begin.X, end.Y) - vectorBlock, sizeBlock);
                DrawRectWithGuidelines(renderer, s_WhiteBrush, pen, m_BottomLeftGeometry);
                m_BottomRightGeometry = new Rect(end - vectorBlock, sizeBlock);
                DrawRectWithGuidelines(renderer, s_WhiteBrush, pen, m_BottomRightGeometry);

                // Offset is called on the fields themselves, which changes the stored Rect values;
                // each band is moved by radius so it straddles its edge, e.g. the top band covers
                // radius above and radius below the top line.
                m_TopGeometry = new Rect(m_Geometry.TopLeft, new Size(m_Geometry.Width, radius * 2));
                m_TopGeometry.Offset(new Vector(0, -radius));
                m_BottomGeometry = new Rect(m_Geometry.BottomLeft, new Size(m_Geometry.Width, radius * 2));
                m_BottomGeometry.Offset(new Vector(0, -radius));
                m_LeftGeometry = new Rect(m_Geometry.TopLeft, new Size(radius * 2, m_Geometry.Height));
                m_LeftGeometry.Offset(new Vector(-radius, 0));
                m_RightGeometry = new Rect(m_Geometry.TopRight, new Size(radius * 2, m_Geometry.Height));
                m_RightGeometry.Offset(new Vector(-radius, 0));

                // The cross sits at the frame centre, rounded the same way as the corners.
                var position = new Point((m_Geometry.Left + m_Geometry.Right) / 2, (m_Geometry.Top + m_Geometry.Bottom) / 2);
                position = MathShape.GetRoundPoint(position, renderer.DpiScale);
                // The cross arm is three quarters of the handle radius, rounded to whole pixels;
                // at dpi 1 a radius of 4 gives 3, so the cross fits in a 6 × 6 square.
                radius = Math.Round(radius * 3 / 4 * dpi) / dpi; // точность 1px

                DrawWallCross(renderer, pen, position, radius);
            }
            else
            {
                m_Geometry = Rect.Empty;
                m_TopLeftGeometry = Rect.Empty;
                m_TopRightGeometry = Rect.Empty;
                m_BottomLeftGeometry = Rect.Empty;
                m_BottomRightGeometry = Rect.Empty;
                m_TopGeometry = Rect.Empty;
                m_BottomGeometry = Rect.Empty;
                m_LeftGeometry = Rect.Empty;
                m_RightGeometry = Rect.Empty;
            }
        }

        /// <summary>
        /// Draws one rectangle snapped to the pixel grid; a null brush draws the outline with no
        /// fill.
        /// </summary>
        private void DrawRectWithGuidelines(MapViewRenderer renderer, Brush brush, Pen pen, Rect rect)
        {
            var gs = new GuidelineSet();
            // The guidelines sit half a pen width in from the left and top edges, so a one-pixel
            // line covers one whole device pixel.
            gs.GuidelinesX.Add(rect.X + (pen.Thickness / 2));
            gs.GuidelinesY.Add(rect.Y + (pen.Thickness / 2));
            // Push and Pop are paired here, so the guideline set applies to this rectangle only.
            renderer.Context.PushGuidelineSet(gs);
            renderer.Context.DrawRectangle(brush, pen, rect);
            renderer.Context.Pop();
        }

        /// <summary>
        /// Draws an X of half-size radius centred on point; guidelines at both diagonal corners
        /// snap its ends.
        /// </summary>
        private void DrawWallCross(MapViewRenderer renderer, Pen pen, Point point, double radius)
        {
            var white = new Pen(s_WhiteBrush, pen.Thickness);
            var gs = new GuidelineSet();
            var begin = point + new Vector(-radius, -radius);
            var end = point + new Vector(radius, radius);
            gs.GuidelinesX.Add(begin.X);
            gs.GuidelinesY.Add(begin.Y);
            gs.GuidelinesX.Add(end.X);
            gs.GuidelinesY.Add(end.Y);
            renderer.Context.PushGuidelineSet(gs);
            // Each diagonal is stroked with a white pen of the same thickness first, then with the
            // given pen on top.
            renderer.Context.DrawLine(white, begin, end);
            renderer.Context.DrawLine(pen, begin, end);

            begin = point + new Vector(-radius, radius);
            end = point + new Vector(radius, -radius);
            renderer.Context.DrawLine(white, begin, end);
            renderer.Context.DrawLine(pen, begin, end);
            renderer.Context.Pop();
        }

        /// <summary>
        /// Drag step for a side or corner handle: it moves each wall's stored base points by the
        /// change from the old group box to the current one, and sets the shown points by the
        /// change from that box to the shifted box clipped to cs.
        /// </summary>
        public void MoveElementsBySideOrPoint(GroupSelectedConstructor groupSelectedConstructor, Dictionary<int, WallConstructor> wallConstructors, Vector offset, Vector shiftedOffset, Rect cs, bool isShift, double wallMinLength, MapViewWallJoints joints)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            // Copies are taken before Offset is assigned, so oldBounds keeps the box as it was
            // before this step and shiftedBounds starts from the same box.
            var oldBounds = new GroupSelectedConstructor(groupSelectedConstructor);
            var shiftedBounds = new GroupSelectedConstructor(groupSelectedConstructor);
            groupSelectedConstructor.Offset = offset;
            shiftedBounds.Offset = shiftedOffset;

            bool result = true;
            // First map: from oldBounds onto groupSelectedConstructor, now that its Offset is set.
            GetParametersMove(out double startX11, out double startX21, out double startKX11, out double startKX21, out double startY11, out double startY21, out double startKY11, out double startKY21, groupSelectedConstructor, oldBounds);
            // The shifted box is clamped into cs and, when isShift is true, fitted to its
            // Proportion by GetClipBounds.
            var clipBounds2 = GetClipBounds(shiftedBounds, cs, isShift);
            // Second map: from groupSelectedConstructor onto the clipped box; this map is applied
            // to points that the first map has already moved.
            GetParametersMove(out double startX12, out double startX22, out double startKX12, out double startKX22, out double startY12, out double startY22, out double startKY12, out double startKY22, clipBounds2, groupSelectedConstructor);
            foreach (var element in m_Aggregation.Elements)
            {
                if (element is MapViewWallElement wall && wallConstructors.TryGetValue(wall.Id, out var constructor))
                {
                    // Begin and End move for every matched wall even when a check has failed, so
                    // the constructors always follow the drag.
                    constructor.Begin = GetOffsetPoint(constructor.Begin, startX11, startX21, startKX11, startKX21, startY11, startY21, startKY11, startKY21);
                    constructor.End = GetOffsetPoint(constructor.End, startX11, startX21, startKX11, startKX21, startY11, startY21, startKY11, startKY21);
                    // BeginCurrent and EndCurrent use the Begin and End just updated, which is why
                    // the first map must be applied first.
                    constructor.BeginCurrent = GetOffsetPoint(constructor.Begin, startX12, startX22, startKX12, startKX22, startY12, startY22, startKY12, startKY22);
                    constructor.EndCurrent = GetOffsetPoint(constructor.End, startX12, startX22, startKX12, startKX22, startY12, startY22, startKY12, startKY22);
                    // After the first failure the remaining walls are no longer checked, but their
                    // constructors are still updated.
                    if (result)
                    {
                        var valueJoint1 = joints.GetValueJoints(wall, JointType.Start);
                        var valueJoint2 = joints.GetValueJoints(wall, JointType.End);
                        result = Shaper.CheckLengthWall(constructor.BeginCurrent, constructor.EndCurrent, valueJoint1, valueJoint2, m_Aggregation.Elements.ToList(), wallMinLength) && Shaper.CheckCsIncludeBentWall(constructor.BeginCurrent, constructor.EndCurrent, wall.Bend, valueJoint1, valueJoint2, m_Aggregation.Elements.ToList(), cs);
                    }
                }
            }

            if (result)
            {
                // The walls are written only if every checked wall passed; otherwise they keep
                // their old points while the constructors hold the attempted ones.
                foreach (var element in m_Aggregation.Elements)
                {
                    if (element is MapViewWallElement wall && wallConstructors.TryGetValue(wall.Id, out var constructor))
                    {
                        wall.StartPoint = constructor.BeginCurrent;
                        wall.EndPoint = constructor.EndCurrent;
                        // Only this move method calls UpdatedCheckBend before the joints are
                        // updated.
                        wall.UpdatedCheckBend();
                        joints.UpdatedPointsWallJoints(wall, m_Aggregation.Elements.ToList());
                    }
                }
            }
        }
        /// <summary>
        /// Drag step for moving the whole group: base points move by offset, while the shown points
        /// use shiftedOffset and are clipped into cs.
        /// </summary>
        public void MoveElements(Dictionary<int, WallConstructor> wallConstructors, Vector offset, Vector shiftedOffset, Rect cs, double wallMinLength, MapViewWallJoints joints)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            bool result = true;
            foreach (var element in m_Aggregation.Elements)
            {
                if (element is MapViewWallElement wall && wallConstructors.TryGetValue(wall.Id, out var constructor))
                {
                    // These sums use Begin and End before the += below, so the shown points are
                    // the previous base points plus shiftedOffset.
                    var begin = constructor.Begin + shiftedOffset;
                    var end = constructor.End + shiftedOffset;
                    constructor.Begin += offset;
                    constructor.End += offset;
                    // Each end point is clipped into cs separately, so a wall pushed against the
                    // border can get shorter; the length check that follows can reject that.
                    constructor.BeginCurrent = MathShape.ClipPointInRectangle(begin, cs);
                    constructor.EndCurrent = MathShape.ClipPointInRectangle(end, cs);
                    if (result)
                    {
                        var valueJoint1 = joints.GetValueJoints(wall, JointType.Start);
                        var valueJoint2 = joints.GetValueJoints(wall, JointType.End);
                        result = Shaper.CheckLengthWall(constructor.BeginCurrent, constructor.EndCurrent,
                               valueJoint1, valueJoint2,
                               m_Aggregation.Elements.ToList(), wallMinLength) &&
                           Shaper.CheckCsIncludeBentWall(constructor.BeginCurrent, constructor.EndCurrent,
                               wall.Bend, valueJoint1, valueJoint2,
                               m_Aggregation.Elements.ToList(), cs);
                    }
                }
            }

            // As in MoveElementsBySideOrPoint, the walls change only when every checked wall
            // passed, and the constructors are updated either way.
            if (result)
            {
                foreach (var element in m_Aggregation.Elements)
                {
                    if (element is MapViewWallElement wall && wallConstructors.TryGetValue(wall.Id, out var constructor))
                    {
                        wall.StartPoint = constructor.BeginCurrent;
                        wall.EndPoint = constructor.EndCurrent;
                        joints.UpdatedPointsWallJoints(wall, m_Aggregation.Elements.ToList());
                    }
                }
            }
        }

        /// <summary>
        /// Applies the X and Y maps made by GetParametersMove to one point.
        /// </summary>
        public static Point GetOffsetPoint(Point value, double x1, double x2, double koefX1, double koefX2, double y1, double y2, double koefY1, double koefY2)
        {
            return new Point(
                GetOffsetValue(value.X,x1, x2, koefX1, koefX2),
                 GetOffsetValue(value.Y, y1, y2, koefY1, koefY2));
        }

        /// <summary>
        /// Maps value linearly from the old span onto the new one; with old 0..10 and new 5..15
        /// (start1 10, start2 5, koef1 −0.5, koef2 2), value 5 gives |5−10| = 5, then 10 − 2.5 =
        /// 7.5, then |7.5−5| × 2 = 5, so the result is 10.
        /// </summary>
        private static double GetOffsetValue(double value, double start1, double start2, double koef1, double koef2)
        {
            return start2 + Math.Abs((start1 + Math.Abs((value - start1)) * koef1) - start2) * koef2;
        }

        /// <summary>
        /// Builds the X and Y maps that take oldBounds onto bounds, for GroupSelectedConstructor
        /// boxes.
        /// </summary>
        public static void GetParametersMove(out double x1, out double x2, out double koefX1, out double koefX2, out double y1, out double y2, out double koefY1, out double koefY2, GroupSelectedConstructor bounds, GroupSelectedConstructor oldBounds)
        {
            GetParametersMove(out x1, out x2, out koefX1, out koefX2, bounds.Left, bounds.Right, oldBounds.Left, oldBounds.Right);
            GetParametersMove(out y1, out y2, out koefY1, out koefY2, bounds.Top, bounds.Bottom, oldBounds.Top, oldBounds.Bottom);
        }
        /// <summary>
        /// Same as above, for Rect boxes.
        /// </summary>
        public static void GetParametersMove(out double x1, out double x2, out double koefX1, out double koefX2, out double y1, out double y2, out double koefY1, out double koefY2, Rect bounds, Rect oldBounds)
        {
            GetParametersMove(out x1, out x2, out koefX1, out koefX2, bounds.Left, bounds.Right, oldBounds.Left, oldBounds.Right);
            GetParametersMove(out y1, out y2, out koefY1, out koefY2, bounds.Top, bounds.Bottom, oldBounds.Top, oldBounds.Bottom);
        }

        /// <summary>
        /// Builds a map with maxOld as the pivot: start1 = maxOld and start2 = min; example: old
        /// 0..10 and new 0..20 give koef1 −1 and koef2 2, so 5 maps to 10 and 10 maps to 20.
        /// </summary>
        private static void GetParametersMove(out double start1, out double start2, out double koef1, out double koef2, double min, double max, double minOld, double maxOld)
        {
            start1 = maxOld;
            start2 = min;
            // A zero-width old span would divide by zero, so koef1 becomes −1 instead.
            koef1 = maxOld - minOld == 0 ? -1 : -(maxOld - min) / Math.Abs(maxOld - minOld);
            // When the new minimum equals the old maximum the division is skipped and koef2 is 1.
            koef2 = maxOld == min ? 1 : Math.Abs(max - min) / (maxOld - min);
        }
        /// <summary>
        /// Clamps every edge of bounds into cs; when isProportion is true it then adjusts the free
        /// edges so width/height equals bounds.Proportion, according to which handle bounds.Type
        /// names.
        /// </summary>
        private GroupSelectedConstructor GetClipBounds(GroupSelectedConstructor bounds, Rect cs, bool isProportion)
        {
            // Each edge is held between the near and far sides of cs, so a box dragged outside is
            // squeezed against the border.
            var clipBounds = new GroupSelectedConstructor(
                            Math.Max(Math.Min(bounds.Left, cs.Right), cs.Left),
                            Math.Max(Math.Min(bounds.Top, cs.Bottom), cs.Top),
                            Math.Max(Math.Min(bounds.Right, cs.Right), cs.Left),
                            Math.Max(Math.Min(bounds.Bottom, cs.Bottom), cs.Top),
                            GroupSelectedConstructor.MoveType.None,0,double.NaN);
            // Proportion is used as width / height, e.g. deltaX below compares |height| ×
            // Proportion with the width.
            if (isProportion)
            {
                double newWidth = clipBounds.Width;
                double newHeight = clipBounds.Height;
                switch (bounds.Type)
                {
                    // The top edge sets the height, and the width is grown or shrunk equally on
                    // both sides; example: cs 0..300, box 100..200 × 0..200, Proportion 1 gives
                    // deltaX 50, and the box becomes 50..250.
                    case GroupSelectedConstructor.MoveType.MoveTop:
                        {
                            double deltaX = (Math.Abs(newHeight) * bounds.Proportion - newWidth) / 2;
                            // If the right side would leave cs it is clamped and the left side
                            // moves out by the same amount, then the top is recomputed from the
                            // new width; with cs.Right 220 in the example, Right 220, Left 80 and
                            // Top 200 − 140 = 60.
                            if (clipBounds.Right + deltaX < cs.Left || cs.Right < clipBounds.Right + deltaX)
                            {
                                double temp = Math.Max(Math.Min(clipBounds.Right + deltaX, cs.Right), cs.Left);
                                clipBounds.Left -= (temp - clipBounds.Right);
                                clipBounds.Right = temp;
                                clipBounds.Top = clipBounds.Bottom - Math.Sign(newHeight) * Math.Abs(clipBounds.Right - clipBounds.Left) / bounds.Proportion;
                            }
                            else if (clipBounds.Left - deltaX < cs.Left || cs.Right < clipBounds.Left - deltaX)
                            {
                                // Same for the left side when the right side fits.
                                double temp = Math.Max(Math.Min(clipBounds.Left - deltaX, cs.Right), cs.Left);
                                clipBounds.Right -= (temp - clipBounds.Left);
                                clipBounds.Left = temp;
                                clipBounds.Top = clipBounds.Bottom - Math.Sign(newHeight) * Math.Abs(clipBounds.Right - clipBounds.Left) / bounds.Proportion;
                            }
                            else
                            {
                                // Neither side leaves cs, so both move out by deltaX, or in when
                                // deltaX is negative.
                                clipBounds.Right += deltaX;
                                clipBounds.Left -= deltaX;
                            }

                            break;
                        }
                    // Same as MoveTop, except that the fixed edge is Top and Bottom is recomputed.
                    case GroupSelectedConstructor.MoveType.MoveBottom:
                        {
                            double deltaX = (Math.Abs(newHeight) * bounds.Proportion - newWidth) / 2;
                            if (clipBounds.Right + deltaX < cs.Left || cs.Right < clipBounds.Right + deltaX)
                            {
                                double temp = Math.Max(Math.Min(clipBounds.Right + deltaX, cs.Right), cs.Left);
                                clipBounds.Left -= (temp - clipBounds.Right);
                                clipBounds.Right = temp;
                                clipBounds.Bottom = clipBounds.Top + Math.Sign(newHeight) * Math.Abs(clipBounds.Right - clipBounds.Left) / bounds.Proportion;
                            }
                            else if (clipBounds.Left - deltaX < cs.Left || cs.Right < clipBounds.Left - deltaX)
                            {
                                double temp = Math.Max(Math.Min(clipBounds.Left - deltaX, cs.Right), cs.Left);
                                clipBounds.Right -= (temp - clipBounds.Left);
                                clipBounds.Left = temp;
                                clipBounds.Bottom = clipBounds.Top + Math.Sign(newHeight) * Math.Abs(clipBounds.Right - clipBounds.Left) / bounds.Proportion;
                            }
                            else
                            {
                                clipBounds.Right += deltaX;
                                clipBounds.Left -= deltaX;
                            }

                            break;
                        }
                    // The left edge sets the width, and the height is grown or shrunk equally at
                    // top and bottom by deltaY = (|width| / Proportion − height) / 2.
                    case GroupSelectedConstructor.MoveType.MoveLeft:
                        {
                            double deltaY = (Math.Abs(newWidth) / bounds.Proportion - newHeight) / 2;
                            if (clipBounds.Bottom + deltaY < cs.Top || cs.Bottom < clipBounds.Bottom + deltaY)
                            {
                                // A bottom edge leaving cs is clamped, the top moves by the same
                                // amount, and Left is recomputed from the new height.
                                double temp = Math.Max(Math.Min(clipBounds.Bottom + deltaY, cs.Bottom), cs.Top);
                                clipBounds.Top -= (temp - clipBounds.Bottom);
                                clipBounds.Bottom = temp;
                                clipBounds.Left = clipBounds.Right - Math.Sign(newWidth) * Math.Abs(clipBounds.Bottom - clipBounds.Top) * bounds.Proportion;
                            }
                            else if (clipBounds.Top - deltaY < cs.Top || cs.Bottom < clipBounds.Top - deltaY)
                            {
                                double temp = Math.Max(Math.Min(clipBounds.Top - deltaY, cs.Bottom), cs.Top);
                                clipBounds.Bottom -= (temp - clipBounds.Top);
                                clipBounds.Top = temp;
                                clipBounds.Left = clipBounds.Right - Math.Sign(newWidth) * Math.Abs(clipBounds.Bottom - clipBounds.Top) * bounds.Proportion;
                            }
                            else
                            {
                                clipBounds.Bottom += deltaY;
                                clipBounds.Top -= deltaY;
                            }

                            break;
                        }
                    // Same as MoveLeft, except that the fixed edge is Left and Right is
                    // recomputed.
                    case GroupSelectedConstructor.MoveType.MoveRight:
                        {
                            double deltaY = (Math.Abs(newWidth) / bounds.Proportion - newHeight) / 2;
                            if (clipBounds.Bottom + deltaY < cs.Top || cs.Bottom < clipBounds.Bottom + deltaY)
                            {
                                double temp = Math.Max(Math.Min(clipBounds.Bottom + deltaY, cs.Bottom), cs.Top);
                                clipBounds.Top -= (temp - clipBounds.Bottom);
                                clipBounds.Bottom = temp;
                                clipBounds.Right = clipBounds.Left + Math.Sign(newWidth) * Math.Abs(clipBounds.Bottom - clipBounds.Top) * bounds.Proportion;
                            }
                            else if (clipBounds.Top - deltaY < cs.Top || cs.Bottom < clipBounds.Top - deltaY)
                            {
                                double temp = Math.Max(Math.Min(clipBounds.Top - deltaY, cs.Bottom), cs.Top);
                                clipBounds.Bottom -= (temp - clipBounds.Top);
                                clipBounds.Top = temp;
                                clipBounds.Right = clipBounds.Left + Math.Sign(newWidth) * Math.Abs(clipBounds.Bottom - clipBounds.Top) * bounds.Proportion;
                            }
                            else
                            {
                                clipBounds.Bottom += deltaY;
                                clipBounds.Top -= deltaY;
                            }

                            break;
                        }
                    // deltaX and deltaY are the Left and Top the box would need to match its
                    // height and its width; the sign factors keep the direction of newWidth and
                    // newHeight.
                    case GroupSelectedConstructor.MoveType.MoveTopLeft:
                        {
                            double deltaX = clipBounds.Right - Math.Sign(newWidth) * Math.Abs(newHeight) * bounds.Proportion;
                            double deltaY = clipBounds.Bottom - Math.Sign(newHeight) * Math.Abs(newWidth) / bounds.Proportion;
                            // A needed Left outside cs is clamped and Top is derived from the
                            // resulting width; a needed Top outside cs is handled the same way the
                            // other way round.
                            if (deltaX < cs.Left || cs.Right < deltaX)
                            {
                                clipBounds.Left = Math.Max(Math.Min(deltaX, cs.Right), cs.Left);
                                clipBounds.Top = clipBounds.Bottom - Math.Sign(newHeight) * Math.Abs(clipBounds.Right - clipBounds.Left) / bounds.Proportion;
                            }
                            else if (deltaY < cs.Top || cs.Bottom < deltaY)
                            {
                                clipBounds.Top = Math.Max(Math.Min(deltaY, cs.Bottom), cs.Top);
                                clipBounds.Left = clipBounds.Right - Math.Sign(newWidth) * Math.Abs(clipBounds.Bottom - clipBounds.Top) * bounds.Proportion;
                            }
                            else if (bounds.Proportion < Math.Abs(newWidth / newHeight))
                            {
                                // A box wider than Proportion gets its Left moved so the width
                                // matches the height; a taller one gets its Top moved; an exact
                                // match, or NaN from 0/0, changes nothing.
                                clipBounds.Left = deltaX;
                            }
                            else if (Math.Abs(newWidth / newHeight) < bounds.Proportion)
                            {
                                clipBounds.Top = deltaY;
                            }

                            break;
                        }
                    // The same clamping as MoveTopLeft, moving Right and Top; when both fit, a box
                    // narrower than Proportion gets Right set to deltaX and a wider one gets Top
                    // set to deltaY.
                    case GroupSelectedConstructor.MoveType.MoveTopRight:
                        {
                            double deltaX = clipBounds.Left + Math.Sign(newWidth) * Math.Abs(newHeight) * bounds.Proportion;
                            double deltaY = clipBounds.Bottom - Math.Sign(newHeight) * Math.Abs(newWidth) / bounds.Proportion;
                            if (deltaX < cs.Left || cs.Right < deltaX)
                            {
                                clipBounds.Right = Math.Max(Math.Min(deltaX, cs.Right), cs.Left);
                                clipBounds.Top = clipBounds.Bottom - Math.Sign(newHeight) * Math.Abs(clipBounds.Right - clipBounds.Left) / bounds.Proportion;
                            }
                            else if (deltaY < cs.Top || cs.Bottom < deltaY)
                            {
                                clipBounds.Top = Math.Max(Math.Min(deltaY, cs.Bottom), cs.Top);
                                clipBounds.Right = clipBounds.Left + Math.Sign(newWidth) * Math.Abs(clipBounds.Bottom - clipBounds.Top) * bounds.Proportion;
                            }
                            else if (Math.Abs(newWidth / newHeight) < bounds.Proportion)
                            {
                                clipBounds.Right = deltaX;
                            }
                            else if (bounds.Proportion < Math.Abs(newWidth / newHeight))
                            {
                                clipBounds.Top = deltaY;
                            }

                            break;
                        }
                    // As MoveTopLeft, but the box moves Left and Bottom, building the height down
                    // from Top.
                    case GroupSelectedConstructor.MoveType.MoveBottomLeft:
                        {
                            double deltaX = clipBounds.Right - Math.Sign(newWidth) * Math.Abs(newHeight) * bounds.Proportion;
                            double deltaY = clipBounds.Top + Math.Sign(newHeight) * Math.Abs(newWidth) / bounds.Proportion;
                            if (deltaX < cs.Left || cs.Right < deltaX)
                            {
                                clipBounds.Left = Math.Max(Math.Min(deltaX, cs.Right), cs.Left);
                                clipBounds.Bottom = clipBounds.Top + Math.Sign(newHeight) * Math.Abs(clipBounds.Right - clipBounds.Left) / bounds.Proportion;
                            }
                            else if (deltaY < cs.Top || cs.Bottom < deltaY)
                            {
                                clipBounds.Bottom = Math.Max(Math.Min(deltaY, cs.Bottom), cs.Top);
                                clipBounds.Left = clipBounds.Right - Math.Sign(newWidth) * Math.Abs(clipBounds.Bottom - clipBounds.Top) * bounds.Proportion;
                            }
                            else if (bounds.Proportion < Math.Abs(newWidth / newHeight))
                            {
                                clipBounds.Left = deltaX;
                            }
                            else if (Math.Abs(newWidth / newHeight) < bounds.Proportion)
                            {
                                clipBounds.Bottom = deltaY;
                            }

                            break;
                        }
                    // As MoveTopLeft, but the box moves Right and Bottom, building from the Left
                    // and Top edges.
                    case GroupSelectedConstructor.MoveType.MoveBottomRight:
                        {
                            double deltaX = clipBounds.Left + Math.Sign(newWidth) * Math.Abs(newHeight) * bounds.Proportion;
                            double deltaY = clipBounds.Top + Math.Sign(newHeight) * Math.Abs(newWidth) / bounds.Proportion;
                            if (deltaX < cs.Left || cs.Right < deltaX)
                            {
                                clipBounds.Right = Math.Max(Math.Min(deltaX, cs.Right), cs.Left);
                                clipBounds.Bottom = clipBounds.Top + Math.Sign(newHeight) * Math.Abs(clipBounds.Right - clipBounds.Left) / bounds.Proportion;
                            }
                            else if (deltaY < cs.Top || cs.Bottom < deltaY)
                            {
                                clipBounds.Bottom = Math.Max(Math.Min(deltaY, cs.Bottom), cs.Top);
                                clipBounds.Right = clipBounds.Left + Math.Sign(newWidth) * Math.Abs(clipBounds.Bottom - clipBounds.Top) * bounds.Proportion;
                            }
                            else if (bounds.Proportion < Math.Abs(newWidth / newHeight))
                            {
                                clipBounds.Right = deltaX;
                            }
                            else if (Math.Abs(newWidth / newHeight) < bounds.Proportion)
                            {
                                clipBounds.Bottom = deltaY;
                            }

                            break;
                        }
                }
            }

            return clipBounds;
        }

        /// <summary>
        /// Returns true as soon as one of the given elements is in the group, so an empty array
        /// gives false; a null array throws ParameterException.
        /// </summary>
        public bool ContainsAllElements(MapViewElement[] elements)
        {
            if (elements == null)
            {
                throw new ParameterException("elements", elements);
            }

            var result = false;
            foreach (var element in elements)
            {
                if (m_Aggregation.Elements.Contains(element))
                {
                    result = true;
                    break;
                }
            }

            return result;
        }
    }

}
