/*
 * Exposes the editable state of the current selection of walls, doors, shelves and windows (the
 * list m_Walls) to the planning view: bend, door orientation, color, material and which panels are
 * visible. When the selection is empty, most properties answer from the parent's active wall tool
 * mode instead. Edits take one of two paths, depending on the property. In a drawing tool mode, or
 * for a single element not yet in m_Parent.Prototype.Walls, values are written straight to each
 * wall's Data. Otherwise changes are collected as undo/redo elements, aggregated into one step,
 * run through the prototype's History and flagged with HasChanges. The constructor needs a
 * non-null parent and subscribes to it, its prototype and tools, application settings and the
 * material list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Formats.Csv;
using BaseFramework.Modeling;
using BaseFramework.Modeling.Restoration;
using BaseFramework.ViewModels;
using LorlaTo.Controls.Planning;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Infrastructure.Reporting;
using LorlaTo.Resources.Strings;
using UsEnv = System.Environment;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// Represents view model for wall list representation.
    /// </summary>
    public partial class WallsCollectionViewModel : ViewModel, IDisposable
    {
        #region Properties

        /// <summary>
        /// Represents bend of wall as a rounded number for the slider.
        /// </summary>
        public double BendSlider
        {
            // Reads the string Bend and turns it into a whole number for the slider; an empty or
            // unparsable string gives 0. Parsing uses the current culture and allows only a
            // leading sign and a decimal point, so in a culture with a point "-12.6" gives -13,
            // while thousands separators or surrounding spaces make the parse fail.
            get
            {
                string bend = Bend;
                double output;
                if (string.IsNullOrEmpty(bend) ||
                    !double.TryParse(bend, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
                        CultureInfo.CurrentCulture, out output))
                {
                    return 0;
                }

                // Math.Round uses banker's rounding by default, so 12.5 becomes 12 and 13.5
                // becomes 14.
                return Math.Round(output);
            }
            // The setter does nothing unless IsWallBend is true. It first narrows the requested
            // bend against every selected wall, then applies the result either directly or as one
            // undoable step, possibly removing a second wall that shares both joints.
            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }
                else if (IsWallBend)
                {
                    // bendWall carries over from wall to wall, so a value reduced for one wall is
                    // the value checked against the next, and the final value is what all selected
                    // walls receive.
                    var bendWall = value;
                    foreach (var wall in m_Walls)
                    {
                        if (wall.Data.Type == 1 && bendWall != wall.Data.Bend)
                        {
                            // When IsCheckBend rejects the bend, it is replaced by a whole-degree
                            // angle computed from the element's Distance and Width, keeping the
                            // requested sign: with Distance / Width = 0.5, asin gives 30 degrees,
                            // doubled to 60, so a request of -90 becomes -60.
                            if (!wall.MapViewElement.IsCheckBend(bendWall))
                            {
                                var tmp = Math.Truncate(2 * Math.Asin(wall.MapViewElement.Distance / wall.MapViewElement.Width) * 180 / Math.PI);
                                bendWall = (int) tmp * Math.Sign(bendWall);
                            }
                        }

                        // This canvas check runs for every selected wall, not only for type 1, and
                        // GetCheckedBendInCanvas may replace the value again.
                        if (!IsContainsCanvasBentWall(wall, bendWall))
                        {
                            bendWall = GetCheckedBendInCanvas(wall.MapViewElement, bendWall);
                        }
                    }

                    // In these drawing tool modes the bend is written straight to Data with no
                    // history entry, and to every selected wall whatever its type.
                    if (0 < m_Walls.Count && (m_Parent.MapViewWallTool.WallToolModeType == MapViewWallToolModeType.Wall || m_Parent.MapViewWallTool.WallToolModeType == MapViewWallToolModeType.WallSquare ||
                                              m_Parent.MapViewWallTool.WallToolModeType == MapViewWallToolModeType.Door || m_Parent.MapViewWallTool.WallToolModeType == MapViewWallToolModeType.Shelf ||
                                              m_Parent.MapViewWallTool.WallToolModeType == MapViewWallToolModeType.Window))
                    {
                        foreach (var wall in m_Walls)
                        {
                            wall.Data.Bend = bendWall;
                        }
                    }
                    else
                    {
                        // Otherwise each changed type-1 wall contributes to a list that becomes a
                        // single history step, so one undo reverts the whole change.
                        var undoRedo = new List<IUndoRedoElement>();
                        var zonePrototype = m_Parent.Prototype;
                        foreach (var wall in m_Walls)
                        {
                            if (wall.Data.Type == 1)
                            {
                                if (bendWall != wall.Data.Bend)
                                {
                                    undoRedo.Add(UndoRedoElementHelper.ChangingWallProperty(wall.Data, "Bend", bendWall));
                                        
                                    // With joints at both ends (1 and 2), it looks for another
                                    // wall present in both joint maps, that is, connected to this
                                    // wall at both ends.
                                    if (zonePrototype.TryGetWallJoint(wall.Data, 1, out var joints1)
                                        && zonePrototype.TryGetWallJoint(wall.Data, 2, out var joints2))
                                    {
                                        var join = joints1.FirstOrDefault(o => o.Key != wall.Data && joints2.ContainsKey(o.Key));
                                        if (join.Key != null && joints1.TryGetValue(wall.Data, out var joinPosition1))
                                        {
                                            // The other wall is removed when its bend equals the
                                            // new bend, with the sign flipped unless both walls
                                            // carry the same end number in the first joint: for
                                            // bendWall 30 it must be 30 when the numbers match and
                                            // -30 otherwise.
                                            if (join.Key.Bend == bendWall * (joinPosition1 == join.Value ? 1 : -1))
                                            {
                                                // Removal also takes the other wall out of both
                                                // joints; each joint is passed as a pair of its
                                                // remaining entries and the removed entry.
                                                undoRedo.Add(UndoRedoElementHelper.RemovingWall(m_Parent.Prototype, join.Key));

                                                var joints = joints1.ToDictionary(o => o.Key, o => o.Value);
                                                joints.Remove(join.Key);
                                                var joint = new Dictionary<Wall, int> { { join.Key, join.Value } };
                                                undoRedo.Add(UndoRedoElementHelper.RemovingWallJoint(m_Parent.Prototype, (joints, joint)));

                                                joints = joints2.ToDictionary(o => o.Key, o => o.Value);
                                                joints.Remove(join.Key);
                                                // At the second joint the removed wall is recorded
                                                // with its other end number, 1 becoming 2 and 2
                                                // becoming 1.
                                                joint = new Dictionary<Wall, int> { { join.Key, join.Value == 1 ? 2 : 1 } };
                                                undoRedo.Add(UndoRedoElementHelper.RemovingWallJoint(m_Parent.Prototype, (joints, joint)));
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // History is touched and HasChanges set only when at least one wall
                        // actually changed.
                        if (0 < undoRedo.Count)
                        {
                            zonePrototype.History.Do(UndoRedoElementHelper.Aggregate(undoRedo));
                            HasChanges = true;
                        }
                    }

                    // m_IsChangingValue is raised only while m_IsSavingIsChangeValue is on and the
                    // checks above altered the requested value, for example 90 requested but 60
                    // applied.
                    if (m_IsSavingIsChangeValue && value != bendWall)
                    {
                        m_IsChangingValue = true;
                    }
                }
            }
        }

        /// <summary>
        /// Vertical door orientation
        /// </summary>
        public ICommand VerticalOrientationCmd
        {
            // Each read builds a new command. The operation negates VerticalOrientation, and the
            // condition enables it only for an undisposed, non-empty selection that contains a
            // door element.
            get
            {
                var operation = new Cmd.Operation(() =>
                {
                    if (!m_IsDisposed && 0 < m_Walls.Count)
                    {
                        if (m_Walls.Any(o => o.MapViewElement.Type == WallElementType.Door))
                        {
                            // A single selected element not yet in the prototype's Walls is
                            // flipped directly, outside history.
                            if (m_Walls.Count == 1 && !m_Parent.Prototype.Walls.Contains(m_Walls.FirstOrDefault().Data))
                            {
                                m_Walls.FirstOrDefault().Data.VerticalOrientation *= -1;
                            }
                            else
                            {
                                var undoRedo = new List<IUndoRedoElement>();
                                foreach (var wall in m_Walls)
                                {
                                    // Only Data.Type 2 walls are flipped; other selected elements
                                    // keep their orientation, and nothing reaches history if none
                                    // qualify.
                                    if (wall.Data.Type == 2)
                                    {
                                        undoRedo.Add(UndoRedoElementHelper.ChangingWallProperty(wall.Data, "VerticalOrientation",
                                            -wall.Data.VerticalOrientation));
                                    }
                                }

                                if (0 < undoRedo.Count)
                                {
                                    m_Parent.Prototype.History.Do(UndoRedoElementHelper.Aggregate(undoRedo));
                                    HasChanges = true;
                                }
                            }
                        }
                    }
                });

                var condition = new Cmd.Condition(() => !m_IsDisposed && 0 < m_Walls.Count &&
                                                    m_Walls.Any(o => o.MapViewElement.Type == WallElementType.Door));

                return Cmd.Create(operation, condition);
            }
        }

        /// <summary>
        /// Horizontal door orientation
        /// </summary>
        public ICommand HorizontalOrientationCmd
        {
            // Same as VerticalOrientationCmd but for HorizontalOrientation, with the same
            // single-element shortcut and enabling condition.
            get
            {
                var operation = new Cmd.Operation(() =>
                {
                    if (!m_IsDisposed && 0 < m_Walls.Count)
                    {

                        if (m_Walls.Any(o => o.MapViewElement.Type == WallElementType.Door))
                        {
                            if (m_Walls.Count == 1 && !m_Parent.Prototype.Walls.Contains(m_Walls.FirstOrDefault().Data))
                            {
                                m_Walls.FirstOrDefault().Data.HorizontalOrientation *= -1;
                            }
                            else
                            {
                                var undoRedo = new List<IUndoRedoElement>();
                                foreach (var wall in m_Walls)
                                {
                                    if (wall.Data.Type == 2)
                                    {
                                        undoRedo.Add(UndoRedoElementHelper.ChangingWallProperty(wall.Data, "HorizontalOrientation",
                                            -wall.Data.HorizontalOrientation));
                                    }
                                }

                                if (0 < undoRedo.Count)
                                {
                                    m_Parent.Prototype.History.Do(UndoRedoElementHelper.Aggregate(undoRedo));
                                    HasChanges = true;
                                }
                            }
                        }
                    }
                });

                var condition = new Cmd.Condition(() => !m_IsDisposed && 0 < m_Walls.Count &&
                                                    m_Walls.Any(o => o.MapViewElement.Type == WallElementType.Door));

                return Cmd.Create(operation, condition);
            }
        }

        /// <summary>
        /// Represents type of construction.
        /// </summary>
        private WallElementType Type
        {
            // Gives the first element's type when every selected wall has the same Data.Type, the
            // wall tool's element type when the selection is mixed or empty and a drawing mode is
            // active, and None otherwise.
            get
            {
                var type = WallElementType.None;
                if (0 < m_Walls.Count && m_Walls.All(w => w.Data.Type == m_Walls.First().Data.Type))
                {
                    type = m_Walls.First().MapViewElement.Type;
                }
                else if (m_Parent.MapViewWallToolModeType == MapViewWallToolModeType.Wall || m_Parent.MapViewWallToolModeType == MapViewWallToolModeType.WallSquare ||
                         m_Parent.MapViewWallToolModeType == MapViewWallToolModeType.Door || m_Parent.MapViewWallToolModeType == MapViewWallToolModeType.Shelf ||
                         m_Parent.MapViewWallToolModeType == MapViewWallToolModeType.Window)
                {
                    type = m_Parent.MapViewWallTool.GetWallElementType();
                }

                return type;
            }
        }

        /// <summary>
        /// Represents material list view model of wall element.
        /// </summary>
        public MaterialListViewModel MaterialList
        {
            get { return m_MaterialList; }
        }

        /// <summary>
        /// Represents label of material absorption.
        /// </summary>
        public string MaterialAbsorptionLabel
        {
            get
            {
                // The unit suffix follows AppSettings.Default.IsMetric, choosing between two
                // LengthType values.
                return Doc.Text_WallAbsorption + ", " +
                       DocHelper.GetAbsorptionTypeTinyName((LengthType) (AppSettings.Default.IsMetric ? 0 : 3));
            }
        }

        /// <summary>
        /// Represents value indicating whether material is enable.
        /// </summary>
        public bool IsMaterial
        {
            // False for a mixed selection outside the drawing modes, or an empty selection with no
            // drawing mode, since Type is then None.
            get { return WallElementType.None != Type; }
        }

        /// <summary>
        /// Represents label of wall or door dimensions.
        /// </summary>
        public string DimensionsLabel
        {
            get { return Doc.Text_WallDimensions + ", " + GetShortSmallerMapUnits(); }
        }

        /// <summary>
        /// Represents label of wall or door position.
        /// </summary>
        public string PositionLabel
        {
            get { return Doc.Text_WallPosition + ", " + GetShortSmallerMapUnits(); }
        }

        /// <summary>
        /// Represents value indicating whether wall is checked.
        /// </summary>
        public bool IsWall
        {
            get
            {
                // With an empty selection the answer follows the tool mode (Wall or WallSquare);
                // otherwise it is true when any selected element has Data.Type 1, so mixed
                // selections count.
                return m_Walls.Count == 0
                    ? m_Parent?.MapViewWallToolModeType == MapViewWallToolModeType.Wall ||
                      m_Parent?.MapViewWallToolModeType == MapViewWallToolModeType.WallSquare
                    : m_Walls.Any(w => w.Data.Type == 1);
            }
        }


        /// <summary>
        /// Represents value indicating whether wall bend width is enable.
        /// </summary>
        public bool IsWallBend
        {
            get
            {
                // Also requires the wall tool not to be in WallSquare mode; if m_Parent is null
                // the lifted comparison yields true, leaving only the selection test.
                return 0 < m_Walls.Count && m_Walls.Any(w => w.Data.Type == 1) &&
                       m_Parent?.MapViewWallTool.WallToolModeType != MapViewWallToolModeType.WallSquare;
            }
        }
        

        /// <summary>
        /// Represents value indicating whether door is checked.
        /// </summary>
        public bool IsDoor
        {
            get
            {
                return m_Walls.Count == 0
                    ? m_Parent?.MapViewWallToolModeType == MapViewWallToolModeType.Door
                    : m_Walls.Any(w => w.Data.Type == 2);
            }
        }

        /// <summary>
        /// Represents value indicating whether shelf is selected.
        /// </summary>
        public bool IsShelf
        {
            get
            {
                // Unlike IsWall and IsDoor, this needs every selected element to be Data.Type 4,
                // so a mixed selection containing a shelf gives false.
                return m_Walls.Count == 0
                    ? m_Parent?.MapViewWallToolModeType == MapViewWallToolModeType.Shelf
                    : m_Walls.All(w => w.Data.Type == 4);
            }
        }

        /// <summary>
        /// Represents value indicating whether panel Information is enable.
        /// </summary>
        public bool IsVisibleSettingsPanel
        {
            get
            {
                // The information panel is shown for the same tools as the wall panel.
                return 0 < m_Walls.Count || m_Parent?.MapViewWallToolModeType == MapViewWallToolModeType.Wall ||
                       m_Parent?.MapViewWallToolModeType == MapViewWallToolModeType.WallSquare ||
                       m_Parent?.MapViewWallToolModeType == MapViewWallToolModeType.Door ||
                       m_Parent?.MapViewWallToolModeType == MapViewWallToolModeType.Shelf ||
                       m_Parent?.MapViewWallToolModeType == MapViewWallToolModeType.Window;
            }
        }

        /// <summary>
        /// Represents value indicating whether panel of Wall is enable.
        /// </summary>
        public bool IsVisibleWallPanel
        {
            get
            {
                // Uses exactly the same test as IsVisibleSettingsPanel.
                return 0 < m_Walls.Count || m_Parent?.MapViewWallToolModeType == MapViewWallToolModeType.Wall ||
                       m_Parent?.MapViewWallToolModeType == MapViewWallToolModeType.WallSquare ||
                       m_Parent?.MapViewWallToolModeType == MapViewWallToolModeType.Door ||
                       m_Parent?.MapViewWallToolModeType == MapViewWallToolModeType.Shelf ||
                       m_Parent?.MapViewWallToolModeType == MapViewWallToolModeType.Window;
            }
        }

        /// <summary>
        /// Represents command for increase bend of selected walls.
        /// </summary>
        public ICommand IncreaseBendCmd
        {
            get
            {
                // Raises the bend of type-1 walls by one degree, up to 180, skipping walls whose
                // element rejects the new bend through IsCheckBend.
                var operation = new Cmd.Operation(() =>
                {
                    if (!m_IsDisposed && IsIncreaseBend)
                    {
                        // A lone element not yet in the prototype's Walls is changed directly and
                        // the method returns, so it never reaches the history path even when its
                        // bend is left unchanged.
                        if (m_Walls.Count == 1)
                        {
                            var wall = m_Walls.FirstOrDefault();
                            if (wall != null && !m_Parent.Prototype.Walls.Contains(wall.Data))
                            {
                                if (wall.Data.Type == 1 && wall.Data.Bend + 1 <= 180)
                                {
                                    if (wall.MapViewElement.IsCheckBend(wall.Data.Bend + 1))
                                    {
                                        wall.Data.Bend += 1;
                                    }
                                }

                                return;
                            }
                        }

                        // All other cases, including any multiple selection, go through one
                        // aggregated history step.
                        var undoRedo = new List<IUndoRedoElement>();
                        foreach (var wall in m_Walls)
                        {
                            if (wall.Data.Type == 1 && wall.Data.Bend + 1 <= 180)
                            {
                                if (wall.MapViewElement.IsCheckBend(wall.Data.Bend + 1))
                                    undoRedo.Add(UndoRedoElementHelper.ChangingWallProperty(wall.Data, "Bend", wall.Data.Bend + 1));
                            }
                        }

                        if (0 < undoRedo.Count)
                        {
                            m_Parent.Prototype.History.Do(UndoRedoElementHelper.Aggregate(undoRedo));
                            HasChanges = true;
                        }
                    }
                });

                var condition = new Cmd.Condition(() => !m_IsDisposed && IsIncreaseBend);

                return Cmd.Create(operation, condition);
            }
        }

        /// <summary>
        /// Represents value indicating whether increase bend of selected walls is allowed.
        /// </summary>
        private bool IsIncreaseBend
        {
            get
            {
                // False as soon as any type-1 wall fails; other element types are ignored, and an
                // empty selection gives true.
                var isEnable = true;
                foreach (var wall in m_Walls)
                {
                    if (wall.Data.Type == 1)
                    {
                        // A wall blocks the command when bend + 1 exceeds 180; when IsCheckBend
                        // rejects bend + 1 and the wall is in m_Parent.Walls or its element's
                        // Distance is non-zero; or when bend + 1 is non-zero and does not fit the
                        // canvas. From bend -1 the target is 0, so the canvas test is skipped.
                        if (wall.Data.Bend + 1 > 180 || (!wall.MapViewElement.IsCheckBend(wall.Data.Bend + 1) &&
                                                         (m_Parent.Walls.Contains(wall) ||
                                                          wall.MapViewElement.Distance != 0) ||
                                                         (wall.Data.Bend + 1 != 0 &&
                                                          !IsContainsCanvasBentWall(wall, wall.Data.Bend + 1))))
                        {
                            isEnable = false;
                            break;
                        }
                    }
                }

                return isEnable;
            }
        }

        /// <summary>
        /// Represents command for decrease bend of selected walls.
        /// </summary>
        public ICommand DecreaseBendCmd
        {
            get
            {
                // Lowers the bend of type-1 walls by one degree down to -180, with the same
                // single-element shortcut and history path as IncreaseBendCmd.
                var operation = new Cmd.Operation(() =>
                {
                    if (!m_IsDisposed && IsDecreaseBend)
                    {
                        if (m_Walls.Count == 1)
                        {
                            var wall = m_Walls.FirstOrDefault();
                            if (wall != null && !m_Parent.Prototype.Walls.Contains(wall.Data))
                            {
                                if (wall.Data.Type == 1 && -180 <= wall.Data.Bend - 1)
                                {
                                    if (wall.MapViewElement.IsCheckBend(wall.Data.Bend - 1))
                                    {
                                        wall.Data.Bend -= 1;
                                    }
                                }

                                return;
                            }
                        }

                        var undoRedo = new List<IUndoRedoElement>();
                        foreach (var wall in m_Walls)
                        {
                            if (wall.Data.Type == 1 && -180 <= wall.Data.Bend - 1)
                            {
                                if (wall.MapViewElement.IsCheckBend(wall.Data.Bend - 1))
                                    undoRedo.Add(UndoRedoElementHelper.ChangingWallProperty(wall.Data, "Bend", wall.Data.Bend - 1));
                            }
                        }

                        if (0 < undoRedo.Count)
                        {
                            m_Parent.Prototype.History.Do(UndoRedoElementHelper.Aggregate(undoRedo));
                            HasChanges = true;
                        }
                    }
                });

                var condition = new Cmd.Condition(() => !m_IsDisposed && IsDecreaseBend);

                return Cmd.Create(operation, condition);
            }
        }

        /// <summary>
        /// Represents value indicating whether decrease bend of selected walls is allowed.
        /// </summary>
        private bool IsDecreaseBend
        {
            get
            {
                var isEnable = true;
                foreach (var wall in m_Walls)
                {
                    if (wall.Data.Type == 1)
                    {
                        // Same rule as IsIncreaseBend with bend - 1 and the lower limit -180; from
                        // bend 1 the target is 0, so the canvas test is skipped.
                        if ((wall.Data.Bend - 1 < -180) || (!wall.MapViewElement.IsCheckBend(wall.Data.Bend - 1) &&
                                                            (m_Parent.Walls.Contains(wall) ||
                                                             wall.MapViewElement.Distance != 0) ||
                                                            (wall.Data.Bend - 1 != 0 &&
                                                             !IsContainsCanvasBentWall(wall, wall.Data.Bend - 1))))
                        {
                            isEnable = false;
                            break;
                        }
                    }
                }

                return isEnable;
            }
        }

        /// <summary>
        /// Represents List of <see cref="Color"/>.
        /// </summary>
        public List<Color> Colors
        {
            get { return m_Colors; }
        }

        /// <summary>
        /// Represents color of the selected elements, or null if their colors differ.
        /// </summary>
        public Color? Color
        {
            get
            {
                // With no selection this is the default drawing color for the tool's element type;
                // otherwise the first element's brush color, or null when any selected element is
                // drawn in a different color.
                Color? color;
                if (m_Walls.Count == 0)
                {
                    color = Painter.GetDefaultDrawingElementColor((int) m_Parent.MapViewWallTool.GetWallElementType());
                }
                else
                {
                    color = m_Walls.FirstOrDefault().MapViewElement.Brush.Color;
                    if (m_Walls.Any(o => o.MapViewElement.Brush.Color != color))
                    {
                        color = null;
                    }
                }

                return color;
            }
            set
            {
                // A null value is ignored. Walls store the color as its string form, and in every
                // branch the chosen color is also passed to SetDefaultElementColor for the element
                // types involved.
                if (value != null)
                {
                    string color = value.ToString();
                    if (m_Walls.Count == 0)
                    {
                        SetDefaultElementColor(m_Parent.MapViewWallTool.GetWallElementType(), value.Value);
                    }
                    else if (0 < m_Walls.Count && (m_Parent.MapViewWallTool.WallToolModeType == MapViewWallToolModeType.Wall || m_Parent.MapViewWallTool.WallToolModeType == MapViewWallToolModeType.WallSquare ||
                                                   m_Parent.MapViewWallTool.WallToolModeType == MapViewWallToolModeType.Door || m_Parent.MapViewWallTool.WallToolModeType == MapViewWallToolModeType.Shelf ||
                                                   m_Parent.MapViewWallTool.WallToolModeType == MapViewWallToolModeType.Window))
                    {
                        // In drawing tool modes each wall's Data.Color is set directly, without
                        // history.
                        foreach (var wall in m_Walls)
                        {
                            wall.Data.Color = color;
                            SetDefaultElementColor(wall.MapViewElement.Type, value.Value);
                        }
                    }
                    else if (0 < m_Walls.Count)
                    {
                        var undoRedo = new List<IUndoRedoElement>();
                        foreach (var wall in m_Walls)
                        {
                            // Only walls whose stored string differs get a history entry, but the
                            // default color is updated for every selected wall.
                            if (color != wall.Data.Color)
                            {
                                undoRedo.Add(UndoRedoElementHelper.ChangingWallProperty(wall.Data, "Color",
                                    color));
                            }

                            SetDefaultElementColor(wall.MapViewElement.Type, value.Value);
                        }

                        if (0 < undoRedo.Count)
                        {
                            m_Parent.Prototype.History.Do(UndoRedoElementHelper.Aggregate(undoRedo));
                            HasChanges = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Represents command for export map image.
        /// </summary>
        public ICommand ExportMapCommand
        {
            get
            {
                var operation = new Cmd.Operation(() =>
                {
                    if (!m_IsDisposed)
                    {
                        // ExportMapImage receives a delegate rather than an image, so
                        // Painter.GetMapImage runs only when that call invokes it; the prototype's
                        // Name is passed alongside.
                        Utils.ExportMapImage(() => { return Painter.GetMapImage(m_Parent); },
                            m_Parent.Prototype.Name);
                    }
                });

                var condition = new Cmd.Condition(() => !m_IsDisposed);

                return Cmd.Create(operation, condition);
            }
        }

        /// <summary>
        /// Represents command for open help absorption and reflection.
        /// </summary>
        public ICommand HelpAbsorptionReflectionCommand
        {
            get
            {
                var operation = new Cmd.Operation(() =>
                {
                    if (!m_IsDisposed)
                    {
                        // new Uri throws UriFormatException if Refs.AbsorptionReflectionPage is
                        // not a valid absolute address.
                        App.Navigator.Browse(new Uri(Refs.AbsorptionReflectionPage));
                    }
                });

                var condition = new Cmd.Condition(() => !m_IsDisposed);

                return Cmd.Create(operation, condition);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Represents class constructor.
        /// </summary>
        public WallsCollectionViewModel(ZoneViewModel parent)
        {
            // A null parent is rejected before any field is set, because the subscriptions below
            // and many properties dereference m_Parent.
            if (parent == null)
                throw new ParameterException("parent", parent);

            m_IsDisposed = false;

            m_Parent = parent;

            // The selection starts empty, so until walls are added the properties answer from the
            // parent's tool mode.
            m_Walls = new List<WallViewModel>();

            m_MaterialList = new MaterialListViewModel(MaterialType.Wall, false);
            m_Colors = Painter.GetColorsDrawingElement();

            m_HasChanges = false;
            m_IsChangingValue = false;
            m_IsSavingIsChangeValue = false;

            // m_Parent must be assigned before these subscriptions. As with any .NET event, each
            // publisher, including the application-wide AppSettings.Default, then holds a
            // reference to this instance until the handler is removed.
            m_Parent.Prototype.PropertyChanged += Data_PropertyChanged;
            m_Parent.Prototype.Walls.Changed += DataWalls_Changed;
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;

            m_Parent.MapViewWallTool.MoveWallsCompleted += MapViewTool_MoveWallsCompleted;
            m_Parent.MapViewWallTool.WallsPointsChanged += MapViewWallTool_WallsPointsChanged;
            m_Parent.MapViewWallTool.RemoveJoint += MapViewWallTool_RemoveJoint;
            m_Parent.MapViewRulerTool.RulerChanged += MapViewRulerTool_RulerChanged;
            m_Parent.PropertyChanged += Parent_PropertyChanged;

            // The material list is created above so its events can be hooked here.
            m_MaterialList.ChangeMaterial += MaterialList_ChangeMaterial;
            m_MaterialList.UpdateMaterial += MaterialList_UpdateMaterial;
            m_MaterialList.PropertyChanged += MaterialList_PropertyChanged;
        }

        #endregion
    }
}
