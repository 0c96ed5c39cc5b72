/*
 * Lets the user pick, move, reshape and delete painted map elements (polylines, rectangles and
 * text) held in a shared element collection. GetDragCaptureRequestForMousePosition first hit-tests
 * the handles of the selected element, then the topmost selectable element under the pointer. It
 * returns a drag request whose Context holds either a bare element or a tuple of the element plus
 * a vertex index or RectConstructor. DragBegin turns a bare element context into the selection,
 * and DragContinue applies offsets for tuple contexts, clamping results to the navigator's origin
 * rectangle. Hover and selection live in two fields that Render reads to draw element states and
 * handles, and changes outside Deactivate raise the invalidation event so the view repaints.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using JetBrains.Annotations;

using BaseFramework.Core.Exceptions;

namespace LorlaTo.Views.Controls
{
    public class MapViewPaintSelectionTool : MapViewTool
    {
        /// <summary>
        /// Hit tolerance around rectangle and text bounds. It is compared with the pointer position
        /// after the bounds are mapped with GetTargetCoords, so it is a fixed distance in target
        /// units whatever the zoom.
        /// </summary>
        private const double FRAME = 5.0;
        /// <summary>
        /// Smallest width and height a rectangle or text box can get while resizing. It applies in
        /// origin units, since drag offsets are divided by navigator.Scale before use.
        /// </summary>
        private const double EDGE_MIN = 10.0;

        /// <summary>
        /// Holds an in-progress rectangle transform in origin coordinates: Begin is the corner that
        /// stays fixed and End the corner that follows the pointer, except for Location, where both
        /// move together. Each hit-test creates a new one and DragContinue then mutates it, so it
        /// keeps the raw, unclamped drag position while the element receives only the clamped
        /// result.
        /// </summary>
        private class RectConstructor
        {
            private Point m_Begin;
            private Point m_End;
            private readonly RectTransformType m_Type;
            public Point Begin
            {
                get
                {
                    return m_Begin;
                }

                set
                {
                    m_Begin = value;
                }
            }

            public Point End
            {
                get
                {
                    return m_End;
                }

                set
                {
                    m_End = value;
                }
            }

            public RectTransformType Type
            {
                get
                {
                    return m_Type;
                }
            }

            public RectConstructor(Point begin, Point end, RectTransformType type)
            {
                // Rejects integers cast to the enum outside its named values, so DragContinue's
                // switches only see named types.
                if (!Enum.IsDefined(typeof(RectTransformType), type))
                {
                    throw new ParameterException(nameof(type), type);
                }

                m_Begin = begin;
                m_End = end;
                m_Type = type;
            }
        }

        /// <summary>
        /// Creation is never produced by the hit-tests in this class. DragContinue has no case for
        /// it, so a constructor of that type would move no corner and would only have its bounds
        /// re-derived and clamped.
        /// </summary>
        private enum RectTransformType
        {
            Creation,
            Location,
            Size,
            Width,
            Height
        }

        /// <summary>
        /// Shared collection the tool edits in place. Delete removes from it, and its order decides
        /// both hit-test priority and drawing order.
        /// </summary>
        [NotNull]
        private readonly MapViewElementCollection m_Elements;

        /// <summary>
        /// Element under the pointer as last found by hit-testing. It is cleared when the pointer
        /// leaves, on Delete and on Deactivate.
        /// </summary>
        [CanBeNull]
        private MapViewSelectableElement m_HoveredElement;

        /// <summary>
        /// Element whose handles are hit-tested first and drawn by Render. It is set only by
        /// DragBegin and cleared by a click on empty space, by Delete or by Deactivate.
        /// </summary>
        [CanBeNull]
        private MapViewSelectableElement m_SelectedElement;

        /// <summary>
        /// Starts with nothing hovered or selected; a null collection throws ParameterException.
        /// </summary>
        public MapViewPaintSelectionTool([NotNull] MapViewElementCollection collection)
        {
            if (ReferenceEquals(collection, null))
            {
                throw new ParameterException(nameof(collection), collection);
            }

            this.m_Elements = collection;
            this.m_HoveredElement = null;
            this.m_SelectedElement = null;
        }

        /// <summary>
        /// Drops hover and selection so a later activation starts with nothing highlighted; no
        /// invalidation is raised here.
        /// </summary>
        public override void Deactivate([NotNull] MapView control)
        {
            if (ReferenceEquals(control, null))
            {
                throw new ParameterException(nameof(control), control);
            }

            m_HoveredElement = null;
            m_SelectedElement = null;
        }

        /// <summary>
        /// A null position means the pointer is not over the control. Handles of the selected
        /// element take priority over plain element hits, so a vertex or edge of the selected shape
        /// can be grabbed even when another element lies on top of it. Hover is still updated on
        /// every call, and invalidation is raised only when the hovered element actually changes,
        /// so plain moves do not repaint.
        /// </summary>
        public override DragCaptureRequest GetDragCaptureRequestForMousePosition([NotNull] MapViewNavigator navigator, Point? position)
        {
            if (ReferenceEquals(navigator, null))
            {
                throw new ParameterException(nameof(navigator), navigator);
            }

            DragCaptureRequest result = null;

            if (position.HasValue)
            {
                Point pt = position.Value;

                result = this.GetDragCaptureRequestForElement(m_SelectedElement, navigator, pt);

                MapViewSelectableElement hovered = this.GetHoveredElementForPosition(pt);

                if (!ReferenceEquals(this.m_HoveredElement, hovered))
                {
                    this.m_HoveredElement = hovered;

                    this.RaiseInvalidatedEvent();
                }

                // A plain hit gets a Hand cursor with the bare element as Context. DragBegin then
                // selects it, but DragContinue has no branch for a bare element, so such a drag
                // moves nothing.
                if (result == null && hovered != null)
                {
                    result = this.CreateDragCaptureRequest(Cursors.Hand, hovered);
                }
            }
            else
            {
                // Pointer gone: repaint only if something was highlighted before.
                if (!ReferenceEquals(this.m_HoveredElement, null))
                {
                    this.m_HoveredElement = null;

                    this.RaiseInvalidatedEvent();
                }
            }

            return result;
        }

        [CanBeNull]
        private DragCaptureRequest GetDragCaptureRequestForElement([CanBeNull] MapViewSelectableElement element, [NotNull] MapViewNavigator navigator, Point position)
        {
            DragCaptureRequest result;

            switch (element)
            {
                case MapViewPaintPolylineElement polylineElement:
                    result = this.GetDragCaptureRequestForPolylineElement(polylineElement, navigator, position);
                    break;
                case MapViewPaintRectangleElement rectangleElement:
                    result = this.GetDragCaptureRequestForRectangleElement(rectangleElement, navigator, position);
                    break;
                case MapViewPaintTextElement textElement:
                    result = this.GetDragCaptureRequestForTextElement(textElement, navigator, position);
                    break;
                default:
                    result = null;
                    break;
            }

            return result;
        }

        [CanBeNull]
        private DragCaptureRequest GetDragCaptureRequestForPolylineElement([NotNull] MapViewPaintPolylineElement element, [NotNull] MapViewNavigator navigator, Point position)
        {
            DragCaptureRequest result = null;

            for (int i = 0; i < element.Points.Count; i++)
            {
                if ((position - navigator.GetTargetCoords(element.Points[i])).Length <= Math.Max(7.0, (0.5 * element.LineThickness + 7.0) * navigator.Scale))
                {
                    // DragContinue matches this (element, vertex index) tuple to move that single
                    // point.
                    result = this.CreateDragCaptureRequest(Cursors.SizeAll, (element, i));

                    break;
                }
            }

            return result;
        }

        [CanBeNull]
        private DragCaptureRequest GetDragCaptureRequestForRectangleElement([NotNull] MapViewPaintRectangleElement element, [NotNull] MapViewNavigator navigator, Point position)
        {
            DragCaptureRequest result = null;

            Rect rect = element.Rect;
            Rect src = navigator.GetTargetCoords(rect);

            if ((src.Left - FRAME <= position.X) && (position.X <= src.Right + FRAME) && (src.Top - FRAME <= position.Y) && (position.Y <= src.Bottom + FRAME))
            {
                if (Math.Abs(src.Left - position.X) <= FRAME)
                {
                    if (Math.Abs(src.Top - position.Y) <= FRAME)
                    {
                        // Top-left corner: the opposite corner, bottom-right, stays put as Begin
                        // while End follows the pointer.
                        RectConstructor ctor = new RectConstructor(rect.BottomRight, rect.TopLeft, RectTransformType.Size);

                        result = this.CreateDragCaptureRequest(Cursors.SizeNWSE, (element, ctor));
                    }
                    else if (Math.Abs(src.Bottom - position.Y) <= FRAME)
                    {
                        RectConstructor ctor = new RectConstructor(rect.TopRight, rect.BottomLeft, RectTransformType.Size);

                        result = this.CreateDragCaptureRequest(Cursors.SizeNESW, (element, ctor));
                    }
                    else
                    {
                        // Left edge: End starts at bottom-left, and a Width drag changes only
                        // End.X, so the height spans Begin.Y to End.Y and keeps its full value.
                        // Example: rect Left 10, Top 20, Right 110, Bottom 80 gives Begin (110,20)
                        // and End (10,80). Dragging 30 left makes End (-20,80), so before clamping
                        // the width is 130 and the height 60.
                        RectConstructor ctor = new RectConstructor(rect.TopRight, rect.BottomLeft, RectTransformType.Width);

                        result = this.CreateDragCaptureRequest(Cursors.SizeWE, (element, ctor));
                    }
                }
                else if (Math.Abs(src.Right - position.X) <= FRAME)
                {
                    if (Math.Abs(src.Top - position.Y) <= FRAME)
                    {
                        RectConstructor ctor = new RectConstructor(rect.BottomLeft, rect.TopRight, RectTransformType.Size);

                        result = this.CreateDragCaptureRequest(Cursors.SizeNESW, (element, ctor));
                    }
                    else if (Math.Abs(src.Bottom - position.Y) <= FRAME)
                    {
                        RectConstructor ctor = new RectConstructor(rect.TopLeft, rect.BottomRight, RectTransformType.Size);

                        result = this.CreateDragCaptureRequest(Cursors.SizeNWSE, (element, ctor));
                    }
                    else
                    {
                        RectConstructor ctor = new RectConstructor(rect.TopLeft, rect.BottomRight, RectTransformType.Width);

                        result = this.CreateDragCaptureRequest(Cursors.SizeWE, (element, ctor));
                    }
                }
                else if (Math.Abs(src.Top - position.Y) <= FRAME)
                {
                    // Top edge: Begin is bottom-left and End top-right, so a Height drag moves
                    // only the top while the bottom stays fixed.
                    RectConstructor ctor = new RectConstructor(rect.BottomLeft, rect.TopRight, RectTransformType.Height);

                    result = this.CreateDragCaptureRequest(Cursors.SizeNS, (element, ctor));
                }
                else if (Math.Abs(src.Bottom - position.Y) <= FRAME)
                {
                    RectConstructor ctor = new RectConstructor(rect.TopLeft, rect.BottomRight, RectTransformType.Height);

                    result = this.CreateDragCaptureRequest(Cursors.SizeNS, (element, ctor));
                }
                else if (element.Contains(position))
                {
                    // Location keeps the two corners a full rect apart and DragContinue shifts
                    // both by the same offset, so the size is preserved.
                    RectConstructor ctor = new RectConstructor(rect.TopLeft, rect.BottomRight, RectTransformType.Location);

                    result = this.CreateDragCaptureRequest(Cursors.SizeAll, (element, ctor));
                }
            }

            return result;
        }

        [CanBeNull]
        private DragCaptureRequest GetDragCaptureRequestForTextElement([NotNull] MapViewPaintTextElement element, [NotNull] MapViewNavigator navigator, Point position)
        {
            DragCaptureRequest result = null;

            Rect bounds = element.Bounds;
            Rect src = navigator.GetTargetCoords(bounds);

            if ((src.Left - FRAME <= position.X) && (position.X <= src.Right + FRAME) && (src.Top - FRAME <= position.Y) && (position.Y <= src.Bottom + FRAME))
            {
                if (Math.Abs(src.Left - position.X) <= FRAME)
                {
                    if (Math.Abs(src.Top - position.Y) <= FRAME)
                    {
                        RectConstructor ctor = new RectConstructor(bounds.BottomRight, bounds.TopLeft, RectTransformType.Size);

                        result = this.CreateDragCaptureRequest(Cursors.SizeNWSE, (element, ctor));
                    }
                    else if (Math.Abs(src.Bottom - position.Y) <= FRAME)
                    {
                        RectConstructor ctor = new RectConstructor(bounds.TopRight, bounds.BottomLeft, RectTransformType.Size);

                        result = this.CreateDragCaptureRequest(Cursors.SizeNESW, (element, ctor));
                    }
                    else
                    {
                        RectConstructor ctor = new RectConstructor(bounds.TopRight, bounds.BottomLeft, RectTransformType.Width);

                        result = this.CreateDragCaptureRequest(Cursors.SizeWE, (element, ctor));
                    }
                }
                else if (Math.Abs(src.Right - position.X) <= FRAME)
                {
                    if (Math.Abs(src.Top - position.Y) <= FRAME)
                    {
                        RectConstructor ctor = new RectConstructor(bounds.BottomLeft, bounds.TopRight, RectTransformType.Size);

                        result = this.CreateDragCaptureRequest(Cursors.SizeNESW, (element, ctor));
                    }
                    else if (Math.Abs(src.Bottom - position.Y) <= FRAME)
                    {
                        RectConstructor ctor = new RectConstructor(bounds.TopLeft, bounds.BottomRight, RectTransformType.Size);

                        result = this.CreateDragCaptureRequest(Cursors.SizeNWSE, (element, ctor));
                    }
                    else
                    {
                        RectConstructor ctor = new RectConstructor(bounds.TopLeft, bounds.BottomRight, RectTransformType.Width);

                        result = this.CreateDragCaptureRequest(Cursors.SizeWE, (element, ctor));
                    }
                }
                else if (Math.Abs(src.Top - position.Y) <= FRAME)
                {
                    RectConstructor ctor = new RectConstructor(bounds.BottomLeft, bounds.TopRight, RectTransformType.Height);

                    result = this.CreateDragCaptureRequest(Cursors.SizeNS, (element, ctor));
                }
                else if (Math.Abs(src.Bottom - position.Y) <= FRAME)
                {
                    RectConstructor ctor = new RectConstructor(bounds.TopLeft, bounds.BottomRight, RectTransformType.Height);

                    result = this.CreateDragCaptureRequest(Cursors.SizeNS, (element, ctor));
                }
                else if (element.Contains(position))
                {
                    RectConstructor ctor = new RectConstructor(bounds.TopLeft, bounds.BottomRight, RectTransformType.Location);

                    result = this.CreateDragCaptureRequest(Cursors.SizeAll, (element, ctor));
                }
            }

            return result;
        }

        [CanBeNull]
        private MapViewSelectableElement GetHoveredElementForPosition(Point position)
        {
            MapViewSelectableElement result = null;

            for (int i = this.m_Elements.Count - 1; 0 <= i; i--)
            {
                if (this.m_Elements[i] is MapViewSelectableElement element && element.Contains(position))
                {
                    result = element;

                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Only a bare element context changes the selection. Handle grabs carry tuple contexts,
        /// which leave the current selection in place.
        /// </summary>
        protected override void DragBegin([NotNull] DragCaptureRequest request, [NotNull] MapViewNavigator navigator, Point position)
        {
            if (ReferenceEquals(request, null))
            {
                throw new ParameterException(nameof(request), request);
            }

            if (ReferenceEquals(navigator, null))
            {
                throw new ParameterException(nameof(navigator), navigator);
            }

            if (request.Context is MapViewSelectableElement element)
            {
                this.m_SelectedElement = element;

                this.RaiseInvalidatedEvent();
            }
        }

        /// <summary>
        /// Applies one drag offset, scaled from target to origin units, to the grabbed vertex or
        /// RectConstructor, then writes a clamped result into the element. The context tuple is
        /// pattern-matched against the three branches in turn, and a context that matches none of
        /// them is ignored.
        /// </summary>
        protected override void DragContinue([NotNull] DragCaptureRequest request, [NotNull] MapViewNavigator navigator, Vector offset)
        {
            if (ReferenceEquals(request, null))
            {
                throw new ParameterException(nameof(request), request);
            }

            if (ReferenceEquals(navigator, null))
            {
                throw new ParameterException(nameof(navigator), navigator);
            }

            Point begin;
            Point end;

            // The navigator's origin rectangle bounds every edit in this method; every result is
            // clamped into it.
            Rect rect = navigator.OriginRectangle;

            if (request.Context is ITuple polylineTuple && polylineTuple.Length == 2 && polylineTuple[0] is MapViewPaintPolylineElement polylineElement && polylineTuple[1] is int index)
            {
                // Shrinking this local copy by half the line thickness keeps the whole stroke, not
                // just its centre line, inside the origin area. Example: a thickness of 10 limits
                // X to between Left + 5 and Right − 5.
                rect.Inflate(-0.5 * polylineElement.LineThickness, -0.5 * polylineElement.LineThickness);

                // The vertex is read back from the element on each call, so its clamped position
                // is the base for the next offset. Unlike rectangle drags, no unclamped pointer
                // position is kept.
                Point pos = polylineElement.Points[index];

                pos += offset / navigator.Scale;

                pos.X = Math.Max(rect.Left, Math.Min(pos.X, rect.Right));
                pos.Y = Math.Max(rect.Top, Math.Min(pos.Y, rect.Bottom));

                polylineElement.Points[index] = pos;

                this.RaiseInvalidatedEvent();
            }
            else if (request.Context is ITuple rectangleTuple && rectangleTuple.Length == 2 && rectangleTuple[0] is MapViewPaintRectangleElement rectangleElement && rectangleTuple[1] is RectConstructor rectangleCtor)
            {
                // Updates the raw corners: Location moves both, Size moves End freely, and Width
                // and Height move End along one axis only.
                switch (rectangleCtor.Type)
                {
                    case RectTransformType.Location:
                        rectangleCtor.Begin += offset / navigator.Scale;
                        rectangleCtor.End += offset / navigator.Scale;
                        break;
                    case RectTransformType.Size:
                        rectangleCtor.End += offset / navigator.Scale;
                        break;
                    case RectTransformType.Width:
                        rectangleCtor.End = new Point(rectangleCtor.End.X + offset.X / navigator.Scale, rectangleCtor.End.Y);
                        break;
                    case RectTransformType.Height:
                        rectangleCtor.End = new Point(rectangleCtor.End.X, rectangleCtor.End.Y + offset.Y / navigator.Scale);
                        break;
                }

                begin = rectangleCtor.Begin;
                end = rectangleCtor.End;

                // Derives a clamped end from the raw one without changing the constructor.
                // Math.Sign(2 × Math.Sign(d) + 1) maps d > 0 to 1, d = 0 to 1 and d < 0 to −1, so
                // a zero extent counts as positive. The distance from Begin is then raised to at
                // least EDGE_MIN and the result clamped into the origin rectangle. Example:
                // Begin.X 100 and End.X 95 give d = −5, direction −1 and distance 10, so end.X
                // becomes 90.
                switch (rectangleCtor.Type)
                {
                    case RectTransformType.Size:
                        end.X = Math.Max(rect.Left, Math.Min(begin.X + Math.Sign(2 * Math.Sign(end.X - begin.X) + 1) * Math.Max(Math.Abs(end.X - begin.X), EDGE_MIN), rect.Right));
                        end.Y = Math.Max(rect.Top, Math.Min(begin.Y + Math.Sign(2 * Math.Sign(end.Y - begin.Y) + 1) * Math.Max(Math.Abs(end.Y - begin.Y), EDGE_MIN), rect.Bottom));
                        break;
                    case RectTransformType.Width:
                        end.X = Math.Max(rect.Left, Math.Min(begin.X + Math.Sign(2 * Math.Sign(end.X - begin.X) + 1) * Math.Max(Math.Abs(end.X - begin.X), EDGE_MIN), rect.Right));
                        break;
                    case RectTransformType.Height:
                        end.Y = Math.Max(rect.Top, Math.Min(begin.Y + Math.Sign(2 * Math.Sign(end.Y - begin.Y) + 1) * Math.Max(Math.Abs(end.Y - begin.Y), EDGE_MIN), rect.Bottom));
                        break;
                }

                // Builds the element's rectangle from the two corners with both sides at least
                // EDGE_MIN. Its left and top go to the smaller coordinate, pulled back so the
                // rectangle ends no later than the origin's right and bottom and starts no earlier
                // than its left and top. Example: with an origin right edge of 500, width 10 and a
                // smaller X of 495, X becomes 490.
                Rect bounds =
                    new Rect
                    {
                        Width = Math.Max(EDGE_MIN, Math.Abs(end.X - begin.X)),
                        Height = Math.Max(EDGE_MIN, Math.Abs(end.Y - begin.Y))
                    };

                bounds.X = Math.Max(rect.Left, Math.Min(Math.Min(begin.X, end.X), rect.Right - bounds.Width));
                bounds.Y = Math.Max(rect.Top, Math.Min(Math.Min(begin.Y, end.Y), rect.Bottom - bounds.Height));

                rectangleElement.Rect = bounds;

                this.RaiseInvalidatedEvent();

                // Re-reads the unclamped corners so the cursor reflects where the pointer really
                // is relative to the fixed corner.
                begin = rectangleCtor.Begin;
                end = rectangleCtor.End;

                if (rectangleCtor.Type == RectTransformType.Size)
                {
                    // Opposite signs mean the moving corner lies top-right or bottom-left of
                    // Begin, hence SizeNESW; equal signs or a zero give SizeNWSE. Example: Begin
                    // (100,100) and End (60,140) give −1 × 1 < 0, so SizeNESW.
                    request.Cursor = Math.Sign(end.X - begin.X) * Math.Sign(end.Y - begin.Y) < 0 ? Cursors.SizeNESW : Cursors.SizeNWSE;
                }
            }
            else if (request.Context is ITuple textTuple && textTuple.Length == 2 && textTuple[0] is MapViewPaintTextElement textElement && textTuple[1] is RectConstructor textCtor)
            {
                switch (textCtor.Type)
                {
                    case RectTransformType.Location:
                        textCtor.Begin += offset / navigator.Scale;
                        textCtor.End += offset / navigator.Scale;
                        break;
                    case RectTransformType.Size:
                        textCtor.End += offset / navigator.Scale;
                        break;
                    case RectTransformType.Width:
                        textCtor.End = new Point(textCtor.End.X + offset.X / navigator.Scale, textCtor.End.Y);
                        break;
                    case RectTransformType.Height:
                        textCtor.End = new Point(textCtor.End.X, textCtor.End.Y + offset.Y / navigator.Scale);
                        break;
                }

                begin = textCtor.Begin;
                end = textCtor.End;

                switch (textCtor.Type)
                {
                    case RectTransformType.Size:
                        end.X = Math.Max(rect.Left, Math.Min(begin.X + Math.Sign(2 * Math.Sign(end.X - begin.X) + 1) * Math.Max(Math.Abs(end.X - begin.X), EDGE_MIN), rect.Right));
                        end.Y = Math.Max(rect.Top, Math.Min(begin.Y + Math.Sign(2 * Math.Sign(end.Y - begin.Y) + 1) * Math.Max(Math.Abs(end.Y - begin.Y), EDGE_MIN), rect.Bottom));
                        break;
                    case RectTransformType.Width:
                        end.X = Math.Max(rect.Left, Math.Min(begin.X + Math.Sign(2 * Math.Sign(end.X - begin.X) + 1) * Math.Max(Math.Abs(end.X - begin.X), EDGE_MIN), rect.Right));
                        break;
                    case RectTransformType.Height:
                        end.Y = Math.Max(rect.Top, Math.Min(begin.Y + Math.Sign(2 * Math.Sign(end.Y - begin.Y) + 1) * Math.Max(Math.Abs(end.Y - begin.Y), EDGE_MIN), rect.Bottom));
                        break;
                }

                Rect bounds =
                    new Rect
                    {
                        Width = Math.Max(EDGE_MIN, Math.Abs(end.X - begin.X)),
                        Height = Math.Max(EDGE_MIN, Math.Abs(end.Y - begin.Y))
                    };

                bounds.X = Math.Max(rect.Left, Math.Min(Math.Min(begin.X, end.X), rect.Right - bounds.Width));
                bounds.Y = Math.Max(rect.Top, Math.Min(Math.Min(begin.Y, end.Y), rect.Bottom - bounds.Height));

                textElement.Bounds = bounds;

                this.RaiseInvalidatedEvent();

                begin = textCtor.Begin;
                end = textCtor.End;

                if (textCtor.Type == RectTransformType.Size)
                {
                    request.Cursor = Math.Sign(end.X - begin.X) * Math.Sign(end.Y - begin.Y) < 0 ? Cursors.SizeNESW : Cursors.SizeNWSE;
                }
            }
        }

        /// <summary>
        /// Only deselects. When the click hits neither a handle of the selected element nor any
        /// selectable element, the selection is cleared and true is returned. Otherwise the click
        /// is left unhandled and the selection does not change here.
        /// </summary>
        public override bool DoMouseLeftButtonClick([NotNull] MapViewNavigator navigator, Point position, bool isDoubleClick)
        {
            if (ReferenceEquals(navigator, null))
            {
                throw new ParameterException(nameof(navigator), navigator);
            }

            bool result = false;

            DragCaptureRequest element = this.GetDragCaptureRequestForElement(m_SelectedElement, navigator, position);

            MapViewSelectableElement hovered = this.GetHoveredElementForPosition(position);

            if (element == null && hovered == null)
            {
                result = true;

                this.m_SelectedElement = null;

                this.RaiseInvalidatedEvent();
            }

            return result;
        }

        /// <summary>
        /// Delete removes the selected element from the shared collection and also clears hover,
        /// which may still point at the removed element. Other keys, or Delete with nothing
        /// selected, return false, and undefined key values throw.
        /// </summary>
        public override bool DoKeyDown([NotNull] MapViewNavigator navigator, Key key, ModifierKeys modifiers)
        {
            if (ReferenceEquals(navigator, null))
            {
                throw new ParameterException(nameof(navigator), navigator);
            }

            if (!Enum.IsDefined(typeof(Key), key))
            {
                throw new ParameterException(nameof(key), key);
            }

            bool result = false;

            switch (key)
            {
                case Key.Delete:
                    if (this.m_SelectedElement != null)
                    {
                        result = true;

                        this.m_Elements.Remove(this.m_SelectedElement);

                        this.m_HoveredElement = null;
                        this.m_SelectedElement = null;

                        this.RaiseInvalidatedEvent();
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Checks its arguments like DoKeyDown but handles no keys, so it always returns false.
        /// </summary>
        public override bool DoKeyUp([NotNull] MapViewNavigator navigator, Key key, ModifierKeys modifiers)
        {
            if (ReferenceEquals(navigator, null))
            {
                throw new ParameterException(nameof(navigator), navigator);
            }

            if (!Enum.IsDefined(typeof(Key), key))
            {
                throw new ParameterException(nameof(key), key);
            }

            bool result = false;

            return result;
        }

        /// <summary>
        /// Draws unmarked elements first in collection order, then the hovered one, then the
        /// selected one, so the selected element and its handles end up on top. An element that is
        /// both hovered and selected is drawn once, with both flags.
        /// </summary>
        public override void Render([NotNull] MapViewRenderer renderer, [NotNull] MapViewNavigator navigator)
        {
            if (ReferenceEquals(renderer, null))
            {
                throw new ParameterException(nameof(renderer), renderer);
            }

            if (ReferenceEquals(navigator, null))
            {
                throw new ParameterException(nameof(navigator), navigator);
            }

            foreach (MapViewElement element in this.m_Elements)
            {
                if (!ReferenceEquals(element, this.m_HoveredElement) && !ReferenceEquals(element, this.m_SelectedElement))
                {
                    element.Render(renderer, navigator);
                }
            }

            if (!ReferenceEquals(this.m_HoveredElement, null) && !ReferenceEquals(this.m_HoveredElement, this.m_SelectedElement))
            {
                this.m_HoveredElement.Render(renderer, navigator, MapViewSelectableElement.VisualStateFlags.Hovered);
            }

            if (!ReferenceEquals(this.m_SelectedElement, null))
            {
                if (ReferenceEquals(this.m_SelectedElement, this.m_HoveredElement))
                {
                    this.m_SelectedElement.Render(renderer, navigator, MapViewSelectableElement.VisualStateFlags.Hovered | MapViewSelectableElement.VisualStateFlags.Selected);
                }
                else
                {
                    this.m_SelectedElement.Render(renderer, navigator, MapViewSelectableElement.VisualStateFlags.Selected);
                }

                // Handle points are every polyline vertex, or the four corners of a rectangle or
                // text box. Text has no line thickness here, so its handles use the default of 1.
                List<Point> list = new List<Point>();

                double thickness = 1.0;

                switch (this.m_SelectedElement)
                {
                    case MapViewPaintPolylineElement polylineElement:
                        list.AddRange(polylineElement.Points);
                        thickness = polylineElement.LineThickness;
                        break;
                    case MapViewPaintRectangleElement rectangleElement:
                        list.Add(rectangleElement.Rect.TopLeft);
                        list.Add(rectangleElement.Rect.TopRight);
                        list.Add(rectangleElement.Rect.BottomLeft);
                        list.Add(rectangleElement.Rect.BottomRight);
                        thickness = rectangleElement.LineThickness;
                        break;
                    case MapViewPaintTextElement textElement:
                        list.Add(textElement.Bounds.TopLeft);
                        list.Add(textElement.Bounds.TopRight);
                        list.Add(textElement.Bounds.BottomLeft);
                        list.Add(textElement.Bounds.BottomRight);
                        break;
                }

                // Each handle is three filled concentric circles drawn largest first, with radii
                // based on 7, 6 and 4. The middle circle in the second colour leaves a ring of the
                // first colour around a centre of the first colour. The outer radius uses the same
                // formula as the polyline grab test, so the drawn handle matches the grab area.
                // Example: thickness 2 at scale 1 gives radii 8, 7 and 5.
                Brush brush = new SolidColorBrush(Color.FromArgb(0xff, 0x00, 0x78, 0xd8));

                double radius = Math.Max(7.0, (0.5 * thickness + 7.0) * navigator.Scale);

                foreach (Point point in list)
                {
                    renderer.Context.DrawEllipse(brush, null, navigator.GetTargetCoords(point), radius, radius);
                }

                brush = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xff, 0xff));

                radius = Math.Max(6.0, (0.5 * thickness + 6.0) * navigator.Scale);

                foreach (Point point in list)
                {
                    renderer.Context.DrawEllipse(brush, null, navigator.GetTargetCoords(point), radius, radius);
                }

                brush = new SolidColorBrush(Color.FromArgb(0xff, 0x00, 0x78, 0xd8));

                radius = Math.Max(4.0, (0.5 * thickness + 4.0) * navigator.Scale);

                foreach (Point point in list)
                {
                    renderer.Context.DrawEllipse(brush, null, navigator.GetTargetCoords(point), radius, radius);
                }
            }
        }
    }
}
