/*
 * Implements a map tool for drawing, splitting, resizing and selecting wall elements. It keeps a
 * shared element collection and a joint graph in step: it subscribes to the collection's Added and
 * Removed events and to each wall's Invalidated event. The WallToolModeType setter clears the
 * outgoing mode's unfinished work before switching. GetDragCaptureRequestForMousePosition runs on
 * every pointer query and picks the cursor, snapping, separation point and drag constructor for
 * the current mode. Right-button release cancels an unfinished wall or returns to Move mode, and a
 * double click selects joint-connected walls or raises RemoveJoint. Activate and Deactivate attach
 * and detach the MapView handlers, and Dispose undoes the subscriptions.
 */
using BaseFramework.Core.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LorlaTo.Resources.Cursors;

namespace LorlaTo.Views.Controls
{
    /// <summary>
    /// Represents a <see cref="MapViewWall"/> tool for <see cref="MapView"/> control.
    /// </summary>
    public partial class MapViewWallTool : MapViewTool, IDisposable
    {
        #region Constants

        /// <summary>
        /// The wall magnet border width.
        /// </summary>
        private const double WALL_MAGNET_BORDER_WIDTH = 3.0;

        /// <summary>
        /// The wall drag magnet width.
        /// </summary>
        private const double WALL_AUXILIARY_LINE_MAGNET = 5.0;

        /// <summary>
        /// The wall straight magnet width.
        /// </summary>
        private const double WALL_STRAIGHT_MAGNET = 7.0;

        /// <summary>
        /// The wall angle separation.
        /// </summary>
        private const double WALL_ANGLE_SEPARATION = 5.0;

        #endregion Constants

        #region Fields

        /// <summary>
        /// Set only by Dispose. After that the public getters throw ObjectDisposedException, and
        /// the mouse handlers skip their work.
        /// </summary>
        private bool m_IsDisposed;
        /// <summary>
        /// Shared with the caller when one is passed to the constructor. The tool subscribes to its
        /// Added and Removed events for its whole lifetime, until Dispose.
        /// </summary>
        private readonly MapViewPredictiveElementCollection m_Elements;
        /// <summary>
        /// Holds the wall connectivity and the start and end preview joints shown while drawing.
        /// Dispose sets it to null, which is why several call sites use the null-conditional
        /// operator.
        /// </summary>
        private MapViewWallJoints m_Joints;
        /// <summary>
        /// Defaults to 5.0. A wall is split only when it is longer than twice this value and both
        /// pieces keep at least this length. A drawn square must span at least this value on each
        /// axis.
        /// </summary>
        private double m_WallMinLength;
        /// <summary>
        /// What it holds depends on the mode: in Move, the user's selection; in Wall, Door, Window
        /// or Shelf, the single wall still being drawn; in WallSquare, the four walls of the square
        /// being sized. Dispose sets it to null.
        /// </summary>
        private MapViewGroupSelectedElement m_GroupSelectedElement;
        /// <summary>
        /// Null until a square drag records its constructors. Key.None marks constructors that came
        /// from a square drag, and the dictionary is keyed by wall Id.
        /// </summary>
        private (Key keyPress, Dictionary<int, WallConstructor> keyWallConstructors)? m_KeyWallConstructors;
        /// <summary>
        /// In the pointer query it is updated only from the Move branch, and only while
        /// m_IsUpdatedHoveredElement is true. A double click on a joint also sets it, and
        /// Elements_Removed clears it when that wall is removed.
        /// </summary>
        private MapViewWallElement m_HoveredWallElement;
        private JointType m_JointTypeHoveredWallElement;
        private MapViewWallElement m_StartSeparationWallElement;
        private MapViewWallElement m_EndSeparationWallElement;
        /// <summary>
        /// The projection of the pointer onto an existing wall where a new wall will split it.
        /// While it is set, the auxiliary-line tolerance drops to 0.001, so the projected point
        /// barely moves.
        /// </summary>
        private Point? m_SeparationPoint;
        private List<MapViewWallElement> m_OverlappingWallElements;
        private MapViewWallToolModeType m_WallToolModeType;
        private bool m_IsDrawStraightWallWithoutShift;
        private bool m_IsDrag;
        private bool m_IsMultiSelect;
        /// <summary>
        /// Shift widens the hover set to walls connected by joints, and Control switches
        /// double-click from replacing the selection to extending it. The list is cleared on focus
        /// loss and on Deactivate so that stale keys do not persist.
        /// </summary>
        private readonly List<ModifierKeys> m_PressedModifierKeys;
        private MultiSelectConstructor m_MultiSelect;
        /// <summary>
        /// X coordinates of the vertical guide lines, taken from snapped wall endpoints. Both guide
        /// lists are cleared at the start of every pointer query and whenever the selection is
        /// discarded.
        /// </summary>
        private readonly List<double> m_AuxiliaryVerticalLines;
        private readonly List<double> m_AuxiliaryHorizontalLines;
        /// <summary>
        /// The pointer in origin coordinates. It is null when there is no pointer or the point
        /// falls outside navigator.OriginRectangle. Right-button release in Move mode opens the
        /// context menu only when this is non-null.
        /// </summary>
        private Point? m_OriginPosition;
        /// <summary>
        /// While false, the pointer query leaves m_HoveredWallElement unchanged. Opening the
        /// context menu sets it to false, so the hovered wall stays the one the menu was opened on.
        /// </summary>
        private bool m_IsUpdatedHoveredElement;
        private double m_Scale;

