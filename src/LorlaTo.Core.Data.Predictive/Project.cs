/*
 * Defines a predictive project that adds an antenna catalogue, two JSON byte blobs and a
 * band-warning flag to the base project. Both constructors subscribe to zone and antenna list
 * changes, and Dispose unsubscribes once. When zones are added or removed, the bands of their
 * snapshots' routers are grouped by antenna and added to or taken from each antenna's Holders. Any
 * change to the antenna list marks the project as changed with the current UTC time. TryAddRevised
 * either returns an existing identical antenna or renames the incoming one to avoid clashes before
 * adding it.
 */
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.Core.Modeling.Hierarchical;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Projects.Constraints;
using LorlaTo.Core.Data.Projects.Helpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LorlaTo.Core.Data.Predictive
{
    public class Project : ProjectBase
    {
        #region Fields

        private bool m_IsDisposed;

        private byte[] m_WallMaterialsJSON;
        private byte[] m_RouterModelsJSON;
        private bool m_IsOpenWarningAddingBand;

        private readonly NotifyingList<Antenna> m_Antennas;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Uses an as cast, so this is null when the base parent is not a ProjectManagement.
        /// </summary>
        public new ProjectManagement Parent
        {
            get
            {
                return base.Parent as ProjectManagement;
            }
        }

        public new Zone ZoneCurrent
        {
            get
            {
                return base.ZoneCurrent as Zone;
            }
            set
            {
                base.ZoneCurrent = value;
            }
        }

        public byte[] WallMaterialsJSON
        {
            get
            {
                return m_WallMaterialsJSON;
            }
            set
            {
                m_WallMaterialsJSON = value;
            }
        }

        public byte[] RouterModelsJSON
        {
            get
            {
                return m_RouterModelsJSON;
            }
            set
            {
                m_RouterModelsJSON = value;
            }
        }

        public bool IsOpenWarningAddingBand
        {
            get
            {
                return m_IsOpenWarningAddingBand;
            }
            set
            {
                if (m_IsOpenWarningAddingBand != value)
                {
                    m_IsOpenWarningAddingBand = value;
                    RaisePropertyChangedEvent(nameof(IsOpenWarningAddingBand));
                }
            }
        }

        public NotifyingList<Antenna> Antennas
        {
            get
            {
                return m_Antennas;
            }
        }

        #endregion Properties

        #region Constructors

        public Project(ProjectManagement parent)
            : base(parent)
        {
            m_IsDisposed = false;
            m_WallMaterialsJSON = null;
            m_RouterModelsJSON = null;
            // New projects start with the band-adding warning switched on.
            m_IsOpenWarningAddingBand = true;
            m_Antennas = new NotifyingList<Antenna>();

            // connect to events
            Zones.Changed += Zones_Changed;
            m_Antennas.Changed += Antennas_Changed;
        }

        /// <summary>
        /// The JSON byte arrays are shared with the prototype by reference, not copied.
        /// </summary>
        public Project(ProjectManagement parent, Project prototype)
            : base(parent, prototype)
        {
            m_IsDisposed = false;
            m_WallMaterialsJSON = prototype.m_WallMaterialsJSON;
            m_RouterModelsJSON = prototype.m_RouterModelsJSON;
            m_IsOpenWarningAddingBand = prototype.m_IsOpenWarningAddingBand;
            m_Antennas = new NotifyingList<Antenna>(prototype.m_Antennas);

            // connect to events
            Zones.Changed += Zones_Changed;
            m_Antennas.Changed += Antennas_Changed;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The flag ensures the handlers are unhooked only once; base.Dispose still runs on every
        /// call.
        /// </summary>
        public override void Dispose()
        {
            if (m_IsDisposed == false)
            {
                // disconnect from events
                m_Antennas.Changed -= Antennas_Changed;
                Zones.Changed -= Zones_Changed;
                m_IsDisposed = true;
            }
            base.Dispose();
        }

        protected override ZoneBase CtorZone()
        {
            return new Zone(this);
        }

        /// <summary>
        /// Throws InvalidCastException if the prototype zone is not a Zone.
        /// </summary>
        protected override ZoneBase CtorZone(ZoneBase prototype)
        {
            return new Zone(this, (Zone)prototype);
        }

        /// <summary>
        /// Returns the antenna that callers should reference from now on. That is an existing entry
        /// when one is identical to the argument; otherwise it is the argument itself, possibly
        /// renamed, after it has been added. The argument's Name is changed in place when it
        /// clashes with a same-vendor antenna that has a different diagram. Example: an existing
        /// V/"X" with diagram A and an incoming V/"X" with diagram B are not the same antenna, so
        /// the incoming "X" is revised.
        /// </summary>
        public Antenna TryAddRevised(Antenna antenna)
        {
            var dupAntenna = m_Antennas.FirstOrDefault(o => Antenna.IsSame(o, antenna));
            if (dupAntenna != null)
            {
                antenna = dupAntenna;
            }
            else
            {
                // Names of same-vendor antennas with a different diagram are treated as taken, so
                // the incoming antenna may not reuse them.
                var ss = new StringScope(StringComparison.CurrentCulture);

                foreach (var it in 
                    from o in m_Antennas
                    where o.VendorName == antenna.VendorName && !Antenna.HasSameDiagram(o, antenna)
                    select o)
                    ss.Set(it, it.Name);

                if (ss.IsLegal(antenna, antenna.Name) == false)
                    antenna.Name = Naming.Revise(antenna.Name, ss.GetIllegalStrings(antenna));

                // Renaming can make the antenna identical to an existing entry, so the exact match
                // is checked again before adding.
                dupAntenna = m_Antennas.FirstOrDefault(o => Antenna.IsSame(o, antenna));
                if (dupAntenna != null)
                {
                    antenna = dupAntenna;
                }
                else
                {
                    m_Antennas.Add(antenna);
                }
            }

            return antenna;
        }

        /// <summary>
        /// Groups the bands by their antenna and skips bands without one. Each antenna's Holders
        /// then gets one AddRange when contained is true, or one RemoveRange when it is false. A
        /// band that appears twice in the input is added or removed twice.
        /// </summary>
        public void UpdateAntennaStats(IEnumerable<RouterBand> bands, bool contained)
        {
            var dict = new Dictionary<Antenna, List<RouterBand>>();
            foreach (var iband in bands)
            {
                if (iband.Antenna != null)
                {
                    if (dict.TryGetValue(iband.Antenna, out var lst) == false)
                    {
                        lst = new List<RouterBand>();
                        dict.Add(iband.Antenna, lst);
                    }
                    lst.Add(iband);
                }
            }

            foreach (var it in dict)
            {
                if (contained)
                    it.Key.Holders.AddRange(it.Value);
                else
                    it.Key.Holders.RemoveRange(it.Value);
            }
        }

        /// <summary>
        /// Only list changes raised by the zone list are handled, and resets are ignored. Bands of
        /// removed zones are released before bands of added zones are recorded, so a replaced zone
        /// leaves its new bands as holders. Snapshots are cast to Snapshot, which throws for any
        /// other type.
        /// </summary>
        private void Zones_Changed(object sender, NotifyingCollectionChangedEventArgs<int, ZoneBase> args)
        {
            if (sender is NotifyingList<ZoneBase, ProjectBase>)
            {
                if (args.Type != NotifyingCollectionChangeType.Reset)
                {
                    UpdateAntennaStats(from x_old in args.OldElements.Select(o => o.Element)
                                       from s in x_old.Snapshots.Cast<Snapshot>()
                                       from r in s.Routers
                                       from x in r.Bands
                                       select x, false);

                    UpdateAntennaStats(from x_new in args.NewElements.Select(o => o.Element)
                                       from s in x_new.Snapshots.Cast<Snapshot>()
                                       from r in s.Routers
                                       from x in r.Bands
                                       select x, true);
                }
            }
        }

        /// <summary>
        /// Any change to the antenna list, including a rename-free add from TryAddRevised, marks
        /// the project as modified.
        /// </summary>
        private void Antennas_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Antenna> args)
        {
            MarkAsChanged(DateTime.UtcNow);
        }

        #endregion Methods
    }
}
