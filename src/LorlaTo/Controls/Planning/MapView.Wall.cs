/*
 * Draws the walls touching a selected wall during wall editing and decides where joint rhombs
 * appear. It combines stored joint groups in m_Joints, preview joints and the start and end
 * separation walls to decide this. The same file maps the tool mode to a wall element type and
 * holds the helpers that raise the tool's events. MultiSelectConstructor tracks a rubber-band
 * selection rectangle from a fixed begin corner to a movable end corner. PreviewWallJoint
 * describes a pending joint of one wall end before it is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using MathShape = LorlaTo.Controls.MathShape;

namespace LorlaTo.Controls.Planning
{
    public partial class MapViewWallTool : MapViewTool, IDisposable
    {
        /// <summary>
        /// Walls that IsWallFullyCoveredBy reports as covered by the selected wall are not drawn at
        /// all, so no rhombs appear for them either.
        /// </summary>
        private void DrawSeparationWallElement(MapViewRenderer renderer, MapViewNavigator navigator, MapViewWallElement wall, MapViewWallElement selectedWall, double radius, Pen jointPen)
        {
            if (IsWallFullyCoveredBy(wall, selectedWall))
            {
                return;
            }

            // Endpoints are rounded for the DPI scale, then guidelines are set half the pen
            // thickness past them so the stroke edges snap to device pixels instead of blurring
            // across two.
            double halfPenWidth = s_HoveredUnselectedWallPen.Thickness / 2.0;
            var startPoint = MathShape.GetRoundPoint(navigator.GetTargetCoords(wall.StartPoint), renderer.DpiScale);
            var endPoint = MathShape.GetRoundPoint(navigator.GetTargetCoords(wall.EndPoint), renderer.DpiScale);
            var guidelineSet = new GuidelineSet();
            guidelineSet.GuidelinesX.Add(startPoint.X + halfPenWidth);
            guidelineSet.GuidelinesX.Add(endPoint.X + halfPenWidth);
            guidelineSet.GuidelinesY.Add(startPoint.Y + halfPenWidth);
            guidelineSet.GuidelinesY.Add(endPoint.Y + halfPenWidth);
            renderer.Context.PushGuidelineSet(guidelineSet);
            // A nonzero bend draws the curved center line as geometry; a bend of exactly 0.0 takes
            // the cheaper straight line.
            if (wall.Bend != 0.0)
            {
                PathGeometry bendedWallCenterLine = GetBendedWallCenterLine(startPoint, endPoint, wall.Bend);
                renderer.Context.DrawGeometry(null, s_HoveredUnselectedWallPen, bendedWallCenterLine);
            }
            else
            {
                renderer.Context.DrawLine(s_HoveredUnselectedWallPen, startPoint, endPoint);
            }

            // Pops the guideline set pushed above; without it later drawing on this context would
            // keep snapping to this wall's guidelines.
            renderer.Context.Pop();
            // Rhombs are drawn only against a straight selected wall. A wall end needs to lie on
            // the selected wall's line and have stored joints that do not include the selected
            // wall. At least one partner must also be neither separation wall nor an overlapping
            // wall.
            if (selectedWall.Bend == 0.0)
            {
                if (MathShape.IsContainsLinePoint(selectedWall.StartPoint, selectedWall.EndPoint, wall.StartPoint) && m_Joints.TryGetValueJoints(wall, JointType.Start, out Dictionary<MapViewWallElement, JointType> startJoints) && !startJoints.ContainsKey(selectedWall) && Enumerable.Any(startJoints, (KeyValuePair<MapViewWallElement, JointType> o) => o.Key != m_StartSeparationWallElement && o.Key != m_EndSeparationWallElement && !m_OverlappingWallElements.Contains(o.Key)))
                {
                    ShapeRenderer.DrawWallRhomb(renderer, s_WallJointRhombBrush, jointPen, startPoint, radius);
                }

                if (MathShape.IsContainsLinePoint(selectedWall.StartPoint, selectedWall.EndPoint, wall.EndPoint) && m_Joints.TryGetValueJoints(wall, JointType.End, out Dictionary<MapViewWallElement, JointType> endJoints) && !endJoints.ContainsKey(selectedWall) && Enumerable.Any(endJoints, (KeyValuePair<MapViewWallElement, JointType> o) => o.Key != m_StartSeparationWallElement && o.Key != m_EndSeparationWallElement && !m_OverlappingWallElements.Contains(o.Key)))
                {
                    ShapeRenderer.DrawWallRhomb(renderer, s_WallJointRhombBrush, jointPen, endPoint, radius);
                }
            }
        }

        /// <summary>
        /// Throws once disposed. WallSquare also yields WallElementType.Wall, and any mode not
        /// listed yields None.
        /// </summary>
        public WallElementType GetWallElementType()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            return m_WallToolModeType switch
            {
                MapViewWallToolModeType.Wall => WallElementType.Wall, 
                MapViewWallToolModeType.Door => WallElementType.Door, 
                MapViewWallToolModeType.Window => WallElementType.Window, 
                MapViewWallToolModeType.Shelf => WallElementType.Shelf, 
                MapViewWallToolModeType.WallSquare => WallElementType.Wall, 
                _ => WallElementType.None, 
            };
        }

        /// <summary>
        /// True when some stored joint group of two or more walls has every member's joined end
        /// equal to the point under Shaper.IsEqualPointsRounding with 3. Single-member groups are
        /// skipped because they join nothing.
        /// </summary>
        private bool HasJointAtPhysicalPoint(Point point)
        {
            bool result = false;
            foreach (Dictionary<MapViewWallElement, JointType> wallJoint in m_Joints.WallJoints)
            {
                if (1 >= wallJoint.Count)
                {
                    continue;
                }

                bool isAllAtPoint = true;
                foreach (KeyValuePair<MapViewWallElement, JointType> item in wallJoint)
                {
                    // A joint type other than Start or End gives the default point (0,0), so such
                    // a member only matches a point at the origin.
                    Point jointPoint = item.Value switch
                    {
                        JointType.Start => item.Key.StartPoint, 
                        JointType.End => item.Key.EndPoint, 
                        _ => default(Point), 
                    };
                    if (!Shaper.IsEqualPointsRounding(jointPoint, point, 3))
                    {
                        isAllAtPoint = false;
                        break;
                    }
                }

                if (isAllAtPoint)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Checks run in order, each only if the previous gave false: a real joint at the point,
        /// then any drag point not on a fully covered wall, then the selected wall's own start or
        /// end via IsWallHasJoint.
        /// </summary>
        private bool ShouldUseJointRhombBrush(MapViewWallElement selectedWallElement, Point point, bool isDrag)
        {
            bool useRhombBrush = HasJointAtPhysicalPoint(point);
            if (!useRhombBrush && isDrag && !IsPointOnFullyCoveredWall(point))
            {
                useRhombBrush = true;
            }

            if (!useRhombBrush)
            {
                if (Shaper.IsEqualPointsRounding(selectedWallElement.StartPoint, point, 3))
                {
                    useRhombBrush = IsWallHasJoint(selectedWallElement, JointType.Start, m_Joints.StartPreviewWallJoint, m_StartSeparationWallElement, m_EndSeparationWallElement);
                }
                else if (Shaper.IsEqualPointsRounding(selectedWallElement.EndPoint, point, 3))
                {
                    // The separation walls are passed in swapped order here, so the end check
                    // treats the end separation wall as its own and the start one as the other.
                    useRhombBrush = IsWallHasJoint(selectedWallElement, JointType.End, m_Joints.EndPreviewWallJoint, m_EndSeparationWallElement, m_StartSeparationWallElement);
                }
            }

            return useRhombBrush;
        }

        /// <summary>
        /// Only a single selected wall is considered. The result is true if some other wall, fully
        /// covered by it, contains the point on its line; with zero or several selected elements it
        /// is always false.
        /// </summary>
        private bool IsPointOnFullyCoveredWall(Point point)
        {
            bool result = false;
            if (m_GroupSelectedElement.Count == 1)
            {
                MapViewWallElement selectedWall = Enumerable.FirstOrDefault(m_GroupSelectedElement.Aggregation.Elements) as MapViewWallElement;
                if (selectedWall != null)
                {
                    foreach (MapViewElement element in m_PlanningElement.Walls.Elements)
                    {
                        if (element is MapViewWallElement otherWall && otherWall != selectedWall && IsWallFullyCoveredBy(otherWall, selectedWall) && MathShape.IsContainsLinePoint(otherWall.StartPoint, otherWall.EndPoint, point))
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A separation wall at this end counts as a joint immediately; otherwise the stored
        /// partners are merged with the preview joint and tested.
        /// </summary>
        private bool IsWallHasJoint(MapViewWallElement wall, JointType type, PreviewWallJoint previewJoint, MapViewWallElement separation, MapViewWallElement otherSeparation)
        {
            bool result;
            if (separation != null)
            {
                result = true;
            }
            else
            {
                Dictionary<MapViewWallElement, JointType> storedJoints;
                // The stored partners are copied into a new dictionary so that adding preview
                // partners below leaves m_Joints' own dictionary unchanged. A missing entry starts
                // from an empty set.
                Dictionary<MapViewWallElement, JointType> partners = (m_Joints.TryGetValueJoints(wall, type, out storedJoints) ? Enumerable.ToDictionary(storedJoints, (KeyValuePair<MapViewWallElement, JointType> o) => o.Key, (KeyValuePair<MapViewWallElement, JointType> o) => o.Value) : new Dictionary<MapViewWallElement, JointType>());
                if (previewJoint != null)
                {
                    // If the preview target end already has a joint group, its partners are added
                    // without duplicates. Otherwise the preview wall itself becomes the single new
                    // partner.
                    if (m_Joints.TryGetValueJoints(previewJoint.Joint, previewJoint.Type, out Dictionary<MapViewWallElement, JointType> previewJoints))
                    {
                        foreach (KeyValuePair<MapViewWallElement, JointType> previewPartner in previewJoints)
                        {
                            if (!partners.ContainsKey(previewPartner.Key))
                            {
                                partners.Add(previewPartner.Key, previewPartner.Value);
                            }
                        }
                    }
                    else
                    {
                        partners.Add(previewJoint.Joint, previewJoint.Type);
                    }
                }

                // A partner other than the wall counts if it is neither the other separation wall
                // nor an overlapping wall. It also counts whenever it does not fully overlap the
                // wall, whatever else it is.
                result = Enumerable.Any(partners, (KeyValuePair<MapViewWallElement, JointType> o) => o.Key != wall && (o.Key != otherSeparation && !m_OverlappingWallElements.Contains(o.Key) || !IsFullOverlappingWalls(wall, o.Key)));
            }

            return result;
        }

        /// <summary>
        /// Each raiser uses a null-conditional invoke, so raising with no subscribers does nothing.
        /// </summary>
        private void OnWallToolModeTypeChanged(EventArgs args)
        {
            WallToolModeTypeChanged?.Invoke(this, args);
        }

        private void OnMoveWallsCompleted(EventArgs args)
        {
            MoveWallsCompleted?.Invoke(this, args);
        }

        private void OnWallsPointsChanged(EventArgs args)
        {
            WallsPointsChanged?.Invoke(this, args);
        }

        private void OnOpenContextMenu(EventArgs args)
        {
            OpenContextMenu?.Invoke(this, args);
        }

        private void OnRemoveJoint(EventArgs args)
        {
            RemoveJoint?.Invoke(this, args);
        }
    }
    /// <summary>
    /// The selection rectangle runs from a fixed Begin to an End updated as the pointer moves.
    /// Elements starts empty on every construction.
    /// </summary>
    public class MultiSelectConstructor
    {
        private readonly Dictionary<MapViewWallElement, bool> m_Elements;
        private readonly Point m_Begin;
        private Point m_End;

        public Dictionary<MapViewWallElement, bool> Elements => m_Elements;

        public Point Begin => m_Begin;

        public Point End
        {
            get
            {
                return m_End;
            }

            set
            {
                Point end = value;
                m_End = end;
            }
        }

        /// <summary>
        /// Rect built from two points spans both corners in any order, so dragging up or left still
        /// yields a positive width and height.
        /// </summary>
        public Rect Bounds => new Rect(m_Begin, m_End);

        /// <summary>
        /// Rect.Contains(Rect) requires the whole rectangle inside the bounds; touching or crossing
        /// the edge is not enough.
        /// </summary>
        public bool Contains(Rect rect)
        {
            return Bounds.Contains(rect);
        }

        public bool Contains(Point point)
        {
            return Bounds.Contains(point);
        }

        public MultiSelectConstructor(Point begin, Point end)
        {
            m_Begin = begin;
            m_End = end;
            m_Elements = new Dictionary<MapViewWallElement, bool>();
        }

        /// <summary>
        /// Copies only the two corners; the selected Elements are not carried over, and a null
        /// prototype throws ParameterException.
        /// </summary>
        public MultiSelectConstructor(MultiSelectConstructor prototype)
        {
            if (prototype == null)
            {
                throw new BaseFramework.Exceptions.ParameterException("prototype", prototype, null);
            }

            m_Begin = prototype.Begin;
            m_End = prototype.End;
            m_Elements = new Dictionary<MapViewWallElement, bool>();
        }
    }
    /// <summary>
    /// Holds the wall end, Joint with Type, that a pending joint attaches to; Main stays settable
    /// after construction while the other two are fixed.
    /// </summary>
    public class PreviewWallJoint
    {
        private MapViewWallElement m_Main;
        private readonly MapViewWallElement m_Joint;
        private readonly JointType m_Type;

        public MapViewWallElement Main
        {
            get
            {
                return m_Main;
            }

            set
            {
                MapViewWallElement main = value;
                m_Main = main;
            }
        }

        public MapViewWallElement Joint => m_Joint;

        public JointType Type => m_Type;

        public PreviewWallJoint(MapViewWallElement joint, JointType type, MapViewWallElement main = null)
        {
            m_Main = main;
            m_Joint = joint;
            m_Type = type;
        }
    }
}
