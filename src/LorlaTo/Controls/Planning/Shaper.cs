/*
 * Static geometry helpers for walls on a planning map. A straight wall is a rectangle around the
 * axis from its start point to its end point. A bent wall is a circular arc whose bend is the
 * signed central angle between its ends. GetWallCorners turns an axis, width and bend into four
 * corners: c1 and c3 lie on one long side, c2 and c4 on the other. The centre and radius helpers
 * then feed those corners into the bounds, projection and intersection tests, most of which
 * delegate to MathShape. The class holds no state, so the methods can be called in any order.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using ArcSegment = System.Windows.Media.ArcSegment;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using Size = System.Windows.Size;
using Vector = System.Windows.Vector;
using MathShape = LorlaTo.Controls.MathShape;

namespace LorlaTo.Controls.Planning
{
	public static class Shaper
	{
		#region Public Methods

		/// <summary>
		/// Scans only the entries that are MapViewWallElement and unions their BoundsPosition
		/// rectangles by tracking the extreme edges; other element types are skipped. With no wall
		/// entries, the sentinel extremes are passed straight to the Rect constructor rather than
		/// producing Rect.Empty.
		/// </summary>
		public static Rect GetBoundsWallElements(MapViewElement[] walls)
		{
			double left = double.MaxValue;
			double right = double.MinValue;

			double top = double.MaxValue;
			double bottom = double.MinValue;

			foreach(var wall in walls)
			{
				if(wall is MapViewWallElement)
				{
					var wallElement = (MapViewWallElement)wall;

					var bounds = wallElement.BoundsPosition;

					if(bounds.Left < left)
					{
						left = bounds.Left;
					}
					if(bounds.Right > right)
					{
						right = bounds.Right;
					}

					if(bounds.Top < top)
					{
						top = bounds.Top;
					}
					if(bounds.Bottom > bottom)
					{
						bottom = bounds.Bottom;
					}
				}
			}

			return new Rect( new Point( left, top ), new Point( right, bottom ) );
		}

		/// <summary>
		/// Takes the min and max of X and Y over all points. For example, (1,5) and (4,2) give left
		/// 1, top 2, right 4, bottom 5, which is a Rect at (1,2) of size 3×3. An empty array leaves
		/// the sentinel values in place.
		/// </summary>
		public static Rect CreateBoundingRectangle(Point[] points)
		{
			double left = double.MaxValue;
			double right = double.MinValue;

			double top = double.MaxValue;
			double bottom = double.MinValue;

			foreach(var point in points)
			{
				if(point.X < left)
				{
					left = point.X;
				}
				if(point.Y < top)
				{
					top = point.Y;
				}

				if(point.X > right)
				{
					right = point.X;
				}
				if(point.Y > bottom)
				{ bottom = point.Y; }
			}

			return new Rect( new Point( left, top ), new Point( right, bottom ) );
		}

		/// <summary>
		/// Builds a one-segment WPF PathGeometry holding an ArcSegment and returns its Bounds.
		/// Those bounds include the bulge of the arc, not just the two endpoints. Callers in this
		/// class only call it with a nonzero bend, since a zero bend makes the sine in the radius
		/// formula zero.
		/// </summary>
		public static Rect GetBoundsBentWallElement(Point begin, Point end, double bend)
		{
			var myPathFigure = new PathFigure
								   {
									   StartPoint = begin
								   };

			// The sign of the bend alone picks the sweep direction, so the arc bulges to opposite
			// sides for positive and negative bends.
			var directionSegment = bend > 0 ? SweepDirection.Clockwise : SweepDirection.Counterclockwise;

			// Chord-to-radius relation r = L / (2·sin(bend/2)). For example, chord 10 and bend π/2
			// give 10 / (2·0.7071) ≈ 7.07. Abs keeps the radius positive for negative bends.
			double radius = Math.Abs( MathShape.LengthLine( begin, end ) / (2 * Math.Sin( bend / 2 )) );

			var arcSegment1 = new ArcSegment
			{
				Point = end,
				Size = new Size(radius, radius),
				SweepDirection = directionSegment
			};

			myPathFigure.Segments.Add(arcSegment1);

			var myPathGeometry = new PathGeometry
									 {
										 Figures = { myPathFigure }
									 };

			return myPathGeometry.Bounds;
		}

		/// <summary>
		/// For a straight wall, the four corners are the axis ends shifted by ±width/2 along the
		/// axis normal. For a bent wall, each end is shifted along the radial direction at that end
		/// instead.
		/// </summary>
		public static void GetWallCorners(Point p1, Point p2, double width, double bend, out Point c1, out Point c2, out Point c3, out Point c4)
		{
			var axisXAngel = MathShape.AngleAxisX(p1, p2);

			Vector vector;

			if(bend == 0)
			{
				// Unit normal (sin a, −cos a) scaled to half the width. If the axis angle is 0 and
				// the width is 4, the vector is (0,−2). An axis from (0,0) to (10,0) then gives c1
				// (0,−2), c2 (0,2), c3 (10,−2) and c4 (10,2).
				vector = new Vector( Math.Sin( axisXAngel ) * width/2, -Math.Cos( axisXAngel ) * width/2 );

				c1 = p1 + vector;
				c2 = p1 - vector;

				c3 = p2 + vector;
				c4 = p2 - vector;

				return;
			}

			// At the start, the radial direction is the chord normal rotated back by bend/2. As
			// the bend tends to 0, −vector tends to the straight-wall normal, so c1 and c3 stay on
			// the same side in both branches.
			var tempAngel = axisXAngel + Math.PI / 2 - (bend / 2);

			vector = new Vector( Math.Cos( tempAngel ) * width / 2, Math.Sin( tempAngel ) * width / 2 );

			c1 = p1 - vector;
			c2 = p1 + vector;

			// At the end, the radial direction is rotated the other way by bend/2, because the
			// tangent at the far end of the arc differs from the chord by the same half-angle.
			tempAngel = axisXAngel + Math.PI / 2 + (bend / 2);

			vector = new Vector( Math.Cos( tempAngel ) * width / 2, Math.Sin( tempAngel ) * width / 2 );

			c3 = p2 - vector;
			c4 = p2 + vector;

			return;
		}

		/// <summary>
		/// Same arithmetic as the point-based overload, reading StartPoint, EndPoint, Width and
		/// Bend from the wall. Keep the two overloads in step so the corner labelling matches.
		/// </summary>
		public static void GetWallCorners(MapViewWallElement wall, out Point c1, out Point c2, out Point c3, out Point c4)
		{
			var axisXAngel = MathShape.AngleAxisX(wall.StartPoint, wall.EndPoint);

			Vector vector;

			if(wall.Bend == 0)
			{
				vector = new Vector( Math.Sin( axisXAngel ) * wall.Width / 2, -Math.Cos( axisXAngel ) * wall.Width / 2 );

				c1 = wall.StartPoint + vector;
				c2 = wall.StartPoint - vector;

				c3 = wall.EndPoint + vector;
				c4 = wall.EndPoint - vector;

				return;
			}

			var tempAngel = axisXAngel + Math.PI / 2 - (wall.Bend / 2);

			vector = new Vector( Math.Cos( tempAngel ) * wall.Width / 2, Math.Sin( tempAngel ) * wall.Width / 2 );

			c1 = wall.StartPoint - vector;
			c2 = wall.StartPoint + vector;

			tempAngel = axisXAngel + Math.PI / 2 + (wall.Bend / 2);

			vector = new Vector( Math.Cos( tempAngel ) * wall.Width / 2, Math.Sin( tempAngel ) * wall.Width / 2 );

			c3 = wall.EndPoint - vector;
			c4 = wall.EndPoint + vector;

			return;
		}

		/// <summary>
		/// Returns only the side made of c1 and c3. The other two corners are computed and
		/// discarded.
		/// </summary>
		public static void GetWallCornersSide1(MapViewWallElement wall, out Point c1, out Point c3)
		{
			Point c2, c4;

			GetWallCorners( wall.StartPoint, wall.EndPoint, wall.Width, wall.Bend, out c1, out c2, out c3, out c4 );
		}

		/// <summary>
		/// Returns only the side made of c2 and c4. The other two corners are computed and
		/// discarded.
		/// </summary>
		public static void GetWallCornersSide2(MapViewWallElement wall, out Point c2, out Point c4)
		{
			Point c1, c3;

			GetWallCorners( wall.StartPoint, wall.EndPoint, wall.Width, wall.Bend, out c1, out c2, out c3, out c4 );
		}

		public static void GetWallCornersSide1(Point p1, Point p2, double width, double bend, out Point c1, out Point c3)
		{
			Point c2, c4;

			GetWallCorners( p1, p2, width, bend, out c1, out c2, out c3, out c4 );
		}

		public static void GetWallCornersSide2(Point p1, Point p2, double width, double bend, out Point c2, out Point c4)
		{
			Point c1, c3;

			GetWallCorners( p1, p2, width, bend, out c1, out c2, out c3, out c4 );
		}

		/// <summary>
		/// Finds the arc centre by going one radius from startPoint along the line from
		/// startCorner1 to startCorner2. In the bent branch of GetWallCorners that line is the
		/// radial direction at the start, so the corners must come from there. A negative bend
		/// walks the opposite way.
		/// </summary>
		public static Point GetCenterPointWallBend(Point startPoint, Point endPoint, double bend, Point startCorner1, Point startCorner2)
		{
			double radius = Math.Abs( MathShape.LengthLine( startPoint, endPoint ) / (2 * Math.Sin( bend / 2 )) );

			var angleStartCorner1StartCorner2FromAxisX = MathShape.AngleAxisX( startCorner1, startCorner2 );

			Vector vector = bend > 0 ?
								new Vector(
									radius * Math.Cos( angleStartCorner1StartCorner2FromAxisX ),
									radius * Math.Sin( angleStartCorner1StartCorner2FromAxisX ) ) :
									new Vector( -radius * Math.Cos( angleStartCorner1StartCorner2FromAxisX ),
										-radius * Math.Sin( angleStartCorner1StartCorner2FromAxisX ) );

			return startPoint + vector;
		}

		/// <summary>
		/// Computes the same radial direction directly from the chord angle plus π/2 − bend/2. For
		/// example, start (0,0), end (10,0), bend π/2 and chord angle 0 give radius 7.07 and angle
		/// π/4. The vector is then (5,5), so the centre is (5,5), which is 7.07 from both ends.
		/// </summary>
		public static Point GetCenterPointWallBend(Point startPoint, Point endPoint, double bend)
		{
			double radius = Math.Abs( MathShape.LengthLine( startPoint, endPoint ) / (2 * Math.Sin( bend / 2 )) );

			var angleStartPointEndPointFromAxisX = MathShape.AngleAxisX( startPoint, endPoint );

			angleStartPointEndPointFromAxisX += Math.PI / 2 - bend / 2;

			Vector vector = bend > 0 ?
								new Vector( radius * Math.Cos( angleStartPointEndPointFromAxisX ),
									radius * Math.Sin( angleStartPointEndPointFromAxisX ) ) :
									new Vector( -radius * Math.Cos( angleStartPointEndPointFromAxisX ),
										-radius * Math.Sin( angleStartPointEndPointFromAxisX ) );

			return startPoint + vector;
		}


		/// <summary>
		/// Calculate radius from start and end poiunt
		/// </summary>
		/// <param name="startPoint">Start point of wall</param>
		/// <param name="endPoint">End point of wall</param>
		/// <param name="bend">Bend of wall</param>
		public static double GetRadiusWallBend(Point startPoint, Point endPoint, double bend)
		{
			// The radius is measured as the distance from the start point to the computed centre,
			// which equals |L / (2·sin(bend/2))|. The only caller in this class guards against a
			// zero bend.
			var centerPoint = GetCenterPointWallBend(startPoint, endPoint, bend);

			return MathShape.LengthLine(startPoint, centerPoint);
		}

		/// <summary>
		/// Returns true only when all of these hold: the wall is bent; the point is within
		/// halfWidth + magnetDistance of the arc's circle; its radial projection lies on the arc
		/// span and not on an endpoint to three decimals; and both sub-arcs it creates are at least
		/// minArcLength long. A straight wall returns false with projection left at (0,0).
		/// </summary>
		public static bool TryProjectPointOnArcWall( Point startPoint, Point endPoint, double bend, Point point,
			double minArcLength, double magnetDistance, double halfWidth, out Point projection)
		{
			var isProjection = false;

			projection = new Point();

			if(bend != 0)
			{
				var centerPointWallBend = GetCenterPointWallBend( startPoint, endPoint, bend );

				var radiusWall = MathShape.LengthLine( startPoint, centerPointWallBend );

				var direction = point - centerPointWallBend;

				var distance = direction.Length;

				// A zero distance means the point sits on the centre, where the radial direction
				// is undefined and the scaling below would divide by zero.
				var neededProjection = 0 < distance && 0 < radiusWall;

				if(neededProjection)
				{
					// Scales the centre-to-point vector to the radius. For example, centre (5,5),
					// radius 7.07 and point (5,−5) give direction (0,−10) of length 10. Scaling by
					// 0.707 yields the projection (5,−2.07), which is 2.93 from the point.
					projection = centerPointWallBend + direction * (radiusWall / distance);

					var neededCalculateMagnet = MathShape.LengthLine(point, projection) <= halfWidth + magnetDistance;

					if(neededCalculateMagnet)
					{
						// The arc is tested from both ends, the end-side call with the bend's sign
						// flipped, and both tests must accept the projection.
						var ontoArc = MathShape.IsContainsArcPoint( startPoint, centerPointWallBend, bend, projection ) &&
									  MathShape.IsContainsArcPoint( endPoint, centerPointWallBend, -bend, projection );

						bool tooCloseToEnd = IsEqualPointsRounding( projection, startPoint, 3 ) || IsEqualPointsRounding( projection, endPoint, 3 );

						if(ontoArc && !tooCloseToEnd)
						{
							// Each sub-arc length is the radius times the angle MathShape.AngleArc
							// returns for that chord.
							double minPartArcLength = radiusWall * MathShape.AngleArc( startPoint, projection, radiusWall );
							double maxPartArcLength = radiusWall * MathShape.AngleArc( projection, endPoint, radiusWall );

							if(minArcLength <= minPartArcLength && minArcLength <= maxPartArcLength)
							{
								isProjection = true;
							}
						}
					}
				}
			}

			return isProjection;
		}

		///<summary>
		///Calculate arc segment bend.
		///</summary>
		///<param name="segmentStart">Start segment point.</param>
		///<param name="segmentEnd">End segment point.</param>
		///<param name="originalStart">Start original arc point.</param>
		///<param name="originalEnd">End original arc point.</param>
		///<param name="originalBend">Bend of original arc.</param>
		public static double GetArcSegmentBend(Point segmentStart, Point segmentEnd, Point originalStart, Point originalEnd, double originalBend)
		{
			// A piece of an existing arc gets the original's sign, with its magnitude taken from
			// AngleArc over the piece's chord on the original radius. A straight original yields
			// 0.
			double bend = 0;

			if(originalBend != 0)
			{
				var radius = GetRadiusWallBend( originalStart, originalEnd, originalBend );

				bend = Math.Sign( originalBend ) * MathShape.AngleArc(segmentStart, segmentEnd, radius);
			}

			return bend;
		}

		/// <summary>
		/// Straight walls only, since no bend is taken. The axis is first lengthened by borderWidth
		/// at both ends, then the sides are pushed out by width/2 + borderWidth. For example, axis
		/// (0,0)–(10,0) at angle 0 with width 4 and border 1 gives ends (−1,0) and (11,0) and a
		/// side offset of 3, so c1 is (−1,−3).
		/// </summary>
		public static void GetWallCornersWithBorderWidth(Point p1, Point p2, double width, out Point c1, out Point c2, out Point c3, out Point c4, double borderWidth)
		{
			var axisXAngel = MathShape.AngleAxisX( p1, p2 );

			var vector = new Vector( borderWidth * Math.Cos( axisXAngel ), borderWidth * Math.Sin( axisXAngel ) );

			p1 -= vector;
			p2 += vector;

			vector = new Vector( Math.Sin( axisXAngel ) * (width / 2 + borderWidth),
				-Math.Cos( axisXAngel ) * (width / 2 + borderWidth) );

			c1 = p1 + vector;
			c2 = p1 - vector;

			c3 = p2 + vector;
			c4 = p2 - vector;
		}

		public static Vector GetOffsetCopyWallElements(MapViewNavigator navigator, MapViewElement[] elements)
		{
			var bounds = GetBoundsWallElements( elements );

			return GetOffsetCopyElement( navigator, bounds );
		}

		/// <summary>
		/// Picks a paste offset that keeps a copy of bounds inside the navigator's OriginRectangle.
		/// It first tries +offset, then −offset, per axis. If neither fits, it moves the copy so it
		/// lines up with the edge of the rectangle that has the larger gap.
		/// </summary>
		public static Vector GetOffsetCopyElement(MapViewNavigator navigator, Rect bounds)
		{
			Rect originRect;

			// Clamps 5/Scale to the range 5 to 20. A scale of 0.5 gives 10, a scale of 2 gives 2.5
			// raised to 5, and a scale of 0.1 gives 50 capped at 20.
			var widthOffset = Math.Min(Math.Max(5 / navigator.Scale, 5), 20);

			originRect = navigator.OriginRectangle;

			// verticalOffset is used as the X component. For example, origin 0..100, bounds 90..98
			// and offset 10: 108 is not below 100, but 80 is above 0, so the result is −10.
			var verticalOffset = bounds.Right + widthOffset < originRect.Right ?
									widthOffset :
									(bounds.Left - widthOffset > originRect.Left ?
										 -widthOffset :
										 (bounds.Left - originRect.Left > originRect.Right - bounds.Right ?
											  (originRect.Left - bounds.Left) :
											  (originRect.Right - bounds.Right)));
			// horizontalOffset is the Y component and follows the same three-way choice, using Top
			// and Bottom.
			var horizontalOffset = bounds.Bottom + widthOffset < originRect.Bottom ?
									   widthOffset :
									   (bounds.Top - widthOffset > originRect.Top ?
											-widthOffset :
											(bounds.Top - originRect.Top > originRect.Bottom - bounds.Bottom ?
												 (originRect.Top - bounds.Top) :
												 (originRect.Bottom - bounds.Bottom)));

			return new Vector(verticalOffset, horizontalOffset);
		}

		/// <summary>
		/// Corners follow GetWallCorners' labelling, and each centre matters only when its bend is
		/// nonzero. When both walls are bent, each long side becomes its own arc with a radius
		/// measured from its corner to the centre, and all four side pairs are tested. A pair
		/// counts only if neither end corner of wall 1's side passes IsContainsArcPoint against
		/// wall 2's side. When one wall is straight, its rectangle is tested against both side arcs
		/// of the bent wall.
		/// </summary>
		public static bool IsIntersectWalls( Point c11, Point c12, Point c13, Point c14, double bend1, Point center1,
											 Point c21, Point c22, Point c23, Point c24, double bend2, Point center2)
		{
			bool intersect;

			if ( bend1 != 0.0 && bend2 != 0.0 )
			{
				var radius1Side1 = MathShape.LengthLine( c11, center1 );
				var radius1Side2 = MathShape.LengthLine( c12, center1 );
				var radius2Side1 = MathShape.LengthLine( c21, center2 );
				var radius2Side2 = MathShape.LengthLine( c22, center2 );

				intersect = ( MathShape.IntersectionTwoArcHavePoint( center1,
										  radius1Side1,
										  center2,
										  radius2Side1,
										  c11,
										  c13,
										  c21,
										  c23,
										  bend1,
										  bend2 ) &&
								!MathShape.IsContainsArcPoint( c21, c23, bend2, c11 ) &&
								!MathShape.IsContainsArcPoint( c21, c23, bend2, c13 ) ) ||
							( MathShape.IntersectionTwoArcHavePoint( center1,
										  radius1Side1,
										  center2,
										  radius2Side2,
										  c11,
										  c13,
										  c22,
										  c24,
										  bend1,
										  bend2 ) &&
								!MathShape.IsContainsArcPoint( c22, c24, bend2, c11 ) &&
								!MathShape.IsContainsArcPoint( c22, c24, bend2, c13 ) ) ||
							( MathShape.IntersectionTwoArcHavePoint( center1,
										  radius1Side2,
										  center2,
										  radius2Side1,
										  c12,
										  c14,
										  c21,
										  c23,
										  bend1,
										  bend2 ) &&
								!MathShape.IsContainsArcPoint( c21, c23, bend2, c12 ) &&
								!MathShape.IsContainsArcPoint( c21, c23, bend2, c14 ) ) ||
							( MathShape.IntersectionTwoArcHavePoint( center1,
										  radius1Side2,
										  center2,
										  radius2Side2,
										  c12,
										  c14,
										  c22,
										  c24,
										  bend1,
										  bend2 ) &&
								!MathShape.IsContainsArcPoint( c22, c24, bend2, c12 ) &&
								!MathShape.IsContainsArcPoint( c22, c24, bend2, c14 ) );
			}
			else if ( bend1 != 0.0 )
				intersect = MathShape.IsIntersectRectangleArc( c21, c22, c23, c24, c11, c13, center1, bend1 ) ||
							MathShape.IsIntersectRectangleArc( c21, c22, c23, c24, c12, c14, center1, bend1 );
			else if ( bend2 != 0.0 )
				intersect = MathShape.IsIntersectRectangleArc( c11, c12, c13, c14, c21, c23, center2, bend2 ) ||
							MathShape.IsIntersectRectangleArc( c11, c12, c13, c14, c22, c24, center2, bend2 );
			else
				intersect = MathShape.IsIntersectRectanglesWithoutBorder( c11, c12, c13, c14, c21, c22, c23, c24 );

			return intersect;
		}

		/// <summary>
		/// Derives the centres with the corner-based overload, so c11 and c12 must be wall 1's
		/// start corners. A straight wall gets a default Point that the bend checks never read.
		/// </summary>
		public static bool IsIntersectWalls( Point begin, Point end, Point c11, Point c12, Point c13, Point c14,
											 Double bend, MapViewWallElement wall)
		{
			var center1 = bend != 0.0 ?
							  GetCenterPointWallBend( begin, end, bend, c11, c12 ) :
							  new Point();

			var center2 = wall.Bend != 0.0 ?
							  GetCenterPointWallBend( wall.StartPoint, wall.EndPoint,
								  wall.Bend, wall.StartCorner1, wall.StartCorner2 ) :
							  new Point();

			var intersect = IsIntersectWalls( c11, c12, c13, c14, bend, center1, wall.StartCorner1, wall.StartCorner2,
				wall.EndCorner1, wall.EndCorner2, wall.Bend, center2 );

			return intersect;
		}

		/// <summary>
		/// Compares the coordinates after Math.Round to the given number of decimals, using the
		/// default banker's rounding. Values on either side of a rounding boundary differ even when
		/// nearly equal: at 3 decimals, 0.0004999 and 0.0005001 round to 0.000 and 0.001.
		/// </summary>
		public static bool IsEqualPointsRounding(this Point p1, Point p2, int round)
		{
			return Math.Round( p1.X, round ) == Math.Round( p2.X, round ) &&
				   Math.Round( p1.Y, round ) == Math.Round( p2.Y, round );
		}

		/// <summary>
		/// Accepts a move only if the wall itself stays at least wallMinLength long and every
		/// joined wall outside the selection does too. Each joined wall is measured from the moved
		/// end to its far end.
		/// </summary>
		public static bool CheckLengthWall(Point startPoint, Point endPoint, Dictionary<MapViewWallElement, JointType> startJoints,
			Dictionary<MapViewWallElement, JointType> endJoints, List<MapViewElement> selectedWalls, double wallMinLength)
		{
			bool normalWall = MathShape.LengthLine( startPoint, endPoint ) >= wallMinLength;

			return normalWall && CheckLengthWallJoints( startPoint, startJoints, selectedWalls, wallMinLength ) &&
				CheckLengthWallJoints( endPoint, endJoints, selectedWalls, wallMinLength );
		}

		/// <summary>
		/// Single-end variant of the check: only the joints at checkPoint are examined.
		/// </summary>
		public static bool CheckLengthWall(Point checkPoint, Point otherPoint, Dictionary<MapViewWallElement, JointType> joints,
			List<MapViewElement> selectedWalls, double wallMinLength)
		{
			bool normalWall = MathShape.LengthLine( checkPoint, otherPoint ) >= wallMinLength;

			return normalWall && CheckLengthWallJoints( checkPoint, joints, selectedWalls, wallMinLength );
		}

		/// <summary>
		/// A straight wall passes the bounds test outright. A bent wall must fit inside cs using
		/// the precomputed bounds, and the bent walls joined at checkPoint are checked afterwards.
		/// </summary>
		public static bool CheckCsIncludeBentWall(Point checkPoint, double bend,
			Rect bounds, Dictionary<MapViewWallElement, JointType> joints, List<MapViewElement> selectedWalls, Rect cs)
		{
			var result = bend == 0 || cs.Contains( bounds );

			return result && CheckCsIncludeBentWallJoints(checkPoint, joints, selectedWalls, cs);
		}

		/// <summary>
		/// Computes the arc bounds itself, then checks the joints at both ends. The end joints are
		/// evaluated only if the start joints pass.
		/// </summary>
		public static bool CheckCsIncludeBentWall(Point begin, Point end, double bend, Dictionary<MapViewWallElement, JointType> startJoints,
			Dictionary<MapViewWallElement, JointType> endJoints, List<MapViewElement> selectedWalls, Rect cs)
		{
			var contain = bend == 0 || cs.Contains( GetBoundsBentWallElement( begin, end, bend ) );

			if ( contain && CheckCsIncludeBentWallJoints(begin, startJoints, selectedWalls, cs))
			{
				return CheckCsIncludeBentWallJoints(end, endJoints, selectedWalls, cs);
			}

			return false;
		}

		/// <summary>
		/// For each bent wall joined at point and not in selectedWalls, rebuilds its arc with the
		/// joined end moved to point and requires the bounds to fit inside cs. The scan stops at
		/// the first failure. A null dictionary passes; a non-empty one requires a non-null
		/// selectedWalls because the filter calls Contains on it.
		/// </summary>
		public static bool CheckCsIncludeBentWallJoints(Point point,Dictionary<MapViewWallElement, JointType> walls, 
			List<MapViewElement> selectedWalls, Rect cs)
		{
			var result = true;

			if(walls != null)
			{
				foreach(var wall in walls.Where(wall => !selectedWalls.Contains(wall.Key) && wall.Key.Bend != 0))
				{
					Rect bounds;

					switch(wall.Value)
					{
                        // Start means the joined wall's start sits at the joint, so point replaces
                        // its StartPoint.
                        case JointType.Start:
                            bounds = GetBoundsBentWallElement(point, wall.Key.EndPoint, wall.Key.Bend);
                            break;
                        case JointType.End:
                            bounds = GetBoundsBentWallElement(wall.Key.StartPoint, point, wall.Key.Bend);
                            break;
                        default:
                            bounds = GetBoundsBentWallElement(wall.Key.StartPoint, wall.Key.EndPoint, wall.Key.Bend);
                            break;
					}

					if(!cs.Contains(bounds))
					{
						result = false;
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// For each joined wall not in selectedWalls, measures from the moved point to the wall's
		/// opposite end. The scan stops at the first wall shorter than wallMinLength. Joint types
		/// other than Start and End leave the result true, and a null dictionary passes.
		/// </summary>
		public static bool CheckLengthWallJoints(Point point, Dictionary<MapViewWallElement, JointType> walls, 
			List<MapViewElement> selectedWalls, double wallMinLength)
		{
			var result = true;

			if(walls != null)
			{
				foreach(var wall in walls.Where(wall => !selectedWalls.Contains( wall.Key )))
				{
					switch(wall.Value)
					{
						case JointType.Start:
							result = MathShape.LengthLine( point, wall.Key.EndPoint ) >= wallMinLength;
							break;
						case JointType.End:
							result = MathShape.LengthLine( point, wall.Key.StartPoint ) >= wallMinLength;
							break;
					}

					if(!result)
					{ break; }
				}
			}

			return result;
		}

		/*
		 * при поиске общих точек у двух соседних стен
		 * есть 3 варианата:
		 * 1) angle < 180
		 * 		одна точка
		 * 2) angle > 180
		 * 		одна точка
		 * 3) angle = 180 
		 * 		бесконечное колличество точек
		 */
		public static bool IntersectionWallsSidesHavePoint(
			Point checkPointWall1, Point checkCornerWall1, Point otherCornerWall1,
			Point checkPointWall2, Point checkCornerWall2, Point otherCornerWall2,
			double bendWall1, double bendWall2,
			Point centerBendWall1, Point centerBendWall2,
			double radiusWall1, double radiusWall2)
		{
			// With both walls bent, the two side arcs are tested against each other, and each side
			// arc is also tested against the other wall's end line from checkCorner to checkPoint.
			if(bendWall1 != 0 && bendWall2 != 0)
			{
				return MathShape.IntersectionTwoArcHavePoint(
						centerBendWall1, radiusWall1,
						centerBendWall2, radiusWall2,
						checkCornerWall1, otherCornerWall1,
						checkCornerWall2, otherCornerWall2,
						bendWall1, bendWall2) ||
					MathShape.IntersectionLineAndArcHavePoint(
						centerBendWall1, radiusWall1,
						checkCornerWall2, checkPointWall2,
						checkCornerWall1, otherCornerWall1,
						bendWall1) ||
					MathShape.IntersectionLineAndArcHavePoint(
						centerBendWall2, radiusWall2,
						checkCornerWall1, checkPointWall1,
						checkCornerWall2, otherCornerWall2,
						bendWall2);
			}

			// Only wall 1 is bent, so its side arc is tested against wall 2's straight side and
			// against wall 2's end line.
			if(bendWall1 != 0)
			{
				return MathShape.IntersectionLineAndArcHavePoint(
						centerBendWall1, radiusWall1,
						checkCornerWall2, otherCornerWall2,
						checkCornerWall1, otherCornerWall1,
						bendWall1) ||
					MathShape.IntersectionLineAndArcHavePoint(
						centerBendWall1, radiusWall1,
						checkCornerWall2, checkPointWall2,
						checkCornerWall1, otherCornerWall1,
						bendWall1);
			}

			if(bendWall2 != 0)
			{
				return MathShape.IntersectionLineAndArcHavePoint(
						centerBendWall2, radiusWall2,
						checkCornerWall1, otherCornerWall1,
						checkCornerWall2, otherCornerWall2,
						bendWall2) ||
					MathShape.IntersectionLineAndArcHavePoint(
						centerBendWall2, radiusWall2,
						checkCornerWall1, checkPointWall1,
						checkCornerWall2, otherCornerWall2,
						bendWall2);
			}

			// With two straight walls, only the two side lines are tested.
			return MathShape.IntersectionTwoLineHavePoint(checkCornerWall1, otherCornerWall1, checkCornerWall2, otherCornerWall2);
		}

		public static bool CheckSidesWallsForDifferentWidths(
			Point checkPointWall1, Point checkCornerWall1, Point otherCornerWall1,
			Point checkPointWall2, Point checkCornerWall2, Point otherCornerWall2,
			double widthWall1, double widthWall2,
			double bendWall1, double bendWall2,
			Point centerBendWall1, Point centerBendWall2,
			double radiusWall1, double radiusWall2)
		{
			// The wider wall's end line, from checkPoint to checkCorner, is tested against the
			// narrower wall's side, as an arc if that wall is bent. Equal widths take the second
			// branch, treating wall 2 as the wider one.
			if(widthWall1 > widthWall2)
			{
				return bendWall2 != 0 ? MathShape.IntersectionLineAndArcHaveLinePoint(
							centerBendWall2, radiusWall2,
							checkPointWall1, checkCornerWall1) :
						MathShape.IntersectionTwoLineHaveFirstLinePoint(
							checkPointWall1, checkCornerWall1,
							checkCornerWall2, otherCornerWall2);
			}

			return bendWall1 != 0 ? MathShape.IntersectionLineAndArcHaveLinePoint(
						centerBendWall1, radiusWall1,
						checkPointWall2, checkCornerWall2) :
					MathShape.IntersectionTwoLineHaveFirstLinePoint(
						checkPointWall2, checkCornerWall2,
						checkCornerWall1, otherCornerWall1);
		}

		/*
		 * первая точка - всегда пересечение рассматриваемой стороны более широкой стены
		 * и противоположной стороны о менее широкой
		 * вторая(дополнительная) - пересечение рассматриваемой стороны менее широкой и
		 * противоположной стороны о более широкой
		 * 
		 * INFO: могут быть ими же и назначены (например, направление стен противоположное)
		 * так что не проверяем возвращаемое значение на null
		 */
		public static void GetIntersectionCornersWallsForDifferentWidths(
			out Point newCornerWall1, out Point? newAdditionalCornerWall1,
			out Point newCornerWall2, out Point? newAdditionalCornerWall2,
			Point checkPointWall1, Point checkCornerWall1, Point otherCornerWall1,
			Point checkPointWall2, Point checkCornerWall2, Point otherCornerWall2,
			double widthWall1, double widthWall2,
			double bendWall1, double bendWall2,
			Point centerBendWall1, Point centerBendWall2,
			double radiusWall1, double radiusWall2)
		{
			// The wider wall keeps its corner and gains the intersection as an extra corner. The
			// narrower wall's corner moves to that intersection and gets no extra corner. Equal
			// widths fall to the else branch.
			if(widthWall1 > widthWall2)
			{
				var intersect = bendWall2 == 0 ?
							  MathShape.IntersectionTwoLine(
								  checkPointWall1, checkCornerWall1,
								  checkCornerWall2, otherCornerWall2) :
							  MathShape.IntersectionLineAndArc(
								  centerBendWall2, radiusWall2,
								  checkPointWall1, checkCornerWall1,
								  true);

				newCornerWall1 = checkCornerWall1;
				newAdditionalCornerWall1 = intersect;
				newCornerWall2 = intersect;
				newAdditionalCornerWall2 = null;
			}
			else
			{
				var intersect = bendWall1 == 0 ?
							  MathShape.IntersectionTwoLine(
								  checkPointWall2, checkCornerWall2, checkCornerWall1,
								  otherCornerWall1) :
							  MathShape.IntersectionLineAndArc(
								  centerBendWall1, radiusWall1,
								  checkPointWall2, checkCornerWall2,
								  false);

				newCornerWall2 = checkCornerWall2;
				newAdditionalCornerWall2 = intersect;
				newCornerWall1 = intersect;
				newAdditionalCornerWall1 = null;
			}
		}

		/*
		 * пересечение сторон (угла стен)
		 * !angle(угол между сторонами)
		 * 
		 * случаи:
		 * - два прямых отрезка всегда заходят друг на друга(ВИЗУАЛЬНО)
		 * - если изгиб - дуга одной окружности, то они всегда заходят друг на друга
		 * 		- если они(оби стороны) находятся на вгнутых с разной стороны относительно общего центра
		 * 		(т.е. заходят любой докруг), то они заходят друг на друга ВИЗУАЛЬНО
		 */
		public static bool IsIntersectionWallsSides(
			Point checkPointWall1, Point checkCornerWall1, Point otherCornerWall1,
			Point checkPointWall2, Point checkCornerWall2, Point otherCornerWall2,
			double bendWall1, double bendWall2,
			Point centerBendWall1, Point centerBendWall2,
			double radiusWall1, double radiusWall2,
			double angle)
		{
			// For two bent walls, the side circles must meet. A reflex angle above π always counts
			// as overlapping. Otherwise the arcs' intersection is rejected if the line from either
			// wall's check point to it cuts the other wall's circle twice. Two straight walls
			// always count as overlapping.
			bool intersection;

			if(bendWall1 != 0 && bendWall2 != 0)
			{
				if(MathShape.IsIntersectionCircles(
					centerBendWall1, radiusWall1,
					centerBendWall2, radiusWall2))
				{
					if(angle > Math.PI)
					{
						intersection = true;
					}
					else
					{
						var intersect = MathShape.IntersectionTwoArc(
							centerBendWall1, radiusWall1,
							centerBendWall2, radiusWall2,
							checkCornerWall1, otherCornerWall1,
							checkCornerWall2, otherCornerWall2,
							bendWall1, bendWall2);

						intersection =
							!MathShape.IntersectionLineAndArcHaveTwoPoint(
								centerBendWall1, radiusWall1,
								checkPointWall2, intersect) &&
							!MathShape.IntersectionLineAndArcHaveTwoPoint(
								centerBendWall2, radiusWall2,
								checkPointWall1, intersect);
					}
				}
				else
				{
					intersection = false;
				}
			}
			else if(bendWall1 != 0)
			{
				// The out variable intersect is read only when the circle test succeeds, because
				// the && short-circuits.
				intersection = MathShape.IsIntersectionLineAndCircle(
						centerBendWall1, radiusWall1,
						checkCornerWall2, otherCornerWall2,
						out var intersect) //круги(закругления) как минимум задевают друг друга
					&& (angle > Math.PI || //если >, то всегда захдят один на друга
					!MathShape.IntersectionLineAndArcHaveTwoPoint( //если <, то проверка
							centerBendWall1, radiusWall1,
							checkPointWall2, intersect));
			}
			else if(bendWall2 != 0)
			{
				// Mirror of the previous branch, with wall 2 bent and wall 1's straight side
				// tested against its circle.
				intersection = MathShape.IsIntersectionLineAndCircle(
						centerBendWall2, radiusWall2,
						checkCornerWall1, otherCornerWall1,
						out var intersect) && (angle > Math.PI ||
						!MathShape.IntersectionLineAndArcHaveTwoPoint(
							centerBendWall2, radiusWall2,
							checkPointWall1, intersect));
			}
			else
			{
				intersection = true;
			}

			return intersection;
		}

		/*
		 * данная функция представления точек колизии в случаи,
		 * например если ширина у стен будет больше расстояния между ними
		 */
		public static void GetIntersectionCornersWallsWithAdditionalPoints(
			out Point newCornerWall1, out Point? newAdditionalCornerWall1,
			out Point newCornerWall2, out Point? newAdditionalCornerWall2,
			Point checkCornerWall1, Point checkCornerWall2,
			double widthWall1, double widthWall2)
		{
			// Both walls keep their own corners and share one extra corner placed between them by
			// MathShape.ProportionPoint, weighted by the ratio of the widths.
			Point intersect;
			//расчет точки, в районе равноотдаленной, от которой будут проведены перпендикулярные
			//согласованной линии скатия
			intersect = MathShape.ProportionPoint( checkCornerWall1, checkCornerWall2, widthWall1 / widthWall2 );

			newCornerWall1 = checkCornerWall1;
			newAdditionalCornerWall1 = intersect;
			newCornerWall2 = checkCornerWall2;
			newAdditionalCornerWall2 = intersect;
		}

		public static bool GetIntersectionCornersWalls(out Point newCornerWall1, out Point newCornerWall2,
			Point checkPointWall1, Point checkCornerWall1, Point otherCornerWall1,
			Point checkPointWall2, Point checkCornerWall2, Point otherCornerWall2,
			double bendWall1, double bendWall2,
			Point centerBendWall1, Point centerBendWall2,
			double radiusWall1, double radiusWall2,
			double angle)
		{
			// Returns false with both out points set to (0,0) when the arc-arc intersection would
			// cross the far side of either wall. Otherwise both walls share the single
			// intersection point as their new corner.
			var known = true;
			Point intersect;

			if(bendWall1 != 0 && bendWall2 != 0)
			{
				intersect = MathShape.IntersectionTwoArc(
					centerBendWall1, radiusWall1,
					centerBendWall2, radiusWall2,
					checkCornerWall1, otherCornerWall1,
					checkCornerWall2, otherCornerWall2,
					bendWall1, bendWall2);

				double newRadiusBentWall1, newRadiusBentWall2;

				//расчет радиусов максимально близкой точки(intersect) у стен
				newRadiusBentWall1 = MathShape.LengthLine(checkPointWall1, centerBendWall1) * 2 - radiusWall1;
				// Reflects the given radius through the axis distance: distance 10 and radius 12
				// give 8. The test below runs only when that reflected radius is not larger than
				// the given radius.
				newRadiusBentWall2 = MathShape.LengthLine(checkPointWall2, centerBendWall2) * 2 - radiusWall2;

				//проверка, чтобы ТОЧКА пересечения дуг не заходила на ПРОТИВОЛЕЖАЩУЮ стену
				if(newRadiusBentWall1 <= radiusWall1 && MathShape.IntersectionLineAndArcHaveTwoPoint(
						centerBendWall1, newRadiusBentWall1,
						checkPointWall2, intersect))
				{
					known = false;
				}
				else if(newRadiusBentWall2 <= radiusWall2 && MathShape.IntersectionLineAndArcHaveTwoPoint(
						centerBendWall2, newRadiusBentWall2,
						checkPointWall1, intersect))
				{
					known = false;
				}
			}
			else if(bendWall1 != 0)
			{
				// The final flag is true only when angle, rounded to two decimals, equals 0 or
				// 6.28, which is 2π rounded the same way.
				intersect = MathShape.IntersectionLineAndArc(centerBendWall1, radiusWall1,
					checkCornerWall2, otherCornerWall2,
					Math.Round(angle, 2) == 0 || Math.Round(angle, 2) == Math.Round(2 * Math.PI, 2));
			}
			else if(bendWall2 != 0)
			{
				intersect = MathShape.IntersectionLineAndArc(centerBendWall2, radiusWall2,
					checkCornerWall1, otherCornerWall1,
					Math.Round(angle, 2) == 0 || Math.Round(angle, 2) == Math.Round(2 * Math.PI, 2));
			}
			else
			{
				// Two straight walls meet where the lines through their sides cross.
				intersect = MathShape.IntersectionTwoLine(
					checkCornerWall1, otherCornerWall1,
					checkCornerWall2, otherCornerWall2);
			}

			if(known)
			{
				newCornerWall1 = intersect;
				newCornerWall2 = intersect;
			}
			else
			{
				newCornerWall1 = new Point();
				newCornerWall2 = new Point();
			}

			return known;
		}

		#endregion
	}
}
