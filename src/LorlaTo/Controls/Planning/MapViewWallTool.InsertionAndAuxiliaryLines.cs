/*
 * Snaps the end points of a wall being drawn or moved in the planning view. Targets are straight
 * or arc walls, doors and windows it can be inserted into, the near face of a wall it meets at a
 * right angle, straight or right-angle directions, and vertical and horizontal auxiliary lines
 * through other walls' end points. Each check works on the candidate points through ref parameters
 * and returns whether it snapped. Insertion checks record the element they landed on in
 * m_StartSeparationWallElement or m_EndSeparationWallElement. The auxiliary-line checks append
 * every coordinate they aligned to m_AuxiliaryVerticalLines or m_AuxiliaryHorizontalLines, and
 * m_WallMinLength is the shortest gap any snap may leave.
 */
namespace LorlaTo.Controls.Planning
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;
	using MathShape = LorlaTo.Controls.MathShape;


	public partial class MapViewWallTool : MapViewTool, IDisposable
	{
		/// <summary>
		/// Finds where a wall from begin to end meets an insertion segment from insertionBegin to
		/// insertionEnd, writes the two separation points, and returns whether the gaps they leave
		/// to the insertion ends are acceptable. When type1 is Start or End, the wall's own line is
		/// kept and slid sideways. For any other type1, both ends are dropped perpendicular onto
		/// the insertion line.
		/// </summary>
		private bool GetInsertionPoints(Point begin, Point end, Point insertionBegin, Point insertionEnd, JointType type1, JointType type2,
			out Point separationBegin, out Point separationEnd)
		{
			var insertionPoint = default(Point);
			var anotherInsertionPoint = default(Point);

			if (type1 == JointType.Start || type1 == JointType.End)
			{
				// type2 picks which insertion end the slid line must pass through: Start takes
				// insertionEnd and End takes insertionBegin. For any other type2 the point stays
				// at default (0,0).
				switch (type2)
				{
					case JointType.Start:
						insertionPoint = insertionEnd;
						break;
					case JointType.End:
						insertionPoint = insertionBegin;
						break;
				}

				// The vector from the point's foot on the begin–end line to the point itself is
				// added to begin and end, which moves the wall line parallel until it runs through
				// that insertion end.
				var shift = insertionPoint - MathShape.ProjectionPointOnLine(insertionPoint, begin, end);
				separationBegin = begin + shift;
				separationEnd = end + shift;
			}
			else
			{
				separationBegin = MathShape.ProjectionPointOnLine(begin, insertionBegin, insertionEnd);
				separationEnd = MathShape.ProjectionPointOnLine(end, insertionBegin, insertionEnd);
			}

			// separationBegin is paired with the insertion end it faces: if it lies on the
			// insertion segment it is measured against insertionBegin, otherwise against
			// insertionEnd, and separationEnd is measured against the other end.
			if (MathShape.IsContainsLinePoint(separationBegin, insertionEnd, insertionBegin))
			{
				insertionPoint = insertionBegin;
				anotherInsertionPoint = insertionEnd;
			}
			else
			{
				insertionPoint = insertionEnd;
				anotherInsertionPoint = insertionBegin;
			}

			// A side passes when type1 skips it (Start skips the begin side, End skips the end
			// side), when its gap is at least m_WallMinLength, or when both points agree to two
			// decimals so no gap is left. Example: minimum 10, insertion (0,0)–(100,0), begin
			// (5,3), end (50,3), type1 None; separationBegin is (5,0), paired with (0,0), and its
			// gap of 5 makes the result false.
			return (type1 == JointType.Start || MathShape.LengthLine(separationBegin, insertionPoint) >= m_WallMinLength || Shaper.IsEqualPointsRounding(separationBegin, insertionPoint, 2))
				   && (type1 == JointType.End || MathShape.LengthLine(separationEnd, anotherInsertionPoint) >= m_WallMinLength || Shaper.IsEqualPointsRounding(separationEnd, anotherInsertionPoint, 2));
		}

		/// <summary>
		/// Tries to snap checkPoint into the first qualifying wall, door or window while otherPoint
		/// stays fixed, and on success records that element as the start or end separation wall.
		/// Bent walls are only tried in Move mode and only when isOtherChecked is false. Under
		/// isOldChanging, an arc projection must match checkPoint to one decimal, and a straight
		/// snap follows the line from otherPoint through checkPoint.
		/// </summary>
		private bool CheckInsertionWallPoint(ref Point checkPoint, Point otherPoint, MapViewWallElement checkElement, bool isCheckStartPoint, Dictionary<MapViewWallElement, JointType> checkWallJoints,
			Dictionary<MapViewWallElement, JointType> otherWallJoints, bool isOldChanging, bool isOtherChecked, double magnetDistance)
		{
			var isChecked = false;

			foreach (MapViewElement element in m_PlanningElement.Walls.Elements)
			{
				var wall = element as MapViewWallElement;
				if (wall == null)
					continue;

				var wallType = wall.Type;
				if (wallType != WallElementType.Wall && wallType != WallElementType.Door && wallType != WallElementType.Window)
					continue;

				if (ReferenceEquals(wall, checkElement))
					continue;

				// An element shorter than twice the minimum cannot hold a point that is
				// m_WallMinLength away from both of its ends.
				if (wall.Length < m_WallMinLength * 2)
					continue;

				// Elements already joined at the checked end are not candidates.
				if (checkWallJoints != null && checkWallJoints.ContainsKey(wall))
					continue;

				var isProjectPoint = false;
				var isNeedShift = false;

				var projectPoint = default(Point);

				if (m_WallToolModeType == MapViewWallToolModeType.Move &&
					wall.Type == WallElementType.Wall &&
					wall.Bend != 0 &&
					!isOtherChecked &&
					Shaper.TryProjectPointOnArcWall(wall.StartPoint, wall.EndPoint, wall.Bend, checkPoint, m_WallMinLength,
						magnetDistance, wall.Width / 2, out projectPoint))
				{
					// Under isOldChanging, an arc projection that moves the point beyond rounding
					// rejects only this element, and the search goes on.
					if (!isOldChanging || Shaper.IsEqualPointsRounding(projectPoint, checkPoint, 1))
					{
						isProjectPoint = true;
					}
					else
					{
						continue;
					}
				}

				if (wall.Type != WallElementType.Wall || wall.Bend == 0)
				{
					// With isOtherChecked, the point must already lie on the element's
					// StartPoint–EndPoint segment and the element must be joined to checkElement.
					// Otherwise it is enough for the point to lie anywhere inside the element's
					// four corners.
					if (isOtherChecked
						? MathShape.IsContainsLinePoint(wall.StartPoint, wall.EndPoint, checkPoint) && m_Joints.ContainsJoints(wall, checkElement)
						: MathShape.IsContainsRectanglePoint(wall.StartCorner1, wall.StartCorner2, wall.EndCorner1, wall.EndCorner2, checkPoint))
					{
						// The point is dropped perpendicular onto the element when isOldChanging
						// is off or otherPoint is in line with the element. Otherwise the line
						// from otherPoint through checkPoint is extended to meet the element,
						// which keeps the placed wall's direction.
						projectPoint = !isOldChanging || MathShape.ArePointsCollinear(wall.StartPoint, wall.EndPoint, otherPoint)
							? MathShape.ProjectionPointOnLine(checkPoint, wall.StartPoint, wall.EndPoint)
							: MathShape.IntersectionTwoLine(checkPoint, otherPoint, wall.StartPoint, wall.EndPoint);
						if (MathShape.IsContainsLinePoint(wall.StartPoint, wall.EndPoint, projectPoint))
						{
							// A landing point nearer than m_WallMinLength to an end is pulled back
							// using the ratio minimum to (Length - minimum), 10/90 for a 100-long
							// element with minimum 10, or the inverse ratio for the far end. Under
							// isOldChanging the whole search ends instead, with no snap.
							if (MathShape.LengthLine(wall.StartPoint, projectPoint) < m_WallMinLength)
							{
								if (isOldChanging)
									break;
								projectPoint = MathShape.ProportionPoint(wall.StartPoint, wall.EndPoint, m_WallMinLength / (wall.Length - m_WallMinLength));
							}
							else if (MathShape.LengthLine(wall.EndPoint, projectPoint) < m_WallMinLength)
							{
								if (isOldChanging)
									break;
								projectPoint = MathShape.ProportionPoint(wall.StartPoint, wall.EndPoint, (wall.Length - m_WallMinLength) / m_WallMinLength);
							}
							// Set for every landing point on the segment, whether or not it was
							// clamped.
							isNeedShift = true;
						}
					}
				}

				// The first element that produced a point ends the search either way. The point is
				// taken only if it leaves at least m_WallMinLength to otherPoint.
				if (isProjectPoint || isNeedShift)
				{
					if (MathShape.LengthLine(projectPoint, otherPoint) >= m_WallMinLength)
					{
						checkPoint = projectPoint;

						isChecked = true;

						// When otherPoint also lies on the same straight element at least
						// m_WallMinLength from both of its ends, the wall sits wholly inside that
						// element, so the element is recorded as both separation walls.
						if (isNeedShift && MathShape.IsContainsLinePoint(wall.StartPoint, wall.EndPoint, otherPoint) && MathShape.LengthLine(wall.StartPoint, otherPoint) >= m_WallMinLength &&
							MathShape.LengthLine(wall.EndPoint, otherPoint) >= m_WallMinLength)
						{
							m_StartSeparationWallElement = wall;
							m_EndSeparationWallElement = wall;
							break;
						}

						if (isCheckStartPoint)
						{
							m_StartSeparationWallElement = wall;
							break;
						}

						m_EndSeparationWallElement = wall;
						break;
					}
					break;
				}
			}
			return isChecked;
		}

		/// <summary>
		/// Works like CheckInsertionWallPoint, but snaps by translating the whole wall: otherPoint
		/// moves by the same vector as checkPoint, so length and direction are kept. Arc walls are
		/// tried in every mode. An element already joined to the other end is accepted only when
		/// the placed wall runs parallel to it, and then neither point moves.
		/// </summary>
		private bool CheckInsertionWall(ref Point checkPoint, ref Point otherPoint, MapViewWallElement checkElement, PreviewWallJoint otherPreviewWallJoint, bool isCheckStartPoint,
			bool isChanging, Dictionary<MapViewWallElement, JointType> checkWallJoints, Dictionary<MapViewWallElement, JointType> otherWallJoints, double magnetDistance)
		{
			var isChecked = false;

			foreach (MapViewElement element in m_PlanningElement.Walls.Elements)
			{
				var wall = element as MapViewWallElement;
				if (wall == null)
					continue;

				var wallType = wall.Type;
				if (wallType != WallElementType.Wall && wallType != WallElementType.Door && wallType != WallElementType.Window)
					continue;

				if (ReferenceEquals(wall, checkElement))
					continue;

				if (wall.Length < m_WallMinLength * 2)
					continue;

				if (checkWallJoints?.ContainsKey(wall) == true)
					continue;

				var projectPoint = default(Point);

				if (wall.Type == WallElementType.Wall &&
					wall.Bend != 0 && Shaper.TryProjectPointOnArcWall(wall.StartPoint, wall.EndPoint, wall.Bend, checkPoint, m_WallMinLength,
						magnetDistance, wall.Width / 2, out projectPoint))
				{
					// Under isChanging, an arc projection must match checkPoint to one decimal. If
					// it does not, the element is passed over, because the straight branch below
					// never applies to bent walls.
					if (!isChanging || Shaper.IsEqualPointsRounding(projectPoint, checkPoint, 1))
					{
						if (MathShape.LengthLine(projectPoint, otherPoint) >= m_WallMinLength)
						{
							// otherPoint takes the offset before checkPoint is overwritten,
							// because the offset is measured from the old checkPoint.
							otherPoint = otherPoint + (projectPoint - checkPoint);
							checkPoint = projectPoint;

							isChecked = true;

							if (isCheckStartPoint)
							{
								m_StartSeparationWallElement = wall;
								break;
							}

							m_EndSeparationWallElement = wall;
							break;
						}
						break;
					}
				}

				if (wall.Type != WallElementType.Wall || wall.Bend == 0)
				{
					if (MathShape.IsContainsRectanglePoint(wall.StartCorner1, wall.StartCorner2, wall.EndCorner1, wall.EndCorner2, checkPoint))
					{
						// An element that is not joined to otherPoint's end gets a perpendicular
						// snap, clamped to m_WallMinLength from its ends in the same way as in
						// CheckInsertionWallPoint.
						if (otherWallJoints == null || !otherWallJoints.TryGetValue(wall, out var type))
						{
							projectPoint = MathShape.ProjectionPointOnLine(checkPoint, wall.StartPoint, wall.EndPoint);
							// A projection that falls off the segment, or one under isChanging
							// that would move the point beyond rounding, leaves the search to go
							// on with the next element.
							if (isChanging && !Shaper.IsEqualPointsRounding(projectPoint, checkPoint, 1)
								|| !MathShape.IsContainsLinePoint(wall.StartPoint, wall.EndPoint, projectPoint))
							{
								continue;
							}

							if (MathShape.LengthLine(wall.StartPoint, projectPoint) < m_WallMinLength)
							{
								projectPoint = MathShape.ProportionPoint(wall.StartPoint, wall.EndPoint, m_WallMinLength / (wall.Length - m_WallMinLength));
							}
							else if (MathShape.LengthLine(wall.EndPoint, projectPoint) < m_WallMinLength)
							{
								projectPoint = MathShape.ProportionPoint(wall.StartPoint, wall.EndPoint, (wall.Length - m_WallMinLength) / m_WallMinLength);
							}

							if (MathShape.LengthLine(projectPoint, otherPoint) >= m_WallMinLength)
							{
								otherPoint = otherPoint + (projectPoint - checkPoint);
								checkPoint = projectPoint;

								isChecked = true;

								if (isCheckStartPoint)
								{
									m_StartSeparationWallElement = wall;
									break;
								}

								m_EndSeparationWallElement = wall;
								break;
							}
							break;
						}

						// For an element joined to the other end, its line is rebuilt with the
						// joined end replaced by otherPoint. If the placed wall is parallel to
						// that line it counts as lying along the element and is recorded without
						// moving either point.
						if (MathShape.AreLinesParallel(type == JointType.Start ? otherPoint : wall.StartPoint, type == JointType.End ? otherPoint : wall.EndPoint, checkPoint, otherPoint))
						{
							isChecked = true;

							if (isCheckStartPoint)
							{
								m_StartSeparationWallElement = wall;
								break;
							}

							m_EndSeparationWallElement = wall;
							break;
						}
					}
				}
			}
			return isChecked;
		}

		/// <summary>
		/// Pulls checkPoint onto the near face of a straight wall that the segment from otherPoint
		/// meets at nearly a right angle, so the new wall ends flush against that face. It runs
		/// only when a single element is selected, the wall is straight and the checked end has no
		/// joints. The first wall that fits wins.
		/// </summary>
		private bool CheckMagnetWallPoint(ref Point checkPoint, Point otherPoint, MapViewNavigator navigator, MapViewWallElement wall,
			Dictionary<MapViewWallElement, JointType> checkWallJoints, Rect cs)
		{
			// The border constant is divided by the view scale, so at scale 2 the capture band is
			// half as wide in plan units.
			var border = WALL_MAGNET_BORDER_WIDTH / navigator.Scale;
			var isChecked = false;

			if (m_GroupSelectedElement.Count == 1 && wall.Bend == 0 && checkWallJoints == null)
			{
				foreach (MapViewElement element in m_PlanningElement.Walls.Elements)
				{
					var wall2 = element as MapViewWallElement;
					if (wall2 != null && !ReferenceEquals(wall2, wall) && !m_Joints.ContainsJoints(wall, wall2))
					{
						if (wall2.Bend == 0)
						{
							// The mode flag decides what enables the snap. With
							// m_IsDrawStraightWallWithoutShift, either held Shift or
							// wall2.CheckingStraightWall does; without it, either Shift not held
							// or wall2.CheckingRightWall does. The angle, rounded to two decimals,
							// must be within 0.05 of π/2, roughly 1.5208 to 1.6208 radians.
							if ((m_IsDrawStraightWallWithoutShift ? m_PressedModifierKeys.Contains(ModifierKeys.Shift) || wall2.CheckingStraightWall
								: !m_PressedModifierKeys.Contains(ModifierKeys.Shift) || wall2.CheckingRightWall) &&
								Math.Abs(Math.Round(MathShape.AngleTwoLine(checkPoint, otherPoint, wall2.StartPoint, wall2.EndPoint), 2) - Math.PI / 2) < 0.05)
							{
								Shaper.GetWallCornersWithBorderWidth(wall2.StartPoint, wall2.EndPoint, wall2.Width, out var startCorner1, out var startCorner2, out var endCorner1, out var endCorner2, border);
								if (MathShape.IsContainsRectanglePoint(startCorner1, startCorner2, endCorner1, endCorner2, checkPoint))
								{
									// The snap point is the projection of the fixed otherPoint
									// onto wall2's near face, not of checkPoint, so the new wall
									// stands perpendicular to that face.
									var point = GetPointMagnetWall(otherPoint, wall2);
									// The snapped point must still give a valid wall length and
									// lie inside cs.
									if (Shaper.CheckLengthWall(point, otherPoint, checkWallJoints, m_GroupSelectedElement.Aggregation.Elements.ToList(), m_WallMinLength) &&
										cs.Contains(point))
									{
										checkPoint = point;
										isChecked = true;
										break;
									}
								}
							}
						}
					}
				}
			}
			return isChecked;
		}

		private Point GetPointMagnetWall(Point p, MapViewWallElement wall)
		{
			// The two faces are the lines startCorner1–endCorner1 and startCorner2–endCorner2.
			Shaper.GetWallCorners(wall, out var startCorner1, out var startCorner2, out var endCorner1, out var endCorner2);
			var projection2 = MathShape.ProjectionPointOnLine(p, startCorner2, endCorner2);
			var projection1 = MathShape.ProjectionPointOnLine(p, startCorner1, endCorner1);
			// Of the two face projections, the one on the near side of p is returned. If projection2
			// lies between p and projection1, projection2 is the nearer face.
			return !MathShape.IsContainsLinePoint(p, projection2, projection1) ? projection2 : projection1;
		}

		/// <summary>
		/// Replaces checkPoint with a straightened end point measured from otherPoint, using
		/// GetEndPointRightLine or MathShape.EndPointStraightLine depending on
		/// m_IsDrawStraightWallWithoutShift. The other end's joints are passed on only while
		/// checkWallJoints is null, that is, while the checked end is free.
		/// </summary>
		private bool CheckStraightWall(ref Point checkPoint, Point otherPoint, MapViewWallElement wall, Dictionary<MapViewWallElement, JointType> checkWallJoints,
			Dictionary<MapViewWallElement, JointType> otherWallJoints, double wallStraightMagnet)
		{
			var isChecked = false;

			var endPoint = m_IsDrawStraightWallWithoutShift ? GetEndPointRightLine(checkPoint, otherPoint, wall, checkWallJoints == null ? otherWallJoints : null)
				: MathShape.EndPointStraightLine(otherPoint, checkPoint, m_WallMinLength);

			if (Shaper.CheckLengthWallJoints(endPoint, checkWallJoints, m_GroupSelectedElement.Aggregation.Elements.ToList(), m_WallMinLength))
			{
				// The snap is forced when the Shift state fits the mode: not held with
				// m_IsDrawStraightWallWithoutShift, held without it. Otherwise it applies only
				// within wallStraightMagnet of the straightened point, and the joint-length check
				// must pass in both cases.
				if ((m_IsDrawStraightWallWithoutShift ? !m_PressedModifierKeys.Contains(ModifierKeys.Shift) : m_PressedModifierKeys.Contains(ModifierKeys.Shift))
					|| MathShape.LengthLine(endPoint, checkPoint) <= wallStraightMagnet)
				{
					isChecked = true;
					checkPoint = endPoint;
				}
			}
			return isChecked;
		}

		/// <summary>
		/// Gathers the angles of walls joined at the other end, except wall itself, whose remainder
		/// modulo π/2 is below 0.01. Each angle is stored once, and the list goes with both points
		/// to MathShape.EndPointRightLine.
		/// </summary>
		private Point GetEndPointRightLine(Point checkPoint, Point otherPoint, MapViewWallElement wall, Dictionary<MapViewWallElement, JointType> otherJoints)
		{
			double shiftedRad;
			var joints = new List<double>();

			if (otherJoints != null && otherJoints.Count != 0)
			{
				foreach (var pair in otherJoints)
				{
					var elem = pair.Key;
					if (elem == wall)
						continue;

					switch (pair.Value)
					{
						case JointType.Start:
							shiftedRad = elem.Angle;
							// In C# the remainder keeps the dividend's sign, so any negative angle
							// yields a negative remainder and passes this test.
							if ((shiftedRad % (Math.PI / 2) < 0.01) && !joints.Contains(shiftedRad))
							{
								joints.Add(shiftedRad);
							}

							break;
						case JointType.End:
							// For a wall joined by its end, the angle is measured from its
							// EndPoint toward its StartPoint.
							shiftedRad = MathShape.AngleAxisX(elem.EndPoint, elem.StartPoint);
							if ((shiftedRad % (Math.PI / 2) < 0.01) && !joints.Contains(shiftedRad))
							{
								joints.Add(shiftedRad);
							}
							break;
					}
				}
			}

			return MathShape.EndPointRightLine(otherPoint, checkPoint, m_WallMinLength, joints);
		}

		/// <summary>
		/// Shifts a group's move offset so the edges of its bounding box line up with end points of
		/// walls outside the group, and records each aligned coordinate as an auxiliary line. Each
		/// side is a nullable flag: null means the move type does not use that side, false means
		/// still to match, true means matched.
		/// </summary>
		private bool CheckAuciliaryLinesForGroupWalls(ref Vector offset, GroupSelectedConstructor groupSelectedConstructor, bool isChanging, double wallAuxiliaryLineMagnet)
		{
			var bounds = groupSelectedConstructor.Bounds;
			var isLeft = groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.Select ||
						 groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.Move ||
						 groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveLeft ||
						 groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveTopLeft ||
						 groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveBottomLeft
							 ? (bool?)false
							 : null;

			// For a zero-width box the right edge equals the left, so the right side is dropped
			// when the left is tracked. The same holds for top and bottom at zero height.
			var isRight = isLeft.HasValue && bounds.Width == 0
							  ? null
							  : (groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.Select ||
								 groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.Move ||
								 groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveRight ||
								 groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveTopRight ||
								 groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveBottomRight)
								? (bool?)false
								: null;

			var isTop = groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.Select ||
						groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.Move ||
						groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveTop ||
						groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveTopLeft ||
						groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveTopRight
							? (bool?)false
							: null;

			var isBottom = isTop.HasValue && bounds.Height == 0
							   ? null
							   : (groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.Select ||
								  groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.Move ||
								  groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveBottom ||
								  groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveBottomLeft ||
								  groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveBottomRight)
								 ? (bool?)false
								 : null;

			// Outside walls joined to a group wall are sorted by which of their own ends holds the
			// joint. That end is later not used as an alignment target.
			var selectedJointsStart = new List<MapViewWallElement>();
			var selectedJointsEnd = new List<MapViewWallElement>();

			foreach (MapViewElement element in m_GroupSelectedElement.Aggregation.Elements)
			{
				var wall = element as MapViewWallElement;
				if (wall != null)
				{
					if (m_Joints.TryGetValueJoints(wall, JointType.Start, out var joints))
					{
						foreach (var pair in joints)
						{
							if (!m_GroupSelectedElement.Aggregation.Elements.Contains(pair.Key))
							{
								switch (pair.Value)
								{
									case JointType.Start:
										selectedJointsStart.Add(pair.Key);
										break;
									case JointType.End:
										selectedJointsEnd.Add(pair.Key);
										break;
								}
							}
						}
					}

					if (m_Joints.TryGetValueJoints(wall, JointType.End, out joints))
					{
						foreach (var pair in joints)
						{
							if (!m_GroupSelectedElement.Aggregation.Elements.Contains(pair.Key))
							{
								switch (pair.Value)
								{
									case JointType.Start:
										selectedJointsStart.Add(pair.Key);
										break;
									case JointType.End:
										selectedJointsEnd.Add(pair.Key);
										break;
								}
							}
						}
					}
				}
			}

			foreach (MapViewElement element in m_PlanningElement.Walls.Elements)
			{
				var wall = element as MapViewWallElement;
				if (wall != null && !m_GroupSelectedElement.Aggregation.Elements.Contains(wall))
				{
					// A wall joined to the group at both ends offers no target and is skipped.
					if (!selectedJointsStart.Contains(wall) || !selectedJointsEnd.Contains(wall))
					{
						// While isChanging, or once the opposite edge has matched, the tolerance
						// is zero. This edge is then only marked if it already lines up, so the
						// offset found for the other edge is not pulled away.
						var isShift = isChanging || (isRight.HasValue && isRight.Value);
						if (isLeft.HasValue && !isLeft.Value)
						{
							// Example with magnet 5: Left 100 plus offset.X 12 gives 112, and a
							// wall start at X 115 is 3 away, so offset.X becomes 15 and a vertical
							// line at 115 is added.
							if (!selectedJointsStart.Contains(wall) && CheckValueToAuxiliaryLineForGroupWalls(bounds.Left + offset.X, wall.StartPoint.X, isShift, out var shiftX, wallAuxiliaryLineMagnet)
								|| !selectedJointsEnd.Contains(wall) && CheckValueToAuxiliaryLineForGroupWalls(bounds.Left + offset.X, wall.EndPoint.X, isShift, out shiftX, wallAuxiliaryLineMagnet))
							{
								offset.X += shiftX;
								isLeft = true;

								m_AuxiliaryVerticalLines.Add(bounds.Left + offset.X);
							}
						}

						isShift = isChanging || (isLeft.HasValue && isLeft.Value);
						if (isRight.HasValue && !isRight.Value)
						{
							if (!selectedJointsStart.Contains(wall) && CheckValueToAuxiliaryLineForGroupWalls(bounds.Right + offset.X, wall.StartPoint.X, isShift, out var shiftX, wallAuxiliaryLineMagnet)
								|| !selectedJointsEnd.Contains(wall) && CheckValueToAuxiliaryLineForGroupWalls(bounds.Right + offset.X, wall.EndPoint.X, isShift, out shiftX, wallAuxiliaryLineMagnet))
							{
								offset.X += shiftX;
								isRight = true;

								m_AuxiliaryVerticalLines.Add(bounds.Right + offset.X);
							}
						}

						isShift = isChanging || (isBottom.HasValue && isBottom.Value);
						if (isTop.HasValue && !isTop.Value)
						{
							if (!selectedJointsStart.Contains(wall) && CheckValueToAuxiliaryLineForGroupWalls(bounds.Top + offset.Y, wall.StartPoint.Y, isShift, out var shiftY, wallAuxiliaryLineMagnet)
								|| !selectedJointsEnd.Contains(wall) && CheckValueToAuxiliaryLineForGroupWalls(bounds.Top + offset.Y, wall.EndPoint.Y, isShift, out shiftY, wallAuxiliaryLineMagnet))
							{
								offset.Y += shiftY;
								isTop = true;

								m_AuxiliaryHorizontalLines.Add(bounds.Top + offset.Y);
							}
						}

						isShift = isChanging || (isTop.HasValue && isTop.Value);
						if (isBottom.HasValue && !isBottom.Value)
						{
							if (!selectedJointsStart.Contains(wall) && CheckValueToAuxiliaryLineForGroupWalls(bounds.Bottom + offset.Y, wall.StartPoint.Y, isShift, out var shiftY, wallAuxiliaryLineMagnet)
								|| !selectedJointsEnd.Contains(wall) && CheckValueToAuxiliaryLineForGroupWalls(bounds.Bottom + offset.Y, wall.EndPoint.Y, isShift, out shiftY, wallAuxiliaryLineMagnet))
							{
								offset.Y += shiftY;
								isBottom = true;

								m_AuxiliaryHorizontalLines.Add(bounds.Bottom + offset.Y);
							}
						}

						// The scan stops early once every tracked side has matched.
						if ((!isLeft.HasValue || isLeft.Value)
							&& (!isRight.HasValue || isRight.Value)
							&& (!isTop.HasValue || isTop.Value)
							&& (!isBottom.HasValue || isBottom.Value))
						{
							break;
						}
					}
				}
			}

			return (isLeft.HasValue && isLeft.Value) || (isRight.HasValue && isRight.Value) || (isTop.HasValue && isTop.Value) || (isBottom.HasValue && isBottom.Value);
		}

		/// <summary>
		/// Checks whether checkValueX lies within the magnet distance of mainValueX, after rounding
		/// the gap to three decimals, and outputs the signed move from main to check; it serves the
		/// Y edges as well. Under isChanging the tolerance is zero, so only gaps that round to 0
		/// pass.
		/// </summary>
		private bool CheckValueToAuxiliaryLineForGroupWalls(double mainValueX, double checkValueX, bool isChanging, out double offset, double wallAuxiliaryLineMagnet)
		{
			var isChecked = false;
			offset = 0;
			if (Math.Round(Math.Abs(checkValueX - mainValueX), 3) <= (isChanging ? 0 : wallAuxiliaryLineMagnet))
			{
				offset += checkValueX - mainValueX;
				isChecked = true;
			}
			return isChecked;
		}

		/// <summary>
		/// Aligns one wall's begin and end points with the X and Y coordinates of other walls' end
		/// points, translating the whole wall on each match. It returns whether any of the four
		/// alignments holds.
		/// </summary>
		private bool CheckAuciliaryLinesForWall(ref Point begin, ref Point end, MapViewWallElement wall, bool isChanging, double wallAuxiliaryLineMagnet)
		{
			// These are exact double comparisons against coordinates recorded earlier, so ends
			// already on a recorded line count as aligned from the start.
			var isBeginVerticalLines = m_AuxiliaryVerticalLines.Contains(begin.X);
			var isEndVerticalLines = m_AuxiliaryVerticalLines.Contains(end.X);
			var isBeginHorizontalLines = m_AuxiliaryHorizontalLines.Contains(begin.Y);
			var isEndHorizontalLines = m_AuxiliaryHorizontalLines.Contains(end.Y);

			JointType type;
			var startJoints = m_Joints.GetValueJoints(wall, JointType.Start);
			var endJoints = m_Joints.GetValueJoints(wall, JointType.End);

			foreach (MapViewElement element in m_PlanningElement.Walls.Elements)
			{
				var elem = element as MapViewWallElement;
				if (elem != null && !ReferenceEquals(elem, wall))
				{
					// Walls joined to this one at both ends are skipped. type holds the joint type
					// on the other wall's side, taken from the start joints first, then from the
					// end joints, or else None.
					if (startJoints == null || endJoints == null || !startJoints.ContainsKey(elem) || !endJoints.ContainsKey(elem))
					{
						if (startJoints == null || !startJoints.TryGetValue(elem, out type))
						{
							if (endJoints == null || !endJoints.TryGetValue(elem, out type))
							{
								type = JointType.None;
							}
						}

						if (!isBeginVerticalLines)
						{
							// An unjoined wall offers both of its end points as targets. A wall
							// joined by its start offers only its EndPoint, and one joined by its
							// end only its StartPoint. Once the end is aligned, begin's tolerance
							// is zero so a shift cannot undo that match.
							isBeginVerticalLines = type == JointType.None ?
								CheckValueToAuxiliaryVerticalLineForWall(ref begin, ref end, startJoints, endJoints, elem.StartPoint.X,
									isChanging | isEndVerticalLines, wallAuxiliaryLineMagnet) || CheckValueToAuxiliaryVerticalLineForWall(ref begin, ref end, startJoints,
										endJoints, elem.EndPoint.X, isChanging | isEndVerticalLines, wallAuxiliaryLineMagnet)
								: type == JointType.Start ?
									CheckValueToAuxiliaryVerticalLineForWall(ref begin, ref end, startJoints, endJoints, elem.EndPoint.X,
										isChanging | isEndVerticalLines, wallAuxiliaryLineMagnet)
									: type == JointType.End && CheckValueToAuxiliaryVerticalLineForWall(ref begin, ref end, startJoints, endJoints, elem.StartPoint.X,
										isChanging | isEndVerticalLines, wallAuxiliaryLineMagnet);
						}

						// When begin and end share X to three decimals the wall is vertical, so
						// moving begin onto a line moves end onto it too and end is not checked
						// separately.
						if (!isEndVerticalLines && Math.Round(begin.X, 3) != Math.Round(end.X, 3))
						{
							isEndVerticalLines = type == JointType.None ?
								CheckValueToAuxiliaryVerticalLineForWall(ref end, ref begin, endJoints, startJoints, elem.StartPoint.X,
									isChanging | isBeginVerticalLines, wallAuxiliaryLineMagnet) || CheckValueToAuxiliaryVerticalLineForWall(ref end, ref begin, endJoints,
										startJoints, elem.EndPoint.X, isChanging | isBeginVerticalLines, wallAuxiliaryLineMagnet)
								: type == JointType.Start ?
									CheckValueToAuxiliaryVerticalLineForWall(ref end, ref begin, endJoints, startJoints, elem.EndPoint.X, isChanging | isBeginVerticalLines,
										wallAuxiliaryLineMagnet)
									: type == JointType.End
									&& CheckValueToAuxiliaryVerticalLineForWall(ref end, ref begin, endJoints, startJoints, elem.StartPoint.X,
										isChanging | isBeginVerticalLines, wallAuxiliaryLineMagnet);
						}

						if (!isBeginHorizontalLines)
						{
							isBeginHorizontalLines = type == JointType.None ?
								CheckValueToAuxiliaryHorizontalLineForWall(ref begin, ref end, startJoints, endJoints, elem.StartPoint.Y,
									isChanging | isEndHorizontalLines, wallAuxiliaryLineMagnet) || CheckValueToAuxiliaryHorizontalLineForWall(ref begin, ref end, startJoints,
										endJoints, elem.EndPoint.Y, isChanging | isEndHorizontalLines, wallAuxiliaryLineMagnet)
								: type == JointType.Start ?
									CheckValueToAuxiliaryHorizontalLineForWall(ref begin, ref end, startJoints, endJoints, elem.EndPoint.Y,
										isChanging | isEndHorizontalLines, wallAuxiliaryLineMagnet)
									: type == JointType.End && CheckValueToAuxiliaryHorizontalLineForWall(ref begin, ref end, startJoints, endJoints, elem.StartPoint.Y,
										isChanging | isEndHorizontalLines, wallAuxiliaryLineMagnet);
						}

						if (!isEndHorizontalLines && Math.Round(begin.Y, 3) != Math.Round(end.Y, 3))
						{
							isEndHorizontalLines = type == JointType.None ?
								CheckValueToAuxiliaryHorizontalLineForWall(ref end, ref begin, endJoints, startJoints, elem.StartPoint.Y,
									isChanging | isBeginHorizontalLines, wallAuxiliaryLineMagnet) || CheckValueToAuxiliaryHorizontalLineForWall(ref end, ref begin, endJoints,
										startJoints, elem.EndPoint.Y, isChanging | isBeginHorizontalLines, wallAuxiliaryLineMagnet)
								: type == JointType.Start ?
									CheckValueToAuxiliaryHorizontalLineForWall(ref end, ref begin, endJoints, startJoints, elem.EndPoint.Y,
										isChanging | isBeginHorizontalLines, wallAuxiliaryLineMagnet)
									: type == JointType.End
									&& CheckValueToAuxiliaryHorizontalLineForWall(ref end, ref begin, endJoints, startJoints, elem.StartPoint.Y,
										isChanging | isBeginHorizontalLines, wallAuxiliaryLineMagnet);
						}

						// The loop ends once X is settled for both ends, whether matched or equal,
						// and Y is settled the same way.
						if ((isBeginVerticalLines && (isEndVerticalLines || (Math.Round(begin.X, 3) == Math.Round(end.X, 3)))) && isBeginHorizontalLines)
						{
							if (isEndHorizontalLines || Math.Round(begin.Y, 3) == Math.Round(end.Y, 3))
							{
								break;
							}
						}
					}
				}
			}

			return isBeginVerticalLines || isEndVerticalLines || isBeginHorizontalLines || isEndHorizontalLines;
		}

		/// <summary>
		/// Moves both points horizontally so that checkPoint lands on checkValueX, if it is within
		/// the magnet distance (zero under isChanging) and both ends still pass their joint length
		/// checks. The new X is added to m_AuxiliaryVerticalLines only once.
		/// </summary>
		private bool CheckValueToAuxiliaryVerticalLineForWall(ref Point checkPoint, ref Point otherPoint, Dictionary<MapViewWallElement, JointType> checkWallJoints,
			Dictionary<MapViewWallElement, JointType> otherWallJoints, double checkValueX, bool isChanging, double wallAuxiliaryLineMagnet)
		{
			var isChecked = false;
			var shift = default(Vector);
			if (Math.Round(Math.Abs(checkPoint.X - checkValueX), 3) <= (isChanging ? 0 : wallAuxiliaryLineMagnet))
			{
				shift.X = checkValueX - checkPoint.X;
				// Both shifted points are checked before either is changed, so a failed check
				// leaves the wall untouched.
				if (Shaper.CheckLengthWallJoints(checkPoint + shift, checkWallJoints, m_GroupSelectedElement.Aggregation.Elements.ToList(), m_WallMinLength)
					&& Shaper.CheckLengthWallJoints(otherPoint + shift, otherWallJoints, m_GroupSelectedElement.Aggregation.Elements.ToList(), m_WallMinLength))
				{
					if (!m_AuxiliaryVerticalLines.Contains((checkPoint + shift).X))
					{
						m_AuxiliaryVerticalLines.Add((checkPoint + shift).X);
					}

					checkPoint = checkPoint + shift;
					otherPoint = otherPoint + shift;
					isChecked = true;
				}
			}
			return isChecked;
		}

		/// <summary>
		/// Mirrors CheckValueToAuxiliaryVerticalLineForWall along Y and records into
		/// m_AuxiliaryHorizontalLines.
		/// </summary>
		private bool CheckValueToAuxiliaryHorizontalLineForWall(ref Point checkPoint, ref Point otherPoint, Dictionary<MapViewWallElement, JointType> checkWallJoints,
			Dictionary<MapViewWallElement, JointType> otherWallJoints, double checkValueY, bool isChanging, double wallAuxiliaryLineMagnet)
		{
			var isChecked = false;
			var shift = default(Vector);
			if (Math.Round(Math.Abs(checkPoint.Y - checkValueY), 3) <= (isChanging ? 0 : wallAuxiliaryLineMagnet))
			{
				shift.Y = checkValueY - checkPoint.Y;
				if (Shaper.CheckLengthWallJoints(checkPoint + shift, checkWallJoints, m_GroupSelectedElement.Aggregation.Elements.ToList(), m_WallMinLength)
					&& Shaper.CheckLengthWallJoints(otherPoint + shift, otherWallJoints, m_GroupSelectedElement.Aggregation.Elements.ToList(), m_WallMinLength))
				{
					if (!m_AuxiliaryHorizontalLines.Contains((checkPoint + shift).Y))
					{
						m_AuxiliaryHorizontalLines.Add((checkPoint + shift).Y);
					}

					checkPoint = checkPoint + shift;
					otherPoint = otherPoint + shift;
					isChecked = true;
				}
			}
			return isChecked;
		}
	}
}
