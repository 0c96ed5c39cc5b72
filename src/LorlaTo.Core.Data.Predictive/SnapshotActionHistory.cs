/*
 * Keeps an undo and redo history of edits to one Snapshot: routers added or removed, bands added
 * to or removed from their parent router, and property values written by reflection on a router or
 * band. Each edit method applies the change to the snapshot first. It then appends a list of
 * SnapshotActionDescription entries to the undo list, drops the oldest entry past ACTION_COUNT_MAX
 * and empties the redo list. Undo moves the newest entry to the front of the redo list and reverts
 * its actions in reverse order. Redo takes the front redo entry back to the end of the undo list
 * and replays it forward. Property edits go through UpdateProperty, which also clears cached
 * heatmap data on the snapshot, depending on which property was written.
 */
using System;
using System.Collections.Generic;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;

namespace LorlaTo.Core.Data.Predictive
{
	/// <summary>
	/// After Dispose, every public member except Dispose throws ObjectDisposedException.
	/// </summary>
	public class SnapshotActionHistory : Notifying, IDisposable
	{		
		private bool m_IsDisposed;
		private Snapshot m_Parent;
		/// <summary>
		/// Each node is one step, and holds every action that Undo reverts together; the last node
		/// is the newest step.
		/// </summary>
		private LinkedList<List<SnapshotActionDescription>> m_UndoList;
		/// <summary>
		/// The first node is the most recently undone step, because Undo pushes to the front and
		/// Redo takes from the front.
		/// </summary>
		private LinkedList<List<SnapshotActionDescription>> m_RedoList;
		/// <summary>
		/// Cached flags that mirror whether each list is non-empty; they are updated only where a
		/// count crosses between 0 and 1, so notifications fire only on a real flip.
		/// </summary>
		private bool m_CanUndo;
		private bool m_CanRedo;

		/// <summary>
		/// Upper bound on undo entries: when an edit makes the count 1001, the oldest entry is
		/// dropped, bringing it back to 1000.
		/// </summary>
		public const int ACTION_COUNT_MAX = 1000;

		public Snapshot Parent
		{
			get
			{
				if (m_IsDisposed)
				{
					throw new ObjectDisposedException(@"Object was disposed.");
				}  
				return m_Parent;
			}
		}
		public bool CanUndo
		{
			get
			{
				if (m_IsDisposed)
				{
					throw new ObjectDisposedException(@"Object was disposed.");
				}
				return m_CanUndo;
			}
			private set
			{
				if (m_CanUndo != value)
				{
					m_CanUndo = value;
					RaisePropertyChangedEvent(@"CanUndo");
				}
			}
		}
		public bool CanRedo
		{
			get
			{
				if (m_IsDisposed)
				{
					throw new ObjectDisposedException(@"Object was disposed.");
				}
				return m_CanRedo;
			}
			private set
			{
				if (m_CanRedo != value)
				{
					m_CanRedo = value;
					RaisePropertyChangedEvent(@"CanRedo");
				}
			}
		}
		
		public SnapshotActionHistory(Snapshot parent)
		{
			if (parent == null)
			{
				// Every edit and every replay writes through this snapshot, so a null parent is
				// rejected up front.
				throw new ParameterException(@"parent", parent);
			}
			
			m_IsDisposed = false;
			
			m_Parent = parent;
			m_UndoList = new LinkedList<List<SnapshotActionDescription>>();
			m_RedoList = new LinkedList<List<SnapshotActionDescription>>();
			m_CanUndo = false;
			m_CanRedo = false;
		}

		public void Dispose()
		{
			// Disposes every recorded action description in both lists, newest entry first, then
			// drops the lists; a second call does nothing.
			if (!m_IsDisposed)
			{
				m_Parent = null;
				
				while (m_UndoList?.Count > 0)
				{
					foreach (SnapshotActionDescription sad in m_UndoList.Last.Value)
					{						
						sad.Dispose();
					}
					
					m_UndoList.Last.Value.Clear();
					m_UndoList.RemoveLast();
				}
				
				m_UndoList = null;
				
				while (m_RedoList?.Count > 0)
				{
					foreach (SnapshotActionDescription sad in m_RedoList.Last.Value)
					{						
						sad.Dispose();
					}
					
					m_RedoList.Last.Value.Clear();
					m_RedoList.RemoveLast();
				}
				
				m_RedoList = null;
				
				m_IsDisposed = true;
			}
		}

