using System;
using System.Runtime.Serialization;
using LorlaTo.Localization;

namespace LorlaTo.Core.Exceptions
{
    /// <summary>
    /// Represents exceptions that are related to programming contracts.
    /// Contracts describe required and desired behavior of link between caller and callee.
    /// Developer must make diagnostics using this exception.
    /// </summary>
    public class ContractException : ApplicationException, ISerializable
    {
        private readonly ContractType m_BrokenContractType;
        /// <summary>
        /// Gets the broken contract type.
        /// </summary>
        public ContractType BrokenContractType { get { return m_BrokenContractType; } }

        /// <summary>
        /// Initializes the new instance of <see cref="ContractException"/>.
        /// </summary>
        /// <param name="type">The broken contract type.</param>
        /// <param name="innerException">The inner exception.</param>
        /// <exception cref="ParameterException"><paramref name="type"/> is undefined.</exception>
        public ContractException(ContractType type, Exception innerException = null)
            : this(type, "The programming contract is broken.", innerException)
        {
        }

        /// <summary>
        /// Initializes the new instance of <see cref="ContractException"/>.
        /// </summary>
        /// <param name="type">The broken contract type.</param>
        /// <param name="message">The message that describes the issue.</param>
        /// <param name="innerException">The inner exception.</param>
        /// <exception cref="ParameterException"><paramref name="type"/> is undefined.</exception>
        public ContractException(ContractType type, string message, Exception innerException = null)
            : base(message, innerException)
        {
            // Validates the enum so BrokenContractType is always a defined value. This throws a
            // ParameterException, itself a ContractException.
            if (!Enum.IsDefined(typeof(ContractType), type))
                throw new ParameterException("type", type);

            m_BrokenContractType = type;
        }

        /// <summary>
        /// Initializes the new instance of <see cref="ContractException"/>.
        /// </summary>
        /// <param name="info">Represents the serialized exception.</param>
        /// <param name="context">Represents the streaming context that describes the serialization stream.</param>
        /// <exception cref="ParameterException"><paramref name="info"/> is <c>null</c>.</exception>
        protected ContractException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
                throw new ParameterException("info", info);

            // The key must match the one written in GetObjectData.
            m_BrokenContractType = (ContractType)info.GetValue("BrokenContractType", typeof(ContractType));
        }

        /// <summary>
        /// Populates <i>info</i> object with the data needed to serialize the exception.
        /// </summary>
        /// <param name="info">The serialiation info.</param>
        /// <param name="context">The streaming context.</param>
        /// <exception cref="ParameterException"><paramref name="info"/> is <c>null</c>.</exception>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ParameterException("info", info);

            base.GetObjectData(info, context);
            // The enum is stored with its type so deserialization can read it back.
            info.AddValue("BrokenContractType", m_BrokenContractType, typeof(ContractType));
        }
    }

    /// <summary>
    /// Represents exceptions that describe incorrect value of function or method parameter.
    /// </summary>
    [Serializable()]
    public class ParameterException : ContractException, ISerializable
    {
        private readonly string m_ParameterName;
        private readonly object m_Value;

        /// <summary>
        /// Gets an incorrect parameter name.
        /// </summary>
        public string ParameterName { get { return m_ParameterName; } }

        /// <summary>
        /// Gets an incorrect argument's value.
        /// </summary>
        public object Value { get { return m_Value; } }

        /// <summary>
        /// Initializes the new instance of <see cref="ParameterException"/>.
        /// </summary>
        /// <param name="parameterName">The name of parameter with incorrect value.</param>
        /// <param name="value">The value of the <i>parameterName</i> parameter.</param>
        /// <param name="innerException">The inner exception.</param>
        public ParameterException(string parameterName, object value, Exception innerException = null)
            : this(parameterName, value, $"The parameter '{parameterName}' can't have the specified value.", innerException)
        {
        }

        /// <summary>
        /// Initializes the new instance of <see cref="ParameterException"/>.
        /// </summary>
        /// <param name="parameterName">The name of parameter with incorrect value.</param>
        /// <param name="value">The value of the <i>parameterName</i> parameter.</param>
        /// <param name="message">The message that describes the issue.</param>
        /// <param name="innerException">The inner exception.</param>
        /// <exception cref="ParameterException"><paramref name="parameterName"/> is <c>null</c> or <i>string.Empty</i>.</exception>
        protected ParameterException(string parameterName, object value, string message, Exception innerException)
            : base(ContractType.ParameterAssignment, message, innerException)
        {
            // An empty name is rejected by recursing with the fixed name "parameterName". That
            // name is not empty, so the recursion stops after one level.
            if (string.IsNullOrEmpty(parameterName))
                throw new ParameterException("parameterName", parameterName);

            m_ParameterName = parameterName;
            m_Value = value;
        }

        /// <summary>
        /// Initializes the new instance of <see cref="ParameterException"/>.
        /// </summary>
        /// <param name="info">Represents the serialized exception.</param>
        /// <param name="context">Represents the streaming context that describes the serialization stream.</param>
        /// <exception cref="ParameterException"><paramref name="info"/> is <c>null</c>.</exception>
        protected ParameterException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
                throw new ParameterException("info", info);

            // Keys must match those written in GetObjectData.
            m_ParameterName = info.GetString("ParameterName");
            m_Value = info.GetValue("Value", typeof(object));
        }

        /// <summary>
        /// Populates <i>info</i> object with the data needed to serialize the exception.
        /// </summary>
        /// <param name="info">The serialiation info.</param>
        /// <param name="context">The streaming context.</param>
        /// <exception cref="ParameterException"><paramref name="info"/> is <c>null</c>.</exception>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ParameterException("info", info);

            base.GetObjectData(info, context);
            info.AddValue("ParameterName", m_ParameterName);
            // Value is stored as object. It deserializes only if its runtime type is serializable.
            info.AddValue("Value", m_Value, typeof(object));
        }
    }
}
