/*
 * A heatmap that belongs to one Snapshot. It adds to HeatmapBase a back-reference to that parent,
 * a 1-based position among the parent's heatmaps, and a flag and path for per-access-point images.
 * Disposing it runs the base cleanup and then drops the parent reference, after which Parent
 * throws.
 */
using System;

namespace LorlaTo.Core.Data.Reports {

    public class Heatmap : HeatmapBase {

        private bool m_IsDisposed;
        private Snapshot m_Parent;

        private int m_Mark;

        private bool m_HasPerAccessPointImages;
        private string m_PerAccessPointImagesPath;

        /// <summary>
        /// Throws ObjectDisposedException once Dispose has cleared m_Parent. The constructor
        /// guarantees the field is non-null until then.
        /// </summary>
        public Snapshot Parent {
            get {
                if (m_Parent == null) {
                    throw new ObjectDisposedException("Heatmap");
                }
                return m_Parent;
            }
        }

        /// <summary>
        /// Found lazily: the loop counts the parent's heatmaps until it reaches this instance, so
        /// the third heatmap gets 3. The result is cached in m_Mark. If this heatmap is not in the
        /// list, the value stays -1 and the scan runs again on the next read.
        /// </summary>
        public int Mark {
            get {
                if (m_Mark == -1) {
                    int mark = 0;
                    foreach (var heatmap in m_Parent.Heatmaps) {
                        mark++;
                        if (heatmap != this) {
                            continue;
                        }
                        m_Mark = mark;
                        break;
                    }
                }

                return m_Mark;
            }
        }

        public bool HasPerAccessPointImages {
            get { return m_HasPerAccessPointImages; }
            set { m_HasPerAccessPointImages = value; }
        }

        public string PerAccessPointImagesPath {
            get { return m_PerAccessPointImagesPath; }
            set { m_PerAccessPointImagesPath = value; }
        }

        public Heatmap(Snapshot parent) {
            if (parent == null) {
                throw new BaseFramework.Core.Exceptions.ParameterException("parent", parent);
            }
            m_IsDisposed = false;
            m_Parent = parent;
            // -1 marks Mark as not yet computed.
            m_Mark = -1;
            m_HasPerAccessPointImages = false;
            m_PerAccessPointImagesPath = null;
        }

        /// <summary>
        /// The base call comes first and keeps its own flag, so calling Dispose twice is harmless
        /// here too.
        /// </summary>
        public override void Dispose() {
            base.Dispose();
            if (!m_IsDisposed) {
                m_IsDisposed = true;
                m_Parent = null;
            }
        }

        /// <summary>
        /// Prints m_Mark directly rather than Mark, so it shows -1 until Mark has been read at
        /// least once.
        /// </summary>
        public override string ToString() {
            return string.Format("{0}: {1}.{2}.{3} :: {4} :: {5} access point(s)", new object[]  {
                "Heatmap",
                m_Parent.Parent.Mark,
                m_Parent.Mark,
                m_Mark,
                Name,
                AccessPointCount
            });
        }

    }

}
