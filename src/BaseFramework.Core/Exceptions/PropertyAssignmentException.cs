using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.Security.Permissions;

using BaseFramework.Core.Exceptions;



namespace BaseFramework.Core.Exceptions {
  /// <summary>
  ///   The exception that is thrown when a value can't be assigned to a
  ///   property.
  /// </summary>
  [Serializable]
  [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public class PropertyAssignmentException : Exception, ISerializable {
    private readonly String m_PropertyName;
    private readonly Object m_Value       ;



    #region Public Properties
    /// <summary>
    ///   Gets the name of the property.
    /// </summary>
    /// <value>
    ///   The name of the property.
    /// </value>
    public String PropertyName {
      get {
        return m_PropertyName;
      }
    }

    /// <summary>
    ///   Gets the value which can't be assigned to a property.
    /// </summary>
    /// <value>
    ///   The value which can't be assigned to a property.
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
    ///   Initializes a new instance of the <see cref="PropertyAssignmentException"/>
    ///   class.
    /// </summary>
    /// <param name="value">
    ///   The value which can't be assigned to a property.
    /// </param>
    /// <param name="propertyName">
    ///   The optional name of the property.
    ///   The property name is usually supplied by the compiler through
    ///   <see cref="CallerMemberNameAttribute"/>.
    /// </param>
    public PropertyAssignmentException(
        Object    value       ,
        [CallerMemberName]
        String    propertyName = "PropertyName")
      : this(value, null, propertyName) {}

    /// <summary>
    ///   Initializes a new instance of the <see cref="PropertyAssignmentException"/>
    ///   class.
    /// </summary>
    /// <param name="value">
    ///   The value which can't be assigned to a property.
    /// </param>
    /// <param name="innerException">
    ///   The optional inner exception.
    ///   The returned value can be <c>null</c> if the property has wasn't
    ///   provided by objects which have thrown the error.
    /// </param>
    /// <param name="propertyName">
    ///   The optional name of the property.
    ///   The property name is usually supplied by the compiler through
    ///   <see cref="CallerMemberNameAttribute"/>.
    /// </param>
    public PropertyAssignmentException(
        Object    value       ,
        Exception innerException,
        [CallerMemberName]
        String    propertyName = "PropertyName")
      : this(propertyName, value,
        $"The value ({value ?? "null"})" +
        $" can't be assigned to the property '{propertyName}'.",
        innerException) {}

    /// <summary>
    ///   Initializes a new instance of the <see cref="PropertyAssignmentException"/>
    ///   class.
    /// </summary>
    /// <param name="propertyName">
    ///   The name of the property.
    ///   A non-empty string is the allowed value.
    /// </param>
    /// <param name="value">
    ///   The value which can't be assigned to a property.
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
    ///   The <paramref name="propertyName"/> is <c>null</c> or empty.
    /// </exception>
    protected PropertyAssignmentException(
        String  propertyName,
        Object  value       ,
        String  message     ,
        Exception innerException)
      : base(message, innerException) {
      // An empty propertyName passed explicitly reaches this check and becomes a
      // ParameterException instead.
      if(String.IsNullOrEmpty(propertyName)) {
        throw new ParameterException(
          "propertyName", propertyName);
      }

      m_PropertyName = propertyName;
      m_Value        = value       ;
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="PropertyAssignmentException"/>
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
    protected PropertyAssignmentException(SerializationInfo info, StreamingContext context)
     : base(info, context) {
      if(info == null) {
        throw new ParameterException(
          "info", info);
      }

      // The keys must match those written in GetObjectData.
      m_PropertyName = info.GetString("PropertyName");
      m_Value        = info.GetValue("Value", typeof(Object));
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

      base.GetObjectData(info, context);

      info.AddValue("PropertyName", m_PropertyName);
      // Stored as Object, like ParameterException's Value, so any serializable value round-trips.
      info.AddValue("Value"       , m_Value        , typeof(Object));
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
        $"{nameof(PropertyAssignmentException)}" +
        $": {nameof(PropertyName)} = {PropertyName}" +
        $" :: {nameof(Value)} = {Value ?? "null"}"
      );
    }
    #endregion Overridden Methods
  }
}
