/*
 * Base for interactive map tools, which answer mouse and key input, start drag operations and draw
 * an overlay. An overlay can also be rendered over a map image into a bitmap. A drag runs through
 * a DragCaptureRequest that the tool creates for a mouse position; the caller drives it through
 * DragBegin, DragContinue and DragEnd, and each call is forwarded to the tool's protected
 * overrides. The base members only validate arguments and return null or false, meaning nothing to
 * capture or input not handled. Invalidated lets a tool ask its host to redraw.
 */
using System;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Core.Exceptions;
using LorlaTo.Core;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace LorlaTo.Views.Controls
{
    public abstract class MapViewTool
    {
        /// <summary>
        /// One drag operation. DragBegin is allowed once, then any number of DragContinue calls,
        /// then DragEnd once; calls out of order throw StateException, and a completed request
        /// cannot be used again.
        /// </summary>
        public sealed class DragCaptureRequest
        {
            private enum StateType
            {
                Created,
                Used,
                Completed
            }
            private readonly MapViewTool m_Parent;
            private StateType m_State;
            /// <summary>
            /// Cursor shown during the drag; it is never null, and a change raises CursorChanged.
            /// </summary>
            private Cursor m_Cursor;
            /// <summary>
            /// Opaque value the tool supplies when creating the request, handed back through
            /// Context so the tool can tell its drags apart.
            /// </summary>
            private readonly object m_Context;

            public event EventHandler CursorChanged;

            public Cursor Cursor
            {
                get { return m_Cursor; }
                set
                {
                    if (value == null)
                    {
                        throw new PropertyAssignmentException(value, nameof(Cursor));
                    }
                    if (m_Cursor != value)
                    {
                        m_Cursor = value;
                        OnCursorChanged(EventArgs.Empty);
                    }
                }
            }

            public object Context
            {
                get { return m_Context; }
            }

            public DragCaptureRequest(MapViewTool parent, Cursor cursor, object context)
            {
                if (parent == null)
                {
                    throw new ParameterException(nameof(parent), parent);
                }
                if (cursor == null)
                {
                    throw new ParameterException(nameof(cursor), cursor);
                }
                m_Parent = parent;
                m_State = StateType.Created;
                m_Cursor = cursor;
                m_Context = context;
            }

            public void DragBegin(MapViewNavigator navigator, Point position)
            {
                if (navigator == null)
                {
                    throw new ParameterException(nameof(navigator), navigator);
                }
                if (m_State != StateType.Created)
                {
                    throw new StateException($"{nameof(DragBegin)} method can't be called during a state other than {nameof(StateType.Created)}.");
                }
                // The parent's handler runs before the state changes, so if it throws, the request
                // stays Created.
                m_Parent.DragBegin(this, navigator, position);
                m_State = StateType.Used;
            }

            public void DragContinue(MapViewNavigator navigator, Vector offset)
            {
                if (navigator == null)
                {
                    throw new ParameterException(nameof(navigator), navigator);
                }
                if (m_State != StateType.Used)
                {
                    throw new StateException($"{nameof(DragContinue)} method can't be called during a state other than {nameof(StateType.Used)}.");
                }
                m_Parent.DragContinue(this, navigator, offset);
            }

            public void DragEnd(MapViewNavigator navigator, Point position)
            {
                if (navigator == null)
                {
                    throw new ParameterException(nameof(navigator), navigator);
                }
                if (m_State != StateType.Used)
                {
                    throw new StateException($"{nameof(DragEnd)} method can't be called during a state other than {nameof(StateType.Used)}.");
                }
                // If the parent's DragEnd throws, the state remains Used and DragEnd can be called
                // again.
                m_Parent.DragEnd(this, navigator, position);
                m_State = StateType.Completed;
            }

            private void OnCursorChanged(EventArgs args)
            {
                CursorChanged?.Invoke(this, args);
            }
        }

        public event EventHandler Invalidated;

        protected MapViewTool()
        {
        }

        public virtual void Activate(MapView control)
        {
            if (control == null)
            {
                throw new ParameterException(nameof(control), control);
            }
        }

        public virtual void Deactivate(MapView control)
        {
            if (control == null)
            {
                throw new ParameterException(nameof(control), control);
            }
        }

        /// <summary>
        /// Returns the drag request for a mouse position, or null when the tool does not capture
        /// there; position may be null.
        /// </summary>
        public virtual DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
        {
            if (navigator == null)
            {
                throw new ParameterException(nameof(navigator), navigator);
            }
            return null;
        }

        /// <summary>
        /// Subclasses get requests bound to this tool as their parent through this method.
        /// </summary>
        protected DragCaptureRequest CreateDragCaptureRequest(Cursor cursor, object context = null)
        {
            if (cursor == null)
            {
                throw new ParameterException(nameof(cursor), cursor);
            }
            return new DragCaptureRequest(this, cursor, context);
        }

        protected virtual void DragBegin(DragCaptureRequest request, MapViewNavigator navigator, Point position)
        {
            if (request == null)
            {
                throw new ParameterException(nameof(request), request);
            }
            if (navigator == null)
            {
                throw new ParameterException(nameof(navigator), navigator);
            }
        }

        protected virtual void DragContinue(DragCaptureRequest request, MapViewNavigator navigator, Vector offset)
        {
            if (request == null)
            {
                throw new ParameterException(nameof(request), request);
            }
            if (navigator == null)
            {
                throw new ParameterException(nameof(navigator), navigator);
            }
        }

        protected virtual void DragEnd(DragCaptureRequest request, MapViewNavigator navigator, Point position)
        {
            if (request == null)
            {
                throw new ParameterException(nameof(request), request);
            }
            if (navigator == null)
            {
                throw new ParameterException(nameof(navigator), navigator);
            }
        }

        /// <summary>
        /// A true result marks the click as handled by this tool.
        /// </summary>
        public virtual bool DoMouseLeftButtonClick(MapViewNavigator navigator, Point position, bool isDoubleClick)
        {
            if (navigator == null)
            {
                throw new ParameterException(nameof(navigator), navigator);
            }
            return false;
        }

        public virtual bool DoMouseRightButtonClick(MapViewNavigator navigator, Point position, bool isDoubleClick)
        {
            if (navigator == null)
            {
                throw new ParameterException(nameof(navigator), navigator);
            }
            return false;
        }

        public virtual bool DoKeyDown(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
        {
            if (navigator == null)
            {
                throw new ParameterException(nameof(navigator), navigator);
            }
            // Rejects numeric values that are not named members of Key.
            if (!Enum.IsDefined(typeof(Key), key))
            {
                throw new ParameterException(nameof(key), key);
            }
            return false;
        }

        public virtual bool DoKeyUp(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
        {
            if (navigator == null)
            {
                throw new ParameterException(nameof(navigator), navigator);
            }
            if (!Enum.IsDefined(typeof(Key), key))
            {
                throw new ParameterException(nameof(key), key);
            }
            return false;
        }

        /// <summary>
        /// Renders the map at a chosen crop and size into a frozen 96-DPI bitmap, with the tool's
        /// overlay drawn on top. A fresh navigator uses the map's pixel size as its origin
        /// rectangle.
        /// </summary>
        public BitmapSource RenderOnBitmap(BitmapSource map, Rect? trim = null, Rect? fit = null)
        {
            if (map == null)
            {
                throw new ParameterException(nameof(map), map);
            }
            var visual = ImageManagement.CreateHighQualityDrawingVisual();
            var context = visual.RenderOpen();
            var typeface = new Typeface("Segoe UI");
            var dpiScale = new DpiScale(1, 1);
            var renderer = new MapViewRenderer(context, typeface, dpiScale);
            var navigator = new MapViewNavigator();
            navigator.OriginRectangle = new Rect(0, 0, map.PixelWidth, map.PixelHeight);
            // Two passes. The first fit picks the scale at which trim fills the fit rectangle, or
            // the map size when fit is null. The target is then shrunk to the scaled trim so the
            // bitmap covers only that area, and the second fit re-centers trim in it. Example: a
            // 1000x800 map with a 200x100 trim and no fit gives a scale of about min(5, 8) = 5 and
            // a bitmap of about 1000x500.
            if (trim != null)
            {
                navigator.TargetRectangle = fit ?? navigator.OriginRectangle;
                navigator.Fit(trim.Value);
                var rect = navigator.GetTargetCoords(trim.Value);
                navigator.TargetRectangle = new Rect(0, 0, rect.Width, rect.Height);
                navigator.Fit(trim.Value);
            }
            else if (fit != null)
            {
                // The same two passes for the whole map: scale it to fit the given rectangle, then
                // shrink the target to the scaled map so no empty margin is left.
                navigator.TargetRectangle = fit.Value;
                navigator.Fit();
                var rect = navigator.GetTargetCoords(navigator.OriginRectangle);
                navigator.TargetRectangle = new Rect(0, 0, rect.Width, rect.Height);
                navigator.Fit();
            }
            else
            {
                // With neither trim nor fit, the target equals the map size at scale 1, so the
                // bitmap has the map's own pixel size.
                navigator.TargetRectangle = navigator.OriginRectangle;
            }
            var rectOnBitmap = navigator.GetTargetCoords(navigator.OriginRectangle);
            // Rounding to whole pixels, with guidelines at the rounded corner, keeps the image
            // aligned to the bitmap's pixel grid.
            rectOnBitmap.X = Math.Round(rectOnBitmap.X);
            rectOnBitmap.Y = Math.Round(rectOnBitmap.Y);
            rectOnBitmap.Width = Math.Round(rectOnBitmap.Width);
            rectOnBitmap.Height = Math.Round(rectOnBitmap.Height);
            var guidelines = new GuidelineSet();
            guidelines.GuidelinesX.Add(rectOnBitmap.X);
            guidelines.GuidelinesY.Add(rectOnBitmap.Y);
            context.PushGuidelineSet(guidelines);
            context.DrawImage(map, rectOnBitmap);
            context.Pop();
            // The overlay is drawn after the image so it appears on top; the context must be
            // closed before the visual is rendered into the bitmap.
            Render(renderer, navigator);
            context.Close();
            // The bitmap size is the target size truncated to whole pixels.
            var renderTargetBitmap = new RenderTargetBitmap((int)navigator.TargetRectangle.Width, (int)navigator.TargetRectangle.Height, 96, 96, PixelFormats.Default);
            renderTargetBitmap.Render(visual);
            // Freezing makes the bitmap read-only and usable from other threads.
            renderTargetBitmap.Freeze();
            return renderTargetBitmap;
        }
        
        public virtual void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (renderer == null)
            {
                throw new ParameterException(nameof(renderer), renderer);
            }
            if (navigator == null)
            {
                throw new ParameterException(nameof(navigator), navigator);
            }
        }

        /// <summary>
        /// Lets subclasses signal that their rendering is out of date; OnInvalidated rejects null
        /// args before raising Invalidated.
        /// </summary>
        protected void RaiseInvalidatedEvent()
        {
            OnInvalidated(EventArgs.Empty);
        }

        protected virtual void OnInvalidated(EventArgs args)
        {
            if (args == null)
            {
                throw new ParameterException(nameof(args), args);
            }
            Invalidated?.Invoke(this, args);
        }
    }
}
