using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace LorlaTo.Controls
{
	/// <summary>
	/// Calibration rule map tool.
	/// </summary>
	public sealed class MapViewCalibrationRuleTool: MapViewTool
	{
		#region Fields

		private   RuleType         m_RuleTypeCurrent;	 // Current rule type
		private   Size             m_MapLogicalSize;	 // Map logical size
		private   Brush            m_PrimaryBrush;	     // Primary brush
		private   Brush            m_SecondaryBrush;	 // Secondary brush
		private   Brush            m_TextBrush;	     // Text brush
		private   Point            m_LineBeginPoint;       // Line begin point
		private   Point            m_LineEndPoint;         // Line end point
		private   double           m_LinePhysicalValue;    // Line physical value
		private   string           m_LineUnitName;         // Line unit name
		private   Rect             m_SquareRect;           // Square rect
		private   double           m_SquarePhysicalValue;  // Square physical value
		private   string           m_SquareUnitName;       // Square unit name

		static readonly   double     s_PadPercentage   	                        = 0.15;     // Pad percentage
		static readonly   double     s_Third   	                                = (1.0/3.0);// Third
		static readonly   Thickness  s_TextPad   	                                = new Thickness(5, 2, 5, 2);// Text pad
		/// <summary>
		/// Radius in target pixels around a line endpoint that counts as grabbing it.
		/// </summary>
		static readonly	  double     s_PointHotRadius                            = 5;        // Point hot radius
		static readonly	  double     s_RectHotMargin                             = 5;        // Rect hot margin
		/// <summary>
		/// Minimum lengths are in logical map units, not pixels.
		/// </summary>
		static readonly   double     s_LineMinLength                             = 50;       // Line min length
		static readonly   double     s_SquareEdgeMinLength                       = 200;      // Square edge min length
		public static readonly   Size   MapLogicalSizeDefault                    = new Size(100, 100);	     // Default value of map logical size

		#endregion

		#region Events

		/// <summary>
		/// Occurs when the value of the map logical part of the line is changed.
		/// </summary>
		public event EventHandler LineLogicalValueChanged;

		/// <summary>
		/// Occurs when the value of the map logical part of the square is changed.
		/// </summary>
		public event EventHandler SquareLogicalValueChanged;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets current rule type.
		/// </summary>
		public RuleType RuleTypeCurrent
		{
			get { return m_RuleTypeCurrent; }
			set
			{
				// Enum.IsDefined rejects integer values cast to RuleType that match no member.
				if (!Enum.IsDefined(typeof (RuleType), value))
					throw new PropertyAssignmentException(value, "RuleTypeCurrent");
				if (m_RuleTypeCurrent != value)
				{
					m_RuleTypeCurrent = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		/// <summary>
		/// Gets or sets map logical size.
		/// </summary>
		/// <remarks>
		/// Changing the property reinitializes the rule for the new size.
		/// </remarks>
		public Size MapLogicalSize
		{
			get { return m_MapLogicalSize; }
			set
			{
				// Zero is accepted and collapses the line and square to zero size.
				if(value.Width < 0 || value.Height < 0)
					throw new PropertyAssignmentException(value,"MapLogicalSize");
				if (m_MapLogicalSize != value)
				{
					m_MapLogicalSize = value;
					InitRuleForMapLogicalSize();
					RaiseInvalidatedEvent();
				}
			}
		}

		/// <summary>
		/// Gets or sets the brush to be used for drawing the figure.
		/// </summary>
		/// <value>
		/// The brush to be used for drawing the figure.
		/// </value>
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

		/// <summary>
		/// Gets or sets the brush to be used for drawing the additional figure.
		/// </summary>
		/// <value>
		/// The brush to be used for drawing the additional figure.
		/// </value>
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

		/// <summary>
		/// Gets or sets the brush to be used for drawing the text.
		/// </summary>
		/// <value>
		/// The brush for drawing the text.
		/// </value>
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

		/// <summary>
		/// Gets length logical of line.
		/// </summary>
		public Double LineLogicalValue => (m_LineEndPoint - m_LineBeginPoint).Length;

		/// <summary>
		/// Gets or sets line physical value.
		/// </summary>
		/// <exception cref="PropertyAssignmentException">
		/// The given value is not a positive finite number.
		/// </exception>
		public double LinePhysicalValue
		{
			get { return m_LinePhysicalValue; }
			set
			{
				// A physical value is the real-world length or area matched against the logical
				// one, so it must be positive and finite.
				if(double.IsNaN(value) || double.IsInfinity(value) || (value <= 0))
					throw new PropertyAssignmentException(value, "LinePhysicalValue");
				if (m_LinePhysicalValue != value)
				{
					m_LinePhysicalValue = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		/// <summary>
		/// Gets or sets line unit name.
		/// </summary>
		/// <exception cref="PropertyAssignmentException">
		/// The given value is <c>null</c>.
		/// </exception>
		public String LineUnitName
		{
			get { return m_LineUnitName; }
			set
			{
				if(value == null)
					throw new PropertyAssignmentException(value,"LineUnitName");
				if (m_LineUnitName != value)
				{
					m_LineUnitName = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		/// <summary>
		/// Gets the area of the square logical.
		/// </summary>
		public Double SquareLogicalValue => (m_SquareRect.Width * m_SquareRect.Height);

		/// <summary>
		/// Gets or sets square physical value.
		/// </summary>
		/// <exception cref="PropertyAssignmentException">
		/// The given value is not a positive finite number.
		/// </exception>
		public double SquarePhysicalValue
		{
			get { return m_SquarePhysicalValue; }
			set
			{
				if(double.IsNaN(value) || double.IsInfinity(value) || (value <= 0))
					throw new PropertyAssignmentException(value, "SquarePhysicalValue");
				if (m_SquarePhysicalValue != value)
				{
					m_SquarePhysicalValue = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		/// <summary>
		/// Gets or sets square unit name.
		/// </summary>
		/// <exception cref="PropertyAssignmentException">The value is <c>null</c>.</exception>
		public String SquareUnitName
		{
			get { return m_SquareUnitName; }
			set
			{
				if(value == null)
					throw new PropertyAssignmentException(value,"SquareUnitName");
				if (m_SquareUnitName != value)
				{
					m_SquareUnitName = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Called when the value of the map logical part of line is changed.
		/// </summary>
		private void OnLineLogicalValueChanged(EventArgs args)
		{
			LineLogicalValueChanged?.Invoke(this, args);
		}

		/// <summary>
		/// Called when the value of the map logical part of the square is changed.
		/// </summary>
		private void OnSquareLogicalValueChanged(EventArgs args)
		{
			SquareLogicalValueChanged?.Invoke(this, args);
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MapViewCalibrationRuleTool"/> class.
		/// </summary>
		public MapViewCalibrationRuleTool()
		{
			m_RuleTypeCurrent = RuleType.Unknown;
			m_MapLogicalSize = MapLogicalSizeDefault;

			// TryFindResource returns null if the key is missing, and the brushes are then null.
			m_PrimaryBrush   = (Brush) Application.Current.TryFindResource("Brush_FFFFC800");
			m_SecondaryBrush = (Brush) Application.Current.TryFindResource("Brush_FF000000");
			m_TextBrush      = (Brush) Application.Current.TryFindResource("Brush_FF000000");

			// Matches what InitRuleForMapLogicalSize produces for MapLogicalSizeDefault (100 x
			// 100), without raising events during construction.
			m_LineBeginPoint      = new Point(15, 50);
			m_LineEndPoint        = new Point(85, 50);
			m_LinePhysicalValue   = 100;
			m_LineUnitName        = String.Empty;

			m_SquareRect          = new Rect(15, 15, 70, 70);
			m_SquarePhysicalValue = 100;
			m_SquareUnitName      = String.Empty;
		}

		#endregion

		#region InitRuleForMapLogicalSize

		/// <summary>
		/// Initializes a rule for map logical size.
		/// </summary>
		/// <remarks>
		/// Called when the value of the property <see cref="MapLogicalSize" /> is changed.
		/// </remarks>
		private void InitRuleForMapLogicalSize()
		{
			// Places the line across the middle and the square inset by s_PadPercentage on each
			// side. Example: a 1000 x 800 map gives a line from (150,400) to (850,400) and a
			// square at (150,120) sized 700 x 560, so it is not square unless the map is.
			m_LineBeginPoint = new Point(s_PadPercentage * m_MapLogicalSize.Width, 0.5 * m_MapLogicalSize.Height);
			m_LineEndPoint   = new Point((1.0 - s_PadPercentage) * m_MapLogicalSize.Width, 0.5 * m_MapLogicalSize.Height);

			m_SquareRect     = new Rect(s_PadPercentage * m_MapLogicalSize.Width, s_PadPercentage * m_MapLogicalSize.Height, (1.0 - 2 * s_PadPercentage) * m_MapLogicalSize.Width, (1.0 - 2 * s_PadPercentage) * m_MapLogicalSize.Height);

			// Both events fire on every size change because both the line and the square were
			// reset, whichever rule type is active.
			OnLineLogicalValueChanged(EventArgs.Empty);
			OnSquareLogicalValueChanged(EventArgs.Empty);
		}

		#endregion

		#region GetDragCaptureRequestForMousePosition

		/// <summary>
		/// Gets a request to capture the mouse in the coordinates of the mouse.
		/// </summary>
		/// <param name="navigator"><see cref="MapViewNavigator"/> на which occurs the interaction.</param>
		/// <param name="position">Coordinates of the mouse. <c>null</c> - Do not consider coordinates the mouse.</param>
		/// <returns>
		/// Mouse capture request if the mouse is over a handle of the rule; otherwise null.
		/// </returns>
		/// <exception cref="ParameterException">navigator == null.</exception>
		public override DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
		{
			if (navigator == null)
				throw new ParameterException("navigator", navigator);

			switch (m_RuleTypeCurrent)
			{
				case RuleType.Line:
					return GetDragCaptureRequestForCalibrationLine(navigator, position);

				case RuleType.Square:
					return GetDragCaptureRequestForCalibrationSquare(navigator, position);

				default: return null;
			}
		}

		/// <summary>
		/// Gets a request to capture the mouse in the coordinates of the mouse by method of measuring of distance.
		/// </summary>
		/// <param name="navigator"><see cref="MapViewNavigator"/> на который производится навигация.</param>
		/// <param name="position">Coordinates of the mouse. <c>null</c> - Do not consider coordinates the mouse.</param>
		/// <returns>
		/// Если на измеряемом растоянии есть очки захватывания, еели очки нет, то null
		/// </returns>
		private DragCaptureRequest GetDragCaptureRequestForCalibrationLine(MapViewNavigator navigator, Point? position)
		{
			DragCaptureRequest request = null;

			if (position.HasValue)
			{
				LineTransformContext context;
				Point mouse = position.Value;
				Point logicalBeginPointInTarget = navigator.GetTargetCoords(m_LineBeginPoint);
				Point logicalEndPointInTarget = navigator.GetTargetCoords(m_LineEndPoint);

				// Begin is tested first, so when both endpoints are within the hot radius the
				// begin point is grabbed.
				if ((logicalBeginPointInTarget - mouse).Length <= s_PointHotRadius)
				{
					context = new LineTransformContext(LineTransformType.MoveBeginPoint, m_LineBeginPoint);
					request = CreateDragCaptureRequest(Cursors.SizeAll, context);
				}
				else if ((logicalEndPointInTarget - mouse).Length <= s_PointHotRadius)
				{
					context = new LineTransformContext(LineTransformType.MoveEndPoint, m_LineEndPoint);
					request = CreateDragCaptureRequest(Cursors.SizeAll, context);
				}
			}

			return request;
		}

		/// <summary>
		/// Gets a request to capture the mouse in the coordinates of the mouse by method of measuring of square.
		/// </summary>
		/// <param name="navigator"><see cref="MapViewNavigator"/> на который производится навигация.</param>
		/// <param name="position">Coordinates of the mouse. <c>null</c> - Do not consider coordinates the mouse.</param>
		/// <returns>
		/// Если на измеряемом квадрате есть очки захватывания, еели очки нет, то null.
		/// </returns>
		private DragCaptureRequest GetDragCaptureRequestForCalibrationSquare(MapViewNavigator navigator, Point? position)
		{
			DragCaptureRequest request = null;

			if (position.HasValue)
			{
				SquareTransformContext context;
				Point mouse = position.Value;
				Rect logicalRectInTarget = navigator.GetTargetCoords(m_SquareRect);

				// Hit test on the rectangle grown by s_RectHotMargin on all sides, in target
				// (screen) coordinates. Inside it, corners are checked before edges, and anything
				// else counts as a move of the whole square.
				if (logicalRectInTarget.Left - s_RectHotMargin <= mouse.X && mouse.X <= logicalRectInTarget.Right + s_RectHotMargin
					&& logicalRectInTarget.Top - s_RectHotMargin <= mouse.Y && mouse.Y <= logicalRectInTarget.Bottom + s_RectHotMargin)
				{
					if (Math.Abs(logicalRectInTarget.Left - mouse.X) <= s_RectHotMargin)
					{
						if (Math.Abs(logicalRectInTarget.Top - mouse.Y) <= s_RectHotMargin)
						{
							// Begin is the corner opposite the grabbed one and stays fixed; End is
							// the grabbed corner that follows the mouse. Both are stored in
							// logical coordinates.
							context = new SquareTransformContext(SquareTransformType.Resize, m_SquareRect.BottomRight, m_SquareRect.TopLeft);
							request = CreateDragCaptureRequest(Cursors.SizeNWSE, context);
						}
						else if (Math.Abs(logicalRectInTarget.Bottom - mouse.Y) <= s_RectHotMargin)
						{
							context = new SquareTransformContext(SquareTransformType.Resize, m_SquareRect.TopRight, m_SquareRect.BottomLeft);
							request = CreateDragCaptureRequest(Cursors.SizeNESW, context);
						}
						else
						{
							// For edge drags, End sits on the dragged edge and only its X (for
							// Width) or Y (for Height) changes.
							context = new SquareTransformContext(SquareTransformType.Width, m_SquareRect.TopRight, m_SquareRect.BottomLeft);
							request = CreateDragCaptureRequest(Cursors.SizeWE, context);
						}
					}
					else if (Math.Abs(logicalRectInTarget.Right - mouse.X) <= s_RectHotMargin)
					{
						if (Math.Abs(logicalRectInTarget.Top - mouse.Y) <= s_RectHotMargin)
						{
							context = new SquareTransformContext(SquareTransformType.Resize, m_SquareRect.BottomLeft, m_SquareRect.TopRight);
							request = CreateDragCaptureRequest(Cursors.SizeNESW, context);
						}
						else if (Math.Abs(logicalRectInTarget.Bottom - mouse.Y) <= s_RectHotMargin)
						{
							context = new SquareTransformContext(SquareTransformType.Resize, m_SquareRect.TopLeft, m_SquareRect.BottomRight);
							request = CreateDragCaptureRequest(Cursors.SizeNWSE, context);
						}
						else
						{
							context = new SquareTransformContext(SquareTransformType.Width, m_SquareRect.TopLeft, m_SquareRect.BottomRight);
							request = CreateDragCaptureRequest(Cursors.SizeWE, context);
						}
					}
					else if (Math.Abs(logicalRectInTarget.Top - mouse.Y) <= s_RectHotMargin)
					{
						context = new SquareTransformContext(SquareTransformType.Height, m_SquareRect.BottomLeft, m_SquareRect.TopRight);
						request = CreateDragCaptureRequest(Cursors.SizeNS, context);
					}
					else if (Math.Abs(logicalRectInTarget.Bottom - mouse.Y) <= s_RectHotMargin)
					{
						context = new SquareTransformContext(SquareTransformType.Height, m_SquareRect.TopLeft, m_SquareRect.BottomRight);
						request = CreateDragCaptureRequest(Cursors.SizeNS, context);
					}
					else
					{
						context = new SquareTransformContext(SquareTransformType.Move, m_SquareRect.TopLeft, m_SquareRect.BottomRight);
						request = CreateDragCaptureRequest(Cursors.SizeAll, context);
					}
				}
			}

			return request;
		}

		#endregion

		#region DragBegin

		/// <summary>
		/// Начало взаимодействия.
		/// </summary>
		/// <param name="request">Сведения о захвате мыши.</param>
		/// <param name="navigator"><see cref="MapViewNavigator"/> на который производится навигация.</param>
		/// <param name="position">Текущие координаты мыши.</param>
		protected override void DragBegin(DragCaptureRequest request, MapViewNavigator navigator, Point position)
		{
			base.DragBegin(request, navigator, position);

			// Animated zoom stays enabled only for drags that belong to this tool's line or square
			// contexts.
			request.IsAnimatedZoomEnabled = (request.Context is LineTransformContext) || (request.Context is SquareTransformContext);
		}

		#endregion

		#region DragContinue

		/// <summary>
		/// Continuation the interaction.
		/// </summary>
		/// <param name="request">Сведения о захвате мыши.</param>
		/// <param name="navigator"><see cref="MapViewNavigator"/> на который производится навигация.</param>
		/// <param name="offset">Мера, на которую отслеживается передвижение мыши.</param>
		/// <exception cref="ParameterException">request == null.</exception>
		/// <exception cref="ParameterException">navigator == null.</exception>
		protected override void DragContinue(DragCaptureRequest request, MapViewNavigator navigator, Vector offset)
		{
			if (request == null)
				throw new ParameterException("request", request);
			if (navigator == null)
				throw new ParameterException("navigator", navigator);

			switch (m_RuleTypeCurrent)
			{
				case RuleType.Line:
					DragContinueForCalibrationLine(request);
					break;
				case RuleType.Square:
					DragContinueForCalibrationSquare(request);
					break;
			}
		}

		/// <summary>
		/// Continuation the interaction.
		/// </summary>
		/// <param name="request">Сведения о захвате мыши.</param>
		private void DragContinueForCalibrationLine(DragCaptureRequest request)
		{
			if (request.Context is LineTransformContext context)
			{
				// Нормализация координат с учетом положений точек

				var normalize = new Func<Point, Point, Rect, Point>((beg, end, bounds) =>
				{
					if ((end - beg).Length < s_LineMinLength)
					{
						// Stretches the segment along its current direction to exactly
						// s_LineMinLength, keeping beg fixed. Example: beg (0,0), end (30,40) has
						// length 50, so it is left as is; end (3,4) has length 5 and is scaled by
						// 50/5 = 10 to (30,40). If end equals beg the length is zero and the
						// division yields NaN coordinates.
						end = beg + (s_LineMinLength / (end - beg).Length * (end - beg));
						// If the stretched end passes the left edge of bounds, it is pinned to
						// that edge and Y is solved so the length stays s_LineMinLength. The
						// Sign(2*Sign(d)+1) form maps a zero difference to +1, so a point with no
						// vertical offset goes down rather than nowhere.
						if (beg.X - bounds.Left < beg.X - end.X)
						{
							end.X = bounds.Left;
							// Sqrt of a negative number is NaN; that happens when beg is more than
							// s_LineMinLength from the left edge, but then the stretched end
							// cannot have crossed that edge.
							end.Y = beg.Y + (Math.Sign(2 * Math.Sign(end.Y - beg.Y) + 1) * Math.Sqrt(Math.Pow(s_LineMinLength, 2) - Math.Pow(beg.X - bounds.Left, 2)));
						}

						if (bounds.Right - beg.X < end.X - beg.X)
						{
							end.X = bounds.Right;
							end.Y = beg.Y + (Math.Sign(2 * Math.Sign(end.Y - beg.Y) + 1) * Math.Sqrt(Math.Pow(s_LineMinLength, 2) - Math.Pow(bounds.Right - beg.X, 2)));
						}

						// The top and bottom checks run after the left and right checks and
						// overwrite X, so in a corner the vertical edge decides the final point.
						if (beg.Y - bounds.Top < beg.Y - end.Y)
						{
							end.Y = bounds.Top;
							end.X = beg.X + (Math.Sign(2 * Math.Sign(end.X - beg.X) + 1) * Math.Sqrt(Math.Pow(s_LineMinLength, 2) - Math.Pow(beg.Y - bounds.Top, 2)));
						}

						if (bounds.Bottom - beg.Y < end.Y - beg.Y)
						{
							end.Y = bounds.Bottom;
							end.X = beg.X + (Math.Sign(2 * Math.Sign(end.X - beg.X) + 1) * Math.Sqrt(Math.Pow(s_LineMinLength, 2) - Math.Pow(bounds.Bottom - beg.Y, 2)));
						}
					}

					return end;
				});

				Rect rect = request.Interaction.View.OriginRectangle;
				// The drag target is the endpoint position captured at drag start plus the total
				// offset since then, not a running sum of deltas. It is clamped into the view
				// origin rectangle before normalizing.
				Point origin = context.Position + request.OriginOffset;

				origin.X = Math.Max(rect.Left, Math.Min(origin.X, rect.Right));
				origin.Y = Math.Max(rect.Top, Math.Min(origin.Y, rect.Bottom));

				switch (context.Type)
				{
					case LineTransformType.MoveBeginPoint:
					{
						// Dropping the moved point exactly on the fixed point is ignored, which
						// keeps a zero-length vector out of normalize.
						if (m_LineEndPoint != origin)
						{
							origin = normalize(m_LineEndPoint, origin, rect);

							// Returns without raising events when the point did not actually move.
							if (m_LineBeginPoint == origin) 
								return;
							m_LineBeginPoint = origin;
						}
						else
						{
							return;
						}

						break;
					}

					case LineTransformType.MoveEndPoint:
					{
						if (m_LineBeginPoint != origin)
						{
							origin = normalize(m_LineBeginPoint, origin, rect);

							if (m_LineEndPoint == origin)
								return;
							m_LineEndPoint = origin;
						}
						else
						{
							return;
						}

						break;
					}
					default: return;
				}

				// The change event is raised before invalidation so listeners see the new
				// LineLogicalValue when the view repaints.
				OnLineLogicalValueChanged(EventArgs.Empty);
				RaiseInvalidatedEvent();
			}
		}

		/// <summary>
		/// Continuation the interaction.
		/// </summary>
		/// <param name="request">Сведения о захвате мыши.</param>
		private void DragContinueForCalibrationSquare(DragCaptureRequest request)
		{
			if (request.Context is SquareTransformContext context)
			{
				Rect rectangleView = request.Interaction.View.OriginRectangle;
				Vector offset = request.OriginOffset;
				Point pointBegin = context.Begin;
				Point pointEnd = context.End;

				switch (context.Type)
				{
					case SquareTransformType.Move:
						pointBegin += offset;
						pointEnd += offset;
						break;
					case SquareTransformType.Resize:
						pointEnd += offset;
						break;
					case SquareTransformType.Width:
						pointEnd = new Point(pointEnd.X + offset.X, pointEnd.Y);
						break;
					case SquareTransformType.Height:
						pointEnd = new Point(pointEnd.X, pointEnd.Y + offset.Y);
						break;
				}

				// Taken before the edge clamping below so the resize cursor follows the raw drag
				// direction, even when the minimum size or view bounds keep the rectangle from
				// flipping.
				Vector cursorOffset = pointEnd - pointBegin;

				switch (context.Type)
				{
					case SquareTransformType.Resize:
						// Moves the dragged corner to at least s_SquareEdgeMinLength from the
						// fixed corner on the side the mouse is on, with zero treated as positive,
						// then clamps it to the view. Example: begin X 100, mouse X 150, min 200
						// gives 300 before clamping.
						pointEnd.X = Math.Max(rectangleView.Left, Math.Min(pointBegin.X + Math.Sign(2 * Math.Sign(pointEnd.X - pointBegin.X) + 1)
							* Math.Max(Math.Abs(pointEnd.X - pointBegin.X), s_SquareEdgeMinLength), rectangleView.Right));

						pointEnd.Y = Math.Max(rectangleView.Top, Math.Min(pointBegin.Y + Math.Sign(2 * Math.Sign(pointEnd.Y - pointBegin.Y) + 1)
							* Math.Max(Math.Abs(pointEnd.Y - pointBegin.Y), s_SquareEdgeMinLength), rectangleView.Bottom));

						break;
					case SquareTransformType.Width:
						pointEnd.X = Math.Max(rectangleView.Left, Math.Min(pointBegin.X + Math.Sign(2 * Math.Sign(pointEnd.X - pointBegin.X) + 1)
							* Math.Max(Math.Abs(pointEnd.X - pointBegin.X), s_SquareEdgeMinLength), rectangleView.Right));
						break;
					case SquareTransformType.Height:
						pointEnd.Y = Math.Max(rectangleView.Top, Math.Min(pointBegin.Y + Math.Sign(2 * Math.Sign(pointEnd.Y - pointBegin.Y) + 1)
							* Math.Max(Math.Abs(pointEnd.Y - pointBegin.Y), s_SquareEdgeMinLength), rectangleView.Bottom));
						break;
				}

				// The rectangle is rebuilt from its two corners whichever way they lie; each edge
				// keeps at least the minimum length even when clamping to the view shortened it.
				var rectangle = new Rect()
				{
					Width = Math.Max(s_SquareEdgeMinLength, Math.Abs(pointEnd.X - pointBegin.X)),
					Height = Math.Max(s_SquareEdgeMinLength, Math.Abs(pointEnd.Y - pointBegin.Y))
				};

				// Shifts the rectangle back inside the view when it overflows on the right or
				// bottom. Left and top win if the rectangle is larger than the view.
				rectangle.X = Math.Max(rectangleView.Left, Math.Min(Math.Min(pointBegin.X, pointEnd.X), (rectangleView.Right - rectangle.Width)));
				rectangle.Y = Math.Max(rectangleView.Top, Math.Min(Math.Min(pointBegin.Y, pointEnd.Y), (rectangleView.Bottom - rectangle.Height)));

				if (m_SquareRect != rectangle)
				{
					m_SquareRect = rectangle;
					OnSquareLogicalValueChanged(EventArgs.Empty);
					RaiseInvalidatedEvent();
				}

				if (context.Type == SquareTransformType.Resize)
				{
					// Opposite signs mean the drag goes along the other diagonal, so the cursor
					// switches between NESW and NWSE.
					request.Cursor = Math.Sign(cursorOffset.X) * Math.Sign(cursorOffset.Y) < 0 ? Cursors.SizeNESW : Cursors.SizeNWSE;
				}
			}
		}

		#endregion

		#region Render

		/// <summary>
		/// Drawing contents interaction.
		/// </summary>
		/// <param name="renderer"><see cref="MapViewRenderer"/> с которым производится рисование.</param>
		/// <param name="navigator"><see cref="MapViewNavigator"/> на который производится навигация.</param>
		/// <exception cref="ParameterException">renderer == null.</exception>
		/// <exception cref="ParameterException">navigator == null.</exception>
		public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
		{
			if (renderer == null)
				throw new ParameterException("renderer", renderer);
			if (navigator == null)
				throw new ParameterException("navigator", navigator);

			switch (m_RuleTypeCurrent)
			{
				case RuleType.Line:
					RenderCalibrationLine(renderer, navigator);
					break;
				case RuleType.Square:
					RenderCalibrationSquare(renderer, navigator);
					break;
			}
		}

		/// <summary>
		/// Drawing contents the interaction to measure the distance.
		/// </summary>
		/// <param name="renderer"><see cref="MapViewRenderer"/> с которым производится рисование.</param>
		/// <param name="navigator"><see cref="MapViewNavigator"/> на который производится навигация.</param>
		private void RenderCalibrationLine(MapViewRenderer renderer, MapViewNavigator navigator)
		{
			Point origin = navigator.GetTargetCoords(m_LineBeginPoint);
			Point end = navigator.GetTargetCoords(m_LineEndPoint);
			var pen = new Pen(m_PrimaryBrush, 2.0) {StartLineCap = PenLineCap.Flat, EndLineCap = PenLineCap.Flat};
			renderer.Context.DrawLine(pen, origin, end);
			renderer.Context.DrawEllipse(m_PrimaryBrush, null, origin, 5, 5);
			renderer.Context.DrawEllipse(m_PrimaryBrush, null, end, 5, 5);

			// Trim drops the trailing space when the unit name is empty. The format "#0.##" shows
			// at most two decimals, so 12.345 shows as 12.35.
			FormattedText text = renderer.GetFormattedText(string.Format("{0:#0.##} {1}", m_LinePhysicalValue, m_LineUnitName).Trim(), renderer.TypefaceDefault, 14, m_TextBrush);

			var rect = new Rect(origin, end);
			var size = new Size(text.Width + s_TextPad.Left + s_TextPad.Right, text.Height + s_TextPad.Top + s_TextPad.Bottom);
			var boundingRect = new Rect(rect.X + 0.5 * rect.Width - 0.5 * size.Width, rect.Y + 0.5 * rect.Height - 0.5 * size.Height, size.Width, size.Height);
			var pt = new Point(boundingRect.Left + s_TextPad.Left, boundingRect.Top + s_TextPad.Top);

			// The label is shown when the line is at least 20 px longer than the label in width or
			// in height, so a diagonal line needs room on only one axis; the square needs both.
			if (boundingRect.Width + 20 <= rect.Width || boundingRect.Height + 20 <= rect.Height)
			{
				var guidelines = new GuidelineSet();
				guidelines.GuidelinesX.Add(boundingRect.Left);
				guidelines.GuidelinesX.Add(boundingRect.Right);
				guidelines.GuidelinesY.Add(boundingRect.Top);
				guidelines.GuidelinesY.Add(boundingRect.Bottom);
				renderer.Context.PushGuidelineSet(guidelines);
				renderer.Context.DrawRectangle(m_PrimaryBrush, null, boundingRect);
				renderer.Context.DrawText(text, pt);
				renderer.Context.Pop();
			}
		}

		/// <summary>
		/// Drawing contents the interaction to measure the square.
		/// </summary>
		/// <param name="renderer"><see cref="MapViewRenderer"/> с которым производится рисование.</param>
		/// <param name="navigator"><see cref="MapViewNavigator"/> на который производится навигация.</param>
		private void RenderCalibrationSquare(MapViewRenderer renderer, MapViewNavigator navigator)
		{
			Rect rect = navigator.GetTargetCoords(m_SquareRect);

			var pen = new Pen(m_SecondaryBrush, 1.0) {DashStyle = DashStyles.Dash, DashCap = PenLineCap.Flat, StartLineCap = PenLineCap.Flat, EndLineCap = PenLineCap.Flat};
			var guidelinesX = new GuidelineSet();
			guidelinesX.GuidelinesX.Add(rect.Left + 5);
			// The 0.5 offset puts the guideline on a pixel center so the 1 px dashed lines land
			// sharp.
			guidelinesX.GuidelinesY.Add(rect.Top + s_Third * rect.Height + 0.5);
			guidelinesX.GuidelinesY.Add(rect.Bottom - s_Third * rect.Height + 0.5);
			renderer.Context.PushGuidelineSet(guidelinesX);
			Point origin = new Point(rect.Left + 5, rect.Top + s_Third * rect.Height);
			Point end = new Point(rect.Right - 5, rect.Top + s_Third * rect.Height);
			renderer.Context.DrawLine(pen, origin, end);
			origin = new Point(rect.Left + 5, rect.Bottom - s_Third * rect.Height);
			end = new Point(rect.Right - 5 , rect.Bottom - s_Third * rect.Height);
			renderer.Context.DrawLine(pen, origin, end);
			renderer.Context.Pop();
			var guidelinesY = new GuidelineSet();
			guidelinesY.GuidelinesX.Add(rect.Left + s_Third * rect.Width + 0.5);
			guidelinesY.GuidelinesX.Add(rect.Right - s_Third * rect.Width + 0.5);
			guidelinesY.GuidelinesY.Add(rect.Top + 5);
			renderer.Context.PushGuidelineSet(guidelinesY);
			origin = new Point(rect.Left + s_Third * rect.Width, rect.Top + 5);
			end = new Point(rect.Left + s_Third * rect.Width, rect.Bottom - 5);
			renderer.Context.DrawLine(pen, origin, end);
			origin = new Point(rect.Right - s_Third * rect.Width, rect.Top + 5);
			end = new Point(rect.Right - s_Third * rect.Width, rect.Bottom - 5);
			renderer.Context.DrawLine(pen, origin, end);
			renderer.Context.Pop();

			var geometry = new PathGeometry();
		    // With EvenOdd fill the inner inset rectangle cuts a hole, so only a 5 px frame plus
		    // the thicker corner brackets get painted.
		    geometry.FillRule = FillRule.EvenOdd;
			// Corner bracket arms are 25 px long, shorter on small squares so the bracket arms
			// from opposite corners do not cross.
			var edge = new Size(Math.Min(25, s_Third * rect.Width), Math.Min(25, s_Third * rect.Height));

		    var points = new[]
		    {
				new Point(rect.Left, rect.Top),
				new Point(rect.Left + edge.Width, rect.Top),
				new Point(rect.Left + edge.Width, rect.Top + 3),
				new Point(rect.Right - edge.Width, rect.Top + 3),
				new Point(rect.Right - edge.Width, rect.Top),
				new Point(rect.Right, rect.Top),
				new Point(rect.Right, rect.Top + edge.Height),
				new Point(rect.Right - 3, rect.Top + edge.Height),
				new Point(rect.Right - 3, rect.Bottom - edge.Height),
				new Point(rect.Right, rect.Bottom - edge.Height),
				new Point(rect.Right, rect.Bottom),
				new Point(rect.Right - edge.Width, rect.Bottom),
				new Point(rect.Right - edge.Width, rect.Bottom - 3),
				new Point(rect.Left + edge.Width, rect.Bottom - 3),
				new Point(rect.Left + edge.Width, rect.Bottom),
				new Point(rect.Left, rect.Bottom),
				new Point(rect.Left, rect.Bottom - edge.Height),
				new Point(rect.Left + 3, rect.Bottom - edge.Height),
				new Point(rect.Left + 3, rect.Top + edge.Height),
				new Point(rect.Left, rect.Top + edge.Height)
		    };
		    var figure = new PathFigure(points[0], points.Skip(1).Select(o => new LineSegment(o, true)), true);
		    geometry.Figures.Add(figure);
		    points = new[]
		    {
				new Point(rect.Left + 5, rect.Top + 5),
				new Point(rect.Right - 5, rect.Top + 5),
				new Point(rect.Right - 5, rect.Bottom - 5),
				new Point(rect.Left + 5, rect.Bottom - 5)
		    };
		    figure = new PathFigure(points[0], points.Skip(1).Select(o => new LineSegment(o, true)), true);
		    geometry.Figures.Add(figure);

			var guidelines = new GuidelineSet();

			guidelines.GuidelinesX.Add(rect.Left);
			guidelines.GuidelinesX.Add(rect.Left + edge.Width);
			guidelines.GuidelinesX.Add(rect.Right - edge.Width);
			guidelines.GuidelinesX.Add(rect.Right);
			guidelines.GuidelinesY.Add(rect.Top);
			guidelines.GuidelinesY.Add(rect.Top + edge.Height);
			guidelines.GuidelinesY.Add(rect.Bottom - edge.Height);
			guidelines.GuidelinesY.Add(rect.Bottom);

			renderer.Context.PushGuidelineSet(guidelines);
			renderer.Context.DrawGeometry(m_PrimaryBrush, null, geometry);
			renderer.Context.Pop();

			FormattedText text = renderer.GetFormattedText(string.Format("{0:#0.##} {1}", m_SquarePhysicalValue, m_SquareUnitName).Trim(), renderer.TypefaceDefault, 14, m_TextBrush);

			var size = new Size(text.Width + s_TextPad.Left + s_TextPad.Right, text.Height + s_TextPad.Top + s_TextPad.Bottom);
			var boundingRect = new Rect(rect.X + 0.5 * rect.Width - 0.5 * size.Width, rect.Y + 0.5 * rect.Height - 0.5 * size.Height, size.Width, size.Height);
			var pt = new Point(boundingRect.Left + s_TextPad.Left, boundingRect.Top + s_TextPad.Top);

			if (boundingRect.Width + 20d <= rect.Width && boundingRect.Height + 20d <= rect.Height)
			{
				guidelines = new GuidelineSet();
				guidelines.GuidelinesX.Add(boundingRect.Left);
				guidelines.GuidelinesX.Add(boundingRect.Right);
				guidelines.GuidelinesY.Add(boundingRect.Top);
				guidelines.GuidelinesY.Add(boundingRect.Bottom);
				renderer.Context.PushGuidelineSet(guidelines);
				renderer.Context.DrawRectangle(m_PrimaryBrush, null, boundingRect);
				renderer.Context.DrawText(text, pt);
				renderer.Context.Pop();
			}
		}

		#endregion

		#region Enums

		/// <summary>
		/// Rule type
		/// </summary>
		public enum RuleType
		{
			/// <summary>
			/// unknown rule type.
			/// </summary>
			Unknown,
			/// <summary>
			/// Line rule type.
			/// </summary>
			Line,
			/// <summary>
			/// Square rule type.
			/// </summary>
			Square
		}

		#endregion

		#region Inner classes

		/// <summary>
		/// Line transformation context.
		/// </summary>
		private sealed class LineTransformContext
		{
			#region Fields

			readonly LineTransformType m_Type;	// Transformation type
			readonly Point m_Position;// mouse Coordinates

			#endregion

			#region Properties

			/// <summary>
			/// Gets the type of transformation.
			/// </summary>
			public LineTransformType Type
			{
				get { return m_Type; }
			}

			/// <summary>
			/// mouse Coordinates.
			/// </summary>
			public Point Position
			{
				get { return m_Position; }
			}

			#endregion

			#region Constructors

			/// <summary>
			/// Initializes a new instance of the <see cref="LineTransformContext"/> class.
			/// </summary>
			/// <param name="type">The type of transformation.</param>
			/// <param name="position">The coordinates of the transformation.</param>
			/// <exception cref="ParameterException">type is not defined.</exception>
			public LineTransformContext(LineTransformType type, Point position)
			{
				if (!Enum.IsDefined(typeof (LineTransformType), type))
					throw new ParameterException("type", type);

				m_Type = type;
				m_Position = position;
			}
			#endregion

			#region ToString

			/// <summary>
			/// Возвращает строковое представление интерфейса взаимодействия.
			/// </summary>
			///
			/// <returns>
			/// Строковое представление текущего интерфейса взаимодействия.
			/// </returns>
			///
			public override String ToString()
			{
				return this.GetDebugName().AndNamed("Type", m_Type)
					.AndNamed("Position", m_Position);
			}

			#endregion

		}

		/// <summary>
		/// Square transformation context.
		/// </summary>
		private sealed class SquareTransformContext
		{
			#region Fields

			readonly SquareTransformType m_Type;	// Transformation type

			readonly Point m_Begin;	// Initial transformation coordinates.
			readonly Point m_End;	// End transform coordinates.

			#endregion

			#region Properties

			/// <summary>
			/// Gets the type of transformation.
			/// </summary>
			public SquareTransformType Type
			{
				get { return m_Type; }
			}

			/// <summary>
			/// Gets the initial transformation coordinates.
			/// </summary>
			public Point Begin
			{
				get { return m_Begin; }
			}

			/// <summary>
			/// Gets the end of transformation coordinates.
			/// </summary>
			public Point End
			{
				get { return m_End; }
			}

			#endregion

			#region Constructors

			/// <summary>
			/// Initializes a new instance of the <see cref="SquareTransformContext"/> class.
			/// </summary>
			/// <param name="type">The type of transformation.</param>
			/// <param name="begin">Initial transformation coordinates.</param>
			/// <param name="end">Coordinates of the end of transformation.</param>
			/// <exception cref="ParameterException">Transformation type is not defined.</exception>
			public SquareTransformContext(SquareTransformType type, Point begin, Point end)
			{
				if (!Enum.IsDefined(typeof (SquareTransformType), type))
					throw new ParameterException("type", type);

				m_Type = type;
				m_Begin = begin;
				m_End = end;
			}

			#endregion

			#region ToString

			/// <summary>
			/// Возвращает строковое представление интерфейса взаимодействия.
			/// </summary>
			///
			/// <returns>
			/// Строковое представление текущего интерфейса взаимодействия.
			/// </returns>
			///
			public override String ToString()
			{
				return this.GetDebugName().AndNamed("Type", m_Type)
					.AndNamed("Begin", m_Begin).AndNamed("End", m_End);
			}

			#endregion

		}

		/// <summary>
		/// Transformation type.
		/// </summary>
		private enum LineTransformType
		{
			Unknown,
			MoveBeginPoint,
			MoveEndPoint
		}

		/// <summary>
		/// Transformation type.
		/// </summary>
		private enum SquareTransformType
		{
			Unknown,
			Move,
			Resize,
			Width,
			Height
		}

		#endregion
	}
}