		/// <summary>
		/// Cancels the last operation and moves back its result to the redo list. If the operation was about adding a router or a band,
		/// it removes it from its parent.
		/// </summary>
		/// <returns>True if a band mode was changed.</returns>
		public bool Undo()
		{
			if (m_IsDisposed)
			{
				throw new ObjectDisposedException(@"Object was disposed.");
			}
			
			bool isChangeMode = false;

			if (m_UndoList.Count != 0)
			{
				// The newest step moves to the front of the redo list, so the next Redo replays
				// exactly this step.
				List<SnapshotActionDescription> actions = m_UndoList.Last.Value;
				m_UndoList.RemoveLast();
				m_RedoList.AddFirst(actions);
				
				// Flags change only at the empty/non-empty boundary: the undo list just became
				// empty, or the redo list just went from 0 to 1 entries.
				if (m_UndoList.Count == 0)
				{
					CanUndo = false;
				}

				if (m_RedoList.Count == 1)
				{
					CanRedo = true;
				}
				
				// Actions in an entry are reverted in reverse of the order they were
				// recorded.
				for (int i = actions.Count - 1; i >= 0; i--)
				{
					SnapshotActionDescription action = actions[i];
					// A Tag that is not the type expected for its action kind casts to null, and
					// that action is skipped.
					switch (action.Type)
					{
						case SnapshotActionType.AddingRouter:
							// Removes the router recorded by this action.
							Router addedRouter = action.Tag as Router;
							if (addedRouter != null)
							{
								m_Parent.Routers.Remove(addedRouter);
							}
							break;
						case SnapshotActionType.RemovingRouter:
							Router router = action.Tag as Router;
							if (router != null)
							{
								m_Parent.Routers.Add(router);
							}
							break;
						case SnapshotActionType.AddingBand:
							RouterBand band0 = action.Tag as RouterBand;
							if (band0 != null)
							{
								band0.Parent.Bands.Remove(band0);
							}
							break;
						case SnapshotActionType.RemovingBand:
							RouterBand band1 = action.Tag as RouterBand;
							if (band1 != null)
							{
								band1.Parent.Bands.Add(band1);
							}
							break;
						case SnapshotActionType.ChangingPropertyRouter:
							SnapshotActionChangeProperty actionChangeProperty = action.Tag as SnapshotActionChangeProperty;
							if (actionChangeProperty != null)
							{
								// Restores the value recorded before the change. isChangeMode is
								// reassigned by each such action, so the value returned comes from
								// the last property action processed.
								UpdateProperty(actionChangeProperty, actionChangeProperty.OldValue, out isChangeMode);
							}
							break;
						default:
							break;
					}
				}
			}

			return isChangeMode;
		}

		/// <summary>
		/// Cancels the last undone operation and moves back its result to the undo list. If it was an adding one, it puts its to its parent.
		/// </summary>
		/// <returns>True if a band mode was changed.</returns>
		public bool Redo()
		{
			if (m_IsDisposed)
			{
				throw new ObjectDisposedException(@"Object was disposed.");
			}
			
			bool isChangeMode = false;

			if (m_RedoList.Count != 0)
			{
				// Takes the most recently undone step; Undo put it at the front of this list.
				List<SnapshotActionDescription> actions = m_RedoList.First.Value;
				m_RedoList.RemoveFirst();
				m_UndoList.AddLast(actions);
				
				if (m_RedoList.Count == 0)
				{
					CanRedo = false;
				}

				if (m_UndoList.Count == 1)
				{
					CanUndo = true;
				}
				
				// Replays the actions in their recorded order, the reverse of Undo, and writes
				// NewValue for property changes.
				foreach (SnapshotActionDescription action in actions)
				{
					switch (action.Type)
					{
						case SnapshotActionType.AddingRouter:
							Router addingRouter = action.Tag as Router;
							if (addingRouter != null)
							{
								m_Parent.Routers.Add(addingRouter);
							}
							break;
						case SnapshotActionType.RemovingRouter:
							Router remRouter = action.Tag as Router;
							if (remRouter != null)
							{
								m_Parent.Routers.Remove(remRouter);
							}
							break;
						case SnapshotActionType.AddingBand:
							RouterBand addingBand = action.Tag as RouterBand;
							if (addingBand != null)
							{
								addingBand.Parent.Bands.Add(addingBand);
							}
							break;
						case SnapshotActionType.RemovingBand:
							RouterBand remBand = action.Tag as RouterBand;
							if (remBand != null)
							{
								remBand.Parent.Bands.Remove(remBand);
							}
							break;
						case SnapshotActionType.ChangingPropertyRouter:
							SnapshotActionChangeProperty actionChangeProperty = action.Tag as SnapshotActionChangeProperty;
							if (actionChangeProperty != null)
							{
								UpdateProperty(actionChangeProperty, actionChangeProperty.NewValue, out isChangeMode);
							}
							break;
						default:
							break;
					}
				}
			}

			return isChangeMode;
		}

