/*
 * Builds lists of undo/redo operations that split walls or move wall ends to a point, and rewire
 * the wall joints kept in m_Parent.Prototype. GetOverlappingDataWalls finds the data walls whose
 * map elements fully cover a given element. For each one it records whether that element runs the
 * same way as the given one. UpdatePreviewAndSeparate attaches otherWall to an end of wall,
 * cutting otherWall in two when wall is bent and only moving its end when wall is straight.
 * UpdateSeparation either moves an end of a separation wall onto a point or splits it there,
 * returning the joint sets through out parameters and advancing a shared ref id counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Diagnostics;
using BaseFramework.Modeling.Restoration;
using BaseFramework.ViewModels;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Controls;
using LorlaTo.Controls.Planning;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Heatmaps.Shapes;
using SWPoint = System.Windows.Point;
using Point = LorlaTo.Core.Heatmaps.Shapes.Point;
using Vector = System.Windows.Vector;

namespace LorlaTo.ViewModels.Planning
    {
    public partial class WallsCollectionViewModel : ViewModel,
        IDisposable
        {
        #region Hack Get Walls
        /// <summary>
        ///     Get walls data overlapped ordered in ascending distance from wall.
        /// </summary>
        /// <param name="element"></param>
        /// <returns>Data walls with flag for right direction points compared to passed element.</returns>
        private Dictionary<Wall, (MapViewWallElement element, bool isEqual)> GetOverlappingDataWalls(MapViewWallElement element)
            {
            #region Получить данные перекрывающих стен

            // Candidates are every element on the wall tool except the given one, kept only if its
            // type is wall, door or window.
            List<MapViewWallElement> overlappingElements = new();

            var wallElements =
                m_Parent.MapViewWallTool.PlanningElement.Walls.Elements.OfType<MapViewWallElement>().ToList();

            for (var index = 0; index < wallElements.Count; index++)
                {
                var otherElement = wallElements[index];

                // Reference comparison, so the element is never compared against itself.
                if (otherElement == element)
                    {
                    continue;
                    }

                if (otherElement.Type is WallElementType.Wall or WallElementType.Door or WallElementType.Window)
                    {
                    overlappingElements.Add(otherElement);
                    }
                }

            // Each candidate's sort key is whichever of its two endpoints lies nearer
            // element.StartPoint. For example, endpoints 2 and 7 units away give key 2, which
            // sorts before a candidate keyed 5. The result dictionary is filled in this order.
            overlappingElements = overlappingElements.OrderBy(o => Math.Min(
                MathShape.LengthLine(o.StartPoint, element.StartPoint),
                MathShape.LengthLine(o.EndPoint, element.StartPoint))).ToList();

            // Keyed by data wall, so if two covering elements resolve to the same Wall, Add throws
            // ArgumentException.
            var dataWalls = new Dictionary<Wall, (MapViewWallElement element, bool isEqual)>();

            for (var index = 0; index < overlappingElements.Count; index++)
                {
                var overlappingElement = overlappingElements[index];

                // The && short-circuits, so the data-wall lookup runs only for candidates that
                // fully cover the element.
                if (m_Parent.MapViewWallTool.IsWallFullyCoveredBy(overlappingElement, element)
                    && m_Parent.TryGetValueWallData(overlappingElement, out var dataWall))
                    {
                    // Because && binds tighter than ||, two straight walls always count as equal,
                    // whatever their direction. Otherwise, matching endpoints in the same order
                    // (rounded to 3 digits) need equal bends, and reversed endpoints need opposite
                    // bends. For example, element A→B with bend 30 and candidate B→A with bend -30
                    // gives true.
                    var isEqual = overlappingElement.Bend == 0.0
                                  && element.Bend == 0.0
                                  || (Shaper.IsEqualPointsRounding(overlappingElement.StartPoint, element.StartPoint, 3)
                                  && Shaper.IsEqualPointsRounding(overlappingElement.EndPoint,  element.EndPoint, 3)
                                  ? overlappingElement.Bend == element.Bend
                                  : Shaper.IsEqualPointsRounding(overlappingElement.StartPoint, element.EndPoint, 3)
                                  && Shaper.IsEqualPointsRounding(overlappingElement.EndPoint,  element.StartPoint, 3)
                                  && overlappingElement.Bend == -element.Bend);

                    dataWalls.Add(dataWall, (overlappingElement, isEqual));
                    }
                }
            #endregion

            return dataWalls;
            }
        #endregion

        #region Hack Update Separation
        /// <summary>
        /// Collects, in order, the operations that join otherWall at point to end type of wall and
        /// returns them. A bent wall splits otherWall into two pieces, while a straight wall only
        /// moves one end of otherWall to point.
        /// </summary>
        private List<IUndoRedoElement> UpdatePreviewAndSeparate(Wall wall, Point point, int type, Wall otherWall,
            int otherWallTypeJoint)
            {
            var newOperations = new List<IUndoRedoElement>();

            if (wall.Bend != 0.0)
                {
                // Names of all existing walls, so each Naming.Revise call can take the taken names
                // into account. Each new name is appended so the next call sees it.
                var names = m_Parent.Prototype.Walls.Select(o => o.Name).ToList();

                var otherWallName = Naming.Revise(otherWall.Name, names);

                newOperations.Add(UndoRedoElementHelper.ChangingWallProperty(otherWall, nameof(Wall.Name),
                    otherWallName));
                names.Add(otherWallName);

                // The new piece copies otherWall and takes an id one above the larger of
                // GetMaxIdWalls() and wall.Id. For example, max 12 and wall.Id 15 give id 16.
                var separationLine = new Wall(m_Parent.Prototype, otherWall,
                    Math.Max(GetMaxIdWalls(), wall.Id) + 1)
                    {
                    Name = Naming.Revise(otherWall.Name, names),
                    Begin = point
                    };
                names.Add(separationLine.Name);

                newOperations.Add(UndoRedoElementHelper.AddingWall(m_Parent.Prototype, separationLine));

                // Joint 1 moves otherWall's End to point. Joint 2 sets the new piece's End
                // straight on the object to otherWall's old Begin, then moves otherWall's Begin to
                // point. Any other value changes neither end.
                switch (otherWallTypeJoint)
                    {
                    case 1:
                        //// Move otherWall end side to point
                        newOperations.Add(UndoRedoElementHelper.ChangingWallProperty(otherWall, nameof(Wall.End), point));

                        break;
                    case 2:
                        separationLine.End = otherWall.Begin;

                        newOperations.Add(UndoRedoElementHelper.ChangingWallProperty(otherWall, nameof(Wall.Begin),
                            point));

                        break;
                    }

                Dictionary<Wall, int> wallJoints;
                Dictionary<Wall, int> otherWallJoints;

                // If no joint group exists for this end, a single-entry group is built so the join
                // below still has both sides.
                if (!m_Parent.Prototype.TryGetWallJoint(wall, type, out wallJoints))
                    {
                    wallJoints = new Dictionary<Wall, int> {{wall, type}};
                    }

                // Copy, so changes made for later operations never touch the dictionary held by
                // the prototype.
                wallJoints = wallJoints.ToDictionary(o => o.Key, o => o.Value);

                if (!m_Parent.Prototype.TryGetWallJoint(otherWall, otherWallTypeJoint, out otherWallJoints))
                    {
                    otherWallJoints = new Dictionary<Wall, int> { {otherWall, otherWallTypeJoint} };
                    }

                otherWallJoints = otherWallJoints.ToDictionary(o => o.Key, o => o.Value);

                /*              wall               otherWall, separationLine
                 *
                 *     |                type         otherWallTypeJoint
                 *    ( )------o......o------|      (----------------------)  <- New joints.
                 *     |                                     type           otherWallTypeJoint
                 * 
                 */
                // Add joint points.
                newOperations.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype,
                    (wallJoints, otherWallJoints)));

                // The opposite end of otherWall: 1 becomes 2, and anything else becomes 1.
                var otherTypeJoint = otherWallTypeJoint == 1 ? 2 : 1;
                // Second joint: the far end of otherWall meets end 1 of the new piece.
                wallJoints = new Dictionary<Wall, int> { {otherWall, otherTypeJoint}};
                otherWallJoints = new Dictionary<Wall, int> { {separationLine, 1}};

                newOperations.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype,
                    (wallJoints, otherWallJoints)));

                // Third joint: wall's opposite end group is joined with otherWall's far end and
                // the new piece's end 1.
                otherWallJoints = new Dictionary<Wall, int> { {otherWall, otherTypeJoint}, {separationLine, 1} };
                var typeJoint2 = type == 1 ? 2 : 1;

                if (!m_Parent.Prototype.TryGetWallJoint(wall, typeJoint2, out wallJoints))
                    {
                    wallJoints = new Dictionary<Wall, int> { {wall, typeJoint2} };
                    }

                wallJoints = wallJoints.ToDictionary(o => o.Key, o => o.Value);

                newOperations.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype,
                    (wallJoints, otherWallJoints)));

                // If otherWall's far end already had neighbours, otherWall is taken out of that
                // group. The remaining walls are then rejoined to end 2 of the new piece.
                if (m_Parent.Prototype.TryGetWallJoint(otherWall, otherTypeJoint, out wallJoints))
                    {
                    wallJoints = wallJoints.ToDictionary(o => o.Key, o => o.Value);

                    wallJoints.Remove(otherWall);

                    otherWallJoints = new Dictionary<Wall, int> { {otherWall, otherTypeJoint} };

                    newOperations.Add(UndoRedoElementHelper.RemovingWallJoint(m_Parent.Prototype,
                        (wallJoints, otherWallJoints)));

                    // A fresh copy, so the dictionary handed to the remove operation is not the
                    // same object as the one given to the following add.
                    wallJoints = wallJoints.ToDictionary(o => o.Key, o => o.Value);

                    otherWallJoints = new Dictionary<Wall, int> { {separationLine, 2} };

                    newOperations.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype,
                        (wallJoints, otherWallJoints)));
                    }
                }
            else
                {
                // Straight wall: otherWall is not split. Joint 1 moves its Begin and joint 2 its
                // End to point.
                switch (otherWallTypeJoint)
                    {
                    case 1:
                        newOperations.Add(UndoRedoElementHelper.ChangingWallProperty(otherWall, nameof(Wall.Begin),
                            point));

                        break;
                    case 2:
                        newOperations.Add(UndoRedoElementHelper.ChangingWallProperty(otherWall, nameof(Wall.End),
                            point));

                        break;
                    }

                // Walls formerly joined at that end of otherWall are detached from it and rejoined
                // to the group at end type of wall.
                if (m_Parent.Prototype.TryGetWallJoint(otherWall, otherWallTypeJoint, out var wallJoints))
                    {
                    wallJoints = wallJoints.ToDictionary(o => o.Key, o => o.Value);

                    wallJoints.Remove(otherWall);

                    // Only otherWall is named on the removed side; the other walls stay in their
                    // own group.
                    var otherWallJoints = new Dictionary<Wall, int> { {otherWall, otherWallTypeJoint} };

                    newOperations.Add(UndoRedoElementHelper.RemovingWallJoint(m_Parent.Prototype,
                        (wallJoints, otherWallJoints)));

                    wallJoints = wallJoints.ToDictionary(o => o.Key, o => o.Value);

                    // Falls back to a single-entry group holding just wall at end type.
                    if (!m_Parent.Prototype.TryGetWallJoint(wall, type, out otherWallJoints))
                        {
                        otherWallJoints = new Dictionary<Wall, int> { {wall, type} };
                        }

                    otherWallJoints = otherWallJoints.ToDictionary(o => o.Key, o => o.Value);

                    newOperations.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype,
                        (wallJoints, otherWallJoints)));
                    }

                // Last, otherWall's moved end is joined to wall's opposite end group, built from
                // the prototype when one exists.
                var typeJoint2 = type == 1 ? 2 : 1;

                var wallJoints2 = new Dictionary<Wall, int> { {otherWall, otherWallTypeJoint} };

                Dictionary<Wall, int> otherWallJoints2;

                if (!m_Parent.Prototype.TryGetWallJoint(wall, typeJoint2, out otherWallJoints2))
                    {
                    otherWallJoints2 = new Dictionary<Wall, int> { {wall, typeJoint2} };
                    }

                otherWallJoints2 = otherWallJoints2.ToDictionary(o => o.Key, o => o.Value);

                newOperations.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype,
                    (wallJoints2, otherWallJoints2)));
                }

            return newOperations;
            }

        /// <summary>
        /// Handles a separation wall that meets wall at point, returning the operations in order.
        /// newJoints, joints1 and joints2 stay null unless a branch sets them. maxId is passed by
        /// ref so calls in one batch hand out increasing ids.
        /// </summary>
        private List<IUndoRedoElement> UpdateSeparation( Wall wall,
            MapViewWallElement wallElement, Point point, Point otherPoint, int jointType, Wall separation,
            MapViewWallElement separationElement, Dictionary<Point, (Dictionary<Wall, int>, Dictionary<Wall, int>)> separationPoints,
            ref int maxId,
            out Dictionary<Wall, int> newJoints, out Dictionary<Wall, int> joints1, out Dictionary<Wall, int> joints2)
            {
            var newOperations = new List<IUndoRedoElement>();

            newJoints = null;
            joints1 = null;
            joints2 = null;

            /*  Если разделяющая стена лежит полностью на wall
             *
             *             |               wall
             *           /                   |
             *   |      /                    o
             *   |     / separation    separation
             *   o----/
             *   |                    wall
             *
             */
            if (separation.Bend == 0.0
                && wallElement.Bend == 0.0
                && MathShape.IsContainsLinePoint(wallElement.StartPoint, wallElement.EndPoint,
                    separationElement.StartPoint))
                {
                // Both walls straight and the separation's start lies on wall's line, so its Begin
                // (end 1) moves onto point instead of splitting.
                newOperations.Add(
                    UndoRedoElementHelper.ChangingWallProperty(separation, nameof(Wall.Begin), point));

                // When that start is already joined to wall, the joint is updated to the same
                // group without separation. Otherwise RemoveJointInsertionElement builds the
                // operations for end 1.
                if (m_Parent.Prototype.TryGetWallJoint(separation, 1, out var joints)
                    && joints.ContainsKey(wall))
                    {
                    joints = joints.ToDictionary(o => o.Key, o => o.Value);
                    // joints1 is an independent copy of the old group, so removing separation
                    // leaves the old side of the update intact.
                    joints1 = joints.ToDictionary(o => o.Key, o => o.Value);
                    joints1.Remove(separation);

                    newOperations.Add(UndoRedoElementHelper.UpdatingWallJoint(m_Parent.Prototype, (joints, joints1)));
                    }
                else
                    {
                    newOperations.AddRange(RemoveJointInsertionElement(wall, separation, separationPoints, 1));
                    }

                newJoints = new Dictionary<Wall, int> { {separation, 1}};
                }
            else if (separation.Bend == 0.0
                     && wallElement.Bend == 0.0
                     && MathShape.IsContainsLinePoint(wallElement.StartPoint, wallElement.EndPoint,
                         separationElement.EndPoint))
                {
                // Mirror of the previous case for the separation's end point: its End (end 2)
                // moves onto point.
                newOperations.Add(
                    UndoRedoElementHelper.ChangingWallProperty(separation, nameof(Wall.End), point));

                // Same joint handling as the start case, for end 2.
                if (m_Parent.Prototype.TryGetWallJoint(separation, 2, out var joints)
                    && joints.ContainsKey(wall))
                    {
                    joints = joints.ToDictionary(o => o.Key, o => o.Value);
                    joints1 = joints.ToDictionary(o => o.Key, o => o.Value);
                    joints1.Remove(separation);

                    newOperations.Add(UndoRedoElementHelper.UpdatingWallJoint(m_Parent.Prototype, (joints, joints1)));
                    }
                else
                    {
                    newOperations.AddRange(RemoveJointInsertionElement(wall, separation, separationPoints, 2));
                    }

                newJoints = new Dictionary<Wall, int> { {separation, 2}};
                }
            else
                {
                /*  Делим стену separation
                 *
                 *           separation                  wall
                 *      ------------------------|            |
                 *    ( )                       ( )------o
                 *      ------------(-----------|            |
                 *              wall (point)             other
                 *
                 */
                var names = m_Parent.Prototype.Walls.Select(o => o.Name).ToList();

                // The general case splits separation at point. The original keeps its Begin and
                // gets a revised name, and its End moves to point.
                var separationName = Naming.Revise(separation.Name, names);

                newOperations.Add(UndoRedoElementHelper.ChangingWallProperty(separation, nameof(Wall.Name),
                    separationName));
                names.Add(separationName);

                newOperations.Add(UndoRedoElementHelper.ChangingWallProperty(separation, nameof(Wall.End), point));

                // The new piece copies separation and starts at point. Its id is maxId + 1, and
                // maxId is then advanced, so 20 gives id 21 and leaves maxId at 21.
                var separationLine = new Wall(m_Parent.Prototype, separation,  maxId + 1)
                    {
                    Name = Naming.Revise(separation.Name, names),
                    Begin = point
                    };
                maxId += 1;

                // For a bent separation, both pieces get a bend in degrees, rounded to a whole
                // number. Each is computed from the arc between a separation endpoint and wall's
                // end chosen by jointType (StartPoint for 1, otherwise EndPoint).
                if (separation.Bend != 0.0)
                    {
                    var pointWall = jointType == 1 ? wallElement.StartPoint : wallElement.EndPoint;

                    var separationBend1 = Math.Round(RadiansToDegrees(Shaper.GetArcSegmentBend(separationElement.StartPoint,
                        pointWall, separationElement.StartPoint, separationElement.EndPoint,
                        separationElement.Bend)));

                    var separationBend2 = Math.Round(RadiansToDegrees(Shaper.GetArcSegmentBend(pointWall, separationElement.EndPoint,
                        separationElement.StartPoint, separationElement.EndPoint,
                        separationElement.Bend)));

                    newOperations.Add(UndoRedoElementHelper.ChangingWallProperty(separation, nameof(Wall.Bend),
                        separationBend1));

                    // The new piece's bend is set directly on the object before the add operation
                    // is recorded, so the add includes it.
                    separationLine.Bend = separationBend2;
                    }

                newOperations.Add(UndoRedoElementHelper.AddingWall(m_Parent.Prototype, separationLine));

                // Returned joint sets: end 2 of the original and end 1 of the new piece meet at
                // point, and joints2 holds the new piece's end 2.
                newJoints = new Dictionary<Wall, int>();
                newJoints.Add(separation, 2);
                newJoints.Add(separationLine, 1);

                joints2 = new Dictionary<Wall, int>();
                joints2.Add(separationLine, 2);

                // joints1 receives whatever TryGetWallJoint outputs for end 2 of separation, even
                // when the later conditions fail.
                if (m_Parent.Prototype.TryGetWallJoint(separation, 2, out joints1)
                    && joints1.ContainsKey(wall)
                    && separation.Bend == 0.0
                    && wallElement.Bend == 0.0)
                    {
                    // When that end was already joined to wall and both are straight, the new
                    // piece ends at otherPoint. It is set directly on the object, not through an
                    // operation.
                    separationLine.End = otherPoint;
                    }
                }

            return newOperations;
            }
        #endregion
        }
    }
