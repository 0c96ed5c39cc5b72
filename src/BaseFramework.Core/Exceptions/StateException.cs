using System;
using System.Diagnostics;
using System.Runtime.Serialization;



namespace BaseFramework.Core.Exceptions {
  /// <summary>
  ///   The exception that is thrown when a method is called in the wrong
  ///   object state.
  /// </summary>
  [Serializable]
  [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public class StateException : Exception {
    #region Constructor
    /// <summary>
    ///   Initializes a new instance of the <see cref="StateException"/> class.
    /// </summary>
    public StateException()
      : this("The method can't be called for the current object state.",
             null) {}

    /// <summary>
    ///   Initializes a new instance of the <see cref="StateException"/> class.
    /// </summary>
    /// <param name="message">
    ///   The message that describes the error.
    /// </param>
    /// <param name="innerException">
    ///   The optional inner exception.
    ///   The returned value can be <c>null</c> if the property has wasn't
    ///   provided by objects which have thrown the error.
    /// </param>
    public StateException(String message, Exception innerException = null)
      : base(message, innerException) {}

    /// <summary>
    ///   Initializes a new instance of the <see cref="StateException"/> class
    ///   with serialized data.
    /// </summary>
    /// <param name="info">
    ///   An instance of the <see cref="SerializationInfo"/>, which holds the
    ///   serialized object data about the exception being thrown.
    /// </param>
    /// <param name="context">
    ///   An instance of the <see cref="StreamingContext"/> structure, which
    ///   contains contextual information about the source of destination.
    /// </param>
    protected StateException(SerializationInfo info, StreamingContext context)
     : base(info, context) {}
    #endregion Constructor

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
    public override void GetObjectData(SerializationInfo info, StreamingContext context) {
      // No fields of its own; only base data is serialized.
      base.GetObjectData(info, context);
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
        $"{nameof(StateException)}" +
        $": {nameof(Message)} = {Message ?? "null"}");
    }
    #endregion Overridden Methods
  }
}
