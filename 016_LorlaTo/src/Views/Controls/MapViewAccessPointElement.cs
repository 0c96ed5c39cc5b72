/*
 * Holds an access point's identifier, name and marker, and tells the base element to redraw
 * whenever the name or marker actually changes. After Dispose, every accessor throws
 * ObjectDisposedException, so callers must drop an instance once it is disposed.
 */
using System;
using BaseFramework.Controls;

namespace LorlaTo.Views.Controls
{
    /// <summary>
    /// Class representing the element of the chart access point.
    /// </summary>
    public class MapViewAccessPointElement : MapViewElement, IDisposable
    {
        #region Private data

        /// <summary>
        /// Has the object been disposed?
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Identifier
        /// </summary>
        private readonly int m_Id;

        /// <summary>
        /// Name
        /// </summary>
        private string m_Name;

        /// <summary>
        /// The appearance of the marker
        /// </summary>
        private Icon m_Marker;
        #endregion

        /// <summary>
        /// Read-only after construction, but still guarded so that a disposed element fails loudly.
        /// </summary>
        public int Id
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_Id;
            }
        }

        public string Name
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_Name;
            }

            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                // Assigning the same string raises nothing, so repeated writes cause no redundant
                // invalidation.
                if (m_Name != value)
                {
                    m_Name = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public Icon Marker
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }
                return m_Marker;
            }

            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                // The object casts force a reference comparison. A null value is ignored, so once
                // a marker is set this setter cannot clear it; only Dispose does.
                if (((object)m_Marker != (object)value) && (value != null))
                {
                    m_Marker = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">Id</param>
        public MapViewAccessPointElement(int id)
        {
            m_IsDisposed = false;
            m_Id = id;
            m_Name = "";
            m_Marker = null;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="prototype">Prototype object</param>
        /// <param name="id">Id</param>
        public MapViewAccessPointElement(MapViewAccessPointElement prototype, int id)
        {
            // The new element gets its own id but takes the prototype's marker reference, so both
            // elements point to the same marker object.
            m_IsDisposed = false;
            m_Id = id;
            m_Name = prototype.m_Name;
            m_Marker = prototype.m_Marker;
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Repeated calls do nothing more: only the first drops the marker reference and sets
            // the flag that makes the accessors throw. No invalidation event is raised.
            if (!m_IsDisposed)
            {
                m_Marker = null;
                m_IsDisposed = true;
            }
        }
        #endregion
    }
}
