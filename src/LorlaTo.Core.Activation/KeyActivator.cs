/*
 * Serializes all work with an activation client behind a one-slot semaphore and keeps the
 * published license state behind a separate lock. Checks and activations run the client on the
 * thread pool. They then either publish a new license with its times and online result, or record
 * a failure result that keeps the previous license. Concurrent CheckActivation calls share one
 * running task. Read calls turn failures into default values. Dispose first sets a flag, then
 * waits for the semaphore so the client is disposed only after a running operation finishes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Activation
{
    /// <summary>
    /// An entry point to applying your license keys.
    /// </summary>
    /// <remarks>Actually, almost all requests are performed asynchronously to avoid application freezes.</remarks>
    public sealed class KeyActivator
    {
        /// <summary>
        /// Most client calls go through UseClient. DefaultKey, ResetKey, IsKeyLegacyPaid and
        /// IsKeyActualPaid call it directly, without the semaphore or the disposed check.
        /// </summary>
        private readonly IKeyActivatorClient m_Client;
        private readonly IDebug m_Debug;

        /// <summary>
        /// Guards m_IsDisposed, m_License, both times, m_CheckTask and m_LastCheckResult. It is
        /// released before any client operation runs, so a long client call never blocks property
        /// reads.
        /// </summary>
        private readonly object m_StateSyncRoot;
        /// <summary>
        /// Initial and maximum count of 1, so at most one client operation runs at a time.
        /// </summary>
        private readonly SemaphoreSlim m_ClientGate;
        private bool m_IsDisposed;
        private License m_License;
        /// <summary>
        /// Stays MinValue until the first successful PublishState. Failures never update it.
        /// </summary>
        private DateTime m_ActivationTime;
        private DateTime m_LastAttemptTime;
        private Task<ActivationCheckResult> m_CheckTask;
        private ActivationCheckResult m_LastCheckResult;

        /// <summary>
        /// Gets default product key of the current product.
        /// </summary>
        public Key DefaultKey
        {
            // The Key constructor throws ParameterException unless the client's string matches
            // five dash-separated groups of five letters or digits.
            get { return new(m_Client.DefaultKey); }
        }

        /// <summary>
        /// Gets key used to reset license to the default one.
        /// </summary>
        public Key ResetKey
        {
            get { return new(m_Client.ResetKey); }
        }

        /// <summary>
        /// Gets current application license.
        /// </summary>
        public License License
        {
            get { lock (m_StateSyncRoot) return m_License; }
        }

        /// <summary>
        /// When the state check was completed, as UTC.
        /// </summary>
        public DateTime ActivationTime
        {
            get { lock (m_StateSyncRoot) return m_ActivationTime; }
        }

        /// <summary>
        /// When the last state check was attempted, as UTC.
        /// </summary>
        public DateTime LastAttemptTime
        {
            get { lock (m_StateSyncRoot) return m_LastAttemptTime; }
        }

        /// <summary>
        /// Gets result of the last state check.
        /// </summary>
        public ActivationCheckResult LastCheckResult
        {
            get { lock (m_StateSyncRoot) return m_LastCheckResult; }
        }

        /// <summary>
        /// Determines whether state check has completed yet (whether <see cref="ActivationTime"/> is set).
        /// </summary>
        public bool HasCompletedCheck
        {
            // Set only by PublishState, so a run of failed checks leaves this false.
            get { lock (m_StateSyncRoot) return m_ActivationTime != DateTime.MinValue; }
        }

        /// <summary>
        /// Determines whether state check is running now.
        /// </summary>
        public bool IsCheckInProgress
        {
            get { lock (m_StateSyncRoot) return m_CheckTask != null && !m_CheckTask.IsCompleted; }
        }

        /// <summary>
        /// Determines if license is now considered partially elapsed and requires reactivation.
        /// </summary>
        public bool IsReactivationNeeded
        {
            get
            {
                lock (m_StateSyncRoot)
                {
                    // Before any success, m_ActivationTime is MinValue, so the elapsed time is
                    // huge and this is true. Example: a success at 08:00 UTC checked at 20:30
                    // gives 12.5 h > 12 h, so true. A failure result has IsRetryNeeded false, so
                    // only the age counts then.
                    return (m_LastCheckResult?.IsRetryNeeded ?? false) || TimeSpan.FromHours(12) < DateTime.UtcNow - m_ActivationTime;
                }
            }
        }

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public KeyActivator(IKeyActivatorClient client, IDebug debug = null)
        {
            if (client == null)
                throw new ParameterException(nameof(client), client);

            m_Client = client;
            m_Debug = debug;
            
            m_StateSyncRoot = new();
            m_ClientGate = new(1, 1);
            m_IsDisposed = false;

            // This license is reported until the first successful check publishes one from the
            // client.
            m_License = new(new ActivationInfo(), ActivationStatus.Activated, false, false, -1);
            m_ActivationTime = DateTime.MinValue;
            m_LastAttemptTime = DateTime.MinValue;
            m_CheckTask = null;
            m_LastCheckResult = null;
        }

        /// <summary>
        /// Disposes an instance and all its resources.
        /// </summary>
        public void Dispose()
        {
            lock (m_StateSyncRoot)
            {
                // A second Dispose returns here without waiting on the semaphore again.
                if (m_IsDisposed)
                {
                    return;
                }

                m_IsDisposed = true;
            }

            // Waiting here blocks until any running client operation releases the semaphore.
            // Operations that acquire it later see the flag in UseClient and throw instead of
            // using the disposed client.
            m_ClientGate.Wait();
            try
            {
                if (m_Client is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
            finally
            {
                m_ClientGate.Release();
            }
        }

        /// <summary>
        /// Gets current application license.
        /// </summary>
        public Task<ActivationCheckResult> CheckActivation()
        {
            lock (m_StateSyncRoot)
            {
                ThrowIfDisposed();

                // True when no check exists or the last one has completed. Otherwise callers get
                // the same running task.
                if (m_CheckTask is not { IsCompleted: false })
                {
                    // Runs synchronously up to its first real await while this lock is held.
                    // UseClient's inner lock on the same thread re-enters the monitor rather than
                    // deadlocking.
                    m_CheckTask = CheckActivationCore();
                }
                return m_CheckTask;
            }
        }

        /// <summary>
        /// Gets current application license.
        /// </summary>
        /// <remarks>This is a mirrored counterpart of <see cref="CheckActivation"/>, it yet does the same job.</remarks>
        public Task Activate()
        {
            return CheckActivation();
        }

        /// <summary>
        /// Applies the specified product key online.
        /// </summary>
        public Task<ActivationResultCode> ActivateUsingKey(Key key)
        {
            // The reset key is applied with online false, so its result is never kept as
            // OnlineResult. Key equality ignores case.
            return ActivateUsing(() => m_Client.ActivateUsingKey(key), online: key != ResetKey);
        }

        /// <summary>
        /// Applies the specified product key online.
        /// </summary>
        public Task<ActivationResultCode> ActivateUsingKey(Key key, ActivationCheckResult expectedState)
        {
            // The expected state is compared only after the semaphore is acquired. This way a
            // check that finishes in between makes this call return Error.
            return ActivateUsing(() => m_Client.ActivateUsingKey(key), expectedState, online: key != ResetKey);
        }

        /// <summary>
        /// Applies response file signed by the license service.
        /// </summary>
        public Task<ActivationResultCode> ActivateUsingResponse(byte[] response)
        {
            if (response == null)
                throw new ParameterException(nameof(response), response);

            // Response-file activation uses online false, so the published OnlineResult is always
            // null.
            return ActivateUsing(() => m_Client.ActivateUsingResponse(response));
        }

        /// <summary>
        /// Gets activation request file for manual offline activation.
        /// </summary>
        public Task<string> GetRequest(Key key)
        {
            return ReadClient(() => m_Client.GetRequest(key));
        }

        /// <summary>
        /// Gets activation information file information.
        /// </summary>
        public Task<ActivationInfo> GetActivationInfo(string filepath)
        {
            if (filepath == null)
                throw new ParameterException(nameof(filepath), filepath);

            // A missing file yields a completed null task and a warning, without taking the
            // semaphore or calling the client.
            if (!File.Exists(filepath))
            {
                Log(ImportanceType.Warning, "KeyActivator: Activation file doesn't exist.");
                return Task.FromResult<ActivationInfo>(null);
            }

            return ReadClient(() => m_Client.GetActivationInfo(filepath));
        }

        /// <summary>
        /// Gets key info.
        /// </summary>
        public Task<KeyInfo> GetKeyInfo(Key key)
        {
            return ReadClient(() => m_Client.GetKeyInfo(key));
        }

        /// <summary>
        /// Gets whether submitted key is allowed to use this application.
        /// </summary>
        public bool IsKeyLegacyPaid(KeyInfo info)
        {
            return m_Client.IsKeyLegacyPaid(info);
        }

        /// <summary>
        /// Gets whether submitted key is allowed to use this application.
        /// </summary>
        public bool IsKeyActualPaid(KeyInfo info)
        {
            return m_Client.IsKeyActualPaid(info);
        }

        /// <summary>
        /// Failures are handled at two levels. Client failures inside the delegate become a
        /// published failure. Failures of UseClient itself, such as disposal, return an unpublished
        /// result.
        /// </summary>
        private async Task<ActivationCheckResult> CheckActivationCore()
        {
            try
            {
                return await UseClient(() =>
                {
                    // Taken inside the delegate, so the attempt time is when the client actually
                    // runs, not when the call was queued.
                    var attempt = BeginAttempt();

                    try
                    {
                        Log(ImportanceType.Verbose, "KeyActivator: Check activation.");

                        Core.Activation.ActivationCheckResult result = m_Client.CheckActivation();
                        if (result == null)
                        {
                            throw new InvalidOperationException("The activator returned no check result.");
                        }

                        // A successful client result is rebuilt with local attempt and completion
                        // times before it is stored.
                        return result.IsStateUpdated
                            ? PublishState(result.License, attempt, result.OnlineResult)
                            : PublishFailure(attempt, result.Error);
                    }
                    catch (Exception exception)
                    {
                        return PublishFailure(attempt, exception);
                    }
                }).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                // This result is not stored in m_LastCheckResult. It carries the current license
                // and the exception.
                return new ActivationCheckResult(License, DateTime.UtcNow, DateTime.UtcNow, exception);
            }
        }

        private async Task<ActivationResultCode> ActivateUsing(Func<(ActivationResultCode Result, License License)> operation, ActivationCheckResult expectedState = null, bool online = false)
        {
            try
            {
                return await UseClient(() =>
                {
                    lock (m_StateSyncRoot)
                    {
                        // Compared by reference, so an equal but different result object still
                        // counts as a mismatch.
                        if (expectedState != null && ! ReferenceEquals(expectedState, m_LastCheckResult))
                        {
                            return ActivationResultCode.Error;
                        }
                    }

                    var attempt = BeginAttempt();

                    try
                    {
                        var (result, license) = operation();
                        // Example: an online key activation returning Oem, NotInitialized or
                        // BadKey stores null, so no retry is requested. Another code outside
                        // ActivationCheckResult's non-retry list is kept and makes
                        // IsReactivationNeeded true.
                        var onlineResult = ! online || result == ActivationResultCode.Oem || result == ActivationResultCode.NotInitialized || result == ActivationResultCode.BadKey ? default(ActivationResultCode?) : result;

                        // A null license makes PublishState throw. The catch below then records a
                        // failure and returns Error instead of the client's result.
                        PublishState(license, attempt, onlineResult);
                        return result;
                    }
                    catch (Exception exception)
                    {
                        PublishFailure(attempt, exception);
                        return ActivationResultCode.Error;
                    }
                }).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                // Reached when UseClient fails before the delegate runs, for example after
                // Dispose.
                Log(ImportanceType.Warning, "KeyActivator: Activation failed.", exception);
                return ActivationResultCode.Error;
            }
        }

        private async Task<T> ReadClient<T>(Func<T> operation)
        {
            try
            {
                return await UseClient(operation).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                Log(ImportanceType.Warning, "KeyActivator: Client operation failed.", exception);
                // Callers get null for reference types such as string, ActivationInfo and KeyInfo.
                return default;
            }
        }

        private async Task<T> UseClient<T>(Func<T> operation)
        {
            // The disposed flag is checked after acquiring the semaphore. This covers callers that
            // were waiting while Dispose set the flag.
            await m_ClientGate.WaitAsync().ConfigureAwait(false);
            try
            {
                lock (m_StateSyncRoot)
                {
                    ThrowIfDisposed();
                }

                // Blocking client calls run off the caller's thread, and their exceptions surface
                // through this await.
                return await Task.Run(operation).ConfigureAwait(false);
            }
            finally
            {
                m_ClientGate.Release();
            }
        }

        private DateTime BeginAttempt()
        {
            lock (m_StateSyncRoot)
            {
                // Stores the time and returns it, so the later result carries exactly the recorded
                // attempt time.
                return m_LastAttemptTime = DateTime.UtcNow;
            }
        }

        private ActivationCheckResult PublishState(License license, DateTime attempt, ActivationResultCode? onlineResult = null)
        {
            if (license == null)
            {
                throw new InvalidOperationException("The activator returned no license state.");
            }

            lock (m_StateSyncRoot)
            {
                m_License = license;
                m_ActivationTime = DateTime.UtcNow;
                // The ActivationCheckResult constructor also turns a NotRequired online result
                // into null.
                m_LastCheckResult = new ActivationCheckResult(license, attempt, m_ActivationTime, null, onlineResult);
                return m_LastCheckResult;
            }
        }

        private ActivationCheckResult PublishFailure(DateTime attempt, Exception error)
        {
            ActivationCheckResult result;
            lock (m_StateSyncRoot)
            {
                // Keeps the current license and leaves m_ActivationTime unchanged. The non-null
                // error makes IsStateUpdated and IsRetryNeeded false.
                result = new ActivationCheckResult(m_License, attempt, DateTime.UtcNow, error);
                m_LastCheckResult = result;
            }

            // Logged after the lock is released, so a slow logger cannot hold up state reads.
            Log(ImportanceType.Warning, "KeyActivator: Failed. The previous license has been retained.", error);
            return result;
        }

        /// <summary>
        /// Callers hold m_StateSyncRoot while calling this, so the flag is read consistently with
        /// Dispose.
        /// </summary>
        private void ThrowIfDisposed()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(KeyActivator));
            }
        }

        private void Log(ImportanceType importance, string message, Exception error = null)
        {
            // Exceptions from the logger are swallowed so logging cannot turn a handled failure
            // into a thrown one.
            try
            {
                if (error == null)
                {
                    m_Debug?.Log(importance, message);
                }
                else
                {
                    m_Debug?.Log(importance, error, message);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