		/// <summary>
		/// Add an addition router to the parent snapshot
		/// </summary>
		/// <param name="router">The router to be added.</param>
		public void AddRouter(Router router)
		{
			if (m_IsDisposed)
			{
				throw new ObjectDisposedException(@"Object was disposed.");
			}
			if (router == null)
			{
				throw new ParameterException(@"router", router);
			}

			// The change is applied before it is recorded; the step is a one-action list, so Undo
			// removes exactly this router instance.
			m_Parent.Routers.Add(router);
		  
			List<SnapshotActionDescription> list = new List<SnapshotActionDescription>();
			SnapshotActionDescription change = new SnapshotActionDescription(SnapshotActionType.AddingRouter, router);
			list.Add(change);
							
			m_UndoList.AddLast(list);
			// The first entry enables Undo. Otherwise, once the count passes ACTION_COUNT_MAX, the
			// oldest step is discarded.
			if (m_UndoList.Count == 1)
			{
				CanUndo = true;
			}
			else if (ACTION_COUNT_MAX < m_UndoList.Count)
			{
				m_UndoList.RemoveFirst();
			}
			
			// A new edit makes the previously undone steps unreachable, so the redo list is
			// emptied and Redo is disabled.
			if (m_RedoList.Count != 0)
			{
				m_RedoList.Clear();
				CanRedo = false;
			}
		}
				
		/// <summary>
		/// Remove a router from the parent snapshot. To be able to undo, it is put in a list.
		/// </summary>
		/// <param name="router">The router to be removed.</param>
		public void RemoveRouter(Router router)
		{
			
			if (m_IsDisposed)
			{
				throw new ObjectDisposedException(@"Object was disposed.");
			}
			if (router == null)
			{
				throw new ParameterException(@"router", router);
			}

			// The router instance itself is kept in the action, so Undo adds the same object back.
			m_Parent.Routers.Remove(router);
			
			List<SnapshotActionDescription> list = new List<SnapshotActionDescription>();
			SnapshotActionDescription change = new SnapshotActionDescription(SnapshotActionType.RemovingRouter, router);
			list.Add(change);
							
			m_UndoList.AddLast(list);
			
			if (m_UndoList.Count == 1)
			{
				CanUndo = true;
			}
			else if (ACTION_COUNT_MAX < m_UndoList.Count)
			{
				m_UndoList.RemoveFirst();
			}
			
			if (m_RedoList.Count != 0)
			{
				m_RedoList.Clear();
				CanRedo = false;
			}
		}
		
		/// <summary>
		/// Add an addition band to the parent router.
		/// </summary>
		/// <param name="band">The router band to be added.</param>
		public void AddBand(RouterBand band)
		{
			if (m_IsDisposed)
			{
				throw new ObjectDisposedException(@"Object was disposed.");
			}
			
			if (band == null)
			{
				throw new ParameterException("band", band);
			}
			
			// The band must already belong to a router, because applying, undoing and redoing all
			// go through band.Parent.Bands.
			if (band.Parent == null)
			{
				throw new ParameterException("Parent", band.Parent);
			}

			band.Parent.Bands.Add(band);
			
			List<SnapshotActionDescription> list = new List<SnapshotActionDescription>();
			SnapshotActionDescription change = new SnapshotActionDescription(SnapshotActionType.AddingBand, band);
			list.Add(change);
							
			m_UndoList.AddLast(list);
			
			if (m_UndoList.Count == 1)
			{
				CanUndo = true;
			}
			else if (ACTION_COUNT_MAX < m_UndoList.Count)
			{
				m_UndoList.RemoveFirst();
			}
			
			if (m_RedoList.Count != 0)
			{
				m_RedoList.Clear();
				CanRedo = false;
			}
		}
		  
		/// <summary>
		/// Removes a band from its parent router.
		/// </summary>
		/// <param name="band">the router band to be removed.</param>
		public void RemoveBand(RouterBand band)
		{
			if (m_IsDisposed)
			{
				throw new ObjectDisposedException(@"Object was disposed.");
			}
			
			if (band == null)
			{
				throw new ParameterException("band", band);
			}
			
			if (band.Parent == null)
			{
				throw new ParameterException("Parent", band.Parent);
			}

			// Undo later re-adds the band to whatever band.Parent refers to at that time.
			band.Parent.Bands.Remove(band);
			
			List<SnapshotActionDescription> list = new List<SnapshotActionDescription>();
			SnapshotActionDescription change = new SnapshotActionDescription(SnapshotActionType.RemovingBand, band);
			list.Add(change);
							
			m_UndoList.AddLast(list);
			
			if (m_UndoList.Count == 1)
			{
				CanUndo = true;
			}
			else if (ACTION_COUNT_MAX < m_UndoList.Count)
			{
				m_UndoList.RemoveFirst();
			}
			
			if (m_RedoList.Count != 0)
			{
				m_RedoList.Clear();
				CanRedo = false;
			}
		}
		
