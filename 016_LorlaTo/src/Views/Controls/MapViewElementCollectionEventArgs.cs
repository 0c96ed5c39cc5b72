using System;
using System.Collections.Generic;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Views.Controls
{
    /// <summary>
    /// Class representing the event of creating a collection of elements.
    /// </summary>
    public class MapViewElementCollectionEventArgs : EventArgs
    {
        #region Private data
        /// <summary>
        /// The collection that was created or destroyed.
        /// </summary>
        private readonly List<MapViewElement> m_Elements;
        #endregion

        #region Properties
        /// <summary>
        /// The collection that was created or destroyed.
        /// </summary>
        public List<MapViewElement> Elements
        {
            get
            {
                return m_Elements;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="elements">The collection that was created or destroyed.</param>
        public MapViewElementCollectionEventArgs(List<MapViewElement> elements)
        {
            // A null list or any null entry is rejected, so handlers can iterate without null
            // checks. An empty list is allowed.
            if (elements == null)
            {
                throw new ParameterException("elements", elements);
            }
            foreach (MapViewElement element in elements)
            {
                if (element == null)
                {
                    throw new ParameterException("elements", elements);
                }
            }
            // The list is stored by reference, not copied, so later changes by the caller or
            // handlers are visible through Elements.
            m_Elements = elements;
        }
        #endregion

        #region Overrides
        public override string ToString()
        {
            // The list is formatted through its own ToString, which prints its type name rather
            // than its contents.
            return string.Format("{0}: {1} = {2}",
                "MapViewElementCollectionEventArgs",
                "Elements", m_Elements);
        }
        #endregion
    }
}
