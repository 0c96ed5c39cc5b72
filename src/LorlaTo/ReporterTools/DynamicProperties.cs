using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace LorlaTo.ReporterTools
{
    /// <summary>
    /// This class encapsulates a collection of properties included in an <see cref="ReportTypes.ReportRow"/>.
    /// </summary>
    public sealed class DynamicProperties : CustomTypeDescriptor, IEnumerable<DynamicProperty>
    {
        /// <summary>
        /// Gets the number of properties of <see cref="ReportTypes.ReportRow"/>.
        /// </summary>
        /// <value>An Int32 that represents the number of properties of <see cref="ReportTypes.ReportRow"/>.</value>
        public int Count
        {
            get
            {
                return m_Properties.Count;
            }
        }

        /// <summary>
        /// Gets a <see cref="DynamicProperty"/> by an index.
        /// </summary>
        /// <param name="index">An index of the <see cref="DynamicProperty"/>.</param>
        /// <value>A <see cref="DynamicProperty"/> object.</value>
        /// <exception cref="ArgumentOutOfRangeException"/>
        public DynamicProperty this[int index]
        {
            get
            {
                // Valid indexes run from 0 to Count - 1. For example, with 3 entries, index 3
                // throws.
                if ((index < 0) || (m_Properties.Count <= index))
                {
                    throw new ArgumentOutOfRangeException("index", index, "The parameter value is out of range.");
                }

                return m_Properties[index];
            }
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="DynamicProperties"/> class.
        /// </summary>
        public DynamicProperties()
            : base()
        {
            // The 30 is only an initial capacity. The list grows past it as more properties are
            // registered.
            m_Properties = new List<DynamicProperty>(30);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the properties.
        /// </summary>
        public IEnumerator<DynamicProperty> GetEnumerator()
        {
            return m_Properties.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the properties.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Properties.GetEnumerator();
        }

        /// <summary>
        /// Registers a <see cref="DynamicProperty"/> of the <see cref="ReportTypes.ReportRow"/> object.
        /// </summary>
        /// <param name="property">The <see cref="DynamicProperty"/> to be registered.</param>
        /// <exception cref="ArgumentNullException"/>
        public void Register(DynamicProperty property)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property", "The parameter value is null.");
            }

            // Registering or resetting while the collection is being enumerated invalidates the
            // enumerator.
            m_Properties.Add(property);
        }

        /// <summary>
        /// Resets all properties.
        /// </summary>
        public void Reset()
        {
            // After a reset the collection is empty, and a grid showing it lists nothing until
            // properties are registered again.
            m_Properties.Clear();
        }

        /// <summary>
        /// Returns a collection representing the properties for this instance of a component. (From the System.ComponentModel.CustomTypeDescriptor.GetProperties() method)
        /// </summary>
        public override PropertyDescriptorCollection GetProperties()
        {
            // New descriptors are built on each call. They wrap the same registered
            // DynamicProperty objects, so edits persist across calls. The order is registration
            // order.
            return new PropertyDescriptorCollection(m_Properties.Select(o => new DynamicPropertyDescriptor(o)).ToArray());
        }

        /// <summary>
        /// Returns a collection representing the properties for this instance of a component. 
        /// The attributes are not used as a filter. (From the System.ComponentModel.CustomTypeDescriptor.GetProperties(Attribute[]) method)
        /// </summary>
        /// <param name="attributes">An array of attributes; it is ignored.</param>
        /// <returns>A collection representing all properties for this instance of a component.</returns>
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored, so every registered property is returned whatever
            // the caller asks for.
            return GetProperties();
        }

        /// <summary>
        /// Collection of the <see cref="ReportTypes.ReportRow"/> properties
        /// </summary>
        List<DynamicProperty> m_Properties;
    }
}