		/// <summary>
		/// Add actions to the action history. It allows to log an action list performed directly on the snapshot.
		/// Note: In case of changing property of a router, you should avoid using this method and Call it directly (ChangeProperty(SnapshotActionChangeProperty))
		/// </summary>
		/// <param name="actions">The action list to be added.</param>
		public bool AddActions(List<SnapshotActionDescription> actions)
		{
			if (m_IsDisposed)
			{
				throw new ObjectDisposedException(@"Object was disposed.");
			}
			
			// A null or empty list is rejected, so no empty step ever reaches the undo list.
			if (actions == null || actions.Count == 0)
			{
				throw new ParameterException("actions", actions);
			}
			
			bool isChangeMode = false;
			
			// Actions are applied forward, as in Redo, with checks: a removed router or band must
			// be present, and an added band must not already be in its router. A failed check
			// throws after the earlier actions in the list were already applied, and nothing is
			// recorded.
			foreach (SnapshotActionDescription action in actions)
			{
				switch (action.Type)
				{
					case SnapshotActionType.AddingRouter:
						Router addingRouter = action.Tag as Router;
						if (addingRouter != null)
						{
							if (addingRouter == null)
							{
								throw new ParameterException("actions", actions);
							}
							m_Parent.Routers.Add(addingRouter);
						}
						break;
					case SnapshotActionType.RemovingRouter:
						Router remRouter = action.Tag as Router;
						if (remRouter != null)
						{
							if (remRouter == null || !m_Parent.Routers.Contains(remRouter))
							{
								throw new ParameterException("actions", actions);
							}
							m_Parent.Routers.Remove(remRouter);
						}
						break;
					case SnapshotActionType.AddingBand:
						RouterBand addingBand = action.Tag as RouterBand;
						if (addingBand != null)
						{
							if (addingBand == null || addingBand.Parent.Bands.Contains(addingBand))
							{
								throw new ParameterException("actions", actions);
							}
							addingBand.Parent.Bands.Add(addingBand);
						}
						break;
					case SnapshotActionType.RemovingBand:
						RouterBand remBand = action.Tag as RouterBand;
						if (remBand != null)
						{
							if (remBand == null || !remBand.Parent.Bands.Contains(remBand))
							{
								throw new ParameterException("actions", actions);
							}
							remBand.Parent.Bands.Remove(remBand);
						}
						break;
					case SnapshotActionType.ChangingPropertyRouter:
						SnapshotActionChangeProperty actionChangeProperty = action.Tag as SnapshotActionChangeProperty;
						if (actionChangeProperty != null)
						{                           
							UpdateProperty(actionChangeProperty, actionChangeProperty.NewValue, out isChangeMode);
						}
						break;
					default:
						break;
				}
			}
			
			// The caller's list instance itself becomes the undo entry, so later changes to that
			// list alter what Undo and Redo replay.
			m_UndoList.AddLast(actions);
			
			if (m_UndoList.Count == 1)
			{
				CanUndo = true;
			}
			else if (ACTION_COUNT_MAX < m_UndoList.Count)
			{
				m_UndoList.RemoveFirst();
			}
			
			if (m_RedoList.Count != 0)
			{
				m_RedoList.Clear();
				CanRedo = false;
			}

			return isChangeMode;
		}
		
		/// <summary>
		/// Change the value of a property of a router. The original and new values should be on the undo list.
		/// </summary>
		/// <param name="actionChangeProperty">The change property description that contains ID of the router to be updated, the property's name to be updated and old and new values of that property.</param>
		public void ChangeProperty(SnapshotActionChangeProperty actionChangeProperty)
		{
			if (m_IsDisposed)
			{
				throw new ObjectDisposedException(@"Object was disposed.");
			}
			
			if (actionChangeProperty == null)
			{
				throw new ParameterException("actionChangeProperty", actionChangeProperty);
			}

			// The step is recorded only when UpdateProperty found the router or band by Id and set
			// the value; an unknown Id changes nothing and leaves both lists untouched.
			if (UpdateProperty(actionChangeProperty, actionChangeProperty.NewValue, out bool isChangeMode))
            {
                List<SnapshotActionDescription> list = new List<SnapshotActionDescription>();
                SnapshotActionDescription change = new SnapshotActionDescription(SnapshotActionType.ChangingPropertyRouter, actionChangeProperty);
                list.Add(change);
                                
                m_UndoList.AddLast(list);
                
                if (m_UndoList.Count == 1)
                {
                	CanUndo = true;
                }
                else if (ACTION_COUNT_MAX < m_UndoList.Count)
                {
                	m_UndoList.RemoveFirst();
                }
                
                if (m_RedoList.Count != 0)
                {
                	m_RedoList.Clear();
                	CanRedo = false;
                }
			}
		}

