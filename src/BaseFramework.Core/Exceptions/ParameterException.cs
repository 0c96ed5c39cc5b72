using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Security.Permissions;

using BaseFramework.Core.Exceptions;



namespace BaseFramework.Core.Exceptions {
  /// <summary>
  ///   The exception that is thrown when a method is called with the specified
  ///   parameter being invalid.
  /// </summary>
  [Serializable]
  [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public class ParameterException : Exception, ISerializable {
    private readonly String m_ParameterName;
    private readonly Object m_Value         ;



    #region Public Properties
    /// <summary>
    ///   Gets the parameter name.
    /// </summary>
    /// <value>
    ///   The parameter name.
    ///   <c>null</c> is not an allowed value.
    /// </value>
    public String ParameterName {
      get {
        return m_ParameterName;
      }
    }

    /// <summary>
    ///   Gets the value of the parameter that caused the current exception.
    /// </summary>
    /// <value>
    ///   The value of the parameter that caused the current exception.
    ///   The returned value can be <c>null</c> if the property had wasn't
    ///   provided by objects which have thrown the exception.
    /// </value>
    public Object Value {
      get {
        return m_Value;
      }
    }
    #endregion Public Properties

    #region Constructors
    /// <summary>
    ///   Initializes a new instance of the <see cref="ParameterException"/>
    ///   class.
    /// </summary>
    /// <param name="parameterName">
    ///   The parameter name.
    /// </param>
    /// <param name="value">
    ///   The value of the parameter that caused the exception.
    /// </param>
    /// <param name="innerException">
    ///   The optional inner exception.
    ///   The returned value can be <c>null</c> if the property has wasn't
    ///   provided by objects which have thrown the error.
    /// </param>
    public ParameterException(
        String  parameterName,
        Object  value        ,
        Exception innerException = null)
      : this(parameterName, value,
        $"The parameter '{parameterName}' can't have" +
        $" the specified value ({value ?? "null"}).", innerException) {}

    /// <summary>
    ///   Initializes a new instance of the <see cref="ParameterException"/>
    ///   class.
    /// </summary>
    /// <param name="parameterName">
    ///   The parameter name.
    /// </param>
    /// <param name="value">
    ///   The value of the parameter that caused the exception.
    /// </param>
    /// <param name="message">
    ///   The message that describes the error.
    /// </param>
    /// <param name="innerException">
    ///   The optional inner exception.
    ///   The returned value can be <c>null</c> if the property has wasn't
    ///   provided by objects which have thrown the error.
    /// </param>
    /// <exception cref="ParameterException">
    ///   The <paramref name="parameterName"/> is <c>null</c> or empty.
    /// </exception>
    protected ParameterException(
        String  parameterName,
        Object  value        ,
        String  message      ,
        Exception innerException)
      : base(message, innerException) {
      // A ParameterException thrown from inside its own constructor. It works because
      // "parameterName" is never empty, so this inner call can't recurse again.
      if(String.IsNullOrEmpty(parameterName)) {
        throw new ParameterException(
          "parameterName", parameterName);
      }

      m_ParameterName = parameterName;
      m_Value         = value        ;
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="ParameterException"/>
    ///   class with serialized data.
    /// </summary>
    /// <param name="info">
    ///   An instance of the <see cref="SerializationInfo"/>, which holds the
    ///   serialized object data about the exception being thrown.
    /// </param>
    /// <param name="context">
    ///   An instance of the <see cref="StreamingContext"/> structure, which
    ///   contains contextual information about the source of destination.
    /// </param>
    /// <exception cref="ParameterException">
    ///   The <paramref name="info"/> is <c>null</c>.
    /// </exception>
    protected ParameterException(SerializationInfo info, StreamingContext context)
     : base(info, context) {
      // base(info, context) has already run by this point, so a null info fails in the base
      // constructor before this check.
      if(info == null) {
        throw new ParameterException(
          "info", info);
      }

      // The keys must match those written in GetObjectData, or deserialization throws.
      m_ParameterName = info.GetString("ParameterName");
      m_Value         = info.GetValue("Value", typeof(Object));
    }
    #endregion Constructors

    #region Public Methods
    /// <summary>
    ///   Sets the specified <see cref="SerializationInfo"/> with information
    ///   about the exception.
    /// </summary>
    /// <param name="info">
    ///   The <see cref="SerializationInfo"/> that holds serialized object data
    ///   about the exception being thrown.
    /// </param>
    /// <param name="context">
    ///   The <see cref="StreamingContext"/> that contains contextual
    ///   information about the source of destination.
    /// </param>
    /// <exception cref="ParameterException">
    ///   The <paramref name="info"/> is <c>null</c>.
    /// </exception>
    [SecurityPermission(
      SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context) {
      if(info == null) {
        throw new ParameterException(
          "info", info);
      }

      // The base fields are written first, then this type's own fields.
      base.GetObjectData(info, context);

      info.AddValue("ParameterName", m_ParameterName);
      // Stored as Object so that any serializable value round-trips; an unserializable Value makes
      // serialization fail.
      info.AddValue("Value"        , m_Value         , typeof(Object));
    }
    #endregion Public Methods

    #region Overridden Methods
    /// <summary>
    ///   Gets a string that is useful to be displayed inside debugger
    ///   visualizers.
    /// </summary>
    /// <returns>
    ///   The debugger-display string.
    /// </returns>
    private String GetDebuggerDisplay() {
      return (
        $"{nameof(ParameterException)}" +
        $": {nameof(ParameterName)} = {ParameterName}" +
        $" :: {nameof(Value)} = {Value ?? "null"}"
      );
    }
    #endregion Overridden Methods
  }
}
