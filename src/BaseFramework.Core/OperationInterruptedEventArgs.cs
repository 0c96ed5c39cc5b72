using System;
using System.Diagnostics;

using BaseFramework.Core.Exceptions;
using BaseFramework.Modeling.Scenarios;



namespace BaseFramework.Core {
  /// <summary>
  ///   Provides data for an operation-interructed event.
  /// </summary>
  /// <typeparam name="TDetails">
  ///   The type of the details.
  /// </typeparam>
  [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public sealed class OperationInterruptedEventArgs<TDetails> : EventArgs
    where TDetails : class {
    /// <summary>
    /// Not readonly: handlers set this to send their decision back to the code that raised the
    /// event.
    /// </summary>
    private UserDecisionType m_UserDecision;
    private readonly TDetails   m_Details ;



    #region Public Properties
    /// <summary>
    ///   Gets or sets the user decision.
    /// </summary>
    public UserDecisionType UserDecision {
      get {
        return m_UserDecision;
      }
      set {
        // The setter doesn't check the value the way the constructor does, so a handler can store
        // an undefined UserDecisionType.
        m_UserDecision = value;
      }
    }

    /// <summary>
    ///   Gets the details of the operation.
    /// </summary>
    /// <value>
    ///   The details of the operation.
    /// </value>
    public TDetails Details {
      get {
        return m_Details;
      }
    }
    #endregion Public Properties

    #region Constructor
    /// <summary>
    ///   Initializes a new instance of the
    ///   <see cref="OperationInterruptedEventArgs{TDetails}"/> class.
    /// </summary>
    /// <param name="decision">
    ///   The user decision.
    /// </param>
    /// <param name="details">
    ///   The details of the operation; the allowed value is <c>null</c>.
    /// </param>
    /// <exception cref="ParameterException">
    ///   The <paramref name="decision"/> doesn't have one of the defined
    ///   <see cref="UserDecisionType"/> values.
    /// </exception>
    public OperationInterruptedEventArgs(
      UserDecisionType decision,
      TDetails         details = null) {
      // Enum.IsDefined rejects numeric casts that aren't named members, for example
      // (UserDecisionType)99.
      if(!Enum.IsDefined(typeof(UserDecisionType), decision)) {
        throw new ParameterException(
          "decision", decision);
      }

      m_UserDecision = decision;
      m_Details      = details ;
    }
    #endregion Constructor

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
        $"{nameof(OperationInterruptedEventArgs<TDetails>)}" +
        $": {nameof(UserDecision)} = {UserDecision}");
    }
    #endregion Overridden Methods
  }
}
