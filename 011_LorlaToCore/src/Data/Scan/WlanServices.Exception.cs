/*
 * Reports a failure in a Wi-Fi service together with an error category. The category survives
 * runtime serialization because it is written and read under the "ErrorType" key.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Scan
{
    [Serializable()]
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class WlanServiceException : Exception, ISerializable
    {
        #region Fields
        private readonly WlanServiceErrorType m_ErrorType;
        #endregion

        public WlanServiceErrorType ErrorType
        {
            get
            {
                return m_ErrorType;
            }
        }

        public WlanServiceException(string message, Exception innerException = null)
            : base(message, innerException)
        {
            // Without an explicit category, the error is recorded as Unknown.
            m_ErrorType = WlanServiceErrorType.Unknown;
        }
        public WlanServiceException(WlanServiceErrorType error, string message, Exception innerException = null)
            : base(message, innerException)
        {
            // An undefined enum value, such as one cast from an arbitrary integer, makes the
            // constructor throw ParameterException instead of building the exception.
            if (!Enum.IsDefined(typeof(WlanServiceErrorType), error))
            {
                throw new ParameterException("error", error);
            }

            m_ErrorType = error;
        }
        protected WlanServiceException(SerializationInfo info, StreamingContext context) 
            : base(info, context)
        {
            if(info == null)
            {
                throw new ParameterException("info", info);
            }

            // Reads the same key that GetObjectData writes, so renaming either side breaks
            // deserialization of the category.
            m_ErrorType = (WlanServiceErrorType)info.GetValue("ErrorType", typeof(WlanServiceErrorType));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ParameterException("info", info);
            }

            // Base data is written first, so the message and inner exception travel alongside the
            // category.
            base.GetObjectData(info, context);

            info.AddValue("ErrorType", m_ErrorType, typeof(WlanServiceErrorType));
        }

        private string GetDebuggerDisplay()
        {
            return string.Format("{0}: {1} = {2}", "WlanServiceException", "ErrorType", ErrorType);
        }
    }
}
