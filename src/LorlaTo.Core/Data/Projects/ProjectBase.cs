/*
 * Models a project as observable state. Scalar properties are validated, then raise a change
 * notification only when the value actually differs. The project name is kept in the parent
 * manager's ProjectNameScope, keyed by the card, rather than in a field. Building and zone lists
 * are watched by change handlers that set each element's containment flag, dispose removed
 * elements, keep a valid current zone and call MarkAsChanged. MarkAsChanged records a change only
 * after MarkAsCompleted has been called, so setup and copying can fill the lists without flagging
 * edits. The copying constructor clones buildings and zones and remaps each zone's building to its
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BaseFramework.Exceptions;
using BaseFramework.Diagnostics;
using BaseFramework.Modeling;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Helpers;
using static LorlaTo.Base.Helpers.Constraints;

namespace LorlaTo.Core.Data.Projects
{
    /// <summary>
    /// Represents a base class for all projects.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public abstract class ProjectBase : Notifying, IDisposable
    {
        #region Fields
        //
        private bool m_IsDisposed;
        /// <summary>
        /// Owner whose ProjectNameScope holds this project's name, so Name and NameScope depend on
        /// it for the whole lifetime.
        /// </summary>
        private readonly ProjectManagementBase m_Parent;
        private bool m_IsContained;
        private bool m_IsCurrent;
        /// <summary>
        /// Key under which the name is stored in the parent's name scope; the main constructor also
        /// seeds description, times and paths from it.
        /// </summary>
        private readonly Card m_Card;
        //
        private Guid m_Id;
        private string m_Description;
        private DateTime m_CreationTime;
        private OsType m_Os;
        //
        private bool m_HasChanges;
        private DateTime m_ChangingTime;
        private string m_FilePath;
        private string m_BackupFilePath;
        private DateTime m_LastOpeningTime;
        //
        private readonly NotifyingList<Building> m_Buildings;
        private readonly StringScope m_BuildingNameScope;
        //
        private readonly NotifyingList<ZoneBase> m_Zones;
        private readonly StringScope m_ZoneNameScope;
        /// <summary>
        /// Either null with no zones, or one of m_Zones; the ZoneCurrent setter enforces this and
        /// the zone handler keeps it.
        /// </summary>
        private ZoneBase m_ZoneCurrent;
        //
        private bool m_IsCompleted;
        private bool m_HasDeferredScanData;
        #endregion

        /// <summary>
        /// Parent project manager.
        /// </summary>
        public ProjectManagementBase Parent { get { return m_Parent; } }

        /// <summary>
        /// Whether this project is contained by the project manager.
        /// </summary>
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
        /// <summary>
        /// Whether this project is a current one.
        /// </summary>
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
        /// <summary>
        /// Gets the basic infromation record of the project.
        /// </summary>
        public Card Card { get { return m_Card; } }

        #region Props
        //
        /// <summary>
        /// Gets and sets the identifier.
        /// </summary>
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
        /// <summary>
        /// Gets the name scope.
        /// </summary>
        public StringScope NameScope { get { return m_Parent.ProjectNameScope; } }
        /// <summary>
        /// Gets and sets the name.
        /// </summary>
        public string Name
        {
            // Reads the name from the shared scope instead of a field, so a rename made through
            // the scope is seen here too.
            get { return m_Parent.ProjectNameScope.Get(m_Card); }
            set
            {
                // Legality is checked before the equality test, so an illegal value throws even
                // when it matches the current name.
                if (!Constraints.Naming.IsLegal(value))
                    throw new PropertyAssignmentException(value, "Name");
                // The scope's own comparison decides equality, so a value it treats as equal
                // neither rewrites the name nor raises a notification.
                if (!m_Parent.ProjectNameScope.IsEquals(m_Card, value))
                {
                    m_Parent.ProjectNameScope.Set(m_Card, value);
                    RaisePropertyChangedEvent("Name");
                }
            }
        }
        /// <summary>
        /// Gets and sets the description.
        /// </summary>
        public string Description
        {
            get { return m_Description; }
            set
            {
                if (!Constraints.IsDescriptionLegal(value))
                    throw new PropertyAssignmentException(value, "Description");
                if (m_Description != value)
                {
                    m_Description = value;
                    RaisePropertyChangedEvent("Description");
                }
            }
        }
        /// <summary>
        /// Gets and sets the time of the project creation.
        /// </summary>
        public DateTime CreationTime
        {
            get { return m_CreationTime; }
            set
            {
                if (!Constraints.IsTimeLegal(value))
                    throw new PropertyAssignmentException(value, "CreationTime");
                if (m_CreationTime != value)
                {
                    m_CreationTime = value;
                    RaisePropertyChangedEvent("CreationTime");
                }
            }
        }
        /// <summary>
        /// Gets and sets the OS type.
        /// </summary>
        public OsType Os
        {
            get { return m_Os; }
            set
            {
                // Rejects numeric casts that match no member, such as (OsType)99, not just
                // out-of-order values.
                if (!Enum.IsDefined(typeof(OsType), value))
                    throw new PropertyAssignmentException(value, "Os");
                if (m_Os != value)
                {
                    m_Os = value;
                    RaisePropertyChangedEvent("Os");
                }
            }
        }
        /// <summary>
        /// Gets whether the project is a demo one.
        /// </summary>
        public bool IsSample { get { return m_Card.IsSample; } }
        /// <summary>
        /// Gets and sets whether the project has changes.
        /// </summary>
        public bool HasChanges
        {
            get { return m_HasChanges; }
            set
            {
                if (m_HasChanges != value)
                {
                    m_HasChanges = value;
                    RaisePropertyChangedEvent("HasChanges");
                }
            }
        }
        /// <summary>
        /// Gets and sets whether the project has deferred scan data
        /// (scan data saved at the time the project file does not exist).
        /// </summary>
        public bool HasDeferredScanData
        {
            get { return m_HasDeferredScanData; }
            set
            {
                if (m_HasDeferredScanData != value)
                {
                    m_HasDeferredScanData = value;
                    RaisePropertyChangedEvent("HasDeferredScanData");
                }
            }
        }
        /// <summary>
        /// Gets and sets the time of the last changes.
        /// </summary>
        public DateTime ChangingTime
        {
            get { return m_ChangingTime; }
            set
            {
                if (!Constraints.IsTimeLegal(value))
                    throw new PropertyAssignmentException(value, "ChangingTime");
                if (m_ChangingTime != value)
                {
                    m_ChangingTime = value;
                    RaisePropertyChangedEvent("ChangingTime");
                }
            }
        }
        /// <summary>
        /// Gets and sets the path to the main project file.
        /// </summary>
        public string FilePath
        {
            get { return m_FilePath; }
            set
            {
                if (m_FilePath != value)
                {
                    m_FilePath = value;
                    RaisePropertyChangedEvent("FilePath");
                }
            }
        }
        /// <summary>
        /// Gets and sets the path to the backup project file.
        /// </summary>
        public string BackupFilePath
        {
            get { return m_BackupFilePath; }
            set
            {
                if (m_BackupFilePath != value)
                {
                    m_BackupFilePath = value;
                    RaisePropertyChangedEvent("BackupFilePath");
                }
            }
        }
        /// <summary>
        /// Gets and sets the time the project was last oppened.
        /// </summary>
        public DateTime LastOpeningTime
        {
            get { return m_LastOpeningTime; }
            set
            {
                if (!Constraints.IsTimeLegal(value))
                    throw new PropertyAssignmentException(value, "LastOpeningTime");
                if (m_LastOpeningTime != value)
                {
                    m_LastOpeningTime = value;
                    RaisePropertyChangedEvent("LastOpeningTime");
                }
            }
        }
        /// <summary>
        /// Gets the collection of buildings.
        /// </summary>
        public NotifyingList<Building> Buildings { get { return m_Buildings; } }
        /// <summary>
        /// Gets the building name scope.
        /// </summary>
        public StringScope BuildingNameScope { get { return m_BuildingNameScope; } }
        /// <summary>
        /// Gets the collection of zones.
        /// </summary>
        public NotifyingList<ZoneBase> Zones { get { return m_Zones; } }
        /// <summary>
        /// Gets the zone name scope.
        /// </summary>
        public StringScope ZoneNameScope { get { return m_ZoneNameScope; } }
        /// <summary>
        /// Gets and sets the current zone.
        /// </summary>
        public ZoneBase ZoneCurrent
        {
            get { return m_ZoneCurrent; }
            set
            {
                // Null is allowed only when there are no zones, and a non-null value must already
                // be in m_Zones; for example, clearing the selection while two zones exist throws.
                if (((value == null) && (0 < m_Zones.Count)) ||
                    ((value != null) && (!m_Zones.Contains(value))))
                    throw new PropertyAssignmentException(value, "ZoneCurrent");
                if (m_ZoneCurrent != value)
                {
                    // The old zone's flag is cleared before the new one is set, so at most one
                    // zone reports IsCurrent at a time.
                    if (m_ZoneCurrent != null)
                        m_ZoneCurrent.IsCurrent = false;
                    m_ZoneCurrent = value;
                    if (m_ZoneCurrent != null)
                        m_ZoneCurrent.IsCurrent = true;
                    RaisePropertyChangedEvent("ZoneCurrent");
                }
            }
        }
        //
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent">Parent project manager.</param>
        /// <param name="card">Basic infromation record of the project.</param>
        /// <param name="name">Project name.</param>
        protected ProjectBase(ProjectManagementBase parent, Card card, string name)
        {
            if (parent == null)
                throw new ParameterException("parent", parent);
            if (card == null)
                throw new ParameterException("card", card);
            if (name == null)
                throw new ParameterException("name", name);
            //
            m_IsDisposed = false;
            m_Parent = parent;
            m_IsContained = false;
            m_IsCurrent = false;
            m_Card = card;
            //
            m_Id = Guid.NewGuid();
            // Revise adjusts the requested name against the strings the scope marks as illegal for
            // this card, and the result is stored under the card before any other state is set.
            m_Parent.ProjectNameScope.Set(m_Card, Constraints.Naming.Revise(name,
                m_Parent.ProjectNameScope.GetIllegalStrings(m_Card)));
            m_Description = m_Card.Description;
            m_CreationTime = m_Card.CreationTime;
            // A new project starts as Windows regardless of the card; only the copying constructor
            // takes the OS from elsewhere.
            m_Os = OsType.Windows;
            //
            m_HasChanges = false;
            m_HasDeferredScanData = false;
            m_ChangingTime = m_Card.ChangingTime;
            m_FilePath = m_Card.FilePath;
            m_BackupFilePath = m_Card.BackupFilePath;
            m_LastOpeningTime = m_Card.LastOpeningTime;
            //
            m_Buildings = new NotifyingList<Building>();
            m_BuildingNameScope = new StringScope(StringComparison.InvariantCultureIgnoreCase);
            m_Zones = new NotifyingList<ZoneBase>();
            m_ZoneNameScope = new StringScope(StringComparison.InvariantCultureIgnoreCase);
            m_ZoneCurrent = null;
            //
            m_IsCompleted = false;
            //
            m_Buildings.Changed += Buildings_Changed;
            m_Zones.Changed += Zones_Changed;
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent">Parent project manager.</param>
        /// <param name="card">Basic infromation record of the project.</param>
        /// <param name="prototype">Prototype object.</param>
        /// <param name="ending">Optional ending string to be appended to a copied name.</param>
        protected ProjectBase(ProjectManagementBase parent, Card card, ProjectBase prototype, string ending = null)
        {
            if (parent == null)
                throw new ParameterException("parent", parent);
            if (card == null)
                throw new ParameterException("card", card);
            if (prototype == null)
                throw new ParameterException("prototype", prototype);
            //
            m_IsDisposed = false;
            m_Parent = parent;
            m_IsContained = false;
            m_IsCurrent = false;
            m_Card = card;
            //
            m_Id = prototype.m_Id;
            // When an ending is given it is applied right away, so the copy gets a distinct name;
            // without one Revise uses its default handling against the illegal strings.
            m_Parent.ProjectNameScope.Set(m_Card, Constraints.Naming.Revise(prototype.Name,
                m_Parent.ProjectNameScope.GetIllegalStrings(m_Card), postfix: ending, usePostfixImmediately: (ending != null)));
            m_Description = prototype.m_Description;
            m_CreationTime = prototype.m_CreationTime;
            m_Os = prototype.m_Os;
            //
            m_HasChanges = prototype.m_HasChanges;
            m_HasDeferredScanData = prototype.m_HasDeferredScanData;
            m_ChangingTime = prototype.m_ChangingTime;
            m_FilePath = prototype.m_FilePath;
            m_BackupFilePath = prototype.m_BackupFilePath;
            m_LastOpeningTime = prototype.m_LastOpeningTime;
            //
            m_Buildings = new NotifyingList<Building>();
            m_BuildingNameScope = new StringScope(StringComparison.InvariantCultureIgnoreCase);
            m_Zones = new NotifyingList<ZoneBase>();
            m_ZoneNameScope = new StringScope(StringComparison.InvariantCultureIgnoreCase);
            m_ZoneCurrent = null;
            //
            m_IsCompleted = false;
            //
            m_Buildings.Changed += Buildings_Changed;
            m_Zones.Changed += Zones_Changed;
            //
            Building bl;
            // Maps each prototype building to its copy, so the zones copied below can point to the
            // new buildings instead of the prototype's.
            Dictionary<Building, Building> bsd = new Dictionary<Building, Building>();
            foreach (Building obl in prototype.m_Buildings)
            {
                bl = new Building(this, obl);
                // Each copy is marked completed before it is added, so its later edits count as
                // changes.
                bl.MarkAsCompleted();
                m_Buildings.Add(bl);
                bsd.Add(obl, bl);
            }
            ZoneBase zn;
            Dictionary<ZoneBase, ZoneBase> zsd = new Dictionary<ZoneBase, ZoneBase>();
            foreach (ZoneBase ozn in prototype.m_Zones)
            {
                zn = CreateZone(ozn);
                // Must run after every building is copied; a zone whose building is not in the
                // prototype's list makes the dictionary lookup throw KeyNotFoundException.
                zn.Building = (ozn.Building != null) ? bsd[ozn.Building] : null;
                zn.MarkAsCompleted();
                m_Zones.Add(zn);
                // Adding the first zone already made it current through Zones_Changed; this
                // overrides that choice so the copy keeps the prototype's selection, e.g. the
                // third zone if it was current there.
                if (ozn == prototype.m_ZoneCurrent)
                    ZoneCurrent = zn;
                zsd.Add(ozn, zn);
            }
        }
        #endregion

        #region CreateZone
        public abstract ZoneBase CreateZone(string name);
        public abstract ZoneBase CreateZone(ZoneBase prototype, string ending = null);
        #endregion

        #region Dispose
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public virtual void Dispose()
        {
            // The flag makes repeat calls do nothing, so zones and buildings are disposed only
            // once.
            if (!m_IsDisposed)
            {
                //
                m_Zones.Changed -= Zones_Changed;
                m_Buildings.Changed -= Buildings_Changed;
                // Each element is disposed and removed from the end backwards, so removal never
                // shifts an index that has not been visited yet.
                for (int i = m_Buildings.Count - 1; i >= 0; i--)
                {
                    m_Buildings[i].Dispose();
                    m_Buildings.RemoveAt(i);
                }
                for (int i = m_Zones.Count - 1; i >= 0; i--)
                {
                    m_Zones[i].Dispose();
                    m_Zones.RemoveAt(i);
                }
                m_ZoneCurrent = null;
                //
                m_IsDisposed = true;
            }
        }
        #endregion

        #region MarkAsxxx
        /// <summary>
        /// Marks the project as being completed:
        /// all changes made afterwards are taken into account,
        /// while the previous ones are ignored.
        /// </summary>
        public void MarkAsCompleted()
        {
            m_IsCompleted = true;
        }
        /// <summary>
        /// Marks the project as being changed.
        /// </summary>
        /// <param name="time">Changing time in UTC format.</param>
        public void MarkAsChanged(DateTime time)
        {
            // Before completion the call is ignored entirely: no new Id, no time, no HasChanges.
            if (m_IsCompleted)
            {
                // Each recorded change issues a fresh identifier unless deferred scan data is
                // pending, in which case the Id is kept.
                if (!m_HasDeferredScanData)
                    Id = Guid.NewGuid();
                // Goes through the validating setter, so a time that IsTimeLegal rejects throws
                // PropertyAssignmentException and leaves HasChanges unset.
                ChangingTime = time;
                HasChanges = true;
            }
        }
        #endregion

        #region Helpers
        private string GetDebuggerDisplay()
        {
            // Shows the name and zone count in the debugger, e.g. a project with two zones shows
            // "has 2 zone(s)".
            return DebuggerDisplayHelper.GetDebugName(this)
                .AndNamed("Name", Name)
                .And(string.Format("has {0} zone(s)", m_Zones.Count));
        }
        private void Buildings_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Building> args)
        {
            if (sender is NotifyingList<Building> bls)
            {
                // On a Reset no element lists are processed, so no containment flags or disposal
                // happen, but the change is still recorded below.
                if (args.Type != NotifyingCollectionChangeType.Reset)
                {
                    foreach (Building bl in args.OldElements)
                    {
                        bl.IsContained = false;
                        bl.Dispose();
                    }
                    foreach (Building bl in args.NewElements)
                        bl.IsContained = true;
                }
                // Every list change is recorded as a change at the current UTC time, subject to
                // the completion gate in MarkAsChanged.
                MarkAsChanged(DateTime.UtcNow);
            }
        }
        private void Zones_Changed(object sender, NotifyingCollectionChangedEventArgs<int, ZoneBase> args)
        {
            ZoneBase zn;
            if (sender is NotifyingList<ZoneBase> zns)
            {
                if (args.Type != NotifyingCollectionChangeType.Reset)
                {
                    // Starts from the existing selection and only replaces it if that zone is
                    // removed.
                    zn = m_ZoneCurrent;
                    foreach (ZoneBase OldZone in args.OldElements)
                    {
                        OldZone.IsContained = false;
                        OldZone.Dispose();
                        // Removing the current zone clears the candidate; for example, removing
                        // current zone A while adding B makes B current.
                        if (OldZone == zn)
                            zn = null;
                    }
                    foreach (ZoneBase NewZone in args.NewElements)
                    {
                        NewZone.IsContained = true;
                        // When no candidate remains, the first added zone becomes current, which
                        // is how the first zone added to an empty project gets selected.
                        if (zn == null)
                            zn = NewZone;
                    }
                    // If the current zone was removed and nothing was added, the selection falls
                    // back to the first remaining zone, or to null when the list is empty,
                    // matching the setter's rule.
                    if ((zn == null) && (0 < zns.Count)) zn = zns[0];
                    ZoneCurrent = zn;
                }
                // Called whether or not the change was a Reset.
                MarkAsChanged(DateTime.UtcNow);
            }
        }
        #endregion

        #region TryRestoreXxxByName
        /// <summary>
        /// Tries to restore the currently selected zone by its name.
        /// </summary>
        /// <param name="zoneName">Zone name.</param>
        public void TryRestoreZoneCurrentByName(string zoneName)
        {
            ZoneBase matchingZone = null;
            // A null or empty name, or a name matching no zone, leaves the current zone unchanged.
            if (!string.IsNullOrEmpty(zoneName))
            {
                // Uses the same case-insensitive comparison as the zone name scope, and the first
                // match in list order wins.
                foreach (ZoneBase z in m_Zones)
                    if (string.Equals(z.Name, zoneName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        matchingZone = z;
                        break;
                    }
            }
            if (matchingZone != null)
                ZoneCurrent = matchingZone;
        }
        /// <summary>
        /// Tries to restore currently selected snapshots for all zones
        /// by information extracted from a project card.
        /// </summary>
        /// <param name="card">Basic infromation record of the project.</param>
        public void TryRestoreSnapshotsFromCard(Card card)
        {
            if (card != null)
            {
                foreach (ZoneBase z in m_Zones)
                {
                    SnapshotBase matchingSnapshot = null;
                    // A zone with no recorded snapshot name, or whose name matches none of its
                    // snapshots, keeps its current snapshot.
                    if (card.TryGetLastSnapshotName(z.Name, out string snapshotName))
                    {
                        foreach (SnapshotBase s in z.Snapshots)
                            if (string.Equals(s.Name, snapshotName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                matchingSnapshot = s;
                                break;
                            }
                    }
                    // The first case-insensitive name match becomes the zone's current snapshot.
                    if (matchingSnapshot != null)
                        z.SnapshotCurrent = matchingSnapshot;
                }
            }
        }
        #endregion

    }

}
