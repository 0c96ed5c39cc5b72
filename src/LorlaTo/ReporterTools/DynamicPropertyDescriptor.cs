using System;
using System.ComponentModel;

namespace LorlaTo.ReporterTools
{
    /// <summary>
    /// <see cref="PropertyDescriptor"/> class.
    /// </summary>
    public sealed class DynamicPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// Gets the type of the component this property is bound to. (From the System.ComponentModel.PropertyDescriptor.ComponentType property)
        /// </summary>
        /// <value>A Type that represents the type of component to which this property is bound.</value>
        public override Type ComponentType
        {
            get
            {
                // Descriptors are only ever produced by DynamicProperties.GetProperties, so the
                // owning component type is that collection.
                return typeof(DynamicProperties);
            }
        }

        /// <summary>
        /// When overridden in a derived class, gets the type of the property. (From the System.ComponentModel.PropertyDescriptor.PropertyType property)
        /// </summary>
        /// <value>A Type that represents the type of the property.</value>
        public override Type PropertyType
        {
            get
            {
                // Values of any type can be held, so the declared type is object for every entry
                // whatever the runtime value is.
                return typeof(object);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this property is read-only. (From the System.ComponentModel.PropertyDescriptor.IsReadOnly property)
        /// </summary>
        /// <value>true if the property is read-only; otherwise, false.</value>
        public override bool IsReadOnly
        {
            get
            {
                return m_Property.IsReadOnly;
            }
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="DynamicPropertyDescriptor"/> class.
        /// </summary>
        /// <param name="property">The <see cref="DynamicProperty"/> object.</param>
        /// <exception cref="ArgumentNullException"/>
        public DynamicPropertyDescriptor(DynamicProperty property)
            : base(property.Name, property.Attributes)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property", "The parameter value is null.");
            }

            // The descriptor keeps a reference rather than a copy, so it stays tied to one entry
            // for as long as it lives.
            m_Property = property;
        }

        /// <summary>
        /// When overridden in a derived class, returns whether resetting an object changes its value. (From the System.ComponentModel.PropertyDescriptor.CanResetValue(System.Object) method)
        /// </summary>
        /// <param name="component">The component to test for reset capability.</param>
        /// <returns>true if resetting the component changes its value; otherwise, false.</returns>
        public override bool CanResetValue(object component)
        {
            // The grid offers Reset only for editable entries. That keeps ResetValue from clearing
            // a read-only value through the grid.
            return !m_Property.IsReadOnly;
        }

        /// <summary>
        /// When overridden in a derived class, determines a value indicating whether the value of this property needs to be persisted. (From the System.ComponentModel.PropertyDescriptor.ShouldSerializeValue(System.Object) method)
        /// </summary>
        /// <param name="component">The component with the property to be examined for persistence.</param>
        /// <returns>true if the property should be persisted; otherwise, false.</returns>
        public override bool ShouldSerializeValue(object component)
        {
            // Returning false means the grid never treats a value as changed from its default, so
            // it never shows values in bold.
            return false;
        }

        /// <summary>
        /// When overridden in a derived class, gets the current value of the property on a component. (From the System.ComponentModel.PropertyDescriptor.GetValue(System.Object) method)
        /// </summary>
        /// <param name="component">The component with the property for which to retrieve the value.</param>
        /// <returns>The value of a property for a given component.</returns>
        public override object GetValue(object component)
        {
            // The component argument is ignored. The value lives in the wrapped DynamicProperty,
            // so every caller reads and writes the same slot.
            return m_Property.Value;
        }

        /// <summary>
        /// When overridden in a derived class, sets the value of the component to a different value. (From the System.ComponentModel.PropertyDescriptor.SetValue(System.Object,System.Object) method)
        /// </summary>
        /// <param name="component">The component with the property value that is to be set.</param>
        /// <param name="value">The new value.</param>
        public override void SetValue(object component, object value)
        {
            // Writes go straight into the DynamicProperty that was registered, so grid edits are
            // visible through the collection with no copy-back step.
            m_Property.Value = value;
        }

        /// <summary>
        /// When overridden in a derived class, resets the value for this property of the component to the default value. (From the System.ComponentModel.PropertyDescriptor.ResetValue(System.Object) method)
        /// </summary>
        /// <param name="component">The component with the property value that is to be reset to the default value.</param>
        public override void ResetValue(object component)
        {
            // There is no stored default, so a reset always clears the value to null rather than
            // restoring the constructor value.
            m_Property.Value = null;
        }

        /// <summary>
        /// Object that describes a property of an <see cref="ReportTypes.ReportRow"/> object.
        /// </summary>
        private DynamicProperty m_Property;
    }
}
