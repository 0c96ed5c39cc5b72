using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Security.Permissions;

using BaseFramework.Core.Exceptions;
using BaseFramework.Formats.Csv;



namespace BaseFramework.Core.Formats.Csv {
  /// <summary>
  ///   The exception that is thrown when the data can't be converted to .csv
  ///   format due to a format problem.
  /// </summary>
  [Serializable]
  [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public class CsvFormatException : Exception {
    /// <summary>
    /// All three fields are readonly and set in every constructor, including the one for
    /// deserialization.
    /// </summary>
    private readonly CsvFormatErrorType m_Error   ;
    private readonly Int32              m_Line    ;
    private readonly Int32              m_Position;



    #region Public Properties
    /// <summary>
    ///   Gets the error type.
    /// </summary>
    /// <value>
    ///   The error type.
    /// </value>
    public CsvFormatErrorType Error {
      get {
        return m_Error;
      }
    }

    /// <summary>
    ///   Gets the line.
    /// </summary>
    /// <value>
    ///   The line.
    /// </value>
    public Int32 Line {
      get {
        return m_Line;
      }
    }

    /// <summary>
    ///   Gets the position.
    /// </summary>
    /// <value>
    ///   The position.
    /// </value>
    public Int32 Position {
      get {
        return m_Position;
      }
    }
    #endregion Public Properties

    #region Constructors
    /// <summary>
    ///   Initializes a new instance of the <see cref="CsvFormatException"/>
    ///   class.
    /// </summary>
    /// <param name="error">
    ///   The error type.
    ///   The allowed value is a value defined by
    ///   <see cref="CsvFormatErrorType"/>.
    /// </param>
    /// <param name="line">
    ///   The line.
    ///   A non-negative number is the allowed value.
    /// </param>
    /// <param name="position">
    ///   The position.
    ///   A non-negative number is the allowed value.
    /// </param>
    /// <exception cref="ParameterException">
    ///   The <paramref name="error"/> doesn't have one of the defined
    ///   <see cref="CsvFormatErrorType"/> values.
    ///   -or-
    ///   The <paramref name="line"/> is negative.
    ///   -or-
    ///   The <paramref name="position"/> is negative.
    /// </exception>
    public CsvFormatException(
      CsvFormatErrorType error,
      Int32              line ,
      Int32              position) {
      // Every public constructor repeats the same three checks; a change to one should be made in
      // all three.
      if(!Enum.IsDefined(typeof(CsvFormatErrorType), error)) {
        throw new ParameterException(
          "error", error);
      }
      // Zero is allowed, so whether lines start at 0 or 1 is up to the caller.
      if(line < 0) {
        throw new ParameterException(
          "line", line);
      }
      if(position < 0) {
        throw new ParameterException(
          "position", position);
      }

      // The first constructor leaves Message to the base default because no message is passed.
      m_Error    = error   ;
      m_Line     = line    ;
      m_Position = position;
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="CsvFormatException"/>
    ///   class.
    /// </summary>
    /// <param name="error">
    ///   The error type.
    ///   The allowed value is a value defined by
    ///   <see cref="CsvFormatErrorType"/>.
    /// </param>
    /// <param name="line">
    ///   The line.
    ///   A non-negative number is the allowed value.
    /// </param>
    /// <param name="position">
    ///   The position.
    ///   A non-negative number is the allowed value.
    /// </param>
    /// <param name="message">
    ///   The message that describes the error.
    /// </param>
    /// <exception cref="ParameterException">
    ///   The <paramref name="error"/> doesn't have one of the defined
    ///   <see cref="CsvFormatErrorType"/> values.
    ///   -or-
    ///   The <paramref name="line"/> is negative.
    ///   -or-
    ///   The <paramref name="position"/> is negative.
    /// </exception>
    public CsvFormatException(
      CsvFormatErrorType error,
      Int32              line ,
      Int32              position,
      String             message)
      : base(message) {
      if(!Enum.IsDefined(typeof(CsvFormatErrorType), error)) {
        throw new ParameterException(
          "error", error);
      }
      if(line < 0) {
        throw new ParameterException(
          "line", line);
      }
      if(position < 0) {
        throw new ParameterException(
          "position", position);
      }

      m_Error    = error   ;
      m_Line     = line    ;
      m_Position = position;
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="CsvFormatException"/>
    ///   class.
    /// </summary>
    /// <param name="error">
    ///   The error type.
    ///   The allowed value is a value defined by
    ///   <see cref="CsvFormatErrorType"/>.
    /// </param>
    /// <param name="line">
    ///   The line.
    ///   A non-negative number is the allowed value.
    /// </param>
    /// <param name="position">
    ///   The position.
    ///   A non-negative number is the allowed value.
    /// </param>
    /// <param name="message">
    ///   The message that describes the error.
    /// </param>
    /// <param name="innerException">
    ///   The inner exception.
    ///   The allowed value is <c>null</c>.
    /// </param>
    /// <exception cref="ParameterException">
    ///   The <paramref name="error"/> doesn't have one of the defined
    ///   <see cref="CsvFormatErrorType"/> values.
    ///   -or-
    ///   The <paramref name="line"/> is negative.
    ///   -or-
    ///   The <paramref name="position"/> is negative.
    /// </exception>
    public CsvFormatException(
      CsvFormatErrorType error,
      Int32              line ,
      Int32              position,
      String             message   ,
      Exception          innerException)
      : base(message, innerException) {
      // The checks run after the base constructor, so a rejected call still builds the base
      // exception before throwing.
      if(!Enum.IsDefined(typeof(CsvFormatErrorType), error)) {
        throw new ParameterException(
          "error", error);
      }
      if(line < 0) {
        throw new ParameterException(
          "line", line);
      }
      if(position < 0) {
        throw new ParameterException(
          "position", position);
      }

      m_Error    = error   ;
      m_Line     = line    ;
      m_Position = position;
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="CsvFormatException"/>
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
    protected CsvFormatException(SerializationInfo info, StreamingContext context)
      : base(info, context) {
      if(info == null) {
        throw new ParameterException(
          "info", info);
      }

      // Read by type to match the typed AddValue call in GetObjectData; the value isn't checked
      // again with Enum.IsDefined.
      m_Error    = (CsvFormatErrorType)info.GetValue("Error", typeof(
        CsvFormatErrorType));
      // The key names "Line" and "Position" must stay the same as in GetObjectData.
      m_Line     = info.GetInt32 ("Line"    );
      m_Position = info.GetInt32 ("Position");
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

      // The enum is written with its type, so renaming a member breaks data that was already
      // serialized.
      info.AddValue("Error"   , m_Error   , typeof(CsvFormatErrorType));
      info.AddValue("Line"    , m_Line    );
      info.AddValue("Position", m_Position);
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
      // Line and position come first, in the form line:position, to match common compiler-style
      // locations.
      return (
        $"{nameof(CsvFormatException)}" +
        $": {Line}:{Position} :: {Error} :: {Message}");
    }
    #endregion Overridden Methods
  }
}
