using System;
using System.ComponentModel;

namespace LorlaTo.ReporterTools
{
    /// <summary>
    /// This class describes a named and typed property of an <see cref="ReportTypes.ReportRow"/> object.
    /// </summary>
    public sealed class DynamicProperty
    {
        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <value>A String that represents the property name.</value>
        public string Name
        {
            // The name is stored as a DisplayNameAttribute, so the text the grid shows and the
            // descriptor's name are always the same string.
            get
            {
                return m_AttrDisplayName.DisplayName;
            }
        }
        
        /// <summary>
        /// Gets the name of the category to which the member belongs, as specified in the <see cref="CategoryAttribute"/>.
        /// </summary>
        /// <value>The category name of the member. (From the System.ComponentModel.CategoryAttribute.Category)</value>
        public string Category
        {
            get
            {
                return m_AttrCategory.Category;
            }            
        }

        /// <summary>
        /// Gets a value indicating whether this property is read-only.
        /// </summary>
        /// <value>true if the property is read-only; false if the property is read/write.</value>
        public bool IsReadOnly
        {
            get
            {
                return m_AttrReadOnly.IsReadOnly;
            }
        }

        /// <summary>
        /// Gets or sets the value of the property.
        /// </summary>
        /// <value>An object that represents the value of the property.</value>
        public object Value
        {
            get
            {
                return m_Value;
            }

            // The read-only flag is not checked here. It only tells the grid not to offer editing,
            // so code can still assign through this setter.
            set
            {
                m_Value = value;
            }
        }

        /// <summary>
        /// Gets an array of the attributes.
        /// </summary>
        /// <value>An array of type Attribute that provides the attributes for this property. By default, this is an empty array.</value>
        public Attribute[] Attributes
        {
            get
            {
                // A new array is built on every call, so replacing its items never changes this
                // property. The attribute objects inside are the stored ones.
                return new Attribute[]
                {
                    m_AttrDisplayName,
                    m_AttrCategory,
                    m_AttrReadOnly
                };
            }
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="DynamicProperty"/> class.
        /// </summary>
        /// <param name="propertyName">The name of the property</param>
        /// <param name="value">The property value</param>
        /// <param name="category">The name of the category to which the member belongs</param>
        /// <param name="readOnly">Property is editable in propery grid control</param>
        /// <exception cref="ArgumentNullException"/>
        public DynamicProperty(string propertyName, object value, string category = null, bool readOnly = false)
        {
            // Only the name is required. A null value is accepted and becomes the entry's value.
            if (propertyName == null)
            {
                throw new ArgumentNullException("propertyName", "The parameter value is null.");
            }

            // Duplicate names are not checked here or when registered, so two entries may share a
            // name.
            m_AttrDisplayName = new DisplayNameAttribute(propertyName);
            m_Value = value;
            // A null category falls back to CategoryAttribute.Default, which the grid shows under
            // its generic "Misc" group.
            m_AttrCategory = ((category == null) ? CategoryAttribute.Default : new CategoryAttribute(category));
            m_AttrReadOnly = new ReadOnlyAttribute(readOnly);
        }

        /// <summary>
        /// Displays property name
        /// </summary>
        private DisplayNameAttribute m_AttrDisplayName;
        
        /// <summary>
        /// The category
        /// </summary>
        private CategoryAttribute m_AttrCategory;
        
        /// <summary>
        /// Specifies if the property of the object is read-only
        /// </summary>
        private ReadOnlyAttribute m_AttrReadOnly;
        
        /// <summary>
        /// Property value
        /// </summary>
        private object m_Value;
    }
}
