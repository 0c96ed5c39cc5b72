/*
 * Holds a group of selected map elements, draws a frame with corner handles around it when it
 * holds more than one element, and resizes or moves the walls in the group. Bounds is recomputed
 * from the elements in map coordinates on every read. Render stores the frame and handle
 * rectangles in the navigator's target coordinates, and the Contains methods test against those,
 * so hit tests match only after a Render with two or more elements. SetWidth, SetHeight,
 * MoveElementsBySideOrPoint and MoveElements map wall endpoints through GetParametersMove and
 * GetOffsetValue or a plain offset, check each moved wall with Shaper, and write points and joints
 * back only when every wall passes. After Dispose the collection is emptied and every public
 * instance member other than Dispose throws ObjectDisposedException.
 */
namespace LorlaTo.Views.Controls
{
	using BaseFramework.Core.Exceptions;
	using LorlaTo.Predictive.MapConstructorViews.Models;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Media;

	public class MapViewGroupSelectedElement : MapViewElement, IDisposable
	{
		/// <summary>
		/// Set once by Dispose; every instance member reads it before doing anything else.
		/// </summary>
		private bool m_IsDisposed;
		/// <summary>
		/// The collection is never replaced, only cleared by Dispose, so callers that fill it
		/// through Elements always work on this same instance.
		/// </summary>
		private readonly MapViewPredictiveElementCollection m_Elements;

		public MapViewPredictiveElementCollection Elements
		{
			get
			{
				if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
				return m_Elements;
			}
		}


		/// <summary>
		/// Frame of the group in target coordinates as last drawn by Render, not map coordinates
		/// like Bounds. It is Rect.Empty when the last Render saw fewer than two elements, and it
		/// is not recalculated when walls change.
		/// </summary>
		private Rect m_Geometry;
		public Rect Bounds
		{
			get
			{
				if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }

				// Computed anew on every read from a snapshot array of the elements, so it follows
				// wall edits but costs a pass over the group; the setters read it once into a
				// local before changing any wall.
				return Shaper.GetBoundsWallElements(m_Elements.ToArray());
			}
		}

		public double Width
		{
			get
			{
				if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
				return Bounds.Width;
			}
		}


		/// <summary>
		/// Resizes the group horizontally to value, keeps wall Y coordinates, and returns true only
		/// if every wall passed the checks and was moved. The left edge stays and the right edge
		/// moves, unless the new right edge passes cs.Width; then right is pinned to cs.Width and
		/// left is pushed back by the overshoot. Example: bounds 2..10, cs.Width 12, value 12 gives
		/// right 14, so left becomes 0 and right 12.
		/// </summary>
		public bool SetWidth(double value, Rect cs, double wallMinLenght, MapViewWallJoints joints)
		{
			if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }

			var isIntersect = true;
			var bounds = Bounds;
			var offsetWidth = value - bounds.Width;
			var right = bounds.Right + offsetWidth;
			var left = 0.0;

			if (right > cs.Width)
			{
				left = bounds.Left - (right - cs.Width);
				right = cs.Width;
			}
			else
				left = bounds.Left;

			// Maps the old span bounds.Left..bounds.Right linearly onto left..right; for 2..10
			// onto 0..12 this yields x1 10, x2 0, koefX1 -1.25, koefX2 1.2, and X 6 maps to 6.
			GetParametersMove(out double x1, out double x2, out double koefX1, out double koefX2, left, right, bounds.Left, bounds.Right);

			// New endpoints are staged here and applied only after all walls pass, so one failing
			// wall leaves the whole group unchanged.
			var newPoints = new Dictionary<int, (Point, Point)>(m_Elements.Count);

			// Only walls are moved; any other element kind in the group keeps its position.
			foreach (var element in m_Elements)
			{
				if (element is MapViewWallElement wall)
				{
					var jointStart = joints.GetValueJoints(wall, JointType.Start);
					var jointEnd = joints.GetValueJoints(wall, JointType.End);
					var startPoint = new Point(GetOffsetValue(wall.StartPoint.X, x1, x2, koefX1, koefX2), wall.StartPoint.Y);
					var endPoint = new Point(GetOffsetValue(wall.EndPoint.X, x1, x2, koefX1, koefX2), wall.EndPoint.Y);
					// The checks use the joint values at both ends and the group list as it is
					// before any wall moves; the first wall that fails the minimum length or the
					// cs check stops the loop.
					if (!Shaper.CheckLengthWall(startPoint, endPoint, jointStart, jointEnd, m_Elements.ToList(), wallMinLenght) ||
						!Shaper.CheckCsIncludeBentWall(startPoint, endPoint, wall.Bend, jointStart, jointEnd, m_Elements.ToList(), cs))
					{
						isIntersect = false;
						break;
					}

					// Wall ids key the staged points, so two walls with the same id would make Add
					// throw.
					newPoints.Add(wall.Id, (startPoint, endPoint));
				}
			}

