namespace LorlaTo.Reports.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BaseFramework.Core.Exceptions;

    /// <summary>
    /// Represents a project.
    /// </summary>
    public class Project : IDisposable
    {
        /// <summary>
        /// True if Project has been disposed.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Project name;
        /// </summary>
        private string m_Name;

        /// <summary>
        /// Project description.
        /// </summary>
        private string m_Description;

        /// <summary>
        /// Project logo.
        /// </summary>
        private ImageData m_Logo;

        /// <summary>
        /// User name of a surveyor who created project.
        /// </summary>
        private string m_ExecutorName;

        /// <summary>
        /// Company name of a surveyor who created project.
        /// </summary>
        private string m_ExecutorCompanyName;

        /// <summary>
        /// Customer name of a project.
        /// </summary>
        private string m_CustomerName;

        /// <summary>
        /// Location name of a project (e.g.: Croatia, Warsaw, etc.)
        /// </summary>
        private string m_Location;

        /// <summary>
        /// Project date/time.
        /// </summary>
        private string m_Date;

        /// <summary>
        /// LorlaTo application running on a surveyor's computer.
        /// </summary>
        private string m_AppName;

        /// <summary>
        /// List of building zones.
        /// </summary>
        private readonly List<Zone> m_Zones;

        #region Properties

        /// <summary>
        /// Project name;
        /// </summary>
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

        /// <summary>
        /// Project description.
        /// </summary>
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

        /// <summary>
        /// Project logo.
        /// </summary>
        public ImageData Logo
        {
            get => m_Logo;
            set => m_Logo = value;
        }

        /// <summary>
        /// User name of a surveyor who created project.
        /// </summary>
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

        /// <summary>
        /// Company name of a surveyor who created project.
        /// </summary>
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

        /// <summary>
        /// Customer name of a project.
        /// </summary>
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

        /// <summary>
        /// Location name of a project (e.g.: Croatia, Warsaw, etc.)
        /// </summary>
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

        /// <summary>
        /// Project date/time.
        /// </summary>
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
        
        /// <summary>
        /// LorlaTo application running on a surveyor's computer.
        /// </summary>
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
        /// List of building zones.
        /// </summary>
        public IEnumerable<Zone> Zones => m_Zones.AsReadOnly();

        /// <summary>
        /// Quantity of building zones attached to a project.
        /// </summary>
        public int ZoneCount => m_Zones.Count;

        /// <summary>
        /// Counts snapshots of all zones.
        /// </summary>
        public int SnapshotCount => 
            m_Zones.Count == 0 ? 0 : m_Zones.Sum(o => o.SnapshotCount);

        /// <summary>
        /// Counts heatmaps of all snapshots of all zones.
        /// </summary>
        public int HeatmapCount =>
            m_Zones.Count == 0 ? 0 : m_Zones.Sum(o => o.HeatmapCount);

        /// <summary>
        /// Quantity of render operations performed on a project.
        /// </summary>
        public int RenderOperationCount =>
            m_Zones.Count == 0 ? 0 : m_Zones.Sum(o => o.RenderOperationCount);

        /// <summary>
        /// Counts work elements of all snapshots of all zones.
        /// </summary>
        public int WorkElementCount =>
            m_Zones.Count == 0 ? 0 : m_Zones.Sum(o => o.WorkElementCount);

        /// <summary>
        /// Gets begin time stamp.
        /// </summary>
        public DateTime BeginTime =>
            m_Zones.Count == 0 ? DateTime.MinValue : m_Zones.Min(o => o.BeginTime);

        /// <summary>
        /// Gets end time stamp.
        /// </summary>
        public DateTime EndTime =>
            m_Zones.Count == 0 ? DateTime.MaxValue : m_Zones.Max(o => o.EndTime);

        /// <summary>
        /// Returns a difference between all zone begin time and end time stamps.
        /// </summary>
        public TimeSpan Duration =>
            m_Zones.Count == 0 ? TimeSpan.Zero : m_Zones.Max(o => o.EndTime) - m_Zones.Min(o => o.BeginTime);

        #endregion

        /// <summary>
        /// Initializes a new instance of <see cref="Project"/> class.
        /// </summary>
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
            // All text fields start empty, and every setter refuses null. Logo is the only member
            // that may be null.
            m_Zones = new List<Zone>();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or
        /// resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (m_IsDisposed == false)
            {
                m_IsDisposed = true;

                // Zones are disposed before the list is cleared, so each one releases its own
                // children.
                foreach (Zone zone in m_Zones)
                {
                    zone.Dispose();
                }

                m_Zones.Clear();
            }
        }

        /// <summary>
        /// Adds a new building zone to a project.
        /// </summary>
        /// <param name="zone">
        /// Building zone to add.
        /// </param>
        public void Add(Zone zone)
        {
            // A zone is accepted only if it was created with this project as its parent, which
            // keeps Zone.Parent and the Zones list in agreement.
            if (zone == null || ReferenceEquals(zone.Parent, this) == false)
            {
                throw new ParameterException("zone", zone);
            }

            m_Zones.Add(zone);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return $"{nameof(Project)}: {m_Name} :: {m_Zones.Count} zone(s)";
        }
    }
}
