/*
 * Turns a finished wall move into history actions, and for a single moved wall also works out the
 * actions that separate or join existing walls. The move handler converts each moved wall's view
 * endpoints back to data units by dividing by the map scale. It compares them, and the bend
 * converted from radians to rounded degrees, with the stored wall data. For every difference it
 * emits property-change actions for the wall and for unmoved neighbours joined at the changed end.
 * SeparationAndUpdatingWallJoints reads the wall tool's preview joints, separation elements and
 * overlapping elements, picks one case and gathers the actions produced by helper methods, using
 * GetOverlappingDataWalls for the overlapped walls. All actions reach the prototype's
 * ActionHistory as one batch, and HasChanges is set only when that batch is not empty.
 */
using BaseFramework.Common.Helpers;
using BaseFramework.Infrastructure.Engine.Managers;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Models.Dialogs;
using LorlaTo.Properties;
using LorlaTo.Resources.Localization;
using LorlaTo.Resources.Themes.MainWindow;
using LorlaTo.Views.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using Path = System.Windows.Shapes.Path;
using Point = LorlaTo.Core.Heatmaps.Point;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.ViewModels
{
    public partial class WallsCollectionViewModel : ViewModel, IDisposable
    {
        #region Private methods

        /// <summary>
        /// Only a MapViewTool sender produces actions. Each ZoneActionChangeProperty carries the
        /// element id, the property name, the old value and the new value.
        /// </summary>
        private void MapViewTool_MoveWallsCompleted(object sender, EventArgs args)
        {
            if (sender is MapViewTool)
            {
                // Every change from this move is gathered here, so the whole move enters
                // ActionHistory as one batch at the end.
                var tree = new List<ZoneActionDescription>();
                //Перемещение
                foreach (var wall in m_Walls)
                {
                    //Перемещение стен и обновление их соединений
                    var begin = new Point(wall.MapViewElement.StartPoint.X / m_Parent.Prototype.MapScale,
                        wall.MapViewElement.StartPoint.Y / m_Parent.Prototype.MapScale);
                    // The begin point was obtained by dividing view coordinates by MapScale; with
                    // MapScale 20, a view start of (200, 60) becomes (10, 3). Only a changed begin
                    // emits actions, so a wall moved only at its end records nothing in this
                    // block.
                    if (wall.Data.Begin != begin)
                    {
                        var action = new ZoneActionChangeProperty(wall.Data.Id, nameof(Wall.Begin), wall.Data.Begin,
                            begin);
                        var actionDescription = new ZoneActionDescription(ZoneActionType.ChangePropertyElement, action);
                        tree.Add(actionDescription);

                        // Finds the walls attached at this wall's begin; each entry's int value
                        // says which end of that neighbour touches the joint.
                        if (m_Parent.Prototype.TryGetWallJoint(wall.Data, (int) JointType.Begin, out var joints))
                        {
                            foreach (var joint in joints)
                            {
                                // A neighbour that is itself among the moved walls is skipped,
                                // because its own pass of the outer loop records its changes;
                                // without this skip it would get duplicate actions.
                                if (m_Walls.Any(w => w.Data == joint.Key))
                                {
                                    continue;
                                }

                                // A neighbour without a view element is skipped, since its bend
                                // below is read from that element.
                                if (!m_Parent.TryGetValueWallElement(joint.Key, out var jointElement))
                                {
                                    continue;
                                }

                                // Whichever end of the neighbour sat on the joint is moved to the
                                // new begin point, and only when it actually differs.
                                switch (joint.Value)
                                {
                                    case (int) JointType.Begin:
                                        if (joint.Key.Begin != begin)
                                        {
                                            action = new ZoneActionChangeProperty(joint.Key.Id, nameof(Wall.Begin),
                                                joint.Key.Begin, begin);
                                            actionDescription = new ZoneActionDescription(
                                                ZoneActionType.ChangePropertyElement, action);
                                            tree.Add(actionDescription);
                                        }

                                        break;

                                    case (int) JointType.End:
                                        if (joint.Key.End != begin)
                                        {
                                            action = new ZoneActionChangeProperty(joint.Key.Id, nameof(Wall.End),
                                                joint.Key.End, begin);
                                            actionDescription = new ZoneActionDescription(
                                                ZoneActionType.ChangePropertyElement, action);
                                            tree.Add(actionDescription);
                                        }

                                        break;
                                }

                                // The neighbour's bend is converted from radians to whole degrees.
                                // For example, 0.5236 rad gives 30.0003, which rounds to 30, so a
                                // stored 30 emits nothing. Math.Round uses banker's rounding by
                                // default, so 2.5 becomes 2.
                                var jointBend = Math.Round(jointElement.Bend * 180 / Math.PI);
                                if (jointBend != joint.Key.Bend)
                                {
                                    action = new ZoneActionChangeProperty(joint.Key.Id, nameof(Wall.Bend),
                                        joint.Key.Bend, jointBend);
                                    actionDescription = new ZoneActionDescription(
                                        ZoneActionType.ChangePropertyElement, action);
                                    tree.Add(actionDescription);
                                }
                            }
                        }
                    }

                    // The same steps as for the begin point, now for the end point and the
                    // neighbours joined at this wall's end.
                    var end = new Point(wall.MapViewElement.EndPoint.X / m_Parent.Prototype.MapScale,
                        wall.MapViewElement.EndPoint.Y / m_Parent.Prototype.MapScale);
                    if (wall.Data.End != end)
                    {
                        var action = new ZoneActionChangeProperty(wall.Data.Id, nameof(Wall.End), wall.Data.End, end);
                        var actionDescription = new ZoneActionDescription(ZoneActionType.ChangePropertyElement, action);
                        tree.Add(actionDescription);

                        if (m_Parent.Prototype.TryGetWallJoint(wall.Data, (int) JointType.End, out var joints))
                        {
                            foreach (var joint in joints)
                            {
                                // Moved neighbours are skipped for the same reason as at the begin
                                // joint.
                                if (m_Walls.Any(w => w.Data == joint.Key))
                                {
                                    continue;
                                }

                                if (!m_Parent.TryGetValueWallElement(joint.Key, out var jointElement))
                                {
                                    continue;
                                }

                                // The joint value picks which end of the neighbour is set to the
                                // new end point.
                                switch (joint.Value)
                                {
                                    case (int) JointType.Begin:
                                        if (joint.Key.Begin != end)
                                        {
                                            action = new ZoneActionChangeProperty(joint.Key.Id, nameof(Wall.Begin),
                                                joint.Key.Begin, end);
                                            actionDescription = new ZoneActionDescription(
                                                ZoneActionType.ChangePropertyElement, action);
                                            tree.Add(actionDescription);
                                        }

                                        break;

                                    case (int) JointType.End:
                                        if (joint.Key.End != end)
                                        {
                                            action = new ZoneActionChangeProperty(joint.Key.Id, nameof(Wall.End),
                                                joint.Key.End, end);
                                            actionDescription = new ZoneActionDescription(
                                                ZoneActionType.ChangePropertyElement, action);
                                            tree.Add(actionDescription);
                                        }

                                        break;
                                }

                                var jointBend = Math.Round(jointElement.Bend * 180 / Math.PI);
                                if (jointBend != joint.Key.Bend)
                                {
                                    action = new ZoneActionChangeProperty(joint.Key.Id, nameof(Wall.Bend),
                                        joint.Key.Bend, jointBend);
                                    actionDescription = new ZoneActionDescription(
                                        ZoneActionType.ChangePropertyElement, action);
                                    tree.Add(actionDescription);
                                }
                            }
                        }
                    }

                    //Обновление поворота стен
                    var bend = Math.Round(wall.MapViewElement.Bend * 180 / Math.PI);
                    // The wall's own bend is compared in rounded degrees, computed the same way as
                    // the neighbours' bends.
                    if (bend != wall.Data.Bend)
                    {
                        var action = new ZoneActionChangeProperty(wall.Data.Id, nameof(Wall.Bend), wall.Data.Bend, bend);
                        var actionDescription = new ZoneActionDescription(ZoneActionType.ChangePropertyElement, action);
                        tree.Add(actionDescription);
                    }

                    //Разделение и обновление стен
                    if (m_Walls.Count == 1)
                    {
                        // Separation runs only when exactly one wall was moved; it gets the wall
                        // data, its view element and the begin and end points in data units.
                        tree.AddRange(SeparationAndUpdatingWallJoints(wall.Data, wall.MapViewElement, begin, end));
                    }
                }

                // When the move changed no value, nothing is added to history and HasChanges is
                // left as it was.
                if (tree.Count > 0)
                {
                    m_Parent.Prototype.ActionHistory.AddActions(tree);
                    HasChanges = true;
                }
            }
        }

        #endregion Private methods
        #region SeparationAndUpdatingWallJoints

        /// <summary>
        /// Chooses one of four cases. The new wall's end lies on a wall joined at its start point,
        /// the reverse of that, both ends lie on the same wall (insertion), or the general case,
        /// which handles each end, removes overlapped walls and updates joints. The method returns
        /// all resulting actions in order.
        /// </summary>
        public List<ZoneActionDescription> SeparationAndUpdatingWallJoints(Wall wall, MapViewWallElement element, Point begin, Point end)
        {
            var tree = new List<ZoneActionDescription>();
            //Обработка предпросмотра стены и разделения существующих стен
            var maxId = Math.Max(GetMaxIdWalls(), wall.Id);
            // maxId starts at the larger of the highest existing wall id and this wall's id. It is
            // passed by ref to UpdatingSeparation, so the value later given to
            // UpdatedSeparationPoints includes any change made there.
            var listJointPreviewStart = new Dictionary<Wall, int>();
            var listJointPreviewEnd = new Dictionary<Wall, int>();
            // listPoints is shared by both UpdatingSeparation calls, RemovingOverlappingWalls and
            // UpdatedSeparationPoints; whether it ends up non-empty decides the last branch.
            var listPoints = new Dictionary<Point, (Dictionary<Wall, int>, Dictionary<Wall, int>)>();
            // When the preview start joint maps to wall data, the prototype's joint list for that
            // wall end is used. If the prototype has none, a one-entry list of just that wall and
            // end is built. If no wall data is found, the short-circuit leaves the initial empty
            // dictionary.
            if (m_Parent.TryGetValueWallData(m_Parent.MapViewWallTool.Joints.StartPreviewWallJoint?.Joint, out var previewWallStart) &&
                !m_Parent.Prototype.TryGetWallJoint(previewWallStart, (int) m_Parent.MapViewWallTool.Joints.StartPreviewWallJoint.Type, out listJointPreviewStart))
            {
                listJointPreviewStart = new Dictionary<Wall, int>
                {
                    { previewWallStart, (int) m_Parent.MapViewWallTool.Joints.StartPreviewWallJoint.Type }
                };
            }
            // Same rule for the preview end joint.
            if (m_Parent.TryGetValueWallData(m_Parent.MapViewWallTool.Joints.EndPreviewWallJoint?.Joint, out var previewWallEnd) &&
                !m_Parent.Prototype.TryGetWallJoint(previewWallEnd, (int) m_Parent.MapViewWallTool.Joints.EndPreviewWallJoint.Type, out listJointPreviewEnd))
            {
                listJointPreviewEnd = new Dictionary<Wall, int>
                {
                    { previewWallEnd, (int)m_Parent.MapViewWallTool.Joints.EndPreviewWallJoint.Type }
                };
            }

            // These are the existing walls under the new wall's start and end; null when no wall
            // data is found.
            if (!m_Parent.TryGetValueWallData(m_Parent.MapViewWallTool.StartSeparationWallElement, out var selectWallBegin))
            {
                selectWallBegin = null;
            }

            if (!m_Parent.TryGetValueWallData(m_Parent.MapViewWallTool.EndSeparationWallElement, out var selectWallEnd))
            {
                selectWallEnd = null;
            }

            // The wall under the new wall's end is one of those joined at its start, so the end
            // point is paired with JointType.Begin and that wall's recorded joint end; the next
            // branch is the mirror case.
            if (selectWallEnd != null && listJointPreviewStart.ContainsKey(selectWallEnd))
            {
                tree.AddRange(UpdatingPreviewAndSeparation(wall, end, (int)JointType.Begin, selectWallEnd, listJointPreviewStart[selectWallEnd]));
            }
            else if (selectWallBegin != null && listJointPreviewEnd.ContainsKey(selectWallBegin))
            {
                tree.AddRange(UpdatingPreviewAndSeparation(wall, begin, (int)JointType.End, selectWallBegin, listJointPreviewEnd[selectWallBegin]));
            }
            //Вставка стены
            else if (selectWallBegin != null && selectWallBegin == selectWallEnd)
            {
                // Both ends lie on the same existing wall, so the wall is inserted into it.
                tree.AddRange(InsertionWall(wall, element, begin, end, m_Parent.MapViewWallTool.StartSeparationWallElement));
            }
            else
            {
                // Each list stays null when its side produced nothing, and the blocks below test
                // for null to decide what to emit.
                Dictionary<Wall, int> listSeparationBeginWall = null;
                Dictionary<Wall, int> listSeparationEndWall = null;
                Dictionary<Wall, int> listSeparationSelectBeginWall = null;
                Dictionary<Wall, int> listSeparationSelectEndWall = null;
                Dictionary<Wall, int> tempListSeparationBeginWall = null;
                Dictionary<Wall, int> tempListSeparationEndWall = null;
                //Установка списка перекрытых стен
                var tempOverlappingWalls = GetOverlappingDataWalls(element);
                // The preview start joints are kept for a later update unless one of them is an
                // overlapped wall shaped like the new wall. Its bend must be equal when joined at
                // its begin and negated when joined at its end, since reversing direction flips
                // the sign. With a new bend of 20, a neighbour joined at its end with bend -20
                // matches, and the list stays null.
                if (listJointPreviewStart.Count > 0)
                {
                    if (!listJointPreviewStart.Any(o => tempOverlappingWalls.ContainsKey(o.Key) && o.Key.Bend == wall.Bend * (o.Value == (int)JointType.Begin ? 1 : -1)))
                    {
                        tempListSeparationBeginWall = listJointPreviewStart.ToDictionary(o => o.Key, o => o.Value);
                    }
                }
                else if (selectWallBegin != null)
                {
                    // With no preview joint at the start but a wall under it, UpdatingSeparation
                    // splits that wall and fills the three out lists for the begin side.
                    tree.AddRange(UpdatingSeparation(wall, element, begin, end, (int)JointType.Begin, selectWallBegin,
                        m_Parent.MapViewWallTool.StartSeparationWallElement, m_Parent.MapViewWallTool.EndSeparationWallElement,
                        listPoints,
                        ref maxId, out tempListSeparationBeginWall, out listSeparationBeginWall, out listSeparationSelectBeginWall));
                }
                if (tempOverlappingWalls.Count > 0)
                {
                    // Overlapped walls are removed between the start and end handling, adding to
                    // listPoints.
                    tree.AddRange(RemovingOverlappingWalls(wall, element, tempOverlappingWalls, listPoints));
                }
                if (listJointPreviewEnd.Count > 0)
                {
                    if (!listJointPreviewEnd.Any(o => tempOverlappingWalls.ContainsKey(o.Key) && o.Key.Bend == wall.Bend * (o.Value == (int)JointType.End ? 1 : -1)))
                    {
                        tempListSeparationEndWall = listJointPreviewEnd.ToDictionary(o => o.Key, o => o.Value);
                    }
                }
                else if (selectWallEnd != null)
                {
                    // Arguments are mirrored here: the end point comes before begin, and the end
                    // separation element before the start one.
                    tree.AddRange(UpdatingSeparation(wall, element, end, begin, (int)JointType.End, selectWallEnd,
                        m_Parent.MapViewWallTool.EndSeparationWallElement, m_Parent.MapViewWallTool.StartSeparationWallElement,
                        listPoints,
                        ref maxId, out tempListSeparationEndWall, out listSeparationEndWall, out listSeparationSelectEndWall));
                }

                // Both ends separated walls and produced equal lists; SequenceEqual compares the
                // key-value pairs in enumeration order, so the same pairs in another order do not
                // count as equal.
                if (listSeparationBeginWall != null && listSeparationSelectBeginWall != null && listSeparationEndWall != null && listSeparationSelectEndWall != null &&
                    listSeparationBeginWall.SequenceEqual(listSeparationEndWall))
                {
                    //Разделение существующих стен
                    Dictionary<Wall, int> data;

                    // If both selected walls appear in the list, one UpdateStateWall action pairs
                    // them. They are then removed, and a second action links the pair to the
                    // remaining walls.
                    if (listSeparationBeginWall.TryGetValue(selectWallBegin, out var beginPoint) &&
                        listSeparationBeginWall.TryGetValue(selectWallEnd, out var endPoint))
                    {
                        data = new Dictionary<Wall, int>
                        {
                            { selectWallBegin, beginPoint }
                        };
                        var endData = new Dictionary<Wall, int>
                        {
                            { selectWallEnd, endPoint }
                        };
                        var action = new ZoneActionDescription(ZoneActionType.UpdateStateWall,
                            (data, endData));
                        tree.Add(action);
                        listSeparationBeginWall.Remove(selectWallBegin);
                        listSeparationBeginWall.Remove(selectWallEnd);
                        data = new Dictionary<Wall, int>
                        {
                            { selectWallBegin, beginPoint },
                            { selectWallEnd, endPoint },
                        };
                        action = new ZoneActionDescription(ZoneActionType.UpdateStateWall,
                            (data, listSeparationBeginWall));
                        tree.Add(action);
                        // ToDictionary builds a new dictionary, so the action recorded above and
                        // the preview action below hold separate instances.
                        listSeparationBeginWall = listSeparationBeginWall.ToDictionary(o => o.Key, o => o.Value);
                    }

                    // Dictionary.Add throws ArgumentException if a wall appears in both select
                    // lists.
                    foreach (var joint in listSeparationSelectEndWall)
                    {
                        listSeparationSelectBeginWall.Add(joint.Key, joint.Value);
                    }
                    var action2 = new ZoneActionDescription(ZoneActionType.UpdateStatePreview,
                        (listSeparationSelectBeginWall, listSeparationBeginWall));
                    tree.Add(action2);
                }
                else
                {
                    // Otherwise each side updates its joints on its own, with id 0 when no wall
                    // lies under that end.
                    tree.AddRange(UpdatingSeparationJoints(listSeparationBeginWall, listSeparationSelectBeginWall, selectWallBegin?.Id ?? 0));
                    tree.AddRange(UpdatingSeparationJoints(listSeparationEndWall, listSeparationSelectEndWall, selectWallEnd?.Id ?? 0));
                }

                //Обновление стен разделения
                if (tempListSeparationBeginWall != null)
                {
                    Dictionary<Wall, int> joints;
                    // The joints at this wall's begin are copied with ToDictionary, so the
                    // removals below leave the prototype's dictionary untouched; with no joints,
                    // the wall itself stands alone.
                    if (!m_Parent.Prototype.TryGetWallJoint(wall,(int)JointType.Begin,
                            out var beginJoints)) 
                    {
                        joints = new Dictionary<Wall, int> { { wall, (int)JointType.Begin } };
                    }
                    else
                    {
                        joints = beginJoints.ToDictionary(o => o.Key, o => o.Value);
                    }

                    // Enumerable.Reverse buffers the whole sequence before yielding, so removing
                    // entries inside the loop does not break enumeration. Overlapped walls, and
                    // joints that the end-side list holds with the same end, are dropped.
                    foreach (var joint in joints.Reverse())
                    {
                        if ( (tempOverlappingWalls.ContainsKey(joint.Key)) || 
                            (tempListSeparationEndWall != null && tempListSeparationEndWall.TryGetValue(joint.Key, out var value) && value == joint.Value))
                        {
                            joints.Remove(joint.Key);
                        }
                    }
                    var action1 = new ZoneActionDescription(ZoneActionType.UpdateStatePreview,
                        (tempListSeparationBeginWall, joints));
                    tree.Add(action1);
                }

                //Обновление точек разделения
                if (listPoints.Count > 0)
                {
                    // When separation points were collected, UpdatedSeparationPoints also receives
                    // the end-side list, so the end-side block below runs only when there are no
                    // points.
                    tree.AddRange(UpdatedSeparationPoints(wall, element, begin, end, tempListSeparationEndWall,
                        tempOverlappingWalls, listPoints, maxId));
                }
                else if (tempListSeparationEndWall != null)
                {
                    Dictionary<Wall, int> joints;
                    // Mirror of the begin-side update; here only joints that the begin-side list
                    // holds with the same end are dropped, and overlapped walls are not filtered.
                    if (!m_Parent.Prototype.TryGetWallJoint(wall, (int)JointType.End, out var endJoints))
                    {
                        joints = new Dictionary<Wall, int> { { wall, (int)JointType.End } };
                    }
                    else
                    {
                        joints = endJoints.ToDictionary(o => o.Key, o => o.Value);
                    }

                    foreach (var joint in joints.Reverse())
                    {
                        if (tempListSeparationBeginWall != null && tempListSeparationBeginWall.TryGetValue(joint.Key, out var value) && value == joint.Value)
                        {
                            joints.Remove(joint.Key);
                        }
                    }

                    var action1 = new ZoneActionDescription(ZoneActionType.UpdateStatePreview,
                        (tempListSeparationEndWall, joints));
                    tree.Add(action1);
                }
            }

            // An empty list means nothing matched any case that emits actions.
            return tree;
        }

        /// <summary>
        ///  Перекрытые стены
        /// </summary>
        private Dictionary<Wall, (MapViewWallElement Element, bool IsEqual)> GetOverlappingDataWalls(MapViewWallElement element)
        {
            // Collects overlapped walls whose two endpoints both lie on the straight segment from
            // the element's start to its end, each with a flag saying whether it matches the
            // element's shape.
            var listWalls = new Dictionary<Wall, (MapViewWallElement Element, bool IsEqual)>(m_Parent.MapViewWallTool.OverlappingWallElements.Count);
            // Elements are sorted by their nearer endpoint's distance to the element's start. With
            // the start at (0,0), a wall from (8,0) to (3,0) sorts at 3, before one from (5,0) to
            // (9,0) at 5.
            foreach (var wall in m_Parent.MapViewWallTool.OverlappingWallElements.OrderBy(o => Math.Min(MathShape.LengthLine(o.StartPoint, element.StartPoint), MathShape.LengthLine(o.EndPoint, element.StartPoint))))
            {
                // Overlapping elements without wall data are left out of the result.
                if (!m_Parent.TryGetValueWallData(wall, out var data))
                {
                    continue;
                }

                // A wall is kept only when both its endpoints lie on the element's line; a partial
                // overlap is skipped.
                if (!MathShape.IsContainsLinePoint(element.StartPoint, element.EndPoint, wall.StartPoint) ||
                    !MathShape.IsContainsLinePoint(element.StartPoint, element.EndPoint, wall.EndPoint))
                {
                    continue;
                }

                // Two straight walls always match. Otherwise the conditional operator binds looser
                // than &&, so both same-direction endpoint checks (rounded to 3 digits) together
                // form the condition, and then the bends must be equal. For reversed endpoints the
                // bend must be negated. A wall from (0,0) to (10,0) with bend 30 matches an
                // element from (10,0) to (0,0) with bend -30.
                var resWallEqual = (wall.Bend == 0 && element.Bend == 0) ||
                                   (wall.StartPoint.IsEqualPointsRounding(element.StartPoint, 3) &&
                                    wall.EndPoint.IsEqualPointsRounding(element.EndPoint, 3)
                                        ? wall.Bend == element.Bend
                                        : wall.StartPoint.IsEqualPointsRounding(element.EndPoint, 3) &&
                                          wall.EndPoint.IsEqualPointsRounding(element.StartPoint, 3) &&
                                          wall.Bend == -element.Bend);
                // Dictionary.Add throws ArgumentException if two overlapping elements map to the
                // same wall data.
                listWalls.Add(data, (wall, resWallEqual));
            }

            return listWalls;
        }

        #endregion SeparationAndUpdatingWallJoints

  
    }
}
