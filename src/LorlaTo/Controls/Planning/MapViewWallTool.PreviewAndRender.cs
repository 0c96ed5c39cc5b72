/*
 * Draws the wall tool's scene and rewrites wall lists and joint sets for the live preview. The
 * split helpers cut a wall into pieces inside an element list, in place. Each keeps the list order
 * and moves the wall's existing joints in the given MapViewWallJoints onto the right piece. Render
 * updates corners of selected walls not yet in the plan, then picks the preview or the stored
 * joint topology. It then draws every plan wall with a visual state flag, and over them the
 * selection outlines, joint rhombs, crosses, size labels, hover highlight, rubber-band rectangle
 * and auxiliary guide lines. The group selection is drawn last, on top of everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using MathShape = LorlaTo.Controls.MathShape;

namespace LorlaTo.Controls.Planning
{
	public partial class MapViewWallTool : MapViewTool, IDisposable
	{
        /// <summary>
        /// Only acts when the wall is straight and is in elements. It finds endpoints of other
        /// Wall, Door and Window elements that touch the wall's body, cuts the wall at those points
        /// and puts the pieces in its place. Pieces are joined end to start, and each neighbor is
        /// joined to the end of the piece before its point. If nothing qualifies, elements and
        /// previewJoints are left unchanged.
        /// </summary>
        private void SplitDraggedWallForPreview(List<MapViewElement> elements, MapViewWallJoints previewJoints, MapViewWallElement wall)
        {
            // Each entry keeps its distance from the wall's start, so the cut points can later be
            // ordered along the wall.
            var dropped = new List<(double Distance, Point JointPoint, MapViewWallElement Neighbor, JointType NeighborJointType)>();
            // The Contains check also makes sure IndexOf at the end finds the wall.
            if (wall.Bend == 0 && elements.Contains(wall))
            {
                foreach (var element in elements)
                {
                    var neighbor = element as MapViewWallElement;
                    // Skips the wall itself, other element types, walls in
                    // m_OverlappingWallElements and walls lying wholly on this one, whose
                    // endpoints would otherwise count as body joints.
                    if (neighbor != null &&
                        !ReferenceEquals(neighbor, wall) &&
                        (neighbor.Type == WallElementType.Wall || neighbor.Type == WallElementType.Door || neighbor.Type == WallElementType.Window) &&
                        !m_OverlappingWallElements.Contains(neighbor) &&
                        !IsWallFullyCoveredBy(neighbor, wall))
                    {
                        var neighborPoints = new[] { neighbor.StartPoint, neighbor.EndPoint };
                        var neighborJointTypes = new[] { JointType.Start, JointType.End };
                        for (int i = 0; i < neighborPoints.Length; i++)
                        {
                            var projection = MathShape.ProjectionPointOnLine(neighborPoints[i], wall.StartPoint, wall.EndPoint);
                            // An endpoint counts when it is within tolerance of its projection and
                            // the projection lies inside the segment. The projection must not
                            // match either wall end to 3 decimals, and no joint to the wall may
                            // exist yet. Example: wall (0,0)-(100,0) and endpoint (40,0.5) give
                            // projection (40,0) at distance 0.5 and a stored distance of 40.
                            if (MathShape.LengthLine(neighborPoints[i], projection) <= WALL_BODY_JOINT_TOLERANCE &&
                                MathShape.IsContainsLinePoint(wall.StartPoint, wall.EndPoint, projection) &&
                                !Shaper.IsEqualPointsRounding(projection, wall.StartPoint, 3) &&
                                !Shaper.IsEqualPointsRounding(projection, wall.EndPoint, 3) &&
                                !previewJoints.ContainsJoints(neighbor, neighborJointTypes[i], wall))
                            {
                                dropped.Add((MathShape.LengthLine(wall.StartPoint, projection), projection, neighbor, neighborJointTypes[i]));
                            }
                        }
                    }
                }
            }

            if (0 < dropped.Count)
            {
                // Ascending distance from the start, so sections and pieces run from the wall's
                // start to its end.
                dropped.Sort((a, b) => a.Distance.CompareTo(b.Distance));
                var sections = new List<(Point SplitPoint, List<(MapViewWallElement Neighbor, JointType JointType)> Joints)>();
                foreach (var item in dropped)
                {
                    // Consecutive points equal to 3 decimals share one section, so several
                    // neighbors meeting at one spot make a single cut. Example: distances 40, 40,
                    // 70 give two sections, the first holding two joints.
                    if (sections.Count == 0 || !Shaper.IsEqualPointsRounding(item.JointPoint, sections[sections.Count - 1].SplitPoint, 3))
                    {
                        sections.Add((item.JointPoint, new List<(MapViewWallElement Neighbor, JointType JointType)>()));
                    }

                    sections[sections.Count - 1].Joints.Add((item.Neighbor, item.NeighborJointType));
                }

                // With n sections there are n+1 pieces. The first piece keeps the original start,
                // the last keeps the original end, and every inner piece spans two neighboring
                // split points.
                var parts = new List<MapViewWallElement>(sections.Count + 1);
                for (int i = 0; i <= sections.Count; i++)
                {
                    var part = new MapViewWallElement(wall, -1);
                    if (0 < i)
                    {
                        part.StartPoint = sections[i - 1].SplitPoint;
                    }
                    if (i < sections.Count)
                    {
                        part.EndPoint = sections[i].SplitPoint;
                    }
                    parts.Add(part);
                }

                // Joints that pointed at the original wall are moved: a Start joint goes to the
                // first piece and an End joint to the last. The entry is removed and added again
                // because the dictionary key changes.
                foreach (var dict in previewJoints.WallJoints)
                {
                    if (dict.TryGetValue(wall, out var draggedJointType))
                    {
                        dict.Remove(wall);
                        dict.Add(draggedJointType == JointType.Start ? parts[0] : parts[parts.Count - 1], draggedJointType);
                    }
                }

                // Each split point joins piece i's end to piece i+1's start. The neighbors meeting
                // there are joined to piece i's end.
                for (int i = 0; i < sections.Count; i++)
                {
                    previewJoints.AddJoint(parts[i], JointType.End, parts[i + 1], JointType.Start);
                    foreach (var joint in sections[i].Joints)
                    {
                        previewJoints.AddJoint(joint.Neighbor, joint.JointType, parts[i], JointType.End);
                    }
                }

                // The pieces take the wall's exact position, so element order is kept.
                int index = elements.IndexOf(wall);
                elements.RemoveAt(index);
                elements.InsertRange(index, parts);
            }
        }

        /// <summary>
        /// Replaces separation by two copies. segment1 runs from the original start to
        /// endPointSegment1, and segment2 from startPointSegment2 to the original end. separation
        /// must be in elements: otherwise IndexOf returns -1 and RemoveAt throws
        /// ArgumentOutOfRangeException. No joint is added between the two segments.
        /// </summary>
        private static (MapViewWallElement Segment1, MapViewWallElement Segment2) SplitSeparationWallForPreview(List<MapViewElement> elements, MapViewWallJoints previewJoints, MapViewWallElement separation, Point endPointSegment1, Point startPointSegment2)
        {
            var segment1 = new MapViewWallElement(separation, -1);
            segment1.EndPoint = endPointSegment1;
            var segment2 = new MapViewWallElement(separation, -1);
            segment2.StartPoint = startPointSegment2;

            // For arc walls we must recompute bend per sub-segment using the parent's chord
            // (start→end) and the parent's bend, so sub-arcs visually match the original.
            if (separation.Bend != 0.0)
            {
                var bend1 = Shaper.GetArcSegmentBend(segment1.StartPoint, segment1.EndPoint, separation.StartPoint, separation.EndPoint, separation.Bend);
                var bend2 = Shaper.GetArcSegmentBend(segment2.StartPoint, segment2.EndPoint, separation.StartPoint, separation.EndPoint, separation.Bend);
                // The value from GetArcSegmentBend is multiplied by 180/π before it is stored in
                // Bend.
                segment1.Bend = bend1 * 180.0 / Math.PI;
                segment2.Bend = bend2 * 180.0 / Math.PI;
            }

            // A Start joint on the original moves to segment1 and an End joint to segment2,
            // matching which segment kept that original end.
            foreach (var dict in previewJoints.WallJoints)
            {
                if (dict.TryGetValue(separation, out var separationJointType))
                {
                    dict.Remove(separation);
                    dict.Add(separationJointType == JointType.Start ? segment1 : segment2, separationJointType);
                }
            }

            // The two segments fill the original's slot in order, and both are returned to the
            // caller.
            int index = elements.IndexOf(separation);
            elements.RemoveAt(index);
            elements.Insert(index, segment1);
            elements.Insert(index + 1, segment2);

            return (segment1, segment2);
        }

        /// <summary>
        /// Cuts a host wall into three copies: start to nearPoint, nearPoint to farPoint, and
        /// farPoint to the original end. Unlike the two-way split, the bend of each copy is always
        /// recomputed, even when the host is straight. The host must be in elements, or
        /// RemoveAt(-1) throws.
        /// </summary>
        private static (MapViewWallElement Arc1, MapViewWallElement Arc2, MapViewWallElement Arc3) SplitArcHostAtTwoPointsForPreview(
            List<MapViewElement> elements,
            MapViewWallJoints previewJoints,
            MapViewWallElement separation,
            Point nearPoint,
            Point farPoint)
        {
            var arc1 = new MapViewWallElement(separation, -1);
            arc1.EndPoint = nearPoint;
            var arc2 = new MapViewWallElement(separation, -1);
            arc2.StartPoint = nearPoint;
            arc2.EndPoint = farPoint;
            var arc3 = new MapViewWallElement(separation, -1);
            arc3.StartPoint = farPoint;

            var bend1 = Shaper.GetArcSegmentBend(arc1.StartPoint, arc1.EndPoint, separation.StartPoint, separation.EndPoint, separation.Bend);
            var bend2 = Shaper.GetArcSegmentBend(arc2.StartPoint, arc2.EndPoint, separation.StartPoint, separation.EndPoint, separation.Bend);
            var bend3 = Shaper.GetArcSegmentBend(arc3.StartPoint, arc3.EndPoint, separation.StartPoint, separation.EndPoint, separation.Bend);
            arc1.Bend = bend1 * 180.0 / Math.PI;
            arc2.Bend = bend2 * 180.0 / Math.PI;
            arc3.Bend = bend3 * 180.0 / Math.PI;

            // Joints on the host's start move to arc1 and joints on its end to arc3. The middle
            // arc inherits none.
            foreach (var dict in previewJoints.WallJoints)
            {
                if (dict.TryGetValue(separation, out var separationJointType))
                {
                    dict.Remove(separation);
                    dict.Add(separationJointType == JointType.Start ? arc1 : arc3, separationJointType);
                }
            }

            int index = elements.IndexOf(separation);
            elements.RemoveAt(index);
            elements.Insert(index, arc1);
            elements.Insert(index + 1, arc2);
            elements.Insert(index + 2, arc3);

            return (arc1, arc2, arc3);
        }

        /// <summary>
        /// Adds the joint described by previewWallJoint, if it has a target, between the wall end
        /// and that target. If the target was split, as recorded in separations, a Start joint goes
        /// to the first segment (Item1) and an End joint to the second (Item2). An existing
        /// identical joint is not added twice.
        /// </summary>
        private static void AddPreviewJointToTopology(
            MapViewWallJoints previewJoints,
            Dictionary<MapViewWallElement, (MapViewWallElement, MapViewWallElement)> separations,
            MapViewWallElement wall,
            JointType wallJointType,
            PreviewWallJoint previewWallJoint)
        {
            if (previewWallJoint != null && previewWallJoint.Joint != null)
            {
                var other = previewWallJoint.Joint;
                if (separations.TryGetValue(other, out var splitSegments))
                {
                    other = previewWallJoint.Type == JointType.Start ? splitSegments.Item1 : splitSegments.Item2;
                }
                if (!previewJoints.ContainsJoints(wall, wallJointType, other))
                {
                    previewJoints.AddJoint(wall, wallJointType, other, previewWallJoint.Type);
                }
            }
        }

        /// <summary>
        /// Throws ParameterException for a null renderer or navigator, and draws nothing once the
        /// tool is disposed.
        /// </summary>
        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (renderer == null)
            {
                throw new BaseFramework.Exceptions.ParameterException(nameof(renderer), renderer);
            }
            if (navigator == null)
            {
                throw new BaseFramework.Exceptions.ParameterException(nameof(navigator), navigator);
            }

            if (!m_IsDisposed)
            {
                var navigatorBounds = renderer.GetRenderBounds(navigator);

                // Selected walls not in the plan are not part of the joint topology given to
                // SetWallsCorners below. So their extra corners are cleared and their four corners
                // are recomputed from the wall alone.
                foreach (var element in m_GroupSelectedElement.Aggregation.Elements)
                {
                    var wall = element as MapViewWallElement;
                    if (wall != null && !m_PlanningElement.Walls.Elements.Contains(wall))
                    {
                        wall.StartAdditionalCorner1 = null;
                        wall.StartAdditionalCorner2 = null;
                        wall.EndAdditionalCorner1 = null;
                        wall.EndAdditionalCorner2 = null;
                        wall.IsStrokedStartCorner1 = true;
                        wall.IsStrokedStartCorner2 = true;
                        wall.IsStrokedEndCorner1 = true;
                        wall.IsStrokedEndCorner2 = true;
                        Shaper.GetWallCorners(wall, out var startPoint1, out var startPoint2, out var endPoint1, out var endPoint2);
                        wall.StartCorner1 = startPoint1;
                        wall.StartCorner2 = startPoint2;
                        wall.EndCorner1 = endPoint1;
                        wall.EndCorner2 = endPoint2;
                    }
                }

                bool isDrag = IsDrag;

                var walls = m_PlanningElement.Walls.Elements.ToList();
                var overlappedWalls = new List<MapViewWallElement>();
                // ToList gives a separate list, so changes made to it while building the preview
                // never reach the plan's element collection. The preview topology is used only
                // while dragging and when HasPreviewWallTopology allows it, and overlappedWalls is
                // filled by that build.
                var wallJoints = (isDrag && HasPreviewWallTopology()) ? BuildPreviewWallTopology(walls, overlappedWalls) : m_Joints.WallJoints;
                MapViewWallJoints.SetWallsCorners(walls, wallJoints);
                foreach (var element in walls)
                {
                    var wall = element as MapViewWallElement;
                    if (wall != null)
                    {
                        var visualStateFlags = MapViewWallElement.VisualStateFlags.None;
                        // An overlapping wall gets the Overlapping flag only if the single
                        // selected wall covers it fully. Otherwise it stays None, even though it
                        // is in the overlapping set.
                        if (m_OverlappingWallElements.Contains(wall))
                        {
                            visualStateFlags = IsFullOverlappingWall(wall) ? MapViewWallElement.VisualStateFlags.Overlapping : MapViewWallElement.VisualStateFlags.None;
                        }
                        else
                        {
                            // Walls that are split targets, or that the preview build reported as
                            // overlapped, are drawn with the Separation flag.
                            if (ReferenceEquals(m_StartSeparationWallElement, wall) ||
                                ReferenceEquals(m_EndSeparationWallElement, wall) ||
                                overlappedWalls.Contains(wall))
                            {
                                visualStateFlags = MapViewWallElement.VisualStateFlags.Separation;
                            }
                        }
                        wall.Render(renderer, navigator, isDrag, visualStateFlags);
                    }
                }

                // dpiScale averages the X and Y factors. radius is 5·Scale clamped to [5,6] and
                // radiusCorner is 8·Scale clamped to [8,9]. Example: Scale 1.1 and DPI 1.25 give
                // radius 5.5, radiusCross round(2.75·1.25)/1.25 = 2.4, and then radius
                // round(6.875)/1.25 = 5.6.
                var dpiScale = ((renderer.DpiScale.DpiScaleX + renderer.DpiScale.DpiScaleY) / 2);
                var onePixelScale = 1 / dpiScale;
                var radius = Math.Max(5d, Math.Min(6, 5 * navigator.Scale));
                var radiusCorner = Math.Max(8d, Math.Min(9, 8 * navigator.Scale));
                var radiusCross = Math.Round(radius / 2 * renderer.DpiScale.DpiScaleX) / renderer.DpiScale.DpiScaleX;
                radius                             = Math.Round(radius * dpiScale) / dpiScale;
                // One device pixel wide at any DPI. strokeOffset, half of that, is used to put
                // guidelines on pixel centers.
                var activePen                      = new Pen(s_SelectedWallBrush, onePixelScale);
                var strokeOffset                   = onePixelScale / 2d;
                // When several placed walls are selected, outlines use a pen two device pixels
                // wide, and a group size box is drawn at the end.
                bool redGuideLine = IsPlacedGroupWallSelection();
                var activePenWithGrayGuideLine     = activePen;
                double redStrokeOffset             = 0.0;
                if (redGuideLine)
                {
                    redStrokeOffset                = 2 / dpiScale;
                    activePenWithGrayGuideLine = new Pen(s_SelectedWallBrush, redStrokeOffset);
                }

                // Hover highlight is suppressed during a drag.
                if (null != m_HoveredWallElement && !isDrag)
                {
                    DrawHoveredWallElements(renderer, navigator, radius);
                }

                if (0 < m_GroupSelectedElement.Count)
                {
                    // Selected walls that are not in the plan were skipped by the loop above, so
                    // they are drawn here.
                    foreach (var element in m_GroupSelectedElement.Aggregation.Elements)
                    {
                        if (element is MapViewWallElement wall)
                        {
                            if (!m_PlanningElement.Walls.Elements.Contains(wall))
                            {
                                wall.Render(renderer, navigator, isDrag);
                            }
                        }
                    }
                    for (int i = 0; i < m_GroupSelectedElement.Count; ++i)
                    {
                        if (m_GroupSelectedElement.Aggregation.Elements[i] is MapViewWallElement wall)
                        {
                            var begin = MathShape.GetRoundPoint(navigator.GetTargetCoords(wall.StartPoint), renderer.DpiScale);
                            var end   = MathShape.GetRoundPoint(navigator.GetTargetCoords(wall.EndPoint), renderer.DpiScale);
                            // Guidelines offset by half the pen thickness snap the outline to
                            // device pixels. They are pushed before drawing and popped after.
                            var guidelines = new GuidelineSet();
                            guidelines.GuidelinesX.Add(begin.X + activePenWithGrayGuideLine.Thickness / 2);
                            guidelines.GuidelinesX.Add(end.X   + activePenWithGrayGuideLine.Thickness / 2);
                            guidelines.GuidelinesY.Add(begin.Y + activePenWithGrayGuideLine.Thickness / 2);
                            guidelines.GuidelinesY.Add(end.Y   + activePenWithGrayGuideLine.Thickness / 2);
                            renderer.Context.PushGuidelineSet(guidelines);
                            if (0.0 != wall.Bend)
                            {
                                var geometry = GetBendedWallCenterLine(begin, end, wall.Bend);
                                renderer.Context.DrawGeometry(null, activePenWithGrayGuideLine, geometry);
                            }
                            else
                            {
                                if (redGuideLine)
                                {
                                    renderer.Context.DrawLine(activePenWithGrayGuideLine, begin, end);
                                }
                                else
                                {
                                    // A single straight wall flagged CheckingStraightWall shows no
                                    // normal outline while dragging. The s_StraightWallPen line
                                    // drawn further down takes its place.
                                    if(!(wall.CheckingStraightWall && isDrag))
                                        renderer.Context.DrawLine(activePenWithGrayGuideLine, begin, end);
                                }
                            }
                            renderer.Context.Pop();
                            // Handles, separation marks, T-junction rhombs and the size label are
                            // shown only for a single selection.
                            if (m_GroupSelectedElement.Count == 1)
                            {
                                if (null != m_StartSeparationWallElement)
                                {
                                    DrawSeparationWallElement(renderer, navigator, m_StartSeparationWallElement, wall, radius, activePen);
                                }
                                if (null != m_EndSeparationWallElement && m_StartSeparationWallElement != m_EndSeparationWallElement)
                                {
                                    DrawSeparationWallElement(renderer, navigator, m_EndSeparationWallElement, wall, radius, activePen);
                                }
                                // The start rhomb is hidden when either preview joint targets this
                                // wall's start. Otherwise it is drawn, with the joint brush when
                                // IsWallHasJoint reports a joint and enlarged when the start is
                                // hovered.
                                if (null == m_Joints.StartPreviewWallJoint || !ReferenceEquals(m_Joints.StartPreviewWallJoint.Joint, wall) || m_Joints.StartPreviewWallJoint.Type != JointType.Start)
                                {
                                    if (null == m_Joints.EndPreviewWallJoint || !ReferenceEquals(m_Joints.EndPreviewWallJoint.Joint, wall) || m_Joints.EndPreviewWallJoint.Type != JointType.Start)
                                    {
                                        var brush = IsWallHasJoint(wall, JointType.Start, m_Joints.StartPreviewWallJoint, m_StartSeparationWallElement, m_EndSeparationWallElement) ? s_WallJointRhombBrush : s_WallUnjointRhombBrush;
                                        ShapeRenderer.DrawWallRhomb(renderer, brush, activePen, begin, wall.IsHoverBegin ? radiusCorner : radius);
                                        
                                        if (isDrag)
                                        {
                                            if (wall.CheckingStraightWall)
                                            {
                                                ShapeRenderer.DrawWallCross(renderer, s_StraightWallPen, begin, radiusCross);
                                            }
                                        }
                                    }
                                }
                                // Same rule for the end. The end rhomb is also only drawn when
                                // Distance is positive.
                                if (null == m_Joints.StartPreviewWallJoint || !ReferenceEquals(m_Joints.StartPreviewWallJoint.Joint, wall) || m_Joints.StartPreviewWallJoint.Type != JointType.End)
                                {
                                    if (null == m_Joints.EndPreviewWallJoint || !ReferenceEquals(m_Joints.EndPreviewWallJoint.Joint, wall) || m_Joints.EndPreviewWallJoint.Type != JointType.End)
                                    {
                                        if (0 < wall.Distance)
                                        {
                                            var brush = IsWallHasJoint(wall, JointType.End, m_Joints.EndPreviewWallJoint, m_EndSeparationWallElement, m_StartSeparationWallElement) ? s_WallJointRhombBrush : s_WallUnjointRhombBrush;
                                            ShapeRenderer.DrawWallRhomb(renderer, brush, activePen, end, wall.IsHoverEnd ? radiusCorner : radius);
                                            if (isDrag)
                                            {
                                                
                                                if (wall.CheckingStraightWall)
                                                {
                                                    ShapeRenderer.DrawWallCross(renderer, s_StraightWallPen, end, radiusCross); 
                                                }
                                            }
                                        }
                                    }
                                }
                                // For a non-shelf wall, marks T-junctions both ways. It checks
                                // endpoints of other Wall, Door and Window elements lying on this
                                // wall's body, then this wall's endpoints lying on their bodies.
                                // Walls fully covered by this one are skipped.
                                if (WallElementType.Shelf != wall.Type)
                                {
                                    foreach (var element in m_PlanningElement.Walls.Elements)
                                    {
                                        var element2 = element as MapViewWallElement;
                                        if (null != element2 && !ReferenceEquals(element2, wall) && (element2.Type == WallElementType.Wall || element2.Type == WallElementType.Door || element2.Type == WallElementType.Window))
                                        {
                                            if (!IsWallFullyCoveredBy(element2, wall))
                                            {
                                                var points = new[] { element2.StartPoint, element2.EndPoint };
                                                foreach (var point in points)
                                                {
                                                    var position = MathShape.ProjectionPointOnLine(point, wall.StartPoint, wall.EndPoint);
                                                    if (MathShape.LengthLine(point, position) < WALL_BODY_JOINT_TOLERANCE && MathShape.IsContainsLinePoint(wall.StartPoint, wall.EndPoint, position))
                                                    {
                                                        var brush = ShouldUseJointRhombBrush(wall, point, isDrag) ? s_WallJointRhombBrush : s_WallUnjointRhombBrush;
                                                        ShapeRenderer.DrawWallRhomb(renderer, brush, activePen, MathShape.GetRoundPoint(navigator.GetTargetCoords(point), renderer.DpiScale), radius);
                                                    }
                                                }
                                                points = new[] { wall.StartPoint, wall.EndPoint };
                                                foreach (var point in points)
                                                {
                                                    var position = MathShape.ProjectionPointOnLine(point, element2.StartPoint, element2.EndPoint);
                                                    if (MathShape.LengthLine(point, position) < WALL_BODY_JOINT_TOLERANCE && MathShape.IsContainsLinePoint(element2.StartPoint, element2.EndPoint, position))
                                                    {
                                                        var brush = ShouldUseJointRhombBrush(wall, point, isDrag) ? s_WallJointRhombBrush : s_WallUnjointRhombBrush;
                                                        ShapeRenderer.DrawWallRhomb(renderer, brush, activePen, MathShape.GetRoundPoint(navigator.GetTargetCoords(point), renderer.DpiScale), radius);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // The cross sits at the midpoint of the straight start-to-end
                                // chord, also for bent walls.
                                var p1 = new Point((wall.StartPoint.X + wall.EndPoint.X) / 2, (wall.StartPoint.Y + wall.EndPoint.Y) / 2);
                                ShapeRenderer.DrawWallCross(renderer, activePen, MathShape.GetRoundPoint(navigator.GetTargetCoords(p1), renderer.DpiScale), radiusCross);
                                if (isDrag)
                                {
                                    if (wall.CheckingStraightWall)
                                    {
                                        renderer.Context.PushGuidelineSet(guidelines);
                                        renderer.Context.DrawLine(s_StraightWallPen, begin, end);
                                        renderer.Context.Pop();
                                    }
                                    
                                }
                                // Called with the wall's Length as width and Width as height.
                                DrawBoxSize(renderer, navigator, begin, end, wall.Length, wall.Width);
                            }
                        }
                    }
                    // One size box around all selected walls when the selection consists of
                    // several placed walls.
                    if (redGuideLine)
                    {
                        ShapeRenderer.DrawBoxSize(renderer, navigator, m_GroupSelectedElement.Aggregation.Elements.ToArray(), s_SelectedWallBrush, m_Scale);
                    }
                }
                else
                {
                    // With nothing selected, only the Wall, Door and Window modes draw a marker.
                    // It goes at the snapped start joint target, or else at the separation point.
                    // Other modes draw nothing here.
                    switch (m_WallToolModeType)
                    {
                        case MapViewWallToolModeType.Wall:
                        case MapViewWallToolModeType.Door:
                        case MapViewWallToolModeType.Window:
                            {
                                if (null != m_Joints.StartPreviewWallJoint)
                                {
                                    switch (m_Joints.StartPreviewWallJoint.Type)
                                    {
                                        case JointType.Start:
                                            {
                                                ShapeRenderer.DrawWallRhomb(renderer, s_WallJointRhombBrush, activePen, MathShape.GetRoundPoint(navigator.GetTargetCoords(m_Joints.StartPreviewWallJoint.Joint.StartPoint), renderer.DpiScale), radius);
                                                break;
                                            }
                                        case JointType.End:
                                            {
                                                ShapeRenderer.DrawWallRhomb(renderer, s_WallJointRhombBrush, activePen, MathShape.GetRoundPoint(navigator.GetTargetCoords(m_Joints.StartPreviewWallJoint.Joint.EndPoint), renderer.DpiScale), radius);
                                                break;
                                            }
                                    }
                                }
                                else if (null != m_StartSeparationWallElement && m_SeparationPoint.HasValue)
                                {
                                    ShapeRenderer.DrawWallRhomb(renderer, s_WallJointRhombBrush, activePen, MathShape.GetRoundPoint(navigator.GetTargetCoords(m_SeparationPoint.Value), renderer.DpiScale), radius);
                                }
                                break;
                            }
                    }
                }
                // The rubber-band rectangle is snapped with guidelines like the wall outlines.
                if (m_IsMultiSelect && null != m_MultiSelect)
                {
                    var bounds = m_MultiSelect.Bounds;
                    var guidelines = new GuidelineSet();
                    guidelines.GuidelinesX.Add(bounds.X + strokeOffset);
                    guidelines.GuidelinesY.Add(bounds.Y + strokeOffset);
                    renderer.Context.PushGuidelineSet(guidelines);
                    renderer.Context.DrawRectangle(s_MultiSelectionBrush, activePen, bounds);
                    renderer.Context.Pop();
                }
                foreach (var auxiliaryHorizontalLine in m_AuxiliaryHorizontalLines)
                {
                    var horizontalLine = new GuidelineSet();
                    var y = Math.Round((navigator.Y + auxiliaryHorizontalLine * navigator.Scale) * dpiScale) / dpiScale;
                    horizontalLine.GuidelinesY.Add(y + s_AuxiliaryLinePen.Thickness / 2);
                    renderer.Context.PushGuidelineSet(horizontalLine);
                    renderer.Context.DrawLine(s_AuxiliaryLinePen, new Point(navigatorBounds.Left, y), new Point(navigatorBounds.Right, y));
                    renderer.Context.Pop();
                }
                foreach (var auxiliaryVerticalLine in m_AuxiliaryVerticalLines)
                {
                    var verticalLine = new GuidelineSet();
                    var x = Math.Round((navigator.X + auxiliaryVerticalLine * navigator.Scale) * dpiScale) / dpiScale;
                    verticalLine.GuidelinesX.Add(x + s_AuxiliaryLinePen.Thickness / 2);
                    renderer.Context.PushGuidelineSet(verticalLine);
                    renderer.Context.DrawLine(s_AuxiliaryLinePen, new Point(x, navigatorBounds.Top), new Point(x, navigatorBounds.Bottom));
                    renderer.Context.Pop();
                }
                m_GroupSelectedElement.Render(renderer, navigator);
            }
        }

        /// <summary>
        /// True only when exactly one element is selected, that element is a wall and it fully
        /// covers coveredWall.
        /// </summary>
        private bool IsFullOverlappingWall(MapViewWallElement coveredWall)
        {
            MapViewWallElement coveringWall;
            bool result = false;
            if (m_GroupSelectedElement.Count == 1)
            {
                if (m_GroupSelectedElement.Aggregation.Elements.FirstOrDefault() is MapViewWallElement selectedWall)
                {
                    coveringWall = selectedWall;
                    result = IsWallFullyCoveredBy(coveredWall, coveringWall);
                }
            }
            return result;
        }

        /// <summary>
        /// Symmetric test: true if either wall fully covers the other.
        /// </summary>
        private bool IsFullOverlappingWalls(MapViewWallElement element1, MapViewWallElement element2)
        {
            return IsWallFullyCoveredBy(element1, element2) || IsWallFullyCoveredBy(element2, element1);
        }

        /// <summary>
        /// A wall never covers itself, and only Wall, Door and Window types can be covered. Both
        /// covered endpoints must lie on the covering wall's start-to-end segment. Two straight
        /// walls then qualify, as in (20,0)-(60,0) on (0,0)-(100,0). A straight and a bent wall
        /// never qualify. Two bent walls qualify only with the same endpoints (to 3 decimals) and
        /// equal bend, or with swapped endpoints and negated bend.
        /// </summary>
        public bool IsWallFullyCoveredBy(MapViewWallElement coveredWall, MapViewWallElement coveringWall)
        {
            bool result = false;
            if (!ReferenceEquals(coveredWall, coveringWall))
            {
                if (coveredWall.Type == WallElementType.Wall || coveredWall.Type == WallElementType.Door || coveredWall.Type == WallElementType.Window)
                {
                    if (MathShape.IsContainsLinePoint(coveringWall.StartPoint, coveringWall.EndPoint, coveredWall.StartPoint) &&
                        MathShape.IsContainsLinePoint(coveringWall.StartPoint, coveringWall.EndPoint, coveredWall.EndPoint))
                    {
                        if (coveredWall.Bend != 0 || coveringWall.Bend == 0)
                        {
                            if (coveredWall.Bend == 0 || coveringWall.Bend != 0)
                            {
                                result = (coveredWall.Bend == 0 && coveringWall.Bend == 0) ||
                                         (Shaper.IsEqualPointsRounding(coveredWall.StartPoint, coveringWall.StartPoint, 3) &&
                                          Shaper.IsEqualPointsRounding(coveredWall.EndPoint, coveringWall.EndPoint, 3) &&
                                          coveredWall.Bend == coveringWall.Bend) ||
                                         (Shaper.IsEqualPointsRounding(coveredWall.StartPoint, coveringWall.EndPoint, 3) &&
                                          Shaper.IsEqualPointsRounding(coveredWall.EndPoint, coveringWall.StartPoint, 3) &&
                                          coveredWall.Bend == -coveringWall.Bend);
                            }
                        } 
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a single arc from begin to end, with radius from GetRadiusWallBend. A positive
        /// bend sweeps clockwise and a negative one counterclockwise. The large-arc flag is set
        /// when |bend| reaches π − 0.002.
        /// </summary>
        private PathGeometry GetBendedWallCenterLine(Point begin, Point end, double bend)
        {
            var ps = new PathFigure();
            ps.StartPoint = begin;
            var radius = Shaper.GetRadiusWallBend(begin, end, bend);
            var arc1 = new ArcSegment();
            arc1.Point = end;
            arc1.Size = new Size(radius, radius);
            arc1.SweepDirection = bend > 0 ? SweepDirection.Clockwise : SweepDirection.Counterclockwise;
            arc1.IsLargeArc = Math.Abs(bend) >= Math.PI - 0.002;
            ps.Segments.Add(arc1);

            var pg = new PathGeometry();
            pg.Figures.Add(ps);

            return pg;
        }

        /// <summary>
        /// True only when more than one element is selected and every one is a wall already in the
        /// plan.
        /// </summary>
        private bool IsPlacedGroupWallSelection()
        {
            bool result;
            if (m_GroupSelectedElement.Count > 1)
            {
                result = true;
                foreach (var element in m_GroupSelectedElement.Aggregation.Elements)
                {
                    var wall = element as MapViewWallElement;
                    if (wall is null || !m_PlanningElement.Walls.Elements.Contains(wall))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

       /// <summary>
       /// Formats "WxH" with both values divided by m_Scale and rounded to one decimal, using the
       /// current culture's separator. Example: 250 and 12 with m_Scale 100 give "2.5x0.1".
       /// </summary>
       private void DrawBoxSize(MapViewRenderer renderer, MapViewNavigator navigator, Point p1, Point p2, double width, double height)
        {
            string label = string.Format("{0}x{1}", Math.Round(width / m_Scale, 1), Math.Round(height / m_Scale, 1));
            ShapeRenderer.DrawBoxSize(renderer, navigator, p1, p2, label, s_SelectedWallBrush, height);
        }
        /// <summary>
        /// With Shift held, highlights every wall returned by GetWallElementJoints for the hovered
        /// wall. Otherwise only the hovered wall is highlighted. Selected walls get a one-pixel
        /// selection pen and other walls the hovered pen.
        /// </summary>
        private void DrawHoveredWallElements(MapViewRenderer renderer, MapViewNavigator navigator, double radius)
        {
            if (m_HoveredWallElement != null)
            {
                List<MapViewWallElement> wallElementJoints;
                if (m_PressedModifierKeys.Contains(ModifierKeys.Shift))
                {
                    wallElementJoints = GetWallElementJoints(m_HoveredWallElement);
                }
                else
                {
                    wallElementJoints = new List<MapViewWallElement>();
                    wallElementJoints.Add(m_HoveredWallElement);
                }
                foreach (var wall in wallElementJoints)
                {
                    var dpiScale = ((renderer.DpiScale.DpiScaleX + renderer.DpiScale.DpiScaleY) / 2);
                    var onePixelScale = 1 / dpiScale;
                    Pen activePen;
                    if (m_GroupSelectedElement.Aggregation.Elements.Contains(wall))
                    {
                        activePen = new Pen(s_SelectedWallBrush, onePixelScale);
                    }
                    else
                    {
                        activePen = s_HoveredUnselectedWallPen;
                    }
                    // Half the chosen pen's thickness, so each pen snaps to pixels by its own
                    // width.
                    var strokeOffset = activePen.Thickness / 2;
                    Point begin;
                    Point end;
                    begin = MathShape.GetRoundPoint(navigator.GetTargetCoords(wall.StartPoint), renderer.DpiScale);
                    end   = MathShape.GetRoundPoint(navigator.GetTargetCoords(wall.EndPoint), renderer.DpiScale);
                    var guidelines = new GuidelineSet();
                    guidelines.GuidelinesX.Add(begin.X + strokeOffset);
                    guidelines.GuidelinesX.Add(end.X + strokeOffset);
                    guidelines.GuidelinesY.Add(begin.Y + strokeOffset);
                    guidelines.GuidelinesY.Add(end.Y + strokeOffset);
                    renderer.Context.PushGuidelineSet(guidelines);
                    if (0.0 != wall.Bend)
                    {
                        var geometry = GetBendedWallCenterLine(begin, end, wall.Bend);
                        renderer.Context.DrawGeometry(null, activePen, geometry);
                    }
                    else
                    {
                        renderer.Context.DrawLine(activePen, begin, end);
                    }

                    renderer.Context.Pop();
                    // End rhombs are drawn only on the hovered wall itself. An unselected wall
                    // uses the hover brush and a wall in a multi-selection uses the selection
                    // brush, in both cases only for jointed ends. A singly selected wall gets no
                    // rhombs here, because Render draws its handles.
                    if (ReferenceEquals(wall, m_HoveredWallElement))
                    {
                        if (!m_GroupSelectedElement.Aggregation.Elements.Contains(wall))
                        {
                            ShapeRenderer.DrawWallRhomb(renderer, m_Joints.ContainsJoint(wall, JointType.Start) ? s_HoveredWallBrush : s_WallUnjointRhombBrush, activePen, begin, radius);
                            ShapeRenderer.DrawWallRhomb(renderer, m_Joints.ContainsJoint(wall, JointType.End) ? s_HoveredWallBrush : s_WallUnjointRhombBrush, activePen, end, radius);
                        }
                        else if (m_GroupSelectedElement.Count > 1)
                        {
                            ShapeRenderer.DrawWallRhomb(renderer, m_Joints.ContainsJoint(wall, JointType.Start) ? s_SelectedWallBrush : s_WallUnjointRhombBrush, activePen, begin, radius);
                            ShapeRenderer.DrawWallRhomb(renderer, m_Joints.ContainsJoint(wall, JointType.End) ? s_SelectedWallBrush : s_WallUnjointRhombBrush, activePen, end, radius);
                        }
                    }
                }
            }
        }
	}
}
