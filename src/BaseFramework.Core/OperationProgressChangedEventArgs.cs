using System;
using System.Diagnostics;

using BaseFramework.Core.Exceptions;



namespace BaseFramework.Core {
  /// <summary>
  ///   Provides data for an operation-progress-changed event.
  /// </summary>
  /// <typeparam name="TDetails">
  ///   The type of the details.
  /// </typeparam>
  [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public sealed class OperationProgressChangedEventArgs<TDetails> : EventArgs
    where TDetails : class {
    private readonly Int32 m_Total             ;
    private readonly Int32 m_Done              ;
    /// <summary>
    /// Stored as a fraction from 0 to 1, not as a percent, despite the name.
    /// </summary>
    private readonly Double      m_ProgressPercentage;
    private readonly TDetails    m_Details           ;



    #region Public Properties
    /// <summary>
    ///   Gets the total number.
    /// </summary>
    /// <value>
    ///   The total number.
    /// </value>
    public Int32 Total {
      get {
        return m_Total;
      }
    }

    /// <summary>
    ///   Gets the number of the done objects.
    /// </summary>
    /// <value>
    ///   The number of the done objects.
    /// </value>
    public Int32 Done {
      get {
        return m_Done;
      }
    }

    /// <summary>
    ///   Gets the progress percentage.
    /// </summary>
    /// <value>
    ///   The progress percentage.
    /// </value>
    public Double ProgressPercentage {
      get {
        return m_ProgressPercentage;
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
    ///   <see cref="OperationProgressChangedEventArgs{TDetails}"/> class.
    /// </summary>
    /// <param name="total">
    ///   The total number of the objects.
    /// </param>
    /// <param name="done">
    ///   The number of the done objects.
    /// </param>
    /// <param name="details">
    ///   The details of the operation; the allowed value is <c>null</c>.
    /// </param>
    /// <exception cref="ParameterException">
    ///   The <paramref name="total"/> is negative.
    ///   -or-
    ///   The <paramref name="done"/> isn't in range
    ///   0-<paramref name="total"/>.
    /// </exception>
    public OperationProgressChangedEventArgs(
      Int32 total  ,
      Int32 done   ,
      TDetails details = null) {
      if(total < 0) {
        throw new ParameterException(
          "total", total);
      }
      // Checked after total, so done is tested against a total already known to be non-negative.
      if((done < 0) || (total < done)) {
        throw new ParameterException(
          "done", done);
      }

      m_Total              = total              ;
      m_Done               = done               ;
      // Computed in doubles, so total 0 with done 0 gives NaN rather than throwing; 3 of 4 gives
      // 0.75.
      m_ProgressPercentage = (Double)m_Done / (Double)m_Total;
      m_Details            = details            ;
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
      // The format prints the raw fraction before the "%" sign, so 3 of 4 shows "0.75 %".
      return (
        $"{nameof(OperationProgressChangedEventArgs<TDetails>)}" +
        $": {Done} / {Total} ({ProgressPercentage:#0.##} %)");
    }
    #endregion Overridden Methods
  }
}
