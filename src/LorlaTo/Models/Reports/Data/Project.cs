/*
 * Root of the report data. It keeps the real buildings in one list and, separately, a pseudo
 * building that the constructor creates for zones that are outside any building. Each count comes
 * in three forms: Bound sums the real buildings, Other reads the pseudo building, and Total adds
 * the two. Add sends a pseudo building into the OtherZonesGrouped slot and every other building
 * into the list, so BuildingCount never includes it. Building.Mark numbers the pseudo building as
 * BuildingCount + 1. Dispose disposes every building and sets the pseudo-building reference to
 * null.
 */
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
    /// This class provide access to project information that should be used for quick report.
    /// </summary>
    public class Project : IDisposable
    {
        private bool m_IsDisposed;
        private string m_Name;
        private string m_Description;
        private ImageData m_Logo;
        private string m_ExecutorName;
        private string m_ExecutorCompanyName;
        private string m_CustomerName;
        private string m_Location;
        private string m_Date;
        private string m_AppName;
        /// <summary>
        /// Created in the constructor and replaceable only with a non-null building owned by this
        /// project. It becomes null only in Dispose.
        /// </summary>
        private Building m_OtherZonesBuiding;
        private readonly List<Building> m_Buildings;
        private DateTime m_CreationTime;
        private DateTime m_ChangingTime;
        private bool m_HasBuildings;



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

        public ImageData Logo
        {
            get => m_Logo;
            set => m_Logo = value;
        }

        public string ExecutorName
        {
            get => m_ExecutorName;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "ExecutorName");
                }

                m_ExecutorName = value;
            }
        }

        public string ExecutorCompanyName
        {
            get => m_ExecutorCompanyName;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "ExecutorCompanyName");
                }

                m_ExecutorCompanyName = value;
            }
        }

        public string CustomerName
        {
            get => m_CustomerName;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "CustomerName");
                }

                m_CustomerName = value;
            }
        }

        public string Location
        {
            get => m_Location;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Location");
                }

                m_Location = value;
            }
        }

        public string Date
        {
            get => m_Date;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Date");
                }

                m_Date = value;
            }
        }

        public string AppName
        {
            get => m_AppName;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "AppName");
                }

                m_AppName = value;
            }
        }

        /// <summary>
        /// This doesn't include count from other floors.
        /// </summary>
        public Building OtherZonesGrouped
        {
            get => m_OtherZonesBuiding;
            set
            {
                // Only a building whose Parent is this project is accepted, so the pseudo building
                // always reports this project as its parent.
                if (value == null || value.Parent != this)
                {
                    throw new ParameterException("value", value);
                }

                m_OtherZonesBuiding = value;
            }
        }

        public IEnumerable<Building> Buildings
        {
            get => new ReadOnlyCollection<Building>(m_Buildings);
        }

        /// <summary>
        /// Returns a count of buildings in the report. It doesn't include pseudo building that stores zones out of any building.
        /// </summary>
        public int BuildingCount
        {
            // The pseudo building is never in m_Buildings, because Add routes it to
            // OtherZonesGrouped instead.
            get => m_Buildings.Count;
        }

        public int OtherZonesCount
        {
            get => m_OtherZonesBuiding.ZoneCount;
        }

        /// <summary>
        /// Gets a number of zones (Not including floors) in the report.
        /// </summary>
        public int BoundZonesCount
        {
            get
            {
                // With no buildings this returns 0, which is the same result the Sum would give.
                if (m_Buildings.Count == 0)
                {
                    return 0;
                }

                return m_Buildings.Sum(b => b.ZoneCount);
            }
        }

        public int TotalZoneCount
        {
            // For example, real buildings with 3 and 4 zones plus a pseudo building with 2 zones
            // give BoundZonesCount 7 and TotalZoneCount 9.
            get => BoundZonesCount + m_OtherZonesBuiding.ZoneCount;
        }

        public int OtherSnapshotCount
        {
            get => m_OtherZonesBuiding.SnapshotCount;
        }

        /// <summary>
        /// Gets a total number of scans in the project.
        /// </summary>
        public int BoundSnapshotCount
        {
            get
            {
                if (m_Buildings.Count == 0)
                {
                    return 0;
                }

                return m_Buildings.Sum(b => b.SnapshotCount);
            }
        }

        public int TotalSnapshotCount
        {
            get => BoundSnapshotCount + m_OtherZonesBuiding.SnapshotCount;
        }

        /// <summary>
        /// Gets a total number of heatmaps in the project.
        /// </summary>
        public int HeatmapCount
        {
            // Adds the sum over the real buildings to the pseudo building's heatmaps in one
            // expression. An empty building list contributes 0.
            get => (m_Buildings.Count == 0 ? 0 : m_Buildings.Sum(b => b.HeatmapCount)) + m_OtherZonesBuiding.HeatmapCount;
        }

        /// <summary>
        /// Gets a total number of render operations in the project.
        /// </summary>
        public int RenderOperationCount
        {
            get => (m_Buildings.Count == 0 ? 0 : m_Buildings.Sum(b => b.RenderOperationCount)) + m_OtherZonesBuiding.RenderOperationCount;
        }

        public int OtherWorkElementCount
        {
            get => m_OtherZonesBuiding.WorkElementCount;
        }

        public int BoundWorkElementCount
        {
            get
            {
                if (m_Buildings.Count == 0)
                {
                    return 0;
                }

                // A building's WorkElementCount may be an explicit router count set by
                // SetRouterCountForMultifloor instead of the sum over its zones, so this total can
                // exceed the zones' own counts.
                return m_Buildings.Sum(b => b.WorkElementCount);
            }
        }

        /// <summary>
        /// Gets a total number of steps to render all heatmaps, except those steps that will be skept due to user settings (excluding empty ap names).
        /// </summary>
        public int TotalWorkElementCount
        {
            // Bound and Other work elements added together. The Other part follows the same
            // explicit-count rule for the pseudo building.
            get => BoundWorkElementCount + m_OtherZonesBuiding.WorkElementCount;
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
        /// Indicates whether the project contains buildings or only some zones.
        /// </summary>
        public bool HasBuildings
        {
            get => m_HasBuildings;
            set => m_HasBuildings = value;
        }



        public Project()
        {
            m_IsDisposed = false;
            m_Name = string.Empty;
            m_Description = string.Empty;
            m_Logo = null;
            m_ExecutorName = string.Empty;
            m_ExecutorCompanyName = string.Empty;
            m_CustomerName = string.Empty;
            m_Location = string.Empty;
            m_Date = string.Empty;
            m_AppName = string.Empty;
            m_Buildings = new List<Building>();
            // The pseudo building exists from construction on, so the Other and Total getters have
            // a building to read before any Add call.
            m_OtherZonesBuiding = new Building(this);
            m_OtherZonesBuiding.IsPseudo = true;
            // DateTime.MinValue marks the creation and changing times as not yet set.
            m_CreationTime = DateTime.MinValue;
            m_ChangingTime = DateTime.MinValue;
            m_HasBuildings = false;
        }



        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;

                foreach (var b in m_Buildings)
                {
                    b.Dispose();
                }

                m_Buildings.Clear();

                // Once this runs, OtherZonesGrouped returns null.
                m_OtherZonesBuiding?.Dispose();
                m_OtherZonesBuiding = null;
            }
        }



        public void Add(Building building)
        {
            if (building == null || building.Parent != this)
            {
                throw new ParameterException("building", building);
            }

            // Adding a pseudo building replaces the current grouped building rather than joining
            // the list.
            if (building.IsPseudo)
            {
                OtherZonesGrouped = building;
            }
            else
            {
                m_Buildings.Add(building);
            }
        }



        public override string ToString()
        {
            return $"{DebuggerDisplayHelper.GetDebugName(this).And(m_Name).And($"{m_Buildings.Count} zone(s)")}";
        }
    }
}
