/*
 * Ties a heatmap to the Snapshot that owns it, and adds a 1-based Mark for its position in that
 * snapshot's Heatmaps, worked out lazily like the other marks. Dispose lets HeatmapBase dispose
 * the access points first, and then drops the snapshot link. ToString builds a dotted position
 * path from the marks of the snapshot's parent, the snapshot and this heatmap.
 */
using System;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using LorlaTo.Properties;

namespace LorlaTo.Models.Reports.Data
{
    /// <summary>
    /// This class provide access to heatmap information that should be used for quick report.
    /// </summary>
    public class Heatmap : HeatmapBase
    {
        private bool m_IsDisposed;
        private Snapshot m_Parent;
        private int m_Mark;
        private bool m_HasPerAccessPointImages;
        private string m_PerAccessPointImagesPath;



        public Snapshot Parent
        {
            get => m_Parent ?? throw new ObjectDisposedException("Heatmap");
        }

        /// <summary>
        /// Gets a sequence number of a heatmap within the snapshot. Starts from 1.
        /// </summary>
        public int Mark
        {
            get
            {
                // Scans the parent snapshot's Heatmaps by reference and caches the 1-based index.
                // For example, the second heatmap of a snapshot gets Mark 2.
                if (m_Mark == -1)
                {
                    var i = 0;
                    foreach (var hc in m_Parent.Heatmaps)
                    {
                        ++i;
                        if (hc == this)
                        {
                            m_Mark = i;
                            break;
                        }
                    }
                }

                return m_Mark;
            }
        }

        public bool HasPerAccessPointImages
        {
            get => m_HasPerAccessPointImages;
            set => m_HasPerAccessPointImages = value;
        }

        public string PerAccessPointImagesPath
        {
            get => m_PerAccessPointImagesPath;
            set => m_PerAccessPointImagesPath = value;
        }



        public Heatmap(Snapshot parent)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_Mark = -1;
            m_HasPerAccessPointImages = false;
            m_PerAccessPointImagesPath = null;
        }



        public override void Dispose()
        {
            // The base call runs even if this object was already disposed, which is harmless
            // because the base keeps its own flag. The parent link is cleared after the access
            // points are disposed.
            base.Dispose();
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;
                m_Parent = null;
            }
        }



        public override string ToString()
        {
            // Uses the raw m_Mark field, so the last part reads -1 until Mark has been read. For
            // example, marks 2, 1 and 3 give "2.1.3".
            return $"{DebuggerDisplayHelper.GetDebugName(this).And($"{m_Parent.Parent.Mark}.{m_Parent.Mark}.{m_Mark}").And(Name).And($"{AccessPointCount} access point(s)")}";
        }
    }
}
