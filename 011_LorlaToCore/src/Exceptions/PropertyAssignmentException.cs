using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace LorlaTo.Core.Exceptions
{
    /// <summary>
    /// An exception that is thrown if the property (DOF, width, etc.) can't be assigned with the specified value.
    /// </summary>
    [Serializable]
    public class PropertyAssignmentException : ContractException, ISerializable
    {
        private readonly string m_PropertyName;
        private readonly object? m_Value;

        /// <summary>
        /// Gets a name of the property which caused the exception.
        /// </summary>
        public string PropertyName
        {
            get
            {
                return m_PropertyName;
            }
        }

        /// <summary>
        /// Gets a value of the property which caused the exception.
        /// </summary>
        public object? Value
        {
            get
            {
                return m_Value;
            }
        }

        /// <summary>
        /// Initializes a new <see cref="PropertyAssignmentException"/> instance.
        /// </summary>
        public PropertyAssignmentException(object? value, [CallerMemberName] string propertyName = "PropertyName")
            : this(value, null, propertyName)
        {
        }

        /// <summary>
        /// Initializes a new <see cref="PropertyAssignmentException"/> instance.
        /// </summary>
        public PropertyAssignmentException(object? value, Exception? innerException, [CallerMemberName] string propertyName = "PropertyName")
            : this(propertyName, value, $"The value ({value ?? "null"}) can't be assigned to the property '{propertyName}'.", innerException)
        {
        }

        /// <summary>
        /// Initializes a new <see cref="PropertyAssignmentException"/> instance.
        /// </summary>
        protected PropertyAssignmentException(string propertyName, object? value, string message, Exception? innerException)
            : base(ContractType.PropertyAssignment, message, innerException)
        {
            // An explicitly passed empty name is rejected; it is reported as a ParameterException,
            // not as this type.
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ParameterException(nameof(propertyName), propertyName);
            }

            m_PropertyName = propertyName;
            m_Value = value;
        }

        /// <summary>
        /// Initializes a new <see cref="PropertyAssignmentException"/> instance.
        /// </summary>
        protected PropertyAssignmentException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
            {
                throw new ParameterException(nameof(info), info);
            }

            m_PropertyName = info.GetString(nameof(PropertyName));
            // Value is read back as object; it must have been serializable when GetObjectData ran.
            m_Value = info.GetValue(nameof(Value), typeof(object));
        }

        /// <summary>
        /// Invokes serialization of the object.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ParameterException(nameof(info), info);
            }

            base.GetObjectData(info, context);
            info.AddValue(nameof(PropertyName), m_PropertyName);
            // Keys must stay in step with the serialization constructor above.
            info.AddValue(nameof(Value), m_Value, typeof(object));
        }

        /// <summary>
        /// Returns a <see cref="string"/> representation of the current exception.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(PropertyAssignmentException)}: {nameof(PropertyName)} = {m_PropertyName} :: {nameof(Value)} = {m_Value ?? "null"}";
        }
    }
}
