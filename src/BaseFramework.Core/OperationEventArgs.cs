using System;
using System.Diagnostics;

using BaseFramework.Core.Exceptions;



namespace BaseFramework.Core {
  /// <summary>
  ///   Provides data for an operation-related event.
  /// </summary>
  /// <typeparam name="TDetails">
  ///   The type of the details.
  /// </typeparam>
  [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public sealed class OperationEventArgs<TDetails> : EventArgs
    where TDetails : class {
    /// <summary>
    /// Readonly, so the details reference can't change after the event is raised, though the object
    /// it points to may.
    /// </summary>
    private readonly TDetails m_Details;



    #region Public Properties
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
    ///   <see cref="OperationEventArgs{TDetails}"/> class.
    /// </summary>
    /// <param name="details">
    ///   The details of the operation; the allowed value is <c>null</c>.
    /// </param>
    public OperationEventArgs(TDetails details = null) {
      // A null value is stored as is; handlers must check Details for null.
      m_Details = details;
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
      // Shows only the type name, since the details type is unknown here.
      return (
        $"{nameof(OperationEventArgs<TDetails>)}");
    }
    #endregion Overridden Methods
  }
}
