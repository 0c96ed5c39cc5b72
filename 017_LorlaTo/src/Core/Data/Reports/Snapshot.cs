#region Using Directives

using System;
using System.Collections.Generic;
using LorlaTo.Core.AppLogic.Drawing;
using LorlaTo.Core.Data.WiFi;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using LorlaTo.Core.AppLogic;
using BaseFramework.Core.Exceptions;

#endregion

namespace LorlaTo.Core.Data.Reports
{
    /// <summary>
    /// Represents a container for saving survey measurements done at specific Zone and
    /// a set of heatmaps generated from this measurements.
    /// </summary>
    public class Snapshot : IDisposable
    {
        #region Fields

        /// <summary>
        /// Disposing flag.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// The snapshot parent.
        /// </summary>
        private Zone m_Parent;

        /// <summary>
        /// The snapshot mark, each mark is unique in a snapshot parent.
        /// </summary>
        private int m_Mark;

        /// <summary>
        /// The snapshot name.
        /// </summary>
        private string m_Name;

        /// <summary>
        /// The snapshot description.
        /// </summary>
        private string m_Description;

        /// <summary>
        /// The snapshot heatmaps.
        /// </summary>
        private readonly List<Heatmap> m_Heatmaps;

        /// <summary>
        /// The operations for undo/redo.
        /// </summary>
        private readonly List<RenderOperation> m_RenderOperations;

        /// <summary>
        /// The work element count for external snapshot only.
        /// </summary>
        private int m_WorkElementCount;

        /// <summary>
        /// The heatmaps construction began time.
        /// </summary>
        private DateTime m_BeginTime;

        /// <summary>
        /// The heatmaps construction ended time.
        /// </summary>
        private DateTime m_EndTime;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the snapshot parent.
        /// </summary>
        public Zone Parent
        {
            get
            {
                // After Dispose clears the parent, reading this property throws instead of
                // returning null.
                return m_Parent ?? throw new ObjectDisposedException(nameof(Snapshot));
            }
        }

        /// <summary>
        /// Gets the snapshot mark, each mark is unique in snapshot parent.
        /// </summary>
        public int Mark
        {
            get
            {
                // A value of -1 means the mark has not been computed yet; it is computed on first
                // read and then cached.
                if (m_Mark == -1)
                {
                    // The mark is the 1-based position of this snapshot in the parent's list, so
                    // the third snapshot gets 3.
                    int mark = 0;
                    foreach (Snapshot snapshot in m_Parent.Snapshots)
                    {
                        mark += 1;
                        // If this snapshot is not in the parent's list, the loop ends without
                        // assigning, and -1 is returned again on the next read.
                        if (snapshot == this)
                        {
                            // The cached value is not refreshed if the parent's list is later
                            // reordered or shortened.
                            m_Mark = mark;
                            break;
                        }
                    }
                }

                return m_Mark;
            }
        }

        /// <summary>
        /// Gets or sets the snapshot name.
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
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
        /// Gets or sets the snapshot description.
        /// </summary>
        public string Description
        {
            get
            {
                return m_Description;
            }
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
        /// Gets the snapshot heatmaps.
        /// </summary>
        public IEnumerable<Heatmap> Heatmaps
        {
            get
            {
                // The wrapper stops callers from changing the list, but it is a live view, so
                // later Add calls show through it.
                return new ReadOnlyCollection<Heatmap>(m_Heatmaps);
            }
        }

        /// <summary>
        /// Gets the snapshot heatmaps count.
        /// </summary>
        public int HeatmapCount
        {
            get
            {
                return m_Heatmaps.Count;
            }
        }

        /// <summary>
        /// Gets the operations for undo/redo.
        /// </summary>
        public IEnumerable<RenderOperation> RenderOperations
        {
            get
            {
                // The wrapper stops callers from changing the list, but it is a live view, so
                // later Add calls show through it.
                return new ReadOnlyCollection<RenderOperation>(m_RenderOperations);
            }
        }

        /// <summary>
        /// Gets the operations count for undo/redo.
        /// </summary>
        public int RenderOperationCount
        {
            get
            {
                return m_RenderOperations.Count;
            }
        }

        /// <summary>
        /// Gets or sets the work element count for external snapshot only.
        /// </summary>
        public int WorkElementCount
        {
            get
            {
                return m_WorkElementCount;
            }
            set
            {
                // Zero is allowed and is the initial value; only negative counts are rejected.
                if (value < 0)
                {
                    throw new PropertyAssignmentException(value, "WorkElementCount");
                }

                m_WorkElementCount = value;
            }
        }

        /// <summary>
        /// Gets or sets the heatmaps construction began time.
        /// </summary>
        public DateTime BeginTime
        {
            get
            {
                return m_BeginTime;
            }
            set
            {
                m_BeginTime = value;
            }
        }

        /// <summary>
        /// Gets or sets the heatmaps construction ended time.
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                return m_EndTime;
            }
            set
            {
                m_EndTime = value;
            }
        }

