namespace LorlaTo.Reports.Data
{
    using System;
    using System.Collections.Generic;
    using BaseFramework.Core.Exceptions;
    using LorlaTo.Core.Data;

    /// <summary>
    /// Represents a heatmap base object that contains a heatmap name and an enumeration of
    /// attached access points.
    /// </summary>
    public abstract class HeatmapBase : IDisposable
    {
        /// <summary>
        /// True if Heatmap(4.*) has been disposed.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Heatmap name.
        /// </summary>
        private string m_Name;

        /// <summary>
        /// Render operation.
        /// </summary>
        private RenderOperation m_MapRenderOperation;

        /// <summary>
        /// Heat map legend image as an array of bytes.
        /// </summary>
        private ImageData m_MapLegend;

        /// <summary>
        /// List of attached access points.
        /// </summary>
        private readonly List<AccessPoint> m_AccessPoints;

        /// <summary>
        /// Search parameter for finding a needle access point.
        /// </summary>
        private LorlaTo.Core.Data.AccessPointParameterType m_ParameterType;

        /// <summary>
        /// List of name-value pairs (e.g.: HMap location, SW version, etc.)
        /// </summary>
        private readonly List<Property> m_Properties;

        #region Properties

        /// <summary>
        /// Heatmap name.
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
        /// Render operation.
        /// </summary>
        public RenderOperation MapRenderOperation
        {
            get => m_MapRenderOperation;
            set => m_MapRenderOperation = value;
        }

        /// <summary>
        /// Heat map legend image as an array of bytes.
        /// </summary>
        public ImageData MapLegend
        {
            get => m_MapLegend;
            set => m_MapLegend = value;
        }

        /// <summary>
        /// List of attached access points.
        /// </summary>
        public IEnumerable<AccessPoint> AccessPoints => m_AccessPoints.AsReadOnly();

        /// <summary>
        /// Quantity of a attached access points.
        /// </summary>
        public int AccessPointCount => m_AccessPoints.Count;

        /// <summary>
        /// Search parameter for finding a needle access point.
        /// </summary>
        public AccessPointParameterType ParameterType
        {
            get => m_ParameterType;
            set
            {
                if (!Enum.IsDefined(typeof(AccessPointParameterType), value))
                {
                    throw new PropertyAssignmentException(value, "ParameterType");
                }

                m_ParameterType = value;
            }
        }

        /// <summary>
        /// List of name-value pairs (e.g.: HMap location, SW version, etc.)
        /// </summary>
        public IEnumerable<Property> Properties => m_Properties.AsReadOnly();

        /// <summary>
        /// Quantity of name-value paris.
        /// </summary>
        public int PropertyCount => m_Properties.Count;

        #endregion

        /// <summary>
        /// Initializes a new instance of <see cref="HeatmapBase"/> class.
        /// </summary>
        protected HeatmapBase()
        {
            m_IsDisposed = false;
            m_Name = string.Empty;
            m_MapRenderOperation = null;
            m_MapLegend = null;
            m_AccessPoints = new List<AccessPoint>();
            // Signal is the default search parameter. The setter accepts only defined
            // AccessPointParameterType values.
            m_ParameterType = AccessPointParameterType.Signal;
            m_Properties = new List<Property>();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or
        /// resetting unmanaged resources.
        /// </summary>
        public virtual void Dispose()
        {
            if (m_IsDisposed == false)
            {
                m_IsDisposed = true;

                // Each access point is disposed so it drops its back-reference to this heatmap
                // before the list is cleared.
                foreach (AccessPoint accessPoint in m_AccessPoints)
                {
                    accessPoint.Dispose();
                }
                
                m_AccessPoints.Clear();
                m_Properties.Clear();
            }
        }

        /// <summary>
        /// Adds a new access point to the heat map.
        /// </summary>
        /// <param name="ap">
        /// Access point you need to add.
        /// </param>
        public void Add(AccessPoint ap)
        {
            // Only an access point created for this heatmap can be attached, which keeps the
            // parent links consistent. Reading ap.Parent throws ObjectDisposedException if the
            // access point was already disposed. Duplicates are not checked.
            if (ap == null || ReferenceEquals(ap.Parent, this) == false)
            {
                throw new ParameterException("ap", ap);
            }

            m_AccessPoints.Add(ap);
        }

        /// <summary>
        /// Adds a property name-value pair.
        /// </summary>
        /// <param name="property">
        /// Property to add.
        /// </param>
        public void Add(Property property)
        {
            if (property == null)
            {
                throw new ParameterException("property", property);
            }

            // Properties keep their insertion order. Duplicate names are allowed.
            m_Properties.Add(property);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return $"{nameof(HeatmapBase)}: {m_Name} :: {m_AccessPoints.Count} access point(s)";
        }
    }
}
