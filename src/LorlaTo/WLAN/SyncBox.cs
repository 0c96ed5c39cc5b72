using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

using LorlaTo.Core.Exceptions;


namespace LorlaTo.WLAN
{

  /// <summary>
  /// Synchronization proxy.
  /// </summary>
  /// <typeparam name="TKey">
  /// Type of the proxy operation key.
  /// </typeparam>
  /// <threadsafety static="true" instance="true" />
  internal sealed class SyncBox<TKey> where TKey: class
  {

    #region Types
    #region SyncLocker
    /// <summary>
    /// Internal operation locker.
    /// </summary>
    private sealed class SyncLocker
    {

      #region Properties
      /// <summary>
      /// Gets or sets the result of a proxied operation.
      /// </summary>
      public object OperationResult
      {
        get
        {
          return m_OperationResult;
        }
        set
        {
          m_OperationResult = value;
        }
      }
      #endregion Properties

      #region Fields
      private object m_OperationResult;
      #endregion Fields

      #region Constructors
      /// <summary>
      /// Initializes new instance of SyncLocker class.
      /// </summary>
      public SyncLocker()
      {
        m_OperationResult = null;
      }
      #endregion // Constructors

    }
    #endregion #region SyncLocker
    #endregion Types

    #region Fields
    private readonly Dictionary<TKey, SyncLocker> m_Lockers;
    #endregion Fields

    #region Constructors
    /// <summary>
    /// Initializes new instance of SyncBox class.
    /// </summary>
    public SyncBox()
    {
      m_Lockers = new Dictionary<TKey, SyncLocker>(8);
    }
    #endregion // Constructors

    #region Methods
    /// <summary>
    /// Sets the sync point and waits for the provided operation to finish.
    /// </summary>
    public object WaitForOperation(TKey key, TimeSpan timeout, Delegate operation, params object[] args)
    {
      if (ReferenceEquals(key, null)) { throw new ParameterException("key", key); }
      // A negative timeout is allowed only as the -1 ms value that means an infinite wait.
      if (timeout < TimeSpan.Zero &&
        timeout != TimeSpan.FromMilliseconds(-1)) { throw new ParameterException("timeout", timeout); }
      if (operation == null) { throw new ParameterException("operation", operation); }

      object operationResult;
      object lockRoot = ((ICollection)m_Lockers).SyncRoot;

      SyncLocker syncLocker = null;

      try
      {
        Monitor.Enter(lockRoot);

        // One operation per key at a time.
        while (m_Lockers.TryGetValue(key, out syncLocker))
        {
          // Wait gives up the lock until a finishing operation pulses, then the key is checked
          // again.
          Monitor.Wait(lockRoot);
        }

        syncLocker = new SyncLocker();
        m_Lockers.Add(key, syncLocker);
        // The locker is taken before lockRoot is released, so a pulse cannot lock it and fire
        // before this thread waits.
        Monitor.Enter(syncLocker);
      }
      finally
      {
        Monitor.Exit(lockRoot);
      }

      try
      {
        // The operation starts while the locker is held, so a result pulsed from another thread
        // blocks until the wait below releases the locker.
        operation.DynamicInvoke(args);
        // On timeout the wait returns without a pulse, and the result stays null.
        Monitor.Wait(syncLocker, timeout);
        operationResult = syncLocker.OperationResult;
      }
      // Waiting was interrupted.
      catch (ThreadInterruptedException)
      {
        throw;
      }
      // Other failure.
      catch (Exception)
      {
        throw;
      }
      finally
      {
        Monitor.Enter(lockRoot);
        // The key is removed and waiters are woken under lockRoot, so the next caller for that key
        // can register.
        Monitor.Exit(syncLocker);
        m_Lockers.Remove(key);
        // Every waiter is woken, and each re-checks its own key in the loop.
        Monitor.PulseAll(lockRoot);
        Monitor.Exit(lockRoot);
      }

      return operationResult;
    }

    /// <summary>
    /// Notifies an operation sesult and unlock waiting threads.
    /// </summary>
    public void PulseForOperation(TKey key, object result)
    {
      if (ReferenceEquals(key, null)) { throw new ParameterException("key", key); }

      object lockRoot = ((ICollection)m_Lockers).SyncRoot;

      SyncLocker syncLocker = null;

      try
      {
        Monitor.Enter(lockRoot);
        // An unknown key, or a wait already finished, makes the pulse do nothing.
        m_Lockers.TryGetValue(key, out syncLocker);
      }
      finally
      {
        Monitor.Exit(lockRoot);
      }

      // Completing the sync operation.
      if (syncLocker != null)
      {
        try
        {
          Monitor.Enter(syncLocker);
          // The result is set before Pulse, so the waiter reads it once it gets the lock back.
          syncLocker.OperationResult = result;
          Monitor.Pulse(syncLocker);
        }
        finally
        {
          Monitor.Exit(syncLocker);
        }
      }
    }
    #endregion // Methods

  }

}  // Of LorlaTo
