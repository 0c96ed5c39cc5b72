/*
 * Builds lists of ZoneActionDescription entries that describe how wall joints change when a
 * separation wall is laid over existing walls. RemovingOverlappingWalls emits RemoveWall for
 * overlapping walls flagged as deleted. It then calls RemoveJointInsertionElement for both ends of
 * every overlapping wall. That method reads current joints from m_Parent.Prototype and either
 * emits joint actions or records pending entries in the caller's separationPoints dictionary.
 * Because that dictionary is changed across calls, call order decides which end is recorded first
 * and whether later ends match or merge. UpdatingSeparationJoints splits one wall's joints by a
 * separation id into a remove action and an add action.
 */
using System;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Views.Controls;
using System.Collections.Generic;
using System.Linq;
using LorlaTo.Core.Data.Base.ExtensionMethods;
using LorlaTo.Properties;

namespace LorlaTo.ViewModels
{
	public partial class WallsCollectionViewModel : BaseFramework.ViewModels.ViewModel, IDisposable
	{

		#region Methods

		/// <summary>
		/// Does not update wall ids in the wall itself.
		/// We calculate and return diff of joint walls to sync.
		/// </summary>
		/// <param name="joints1">One wall joints</param>
		/// <param name="joints2">Anothe wall joints dictionaries</param>
		private List<LorlaTo.Core.Data.Predictive.ZoneActionDescription> UpdatingSeparationJoints(Dictionary<Wall, int> joints1, Dictionary<Wall, int> joints2, int idSeparation)
		{
			// If either dictionary is null, no actions are produced and the empty list is
			// returned.
			List<LorlaTo.Core.Data.Predictive.ZoneActionDescription> listUpdatingDifferenceJoints = new List<LorlaTo.Core.Data.Predictive.ZoneActionDescription>();
			if ((joints1 != null) && (joints2 != null))
			{
				var updatedJoints = new Dictionary<Wall, int>();
				var removedJoints = new Dictionary<Wall, int>();
				LorlaTo.Core.Data.Predictive.ZoneActionDescription actionDescription;

				// Partitions joints1 by wall Id; for example joints1 {A(Id 5):1, B(Id 7):2} with
				// idSeparation 7 gives updated {A:1} and removed {B:2}.
				foreach (var wallJoints in joints1)
				{
					if (wallJoints.Key.Id != idSeparation)
					{
						updatedJoints.Add(wallJoints.Key, wallJoints.Value);
					}
					else
					{
						removedJoints.Add(wallJoints.Key, wallJoints.Value);
					}
				}

				// The remove action holds the updatedJoints instance, so the next line rebinds the
				// variable to a copy before it goes into the add action; the two actions then do
				// not share that dictionary.
				actionDescription = new LorlaTo.Core.Data.Predictive.ZoneActionDescription(ZoneActionType.RemoveWallJoints, (updatedJoints, removedJoints));
				listUpdatingDifferenceJoints.Add(actionDescription);
				updatedJoints = updatedJoints.ToDictionary(o => o.Key, o => o.Value);
				// The add action pairs the kept joints with joints2, the other wall's joints.
				actionDescription = new LorlaTo.Core.Data.Predictive.ZoneActionDescription(ZoneActionType.AddWallJoints, (updatedJoints, joints2));
				listUpdatingDifferenceJoints.Add(actionDescription);
			} 
			return listUpdatingDifferenceJoints;
		}

