/*
 * Turns a finished drag of one or more walls into undoable model changes and hands them to the
 * parent as one history commit. Pixel positions on the map view are divided by the prototype's
 * MapScale to get model points, and each changed endpoint is pushed onto joined walls that were
 * not part of the drag. When a single non-shelf wall is dropped, SeparateWallAndUpdateJoints
 * builds the split, overlap-removal and joint steps. It reads the drawing tool's preview joints
 * and separation elements, which must still describe the drop when it runs. The three predicate
 * methods decide whether the commit is flagged for simplification.
 */
using BaseFramework.Modeling.Restoration;
using BaseFramework.ViewModels;
using LorlaTo.Controls;
using LorlaTo.Controls.Planning;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using System;
using System.Collections.Generic;
using System.Linq;
using static LorlaTo.Controls.Planning.Shaper;
using Point = System.Windows.Point;

namespace LorlaTo.ViewModels.Planning
{
    public partial class WallsCollectionViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Runs only for a MapViewTool sender. It collects every property change into one list so
        /// the whole drag undoes as a single step.
        /// </summary>
        private void MapViewTool_MoveWallsCompleted(object sender, EventArgs args)
        {
            if (sender is MapViewTool mapViewTool)
            {
                List<IUndoRedoElement> list = new List<IUndoRedoElement>();
                bool simplifyWall = false;

                // m_Walls holds the dragged walls. Their view elements already sit at the dropped
                // pixel positions, while Data still holds the old model values.
                foreach (WallViewModel item in m_Walls)
                {
                    // Pixel to model conversion: StartPoint (200, 100) with MapScale 50 gives
                    // newBegin (4, 2).
                    double mapX = item.MapViewElement.StartPoint.X / m_Parent.Prototype.MapScale;
                    var newBegin = new LorlaTo.Core.Heatmaps.Shapes.Point(x: mapX,
                        y: item.MapViewElement.StartPoint.Y / m_Parent.Prototype.MapScale);
                    if (item.Data.Begin != newBegin)
                    {
                        list.Add(
                            UndoRedoElementHelper.ChangingWallProperty(item.Data, "Begin", newBegin));
                        // Joint end 1 is the Begin end of item.Data. Each entry of the group maps
                        // a joined wall to the end of that wall (1 Begin, 2 End) that touches this
                        // point.
                        if (m_Parent.Prototype.TryGetWallJoint(item.Data, 1, out var beginJoint))
                        {
                            foreach (KeyValuePair<Wall, int> joint in beginJoint)
                            {
                                // Joined walls that were dragged too are skipped here because
                                // their own loop pass writes their new position. Walls with no
                                // view element are also skipped, since their Bend is read from
                                // that element.
                                if (!m_Walls.Any((WallViewModel w) => w.Data == joint.Key) &&
                                    m_Parent.TryGetValueWallElement(joint.Key, out var joinedElement))
                                {
                                    // The joined wall's touching end takes the same new point, so
                                    // the joint stays closed. A step is only recorded when the
                                    // point actually differs.
                                    switch (joint.Value)
                                    {
                                        case 1:
                                            if (joint.Key.Begin != newBegin)
                                            {
                                                list.Add(
                                                    UndoRedoElementHelper.ChangingWallProperty(joint.Key, "Begin", newBegin));
                                            }

                                            break;
                                        case 2:
                                            if (joint.Key.End != newBegin)
                                            {
                                                list.Add(
                                                    UndoRedoElementHelper.ChangingWallProperty(joint.Key, "End", newBegin));
                                            }

                                            break;
                                    }

                                    // The view element's Bend is in radians and is stored as whole
                                    // degrees. For example, 0.5236 rad becomes 30.
                                    double joinedBend = Math.Round(RadiansToDegrees(joinedElement.Bend));
                                    if (joinedBend != joint.Key.Bend)
                                    {
                                        list.Add(UndoRedoElementHelper.ChangingWallProperty(joint.Key, nameof(joint.Key.Bend), joinedBend));
                                    }
                                }
                            }
                        }
                    }

                    // Same procedure for the End side, using joint end 2 of item.Data.
                    mapX = item.MapViewElement.EndPoint.X / m_Parent.Prototype.MapScale;
                    var newEnd = new LorlaTo.Core.Heatmaps.Shapes.Point(x: mapX,
                        y: item.MapViewElement.EndPoint.Y / m_Parent.Prototype.MapScale);
                    if (item.Data.End != newEnd)
                    {
                        list.Add(
                            UndoRedoElementHelper.ChangingWallProperty(item.Data, "End", newEnd));
                        if (m_Parent.Prototype.TryGetWallJoint(item.Data, 2, out var endJoint))
                        {
                            foreach (KeyValuePair<Wall, int> joint in endJoint)
                            {
                                if (!m_Walls.Any((WallViewModel w) => w.Data == joint.Key) &&
                                    m_Parent.TryGetValueWallElement(joint.Key, out var joinedElement))
                                {
                                    switch (joint.Value)
                                    {
                                        case 1:
                                            if (joint.Key.Begin != newEnd)
                                            {
                                                list.Add(
                                                    UndoRedoElementHelper.ChangingWallProperty(joint.Key, "Begin", newEnd));
                                            }

                                            break;
                                        case 2:
                                            if (joint.Key.End != newEnd)
                                            {
                                                list.Add(
                                                    UndoRedoElementHelper.ChangingWallProperty(joint.Key, "End", newEnd));
                                            }

                                            break;
                                    }

                                    double joinedBend = Math.Round(RadiansToDegrees(joinedElement.Bend));
                                    if (joinedBend != joint.Key.Bend)
                                    {
                                        list.Add(UndoRedoElementHelper.ChangingWallProperty(joint.Key, nameof(joint.Key.Bend), joinedBend));
                                    }
                                }
                            }
                        }
                    }

                    // The Bend step is added whether or not the value changed. So the list is
                    // non-empty, and a commit happens, whenever m_Walls has at least one wall.
                    double bend = Math.Round(RadiansToDegrees(item.MapViewElement.Bend));
                    list.Add(UndoRedoElementHelper.ChangingWallProperty(item.Data, nameof(item.Data.Bend), bend));
                    // Shelves take no part in simplification or separation.
                    if (item.MapViewElement.Type != WallElementType.Shelf)
                    {
                        // The full separation logic runs only for a single dragged wall, so the
                        // loop body runs once here and simplifyWall is set directly. With several
                        // walls, the only check is coincident straight walls, and the flag then
                        // only ever switches on.
                        if (m_Walls.Count == 1)
                        {
                            // Both the simplify flag and the separation changes are computed from
                            // the same just-dropped geometry. The separation must use the model
                            // points newBegin and newEnd derived above, not the stale Data.Begin/End.
                            simplifyWall = WillRemoveOverlappingWall(item.MapViewElement) ||
                                ArcStraddlesJoinedStraightWalls(item.MapViewElement) ||
                                HasCoincidentStraightWalls(item.MapViewElement);
                            list.AddRange(
                                SeparateWallAndUpdateJoints(item.Data, item.MapViewElement, newBegin, newEnd));
                        }
                        else if (HasCoincidentStraightWalls(item.MapViewElement))
                        {
                            simplifyWall = true;
                        }
                    }
                }

                // An empty list means nothing was recorded, so neither the history nor HasChanges
                // is touched.
                if (0 < list.Count)
                {
                    // The dragged walls' data objects are passed along with the steps and the
                    // simplify flag.
                    m_Parent.CommitWallHistory(list, simplifyWall, m_Walls.Select((wall) => wall.Data).ToList());
                    HasChanges = true;
                }
            }
        }
        
