/*
 * Lets the user position a reference floor's bitmap and walls over the current (aligned) floor in
 * a map view, using mouse drags or arrow keys, with undo/redo. The offset is kept in origin units
 * relative to the navigator's OriginRectangle location, and the reference footprint is the bitmap
 * size times ScaleProportion. DragContinueReference clamps every move so the two footprints keep a
 * minimum overlap. Drags and runs of arrow-key presses change the offset live without touching
 * history, and each run or drag is recorded as one undo step when it ends; CommitKeyMove must run
 * before any other kind of move so the steps stay separate.
 */
using BaseFramework.Exceptions;
using BaseFramework.Modeling.Restoration;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MathShape = LorlaTo.Controls.MathShape;

namespace LorlaTo.Controls.Planning
{
    /// <summary>
    /// Represents a tool for aligning a reference floor with the current floor.
    /// </summary>
    public class MapViewAlignLevelsTool : MapViewTool, IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MapViewAlignLevelsTool"/> class.
        /// </summary>
        /// 
        public MapViewAlignLevelsTool()
            : base()
        {
            // The fields are assigned directly rather than through the properties, so no
            // Invalidated event is raised here. The two initial planning elements are not
            // subscribed to Element_Invalidated; that happens only when an element is assigned
            // through ReferenceFloorPlanningElement or AlignedFloorPlanningElement.
            m_MapView = null;
            m_ReferenceFloorPlanningElement = new MapViewPlanningElement();
            m_AlignedFloorPlanningElement = new MapViewPlanningElement();
            m_ReferenceFloorImageMap = null;
            m_ScaleProportion = 0.0;
            m_OffsetReferenceFloor = new Vector();
            // Default cap for the overlap kept by DragContinueReference;
            // GetEffectiveMinAlignedSize may lower it further for small floors.
            m_MinAlignedSize = 100.0;
            m_IsMapImageVisible = true;
            m_ReferenceFloorName = null;
            m_AlignedFloorName = null;
            // Receives the offset changes built by RecordOffsetChange; it is disposed in Dispose.
            m_History = new UndoRedoHistory(100);
            // m_KeyMoveStartOffset is meaningful only while m_IsKeyMoving is true.
            m_IsKeyMoving = false;
            m_KeyMoveStartOffset = new Vector();
            m_IsDisposed = false;
        }

        /// <summary>
        /// Static constructor.
        /// </summary>
        /// 
        static MapViewAlignLevelsTool()
        {
            // TryFindResource returns null when the key is not found, so either brush can be null.
            // Both are shared by every instance and used for the border, the label background and
            // the label text.
            s_BorderBrush = (Brush)Application.Current.TryFindResource("Brush_FF0078D8");
            s_ForegroundBrush = (Brush)Application.Current.TryFindResource("Brush_FFFFFFFF");
        }

