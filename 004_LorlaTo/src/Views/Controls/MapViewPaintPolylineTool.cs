/*
 * Lets the user draw a polyline on the map view by clicking or dragging vertices, then turns the
 * finished vertex list into a MapViewPaintPolylineElement added to the shared element collection.
 * Hovering yields a drag capture request carrying a LineConstructor; DragBegin appends its point
 * as a vertex, DragContinue moves that vertex, and DragEnd finishes the line when the new vertex
 * repeats the one before it. A right click, Escape or deactivation also finishes the line.
 * Vertices are held in origin coordinates and converted to target coordinates only in Render,
 * which draws the committed elements and then the line in progress plus a cursor preview.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.UI.Rendering;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using BaseFramework.Core.Survey.Processing;

namespace LorlaTo.Views.Controls
{
	public class MapViewPaintPolylineTool : MapViewTool
	{
		/// <summary>
		/// Shared collection that receives finished polylines; Render draws every element in it
		/// before the line being drawn.
		/// </summary>
		private readonly MapViewElementCollection m_Elements;

		/// <summary>
		/// Vertices of the polyline in progress, in origin coordinates; emptied each time
		/// CreateElement runs.
		/// </summary>
		private readonly List<Point> m_Points;

		/// <summary>
		/// Clamped origin-space hover position, drawn as a trailing preview vertex; null when no
		/// mouse position is known or after DragBegin hides it.
		/// </summary>
		private Point? m_CursorPosition;

		private double m_LineThickness;

		private DashStyle m_LineDashStyle;

		private Brush m_LineBrush;

		public double LineThickness
		{
			get => this.m_LineThickness;
			set
			{
				// Rejects zero, negative, NaN and infinite widths, because the width is halved
				// into a clamping margin and scaled into a pixel width when drawing.
				if (value <= 0.0 || Double.IsNaN(value) || Double.IsInfinity(value))
					throw new PropertyAssignmentException(value, nameof(LineThickness));
				if (this.m_LineThickness != value)
				{
					this.m_LineThickness = value;

					this.RaiseInvalidatedEvent();
				}
			}
		}

		public DashStyle LineDashStyle
		{
			get => this.m_LineDashStyle;
			set
			{
				if (value == null)
					throw new PropertyAssignmentException(value, nameof(LineDashStyle));
				// Reference comparison: a distinct DashStyle instance with equal dashes still
				// counts as a change and triggers a redraw.
				if ((object)this.m_LineDashStyle != (object)value)
				{
					this.m_LineDashStyle = value;

					this.RaiseInvalidatedEvent();
				}
			}
		}

		public Brush LineBrush
		{
			get => this.m_LineBrush;
			set
			{
				if ((object)this.m_LineBrush != (object)value)
				{
					this.m_LineBrush = value;

					this.RaiseInvalidatedEvent();
				}
			}
		}

		public MapViewPaintPolylineTool(MapViewElementCollection collection)
		{
			if (collection == null)
				throw new ParameterException(nameof(collection), collection);

			this.m_Elements = collection;
			this.m_Points = new List<Point>();

			this.m_CursorPosition = null;

			// These defaults apply until the properties are set; CreateElement copies the current
			// values, so later changes affect only the preview and polylines created afterwards.
			this.m_LineThickness = 1.0;
			this.m_LineDashStyle = System.Windows.Media.DashStyles.Solid;
			this.m_LineBrush = System.Windows.Media.Brushes.Black;
		}

		public override void Deactivate(MapView control)
		{
			if (control == null)
				throw new ParameterException(nameof(control), control);

			// Switching away from the tool commits the pending polyline instead of leaving it half
			// drawn.
			this.CreateElement();
		}

		private void CreateElement()
		{
			// A polyline needs at least two vertices; with zero or one the points are discarded
			// without adding an element.
			if (2 <= this.m_Points.Count)
			{
				MapViewPaintPolylineElement element = new MapViewPaintPolylineElement();
				element.LineThickness = this.m_LineThickness;
				element.LineDashStyle = this.m_LineDashStyle;
				element.LineBrush = this.m_LineBrush;

				foreach (Point point in this.m_Points)
					element.Points.Add(point);

				this.m_Elements.Add(element);
			}

			// Clearing and invalidating happen on every call, so the preview disappears whether or
			// not an element was created.
			this.m_Points.Clear();

			this.RaiseInvalidatedEvent();
		}

		public override DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
		{
			if (navigator == null)
				throw new ParameterException(nameof(navigator), navigator);

			DragCaptureRequest request = null;

			if (position.HasValue)
			{
				Point mousePosition = position.Value;

				Point originatingMousePosition = navigator.GetOriginCoords(mousePosition);

				Rect originSpace = navigator.OriginRectangle;
				// Shrinking the origin rectangle by half the line thickness keeps the stroke
				// inside the map: thickness 4 and origin rectangle (0,0,100,100) give (2,2,96,96),
				// so a hover at (-5,50) clamps to (2,50).
				originSpace.Inflate(-0.5 * this.m_LineThickness, -0.5 * this.m_LineThickness);

				originatingMousePosition.X = Math.Max(originSpace.Left, Math.Min(originatingMousePosition.X, originSpace.Right));
				originatingMousePosition.Y = Math.Max(originSpace.Top, Math.Min(originatingMousePosition.Y, originSpace.Bottom));

				// A fresh LineConstructor seeded with the clamped point becomes the drag context
				// that DragBegin and the later drag calls receive.
				LineConstructor constructor = new LineConstructor(originatingMousePosition);
				request = this.CreateDragCaptureRequest(Cursors.Cross, constructor);

				// Invalidates only when the preview point moves, so a resting mouse causes no
				// repaint.
				if (this.m_CursorPosition != originatingMousePosition)
				{
					this.m_CursorPosition = originatingMousePosition;

					this.RaiseInvalidatedEvent();
				}
			}
			else
			{
				// The mouse has left the view: drop the preview vertex once.
				if (this.m_CursorPosition.HasValue)
				{
					this.m_CursorPosition = null;

					this.RaiseInvalidatedEvent();
				}
			}

			return request;
		}

		protected override void DragBegin(DragCaptureRequest request, MapViewNavigator navigator, Point position)
		{
			if (request == null)
				throw new ParameterException(nameof(request), request);

			if (navigator == null)
				throw new ParameterException(nameof(navigator), navigator);

			LineConstructor constructor = request.Context as LineConstructor;

			if (constructor != null)
			{
				// The clamped hover point becomes a new vertex, and the preview is hidden so it is
				// not drawn again on top of it.
				this.m_Points.Add(constructor.Current);
				this.m_CursorPosition = null;

				this.RaiseInvalidatedEvent();
			}
		}

		protected override void DragContinue(DragCaptureRequest request, MapViewNavigator navigator, Vector offset)
		{
			if (request == null)
				throw new ParameterException(nameof(request), request);

			if (navigator == null)
				throw new ParameterException(nameof(navigator), navigator);

			LineConstructor constructor = request.Context as LineConstructor;

			if (constructor != null)
			{
				Rect originSpace = navigator.OriginRectangle;
				originSpace.Inflate(-0.5 * this.m_LineThickness, -0.5 * this.m_LineThickness);

				// The offset arrives in target units; dividing by the scale converts it to origin
				// units, e.g. 10 pixels at scale 2 moves 5 units. Current keeps the unclamped sum
				// so the vertex tracks the mouse again after it comes back from beyond the edge.
				constructor.Current += offset / navigator.Scale;

				Point value = constructor.Current;
				value.X = Math.Max(originSpace.Left, Math.Min(value.X, originSpace.Right));
				value.Y = Math.Max(originSpace.Top, Math.Min(value.Y, originSpace.Bottom));

				// Only the clamped copy is stored, overwriting the vertex added in DragBegin.
				this.m_Points[this.m_Points.Count - 1] = value;

				this.RaiseInvalidatedEvent();
			}
		}

		protected override void DragEnd(DragCaptureRequest request, MapViewNavigator navigator, Point position)
		{
			if (request == null)
				throw new ParameterException(nameof(request), request);

			if (navigator == null)
				throw new ParameterException(nameof(navigator), navigator);

			if (request.Context is LineConstructor)
			{
				// Remove redundant points
				if ((2 <= this.m_Points.Count) && (object.Equals(this.m_Points[this.m_Points.Count - 2], this.m_Points[this.m_Points.Count - 1])))
				{
					// A click that lands the new vertex on the previous one acts as the finish
					// gesture: vertices (10,10),(30,20) plus another click at (30,20) drop the
					// duplicate and commit the two-vertex line.
					this.m_Points.RemoveAt(this.m_Points.Count - 1);
					this.CreateElement();
				}
			}
		}

		public override bool DoMouseRightButtonClick(MapViewNavigator navigator, Point position, bool isDoubleClick)
		{
			if (navigator == null)
				throw new ParameterException(nameof(navigator), navigator);

			bool isHandled = false;

			if (!isDoubleClick)
			{
				// A single right click commits the line; a double click is left unhandled.
				this.CreateElement();
				isHandled = true;
			}

			return isHandled;
		}

		public override bool DoKeyDown(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
		{
			if (navigator == null)
				throw new ParameterException(nameof(navigator), navigator);

			if (!Enum.IsDefined(typeof(Key), key))
				throw new ParameterException(nameof(key), key);

			bool isHandled = false;

			// Escape acts only while the hover preview exists; DragBegin clears it, so Escape
			// during a drag does nothing.
			if ((key == Key.Escape) && this.m_CursorPosition.HasValue)
			{
				this.CreateElement();
			}

			return isHandled;
		}

		public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
		{
			if (renderer == null)
				throw new ParameterException(nameof(renderer), renderer);

			if (navigator == null)
				throw new ParameterException(nameof(navigator), navigator);

			// Committed elements are drawn before the clip is pushed, so the preview lies on top
			// of them.
			foreach (MapViewElement e in this.m_Elements)
			{
				e.Render(renderer, navigator);
			}

			RectangleGeometry originPermitted = new RectangleGeometry(navigator.GetTargetCoords(navigator.OriginRectangle));
			RectangleGeometry targetPermitted = new RectangleGeometry(navigator.TargetRectangle);

			// Clip to the part of the target area covered by the origin rectangle; the matching
			// Pop ends the method.
			Geometry geometry = Geometry.Combine(originPermitted, targetPermitted, GeometryCombineMode.Intersect, null);
			renderer.Context.PushClip(geometry);

			// Committed vertices plus the hover point, so the next segment follows the cursor
			// before it is clicked.
			List<Point> points = new List<Point>(this.m_Points.Count + 1);
			if (this.m_Points.Count != 0)
				points.AddRange(this.m_Points);

			if (this.m_CursorPosition.HasValue)
				points.Add(this.m_CursorPosition.Value);

			// Pixel width, rounded and at least 1: thickness 1.0 at scale 0.4 rounds to 0 and is
			// raised to 1; at scale 2.6 it gives 3.
			double lineThickness = Math.Max(1.0, Math.Round(this.m_LineThickness * navigator.Scale));

			// A lone vertex, or only the hover point, is drawn as a filled dot whose diameter
			// equals the pixel width.
			if (points.Count == 1)
			{
				Point point = navigator.GetTargetCoords(points[0]);

				renderer.Context.DrawEllipse(this.m_LineBrush, null, point, 0.5 * lineThickness, 0.5 * lineThickness);
			}
			else if (2 <= points.Count)
			{
				PathGeometry pathGeometry = new PathGeometry();

				PathFigure pathFigure = new PathFigure();
				pathFigure.StartPoint = navigator.GetTargetCoords(points[0]);
				pathFigure.IsClosed = false;

				// Each further vertex adds one straight segment; the figure stays open, so the
				// last vertex is not joined back to the first.
				for (int index = 1; index < points.Count; index++)
				{
					LineSegment pathSegment = new LineSegment();
					pathSegment.Point = navigator.GetTargetCoords(points[index]);
					pathSegment.IsSmoothJoin = false;
					pathSegment.IsStroked = true;

					pathFigure.Segments.Add(pathSegment);
				}

				pathGeometry.Figures.Add(pathFigure);

				// Built each frame from the current settings, with square caps and round joins.
				Pen pen = new Pen(this.m_LineBrush, lineThickness);
				pen.DashStyle = this.m_LineDashStyle;
				pen.DashCap = PenLineCap.Square;
				pen.StartLineCap = PenLineCap.Square;
				pen.LineJoin = PenLineJoin.Round;
				pen.EndLineCap = PenLineCap.Square;

				renderer.Context.DrawGeometry(null, pen, pathGeometry);
			}
			
			renderer.Context.Pop();
		}

		/// <summary>
		/// Drag context holding the vertex position in origin coordinates; mutable so DragContinue
		/// can accumulate offsets into it.
		/// </summary>
		private class LineConstructor
		{
			private Point m_Current;

			public Point Current
			{
				get => this.m_Current;
				set => this.m_Current = value;
			}

			public LineConstructor(Point current)
			{
				this.m_Current = current;
			}
		}
	}
}
