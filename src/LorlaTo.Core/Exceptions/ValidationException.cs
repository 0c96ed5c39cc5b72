/*
 * An exception that carries the value that failed validation. It has a default message and can
 * take an optional inner exception. The value also survives serialization: GetObjectData writes it
 * under the key "Value", and the protected constructor reads it back from that same key.
 */
using System;
using System.Runtime.Serialization;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Exceptions
{
    [Serializable]
    public class ValidationException : ApplicationException, ISerializable
    {
        private readonly object m_Value;

        public object Value => m_Value;

        public ValidationException(object value, Exception innerException = null)
            : this(value, "The specified value isn't passed validation rules.", innerException)
        {
            // Nothing here
        }

        public ValidationException(object value, string message, Exception innerException = null)
            : base(message, innerException)
        {
            m_Value = value;
        }

        protected ValidationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
                throw new ParameterException(nameof(info), info);

            // The key must stay identical to the one written in GetObjectData, or deserialization
            // will not find the value.
            m_Value = info.GetValue("Value", typeof(object));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ParameterException(nameof(info), info);

            base.GetObjectData(info, context);
            // The base data is written first, then the value is stored as object so any runtime
            // type can round-trip.
            info.AddValue("Value", m_Value, typeof(object));
        }
    }
}
