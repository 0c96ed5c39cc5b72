/*
 * Base for a project zone: a map image with a scale, a height, cuttings, an overlap, optional
 * membership as a floor of a building with alignment offsets, and an owned list of snapshots with
 * one current snapshot. The zone's name is kept in the parent project's shared name scope rather
 * than in a field. Property setters validate their values and raise change notifications, and some
 * also call MarkAsChanged. MarkAsChanged acts only once the zone is completed; it then renews the
 * Id, stamps the time and passes the change up to the building or project. A handler on the
 * snapshot list keeps each snapshot's IsContained flag and the current snapshot consistent with
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Base.Entities;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Core.Heatmaps.Shapes;

namespace LorlaTo.Core.Data.Projects
{
	[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
	public abstract class ZoneBase : Notifying, IDisposable
	{
		private bool m_IsDisposed;
		/// <summary>
		/// Owns the name scope that stores this zone's name, so it must be set before any name
		/// access.
		/// </summary>
		private readonly ProjectBase m_Parent;
		private bool m_IsContained;
		private bool m_IsCurrent;
		private Guid m_Id;
		private string m_Description;
		private DateTime m_CreationTime;
		private DateTime m_ChangingTime;
		private Guid m_MapId;
		private MapSource m_Map;
		private double m_MapScale;
		/// <summary>
		/// Pixel size used for MapWidth and MapHeight while the map has no image; zero means
		/// unknown.
		/// </summary>
		private int m_DeferredMapPixelWidth;
		private int m_DeferredMapPixelHeight;
		private double m_Height;
		private readonly List<Cutting> m_Cuttings;
		private Building m_Building;
		private int m_Floor;
		private readonly Overlap m_Overlap;
		private bool m_IsAligned;
		private Point m_AlignOffset;
		private readonly NotifyingList<SnapshotBase> m_Snapshots;
		/// <summary>
		/// A separate, case-insensitive name scope for this zone's snapshots, created per zone so
		/// copies do not share it.
		/// </summary>
		private readonly StringScope m_SnapshotNameScope;
		private SnapshotBase m_SnapshotCurrent;

		/// <summary>
		/// Set only by MarkAsCompleted and never cleared; until it is set, MarkAsChanged does
		/// nothing.
		/// </summary>
		private bool m_IsCompleted;

		public event EventHandler HeatmapInvalidated;

		public ProjectBase Parent
		{
			get { return m_Parent; }
		}

		public bool IsContained
		{
			get { return m_IsContained; }
			internal set
			{
				if (m_IsContained != value)
				{
					m_IsContained = value;
					RaisePropertyChangedEvent("IsContained");
				}
			}
		}

		public bool IsCurrent
		{
			get { return m_IsCurrent; }
			internal set
			{
				if (m_IsCurrent != value)
				{
					m_IsCurrent = value;
					RaisePropertyChangedEvent("IsCurrent");
				}
			}
		}

		/// <summary> Gets the flag indicating whether or not the source object is complete. </summary>
		public bool IsCompleted
		{
			get { return m_IsCompleted; }
		}

		public Guid Id
		{
			get { return m_Id; }
			set
			{
				if (m_Id != value)
				{
					m_Id = value;
					RaisePropertyChangedEvent("Id");
				}
			}
		}

		public StringScope NameScope
		{
			get { return m_Parent.ZoneNameScope; }
		}

		public string Name
		{
			// Read from the parent's scope keyed by this instance, so all zones of one project
			// resolve names through the same scope.
			get { return m_Parent.ZoneNameScope.Get(this); }
			set
			{
				if (!Naming.IsLegal(value))
				{
					throw new PropertyAssignmentException(value, "Name");
				}
				// The scope decides equality, so a value it treats as equal to the current name is
				// not stored and raises no event.
				if (!m_Parent.ZoneNameScope.IsEquals(this, value))
				{
					m_Parent.ZoneNameScope.Set(this, value);
					RaisePropertyChangedEvent("Name");
				}
			}
		}

		public string Description
		{
			get { return m_Description; }
			set
			{
				if (!IsDescriptionLegal(value))
				{
					throw new PropertyAssignmentException(value, "Description");
				}
				if (m_Description != value)
				{
					m_Description = value;
					RaisePropertyChangedEvent("Description");
				}
			}
		}

		public DateTime CreationTime
		{
			get { return m_CreationTime; }
			set
			{
				if (!IsTimeLegal(value))
				{
					throw new PropertyAssignmentException(value, "CreationTime");
				}
				if (m_CreationTime != value)
				{
					m_CreationTime = value;
					RaisePropertyChangedEvent("CreationTime");
				}
			}
		}

		public DateTime ChangingTime
		{
			get { return m_ChangingTime; }
			set
			{
				if (!IsTimeLegal(value))
				{
					throw new PropertyAssignmentException(value, "ChangingTime");
				}
				if (m_ChangingTime != value)
				{
					m_ChangingTime = value;
					RaisePropertyChangedEvent("ChangingTime");
				}
			}
		}

		public Guid MapId
		{
			get { return m_MapId; }
			set
			{
				if (m_MapId != value)
				{
					m_MapId = value;
					RaisePropertyChangedEvent("MapId");
				}
			}
		}

		public MapSource Map
		{
			get { return m_Map; }
			set
			{
				// A map is always required; the constructor starts from MapSource.Default.
				if (value == null)
				{
					throw new PropertyAssignmentException(value, "Map");
				}
				if (m_Map != value)
				{
					m_Map = value;
					RaisePropertyChangedEvent("Map");
				}
			}
		}

		public double MapScale
		{
			get { return m_MapScale; }
			set
			{
				if (!IsMapScaleLegal(value))
				{
					throw new PropertyAssignmentException(value, "MapScale");
				}
				if (m_MapScale != value)
				{
					m_MapScale = value;
					RaisePropertyChangedEvent("MapScale");
				}
			}
		}

		/// <summary>
		/// Width in map units is the pixel width divided by the scale, and a loaded image takes
		/// precedence over the deferred size. Example: with no image, a deferred width of 2000 and
		/// a scale of 20, the width is 100. A non-positive pixel width or scale gives 0.
		/// </summary>
		public double MapWidth
		{
			get
			{
				var value = 0.0d;
				var pixelWidth = 0;
				var image = m_Map.Image;
				if (image != null)
				{
					pixelWidth = image.PixelWidth;
				}
				else if (0 < m_DeferredMapPixelWidth)
				{
					pixelWidth = m_DeferredMapPixelWidth;
				}

				if (0 < pixelWidth && 0.0d < m_MapScale)
				{
					value = pixelWidth / m_MapScale;
				}
				return value;
			}
		}

		public double MapHeight
		{
			get
			{
				var value = 0.0d;
				var pixelHeight = 0;
				var image = m_Map.Image;
				if (image != null)
				{
					pixelHeight = image.PixelHeight;
				}
				else if (0 < m_DeferredMapPixelHeight)
				{
					pixelHeight = m_DeferredMapPixelHeight;
				}

				if (0 < pixelHeight && 0.0d < m_MapScale)
				{
					value = pixelHeight / m_MapScale;
				}
				return value;
			}
		}

		/// <summary>
		/// Zero whenever either side is unknown.
		/// </summary>
		public double MapArea
		{
			get
			{
				return MapWidth * MapHeight;
			}
		}

		public List<Cutting> Cuttings
		{
			get { return m_Cuttings; }
		}

		public Building Building
		{
			get { return m_Building; }
			set
			{
				if (m_Building != value)
				{
					m_Building = value;
					RaisePropertyChangedEvent("Building");
				}
			}
		}

		public int Floor
		{
			get { return m_Floor; }
			set
			{
				if (m_Floor != value)
				{
					m_Floor = value;
					RaisePropertyChangedEvent("Floor");
					// Floor, IsAligned and AlignOffset also mark the zone changed, which takes
					// effect only after completion.
					MarkAsChanged(DateTime.UtcNow);
				}
			}
		}

		public Overlap Overlap
		{
			get { return m_Overlap; }
		}

		public double Height
		{
			get { return m_Height; }
			set
			{
				if (!IsZoneHeightLegal(value))
				{
					throw new PropertyAssignmentException(value, "Height");
				}
				if (m_Height != value)
				{
					m_Height = value;
					RaisePropertyChangedEvent("Height");
				}
			}
		}

		public bool IsAligned
		{
			get { return m_IsAligned; }
			set
			{
				if (m_IsAligned != value)
				{
					m_IsAligned = value;
					RaisePropertyChangedEvent("IsAligned");
					MarkAsChanged(DateTime.UtcNow);
				}
			}
		}

		public bool IsInAlignedOrNonBuilding
		{
			// True when the zone belongs to no building or its building reports being aligned.
			get { return (m_Building == null) || m_Building.IsAligned; }
		}

		public Point AlignOffset
		{
			get { return m_AlignOffset; }
			set
			{
				if (m_AlignOffset != value)
				{
					m_AlignOffset = value;
					RaisePropertyChangedEvent("AlignOffset");
					MarkAsChanged(DateTime.UtcNow);
				}
			}
		}

		/// <summary>
		/// Sums the AlignOffset of the building's floors in list order, up to and including this
		/// zone. Example: floors A (1, 0) then B (2, 3) give (3, 3) for B. Outside a building the
		/// result is (0, 0); if the zone is not in the list, all floors are summed.
		/// </summary>
		public Point TotalAlignOffset
		{
			get
			{
				double x = 0;
				double y = 0;

				if (m_Building != null)
				{
					foreach (var zone in m_Building.Floors)
					{
						x += zone.AlignOffset.X;
						y += zone.AlignOffset.Y;

						if (zone == this)
							break;
					}
				}

				return new Point(x, y);
			}
		}

		public NotifyingList<SnapshotBase> Snapshots
		{
			get { return m_Snapshots; }
		}

		public StringScope SnapshotNameScope
		{
			get { return m_SnapshotNameScope; }
		}

		public SnapshotBase SnapshotCurrent
		{
			get { return m_SnapshotCurrent; }
			set
			{
				// Null is accepted only while the list is empty, and a non-null value must already
				// be in the list.
				if (((value == null) && (m_Snapshots.Count != 0)) || ((value != null) && !m_Snapshots.Contains(value)))
				{
					throw new PropertyAssignmentException(value, "SnapshotCurrent");
				}
				if (m_SnapshotCurrent != value)
				{
					// Clears the flag on the old current snapshot before setting it on the new
					// one.
					if (m_SnapshotCurrent != null)
					{
						m_SnapshotCurrent.IsCurrent = false;
					}
					m_SnapshotCurrent = value;
					if (m_SnapshotCurrent != null)
					{
						m_SnapshotCurrent.IsCurrent = true;
					}
					RaisePropertyChangedEvent("SnapshotCurrent");
				}
			}
		}


		protected ZoneBase(ProjectBase parent, string name)
		{
			if (parent == null)
			{
				throw new ParameterException("parent", parent, null);
			}
			if (name == null)
			{
				throw new ParameterException("name", name, null);
			}
			// One timestamp, so creation and change times start equal.
			var theNow = DateTime.UtcNow;

			m_IsDisposed = false;
			m_Parent = parent;
			m_IsContained = false;
			m_IsCurrent = false;
			m_Id = Guid.NewGuid();
			// The requested name is revised against the names the scope marks illegal for this
			// zone before it is stored; m_Parent must already be assigned.
			m_Parent.ZoneNameScope.Set(this, Naming.Revise(name, m_Parent.ZoneNameScope.GetIllegalStrings(this)));
			m_Description = string.Empty;
			m_CreationTime = theNow;
			m_ChangingTime = theNow;
			m_MapId = Guid.NewGuid();
			m_Map = MapSource.Default;
			m_MapScale = MAP_SCALE_DEFAULT;
			m_DeferredMapPixelWidth = 0;
			m_DeferredMapPixelHeight = 0;
			m_Height = ZONE_HEIGHT_DEFAULT;
			m_Cuttings = new List<Cutting>();
			m_Building = null;
			m_Floor = 0;
			m_Overlap = new Overlap(this);
			m_IsAligned = false;
			m_AlignOffset = Point.Default;
			m_Snapshots = new NotifyingList<SnapshotBase>();
			m_SnapshotNameScope = new StringScope(StringComparison.InvariantCultureIgnoreCase);
			m_SnapshotCurrent = null;
			m_IsCompleted = false;
			// Subscribing last means the handler never runs before every field is initialized.
			m_Snapshots.Changed += Snapshots_Changed;
		}

		/// <summary>
		/// Keeps the prototype's Id, MapId, times and map reference. The building reference is
		/// shared without inserting this zone into its floors, cuttings are rebuilt from their
		/// points, and each snapshot is recreated through CreateSnapshot.
		/// </summary>
		protected ZoneBase(ProjectBase parent, ZoneBase prototype, string ending = null)
		{
			if (parent == null)
			{
				throw new ParameterException("parent", parent, null);
			}
			if (prototype == null)
			{
				throw new ParameterException("prototype", prototype, null);
			}

			m_IsDisposed = false;
			m_Parent = parent;
			m_IsContained = false;
			m_IsCurrent = false;
			m_Id = prototype.m_Id;
			// A non-null ending is passed as the postfix and also sets usePostfixImmediately; with
			// a null ending the name is revised as in the other constructor.
			m_Parent.ZoneNameScope.Set(this, Naming.Revise(prototype.Name, m_Parent.ZoneNameScope.GetIllegalStrings(this), postfix: ending, usePostfixImmediately: ending != null));
			m_Description = prototype.m_Description;
			m_CreationTime = prototype.m_CreationTime;
			m_ChangingTime = prototype.m_ChangingTime;
			m_MapId = prototype.m_MapId;
			m_Map = prototype.m_Map;
			m_MapScale = prototype.m_MapScale;
			m_DeferredMapPixelWidth = prototype.m_DeferredMapPixelWidth;
			m_DeferredMapPixelHeight = prototype.m_DeferredMapPixelHeight;
			m_Height = prototype.m_Height;
			m_Cuttings = new List<Cutting>();
			m_Building = prototype.m_Building;
			m_Floor = prototype.m_Floor;
			m_Overlap = new Overlap(this, prototype.m_Overlap);
			m_IsAligned = prototype.m_IsAligned;
			m_AlignOffset = prototype.m_AlignOffset;
			m_Snapshots = new NotifyingList<SnapshotBase>();
			m_SnapshotNameScope = new StringScope(StringComparison.InvariantCultureIgnoreCase);
			m_SnapshotCurrent = null;
			// A copy starts not completed, so the snapshot additions below do not mark it changed
			// or renew its Id.
			m_IsCompleted = false;
			m_Snapshots.Changed += Snapshots_Changed;
			foreach (var cutting in prototype.m_Cuttings)
			{
				m_Cuttings.Add(new Cutting(cutting.Points));
			}
			foreach (var snapshot in prototype.m_Snapshots)
			{
				// CreateSnapshot is abstract and runs here, before any derived constructor body,
				// so an override must not rely on state that body sets.
				var newSnapshot = CreateSnapshot(snapshot);
				newSnapshot.MarkAsCompleted();
				// Each Add fires Snapshots_Changed, which sets IsContained and makes the first
				// added snapshot current; the check below then moves current to the copy of the
				// prototype's current snapshot.
				m_Snapshots.Add(newSnapshot);

				if (snapshot == prototype.m_SnapshotCurrent)
				{
					SnapshotCurrent = newSnapshot;
				}
			}
		}

		public abstract SnapshotBase CreateSnapshot(string name);

		public abstract SnapshotBase CreateSnapshot(SnapshotBase prototype, string ending = null);

		/// <summary>
		/// Unsubscribes first so that removing snapshots does not reassign the current snapshot or
		/// mark the zone changed. It walks from the end so indexes stay valid, then frees the
		/// zone's name in the parent scope. Repeat calls do nothing.
		/// </summary>
		public virtual void Dispose()
		{
			if (!m_IsDisposed)
			{
				m_Snapshots.Changed -= Snapshots_Changed;
				for (var index = m_Snapshots.Count - 1; 0 <= index; index--)
				{
					m_Snapshots[index].Dispose();
					m_Snapshots.RemoveAt(index);
				}
				m_SnapshotCurrent = null;
				m_Parent.ZoneNameScope.Remove(this);
				m_IsDisposed = true;
			}
		}

		/// <summary>
		/// Stores the size without validation; MapWidth and MapHeight ignore values of zero or
		/// below and fall back to 0. Notifies the three derived size properties.
		/// </summary>
		public void SetDeferredMapPixelSize(int width, int height)
		{
			m_DeferredMapPixelWidth = width;
			m_DeferredMapPixelHeight = height;
			RaisePropertyChangedEvent("MapWidth");
			RaisePropertyChangedEvent("MapHeight");
			RaisePropertyChangedEvent("MapArea");
		}

		/// <summary> Mark the source object as completed, that is, not to be added any element from now. </summary>
		public void MarkAsCompleted()
		{
			m_IsCompleted = true;
		}

		/// <summary> Mark the source object as changed. </summary>
		/// <param name="time"> The changing time. </param>
		public void MarkAsChanged(DateTime time)
		{
			// Before completion nothing happens. After it, the Id is renewed unless the parent
			// holds deferred scan data, and the time is stored through the validating ChangingTime
			// setter. While the zone is contained, the change is then forwarded to its building if
			// it has one, else to the project.
			if (m_IsCompleted)
			{
				if (m_Parent == null || !m_Parent.HasDeferredScanData)
					Id = Guid.NewGuid();

				ChangingTime = time;
				if (m_IsContained)
				{
					if (m_Building != null)
					{
						m_Building.MarkAsChanged(time);
					}
					else
					{
						m_Parent.MarkAsChanged(time);
					}
				}
			}
		}

		/// <summary>
		/// Neighbours are found by floor number, not list position; the first zone with Floor + 1
		/// wins, or null if there is none.
		/// </summary>
		public ZoneBase GetUpperOrDefault()
		{
			var building = m_Building;
			if (building == null)
				return null;
			return building.Floors.FirstOrDefault(o => o.Floor == m_Floor + 1);
		}

		/// <summary>
		/// Same search with Floor - 1.
		/// </summary>
		public ZoneBase GetLowerOrDefault()
		{
			var building = m_Building;
			if (building == null)
				return null;
			return building.Floors.FirstOrDefault(o => o.Floor == m_Floor - 1);
		}

		/// <summary>
		/// Does nothing when the target building is the current one. Leaving a building whose floor
		/// list contains this zone first resets alignment and offset.
		/// </summary>
		public void MoveTo(Building building = null, int newIndex = -1)
		{
			if (m_Building != building)
			{
				if (m_Building != null && m_Building.Floors.IndexOf(this) != -1)
				{
					IsAligned = false;
					AlignOffset = new Point(0, 0);
				}

				if (building != null)
				{
					// Without an index the zone goes above the highest floor: with a maximum floor
					// number of 3 it is inserted at 4.
					if (newIndex == -1)
						newIndex = building.GetMaxFloorNumber() + 1;

					building.Insert(newIndex, this);
				}
				else
				{
					// Moving out of any building resets the floor number to 0.
					Floor = 0;
					Building = null;
				}
			}
		}

		[SuppressMessage("Style", "IDE0022:Use expression body for method", Justification = "Diagnostic method")]
		private string GetDebuggerDisplay()
		{
			return this.GetDebugName()
				.AndNamed("Name", Name)
				.And(string.Format("has {0} snapshot(s)", Snapshots.Count));
		}

		/// <summary>
		/// For non-Reset changes, removed snapshots lose IsContained, and if one was current,
		/// current is cleared. Added snapshots gain IsContained, and the first fills an empty
		/// current; if current is still empty, the first list entry is taken. Example: with list
		/// [A, B] and A current, removing A makes B current. On Reset the current snapshot is not
		/// updated.
		/// </summary>
		private void Snapshots_Changed(object sender, NotifyingCollectionChangedEventArgs<int, SnapshotBase> args)
		{
			if (sender is NotifyingList<SnapshotBase> list)
			{
				if (args.Type != NotifyingCollectionChangeType.Reset)
				{
					var newCurrent = m_SnapshotCurrent;
					foreach (var element in args.OldElements)
					{
						var snapshot = (SnapshotBase)element;
						snapshot.IsContained = false;
						if (snapshot == newCurrent)
						{
							newCurrent = null;
						}
					}
					foreach (var element in args.NewElements)
					{
						var snapshot = (SnapshotBase)element;
						snapshot.IsContained = true;
						if (newCurrent == null)
						{
							newCurrent = snapshot;
						}
					}
					if ((newCurrent == null) && (0 < list.Count))
					{
						newCurrent = list[0];
					}
					// Goes through the setter, which rejects a value not in the list and null on a
					// non-empty list.
					SnapshotCurrent = newCurrent;
				}

				// Runs for every change type, Reset included; it has effect only after the zone is
				// completed.
				MarkAsChanged(DateTime.UtcNow);
			}
		}

		/// <summary>
		/// Raises HeatmapInvalidated; overrides can add work before or after calling this base.
		/// </summary>
		public virtual void InvalidateHeatmap()
		{
			OnHeatmapInvalidated(EventArgs.Empty);
		}

		/// <summary>
		/// Throws on null args; with no subscribers, nothing is raised.
		/// </summary>
		protected void OnHeatmapInvalidated(EventArgs args)
		{
			if (args == null)
			{
				throw new ParameterException("args", args, null);
			}
			HeatmapInvalidated?.Invoke(this, args);
		}
	}
}
