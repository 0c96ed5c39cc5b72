using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using BaseFramework.Core.Exceptions;

// ReSharper disable once CheckNamespace
namespace LorlaTo.Infrastructure.WiFi
{
    /// <summary>
    /// Helper class that helps working with synchronizing.
    /// </summary>
    /// <typeparam name="TKey">Some object used as the key, must be <see langword="class"/> (object).</typeparam>
    internal sealed class SyncBox<TKey> where TKey : class
    {
        /// <summary>
        /// Object that helps with synchronizing.
        /// </summary>
        private sealed class SyncLocker
        {
            /// <summary>
            /// Result of operation.
            /// </summary>
            private object m_OperationResult;

            /// <summary>
            /// Gets or sets result of operation.
            /// </summary>
            public object OperationResult
            {
                get => m_OperationResult;
                set => m_OperationResult = value;
            }

            public SyncLocker()
            {
                m_OperationResult = null;
            }
        }

        /// <summary>
        /// Instance of lockers dictionary.
        /// </summary>
        private readonly Dictionary<TKey, SyncLocker> m_Lockers;

        /// <summary>
        /// Allows only one pending operation per key at a time. Callers of the same key queue
        /// behind it, and a result is handed over through PulseForOperation.
        /// </summary>
        public SyncBox()
        {
            m_Lockers = new Dictionary<TKey, SyncLocker>(8);
        }

        /// <summary>
        /// Performs operation.
        /// </summary>
        /// <param name="key">Key for synchronizing.</param>
        /// <param name="timeout">The number of milliseconds to wait before it goes out.</param>
        /// <param name="operation">Performed operation.</param>
        /// <param name="args">Arguments for operation.</param>
        /// <returns>Result of operation.</returns>
        /// <exception cref="ParameterException">
        /// <paramref name="key"/> or <paramref name="operation"/> is <see langword="null"/>.
        /// Or <paramref name="timeout"/> has a negative value.
        /// </exception>
        public object WaitForOperation(TKey key, TimeSpan timeout, Delegate operation, params object[] args)
        {
            // Check parameters.
            if (key == null)
            {
                throw new ParameterException(nameof(key), key);
            }

            // -1 ms is Timeout.InfiniteTimeSpan, which Monitor.Wait accepts as "wait forever". Any
            // other negative value is rejected.
            if ((timeout < TimeSpan.Zero) && (timeout != TimeSpan.FromMilliseconds(-1)))
            {
                throw new ParameterException(nameof(timeout), timeout);
            }

            if (operation == null)
            {
                throw new ParameterException(nameof(operation), operation);
            }

            // Try operation.
            object result;

            SyncLocker locker;
            var mainSyncObj = ((ICollection)m_Lockers).SyncRoot;
            try
            {
                Monitor.Enter(mainSyncObj);
                // A loop rather than a single check: after a wake-up, another caller may already
                // have claimed the same key.
                while (m_Lockers.TryGetValue(key, out locker))
                {
                    Monitor.Wait(mainSyncObj);
                }

                locker = new SyncLocker();
                m_Lockers.Add(key, locker);

                // The locker is taken before the dictionary lock is released. PulseForOperation
                // therefore cannot set a result or pulse until Monitor.Wait below releases the
                // locker, so the pulse is not lost.
                Monitor.Enter(locker);
            }
            finally
            {
                Monitor.Exit(mainSyncObj);
            }

            try
            {
                // DynamicInvoke wraps an exception thrown by the operation in a
                // TargetInvocationException. The finally block still frees the key.
                operation.DynamicInvoke(args);
                Monitor.Wait(locker, timeout);
                // If the wait times out with no pulse, the result is the null set in the
                // SyncLocker constructor.
                result = locker.OperationResult;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The dictionary lock is taken before the locker is released. A pulser that has
                // not yet looked up the key then no longer finds it, and one that already holds
                // the locker finishes first.
                Monitor.Enter(mainSyncObj);
                Monitor.Exit(locker);

                m_Lockers.Remove(key);
                
                // Wakes all queued callers, which recheck their keys in the loop above.
                Monitor.PulseAll(mainSyncObj);
                Monitor.Exit(mainSyncObj);
            }

            return result;
        }

        /// <summary>
        /// Pulses for finished (or cancelled) operation.
        /// </summary>
        /// <param name="key">Key for synchronizing.</param>
        /// <param name="result">Result of operation.</param>
        /// <exception cref="ParameterException">
        /// <paramref name="key"/> is <see langword="null"/>.
        /// </exception>
        public void PulseForOperation(TKey key, object result)
        {
            // Check parameters.
            if (key == null)
            {
                throw new ParameterException(nameof(key), key);
            }

            // Try pulse.
            var mainSyncObj = ((ICollection)m_Lockers).SyncRoot;

            SyncLocker locker = null;
            try
            {
                Monitor.Enter(mainSyncObj);
                // A missing key is not an error: a pulse for a key with no waiting operation, or
                // one that already timed out, is ignored.
                m_Lockers.TryGetValue(key, out locker);
            }
            finally
            {
                Monitor.Exit(mainSyncObj);
            }

            if (locker != null)
            {
                try
                {
                    // Blocks until the waiting caller is inside Monitor.Wait, because that caller
                    // holds the locker until then.
                    Monitor.Enter(locker);

                    locker.OperationResult = result;

                    Monitor.Pulse(locker);
                }
                finally
                {
                    Monitor.Exit(locker);
                }
            }
        }
    }
}
