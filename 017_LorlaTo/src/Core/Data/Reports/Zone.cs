/*
 * Holds one zone of a Project: its name, description and map dimensions, plus the snapshots
 * recorded for it. Counts are sums of each snapshot's counts. The time range runs from the
 * earliest snapshot begin to the latest snapshot end. Add accepts only snapshots already created
 * with this zone as parent, and the zone disposes them when it is disposed. After Dispose, reading
 * Parent throws ObjectDisposedException.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Reports
{
    public class Zone : IDisposable
    {
        private bool m_IsDisposed;
        /// <summary>
        /// Set in the constructor and cleared only by Dispose, so null here means the zone is
        /// disposed.
        /// </summary>
        private Project m_Parent;
        /// <summary>
        /// Holds -1 until Mark is first read, then the 1-based position in the parent's Zones.
        /// </summary>
        private int m_Mark;
        private string m_Name;
        private string m_Description;
        private double m_MapWidth;
        private double m_MapHeight;
        private string m_MapUnits;

        /// <summary>
        /// Owned by this zone: Dispose disposes each snapshot.
        /// </summary>
        private readonly List<Snapshot> m_Snapshots;

        public Project Parent
        {
            get => m_Parent ?? throw new ObjectDisposedException(nameof(Zone));
        }

        public int Mark
        {
            get
            {
                // Computed once and then cached, so later reordering of the parent's Zones is not
                // reflected. For example, the third zone in Zones gets 3. A zone not found in
                // Zones stays -1 and is searched again on the next read.
                if (m_Mark == -1)
                {
                    var ctr = 0;
                    foreach (var z in m_Parent.Zones)
                    {
                        ctr++;
                        if (z != this)
                            continue;

                        m_Mark = ctr;
                        break;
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
                // Null is rejected. The empty string, which is the initial value, is allowed;
                // Description and MapUnits follow the same rule.
                if (value == null)
                    throw new PropertyAssignmentException(value, nameof(Name));

                m_Name = value;
            }
        }

        public string Description
        {
            get => m_Description;
            set
            {
                if (value == null)
                    throw new PropertyAssignmentException(value, nameof(Description));

                m_Description = value;
            }
        }

        public double MapWidth
        {
            get => m_MapWidth;
            set
            {
                // Negative sizes are rejected. Zero, which is the initial value, is allowed;
                // MapHeight follows the same rule.
                if (value < 0)
                    throw new PropertyAssignmentException(value, nameof(MapWidth));

                m_MapWidth = value;
            }
        }

        public double MapHeight
        {
            get => m_MapHeight;
            set
            {
                if (value < 0)
                    throw new PropertyAssignmentException(value, nameof(MapHeight));

                m_MapHeight = value;
            }
        }

        public string MapUnits
        {
            get => m_MapUnits;
            set
            {
                if (value == null)
                    throw new PropertyAssignmentException(value, nameof(MapUnits));

                m_MapUnits = value;
            }
        }

        public IEnumerable<Snapshot> Snapshots
        {
            // Read-only view over the live list rather than a copy, so later Add calls show
            // through it.
            get => new ReadOnlyCollection<Snapshot>(m_Snapshots);
        }

        public int SnapshotCount
        {
            get => m_Snapshots.Count;
        }

        public int HeatmapCount
        {
            get
            {
                if (m_Snapshots.Count == 0)
                    return 0;

                return m_Snapshots.Sum(o => o.HeatmapCount);
            }
        }

        public int RenderOperationCount
        {
            get
            {
                if (m_Snapshots.Count == 0)
                    return 0;

                return m_Snapshots.Sum(o => o.RenderOperationCount);
            }
        }

        public int WorkElementCount
        {
            get
            {
                if (m_Snapshots.Count == 0)
                    return 0;

                return m_Snapshots.Sum(o => o.WorkElementCount);
            }
        }

        public DateTime BeginTime
        {
            get
            {
                // Min on an empty sequence would throw, so an empty zone returns DateTime.MinValue
                // here. EndTime likewise returns MaxValue.
                if (m_Snapshots.Count == 0)
                    return DateTime.MinValue;

                return m_Snapshots.Min(o => o.BeginTime);
            }
        }

        public DateTime EndTime
        {
            get
            {
                if (m_Snapshots.Count == 0)
                    return DateTime.MaxValue;

                return m_Snapshots.Max(o => o.EndTime);
            }
        }

        public TimeSpan Duration
        {
            get
            {
                if (m_Snapshots.Count == 0)
                    return TimeSpan.Zero;

                // Measures from the earliest begin to the latest end, so gaps between snapshots
                // count. For example, 10:00 to 10:30 and 11:00 to 11:15 give 1 hour 15 minutes.
                return m_Snapshots.Max(o => o.EndTime) - m_Snapshots.Min(o => o.BeginTime);
            }
        }

        public Zone(Project parent)
        {
            if (parent == null)
                throw new ParameterException(nameof(parent), parent, null);

            m_IsDisposed = false;
            m_Parent = parent;
            m_Mark = -1;
            m_Name = string.Empty;
            m_Description = string.Empty;
            m_MapWidth = 0d;
            m_MapHeight = 0d;
            m_MapUnits = string.Empty;
            m_Snapshots = new List<Snapshot>();
        }

        public void Dispose()
        {
            // Repeat calls do nothing.
            if (m_IsDisposed)
                return;

            m_IsDisposed = true;
            foreach (var snp in m_Snapshots)
                snp.Dispose();

            m_Snapshots.Clear();
            m_Parent = null;
        }

        public void Add(Snapshot snapshot)
        {
            // The snapshot must already name this zone as its parent. Add only appends it to the
            // list and does not check for duplicates.
            if (snapshot == null || snapshot.Parent != this)
                throw new ParameterException(nameof(snapshot), snapshot, null);

            m_Snapshots.Add(snapshot);
        }

        public override string ToString()
        {
            // Uses the m_Mark field directly, so it shows -1 until Mark has been read.
            return $"{nameof(Zone)}: {m_Mark} :: {m_Name} :: {m_Snapshots.Count} snapshot(s)";
        }
    }
}
