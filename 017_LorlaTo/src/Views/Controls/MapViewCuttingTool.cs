/*
 * Lets the user edit a ring of map points kept in origin (map) coordinates, and records every
 * committed edit in an undo/redo history. While the mouse hovers,
 * GetDragCaptureRequestForMousePosition hit-tests points and edges in target (view) coordinates
 * and stores a pending transform in m_TransformContext. DragBegin, DragContinue and DragEnd then
 * move that pending point and finally commit it as an insert or a replace. The point list and the
 * pending transform are merged into a preview list, which is pushed into the target element's
 * visualization element. Render draws the target with cutting points shown, and right clicks
 * inside the map are reported through PosRightRequested.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.Core.Restoration;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Resources.Cursors;
using Point = System.Windows.Point;
using HeatmapPoint = LorlaTo.Core.Heatmaps.Point;

namespace LorlaTo.Views.Controls
{
    public class MapViewCuttingTool : MapViewTool
    {
        /// <summary>
        /// Element whose visualization receives the preview points. The setter moves the
        /// Invalidated and PropertyChanged subscriptions from the old element to the new one, so
        /// only the current target can trigger redraws or preview refreshes here. It raises
        /// Invalidated once per actual change and nothing when the same element is assigned again.
        /// </summary>
        public MapViewCommonElement TargetElement
        {
            get
            {
                return m_TargetElement;
            }
            set
            {
                if (m_TargetElement != value)
                {
                    if (!ReferenceEquals(null, m_TargetElement))
                    {
                        m_TargetElement.Invalidated -= TargetElement_Invalidated;
                        m_TargetElement.PropertyChanged -= TargetElement_PropertyChanged;
                    }

                    m_TargetElement = value;
                    if (!ReferenceEquals(null, m_TargetElement))
                    {
                        m_TargetElement.PropertyChanged += TargetElement_PropertyChanged;
                        m_TargetElement.Invalidated += TargetElement_Invalidated;
                    }

                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Points in origin coordinates, exposed read-only so that edits come through ClearPoints,
        /// RemovePoint or dragging, each of which goes through m_History.
        /// </summary>
        public IReadOnlyCollection<Point> Points
        {
            get
            {
                return m_Points;
            }
        }

        public UndoRedoHistory History
        {
            get
            {
                return m_History;
            }
        }

        public CuttingToolType CuttingToolTypeCurrent
        {
            get { return m_CuttingToolTypeCurrent; }

            set
            {
                // A cast from any integer to CuttingToolType compiles, so undefined values are
                // rejected here before they can reach the mode switches, which have no default
                // branch.
                if (!Enum.IsDefined(typeof(CuttingToolType), value))
                    throw new PropertyAssignmentException(value, "CuttingToolTypeCurrent");

                if (m_CuttingToolTypeCurrent != value)
                {
                    m_CuttingToolTypeCurrent = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// <para>
        /// инициализирует новый экземпляр класса.
        /// </para>
        /// </summary>
        /// <param name="points">
        /// <c>points</c>, содержащая набор устанавливаемых значений
        /// встроенных компонент.
        /// </param>
        public MapViewCuttingTool(IEnumerable<Point> points)
        {
            // A null sequence throws; otherwise its items are copied into a new
            // ObservableCollection, and later changes to the caller's sequence are not seen.
            if (ReferenceEquals(null, points))
                throw new ParameterException("points", points);

            m_TargetElement = null;
            m_Points = new ObservableCollection<Point>(points);
            m_History = new UndoRedoHistory(DEFAULT_HISTORY_CAPACITY);
            // Starts in Hand mode with no pending transform and the base hit tolerance.
            m_CuttingToolTypeCurrent = CuttingToolType.Hand;

            m_TransformContext = null;
            m_HitTolerance = DEFAULT_HIT_TOLERANCE;

            // Subscribed only after the copy, so the initial points raise no CollectionChanged;
            // any later change to the list clamps the pending transform and refreshes the preview.
            m_Points.CollectionChanged += Points_CollectionChanged;
        }

        /// <summary>
        /// Raised by DoMouseRightButtonClick; RequestPosEventArgs describes the values it carries.
        /// </summary>
        public event RequestPosEventHandler PosRightRequested;

        public void ClearPoints()
        {
            // Hands the whole list to the history as a removal element rather than editing
            // m_Points directly.
            m_History.Do(new ListRemoveUndoRedoElement<Point>(m_Points));
        }

        public void RemovePoint(int index)
        {
            // Out-of-range indices, including negative ones, are ignored without throwing and
            // without adding anything to the history.
            if (0 <= index && index < m_Points.Count)
                m_History.Do(new ListRemoveUndoRedoElement<Point>(m_Points, index));
        }

        #region Закрытые методы

        /// <summary>
        /// Linear search in target coordinates: each stored origin point is converted by the
        /// navigator and its distance to the mouse is compared with the tolerance. The first match
        /// wins, so among overlapping points the lower index is picked; index stays -1 when nothing
        /// is hit.
        /// </summary>
        private bool IsPointOver(
            MapViewNavigator navigator,
            Point target,
            double tolerance,
            out int index)
        {
            index = -1;

            for (int i = 0; i < m_Points.Count; i++)
            {
                if ((navigator.GetTargetCoords(m_Points[i]) - target).Length <= tolerance)
                {
                    index = i;
                    break;
                }
            }
            
            return index != -1;
        }

        private bool IsSegmentOver(
            MapViewNavigator navigator,
            Point target,
            double tolerance,
            out int begin, out int end, out Point projection)
        {
            begin = -1;
            end = -1;
            projection = new Point();

            // Fewer than two points form no edge, so nothing can be hit and begin and end stay -1.
            if (2 <= m_Points.Count)
            {
                HeatmapPoint targetPoint = new HeatmapPoint(target.X, target.Y);

                // Walks the edges as a closed ring: j starts at the last index, so the first edge
                // checked joins the last point to the first. With three points the edges are
                // (2,0), (0,1) and (1,2). end is the index at which a new point goes to sit
                // between begin and end, so for the closing edge (2,0) it is 0.
                for (int i = 0, j = m_Points.Count - 1; i < m_Points.Count; i++)
                {
                    Point beginPoint = navigator.GetTargetCoords(m_Points[j]);
                    Point endPoint = navigator.GetTargetCoords(m_Points[i]);

                    // The projection is computed in target coordinates, so the tolerance check
                    // below measures view distance, not map distance; an edge with no projection
                    // is skipped.
                    HeatmapPoint? optProjection = new Segment(
                            new HeatmapPoint(beginPoint.X, beginPoint.Y),
                            new HeatmapPoint(endPoint.X, endPoint.Y))
                        .GetProjection(targetPoint, true);

                    if (optProjection.HasValue)
                    {
                        if ((targetPoint - optProjection.Value).Length <= tolerance)
                        {
                            begin = j;
                            end = i;
                            projection = new Point(optProjection.Value.X, optProjection.Value.Y);
                            break;
                        }
                    }

                    // j trails i by one, so each edge joins neighbouring points.
                    j = i;
                }
            }

            return begin != -1 && end != -1;
        }

        /// <summary>
        /// Does nothing when there is no target or it has no visualization element. The selected
        /// index is -1 while there is no pending transform.
        /// </summary>
        private void UpdateCuttingPoints()
        {
            if (!ReferenceEquals(null, m_TargetElement?.VisualizationElement))
            {
                // ReSharper disable once PossibleNullReferenceException
                m_TargetElement.VisualizationElement.CuttingPoints = GetVisualPoints().AsReadOnly();
                m_TargetElement.VisualizationElement.SelectedCuttingPointIndex = m_TransformContext?.Index ?? -1;
            }
        }

        /// <summary>
        /// Builds the preview without touching m_Points. A pending Move shows its dragged position
        /// in place of the stored point, and a pending Add inserts the new point at its index after
        /// the loop, so that index refers to the stored list. Example: points A, B, C with a
        /// pending Add P at index 1 give A, P, B, C.
        /// </summary>
        private List<Point> GetVisualPoints()
        {
            List<Point> result = new List<Point>();

            for (int i = 0; i < m_Points.Count; i++)
            {
                if (m_TransformContext != null &&
                    m_TransformContext.Type == TransformType.Move &&
                    m_TransformContext.Index == i)
                {
                    result.Add(m_TransformContext.OriginPosition);
                }
                else
                {
                    result.Add(m_Points[i]);
                }
            }

            if (m_TransformContext != null &&
                m_TransformContext.Type == TransformType.Add)
            {
                result.Insert(m_TransformContext.Index, m_TransformContext.OriginPosition);
            }

            return result;
        }

        #endregion

        #region Переопределённые методы

        /// <summary>
        /// Called while hovering: it decides what a drag starting here would do, stores that as the
        /// pending transform and returns a capture request with a matching cursor, or null when no
        /// drag should start. A null position clears the pending transform.
        /// </summary>
        public override DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
        {
            if (ReferenceEquals(null, navigator))
                throw new ParameterException("navigator", navigator);

            DragCaptureRequest request = null;
            TransformContext context = null;

            if (position.HasValue)
            {
                Point mousePosition = position.GetValueOrDefault();

                switch (m_CuttingToolTypeCurrent)
                {
                    case CuttingToolType.Hand:
                    {
                        // Points are tested before edges, so a press near a vertex moves it rather
                        // than inserting a point beside it.
                        if (IsPointOver(navigator, mousePosition, m_HitTolerance, out int index))
                        {
                            context = new TransformContext(TransformType.Move,
                                index, m_Points[index], mousePosition);

                            request = CreateDragCaptureRequest(Cursors.Hand);

                            // After a hit the tolerance grows from 8 to 12, so the cursor must
                            // move further away before the hover is lost.
                            m_HitTolerance = DEFAULT_HIT_TOLERANCE + 4.0;
                        }
                        else if (IsSegmentOver(navigator, mousePosition, m_HitTolerance,
                                     out _, out index, out Point projection))
                        {
                            context = new TransformContext(TransformType.Add,
                                index, navigator.GetOriginCoords(projection), mousePosition);

                            request = CreateDragCaptureRequest(AppCursors.AppAddCursor);

                            m_HitTolerance = DEFAULT_HIT_TOLERANCE + 4.0;
                        }
                        else
                        {
                            // Nothing hit: the tolerance returns to 8 for the next test.
                            m_HitTolerance = DEFAULT_HIT_TOLERANCE;
                        }

                        break;
                    }

                    case CuttingToolType.Polyline:
                    {
                        if (IsPointOver(navigator, mousePosition, m_HitTolerance, out int index))
                        {
                            context = new TransformContext(TransformType.Move,
                                index, m_Points[index], mousePosition);

                            request = CreateDragCaptureRequest(Cursors.Hand);

                            m_HitTolerance = DEFAULT_HIT_TOLERANCE + 4.0;
                        }
                        else
                        {
                            // Away from every point, Polyline mode prepares an Add at the end of
                            // the list, at the mouse position converted to origin coordinates and
                            // passed through GetInOriginBounds; a plain click therefore appends a
                            // point.
                            context = new TransformContext(TransformType.Add,
                                m_Points.Count,
                                navigator.GetInOriginBounds(navigator.GetOriginCoords(mousePosition)),
                                mousePosition);

                            request = CreateDragCaptureRequest(Cursors.Arrow);

                            m_HitTolerance = DEFAULT_HIT_TOLERANCE;
                        }
                        break;
                    }
                }
            }

            // Each hit creates a new context object, so this reference check skips the refresh
            // only when the pending transform was null and stays null.
            if (!ReferenceEquals(m_TransformContext, context))
            {
                m_TransformContext = context;
                UpdateCuttingPoints();
            }

            return request;
        }

        protected override void DragBegin(DragCaptureRequest request, MapViewNavigator navigator, Point position)
        {
            if (ReferenceEquals(null, request))
                throw new ParameterException("request", request);

            if (ReferenceEquals(null, navigator))
                throw new ParameterException("navigator", navigator);

            // Records the drag start in target coordinates; DragContinue adds its offsets to this
            // value.
            if (m_TransformContext != null)
                m_TransformContext.TargetPosition = position;
        }

        protected override void DragContinue(DragCaptureRequest request, MapViewNavigator navigator, Vector offset)
        {
            if (ReferenceEquals(null, request))
                throw new ParameterException("request", request);

            if (ReferenceEquals(null, navigator))
                throw new ParameterException("navigator", navigator);

            if (m_TransformContext != null)
            {
                // TargetPosition follows the raw mouse position, and OriginPosition is recomputed
                // from it through GetOriginCoords and GetInOriginBounds on every step before the
                // preview is refreshed.
                m_TransformContext.TargetPosition += offset;
                m_TransformContext.OriginPosition =
                    navigator.GetInOriginBounds(navigator.GetOriginCoords(m_TransformContext.TargetPosition));

                UpdateCuttingPoints();
            }
        }

        protected override void DragEnd(DragCaptureRequest request, MapViewNavigator navigator, Point position)
        {
            if (ReferenceEquals(null, request))
                throw new ParameterException("request", request);

            if (ReferenceEquals(null, navigator))
                throw new ParameterException("navigator", navigator);

            // Commits the pending transform to the history; without one the drag has no effect.
            if (m_TransformContext != null)
            {
                switch (m_TransformContext.Type)
                {
                    case TransformType.Add:
                    {
                        // An Add is committed even when the mouse did not move, so a click on an
                        // edge, or in Polyline mode anywhere off a point, inserts a point.
                        m_History.Do(new ListInsertUndoRedoElement<Point>(m_Points,
                            m_TransformContext.Index, m_TransformContext.OriginPosition));
                        break;
                    }

                    case TransformType.Move:
                    {
                        // A Move with no net change records nothing, so a click on a point without
                        // dragging leaves the history as it was.
                        if (m_Points[m_TransformContext.Index] != m_TransformContext.OriginPosition)
                        {
                            m_History.Do(new ListReplaceUndoRedoElement<Point>(m_Points,
                                m_TransformContext.Index, m_TransformContext.OriginPosition));
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Ignores double clicks and clicks whose origin position lies outside
        /// navigator.OriginRectangle; returns true only when PosRightRequested was raised.
        /// </summary>
        public override bool DoMouseRightButtonClick(MapViewNavigator navigator, Point position, bool isDoubleClick)
        {
            if (ReferenceEquals(null, navigator))
                throw new ParameterException("navigator", navigator);

            bool Result = false;

            if (!isDoubleClick)
            {
                Rect originBounds = navigator.OriginRectangle;
                Point originPosition = navigator.GetOriginCoords(position);

                if (originBounds.Contains(originPosition))
                {
                    switch (m_CuttingToolTypeCurrent)
                    {
                        case CuttingToolType.Hand:
                            // Hand mode reports a click only when it is on a point and passes that
                            // point's index; Polyline mode reports every click inside the bounds
                            // with index -1.
                            if (IsPointOver(navigator, position, m_HitTolerance, out int index))
                            {
                                RaisePosRightRequestedEvent(originPosition, position, index);
                                Result = true;
                            }
                            break;

                        case CuttingToolType.Polyline:
                            RaisePosRightRequestedEvent(originPosition, position);
                            Result = true;
                            break;
                    }
                }
            }

            return Result;
        }

        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (ReferenceEquals(null, renderer))
                throw new ParameterException("renderer", renderer);

            if (ReferenceEquals(null, navigator))
                throw new ParameterException("navigator", navigator);

            base.Render(renderer, navigator);

            // The cutting-points flag is set only around the target's Render call and is reset to
            // false afterwards. Without a target or visualization element, only the base argument
            // checks run.
            if (!ReferenceEquals(null, m_TargetElement?.VisualizationElement))
            {
                // ReSharper disable once PossibleNullReferenceException
                m_TargetElement.VisualizationElement.IsCuttingPointsVisible = true;
                m_TargetElement.Render(renderer, navigator);
                m_TargetElement.VisualizationElement.IsCuttingPointsVisible = false;
            }
        }

        #endregion

        #region Закрытые типы

        /// <summary>
        /// Pending edit. For Add, Index is the insertion index; for Move, it is the moved point's
        /// index. Type and Index are read-only, so a changed index needs a new instance.
        /// OriginPosition is the point in map coordinates and TargetPosition is the mouse in view
        /// coordinates.
        /// </summary>
        private sealed class TransformContext
        {
            private readonly TransformType m_Type;
            private readonly int m_Index;
            private Point m_OriginPosition;
            private Point m_TargetPosition;

            public TransformType Type
            {
                get
                {
                    return m_Type;
                }
            }

            public int Index
            {
                get
                {
                    return m_Index;
                }
            }

            public Point OriginPosition
            {
                get
                {
                    return m_OriginPosition;
                }

                set
                {
                    m_OriginPosition = value;
                }
            }

            public Point TargetPosition
            {
                get
                {
                    return m_TargetPosition;
                }

                set
                {
                    m_TargetPosition = value;
                }
            }

            public TransformContext(TransformType type, int index, Point origin, Point target)
            {
                m_Type = type;
                m_Index = index;
                m_OriginPosition = origin;
                m_TargetPosition = target;
            }
        }

        #endregion

        /// <summary>
        /// Origin is the clicked position in origin coordinates, Target the same click in view
        /// coordinates, and Index is the clicked point or -1 when no point was hit.
        /// </summary>
        public sealed class RequestPosEventArgs : EventArgs
        {
            private readonly Point m_Origin;
            private readonly Point m_Target;
            private readonly int m_Index;

            public Point Origin { get { return m_Origin; } }
            public Point Target { get { return m_Target; } }

            public int Index { get { return m_Index; } }

            public RequestPosEventArgs(Point origin, Point target, int index = -1)
            {
                m_Origin = origin;
                m_Target = target;
                m_Index = index;
            }
        }

        public delegate void RequestPosEventHandler(
            object sender,
            RequestPosEventArgs args);

        protected void RaisePosRightRequestedEvent(
            Point origin, Point target, int index = -1)
        {
            RequestPosEventArgs args = new RequestPosEventArgs(origin, target, index);
            OnPosRightRequested(args);
        }

        protected virtual void OnPosRightRequested(RequestPosEventArgs args)
        {
            if (ReferenceEquals(null, args))
                throw new ParameterException("args", args);

            // With no subscribers nothing is invoked.
            PosRightRequested?.Invoke(this, args);
        }

        #region Закрытые члены-данные

        /// <summary>
        /// Hit radius in target coordinates; 4 is added to it while something is hovered.
        /// </summary>
        private const double DEFAULT_HIT_TOLERANCE = 8.0;
        /// <summary>
        /// Passed to the UndoRedoHistory constructor.
        /// </summary>
        private const int DEFAULT_HISTORY_CAPACITY = 100;

        private MapViewCommonElement m_TargetElement;
        private readonly ObservableCollection<Point> m_Points;
        private readonly UndoRedoHistory m_History;
        private CuttingToolType m_CuttingToolTypeCurrent;
        /// <summary>
        /// Set by GetDragCaptureRequestForMousePosition, updated by the drag methods and the
        /// collection handler; null means there is no pending edit.
        /// </summary>
        private TransformContext m_TransformContext;
        /// <summary>
        /// Current hit radius: 8 by default and 12 after a hit.
        /// </summary>
        private double m_HitTolerance;

        #endregion

        #region Обработчики событий

        private void Points_CollectionChanged(
            object sender,
            NotifyCollectionChangedEventArgs args)
        {
            // Keeps the pending index inside the list after it shrinks, for example through
            // ClearPoints or RemovePoint. An Add may sit at Count, and a Move at most at Count -
            // 1; with three points left, a pending Move at index 4 becomes index 2.
            if (m_TransformContext != null)
            {
                switch (m_TransformContext.Type)
                {
                    case TransformType.Add:
                    {
                        if (m_Points.Count < m_TransformContext.Index)
                        {
                            m_TransformContext = new TransformContext(m_TransformContext.Type,
                                m_Points.Count, m_TransformContext.OriginPosition,
                                m_TransformContext.TargetPosition);
                        }
                        break;
                    }

                    case TransformType.Move:
                    {
                        if ((m_Points.Count - 1) < m_TransformContext.Index)
                        {
                            m_TransformContext = new TransformContext(m_TransformContext.Type,
                                m_Points.Count - 1, m_TransformContext.OriginPosition,
                                m_TransformContext.TargetPosition);
                        }
                        break;
                    }
                }
            }

            // Runs on every change, so the preview follows the list.
            UpdateCuttingPoints();
        }

        private void TargetElement_PropertyChanged(
            object sender,
            NotifyingPropertyChangedEventArgs args)
        {
            if (sender is MapViewCommonElement targetElement)
            {
                // Only a replacement of the visualization element matters here; the preview is
                // pushed again so that the new element receives it.
                if (args.PropertyName == nameof(MapViewCommonElement.VisualizationElement))
                    UpdateCuttingPoints();
            }
        }

        /// <summary>
        /// Forwards the target's redraw requests as the tool's own.
        /// </summary>
        private void TargetElement_Invalidated(object sender, EventArgs args)
        {
            RaiseInvalidatedEvent();
        }

        #endregion

        /// <summary>
        /// Add inserts a new point at Index; Move replaces the point at Index.
        /// </summary>
        private enum TransformType
        {
            Add,
            Move,
        }
    }
}