		private List<LorlaTo.Core.Data.Predictive.ZoneActionDescription> RemovingOverlappingWalls(Wall separation, MapViewWallElement separationElement, Dictionary<Wall, (MapViewWallElement element, bool isDeleted)> overlappingWalls, Dictionary<Point, (Dictionary<Wall, int> updateJoint, Dictionary<Wall, int> removeJoint)> separationPoints)
		{
			List<LorlaTo.Core.Data.Predictive.ZoneActionDescription> listRemovingOverlappingWalls = new List<LorlaTo.Core.Data.Predictive.ZoneActionDescription>();
			LorlaTo.Core.Data.Predictive.ZoneActionDescription actionDescription;
			//removing overlapping walls
			foreach (var overlappingWall in overlappingWalls)
			{
				// All RemoveWall actions come before any joint action in the returned list.
				if (overlappingWall.Value.isDeleted)
				{
					actionDescription = new LorlaTo.Core.Data.Predictive.ZoneActionDescription(ZoneActionType.RemoveWall, overlappingWall.Key);
					listRemovingOverlappingWalls.Add(actionDescription);
				}
			}
			//removing joints inside separation 
			foreach (var overlappingWall in overlappingWalls)
			{
				// Both ends of each overlapping wall are processed, deleted or not; the order of
				// ends flips on whether MathShape.IsContainsLinePoint reports the separation's
				// start point on the element's end-to-start line. Order matters because the callee
				// checks separationPoints against what earlier calls added.
				if (MathShape.IsContainsLinePoint(separationElement.StartPoint, overlappingWall.Value.element.EndPoint, overlappingWall.Value.element.StartPoint))
				{
					listRemovingOverlappingWalls.AddRange(RemoveJointInsertionElement(separation, overlappingWall.Key, separationPoints, (int)JointIndexEnum.BeginEnd, overlappingWall.Value.isDeleted));
					listRemovingOverlappingWalls.AddRange(RemoveJointInsertionElement(separation, overlappingWall.Key, separationPoints, (int)JointIndexEnum.EndBegin, overlappingWall.Value.isDeleted));
				}
				else
				{
					listRemovingOverlappingWalls.AddRange(RemoveJointInsertionElement(separation, overlappingWall.Key, separationPoints, (int)JointIndexEnum.EndBegin, overlappingWall.Value.isDeleted));
					listRemovingOverlappingWalls.AddRange(RemoveJointInsertionElement(separation, overlappingWall.Key, separationPoints, (int)JointIndexEnum.BeginEnd, overlappingWall.Value.isDeleted));
				}
			}
			return listRemovingOverlappingWalls;
		}
		
