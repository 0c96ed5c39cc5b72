/*
 * Builds ordered lists of ZoneActionDescription records that describe how walls, wall ends and
 * joints change when a wall is split at a point or a separation wall is moved onto another wall.
 * Both methods read the current walls, names and joints from the parent zone's Prototype and
 * describe each change as an action rather than applying it. A joint is a Dictionary from Wall to
 * an end code of 1 or 2, looked up with TryGetWallJoint. Every joint dictionary these methods
 * build for an action is either copied with ToDictionary or newly made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data.Projects.Constraints;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Core.Heatmaps;
using Point = LorlaTo.Core.Heatmaps.Point;
using LorlaTo.Views.Controls;

namespace LorlaTo.ViewModels
{
    public partial class WallsCollectionViewModel : ViewModel, IDisposable
    {
        public List<WallViewModel> Walls { get; } = new List<WallViewModel>();

        public string Name { get; }

        /// <summary>
        /// Both methods dereference m_Parent.Prototype without a null check, so the parent must be
        /// set before either runs.
        /// </summary>
        private ZoneViewModel m_Parent;

        private string m_Bend;
        public string Bend
        {
            get => m_Bend;
            set
            {
                m_Bend = value;
            }
        }

        /// <summary>
        /// Returns the actions for splitting otherWall at point where wall's end `type` meets it;
        /// wall.Bend picks between splitting otherWall in two and only moving one of its ends.
        /// </summary>
        private List<ZoneActionDescription> UpdatingPreviewAndSeparation(Wall wall, Point point, int type,
            Wall otherWall, int otherWallTypeJoint)
        {
            var zoneActionDescriptions = new List<ZoneActionDescription>();

            if (wall.Bend != 0)
            {
                // Collects every current wall name so that the renamed otherWall and the new
                // preview wall each get a name that differs from all existing ones.
                var names = m_Parent.Prototype.Walls.Select(o => o.Name).ToList();
                var name = Naming.Revise(otherWall.Name, names);
                var actionChangeProperty = new ZoneActionChangeProperty(otherWall.Id, nameof(Wall.Name), otherWall.Name, name);
                ZoneActionDescription actionDescription = new ZoneActionDescription(ZoneActionType.Change, actionChangeProperty);
                zoneActionDescriptions.Add(actionDescription);
                names.Add(name);

                // The new wall's id is one above the larger of GetMaxIdWalls() and wall.Id; for
                // example, 7 and 9 give 10.
                var preview = new Wall(m_Parent.Prototype, otherWall, Math.Max(GetMaxIdWalls(), wall.Id) + 1);
                preview.Name = Naming.Revise(preview.Name, names);
                names.Add(preview.Name);
                preview.Begin = point;

                actionDescription = new ZoneActionDescription(ZoneActionType.Add, preview);
                zoneActionDescriptions.Add(actionDescription);

                // For end code 1, otherWall keeps its Begin and its End moves to point. For end
                // code 2, its Begin moves to point and the preview is stretched to otherWall's old
                // Begin. Other codes add no change here.
                switch (otherWallTypeJoint)
                {
                    case 1:
                        actionChangeProperty = new ZoneActionChangeProperty(otherWall.Id, nameof(Wall.End), otherWall.End, point);
                        actionDescription = new ZoneActionDescription(ZoneActionType.Change, actionChangeProperty);
                        zoneActionDescriptions.Add(actionDescription);
                        break;

                    case 2:
                        preview.End = otherWall.Begin;
                        actionChangeProperty = new ZoneActionChangeProperty(otherWall.Id, nameof(Wall.Begin), otherWall.Begin, point);
                        actionDescription = new ZoneActionDescription(ZoneActionType.Change, actionChangeProperty);
                        zoneActionDescriptions.Add(actionDescription);
                        break;
                }

                // If wall's end `type` has no joint yet, a one-entry joint holding just that end
                // is built. Otherwise the stored joint is copied, so the action never shares the
                // prototype's dictionary.
                if (!m_Parent.Prototype.TryGetWallJoint(wall, type, out Dictionary<Wall, int> jointA0))
                {
                    jointA0 = new Dictionary<Wall, int>();
                    jointA0.Add(wall, type);
                }
                else
                {
                    jointA0 = jointA0.ToDictionary(o => o.Key, o => o.Value);
                }
                var curJointA0 = jointA0;

                if (!m_Parent.Prototype.TryGetWallJoint(otherWall, otherWallTypeJoint, out Dictionary<Wall, int> jointA1))
                {
                    jointA1 = new Dictionary<Wall, int>();
                    jointA1.Add(otherWall, otherWallTypeJoint);
                }
                else
                {
                    jointA1 = jointA1.ToDictionary(o => o.Key, o => o.Value);
                }
                var curJointA1 = jointA1;

                // Pairs the joint at wall's end `type` with the joint at otherWall's end that is
                // being split.
                actionDescription = new ZoneActionDescription(ZoneActionType.AddReplaceRemovePoint, (curJointA0, curJointA1));
                zoneActionDescriptions.Add(actionDescription);

                // Gives the opposite end code. Input 1 gives 2, and any other value, including 2,
                // gives 1.
                var otherType = otherWallTypeJoint == 1 ? 2 : 1;

                // Describes a joint where otherWall's opposite end meets the preview's Begin (code
                // 1), that is, the point where the two pieces of the split wall touch.
                var jointB0 = new Dictionary<Wall, int> { { otherWall, otherType } };
                var jointB1 = new Dictionary<Wall, int> { { preview, 1 } };
                actionDescription = new ZoneActionDescription(ZoneActionType.AddReplaceRemovePoint, (jointB0, jointB1));
                zoneActionDescriptions.Add(actionDescription);

                // Builds a combined joint holding both pieces. The next action pairs it with the
                // joint at wall's opposite end, found through otherSType.
                var jointAB0 = new Dictionary<Wall, int> { { otherWall, otherType }, { preview, 1 } };
                var otherSType = type == 1 ? 2 : 1;

                if (!m_Parent.Prototype.TryGetWallJoint(wall, otherSType, out Dictionary<Wall, int> jointAB10))
                {
                    jointAB10 = new Dictionary<Wall, int>();
                    jointAB10.Add(wall, otherSType);
                }
                else
                {
                    jointAB10 = jointAB10.ToDictionary(o => o.Key, o => o.Value);
                }
                var curjointAB10 = jointAB10;

                actionDescription = new ZoneActionDescription(ZoneActionType.AddReplaceRemovePoint, (curjointAB10, jointAB0));
                zoneActionDescriptions.Add(actionDescription);

                // Only runs when otherWall's opposite end already has a joint. That joint is
                // copied and stripped of otherWall, and a Remove action detaches otherWall from
                // it.
                if (m_Parent.Prototype.TryGetWallJoint(otherWall, otherType, out Dictionary<Wall, int> jointAB11))
                {
                    jointAB11 = jointAB11.ToDictionary(o => o.Key, o => o.Value);
                    jointAB11.Remove(otherWall);
                    var jointAB01 = new Dictionary<Wall, int> { { otherWall, otherType } };
                    actionDescription = new ZoneActionDescription(ZoneActionType.Remove, (jointAB11, jointAB01));
                    zoneActionDescriptions.Add(actionDescription);

                    // Copies the joint again so the Remove action and the next action hold
                    // separate dictionaries. The next action attaches the preview's End (code 2)
                    // to the remaining members of that joint.
                    jointAB11 = jointAB11.ToDictionary(o => o.Key, o => o.Value);
                    var jointAB02 = new Dictionary<Wall, int> { { preview, 2 } };
                    actionDescription = new ZoneActionDescription(ZoneActionType.AddReplaceRemovePoint, (jointAB11, jointAB02));
                    zoneActionDescriptions.Add(actionDescription);
                }
            }
            else
            {
                // Here no new wall is made: otherWall's end at the joint is moved to point. Code 1
                // moves Begin and code 2 moves End, which is the opposite pairing from the bent
                // branch.
                switch (otherWallTypeJoint)
                {
                    case 1:
                        var actionChangeProperty = new ZoneActionChangeProperty(otherWall.Id, nameof(Wall.Begin), otherWall.Begin, point);
                        ZoneActionDescription actionDescription = new ZoneActionDescription(ZoneActionType.Change, actionChangeProperty);
                        zoneActionDescriptions.Add(actionDescription);
                        break;

                    case 2:
                        actionChangeProperty = new ZoneActionChangeProperty(otherWall.Id, nameof(Wall.End), otherWall.End, point);
                        actionDescription = new ZoneActionDescription(ZoneActionType.Change, actionChangeProperty);
                        zoneActionDescriptions.Add(actionDescription);
                        break;
                }

                // If otherWall's moved end was joined to other walls, it is first detached with a
                // Remove action. The rest of that joint is then paired with the joint at wall's
                // end `type`.
                if (m_Parent.Prototype.TryGetWallJoint(otherWall, otherWallTypeJoint, out Dictionary<Wall, int> joints1))
                {
                    joints1 = joints1.ToDictionary(o => o.Key, o => o.Value);
                    joints1.Remove(otherWall);
                    var joints0 = new Dictionary<Wall, int> { { otherWall, otherWallTypeJoint } };
                    var actionDescription = new ZoneActionDescription(ZoneActionType.Remove, (joints1, joints0));
                    zoneActionDescriptions.Add(actionDescription);

                    // Takes a fresh copy so the dictionary already stored in the Remove action is
                    // not the one reused in the next action.
                    joints1 = joints1.ToDictionary(o => o.Key, o => o.Value);
                    if (!m_Parent.Prototype.TryGetWallJoint(wall, type, out Dictionary<Wall, int> jointsA0))
                    {
                        jointsA0 = new Dictionary<Wall, int>();
                        jointsA0.Add(wall, type);
                    }
                    else
                    {
                        jointsA0 = jointsA0.ToDictionary(o => o.Key, o => o.Value);
                    }
                    var curJointA0 = jointsA0;

                    actionDescription = new ZoneActionDescription(ZoneActionType.AddReplaceRemovePoint, (joints1, curJointA0));
                    zoneActionDescriptions.Add(actionDescription);
                }

                // Opposite end of wall. For example, type 2 gives 1.
                var otherType = type == 1 ? 2 : 1;

                var jointsA10 = new Dictionary<Wall, int> { { otherWall, otherWallTypeJoint } };
                if (!m_Parent.Prototype.TryGetWallJoint(wall, otherType, out Dictionary<Wall, int> jointsA1))
                {
                    jointsA1 = new Dictionary<Wall, int>();
                    jointsA1.Add(wall, otherType);
                }
                else
                {
                    jointsA1 = jointsA1.ToDictionary(o => o.Key, o => o.Value);
                }
                var curJointA10 = jointsA1;

                // Pairs otherWall's moved end with the joint at wall's opposite end.
                ZoneActionDescription actionDescription0 = new ZoneActionDescription(ZoneActionType.AddReplaceRemovePoint, (jointsA10, curJointA10));
                zoneActionDescriptions.Add(actionDescription0);
            }
            return zoneActionDescriptions;
        }

        /// <summary>
        /// Returns the actions that keep a separation wall attached to wall after it moves to
        /// point. The out joints report the ends that now sit at point, and maxId is advanced
        /// whenever a new wall is created.
        /// </summary>
        private List<ZoneActionDescription> UpdatingSeparation(Wall wall, MapViewWallElement wallElement, Point point,
            Point otherPoint, int jointType, Wall separation, MapViewWallElement separationElement,
            MapViewWallElement otherSeparationElement, Dictionary<Point, (Dictionary<Wall, int> JointA0, Dictionary<Wall, int> JointA1)> separationPoints,
            ref int maxId, out Dictionary<Wall, int> newJoints, out Dictionary<Wall, int> joints1, out Dictionary<Wall, int> joints2)
        {
            var zoneActionDescriptions = new List<ZoneActionDescription>();

            // All three out values start as null. joints1 and joints2 are only filled in the final
            // branch, and joints2 only when separation's End has a joint.
            newJoints = null;

            joints1 = null;

            joints2 = null;

            // Applies when separation's Begin lies on wall's line and either wall is straight, or
            // jointType is 2 and that Begin also lies on the other separation element's line. In
            // that case only separation's Begin moves to point.
            if (MathShape.IsContainsLinePoint(wallElement.StartPoint, wallElement.EndPoint, separationElement.StartPoint)
                && (wallElement.Bend == 0 || (otherSeparationElement != null && jointType == 2
                && MathShape.IsContainsLinePoint(otherSeparationElement.StartPoint, otherSeparationElement.EndPoint,
                separationElement.StartPoint))))
            {
                var actionChangeProperty = new ZoneActionChangeProperty(separation.Id, nameof(Wall.Begin), separation.Begin, point);
                ZoneActionDescription actionDescription = new ZoneActionDescription(ZoneActionType.Change, actionChangeProperty);
                zoneActionDescriptions.Add(actionDescription);

                // If separation's Begin is already joined to wall, a ReplacePoint action pairs a
                // copy of that joint with the same joint minus separation. Otherwise the removal
                // actions come from RemoveJointInsertionElement.
                if (m_Parent.Prototype.TryGetWallJoint(separation, 1, out Dictionary<Wall, int> joints10) && joints10.ContainsKey(wall))
                {
                    joints10 = joints10.ToDictionary(o => o.Key, o => o.Value);
                    var jointsA1 = joints10.ToDictionary(o => o.Key, o => o.Value);
                    jointsA1.Remove(separation);
                    var actionDescription0 = new ZoneActionDescription(ZoneActionType.ReplacePoint, (joints10, jointsA1));
                    zoneActionDescriptions.Add(actionDescription0);
                }
                else
                {
                    zoneActionDescriptions.AddRange(RemoveJointInsertionElement(wall, separation, separationPoints, 1, true));
                }
                
                // Reports that separation's Begin (code 1) is now at point.
                newJoints = new Dictionary<Wall, int> { { separation, 1 } };
            }
            else if (MathShape.IsContainsLinePoint(wallElement.StartPoint, wallElement.EndPoint, separationElement.EndPoint)
                && (wallElement.Bend == 0 || (otherSeparationElement != null && jointType == 2
                && MathShape.IsContainsLinePoint(otherSeparationElement.StartPoint, otherSeparationElement.EndPoint,
                separationElement.EndPoint))))
            {
                // This is the same case for separation's End, with code 2 in place of 1.
                var actionChangeProperty = new ZoneActionChangeProperty(separation.Id, nameof(Wall.End), separation.End, point);
                ZoneActionDescription actionDescription = new ZoneActionDescription(ZoneActionType.Change, actionChangeProperty);
                zoneActionDescriptions.Add(actionDescription);

                if (m_Parent.Prototype.TryGetWallJoint(separation, 2, out Dictionary<Wall, int> joints10) && joints10.ContainsKey(wall))
                {
                    joints10 = joints10.ToDictionary(o => o.Key, o => o.Value);
                    var jointsA1 = joints10.ToDictionary(o => o.Key, o => o.Value);
                    jointsA1.Remove(separation);
                    var actionDescription0 = new ZoneActionDescription(ZoneActionType.ReplacePoint, (joints10, jointsA1));
                    zoneActionDescriptions.Add(actionDescription0);
                }
                else
                {
                    zoneActionDescriptions.AddRange(RemoveJointInsertionElement(wall, separation, separationPoints, 2, true));
                }

                newJoints = new Dictionary<Wall, int> { { separation, 2 } };
            }
            else
            {
                // Applies when neither end of separation qualifies. Separation is renamed, and its
                // End is cut back to point; a new wall copied from it then begins at point.
                var names = m_Parent.Prototype.Walls.Select(o => o.Name).ToList();
                var name = Naming.Revise(separation.Name, names);
                var actionChangeProperty = new ZoneActionChangeProperty(separation.Id, nameof(Wall.Name), separation.Name, name);
                ZoneActionDescription actionDescription = new ZoneActionDescription(ZoneActionType.Change, actionChangeProperty);
                zoneActionDescriptions.Add(actionDescription);

                // Adds the revised name to the list so the new wall's name cannot collide with it.
                names.Add(name);

                actionChangeProperty = new ZoneActionChangeProperty(separation.Id, nameof(Wall.End), separation.End, point);
                actionDescription = new ZoneActionDescription(ZoneActionType.Change, actionChangeProperty);
                zoneActionDescriptions.Add(actionDescription);

                // The new wall takes maxId + 1, and maxId is incremented through ref. This keeps
                // ids unique when the caller runs this method repeatedly with the same counter,
                // for example 12, 13, 14.
                var preview = new Wall(m_Parent.Prototype, separation, maxId + 1);
                preview.Name = Naming.Revise(preview.Name, names);
                preview.Begin = point;
                ++maxId;

                actionDescription = new ZoneActionDescription(ZoneActionType.Add, preview);
                zoneActionDescriptions.Add(actionDescription);

                // Reports both pieces: separation's End (code 2) and the new wall's Begin (code
                // 1), which meet at point.
                newJoints = new Dictionary<Wall, int>();
                newJoints.Add(separation, 2);
                newJoints.Add(preview, 1);

                // joints1 is returned as TryGetWallJoint gives it, without the ToDictionary copy
                // used elsewhere.
                if (m_Parent.Prototype.TryGetWallJoint(separation, 2, out joints1))
                {
                    if (joints1.ContainsKey(wall))
                    {
                        // If separation's End was joined to wall, the new wall is extended to
                        // otherPoint instead of keeping separation's old End.
                        preview.End = otherPoint;
                    }
                    // joints2 marks the new wall's End (code 2) as the end that takes over
                    // separation's former joint.
                    joints2 = new Dictionary<Wall, int>();
                    joints2.Add(preview, 2);
                }
            }

            return zoneActionDescriptions;
        }
    }
}
