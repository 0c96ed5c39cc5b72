using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace LorlaTo.Core.Exceptions
{
    /// <summary>
    /// The exception thrown when setting the value to a property fails.
    /// </summary>
    [Serializable]
    public class PropertyAssignmentException: ContractException, ISerializable
    {
        /// <summary>
        /// The name of the property that failed to initialize.
        /// </summary>
        private readonly string m_PropertyName;
        /// <summary>
        /// The value that failed to assign to the specified property.
        /// </summary>
        private readonly object m_Value;

        /// <summary>
        /// Gets the name of the property that failed to initialize.
        /// </summary>
        /// <returns>The name of the property that failed to initialize.</returns>
        public string PropertyName
        {
            get { return m_PropertyName; }
        }

        /// <summary>
        /// Gets the value that failed to assign to the specified property.
        /// </summary>
        /// <returns>The value that failed to assign to the specified property.</returns>
        public object Value
        {
            get { return m_Value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyAssignmentException"/> class with the specified value and property name.
        /// </summary>
        /// <param name="value">
        /// The value that failed to assign to the property.
        /// </param>
        /// <param name="propertyName">
        /// The name of the property that failed to initialize.
        /// The default value is obtained using <see cref="CallerMemberNameAttribute"/>.
        /// </param>
        public PropertyAssignmentException(object value, [CallerMemberName]string propertyName = "PropertyName")
            : this(value, null, propertyName)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyAssignmentException"/> class with the specified value, inner exception and property name.
        /// </summary>
        /// <param name="value">
        /// The value that failed to assign to the property.
        /// </param>
        /// <param name="propertyName">
        /// The name of the property that failed to initialize.
        /// The default value is obtained using <see cref="CallerMemberNameAttribute"/>.
        /// </param>
        /// <param name="innerException">The error that is the cause of this exception; if none null.</param>
        public PropertyAssignmentException(object value, Exception innerException, [CallerMemberName]string propertyName = "PropertyName")
            : this(propertyName, value, String.Format("The value can't be assigned to the property '{0}'.", propertyName), innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyAssignmentException"/> class with the specified property name, value, message and inner exception.
        /// </summary>
        /// <param name="propertyName">The name of the property that failed to initialize.</param>
        /// <param name="value">The value that failed to assign to the property.</param>
        /// <param name="message">The error message that explains the reason for this exception.</param>
        /// <param name="innerException">The error that is the cause of this exception; if none null.</param>
        /// <exception cref="ParameterException">
        /// <paramref name="propertyName"/> is <c>null</c> or empty string.
        /// </exception>
        protected PropertyAssignmentException(string propertyName, object value, string message, Exception innerException)
            : base(ContractType.PropertyAssignment, message, innerException)
        {
            // The public overloads fill this name from CallerMemberName. It can be empty only when
            // a caller passes an explicit null or empty string, and then construction fails with
            // ParameterException instead.
            if (String.IsNullOrEmpty(propertyName))
                throw new ParameterException("propertyName", propertyName);

            m_PropertyName = propertyName;
            m_Value = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyAssignmentException"/> class serialized data.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        /// <exception cref="ParameterException">
        /// <paramref name="info"/> is <c>null</c>.
        /// </exception>
        protected PropertyAssignmentException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
                throw new ParameterException("info", info);

            // These keys must stay the same as the ones written in GetObjectData. A renamed key
            // makes deserialization of earlier data fail.
            m_PropertyName = info.GetString("PropertyName");
            // Value is typed as object, so its runtime type must itself be serializable for the
            // exception to round-trip.
            m_Value = info.GetValue("Value", typeof(object));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ParameterException("info", info);

            // Base data is written first, then the two fields under the keys that the
            // serialization constructor reads back.
            base.GetObjectData(info, context);
            info.AddValue("PropertyName", m_PropertyName);
            info.AddValue("Value", m_Value, typeof(object));
        }
    }
}
