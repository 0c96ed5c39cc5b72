using System;
using System.Collections.Generic;
using System.Threading;

using BaseFramework.Core.Exceptions;



namespace BaseFramework.Core {
  /// <summary>
	///   Represents a queue of operations which are invoked on separate worker
	///   thread.
	/// </summary>
	/// <remarks>
	///   The operations are invoked in the order in which they have been added
	///   to the queue.
  /// </remarks>
  public sealed class QueueThread : IDisposable {
    #region Private Nested Classes
    /// <summary>
    ///   Represents a command.
    /// </summary>
    private sealed class Cmd {
      /// <summary>
      /// The Delegate is late-bound; a mismatch between the operation and its argument types shows
      /// up only when Run calls it.
      /// </summary>
      private readonly Delegate m_Operation;
      private readonly Object[] m_Args     ;



      #region Constructors
      /// <summary>
      ///   Initializes a new instance of the <see cref="Cmd"/> class.
      /// </summary>
      /// <param name="operation">
      ///   The operation.
      /// </param>
      /// <param name="args">
      ///   The arguments.
      /// </param>
      /// <exception cref="ParameterException">
      ///   The <paramref name="operation"/> is <c>null</c>.
      ///   -or-
      ///   The <paramref name="args"/> is <c>null</c>.
      /// </exception>
      public Cmd(Delegate operation, Object[] args) {
        if(operation == null) {
          throw new ParameterException(
            "operation", operation);
        }
        if(args == null) {
          throw new ParameterException(
            "args", args);
        }

        m_Operation = operation;
        m_Args      = args     ;
      }
      #endregion Constructors

      #region Public Methods
      /// <summary>
      ///   Invokes the operation.
      /// </summary>
      public void Run() {
        // Any exception thrown here reaches the worker loop wrapped in TargetInvocationException,
        // where it is discarded.
        m_Operation.DynamicInvoke(
          m_Args);
      }
      #endregion Public Methods
    }
    #endregion Private Nested Classes



    private Boolean                       m_IsDisposed;
    private Thread                        m_Thread    ;
    private readonly Queue<Cmd>           m_Cmds      ;
    /// <summary>
    /// Guards m_Cmds and m_IsBusy; the worker waits on it and Wait is woken through it.
    /// </summary>
    private readonly Object               m_SyncRoot  ;
    /// <summary>
    /// True while the worker is running a command or hasn't yet reached its first idle wait.
    /// </summary>
    private Boolean                       m_IsBusy    ;



    #region Public Properties
    /// <summary>
    ///   Gets the number of waiting operations.
    /// </summary>
    /// <value>
    ///   The number of waiting operations.
    /// </value>
    /// <exception cref="ObjectDisposedException">
    ///   The current object is disposed.
    /// </exception>
    public Int32 Count {
      get {
        // This check is made outside the lock.
        if(m_IsDisposed) {
          throw new ObjectDisposedException("QueueThread");
        }

        try {
          Monitor.Enter(m_SyncRoot);

          return (m_Cmds.Count);
        }
        finally {
          Monitor.Exit(m_SyncRoot);
        }
      }
    }
    #endregion Public Properties

    #region Constructors
    /// <summary>
    ///   Initializes a new instance of the <see cref="QueueThread"/> class.
    /// </summary>
    /// <param name="name">
    ///   The name of the worked thread.
    /// </param>
    /// <exception cref="ParameterException">
    ///   The <paramref name="name"/> is <c>null</c>.
    /// </exception>
    public QueueThread(String name = "QueueThread") {
      if(name == null) {
        throw new ParameterException(
          "name", name);
      }

      m_IsDisposed = false;
      m_Thread     = (
        new Thread(Run) {
          Name         = name,
          IsBackground = true
        });
      m_Cmds       = new Queue<Cmd>(5);
      m_SyncRoot   = new Object();
      // Starts as true so that a Wait called before the worker reaches its first idle wait doesn't
      // return too early.
      m_IsBusy     = true;

      // Started last, once the queue and lock exist, because Run uses both at once.
      m_Thread.Start();
    }
    #endregion Constructors

