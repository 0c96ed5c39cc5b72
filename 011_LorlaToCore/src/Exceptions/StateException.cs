using System;
using System.Runtime.Serialization;

namespace LorlaTo.Core.Exceptions
{
    /// <summary>
    /// An exception that is thrown in a situation where the current application state is not acceptable.
    /// </summary>
    [Serializable]
    public class StateException : ContractException, ISerializable
    {
        /// <summary>
        /// Initializes a new <see cref="StateException"/> instance.
        /// </summary>
        public StateException()
            : this("The method can't be called in this object state.", null)
        {
        }

        /// <summary>
        /// Initializes a new <see cref="StateException"/> instance.
        /// </summary>
        public StateException(string message, Exception? innerException = null)
            : base(ContractType.AppropriateMethodCall, message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new <see cref="StateException"/> instance.
        /// </summary>
        protected StateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Invokes serialization of the object.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Adds no fields of its own; the override only forwards to the base.
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Returns a <see cref="string"/> representation of the current exception.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(StateException)}: {nameof(Message)} = {Message ?? "null"}";
        }
    }
}
