namespace LorlaTo.Reports.Data
{
    using System;
    using BaseFramework.Core.Exceptions;

    /// <summary>
    /// Represents a heatmap.
    /// </summary>
    public class Heatmap : HeatmapBase
    {
        /// <summary>
        /// True if Heatmap has been disposed.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Parent snapshot.
        /// </summary>
        private Snapshot m_Parent;

        /// <summary>
        /// Heatmap mark.
        /// </summary>
        private int m_Mark;

        /// <summary>
        /// True if heatmap has per access point images, false otherwise.
        /// </summary>
        private bool m_HasPerAccessPointImages;

        /// <summary>
        /// Path to per access point images.
        /// </summary>
        private string m_PerAccessPointImagesPath;

        #region Properties

        /// <summary>
        /// Parent snapshot.
        /// </summary>
        public Snapshot Parent
        {
            get
            {
                if (m_Parent == null)
                {
                    throw new ObjectDisposedException("Heatmap");
                }

                return m_Parent;
            }
        }

        /// <summary>
        /// Heatmap mark.
        /// </summary>
        public int Mark
        {
            get
            {
                // The mark is the heatmap's 1-based position among its snapshot's heatmaps,
                // computed lazily and cached. It stays -1 if the heatmap is not in the list.
                if (m_Mark == -1)
                {
                    int tmp = 0;

                    foreach (Heatmap heatmap in m_Parent.Heatmaps)
                    {
                        tmp++;

                        if (ReferenceEquals(heatmap, this))
                        {
                            m_Mark = tmp;
                            break;
                        }
                    }
                }

                return m_Mark;
            }
        }

        /// <summary>
        /// True if heatmap has per access point images, false otherwise.
        /// </summary>
        public bool HasPerAccessPointImages
        {
            get => m_HasPerAccessPointImages;
            set => m_HasPerAccessPointImages = value;
        }

        /// <summary>
        /// Path to per access point images.
        /// </summary>
        public string PerAccessPointImagesPath
        {
            get => m_PerAccessPointImagesPath;
            set => m_PerAccessPointImagesPath = value;
        }

        #endregion

        /// <summary>
        /// Creates a new instance of <see cref="Heatmap"/> class.
        /// </summary>
        /// <param name="parent">
        /// Parent snapshot.
        /// </param>
        public Heatmap(Snapshot parent)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_Mark = -1;
            // Per-access-point images are off until a caller sets both the flag and the path. The
            // path stays null by default.
            m_HasPerAccessPointImages = false;
            m_PerAccessPointImagesPath = null;
        }

        /// <inheritdoc />
        public override void Dispose()
        {
            // The base class disposes the attached access points first. Only after that is the
            // snapshot link dropped.
            base.Dispose();

            if (m_IsDisposed == false)
            {
                m_IsDisposed = true;
                m_Parent = null;
            }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // This walks the parent and grandparent links to build a zone.snapshot.heatmap label
            // such as "2.1.3". The parent link is read through the field, not the guarded
            // property.
            return string.Concat(nameof(Heatmap), ": ", m_Parent.Parent.Mark, ".", m_Parent.Mark, ".", m_Mark, " :: ",
                Name, " :: ", AccessPointCount, " access point(s)");
        }
    }
}
