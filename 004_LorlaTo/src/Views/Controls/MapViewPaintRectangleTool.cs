/*
 * Lets the user drag out a rectangle on the map view and commits it as a
 * MapViewPaintRectangleElement in the shared element collection when the drag ends. Hovering
 * yields a drag capture request holding a RectConstructor seeded with the clamped origin-space
 * point; DragBegin starts a zero-size rectangle there, DragContinue moves the opposite corner and
 * DragEnd commits. The pending rectangle and hover point stay in origin coordinates and are
 * converted to target coordinates in Render, which draws the committed elements and then the
 * pending rectangle, or a zero-size marker at the cursor.
 */
using System;
using System.Runtime.CompilerServices;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.UI.Rendering;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using BaseFramework.Core.Survey.Processing;

namespace LorlaTo.Views.Controls
{
	public class MapViewPaintRectangleTool : MapViewTool
	{
		private readonly MapViewElementCollection m_Elements;
		/// <summary>
		/// Rectangle being dragged, normalized to a non-negative size, in origin coordinates; null
		/// outside a drag.
		/// </summary>
		private Rect? m_Rect;
		/// <summary>
		/// Clamped hover point in origin coordinates, shown while no drag is active.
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

		public MapViewPaintRectangleTool(MapViewElementCollection collection)
		{
			if (collection == null)
				throw new ParameterException(nameof(collection), collection);

			this.m_Elements = collection;
			this.m_Rect = null;
			this.m_CursorPosition = null;

			this.m_LineThickness = 1.0;
			this.m_LineDashStyle = System.Windows.Media.DashStyles.Solid;
			this.m_LineBrush = System.Windows.Media.Brushes.Black;
		}

		public override void Deactivate(MapView control)
		{
			if (control == null)
				throw new ParameterException(nameof(control), control);

			// Commits any rectangle still being dragged when the tool is switched away.
			this.CreateElement();
		}

