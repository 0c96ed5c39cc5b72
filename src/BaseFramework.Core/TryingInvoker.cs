using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Diagnostics;



namespace BaseFramework.Core {
  /// <summary>
  ///   Represents an invoker that tries to perform a specified operation a
  ///   defined number of times.
  /// </summary>
  [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public sealed class TryingInvoker {
    private readonly IDebug m_Debug       ;
    /// <summary>
    /// Not readonly: AttemptCount can change between calls and is read fresh on each call.
    /// </summary>
    private          Int32  m_AttemptCount;



    #region Public Properties
    /// <summary>
    ///   Gets or sets the number of attempts (the number of times that an
    ///   operation must be performed).
    /// </summary>
    /// <value>
    ///   The number of attempts (the number of times that an operation must be
    ///   performed).
    /// </value>
    /// <exception cref="PropertyAssignmentException">
    ///   The specified value is negative.
    /// </exception>
    public Int32 AttemptCount {
      get {
        return m_AttemptCount;
      }
      set {
        if(value < 0) {
          throw new PropertyAssignmentException(value);
        }

        m_AttemptCount = value;
      }
    }
    #endregion Public Properties

    #region Constructor
    /// <summary>
    ///   Initializes a new instance of the <see cref="TryingInvoker"/> class.
    /// </summary>
    /// <param name="attempts">
    ///   The number of attempts (the number of times that an operation must be
    ///   performed).
    /// </param>
    /// <param name="debug">
    ///   The <see cref="IDebug"/> object which is used for the diagnostics and
    ///   tracing purposes.
    /// </param>
    /// <exception cref="ParameterException">
    ///   The <paramref name="attempts"/> is negative.
    /// </exception>
    public TryingInvoker(Int32 attempts, IDebug debug = null) {
      if(attempts < 0) {
        throw new ParameterException(
          "attempts", attempts);
      }

      m_Debug        = debug   ;
      m_AttemptCount = attempts;
    }
    #endregion Constructor

    #region Public Methods
    /// <summary>
    ///   Invokes a specified operation.
    /// </summary>
    /// <typeparam name="TResult">
    ///   The type of an operation return value; the allowed value is
    ///   <see cref="Object"/>.
    /// </typeparam>
    /// <param name="operation">
    ///   The operation to invoke.
    /// </param>
    /// <param name="arguments">
    ///   The operation arguments.
    /// </param>
    /// <returns>
    ///   The result of the operation.
    /// </returns>
    /// <exception cref="ParameterException">
    ///   The <paramref name="operation"/> is <c>null</c>.
    ///   -or-
    ///   The <paramref name="arguments"/> is <c>null</c>.
    /// </exception>
    /// <exception cref="AggregateException">
    ///   All attempts have failed.
    /// </exception>
    /// <exception cref="OperationCanceledException">
    ///   Any of the methods called by <paramref name="operation"/> has thrown
    ///   a <see cref="OperationCanceledException"/>.
    /// </exception>
    public TResult InvokeOperation<TResult>(
      Delegate operation,
      params Object[] arguments) {
      if(operation == null) {
        throw new ParameterException(
          "operation", operation);
      }
      if(arguments == null) {
        throw new ParameterException(
          "arguments", arguments);
      }

      TResult result = default(TResult);

      // Holds one entry per failed attempt; comparing its count with the attempt count tells
      // whether every attempt failed.
      List<Exception> exceptions = (
        new List<Exception>(m_AttemptCount));

      // With zero attempts nothing runs and both counts are 0, so an AggregateException with no
      // inner exceptions is thrown.
      for(Int32 attempt = 0; attempt < m_AttemptCount; attempt++) {
        try {
          m_Debug?.Log(
            ImportanceType.Info,
            $"{nameof(TryingInvoker)}: Attempt {attempt + 1}" +
            $" to perform the operation.");

          // A null return value cast to a value-type TResult throws NullReferenceException, which
          // counts as a failed attempt.
          result = (TResult)operation.DynamicInvoke(
            arguments);

          m_Debug?.Log(
            ImportanceType.Info,
            $"{nameof(TryingInvoker)}:" +
            $" The operation has been successfully completed.");
        }
        catch(TargetInvocationException ex) when(ex.InnerException is OperationCanceledException oex) {
          // Rethrowing the inner exception this way resets its stack trace to this line.
          throw oex;
        }
        catch(Exception ex) {
          m_Debug?.Log(
            ImportanceType.Warning, ex,
            $"{nameof(TryingInvoker)}:" +
            $" An error occurred while performing the operation.");

          // Stores the inner exception, since DynamicInvoke wraps failures of the target. For an
          // exception thrown by the cast or the arguments the exception itself is stored.
          exceptions.Add(ex.InnerException ?? ex);

          continue;
        }

        // Reached only after a success; ends the retries.
        break;
      }

      // Compared with the field, so if another thread changes AttemptCount during the call, the
      // result can be wrong.
      if(exceptions.Count == m_AttemptCount) {
        throw new AggregateException(
          exceptions);
      }

      return (result);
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
        $"{nameof(TryingInvoker)}" +
        $": {nameof(AttemptCount)} = {AttemptCount}");
    }
    #endregion Overridden Methods
  }
}
