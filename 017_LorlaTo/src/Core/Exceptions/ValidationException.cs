using System;
using System.Runtime.Serialization;
namespace LorlaTo.Core.Exceptions
{
    /// <summary>
    /// The class represents exceptions arising from common validation fails.
    /// </summary>
    [Serializable]
    public class ValidationException : ApplicationException, ISerializable
    {
        /// <summary>
        /// The invalid value is held as an object so any type can be reported. It must itself be
        /// serializable, or serializing the exception fails.
        /// </summary>
        private readonly object m_Value;

        /// <summary>
        /// Constructs default instance of the <see cref="ValidationException"></see> class.
        /// </summary>
        /// <param name="value">The invalid value.</param>
        /// <param name="innerException">The cause of the current exception. Set to null if no inner exceptions.</param>
        public ValidationException(object value, Exception innerException = null) : this(value, "The specified value isn't passed validation rules.", innerException) { }
        /// <summary>
        /// Constructs instance of the <see cref="ValidationException"></see> class with the specified message.
        /// </summary>
        /// <param name="value">The invalid value.</param>
        /// <param name="message">The message describing the reason for throwing the exception.</param>
        /// <param name="innerException">The cause of the current exception. Set to null if no inner exceptions.</param>
        public ValidationException(object value, string message, Exception innerException = null) : base(message, innerException)
        {
            m_Value = value;
        }
        /// <summary>
        /// Constructs instance of the <see cref="ValidationException"></see> class serialized from the specified streaming context.
        /// </summary>
        /// <param name="info">Contains instance data about the current exception.</param>
        /// <param name="context">Contains streaming context about serialization.</param>
        protected ValidationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Throwing ParameterException here means a null info fails with this project's
            // exception type rather than ArgumentNullException.
            if (info == null)
                throw new ParameterException(nameof(info), info);
            // The key must match the one written in GetObjectData. Both use nameof(Value), so
            // renaming the property changes the key and breaks reading data serialized before the
            // rename.
            m_Value = info.GetValue(nameof(Value), typeof(object));
        }
        /// <summary>
        /// Provides instance data for the exception about its serialization.
        /// </summary>
        /// <param name="info">An object of the <see cref="SerializationInfo"></see> class to which this exception's instance data is appended.</param>
        /// <param name="context">Contains streaming context about serialization.</param>
        /// <exception cref="ParameterException">
        /// The <param name="info"></param> is null.
        /// </exception>
        /// <remarks>
        /// The method is called by the serialization engine if there is a need to get every serializable property of the exception.
        /// </remarks>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ParameterException(nameof(info), info);
            // The base data is written first so the message, inner exception and stack trace
            // travel with the value. Skipping this call would lose them on deserialization.
            base.GetObjectData(info, context);
            // The value is stored with its type declared as object, which matches the type the
            // deserializing constructor asks for when reading it back.
            info.AddValue(nameof(Value), m_Value, typeof(object));
        }

        /// <summary>
        /// Gets the <c>object</c> that caused the exception.
        /// </summary>
        public object Value { get => m_Value; }
    }
}
