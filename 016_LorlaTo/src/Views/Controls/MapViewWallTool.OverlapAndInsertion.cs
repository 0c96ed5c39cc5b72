/*
 * Moves one endpoint of a selected wall, wire or partition while it is dragged on the map. The
 * moved point is passed by ref through a chain of snapping checks: preview joint, straight
 * direction, insertion into another wall, magnet, auxiliary lines and overlap. Each check sees the
 * point as the earlier ones left it, and the result is written back to the wall before its joints
 * are updated. The overlap and insertion helpers share state through m_OverlappingWallElements and
 * m_StartSeparationWallElement / m_EndSeparationWallElement. They all read m_Elements, m_Joints,
 * m_PressedModifierKeys and m_WallMinLength, and whole-wall variants (begin and end both by ref)
 * sit beside the single-point ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using LorlaTo.Controls;
using LorlaTo.Interfaces;
using LorlaTo.UI;

namespace LorlaTo.Views.Controls
{
	/// <summary>
	/// A MapViewWallTool.
	/// </summary>
	public partial class MapViewWallTool : MapViewTool, IDisposable
	{
		/// <summary>
		/// isCheckStartPoint picks which end moves; the other end stays put as otherPoint. When
		/// either the length check or the bounds check fails, the method returns without touching
		/// the wall, so that drag step has no effect.
		/// </summary>
		private void DragContinueLocationPointWallElement(MapViewNavigator navigator, Point checkPoint, MapViewWallElement wall, bool isCheckStartPoint)
		{
			Point targetPoint;
			Rect navigatorRectangle;
			PreviewWallJoint previewWallJoint;
			bool isCheckStraight;
			bool isCheckedInsertionWallPoint;

			Dictionary<MapViewWallElement, JointType> checkWallJoints;
			Dictionary<MapViewWallElement, JointType> otherWallJoints;
			Point otherPoint;
			// checkWallJoints holds the joints at the moving end and otherWallJoints those at the
			// fixed end; every later check depends on this pairing.
			if (isCheckStartPoint)
			{
				otherPoint = wall.EndPoint;
				checkWallJoints = m_Joints.GetValueJoints(wall, JointType.Start);
				otherWallJoints = m_Joints.GetValueJoints(wall, JointType.End);
			}
			else
			{
				otherPoint = wall.StartPoint;
				checkWallJoints = m_Joints.GetValueJoints(wall, JointType.End);
				otherWallJoints = m_Joints.GetValueJoints(wall, JointType.Start);
			}

			// The point is clipped into the navigator's origin rectangle before any test, so the
			// length and bounds gates and all snapping start from an in-bounds point.
			navigatorRectangle = navigator.OriginRectangle;
			checkPoint = MathShape.ClipPointInRectangle(checkPoint, navigatorRectangle);

			// Auxiliary lines are rebuilt on every drag step, so lines from an earlier snap do not
			// linger.
			m_AuxiliaryHorizontalLines.Clear();
			m_AuxiliaryVerticalLines.Clear();

			// First gate: the wall with its new end, together with the walls joined at that end
			// and the selected elements, must satisfy the minimum length m_WallMinLength.
			if (Shaper.CheckLengthWall(checkPoint, otherPoint, checkWallJoints, m_GroupSelectedElement.Elements.ToList(), m_WallMinLength))
			{
				// The bent-wall bounds are built with the points in wall order (start, then end)
				// whichever end moves, so the bend keeps its side.
				var bendedWallRectangle = Shaper.GetBoundsBentWallElement(isCheckStartPoint ? checkPoint : otherPoint, isCheckStartPoint ? otherPoint : checkPoint, wall.Bend);
				// Second gate: the bent wall must still fit the origin rectangle.
				if (Shaper.CheckCsIncludeBentWall(checkPoint, wall.Bend, bendedWallRectangle, checkWallJoints, m_GroupSelectedElement.Elements.ToList(), navigatorRectangle))
				{
					// targetPoint comes from the clipped but not yet snapped point and is used
					// only for the preview joint lookup.
					targetPoint = navigator.GetTargetCoords(checkPoint);

					// Check straight wall.
					isCheckStraight = (m_IsDrawStraightWallWithoutShift ? !m_PressedModifierKeys.Contains(ModifierKeys.Shift) : m_PressedModifierKeys.Contains(ModifierKeys.Shift)) && this.CheckStraightWall(ref checkPoint, otherPoint, wall, checkWallJoints, otherWallJoints, 7 / navigator.Scale);

					// The straight check just above runs only in the modifier state that forces
					// straight walls: with m_IsDrawStraightWallWithoutShift set that means no
					// Shift, otherwise Shift held. The second straight check further down handles
					// the opposite state, so at most one of them runs.
					isCheckedInsertionWallPoint = false;
					// Holding Alt turns off every snap except the auxiliary-line check in the else
					// branch.
					if (!m_PressedModifierKeys.Contains(ModifierKeys.Alt))
					{
						// Check preview wall joint.
						if (wall.Type == WallElementType.Wall || wall.Type == WallElementType.Wire || wall.Type == WallElementType.Partition)
						{
							// The preview joint currently held by the opposite end is passed in
							// alongside both joint sets.
							previewWallJoint = this.GetPreviewWallJointForDraggingOnePoint(targetPoint, otherPoint, wall, checkWallJoints, otherWallJoints, isCheckStartPoint ? m_Joints.EndPreviewWallJoint : m_Joints.StartPreviewWallJoint);
							if (previewWallJoint != null)
							{
								if (isCheckStartPoint)
								{
									m_Joints.StartPreviewWallJoint = previewWallJoint;
								}
								else
								{
									m_Joints.EndPreviewWallJoint = previewWallJoint;
								}
								// The point jumps to the start or end of the preview joint's wall;
								// any other joint type leaves it where it is.
								checkPoint = (previewWallJoint.Type == JointType.Start ? previewWallJoint.Joint.StartPoint : (previewWallJoint.Type == JointType.End ? previewWallJoint.Joint.EndPoint : checkPoint));

								// A vertical and a horizontal auxiliary line are drawn through the
								// snapped joint point.
								m_AuxiliaryVerticalLines.Add(checkPoint.X);
								m_AuxiliaryHorizontalLines.Add(checkPoint.Y);

								// Because a preview joint was found, the insertion, magnet and
								// auxiliary steps below are skipped. The overlap check then treats
								// the point as already fixed.
								isCheckedInsertionWallPoint = true;
							}
						}
						else
						{
							// Non-wall types never take a preview joint, so they always go through
							// the branch below.
							previewWallJoint = null;
						}

						if (previewWallJoint == null)
						{
							// Check straight wall.
							if (m_IsDrawStraightWallWithoutShift ? m_PressedModifierKeys.Contains(ModifierKeys.Shift) : !m_PressedModifierKeys.Contains(ModifierKeys.Shift))
							{
								// In this non-forcing modifier state CheckStraightWall only snaps
								// within 7 screen units scaled to the model; at Scale 2 that is
								// 3.5.
								isCheckStraight = this.CheckStraightWall(ref checkPoint, otherPoint, wall, checkWallJoints, otherWallJoints, 7 / navigator.Scale);
							}

							// Check insertion wall.
							if (wall.Type == WallElementType.Wall || wall.Type == WallElementType.Wire || wall.Type == WallElementType.Partition)
							{
								// Insertion check for the moving end. Passing true for
								// isOldChanging when the point is already snapped or straight
								// makes it intersect along the current direction instead of
								// projecting sideways.
								isCheckedInsertionWallPoint |= CheckInsertionWallPoint(ref checkPoint, otherPoint, wall, isCheckStartPoint, checkWallJoints, otherWallJoints, isCheckedInsertionWallPoint || isCheckStraight, false);

								// Second insertion check, run for the fixed end with the roles
								// swapped and isOtherChecked set. It can move otherPoint and fill
								// the separation field of that end. The moved otherPoint feeds the
								// later checks, but the wall's fixed endpoint is not rewritten
								// here.
								isCheckedInsertionWallPoint |= CheckInsertionWallPoint(ref otherPoint, checkPoint, wall, !isCheckStartPoint, otherWallJoints, checkWallJoints, isCheckedInsertionWallPoint || isCheckStraight, true);
							}

							// Check magnet wall.
							if (!isCheckedInsertionWallPoint)
							{
								// Magnet snapping is tried only when no insertion point was found.
								isCheckedInsertionWallPoint = this.CheckMagnetWallPoint(ref checkPoint, otherPoint, navigator, wall, checkWallJoints, navigatorRectangle);
							}

							// Check auciliary lines.
							isCheckedInsertionWallPoint = this.CheckAuciliaryLinesForPoint(ref checkPoint, otherPoint, wall, checkWallJoints, isCheckStraight, isCheckedInsertionWallPoint, 5 / navigator.Scale);
						}

						// Check overlapping Wall with Point.
						if (wall.Type == WallElementType.Wall || wall.Type == WallElementType.Wire || wall.Type == WallElementType.Partition)
						{
							// The overlap check runs whether or not a preview joint was found, and
							// is told the point is already fixed if any earlier snap succeeded.
							isCheckedInsertionWallPoint |= this.CheckOverlappingWallPoint(ref checkPoint, otherPoint, wall, checkWallJoints, otherWallJoints, previewWallJoint, isCheckedInsertionWallPoint || isCheckStraight);
						}
					}
					else
					{
						// Check auciliary lines.
						CheckAuciliaryLinesForPoint(ref checkPoint, otherPoint, wall, checkWallJoints, isCheckStraight, true, (double)5 / navigator.Scale);
					}

					// Only the moving end is written; joint updates and bend correction must
					// follow this assignment because they read the wall's new point.
					if (isCheckStartPoint)
					{
						wall.StartPoint = checkPoint;
					}
					else
					{
						wall.EndPoint = checkPoint;
					}

					if (wall.Type == WallElementType.Wall)
					{
						// Only the Wall type has its bend re-checked after the move.
						wall.UpdatedCheckBend();
					}

					if (wall.Type == WallElementType.Wall || wall.Type == WallElementType.Wire || wall.Type == WallElementType.Partition)
					{
						// Walls joined at the moved end are updated after the point is set.
						m_Joints.UpdatedPointWallJoints(wall, isCheckStartPoint ? JointType.Start : JointType.End, m_GroupSelectedElement.Elements.ToList());
					}
				}
			}
		}

		private bool CheckOverlappingWallPoint(ref Point checkPoint, Point otherPoint, MapViewWallElement checkElement, Dictionary<MapViewWallElement, JointType> checkWallJoints, Dictionary<MapViewWallElement, JointType> otherWallJoints, PreviewWallJoint previewWallJoint, bool isChangingOld)
		{
			// The list is rebuilt on each call and then replaces m_OverlappingWallElements, so
			// earlier results never carry over.
			var newOverlappingElements = new List<MapViewWallElement>();

			// A straight wall gets the geometric search. A bent wall can only overlap through
			// joints: the preview joint's wall (or a wall joined at that preview point) must also
			// be joined at the fixed end. With no preview joint or no fixed-end joints the result
			// is empty.
			if (checkElement.Bend == 0)
			{
				this.CheckOverlapping(ref checkPoint, otherPoint, checkElement, newOverlappingElements, checkWallJoints, otherWallJoints, isChangingOld);
			}
			else if (previewWallJoint != null && otherWallJoints != null)
			{
				if (otherWallJoints.ContainsKey(previewWallJoint.Joint))
				{
					newOverlappingElements.Add(previewWallJoint.Joint);
				}
				else
				{
					Dictionary<MapViewWallElement, JointType> joints;
					// From the walls joined at the preview point, the first one also joined at the
					// fixed end is taken.
					if (m_Joints.TryGetValueJoints(previewWallJoint.Joint, previewWallJoint.Type, out joints) && joints.Any(o => otherWallJoints.ContainsKey(o.Key)))
					{
						newOverlappingElements.Add(joints.FirstOrDefault(o => otherWallJoints.ContainsKey(o.Key)).Key);
					}
				}
			}

			m_OverlappingWallElements = newOverlappingElements;
			return m_OverlappingWallElements.Count > 0;
		}

		/// <summary>
		/// Recursive search for straight walls lying along the segment checkPoint–otherPoint. Each
		/// accepted wall moves checkPoint onto it, joins overlappingElements and restarts the scan
		/// with a new corner rectangle. Every level adds one wall and skips those already added, so
		/// the depth is bounded by m_Elements.
		/// </summary>
		private void CheckOverlapping(ref Point checkPoint, Point otherPoint, MapViewWallElement checkElement, List<MapViewWallElement> overlappingElements, Dictionary<MapViewWallElement, JointType> checkWallJoints, Dictionary<MapViewWallElement, JointType> otherWallJoints, bool isChangingOld)
		{
			bool isNextIteration;
			Point projection;
			JointType type;
			Point topLeft;
			Point topRigth;
			Point bottomRigth;
			Point bottomLeft;

			// The corner rectangle of the moving wall at its current position is the area a
			// candidate must fall inside in the first-match mode.
			Shaper.GetWallCorners(checkPoint, otherPoint, checkElement.Width, checkElement.Bend, out topLeft, out topRigth, out bottomRigth, out bottomLeft);

			foreach (var element in m_Elements)
			{
				var wallElement = element as MapViewWallElement;
				if (wallElement != null && wallElement != checkElement &&
					(wallElement.Type == WallElementType.Wall || wallElement.Type == WallElementType.Wire || wallElement.Type == WallElementType.Partition) &&
					!overlappingElements.Contains(wallElement))
				{
					// Walls joined at both ends of the moving wall are skipped.
					if (checkWallJoints == null || otherWallJoints == null || (!checkWallJoints.ContainsKey(wallElement) || !otherWallJoints.ContainsKey(wallElement)))
					{
						// type records which end of the candidate is joined at the moving end, or
						// None; a joined end is exempt from the position tests.
						if (checkWallJoints == null || !checkWallJoints.TryGetValue(wallElement, out type))
						{
							type = JointType.None;
						}

						// Zero-length candidates (endpoints equal to 3 decimals) are excluded.
						// After a first match, or when isChangingOld, both candidate ends must lie
						// on the segment. Otherwise both ends must be inside the corner rectangle
						// or equal otherPoint, and the directions must be within 5 degrees of
						// parallel or anti-parallel, so 178 degrees passes and 170 fails.
						if (!Shaper.IsEqualPointsRounding(wallElement.StartPoint, wallElement.EndPoint, 3) &&
							(isChangingOld || overlappingElements.Count > 0 ? (
							(MathShape.IsContainsLinePoint(checkPoint, otherPoint, wallElement.StartPoint) || type == JointType.Start) &&
							(MathShape.IsContainsLinePoint(checkPoint, otherPoint, wallElement.EndPoint) || type == JointType.End))
							: ((Shaper.IsEqualPointsRounding(otherPoint, wallElement.StartPoint, 3) || MathShape.IsContainsRectanglePoint(topLeft, topRigth, bottomRigth, bottomLeft, wallElement.StartPoint)) &&
							(Shaper.IsEqualPointsRounding(otherPoint, wallElement.EndPoint, 3) || MathShape.IsContainsRectanglePoint(topLeft, topRigth, bottomRigth, bottomLeft, wallElement.EndPoint)) &&
							(Math.Abs(Vector.AngleBetween(otherPoint - checkPoint, wallElement.StartPoint - wallElement.EndPoint)) <= 5 ||
							Math.Abs(Vector.AngleBetween(otherPoint - checkPoint, wallElement.StartPoint - wallElement.EndPoint)) >= 175))) &&
							GetInsertionPoint(checkPoint, otherPoint, wallElement, wallElement.StartPoint, wallElement.EndPoint, checkWallJoints, out projection))
						{
							// isNextIteration marks a candidate that would leave an already
							// collected wall with a stub that is too short.
							isNextIteration = false;
							foreach (var overlapping in overlappingElements)
							{
								if (checkWallJoints == null || !checkWallJoints.TryGetValue(overlapping, out type))
								{
									type = JointType.None;
								}
								// && binds tighter than ||, so this is two tests. The projection
								// must not sit closer than m_WallMinLength to a collected wall's
								// start or end, unless that end is the joined one or coincides to
								// 3 decimals. With a minimum of 10, a projection 4 from an
								// unjoined start rejects the candidate.
								if (MathShape.LengthLine(overlapping.StartPoint, projection) < m_WallMinLength && type != JointType.Start && !Shaper.IsEqualPointsRounding(overlapping.StartPoint, projection, 3) ||
									MathShape.LengthLine(overlapping.EndPoint, projection) < m_WallMinLength && type != JointType.End && !Shaper.IsEqualPointsRounding(overlapping.EndPoint, projection, 3))
								{
									isNextIteration = true;
									break;
								}
							}

							if (!isNextIteration)
							{
								// Only one candidate is accepted per level; the recursive call
								// rescans with the new point and the method returns so the outer
								// loop does not continue with stale corners.
								checkPoint = projection;
								overlappingElements.Add(wallElement);
								this.CheckOverlapping(ref checkPoint, otherPoint, checkElement, overlappingElements, checkWallJoints, otherWallJoints, isChangingOld);
								return;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Projects checkPoint onto the candidate's line and accepts the result only if neither new
		/// piece is shorter than m_WallMinLength. A piece may be shorter when its points coincide
		/// to 2 decimals or when the candidate is joined at that end. projection is default(Point)
		/// when neither branch applies.
		/// </summary>
		private bool GetInsertionPoint(Point checkPoint, Point otherPoint, MapViewWallElement insertion, Point insertionBegin, Point insertionEnd, Dictionary<MapViewWallElement, JointType> checkWallJoints, out Point projection)
		{
			bool result = false;

			projection = default(Point);
			JointType type;
			if (checkWallJoints == null || !checkWallJoints.TryGetValue(insertion, out type))
			{
				type = JointType.None;
			}

			// The two branches test the candidate's endpoints in opposite orders against
			// otherPoint, so the length checks pair each point with the matching candidate end.
			if (MathShape.IsContainsLinePoint(otherPoint, insertionBegin, insertionEnd))
			{
				projection = MathShape.ProjectionPointOnLine(checkPoint, insertionBegin, insertionEnd);

				// Example with a minimum of 10: otherPoint 4 from insertionEnd fails unless the
				// candidate is joined at its End or the points round equal.
				if ((MathShape.LengthLine(otherPoint, insertionEnd) >= m_WallMinLength || Shaper.IsEqualPointsRounding(otherPoint, insertionEnd, 2) || type == JointType.End) &&
					(MathShape.LengthLine(projection, insertionBegin) >= m_WallMinLength || Shaper.IsEqualPointsRounding(projection, insertionBegin, 2) || type == JointType.Start))
				{
					result = true;
				}
			}
			else if (MathShape.IsContainsLinePoint(otherPoint, insertionEnd, insertionBegin))
			{
				projection = MathShape.ProjectionPointOnLine(checkPoint, insertionBegin, insertionEnd);

				if (MathShape.LengthLine(otherPoint, insertionBegin) >= m_WallMinLength || Shaper.IsEqualPointsRounding(otherPoint, insertionBegin, 2) || type == JointType.Start)
				{
					if (MathShape.LengthLine(projection, insertionEnd) >= m_WallMinLength || Shaper.IsEqualPointsRounding(projection, insertionEnd, 2) || type == JointType.End)
					{
						result = true;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Whole-wall counterpart of CheckOverlappingWallPoint, used when both ends move; it
		/// likewise replaces m_OverlappingWallElements and returns whether anything was found.
		/// </summary>
		private bool CheckOverlappingWall(ref Point begin, ref Point end, MapViewWallElement checkElement, Dictionary<MapViewWallElement, JointType> startJoints, Dictionary<MapViewWallElement, JointType> endJoints, PreviewWallJoint startPreviewWallJoint, PreviewWallJoint endPreviewWallJoint, bool isChangingOld)
		{
			var newOverlappingElements = new List<MapViewWallElement>();

			if (checkElement.Bend == 0)
			{
				this.CheckOverlapping(ref begin, ref end, checkElement, newOverlappingElements, startJoints, endJoints, isChangingOld);
			}
			else
			{
				// For a bent wall, each end's joint set comes from the real joints if present,
				// else from the joints at that end's preview point.
				Dictionary<MapViewWallElement, JointType> checkWallJoints;
				if (startJoints != null)
				{
					checkWallJoints = startJoints;
				}
				else if (startPreviewWallJoint != null)
				{
					if (!m_Joints.TryGetValueJoints(startPreviewWallJoint.Joint, startPreviewWallJoint.Type, out checkWallJoints))
					{
						// With no joints recorded at the preview point, a one-entry set holding
						// the preview wall itself stands in, so a preview directly on a wall end
						// still counts.
						checkWallJoints = new Dictionary<MapViewWallElement, JointType>();
						checkWallJoints.Add(startPreviewWallJoint.Joint, startPreviewWallJoint.Type);
					}
				}
				else
				{
					checkWallJoints = null;
				}

				Dictionary<MapViewWallElement, JointType> otherWallJoints;
				if (endJoints != null)
				{
					otherWallJoints = endJoints;
				}
				else if (endPreviewWallJoint != null)
				{
					if (!m_Joints.TryGetValueJoints(endPreviewWallJoint.Joint, endPreviewWallJoint.Type, out otherWallJoints))
					{
						otherWallJoints = new Dictionary<MapViewWallElement, JointType>();
						otherWallJoints.Add(endPreviewWallJoint.Joint, endPreviewWallJoint.Type);
					}
				}
				else
				{
					otherWallJoints = null;
				}

				// The overlap is the first wall, other than the moving one, that appears in both
				// ends' joint sets.
				if (checkWallJoints != null && otherWallJoints != null && checkWallJoints.Any(o => (otherWallJoints.ContainsKey(o.Key) && o.Key != checkElement)))
				{
					newOverlappingElements.Add(checkWallJoints.FirstOrDefault(o => (otherWallJoints.ContainsKey(o.Key) && o.Key != checkElement)).Key);
				}
			}

			m_OverlappingWallElements = newOverlappingElements;
			return m_OverlappingWallElements.Count > 0;
		}

		/// <summary>
		/// Recursive whole-wall search: each accepted candidate moves begin and end onto it, is
		/// added to overlappingWalls and triggers a fresh scan, as in the single-point version.
		/// </summary>
		private void CheckOverlapping(ref Point begin, ref Point end, MapViewWallElement checkElement, List<MapViewWallElement> overlappingWalls, Dictionary<MapViewWallElement, JointType> startJoints, Dictionary<MapViewWallElement, JointType> endJoints, bool isChangingOld)
		{
			JointType type1;
			JointType type2;
			bool isNextIteration;
			Point separationBegin, separationEnd;
			Point topLeft;
			Point topRigth;
			Point bottomRigth;
			Point bottomLeft;

			Shaper.GetWallCorners(begin, end, checkElement.Width, checkElement.Bend, out topLeft, out topRigth, out bottomRigth, out bottomLeft);

			foreach (var element in m_Elements)
			{
				var wallElement = element as MapViewWallElement;
				if (wallElement != null && wallElement != checkElement &&
					(wallElement.Type == WallElementType.Wall || wallElement.Type == WallElementType.Wire || wallElement.Type == WallElementType.Partition) &&
					!overlappingWalls.Contains(wallElement))
				{
					if (startJoints == null || endJoints == null || (!startJoints.ContainsKey(wallElement) || !endJoints.ContainsKey(wallElement)))
					{
						// type1 says which end of the moving wall the candidate is joined to
						// (start joints win over end joints); type2 says which end of the
						// candidate is joined.
						if (startJoints != null && startJoints.TryGetValue(wallElement, out type2))
						{
							type1 = JointType.Start;
						}
						else if (endJoints != null && endJoints.TryGetValue(wallElement, out type2))
						{
							type1 = JointType.End;
						}
						else
						{
							type1 = JointType.None;
							type2 = JointType.None;
						}

						// The test has the same two modes as the single-point search, except that
						// the joined end of the candidate skips its position test and parallelism
						// uses AreLinesParallel instead of an angle tolerance.
						if (isChangingOld || overlappingWalls.Count > 0 ? (
							(type2 == JointType.Start || MathShape.IsContainsLinePoint(begin, end, wallElement.StartPoint)) &&
							(type2 == JointType.End || MathShape.IsContainsLinePoint(begin, end, wallElement.EndPoint)))
							: ((type2 == JointType.Start || MathShape.IsContainsRectanglePoint(topLeft, topRigth, bottomRigth, bottomLeft, wallElement.StartPoint)) &&
							(type2 == JointType.End || MathShape.IsContainsRectanglePoint(topLeft, topRigth, bottomRigth, bottomLeft, wallElement.EndPoint)) &&
							MathShape.AreLinesParallel(begin, end, wallElement.StartPoint, wallElement.EndPoint)) &&
							GetInsertionPoints(begin, end, wallElement.StartPoint, wallElement.EndPoint, type1, type2, out separationBegin, out separationEnd))
						{
							isNextIteration = false;
							foreach (var overlapping in overlappingWalls)
							{
								if (startJoints == null || !startJoints.TryGetValue(wallElement, out type2))
								{
									if (endJoints == null || !endJoints.TryGetValue(overlapping, out type2))
									{
										type2 = JointType.None;
									}
								}
								// All four pairings of a collected wall's ends with the two new
								// points are tested against m_WallMinLength, with the same joint
								// and rounding exemptions as the single-point version.
								if (MathShape.LengthLine(overlapping.StartPoint, separationBegin) < m_WallMinLength && type2 != JointType.Start && !Shaper.IsEqualPointsRounding(overlapping.StartPoint, separationBegin, 3) ||
									MathShape.LengthLine(overlapping.EndPoint, separationBegin) < m_WallMinLength && type2 != JointType.End && !Shaper.IsEqualPointsRounding(overlapping.EndPoint, separationBegin, 3) ||
									MathShape.LengthLine(overlapping.StartPoint, separationEnd) < m_WallMinLength && type2 != JointType.Start && !Shaper.IsEqualPointsRounding(overlapping.StartPoint, separationEnd, 3) ||
									MathShape.LengthLine(overlapping.EndPoint, separationEnd) < m_WallMinLength && type2 != JointType.End && !Shaper.IsEqualPointsRounding(overlapping.EndPoint, separationEnd, 3))
								{
									isNextIteration = true;
									break;
								}
							}

							if (!isNextIteration)
							{
								// Both ends move together so the wall keeps its length when it is
								// laid onto the candidate.
								begin = separationBegin;
								end = separationEnd;
								overlappingWalls.Add(wallElement);
								this.CheckOverlapping(ref begin, ref end, checkElement, overlappingWalls, startJoints, endJoints, isChangingOld);
								return;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// When the moving wall is joined to the candidate, the whole wall is shifted rather than
		/// projected. The candidate end away from the joint is projected onto begin–end, and that
		/// offset is subtracted from both ends. Example: begin (0,1), end (10,1), candidate joined
		/// at its Start with insertionEnd (10,0): the projection (10,1) gives offset (0,1), so the
		/// ends become (0,0) and (10,0).
		/// </summary>
		private bool GetInsertionPoints(Point begin, Point end, Point insertionBegin, Point insertionEnd, JointType type1, JointType type2, out Point separationBegin, out Point separationEnd)
		{
			Point separationPoint1;
			Point separationPoint2;

			if (type1 == JointType.Start || type1 == JointType.End)
			{
				var tempPoint = (type2 == JointType.Start ? insertionEnd : (type2 == JointType.End ? insertionBegin : default(Point)));
				separationPoint1 = tempPoint;
				separationPoint2 = MathShape.ProjectionPointOnLine(separationPoint1, begin, end);
				var deltaOffset = separationPoint2 - separationPoint1;

				separationBegin = begin - deltaOffset;
				separationEnd = end - deltaOffset;
			}
			else
			{
				// With no joint, each end is projected separately onto the candidate's line.
				separationBegin = MathShape.ProjectionPointOnLine(begin, insertionBegin, insertionEnd);
				separationEnd = MathShape.ProjectionPointOnLine(end, insertionBegin, insertionEnd);
			}
			// This decides which candidate endpoint pairs with separationBegin and which with
			// separationEnd for the length test below.
			if (MathShape.IsContainsLinePoint(separationBegin, insertionEnd, insertionBegin))
			{
				separationPoint1 = insertionBegin;
				separationPoint2 = insertionEnd;
			}
			else
			{
				separationPoint1 = insertionEnd;
				separationPoint2 = insertionBegin;
			}

			// Each new end passes if it is the joined end (Start skips the first test, End the
			// second), or lies at least m_WallMinLength from its paired candidate end, or equals
			// it to 2 decimals.
			bool result = ((type1 == JointType.Start || MathShape.LengthLine(separationBegin, separationPoint1) >= m_WallMinLength || Shaper.IsEqualPointsRounding(separationBegin, separationPoint1, 2)) &&
				(type1 == JointType.End || MathShape.LengthLine(separationEnd, separationPoint2) >= m_WallMinLength || Shaper.IsEqualPointsRounding(separationEnd, separationPoint2, 2)));

			return result;
		}
		/// <summary>
		/// Checks the insertion wall point.
		/// </summary>
		/// <returns><c>true</c>, if insertion wall point was checked, <c>false</c> otherwise.</returns>
		/// <param name="checkPoint">Check point.</param>
		/// <param name="otherPoint">Other point.</param>
		/// <param name="checkElement">Check element.</param>
		/// <param name="isCheckStartPoint">If set to <c>true</c> is check start point.</param>
		/// <param name="checkWallJoints">Check wall joints.</param>
		/// <param name="otherWallJoints">Other wall joints.</param>
		/// <param name="isOldChanging">If set to <c>true</c> is old changing.</param>
		/// <param name="isOtherChecked">If set to <c>true</c> is other checked.</param>
		private bool CheckInsertionWallPoint(ref Point checkPoint, Point otherPoint, MapViewWallElement checkElement, bool isCheckStartPoint, Dictionary<MapViewWallElement, JointType> checkWallJoints, Dictionary<MapViewWallElement, JointType> otherWallJoints, bool isOldChanging, bool isOtherChecked)
		{
			// The first qualifying wall wins: every successful path and every rejection path
			// inside the loop uses break, so a rejected wall also ends the search rather than
			// moving on.
			bool result = false;
			Point projection;
			foreach (var element in m_Elements)
			{
				var wallElement = element as MapViewWallElement;
				if (wallElement != null && (wallElement.Type == WallElementType.Wall || wallElement.Type == WallElementType.Wire || wallElement.Type == WallElementType.Partition))
				{
					// Bent walls of type Wall are skipped, and a candidate must be at least twice
					// m_WallMinLength long so a point can sit at least the minimum from both of
					// its ends.
					if (wallElement.Type != WallElementType.Wall || wallElement.Bend == 0)
					{
						if (wallElement != checkElement && wallElement.Length >= m_WallMinLength * 2)
						{
							if (checkWallJoints == null || !checkWallJoints.ContainsKey(wallElement))
							{
								// With isOtherChecked the point must already lie on the
								// candidate's centre line and the candidate must share a joint
								// with the moving wall. Otherwise it is enough for the point to
								// fall inside the candidate's corner rectangle.
								if (isOtherChecked ? ((MathShape.IsContainsLinePoint(wallElement.StartPoint, wallElement.EndPoint, checkPoint) &&
									m_Joints.ContainsJoints(wallElement, checkElement))) : MathShape.IsContainsRectanglePoint(wallElement.StartCorner1, wallElement.StartCorner2, wallElement.EndCorner1, wallElement.EndCorner2, checkPoint))
								{
									// When the point was already fixed and the fixed end is off
									// the candidate's line, the moving wall's own line is
									// intersected with the candidate so its direction is kept;
									// otherwise the point drops perpendicularly onto the
									// candidate.
									projection = (isOldChanging && !MathShape.ArePointsCollinear(wallElement.StartPoint, wallElement.EndPoint, otherPoint) ? MathShape.IntersectionTwoLine(checkPoint, otherPoint, wallElement.StartPoint, wallElement.EndPoint) :
																			MathShape.ProjectionPointOnLine(checkPoint, wallElement.StartPoint, wallElement.EndPoint));

									if (MathShape.IsContainsLinePoint(wallElement.StartPoint, wallElement.EndPoint, projection))
									{
										// A projection too near the candidate's start is clamped
										// using the ratio m/(L−m), and near its end the ratio
										// (L−m)/m. With L 50 and m 10 these are 0.25 and 4. An
										// already fixed point is not clamped; the search stops
										// instead.
										if (MathShape.LengthLine(wallElement.StartPoint, projection) < m_WallMinLength)
										{
											if (isOldChanging)
											{
												break;
											}
											projection = MathShape.ProportionPoint(wallElement.StartPoint, wallElement.EndPoint, m_WallMinLength / (wallElement.Length - m_WallMinLength));
										}
										else if (MathShape.LengthLine(wallElement.EndPoint, projection) < m_WallMinLength)
										{
											if (isOldChanging)
											{
												break;
											}
											projection = MathShape.ProportionPoint(wallElement.StartPoint, wallElement.EndPoint, (wallElement.Length - m_WallMinLength) / m_WallMinLength);
										}
										// The moving wall itself must keep at least the minimum
										// length after snapping.
										if (MathShape.LengthLine(projection, otherPoint) < m_WallMinLength)
										{
											break;
										}

										checkPoint = projection;

										result = true;

										// If the fixed end also lies on this candidate at least
										// the minimum from both of its ends, the candidate is
										// recorded as splitting at both ends; otherwise only the
										// moving end's separation field is set.
										if (MathShape.IsContainsLinePoint(wallElement.StartPoint, wallElement.EndPoint, otherPoint) &&
											MathShape.LengthLine(wallElement.StartPoint, otherPoint) >= m_WallMinLength &&
											MathShape.LengthLine(wallElement.EndPoint, otherPoint) >= m_WallMinLength)
										{
											m_StartSeparationWallElement = wallElement;
											m_EndSeparationWallElement = wallElement;
											break;
										}
										else
										{
											if (isCheckStartPoint)
											{
												m_StartSeparationWallElement = wallElement;
												break;
											}
											else
											{
												m_EndSeparationWallElement = wallElement;
												break;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Checks the insertion wall.
		/// </summary>
		/// <returns><c>true</c>, if insertion wall was checked, <c>false</c> otherwise.</returns>
		/// <param name="checkPoint">Check point.</param>
		/// <param name="otherPoint">Other point.</param>
		/// <param name="checkElement">Check element.</param>
		/// <param name="otherPreviewWallJoint">Other preview wall joint.</param>
		/// <param name="isCheckStartPoint">If set to <c>true</c> is check start point.</param>
		/// <param name="isChanging">If set to <c>true</c> is changing.</param>
		/// <param name="checkWallJoints">Check wall joints.</param>
		/// <param name="otherWallJoints">Other wall joints.</param>
		private bool CheckInsertionWall(ref Point checkPoint, ref Point otherPoint, MapViewWallElement checkElement, PreviewWallJoint otherPreviewWallJoint, bool isCheckStartPoint, bool isChanging, Dictionary<MapViewWallElement, JointType> checkWallJoints, Dictionary<MapViewWallElement, JointType> otherWallJoints)
		{
			// Whole-wall counterpart of CheckInsertionWallPoint: it shifts both points by the same
			// offset, so the wall keeps its length and direction. It also returns at the first
			// wall that gets that far.
			bool result = false;
			Point projection;
			foreach (var element in m_Elements)
			{
				var wallElement = element as MapViewWallElement;
				if (wallElement != null && (wallElement.Type == WallElementType.Wall || wallElement.Type == WallElementType.Wire || wallElement.Type == WallElementType.Partition) &&
					(wallElement.Type != WallElementType.Wall || wallElement.Bend == 0) &&
					(wallElement != checkElement && wallElement.Length >= m_WallMinLength * 2))
				{
					if ((checkWallJoints == null || !checkWallJoints.ContainsKey(wallElement)) &&
						MathShape.IsContainsRectanglePoint(wallElement.StartCorner1, wallElement.StartCorner2, wallElement.EndCorner1, wallElement.EndCorner2, checkPoint))
					{
						JointType jointType;
						if (otherWallJoints == null || !otherWallJoints.TryGetValue(wallElement, out jointType))
						{
							// The candidate is not joined at the other end here, so the point is
							// projected onto it.
							projection = MathShape.ProjectionPointOnLine(checkPoint, wallElement.StartPoint, wallElement.EndPoint);

							// In changing mode the point must already lie on the candidate to 1
							// decimal; otherwise, or when the projection falls outside the
							// segment, the next wall is tried.
							if (isChanging && !Shaper.IsEqualPointsRounding(projection, checkPoint, 1) || !MathShape.IsContainsLinePoint(wallElement.StartPoint, wallElement.EndPoint, projection))
							{
								continue;
							}
							if (MathShape.LengthLine(wallElement.StartPoint, projection) < m_WallMinLength)
							{
								projection = MathShape.ProportionPoint(wallElement.StartPoint, wallElement.EndPoint, m_WallMinLength / (wallElement.Length - m_WallMinLength));
							}
							else if (MathShape.LengthLine(wallElement.EndPoint, projection) < m_WallMinLength)
							{
								projection = MathShape.ProportionPoint(wallElement.StartPoint, wallElement.EndPoint, (wallElement.Length - m_WallMinLength) / m_WallMinLength);
							}
							if (MathShape.LengthLine(projection, otherPoint) < m_WallMinLength)
							{
								break;
							}

							// otherPoint moves by the same delta before checkPoint is overwritten,
							// because the delta is computed from the old checkPoint.
							otherPoint = otherPoint + (projection - checkPoint);
							checkPoint = projection;

							result = true;
							if (isCheckStartPoint)
							{
								m_StartSeparationWallElement = wallElement;
								break;
							}
							else
							{
								m_EndSeparationWallElement = wallElement;
								break;
							}
						}
						else if (MathShape.AreLinesParallel((jointType == JointType.Start ? otherPoint : wallElement.StartPoint), (jointType == JointType.End ? otherPoint : wallElement.EndPoint), checkPoint, otherPoint))
						{
							result = true;
							if (isCheckStartPoint)
							{
								m_StartSeparationWallElement = wallElement;
								break;
							}
							else
							{
								m_EndSeparationWallElement = wallElement;
								break;
							}
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Checks the magnet wall point.
		/// </summary>
		/// <returns><c>true</c>, if magnet wall point was checked, <c>false</c> otherwise.</returns>
		/// <param name="checkPoint">Check point.</param>
		/// <param name="otherPoint">Other point.</param>
		/// <param name="navigator">Navigator.</param>
		/// <param name="wall">Wall.</param>
		/// <param name="checkWallJoints">Check wall joints.</param>
		/// <param name="cs">Cs.</param>
		private bool CheckMagnetWallPoint(ref Point checkPoint, Point otherPoint, MapViewNavigator navigator, MapViewWallElement wall, Dictionary<MapViewWallElement, JointType> checkWallJoints, Rect cs)
		{
			// The magnet band is 3 screen units turned into model units; at Scale 2 that is 1.5.
			double magnetOffsetWall = 3 / navigator.Scale;
			var result = false;

			// Magnet snapping applies only when a single element is selected, the wall is straight
			// and its moving end has no joints.
			if (m_GroupSelectedElement.Elements.Count == 1 && wall.Bend == 0 && checkWallJoints == null)
			{
				Point pointMagnetWall;
				foreach (var element in m_Elements)
				{
					var wallElement = element as MapViewWallElement;
					// A candidate must be straight, not joined with the wall, pass the modifier
					// test, and cross the moving wall at a right angle. The angle is rounded to 2
					// decimals and must be within 0.05 rad of π/2, so 1.55 passes and 1.52 fails.
					if (wallElement != null && wallElement != wall &&
						!m_Joints.ContainsJoints(wall, wallElement) && wallElement.Bend == 0 && (m_IsDrawStraightWallWithoutShift ? m_PressedModifierKeys.Contains(ModifierKeys.Shift) || wallElement.CheckingStraightWall : !m_PressedModifierKeys.Contains(ModifierKeys.Shift) || wallElement.CheckingRightWall) &&
						(Math.Abs(Math.Round(MathShape.AngleTwoLine(checkPoint, otherPoint, wallElement.StartPoint, wallElement.EndPoint), 2) - (Math.PI / 2)) < 0.05))
					{
						// The candidate's corners are widened by the magnet band so the point
						// snaps slightly before it reaches the wall.
						Shaper.GetWallCornersWithBorderWidth(wallElement.StartPoint, wallElement.EndPoint, wallElement.Width, out var topLeftMagnetOffsetWall, out var topRigthMagnetOffsetWall, out var bottomRigthMagnetOffsetWall, out var bottomLeftMagnetOffsetWall, magnetOffsetWall);

						if (MathShape.IsContainsRectanglePoint(topLeftMagnetOffsetWall, topRigthMagnetOffsetWall, bottomRigthMagnetOffsetWall, bottomLeftMagnetOffsetWall, checkPoint))
						{
							pointMagnetWall = GetPointMagnetWall(otherPoint, wallElement);

							// The snapped point is kept only if it still passes the minimum length
							// check and lies inside the cs rectangle; the first such candidate
							// ends the loop.
							if (Shaper.CheckLengthWall(pointMagnetWall, otherPoint, checkWallJoints, m_GroupSelectedElement.Elements.ToList(), m_WallMinLength) && cs.Contains(pointMagnetWall))
							{
								checkPoint = pointMagnetWall;
								result = true;
								break;
							}
						}
					}
				}
			}

			return result;
		}

		private Point GetPointMagnetWall(Point p, MapViewWallElement wall)
		{
			Point tl, tr, br, bl, projectionP1, projectionP2;
			// p is projected onto the line through tr and bl and onto the line through tl and br.
			Shaper.GetWallCorners(wall, out tl, out tr, out br, out bl);

			projectionP1 = MathShape.ProjectionPointOnLine(p, tr, bl);
			projectionP2 = MathShape.ProjectionPointOnLine(p, tl, br);

			// projectionP2 is returned when p lies between the two projections, otherwise
			// projectionP1.
			if (!MathShape.IsContainsLinePoint(p, projectionP1, projectionP2))
				return projectionP1;
			return projectionP2;
		}
		/// <summary>
		/// Checks the straight wall.
		/// </summary>
		/// <returns><c>true</c>, if straight wall was checked, <c>false</c> otherwise.</returns>
		/// <param name="checkPoint">Check point.</param>
		/// <param name="otherPoint">Other point.</param>
		/// <param name="wall">Wall.</param>
		/// <param name="checkWallJoints">Check wall joints.</param>
		/// <param name="otherWallJoints">Other wall joints.</param>
		/// <param name="wallStraightMagnet">Wall straight magnet.</param>
		private bool CheckStraightWall(ref Point checkPoint, Point otherPoint, MapViewWallElement wall, Dictionary<MapViewWallElement, JointType> checkWallJoints, Dictionary<MapViewWallElement, JointType> otherWallJoints, double wallStraightMagnet)
		{
			bool result = false;
			// With m_IsDrawStraightWallWithoutShift the target comes from GetEndPointRightLine,
			// which gets the fixed end's joints only when the moving end has none; otherwise
			// EndPointStraightLine derives it from the fixed point, the current point and
			// m_WallMinLength.
			var straightPoint = (m_IsDrawStraightWallWithoutShift ? GetEndPointRightLine(checkPoint, otherPoint, wall, checkWallJoints == null ? otherWallJoints : null) : MathShape.EndPointStraightLine(otherPoint, checkPoint, m_WallMinLength));
			// The straight point must keep walls joined at the moving end above the minimum
			// length, or nothing changes.
			if (Shaper.CheckLengthWallJoints(straightPoint, checkWallJoints, m_GroupSelectedElement.Elements.ToList(), m_WallMinLength))
			{
				// In the forcing modifier state the point always snaps. Otherwise it snaps only
				// within wallStraightMagnet: at a tolerance of 3.5, a straight point 3 away snaps
				// and one 4 away does not.
				if (((m_IsDrawStraightWallWithoutShift ? !m_PressedModifierKeys.Contains(ModifierKeys.Shift) : m_PressedModifierKeys.Contains(ModifierKeys.Shift)) || MathShape.LengthLine(straightPoint, checkPoint) <= wallStraightMagnet))
				{
					result = true;
					checkPoint = straightPoint;
				}
			}
			return result;
		}
	}
}
