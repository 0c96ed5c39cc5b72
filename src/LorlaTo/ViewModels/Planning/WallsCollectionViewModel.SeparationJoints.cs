/*
 * Builds the undo/redo changes for wall joints around walls that overlap a separation wall.
 * RemoveOverlappingWalls first records removal of the walls flagged as removed. It then calls
 * RemoveJointInsertionElement for both ends of each overlapping wall. That call either records a
 * joint update directly or collects pending old/new joint pairs in the shared separationPoints
 * dictionary, keyed by point. UpdateSeparationJoints turns a pair of joint sets into a removal
 * change followed by an addition change. RemapPreviewJointFromSplitHost moves an end joint from a
 * split wall onto its parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Modeling.Restoration;
using BaseFramework.ViewModels;
using LorlaTo.Controls;
using LorlaTo.Controls.Planning;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Heatmaps.Shapes;

namespace LorlaTo.ViewModels.Planning
{
    public partial class WallsCollectionViewModel : ViewModel, IDisposable
    {
        // Redirect an end joint that still references the old host wall to the walls it was split into.
        private void RemapPreviewJointFromSplitHost(Dictionary<Wall, int> previewJoints, Wall host, Dictionary<Wall, int> splitEndJoints)
        {
            // Only an entry with value 2 is remapped; a null argument, a missing host or any other
            // value leaves previewJoints unchanged.
            if (previewJoints != null
                && host != null
                && splitEndJoints != null
                && previewJoints.TryGetValue(host, out int jointType)
                && jointType == 2)
            {
                previewJoints.Remove(host);
                foreach (var part in splitEndJoints)
                {
                    // The indexer overwrites any value a part already had, so the split joint
                    // value wins.
                    previewJoints[part.Key] = part.Value;
                }
            }
        }

        // Split the first joint set by the separation wall id, record its removal, then record adding the second joint set.
        private List<IUndoRedoElement> UpdateSeparationJoints(
            Dictionary<Wall, int> joints1,
            Dictionary<Wall, int> joints2,
            int idSeparation)
        {
            var changes = new List<IUndoRedoElement>();
            // If either set is null, the returned list is empty and nothing is recorded.
            if (joints1 != null && joints2 != null)
            {
                Dictionary<Wall, int> oldState = new Dictionary<Wall, int>();
                Dictionary<Wall, int> newState = new Dictionary<Wall, int>();
                // Entries whose wall Id equals idSeparation go to newState and all others to
                // oldState; e.g. Ids 3, 7, 9 with idSeparation 7 give oldState {3, 9} and newState
                // {7}.
                foreach (var w in joints1)
                {
                    if (w.Key.Id != idSeparation)
                    {
                        oldState.Add(w.Key, w.Value);
                    }
                    else
                    {
                        newState.Add(w.Key, w.Value);
                    }
                }
                changes.Add(m_Parent.Prototype.RemovingWallJoint((oldState, newState)));

                // A fresh copy, so the two recorded changes are not handed the same dictionary
                // instance.
                oldState = oldState.ToDictionary(o => o.Key, o => o.Value);
                changes.Add(m_Parent.Prototype.AddingWallJoint((oldState, joints2)));
            }
            return changes;
        }

        // Record the removal of overlapping walls marked for removal, then update the joints at both ends of every overlapping wall.
        private List<IUndoRedoElement> RemoveOverlappingWalls(
            Wall separation,
            MapViewWallElement separationElement,
            Dictionary<Wall, (MapViewWallElement element, bool isRemoved)> overlappingWalls,
            Dictionary<Point, (Dictionary<Wall, int> joints1, Dictionary<Wall, int> joints2)> separationPoints)
        {
            var changes = new List<IUndoRedoElement>();
            // Wall removals are added ahead of all joint changes, so they come first in the
            // returned list.
            foreach (var wall in overlappingWalls)
            {
                if (wall.Value.isRemoved)
                {
                    changes.Add(this.m_Parent.Prototype.RemovingWall(wall.Key));
                }
            }
            foreach (var wall in overlappingWalls)
            {
                // Order matters because each call can add, shrink or drop entries in the shared
                // separationPoints that the next call reads. Which end goes first depends on
                // whether MathShape.IsContainsLinePoint reports the separation element's start
                // point against this element's end and start points.
                if (MathShape.IsContainsLinePoint(separationElement.StartPoint, wall.Value.element.EndPoint, wall.Value.element.StartPoint))
                {
                    // The separation wall is passed as the wall parameter and the overlapping wall
                    // as insertion.
                    changes.AddRange(RemoveJointInsertionElement(separation, wall.Key, separationPoints, 1, wall.Value.isRemoved));
                    changes.AddRange(RemoveJointInsertionElement(separation, wall.Key, separationPoints, 2, wall.Value.isRemoved));
                }
                else
                {
                    changes.AddRange(RemoveJointInsertionElement(separation, wall.Key, separationPoints, 2, wall.Value.isRemoved));
                    changes.AddRange(RemoveJointInsertionElement(separation, wall.Key, separationPoints, 1, wall.Value.isRemoved));
                }
            }
            return changes;
        }

        // Update the joint of one end of an overlapping wall, either directly or through the collected separation points.
        private List<IUndoRedoElement> RemoveJointInsertionElement(
            Wall wall,
            Wall insertion,
            Dictionary<Point, (Dictionary<Wall, int> joints1, Dictionary<Wall, int> joints2)> separationPoints,
            int jointType,
            bool isRemoved = true,
            Point? separationPointOnLine = null)
        {
            var changes = new List<IUndoRedoElement>();
            // Anchor at the given point on the line, otherwise at the insertion end selected by the joint type.
            var separationPoint = jointType == 1 ? insertion.Begin : jointType == 2 ? insertion.End : Point.Default;
            var anchorPoint = separationPointOnLine ?? separationPoint;
            // For a kept wall nothing is recorded; this branch only adds pending pairs to
            // separationPoints and the returned list stays empty.
            if (!isRemoved)
            {
                if (m_Parent.Prototype.TryGetWallJoint(insertion, jointType, out Dictionary<Wall, int> jointsInsertion))
                {
                    // Skipped when the joint already includes the separation wall or a pair is
                    // already pending at the anchor.
                    if (!jointsInsertion.ContainsKey(wall)
                    && !ContainsSeparationPoint(separationPoints, anchorPoint))
                    {
                        // Both sides are fresh copies of the joint, so they start equal and
                        // neither is the instance TryGetWallJoint returned.
                        jointsInsertion = jointsInsertion.ToDictionary(o => o.Key, o => o.Value);
                        var newJoints = jointsInsertion.ToDictionary(o => o.Key, o => o.Value);
                        AddOrMergeSeparationPoint(separationPoints, anchorPoint, jointsInsertion, newJoints);
                    }
                }
                else
                {
                    // With no existing joint, the pending pair goes from an empty set to one
                    // holding only insertion at this end.
                    var joints1 = new Dictionary<Wall, int>();
                    var joints2 = new Dictionary<Wall, int>() { { insertion, jointType } };
                    AddOrMergeSeparationPoint(separationPoints, anchorPoint, joints1, joints2);
                }
            }
            else
            {
                // If the removed wall has no joint at this end, nothing is recorded.
                if (m_Parent.Prototype.TryGetWallJoint(insertion, jointType, out Dictionary<Wall, int> jointsInsertion))
                {
                    if (jointsInsertion.ContainsKey(wall))
                    {
                        jointsInsertion = jointsInsertion.ToDictionary(o => o.Key, o => o.Value);
                        var jointsInsertionNew = jointsInsertion.ToDictionary(o => o.Key, o => o.Value);
                        // The new state is the old joint without insertion, recorded as one
                        // update.
                        jointsInsertionNew.Remove(insertion);

                        changes.Add(m_Parent.Prototype.UpdatingWallJoint((jointsInsertion, jointsInsertionNew)));
                    }
                    else if (TryGetSeparationPointEntry(separationPoints, anchorPoint, out var disPoint, out var jointEntry)
                        || TryGetSeparationPointEntry(separationPoints, separationPoint, out disPoint, out jointEntry))
                    {
                        // If insertion is the only wall in the pending new set, the entry is
                        // dropped and removal of its old set is recorded. Otherwise insertion is
                        // removed in place from the dictionary stored in separationPoints.
                        if (jointEntry.joints2.Count == 1)
                        {
                            separationPoints.Remove(disPoint);

                            changes.Add(m_Parent.Prototype.RemovingWallJoint2(jointEntry.joints1));
                        }
                        else
                        {
                            jointEntry.joints2.Remove(insertion);
                        }
                    }
                    else
                    {
                        // No pending entry exists yet, so one is added whose new side is the joint
                        // minus insertion.
                        jointsInsertion = jointsInsertion.ToDictionary(o => o.Key, o => o.Value);
                        var newJoints = jointsInsertion.ToDictionary(o => o.Key, o => o.Value);
                        newJoints.Remove(insertion);
                        AddOrMergeSeparationPoint(separationPoints, anchorPoint, jointsInsertion, newJoints);
                    }
                }
            }
            return changes;
        }

        // Both wall endpoints lie on the segment within a small tolerance.
        private static bool AreWallEndpointsInsideSegment(Wall wall, Point segmentBegin, Point segmentEnd, double segmentLength)
        {
            // Point P lies on segment AB when |AP| + |PB| equals |AB|. E.g. segment (0,0)-(10,0)
            // with P (4,0) gives 4 + 6 - 10 = 0. P (4,3) gives 5 + 6.708 - 10 = 1.708, which
            // passes only if the tolerance exceeds that.
            bool fit1 = Math.Abs((segmentBegin - wall.Begin).Length + (segmentEnd - wall.Begin).Length - segmentLength) < OVERLAP_ENDPOINT_ON_SEGMENT_TOLERANCE;
            bool fit2 = Math.Abs((segmentBegin - wall.End).Length + (segmentEnd - wall.End).Length - segmentLength) < OVERLAP_ENDPOINT_ON_SEGMENT_TOLERANCE;
            return fit1 && fit2;
        }
    }
}