			if (isIntersect)
			{
				foreach (var element in m_Elements)
				{
					if (element is MapViewWallElement wall && newPoints.TryGetValue(wall.Id, out (Point, Point) points))
					{
						wall.StartPoint = points.Item1;
						wall.EndPoint = points.Item2;
						// Each wall's points are written before its joints are updated, and the
						// update sees the full group list including walls already moved in this
						// loop.
						joints.UpdatedPointsWallJoints(wall, m_Elements.ToList());
					}
				}

				// Observers are notified once, and only when the walls were actually changed.
				RaiseInvalidatedEvent();
			}

			return isIntersect;
		}

		public double Height
		{
			get
			{
				if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
				return Bounds.Height;
			}
		}


		/// <summary>
		/// Same as SetWidth on the Y axis: the top stays and the bottom moves, unless the bottom
		/// passes cs.Height, in which case bottom is pinned there and top is pushed up by the
		/// overshoot. X coordinates are kept, and offsetWidth holds the height difference.
		/// </summary>
		public bool SetHeight(double value, Rect cs, double wallMinLenght, MapViewWallJoints joints)
		{
			if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }

			var isIntersect = true;
			var bounds = Bounds;
			var offsetWidth = value - bounds.Height;
			var bottom = bounds.Bottom + offsetWidth;
			var top = 0.0;

			if (bottom > cs.Height)
			{
				top = bounds.Top - (bottom - cs.Height);
				bottom = cs.Height;
			}
			else
				top = bounds.Top;

			// Maps bounds.Top..bounds.Bottom onto top..bottom with the same formula as the X case.
			GetParametersMove(out double y1, out double y2, out double koefY1, out double koefY2, top, bottom, bounds.Top, bounds.Bottom);

			var newPoints = new Dictionary<int, (Point, Point)>(m_Elements.Count);

			foreach (var element in m_Elements)
			{
				if (element is MapViewWallElement wall)
				{
					var jointStart = joints.GetValueJoints(wall, JointType.Start);
					var jointEnd = joints.GetValueJoints(wall, JointType.End);
					var startPoint = new Point(wall.StartPoint.X, GetOffsetValue(wall.StartPoint.Y, y1, y2, koefY1, koefY2));
					var endPoint = new Point(wall.EndPoint.X, GetOffsetValue(wall.EndPoint.Y, y1, y2, koefY1, koefY2));
					if (!Shaper.CheckLengthWall(startPoint, endPoint, jointStart, jointEnd, m_Elements.ToList(), wallMinLenght) ||
						!Shaper.CheckCsIncludeBentWall(startPoint, endPoint, wall.Bend, jointStart, jointEnd, m_Elements.ToList(), cs))
					{
						isIntersect = false;
						break;
					}

					newPoints.Add(wall.Id, (startPoint, endPoint));
				}
			}

			if (isIntersect)
			{
				foreach (var element in m_Elements)
				{
					if (element is MapViewWallElement wall && newPoints.TryGetValue(wall.Id, out (Point, Point) points))
					{
						wall.StartPoint = points.Item1;
						wall.EndPoint = points.Item2;
						joints.UpdatedPointsWallJoints(wall, m_Elements.ToList());
					}
				}

				RaiseInvalidatedEvent();
			}

			return isIntersect;
		}

		/// <summary>
		/// Handle hit areas in target coordinates, set by Render. Four are squares centred on the
		/// frame corners and four are strips centred on the frame sides, each 2 × radius thick.
		/// </summary>
		private Rect m_TopLeftGeometry;
		private Rect m_TopRightGeometry;
		private Rect m_BottomLeftGeometry;
		private Rect m_BottomRightGeometry;
		private Rect m_TopGeometry;
		private Rect m_BottomGeometry;
		private Rect m_RightGeometry;
		private Rect m_LeftGeometry;

		public double PositionX
		{
			get
			{
				if (m_IsDisposed)
				{
					throw new ObjectDisposedException("Object was disposed.");
				}

				// A lone wall reports the midpoint of its endpoints. Several elements, or one
				// element that is not a wall, report the centre of Bounds.
				if (m_Elements.Count == 1 &&
					m_Elements.FirstOrDefault() is MapViewWallElement wall)
				{
					return (wall.StartPoint.X + wall.EndPoint.X) / 2.0;
				}
				var bound = Bounds;
				return (bound.Left + bound.Right) / 2.0;
			}
		}

		public double PositionY
		{
			get
			{
				if (m_IsDisposed)
				{
					throw new ObjectDisposedException("Object was disposed.");
				}

				if (m_Elements.Count == 1 &&
					m_Elements.FirstOrDefault() is MapViewWallElement wall)
				{
					return (wall.StartPoint.Y + wall.EndPoint.Y) / 2.0;
				}
				var bound = Bounds;
				return (bound.Top + bound.Bottom) / 2.0;
			}
		}

		/// <summary>
		/// position must be in the same target coordinates Render used. Until a Render with two or
		/// more elements this returns false, because Rect.Empty contains no point.
		/// </summary>
		public bool Contains(Point position)
		{
			if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }

			return m_Geometry.Contains(position);
		}

		public bool ContainsTopLeft(Point position)
		{
			if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }

			return m_TopLeftGeometry.Contains(position);
		}

		public bool ContainsTopRight(Point position)
		{
			if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }

			return m_TopRightGeometry.Contains(position);
		}

		public bool ContainsBottomLeft(Point position)
		{
			if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }

			return m_BottomLeftGeometry.Contains(position);
		}

		public bool ContainsBottomRight(Point position)
		{
			if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }

			return m_BottomRightGeometry.Contains(position);
		}

		public bool ContainsTop(Point position)
		{
			if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }

			return m_TopGeometry.Contains(position);
		}

		public bool ContainsBottom(Point position)
		{
			if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }

			return m_BottomGeometry.Contains(position);
		}

		public bool ContainsRight(Point position)
		{
			if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }

			return m_RightGeometry.Contains(position);
		}

		public bool ContainsLeft(Point position)
		{
			if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }

			return m_LeftGeometry.Contains(position);
		}

		/// <summary>
		/// Starts empty with every hit rectangle set to Rect.Empty, so no Contains method matches
		/// before the first Render.
		/// </summary>
		public MapViewGroupSelectedElement()
		{
			m_IsDisposed = false;
			m_Elements = new MapViewPredictiveElementCollection();
			m_Geometry = Rect.Empty;
			m_TopLeftGeometry = Rect.Empty;
			m_TopRightGeometry = Rect.Empty;
			m_BottomLeftGeometry = Rect.Empty;
			m_BottomRightGeometry = Rect.Empty;
			m_TopGeometry = Rect.Empty;
			m_BottomGeometry = Rect.Empty;
			m_LeftGeometry = Rect.Empty;
			m_RightGeometry = Rect.Empty;
		}

		/// <summary>
		/// Repeated calls do nothing after the first.
		/// </summary>
		public void Dispose()
		{
			if (!m_IsDisposed)
			{
				m_Elements.Clear();
				m_IsDisposed = true;
			}
		}

		/// <summary>
		/// Draws only for groups of more than one element, rebuilding every hit rectangle as it
		/// goes. For zero or one element it resets them all to Rect.Empty, so a single selection
		/// has no frame or handles.
		/// </summary>
		public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
		{
			const double offset = 4.0;

			if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }

			if (renderer == null)
			{
				throw new ParameterException("renderer", renderer);
			}

			if (navigator == null)
			{
				throw new ParameterException("navigator", navigator);
			}

			if (m_Elements.Count > 1)
			{
				// Average of the two DPI scales; a pen of 1 / dpiscale comes out one device pixel
				// wide.
				var dpiscale = (renderer.DpiScale.DpiScaleX + renderer.DpiScale.DpiScaleY) / 2.0;
				var thickness = 1.0 / dpiscale;

				var pen = new Pen(Brushes.Green, thickness);
				var brush = Brushes.White;
				// Handle radius is offset times the navigator scale, held between 4 and 5 units
				// and rounded to whole device pixels. Example: scale 2 at DPI 1.25 gives min(5, 8)
				// = 5, then round(6.25) = 6, divided by 1.25 = 4.8. Scale 0.5 falls back to the
				// floor of 4.
				var radius = Math.Round(Math.Max(offset, Math.Min(5.0, offset * navigator.Scale)) * dpiscale) / dpiscale;

				var size = new Size(2.0 * radius, 2.0 * radius);
				var vector = new Vector(radius, radius);

				var bound = Bounds;
				// The corners are converted to target coordinates and snapped to the pixel grid
				// before the frame is built, so the frame and its handles share exact pixel edges.
				var topLeft = navigator.GetTargetCoords(bound.TopLeft).GetRoundPoint(renderer.DpiScale);
				var bottomRight = navigator.GetTargetCoords(bound.BottomRight).GetRoundPoint(renderer.DpiScale);

				// The frame is stroked with a null brush, so it has no fill, while the corner
				// squares are filled white.
				m_Geometry = new Rect(topLeft, bottomRight);
				DrawRectWithGuidelines(renderer, null, pen, m_Geometry);
				m_TopLeftGeometry = new Rect(topLeft - vector, size);
				DrawRectWithGuidelines(renderer, brush, pen, m_TopLeftGeometry);
				m_TopRightGeometry = new Rect(new Point(bottomRight.X, topLeft.Y) - vector, size);
				DrawRectWithGuidelines(renderer, brush, pen, m_TopRightGeometry);
				m_BottomLeftGeometry = new Rect(new Point(topLeft.X, bottomRight.Y) - vector, size);
				DrawRectWithGuidelines(renderer, brush, pen, m_BottomLeftGeometry);
				m_BottomRightGeometry = new Rect(bottomRight - vector, size);
				DrawRectWithGuidelines(renderer, brush, pen, m_BottomRightGeometry);

				// Side strips span the full frame edge and are shifted by -radius so they straddle
				// the edge line. Unlike the corner squares, they are hit areas only and are never
				// drawn.
				m_TopGeometry = new Rect(m_Geometry.TopLeft, new Size(m_Geometry.Width, radius * 2.0));
				m_TopGeometry.Offset(new Vector(0.0, -radius));
				m_BottomGeometry = new Rect(m_Geometry.BottomLeft, new Size(m_Geometry.Width, radius * 2.0));
				m_BottomGeometry.Offset(new Vector(0.0, -radius));
				m_LeftGeometry = new Rect(m_Geometry.TopLeft, new Size(radius * 2.0, m_Geometry.Height));
				m_LeftGeometry.Offset(new Vector(-radius, 0.0));
				m_RightGeometry = new Rect(m_Geometry.TopRight, new Size(radius * 2.0, m_Geometry.Height));
				m_RightGeometry.Offset(new Vector(-radius, 0.0));

				// Centre of the frame, snapped to pixels, where the cross is drawn at three
				// quarters of the handle radius, again rounded to whole device pixels.
				var middlePoint = new Point((m_Geometry.Left + m_Geometry.Right) / 2.0, (m_Geometry.Top + m_Geometry.Bottom) / 2.0);
				middlePoint = middlePoint.GetRoundPoint(renderer.DpiScale);

				radius = (Math.Round(radius * 0.75 * dpiscale) / dpiscale);

				DrawWallCross(renderer, pen, middlePoint, radius);
			}
			else
			{
				m_Geometry = Rect.Empty;
				m_TopLeftGeometry = Rect.Empty;
				m_TopRightGeometry = Rect.Empty;
				m_BottomLeftGeometry = Rect.Empty;
				m_BottomRightGeometry = Rect.Empty;
				m_TopGeometry = Rect.Empty;
				m_BottomGeometry = Rect.Empty;
				m_LeftGeometry = Rect.Empty;
				m_RightGeometry = Rect.Empty;
			}
		}

		/// <summary>
		/// Pushes guidelines half a pen width in from the rectangle's top-left so WPF snaps the
		/// thin stroke to whole device pixels. Every push is matched by the Pop below.
		/// </summary>
		private void DrawRectWithGuidelines(MapViewRenderer renderer, Brush brush, Pen pen, Rect rect)
		{
			GuidelineSet guidelines = new GuidelineSet();
			guidelines.GuidelinesX.Add(rect.X + pen.Thickness / 2.0);
			guidelines.GuidelinesY.Add(rect.Y + pen.Thickness / 2.0);
			renderer.Context.PushGuidelineSet(guidelines);
			renderer.Context.DrawRectangle(brush, pen, rect);
			renderer.Context.Pop();
		}

		/// <summary>
		/// Draws an X of two diagonals through point, each reaching radius along both axes. One
		/// guideline set, covering the corners of the square around the cross, is pushed for both
		/// diagonals and popped once at the end.
		/// </summary>
		private void DrawWallCross(MapViewRenderer renderer, Pen pen, Point point, double radius)
		{
			GuidelineSet guidelines;
			Point leftTop, rightBottom;
			var pen1 = new Pen(Brushes.White, pen.Thickness);

			//LT RB
			guidelines = new GuidelineSet();
			leftTop = point + new Vector(-radius, -radius);
			rightBottom = point + new Vector(radius, radius);
			guidelines.GuidelinesX.Add(leftTop.X);
			guidelines.GuidelinesY.Add(leftTop.Y);
			guidelines.GuidelinesX.Add(rightBottom.X);
			guidelines.GuidelinesY.Add(rightBottom.Y);
			renderer.Context.PushGuidelineSet(guidelines);
			// Each diagonal is drawn twice at the same thickness, first with a white pen and then
			// with the given pen on top.
			renderer.Context.DrawLine(pen1, leftTop, rightBottom);
			renderer.Context.DrawLine(pen, leftTop, rightBottom);

			//LB RT
			leftTop = point + new Vector(-radius, radius);
			rightBottom = point + new Vector(radius, -radius);
			renderer.Context.DrawLine(pen1, leftTop, rightBottom);
			renderer.Context.DrawLine(pen, leftTop, rightBottom);

			renderer.Context.Pop();
		}

		/// <summary>
		/// Resizes the group while a side or corner is dragged. Each WallConstructor keeps an
		/// unclipped Begin and End that follow the drag, plus a BeginCurrent and EndCurrent that
		/// are those points fitted into the clipped box. Walls are written only when every wall's
		/// current points pass the checks. The passed groupSelectedConstructor is changed in place,
		/// because its Offset is set to offset.
		/// </summary>
		public void MoveElementsBySideOrPoint(GroupSelectedConstructor groupSelectedConstructor, Dictionary<int, WallConstructor> wallConstructors, Vector offset, Vector shiftedOffset, Rect cs, bool isShift, double wallMinLength, MapViewWallJoints joints)
		{
			if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }

			var isIntersect = true;

			// Both copies are taken before the Offset assignment: boundsLast keeps the box from
			// before this step, and boundsNew receives shiftedOffset instead of offset.
			var boundsLast = new GroupSelectedConstructor(groupSelectedConstructor);
			var boundsNew = new GroupSelectedConstructor(groupSelectedConstructor);
			groupSelectedConstructor.Offset = offset;
			boundsNew.Offset = shiftedOffset;
			var bounds = groupSelectedConstructor;

			// The first mapping carries the stored Begin and End from boundsLast onto the box
			// after offset.
			GetParametersMove(out double x1, out double x2, out double koefX1, out double koefX2,
				out double y1, out double y2, out double koefY1, out double koefY2, bounds, boundsLast);

			// The second mapping fits the box after offset into the clipped box built from
			// boundsNew, which is also proportional when isShift is set. It is applied to the
			// already updated Begin and End.
			var clipBounds = GetClipBounds(boundsNew, cs, isShift);
			GetParametersMove(out double x12, out double x22, out double koefX12, out double koefX22,
				out double y12, out double y22, out double koefY12, out double koefY22, clipBounds, bounds);

			foreach (var element in m_Elements)
			{
				if (element is MapViewWallElement wall && wallConstructors.TryGetValue(wall.Id, out WallConstructor value))
				{
					value.Begin = GetOffsetPoint(value.Begin, x1, x2, koefX1, koefX2, y1, y2, koefY1, koefY2);
					value.End = GetOffsetPoint(value.End, x1, x2, koefX1, koefX2, y1, y2, koefY1, koefY2);

					value.BeginCurrent = GetOffsetPoint(value.Begin, x12, x22, koefX12, koefX22, y12, y22, koefY12, koefY22);
					value.EndCurrent = GetOffsetPoint(value.End, x12, x22, koefX12, koefX22, y12, y22, koefY12, koefY22);
					// After one failure the checks stop, but the loop still runs to the end so
					// every wall's Begin and End keep following the drag.
					if (isIntersect)
					{
						var jointStart = joints.GetValueJoints(wall, JointType.Start);
						var jointEnd = joints.GetValueJoints(wall, JointType.End);
						isIntersect = (Shaper.CheckLengthWall(value.BeginCurrent, value.EndCurrent, jointStart, jointEnd, m_Elements.ToList(), wallMinLength) &&
							Shaper.CheckCsIncludeBentWall(value.BeginCurrent, value.EndCurrent, wall.Bend, jointStart, jointEnd, m_Elements.ToList(), cs));
					}
				}
			}

			if (isIntersect)
			{
				foreach (var element in m_Elements)
				{
					if (element is MapViewWallElement wall && wallConstructors.TryGetValue(wall.Id, out WallConstructor value))
					{
						wall.StartPoint = value.BeginCurrent;
						wall.EndPoint = value.EndCurrent;
						// The bend state is rechecked after the endpoints change; MoveElements
						// does not make this call.
						wall.UpdatedCheckBend();
						joints.UpdatedPointsWallJoints(wall, m_Elements.ToList());
					}
				}
			}
		}

		/// <summary>
		/// Moves the group by translation. Begin and End accumulate offset on every call, while the
		/// candidate points are the previous Begin and End plus shiftedOffset, with each endpoint
		/// clipped into cs on its own. Example: Begin (1, 1), offset (2, 0) and shiftedOffset (3,
		/// 0) leave Begin (3, 1) and BeginCurrent (4, 1) when cs holds that point.
		/// </summary>
		public void MoveElements(Dictionary<int, WallConstructor> wallConstructors, Vector offset, Vector shiftedOffset, Rect cs, double wallMinLength, MapViewWallJoints joints)
		{
			if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }

			var isIntersect = true;
			foreach (var element in m_Elements)
			{
				if (element is MapViewWallElement wall && wallConstructors.TryGetValue(wall.Id, out WallConstructor value))
				{
					// Read before Begin is advanced below, so shiftedOffset applies to the
					// previous Begin rather than to the advanced one.
					var startPoint = value.Begin + shiftedOffset;
					var endPoint = value.End + shiftedOffset;

					value.Begin += offset;
					value.End += offset;

					value.BeginCurrent = MathShape.ClipPointInRectangle(startPoint, cs);
					value.EndCurrent = MathShape.ClipPointInRectangle(endPoint, cs);
					if (isIntersect)
					{
						var jointStart = joints.GetValueJoints(wall, JointType.Start);
						var jointEnd = joints.GetValueJoints(wall, JointType.End);
						isIntersect = (Shaper.CheckLengthWall(value.BeginCurrent, value.EndCurrent, jointStart, jointEnd, m_Elements.ToList(), wallMinLength) &&
							Shaper.CheckCsIncludeBentWall(value.BeginCurrent, value.EndCurrent, wall.Bend, jointStart, jointEnd, m_Elements.ToList(), cs));
					}
				}
			}

			if (isIntersect)
			{
				foreach (var element in m_Elements)
				{
					if (element is MapViewWallElement wall && wallConstructors.TryGetValue(wall.Id, out WallConstructor value))
					{
						wall.StartPoint = value.BeginCurrent;
						wall.EndPoint = value.EndCurrent;
						joints.UpdatedPointsWallJoints(wall, m_Elements.ToList());
					}
				}
			}
		}

		/// <summary>
		/// Applies the X and Y mappings from GetParametersMove to one point, each axis on its own.
		/// </summary>
		public static Point GetOffsetPoint(Point value, double x1, double x2, double koefX1, double koefX2, double y1, double y2, double koefY1, double koefY2) => new Point(
				GetOffsetValue(value.X, x1, x2, koefX1, koefX2),
				GetOffsetValue(value.Y, y1, y2, koefY1, koefY2));

		/// <summary>
		/// Maps value linearly from the old span onto the new one. koef1 first carries it onto
		/// min..maxOld, measured from maxOld, and koef2 then stretches that onto min..max. Example:
		/// old 0..10 and new 0..20 give start1 10, start2 0, koef1 -1 and koef2 2, so value 5
		/// becomes 0 + |10 - 5 - 0| × 2 = 10. Values outside the old span are folded back by the
		/// absolute values rather than extrapolated: 12 gives 16, not 24.
		/// </summary>
		private static double GetOffsetValue(double value, double start1, double start2, double koef1, double koef2) => start2 + Math.Abs(start1 + (Math.Abs(value - start1) * koef1) - start2) * koef2;

		/// <summary>
		/// Builds both axis mappings from the old box to the new box; the new box is passed first
		/// and the old box second.
		/// </summary>
		public static void GetParametersMove(out double x1, out double x2, out double koefX1, out double koefX2,
			out double y1, out double y2, out double koefY1, out double koefY2,
			GroupSelectedConstructor bounds, GroupSelectedConstructor oldBounds)
		{
			GetParametersMove(out x1, out x2, out koefX1, out koefX2, bounds.Left, bounds.Right, oldBounds.Left, oldBounds.Right);
			GetParametersMove(out y1, out y2, out koefY1, out koefY2, bounds.Top, bounds.Bottom, oldBounds.Top, oldBounds.Bottom);
		}

		/// <summary>
		/// Rect overload with the same argument order.
		/// </summary>
		public static void GetParametersMove(out double x1, out double x2, out double koefX1, out double koefX2,
					out double y1, out double y2, out double koefY1, out double koefY2,
					Rect bounds, Rect oldBounds)
		{
			GetParametersMove(out x1, out x2, out koefX1, out koefX2, bounds.Left, bounds.Right, oldBounds.Left, oldBounds.Right);
			GetParametersMove(out y1, out y2, out koefY1, out koefY2, bounds.Top, bounds.Bottom, oldBounds.Top, oldBounds.Bottom);
		}

		/// <summary>
		/// start1 is the old far edge and start2 the new near edge. koef1 rescales distances from
		/// maxOld so the old span lands on min..maxOld, and a zero-width old span uses -1 to avoid
		/// dividing by zero. koef2 stretches min..maxOld to min..max, and it is 1 when maxOld
		/// equals min so that the divisor is never zero.
		/// </summary>
		private static void GetParametersMove(out double start1, out double start2, out double koef1, out double koef2, double min, double max, double minOld, double maxOld)
		{
			start1 = maxOld;

			start2 = min;

			koef1 = maxOld - minOld == 0 ? -1 : -(maxOld - min) / Math.Abs(maxOld - minOld);

			koef2 = maxOld == min ? 1 : Math.Abs(max - min) / (maxOld - min);
		}

		/// <summary>
		/// Clamps each edge of the dragged box into cs. When isProportion is set, it then restores
		/// the ratio bounds.Proportion (width / height) for the handle named by bounds.Type. The
		/// returned box has MoveType.None.
		/// </summary>
		private GroupSelectedConstructor GetClipBounds(GroupSelectedConstructor bounds, Rect cs, bool isProportion)
		{
			var rect = new GroupSelectedConstructor(
				Math.Max(Math.Min(bounds.Left, cs.Right), cs.Left),
				Math.Max(Math.Min(bounds.Top, cs.Bottom), cs.Top),
				Math.Max(Math.Min(bounds.Right, cs.Right), cs.Left),
				Math.Max(Math.Min(bounds.Bottom, cs.Bottom), cs.Top),
				GroupSelectedConstructor.MoveType.None, 0, double.NaN);
			if (isProportion)
			{
				var width = rect.Width;
				var height = rect.Height;
				double left, top, offset;
				switch (bounds.Type)
				{
					// A top drag sets the height, so the width changes by offset on both sides to
					// reach |height| × Proportion. Example: width 4, height 6 and Proportion 1
					// give offset 1, so each side moves out by 1 and the width becomes 6. If one
					// side would leave cs, that side is clamped, the other side moves by the same
					// amount, and the top is recomputed from the resulting width, with Math.Sign
					// keeping a negative height negative.
					case GroupSelectedConstructor.MoveType.MoveTop:
						offset = (Math.Abs(height) * bounds.Proportion - width) / 2.0;
						if (rect.Right + offset < cs.Left || rect.Right + offset > cs.Right)
						{
							left = Math.Max(Math.Min(rect.Right + offset, cs.Right), cs.Left);
							rect.Left -= left - rect.Right;
							rect.Right = left;
							rect.Top = rect.Bottom - Math.Sign(height) * Math.Abs(rect.Right - rect.Left) / bounds.Proportion;
						}
						else if (rect.Left - offset < cs.Left || rect.Left - offset > cs.Right)
						{
							left = Math.Max(Math.Min(rect.Left - offset, cs.Right), cs.Left);
							rect.Right -= left - rect.Left;
							rect.Left = left;
							rect.Top = rect.Bottom - Math.Sign(height) * Math.Abs(rect.Right - rect.Left) / bounds.Proportion;
						}
						else
						{
							rect.Right += offset;
							rect.Left -= offset;
						}
						break;
					// Mirror of MoveTop that keeps the top edge fixed and recomputes the bottom
					// edge.
					case GroupSelectedConstructor.MoveType.MoveBottom:
						offset = (Math.Abs(height) * bounds.Proportion - width) / 2.0;
						if (rect.Right + offset < cs.Left || rect.Right + offset > cs.Right)
						{
							left = Math.Max(Math.Min(rect.Right + offset, cs.Right), cs.Left);
							rect.Left -= left - rect.Right;
							rect.Right = left;
							rect.Bottom = rect.Top + Math.Sign(height) * Math.Abs(rect.Right - rect.Left) / bounds.Proportion;
						}
						else if (rect.Left - offset < cs.Left || rect.Left - offset > cs.Right)
						{
							left = Math.Max(Math.Min(rect.Left - offset, cs.Right), cs.Left);
							rect.Right -= left - rect.Left;
							rect.Left = left;
							rect.Bottom = rect.Top + Math.Sign(height) * Math.Abs(rect.Right - rect.Left) / bounds.Proportion;
						}
						else
						{
							rect.Right += offset;
							rect.Left -= offset;
						}
						break;
					// A left drag sets the width, so the height changes by offset on both sides to
					// reach |width| / Proportion. The same clamp-one-side rule applies, and the
					// left edge is then recomputed from the height.
					case GroupSelectedConstructor.MoveType.MoveLeft:
						offset = (Math.Abs(width) / bounds.Proportion - height) / 2;
						if (rect.Bottom + offset < cs.Top || rect.Bottom + offset > cs.Bottom)
						{
							top = Math.Max(Math.Min(rect.Bottom + offset, cs.Bottom), cs.Top);
							rect.Top -= top - rect.Bottom;
							rect.Bottom = top;
							rect.Left = rect.Right - Math.Sign(width) * Math.Abs(rect.Bottom - rect.Top) * bounds.Proportion;
						}
						else if (rect.Top - offset < cs.Top || rect.Top - offset > cs.Bottom)
						{
							top = Math.Max(Math.Min(rect.Top - offset, cs.Bottom), cs.Top);
							rect.Bottom -= top - rect.Top;
							rect.Top = top;
							rect.Left = rect.Right - Math.Sign(width) * Math.Abs(rect.Bottom - rect.Top) * bounds.Proportion;
						}
						else
						{
							rect.Bottom += offset;
							rect.Top -= offset;
						}
						break;
					// Mirror of MoveLeft that recomputes the right edge instead.
					case GroupSelectedConstructor.MoveType.MoveRight:
						offset = (Math.Abs(width) / bounds.Proportion - height) / 2;
						if (rect.Bottom + offset < cs.Top || rect.Bottom + offset > cs.Bottom)
						{
							top = Math.Max(Math.Min(rect.Bottom + offset, cs.Bottom), cs.Top);
							rect.Top -= top - rect.Bottom;
							rect.Bottom = top;
							rect.Right = rect.Left + Math.Sign(width) * Math.Abs(rect.Bottom - rect.Top) * bounds.Proportion;
						}
						else if (rect.Top - offset < cs.Top || rect.Top - offset > cs.Bottom)
						{
							top = Math.Max(Math.Min(rect.Top - offset, cs.Bottom), cs.Top);
							rect.Bottom -= top - rect.Top;
							rect.Top = top;
							rect.Right = rect.Left + Math.Sign(width) * Math.Abs(rect.Bottom - rect.Top) * bounds.Proportion;
						}
						else
						{
							rect.Bottom += offset;
							rect.Top -= offset;
						}
						break;
					// For a corner drag the opposite corner stays fixed. left is where the moving
					// X edge would sit for the current height, and top is where the moving Y edge
					// would sit for the current width. If either leaves cs, it is clamped and the
					// other edge follows from it. Otherwise only one edge moves outward: a box
					// narrower than the ratio takes left, and a wider one takes top. Example:
					// width 4, height 2 and Proportion 1 give ratio 2, so top becomes bottom - 4
					// and the height is 4.
					case GroupSelectedConstructor.MoveType.MoveTopLeft:
						left = rect.Right - Math.Sign(width) * Math.Abs(height) * bounds.Proportion;
						top = rect.Bottom - Math.Sign(height) * Math.Abs(width) / bounds.Proportion;
						if (left < cs.Left || left > cs.Right)
						{
							rect.Left = Math.Max(Math.Min(left, cs.Right), cs.Left);
							rect.Top = rect.Bottom - Math.Sign(height) * Math.Abs(rect.Right - rect.Left) / bounds.Proportion;
						}
						else if (top < cs.Top || top > cs.Bottom)
						{
							rect.Top = Math.Max(Math.Min(top, cs.Bottom), cs.Top);
							rect.Left = rect.Right - Math.Sign(width) * Math.Abs(rect.Bottom - rect.Top) * bounds.Proportion;
						}
						else
						{
							if (Math.Abs(width / height) < bounds.Proportion) rect.Left = left;
							else if (Math.Abs(width / height) > bounds.Proportion) rect.Top = top;
						}
						break;
					// Same rule as MoveTopLeft, with the right and top edges moving.
					case GroupSelectedConstructor.MoveType.MoveTopRight:
						left = rect.Left + Math.Sign(width) * Math.Abs(height) * bounds.Proportion;
						top = rect.Bottom - Math.Sign(height) * Math.Abs(width) / bounds.Proportion;
						if (left < cs.Left || left > cs.Right)
						{
							rect.Right = Math.Max(Math.Min(left, cs.Right), cs.Left);
							rect.Top = rect.Bottom - Math.Sign(height) * Math.Abs(rect.Right - rect.Left) / bounds.Proportion;
						}
						else if (top < cs.Top || top > cs.Bottom)
						{
							rect.Top = Math.Max(Math.Min(top, cs.Bottom), cs.Top);
							rect.Right = rect.Left + Math.Sign(width) * Math.Abs(rect.Bottom - rect.Top) * bounds.Proportion;
						}
						else
						{
							if (Math.Abs(width / height) < bounds.Proportion) rect.Right = left;
							else if (Math.Abs(width / height) > bounds.Proportion) rect.Top = top;
						}
						break;
					// Same rule as MoveTopLeft, with the left and bottom edges moving.
					case GroupSelectedConstructor.MoveType.MoveBottomLeft:
						left = rect.Right - Math.Sign(width) * Math.Abs(height) * bounds.Proportion;
						top = rect.Top + Math.Sign(height) * Math.Abs(width) / bounds.Proportion;
						if (left < cs.Left || left > cs.Right)
						{
							rect.Left = Math.Max(Math.Min(left, cs.Right), cs.Left);
							rect.Bottom = rect.Top + Math.Sign(height) * Math.Abs(rect.Right - rect.Left) / bounds.Proportion;
						}
						else if (top < cs.Top || top > cs.Bottom)
						{
							rect.Bottom = Math.Max(Math.Min(top, cs.Bottom), cs.Top);
							rect.Left = rect.Right - Math.Sign(width) * Math.Abs(rect.Bottom - rect.Top) * bounds.Proportion;
						}
						else
						{
							if (Math.Abs(width / height) < bounds.Proportion) rect.Left = left;
							else if (Math.Abs(width / height) > bounds.Proportion) rect.Bottom = top;
						}
						break;
					// Same rule as MoveTopLeft, with the right and bottom edges moving.
					case GroupSelectedConstructor.MoveType.MoveBottomRight:
						left = rect.Left + Math.Sign(width) * Math.Abs(height) * bounds.Proportion;
						top = rect.Top + Math.Sign(height) * Math.Abs(width) / bounds.Proportion;
						if (left < cs.Left || left > cs.Right)
						{
							rect.Right = Math.Max(Math.Min(left, cs.Right), cs.Left);
							rect.Bottom = rect.Top + Math.Sign(height) * Math.Abs(rect.Right - rect.Left) / bounds.Proportion;
						}
						else if (top < cs.Top || top > cs.Bottom)
						{
							rect.Bottom = Math.Max(Math.Min(top, cs.Bottom), cs.Top);
							rect.Right = rect.Left + Math.Sign(width) * Math.Abs(rect.Bottom - rect.Top) * bounds.Proportion;
						}
						else
						{
							if (Math.Abs(width / height) < bounds.Proportion) rect.Right = left;
							else if (Math.Abs(width / height) > bounds.Proportion) rect.Bottom = top;
						}
						break;
				}
			}
			return rect;
		}
	}
}