		private void CreateElement()
		{
			if (this.m_Rect.HasValue)
			{
				// Kept if either side is non-zero, so a drag along one axis commits a flat
				// rectangle; a click without movement leaves both at zero and adds nothing.
				if ((this.m_Rect.Value.Width != 0.0)
					|| (this.m_Rect.Value.Height != 0.0))
				{
					MapViewPaintRectangleElement element = new MapViewPaintRectangleElement();
					element.LineThickness = this.m_LineThickness;
					element.LineDashStyle = this.m_LineDashStyle;
					element.LineBrush = this.m_LineBrush;
					element.Rect = this.m_Rect.Value;

					this.m_Elements.Add(element);
				}
			}

			// Cleared in every case so the next drag starts fresh.
			this.m_Rect = null;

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
				// The permitted area is the origin rectangle shrunk by half the line thickness:
				// thickness 2 and origin (0,0,100,100) allow (1,1,98,98).
				originSpace.Inflate(-0.5 * this.m_LineThickness, -0.5 * this.m_LineThickness);

				originatingMousePosition.X = Math.Max(originSpace.Left, Math.Min(originatingMousePosition.X, originSpace.Right));
				originatingMousePosition.Y = Math.Max(originSpace.Top, Math.Min(originatingMousePosition.Y, originSpace.Bottom));

				// Both corners start at the clamped hover point; only End moves during the drag,
				// so Begin already lies inside the permitted area.
				RectConstructor constructor = new RectConstructor(originatingMousePosition, originatingMousePosition);
				request = this.CreateDragCaptureRequest(Cursors.Cross, constructor);

				// Repaints only when the preview point actually moves.
				if (this.m_CursorPosition != originatingMousePosition)
				{
					this.m_CursorPosition = originatingMousePosition;

					this.RaiseInvalidatedEvent();
				}
			}
			else
			{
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

			RectConstructor constructor = request.Context as RectConstructor;

			if (constructor != null)
			{
				// A zero-size start means a click without movement commits nothing in
				// CreateElement.
				this.m_Rect = new Rect(constructor.Begin, new Size(0.0, 0.0));
				// Preview hidden; the rectangle itself now marks the position.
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

			RectConstructor constructor = request.Context as RectConstructor;

			if (constructor != null)
			{
				Rect originSpace = navigator.OriginRectangle;
				originSpace.Inflate(-0.5 * this.m_LineThickness, -0.5 * this.m_LineThickness);

				// The offset is converted from target to origin units via the scale; End keeps the
				// unclamped sum so the corner follows the mouse again after it leaves and
				// re-enters the permitted area.
				constructor.End += offset / navigator.Scale;

				Point begin = constructor.Begin;
				Point end = constructor.End;
				end.X = Math.Max(originSpace.Left, Math.Min(end.X, originSpace.Right));
				end.Y = Math.Max(originSpace.Top, Math.Min(end.Y, originSpace.Bottom));

				// Normalizes so any drag direction works: Begin (50,40) and clamped end (30,60)
				// give Rect(30,40,20,20).
				this.m_Rect = new Rect(Math.Min(begin.X, end.X), Math.Min(begin.Y, end.Y), Math.Abs(end.X - begin.X), Math.Abs(end.Y - begin.Y));

				this.RaiseInvalidatedEvent();
			}
		}

		protected override void DragEnd(DragCaptureRequest request, MapViewNavigator navigator, Point position)
		{
			if (request == null)
				throw new ParameterException(nameof(request), request);

			if (navigator == null)
				throw new ParameterException(nameof(navigator), navigator);

			if (request.Context is RectConstructor)
			{
				// The rectangle is committed as soon as the mouse is released, so each drag makes
				// at most one element.
				this.CreateElement();
			}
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
				e.Render(renderer, navigator);

			RectangleGeometry originPermitted = new RectangleGeometry(navigator.GetTargetCoords(navigator.OriginRectangle));
			RectangleGeometry targetPermitted = new RectangleGeometry(navigator.TargetRectangle);
			
			// Clip to the target area covered by the origin rectangle; the final Pop removes it.
			Geometry geometry = Geometry.Combine(originPermitted, targetPermitted, GeometryCombineMode.Intersect, null);
			renderer.Context.PushClip(geometry);

			// Pixel width: scaled, rounded, at least 1.
			double lineThickness = Math.Max(1.0, Math.Round(this.m_LineThickness * navigator.Scale));
			// Half-pixel shift for odd widths so the guidelines land the stroke on whole pixels:
			// width 1 gives 0.5.
			double correction = ((lineThickness % 2.0) == 1.0)
				? 0.5
				: 0.0;

			Rect? renderRect;
			if (this.m_Rect.HasValue)
			{
				renderRect = navigator.GetTargetCoords(this.m_Rect.Value);
			}
			else
			{
                if (this.m_CursorPosition.HasValue)
                {
					Point updatePosition = navigator.GetTargetCoords(this.m_CursorPosition.Value);

					// Without a drag the hover point is drawn as a zero-size rectangle marking
					// where the next one will start.
					renderRect = new Rect(updatePosition.X, updatePosition.Y, 0.0, 0.0);
                }
				else
				{
					renderRect = null;
				}
			}

			if (renderRect.HasValue)
			{
				Pen pen = new Pen(this.m_LineBrush, lineThickness);
				pen.DashStyle = this.m_LineDashStyle;
				pen.DashCap = PenLineCap.Flat;
				pen.LineJoin = PenLineJoin.Round;

				// Create guideline set for optimal render of line
				GuidelineSet guidelines = new GuidelineSet();
				guidelines.GuidelinesX.Add(renderRect.Value.Left + correction);
				guidelines.GuidelinesX.Add(renderRect.Value.Right + correction);
				guidelines.GuidelinesY.Add(renderRect.Value.Top + correction);
				guidelines.GuidelinesY.Add(renderRect.Value.Bottom + correction);

				renderer.Context.PushGuidelineSet(guidelines);

				renderer.Context.DrawRectangle(null, pen, renderRect.Value);

				// Pops the guideline set; the clip is popped after this block.
				renderer.Context.Pop();
			}

			renderer.Context.Pop();
		}

		/// <summary>
		/// Drag context holding the fixed start corner and the moving end corner in origin
		/// coordinates.
		/// </summary>
		private class RectConstructor
		{
			private Point m_Begin;
			private Point m_End;

			public Point Begin
			{
				get => this.m_Begin;
				set => this.m_Begin = value;
			}

			public Point End
			{
				get => this.m_End;
				set => this.m_End = value;
			}

			public RectConstructor(Point begin, Point end)
			{
				this.m_Begin = begin;
				this.m_End = end;
			}
		}
	}
}
