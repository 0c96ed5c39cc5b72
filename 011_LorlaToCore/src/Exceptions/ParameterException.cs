using System;
using System.Runtime.Serialization;

namespace LorlaTo.Core.Exceptions
{
    /// <summary>
    /// An exception that is thrown if the "null" is passed as the method parameter value.
    /// </summary>
    [Serializable]
    public class ParameterException : ContractException, ISerializable
    {
        private readonly string m_ParameterName;
        private readonly object? m_Value;

        /// <summary>
        /// Gets a name of the parameter which caused the exception.
        /// </summary>
        public string ParameterName
        {
            get
            {
                return m_ParameterName;
            }
        }

        /// <summary>
        /// Gets the value of the parameter which caused the exception.
        /// </summary>
        public object? Value
        {
            get
            {
                return m_Value;
            }
        }

        /// <summary>
        /// Initializes a new <see cref="ParameterException"/> instance.
        /// </summary>
        public ParameterException(string parameterName, object? value, Exception? innerException = null)
            : this(parameterName, value, $"The parameter '{parameterName}' can't have the specified value ({value ?? "null"}).", innerException)
        {
        }

        /// <summary>
        /// Initializes a new <see cref="ParameterException"/> instance.
        /// </summary>
        protected ParameterException(string parameterName, object? value, string message, Exception? innerException)
            : base(ContractType.ParameterAssignment, message, innerException)
        {
            // Only the name is required; value may be null and is stored as given.
            if (string.IsNullOrEmpty(parameterName))
            {
                // Recursion stops after one level because nameof(parameterName) is never empty.
                throw new ParameterException(nameof(parameterName), parameterName);
            }

            m_ParameterName = parameterName;
            m_Value = value;
        }

        /// <summary>
        /// Initializes a new <see cref="ParameterException"/> instance.
        /// </summary>
        protected ParameterException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
            {
                throw new ParameterException(nameof(info), info);
            }

            m_ParameterName = info.GetString(nameof(ParameterName));
            // Value is serialized as object, so it must itself be serializable or GetObjectData
            // fails.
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
            info.AddValue(nameof(ParameterName), m_ParameterName);
            // Names must match those read in the serialization constructor.
            info.AddValue(nameof(Value), m_Value, typeof(object));
        }

        /// <summary>
        /// Returns a <see cref="string"/> representation of the current exception.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(ParameterException)}: {nameof(ParameterName)} = {m_ParameterName} :: {nameof(Value)} = {m_Value ?? "null"}";
        }
    }
}