        /// <summary>
        /// Gets the heatmaps construction duration.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                // With the initial MinValue and MaxValue times, this difference spans almost the
                // whole DateTime range until both times are set.
                return m_EndTime - m_BeginTime;
            }
        }

        #endregion

        #region Constructors and destructor

        /// <summary>
        /// Initializes a new instance of the Snapshot object.
        /// </summary>
        /// <param name="parent">The snapshot parent.</param>
        public Snapshot(Zone parent)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            // A value of -1 postpones computing the mark until it is first read, because this
            // snapshot may not be in the parent's list yet.
            m_Mark = -1;
            m_Name = string.Empty;
            m_Description = string.Empty;
            m_Heatmaps = new List<Heatmap>();
            m_RenderOperations = new List<RenderOperation>();
            m_WorkElementCount = 0;
            // The begin time starts at MinValue and the end time at MaxValue, which mark that the
            // build has not yet begun or finished.
            m_BeginTime = DateTime.MinValue;
            m_EndTime = DateTime.MaxValue;
        }

        #endregion

        #region Methods - public

        /// <summary>
        /// Performs destruction of this object with the corresponding deallocation of all used resources.
        /// Disposes all unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // The flag makes repeated Dispose calls do nothing after the first.
            if (!m_IsDisposed)
            {
                // The flag is set before the heatmaps are released, so a nested call to Dispose
                // during cleanup returns at once.
                m_IsDisposed = true;

                // This snapshot owns its heatmaps and disposes of each one before the list is
                // cleared.
                foreach (Heatmap heatmap in m_Heatmaps)
                {
                    heatmap.Dispose();
                }

                m_Heatmaps.Clear();
                m_RenderOperations.Clear();

                // Clearing the parent makes the Parent property throw ObjectDisposedException from
                // now on.
                m_Parent = null;
            }
        }

        /// <summary>
        /// Adds the heatmap object to the snapshot.
        /// </summary>
        /// <param name="heatmap">The heatmap object.</param>
        public void Add(Heatmap heatmap)
        {
            // A heatmap must already name this snapshot as its parent, so the parent link and the
            // list never disagree. A duplicate of the same heatmap is not rejected.
            if (heatmap == null || heatmap.Parent != this)
            {
                throw new ParameterException("heatmap", heatmap);
            }

            m_Heatmaps.Add(heatmap);
        }

        /// <summary>
        /// Adds the operation to the operations list for undo/redo.
        /// </summary>
        /// <param name="operation">The operation.</param>
        public void Add(RenderOperation operation)
        {
            if (operation == null)
            {
                throw new ParameterException("operation", operation);
            }

            // Operations are kept in the order they are added, so the list records the undo/redo
            // history in sequence.
            m_RenderOperations.Add(operation);
        }

        /// <summary>
        /// Returns the string that represents the current Snapshot object state.
        /// </summary>
        /// <returns>The string that represents the current Snapshot object state.</returns>
        public override string ToString()
        {
            // The format gives, for example, "Snapshot: 2.3 :: Floor 1 :: 5 heatmap(s)". It reads
            // the cached field directly, so it prints -1 until Mark has been read once.
            return string.Format("{0}: {1}.{2} :: {3} :: {4} heatmap(s)",
                nameof(Snapshot), m_Parent.Mark, m_Mark,
                m_Name, m_Heatmaps.Count);
        }

        #endregion

    } // Snapshot

} // LorlaTo.Core.Data.Reports