		/// <summary>
		/// Looks up the router or band by action.Id on the parent snapshot and sets the property
		/// named action.PropertyName to value by reflection, so the name must match a public
		/// property of Router or RouterBand. Returns true only when the element was found.
		/// isChangeMode is true only for a band Mode write. Depending on the property, some of the
		/// snapshot's heatmap caches are set to null.
		/// </summary>
		private bool UpdateProperty(SnapshotActionChangeProperty action, object value, out bool isChangeMode)
		{
			bool isDone = false;
			isChangeMode = false;
			
			switch (action.ActionChangeElementType)
			{
				case SnapshotActionChangeElementType.Router:
					if (m_Parent.TryGetRouter(action.Id, out Router router))
					{
						typeof(Router).GetProperty(action.PropertyName).SetValue(router, value);
						isDone = true;
						switch (action.PropertyName)
						{
							// Moving a router or changing its height clears data points, weights
							// and triangulation, and marks the snapshot as changed with the
							// current UTC time.
							case "Position":
							case "Height":
								m_Parent.MarkAsChanged(DateTime.UtcNow);
								m_Parent.HeatmapDataPoints = null;
								m_Parent.HeatmapPointWeights = null;
								m_Parent.Triangulation = null;
								break;
							// For a model change only the weights are cleared entirely; the data
							// points instead lose this router's band BSSIDs.
							case "Model":
								m_Parent.HeatmapPointWeights = null;
								if (router.Parent.HeatmapDataPoints != null)
								{
									foreach (RouterBand band in router.Bands)
									{
										// Checked again for each band, because the inner loop may
										// have set the data points to null.
										if (router.Parent.HeatmapDataPoints != null)
										{
											foreach (KeyValuePair<Heatmaps.Point, Dictionary<Mac, double>> pair in router.Parent.HeatmapDataPoints)
											{
												// The scan stops at the first point whose map lacks
												// this BSSID. For example, if the first point's map
												// lacks it, no point is touched for that band.
												if (!pair.Value.ContainsKey(band.Bssid))
												{
													break;
												}
						
												pair.Value.Remove(band.Bssid);
						
												// Once a point's map becomes empty, the whole
												// data-point set is dropped and the scan for this
												// band ends.
												if (pair.Value.Count == 0)
													{
														router.Parent.HeatmapDataPoints = null;
														break;
													}
											}
										}
									}
								}
								
								m_Parent.MarkAsChanged(DateTime.UtcNow);

								break;
							default:
								break;
						}
					}
					break;
				case SnapshotActionChangeElementType.Band:
					if (m_Parent.TryGetBand(action.Id, out RouterBand band))
					{
						typeof(RouterBand).GetProperty(action.PropertyName).SetValue(band, value);
						isDone = true;
						switch (action.PropertyName)
						{
							// These band settings clear only the weights; data points and
							// triangulation are kept.
							case "Channel":
							case "TransmitPower":
							case "ChannelWidth":
							case "Is24ChannelSideUpper":
								m_Parent.HeatmapPointWeights = null;
								break;
							// A Mode write clears no cache here and is reported to the caller only
							// through isChangeMode.
							case "Mode":
								isChangeMode = true;
								break;
							// Antenna and angle writes clear data points, weights and
							// triangulation, but, unlike the router cases, they do not mark the
							// snapshot as changed.
							case "Antenna":
							case "VerticalAngle":
							case "HorizontalAngle":
								m_Parent.HeatmapDataPoints = null;
								m_Parent.HeatmapPointWeights = null;
								m_Parent.Triangulation = null;
								break;
							default:
								break;
						}
					}
					break;
				default:
					break;
			}
			
			return isDone;
		}
		
		public override string ToString()
		{
			if (m_IsDisposed)
			{
				throw new ObjectDisposedException(@"Object was disposed.");
			}
			return @"SnapshotActionHistory";
		}
	}
}
