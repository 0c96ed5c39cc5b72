/*
 * Exception for failures of the wireless service that carries a WlanServiceErrorType beside the
 * message. Only the constructors set the error type: the message-only form uses Unknown, and the
 * other form requires a defined enum value. For serialization, GetObjectData writes the type under
 * the ErrorType property name, and the protected constructor reads it back under that same key.
 */
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace LorlaTo.Core.Scan
{
  /// <verification>[Unverified]</verification>
  [Serializable]
  [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public class WlanServiceException : Exception
  {
    #region ISerializable Context

    /// <exception cref="ParameterException">
    /// info is <b>null</b>.
    /// </exception>
    /// <verification>[Unverified]</verification>
    protected WlanServiceException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      if (info == null) throw new ParameterException(nameof(info), info);

      // This reads with the same key and type that GetObjectData writes. Serialized data without
      // that entry makes GetValue throw.
      m_ErrorType = (WlanServiceErrorType)info.GetValue(nameof(ErrorType), typeof(WlanServiceErrorType));
    }
    /// <exception cref="ParameterException">
    /// info is <b>null</b>.
    /// </exception>
    /// <verification>[Unverified]</verification>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      if (info == null) throw new ParameterException(nameof(info), info);

      base.GetObjectData(info, context);

      // Base data is added first, then the error type. A subclass overriding this method must call
      // it to keep ErrorType in the stream.
      info.AddValue(nameof(ErrorType),m_ErrorType, typeof(WlanServiceErrorType));
    }

    #endregion

    private readonly WlanServiceErrorType m_ErrorType;

    /// <verification>[Unverified]</verification>
    /// <services>
    /// <service uri="nethelp://LorlaTo/LorlaTo.Core/Scan/WlanServiceException#Constructors">Used to initialize member data.</service>
    /// </services>
    public WlanServiceErrorType ErrorType => m_ErrorType;
    
    /// <verification>[Unverified]</verification>
    public WlanServiceException(string message, Exception innerException = null) : base(message, innerException)
    {
      m_ErrorType = WlanServiceErrorType.Unknown;
    }
    /// <exception cref="ParameterException">
    /// error specifies unsupported value.
    /// </exception>
    /// <verification>[Unverified]</verification>
    public WlanServiceException(WlanServiceErrorType error, string message, Exception innerException = null)
       : base(message, innerException)
    {
      // Enum.IsDefined rejects any value not named in WlanServiceErrorType, such as an integer
      // cast to the enum.
      if (!Enum.IsDefined(typeof(WlanServiceErrorType), error)) throw new ParameterException(nameof(error), error);

      m_ErrorType = error;
    }

    private string GetDebuggerDisplay() => DebuggerDisplayHelper.GetDebugName(this)
      .AndNamed(nameof(ErrorType), ErrorType);
  }
}
