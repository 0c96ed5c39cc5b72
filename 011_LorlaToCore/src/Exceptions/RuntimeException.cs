using System;
using System.Runtime.Serialization;

namespace LorlaTo.Core.Exceptions
{
    /// <summary>
    /// An exception that is thrown after an error that occurred while running the method.
    /// </summary>
    [Serializable]
    public class RuntimeException : ApplicationException, ISerializable
    {
        /// <summary>
        /// Initializes a new <see cref="RuntimeException"/> instance.
        /// </summary>
        public RuntimeException(Exception innerException)
            : this("An error occurred while performing the operation.", innerException)
        {
        }

        /// <summary>
        /// Initializes a new <see cref="RuntimeException"/> instance.
        /// </summary>
        public RuntimeException(string message, Exception? innerException = null)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new <see cref="RuntimeException"/> instance.
        /// </summary>
        protected RuntimeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Invokes serialization of the object.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Returns a <see cref="string"/> representation of the current exception.
        /// </summary>
        public override string ToString()
        {
            // Reports only the inner exception's type name, not its message or stack trace.
            return $"{nameof(RuntimeException)}: {nameof(Message)} = {Message ?? "null"} :: {nameof(InnerException)} = {InnerException?.GetType().Name ?? "null"}";
        }
    }
}
