/*
 * Keeps an ordered list of bitmap elements plus optional heatmap and background bounds, with a
 * one-way freeze that blocks further changes. Callers add images with PushImage, set the bounds,
 * then call Freeze. Dispose disposes every element, after which enumeration, pushes, bound changes
 * and Freeze throw ObjectDisposedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Heatmaps.Render {

    public class ImageSet : IReadOnlyCollection<ImageSetElement>, IDisposable {
        #region Fields
        private Boolean m_IsDisposed;
        private readonly List<ImageSetElement> m_Images;
        private Rect? m_PictureBounds;
        private Rect? m_BackgroundBounds;
        private Boolean m_IsFrozen;
        #endregion


        #region Properties
        public Int32 Count => m_Images.Count;

        public Boolean IsFrozen => m_IsFrozen;

        /// <summary>
        /// Backed by m_PictureBounds. It can be read in any state, but setting it throws once the
        /// set is disposed or frozen.
        /// </summary>
        public Rect? HeatmapBounds {
            get => m_PictureBounds;
            set {
                if (m_IsDisposed)
                    throw new ObjectDisposedException(nameof(ImageSet));
                if (m_IsFrozen)
                    throw new StateException("Object is frozen.");

                m_PictureBounds = value;
            }
        }

        public Rect? BackgroundBounds {
            get => m_BackgroundBounds;
            set {
                if (m_IsDisposed)
                    throw new ObjectDisposedException(nameof(ImageSet));
                if (m_IsFrozen)
                    throw new StateException("Object is frozen.");

                m_BackgroundBounds = value;
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// A negative capacity throws ParameterException, and both bounds start as null.
        /// </summary>
        public ImageSet(Int32 capacity = 20) {
            if (capacity < 0)
                throw new ParameterException(nameof(capacity), capacity);

            m_IsDisposed = false;

            m_Images = new List<ImageSetElement>();
            m_IsFrozen = false;
            m_PictureBounds = null;
        }

        /// <summary>
        /// The set owns its elements: each one is disposed and the list is cleared, so Count
        /// becomes 0. A second call does nothing.
        /// </summary>
        public void Dispose() {
            if (!m_IsDisposed) {
                foreach (ImageSetElement image in m_Images)
                    image.Dispose();
                m_Images.Clear();
                m_IsDisposed = true;
            }
        }
        #endregion

        #region Implementation of 'IEnumerable<ImageSetElement>' interface
        public IEnumerator<ImageSetElement> GetEnumerator() {
            if (m_IsDisposed)
                throw new ObjectDisposedException(nameof(ImageSet));

            return m_Images.GetEnumerator();
        }
        #endregion

        #region Implementation of 'IEnumerable' interface
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        #endregion

        /// <summary>
        /// Wraps the bitmap in a new ImageSetElement after checking disposal first, then null, then
        /// the frozen state.
        /// </summary>
        public void PushImage(Bitmap image) {
            #region Argument check

            if (m_IsDisposed)
                throw new ObjectDisposedException(nameof(ImageSet));
            if (image == null)
                throw new ParameterException(nameof(image), image);
            if (m_IsFrozen)
                throw new StateException("Object is frozen.");
            #endregion

            m_Images.Add(new ImageSetElement(image));
        }

        /// <summary>
        /// Freezing is one-way because nothing resets m_IsFrozen, yet Dispose still works on a
        /// frozen set.
        /// </summary>
        public void Freeze() {
            if (m_IsDisposed)
                throw new ObjectDisposedException(nameof(ImageSet));

            m_IsFrozen = true;
        }

        #region Overrides of Object
        public override String ToString() {
            return (String)DebuggerDisplayHelper.GetDebugName(this)
                .And(String.Format("{0} layer(s)", m_Images.Count))
                .AndNamed("IsFrozen", m_IsFrozen);
        }
        #endregion
    }
}
