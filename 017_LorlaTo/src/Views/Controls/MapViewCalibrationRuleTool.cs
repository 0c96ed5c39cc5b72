/*
 * Puts either a calibration line or a calibration rectangle over the map, lets the user drag it,
 * and labels it with a physical value and unit set by the caller. All geometry is kept in map
 * logical coordinates. GetDragCaptureRequestForMousePosition hit-tests in target coordinates from
 * navigator.GetTargetCoords and stores the grabbed points in a transform context. DragContinue
 * adds each scaled offset to that context, clamps the result to navigator.OriginRectangle and
 * writes it back, and Render draws the current shape. RuleTypeCurrent picks the shape for all
 * three; with Unknown nothing is hit, dragged or drawn.
 */
namespace LorlaTo.Views.Controls
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Media;
	using BaseFramework.Core.Exceptions;
	using BaseFramework.Core.Utils;


	public sealed class MapViewCalibrationRuleTool : MapViewTool
	{
		// ============================== nested types ==============================

		public enum RuleType
		{
			/// <summary>
			/// Unknown passes Enum.IsDefined, so it is a valid setting: it makes the hit test
			/// return null and leaves drags and rendering as no-ops.
			/// </summary>
			Unknown,
			Line,
			Square,
		}

		private enum LineTransformType
		{
			Unknown,
			MoveBeginPoint,
			MoveEndPoint,
		}

		/// <summary>
		/// Drag state for one line endpoint. Position starts at the grabbed endpoint's logical
		/// location and keeps adding drag offsets without clamping. The endpoint is clamped from it
		/// on each step, so once dragged out of bounds it moves again only when the pointer comes
		/// back inside.
		/// </summary>
		private sealed class LineTransformContext
		{
			private readonly LineTransformType m_Type;
			private			 Point m_Position;

			public			 LineTransformType Type
			{
				get { return m_Type; }
			}

			public			 Point Position
			{
				get { return m_Position; }
				set { m_Position = value; }
			}

			public LineTransformContext(LineTransformType type, Point position)
			{
				if (!Enum.IsDefined(typeof(LineTransformType), type))
				{
					throw new ParameterException("type", type);
				}

				m_Type = type;
				m_Position = position;
			}

			public override string ToString()
			{
				return string.Format("{0}: {1} = {2} :: {3} = {4}", "LineTransformContext", "Type", m_Type, "Position", m_Position);
			}
		}

		private enum SquareTransformType
		{
			Unknown,
			Move,
			Resize,
			Width,
			Height,
		}

		/// <summary>
		/// Drag state for the rectangle. Begin is the point opposite the grab, or the top-left for
		/// Move, and End is the grabbed corner or edge point. Both stay unclamped across steps, and
		/// m_SquareRect is rebuilt from them on every step.
		/// </summary>
		private sealed class SquareTransformContext
		{
			private readonly SquareTransformType m_Type;
			private			 Point m_Begin;
			private			 Point m_End;

			public			 SquareTransformType Type
			{
				get { return m_Type; }
			}

			public			 Point Begin
			{
				get { return m_Begin; }
				set { m_Begin = value; }
			}

			public			 Point End
			{
				get { return m_End; }
				set { m_End = value; }
			}

			public SquareTransformContext(SquareTransformType type, Point begin, Point end)
			{
				if (!Enum.IsDefined(typeof(SquareTransformType), type))
				{
					throw new ParameterException("type", type);
				}

				m_Type = type;
				m_Begin = begin;
				m_End = end;
			}

			public override string ToString()
			{
				return string.Format("{0}: {1} = {2} :: {3} = {4} :: {5} = {6}", "SquareTransformContext", "Type", m_Type, "Begin", m_Begin, "End", m_End);
			}
		}


		// ============================== constants ==============================

		public static readonly Size MapLogicalSizeDefault = new Size(100.0, 100.0);

		/// <summary>
		/// Share of the map's logical size left free around the default shapes. On the 100x100
		/// default map, 0.15 gives a line from x 15 to 85 and a 70x70 rectangle at (15,15), the
		/// same values the constructor sets.
		/// </summary>
		private static readonly double s_PadPercentage = 0.15;
		private static readonly double s_Third = 1.0 / 3.0;
		private static readonly Thickness s_TextPad = new Thickness(5.0, 2.0, 5.0, 2.0);

		/// <summary>
		/// These radii are in target coordinates, because they are compared against points already
		/// passed through navigator.GetTargetCoords.
		/// </summary>
		private static readonly double s_PointHotRadius = 5.0;
		private static readonly double s_RectHotMargin = 5.0;

		/// <summary>
		/// These minimums are in map logical units, because the drag code applies them after
		/// dividing offsets by navigator.Scale.
		/// </summary>
		private static readonly double s_LineMinLength = 50.0;
		private static readonly double s_SquareEdgeMinLength = 200.0;


		// ============================== file private ==============================

		private RuleType m_RuleTypeCurrent;
		/// <summary>
		/// Logical extent used by InitRuleForMapLogicalSize to place both default shapes.
		/// </summary>
		private Size m_MapLogicalSize;
		private Brush m_PrimaryBrush;
		private Brush m_SecondaryBrush;
		private Brush m_TextBrush;

		/// <summary>
		/// Line endpoints in map logical coordinates; the length between them is LineLogicalValue.
		/// </summary>
		private Point m_LineBeginPoint;
		private Point m_LineEndPoint;
		private double m_LinePhysicalValue;
		private string m_LineUnitName;

		/// <summary>
		/// Rectangle in map logical coordinates; its area is SquareLogicalValue.
		/// </summary>
		private Rect m_SquareRect;
		private double m_SquarePhysicalValue;
		private string m_SquareUnitName;

		// ============================== events ==============================
		public event EventHandler LineLogicalValueChanged;
		public event EventHandler SquareLogicalValueChanged;

		// ============================== properties ==============================
		public RuleType RuleTypeCurrent
		{
			get { return m_RuleTypeCurrent; }
			set
			{
				// Unknown is defined, so it is accepted here and switches the tool off rather than
				// throwing.
				if (!Enum.IsDefined(typeof(RuleType), value))
				{
					throw new PropertyAssignmentException(value, "RuleTypeCurrent");
				}

				if (m_RuleTypeCurrent != value)
				{
					m_RuleTypeCurrent = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		public Size MapLogicalSize
		{
			get { return m_MapLogicalSize; }
			set
			{
				// Zero is allowed and only negative sizes are rejected. Any change re-places both
				// shapes, which throws away their dragged positions.
				if (value.Width < 0.0 || value.Height < 0.0)
				{
					throw new PropertyAssignmentException(value, "MapLogicalSize");
				}

				if (m_MapLogicalSize != value)
				{
					m_MapLogicalSize = value;
					// The shapes are reset, and their logical-value events raised, before
					// invalidation, so the redraw sees the new geometry.
					InitRuleForMapLogicalSize();
					RaiseInvalidatedEvent();
				}
			}
		}

		public Brush PrimaryBrush
		{
			get { return m_PrimaryBrush; }
			set
			{
				if (m_PrimaryBrush != value)
				{
					m_PrimaryBrush = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		public Brush SecondaryBrush
		{
			get { return m_SecondaryBrush; }
			set
			{
				if (m_SecondaryBrush != value)
				{
					m_SecondaryBrush = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		public Brush TextBrush
		{
			get { return m_TextBrush; }
			set
			{
				if (m_TextBrush != value)
				{
					m_TextBrush = value;
					RaiseInvalidatedEvent();
				}
			}
		}


		public double LineLogicalValue
		{
			get
			{
				// Euclidean length in logical units; the default line (15,50)-(85,50) gives 70.
				return (m_LineEndPoint - m_LineBeginPoint).Length;
			}
		}
		
		public double LinePhysicalValue
		{
			get { return m_LinePhysicalValue; }
			set
			{
				// NaN, infinities, zero and negative values are rejected.
				if (double.IsNaN(value) || double.IsInfinity(value) || value <= 0.0)
				{
					throw new PropertyAssignmentException(value, "LinePhysicalValue");
				}

				if (m_LinePhysicalValue != value)
				{
					m_LinePhysicalValue = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		public string LineUnitName
		{
			get { return m_LineUnitName; }
			set
			{
				// Null is rejected but empty is allowed; the render code trims the label, so an
				// empty unit shows just the number.
				if (value == null)
				{
					throw new PropertyAssignmentException(value, "LineUnitName");
				}

				if (m_LineUnitName != value)
				{
					m_LineUnitName = value;
					RaiseInvalidatedEvent();
				}
			}
		}


		public double SquareLogicalValue
		{
			get
			{
				// Area in logical units squared; the default 70x70 rectangle gives 4900.
				return (m_SquareRect.Width * m_SquareRect.Height);
			}
		}

		public double SquarePhysicalValue
		{
			get { return m_SquarePhysicalValue; }
			set
			{
				if (double.IsNaN(value) || double.IsInfinity(value) || value <= 0.0)
				{
					throw new PropertyAssignmentException(value, "SquarePhysicalValue");
				}

				if (m_SquarePhysicalValue != value)
				{
					m_SquarePhysicalValue = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		public string SquareUnitName
		{
			get { return m_SquareUnitName; }
			set
			{
				if (value == null)
				{
					throw new PropertyAssignmentException(value, "SquareUnitName");
				}

				if (m_SquareUnitName != value)
				{
					m_SquareUnitName = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		//==============================

		public MapViewCalibrationRuleTool()
			: base()
		{
			m_RuleTypeCurrent = RuleType.Unknown;
			m_MapLogicalSize = MapViewCalibrationRuleTool.MapLogicalSizeDefault;
			m_PrimaryBrush = new SolidColorBrush(Color.FromRgb(0xff, 0xcd, 0x00));
			m_SecondaryBrush = Brushes.Black;
			m_TextBrush = Brushes.Black;

			m_LineBeginPoint = new Point(15.0, 50.0);
			m_LineEndPoint = new Point(85.0, 50.0);
			m_LinePhysicalValue = 100.0;
			m_LineUnitName = string.Empty;

			m_SquareRect = new Rect(15.0, 15.0, 70.0, 70.0);
			m_SquarePhysicalValue = 100.0;
			m_SquareUnitName = string.Empty;
		}

		// ============================== file implementation ==============================
		private void InitRuleForMapLogicalSize()
		{
			// On a 1000x600 map the line runs from (150,300) to (850,300), centred vertically, and
			// the rectangle is (150,90) with size 700x420.
			m_LineBeginPoint = new Point(s_PadPercentage * m_MapLogicalSize.Width, 0.5 * m_MapLogicalSize.Height);
			m_LineEndPoint = new Point((1.0 - s_PadPercentage) * m_MapLogicalSize.Width, 0.5 * m_MapLogicalSize.Height);

			m_SquareRect = new Rect(
				x: s_PadPercentage * m_MapLogicalSize.Width,
				y: s_PadPercentage * m_MapLogicalSize.Height,
				width: (1.0 - 2.0 * s_PadPercentage) * m_MapLogicalSize.Width,
				height: (1.0 - 2.0 * s_PadPercentage) * m_MapLogicalSize.Height);

			// Both events are raised even when the new positions equal the old ones.
			OnLineLogicalValueChanged(EventArgs.Empty);
			OnSquareLogicalValueChanged(EventArgs.Empty);
		}

		public override DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
		{
			if (navigator == null)
			{
				throw new ParameterException("navigator", navigator);
			}

			DragCaptureRequest retval;

			// Only Line and Square produce a request; any other value yields null, so no drag
			// starts.
			switch (m_RuleTypeCurrent)
			{
				case RuleType.Line: retval = this.GetDragCaptureRequestForCalibrationLine(navigator, position); break;
				case RuleType.Square: retval = this.GetDragCaptureRequestForCalibrationSquare(navigator, position); break;
				default: retval = null; break;
			}

			return retval;
		}

		[SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
		private DragCaptureRequest GetDragCaptureRequestForCalibrationLine(MapViewNavigator navigator, Point? position)
		{
			DragCaptureRequest retval = null;

			if (position.HasValue)
			{
				var p = position.Value;

				// Endpoints are converted to target coordinates so the hot radius is measured in
				// the same space as the pointer position.
				var pb = navigator.GetTargetCoords(m_LineBeginPoint);
				var pe = navigator.GetTargetCoords(m_LineEndPoint);

				// The begin point is tested first, so when both endpoints lie within the radius
				// the begin point is grabbed. The context keeps the logical position, not the
				// target one.
				if ((pb - p).Length <= s_PointHotRadius)
				{
					var ctx = new LineTransformContext(LineTransformType.MoveBeginPoint, m_LineBeginPoint);
					retval = this.CreateDragCaptureRequest(Cursors.SizeAll, ctx);
				}
				else if ((pe - p).Length <= s_PointHotRadius)
				{
					var ctx = new LineTransformContext(LineTransformType.MoveEndPoint, m_LineEndPoint);
					retval = this.CreateDragCaptureRequest(Cursors.SizeAll, ctx);
				}
			}

			return retval;
		}

		[SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
		private DragCaptureRequest GetDragCaptureRequestForCalibrationSquare(MapViewNavigator navigator, Point? position)
		{
			DragCaptureRequest retval = null;

			if (position.HasValue)
			{
				var p = position.Value;
				var tr = navigator.GetTargetCoords(m_SquareRect);

				// The target rectangle is grown by the margin on every side. A press outside it
				// grabs nothing, while a press inside it always grabs a corner, an edge or the
				// interior.
				if ((tr.Left - s_RectHotMargin) <= p.X && p.X <= (tr.Right + s_RectHotMargin) && (tr.Top - s_RectHotMargin) <= p.Y && p.Y <= (tr.Bottom + s_RectHotMargin))
				{
					// Left is tested before right and top before bottom, so on a rectangle
					// narrower than two margins the left or top side wins. Corners come before
					// plain edges. For a corner, Begin is the opposite corner, which stays fixed,
					// and End is the grabbed one.
					if (Math.Abs(tr.Left - p.X) <= s_RectHotMargin)
					{
						if (Math.Abs(tr.Top - p.Y) <= s_RectHotMargin)
						{
							var ctx = new SquareTransformContext(SquareTransformType.Resize, m_SquareRect.BottomRight, m_SquareRect.TopLeft);
							retval = this.CreateDragCaptureRequest(Cursors.SizeNWSE, ctx);
						}
						else if (Math.Abs(tr.Bottom - p.Y) <= s_RectHotMargin)
						{
							var ctx = new SquareTransformContext(SquareTransformType.Resize, m_SquareRect.TopRight, m_SquareRect.BottomLeft);
							retval = this.CreateDragCaptureRequest(Cursors.SizeNESW, ctx);
						}
						else
						{
							// Left edge: End is the bottom-left corner and only its X changes
							// during the drag, so the height is kept from Begin and End.
							var ctx = new SquareTransformContext(SquareTransformType.Width, m_SquareRect.TopRight, m_SquareRect.BottomLeft);
							retval = this.CreateDragCaptureRequest(Cursors.SizeWE, ctx);
						}
					}
					else if (Math.Abs(tr.Right - p.X) <= s_RectHotMargin)
					{
						if (Math.Abs(tr.Top - p.Y) <= s_RectHotMargin)
						{
							var ctx = new SquareTransformContext(SquareTransformType.Resize, m_SquareRect.BottomLeft, m_SquareRect.TopRight);
							retval = this.CreateDragCaptureRequest(Cursors.SizeNESW, ctx);
						}
						else if (Math.Abs(tr.Bottom - p.Y) <= s_RectHotMargin)
						{
							var ctx = new SquareTransformContext(SquareTransformType.Resize, m_SquareRect.TopLeft, m_SquareRect.BottomRight);
							retval = this.CreateDragCaptureRequest(Cursors.SizeNWSE, ctx);
						}
						else
						{
							var ctx = new SquareTransformContext(SquareTransformType.Width, m_SquareRect.TopLeft, m_SquareRect.BottomRight);
							retval = this.CreateDragCaptureRequest(Cursors.SizeWE, ctx);
						}
					}
					else if (Math.Abs(tr.Top - p.Y) <= s_RectHotMargin)
					{
						// Top edge: End is the top-right corner and only its Y changes during the
						// drag.
						var ctx = new SquareTransformContext(SquareTransformType.Height, m_SquareRect.BottomLeft, m_SquareRect.TopRight);
						retval = this.CreateDragCaptureRequest(Cursors.SizeNS, ctx);
					}
					else if (Math.Abs(tr.Bottom - p.Y) <= s_RectHotMargin)
					{
						var ctx = new SquareTransformContext(SquareTransformType.Height, m_SquareRect.TopLeft, m_SquareRect.BottomRight);
						retval = this.CreateDragCaptureRequest(Cursors.SizeNS, ctx);
					}
					else
					{
						// Interior: both corners are shifted together, so the size is kept and
						// only the position changes.
						var ctx = new SquareTransformContext(SquareTransformType.Move, m_SquareRect.TopLeft, m_SquareRect.BottomRight);
						retval = this.CreateDragCaptureRequest(Cursors.SizeAll, ctx);
					}
				}
			}

			return retval;
		}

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

			switch (m_RuleTypeCurrent)
			{
				case RuleType.Line:
					this.DragContinueForCalibrationLine(request, navigator, offset);
					break;
				case RuleType.Square:
					this.DragContinueForCalibrationSquare(request, navigator, offset);
					break;
			}
		}

		private void DragContinueForCalibrationLine(DragCaptureRequest request, MapViewNavigator navigator, Vector offset)
		{
			var ctx = request.Context as LineTransformContext;

			if (ctx != null)
			{
				var logicalBounds = navigator.OriginRectangle;

				// Dividing by Scale turns the offset into logical units; with Scale 2, an offset
				// of (10,0) moves the point 5 units. Point is a struct, so the clamping below
				// changes p and leaves ctx.Position unclamped.
				ctx.Position += offset / navigator.Scale;
				var p = ctx.Position;
				p.X = Math.Max(logicalBounds.Left, Math.Min(p.X, logicalBounds.Right));
				p.Y = Math.Max(logicalBounds.Top, Math.Min(p.Y, logicalBounds.Bottom));

				// Keeps lp2 at least s_LineMinLength from the fixed point lp1. If the line is too
				// short, lp2 is pushed out along the same direction to exactly 50 units: lp1
				// (100,100) with lp2 (110,100) gives 100 + 50/10*10, so lp2 becomes (150,100). If
				// that crosses a bound, lp2 is set on that bound and the other coordinate is
				// recomputed so the length stays 50.
				Func<Point, Point, Rect, Point> ensureCalibrationLineLengthNotLessThanMin = (lp1, lp2, lbounds) =>
				{
					if ((lp2 - lp1).Length < s_LineMinLength)
					{
						lp2 = lp1 + s_LineMinLength / (lp2 - lp1).Length * (lp2 - lp1);

						if (lp1.X - lbounds.Left < lp1.X - lp2.X)
						{
							lp2.X = lbounds.Left;
							// Math.Sign(2*Math.Sign(d)+1) is +1 when d >= 0 and -1 when d < 0, so
							// the new Y keeps the old side of lp1 and uses the positive side when
							// the two points were level.
							lp2.Y = lp1.Y + Math.Sign(2 * Math.Sign(lp2.Y - lp1.Y) + 1) * Math.Sqrt(Math.Pow(s_LineMinLength, 2.0) - Math.Pow(lp1.X - lbounds.Left, 2.0));
						}

						if (lbounds.Right - lp1.X < lp2.X - lp1.X)
						{
							lp2.X = lbounds.Right;
							lp2.Y = lp1.Y + Math.Sign(2 * Math.Sign(lp2.Y - lp1.Y) + 1) * Math.Sqrt(Math.Pow(s_LineMinLength, 2.0) - Math.Pow(lbounds.Right - lp1.X, 2.0));
						}

						if (lp1.Y - lbounds.Top < lp1.Y - lp2.Y)
						{
							lp2.Y = lbounds.Top;
							lp2.X = lp1.X + Math.Sign(2 * Math.Sign(lp2.X - lp1.X) + 1) * Math.Sqrt(Math.Pow(s_LineMinLength, 2.0) - Math.Pow(lp1.Y - lbounds.Top, 2.0));
						}

						if (lbounds.Bottom - lp1.Y < lp2.Y - lp1.Y)
						{
							lp2.Y = lbounds.Bottom;
							lp2.X = lp1.X + Math.Sign(2 * Math.Sign(lp2.X - lp1.X) + 1) * Math.Sqrt(Math.Pow(s_LineMinLength, 2.0) - Math.Pow(lbounds.Bottom - lp1.Y, 2.0));
						}
					}

					return lp2;
				};

				switch (ctx.Type)
				{
					case LineTransformType.MoveBeginPoint:
						// This equality check is needed because the lambda divides by the distance
						// between the two points, which would be zero here. The fixed endpoint is
						// passed first so that only the dragged one is adjusted.
						if (m_LineEndPoint != p)
						{
							m_LineBeginPoint = ensureCalibrationLineLengthNotLessThanMin(m_LineEndPoint, p, logicalBounds);
						}
						break;
					case LineTransformType.MoveEndPoint:
						if (m_LineBeginPoint != p)
						{
							m_LineEndPoint = ensureCalibrationLineLengthNotLessThanMin(m_LineBeginPoint, p, logicalBounds);
						}
						break;
				}

				// Raised on every drag step, whether or not the endpoint moved.
				this.OnLineLogicalValueChanged(EventArgs.Empty);
				this.RaiseInvalidatedEvent();
			}
		}

		private void DragContinueForCalibrationSquare(DragCaptureRequest request, MapViewNavigator navigator, Vector offset)
		{
			var ctx = request.Context as SquareTransformContext;

			if (ctx != null)
			{
				var logicalBounds = navigator.OriginRectangle;

				// First step: the offset is added to the context by kind. Move shifts both points,
				// Resize shifts End, and Width or Height shift only End.X or End.Y.
				switch (ctx.Type)
				{
					case SquareTransformType.Move:
						ctx.Begin += offset / navigator.Scale;
						ctx.End += offset / navigator.Scale;
						break;
					case SquareTransformType.Resize:
						ctx.End += offset / navigator.Scale;
						break;
					case SquareTransformType.Width:
						ctx.End = new Point(ctx.End.X + offset.X / navigator.Scale, ctx.End.Y);
						break;
					case SquareTransformType.Height:
						ctx.End = new Point(ctx.End.X, ctx.End.Y + offset.Y / navigator.Scale);
						break;
				}

				var pb = ctx.Begin;
				var pe = ctx.End;

				// Second step works on copies and forces at least s_SquareEdgeMinLength along each
				// axis that is being dragged, keeping the side End is on, then clamps to the
				// bounds. With pb.X 500, pe.X 550 becomes 700 and pe.X 400 becomes 300. Move is
				// not clamped here.
				switch (ctx.Type)
				{
					case SquareTransformType.Resize:
						pe.X = Math.Max(logicalBounds.Left, Math.Min(pb.X + Math.Sign(2 * Math.Sign(pe.X - pb.X) + 1) * Math.Max(Math.Abs(pe.X - pb.X), s_SquareEdgeMinLength), logicalBounds.Right));
						pe.Y = Math.Max(logicalBounds.Top, Math.Min(pb.Y + Math.Sign(2 * Math.Sign(pe.Y - pb.Y) + 1) * Math.Max(Math.Abs(pe.Y - pb.Y), s_SquareEdgeMinLength), logicalBounds.Bottom));
						break;
					case SquareTransformType.Width:
						pe.X = Math.Max(logicalBounds.Left, Math.Min(pb.X + Math.Sign(2 * Math.Sign(pe.X - pb.X) + 1) * Math.Max(Math.Abs(pe.X - pb.X), s_SquareEdgeMinLength), logicalBounds.Right));
						break;
					case SquareTransformType.Height:
						pe.Y = Math.Max(logicalBounds.Top, Math.Min(pb.Y + Math.Sign(2 * Math.Sign(pe.Y - pb.Y) + 1) * Math.Max(Math.Abs(pe.Y - pb.Y), s_SquareEdgeMinLength), logicalBounds.Bottom));
						break;
				}

				// The rectangle is rebuilt with edges of at least 200 and then shifted inside the
				// bounds. With bounds from 0, pb.X 100 and pe.X clamped to 0, the width is forced
				// to 200 and X stays 0, so the side that was at 100 moves out to 200. For Move,
				// this shift is what stops the rectangle at the edges.
				var rect = new Rect();
				rect.Width = Math.Max(s_SquareEdgeMinLength, Math.Abs(pe.X - pb.X));
				rect.Height = Math.Max(s_SquareEdgeMinLength, Math.Abs(pe.Y - pb.Y));
				rect.X = Math.Max(logicalBounds.Left, Math.Min(Math.Min(pb.X, pe.X), logicalBounds.Right - rect.Width));
				rect.Y = Math.Max(logicalBounds.Top, Math.Min(Math.Min(pb.Y, pe.Y), logicalBounds.Bottom - rect.Height));
				m_SquareRect = rect;

				this.OnSquareLogicalValueChanged(EventArgs.Empty);
				this.RaiseInvalidatedEvent();

				// The unclamped context points are read again, so the cursor follows the pointer
				// even while the rectangle is held at a bound.
				pb = ctx.Begin;
				pe = ctx.End;

				// The cursor depends on which diagonal End lies on as seen from Begin. Dragging
				// the top-left corner past the fixed bottom-right corner to the right makes dx
				// positive and dy negative, which switches the cursor to NESW. A zero difference
				// gives NWSE.
				if (ctx.Type == SquareTransformType.Resize)
				{
					request.Cursor = Math.Sign(pe.X - pb.X) * Math.Sign(pe.Y - pb.Y) < 0 ? Cursors.SizeNESW : Cursors.SizeNWSE;
                }
			}
		}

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

			switch (m_RuleTypeCurrent)
			{
				case RuleType.Line:
					this.RenderCalibrationLine(renderer, navigator);
					break;
				case RuleType.Square:
					this.RenderCalibrationSquare(renderer, navigator);
					break;
			}
		}

		private void RenderCalibrationLine(MapViewRenderer renderer, MapViewNavigator navigator)
		{
			// Endpoints are converted to target coordinates so that the 2.0 pen width and the 5.0
			// dot radius are in target units.
			var pb = navigator.GetTargetCoords(m_LineBeginPoint);
			var pe = navigator.GetTargetCoords(m_LineEndPoint);

			var pen = new Pen(this.m_PrimaryBrush, 2.0);
			pen.StartLineCap = PenLineCap.Flat;
			pen.EndLineCap = PenLineCap.Flat;
			renderer.Context.DrawLine(pen, pb, pe);

			renderer.Context.DrawEllipse(this.m_PrimaryBrush, null, pb, 5.0, 5.0);
			renderer.Context.DrawEllipse(this.m_PrimaryBrush, null, pe, 5.0, 5.0);

			// With a value of 2.5 and unit "m", the label is "2.5 m"; with an empty unit, Trim
			// removes the trailing space.
			var text = renderer.GetFormattedText(string.Format("{0:#0.##} {1}", m_LinePhysicalValue, m_LineUnitName).Trim(), renderer.TypefaceDefault, 14.0, m_TextBrush);
			var textBoxSize = new Size(text.Width + s_TextPad.Left + s_TextPad.Right, text.Height + s_TextPad.Top + s_TextPad.Bottom);

			var lineRect = new Rect(pb, pe);
			var textBoxRect = new Rect(
				lineRect.X + 0.5 * lineRect.Width - 0.5 * textBoxSize.Width,
				lineRect.Y + 0.5 * lineRect.Height - 0.5 * textBoxSize.Height,
				textBoxSize.Width, textBoxSize.Height);
			var point = new Point(textBoxRect.Left + s_TextPad.Left, textBoxRect.Top + s_TextPad.Top);

			// The label is centred on the middle of the line's bounding box. It is drawn when it
			// fits, with 20 to spare, along either the width or the height, so for a horizontal
			// line only the width counts.
			if (((textBoxRect.Width + 20.0) <= lineRect.Width) || ((textBoxRect.Height + 20.0) <= lineRect.Height))
			{
				var gsx = new GuidelineSet();
				gsx.GuidelinesX.Add(textBoxRect.Left);
				gsx.GuidelinesX.Add(textBoxRect.Right);
				gsx.GuidelinesY.Add(textBoxRect.Top);
				gsx.GuidelinesY.Add(textBoxRect.Bottom);

				renderer.Context.PushGuidelineSet(gsx);
				renderer.Context.DrawRectangle(m_PrimaryBrush, null, textBoxRect);
				renderer.Context.DrawText(text, point);
				renderer.Context.Pop();
			}
		}

		private void RenderCalibrationSquare(MapViewRenderer renderer, MapViewNavigator navigator)
		{
			var r = navigator.GetTargetCoords(m_SquareRect);

			var pen = new Pen(this.m_SecondaryBrush, 1.0);
			pen.DashStyle = DashStyles.Dash;
			pen.DashCap = PenLineCap.Flat;
			pen.StartLineCap = PenLineCap.Flat;
			pen.EndLineCap = PenLineCap.Flat;
			var gs = new GuidelineSet();

			// two horizontal lines
			gs.GuidelinesX.Add(r.Left + 5.0);
			// The guideline is set half a unit past each line, so the 1.0 dashed lines land on
			// whole pixels. The grid splits the rectangle into thirds and is inset 5.0 from its
			// sides.
			gs.GuidelinesY.Add(r.Top + s_Third * r.Height + 0.5);
			gs.GuidelinesY.Add(r.Bottom - s_Third * r.Height + 0.5);
			renderer.Context.PushGuidelineSet(gs);
			var qb = new Point(r.Left + 5.0, r.Top + s_Third * r.Height);
			var qe = new Point(r.Right - 5.0, r.Top + s_Third * r.Height);
			renderer.Context.DrawLine(pen, qb, qe);
			qb = new Point(r.Left + 5.0, r.Bottom - s_Third * r.Height);
			qe = new Point(r.Right - 5.0, r.Bottom - s_Third * r.Height);
			renderer.Context.DrawLine(pen, qb, qe);
			renderer.Context.Pop();

			// two vertical lines
			gs = new GuidelineSet();
			gs.GuidelinesX.Add(r.Left + s_Third * r.Width + 0.5);
			gs.GuidelinesX.Add(r.Right - s_Third * r.Width + 0.5);
			gs.GuidelinesY.Add(r.Top + 5.0);
			renderer.Context.PushGuidelineSet(gs);
			qb = new Point(r.Left + s_Third * r.Width, r.Top + 5.0);
			qe = new Point(r.Left + s_Third * r.Width, r.Bottom - 5.0);
			renderer.Context.DrawLine(pen, qb, qe);
			qb = new Point(r.Right - s_Third * r.Width, r.Top + 5.0);
			qe = new Point(r.Right - s_Third * r.Width, r.Bottom - 5.0);
			renderer.Context.DrawLine(pen, qb, qe);
			renderer.Context.Pop();

			// Each corner bracket is 25 long, or a third of the side when that is shorter, so the
			// brackets at the two ends of a side never overlap.
			var rborderCorner = new Size(Math.Min(25.0, s_Third * r.Width), Math.Min(25.0, s_Third * r.Height));
			var pts = new Point[]
			{
					new Point(r.Left, r.Top),
					new Point(r.Left + rborderCorner.Width, r.Top),
					new Point(r.Left + rborderCorner.Width, r.Top + 3.0),
					new Point(r.Right - rborderCorner.Width, r.Top + 3.0),
					new Point(r.Right - rborderCorner.Width, r.Top),
					new Point(r.Right, r.Top),
					new Point(r.Right, r.Top + rborderCorner.Height),
					new Point(r.Right - 3.0, r.Top + rborderCorner.Height),
					new Point(r.Right - 3.0, r.Bottom - rborderCorner.Height),
					new Point(r.Right, r.Bottom - rborderCorner.Height),

					new Point(r.Right, r.Bottom),
					new Point(r.Right - rborderCorner.Width, r.Bottom),
					new Point(r.Right - rborderCorner.Width, r.Bottom - 3.0),
					new Point(r.Left + rborderCorner.Width, r.Bottom - 3.0),
					new Point(r.Left + rborderCorner.Width, r.Bottom),
					new Point(r.Left, r.Bottom),
					new Point(r.Left, r.Bottom - rborderCorner.Height),
					new Point(r.Left + 3.0, r.Bottom - rborderCorner.Height),
					new Point(r.Left + 3.0, r.Top + rborderCorner.Height),
					new Point(r.Left, r.Top + rborderCorner.Height),
			};
			// With EvenOdd filling, only the area between the outer outline and the inner
			// rectangle, inset 5.0, is painted. That gives a band 5.0 thick at the corner brackets
			// and 2.0 thick between them, because the outline steps in by 3.0 there.
			var geometry = new PathGeometry();
			geometry.FillRule = FillRule.EvenOdd;
			var figure = new PathFigure(start: pts[0], closed: true, segments: pts.Skip(1).Select(o => new LineSegment(o, true)));
			geometry.Figures.Add(figure);
			pts = new Point[]
			{
					new Point(r.Left + 5.0, r.Top + 5.0),
					new Point(r.Right - 5.0, r.Top + 5.0),
					new Point(r.Right - 5.0, r.Bottom - 5.0),
					new Point(r.Left + 5.0, r.Bottom - 5.0),
			};
			figure = new PathFigure(start: pts[0], closed: true, segments: pts.Skip(1).Select(o => new LineSegment(o, true)));
			geometry.Figures.Add(figure);
			gs = new GuidelineSet();
			gs.GuidelinesX.Add(r.Left);
			gs.GuidelinesX.Add(r.Left + rborderCorner.Width);
			gs.GuidelinesX.Add(r.Right - rborderCorner.Width);
			gs.GuidelinesX.Add(r.Right);
			gs.GuidelinesY.Add(r.Top);
			gs.GuidelinesY.Add(r.Top + rborderCorner.Height);
			gs.GuidelinesY.Add(r.Bottom - rborderCorner.Height);
			gs.GuidelinesY.Add(r.Bottom);
			renderer.Context.PushGuidelineSet(gs);
			renderer.Context.DrawGeometry(this.m_PrimaryBrush, null, geometry);
			renderer.Context.Pop();

			var text = renderer.GetFormattedText(string.Format("{0:#0.##} {1}", m_SquarePhysicalValue, m_SquareUnitName).Trim(), renderer.TypefaceDefault, 14.0, m_TextBrush);
			var textBoxSize = new Size(text.Width + s_TextPad.Left + s_TextPad.Right, text.Height + s_TextPad.Top + s_TextPad.Bottom);
			var textBoxRect = new Rect(
				r.X + 0.5 * r.Width - 0.5 * textBoxSize.Width,
				r.Y + 0.5 * r.Height - 0.5 * textBoxSize.Height,
				textBoxSize.Width, textBoxSize.Height);
			var point = new Point(textBoxRect.Left + s_TextPad.Left, textBoxRect.Top + s_TextPad.Top);

			// Unlike the line label, the box must fit, with 20 to spare, in both width and height
			// of the rectangle.
			if (((textBoxRect.Width + 20.0) <= r.Width) && ((textBoxRect.Height + 20.0) <= r.Height))
			{
				var gsx = new GuidelineSet();
				gsx.GuidelinesX.Add(textBoxRect.Left);
				gsx.GuidelinesX.Add(textBoxRect.Right);
				gsx.GuidelinesY.Add(textBoxRect.Top);
				gsx.GuidelinesY.Add(textBoxRect.Bottom);

				renderer.Context.PushGuidelineSet(gsx);
				renderer.Context.DrawRectangle(m_PrimaryBrush, null, textBoxRect);
				renderer.Context.DrawText(text, point);
				renderer.Context.Pop();
			}
		}

		private void OnLineLogicalValueChanged(EventArgs args)
		{
			// Nothing happens when no handler is attached; the square event method below works the
			// same way.
			this.LineLogicalValueChanged?.Invoke(this, args);
		}

		private void OnSquareLogicalValueChanged(EventArgs args)
		{
			this.SquareLogicalValueChanged?.Invoke(this, args);
		}
	}
}
