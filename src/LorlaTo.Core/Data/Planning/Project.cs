using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Modeling;
using LorlaTo.Base.Entities;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.Core.Data.Planning
{
	/// <summary>
	/// An instance of this class contains all settings and data related to
	/// a "Planning" project type (that means, that it was loaded from or would
	/// be saved to WSP file).
	/// </summary>
	public class Project : ProjectBase
	{
		/// <summary>
		/// <c>true</c> if object was disposed; otherwise, <c>false</c>.
		/// </summary>
		private bool m_IsDisposed;

		/// <summary>
		/// A byte data representing material database.
		/// </summary>
		private byte[] m_WallMaterialsJSON;

		/// <summary>
		/// Holds the router model database as raw bytes; null until a database is assigned or
		/// copied from a prototype.
		/// </summary>
		private byte[] m_RouterModelsJSON;

		/// <summary>
		/// Null until set; the setter raises a change notification only when the value really
		/// differs.
		/// </summary>
		private Version m_WallMaterialInfoSkipped;

		private bool m_IsOpenWarningAddingBand;

		/// <summary>
		/// A buffer of all antennas defined within the project, even if they are
		/// not currently in use. Antennas are not shared between sites and feet.
		/// </summary>
		private readonly NotifyingList<Antenna> m_Antennas;

		/// <summary>
		/// Gets ProjectManagement class object this Project was created by.
		/// </summary>
		public new ProjectManagement Parent
		{
			get { return base.Parent as ProjectManagement; }
		}

		/// <summary>
		/// Gets or sets the zone being a hierarchy root of computer environment
		/// currently shown in UI.
		/// </summary>
		public new Zone ZoneCurrent
		{
			get { return base.ZoneCurrent as Zone; }
			set { base.ZoneCurrent = value; }
		}

		/// <summary>
		/// Gets or sets a byte data representing material database.
		/// </summary>
		public byte[] WallMaterialsJSON
		{
			get { return m_WallMaterialsJSON; }
			set { m_WallMaterialsJSON = value; }
		}

		public byte[] RouterModelsJSON
		{
			get { return m_RouterModelsJSON; }
			set { m_RouterModelsJSON = value; }
		}

		/// <summary>
		/// Raises PropertyChanged only on a real change, so assigning the same version again
		/// triggers no notification.
		/// </summary>
		public Version WallMaterialInfoSkipped
		{
			get { return m_WallMaterialInfoSkipped; }
			set
			{
				if (m_WallMaterialInfoSkipped != value)
				{
					m_WallMaterialInfoSkipped = value;
					RaisePropertyChangedEvent("WallMaterialInfoSkipped");
				}
			}
		}

		public bool IsOpenWarningAddingBand
		{
			get { return m_IsOpenWarningAddingBand; }
			set
			{
				if (m_IsOpenWarningAddingBand != value)
				{
					m_IsOpenWarningAddingBand = value;
					RaisePropertyChangedEvent("IsOpenWarningAddingBand");
				}
			}
		}

		/// <summary>
		/// Gets a buffer of all antennas defined within the project, even if they are
		/// not currently in use. Antennas are not shared between sites and feet.
		/// </summary>
		public NotifyingList<Antenna> Antennas
		{
			get { return m_Antennas; }
		}

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="T:LorlaTo.Core.Data.Planning.Project"/> class.
		/// </summary>
		/// <param name="parent">Object creating this object.</param>
		/// <param name="card">Contains information about source where data will be
		/// saved in future.</param>
		/// <param name="name">The name of the new project.</param>
		public Project(ProjectManagement parent, Card card, string name) :
			base(parent, card, name)
		{
			m_IsDisposed = false;
			m_WallMaterialsJSON = null;
			m_RouterModelsJSON = null;
			m_WallMaterialInfoSkipped = null;
			// Defaults to true, so the warning stays enabled for new projects until it is turned
			// off.
			m_IsOpenWarningAddingBand = true;
			m_Antennas = new NotifyingList<Antenna>();

			Zones.Changed += Zones_Changed;
			m_Antennas.Changed += Antennas_Changed;
		}

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="Project"/> class.
		/// </summary>
		/// <param name="parent">Object creating this object.</param>
		/// <param name="card">Contains information about source where data will be
		/// saved in future.</param>
		/// <param name="prototype">An instance of this class used as a prototype.</param>
		/// <param name="ending">Optional. Name (it name of explicitly provided)
		/// of every prototype instance will be attached to the ending (what creates new
		/// unique name).</param>
		public Project(ProjectManagement parent, Card card, Project prototype, string ending = null) :
			base(parent, card, prototype, ending)
		{
			m_IsDisposed = false;
			// Both databases share the prototype's arrays rather than copying them, so the clone
			// and the prototype hold the same byte buffers.
			m_WallMaterialsJSON = prototype.m_WallMaterialsJSON;
			m_RouterModelsJSON = prototype.m_RouterModelsJSON;
			m_WallMaterialInfoSkipped = prototype.m_WallMaterialInfoSkipped;
			m_IsOpenWarningAddingBand = prototype.m_IsOpenWarningAddingBand;
			// A new list is built from the prototype's antennas, so adding or removing doesn't
			// touch the prototype, but the Antenna objects themselves are shared.
			m_Antennas = new NotifyingList<Antenna>(prototype.m_Antennas);

			Zones.Changed += Zones_Changed;
			m_Antennas.Changed += Antennas_Changed;
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing,
		/// releasing, or resetting unmanaged resources.
		/// </summary>
		public override void Dispose()
		{
			// Handlers are detached only once; calling Dispose again still reaches base.Dispose.
			if (!m_IsDisposed)
			{
				m_Antennas.Changed -= Antennas_Changed;
				Zones.Changed -= Zones_Changed;

				m_IsDisposed = true;
			}

			base.Dispose();
		}

		/// <summary>
		/// Creates an instance of <see cref="Zone"/> as a child of this object.
		/// </summary>
		/// <param name="name">Name new object will have.</param>
		/// <returns>Created instance of <see cref="Zone"/>.</returns>
		public override ZoneBase CreateZone(string name)
		{
			return new Zone(this, name);
		}

		/// <summary>
		/// Creates an instance of <see cref="Zone"/> as a child of this
		/// object. As a prototype instance of <see cref="Zone"/> is
		/// supposed.
		/// </summary>
		/// <param name="prototype">Will be cloned as a new instance of
		/// <see cref="Zone"/> created.</param>
		/// <param name="ending">Optional. Name of created instance will
		/// ends with this string.</param>
		/// <returns>Created instance of <see cref="Zone"/>.</returns>
		public override ZoneBase CreateZone(ZoneBase prototype, string ending = null)
		{
			return new Zone(this, (Zone)prototype, ending);
		}

		/// <summary>
		/// Tries to make specified instance of <see cref="Antenna"/> is kept by the project:
		/// if one with the same characteristics already exists the out-parameter will give
		/// existing one, "antenna" object otherwise.
		/// </summary>
		/// <param name="antenna">An antenna intended to check and revised, for all remaining
		/// fields is does not matter.</param>
		/// <returns>If an antenna with the same characteristics already exists the out-parameter
		/// gives existing one, "antenna" object otherwise.</returns>
		public Antenna TryAddRevised(Antenna antenna)
		{
			// A match is found through Antenna.IsSame, so an equal antenna already held by the
			// project is returned and the passed instance is dropped; callers must use the return
			// value rather than their argument.
			var same = m_Antennas.FirstOrDefault(o => Antenna.IsSame(o, antenna));

			if (same != null)
			{
				antenna = same;
			}
			else
			{
				// Only antennas of the same vendor with a different diagram reserve names here, so
				// a differing antenna that reuses such a name is renamed instead of being confused
				// with it.
				var set = new StringScope(StringComparison.CurrentCulture);
				var antennas = m_Antennas.Where(o => o.VendorName == antenna.VendorName && !Antenna.HasSameDiagram(o, antenna));
				foreach (var one in antennas)
					set.Set(one, one.Name);

				if (!set.IsLegal(antenna, antenna.Name))
				{
					// Renaming changes the passed object itself, which is why the lookup below is
					// repeated: the revised name may now match an antenna that IsSame accepts.
					antenna.Name = Naming.Revise(antenna.Name, set.GetIllegalStrings(antenna), useBrackets: true);
				}

				same = m_Antennas.FirstOrDefault(o => Antenna.IsSame(o, antenna));

				if (same != null)
				{
					antenna = same;
				}
				else
				{
					// The antenna is added only when no equal one exists, and the add raises
					// Antennas.Changed, which marks the project as changed.
					m_Antennas.Add(antenna);
				}
			}

			return antenna;
		}

		/// <summary>
		/// Changes the value of <see cref="Antenna.Holders"/> passed bands belong to.
		/// </summary>
		/// <param name="bands">Set of bands that is planned to update <see cref="Antenna.Holders"/> statistic value of.</param>
		/// <param name="contained"><c>True</c> if they will be included into
		/// <see cref="Antenna.Holders"/>, <c>false</c> will exclude.</param>
		public void UpdateAntennaStats(IEnumerable<RouterBand> bands, bool contained)
		{
			// Bands are grouped per antenna so that each Holders list is updated with one AddRange
			// or RemoveRange call; bands without an antenna are skipped.
			var statistics = new Dictionary<Antenna, List<RouterBand>>();
			foreach (var band in bands)
			{
				if (band.Antenna != null)
				{
					if (!statistics.TryGetValue(band.Antenna, out var list))
					{
						list = new List<RouterBand>();
						statistics.Add(band.Antenna, list);
					}
					list.Add(band);
				}
			}

			foreach (var statistic in statistics)
			{
				if (contained)
					statistic.Key.Holders.AddRange(statistic.Value);
				else
					statistic.Key.Holders.RemoveRange(statistic.Value);
			}
		}

		/// <summary>
		/// Check if RouterBand with given Bssid is availably in any Snapshot.
		/// If so the out variable <paramref name="band"/> contain it.
		/// </summary>
		/// <param name="bssid">The <see cref="Mac"/> to find in AP data.</param>
		/// <param name="band">If method returns <c>true</c>, than out
		/// parameter <paramref name="band"/> is <see cref="RouterBand"/>
		///  with searched Bssid is contained in. Otherwise <c>null</c>.</param>
		/// <returns>True if AP with given Bssid has been found; otherwise false.</returns>
		public bool TryGetAccessPoint(Mac bssid, out RouterBand band)
		{
			// The search is depth-first through zones, snapshots, routers and bands, and stops at
			// the first band whose Bssid matches, so with duplicates the earliest one in that
			// order wins.
			if (m_IsDisposed)
				throw new ObjectDisposedException("Object was disposed.");

			band = null;

			foreach (Zone zone in Zones)
			{
				foreach (Snapshot snapshot in zone.Snapshots)
				{
					foreach (Router router in snapshot.Routers)
					{
						foreach (RouterBand trBand in router.Bands)
						{
							if (trBand.Bssid == bssid)
							{
								band = trBand;
								return true;
							}
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Called when <see cref="ProjectBase.Zones"/> changed.
		/// </summary>
		/// <param name="sender">Object containing event handler.</param>
		/// <param name="args">Event parameters</param>
		private void Zones_Changed(object sender, NotifyingCollectionChangedEventArgs<int, ZoneBase> args)
		{
			// Cleared notifications are ignored, so clearing the zone list leaves the Holders of
			// every antenna as they were.
			if (sender is NotifyingList<ZoneBase> && args.Type != NotifyingCollectionChangeType.Reset)
			{
				// Removal runs before addition, so a zone that is both removed and added in one
				// change ends up counted once in Holders.
				UpdateAntennaStats(args.OldElements.Select(o => o.Element).SelectMany(o => o.Snapshots.Cast<Snapshot>().SelectMany(b => b.Routers.SelectMany(a => a.Bands))), contained: false);
				UpdateAntennaStats(args.NewElements.Select(o => o.Element).SelectMany(o => o.Snapshots.Cast<Snapshot>().SelectMany(b => b.Routers.SelectMany(a => a.Bands))), contained: true);
			}
		}

		/// <summary>
		/// Called when <see cref="Antennas"/> changed.
		/// </summary>
		/// <param name="sender">Object containing event handler.</param>
		/// <param name="args">Event parameters</param>
		private void Antennas_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Antenna> args)
		{
			// Any change to the antenna list, including adds made by TryAddRevised, counts as a
			// project modification.
			MarkAsChanged(DateTime.UtcNow);
		}
	}
}
