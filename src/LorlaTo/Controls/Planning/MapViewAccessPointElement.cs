using System;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Controls;
using BaseFramework.Exceptions;

namespace LorlaTo.Controls.Planning
{
    /// <summary>
    /// Represents a single marker ("pin") on the map.
    /// </summary>
    public class MapViewAccessPointElement : MapViewElement, IDisposable
    {
        /// <summary>
        /// Represents a collection of icons for marked according to state.
        /// </summary>
        public class IconSet
        {
            private readonly Icon m_Normal;
            private readonly Icon m_Selected;

            /// <summary>
            /// Gets the icon for normal state.
            /// </summary>
            public Icon Normal
            {
                get { return m_Normal; }
            }

            /// <summary>
            /// Gets the icon for selected state.
            /// </summary>
            public Icon Selected
            {
                get { return m_Selected; }
            }

            /// <summary>
            /// Initializes a new instance of <b>IconSet</b> class.
            /// </summary>
            /// <param name="normal">The icon for normal state. Cannot be <see langword="null"/>.</param>
            /// <param name="selected">The icon for selected state. Cannot be <see langword="null"/>.</param>
            public IconSet(Icon normal, Icon selected)
            {
                if (normal == null)
                {
                    throw new ParameterException("normal", normal);
                }
                if (selected == null)
                {
                    throw new ParameterException("selected", selected);
                }

                m_Normal = normal;
                m_Selected = selected;
            }
        }

        private bool m_IsDisposed;

        private bool m_IsSelected;

        private readonly int m_Id;
        private readonly MapViewRouterElement m_Parent;
        private string m_Name;
        private IconSet m_MarkerSet;
        private Rect m_Bounds;
        private Geometry m_NameGeometry;

        /// <summary>
        /// Gets the ID of the route owning this marker.
        /// </summary>
        public int Id
        {
            get { return m_Id; }
        }

        /// <summary>
        /// Gets the route owning this marker.
        /// </summary>
        public MapViewRouterElement Parent
        {
            get { return m_Parent; }
        }

        /// <summary>
        /// Gets or sets the route name.
        /// </summary>
        /// <remarks>
        /// Use <see cref="DisplayName"/> property to get the shorten name.
        /// </remarks>
        public string Name
        {
            get { return m_Name; }
            set
            {
                if (m_Name != value)
                {
                    m_Name = value;
                    // The cached name geometry no longer fits the new text, so it is dropped to be
                    // built again on the next draw.
                    m_NameGeometry = null;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Gets the property ready to be displayed on screen.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Names over 32 characters become 31 characters plus an ellipsis, 32 in all, so a
                // 40-character name shows as its first 31 and "…".
                if (!string.IsNullOrEmpty(m_Name) && m_Name.Length > 32)
                {
                    return m_Name.Substring(0, 31) + "…";
                }
                else
                {
                    return m_Name;
                }
            }
        }

        /// <summary>
        /// Gets or sets icon set to be used for this route.
        /// </summary>
        public IconSet MarkerSet
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }
                return m_MarkerSet;
            }
            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }
                // Null is ignored, so once the set has a value it can never be cleared through
                // this setter; assigning the same instance raises no redraw.
                if (!ReferenceEquals(m_MarkerSet, value) && value != null)
                {
                    m_MarkerSet = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this route
        /// is currently selected or not.
        /// </summary>
        public bool IsSelected
        {
            get { return m_IsSelected; }
            set
            {
                if (m_IsSelected != value)
                {
                    m_IsSelected = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets the last calculated bounding rect of current marker.
        /// Will be <see cref="Rect.Empty"/> until current marker is drawn.
        /// </summary>
        public Rect Bounds
        {
            get { return m_Bounds; }
            // Assigning here raises no invalidation, so the renderer can store hit-test data after
            // drawing without causing another draw.
            set { m_Bounds = value; }
        }

        /// <summary>
        /// Gets or sets the last calculated name geometry.
        /// Is <see langword="null"/> until current marker is drawn.
        /// </summary>
        public Geometry NameGeometry
        {
            get { return m_NameGeometry; }
            set { m_NameGeometry = value; }
        }

        /// <summary>
        /// Initializes a new instance of <b>MapViewAccessPointElement</b>
        /// class.
        /// </summary>
        /// <param name="id">
        /// The ID of the route holding this marker.
        /// </param>
        /// <param name="markers">
        /// The custom marker switching between normal and selected
        /// state depending on parent route state.
        /// </param>
        /// <param name="parent">
        /// The route which this marker belongs to.
        /// </param>
        public MapViewAccessPointElement(int id, IconSet markers, MapViewRouterElement parent)
        {
            m_IsDisposed = false;
            m_Id = id;
            m_Name = "";
            // Not checked for null here, unlike the setter, so the marker can start without an
            // icon set.
            m_MarkerSet = markers;
            m_IsSelected = false;
            m_Parent = parent;
            m_Bounds = Rect.Empty;
            m_NameGeometry = null;
        }

        /// <summary>
        /// Initializes a new instance of <b>MapViewAccessPointElement</b> class.
        /// </summary>
        public MapViewAccessPointElement(MapViewAccessPointElement prototype, int id)
        {
            m_IsDisposed = false;
            m_Id = id;
            m_Name = prototype.m_Name;
            m_MarkerSet = prototype.m_MarkerSet;
            m_IsSelected = false;
            // The copy has no parent and starts unselected; the bounds are copied but the name
            // geometry is rebuilt on the next draw.
            m_Bounds = prototype.m_Bounds;
            m_NameGeometry = null;
        }

        /// <summary>
        /// Releases the icon set and the name geometry of this marker.
        /// </summary>
        public override void Dispose()
        {
            // The guard makes repeated calls harmless here, while the base Dispose still runs on
            // every call.
            if (!m_IsDisposed)
            {
                m_MarkerSet = null;
                m_NameGeometry = null;
                m_IsDisposed = true;
            }
            base.Dispose();
        }
    }
}