        #endregion Fields

        #region Events

        /// <summary>
        /// Occurs when the <see cref="MapViewWallTool"/> changes a <see cref="MapViewWallToolModeType"/>.
        /// </summary>
        public event EventHandler WallToolModeTypeChanged;

        /// <summary>
        /// Occurs when the <see cref="MapViewWallTool"/> completes the motion walls.
        /// </summary>
        public event EventHandler MoveWallsCompleted;

        /// <summary>
        /// Occurs when the <see cref="MapViewWallTool"/> changes walls points.
        /// </summary>
        public event EventHandler WallsPointsChanged;

        /// <summary>
        /// Occurs when the <see cref="MapViewWallTool"/> opened context menu.
        /// </summary>
        public event EventHandler OpenContextMenu;

        /// <summary>
        /// Occurs when the <see cref="MapViewWallTool"/> removed joint.
        /// </summary>
        public event EventHandler RemoveJoint;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets a current origin position.
        /// </summary>
        public Point? OriginPosition => m_OriginPosition;

        /// <summary>
        /// Gets the group selected element.
        /// </summary>
        public MapViewGroupSelectedElement GroupSelectedElement
        {
            get
            {
                // Dispose sets the field to null, so throwing here stops callers from quietly
                // receiving null after disposal.
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");
                else
                    return m_GroupSelectedElement;
            }
        }

        /// <summary>
        /// Gets the wall joints.
        /// </summary>
        public MapViewWallJoints Joints
        {
            get
            {
                // Same guard as GroupSelectedElement: m_Joints is disposed and set to null by
                // Dispose.
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");
                else
                    return m_Joints;
            }
        }

        /// <summary>
        /// The type of tool mode that allows the user to select the types of walls.
        /// </summary>
        public MapViewWallToolModeType WallToolModeType
        {
            get
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");
                else
                    return m_WallToolModeType;
            }
            // Assigning the current value does nothing. A real change first undoes the old mode's
            // unfinished work, then runs the new mode's entry step, and only then stores the value
            // and notifies.
            set
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");
                else
                    if (m_WallToolModeType != value)
                {
                    // Teardown is keyed on the outgoing mode, so each mode discards only the state
                    // it created.
                    switch (m_WallToolModeType)
                    {
                        // Leaving Move simply drops the selection. No joints are touched, because
                        // Move never adds a wall that is still under construction.
                        case MapViewWallToolModeType.Move:
                            if (m_GroupSelectedElement?.Elements.Count() != 0)
                                m_GroupSelectedElement.Elements.Clear();
                            break;
                        // In a drawing mode, a single selected wall is the unfinished wall. Its
                        // start joint is detached and its Invalidated handler removed, so it no
                        // longer links to or repaints with the other walls.
                        case MapViewWallToolModeType.Wall:
                        case MapViewWallToolModeType.Door:
                        case MapViewWallToolModeType.Window:
                            if (m_GroupSelectedElement?.Elements.Count == 1)
                                if (m_GroupSelectedElement.Elements.First() is MapViewWallElement wallElement)
                                {
                                    m_Joints?.RemoveWall(wallElement, JointType.Start);
                                    wallElement.Invalidated -= Element_Invalidated;
                                    m_GroupSelectedElement.Elements.Clear();
                                    m_OverlappingWallElements.Clear();
                                    m_AuxiliaryHorizontalLines.Clear();
                                    m_AuxiliaryVerticalLines.Clear();
                                }
                            break;
                        // Shelves are handled like drawing walls, but joints and
                        // m_OverlappingWallElements are left as they are.
                        case MapViewWallToolModeType.Shelf:
                            if (m_GroupSelectedElement?.Elements.Count == 1)
                                if (m_GroupSelectedElement.Elements.First() is MapViewWallElement wallElementShelf)
                                {
                                    wallElementShelf.Invalidated -= Element_Invalidated;
                                    m_GroupSelectedElement.Elements.Clear();
                                    m_AuxiliaryHorizontalLines.Clear();
                                    m_AuxiliaryVerticalLines.Clear();
                                }
                            break;

                        // A square has several walls, up to four. Each one is removed from the
                        // joints with no joint type, and each loses its Invalidated handler.
                        case MapViewWallToolModeType.WallSquare:
                            if (m_GroupSelectedElement?.Elements.Count > 0)
                            {
                                foreach (var element in m_GroupSelectedElement.Elements)
                                    if (element is MapViewWallElement wallElementSquare)
                                    {
                                        m_Joints.RemoveWall(wallElementSquare);
                                        wallElementSquare.Invalidated -= Element_Invalidated;
                                    }
                                m_GroupSelectedElement.Elements.Clear();
                                m_AuxiliaryHorizontalLines.Clear();
                                m_AuxiliaryVerticalLines.Clear();
                            }
                            break;
                    }
                    // Entry steps for the incoming mode. Modes not listed need none.
                    switch (value)
                    {
                        // Clearing both preview joints stops snap markers from a drawing mode
                        // showing while walls are being moved.
                        case MapViewWallToolModeType.Move:
                            if (m_Joints != null)
                            {
                                m_Joints.StartPreviewWallJoint = null;
                                m_Joints.EndPreviewWallJoint = null;
                            }
                            break;
                        // Ruler mode recomputes the wall corners from every element in the
                        // collection and the current joint set before it is displayed.
                        case MapViewWallToolModeType.Ruler:
                            MapViewWallJoints.SetWallsCorners(m_Elements.ToList(), m_Joints.WallJoints);
                            break;
                    }
                    // The new mode is stored before the invalidation and the event, so handlers
                    // read the updated value.
                    m_WallToolModeType = value;
                    RaiseInvalidatedEvent();
                    OnWallToolModeTypeChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the collection of elements painted on the map.
        /// </summary>
        public MapViewPredictiveElementCollection Elements
        {
            get
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");
                else
                    return m_Elements;
            }
        }

