/*
 * Runs a map view editing tool for wall-type elements: it draws new walls, doors, windows, shelves
 * and four-wall rectangles, and moves or reshapes existing walls. The host calls
 * GetDragCaptureRequestForMousePosition on each pointer move, with a position when a drag may
 * start and with null otherwise. That method snaps the point to wall endpoints, wall bodies or
 * auxiliary lines, and returns a capture request carrying a WallConstructor or
 * MultiSelectConstructor. m_GroupSelectedElement is the shared state: in drawing modes one
 * selected wall is the wall being drawn and four are the walls of a rectangle, while in Move mode
 * it holds the user's selection. Changing WallToolModeType, a right click, a collection reset and
 * Dispose each tear this state down. Activate and Deactivate attach and detach the right-click and
 * focus-loss handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Linq;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Resources.Cursors;
using MathShape = LorlaTo.Controls.MathShape;

namespace LorlaTo.Controls.Planning
{
    /// <summary>
    /// This class implements the tool for modelling the wall elements using <see cref="MapViewWallElement"/>.
    /// This tool also allows to edit the existing map view elements.
    /// </summary>
    public partial class MapViewWallTool : MapViewTool, IDisposable
    {
        #region Predefined brushes, pens and snap parameters.

        /// <summary>
        /// Drawing resources are resolved once, in the static constructor, from application
        /// resources. A key that is missing, or that names a resource of another type, leaves its
        /// field null.
        /// </summary>
        private static readonly Brush s_SelectedWallBrush;
        private static readonly Pen s_AuxiliaryLinePen;
        private static readonly Brush s_WallJointRhombBrush;
        private static readonly Brush s_WallUnjointRhombBrush;
        private static readonly Brush s_MultiSelectionBrush;

        private const double WALL_MAGNET_BORDER_WIDTH = 3;
        /// <summary>
        /// This value is in screen units and is divided by navigator.Scale before use. For example,
        /// at scale 2 a point snaps to an auxiliary line within 2.5 origin units.
        /// </summary>
        private const double WALL_AUXILIARY_LINE_MAGNET = 5;
        private const double WALL_STRAIGHT_MAGNET = 7;
        private const double WALL_ANGLE_SEPARATION = 5;
        private const double WALL_BODY_JOINT_TOLERANCE = 1.0;

        private static readonly Brush s_HoveredWallBrush;
        private static readonly Pen s_HoveredSelectedWallPen;
        private static readonly Pen s_HoveredUnselectedWallPen;
        private static readonly Pen s_StraightWallPen;

        #endregion

        #region Private fields

        // Tags this instance as disposed.
        private bool m_IsDisposed;

        // The planning element instance
        private readonly MapViewPlanningElement m_PlanningElement;

        // The wall joint instance
        private MapViewWallJoints m_Joints;

        // The minimal length of the wall element
        private double m_WallMinLength;

        // The group selected element instance
        private MapViewGroupSelectedElement m_GroupSelectedElement;

        // Constructors of <see cref="MapViewWallElement"/> for rounding of the <see cref="MapViewGroupSelectedElement"/>

        private (Key, Dictionary<int, WallConstructor>)? m_KeyWallConstructors;

        // Current hovering selected element.
        private MapViewWallElement m_HoveredWallElement;

        // Current hovering selected joint.
        private JointType m_JointTypeHoveredWallElement;

        // Current drawable wall element.
        private MapViewWallElement m_StartSeparationWallElement;
        /// <summary>
        /// Every call to GetDragCaptureRequestForMousePosition resets this field, and the shown
        /// code never sets it again.
        /// </summary>
        private MapViewWallElement m_EndSeparationWallElement;
        /// <summary>
        /// This is the point on the body of m_StartSeparationWallElement where a new wall starts,
        /// found by projecting the pointer onto that wall. While it is set, auxiliary-line snapping
        /// uses a tolerance of only 0.001, so the start stays on the wall.
        /// </summary>
        private Point? m_SeparationPoint;

        // Frequently used overlapping wall elements that are saved to improve performance
        private List<MapViewWallElement> m_OverlappingWallElements;

        // Tool mode type
        private MapViewWallToolModeType m_WallToolModeType;

        // Indicates the mode execution by mouse with cross hair.
        private bool m_IsDrawStraightWallWithoutShift;

        // Indicates whether the multi selection with fixed rectangle option is turned on.
        private bool m_IsMultiSelect;

        // Pressed multi select modifier keys
        private readonly List<ModifierKeys> m_PressedModifierKeys;

        // Required to update wall preview data while drag.
        private MultiSelectConstructor m_MultiSelect;

        // Collection of vertical and horizontal lines the drawing wall will follow
        private readonly List<double> m_AuxiliaryVerticalLines;
        /// <summary>
        /// These lists are cleared at the start of every pointer update. They are then filled with
        /// the X and Y of a wall endpoint the pointer snapped to, and they serve as snap targets
        /// and guide lines.
        /// </summary>
        private readonly List<double> m_AuxiliaryHorizontalLines;

        // Saves single position of the mouse event origin relative to the map view navigator
        private Point? m_OriginPosition;

        // Indicates whether the <see cref="m_HoveredWallElement"/> is updated.
        private bool m_IsUpdatedHoveredElement;

        // Scale of current coordinate system
        private double m_Scale;

        // Indicates whether the drawing of a new <see cref="MapViewWallElement"/> has begun.
        private bool m_IsNewWallDragStarting;

        // True if the process of drawing a wall on the map is currently ongoing.
        private bool m_IsWallCreationDragInProgress;

        // Indicates whether a <see cref="WallSquare"/> is drawn once in <see cref="MapViewWallToolModeType.WallSquare"/> mode.
        private bool m_IsWallSquareDrawn;

        // If a single wall element is drawn, then true  
        private bool m_IsSingleDrawingFinished;

        #endregion

        #region Public events

        /// <summary>
        /// This event is raised every time a wall tool mode type is changed when drawing is completed. 
        /// </summary>
        public event EventHandler WallToolModeTypeChanged;

        /// <summary>
        /// This event occurs when completed moving <see cref="MapViewWallElement"/>. 
        /// </summary>
        public event EventHandler MoveWallsCompleted;

        /// <summary>
        /// This event occurs when changed several MapViewPoints of <see cref="MapViewWallElement"/>.
        /// </summary>
        public event EventHandler WallsPointsChanged;

        /// <summary>
        /// This event raised when user press right mouse button in the <see cref="MapView"/> control. 
        /// </summary>
        public event EventHandler OpenContextMenu;

        /// <summary>
        /// This event occurs when completed moving <see cref="MapViewWallElement.StartJointElement"/> or <see cref="MapViewWallElement.EndJointElement"/>. 
        /// </summary>
        public event EventHandler RemoveJoint;

        #endregion

        #region Public Properties

        /// <summary>
        /// Contains saved position of the mouse event origin on the screen
        /// </summary>
        public Point? OriginPosition => m_OriginPosition;

        /// <summary>
        /// Group selected element instance
        /// </summary>
        public MapViewGroupSelectedElement GroupSelectedElement
        {
            get
            {
                // Dispose sets the group selection to null, so this getter reports disposal with
                // an exception instead of returning null.
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");
                return m_GroupSelectedElement;
            }
        }

        /// <summary>
        /// Wall joints instance.
        /// </summary>
        public MapViewWallJoints Joints
        {
            get
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");
                return m_Joints;
            }
        }

        /// <summary>
        /// Type of the working mode of this tool.
        /// </summary>
        public MapViewWallToolModeType WallToolModeType
        {
            get
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");
                return m_WallToolModeType;
            }
            set
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");
                // Assigning the current mode again does nothing: there is no teardown, no redraw
                // and no event.
                if (m_WallToolModeType != value)
                {
                    // The first switch undoes whatever the mode being left had in progress. The
                    // second switch prepares the new mode.
                    switch (m_WallToolModeType)
                    {
                        case MapViewWallToolModeType.Move:
                            // Leaving Move only deselects. The walls themselves stay in the plan.
                            if (m_GroupSelectedElement?.Count != 0)
                                m_GroupSelectedElement.Aggregation.Elements.Clear();
                            break;
                        case MapViewWallToolModeType.Wall:
                        case MapViewWallToolModeType.Door:
                        case MapViewWallToolModeType.Window:
                            // In the drawing modes, a selection of exactly one wall means a wall
                            // is being drawn. Its start joint is released, its redraw handler is
                            // detached, and it is dropped from the selection together with the
                            // overlap list and the guide lines.
                            if (m_GroupSelectedElement?.Count == 1)
                            {
                                var element = m_GroupSelectedElement.Aggregation.Elements.First() as MapViewWallElement;
                                if (element != null)
                                {
                                    m_Joints?.RemoveWall(element, JointType.Start);
                                    element.Invalidated -= Element_Invalidated;
                                    m_GroupSelectedElement.Aggregation.Elements.Clear();
                                    m_OverlappingWallElements.Clear();
                                    m_AuxiliaryHorizontalLines.Clear();
                                    m_AuxiliaryVerticalLines.Clear();
                                }
                            }
                            break;
                        case MapViewWallToolModeType.Shelf:
                            // Shelves are not joined, so unlike walls no joint is released here
                            // and the overlap list is kept.
                            if (m_GroupSelectedElement?.Count == 1)
                            {
                                var element = m_GroupSelectedElement.Aggregation.Elements.First() as MapViewWallElement;
                                if (element != null)
                                {
                                    element.Invalidated -= Element_Invalidated;
                                    m_GroupSelectedElement.Aggregation.Elements.Clear();
                                    m_AuxiliaryHorizontalLines.Clear();
                                    m_AuxiliaryVerticalLines.Clear();
                                }
                            }
                            break;
                        case MapViewWallToolModeType.WallSquare:
                            // A rectangle's walls are each removed from the joints at every end
                            // before the selection is cleared.
                            if (0 < m_GroupSelectedElement?.Count)
                            {
                                foreach (MapViewElement walls in m_GroupSelectedElement.Aggregation.Elements)
                                {
                                    if (walls is MapViewWallElement element)
                                    {
                                        m_Joints.RemoveWall(element);
                                        element.Invalidated -= Element_Invalidated;
                                    }
                                }
                                m_GroupSelectedElement.Aggregation.Elements.Clear();
                                m_AuxiliaryHorizontalLines.Clear();
                                m_AuxiliaryVerticalLines.Clear();
                            }
                            break;
                    }
                    switch (value)
                    {
                        case MapViewWallToolModeType.Move:
                            // Entering Move discards both preview joints and removes joints that
                            // are no longer active.
                            if (m_Joints != null)
                            {
                                m_Joints.StartPreviewWallJoint = null;
                                m_Joints.EndPreviewWallJoint = null;
                                RemoveInactiveWallJoints();
                            }
                            break;
                        case MapViewWallToolModeType.Ruler:
                            // Ruler mode recomputes wall corners from every wall in the plan and
                            // the current joints, so measurements use up-to-date corners.
                            MapViewWallJoints.SetWallsCorners(m_PlanningElement.Walls.Elements.ToList(), m_Joints.WallJoints);
                            break;
                    }
                    // The new mode is stored only after both switches, so the teardown switch
                    // still sees the old mode.
                    m_WallToolModeType = value;
                    RaiseInvalidatedEvent();
                    OnWallToolModeTypeChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Indicates whether the drawing of a straight wall is disabled in <see cref="Move"/> mode or in mode drawing wall.
        /// </summary>
        public bool IsDrawStraightWallWithoutShift
        {
            get { return m_IsDrawStraightWallWithoutShift; }
            set { m_IsDrawStraightWallWithoutShift = value; }
        }

        /// <summary>
        /// Sets a value indicating the minimum length of wall element.
        /// </summary>
        public double WallMinLength { set { m_WallMinLength = value; } }

        /// <summary>
        /// Wall element located parallel and at minimum distance
        /// </summary>
        public MapViewWallElement StartSeparationWallElement => m_StartSeparationWallElement;
        public MapViewWallElement EndSeparationWallElement => m_EndSeparationWallElement;

        /// <summary>
        /// Collection that represents <see cref="MapViewWallElement"/>s which are better not to consider, 
        /// because there are more likely to be lots of them in the collection at the moment, rather than in the tools properties
        /// </summary>
        public List<MapViewWallElement> OverlappingWallElements => m_OverlappingWallElements;

        /// <summary>
        /// Current hovering selected <see cref="MapViewWallElement"/>.
        /// </summary>
        public List<MapViewWallElement> HoveredWallElements
        {
            get
            {
                // The result is null when nothing is hovered.
                if (m_HoveredWallElement != null)
                {
                    // If the hovered wall is not selected, only that wall is returned. With Shift
                    // held, the list from GetWallElementJoints for that wall is returned instead.
                    // If the hovered wall is selected, the whole selection is returned, so
                    // hovering any selected wall highlights all of them.
                    if (!m_GroupSelectedElement.Aggregation.Elements.Contains(m_HoveredWallElement))
                    {
                        if (!m_PressedModifierKeys.Contains(ModifierKeys.Shift))
                            return new List<MapViewWallElement>() { m_HoveredWallElement };
                        return GetWallElementJoints(m_HoveredWallElement);
                    }
                    return m_GroupSelectedElement.Aggregation.Elements.OfType<MapViewWallElement>().ToList();
                }
                return null;
            }
        }

        /// <summary>
        /// Current hovering selected joint.
        /// </summary>
        public JointType JointTypeHoveredWallElement => m_JointTypeHoveredWallElement;

        /// <summary>
        /// Indicates whether the <see cref="m_HoveredWallElement"/> is updated.
        /// </summary>
        public bool IsUpdatedHoveredElement
        {
            get => m_IsUpdatedHoveredElement;
            set => m_IsUpdatedHoveredElement = value;
        }

        /// <summary>
        /// Returns true if the current tool either clicked or dragged, returns false otherwise.
        /// </summary>
        public new bool IsDrag
        {
            get
            {
                var isDrag = base.IsDrag;
                // In the drawing modes, a non-empty selection means a wall or rectangle is being
                // drawn. That counts as a drag even when the base tool reports none, which also
                // makes Element_Invalidated hold back redraws and stops the Move-mode context
                // menu.
                if (!isDrag && m_WallToolModeType switch
                {
                    MapViewWallToolModeType.Wall
                                     or MapViewWallToolModeType.Door
                                     or MapViewWallToolModeType.Window
                                     or MapViewWallToolModeType.Shelf
                                     or MapViewWallToolModeType.WallSquare => 0 < m_GroupSelectedElement.Count,
                    _ => false
                })
                    isDrag = true;
                return isDrag;
            }
        }

        /// <summary>
        /// Scale of current coordinate system
        /// </summary>
        public double Scale { get => m_Scale; set => m_Scale = value; }

        /// <summary>
        /// The <see cref="MapViewPlanningElement"/> instance.
        /// </summary>
        public MapViewPlanningElement PlanningElement => m_PlanningElement;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MapViewWallTool"/> class.
        /// </summary>
        /// <param name="planningElement">The <see cref="MapViewPlanningElement"/> instance, which was created in the <c>MapViewPlanningEditor</c> constructor. Default value is <see langword="null"/>.</param>
        public MapViewWallTool(MapViewPlanningElement planningElement = null)
        {
            m_IsDisposed = false;
            // By default a wall must be at least 5 units long, and the tool starts in Move mode.
            m_WallMinLength = 5;
            m_Joints = new MapViewWallJoints();
            m_KeyWallConstructors = null;

            m_HoveredWallElement = null;
            m_JointTypeHoveredWallElement = JointType.None;
            m_StartSeparationWallElement = null;
            m_EndSeparationWallElement = null;
            m_SeparationPoint = null;
            m_OverlappingWallElements = new List<MapViewWallElement>();
            m_Scale = 1;

            // When no planning element is passed, a new empty one is created, so PlanningElement
            // is never null.
            m_PlanningElement = planningElement ?? new MapViewPlanningElement();
            m_IsDrawStraightWallWithoutShift = true;
            m_WallToolModeType = MapViewWallToolModeType.Move;
            m_PressedModifierKeys = new List<ModifierKeys>();
            m_IsMultiSelect = false;
            m_MultiSelect = null;
            m_AuxiliaryVerticalLines = new List<double>();
            m_AuxiliaryHorizontalLines = new List<double>();
            m_OriginPosition = null;
            m_IsUpdatedHoveredElement = true;

            m_IsWallCreationDragInProgress = false;
            m_IsNewWallDragStarting = false;
            m_IsWallSquareDrawn = false;
            m_IsSingleDrawingFinished = false;

            m_GroupSelectedElement = new MapViewGroupSelectedElement();
            // Plan invalidations are forwarded through Element_Invalidated. A reset of the wall
            // collection is handled by WallElements_Changed.
            m_PlanningElement.Invalidated += Element_Invalidated;
            m_PlanningElement.Walls.Elements.Changed += WallElements_Changed;
        }

        /// <summary>
        /// Runs once, before the first use of the class, and reads every resource from
        /// Application.Current.
        /// </summary>
        static MapViewWallTool()
        {
            s_SelectedWallBrush = Application.Current.TryFindResource("Brush_FF177BE5") as Brush;
            s_AuxiliaryLinePen = Application.Current.TryFindResource("Pen_FF808080_0_3") as Pen;
            s_WallJointRhombBrush = Application.Current.TryFindResource("Brush_BF177BE5") as Brush;
            s_WallUnjointRhombBrush = Application.Current.TryFindResource("Brush_BFFFFFFF") as Brush;
            s_MultiSelectionBrush = Application.Current.TryFindResource("Brush_32425377") as Brush;

            s_HoveredWallBrush = Application.Current.TryFindResource("Brush_BF999999") as Brush;
            s_HoveredSelectedWallPen = Application.Current.TryFindResource("Pen_BF999999_2") as Pen;
            s_HoveredUnselectedWallPen = Application.Current.TryFindResource("Pen_BF999999_1") as Pen;
            s_StraightWallPen = Application.Current.TryFindResource("Pen_FF02CACA_1") as Pen;
        }

        #endregion

        #region Public and private methods

        /// <summary>
        /// Releases unmanaged and, optionally, managed resources.
        /// </summary>
        /// <see cref="IDisposable.Dispose"/>
        public void Dispose()
        {
            // A second call does nothing. After the first call, GroupSelectedElement, Joints and
            // WallToolModeType throw ObjectDisposedException.
            if (!m_IsDisposed)
            {
                m_Joints?.Dispose();
                m_Joints = null;

                m_GroupSelectedElement?.Dispose();
                m_GroupSelectedElement = null;

                m_KeyWallConstructors = null;

                m_HoveredWallElement = null;
                m_JointTypeHoveredWallElement = JointType.None;
                m_SeparationPoint = null;
                m_StartSeparationWallElement = null;
                m_EndSeparationWallElement = null;

                m_OverlappingWallElements?.Clear();

                m_PlanningElement.Invalidated -= Element_Invalidated;
                m_PressedModifierKeys.Clear();
                m_MultiSelect = null;
                m_IsDisposed = true;
            }
        }

        // Informs the tool to redraw when changing the quantity of an elements
        private void WallElements_Changed(object sender, NotifyingCollectionChangedEventArgs<int, MapViewElement> args)
        {
            // Only a reset of the wall collection is handled here. Other change types need no
            // cleanup in this tool.
            if (args.Type == NotifyingCollectionChangeType.Reset)
            {
                m_GroupSelectedElement?.Aggregation.Elements.Clear();
                m_AuxiliaryHorizontalLines.Clear();
                m_AuxiliaryVerticalLines.Clear();

                // The hovered reference is dropped if it pointed at a wall that is no longer in
                // the collection.
                if (args.OldElements.Contains(m_HoveredWallElement))
                    m_HoveredWallElement = null;

                foreach (NotifyingElement<int, MapViewElement> element in args.OldElements)
                {
                    // Each old entry is unwrapped from its notifying element before it is tested
                    // as a wall.
                    if ((MapViewElement)element is MapViewWallElement wallElement)
                    {
                        m_Joints.RemoveWall(wallElement);
                    }
                }
            }
        }

        private void Element_Invalidated(object sender, EventArgs e)
        {
            // While IsDrag is true, element invalidations are not forwarded, and the drag code
            // raises its own redraws instead.
            if (IsDrag == true)
                return;
            RaiseInvalidatedEvent();
        }

        // From the base.
        public override void Activate(MapView control)
        {
            if (control == null)
                throw new ParameterException(nameof(control), control);

            // These handlers must be removed by Deactivate on the same control, or they keep
            // firing after the tool is switched away.
            control.MouseRightButtonUp += DoMouseRightButtonUp;
            control.LostKeyboardFocus += LostKeyboardFocus;
        }

        // From the base.
        public override void Deactivate(MapView control)
        {
            if (control == null)
                throw new ParameterException(nameof(control), control);

            // After Dispose the group selection is null, so selection and key state are cleared
            // only on a live tool. The control handlers are detached in both cases.
            if (!m_IsDisposed)
            {
                m_GroupSelectedElement?.Aggregation.Elements.Clear();
                m_PressedModifierKeys.Clear();
            }

            control.MouseRightButtonUp -= DoMouseRightButtonUp;
            control.LostKeyboardFocus -= LostKeyboardFocus;
        }

        // Clears the pressed keys collection.
        private void LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs args)
        {
            // Forgetting held modifiers on focus loss means a key released while focus was
            // elsewhere is not still treated as pressed, for example Shift in HoveredWallElements.
            m_PressedModifierKeys.Clear();
        }

        // Displays the context menu when you click the mouse button on the <see cref="MapView"/> control in <see cref="Move"/> mode.
        private void DoMouseRightButtonUp(object sender, MouseButtonEventArgs args)
        {
            // A right click either cancels the drawing in progress or, in Move mode, asks for a
            // context menu.
            if (sender is MapView)
            {
                switch (m_WallToolModeType)
                {
                    case MapViewWallToolModeType.Move:
                        // The menu opens only if the last press landed inside the map origin
                        // rectangle and no drag is under way. Hover updates are then frozen so the
                        // menu keeps its target wall.
                        if (m_OriginPosition == null || IsDrag)
                            break;
                        m_IsUpdatedHoveredElement = false;
                        OnOpenContextMenu(EventArgs.Empty);
                        break;
                    case MapViewWallToolModeType.Wall:
                    case MapViewWallToolModeType.Door:
                    case MapViewWallToolModeType.Window:
                    case MapViewWallToolModeType.Shelf:
                        // One selected wall means a wall is half drawn, so it is cancelled and the
                        // mode stays the same. An empty selection means nothing is in progress, so
                        // a right click at that point returns to Move mode.
                        if (m_GroupSelectedElement?.Count == 1)
                        {
                            var element = m_GroupSelectedElement.Aggregation.Elements.First() as MapViewWallElement;
                            if (element != null)
                            {
                                m_Joints.RemoveWall(element, JointType.Start);
                                element.Invalidated -= Element_Invalidated;
                                m_GroupSelectedElement.Aggregation.Elements.Clear();
                                m_OverlappingWallElements.Clear();
                            }
                        }
                        else if (m_GroupSelectedElement?.Count == 0)
                        {
                            WallToolModeType = MapViewWallToolModeType.Move;
                            OnWallToolModeTypeChanged(EventArgs.Empty);
                        }
                        m_AuxiliaryHorizontalLines.Clear();
                        m_AuxiliaryVerticalLines.Clear();

                        RaiseInvalidatedEvent();
                        break;
                    case MapViewWallToolModeType.WallSquare:
                        // In rectangle mode all four walls are cancelled together. With nothing
                        // drawn, the tool returns to Move mode.
                        if (0 < m_GroupSelectedElement?.Count)
                        {
                            foreach (MapViewElement walls in m_GroupSelectedElement.Aggregation.Elements)
                            {
                                if (walls is MapViewWallElement element)
                                {
                                    m_Joints.RemoveWall(element);
                                    element.Invalidated -= Element_Invalidated;
                                }
                            }
                            m_GroupSelectedElement.Aggregation.Elements.Clear();
                        }
                        else if (m_GroupSelectedElement?.Count == 0)
                        {
                            WallToolModeType = MapViewWallToolModeType.Move;
                            OnWallToolModeTypeChanged(EventArgs.Empty);
                        }
                        m_AuxiliaryHorizontalLines.Clear();
                        m_AuxiliaryVerticalLines.Clear();

                        RaiseInvalidatedEvent();
                        break;
                }
            }
        }

        /// <summary>
        /// Draws a movable control point and an element manipulation tool at the given mouse cursor position.
        /// </summary>
        /// <param name="navigator">The <see cref="MapViewNavigator"/> object, which this method is called on.</param>
        /// <param name="position">The initial position of cursor. Pass <see langword="null"/>, if this is not a drag operation, but a pointer move only.</param>
        public override DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
        {
            // The navigator is required for coordinate conversion, so null is rejected with
            // ParameterException.
            if (navigator == null)
                throw new ParameterException(nameof(navigator), navigator);

            DragCaptureRequest dragCapture = null;
            // A disposed tool never starts a drag and returns null.
            if (m_IsDisposed == false)
            {
                // m_OriginPosition keeps the converted point only when it lies inside the origin
                // rectangle. Otherwise it is null, and a later right click opens no menu.
                if (position.HasValue)
                {
                    var originRectangle = navigator.OriginRectangle;
                    var originCoords = navigator.GetOriginCoords(position.Value);
                    m_OriginPosition = originRectangle.Contains(originCoords) ? (Point?)originCoords : null;
                }
                else
                {
                    m_OriginPosition = null;
                }

                // A start separation wall is kept only while a single wall, door or window is
                // being drawn. In any other case it is dropped, with a redraw if one was set.
                if (m_GroupSelectedElement.Count != 1 || (m_WallToolModeType != MapViewWallToolModeType.Wall && m_WallToolModeType != MapViewWallToolModeType.Door && m_WallToolModeType != MapViewWallToolModeType.Window))
                {
                    if (m_StartSeparationWallElement != null)
                    {
                        m_StartSeparationWallElement = null;
                        RaiseInvalidatedEvent();
                    }
                }
                // The snap results of the previous call are discarded so that this call can
                // compute them fresh.
                m_EndSeparationWallElement = null;
                m_SeparationPoint = null;
                m_AuxiliaryHorizontalLines.Clear();
                m_AuxiliaryVerticalLines.Clear();

                // Only the Move branch assigns a hovered wall. In every other mode the hover
                // therefore becomes null, subject to m_IsUpdatedHoveredElement.
                MapViewWallElement hovered = null;
                if (position.HasValue)
                {
                    var posPoint = position.Value;
                    var originRectangle = navigator.OriginRectangle;
                    // point is the converted origin-space coordinate used for snapping and bounds
                    // checks. The wall hit tests below take the raw position posPoint.
                    var point = navigator.GetOriginCoords(posPoint);
                    switch (m_WallToolModeType)
                    {
                        case MapViewWallToolModeType.Wall:
                        case MapViewWallToolModeType.Door:
                        case MapViewWallToolModeType.Window:
                        case MapViewWallToolModeType.Shelf:
                            m_Joints.EndPreviewWallJoint = null;
                            var newPoint = point;
                            // When a wall was started by click and no creation drag is running,
                            // moving the pointer drags that wall's end through
                            // DragContinueLocationPointWallElement. The snap point then becomes
                            // the wall's new end.
                            if (!m_IsWallCreationDragInProgress && m_GroupSelectedElement?.Count == 1
                                && m_GroupSelectedElement.Aggregation.Elements.First() is MapViewWallElement mapViewWallElement)
                            {
                                DragContinueLocationPointWallElement(navigator, point, mapViewWallElement, false);
                                OnWallsPointsChanged(EventArgs.Empty);
                                newPoint = mapViewWallElement.EndPoint;
                            }
                            else if (originRectangle.Contains(point))
                            {
                                m_Joints.StartPreviewWallJoint = null;
                                PreviewWallJoint previewWallJoint = null;
                                // Only walls, doors and windows snap to existing walls of those
                                // three types. Shelves skip this search and go straight to
                                // auxiliary-line snapping.
                                if (m_WallToolModeType == MapViewWallToolModeType.Wall
                                    || m_WallToolModeType == MapViewWallToolModeType.Door
                                    || m_WallToolModeType == MapViewWallToolModeType.Window)
                                {
                                    foreach (MapViewElement mapViewElement in m_PlanningElement.Walls.Elements)
                                    {
                                        if (mapViewElement is MapViewWallElement element
                                            && (element.Type == WallElementType.Wall || element.Type == WallElementType.Door || element.Type == WallElementType.Window))
                                        {
                                            // Endpoint hits are checked before the body and stop
                                            // the search, so the first wall in collection order
                                            // whose start or end is under the pointer wins. Its
                                            // endpoint becomes the preview joint and the guide
                                            // lines.
                                            if (element.ContainsStartPoint(posPoint))
                                            {
                                                previewWallJoint = new PreviewWallJoint(element, JointType.Start);
                                                m_AuxiliaryVerticalLines.Add(element.StartPoint.X);
                                                m_AuxiliaryHorizontalLines.Add(element.StartPoint.Y);
                                                newPoint = element.StartPoint;
                                                m_Joints.StartPreviewWallJoint = previewWallJoint;
                                                m_StartSeparationWallElement = null;
                                                m_SeparationPoint = null;
                                                break;
                                            }
                                            if (element.ContainsEndPoint(posPoint))
                                            {
                                                previewWallJoint = new PreviewWallJoint(element, JointType.End);
                                                m_AuxiliaryVerticalLines.Add(element.EndPoint.X);
                                                m_AuxiliaryHorizontalLines.Add(element.EndPoint.Y);
                                                newPoint = element.EndPoint;
                                                m_Joints.StartPreviewWallJoint = previewWallJoint;
                                                m_StartSeparationWallElement = null;
                                                m_SeparationPoint = null;
                                                break;
                                            }
                                            // Body hits do not stop the search, so a later wall
                                            // can replace an earlier separation. Only straight
                                            // walls, or doors and windows, qualify, and the length
                                            // must exceed twice the minimum so that both parts can
                                            // reach it.
                                            if (element.Contains(posPoint))
                                            {
                                                if (element.Type != WallElementType.Wall || element.Bend == 0)
                                                {
                                                    if (element.Length > 2 * m_WallMinLength)
                                                    {
                                                        var separationPoint = MathShape.ProjectionPointOnLine(newPoint, element.StartPoint, element.EndPoint);
                                                        // Both pieces left by the split must reach the
                                                        // minimum length. With a minimum of 5 and a wall
                                                        // length of 12, a projection 3 from the start gives
                                                        // min(3, 9) = 3 and is rejected, while one at 6
                                                        // gives min(6, 6) = 6 and is accepted.
                                                        if (Math.Min(MathShape.LengthLine(separationPoint, element.StartPoint), MathShape.LengthLine(separationPoint, element.EndPoint)) >= m_WallMinLength)
                                                        {
                                                            newPoint = separationPoint;
                                                            m_StartSeparationWallElement = element;
                                                            m_SeparationPoint = newPoint;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // Auxiliary-line snapping applies only when no endpoint was hit,
                                // and it barely moves a point that already lies on a wall body.
                                if (previewWallJoint == null)
                                {
                                    CheckAuciliaryLinesForPoint(ref newPoint, m_SeparationPoint == null ? WALL_AUXILIARY_LINE_MAGNET / navigator.Scale : 0.001);
                                }
                            }
                            else
                            {
                                m_Joints.StartPreviewWallJoint = null;
                            }
                            // A drag is offered only inside the origin rectangle. The cursor
                            // matches the element type, with a cross for any other type. The
                            // constructor starts as a zero-length wall at the snapped point.
                            if (originRectangle.Contains(point))
                            {
                                Cursor planningWallCursor = GetWallElementType() switch
                                {
                                    WallElementType.Wall => AppCursors.PlanningWallCursor,
                                    WallElementType.Door => AppCursors.PlanningDoorCursor,
                                    WallElementType.Window => AppCursors.PlanningWindowCursor,
                                    WallElementType.Shelf => AppCursors.PlanningShelfCursor,
                                    _ => Cursors.Cross,
                                };
                                var newWallCursor = planningWallCursor;
                                var dragInfo = new WallConstructor(newPoint, newPoint, WallTransformType.Creation);
                                dragCapture = CreateDragCaptureRequest(newWallCursor, dragInfo);
                            }
                            // The repaint is unconditional so that preview joints, guide lines and
                            // separation markers follow every pointer move.
                            RaiseInvalidatedEvent();
                            break;
                        case MapViewWallToolModeType.Move:
                            // In Move mode, existing walls are hit-tested first, which may also
                            // set the hovered wall. Empty map space starts a rubber-band selection
                            // whose corners both begin at the press point.
                            dragCapture = GetDragCaptureRequestForGroupWallElements(posPoint, out hovered);
                            if (dragCapture == null && originRectangle.Contains(point))
                            {
                                dragCapture = CreateDragCaptureRequest(Cursors.Arrow, new MultiSelectConstructor(posPoint, posPoint));
                            }
                            break;
                        case MapViewWallToolModeType.WallSquare:
                            // newPoint is the variable declared in the drawing-mode case and is
                            // reused here. Once a rectangle exists and no creation drag is
                            // running, the pointer reshapes it.
                            newPoint = point;
                            if (!m_IsWallCreationDragInProgress && 0 < m_GroupSelectedElement?.Count)
                            {
                                DragCapturSquareWallElements(navigator, newPoint);
                                OnWallsPointsChanged(EventArgs.Empty);
                            }
                            else if (originRectangle.Contains(point))
                            {
                                CheckAuciliaryLinesForPoint(ref newPoint, WALL_AUXILIARY_LINE_MAGNET / navigator.Scale);
                            }
                            if (originRectangle.Contains(point))
                            {
                                var dragInfo = new WallConstructor(newPoint, newPoint, WallTransformType.Creation);
                                // Rectangle drawing always uses the wall cursor, and, as for
                                // single walls, the drag starts as a zero-length constructor.
                                dragCapture = CreateDragCaptureRequest(AppCursors.PlanningWallCursor, dragInfo);
                            }
                            RaiseInvalidatedEvent();
                            break;
                    }
                }
                else
                {
                    // A plain pointer move without a position clears the start and end hover flags
                    // on every wall.
                    foreach (MapViewElement mapViewElement in m_PlanningElement.Walls.Elements)
                    {
                        if (mapViewElement is MapViewWallElement element)
                        {
                            element.IsHoverBegin = false;
                            element.IsHoverEnd = false;
                        }
                    }
                }

                // The hover changes only while updates are allowed. The right-click menu turns
                // them off so the wall under the menu stays hovered.
                if (m_HoveredWallElement != hovered && m_IsUpdatedHoveredElement == true)
                {
                    m_HoveredWallElement = hovered;
                    RaiseInvalidatedEvent();
                }
            }
            return dragCapture;
        }

        /// <summary>
        /// If a rectangle has selected 4 <see cref="MapViewWallElement"/>s.
        /// When you move the mouse cursor dragging changes the rectangle shape and wall elements.
        /// </summary>
        private void DragCapturSquareWallElements(MapViewNavigator navigator, Point position)
        {
            // Four selected walls with zero-height bounds means a rectangle that has just been
            // created and is still flat. It is opened into a real rectangle here. Any later move
            // goes to the resize branch below.
            var rect = m_GroupSelectedElement.Bounds;
            if (rect.Height == 0 && m_GroupSelectedElement.Count == 4)
            {
                var VertexStart = rect.Location;
                // The opposite corner is clipped to the origin rectangle, so the walls themselves
                // never leave the map.
                var VertexEnd = MathShape.ClipPointInRectangle(position, navigator.OriginRectangle);
                // Both sides must reach the minimum wall length. Until the pointer is far enough
                // away in X and in Y, the rectangle stays flat.
                if (Math.Abs(VertexStart.X - VertexEnd.X) >= m_WallMinLength && Math.Abs(VertexStart.Y - VertexEnd.Y) >= m_WallMinLength)
                {
                    // The constructors are tagged with Key.None and keyed by wall Id. The resize
                    // branch accepts them only under that tag and only when the dictionary is not
                    // empty.
                    m_KeyWallConstructors = (Key.None, new Dictionary<int, WallConstructor>());
                    // The corners run around the rectangle, and wall i goes from corner i to
                    // corner i+1, wrapping from the last corner to the first. For a start of (0,0)
                    // and an end of (10,6), the walls are (0,0)-(10,0), (10,0)-(10,6),
                    // (10,6)-(0,6) and (0,6)-(0,0).
                    var points0 = new Point[] { VertexStart, new Point(VertexEnd.X, VertexStart.Y), VertexEnd, new Point(VertexStart.X, VertexEnd.Y) };
                    // These corners use the unclipped pointer position and are stored as the
                    // constructors that later resizing starts from.
                    var points1 = new Point[] { VertexStart, new Point(position.X, VertexStart.Y), position, new Point(VertexStart.X, position.Y) };
                    for (var i = 0; i < m_GroupSelectedElement.Count; ++i)
                    {
                        if (m_GroupSelectedElement.Aggregation.Elements[i] is MapViewWallElement element)
                        {
                            element.StartPoint = points0[i];
                            element.EndPoint = points0[i + 1 == points0.Length ? 0 : i + 1];
                            var wallConstructor = new WallConstructor(points1[i], points1[i + 1 == points1.Length ? 0 : i + 1], WallTransformType.None);
                            m_KeyWallConstructors.Value.Item2.Add(element.Id, wallConstructor);
                        }
                    }
                }
            }
            else if (m_KeyWallConstructors?.Item1 == Key.None && 0 < m_KeyWallConstructors.Value.Item2.Count)
            {
                // The first constructor's Begin is taken as the fixed corner. The loop finds the
                // corner that differs from it in both X and Y, which is the diagonally opposite
                // corner the pointer drags.
                var mapViewPoint = m_KeyWallConstructors.Value.Item2.FirstOrDefault().Value.Begin;
                var posHove = mapViewPoint;
                foreach (var wallConstructor in m_KeyWallConstructors.Value.Item2.Values)
                {
                    // For a fixed corner of (0,0), the constructor end (10,6) differs in both
                    // coordinates and is chosen, while (10,0) and (0,6) share one coordinate and
                    // are passed over.
                    if (mapViewPoint.X != wallConstructor.Begin.X && mapViewPoint.Y != wallConstructor.Begin.Y)
                        posHove = wallConstructor.Begin;
                    else if (mapViewPoint.X != wallConstructor.End.X && mapViewPoint.Y != wallConstructor.End.Y)
                        posHove = wallConstructor.End;
                }
                // The group is resized as a box from the fixed corner to the opposite corner,
                // moved by its bottom-right handle.
                var dragGrSel = new GroupSelectedConstructor(mapViewPoint.X, mapViewPoint.Y, posHove.X, posHove.Y, GroupSelectedConstructor.MoveType.MoveBottomRight, 0, 1);
                var deltaPoint = position - posHove;
                // A delta that would make the width or height exactly zero is nudged by 0.000001.
                // For Left 0 and Right 10, a delta X of -10 becomes -9.999999, so the box never
                // collapses to zero width.
                if (dragGrSel.Right + deltaPoint.X == dragGrSel.Left)
                    deltaPoint.X += 0.000001;
                if (dragGrSel.Bottom + deltaPoint.Y == dragGrSel.Top)
                    deltaPoint.Y += 0.000001;
                // The delta is measured in origin units and is multiplied by navigator.Scale
                // before the group drag is applied to the stored constructors.
                DragContinueLocationGroupWallElements(navigator, deltaPoint * navigator.Scale, m_KeyWallConstructors.Value.Item2, dragGrSel);
            }
        }

        #endregion
    }
}
