/*
 * Builds undo/redo entries for edits to walls, wall joints, routers, bands and antennas. Each
 * factory captures its target object and arguments. It passes GenericUndoRedoElement two delegates
 * in undo-then-redo order, matching the local function names. PropertyUndoRedoElement covers plain
 * property edits, and AggregateUndoRedoElement bundles several entries into one. Router and band
 * property changes pair the property entry with a snapshot postscript that runs in both
 * directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorlaTo.Core.Data.Projects;
using BaseFramework.Modeling;
using BaseFramework.Modeling.Restoration;
using BaseFramework.Modeling.Restoration.Specials;

namespace LorlaTo.Core.Data.Planning {
	public static class UndoRedoElementHelper {
		/// <summary>
		/// Collapses a batch into one entry. A single entry is returned as is, and two or more are
		/// copied into an array and wrapped. An empty list gives null, so callers must check before
		/// recording; a null list throws on Count.
		/// </summary>
		public static IUndoRedoElement Aggregate(IList<IUndoRedoElement> list) {
			if (list.Count == 1) { return list[0]; }
			if (list.Count > 1) { return new AggregateUndoRedoElement(list.ToArray()); }
			return null;
		}

		public static IUndoRedoElement AddingWall(Zone zone, Wall wall) {
			return new GenericUndoRedoElement<Action<Zone, Wall>>(Undo, Redo, zone, wall);

			void Redo(Zone z, Wall w) { z.Walls.Add(w); }

			// Removes the exact instance first, then removes whatever wall TryGetWall reports for
			// the same Id, so a different instance carrying that Id is also taken out.
			void Undo(Zone z, Wall w) {
				if (z.Walls.Contains(w)) { z.Walls.Remove(w); }
				if (z.TryGetWall(w.Id, out var found)) { z.Walls.Remove(found); }
			}
		}

		public static IUndoRedoElement RemovingWall(this Zone zone, Wall wall) {
			return new GenericUndoRedoElement<Action<Zone, Wall>>(Undo, Redo, zone, wall);

			// Redo uses the same two-step removal as the undo of AddingWall, while undo simply
			// adds the captured instance back.
			void Redo(Zone z, Wall w) {
				if (z.Walls.Contains(w)) { z.Walls.Remove(w); }
				if (z.TryGetWall(w.Id, out var found)) { z.Walls.Remove(found); }
			}

			void Undo(Zone z, Wall w) { z.Walls.Add(w); }
		}

		public static IUndoRedoElement ChangingWallProperty(Wall wall, string property, object value) {
			return new PropertyUndoRedoElement(wall, property, value);
		}

		public static IUndoRedoElement AddingWallJoint(this Zone zone,
			(Dictionary<Wall, int>, Dictionary<Wall, int>) joint) {
			// Item1 and Item2 travel together to RemoveWallJoint and AddWallJoint, so both halves
			// of the pair must describe the same joint in both directions.
			return new GenericUndoRedoElement<Action<Zone, (Dictionary<Wall, int>, Dictionary<Wall, int>)>>(
				(z, j) => z.RemoveWallJoint(j.Item1, j.Item2), (z, j) => z.AddWallJoint(j.Item1, j.Item2), zone, joint);
		}

		public static IUndoRedoElement RemovingWallJoint(this Zone zone,
			(Dictionary<Wall, int>, Dictionary<Wall, int>) joint) {
			return new GenericUndoRedoElement<Action<Zone, (Dictionary<Wall, int>, Dictionary<Wall, int>)>>(
				(z, j) => z.AddWallJoint(j.Item1, j.Item2), (z, j) => z.RemoveWallJoint(j.Item1, j.Item2), zone, joint);
		}

		/// <summary>
		/// Takes a single joint dictionary: undo re-adds it with AddWallJoint, and redo removes it
		/// with RemoveListJoints.
		/// </summary>
		public static IUndoRedoElement RemovingWallJoint2(this Zone zone, Dictionary<Wall, int> joint) {
			return new GenericUndoRedoElement<Action<Zone, Dictionary<Wall, int>>>(
				(z, j) => z.AddWallJoint(j), (z, j) => z.RemoveListJoints(j), zone, joint);
		}

		/// <summary>
		/// Item1 is the joint before the change and Item2 the joint after it; each direction drops
		/// one of them and stores the other.
		/// </summary>
		public static IUndoRedoElement UpdatingWallJoint(this Zone zone,
			(Dictionary<Wall, int>, Dictionary<Wall, int>) joint) {
			return new GenericUndoRedoElement<Action<Zone, (Dictionary<Wall, int>, Dictionary<Wall, int>)>>(Undo, Redo,
				zone, joint);

			void Redo(Zone z, (Dictionary<Wall, int>, Dictionary<Wall, int>) j) {
				z.RemoveListJoints(j.Item1);
				// A joint is stored only when it maps more than one wall. For example, shrinking
				// {A:0, B:1} to {A:0} makes redo drop the old joint and store nothing, while undo
				// restores the two-wall joint.
				if (j.Item2.Count > 1) { z.WallJoints.Add(j.Item2); }
			}

			void Undo(Zone z, (Dictionary<Wall, int>, Dictionary<Wall, int>) j) {
				z.RemoveListJoints(j.Item2);
				if (j.Item1.Count > 1) { z.WallJoints.Add(j.Item1); }
			}
		}

		public static IUndoRedoElement AddingRouter(Snapshot snapshot, Router router) {
			return new GenericUndoRedoElement<Action<Snapshot, Router>>((s, r) => s.Routers.Remove(r),
				(s, r) => s.Routers.Add(r), snapshot, router);
		}

		public static IUndoRedoElement RemovingRouter(Snapshot snapshot, Router router) {
			return new GenericUndoRedoElement<Action<Snapshot, Router>>((s, r) => s.Routers.Add(r),
				(s, r) => s.Routers.Remove(r), snapshot, router);
		}

		public static IUndoRedoElement ChangingRouterProperty(Snapshot snapshot, Router router, string property,
			object value) {
			var propertyUndoRedo = new PropertyUndoRedoElement(router, property, value);

			// The postscript makes the same call for undo and redo, so the snapshot gets the
			// router and property name whichever way the value moves.
			var postUndoRedo = new GenericUndoRedoElement<Action<Snapshot, Router, string>>(
				(s, r, p) => s.ChangingRouterPropertyPostscript(r, p),
				(s, r, p) => s.ChangingRouterPropertyPostscript(r, p), snapshot, router, property);
			return new AggregateUndoRedoElement(propertyUndoRedo, postUndoRedo);
		}

		public static IUndoRedoElement AddingBand(Router router, RouterBand band) {
			return new GenericUndoRedoElement<Action<Router, RouterBand>>((r, b) => r.Bands.Remove(b),
				(r, b) => r.Bands.Add(b), router, band);
		}

		public static IUndoRedoElement RemovingBand(Router router, RouterBand band) {
			return new GenericUndoRedoElement<Action<Router, RouterBand>>((r, b) => r.Bands.Add(b),
				(r, b) => r.Bands.Remove(b), router, band);
		}

		public static IUndoRedoElement ChangingBandProperty(Snapshot snapshot, RouterBand band, string property,
			object value) {
			var propertyUndoRedo = new PropertyUndoRedoElement(band, property, value);

			// Works like the router version: the band change is followed by a snapshot postscript
			// that is identical for undo and redo.
			var postUndoRedo = new GenericUndoRedoElement<Action<Snapshot, RouterBand, string>>(
				(s, b, p) => s.ChangingBandPropertyPostscript(b, p),
				(s, b, p) => s.ChangingBandPropertyPostscript(b, p), snapshot, band, property);
			return new AggregateUndoRedoElement(propertyUndoRedo, postUndoRedo);
		}

		public static IUndoRedoElement ChangingAntennaProperty(Antenna antenna, string property, object value) {
			return new PropertyUndoRedoElement(antenna, property, value);
		}

		public static IUndoRedoElement RemovingProjectAntenna(Project project, Antenna antenna) {
			return new GenericUndoRedoElement<Action<Project, Antenna>>(Undo, Redo, project, antenna);

			// The Contains checks keep the antenna list free of duplicates when undo or redo runs
			// more than once.
			void Undo(Project p, Antenna a) { if (!p.Antennas.Contains(a)) { p.Antennas.Add(a); } }

			void Redo(Project p, Antenna a) { if (p.Antennas.Contains(a)) { p.Antennas.Remove(a); } }
		}

		public static IUndoRedoElement UpdatingProjectAntennaPresence(Project project, Antenna antenna) {
			return new GenericUndoRedoElement<Action<Project, Antenna>>(Undo, Redo, project, antenna);

			void Undo(Project p, Antenna a) { if (!p.Antennas.Contains(a)) { p.Antennas.Add(a); } }

			// Redo drops the antenna only when IsAntennaUsed finds no band referencing it;
			// otherwise the antenna stays in the project.
			void Redo(Project p, Antenna a) {
				if (p.Antennas.Contains(a) && !IsAntennaUsed(p, a)) { p.Antennas.Remove(a); }
			}
		}

		/// <summary>
		/// Walks every zone, snapshot, router and band, and returns true when any band holds this
		/// exact antenna instance. The loops do not stop at the first match, so the cost grows with
		/// the whole project.
		/// </summary>
		private static bool IsAntennaUsed(Project project, Antenna antenna) {
			var used = false;
			foreach (Zone zone in project.Zones) {
				foreach (Snapshot snapshot in zone.Snapshots) {
					foreach (Router router in snapshot.Routers) {
						foreach (RouterBand band in router.Bands) {
							if (ReferenceEquals(band.Antenna, antenna)) { used = true; }
						}
					}
				}
			}

			return used;
		}
	}
}