		/// <summary>
		/// Returns actions only when isRemoved is true; when false it never adds to the list and
		/// only records entries in separationPoints. jointType selects the end of insertion:
		/// BeginEnd uses Begin, EndBegin uses End, any other value uses Point.Default.
		/// </summary>
		private List<LorlaTo.Core.Data.Predictive.ZoneActionDescription> RemoveJointInsertionElement(Wall wall, Wall insertion, Dictionary<Point, (Dictionary<Wall, int> updateJoint, Dictionary<Wall, int> removeJoint)> separationPoints, int jointType, bool isRemoved = true)
		{
			Point checkInsertionPoint;
			List<LorlaTo.Core.Data.Predictive.ZoneActionDescription> listRemoveJointInsertionElement = new List<LorlaTo.Core.Data.Predictive.ZoneActionDescription>();
			LorlaTo.Core.Data.Predictive.ZoneActionDescription actionDescription;
			if (!isRemoved)
			{
				//Update insertion joints
				if (m_Parent.Prototype.TryGetWallJoint(insertion, jointType, out var mainJoints))
				{
					switch (jointType)
					{
						case (int)JointIndexEnum.BeginEnd:
							checkInsertionPoint = insertion.Begin;
							break;
						case (int)JointIndexEnum.EndBegin:
							checkInsertionPoint = insertion.End;
							break;
						default:
							checkInsertionPoint = Point.Default;
							break;
					}
					// A kept wall's existing joint is recorded only if it does not already include
					// the separation wall and no recorded point matches this end by IsEqualPoints
					// with argument 3.
					if (!mainJoints.ContainsKey(wall) && !separationPoints.Any(o => IsEqualPoints(o.Key, checkInsertionPoint, 3)))
					{
						// Both tuple members start as separate copies with the same content, so
						// later changes to one do not reach the prototype's dictionary or the
						// other member.
						mainJoints = mainJoints.ToDictionary(o => o.Key, o => o.Value);
						var removedJoints = mainJoints.ToDictionary(o => o.Key, o => o.Value);
						
						switch (jointType)
						{
							case (int)JointIndexEnum.BeginEnd:
								checkInsertionPoint = insertion.Begin;
								break;
							case (int)JointIndexEnum.EndBegin:
								checkInsertionPoint = insertion.End;
								break;
							default:
								checkInsertionPoint = Point.Default;
								break;
						}
						// Skips adding when the key that LastOrDefault returns already equals this
						// point, as happens when the same end was just recorded.
						if (separationPoints.LastOrDefault().Key != checkInsertionPoint)
						{
							separationPoints.Add(checkInsertionPoint, (mainJoints, removedJoints));
						}
					}
				}
				//Add insertion joints
				else
				{
					// With no existing joint, the entry starts with an empty joint set and a
					// remove set holding just this insertion end.
					mainJoints = new Dictionary<Wall, int>();
					var removedJoints = new Dictionary<Wall, int>{{insertion, jointType}};
					switch (jointType)
					{
						case (int)JointIndexEnum.BeginEnd:
							checkInsertionPoint = insertion.Begin;
							break;
						case (int)JointIndexEnum.EndBegin:
							checkInsertionPoint = insertion.End;
							break;
						default:
							checkInsertionPoint = Point.Default;
							break;
					}
					if (!separationPoints.ContainsKey(checkInsertionPoint))
					{
						separationPoints.Add(checkInsertionPoint, (mainJoints, removedJoints));
					}
				}
			}
			else
			{
				if (m_Parent.Prototype.TryGetWallJoint(insertion, jointType, out var joints))
				{
					switch (jointType)
					{
						case (int)JointIndexEnum.BeginEnd:
							checkInsertionPoint = insertion.Begin;
							break;
						case (int)JointIndexEnum.EndBegin:
							checkInsertionPoint = insertion.End;
							break;
						default:
							checkInsertionPoint = Point.Default;
							break;
					}
					if (joints.ContainsKey(wall))
					{
						// When the joint already includes the separation wall, the action keeps
						// the full joint set and pairs it with a copy that lacks insertion.
						var updatedJoints = joints.ToDictionary(o => o.Key, o => o.Value);
						var removedJoints = updatedJoints.ToDictionary(o => o.Key, o => o.Value);
						removedJoints.Remove(insertion);
						actionDescription = new LorlaTo.Core.Data.Predictive.ZoneActionDescription(ZoneActionType.UpdateWallJoints, (updatedJoints, removedJoints));
						listRemoveJointInsertionElement.Add(actionDescription);
					}
					else
					{
						//update Separation Points from zoneVM.Wall
						if (separationPoints.Any(o => IsEqualPoints(o.Key, checkInsertionPoint, 3)))
						{
							var removeSeparation = separationPoints.FirstOrDefault(o => IsEqualPoints(o.Key, checkInsertionPoint, 3));
							// Several walls can share one recorded point; each call drops its wall
							// from removeJoint in place, and the one that finds a single entry
							// left removes the point and emits RemoveWallJoints from its
							// updateJoint. Example: removeJoint {X, Y}, insertion X leaves {Y}; a
							// later call with one entry left removes the point.
							if (removeSeparation.Value.removeJoint.Count == 1)
							{
								separationPoints.Remove(removeSeparation.Key);
								actionDescription = new LorlaTo.Core.Data.Predictive.ZoneActionDescription(ZoneActionType.RemoveWallJoints, removeSeparation.Value.updateJoint);
								listRemoveJointInsertionElement.Add(actionDescription);
							}
							else
							{
								removeSeparation.Value.removeJoint.Remove(insertion);
							}
						}
						else
						{
							// Unmatched ends are recorded with a copy of the joints and a copy
							// lacking insertion, for later calls to match.
							joints = joints.ToDictionary(o => o.Key, o => o.Value);
							var removedJoints = joints.ToDictionary(o => o.Key, o => o.Value);
							removedJoints.Remove(insertion);

							switch (jointType)
							{
								case (int)JointIndexEnum.BeginEnd:
									checkInsertionPoint = insertion.Begin;
									break;
								case (int)JointIndexEnum.EndBegin:
									checkInsertionPoint = insertion.End;
									break;
								default:
									checkInsertionPoint = Point.Default;
									break;
							}
							if (separationPoints.LastOrDefault().Key !=checkInsertionPoint)
							{
								separationPoints.Add(checkInsertionPoint, (joints, removedJoints));
							}
						}
					}
				}
			}
			return listRemoveJointInsertionElement;
		}
		#endregion


	}
}