        /// <summary>
        /// Define the type of operation - draw a straight walls.
        /// </summary>
        public bool IsDrawStraightWallWithoutShift
        {
            get
            {
                return m_IsDrawStraightWallWithoutShift;
            }
            set
            {
                m_IsDrawStraightWallWithoutShift = value;
            }
        }

        /// <summary>
        /// Define the minimum length of the wall to install.
        /// </summary>
        public double WallMinLength
        {
            // Write-only. A new value takes effect at the next split check or square resize.
            set => m_WallMinLength = value;
        }

        /// <summary>
        /// Gets the wall element where the separation starts.
        /// </summary>
        public MapViewWallElement StartSeparationWallElement => m_StartSeparationWallElement;

        /// <summary>
        /// Gets the wall element where the separation ends.
        /// </summary>
        public MapViewWallElement EndSeparationWallElement => m_EndSeparationWallElement;

        /// <summary>
        /// Gets the list of map view overlap wall elements.
        /// </summary>
        public List<MapViewWallElement> OverlappingWallElements => m_OverlappingWallElements;

        /// <summary>
        /// Gets the hovered wall elements.
        /// </summary>
        public List<MapViewWallElement> HoveredWallElements
        {
            get
            {
                // Result by case: no hovered wall gives null. A hovered wall outside the selection
                // gives just that wall, or with Shift held, its joint-connected walls. A hovered
                // wall inside the selection gives every selected wall.
                if (m_HoveredWallElement != null)
                {
                    if (!m_GroupSelectedElement.Elements.Contains(m_HoveredWallElement))
                    {
                        if (!m_PressedModifierKeys.Contains(ModifierKeys.Shift))
                            return new List<MapViewWallElement> { m_HoveredWallElement };
                        else
                            return GetWallElementJoints(m_HoveredWallElement);
                    }
                    else
                        return m_GroupSelectedElement.Elements.OfType<MapViewWallElement>().ToList();
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Gets the type of joint of the hovered wall element.
        /// </summary>
        public JointType JointTypeHoveredWallElement => m_JointTypeHoveredWallElement;

        /// <summary>
        /// Gets or sets value indicating whether the hovered map element is updated.
        /// </summary>
        public bool IsUpdatedHoveredElement
        {
            get { return m_IsUpdatedHoveredElement; }
            set { m_IsUpdatedHoveredElement = value; }
        }

        /// <summary>
        /// Gets the value that indicates whether <see cref="MapViewWallToolModeType"/> is drag of map.
        /// </summary>
        public bool IsDrag
        {
            get
            {
                // In Move mode this reflects m_IsDrag. In the drawing and square modes it is true
                // while a wall or square is under construction, meaning the selection is
                // non-empty. Ruler and any other mode return false.
                switch (m_WallToolModeType)
                {
                    case MapViewWallToolModeType.Move: return m_IsDrag;
                    case MapViewWallToolModeType.Wall:
                    case MapViewWallToolModeType.Door:
                    case MapViewWallToolModeType.Window:
                    case MapViewWallToolModeType.WallSquare:
                    case MapViewWallToolModeType.Shelf: return m_GroupSelectedElement.Elements.Count > 0;
                    default: return false;
                }
            }
        }

        /// <summary>
        /// A plain stored value, initialized to 1.0 by the constructor.
        /// </summary>
        public double Scale
        {
            get { return m_Scale; }
            set { m_Scale = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="MapViewWallTool"/> class with specified collection of <see cref="MapViewPredictiveElement"/> elements.
        /// </summary>
        /// <param name="elements">Specified a collection of <see cref="MapViewPredictiveElement"/> elements.</param>
        public MapViewWallTool(MapViewPredictiveElementCollection elements = null)
        {
            m_IsDisposed = false;
            m_WallMinLength = 5.0;
            // With no collection supplied, the tool creates and owns an empty one.
            m_Elements = elements ?? new MapViewPredictiveElementCollection();
            m_Joints = new MapViewWallJoints();
            m_KeyWallConstructors = null;
            m_HoveredWallElement = null;
            m_JointTypeHoveredWallElement = JointType.None;
            m_StartSeparationWallElement = null;
            m_EndSeparationWallElement = null;
            m_SeparationPoint = null;
            m_OverlappingWallElements = new List<MapViewWallElement>();
            m_Scale = 1.0;
            // Straight walls without Shift are on by default, and the tool starts in Move mode.
            m_IsDrawStraightWallWithoutShift = true;

            m_WallToolModeType = MapViewWallToolModeType.Move;
            m_IsDrag = false;
            m_PressedModifierKeys = new List<ModifierKeys>();
            m_IsMultiSelect = false;
            m_MultiSelect = null;
            m_AuxiliaryVerticalLines = new List<double>();
            m_AuxiliaryHorizontalLines = new List<double>();
            m_OriginPosition = null;
            m_IsUpdatedHoveredElement = true;

            m_GroupSelectedElement = new MapViewGroupSelectedElement();

            // Walls already in a supplied collection were never announced through Added, so they
            // are hooked here directly.
            if (elements != null)
            {
                if (elements.Any(e => e is MapViewWallElement))
                    foreach (var element in elements)
                        if (element is MapViewWallElement)
                            element.Invalidated += Element_Invalidated;
            }

            // From here on, elements added to or removed from the collection are tracked through
            // these two handlers.
            m_Elements.Added += Elements_Added;
            m_Elements.Removed += Elements_Removed;
        }

        /// <summary>
        /// Implements <see cref="IDisposable"/> interface.
        /// </summary>
        public void Dispose()
        {
            // Guarded by the flag, so a second Dispose call does nothing.
            if (!m_IsDisposed)
            {
                // The collection handlers are detached first. The removals below then do not run
                // Elements_Removed, which would call into m_Joints while it is being torn down.
                m_Elements.Added -= Elements_Added;
                m_Elements.Removed -= Elements_Removed;

                // Iterates a reversed sequence while removing walls from m_Elements. Each wall is
                // unhooked and disposed before it is removed, and non-wall elements stay in the
                // collection.
                foreach (var element in m_Elements.Reverse())
                {
                    if (element is MapViewWallElement wallElement)
                    {
                        element.Invalidated -= Element_Invalidated;
                        wallElement.Dispose();
                        m_Elements.Remove(element);
                    }
                }

                // Joints and the group selection are disposed and set to null. Later access is
                // guarded by m_IsDisposed.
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

                m_PressedModifierKeys.Clear();
                m_MultiSelect = null;
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Preparing data before removing the wall element.
        /// </summary>
        private void Elements_Removed(object sender, MapViewElementCollectionEventArgs args)
        {
            // Removals that contain no wall are ignored. When one does, the whole selection and
            // the guide lines are dropped, because they may refer to a removed wall.
            if (args.Elements.Any(e => e is MapViewWallElement))
            {
                m_GroupSelectedElement?.Elements.Clear();
                m_AuxiliaryHorizontalLines.Clear();
                m_AuxiliaryVerticalLines.Clear();

                // A removed hovered wall is forgotten so HoveredWallElements cannot return it.
                if (args.Elements.Contains(m_HoveredWallElement))
                    m_HoveredWallElement = null;

                foreach (var element in args.Elements)
                {
                    if (element is MapViewWallElement wallElement)
                    {
                        element.Invalidated -= Element_Invalidated;
                        // With no joint type given, the wall is removed from the joint graph
                        // entirely.
                        m_Joints.RemoveWall(wallElement);
                    }
                }
                RaiseInvalidatedEvent();
            }
        }

        /// <summary>
        /// Validity of the wall element added.
        /// </summary>
        private void Elements_Added(object sender, MapViewElementCollectionEventArgs args)
        {
            // Only additions that include a wall cause a repaint, and only walls get the
            // Invalidated handler.
            if (args.Elements.Any(e => e is MapViewWallElement))
            {
                foreach (var element in args.Elements)
                    if (element is MapViewWallElement)
                        element.Invalidated += Element_Invalidated;

                RaiseInvalidatedEvent();
            }
        }

        /// <summary>
        /// Raises the invalidated event when a wall element is invalidated outside of dragging.
        /// </summary>
        private void Element_Invalidated(object sender, EventArgs e)
        {
            // While a Move drag is running, single-wall invalidations are not passed on, and only
            // non-drag changes cause a repaint here.
            if (sender is MapViewWallElement && !m_IsDrag)
                RaiseInvalidatedEvent();
        }

        /// <summary>
        /// Activation operations when changing a tool for a moving map.
        /// </summary>
        /// <param name="control">Parent map view <see cref="MapView"/> object.</param>
        /// <exception cref="ParameterException">Parameter <paramref name="control"/> is null.</exception>
        public override void Activate(MapView control)
        {
            // Only the right-button release and the keyboard focus loss are hooked from the
            // control. Left-click and drag handling reach the tool through the overridden methods.
            if (control == null)
                throw new ParameterException(nameof(control), control);

            control.MouseRightButtonUp += DoMouseRightButtonUp;
            control.LostKeyboardFocus += LostKeyboardFocus;
        }

        /// <summary>
        /// Deinitiation operations when changing a tool for a moving map.
        /// </summary>
        /// <param name="control">Parent map view <see cref="MapView"/> object.</param>
        /// <exception cref="ParameterException">Parameter <paramref name="control"/> is null.</exception>
        public override void Deactivate(MapView control)
        {
            if (control == null)
                throw new ParameterException(nameof(control), control);

            // After Dispose the selection is null, so the cleanup is skipped. The handlers are
            // still detached either way.
            if (!m_IsDisposed)
            {
                m_GroupSelectedElement?.Elements.Clear();
                m_PressedModifierKeys.Clear();
            }

            control.MouseRightButtonUp -= DoMouseRightButtonUp;
            control.LostKeyboardFocus -= LostKeyboardFocus;
        }

        private void LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs args)
        {
            // Modifiers held when focus left would otherwise count as still pressed on the next
            // query.
            m_PressedModifierKeys.Clear();
        }

        /// <summary>
        /// Occurs when the user presses the right mouse button.
        /// </summary>
        private void DoMouseRightButtonUp(object sender, MouseButtonEventArgs args)
        {
            // Only events sent by a MapView are handled, and each mode cancels in its own way.
            if (sender is MapView map)
            {
                switch (m_WallToolModeType)
                {
                    case MapViewWallToolModeType.Move:
                        // The context menu opens only inside the origin rectangle and not during a
                        // drag. Freezing hover updates keeps the targeted wall stable while the
                        // menu is open.
                        if (m_OriginPosition != null && !m_IsDrag)
                        {
                            m_IsUpdatedHoveredElement = false;                            
                            OnOpenContextMenu(EventArgs.Empty);
                        }
                        break;

                    case MapViewWallToolModeType.Wall:
                    case MapViewWallToolModeType.Door:
                    case MapViewWallToolModeType.Window:
                    case MapViewWallToolModeType.Shelf:
                        // The first right click discards the wall still being drawn. A right click
                        // with nothing in progress leaves the drawing mode for Move.
                        if (m_GroupSelectedElement?.Elements.Count == 1
                            && m_GroupSelectedElement.Elements.First() is MapViewWallElement wallElement)
                        {
                            m_Joints.RemoveWall(wallElement, JointType.Start);
                            wallElement.Invalidated -= Element_Invalidated;
                            m_GroupSelectedElement.Elements.Clear();
                            m_OverlappingWallElements.Clear();
                        }
                        else if (m_GroupSelectedElement?.Elements.Count == 0)
                        {
                            // The setter already clears state, repaints and raises
                            // WallToolModeTypeChanged.
                            WallToolModeType = MapViewWallToolModeType.Move;
                            OnWallToolModeTypeChanged(EventArgs.Empty);
                        }
                        m_AuxiliaryHorizontalLines.Clear();
                        m_AuxiliaryVerticalLines.Clear();
                        RaiseInvalidatedEvent();
                        break;

                    // As in the drawing modes, the first right click removes the square under
                    // construction from the joints, and a second one leaves the mode.
                    case MapViewWallToolModeType.WallSquare:
                        if (m_GroupSelectedElement?.Elements.Count > 0)
                        {
                            foreach (var element in m_GroupSelectedElement.Elements)
                                if (element is MapViewWallElement squareWallElement)
                                {
                                    m_Joints.RemoveWall(squareWallElement);
                                    squareWallElement.Invalidated -= Element_Invalidated;
                                }
                            m_GroupSelectedElement.Elements.Clear();
                        }
                        else if (m_GroupSelectedElement?.Elements.Count == 0)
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
        /// Gets <see cref="DragCaptureRequest"/> object that is used by the map view to start dragging capture in case the mouse is pressed in
        /// the space of the current tool.
        /// </summary>
        /// <param name="navigator">Map view navigator for retrieving coordinates and detecting mouse hot spots.</param>
        /// <param name="position">Position of the mouse where dragging capture is requested.</param>
        /// <exception cref="ParameterException">Parameter <paramref name="navigator"/> is null.</exception>
        /// <returns><see cref="DragCaptureRequest"/> object or null if dragging is not required.</returns>
        public override DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
        {
            // Returns null when disposed, when there is no position, or when the pointer falls
            // outside the origin rectangle in every mode that requires it.
            if (navigator == null)
                throw new ParameterException(nameof(navigator), navigator);

            DragCaptureRequest dragCaptureRequest = null;

            if (!m_IsDisposed)
            {
                Point position1, position2, currPosition;
                Rect currOriginRectangle;
                WallConstructor wallConstructor;
                PreviewWallJoint previewWallJoint;
                Cursor cursor;
                MapViewWallElement hoveredWallElement;

                #region Set Origin Position

                // Recorded before any mode logic so that OriginPosition and the right-click check
                // see this query's pointer.
                if (position != null)
                {
                    currOriginRectangle = navigator.OriginRectangle;
                    currPosition = navigator.GetOriginCoords(position.Value);
                    m_OriginPosition = currOriginRectangle.Contains(currPosition) ? currPosition : null as Point?;
                }
                else
                    m_OriginPosition = null;

                #endregion Set Origin Position

                #region Сhecking switching between tools drawing

                // A pending start separation survives only while a single wall is being drawn in
                // Wall, Door or Window mode. Otherwise it is dropped, with a repaint.
                if ((m_GroupSelectedElement.Elements.Count != 1
                    || !(m_WallToolModeType == MapViewWallToolModeType.Wall
                    || m_WallToolModeType == MapViewWallToolModeType.Door
                    || m_WallToolModeType == MapViewWallToolModeType.Window))
                    && m_StartSeparationWallElement != null)
                {
                    m_StartSeparationWallElement = null;
                    RaiseInvalidatedEvent();
                }

                // Per-query state is reset. The end separation, the separation point and the guide
                // lines are rebuilt below when they apply.
                m_EndSeparationWallElement = null;
                m_SeparationPoint = null;
                m_AuxiliaryHorizontalLines.Clear();
                m_AuxiliaryVerticalLines.Clear();
                hoveredWallElement = null;

                #endregion Сhecking switching between tools drawing

                if (position != null)
                {
                    currPosition = position.Value;
                    currOriginRectangle = navigator.OriginRectangle;
                    currPosition = navigator.GetOriginCoords(currPosition);

                    switch (m_WallToolModeType)
                    {
                        case MapViewWallToolModeType.Wall:
                        case MapViewWallToolModeType.Door:
                        case MapViewWallToolModeType.Window:
                        case MapViewWallToolModeType.Shelf:

                            #region Wall

                            // The end preview is cleared every query. Only the start preview can
                            // be re-established below.
                            m_Joints.EndPreviewWallJoint = null;
                            position1 = currPosition;

                            // While a wall is being drawn, its end follows the pointer. The next
                            // creation constructor then starts from that end point, chaining walls
                            // end to end.
                            if (m_GroupSelectedElement?.Elements.Count == 1
                                && m_GroupSelectedElement.Elements.First() is MapViewWallElement groupSelectedWallElement)
                            {
                                DragContinueLocationPointWallElement(navigator,
                                    currPosition, groupSelectedWallElement, false);
                                OnWallsPointsChanged(EventArgs.Empty);
                                position1 = groupSelectedWallElement.EndPoint;
                            }
                            else if (currOriginRectangle.Contains(currPosition))
                            {
                                // Starting a new wall: drop the previous start preview, then look
                                // for something to snap to.
                                m_Joints.StartPreviewWallJoint = null;
                                previewWallJoint = null;

                                // Only Wall, Door and Window modes snap to existing walls of those
                                // three types, so shelves neither snap nor split.
                                if (m_WallToolModeType == MapViewWallToolModeType.Wall
                                    || m_WallToolModeType == MapViewWallToolModeType.Door
                                    || m_WallToolModeType == MapViewWallToolModeType.Window)
                                    foreach (var element in m_Elements)
                                        if (element is MapViewWallElement wallElement
                                            && (wallElement.Type == WallElementType.Wall
                                            || wallElement.Type == WallElementType.Door
                                            || wallElement.Type == WallElementType.Window))
                                        {
                                            // Endpoint hits take priority over a body hit. The
                                            // first start or end point found fixes position1, adds
                                            // guide lines through it, records the preview joint
                                            // and cancels any separation.
                                            if (wallElement.ContainsStartPoint(position.Value))
                                            {
                                                previewWallJoint = new PreviewWallJoint(wallElement, JointType.Start);

                                                m_AuxiliaryVerticalLines.Add(wallElement.StartPoint.X);
                                                m_AuxiliaryHorizontalLines.Add(wallElement.StartPoint.Y);

                                                position1 = wallElement.StartPoint;

                                                m_Joints.StartPreviewWallJoint = previewWallJoint;
                                                m_StartSeparationWallElement = null;
                                                m_SeparationPoint = null;

                                                break;
                                            }
                                            else if (wallElement.ContainsEndPoint(position.Value))
                                            {
                                                previewWallJoint = new PreviewWallJoint(wallElement, JointType.End);

                                                m_AuxiliaryVerticalLines.Add(wallElement.EndPoint.X);
                                                m_AuxiliaryHorizontalLines.Add(wallElement.EndPoint.Y);

                                                position1 = wallElement.EndPoint;

                                                m_Joints.StartPreviewWallJoint = previewWallJoint;
                                                m_StartSeparationWallElement = null;
                                                m_SeparationPoint = null;

                                                break;
                                            }
                                            else if (wallElement.Contains(position.Value))
                                            {
                                                // A body hit splits the wall only if it is not a
                                                // bent wall and is longer than 2*m_WallMinLength.
                                                // For example, with a minimum of 5 and a wall of
                                                // length 12, a projection 4 from the start gives
                                                // min(4,8)=4<5, so there is no split. A projection
                                                // at 6 gives min(6,6)=6, so the wall is split there.
                                                if (wallElement.Type != WallElementType.Wall || wallElement.Bend == 0)
                                                    if (wallElement.Length > 2 * m_WallMinLength)
                                                    {
                                                        // The pointer is projected onto the wall's line, so
                                                        // the split point lies on the wall itself.
                                                        position2 = MathShape.ProjectionPointOnLine(position1, wallElement.StartPoint, wallElement.EndPoint);
                                                        if (Math.Min(MathShape.LengthLine(position2, wallElement.StartPoint),
                                                            MathShape.LengthLine(position2, wallElement.EndPoint)) >= m_WallMinLength)
                                                        {
                                                            position1 = position2;
                                                            m_StartSeparationWallElement = wallElement;
                                                            m_SeparationPoint = position1;
                                                        }
                                                    }
                                            }
                                        }

                                // Skipped after an endpoint snap. The tolerance is 5 divided by
                                // the navigator scale, so scale 2 gives 2.5 origin units, or 0.001
                                // on a separation point. position1 is passed by ref so the call
                                // can adjust it.
                                if (previewWallJoint == null)
                                    CheckAuciliaryLinesForPoint(ref position1, (m_SeparationPoint == null ? WALL_AUXILIARY_LINE_MAGNET / navigator.Scale : 0.001));
                            }
                            else
                                m_Joints.StartPreviewWallJoint = null;

                            #endregion Wall

                            // The cursor reflects the wall type to create. The constructor begins
                            // as a zero-length wall at the snapped point, and the drag then
                            // stretches it.
                            if (currOriginRectangle.Contains(currPosition))
                            {
                                switch (GetWallElementType())
                                {
                                    case WallElementType.Wall:
                                        cursor = AppCursors.PlanningWallCursor;
                                        break;
                                    case WallElementType.Door:
                                        cursor = AppCursors.PlanningDoorCursor;
                                        break;
                                    case WallElementType.Window:
                                        cursor = AppCursors.PlanningWindowCursor;
                                        break;
                                    case WallElementType.Shelf:
                                        cursor = AppCursors.PlanningShelfCursor;
                                        break;
                                    default:
                                        cursor = Cursors.Cross;
                                        break;
                                }               

                                wallConstructor = new WallConstructor(position1, position1, WallTransformType.Creation);
                                dragCaptureRequest = CreateDragCaptureRequest(cursor, wallConstructor);
                            }

                            // Always repaints, because previews and guide lines may have changed
                            // even when no drag is started.
                            RaiseInvalidatedEvent();
                            break;

                        case MapViewWallToolModeType.Move:

                            #region Move

                            // Dragging the selected walls takes priority, and this call also
                            // reports the hovered wall. Otherwise a click inside the map starts a
                            // rubber-band selection from the raw pointer position.
                            dragCaptureRequest = GetDragCaptureRequestForGroupWallElements(position.Value, out hoveredWallElement);

                            if (dragCaptureRequest == null && currOriginRectangle.Contains(currPosition))
                                dragCaptureRequest = CreateDragCaptureRequest(Cursors.Arrow,
                                    new MultiSelectConstructor(position.Value, position.Value));

                            #endregion Move
                            break;

                        case MapViewWallToolModeType.WallSquare:
                            #region Wall

                            // An existing square is resized toward the pointer. Otherwise a new
                            // square's first corner is pulled toward the guide lines with the same
                            // scaled tolerance.
                            position1 = currPosition;

                            if (m_GroupSelectedElement?.Elements.Count() > 0)
                            {
                                DragCapturSquareWallElements(navigator, position1);
                                OnWallsPointsChanged(EventArgs.Empty);
                            }
                            else
                                if (currOriginRectangle.Contains(currPosition))
                                CheckAuciliaryLinesForPoint(ref position1, WALL_AUXILIARY_LINE_MAGNET / navigator.Scale);

                            // A new square begins as a zero-length wall constructor at the
                            // possibly adjusted corner.
                            if (currOriginRectangle.Contains(currPosition))
                            {
                                wallConstructor = new WallConstructor(position1, position1, WallTransformType.Creation);
                                dragCaptureRequest = CreateDragCaptureRequest(AppCursors.PlanningWallCursor, wallConstructor);
                            }

                            RaiseInvalidatedEvent();
                            break;
                            #endregion Wall
                    }
                }

                // Only the Move branch sets hoveredWallElement. In other modes the hover is
                // therefore cleared, unless updates are frozen by an open context menu.
                if (hoveredWallElement != m_HoveredWallElement && m_IsUpdatedHoveredElement)
                {
                    m_HoveredWallElement = hoveredWallElement;
                    RaiseInvalidatedEvent();
                }
            }
            return dragCaptureRequest;
        }

        private void DragCapturSquareWallElements(MapViewNavigator navigator, Point position)
        {
            GroupSelectedConstructor groupSelectedConstructor;

            // First phase: four selected walls with zero-height bounds are still a collapsed
            // square. They are laid out once from the bounds' corner to the pointer, clipped to
            // the map.
            var rect = m_GroupSelectedElement.Bounds;
            if (rect.Height == 0 && m_GroupSelectedElement.Elements.Count == 4)
            {
                var start = rect.Location;
                var end = MathShape.ClipPointInRectangle(position, navigator.OriginRectangle);
                // Both sides must reach the minimum length. Otherwise the walls and constructors
                // stay as they are for this query.
                if (Math.Abs(start.X - end.X) >= m_WallMinLength && Math.Abs(start.Y - end.Y) >= m_WallMinLength)
                {
                    var keyWallConstructors = new Dictionary<int, WallConstructor>();

                    // Corners in order, each wall running from corner i to corner i+1 and wrapping
                    // to 0. For start (0,0) and end (10,6) the walls are (0,0)-(10,0),
                    // (10,0)-(10,6), (10,6)-(0,6) and (0,6)-(0,0).
                    var POE = new Point[]
                    {
                        start,
                        new Point(end.X, start.Y),
                        end,
                        new Point(start.X, end.Y)
                    };
                    // The same four-corner layout built from the unclipped pointer. It goes only
                    // into the constructors and leaves the walls themselves unchanged.
                    var POM = new Point[]
                    {
                        start,
                        new Point(position.X, start.Y),
                        position,
                        new Point(start.X, position.Y)
                    };

                    // Indexes POE and POM by selection order, which relies on exactly four
                    // selected elements as checked above.
                    for (var i = 0; i < m_GroupSelectedElement.Elements.Count; i++)
                        if (m_GroupSelectedElement.Elements[i] is MapViewWallElement wallElement)
                        {
                            wallElement.StartPoint = POE[i];
                            wallElement.EndPoint = POE[i + 1 == POE.Length ? 0 : i + 1];
                            var wallConstructor = new WallConstructor(POM[i], POM[i + 1 == POM.Length ? 0 : i + 1], WallTransformType.None);
                            keyWallConstructors.Add(wallElement.Id, wallConstructor);
                        }

                    // Key.None marks these constructors as square-drag data, which is the
                    // condition the second phase checks.
                    m_KeyWallConstructors = (Key.None, keyWallConstructors);
                }
            }
            else if (m_KeyWallConstructors?.keyPress == Key.None && m_KeyWallConstructors.Value.keyWallConstructors.Count > 0)
            {
                // Later phase: the corner opposite the first constructor's Begin is the point that
                // differs from it in both X and Y. For Begin (0,0), a constructor with (10,6)
                // makes (10,6) the end.
                var start = m_KeyWallConstructors.Value.keyWallConstructors.FirstOrDefault().Value.Begin;
                var end = start;
                foreach (var wallConstructor in m_KeyWallConstructors.Value.keyWallConstructors.Values)
                    if (start.X != wallConstructor.Begin.X && start.Y != wallConstructor.Begin.Y)
                        end = wallConstructor.Begin;
                    else if (start.X != wallConstructor.End.X && start.Y != wallConstructor.End.Y)
                        end = wallConstructor.End;

                // The square is resized from its bottom-right corner with the first Begin as the
                // fixed top-left. The displacement is the pointer minus that corner.
                groupSelectedConstructor = new GroupSelectedConstructor(start.X, start.Y,
                    end.X, end.Y, GroupSelectedConstructor.MoveType.MoveBottomRight, 0, 1.0);
                var d = position - end;

                // A displacement that would collapse the width or height to exactly zero is nudged
                // by 0.000001, so the rectangle keeps a non-zero extent.
                if (groupSelectedConstructor.Right + d.X == groupSelectedConstructor.Left)
                    d.X += 0.000001;
                if (groupSelectedConstructor.Bottom + d.Y == groupSelectedConstructor.Top)
                    d.Y += 0.000001;

                // The displacement is in origin units and is multiplied by the navigator scale
                // before it is passed on. For example, d (4,2) at scale 2 becomes (8,4).
                DragContinueLocationGroupWallElements(
                    navigator, d * navigator.Scale, m_KeyWallConstructors.Value.keyWallConstructors, groupSelectedConstructor);
            }
        }
        
        /// <summary>
        /// Occurs when the user double clicked any mouse buttons.
        /// </summary>
        /// <param name="navigator">Specified <see cref="MapViewNavigator"/> used for acquire coordinates of element on the map.</param>
        /// <param name="position">Specified position of the mouse.</param>
        /// <param name="isDoubleClick">All mouse buttons double click.</param>
        /// <exception cref="ParameterException">Parameter <paramref name="navigator"/> is null.</exception>
        /// <returns>True on success or false on fail.</returns>
        public override bool DoMouseLeftButtonClick(MapViewNavigator navigator, Point position, bool isDoubleClick)
        {
            // Single clicks do nothing. Any call with a non-null navigator returns true, even when
            // disposed or when nothing was hit.
            if (navigator == null)
                throw new ParameterException(nameof(navigator), navigator);
            else
            {
                if (!m_IsDisposed)
                {
                    if (isDoubleClick)
                    {
                        // Without Control, only already-selected walls are checked. A joint hit
                        // records the wall and joint type and then raises RemoveJoint, so a
                        // handler can read them through HoveredWallElements and
                        // JointTypeHoveredWallElement.
                        if (!m_PressedModifierKeys.Contains(ModifierKeys.Control))
                        {
                            foreach (var elem in m_GroupSelectedElement?.Elements)
                                if (elem is MapViewWallElement wallElement)
                                {
                                    if (wallElement.ContainsStartPoint(position))
                                    {
                                        m_JointTypeHoveredWallElement = JointType.Start;
                                        m_HoveredWallElement = wallElement;
                                        OnRemoveJoint(EventArgs.Empty);
                                        break;
                                    }
                                    else
                                    if (wallElement.ContainsEndPoint(position))
                                    {
                                        m_JointTypeHoveredWallElement = JointType.End;
                                        m_HoveredWallElement = wallElement;
                                        OnRemoveJoint(EventArgs.Empty);
                                        break;
                                    }
                                    else
                                    if (wallElement.Contains(position))
                                    {
                                        // The selection is replaced with the wall's
                                        // joint-connected walls while it is being enumerated. The
                                        // break straight after stops the loop from continuing over
                                        // the changed collection.
                                        m_GroupSelectedElement.Elements.Clear();
                                        m_GroupSelectedElement.Elements.AddRange(GetWallElementJoints(wallElement).ToArray());
                                        break;
                                    }
                                }
                        }
                        else
                        {
                            // With Control held, every element is searched. The first wall under
                            // the pointer adds its connected walls, skipping any already selected
                            // so nothing is added twice.
                            foreach (var elem in m_Elements)
                                if (elem is MapViewWallElement wallElement
                                    && wallElement.Contains(position))
                                {
                                    m_GroupSelectedElement.Elements.AddRange(
                                                        GetWallElementJoints(wallElement)
                                                        .Where(o => !m_GroupSelectedElement.Elements.Contains(o)).ToArray());
                                    break;
                                }
                        }

                        // Guide lines from earlier queries no longer apply to the new selection,
                        // so they are cleared and the view repainted.
                        m_AuxiliaryHorizontalLines.Clear();
                        m_AuxiliaryVerticalLines.Clear();
                        RaiseInvalidatedEvent();
                    }
                }

                return true;
            }
        }

        #endregion Methods
    }
}