        #region properties
        /// <summary>
        /// Gets or sets the planning element of the Reference floor.
        /// </summary>
        /// 
        public MapViewPlanningElement ReferenceFloorPlanningElement
        {
            get
            {
                return m_ReferenceFloorPlanningElement;
            }
            set
            {
                // Assigning the same instance does nothing, so the handler is never attached
                // twice.
                if (m_ReferenceFloorPlanningElement != value)
                {
                    if (m_ReferenceFloorPlanningElement != null)
                    {
                        m_ReferenceFloorPlanningElement.Invalidated -= Element_Invalidated;
                    }
                    m_ReferenceFloorPlanningElement = value;
                    // Setting null only detaches the old element. Invalidation is raised and the
                    // handler attached only for a non-null element.
                    if (m_ReferenceFloorPlanningElement != null)
                    {
                        RaiseInvalidatedEvent();
                        m_ReferenceFloorPlanningElement.Invalidated += Element_Invalidated;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the planning element of the Aligned floor.
        /// </summary>
        /// 
        public MapViewPlanningElement AlignedFloorPlanningElement
        {
            get
            {
                return m_AlignedFloorPlanningElement;
            }
            set
            {
                // Same pattern as ReferenceFloorPlanningElement: detach from the old element,
                // attach to the new one, and raise invalidation only when the new one is non-null.
                if (m_AlignedFloorPlanningElement != value)
                {
                    if (m_AlignedFloorPlanningElement != null)
                    {
                        m_AlignedFloorPlanningElement.Invalidated -= Element_Invalidated;
                    }
                    m_AlignedFloorPlanningElement = value;
                    if (m_AlignedFloorPlanningElement != null)
                    {
                        RaiseInvalidatedEvent();
                        m_AlignedFloorPlanningElement.Invalidated += Element_Invalidated;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the scale proportion of the Reference floor.
        /// </summary>
        /// 
        public double ScaleProportion
        {
            get
            {
                return m_ScaleProportion;
            }
            set
            {
                // Scale converts the bitmap's Width and Height to origin units. A value of zero or
                // less hides the reference in Render and disables mouse dragging in
                // GetDragCaptureRequestForMousePosition.
                if (m_ScaleProportion != value)
                {
                    m_ScaleProportion = value;
                    RaiseInvalidatedEvent();
                    // Rebuilds the navigator's FitRectangle so it covers the resized reference;
                    // does nothing while the tool is not activated.
                    UpdateFitRectangle(true);
                }
            }
        }

        /// <summary>
        /// Offset (in meters) of the top left corner of the Reference floor.
        /// </summary>
        /// 
        public Vector OffsetReferenceFloor
        {
            get
            {
                return m_OffsetReferenceFloor;
            }
            set
            {
                // Drags, key moves and the undo/redo elements built by RecordOffsetChange all
                // assign through this setter, so each of them redraws and refits the view.
                if (m_OffsetReferenceFloor != value)
                {
                    m_OffsetReferenceFloor = value;
                    RaiseInvalidatedEvent();
                    UpdateFitRectangle(true);
                }
            }
        }

        /// <summary>
        /// Gets the history of changes.
        /// </summary>
        /// 
        public UndoRedoHistory History
        {
            get
            {
                return m_History;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Reference floor is being moved using keyboard.
        /// Changes are not recorded into History until moving is finished.
        /// </summary>
        /// 
        public bool IsKeyMoving
        {
            get
            {
                return m_IsKeyMoving;
            }
        }

        /// <summary>
        /// Gets or sets the bitmap image.
        /// </summary>
        /// 
        public BitmapSource ReferenceFloorImageMap
        {
            get
            {
                return m_ReferenceFloorImageMap;
            }
            set
            {
                if (m_ReferenceFloorImageMap != value)
                {
                    // A new bitmap changes the reference footprint, so the fit rectangle is
                    // rebuilt along with the redraw.
                    m_ReferenceFloorImageMap = value;
                    RaiseInvalidatedEvent();
                    UpdateFitRectangle(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum size of the overlap between the Reference and the Aligned floors.
        /// The effective size is limited by half of the smaller side of the floors.
        /// </summary>
        /// 
        public double MinAlignedSize
        {
            get
            {
                return m_MinAlignedSize;
            }
            set
            {
                // Raises no invalidation. The value is used only by the next clamp in
                // DragContinueReference, so a reference that already overlaps less than this is
                // not moved until it is next dragged or key-moved.
                m_MinAlignedSize = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the map image of the Reference floor is visible.
        /// </summary>
        /// 
        public bool IsMapImageVisible
        {
            get
            {
                return m_IsMapImageVisible;
            }
            set
            {
                // After Dispose the value is frozen; Render does nothing by then anyway.
                if (!m_IsDisposed)
                {
                    if (m_IsMapImageVisible != value)
                    {
                        m_IsMapImageVisible = value;
                        RaiseInvalidatedEvent();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of Reference floor.
        /// </summary>
        /// 
        public string ReferenceFloorName
        {
            get
            {
                return m_ReferenceFloorName;
            }
            set
            {
                // Names are read only in Render, which draws a label only for a non-empty name.
                // Setting a name raises no invalidation, so the change shows on the next redraw.
                m_ReferenceFloorName = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of Aligned floor.
        /// </summary>
        /// 
        public string AlignedFloorName
        {
            get
            {
                return m_AlignedFloorName;
            }
            set
            {
                m_AlignedFloorName = value;
            }
        }
        #endregion

        #region events
        /// <summary>
        /// Event that occurs when the value of the OffsetReferenceFloor property is changed by the user.
        /// </summary>
        /// 
        public event EventHandler OffsetReferenceFloorChanged;
        #endregion

        #region IDisposable
        /// <summary>
        /// Performs tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// 
        public void Dispose()
        {
            // Repeated calls do nothing. After disposal the handlers are detached, the image is
            // dropped and the history is disposed. The input and render methods below check
            // m_IsDisposed and do nothing afterwards.
            if (!m_IsDisposed)
            {
                // manage element
                if (m_ReferenceFloorPlanningElement != null)
                {
                    m_ReferenceFloorPlanningElement.Invalidated -= Element_Invalidated;
                    m_ReferenceFloorPlanningElement = null;
                }

                if (m_AlignedFloorPlanningElement != null)
                {
                    m_AlignedFloorPlanningElement.Invalidated -= Element_Invalidated;
                    m_AlignedFloorPlanningElement = null;
                }

                m_ReferenceFloorImageMap = null;
                m_History.Dispose();
                m_IsDisposed = true;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Activates the tool at the specified control.
        /// </summary>
        /// <param name="control">Control, where tool is attached to.</param>
        /// 
        public override void Activate(MapView control)
        {
            // m_MapView must be set before UpdateFitRectangle runs, because that method reads the
            // navigator through it.
            base.Activate(control);
            m_MapView = control;
            UpdateFitRectangle(true);
        }

        /// <summary>
        /// Deactivates the tool from the specified control.
        /// </summary>
        /// <param name="control">Control, where tool must be deactivated.</param>
        /// 
        public override void Deactivate(MapView control)
        {
            // A pending arrow-key move is recorded before detaching, so it is not lost as an undo
            // step.
            CommitKeyMove();

            base.Deactivate(control);
            // Restores FitRectangle to the bare OriginRectangle. This must run before m_MapView is
            // cleared, since UpdateFitRectangle does nothing without a map view.
            UpdateFitRectangle(false);
            m_MapView = null;
        }

        /// <summary>
        /// Changes OffsetReferenceFloor and records the change into History.
        /// </summary>
        /// 
        public void SetOffsetReferenceFloorWithHistory(Vector newOffset)
        {
            if (!m_IsDisposed)
            {
                // Recording a pending key move first keeps it as its own undo step. It also makes
                // m_OffsetReferenceFloor, used below, the old value of this change.
                CommitKeyMove();
                // The property changes only through the setter lambda in the history element built
                // by RecordOffsetChange. When newOffset equals the current offset, nothing is
                // recorded.
                RecordOffsetChange(m_OffsetReferenceFloor, newOffset);
            }
        }

        /// <summary>
        /// Resets and releases the content of the control's undo/redo history.
        /// </summary>
        /// 
        public void ResetHistory()
        {
            // Clearing the flag drops an in-progress key move without recording it; the offset
            // keeps its moved value.
            m_IsKeyMoving = false;
            m_History.Reset();
        }

        /// <summary>
        /// Records a key moving into History. If the Reference floor is not being moved using keyboard, does nothing.
        /// </summary>
        /// 
        public void CommitKeyMove()
        {
            if (!m_IsDisposed && m_IsKeyMoving)
            {
                // If clamping left the offset where the run started, RecordOffsetChange records
                // nothing.
                m_IsKeyMoving = false;
                RecordOffsetChange(m_KeyMoveStartOffset, m_OffsetReferenceFloor);
            }
        }
        #endregion

        #region event handlers
        private void Element_Invalidated(object sender, EventArgs e)
        {
            // A redraw request from either subscribed planning element is forwarded as this tool's
            // own invalidation.
            RaiseInvalidatedEvent();
        }
        #endregion

        #region private methods
        private void UpdateFitRectangle(bool set)
        {
            Rect rect;
            // Null-conditional access makes this a no-op while the tool is not activated or the
            // view has no bundle or navigator.
            MapViewNavigator navigator = m_MapView?.Bundle?.Navigator;
            if (navigator != null)
            {
                rect = navigator.OriginRectangle;
                // With set false or no image, FitRectangle falls back to the aligned floor's
                // OriginRectangle alone.
                if (set && m_ReferenceFloorImageMap != null)
                {
                    // The reference footprint in origin units sits at the origin location plus the
                    // offset. For example, OriginRectangle (0,0,50,40), offset (-10,5), a 200x100
                    // bitmap and scale 0.1 give (-10,5,20,10), so the union is (-10,0,60,40).
                    rect = Rect.Union(
                        rect,
                        new Rect(
                            rect.X + m_OffsetReferenceFloor.X,
                            rect.Y + m_OffsetReferenceFloor.Y,
                            m_ReferenceFloorImageMap.Width * m_ScaleProportion,
                            m_ReferenceFloorImageMap.Height * m_ScaleProportion));
                }
                navigator.FitRectangle = rect;
            }
        }

        /// <summary>
        /// Gets a drag capture request for the specified mouse position.
        /// </summary>
        /// <param name="navigator">Navigator of the control.</param>
        /// <param name="position">Current position of the mouse in the control.</param>
        /// 
        public override DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
        {
            // Argument checks throw ParameterException before the disposed check, so they apply
            // even after Dispose.
            if (navigator == null)
            {
                throw new ParameterException("navigator", navigator);
            }

            DragCaptureRequest request = null;

            if (!m_IsDisposed)
            {
                // Dragging is offered only when there is a position, a bitmap and a positive
                // scale. These match the conditions Render uses to draw the reference, apart from
                // its planning element.
                if (position.HasValue && m_ReferenceFloorImageMap != null && 0.0 < m_ScaleProportion)
                {
                    Point pos = position.Value;
                    // The hit test is in target coordinates, against the same rectangle Render
                    // draws the image into.
                    if (GetRectReferenceFloor(navigator).Contains(pos))
                    {
                        // The current offset becomes the request context. As a boxed Vector it is
                        // a copy, so DragContinue and DragEnd read the offset from the start of
                        // the drag even while the property changes.
                        request = CreateDragCaptureRequest(
                            Cursors.Hand,
                            m_OffsetReferenceFloor);
                    }
                }
            }

            return request;
        }

        /// <summary>
        /// Handles a key press.
        /// </summary>
        /// <param name="navigator">Navigator of the control.</param>
        /// <param name="key">The key pressed.</param>
        /// <param name="modifiers">The modifiers pressed.</param>
        /// <returns>
        /// True if the tool wants to capture events, false otherwise.
        /// </returns>
        /// 
        public override bool DoKeyDown(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
        {
            if (navigator == null)
            {
                throw new ParameterException("navigator", navigator);
            }

            // Key values outside the Key enum raise an exception instead of being ignored.
            if (!Enum.IsDefined(typeof(Key), key))
            {
                throw new ParameterException("key", key);
            }

            bool captured = false;

            if (!m_IsDisposed)
            {
                switch (key)
                {
                    case Key.Up:
                    case Key.Down:
                    case Key.Left:
                    case Key.Right:
                        // Without a bitmap the arrow keys are not captured and false is returned.
                        if (m_ReferenceFloorImageMap != null)
                        {
                            // The step is 5 target units per press. Dividing by navigator.Scale
                            // converts it to origin units, so at scale 2 one press moves the
                            // offset by 2.5.
                            double arrowKeyOffset = 5.0;
                            Vector offset = key switch
                            {
                                Key.Up => new Vector(0.0, -arrowKeyOffset),
                                Key.Down => new Vector(0.0, arrowKeyOffset),
                                Key.Left => new Vector(-arrowKeyOffset, 0.0),
                                Key.Right => new Vector(arrowKeyOffset, 0.0),
                                _ => new Vector(0.0, 0.0),
                            };

                            // Only the first press of a run stores the start offset, so
                            // auto-repeated presses add up to a single undo step when
                            // CommitKeyMove runs.
                            if (!m_IsKeyMoving)
                            {
                                m_IsKeyMoving = true;
                                m_KeyMoveStartOffset = m_OffsetReferenceFloor;
                            }

                            // convert vector with scale
                            Point pnt = navigator.OriginRectangle.Location + m_OffsetReferenceFloor + offset / navigator.Scale;

                            // The point is the origin location plus the moved offset, the form
                            // DragContinueReference expects. That method clamps the point and
                            // subtracts the location again.
                            DragContinueReference(navigator, pnt);
                            // The event fires on every press, while history is written only when
                            // the run ends.
                            OnOffsetReferenceFloorChanged(EventArgs.Empty);
                            captured = true;
                        }
                        break;
                }
            }

            return captured;
        }

        /// <summary>
        /// Handles a key release.
        /// </summary>
        /// <param name="navigator">Navigator of the control.</param>
        /// <param name="key">The key pressed.</param>
        /// <param name="modifiers">The modifiers pressed.</param>
        /// <returns>
        /// True if the event has been handled properly, false otherwise.
        /// </returns>
        /// 
        public override bool DoKeyUp(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
        {
            if (navigator == null)
            {
                throw new ParameterException("navigator", navigator);
            }

            if (!Enum.IsDefined(typeof(Key), key))
            {
                throw new ParameterException("key", key);
            }

            bool handled = false;

            if (!m_IsDisposed)
            {
                switch (key)
                {
                    case Key.Up:
                    case Key.Down:
                    case Key.Left:
                    case Key.Right:
                        // Read before CommitKeyMove clears the flag, so the release counts as
                        // handled only if a key move was in progress. Releasing any arrow key ends
                        // the whole run, even if another arrow is still held.
                        handled = m_IsKeyMoving;
                        CommitKeyMove();
                        break;
                }
            }

            return handled;
        }

        /// <summary>
        /// Begins a drag operation at the specified mouse position.
        /// </summary>
        /// <param name="request">Drag capture request.</param>
        /// <param name="navigator">Navigator of the control.</param>
        /// <param name="position">Current position of the drag operation in the control.</param>
        /// 
        protected override void DragBegin(DragCaptureRequest request, MapViewNavigator navigator, Point position)
        {
            if (request == null)
            {
                throw new ParameterException("request", request);
            }

            if (navigator == null)
            {
                throw new ParameterException("navigator", navigator);
            }

            // Requests whose context is not a Vector are ignored here.
            if (!m_IsDisposed && request.Context is Vector)
            {
                // Ending a keyboard run here keeps it a separate undo step from the drag that
                // follows.
                CommitKeyMove();

                request.IsAnimatedZoomEnabled = true;
            }
        }

        /// <summary>
        /// Continues previously started drag operation.
        /// </summary>
        /// <param name="request">Drag capture request.</param>
        /// <param name="navigator">Navigator of the control.</param>
        /// <param name="offset">Offset from the start of the drag operation.</param>
        /// 
        protected override void DragContinue(DragCaptureRequest request, MapViewNavigator navigator, Vector offset)
        {
            if (request == null)
            {
                throw new ParameterException("request", request);
            }

            if (navigator == null)
            {
                throw new ParameterException("navigator", navigator);
            }

            if (!m_IsDisposed && m_ReferenceFloorImageMap != null)
            {
                if (request.Context is Vector data)
                {
                    // The position is the start-of-drag offset plus request.OriginOffset, added to
                    // the view's origin location. DragContinueReference clamps it and assigns the
                    // property without touching history.
                    Point pnt = request.Interaction.View.OriginRectangle.Location + data + request.OriginOffset;
                    DragContinueReference(navigator, pnt);
                }
            }
        }

        /// <summary>
        /// Ends previously started drag operation.
        /// </summary>
        /// <param name="request">Drag capture request.</param>
        /// <param name="navigator">Navigator of the control.</param>
        /// <param name="position">Current position of the drag operation in the control.</param>
        /// 
        protected override void DragEnd(DragCaptureRequest request, MapViewNavigator navigator, Point position)
        {
            if (request == null)
            {
                throw new ParameterException("request", request);
            }

            if (navigator == null)
            {
                throw new ParameterException("navigator", navigator);
            }

            if (!m_IsDisposed && m_ReferenceFloorImageMap != null)
            {
                if (request.Context is Vector oldOffset)
                {
                    // The whole drag becomes one undo step, from the start offset to the final
                    // one. A drag that ends where it began records nothing and raises no event.
                    if (oldOffset != m_OffsetReferenceFloor)
                    {
                        // The property already holds the final value, and the setter ignores an
                        // assignment of that same value.
                        RecordOffsetChange(oldOffset, m_OffsetReferenceFloor);
                        OnOffsetReferenceFloorChanged(EventArgs.Empty);
                    }
                }
            }
        }
        #endregion

        private static double GetEffectiveMinAlignedSize(double maxAlignSizePixels, double referenceSidePixels, double alignedSidePixels)
        {
            // The effective minimum is the smaller of the configured size and
            // MIN_ALIGN_MAX_SIDE_RATIO times the shorter of the two sides, so small floors can
            // still meet it. For example, a configured 100 with sides 300 and 80 gives min(100,
            // ratio × 80).
            double min = Math.Min(referenceSidePixels, alignedSidePixels);
            return Math.Min(maxAlignSizePixels, LorlaTo.ViewModels.Planning.BuildingAlignLevelsViewModel.MIN_ALIGN_MAX_SIDE_RATIO * min);
        }

        private void DragContinueReference(MapViewNavigator navigator, Point point)
        {
            // Reference footprint in origin units; both callers check for a non-null bitmap first.
            double width = m_ReferenceFloorImageMap.Width * m_ScaleProportion;
            double height = m_ReferenceFloorImageMap.Height * m_ScaleProportion;

            Rect rectAligned = navigator.OriginRectangle;
            double minWidth = GetEffectiveMinAlignedSize(m_MinAlignedSize, width, rectAligned.Width);
            double minHeight = GetEffectiveMinAlignedSize(m_MinAlignedSize, height, rectAligned.Height);
            // If the reference's right edge reaches less than minWidth past the aligned left edge,
            // the reference is pulled right so the overlap equals minWidth. Otherwise, if its left
            // edge lies less than minWidth before the aligned right edge, it is pushed left. With
            // aligned X 0, width 50, reference width 20 and minWidth 10, a point.X of -15 becomes
            // -10 and one of 45 becomes 40.
            if (point.X + width - rectAligned.X < minWidth)
            {
                point.X = rectAligned.X - width + minWidth;
            }
            else if (rectAligned.Right - point.X < minWidth)
            {
                point.X = rectAligned.Right - minWidth;
            }

            // The same clamp on the vertical axis, using the heights.
            if (point.Y + height - rectAligned.Y < minHeight)
            {
                point.Y = rectAligned.Y - height + minHeight;
            }
            else if (rectAligned.Bottom - point.Y < minHeight)
            {
                point.Y = rectAligned.Bottom - minHeight;
            }

            // Converts back to an offset relative to the origin location and assigns it through
            // the setter, which redraws and refits but records no history.
            this.OffsetReferenceFloor = point - rectAligned.Location;
        }

        /// <summary>
        /// Renders the tool.
        /// </summary>
        /// <param name="renderer">Map renderer.</param>
        /// <param name="navigator">Navigator of the map view.</param>
        /// 
        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (renderer == null)
            {
                throw new ParameterException("renderer", renderer);
            }

            if (navigator == null)
            {
                throw new ParameterException("navigator", navigator);
            }

            if (!m_IsDisposed)
            {
                // Average of the two DPI factors. A pen width of 1 / rscale gives a border about
                // one device pixel wide.
                double rscale = (renderer.DpiScale.DpiScaleX + renderer.DpiScale.DpiScaleY) / 2.0;

                Pen pen = new Pen(s_BorderBrush, 1 / rscale);

                // Stays Rect.Empty when the aligned floor has no name. Rect.Empty never
                // intersects, so the reference label is then not moved.
                Rect rectAligned = Rect.Empty;
                m_AlignedFloorPlanningElement?.Render(renderer, navigator);
                if (!string.IsNullOrEmpty(m_AlignedFloorName))
                {
                    // The aligned label is anchored at the target position of origin point (0,0)
                    // and shifted into the visible target rectangle.
                    Point pnt = GetTextPosition(renderer, m_AlignedFloorName, navigator.GetTargetCoords(new Point(0, 0)), navigator.TargetRectangle);
                    rectAligned = GetTextBounds(renderer, m_AlignedFloorName, pnt);
                    DrawName(renderer, m_AlignedFloorName, rectAligned);
                }

                // Same conditions as dragging, plus a non-null reference element.
                if (m_ReferenceFloorImageMap != null && 0.0 < m_ScaleProportion && m_ReferenceFloorPlanningElement != null)
                {
                    // The image and walls are drawn at half opacity over the aligned floor; this
                    // push is popped after the walls.
                    renderer.Context.PushOpacity(0.5);

                    Rect rectReference = GetRectReferenceFloor(navigator);

                    if (m_IsMapImageVisible)
                    {
                        renderer.Context.DrawImage(m_ReferenceFloorImageMap, rectReference);
                    }

                    if (m_ReferenceFloorPlanningElement.Walls.IsVisible)
                    {
                        // Walls are clipped to the part of the reference rectangle that lies
                        // inside the render bounds.
                        Geometry geometry = Geometry.Combine(
                            new RectangleGeometry(rectReference),
                            new RectangleGeometry(renderer.GetRenderBounds(navigator)),
                            GeometryCombineMode.Intersect,
                            null);

                        renderer.Context.PushClip(geometry);

                        // Walls use the navigator's normal mapping. They are then scaled by
                        // ScaleProportion about the target position of the origin location and
                        // moved by the offset converted to target units. The last pushed transform
                        // applies first, so scaling happens before translation, which puts the
                        // walls inside GetRectReferenceFloor's rectangle.
                        TranslateTransform translateTransform = new TranslateTransform(
                            m_OffsetReferenceFloor.X * navigator.Scale,
                            m_OffsetReferenceFloor.Y * navigator.Scale);
                        renderer.Context.PushTransform(translateTransform);

                        var pnt = navigator.GetTargetCoords(navigator.OriginRectangle.Location);
                        ScaleTransform scaleTransform = new ScaleTransform(m_ScaleProportion, m_ScaleProportion, pnt.X, pnt.Y);
                        renderer.Context.PushTransform(scaleTransform);

                        // Each element is cast to MapViewWallElement, so any other element type
                        // here throws InvalidCastException.
                        foreach (var element in m_ReferenceFloorPlanningElement.Walls.Elements)
                        {
                            ((MapViewWallElement)element).Render(renderer, navigator, false, m_ScaleProportion);
                        }

                        // These three pops undo, in order, the scale, the translation and the
                        // clip.
                        renderer.Context.Pop();
                        renderer.Context.Pop();
                        renderer.Context.Pop();
                    }

                    // Pops the half opacity, so the border and label are drawn fully opaque.
                    renderer.Context.Pop();

                    // Guidelines on the left and top edges snap the thin border to device pixels.
                    GuidelineSet guideline = new GuidelineSet();
                    guideline.GuidelinesX.Add(rectReference.Left);
                    guideline.GuidelinesY.Add(rectReference.Top);
                    renderer.Context.PushGuidelineSet(guideline);
                    renderer.Context.DrawRectangle(null, pen, rectReference);
                    renderer.Context.Pop();

                    if (!string.IsNullOrEmpty(m_ReferenceFloorName))
                    {
                        Point pnt = GetTextPosition(renderer, m_ReferenceFloorName, rectReference.Location, navigator.TargetRectangle);
                        Rect rectDes = GetTextBounds(renderer, m_ReferenceFloorName, pnt);
                        // If the reference label would overlap the aligned label, it is moved to
                        // just below it.
                        if (rectAligned.IntersectsWith(rectDes))
                        {
                            pnt.Y = rectAligned.Bottom;
                            rectDes = GetTextBounds(renderer, m_ReferenceFloorName, pnt);
                        }
                        // The label is drawn only when it fits entirely inside the reference
                        // rectangle, so a small or mostly off-screen reference shows no name.
                        if (rectReference.Contains(rectDes))
                        {
                            DrawName(renderer, m_ReferenceFloorName, rectDes);
                        }
                    }
                }
            }
        }

        private Point GetTextPosition(MapViewRenderer renderer, string name, Point point, Rect renderBounds)
        {
            // Bounds are measured once at the incoming point, and each overflowing edge shifts the
            // point by its overflow. The right and bottom checks use these same original bounds,
            // so when a label overflows opposite sides the two shifts add up. For example, bounds
            // starting at X -7 with renderBounds.Left 0 move the point 7 to the right.
            Rect rect = GetTextBounds(renderer, name, point);

            if (rect.Left < renderBounds.Left)
            {
                point.X += renderBounds.Left - rect.Left;
            }

            if (rect.Top < renderBounds.Top)
            {
                point.Y += renderBounds.Top - rect.Top;
            }

            if (rect.Right > renderBounds.Right)
            {
                point.X -= rect.Right - renderBounds.Right;
            }

            if (rect.Bottom > renderBounds.Bottom)
            {
                point.Y -= rect.Bottom - renderBounds.Bottom;
            }

            return point;
        }

        private Rect GetTextBounds(MapViewRenderer renderer, string name, Point point)
        {
            Typeface typeface = new Typeface(
                    renderer.TypefaceDefault.FontFamily,
                    renderer.TypefaceDefault.Style,
                    FontWeights.Normal,
                    renderer.TypefaceDefault.Stretch);

            // Text sits 5 units right of and below the anchor, passed through
            // MathShape.GetRoundPoint with the DPI scale.
            Point pos = MathShape.GetRoundPoint(point + new Vector(5.0, 5.0), renderer.DpiScale);
            // Size 12 and the typeface above must match DrawName so the measured and drawn text
            // agree.
            Rect rect = renderer.GetFormattedText(name, typeface, 12, s_ForegroundBrush).BuildHighlightGeometry(pos).Bounds;
            // The extra 8 gives 4 units of padding on each side, since DrawName draws the text 4
            // units in from the left.
            rect.Width += 8;
            return rect;
        }

        private void DrawName(MapViewRenderer renderer, string name, Rect bounds)
        {
            Typeface typeface = new Typeface(
                renderer.TypefaceDefault.FontFamily,
                renderer.TypefaceDefault.Style,
                FontWeights.Normal,
                renderer.TypefaceDefault.Stretch);

            // Same typeface and size as GetTextBounds, so the text fits the measured bounds.
            FormattedText formattedText = renderer.GetFormattedText(name, typeface, 12, s_ForegroundBrush);

            Point pos = new Point(bounds.Left + 4, bounds.Top);

            // Draw background
            GuidelineSet guideline = new GuidelineSet();
            guideline.GuidelinesX.Add(bounds.Left);
            guideline.GuidelinesY.Add(bounds.Top);
            renderer.Context.PushGuidelineSet(guideline);
            // The background fill uses the border brush; the text itself uses the foreground
            // brush.
            renderer.Context.DrawRectangle(s_BorderBrush, null, bounds);
            renderer.Context.Pop();

            // Draw text
            Point rpos = MathShape.GetRoundPoint(pos, renderer.DpiScale);
            guideline = new GuidelineSet();
            guideline.GuidelinesX.Add(rpos.X);
            guideline.GuidelinesY.Add(rpos.Y);
            renderer.Context.PushGuidelineSet(guideline);
            renderer.Context.DrawText(formattedText, rpos);
            renderer.Context.Pop();
        }

        private Rect GetRectReferenceFloor(MapViewNavigator navigator)
        {
            // Footprint in target units is the bitmap size times ScaleProportion for origin units,
            // then times navigator.Scale. It requires a non-null bitmap, which both callers check
            // first.
            double width = m_ReferenceFloorImageMap.Width * m_ScaleProportion * navigator.Scale;
            double height = m_ReferenceFloorImageMap.Height * m_ScaleProportion * navigator.Scale;

            // The top-left corner is the origin location plus the offset, mapped to target
            // coordinates.
            Point pos = navigator.OriginRectangle.Location + m_OffsetReferenceFloor;
            return new Rect(navigator.GetTargetCoords(pos), new Size(width, height));
        }

        private void OnOffsetReferenceFloorChanged(EventArgs args)
        {
            // Raised only from user input: on each arrow press in DoKeyDown and on a changed drag
            // in DragEnd. Property assignments, SetOffsetReferenceFloorWithHistory, undo and redo
            // do not raise it.
            OffsetReferenceFloorChanged?.Invoke(this, args);
        }

        private void RecordOffsetChange(Vector oldOffset, Vector newOffset)
        {
            // Equal values record nothing, so no empty undo steps are created.
            if (oldOffset != newOffset)
            {
                // The element sets the value through the property, so undo and redo redraw and
                // refit like any other change.
                var element = new PropertyUndoRedoElement<Vector>(
                    (o) => this.OffsetReferenceFloor = o, oldOffset, newOffset);
                m_History.Do(element);
            }
        }

        #region private fields
        private static readonly Brush s_BorderBrush;
        private static readonly Brush s_ForegroundBrush;

        /// <summary>
        /// Set once by Dispose; the input and render methods check it.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Non-null only between Activate and Deactivate; UpdateFitRectangle reads the navigator
        /// through it.
        /// </summary>
        private MapView m_MapView;
        private MapViewPlanningElement m_ReferenceFloorPlanningElement;
        private MapViewPlanningElement m_AlignedFloorPlanningElement;
        private string m_ReferenceFloorName;
        private string m_AlignedFloorName;

        private BitmapSource m_ReferenceFloorImageMap;
        private double m_ScaleProportion;
        /// <summary>
        /// Stored in origin units relative to navigator.OriginRectangle.Location.
        /// </summary>
        private Vector m_OffsetReferenceFloor;
        private double m_MinAlignedSize;

        private bool m_IsMapImageVisible;

        private readonly UndoRedoHistory m_History;
        private bool m_IsKeyMoving;
        /// <summary>
        /// Offset at the first arrow-key press of the current run; CommitKeyMove records it as the
        /// old value.
        /// </summary>
        private Vector m_KeyMoveStartOffset;
        #endregion
    }
}