    #region Public Methods
    /// <summary>
    ///   Immediately releases all resources used by the current object.
    /// </summary>
    /// <remarks>
    ///   If the current object is disposed than the method has no effect.
    /// </remarks>
    public void Dispose() {
      if(!m_IsDisposed) {
        // Interrupt takes effect only when the worker blocks or waits, so a command that is
        // running finishes first. Commands still queued are never run.
        m_Thread.Interrupt();
        m_Thread = null;

        m_IsDisposed = true;
      }
    }

    /// <summary>
    ///   Adds the specified operation at the end of the queue.
    /// </summary>
    /// <param name="operation">
    ///   The operation to add.
    /// </param>
    /// <param name="args">
    ///   The arguments of the operation.
    /// </param>
    /// <exception cref="ParameterException">
    ///   The <paramref name="operation"/> is <c>null</c>.
    ///   -or-
    ///   The <paramref name="args"/> is <c>null</c>.
    /// </exception>
    /// <exception cref="ObjectDisposedException">
    ///   The current object is disposed.
    /// </exception>
    public void Enqueue(Delegate operation, params Object[] args) {
      // Arguments are checked before the disposed state, so bad arguments report
      // ParameterException even after Dispose.
      if(operation == null) {
        throw new ParameterException(
          "operation", operation);
      }
      if(args == null) {
        throw new ParameterException(
          "args", args);
      }
      if(m_IsDisposed) {
        throw new ObjectDisposedException("QueueThread");
      }

      try {
        Monitor.Enter(m_SyncRoot);

        Cmd cmd = (
          new Cmd(operation, args));
        m_Cmds.Enqueue(cmd);

        // A single Pulse is enough to wake the worker if it is idle; Run's PulseAll then releases
        // the callers of Wait.
        Monitor.Pulse(m_SyncRoot);
      }
      finally {
        Monitor.Exit(m_SyncRoot);
      }
    }

    /// <summary>
    ///   Waits until all operations in the queue and the operation currently
    ///   executed are completed.
    /// </summary>
    /// <exception cref="ObjectDisposedException">
    ///   The current object is disposed.
    /// </exception>
    public void Wait() {
      if(m_IsDisposed) {
        throw new ObjectDisposedException("QueueThread");
      }

      try {
        Monitor.Enter(m_SyncRoot);

        // A loop rather than one Wait, because any pulse, including one from Enqueue, can wake
        // this thread before the work is done.
        while((m_Cmds.Count != 0) || m_IsBusy) {
          Monitor.Wait(m_SyncRoot);
        }
      }
      finally {
        Monitor.Exit(m_SyncRoot);
      }
    }
    #endregion Public Methods

    #region Private Methods
    /// <summary>
    ///   Processes the operations in the queue.
    /// </summary>
    private void Run() {
      // The lock is held throughout, except while a command runs. Monitor.Wait drops and takes it
      // back on its own.
      try {
        Monitor.Enter(m_SyncRoot);

        while(true) {
          if(m_Cmds.Count == 0) {
            m_IsBusy = false;
            // Wakes every caller of Wait once the queue empties, before the worker itself blocks.
            Monitor.PulseAll(m_SyncRoot);

            Monitor.Wait(m_SyncRoot);
            m_IsBusy = true;
          }
          else {
            Cmd cmd = m_Cmds.Dequeue();

            // The lock is released while the command runs, so Enqueue and Count don't block on
            // long operations, and a command may enqueue further work.
            Monitor.Exit(m_SyncRoot);
            try {
              cmd.Run();
            }
            catch(Exception ex) {
              // Dispose's interrupt landing inside the command ends the worker too.
              if(ex.InnerException is ThreadInterruptedException) {
                throw ex.InnerException;
              }
            }
            Monitor.Enter(m_SyncRoot);
          }
        }
      }
      catch(ThreadInterruptedException) {
        // Reached through Dispose's Interrupt. The lock is taken again if the interrupt came on
        // Monitor.Enter or inside a command, so the finally block can release it. Callers of Wait
        // are released, as nothing more will run.
        if(!Monitor.IsEntered(m_SyncRoot)) {
          Monitor.Enter(m_SyncRoot);
        }
        m_Cmds.Clear();
        m_IsBusy = false;
        Monitor.PulseAll(m_SyncRoot);
        return;
      }
      finally {
        Monitor.Exit(m_SyncRoot);
      }
    }
    #endregion Private Methods
  }
}
