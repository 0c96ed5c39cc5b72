using System;
using System.Runtime.Serialization;

namespace LorlaTo.Core.Exceptions
{
    /// <summary>
    /// An exception that is thrown in a situation where the application is used contrary to
    /// its properties and their order values (input contract), for example, a situation where
    /// possible exceptions are thrown for the "null" parameter (either a property or a method
    /// parameter).
    /// </summary>
    [Serializable]
    public class ContractException : ApplicationException, ISerializable
    {
        /// <summary>
        /// Written into and read back from serialization data under the BrokenContractType property
        /// name.
        /// </summary>
        private readonly ContractType m_BrokenContractType;

        /// <summary>
        /// Gets the kind of broken contract.
        /// </summary>
        public ContractType BrokenContractType
        {
            get
            {
                return m_BrokenContractType;
            }
        }

        /// <summary>
        /// Initializes a new <see cref="ContractException"/> instance.
        /// </summary>
        public ContractException(ContractType type, Exception? innerException = null)
            : this(type, "The programming contract is broken.", innerException)
        {
        }

        /// <summary>
        /// Initializes a new <see cref="ContractException"/> instance.
        /// </summary>
        public ContractException(ContractType type, string message, Exception? innerException = null)
            : base(message, innerException)
        {
            // Casts of undefined integers to ContractType are rejected, so BrokenContractType
            // always names a defined member.
            if (!Enum.IsDefined(typeof(ContractType), type))
            {
                throw new ParameterException(nameof(type), type);
            }

            m_BrokenContractType = type;
        }

        /// <summary>
        /// Initializes a new <see cref="ContractException"/> instance.
        /// </summary>
        protected ContractException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
            {
                throw new ParameterException(nameof(info), info);
            }

            // The key must match the name written in GetObjectData, or deserialization of this
            // exception fails.
            m_BrokenContractType = (ContractType)info.GetValue(nameof(BrokenContractType), typeof(ContractType));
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

            // The base data must be written first; the serialization constructor reads it through
            // base(info, context) before reading this field.
            base.GetObjectData(info, context);
            info.AddValue(nameof(BrokenContractType), m_BrokenContractType, typeof(ContractType));
        }

        /// <summary>
        /// Returns a <see cref="string"/> representation of the current exception.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(ContractException)}: {nameof(BrokenContractType)} = {m_BrokenContractType}";
        }
    }
}
