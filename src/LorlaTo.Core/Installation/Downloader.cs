/*
 * Turns WebClient's event-based file download into a blocking call. RunDownloadOperation starts
 * the download with an OperationContext holding the target path and token, then waits on
 * m_SyncRoot. The progress handler forwards sane byte counts as ProgressChanged and calls
 * CancelAsync once the token is cancelled. The completion handler deletes the file on cancel or
 * error, raises Completed only on success, stores any error in m_Error, and pulses the waiting
 * caller. All operations share the one WebClient, m_SyncRoot and m_Error.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Threading;
using BaseFramework.Modeling;
using BaseFramework.Exceptions;
using BaseFramework.Diagnostics;

namespace LorlaTo.Core.Installation
{
    /// <summary>
    /// Downloads one file at a time. The call blocks until the completion handler signals, and
    /// progress and completion are reported through events.
    /// </summary>
    public class Downloader : Notifying, IDisposable
    {
        #region Events

        /// <summary>
        /// Both events are raised from WebClient's callbacks, which run without the caller's
        /// synchronization context, so handlers should not assume they are on a UI thread.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged;
        public event EventHandler Completed;

        #endregion

        #region Properties

        private readonly IDebug m_Debug;
        private readonly WebClient m_WebClient;
        private readonly object m_SyncRoot;
        /// <summary>
        /// Written by the completion handler under m_SyncRoot and read by the waiting caller after
        /// Monitor.Wait reacquires the lock.
        /// </summary>
        private Exception m_Error;

        #endregion

        #region Constructors

        /// <summary>
        /// The debug sink is optional; when it is null, download and delete errors go unlogged.
        /// </summary>
        public Downloader(IDebug debug = null)
        {
            m_Debug = debug;
            m_WebClient = new WebClient();
            m_SyncRoot = new object();

            m_WebClient.DownloadProgressChanged += WebClient_DownloadProgressChanged;
            m_WebClient.DownloadFileCompleted += WebClient_DownloadFileCompleted;
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Only the WebClient is disposed, and the two handlers attached in the constructor are not
        /// detached.
        /// </summary>
        public void Dispose() => m_WebClient.Dispose();

        #endregion

        #region Methods

        public void RunDownloadOperation(Uri uri, string filepath, CancellationToken token)
        {
            if (uri == null) throw new ParameterException(nameof(uri), uri);
            if (filepath == null) throw new ParameterException(nameof(filepath), filepath);

            // Monitor.Wait releases the lock. The completion handler can then take it and pulse,
            // and that pulse cannot be lost even if it fires before Wait starts.
            lock (m_SyncRoot)
            {
                m_Error = null;
                var previousContext = SynchronizationContext.Current;
                // WebClient captures the current SynchronizationContext and posts its events to
                // it. With a UI context, those posts would queue behind this blocked thread and
                // the pulse would never come, so the context is cleared while the download starts.
                SynchronizationContext.SetSynchronizationContext(null);
                try
                {
                    // The OperationContext is the userState that both handlers read back from
                    // their event args to find the path and the token.
                    m_WebClient.DownloadFileAsync(uri, filepath, new OperationContext(filepath, token));
                }
                finally
                {
                    // Restoring in finally leaves the caller's context in place even if
                    // DownloadFileAsync throws, for example on a bad path.
                    SynchronizationContext.SetSynchronizationContext(previousContext);
                }
                // There is no timeout, so this returns only after the completion handler pulses.
                Monitor.Wait(m_SyncRoot);
                if (m_Error != null)
                {
                    // Rethrowing through ExceptionDispatchInfo keeps the WebClient error's
                    // original stack trace instead of starting a new one here.
                    ExceptionDispatchInfo.Capture(m_Error).Throw();
                }
            }
        }

        private void OnProgressChanged(ProgressChangedEventArgs args)
        {
            ProgressChanged?.Invoke(this, args);
        }

        private void OnCompleted(EventArgs args)
        {
            Completed?.Invoke(this, args);
        }

        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs args)
        {
            var context = args.UserState as OperationContext;
            if (context != null)
            {
                // Without a known length WebClient reports a total of -1, so no event is raised.
                // Counts above the total are skipped too, because the ProgressChangedEventArgs
                // constructor would throw on them. With 400 of 1000 bytes received, one event is
                // raised.
                if (args.TotalBytesToReceive > 0L && args.BytesReceived <= args.TotalBytesToReceive)
                {
                    var eventArgs = new ProgressChangedEventArgs(args.ProgressPercentage, args.TotalBytesToReceive, args.BytesReceived);
                    OnProgressChanged(eventArgs);
                }

                // Cancellation is checked only when a progress report arrives. It therefore takes
                // effect at the next report.
                if (context.CancellationToken.IsCancellationRequested)
                {
                    // CancelAsync ends the download through DownloadFileCompleted with Cancelled
                    // set, so cleanup and the pulse still run in the completion handler.
                    m_WebClient.CancelAsync();
                }
            }
        }

        private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs args)
        {
            var context = args.UserState as OperationContext;
            // Only events carrying this class's OperationContext are handled.
            if (context != null)
            {
                // A cancelled or failed download deletes the partly written file and does not raise
                // Completed; a failed one's error is rethrown to the waiting caller.
                if (args.Cancelled || args.Error != null)
                {
                    if (args.Error != null)
                    {
                        m_Debug?.Log(ImportanceType.Error, args.Error, "An error occurred while downloading file.");
                    }
                    try
                    {
                        if (File.Exists(context.FilePath))
                        {
                            File.Delete(context.FilePath);
                        }
                    }
                    catch (Exception exception)
                    {
                        // A failed delete is only logged, so the caller sees the download error,
                        // if any, and not the delete error.
                        m_Debug?.Log(ImportanceType.Error, exception, "An error occurred while deleting file.");
                    }
                }
                else
                {
                    // Completed fires before the pulse, so its handlers finish before
                    // RunDownloadOperation returns.
                    OnCompleted(EventArgs.Empty);
                }

                // Pulse must be called while holding the lock. It wakes RunDownloadOperation.
                lock (m_SyncRoot)
                {
                    // A cancelled download stores no error, so RunDownloadOperation returns
                    // normally with no exception and no Completed event. The caller can tell this
                    // apart from success only by checking its own token.
                    m_Error = args.Cancelled ? null : args.Error;
                    Monitor.Pulse(m_SyncRoot);
                }
            }
        }

        #endregion

        #region OperationContext (class)

        /// <summary>
        /// Holds the target path, needed for deleting on cancellation, and the token checked on
        /// each progress report.
        /// </summary>
        private sealed class OperationContext
        {
            #region Properties

            /// <summary>
            /// Kept so the completion handler can delete the partly written file at this path.
            /// </summary>
            private readonly string m_FilePath;
            public string FilePath => m_FilePath;

            private readonly CancellationToken m_CancellationToken;
            public CancellationToken CancellationToken => m_CancellationToken;

            #endregion

            #region Constructors

            public OperationContext(string filepath, CancellationToken token)
            {
                if (filepath == null) throw new ParameterException(nameof(filepath), filepath);

                m_FilePath = filepath;
                m_CancellationToken = token;
            }

            #endregion

            public override string ToString()
            {
                return this.GetDebugName()
                    .AndNamed(nameof(FilePath), m_FilePath);
            }
        }

        #endregion

        #region ProgressChangedEventHandler (delegate)

        public delegate void ProgressChangedEventHandler(object sender, ProgressChangedEventArgs args);

        #endregion

        #region ProgressChangedEventArgs (class)

        /// <summary>
        /// Built only by the progress handler, after its checks guarantee a positive total and a
        /// received count within it.
        /// </summary>
        public sealed class ProgressChangedEventArgs : EventArgs
        {
            #region Properties

            private readonly int m_ProgressPercentage;
            public int ProgressPercentage => m_ProgressPercentage;

            private readonly long m_BytesTotal;
            public long BytesTotal => m_BytesTotal;

            private readonly long m_BytesReceived;
            public long BytesReceived => m_BytesReceived;

            #endregion

            #region Constructors

            /// <summary>
            /// Percentage must be 0 to 100, total positive, and received between 0 and total.
            /// </summary>
            public ProgressChangedEventArgs(int percentage, long total, long received)
            {
                if (percentage < 0 || 100 < percentage) throw new ParameterException(nameof(percentage), percentage);
                if (total <= 0L) throw new ParameterException(nameof(total), total);
                if (received < 0L || total < received) throw new ParameterException(nameof(received), received);

                m_ProgressPercentage = percentage;
                m_BytesTotal = total;
                m_BytesReceived = received;
            }

            #endregion

            #region Debugging

            public override string ToString()
            {
                return this.GetDebugName()
                    .AndNamed(nameof(ProgressPercentage), m_ProgressPercentage)
                    .AndNamed(nameof(BytesTotal), m_BytesTotal)
                    .AndNamed(nameof(BytesReceived), m_BytesReceived);
            }

            #endregion
        }

        #endregion
    }
}
