/*
 * Splits a curved wall where another wall meets it, and keeps a selection of wall view-models in
 * step with the model. InsertWallIntoArc does not edit the plan itself: it builds a list of
 * undo/redo elements that rename, shorten and add walls and rewire their joints. AddRange and
 * RemoveRange change the selection and subscribe or unsubscribe WallData_PropertyChanged on each
 * wall's data. That handler, the tool and collection handlers, and the settings handler turn model
 * changes into PropertyChanged notifications for the bound properties. When the IsMetric setting
 * changes, the settings handler also recomputes the scale of both map tools.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.Modeling.Restoration;
using BaseFramework.ViewModels;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Controls.Planning;
using LorlaTo.Core;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps.Shapes;
using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;
using ShapePoint = LorlaTo.Core.Heatmaps.Shapes.Point;
using WallElementType = LorlaTo.Controls.Planning.WallElementType;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// View-Model for the list of selected WallViewModel items
    /// </summary>
    public partial class WallsCollectionViewModel : ViewModel, IDisposable
    {
        // ReSharper disable once ReturnTypeCanBeEnumerable.Local
        private List<IUndoRedoElement> InsertWallIntoArc(Wall insertion, ShapePoint begin, ShapePoint end, Wall separation, MapViewWallElement separationElement)
        {
            // Splits the arc `separation` into three pieces: the original shortened to the nearer
            // point, a middle piece from the nearer to the farther point, and a back piece from
            // the farther point onward. It returns the edits in the order they must be applied:
            // property changes, wall additions, then joint updates.
            List<IUndoRedoElement> result = new List<IUndoRedoElement>();
            Point wallBegin = separationElement.StartPoint;
            Point wallEnd = separationElement.EndPoint;
            Point p1 = new Point(begin.X, begin.Y);
            Point p2 = new Point(end.X, end.Y);

            // The magnitude of the bend of the sub-arc from the wall start to each point orders
            // the points along the arc. The point with the smaller sub-arc is closer to the start.
            double d1 = Math.Abs(Shaper.GetArcSegmentBend(wallBegin, p1, wallBegin, wallEnd, separationElement.Bend));
            double d2 = Math.Abs(Shaper.GetArcSegmentBend(wallBegin, p2, wallBegin, wallEnd, separationElement.Bend));

            // On a tie, p1 (the insertion's begin) is treated as the nearer point.
            bool newPointP1 = d1 <= d2;
            Point newPoint1 = newPointP1 ? p1 : p2;
            Point newPoint2 = newPointP1 ? p2 : p1;

            // The insertion's joint at the nearer point joins the separation's end. Its joint at
            // the farther point joins the back piece. With begin nearer, joints 1 and 2 are used;
            // otherwise they swap.
            int separationJoint = newPointP1 ? 1 : 2;
            int insertionJoint = newPointP1 ? 2 : 1;

            // Each piece's bend is the original arc's bend limited to that piece, converted from
            // radians and rounded to whole degrees.
            double separationBend = Math.Round(RadiansToDegrees(Shaper.GetArcSegmentBend(wallBegin, newPoint1, wallBegin, wallEnd, separationElement.Bend)));
            double insertionBend = Math.Round(RadiansToDegrees(Shaper.GetArcSegmentBend(newPoint1, newPoint2, wallBegin, wallEnd, separationElement.Bend)));
            double separationBackBend = Math.Round(RadiansToDegrees(Shaper.GetArcSegmentBend(newPoint2, wallEnd, wallBegin, wallEnd, separationElement.Bend)));

            // Existing names are collected once, and each new name is appended. Later calls to
            // Naming.Revise therefore also see the names given earlier in this method.
            List<string> names = m_Parent.Prototype.Walls.Select(o => o.Name).ToList();

            string separationName = Naming.Revise(separation.Name, names);

            // New ids start above both the highest wall id and the insertion's id. For example,
            // with a highest id of 7 and insertion.Id 9, the middle piece gets 10 and the back
            // piece 11.
            int newId = Math.Max(GetMaxIdWalls(), insertion.Id);

            // Change separation wall bend and end
            result.Add(UndoRedoElementHelper.ChangingWallProperty(separation, "Name", separationName));
            names.Add(separationName);
            result.Add(UndoRedoElementHelper.ChangingWallProperty(separation, "End", new ShapePoint(newPoint1.X, newPoint1.Y)));
            result.Add(UndoRedoElementHelper.ChangingWallProperty(separation, "Bend", separationBend));

            // Add new wall connected
            Wall insertionNew = new Wall(m_Parent.Prototype, separation, newId + 1);
            insertionNew.Name = Naming.Revise(insertionNew.Name, names);
            names.Add(insertionNew.Name);
            insertionNew.Begin = new ShapePoint(newPoint1.X, newPoint1.Y);
            insertionNew.End = new ShapePoint(newPoint2.X, newPoint2.Y);
            insertionNew.Bend = insertionBend;

            // Add separation wall back
            newId++;
            // The back piece's End is not assigned here, so it keeps whatever value the
            // constructor gives it.
            Wall separationBack = new Wall(m_Parent.Prototype, separation, newId + 1);
            separationBack.Name = Naming.Revise(separationBack.Name, names);
            names.Add(separationBack.Name);
            separationBack.Begin = new ShapePoint(newPoint2.X, newPoint2.Y);
            separationBack.Bend = separationBackBend;

            result.Add(UndoRedoElementHelper.AddingWall(m_Parent.Prototype, insertionNew));
            result.Add(UndoRedoElementHelper.AddingWall(m_Parent.Prototype, separationBack));

            // Connect separation to insertion
            Dictionary<Wall, int> oldJoint;
            // If the insertion has no joint at this end yet, a joint holding only the insertion is
            // used. Otherwise the existing joint is copied, so the recorded old state is not the
            // same dictionary that is changed below.
            if (!m_Parent.Prototype.TryGetWallJoint(insertion, separationJoint, out oldJoint))
            {
                oldJoint = new Dictionary<Wall, int> { { insertion, separationJoint } };
            }
            else
            {
                oldJoint = oldJoint.ToDictionary(o => o.Key, o => o.Value);
            }
            // Dictionary.Add throws if the key is already present, so this joint must not already
            // contain `separation` or the middle piece.
            Dictionary<Wall, int> newJoint = oldJoint.ToDictionary(o => o.Key, o => o.Value);
            newJoint.Add(separation, 2);
            newJoint.Add(insertionNew, 1);

            result.Add(UndoRedoElementHelper.UpdatingWallJoint(m_Parent.Prototype, (oldJoint, newJoint)));

            // Connect insertion to separation back
            if (!m_Parent.Prototype.TryGetWallJoint(insertion, insertionJoint, out oldJoint))
            {
                oldJoint = new Dictionary<Wall, int> { { insertion, insertionJoint } };
            }
            else
            {
                oldJoint = oldJoint.ToDictionary(o => o.Key, o => o.Value);
            }
            newJoint = oldJoint.ToDictionary(o => o.Key, o => o.Value);
            newJoint.Add(insertionNew, 2);
            newJoint.Add(separationBack, 1);

            result.Add(UndoRedoElementHelper.UpdatingWallJoint(m_Parent.Prototype, (oldJoint, newJoint)));

            // Connect separation back to separation with older end
            if (m_Parent.Prototype.TryGetWallJoint(separation, 2, out oldJoint))
            {
                newJoint = new Dictionary<Wall, int>();
                foreach (KeyValuePair<Wall, int> pair in oldJoint)
                {
                    if (pair.Key != separation)
                    {
                        newJoint.Add(pair.Key, pair.Value);
                    }
                }

                result.Add(UndoRedoElementHelper.RemovingWallJoint(m_Parent.Prototype, (newJoint, new Dictionary<Wall, int> { { separation, 2 } })));

                newJoint = newJoint.ToDictionary(o => o.Key, o => o.Value);

                result.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype, (newJoint, new Dictionary<Wall, int> { { separationBack, 2 } })));
            }

            return result;
        }

        /// <summary>
        /// Returns the highest wall id in the plan, or 0 if there are no walls or every id is 0 or
        /// less.
        /// </summary>
        private int GetMaxIdWalls()
        {
            int id = 0;
            foreach (Wall wall in m_Parent.Prototype.Walls)
            {
                if (id < wall.Id)
                {
                    id = wall.Id;
                }
            }

            return id;
        }

        #region Private Methods

        // On changing walls list
        private void DataWalls_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Wall> args)
        {
            // Only additions to or removals from the wall list mark the collection as changed.
            // Other change types are ignored.
            if (sender is NotifyingList<Wall>)
            {
                switch (args.Type)
                {
                    case NotifyingCollectionChangeType.Add:
                    case NotifyingCollectionChangeType.Remove:
                        HasChanges = true;
                        break;
                }
            }
        }

        public void RemoveRange(List<WallViewModel> walls)
        {
            // Removal is refused once the object is disposed.
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            if (walls == null)
            {
                throw new ParameterException("walls", walls);
            }

            // The whole list is validated before anything is removed, so one null item leaves the
            // selection untouched.
            foreach (WallViewModel wall in walls)
            {
                if (wall == null)
                {
                    throw new ParameterException("walls", walls);
                }
            }

            foreach (WallViewModel wall in walls)
            {
                // The handler is unsubscribed only for walls that were in the selection. This
                // mirrors AddRange, which subscribes each wall at most once.
                if (m_Walls.Contains(wall))
                {
                    m_Walls.Remove(wall);
                    wall.Data.PropertyChanged -= WallData_PropertyChanged;
                }
            }

            // A selection emptied by this call gets the reduced refresh, so bound fields can show
            // their empty-state values.
            if (m_Walls.Count > 0)
            {
                UpdateProperties();
            }
            else
            {
                UpdatePropertiesForEmptyCollection();
            }

            // Panel visibility depends on the selection, so it is re-raised after every call, even
            // if nothing was removed.
            RaisePropertyChangedEvent("IsVisibleSettingsPanel");
            RaisePropertyChangedEvent("IsVisibleWallPanel");
        }

        private void MapViewWallTool_WallsPointsChanged(object sender, EventArgs args)
        {
            // Length and Angle are only raised when exactly one wall is selected.
            if (m_Walls.Count == 1)
            {
                RaisePropertyChangedEvent("Length");
                RaisePropertyChangedEvent("Angle");
            }

            RaisePropertyChangedEvent("PositionX");
            RaisePropertyChangedEvent("PositionY");
            RaisePropertyChangedEvent("Bend");
            RaisePropertyChangedEvent("BendSlider");
        }

        private void MapViewRulerTool_RulerChanged(object sender, EventArgs args)
        {
            // A ruler change affects the shown position and length, so only those properties are
            // refreshed.
            RaisePropertyChangedEvent("PositionX");
            RaisePropertyChangedEvent("PositionY");
            RaisePropertyChangedEvent("Length");
        }

        /// <summary>
        /// Add wall(s)
        /// </summary>
        public void AddRange(List<WallViewModel> walls)
        {
            // Adding is refused once the object is disposed.
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            if (walls == null)
            {
                throw new ParameterException("walls", walls);
            }

            // As in RemoveRange, every item is checked before any is added, so a null item aborts
            // the whole call.
            foreach (WallViewModel wall in walls)
            {
                if (wall == null)
                {
                    throw new ParameterException("walls", walls);
                }
            }

            foreach (WallViewModel wall in walls)
            {
                // Walls already selected are skipped, so WallData_PropertyChanged is never
                // attached twice to the same wall.
                if (!m_Walls.Contains(wall))
                {
                    m_Walls.Add(wall);
                    wall.Data.PropertyChanged += WallData_PropertyChanged;
                }
            }

            // Count can still be 0 here when an empty list is passed to an empty selection, so
            // both refresh paths are possible.
            if (m_Walls.Count > 0)
            {
                UpdateProperties();
            }
            else
            {
                UpdatePropertiesForEmptyCollection();
            }

            RaisePropertyChangedEvent("IsVisibleSettingsPanel");
            RaisePropertyChangedEvent("IsVisibleWallPanel");
        }

        // On changing a wall value
        private void WallData_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            // Each wall property maps to the view-model properties that show it; any other
            // property name raises nothing.
            if (sender is Wall)
            {
                switch (args.PropertyName)
                {
                    // A change of bend changes the arc length and the shown position, so those
                    // properties are refreshed along with the bend values.
                    case "Bend":
                        RaisePropertyChangedEvent("IsLength");
                        RaisePropertyChangedEvent("Length");
                        RaisePropertyChangedEvent("Bend");
                        RaisePropertyChangedEvent("BendSlider");
                        RaisePropertyChangedEvent("PositionX");
                        RaisePropertyChangedEvent("PositionY");
                        break;
                    case "Name":
                        RaisePropertyChangedEvent("Name");
                        break;
                    case "Material":
                        // A material change is applied to the current material only when the
                        // material list reports IsUpdatedMaterial.
                        if (m_MaterialList.IsUpdatedMaterial)
                        {
                            UpdateMaterialCurrent();
                        }
                        break;
                    case "Type":
                        // The material list is reset to the collection's Type before the type
                        // flags and the current material are refreshed, so UpdateMaterialCurrent
                        // reads the new type.
                        m_MaterialList.SetMaterialType(Type);
                        RaisePropertyChangedEvent("IsDoor");
                        RaisePropertyChangedEvent("IsWall");
                        RaisePropertyChangedEvent("IsWallBend");
                        RaisePropertyChangedEvent("IsMaterial");
                        UpdateMaterialCurrent();
                        break;
                    case "Width":
                        RaisePropertyChangedEvent("Thickness");
                        break;
                    case "Begin":
                        // As in MapViewWallTool_WallsPointsChanged, Length and Angle are only
                        // refreshed for a single selected wall.
                        if (m_Walls.Count == 1)
                        {
                            RaisePropertyChangedEvent("Length");
                            RaisePropertyChangedEvent("Angle");
                        }
                        RaisePropertyChangedEvent("PositionX");
                        RaisePropertyChangedEvent("PositionY");
                        break;
                    case "End":
                        if (m_Walls.Count == 1)
                        {
                            RaisePropertyChangedEvent("Length");
                            RaisePropertyChangedEvent("Angle");
                        }
                        RaisePropertyChangedEvent("PositionX");
                        RaisePropertyChangedEvent("PositionY");
                        break;
                    case "Color":
                        RaisePropertyChangedEvent("Color");
                        break;
                }
            }
        }

        // Update all properties
        private void UpdateProperties()
        {
            // Raises every bound property after the selection changes, for a selection that is not
            // empty.
            RaisePropertyChangedEvent("Name");
            RaisePropertyChangedEvent("IsWall");
            RaisePropertyChangedEvent("IsWallBend");
            RaisePropertyChangedEvent("IsDoor");
            RaisePropertyChangedEvent("IsShelf");
            RaisePropertyChangedEvent("IsLength");
            RaisePropertyChangedEvent("Length");
            RaisePropertyChangedEvent("IsAngle");
            RaisePropertyChangedEvent("Angle");
            RaisePropertyChangedEvent("Thickness");
            RaisePropertyChangedEvent("IsThickness");
            RaisePropertyChangedEvent("Bend");
            RaisePropertyChangedEvent("BendSlider");

            //Update selection material
            m_MaterialList.SetMaterialType(Type);
            RaisePropertyChangedEvent("IsMaterial");

            RaisePropertyChangedEvent("PositionX");
            RaisePropertyChangedEvent("PositionY");
            RaisePropertyChangedEvent("IsPosition");

            RaisePropertyChangedEvent("Color");

            UpdateMaterialCurrent();
        }

        // Update some properties in case of request on empty list
        private void UpdatePropertiesForEmptyCollection()
        {
            // Raises only the properties whose shown values change when nothing is selected; type
            // flags such as IsDoor and the material list are left as they are.
            RaisePropertyChangedEvent("Name");
            RaisePropertyChangedEvent("PositionX");
            RaisePropertyChangedEvent("PositionY");

            RaisePropertyChangedEvent("IsWallBend");
            RaisePropertyChangedEvent("IsPosition");

            RaisePropertyChangedEvent("Length");
            RaisePropertyChangedEvent("IsAngle");
            RaisePropertyChangedEvent("Angle");
            RaisePropertyChangedEvent("IsLength");

            RaisePropertyChangedEvent("Thickness");
            RaisePropertyChangedEvent("IsThickness");

            RaisePropertyChangedEvent("Color");
        }

        // User setting changed
        // ReSharper disable once UnusedParameter.Local
        private void AppSettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Reacts only to IsMetric changes from an AppSettings sender; other settings and
            // senders are ignored.
            AppSettings userSettings = sender as AppSettings;
            if (userSettings != null && args.PropertyName == "IsMetric")
            {
                // The size of one map unit is converted from meters into the chosen unit, then
                // inverted. For example, with MapScale 100 the unit is 0.01 m. In metric the scale
                // stays 100; in feet 0.01 m is about 0.0328 ft, giving a scale of about 30.48.
                double scale = 1 / LengthTypeHelpers.ConvertLength(1 / m_Parent.Prototype.MapScale, LengthType.Meters, (userSettings.IsMetric ? LengthType.Meters : LengthType.Feet));

                // Both tools get the same scale, so wall and ruler measurements agree.
                m_Parent.MapViewWallTool.Scale = scale;
                m_Parent.MapViewRulerTool.Scale = scale;

                // The unit-dependent labels are refreshed whether or not anything is selected.
                RaisePropertyChangedEvent("Thickness");
                RaisePropertyChangedEvent("PositionLabel");
                RaisePropertyChangedEvent("DimensionsLabel");
                RaisePropertyChangedEvent("MaterialAbsorptionLabel");

                // Length and position values are refreshed only when at least one wall is
                // selected.
                if (m_Walls.Count > 0)
                {
                    RaisePropertyChangedEvent("Length");
                    RaisePropertyChangedEvent("PositionX");
                    RaisePropertyChangedEvent("PositionY");
                }
            }
        }

        #endregion
    }
}
