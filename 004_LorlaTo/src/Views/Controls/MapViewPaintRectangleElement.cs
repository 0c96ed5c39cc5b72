/*
 * Stores one painted rectangle in origin coordinates and draws it as a stroked outline,
 * highlighted while hovered or selected. Render rebuilds the target-space geometry and pen each
 * time and keeps them, and Contains hit-tests against those, so hit testing reflects the last
 * render and reports no hit before the first one.
 */
using System;
using System.Runtime.CompilerServices;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Survey.Results;
using BaseFramework.Core.UI.Rendering;
using BaseFramework.Core.Survey;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Core.Survey.Processing;

namespace LorlaTo.Views.Controls
{
	public class MapViewPaintRectangleElement : MapViewSelectableElement
	{
		private double m_LineThickness;

		private DashStyle m_LineDashStyle;

		private Brush m_LineBrush;

		/// <summary>
		/// Rectangle along the centre line of the stroke, in origin coordinates.
		/// </summary>
		private Rect m_Rect;

		/// <summary>
		/// Geometry and pen from the most recent Render, in target coordinates; both stay null
		/// until then.
		/// </summary>
		private Geometry m_Geometry;

		private Pen m_Pen;

		public override Rect Bounds
		{
			get
			{
				Rect bounds = this.m_Rect;
				// Bounds include the half of the stroke outside the centre line: thickness 2 and
				// Rect (10,10,20,20) give (9,9,22,22).
				bounds.Inflate(0.5 * this.m_LineThickness, 0.5 * this.m_LineThickness);

				return bounds;
			}
			set
			{
				// The setter removes the same margin, so assigning a Bounds value back yields the
				// same Rect.
				value.Inflate(-0.5 * this.m_LineThickness, -0.5 * this.m_LineThickness);

				if (this.m_Rect != value)
				{
					this.m_Rect = value;

					this.RaiseInvalidatedEvent();
				}
			}
		}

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

		public Rect Rect
		{
			get => this.m_Rect;
			set
			{
				if (this.m_Rect != value)
				{
					this.m_Rect = value;

					this.RaiseInvalidatedEvent();
				}
			}
		}

		public MapViewPaintRectangleElement()
		{
			// Defaults
			this.m_LineThickness = 1.0;
			this.m_LineDashStyle = System.Windows.Media.DashStyles.Solid;
			this.m_LineBrush = System.Windows.Media.Brushes.Black;

			this.m_Rect = new Rect(0.0, 0.0, 0.0, 0.0);

			this.m_Geometry = null;
			this.m_Pen = null;
		}

		public override bool Contains(Point position)
		{
			// StrokeContains tests only the outline band, so a point well inside the rectangle is
			// not a hit.
			return (this.m_Geometry != null) && this.m_Geometry.StrokeContains(this.m_Pen, position);
		}

		public override void Render(MapViewRenderer renderer, MapViewNavigator navigator, VisualStateFlags state)
		{
			if (renderer == null)
				throw new ParameterException(nameof(renderer), renderer);

			if (navigator == null)
				throw new ParameterException(nameof(navigator), navigator);

			RectangleGeometry originPermitted = new RectangleGeometry(navigator.GetTargetCoords(navigator.OriginRectangle));
			RectangleGeometry targetPermitted = new RectangleGeometry(navigator.TargetRectangle);

			Geometry geometry = Geometry.Combine(originPermitted, targetPermitted, GeometryCombineMode.Intersect, null);
			renderer.Context.PushClip(geometry);

			Rect renderRect = navigator.GetTargetCoords(this.m_Rect);
			{
				// Catch the clicks
				this.m_Geometry = new RectangleGeometry(renderRect);
				this.m_Geometry.Freeze();
			}

			// Scaled, rounded and at least one pixel wide, the same rule the paint tools use.
			double lineThickness = Math.Max(1.0, Math.Round(this.m_LineThickness * navigator.Scale));
			// Odd pixel widths get a half-pixel shift so the guidelines land the stroke on whole
			// pixels: width 3 gives 0.5, width 2 gives 0.
			double correction = ((lineThickness % 2.0) == 1.0)
				? 0.5
				: 0.0;

			Brush brush;
			// Hovered or selected rectangles use a fixed highlight colour in place of the line
			// brush.
			if (state.HasFlag(VisualStateFlags.Hovered) || state.HasFlag(VisualStateFlags.Selected))
			{
				brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0x00, 0x78, 0xD8));
			}
			else
			{
				brush = this.m_LineBrush;
			}

			Pen pen = new Pen(brush, lineThickness);
			pen.DashStyle = this.m_LineDashStyle;
			pen.DashCap = PenLineCap.Square;
			pen.StartLineCap = PenLineCap.Square;
			pen.LineJoin = PenLineJoin.Round;
			pen.EndLineCap = PenLineCap.Square;
			// Kept for Contains, so hit testing uses the same width as the drawing.
			this.m_Pen = pen;
			{
				this.m_Pen.Freeze();
			}

			// Create guideline set for optimal render of line
			GuidelineSet guidelines = new GuidelineSet();
			guidelines.GuidelinesX.Add(renderRect.Left + correction);
			guidelines.GuidelinesX.Add(renderRect.Right + correction);
			guidelines.GuidelinesY.Add(renderRect.Top + correction);
			guidelines.GuidelinesY.Add(renderRect.Bottom + correction);

			renderer.Context.PushGuidelineSet(guidelines);

			renderer.Context.DrawGeometry(null, pen, this.m_Geometry);

			// The first Pop removes the guideline set, the second removes the clip.
			renderer.Context.Pop();

			renderer.Context.Pop();
		}
	}
}
