using System;
using System.Collections.Generic;

using LorlaTo.Core.Survey;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Survey.Export.PDF
{
    /// <summary>
    /// Represents a visualization.
    /// </summary>
    public class Visualization
    {
        #region Private fields

        private VisualizationType m_Type;

        private string m_Name;

        private bool m_IsChecked;

        private bool m_HasPerNetworkImages;

        private bool m_HasPerFrequencyBandImages;

        private readonly List<Property> m_VisualizationProperties;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        public VisualizationType Type
        {
            get { return m_Type; }
            set
            {
                // Rejects integer values cast to VisualizationType that match no declared member.
                if (!Enum.IsDefined(typeof(VisualizationType), value))
                {
                    throw new PropertyAssignmentException(value, "Type");
                }

                m_Type = value;
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set
            {
                // Null is rejected so report code can rely on Name being non-null; an empty name
                // is still allowed.
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Name");
                }

                m_Name = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is checked.
        /// </summary>
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set { m_IsChecked = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has per network images.
        /// </summary>
        public bool HasPerNetworkImages
        {
            get { return m_HasPerNetworkImages; }
            set { m_HasPerNetworkImages = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has per frequency band images.
        /// </summary>
        public bool HasPerFrequencyBandImages
        {
            get { return m_HasPerFrequencyBandImages; }
            set { m_HasPerFrequencyBandImages = value; }
        }

        /// <summary>
        /// Gets the visualization properties.
        /// </summary>
        public IReadOnlyList<Property> Properties { get { return m_VisualizationProperties; } }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Visualization"/> class.
        /// </summary>
        public Visualization()
        {
            m_Type = VisualizationType.Signal;
            // Placeholder name until the caller assigns one.
            m_Name = "VISUALIZATION_NAME";
            m_IsChecked = true;
            m_HasPerNetworkImages = false;
            m_HasPerFrequencyBandImages = false;
            m_VisualizationProperties = new List<Property>();
        }

        /// <summary>
        /// Adds the property.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public void AddProperty(string name, string value)
        {
            // These checks duplicate the ones in the Property constructor, so both report the same
            // parameter names before the list is touched; a failed call leaves the list unchanged.
            if (name == null)
            {
                throw new ParameterException("name", name);
            }
            if (value == null)
            {
                throw new ParameterException("value", value);
            }

            var property = new Property(name, value);
            // Duplicate names are not detected; every call appends a new entry.
            m_VisualizationProperties.Add(property);
        }
    }
}
