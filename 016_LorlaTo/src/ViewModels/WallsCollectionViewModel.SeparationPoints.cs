/*
 * Turns the splitting of a separation wall at a set of points into an ordered list of zone actions
 * for the parent prototype. The points are walked from nearest the start to farthest. Each
 * interior point cuts off a new wall that runs on to the end, and the cut then moves along to that
 * new piece. Joint actions at the start, end and cut points are built from the prototype's
 * existing joints, and the caller's joint dictionaries are filled in during the walk.
 * IsEqualPoints provides the rounded point matching used throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Core.Data.Predictive.Events;
using LorlaTo.Core.Data.Projects.Constraints;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Models;
using LorlaTo.Views.Controls;

namespace LorlaTo.ViewModels
{
    public partial class WallsCollectionViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Returns the actions without applying them. Most walls and joints are only described. The
        /// exceptions are the caller's separationPoints dictionaries and walls created here, which
        /// are edited in place. newEndJoints may be null, which suppresses every action that would
        /// link the far end to it.
        /// </summary>
        private List<ZoneActionDescription> UpdatedSeparationPoints(Wall separation, MapViewWallElement separationElement, Point startSeparation, Point endSeparation, Dictionary<Wall, int> newEndJoints,
            Dictionary<Wall, (MapViewWallElement, bool)> overlappingWalls, Dictionary<Point, (Dictionary<Wall, int>, Dictionary<Wall, int>)> separationPoints, int maxId)
        {
            var actions = new List<ZoneActionDescription>();
            ZoneActionDescription action;
            ZoneActionChangeProperty changeProperty;
            // Holds the piece whose end is still open. It starts as the separation wall and
            // becomes each newly cut wall in turn.
            Wall separationWallCurrent = separation;
            Wall newWall;
            // Collects every name in use so that each Naming.Revise call below yields a name
            // distinct from existing walls and from earlier results.
            var names = m_Parent.Prototype.Walls.Select(o => o.Name).ToList();
            names.Add(separation.Name);
            string name;
            // If the only two points are the start and the end, nothing is cut and the name is
            // kept. A third point, or any point off both ends, means pieces will share the base
            // name, so the original is renamed too.
            if (separationPoints.Count > 2 || separationPoints.Keys.Any(o => !IsEqualPoints(o, startSeparation, 3) && !IsEqualPoints(o, endSeparation, 3)))
            {
                name = Naming.Revise(separation.Name, names, false, null, false, Naming.Rule.Auto);
                changeProperty = new ZoneActionChangeProperty(separation.Id, nameof(Wall.Name), separation.Name, name);
                action = new ZoneActionDescription(ZoneActionType.ChangeWallProperty, changeProperty);
                actions.Add(action);
                names.Add(name);
            }
            // Ordering by distance from the start keeps cuts in sequence. With start (0,0) and
            // points (5,0) and (2,0), the cut at (2,0) comes first and (5,0) then cuts the piece
            // made there.
            foreach (KeyValuePair<Point, (Dictionary<Wall, int>, Dictionary<Wall, int>)> separationPoint in separationPoints.OrderBy(o => (startSeparation - o.Key).Length))
            {
                // The three-decimal match lets points that differ only by tiny floating errors
                // count as the start.
                if (IsEqualPoints(startSeparation, separationPoint.Key, 3))
                {
                    action = new ZoneActionDescription(ZoneActionType.SetWallsJoint, separationPoint.Value);
                    actions.Add(action);
                    // The joint at the start does not yet include the current wall. It is
                    // therefore replaced by the prototype's joint at the wall's end 1, or by a
                    // joint holding only this wall at end 1.
                    if(!separationPoint.Value.Item2.ContainsKey(separationWallCurrent))
                    {
                        var oldJoint = separationPoint.Value.Item2.ToDictionary(o => o.Key, o => o.Value);
                        Dictionary<Wall, int> newJoint;
                        if (m_Parent.Prototype.TryGetWallJoint(separation, 1, out var t))
                        {
                            newJoint = t.ToDictionary(o => o.Key, o => o.Value);
                        }
                        else
                        {
                            newJoint = new Dictionary<Wall, int> { { separation, 1 } };
                        }
                        action = new ZoneActionDescription(ZoneActionType.UpdateWallsJoint, (oldJoint, newJoint));
                        actions.Add(action);
                    }
                }
                else if (IsEqualPoints(endSeparation, separationPoint.Key, 3))
                {
                    action = new ZoneActionDescription(ZoneActionType.SetWallsJoint, separationPoint.Value);
                    actions.Add(action);
                    
                    if (!separationPoint.Value.Item2.ContainsKey(separationWallCurrent))
                    {
                        var newJointDict = new Dictionary<Wall, int>();
                        // When the end point already has a prototype joint, the separation wall
                        // and any overlapping walls are first split out of it before the current
                        // piece is attached at end 2.
                        if (m_Parent.Prototype.TryGetWallJoint(separation, 2, out var t))
                        {
                            newJointDict = t.ToDictionary(o => o.Key, o => o.Value);
                            // Reverse buffers the keys before the loop starts, so removing entries
                            // inside the foreach does not disturb the enumeration.
                            var overlapped = newJointDict.Keys.Reverse().Where(o => overlappingWalls.ContainsKey(o));
                            foreach (var o in overlapped)
                            {
                                newJointDict.Remove(o);
                            }
                            
                            newJointDict.Remove(separation);
                            var oldJoint = new Dictionary<Wall, int>{{separation,2}};
                            action = new ZoneActionDescription(ZoneActionType.SplitWallsJoint, (oldJoint, newJointDict));
                            actions.Add(action);

                            // Copies give each following step its own dictionary, separate from
                            // the one handed to the previous action.
                            newJointDict = newJointDict.ToDictionary(o => o.Key, o => o.Value);
                            oldJoint = new Dictionary<Wall, int>{{separationWallCurrent,2}};
                            action = new ZoneActionDescription(ZoneActionType.UpdateWallsJoint, (oldJoint, newJointDict));
                            actions.Add(action);

                            newJointDict = newJointDict.ToDictionary(o => o.Key, o => o.Value);
                        }
                        else
                        {
                            newJointDict = new Dictionary<Wall, int>();
                        }

                        var oldJointDict = separationPoint.Value.Item2.ToDictionary(o => o.Key, o => o.Value);
                        // The current piece joins the end point at its end 2, and the caller's
                        // existing joint there is replaced by the result.
                        newJointDict.Add(separationWallCurrent, 2);
                        action = new ZoneActionDescription(ZoneActionType.UpdateWallsJoint, ( oldJointDict, newJointDict));
                        actions.Add(action);
                    }
                }
                else
                {
                    // Ids keep rising past both maxId and the current piece. With maxId 10 and a
                    // current id of 3, the first cut gets 11 and the next cut gets 12.
                    newWall = new Wall(m_Parent.Prototype, separation, Math.Max(maxId, separationWallCurrent.Id) + 1);
                    newWall.End = endSeparation;
                    name = Naming.Revise(separation.Name, names, false, null, false, Naming.Rule.Auto);
                    newWall.Name = name;
                    names.Add(name);
                    action = new ZoneActionDescription(ZoneActionType.AddWall, newWall);
                    actions.Add(action);
                    // A wall shown in m_Walls has its end changed through an action. A piece
                    // created earlier in this loop is not listed there, so its End is set
                    // directly.
                    if (m_Walls.Any(o => o.Data == separationWallCurrent))
                    {
                        changeProperty = new ZoneActionChangeProperty(separationWallCurrent.Id, nameof(Wall.End), separationWallCurrent.End, separationPoint.Key);
                        action = new ZoneActionDescription(ZoneActionType.ChangeWallProperty, changeProperty);
                        actions.Add(action);
                    }
                    else
                    {
                        separationWallCurrent.End = separationPoint.Key;
                    }

                    // This compares with the last entry in the dictionary's own enumeration order,
                    // not with the last point of the sorted walk.
                    if (separationPoint.Key == separationPoints.Last().Key)
                    {
                        if (m_Parent.Prototype.TryGetWallJoint(separation, 2, out var t))
                        {
                            t = t.ToDictionary(o => o.Key, o => o.Value);
                            // Only overlapping walls whose flag is true are taken out here, unlike
                            // the end-point branch, which drops every overlapping key.
                            var overlapped = t.Keys.Reverse().Where(o => overlappingWalls.TryGetValue(o, out var oldData) && oldData.Item2);
                            foreach (var o in overlapped)
                            {
                                t.Remove(o);
                            }

                            t.Remove(separation);
                            var oldJointDict = new Dictionary<Wall, int>{{separation,2}};
                            action = new ZoneActionDescription(ZoneActionType.SplitWallsJoint, (t, oldJointDict));
                            actions.Add(action);
                            
                            t = t.ToDictionary(o => o.Key, o => o.Value);
                            oldJointDict = new Dictionary<Wall, int>{{newWall,2}};
                            action = new ZoneActionDescription(ZoneActionType.UpdateWallsJoint, (t, oldJointDict));
                            actions.Add(action);
                            
                            t = t.ToDictionary(o => o.Key, o => o.Value);
                        }
                        else
                        {
                            t = new Dictionary<Wall, int>();
                        }

                        // The new wall becomes the one that owns the far end, so it is added at
                        // end 2 before the joint is switched to newEndJoints.
                        if (newEndJoints != null)
                        {
                            t.Add(newWall, 2);
                            action = new ZoneActionDescription(ZoneActionType.UpdateWallsJoint, (t, newEndJoints));
                            actions.Add(action);
                        }
                    }

                    // These Add calls edit the caller's dictionary and throw if that wall is
                    // already a key. The cut point then joins the old piece's end 2 to the new
                    // wall's end 1.
                    separationPoint.Value.Item2.Add(separationWallCurrent, 2);
                    separationPoint.Value.Item2.Add(newWall, 1);
                    action = new ZoneActionDescription(ZoneActionType.SetWallsJoint, separationPoint.Value);
                    actions.Add(action);
                    
                    // The new wall begins at the cut and becomes the piece that the next, farther
                    // point will cut.
                    newWall.Begin = separationPoint.Key;
                    separationWallCurrent = newWall;
                }
            }
            // Without any cut the separation wall still owns its end, so its end-2 joint, or a
            // joint holding only that wall, is replaced directly by newEndJoints.
            if (separationWallCurrent == separation && newEndJoints != null)
            {
                var oldJoint = new Dictionary<Wall, int>();
                if (m_Parent.Prototype.TryGetWallJoint(separation, 2, out var t))
                {
                    oldJoint = t.ToDictionary(o => o.Key, o => o.Value);
                }
                else
                {
                    oldJoint.Add(separation, 2);
                }
                action = new ZoneActionDescription(ZoneActionType.UpdateWallsJoint, (oldJoint, newEndJoints));
                actions.Add(action);
            }
            return actions;
        }

        /// <summary>
        /// Compares each coordinate after rounding to the given number of decimals. With 3 digits,
        /// 1.0004 and 0.9996 both round to 1.000 and match, while 1.0004 and 1.0006 round to 1.000
        /// and 1.001 and do not.
        /// </summary>
        private bool IsEqualPoints(Point p1, Point p2, int digits)
        {
            return System.Math.Round(p1.X, digits) == System.Math.Round(p2.X, digits) && System.Math.Round(p1.Y, digits) == System.Math.Round(p2.Y, digits);
        }
    }
}
