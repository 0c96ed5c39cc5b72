/*
 * Handles a wall-selection view model's material changes, bend limits, joint moves, unit
 * conversions and teardown. Material-list events apply the chosen material to the selected walls.
 * Walls already in the zone get one aggregated undoable change in the zone history, and other
 * walls are assigned directly. The bend helpers shrink a requested bend until the arc fits the
 * wall width or the zone canvas. The joint helpers collect undo actions that drag connected wall
 * ends along with a moved wall. Dispose detaches every handler listed in it, and the m_IsDisposed
 * flag makes repeated calls do nothing.
 */
namespace LorlaTo.ViewModels.Planning
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using BaseFramework.Modeling.Restoration;
    using BaseFramework.ViewModels;
    using LorlaTo.Controls;
    using LorlaTo.Controls.Planning;
    using LorlaTo.Core.Data.Planning;
    using LorlaTo.Core.Data.Projects;
    using LorlaTo.Core.Heatmaps.Shapes;
    using LorlaTo.Resources.Strings;
    using BaseFramework.Diagnostics;
    using BaseFramework.Modeling;
    using static LorlaTo.ViewModels.Planning.ZoneViewModel;
    using Point = System.Windows.Point;
    using ShapePoint = LorlaTo.Core.Heatmaps.Shapes.Point;

    /// <summary>
    /// View model for walls collection in configuring a zone view.
    /// </summary>
    public partial class WallsCollectionViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Disposes an instance of this class.
        /// </summary>
        public void Dispose()
        {
            // The flag is set only at the end, so a second call skips all teardown instead of
            // detaching handlers or clearing collections again.
            if (!m_IsDisposed)
            {
                // Parent-side handlers are detached only while a parent is attached; clearing
                // m_Parent afterwards means this block runs at most once.
                if (m_Parent != null)
                {
                    ((Notifying)m_Parent.Prototype).PropertyChanged -= Data_PropertyChanged;
                    m_Parent.Prototype.Walls.Changed -= DataWalls_Changed;
                    m_Parent.MapViewWallTool.MoveWallsCompleted -= MapViewTool_MoveWallsCompleted;

                    m_Parent.MapViewWallTool.WallsPointsChanged -= MapViewWallTool_WallsPointsChanged;
                    m_Parent.MapViewWallTool.RemoveJoint -= MapViewWallTool_RemoveJoint;
                    m_Parent.MapViewRulerTool.RulerChanged -= MapViewRulerTool_RulerChanged;
                    m_Parent.PropertyChanged -= Parent_PropertyChanged;
                    m_Parent = null;
                }

                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;

                // The handlers come off before the list is disposed, so events raised during its
                // disposal no longer reach this instance.
                if (m_MaterialList != null)
                {
                    m_MaterialList.ChangeMaterial -= MaterialList_ChangeMaterial;
                    m_MaterialList.UpdateMaterial -= MaterialList_UpdateMaterial;
                    m_MaterialList.PropertyChanged -= MaterialList_PropertyChanged;
                    m_MaterialList.Dispose();
                    m_MaterialList = null;
                }

                m_Colors.Clear();

                // Each wall's data loses its handler before the list is cleared; after Clear the
                // walls could no longer be reached to detach them.
                foreach (var wall in m_Walls)
                {
                    ((Notifying)wall.Data).PropertyChanged -= WallData_PropertyChanged;
                }

                m_Walls.Clear();

                m_IsDisposed = true;
            }
        }

        // An event handle method for ChangeMaterial event in MaterialList.
        private void MaterialList_ChangeMaterial(object sender, EventArgs args)
        {
            // A null material means nothing is selected in the list, and the handler then changes
            // nothing.
            Material newMaterial = m_MaterialList.Material.Data;
            if (newMaterial != null)
            {
                List<IUndoRedoElement> actions = new List<IUndoRedoElement>();
                foreach (WallViewModel wall in m_Walls)
                {
                    // A wall whose data is not in the zone's wall collection gets the material
                    // directly, with no history entry. A wall in the zone gets an undo action only
                    // if its material is a different object and differs in id, absorption or
                    // reflection. For example, the same id with absorption 0.3 versus 0.5 is still
                    // recorded.
                    if (!m_Parent.Prototype.Walls.Contains(wall.Data))
                    {
                        wall.Data.Material = newMaterial;
                    }
                    else if (!ReferenceEquals(wall.Data.Material, newMaterial))
                    {
                        if (wall.Data.Material.Id != newMaterial.Id || wall.Data.Material.Absorption != newMaterial.Absorption || wall.Data.Material.Reflection != newMaterial.Reflection)
                        {
                            actions.Add(UndoRedoElementHelper.ChangingWallProperty(wall.Data, "Material", newMaterial));
                        }
                    }
                }

                // All changes go into one aggregate, so a single undo reverts every wall at once.
                // HasChanges is set only when at least one change was recorded.
                if (0 < actions.Count)
                {
                    m_Parent.Prototype.History.Do(UndoRedoElementHelper.Aggregate(actions));
                    HasChanges = true;
                }
            }
        }

        // An event handle method for UpdateMaterial event in MaterialList.
        private void MaterialList_UpdateMaterial(object sender, EventArgs args)
        {
            // Recomputes the material shown as current from the present selection or the tool's
            // defaults.
            UpdateMaterialCurrent();
        }

        // An event handle method for update material in MaterialList.
        private void MaterialList_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is MaterialListViewModel source)
            {
                // Reacts only when IsDirtyValueChanged is reported and has just become false;
                // other property changes of the list are ignored.
                if (args.PropertyName == "IsDirtyValueChanged" && !source.IsDirtyValueChanged)
                {
                    if (m_IsSavingIsChangeValue)
                    {
                        m_IsChangingValue = true;
                    }

                    // Unlike the ChangeMaterial handler, this reads Material with a
                    // null-conditional, so a list without a current material is also skipped.
                    Material newMaterial = m_MaterialList.Material?.Data;
                    if (newMaterial != null)
                    {
                        if (0 < m_Walls.Count)
                        {
                            List<IUndoRedoElement> actions = new List<IUndoRedoElement>();
                            // IsUpdatedMaterial stays false while the walls are being changed and
                            // is set back to true afterwards, even when no undo action was
                            // recorded.
                            m_MaterialList.IsUpdatedMaterial = false;
                            foreach (WallViewModel wall in m_Walls)
                            {
                                if (!m_Parent.Prototype.Walls.Contains(wall.Data))
                                {
                                    wall.Data.Material = newMaterial;
                                }
                                else if (!ReferenceEquals(wall.Data.Material, newMaterial))
                                {
                                    if (wall.Data.Material.Id != newMaterial.Id || wall.Data.Material.Reflection != newMaterial.Reflection || wall.Data.Material.Absorption != newMaterial.Absorption)
                                    {
                                        actions.Add(UndoRedoElementHelper.ChangingWallProperty(wall.Data, "Material", newMaterial));
                                    }
                                }
                            }

                            // Same aggregation rule as in the ChangeMaterial handler: one history
                            // entry for all walls, and HasChanges only if something changed.
                            if (0 < actions.Count)
                            {
                                m_Parent.Prototype.History.Do(UndoRedoElementHelper.Aggregate(actions));
                                HasChanges = true;
                            }

                            m_MaterialList.IsUpdatedMaterial = true;
                        }

                        // The default material for the current element type is updated and checked
                        // even when no wall is selected.
                        MaterialList.UpdatedDefaultWallMaterial(Type, newMaterial);
                        MaterialList.Material.IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether a bend in this projection is suitable.
        /// </summary>
        /// <param name="bend">a bend to check in degrees</param>
        /// <param name="start">a start point of the line</param>
        /// <param name="end">an end point of the line</param>
        /// <param name="width">a width of the line</param>
        /// <param name="newBend">a new bend if bend is not suitable, but no greater than the radius</param>
        /// <returns>true if a bend is suitable; otherwise, returns false</returns>
        private bool IsCheckedBend(double bend, ShapePoint start, ShapePoint end, double width, out double newBend)
        {
            // newBend keeps the input unless the arc is too tight, so the equality at the end
            // tells whether an adjustment happened.
            newBend = bend;
            // Chord length between the two end points.
            double distance = Math.Sqrt(Math.Pow(start.X - end.X, 2) + Math.Pow(start.Y - end.Y, 2));

            // Radius of the arc with this chord and central angle: r = d / |2·sin(bend/2)|. For d
            // = 2 and bend = 60°, sin 30° = 0.5, so r = 2. For bend 0 the division yields infinity
            // or NaN, and the bend != 0 test below keeps that case out.
            var radius = distance / Math.Abs(2 * Math.Sin(DegreesToRadians(bend / 2)));

            // An arc whose radius is under half the width is rejected. Then d <
            // width·|sin(bend/2)| ≤ width, so the Asin argument below stays under 1.
            if (bend != 0 && radius < (width / 2))
            {
                // Bend at which the radius equals half the width, from sin(θ/2) = d / width, with
                // the original sign kept. For d = 2, width = 5: 2·asin(0.4) ≈ 0.823 rad ≈ 47.16°,
                // so newBend becomes 47 and the method returns false for bend 60.
                newBend = Math.Sign(bend) * 2 * Math.Asin(distance / width);
                // The result is clamped to ±π, converted to degrees and then truncated to whole
                // degrees, so it never exceeds the largest bend the width allows.
                newBend = Math.Min(Math.Max(newBend, -Math.PI), Math.PI);
                newBend = Math.Truncate(RadiansToDegrees(newBend));
            }

            // Exact comparison, so it is true when no adjustment was made, or when the truncated
            // limit happens to equal the input.
            return bend == newBend;
        }

        // Sets a default element width.
        private void SetDefaultElementWidth(WallElementType type, double width)
        {
            // Types other than these four leave the settings unchanged.
            switch (type)
            {
                case WallElementType.Wall:
                    AppSettings.Default.WallThickness = width;
                    break;

                case WallElementType.Door:
                    AppSettings.Default.DoorThickness = width;
                    break;

                case WallElementType.Window:
                    AppSettings.Default.WindowThickness = width;
                    break;

                case WallElementType.Shelf:
                    AppSettings.Default.ShelfThickness = width;
                    break;
            }
        }

        // Checks whether a wall is in the canvas
        private bool IsContainsCanvasBentWall(WallViewModel wall, double bend)
        {
            // Position and size of the zone
            Zone zone = m_Parent.Prototype;
            // The zone rectangle starts at the origin and is scaled by MapScale, so it is in the
            // same canvas units as the map view element's points.
            var zoneBounds = new Rect(default(Point), new Size(zone.MapWidth * zone.MapScale, zone.MapHeight * zone.MapScale));

            // Rect.Contains(Rect) requires the whole bounding box of the bent wall to lie inside,
            // edges included.
            var bounds = Shaper.GetBoundsBentWallElement(wall.MapViewElement.StartPoint, wall.MapViewElement.EndPoint, DegreesToRadians(bend));

            return zoneBounds.Contains(bounds);
        }

        /// <summary>
        /// Gets a bend in this projection that keeps the wall inside the canvas.
        /// </summary>
        /// <param name="wall">a source wall</param>
        /// <param name="bend">a bend to check in degrees</param>
        /// <returns>a bend in degrees that keeps the wall inside the canvas</returns>
        private int GetCheckedBendInCanvas(MapViewWallElement wall, double bend)
        {
            // Position and size of the zone
            Zone zone = m_Parent.Prototype;

            // Canvas bounds of the arc for the requested bend; the map size is scaled by MapScale
            // to match the element's points.
            var bounds = Shaper.GetBoundsBentWallElement(wall.StartPoint, wall.EndPoint, DegreesToRadians(bend));
            // Only one horizontal side is corrected: left is checked first, and the right edge
            // only if the left one fits. The bend gets the limit's magnitude and keeps its
            // original sign; a bend of 0 stays 0 because Math.Sign(0) is 0.
            if (bounds.Left < 0d)
            {
                bend = Math.Sign(bend) * GetCheckedValueBend(wall.StartPoint.X, wall.StartPoint.Y, wall.EndPoint.X, wall.EndPoint.Y, 0);
                // Bounds are recomputed so the vertical test below sees the bend already limited
                // horizontally.
                bounds = Shaper.GetBoundsBentWallElement(wall.StartPoint, wall.EndPoint, DegreesToRadians(bend));
            }
            else if ((zone.MapWidth * zone.MapScale) < bounds.Right)
            {
                bend = Math.Sign(bend) * GetCheckedValueBend(wall.StartPoint.X, wall.StartPoint.Y, wall.EndPoint.X, wall.EndPoint.Y, zone.MapWidth * zone.MapScale);
                bounds = Shaper.GetBoundsBentWallElement(wall.StartPoint, wall.EndPoint, DegreesToRadians(bend));
            }

            if (bounds.Top < 0d)
            {
                // The coordinates are passed swapped (Y first), so the same helper solves the top
                // and bottom limits with the boundary line y = 0 or y = scaled map height.
                bend = Math.Sign(bend) * GetCheckedValueBend(wall.StartPoint.Y, wall.StartPoint.X, wall.EndPoint.Y, wall.EndPoint.X, 0);
            }
            else if ((zone.MapHeight * zone.MapScale) < bounds.Bottom)
            {
                bend = Math.Sign(bend) * GetCheckedValueBend(wall.StartPoint.Y, wall.StartPoint.X, wall.EndPoint.Y, wall.EndPoint.X, zone.MapHeight * zone.MapScale);
            }

            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
            // neighbour.
            return Convert.ToInt32(bend);
        }

        /// <summary>
        /// Converts an angle in degrees to an angle in radians.
        /// </summary>
        /// <param name="degrees">a value of the degrees</param>
        /// <returns>a value of radians</returns>
        private double DegreesToRadians(double degrees)
        {
            return (degrees * Math.PI) / 180;
        }

        /// <summary>
        /// Converts an angle in radians to an angle in degrees.
        /// </summary>
        /// <param name="radians">a value of the radians</param>
        /// <returns>a value of degrees</returns>
        private double RadiansToDegrees(double radians)
        {
            return (radians * 180) / Math.PI;
        }

        /// <summary>
        /// Calculate the bend for the wall until it fits in the canvas.
        /// </summary>
        /// <param name="v11">the first position coordinate of the first point</param>
        /// <param name="v12">the second position coordinate of the first point</param>
        /// <param name="v21">the first position coordinate of the second point</param>
        /// <param name="v22">the second position coordinate of the second point</param>
        /// <param name="v">value position to calculate</param>
        /// <returns>value the final bend in degrees</returns>
        private double GetCheckedValueBend(double v11, double v12, double v21, double v22, double v)
        {
            // The value v is a boundary line on the first axis. The method finds a circle through
            // both points that touches that line, and returns the angle at its centre between the
            // two radii, in degrees.
            double m = 0d;

            // The start point lies on the boundary, so the circle must touch the line there. Its
            // centre shares the start point's second coordinate, and only the first coordinate val
            // is solved.
            if (v11 == v)
            {
                // Both points lie on the boundary line, so only a straight wall fits and the bend
                // is 0.
                if (v11 == v21)
                {
                    m = 0d;
                }
                else
                {
                    // val makes the centre equidistant from both points: (val − v11)² = (val −
                    // v21)² + (v22 − v12)².
                    double val = (Math.Pow(v21, 2) - Math.Pow(v11, 2) + Math.Pow(v22 - v12, 2)) / (2 * (v21 - v11));
                    Point c = new Point(val, v12);
                    m = RadiansToDegrees(MathShape.AngleTwoLine(new Point(v11, v12), c, new Point(v21, v22), c));
                }
            }
            else if (v21 == v)
            {
                // Mirror case: the end point touches the boundary, so the centre shares its second
                // coordinate.
                double val = (Math.Pow(v11, 2) - Math.Pow(v21, 2) + Math.Pow(v12 - v22, 2)) / (2 * (v11 - v21));
                Point c = new Point(val, v22);
                m = RadiansToDegrees(MathShape.AngleTwoLine(new Point(v11, v12), c, new Point(v21, v22), c));
            }
            else
            {
                // For a centre (val, y) with radius |val − v|, lying at equal distance from both
                // points gives a quadratic a·y² + b·y + c = 0 in y.
                double a = v21 - v11;
                double b = ((-2 * v21 * v12) + (2 * v * v12)) + (2 * v11 * v22) - (2 * v * v22);
                double c = ((v - v11) * ((-v21 * (v + v11)) + Math.Pow(v21, 2) + Math.Pow(v22, 2) + (v11 * v))) + (Math.Pow(v12, 2) * (v21 - v));

                // The points share their first coordinate, so the chord runs parallel to the
                // boundary, the quadratic term vanishes and y = −c / b.
                if (a == 0)
                {
                    double prop_Y = -c / b;
                    // val follows from the centre being at distance |val − v| from the first
                    // point.
                    double val = (-Math.Pow(v, 2) + Math.Pow(prop_Y, 2) + Math.Pow(v11, 2) - (2 * prop_Y * v12) + Math.Pow(v12, 2)) / (2 * (v11 - v));
                    Point prop_c = new Point(val, prop_Y);
                    m = RadiansToDegrees(MathShape.AngleTwoLine(new Point(v11, v12), prop_c, new Point(v21, v22), prop_c));
                }
                else
                {
                    double delta = (Math.Pow(b, 2) - (4 * a * c));

                    // A negative discriminant means no circle through both points touches the
                    // line, and the bend limit is 0.
                    if (delta < 0)
                    {
                        m = 0;
                    }
                    else
                    {
                        double deltaSavedRoot = Math.Sqrt(delta);

                        double prop_Y1 = (-b + deltaSavedRoot) / (2 * a);
                        double val1 = (-Math.Pow(v, 2) + Math.Pow(prop_Y1, 2) + Math.Pow(v11, 2) - (2 * prop_Y1 * v12) + Math.Pow(v12, 2)) / (2 * (v11 - v));

                        double prop_Y2 = (-b - deltaSavedRoot) / (2 * a);
                        double val2 = (-Math.Pow(v, 2) + Math.Pow(prop_Y2, 2) + Math.Pow(v11, 2) - (2 * prop_Y2 * v12) + Math.Pow(v12, 2)) / (2 * (v11 - v));

                        // Of the two touching circles, the one whose centre is nearer the boundary
                        // line is taken, which is the one with the smaller radius |val − v|.
                        Point prop_c = Math.Abs(val1 - v) < Math.Abs(val2 - v) ? new Point(val1, prop_Y1) : new Point(val2, prop_Y2);
                        m = RadiansToDegrees(MathShape.AngleTwoLine(new Point(v11, v12), prop_c, new Point(v21, v22), prop_c));
                    }
                }
            }

            // Rounds down to whole degrees, so a positive result never exceeds the computed angle.
            return Math.Floor(m);
        }

        /// <summary>
        /// Update position X for all wall joints with specific type by top wall element.
        /// </summary>
        /// <param name="wallElement">The top wall element</param>
        /// <param name="jointType">Type this joint</param>
        /// <param name="offsetX">Update offset X</param>
        /// <param name="actions">List of undo action with joints</param>
        /// <returns>True if joints not lie in same point, otherwise false</returns>
        private bool UpdateWallJointPositionX(MapViewWallElement wallElement, JointType jointType, double offsetX, List<IUndoRedoElement> actions)
        {
            ShapePoint newPosition;
            // These checks use the wall data's points against the unscaled map size, unlike the
            // scaled canvas checks above.
            Zone zone = m_Parent.Prototype;

            double maxX = zone.MapWidth;
            var b = new Rect(0, 0, maxX, zone.MapHeight);
            // With no walls joined at this end of the element there is nothing to move, and the
            // move counts as valid.
            if (!m_Parent.MapViewWallTool.Joints.TryGetValueJoints(wallElement, jointType, out Dictionary<MapViewWallElement, JointType> joints))
            {
                return true;
            }

            foreach (var joint in joints)
            {
                // Walls that are themselves selected are skipped; only joined walls outside the
                // selection get a new end point.
                if (zone.TryGetWall(joint.Key.Id, out Wall wallJoint) && !m_Walls.Any(w => w.Data.Equals(wallJoint)))
                {
                    switch (joint.Value)
                    {
                        case JointType.Start:
                            // The shifted coordinate is clamped to [0, MapWidth]. For example,
                            // Begin.X 9.8 with offset 0.5 and MapWidth 10 becomes 10.
                            double valueX = Math.Min(Math.Max(wallJoint.Begin.X + offsetX, 0), maxX);
                            newPosition = new ShapePoint(valueX, wallJoint.Begin.Y);

                            // The move is refused if it brings the two ends within 0.05 of each
                            // other, or if a bent joined wall would leave the map. Actions added
                            // for earlier joints stay in the list when false is returned.
                            if ((wallJoint.End - newPosition).Length < 0.05
                                || (wallJoint.Bend != 0 && !b.Contains(Shaper.GetBoundsBentWallElement(new Point(newPosition.X, newPosition.Y), new Point(wallJoint.End.X, wallJoint.End.Y), DegreesToRadians(wallJoint.Bend)))))
                            {
                                return false;
                            }

                            actions.Add(UndoRedoElementHelper.ChangingWallProperty(wallJoint, "Begin", newPosition));
                            break;

                        case JointType.End:
                            valueX = Math.Min(Math.Max(wallJoint.End.X + offsetX, 0), maxX);
                            newPosition = new ShapePoint(valueX, wallJoint.End.Y);

                            if ((wallJoint.Begin - newPosition).Length < 0.05
                                || (wallJoint.Bend != 0 && !b.Contains(Shaper.GetBoundsBentWallElement(new Point(wallJoint.Begin.X, wallJoint.Begin.Y), new Point(newPosition.X, newPosition.Y), DegreesToRadians(wallJoint.Bend)))))
                            {
                                return false;
                            }

                            // The End case mirrors Start: it checks the new end against the
                            // unchanged Begin.
                            actions.Add(UndoRedoElementHelper.ChangingWallProperty(wallJoint, "End", newPosition));
                            break;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Update position Y for all wall joints with specific type by top wall element.
        /// </summary>
        /// <param name="wallElement">The top wall element</param>
        /// <param name="jointType">Type this joint</param>
        /// <param name="offsetY">Update offset Y</param>
        /// <param name="actions">List of undo action with joints</param>
        /// <returns>True if joints not lie in same point, otherwise false</returns>
        private bool UpdateWallJointPositionY(MapViewWallElement wallElement, JointType jointType, double offsetY, List<IUndoRedoElement> actions)
        {
            ShapePoint newPosition;
            Zone zone = m_Parent.Prototype;

            double maxY = zone.MapHeight;
            var b = new Rect(0, 0, zone.MapWidth, maxY);
            // Same flow as the X version, with the offset applied to Y and clamped to [0,
            // MapHeight].
            if (!m_Parent.MapViewWallTool.Joints.TryGetValueJoints(wallElement, jointType, out Dictionary<MapViewWallElement, JointType> joints))
            {
                return true;
            }

            foreach (var joint in joints)
            {
                if (zone.TryGetWall(joint.Key.Id, out Wall wallJoint) && !m_Walls.Any(w => w.Data.Equals(wallJoint)))
                {
                    switch (joint.Value)
                    {
                        case JointType.Start:
                            double valueY = Math.Min(Math.Max(wallJoint.Begin.Y + offsetY, 0), maxY);
                            newPosition = new ShapePoint(wallJoint.Begin.X, valueY);

                            // Refuses a near-zero-length wall, or a bent wall whose arc would
                            // leave the map. Earlier actions remain in the list.
                            if ((wallJoint.End - newPosition).Length < 0.05
                                || (wallJoint.Bend != 0 && !b.Contains(Shaper.GetBoundsBentWallElement(new Point(newPosition.X, newPosition.Y), new Point(wallJoint.End.X, wallJoint.End.Y), DegreesToRadians(wallJoint.Bend)))))
                            {
                                return false;
                            }

                            actions.Add(UndoRedoElementHelper.ChangingWallProperty(wallJoint, "Begin", newPosition));
                            break;

                        case JointType.End:
                            valueY = Math.Min(Math.Max(wallJoint.End.Y + offsetY, 0), maxY);
                            newPosition = new ShapePoint(wallJoint.End.X, valueY);

                            if ((wallJoint.Begin - newPosition).Length < 0.05
                                || (wallJoint.Bend != 0 && !b.Contains(Shaper.GetBoundsBentWallElement(new Point(wallJoint.Begin.X, wallJoint.Begin.Y), new Point(newPosition.X, newPosition.Y), DegreesToRadians(wallJoint.Bend)))))
                            {
                                return false;
                            }

                            actions.Add(UndoRedoElementHelper.ChangingWallProperty(wallJoint, "End", newPosition));
                            break;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Snaps every wall end joined to this end of the element to one point. It stops at the
        /// first joint that would make a wall shorter than 0.05 and returns false. Unlike the
        /// offset versions, selected walls are not skipped, and there is no clamping or bend check.
        /// </summary>
        private bool UpdateWallJoints(MapViewWallElement wallElement, JointType jointType, ShapePoint point, List<IUndoRedoElement> actions)
        {
            bool result = true;

            Wall j;

            Zone zone = m_Parent.Prototype;

            if (m_Parent.MapViewWallTool.Joints.TryGetValueJoints(wallElement, jointType, out Dictionary<MapViewWallElement, JointType> joints))
            {
                foreach (var joint in joints)
                {
                    if (zone.TryGetWall(joint.Key.Id, out j))
                    {
                        switch (joint.Value)
                        {
                            case JointType.Start:
                                // The length is rounded to two decimals first. A remaining length
                                // of 0.054 rounds to 0.05 and is accepted, while 0.044 rounds to
                                // 0.04 and is refused.
                                if (Math.Round((j.End - point).Length, 2) < 0.05)
                                {
                                    result = false;
                                }
                                else
                                {
                                    actions.Add(UndoRedoElementHelper.ChangingWallProperty(j, "Begin", point));
                                }
                                break;

                            case JointType.End:
                                if (Math.Round((j.Begin - point).Length, 2) < 0.05)
                                {
                                    result = false;
                                }
                                else
                                {
                                    actions.Add(UndoRedoElementHelper.ChangingWallProperty(j, "End", point));
                                }
                                break;
                        }

                        // Once a joint is refused, the remaining joints are not processed; actions
                        // already added remain in the list.
                        if (!result)
                        {
                            break;
                        }
                    }
                }
            }

            return result;
        }

        // Update the material of walls in current wall list.
        private void UpdateMaterialCurrent()
        {
            Wall firstWall;
            // The −1 values mean no specific material; they stay −1 when the selection is mixed or
            // the tool mode has no wall element type.
            int materialId = -1;
            double reflection = -1;
            double absorption = -1;
            WallElementType type = WallElementType.None;
            MaterialType materialType = MaterialType.Wall;
            if (0 < m_Walls.Count)
            {
                WallViewModel wallElement = m_Walls.First();
                firstWall = wallElement.Data;
                // A common material is shown only when every selected wall has the same type and
                // the same material id, absorption and reflection as the first one.
                if (m_Walls.All(w => w.Data.Type == firstWall.Type && w.Data.Material.Id == firstWall.Material.Id && w.Data.Material.Absorption == firstWall.Material.Absorption && w.Data.Material.Reflection == firstWall.Material.Reflection))
                {
                    type = wallElement.MapViewElement.Type;
                    materialId = firstWall.Material.Id;
                    absorption = firstWall.Material.Absorption;
                    reflection = firstWall.Material.Reflection;
                }
                else
                {
                    // With a mixed selection, the element type comes from the Type property, and
                    // absorption and reflection stay −1.
                    materialId = -1;
                    type = Type;                    
                }

                materialType = MaterialListViewModel.EncodeMaterial(type);
            }
            else
            {
                // With nothing selected, the current drawing mode supplies the element type and
                // its default material values. Other modes keep MaterialType.Wall and the −1
                // values.
                switch (m_Parent.MapViewWallToolModeType)
                {
                    case MapViewWallToolModeType.Wall:
                    case MapViewWallToolModeType.Door:
                    case MapViewWallToolModeType.Window:
                    case MapViewWallToolModeType.Shelf:
                    case MapViewWallToolModeType.WallSquare:
                        type = m_Parent.MapViewWallTool.GetWallElementType();
                        materialType = MaterialListViewModel.EncodeMaterial(type);

                        materialId = Painter.GetDefaultMaterialId(materialType);
                        reflection = Painter.GetDefaultCustomMaterialReflection(materialType);
                        absorption = Painter.GetDefaultCustomMaterialAbsorption(materialType);
                        break;
                }
            }

            m_MaterialList.SetMaterialCurrent(absorption, reflection, materialId, materialType);
        }

        // Sets a default element color.
        private void SetDefaultElementColor(WallElementType type, Color color)
        {
            // The color is stored as its string form; types other than these four leave the
            // settings unchanged.
            switch (type)
            {
                case WallElementType.Wall:
                    AppSettings.Default.WallColor = color.ToString();
                    break;

                case WallElementType.Door:
                    AppSettings.Default.DoorColor = color.ToString();
                    break;

                case WallElementType.Window:
                    AppSettings.Default.WindowColor = color.ToString();
                    break;

                case WallElementType.Shelf:
                    AppSettings.Default.ShelfColor = color.ToString();
                    break;
            }
        }

        /// <summary>
        /// Map values are in meters. They are shown in centimeters rounded to one decimal in metric
        /// mode, or in inches rounded to two decimals otherwise.
        /// </summary>
        private double ConvertMapUnitsToSmaller(double value)
        {
            return AppSettings.Default.IsMetric ? Math.Round(LengthTypeHelpers.ConvertLength(value, LengthType.Meters, LengthType.Centimeters), 1) : Math.Round(LengthTypeHelpers.ConvertLength(value, LengthType.Meters, LengthType.Inches), 2);
        }

        /// <summary>
        /// Inverse of ConvertMapUnitsToSmaller without rounding, so a value that was rounded on
        /// display does not always return to the exact original meters.
        /// </summary>
        private double ConvertSmallerMapUnitsToOrigin(double value)
        {
            return AppSettings.Default.IsMetric ? LengthTypeHelpers.ConvertLength(value, LengthType.Centimeters, LengthType.Meters) : LengthTypeHelpers.ConvertLength(value, LengthType.Inches, LengthType.Meters);
        }

        private string GetShortSmallerMapUnits()
        {
            return DocHelper.GetLengthTypeTinyName(AppSettings.Default.IsMetric ? LengthType.Centimeters : LengthType.Inches);
        }

        private void MapViewWallTool_RemoveJoint(object sender, EventArgs args)
        {
            // Only acts when a tool with hovered elements raised the event and the hovered joint
            // is a start or end joint. Only the first hovered element is passed on, with the joint
            // type as an int.
            if (sender is MapViewWallTool mapViewTool && mapViewTool.HoveredWallElements != null)
            {
                var joint = mapViewTool.JointTypeHoveredWallElement;
                if (joint == JointType.Start || joint == JointType.End)
                {
                    m_Parent.RemoveJoints(mapViewTool.HoveredWallElements.FirstOrDefault(), (int)mapViewTool.JointTypeHoveredWallElement);
                }
            }
        }

        // Check the point on whether the point is on the walls of the screen.
        private bool CheckContainsMapPoint(ref ShapePoint checkPoint, ShapePoint otherPoint)
        {
            // The variables record which map border the point crossed on each axis; null means
            // that axis is inside, edges included.
            System.Nullable<double> resultXMax = null;
            double interX;
            double interY;

            double mapWidth = m_Parent.Prototype.MapWidth;
            double mapHeight = m_Parent.Prototype.MapHeight;
            System.Nullable<double> resultYMax = null;

            if (checkPoint.X < 0)
            {
                resultXMax = 0;
            }
            else if (checkPoint.X > mapWidth)
            {
                resultXMax = mapWidth;
            }

            if (checkPoint.Y < 0)
            {
                resultYMax = 0;
            }
            else if (checkPoint.Y > mapHeight)
            {
                resultYMax = mapHeight;
            }

            // The crossed vertical border is tried first, and the horizontal one only if there is
            // none or no intersection was reported. For a 10×10 map, checkPoint (12, 5) and
            // otherPoint (8, 5) cross x = 10 and meet it at (10, 5).
            if ((resultXMax != null && MathShape.IntersectionTwoLineHaveFirstLinePoint((double)resultXMax, 0d, (double)resultXMax, mapHeight, checkPoint.X, checkPoint.Y, otherPoint.X, otherPoint.Y, out interX, out interY))
                || (resultYMax != null && MathShape.IntersectionTwoLineHaveFirstLinePoint(0d, (double)resultYMax, mapWidth, (double)resultYMax, checkPoint.X, checkPoint.Y, otherPoint.X, otherPoint.Y, out interX, out interY)))
            {
                // checkPoint is passed by ref, so the caller's point is moved onto the border.
                checkPoint.X = interX;
                checkPoint.Y = interY;
            }

            // True only if the original point was inside the map; a point that was moved still
            // returns false.
            return resultXMax == null && resultYMax == null;
        }

        // Handles event on the change of MapViewWallToolModeType parameter in Parent instance.
        private void Parent_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // A change of the wall tool mode changes which defaults and panels apply, so the
            // dependent properties and the panel visibility are refreshed.
            if (sender is ZoneViewModel && args.PropertyName == "MapViewWallToolModeType")
            {
                UpdateProperties();

                RaisePropertyChangedEvent("IsVisibleSettingsPanel");
                RaisePropertyChangedEvent("IsVisibleWallPanel");
            }
        }

        // Handles event on the change of MapScale parameter in Data instance.
        private void Data_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            // A scale change alters displayed sizes: Thickness is always refreshed, and length and
            // position only when walls are selected.
            if (sender is Zone && args.PropertyName == "MapScale")
            {
                RaisePropertyChangedEvent("Thickness");
                if (0 < m_Walls.Count)
                {
                    RaisePropertyChangedEvent("Length");
                    RaisePropertyChangedEvent("PositionX");
                    RaisePropertyChangedEvent("PositionY");
                }
            }
        }
    }
}
