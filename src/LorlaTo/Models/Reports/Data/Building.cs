using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using LorlaTo.Properties;

namespace LorlaTo.Models.Reports.Data
{
    /// <summary>
    /// This class provide access to building information that should be used for quick report.
    /// </summary>
    public class Building : IDisposable
    {
        private bool m_IsDisposed;
        private Project m_Parent;
        private int m_Mark;
        private int m_TotalRouters;
        private string m_Name;
        private string m_Description;
        private readonly List<Zone> m_Zones;
        private bool m_IsPseudo;
        private DateTime m_CreationTime;
        private DateTime m_ChangingTime;



        public Project Parent
        {
            get => m_Parent ?? throw new ObjectDisposedException("Zone");
        }

        /// <summary>
        /// Gets a sequence number of a building within the whole project. Starts from 1.
        /// </summary>
        public int Mark
        {
            get
            {
                // The pseudo building is always numbered after the real ones. With 3 buildings it
                // is 4, and this is recomputed on every read.
                if (this == m_Parent.OtherZonesGrouped)
                {
                    m_Mark = m_Parent.BuildingCount + 1;
                }

                // A real building gets its 1-based position in Project.Buildings, computed once
                // and cached.
                if (m_Mark == -1)
                {
                    var i = 0;
                    foreach (var bc in m_Parent.Buildings)
                    {
                        ++i;
                        if (bc == this)
                        {
                            m_Mark = i;
                            break;
                        }
                    }
                }

                return m_Mark;
            }
        }

        public string Name
        {
            get => m_Name;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Name");
                }

                m_Name = value;
            }
        }

        public string Description
        {
            get => m_Description;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Description");
                }

                m_Description = value;
            }
        }

        public IEnumerable<Zone> Zones
        {
            get => new ReadOnlyCollection<Zone>(m_Zones);
        }

        /// <summary>
        /// Gets a number of zones in the building.
        /// </summary>
        public int ZoneCount
        {
            get => m_Zones.Count;
        }

        /// <summary>
        /// Gets a total number of scans in the building. In most cases this number should be <see cref="ZoneCount"/> multiplied by scans count per zone.
        /// In multifloor projects each snapshot can have several heatmaps, which represents the same scan but contains only subset of all access points.
        /// </summary>
        public int SnapshotCount
        {
            get
            {
                // An empty building reports 0 without running the Sum.
                if (m_Zones.Count == 0)
                {
                    return 0;
                }

                return m_Zones.Sum(o => o.SnapshotCount);
            }
        }

        /// <summary>
        /// Gets a total number of heatmaps in the building.
        /// </summary>
        public int HeatmapCount
        {
            get
            {
                if (m_Zones.Count == 0)
                {
                    return 0;
                }

                return m_Zones.Sum(o => o.HeatmapCount);
            }
        }

        /// <summary>
        /// Gets a total number of render operations in the building. In general it means a number of ap parameters (MAX // MIN // SNR) multiplied by number of heatmaps.
        /// </summary>
        public int RenderOperationCount
        {
            get
            {
                if (m_Zones.Count == 0)
                {
                    return 0;
                }

                return m_Zones.Sum(o => o.RenderOperationCount);
            }
        }

        /// <summary>
        /// Gets a total count of steps to render APs of all heatmaps and snapshots in the building.
        /// </summary>
        public int WorkElementCount
        {
            get
            {
                // A count set by SetRouterCountForMultifloor (0 or more) overrides the sum over
                // zones. The default of -1 means the value is derived from the zones.
                if (m_TotalRouters >= 0)
                {
                    return m_TotalRouters;
                }

                if (m_Zones.Count == 0)
                {
                    return 0;
                }

                return m_Zones.Sum(o => o.WorkElementCount);
            }
        }

        /// <summary>
        /// Gets a total count of steps to render APs based on the report options. For example informations about APs from other floors may be not included in the report.
        /// </summary>
        public int WorkElementCountCurrent
        {
            get
            {
                if (m_Zones.Count == 0)
                {
                    return 0;
                }

                return m_Zones.Sum(o => o.WorkElementCountCurrent);
            }
        }

        public DateTime CreationTime
        {
            get => m_CreationTime;
            set => m_CreationTime = value;
        }

        public DateTime ChangingTime
        {
            get => m_ChangingTime;
            set => m_ChangingTime = value;
        }

        /// <summary>
        /// Indicates if this building is a pseudo building, that is created automatically to group all zones out of any bounded zone.
        /// </summary>
        public bool IsPseudo
        {
            get => m_IsPseudo;
            set => m_IsPseudo = value;
        }



        public Building(Project parent)
        {
            // A null parent is not rejected here, but Project.Add and Zone checks compare Parent,
            // which would then throw.
            m_Parent = parent;

            m_IsDisposed = false;
            m_Mark = -1;
            m_Name = string.Empty;
            m_Description = string.Empty;
            m_Zones = new List<Zone>();
            m_IsPseudo = false;
            // -1 marks "no explicit router count", so WorkElementCount sums over the zones.
            m_TotalRouters = -1;
        }



        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;
                // Disposes the owned zones before dropping them. After this, Parent throws.
                foreach (var z in m_Zones)
                {
                    z.Dispose();
                }

                m_Zones.Clear();
                m_Parent = null;
            }
        }



        public void Add(Zone zone)
        {
            // Only a zone created for this building can be added, which keeps Zone.Parent and the
            // list in step.
            if (zone == null || zone.Parent != this)
            {
                throw new ParameterException("zone", zone);
            }

            m_Zones.Add(zone);
        }

        /// <summary>
        /// Explicitly sets count of routers in the building.
        /// This number can exceed actual number of routers in this building.
        /// </summary>
        /// <param name="count">Number of routers.</param>
        public void SetRouterCountForMultifloor(int count)
        {
            m_TotalRouters = count;
        }



        public override string ToString()
        {
            return $"{DebuggerDisplayHelper.GetDebugName(this).And(m_Name).And($"{m_Zones.Count} zone(s)")}";
        }
    }
}