        /// <summary>
        /// Compares pixel endpoints against every other straight (Bend 0) wall, door or window on
        /// the planning surface. A match means both endpoints agree to 3 decimals, in either order.
        /// </summary>
        private bool HasCoincidentStraightWalls(MapViewWallElement wall)
        {
            bool hasCoincidentStraightWalls = false;
            int coincidentCount = 0;
            foreach (MapViewElement item in m_Parent.MapViewWallTool.PlanningElement.Walls.Elements)
            {
                if (item is MapViewWallElement wallElement && wall != wallElement && wallElement.Bend == 0)
                {
                    switch ((WallElementType)wallElement.Type)
                    {
                        case WallElementType.Wall:
                        case WallElementType.Door:
                        case WallElementType.Window:
                            if ((wall.StartPoint.IsEqualPointsRounding(wallElement.StartPoint, 3) &&
                                wall.EndPoint.IsEqualPointsRounding(wallElement.EndPoint, 3)) ||
                                (wall.StartPoint.IsEqualPointsRounding(wallElement.EndPoint, 3) &&
                                wall.EndPoint.IsEqualPointsRounding(wallElement.StartPoint, 3)))
                            {
                                coincidentCount++;
                                // A straight wall needs one coincident straight element to return
                                // true. An arc needs two, so that coincidentCount reaches 2.
                                if (wall.Bend == 0 || 1 < coincidentCount)
                                {
                                    hasCoincidentStraightWalls = true;
                                    // This break leaves only the switch. The foreach keeps
                                    // scanning, but the result stays true.
                                    break;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            // Returns false when the surface holds no other matching element.
            return hasCoincidentStraightWalls;
        }

        public bool WillRemoveOverlappingWall(MapViewWallElement element)
        {
            // Each entry pairs the overlapping element with a flag. Any entry whose flag is set
            // makes the result true without further geometry.
            Dictionary<Wall, (MapViewWallElement, bool)> overlappingWalls = GetOverlappingDataWalls(element);

            // The endpoints are converted to model units so they can be compared with Wall data.
            // For example, (300, 150) with scale 50 gives (6, 3).
            var scale = m_Parent.Prototype.MapScale;
            var firstPoint = new LorlaTo.Core.Heatmaps.Shapes.Point(x: element.StartPoint.X / scale,
                y: element.StartPoint.Y / scale);
            var secondPoint = new LorlaTo.Core.Heatmaps.Shapes.Point(x: element.EndPoint.X / scale,
                y: element.EndPoint.Y / scale);
            var lengthWall = (firstPoint - secondPoint).Length;
            bool removeOverlappingWallDifferentAngle = false;
            foreach (var overlappingWall in overlappingWalls)
            {
                // Otherwise an entry counts when AreWallEndpointsInsideSegment accepts its
                // endpoints against this segment and its length. An empty dictionary yields false.
                if (overlappingWall.Value.Item2 ||
                    AreWallEndpointsInsideSegment(overlappingWall.Key, firstPoint, secondPoint, lengthWall))
                {
                    removeOverlappingWallDifferentAngle = true;
                    break;
                }
            }
            return removeOverlappingWallDifferentAngle;
        }
        
        /// <summary>
        /// Produces the undo steps that split, merge and rejoin walls after a single straight wall
        /// or arc is dropped. maxId tracks the highest wall Id so new split pieces get fresh Ids.
        /// </summary>
        public List<IUndoRedoElement> SeparateWallAndUpdateJoints(Wall wall, MapViewWallElement element, Core.Heatmaps.Shapes.Point begin, Core.Heatmaps.Shapes.Point end)
        {
            List<IUndoRedoElement> list = new List<IUndoRedoElement>();
            // New split pieces must not reuse an Id, so the counter starts above both the existing
            // walls and the dropped wall. UpdateSeparation may raise it through ref, and
            // UpdateSeparationPoints receives the final value.
            int maxId = Math.Max(GetMaxIdWalls(), wall.Id);

            // These start empty so the Count and ContainsKey checks below work when the tool has
            // no preview joint. TryGetWallJoint's out value replaces them when a preview wall is
            // found.
            Dictionary<Wall, int> startPreviewAdditionalJointWalls = new Dictionary<Wall, int>();
            Dictionary<Wall, int> endPreviewAdditionalJointWalls = new Dictionary<Wall, int>();

            Dictionary<Wall, int> StartFirst1AdditionalJointWalls;
            Dictionary<Wall, int> StartFirst2AdditionalJointWalls;
            Dictionary<Wall, int> EndFirst1AdditionalJointWalls;     

            // Model points where the dropped wall meets other walls, each mapped to a pair of
            // joint groups. The helpers below fill it, and a non-empty map sends the end joint
            // work to UpdateSeparationPoints.
            Dictionary<Core.Heatmaps.Shapes.Point, (Dictionary<Wall, int>, Dictionary<Wall, int>)> pointToWallsDictionary = new Dictionary<Core.Heatmaps.Shapes.Point, (Dictionary<Wall, int>, Dictionary<Wall, int>)>();

            // This scan is done only for straight non-shelf walls. It finds other walls whose
            // endpoint touches the interior of the dropped segment.
            if (!(element.Bend != 0) && element.Type != WallElementType.Shelf)
            {
                foreach (Wall item in m_Parent.Prototype.Walls)
                {
                    if (item != wall && item.Type != (int)WallElementType.Shelf)
                    {
                        // Index i is 0 for Begin and 1 for End. i + 1 turns it into the joint end
                        // number 1 or 2.
                        Core.Heatmaps.Shapes.Point[] endpoints = new Core.Heatmaps.Shapes.Point[2] { item.Begin, item.End };
                        for (int i = 0; i < endpoints.Length; i++)
                        {
                            Point p = new Point(endpoints[i].X, endpoints[i].Y);
                            Point p2 = new Point(begin.X, begin.Y);
                            Point p3 = new Point(end.X, end.Y);
                            Point p4 = LorlaTo.Controls.MathShape.ProjectionPointOnLine(p, p2, p3);
                            // The tolerance is one pixel in model units; MapScale 50 gives 0.02.
                            // The projection must fall inside the segment and not within 3
                            // decimals of either endpoint, so touches at the ends are left to the
                            // joint logic.
                            if (LorlaTo.Controls.MathShape.LengthLine(p, p4) <= 1.0 / m_Parent.Prototype.MapScale && LorlaTo.Controls.MathShape.IsContainsLinePoint(p2.X, p2.Y, p3.X, p3.Y, p4.X, p4.Y) && !p4.IsEqualPointsRounding(p2, 3) && !p4.IsEqualPointsRounding(p3, 3))
                            {
                                // The point recorded is the projected point on the dropped wall,
                                // not the other wall's own endpoint, with isRemoved false.
                                list.AddRange(RemoveJointInsertionElement(wall, item, pointToWallsDictionary, i + 1, isRemoved: false, new LorlaTo.Core.Heatmaps.Shapes.Point(p4.X, p4.Y)));
                            }
                        }
                    }
                }
            }

            // Uses the joint group already attached at the preview wall's end. If that end has no
            // group yet, a one-entry group of the preview wall and its end type is built instead.
            if (m_Parent.TryGetValueWallData(m_Parent.MapViewWallTool.Joints.StartPreviewWallJoint?.Joint, out var startPreviewWall) && !m_Parent.Prototype.TryGetWallJoint(startPreviewWall, (int)m_Parent.MapViewWallTool.Joints.StartPreviewWallJoint.Type, out startPreviewAdditionalJointWalls))
            {
                startPreviewAdditionalJointWalls = new Dictionary<Wall, int>
                {
                    {
                        startPreviewWall,
                        (int)m_Parent.MapViewWallTool.Joints.StartPreviewWallJoint.Type
                    }
                };
            }

            if (m_Parent.TryGetValueWallData(m_Parent.MapViewWallTool.Joints.EndPreviewWallJoint?.Joint, out var endPreviewWall) && !m_Parent.Prototype.TryGetWallJoint(endPreviewWall, (int)m_Parent.MapViewWallTool.Joints.EndPreviewWallJoint.Type, out endPreviewAdditionalJointWalls))
            {
                endPreviewAdditionalJointWalls = new Dictionary<Wall, int>
                {
                    {
                        endPreviewWall,
                        (int)m_Parent.MapViewWallTool.Joints.EndPreviewWallJoint.Type
                    }
                };
            }

            // A separation element that maps to no wall data is treated as absent.
            if (!m_Parent.TryGetValueWallData(m_Parent.MapViewWallTool.StartSeparationWallElement, out var startSeparationWall))
            {
                startSeparationWall = null;
            }

            if (!m_Parent.TryGetValueWallData(m_Parent.MapViewWallTool.EndSeparationWallElement, out var endSeparationWall))
            {
                endSeparationWall = null;
            }

            // The branches exclude one another, and the order decides priority. First comes the
            // case where the dropped end lands on a straight wall that already belongs to the
            // start-side preview group. Then comes the mirror case for the start, then both ends
            // on the same wall, and last the general split path.
            if (element.Type != WallElementType.Shelf && endSeparationWall != null && endSeparationWall.Bend == 0 && startPreviewAdditionalJointWalls.ContainsKey(endSeparationWall))
            {
                list.AddRange(UpdatePreviewAndSeparate(wall, end, 1, endSeparationWall, startPreviewAdditionalJointWalls[endSeparationWall]));
            }
            else if (element.Type != WallElementType.Shelf && startSeparationWall != null && startSeparationWall.Bend == 0 && endPreviewAdditionalJointWalls.ContainsKey(startSeparationWall))
            {
                list.AddRange(UpdatePreviewAndSeparate(wall, begin, 2, startSeparationWall, endPreviewAdditionalJointWalls[startSeparationWall]));
            }
            else if (element.Type != WallElementType.Shelf && startSeparationWall != null && startSeparationWall == endSeparationWall)
            {
                // Both ends falling on one separation wall is treated as inserting the dropped
                // wall into it.
                list.AddRange(InsertWall(wall, element, begin, end, m_Parent.MapViewWallTool.StartSeparationWallElement));
            }
            else if (element.Type != WallElementType.Shelf)
            {
                Dictionary<Wall, int> mixJointWalls = null;
                Dictionary<Wall, int> startMJointWalls = null;
                Dictionary<Wall, int> endMJointWalls = null;

                Dictionary<Wall, int> endMixJointWalls = null;

                Dictionary<Wall, int> resultStartAdditionalJointWalls = null;
                Dictionary<Wall, int> resultEndAdditionalJointWalls = null;

                Dictionary<Wall, (MapViewWallElement, bool)> overlappingWalls = GetOverlappingDataWalls(element);
                // Count(x => true) counts all entries, so any non-empty preview group enters here,
                // and UpdateSeparation on this side is skipped.
                if (0 < startPreviewAdditionalJointWalls.Count(x => true))
                {
                    // Found case start disconnected join without splitting
                    if (!startPreviewAdditionalJointWalls.Any((o) => overlappingWalls.ContainsKey(o.Key) &&
                        o.Key.Bend == (wall.Bend * (o.Value == 1 ? 1 : -1))))
                    {
                        // A copy is taken so later joint steps do not share the preview group
                        // instance. Example of the blocking test: with wall.Bend 30, an
                        // overlapping member joined at end 2 whose Bend is -30 blocks the copy.
                        resultStartAdditionalJointWalls = startPreviewAdditionalJointWalls.ToDictionary(o => o.Key, o => o.Value);
                    }
                }
                // Split case start disconnected join
                else if (startSeparationWall != null)
                {
                    // Splits the start separation wall at begin, with end as the other point. It
                    // returns the new joint for the start side and the groups later merged or
                    // updated around the split, and it may raise maxId.
                    list.AddRange(UpdateSeparation(wall, element, begin, end, 1, startSeparationWall, m_Parent.MapViewWallTool.StartSeparationWallElement, pointToWallsDictionary, ref maxId, out resultStartAdditionalJointWalls, out mixJointWalls, out startMJointWalls));
                }

                // Overlap removal is recorded after the start side and before the end side, and it
                // shares the point map. Both preview tests check membership in the same
                // overlappingWalls dictionary.
                if (0 < overlappingWalls.Count)
                {
                    list.AddRange(RemoveOverlappingWalls(wall, element, overlappingWalls, pointToWallsDictionary));
                }

                if (0 < endPreviewAdditionalJointWalls.Count(x => true))
                {
                    // Found case end disconnected join without splitting
                    if (!endPreviewAdditionalJointWalls.Any((o) => overlappingWalls.ContainsKey(o.Key) &&
                        o.Key.Bend == (wall.Bend * (o.Value == 2 ? 1 : -1))))
                    {
                        resultEndAdditionalJointWalls = endPreviewAdditionalJointWalls.ToDictionary(o => o.Key, o => o.Value);
                    }
                }
                // Split case end disconnected join
                else if (endSeparationWall != null)
                {
                    // Mirror of the start split: the point arguments are swapped and joint end 2
                    // is used.
                    list.AddRange(UpdateSeparation(wall, element, end, begin, 2, endSeparationWall, m_Parent.MapViewWallTool.EndSeparationWallElement, pointToWallsDictionary, ref maxId, out resultEndAdditionalJointWalls, out endMixJointWalls, out endMJointWalls));
                }

                // The sides are crossed: each side's result joint is passed with the opposite
                // side's separation wall and split groups.
                RemapPreviewJointFromSplitHost(resultStartAdditionalJointWalls, endSeparationWall, endMJointWalls);
                RemapPreviewJointFromSplitHost(resultEndAdditionalJointWalls, startSeparationWall, startMJointWalls);

                // Runs only when both sides split and produced equal mix groups, so that both
                // separation walls hang on one joint. SequenceEqual compares the key/value pairs
                // in order.
                if (mixJointWalls != null && startMJointWalls != null && endMixJointWalls != null && endMJointWalls != null && mixJointWalls.SequenceEqual(endMixJointWalls))
                {
                    if (mixJointWalls.TryGetValue(startSeparationWall, out var startValue) && mixJointWalls.TryGetValue(endSeparationWall, out var endValue))
                    {
                        StartFirst1AdditionalJointWalls = new Dictionary<Wall, int>
                            {
                                { startSeparationWall, startValue }
                            };
                        EndFirst1AdditionalJointWalls = new Dictionary<Wall, int>
                            {
                                { endSeparationWall, endValue }
                            };
                        // The direct joint between the two separation walls is removed first. The
                        // remaining group members are then detached from that pair in a second
                        // step.
                        list.Add(UndoRedoElementHelper.RemovingWallJoint(m_Parent.Prototype, (StartFirst1AdditionalJointWalls, EndFirst1AdditionalJointWalls)));

                        mixJointWalls.Remove(startSeparationWall);
                        mixJointWalls.Remove(endSeparationWall);

                        StartFirst2AdditionalJointWalls = new Dictionary<Wall, int>
                            {
                                { startSeparationWall, startValue },
                                { endSeparationWall, endValue }
                            };
                        list.Add(UndoRedoElementHelper.RemovingWallJoint(m_Parent.Prototype, (StartFirst2AdditionalJointWalls, mixJointWalls)));

                        // The later add step gets its own dictionary instance, separate from the
                        // one already given to the removal step.
                        mixJointWalls = mixJointWalls.ToDictionary(o => o.Key, o => o.Value);
                    }
                    // The end-side groups are merged into the start-side group so one joint is
                    // added. Dictionary.Add throws if a wall is present on both sides.
                    foreach (var joint in endMJointWalls)
                    {
                        startMJointWalls.Add(joint.Key, joint.Value);
                    }
                    list.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype, (startMJointWalls, mixJointWalls)));
                }
                else
                {
                    // When the two sides do not share a group, each side is updated alone. A
                    // missing separation wall passes Id 0, and its groups may be null.
                    list.AddRange(UpdateSeparationJoints(mixJointWalls, startMJointWalls, startSeparationWall?.Id ?? 0));
                    list.AddRange(UpdateSeparationJoints(endMixJointWalls, endMJointWalls, endSeparationWall?.Id ?? 0));
                }

                if (resultStartAdditionalJointWalls != null)
                {
                    // Starts from a copy of the dropped wall's current Begin joint group, or a
                    // one-entry group when none exists.
                    Dictionary<Wall, int> wallStartJoint = m_Parent.Prototype.TryGetWallJoint(wall, 1, out mixJointWalls) ? mixJointWalls.ToDictionary(o => o.Key, o => o.Value) : new Dictionary<Wall, int>
                    {
                        {
                            wall,
                            1
                        }
                    };
                    mixJointWalls = wallStartJoint;
                    // Enumerable.Reverse buffers the entries, so removing keys from the dictionary
                    // inside this loop does not break the enumeration.
                    foreach (var member in mixJointWalls.Reverse())
                    {
                        // Overlapping walls are being removed, and walls already joined through
                        // the end result at the same end are excluded, so neither is joined again
                        // here.
                        if (overlappingWalls.ContainsKey(member.Key) || (resultEndAdditionalJointWalls != null && resultEndAdditionalJointWalls.TryGetValue(member.Key, out var joinedEnd) && joinedEnd == member.Value))
                        {
                            mixJointWalls.Remove(member.Key);
                        }
                    }
                    list.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype, (resultStartAdditionalJointWalls, mixJointWalls)));
                }

                // When intersection points were recorded, UpdateSeparationPoints also handles the
                // end result, and the inline end step below is skipped.
                if (0 < pointToWallsDictionary.Count)
                {
                    list.AddRange(UpdateSeparationPoints(wall, begin, end, resultEndAdditionalJointWalls, overlappingWalls, pointToWallsDictionary, maxId));
                }
                else if (resultEndAdditionalJointWalls != null)
                {
                    // Mirror of the start joining at end 2. Only the start-result filter applies
                    // here; overlapping walls are not filtered out.
                    Dictionary<Wall, int> wallEndJoint = m_Parent.Prototype.TryGetWallJoint(wall, 2, out mixJointWalls) ? mixJointWalls.ToDictionary(o => o.Key, o => o.Value) : new Dictionary<Wall, int>
                    {
                        {
                            wall,
                            2
                        }
                    };
                    mixJointWalls = wallEndJoint;
                    foreach (var member in mixJointWalls.Reverse())
                    {
                        if (resultStartAdditionalJointWalls != null && resultStartAdditionalJointWalls.TryGetValue(member.Key, out var joinedEnd) && joinedEnd == member.Value)
                        {
                            mixJointWalls.Remove(member.Key);
                        }
                    }
                    list.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype, (resultEndAdditionalJointWalls, mixJointWalls)));
                }
            }
            return list;
        }

        private bool ArcStraddlesJoinedStraightWalls(MapViewWallElement arc)
        {
            MapViewWallElement startSeparationElement = m_Parent.MapViewWallTool.StartSeparationWallElement;
            MapViewWallElement endSeparationElement = m_Parent.MapViewWallTool.EndSeparationWallElement;
            bool result = false;
            bool isOnChord = false;
            Wall startWall = null;
            Wall endWall = null;
            Core.Heatmaps.Shapes.Point jointPoint = default(Core.Heatmaps.Shapes.Point);
            Point jointPixelPoint = default(Point);
            double mapScale = 0.0;
            int jointEnd = 0;
            // Applies only to a curved element whose two separation elements are different,
            // straight and both mapped to wall data. Any other input returns false.
            if (arc != null && arc.Bend != 0.0 && startSeparationElement != null &&
                endSeparationElement != null && startSeparationElement != endSeparationElement &&
                startSeparationElement.Bend == 0.0 && endSeparationElement.Bend == 0.0 &&
                m_Parent.TryGetValueWallData(startSeparationElement, out startWall) &&
                m_Parent.TryGetValueWallData(endSeparationElement, out endWall))
            {
                mapScale = m_Parent.Prototype.MapScale;
                // Searches for a joint group holding both separation walls. Once a hit puts the
                // joint on the chord, later groups are no longer tested.
                foreach (Dictionary<Wall, int> wallJoint in m_Parent.Prototype.WallJoints)
                {
                    if (!isOnChord && wallJoint.TryGetValue(startWall, out jointEnd) && wallJoint.ContainsKey(endWall))
                    {
                        // The joint stores which end of startWall meets endWall, with 1 for Begin and 2
                        // for End. That point is scaled back to pixels to compare with the arc.
                        jointPoint = ((jointEnd == 1) ? startWall.Begin : startWall.End);
                        // MapScale 50 turns the model point (4, 2) into the pixel point (200, 100)
                        // to match the arc's pixel endpoints.
                        jointPixelPoint = new Point(jointPoint.X * mapScale, jointPoint.Y * mapScale);
                        isOnChord = LorlaTo.Controls.MathShape.IsContainsLinePoint(arc.StartPoint, arc.EndPoint, jointPixelPoint);
                    }
                }

                // True only when the shared joint of the two straight walls lies on the arc's
                // chord from StartPoint to EndPoint.
                result = isOnChord;
            }

            return result;
        }
    }
}
